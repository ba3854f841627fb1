/*
 * Checks that a numeric soft key takes the static common service context and raises
 * PropertyChanged once for each of its four settable properties, in the order they are set.
 */
using System.Collections.Generic;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xunit;

namespace Xsa.Presentation.Tests.ViewModels
{
    public class KeyViewModelTests
    {
        [Fact]
        public void A_soft_key_shares_the_common_context_and_tells_its_view_of_each_change()
        {
            var context = new ServiceContext();
            // CommonServiceContext is static, so this assignment is seen by every key view model,
            // not only by the one built below.
            KeyViewModelBase.CommonServiceContext = context;
            var key = new NumericKeyViewModel();
            var changed = new List<string>();
            key.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            key.LabelText = "Center Freq";
            key.Setting = new LocalValue<double>("Center Freq");
            key.SeparatorWidth = 2;
            key.IsVisible = false;

            Assert.Same(context, key.ServiceContext);
            Assert.Equal(new[] { "LabelText", "Setting", "SeparatorWidth", "IsVisible" }, changed);
        }
    }
}
