/*
 * Pairs an upper and a lower WPF slider, each bound two-way to the Value of its own view value,
 * and moves each one by pan gestures. A pan is converted through the slider's track into a value
 * change, subtracted from the current value and clamped before it is set. Clamping uses the
 * parameter's own limits when the setting is a NumericParamValue, and otherwise the control's
 * Minimum and Maximum, which default to 0 and 1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Keysight.XFramework.Presentation;
using Keysight.XFramework.Common;

namespace Xsa.Presentation 
{
    /// <summary>
    /// VerticalRangeSlider.xaml的交互逻辑
    /// </summary>
    public partial class VerticalRangeSlider : UserControl
    {
        #region 依赖属性
        public static readonly DependencyProperty UpperSliderSettingProperty =
                    DependencyProperty.Register("UpperSliderSetting",
                    typeof(IViewValue),
                    typeof(VerticalRangeSlider),
                    new PropertyMetadata((IViewValue)null, OnUpperSliderSettingChanged)
                     );

        public IViewValue UpperSliderSetting
        {
            get { return (IViewValue)GetValue(UpperSliderSettingProperty); }
            set { SetValue(UpperSliderSettingProperty, value); }
        }

        public static readonly DependencyProperty LowerSliderSettingProperty =
                    DependencyProperty.Register("LowerSliderSetting",
                    typeof(IViewValue),
                    typeof(VerticalRangeSlider),
                    new PropertyMetadata((IViewValue)null, OnLowerSliderSettingChanged)
                     );

        public IViewValue LowerSliderSetting
        {
            get { return (IViewValue)GetValue(LowerSliderSettingProperty); }
            set { SetValue(LowerSliderSettingProperty, value); }
        }

        /// <summary>
        /// Fallback clamp bounds, used by the pan handlers only when the matching setting is not a
        /// NumericParamValue.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
                    DependencyProperty.Register("Maximum",
                    typeof(double),
                    typeof(VerticalRangeSlider),
                    new UIPropertyMetadata(1.0)
                     );

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public static readonly DependencyProperty MinimumProperty =
                    DependencyProperty.Register("Minimum",
                    typeof(double),
                    typeof(VerticalRangeSlider),
                    new UIPropertyMetadata(0.0)
                     );

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        #endregion

        #region 私有字段
        /// <summary>
        /// Each track is looked up once, on the first pan of its slider, after the template has
        /// been applied.
        /// </summary>
        private Track _upperSliderTrack = null;
        private Track _lowerSliderTrack = null;
        #endregion

        #region 构造方法
        public VerticalRangeSlider()
        {
            InitializeComponent();
            // Each slider gets its own pan handler, so the two tracks and settings are handled
            // independently.
            XGestureRoutedEvents.AddPanHandler(UpperSlider, OnUpperSliderPan);
            XGestureRoutedEvents.AddPanHandler(LowerSlider, OnLowerSliderPan);
        }
        #endregion

        #region Gesture operation
        private void OnUpperSliderPan(object sender, TouchDataRoutedEventArgs e)
        {
            if (_upperSliderTrack == null)
            {
                _upperSliderTrack = UpperSlider.Template.FindName("PART_Track", UpperSlider) as Track;
            }

            Slider slider = (Slider)sender;

            double deltaValue = _upperSliderTrack.ValueFromDistance(e.Data.DeltaPoint.X, e.Data.DeltaPoint.Y);

            // The setting is checked on every pan, so a newly assigned parameter's limits apply at
            // once.
            NumericParamValue numericParam = UpperSliderSetting as NumericParamValue;

            // When coming from mouse range change event slider value should be set to 
            // slider maximum or slider minimum value depending on how much outside the buttonRepeat value has changed
            // because actual slider control clips the range on mouse outside,rather than moving to the extreme boundary
            if (numericParam != null)
            {
                // The parameter's MaxValue and MinValue bound the result. For example, value 40
                // with delta -5 and MaxValue 42 gives 45, which is clamped to 42.
                ClipAndSetValue(slider, deltaValue, numericParam.Parameter.MaxValue, numericParam.Parameter.MinValue);
            }
            else
            {
                ClipAndSetValue(slider, deltaValue, this.Maximum, this.Minimum);
            }
        }

        private void OnLowerSliderPan(object sender, TouchDataRoutedEventArgs e)
        {
            if (_lowerSliderTrack == null)
            {
                _lowerSliderTrack = LowerSlider.Template.FindName("PART_Track", LowerSlider) as Track;
            }

            Slider slider = (Slider)sender;

            // Same steps as the upper pan, using the lower slider's track and setting.
            double deltaValue = _lowerSliderTrack.ValueFromDistance(e.Data.DeltaPoint.X, e.Data.DeltaPoint.Y);

            NumericParamValue numericParam = LowerSliderSetting as NumericParamValue;

            // When coming from mouse range change event slider value should be set to 
            // slider maximum or slider minimum value depending on how much outside the buttonRepeat value has changed
            // because actual slider control clips the range on mouse outside,rather than moving to the extreme boundary
            if (numericParam != null)
            {
                ClipAndSetValue(slider, deltaValue, numericParam.Parameter.MaxValue, numericParam.Parameter.MinValue);
            }
            else
            {
                ClipAndSetValue(slider, deltaValue, this.Maximum, this.Minimum);
            }
        }

        /// <summary>
        /// Subtracts the track delta from the current value, then clamps to max first and min
        /// second, so if min exceeds max a value above max ends at max. For example, value 0.5 with
        /// delta 0.7 and the default bounds 0 to 1 gives -0.2, which is clamped to 0.
        /// </summary>
        private void ClipAndSetValue(Slider slider, double deltaValue, double max, double min)
        {
            double newValue = slider.Value - deltaValue;

            if (newValue > max)
            {
                newValue = max;
            }
            else if (newValue < min)
            {
                newValue = min;
            }

            // Slider.Value binds two-way by default, so the clamped value is written back to the
            // setting's Value.
            slider.Value = newValue;
        }
        #endregion

        #region  依赖属性回调函数
        // The slider setting changed;update the binding descriptor for doing the conversion value and updation between Control and IViewValue
        private static void OnUpperSliderSettingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            VerticalRangeSlider ctrl = (VerticalRangeSlider)dependencyObject;
            // The path is rooted at the control, so the binding follows the current
            // UpperSliderSetting; it is rebuilt each time the setting changes.
            Binding viewModelBindingDescriptor = new Binding("UpperSliderSetting.Value");
            viewModelBindingDescriptor.Source = ctrl;         
            BindingOperations.SetBinding(ctrl.UpperSlider, Slider.ValueProperty, viewModelBindingDescriptor);
        }

        private static void OnLowerSliderSettingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            VerticalRangeSlider ctrl = (VerticalRangeSlider)dependencyObject;
            // Same binding for the lower slider, on LowerSliderSetting.Value.
            Binding viewModelBindingDescriptor = new Binding("LowerSliderSetting.Value");
            viewModelBindingDescriptor.Source = ctrl;          
            BindingOperations.SetBinding(ctrl.LowerSlider, Slider.ValueProperty, viewModelBindingDescriptor);
        }
        #endregion
    }
}
