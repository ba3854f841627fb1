/*
 * Checks three helpers with xUnit: the property-changed repeater, which forwards one source
 * subscription to many handlers under its own sender; the observable collection's batched
 * notifications; and the unit termination tables. Each test drives the helper directly and asserts
 * on the recorded events or table contents.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation;
using Xunit;

namespace Xsa.Presentation.Tests
{
    public class EventHelperTests
    {
        /// <summary>
        /// Backing event that the repeater hooks through the add and remove lambdas; null means
        /// nothing is subscribed.
        /// </summary>
        private event PropertyChangedEventHandler Source;

        [Fact]
        public void Repeater_subscribes_to_its_source_only_while_a_handler_is_attached()
        {
            var repeater = new PropertyChangedEventRepeater(this, h => Source += h, h => Source -= h);
            var seen = new List<object>();
            PropertyChangedEventHandler first = (s, e) => seen.Add(s);
            PropertyChangedEventHandler second = (s, e) => seen.Add(e.PropertyName);

            Assert.Null(Source);
            repeater.Attach(first);
            repeater.Attach(second);
            // Two attached handlers still leave one subscription on the source, so the repeater
            // fans the event out itself.
            Assert.Single(Source.GetInvocationList());

            Source(null, new PropertyChangedEventArgs("P"));
            // The event is raised with a null sender, yet the handler sees this test object, the
            // sender given to the repeater.
            Assert.Equal(new object[] { this, "P" }, seen);

            repeater.Detach(first);
            Assert.NotNull(Source);
            // The source stays hooked until the last handler leaves.
            repeater.Detach(second);
            Assert.Null(Source);
        }

        [Fact]
        public void Add_range_raises_one_reset_and_editing_holds_events()
        {
            var collection = new ObservableCollectionEx<int>();
            var events = new List<NotifyCollectionChangedEventArgs>();
            collection.CollectionChanged += (s, e) => events.Add(e);

            collection.AddRange(new[] { 1, 2, 3 });
            Assert.Single(events);
            Assert.Equal(NotifyCollectionChangedAction.Reset, events[0].Action);
            Assert.Equal(new[] { 1, 2, 3 }, collection);

            // Between BeginEdit and EndEdit the add and the clear raise nothing; EndEdit then
            // raises a single Reset.
            collection.BeginEdit();
            collection.Add(4);
            collection.Clear();
            Assert.Single(events);
            collection.EndEdit();
            Assert.Equal(NotifyCollectionChangedAction.Reset, events[1].Action);
            Assert.Equal(2, events.Count);
        }

        [Fact]
        public void Unit_tables_hold_every_antenna_unit()
        {
            // The table has one entry per AntennaAmplitudeUnit value, and the frequency units run
            // from largest to smallest.
            Assert.Equal(System.Enum.GetValues(typeof(AntennaAmplitudeUnit)).Length, UnitTerminations.AntennaAmpUnitTable.Count);
            Assert.Equal(Units.ParseWithoutSemantics(new[] { "GHz", "MHz", "kHz", "Hz" }), UnitTerminations.FrequencyUnits);
            Assert.Equal(new[] { "dB\u00B5V", "-dB\u00B5V", "mV", "\u00B5V", "\u00B5A" }, UnitTerminations.AntennaAmpUnitTable[AntennaAmplitudeUnit.dBuV].Terminations);
        }
    }
}
