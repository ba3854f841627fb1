/*
 * Measurement view data bound to one slice: it builds the base ViewData from the measurement and
 * records which slice index it represents.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    public class ViewDataSlice : ViewData
    {
        public int SliceIndex { get; private set; }

        public ViewDataSlice(IMeasurementEx meas, int sliceIndex, ValuesInfo info, ServiceContext serviceContext)
            : base(meas, info, serviceContext)
        {
            this.SliceIndex = sliceIndex;
        }
    }
}
