/*
 * Checks NumericParamValue over a frequency parameter limited to 10 Hz to 26.5 GHz. Text with unit
 * prefixes converts both ways, and an entry past the limit is clipped with one advisory and can be
 * undone. Arrow keys move by the step provider while knob ticks are gathered into steps of the RPG
 * provider, and steps are ignored without a provider, while stopped or when read-only. Amplitude
 * values take units from the amplitude unit parameter and raise Changed when it or the impedance
 * changes.
 */
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Xsa.Presentation.Tests.Support;
using Xunit;

namespace Xsa.Presentation.Tests.Values
{
    [Collection(StandInInstrument.Collection)]
    public class NumericParamValueTests
    {
        private readonly StandInInstrument _inst = new StandInInstrument();
        private readonly NumericParameter _freq;

        public NumericParamValueTests()
        {
            _freq = _inst.Add("Freq", new NumericParameter("Freq", 1e9, "Hz") { MinValue = 10, MaxValue = 26.5e9 });
        }

        [Fact]
        public void Text_with_units_goes_in_and_out_and_a_clipped_entry_is_announced_once()
        {
            var value = new NumericParamValue(_inst.Data, "Freq");
            // 1e9 Hz is shown scaled to "1 GHz".
            Assert.Equal("1 GHz", value.ValueAsString);
            string number, unit;
            // The same text split into number and unit.
            value.GetValueAsString(out number, out unit);
            Assert.Equal(new[] { "1", "GHz" }, new[] { number, unit });

            value.ValueAsString = "2.5 GHz";
            Assert.Equal(2.5e9, _freq.Value);
            // 2.5 GHz lies within the limits, so no advisory is raised.
            Assert.Empty(_inst.Messages.Advisories);

            value.ValueAsString = "30 GHz";
            Assert.Equal(26.5e9, _freq.Value);
            // 30 GHz is clipped to the 26.5 GHz maximum and announced once.
            Assert.Equal("Freq clipped to 26.5 GHz", Assert.Single(_inst.Messages.Advisories));
            _inst.UndoRedo.Undo();
            // Undo returns to the value before the clipped entry, 2.5 GHz.
            Assert.Equal(2.5e9, _freq.Value);
        }

        [Fact]
        public void Arrow_keys_step_and_the_knob_accumulates_ticks_into_steps()
        {
            _freq.StepProvider = new FixedStepProvider(1e6);
            _freq.RpgProvider = new FixedStepProvider(1);
            _freq.RpgTicksPerRevolution = 120;
            var value = new NumericParamValue(_freq);

            value.StepUp();
            // The step provider gives 1e6 Hz: 1e9 to 1.001e9.
            Assert.Equal(1.001e9, _freq.Value);
            value.StepDown();
            Assert.Equal(1e9, _freq.Value);

            value.Step(1);
            // A single tick does not move the value yet.
            Assert.Equal(1e9, _freq.Value);
            value.Step(1);
            // The second tick gives one step of 1 Hz.
            Assert.Equal(1e9 + 1, _freq.Value);
            value.Step(5);
            // Five more ticks give two steps; the seven ticks so far total 3 Hz.
            Assert.Equal(1e9 + 3, _freq.Value);
            value.StepLeft();
            // StepLeft takes off one RPG step of 1 Hz.
            Assert.Equal(1e9 + 2, _freq.Value);
        }

        [Fact]
        public void No_clipping_advisory_when_ignored_or_when_a_converter_parses_the_text()
        {
            var ignoring = new NumericParamValue(_freq) { IgnoreClippingMessage = true };
            // No advisory is raised for this out-of-range entry.
            ignoring.ValueAsString = "30 GHz";

            var converting = new NumericParamValue(_freq) { Converter = new NumericConverter(UnitTerminations.FrequencyUnits) };
            converting.ValueAsString = "2 kHz";
            Assert.Equal(2000.0, _freq.Value);
            // Text from this converter is in plain Hz, not scaled as in the first test.
            Assert.Equal("2000 Hz", converting.ValueAsString);
            converting.ValueAsString = "40 GHz";

            Assert.Empty(_inst.Messages.Advisories);
            // 40 GHz was still clipped to the maximum.
            Assert.Equal(26.5e9, _freq.Value);
        }

        [Fact]
        public void A_format_string_formats_the_text()
        {
            var value = new NumericParamValue(_freq) { FormatString = "{0:F1} Hz" };

            // The format string receives the raw value in Hz, not a scaled one.
            Assert.Equal("1000000000.0 Hz", value.ValueAsString);
        }

        [Fact]
        public void No_step_without_a_step_provider_or_while_read_only_or_stopped()
        {
            var value = new NumericParamValue(_freq);
            // No step provider is set yet, so this does nothing.
            value.StepUp();
            _freq.StepProvider = new FixedStepProvider(1);
            _freq.RpgProvider = _freq.StepProvider;
            value.StopUpdate = true;
            value.StepUp();
            // Both the arrow step and the ticks are ignored while StopUpdate is true.
            value.Step(240);
            value.StopUpdate = false;
            _freq.Enabled = false;
            // Built after the parameter is disabled, this value is read-only and ignores steps.
            var readOnly = new NumericParamValue(_freq);
            readOnly.StepUp();
            readOnly.StepRight();

            Assert.True(readOnly.IsReadOnly);
            // None of the steps moved the frequency from 1e9.
            Assert.Equal(1e9, _freq.Value);
        }

        [Fact]
        public void An_amplitude_value_takes_the_units_of_the_amplitude_unit_and_follows_the_impedance()
        {
            var amplitude = new AmplitudeParameter("RefLevel", -10)
            {
                AmplitudeUnit = new AmplitudeUnitParameter("Y Axis Unit"),
                Impedance = new ImpedanceParameter("Impedance")
            };
            var value = new NumericParamValue(amplitude);
            var probe = new ViewValueProbe(value);
            ((IViewValueLifecycleNotifications)value).Attach();
            // Units start as the table's dBm entry.
            Assert.Equal(UnitTerminations.AntennaAmpUnitTable[AntennaAmplitudeUnit.dBm], value.Units);

            var changes = probe.Changed;
            amplitude.AmplitudeUnit.Value = AntennaAmplitudeUnit.dBuV;
            Assert.Equal(UnitTerminations.AntennaAmpUnitTable[AntennaAmplitudeUnit.dBuV], value.Units);
            // Switching to dBuV changes the units and raises one Changed.
            Assert.Equal(changes + 1, probe.Changed);
            amplitude.Impedance.Value = 75.0;
            // An impedance change raises one more Changed.
            Assert.Equal(changes + 2, probe.Changed);
        }

        [Fact]
        public void A_value_made_without_auto_amplitude_units_keeps_its_units()
        {
            var amplitude = new AmplitudeParameter("RefLevel") { AmplitudeUnit = new AmplitudeUnitParameter() };
            // The third argument, false, turns off units that follow the amplitude unit.
            var value = new NumericParamValue(amplitude, null, false);
            ((IViewValueLifecycleNotifications)value).Attach();

            amplitude.AmplitudeUnit.Value = AntennaAmplitudeUnit.dBuV;

            // Units stay null after the unit parameter changes.
            Assert.Null(value.Units);
        }
    }
}
