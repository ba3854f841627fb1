// Stand-in for the framework's activation details: where the opening animation of a view starts.
namespace Keysight.XFramework.Presentation
{
    public class ViewModelActivationInfo
    {
        public object AnimationOrigin { get; set; }
    }
}
