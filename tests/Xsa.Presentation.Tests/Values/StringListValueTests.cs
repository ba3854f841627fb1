/*
 * Tests string and list values bound by key to a fresh StandInInstrument, the ListProviderUtil
 * helpers that copy a shadow parameter to and from one list element, and a text list element that
 * follows its table row. List writes go through the undo manager. ListParamNotifier turns a change
 * to the list value into a single Reset collection event.
 */
using System.Collections.Specialized;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class StringListValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();

        [Fact]
        public void String_and_list_values_read_and_write_and_a_list_change_resets_its_notifier()
        {
            var title = _inst.Add("Title", new StringParameter("Title", "Spectrum"));
            var text = new StringParamValue(_inst.Data, "Title");
            // A string value reports string as its Type, and ValueAsString gives the parameter's
            // current text.
            Assert.Equal(typeof(string), text.Type);
            Assert.Equal("Spectrum", text.ValueAsString);
            ((IViewValue)text).Value = "Trace";
            Assert.Equal("Trace", title.Value);

            var limits = _inst.Add("Limits", new ListParameter("Limits", new ListValue(new[] { 1.0, 2.0 })));
            var list = new ListParamValue(_inst.Data, "Limits");
            var notifier = new ListParamNotifier(list);
            var resets = 0;
            // The handler counts Reset events only.
            notifier.CollectionChanged += (s, e) => resets += e.Action == NotifyCollectionChangedAction.Reset ? 1 : 0;
            ((IViewValueLifecycleNotifications)list).Attach();
            // The counter is zeroed after Attach, so any reset raised by attaching is ignored and
            // the assertion sees just the write's reset.
            resets = 0;

            list.Value = new ListValue(new[] { 3.0 });

            Assert.Equal(new[] { 3.0 }, limits.Value.ToArray());
            Assert.Equal(1, resets);
            // Undo restores [1, 2], which shows the list write went through the undo manager.
            _inst.UndoRedo.Undo();
            Assert.Equal(new[] { 1.0, 2.0 }, list.Value.ToArray());
        }

        [Fact]
        public void Syncing_a_shadow_into_a_list_keeps_a_text_column_and_skips_equal_or_missing_elements()
        {
            var names = new ListParameter("Names", new ColumnData<string>(new[] { "a", "b" }));
            var writes = 0;
            names.AfterValueChanged += (s, e) => writes++;

            // Copying "x" into element 1 keeps the list's ColumnData<string> type instead of
            // converting it.
            ListProviderUtil.SyncToListParam(new StringParameter("Shadow", "x"), names, 1);
            Assert.IsType<ColumnData<string>>(names.Value);
            Assert.Equal(new[] { "a", "x" }, names.Value.ToArray());

            // Only the first sync wrote. An equal value, index 2 past the two elements and a null
            // list each return without writing or throwing.
            ListProviderUtil.SyncToListParam(new StringParameter("Shadow", "x"), names, 1);
            ListProviderUtil.SyncToListParam(new StringParameter("Shadow", "y"), names, 2);
            ListProviderUtil.SyncToListParam(new StringParameter("Shadow", "y"), null, 0);
            Assert.Equal(1, writes);

            var shadow = new StringParameter("Shadow");
            // The reverse copy loads element 0 into the shadow.
            ListProviderUtil.SyncFromListParam(shadow, names, 0);
            Assert.Equal("a", shadow.Value);
        }

        [Fact]
        public void A_list_element_text_follows_its_row()
        {
            var names = new ListParameter("Names", new ColumnData<string>(new[] { "a", "b", "c" }));
            var value = new ListElementStringParamValue("Name", names, 0, new StringParameter("Shadow"));
            var row = new TableRow(0);
            value.OwnerRow = row;
            ((IViewValueLifecycleNotifications)value).Attach();

            // The row's index overrides the constructor's 0, so the value reads and writes element
            // 2.
            row.RowIndex = 2;
            Assert.Equal("c", value.ValueAsString);
            value.ValueAsString = "z";

            Assert.Equal(new[] { "a", "b", "z" }, names.Value.ToArray());
        }
    }
}
