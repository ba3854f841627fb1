using System;
using System.IO;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.SaveRecall;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.MeasurementViewModel
{
    [Collection(StandInInstrument.Collection)]
    public class SaveRecallHelperTests : IDisposable
    {
        private readonly ISystemSettingsService _before = InstrumentServiceProvider.GetService<ISystemSettingsService>();

        public void Dispose()
        {
            if (_before != null)
                InstrumentServiceProvider.Register(_before);
            else
                InstrumentServiceProvider.Unregister<ISystemSettingsService>();
        }

        [Fact]
        public void User_views_lie_in_the_save_recall_user_folder_else_in_the_users_documents()
        {
            var settings = new SystemSettingsService();
            var userFolder = Path.Combine(Path.GetTempPath(), "xsa-user");
            settings.SetSetting(SaveRecallServiceBase.UserDirectorySettingName, userFolder);
            InstrumentServiceProvider.Register<ISystemSettingsService>(settings);
            var named = SaveRecallHelper.GetUserViewDefaultDirectory();
            InstrumentServiceProvider.Unregister<ISystemSettingsService>();

            Assert.Equal(Path.Combine(userFolder, "userview"), named);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "XSA", "userview"),
                SaveRecallHelper.GetUserViewDefaultDirectory());
        }
    }
}
