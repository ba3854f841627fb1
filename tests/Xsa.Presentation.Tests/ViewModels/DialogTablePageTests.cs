using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    [Collection(StandInInstrument.Collection)]
    public class DialogTablePageTests
    {
        [Fact]
        public void A_table_page_shows_the_table_its_index_parameter_selects()
        {
            var inst = new StandInInstrument();
            var band = inst.Add("Band", new Parameter("Band", 0));
            var context = new ServiceContext();
            var meas = new Measurement(inst.Data, new MeasurementInfo("Swept SA"));
            var dialog = new DialogViewModelEx(meas, null, new Locator("Setup"), context);
            var page = new BandTablePage(meas, dialog, band, context);
            var low = new LocalDataTable("Low");
            var high = new LocalDataTable("High");
            page.AddLocalDataTable(0, low);
            page.AddLocalDataTable(1, high);

            page.DataTableRoot.ServiceContext = context; // as the view showing the page does
            ((IViewValueLifecycleNotifications)page.DataTableRoot).Attach();
            Assert.Same(low, page.DataTableRoot.Value);
            band.Value = 1;
            Assert.Same(high, page.DataTableRoot.Value);
            band.Value = 7;
            Assert.Null(page.DataTableRoot.Value);
            Assert.Same(high, page.Values["High"]);
        }

        private class BandTablePage : DialogTablePageViewModel
        {
            public BandTablePage(IMeasurementEx meas, IViewModel parent, IParameter index, ServiceContext context)
                : base(meas, parent, new Locator("Setup", "Bands"), context)
            {
                IndexParameter = index;
                Initialize();
            }
        }
    }
}
