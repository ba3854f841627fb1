/*
 * A Slider whose value follows an IViewValue setting and that also responds to pan gestures.
 * Assigning Setting binds the slider's Value to Setting.Value, and for numeric parameter values it
 * takes Minimum and Maximum from the parameter. A pan moves the value by the amount the template's
 * track converts from the gesture delta, clamped to that range.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Xsa.Presentation
{
    public class TriangleThumbSlider : System.Windows.Controls.Slider
    {
        private Track _localTrack;

        public static readonly DependencyProperty SettingProperty = DependencyProperty.Register(
            nameof(Setting), typeof(IViewValue), typeof(TriangleThumbSlider), new PropertyMetadata(null, OnSettingChanged));

        private static void OnSettingChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            var slider = (TriangleThumbSlider)dependencyObject;

            // The binding is re-created on every Setting change, with the slider itself as source
            // and the path running through its Setting property.
            var binding = new Binding(nameof(Setting) + "." + nameof(IViewValue.Value));
            binding.Source = slider;
            BindingOperations.SetBinding(slider, RangeBase.ValueProperty, binding);

            // Only a NumericParamValue supplies limits; other settings leave Minimum and Maximum
            // unchanged.
            if (args.NewValue is NumericParamValue wrappedSetting)
            {
                slider.Minimum = wrappedSetting.Parameter.MinValue;
                slider.Maximum = wrappedSetting.Parameter.MaxValue;
            }
        }

        public IViewValue Setting
        {
            get => (IViewValue)GetValue(SettingProperty);
            set => SetValue(SettingProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast yields null when the template has no PART_Track of type Track; OnPan
            // uses this field for its conversion.
            _localTrack = GetTemplateChild("PART_Track") as Track;

            XGestureRoutedEvents.AddPanHandler(this, OnPan);
        }

        private void OnPan(object sender, TouchDataRoutedEventArgs e)
        {
            // The value moves opposite to the converted delta: with Value 50, a converted delta of
            // 10 and Minimum 45, the result 40 is clamped up to 45.
            var diff = _localTrack.ValueFromDistance(e.Data.DeltaPoint.X, e.Data.DeltaPoint.Y);
            var result = Value - diff;
            if (result > Maximum)
            {
                result = Maximum;
            }
            else if (result < Minimum)
            {
                result = Minimum;
            }
            Value = result;
        }
    }
}
