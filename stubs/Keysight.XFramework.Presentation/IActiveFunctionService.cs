// Stand-in for the framework's active function service: the values being entered on the screen.
namespace Keysight.XFramework.Presentation
{
    public interface IActiveFunctionService
    {
        /// <summary>Ends every active function (no value is being entered afterwards).</summary>
        void ClearAll();
    }
}
