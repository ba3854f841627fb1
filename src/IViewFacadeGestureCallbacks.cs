using Keysight.XFramework.Presentation;
namespace Xsa.Presentation
{
    /// <summary>
    /// Service interface for stepwise tuning of center Frequency, Span, Ref level or scale/div  
    /// </summary>
    public interface IFreqAmplTouchLogic
    {
        /// <summary>
        /// Delta is a whole number of tuning steps, and its sign sets the direction.
        /// </summary>
        void ChangeCenterFrequency(int delta);
        void ChangeSpan(int delta);
        void ChangeReferenceLevel(int delta);
        void ChangeScalePerDivision(int delta);        
    }

    public interface IFrontPanelHandler
    {
        /// <summary>
        /// Maps a front panel key to the key type used by the handler.
        /// </summary>
        FpKeyType TransformKey(FPKey fpKey);
    }
}
