using Keysight.XFramework.Common;

namespace Xsa.Presentation.Tests.Support
{
    /// <summary>Counts the Changed and MetadataChanged events of a view value.</summary>
    public class ViewValueProbe
    {
        /// <summary>
        /// Counts start at zero when the probe is made, so make it before the step being counted.
        /// </summary>
        public ViewValueProbe(IViewValue value)
        {
            value.Changed += (s, e) => Changed++;
            value.MetadataChanged += (s, e) => MetadataChanged++;
        }

        public int Changed { get; private set; }
        public int MetadataChanged { get; private set; }
    }
}
