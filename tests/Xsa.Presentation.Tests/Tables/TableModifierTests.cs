/*
 * Checks that a table, a band and a column run their ValueModifier actions when _sweeps changes
 * while they are attached, and not after Detach. The helper takes any owner that is both an
 * IViewValueLifecycleStatus and an IUiDispatchService. It attaches the owner, adds a counting
 * action through the modifier getter, then changes the parameter once while attached and once
 * after detaching. Each case expects 2 runs: one on attach (or on adding to an attached owner's
 * modifier) and one for the change to 2.0.
 */
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Tables
{
    /// <summary>
    /// xUnit runs test classes that share this collection one at a time, never in parallel.
    /// </summary>
    [Collection(StandInInstrument.Collection)]
    public class TableModifierTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _sweeps = new NumericParameter("Sweeps", 1);

        private class Band : TableBandEx
        {
            public Band() : base("Band") { }
        }

        /// <summary>Attaches the owner, adds an action through its lazily made modifier, changes the trigger, detaches and changes it again.</summary>
        private int RunsThroughTheModifierGetter<T>(T owner, System.Func<ValueModifier<T>> modifier)
            where T : class, IViewValueLifecycleStatus, IUiDispatchService
        {
            var runs = 0;
            // Each owner gets its own ServiceContext before Attach.
            owner.ServiceContext = new ServiceContext();
            owner.Attach();
            // The getter is first called here, after Attach, so the modifier is made while the
            // owner is attached.
            modifier().AddAction(x => runs++, _sweeps);
            _sweeps.Value = 2.0;
            owner.Detach();
            // This change comes after Detach and must add no run.
            _sweeps.Value = 3.0;
            return runs;
        }

        [Fact]
        public void A_table_runs_its_modifier_while_attached()
        {
            var table = new LocalDataTableEx("Table") { ServiceContext = new ServiceContext() };
            var runs = 0;
            table.Modifier = new ValueModifier<LocalDataTableEx>(t => runs++, _sweeps);
            var view = (IViewValueLifecycleNotifications)table;

            view.Attach();
            _sweeps.Value = 2.0;
            view.Detach();
            _sweeps.Value = 3.0;

            Assert.Equal(2, runs);
            Assert.False(((IViewValueLifecycleStatus)table).IsAttached);
        }

        [Fact]
        public void A_band_and_a_column_make_their_modifier_on_first_use_and_run_it_at_once_while_attached()
        {
            var band = new Band();
            var column = new ViewValueWrapperColumn("Column");

            Assert.Equal(2, RunsThroughTheModifierGetter(band, () => band.Modifier));
            // T is named as ViewValueWrapperColumnBase because the column's Modifier is a modifier
            // of that base type, and a generic class type argument must match exactly.
            Assert.Equal(2, RunsThroughTheModifierGetter<ViewValueWrapperColumnBase>(column, () => column.Modifier));
        }
    }
}
