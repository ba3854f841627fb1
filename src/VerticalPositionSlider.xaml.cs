/*
 * Wraps one WPF slider so its value follows a bound view value and can be dragged with pan
 * gestures. Setting SliderSetting binds the inner slider's Value to SliderSetting.Value. Setting
 * Minimum or Maximum copies their numeric value onto the inner slider's range through the coerce
 * callbacks. A pan is converted through the slider's track and clamped to MinSliderValue and
 * MaxSliderValue, which are separate from the inner slider's own range.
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
    /// VerticalPositionSlider.xaml 的交互逻辑
    /// </summary>
    public partial class VerticalPositionSlider : UserControl
    {
        
        #region 依赖属性
        public static readonly DependencyProperty SliderSettingProperty =
                     DependencyProperty.Register("SliderSetting",
                     typeof(IViewValue),
                     typeof(VerticalPositionSlider),
                     new PropertyMetadata((IViewValue)null, OnSliderSettingChanged)
                      );

        public IViewValue SliderSetting
        {
            get { return (IViewValue)GetValue(SliderSettingProperty); }
            set { SetValue(SliderSettingProperty, value); }
        }

        public static readonly DependencyProperty MaximumProperty =
                    DependencyProperty.Register("Maximum",
                    typeof(IViewValue),
                    typeof(VerticalPositionSlider),
                    new PropertyMetadata((IViewValue)null, OnMaximumChanged, MaximumCoerceValueCallback)
                     );

        public IViewValue Maximum
        {
            get { return (IViewValue)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public static readonly DependencyProperty MinimumProperty =
                    DependencyProperty.Register("Minimum",
                    typeof(IViewValue),
                    typeof(VerticalPositionSlider),
                    new PropertyMetadata((IViewValue)null, OnMinimumChanged, MinimumCoerceValueCallback)
                     );

        public IViewValue Minimum
        {
            get { return (IViewValue)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        #endregion

        #region 私有字段
        /// <summary>
        /// Cached on the first pan, since the track part exists only once the slider template is
        /// applied.
        /// </summary>
        private Track _sliderTrack = null;
       
        /// <summary>
        /// Pan clamp bounds. By default the lower bound is 0 and the upper is effectively
        /// unbounded, and they change only through MinSliderValue and MaxSliderValue.
        /// </summary>
        private double _minSliderValue = 0;
       
        private double _maxSliderValue = double.MaxValue;
        #endregion

        #region 构造方法
        public VerticalPositionSlider()
        {
            this.InitializeComponent();
            XGestureRoutedEvents.AddPanHandler(this.PositionalWindowSlider, OnSliderPan);
        }
        #endregion

        public double MinSliderValue
        {
            set { _minSliderValue = value; }
            get { return _minSliderValue; }
        }

        public double MaxSliderValue
        {
            set { _maxSliderValue = value; }
            get { return _maxSliderValue; }
        }

        #region Gesture operation
        private void OnSliderPan(object sender, TouchDataRoutedEventArgs e)
        {
            if (_sliderTrack == null)
            {
                _sliderTrack = PositionalWindowSlider.Template.FindName("PART_Track", PositionalWindowSlider) as Track;
            }

            Slider slider = (Slider)sender;

            // The track turns the pan's pixel delta into a value change, which is subtracted from
            // the current value before clamping. For example, value 5 with a delta of 2 gives 3;
            // with bounds 0 to 10, a result of -1 becomes 0.
            double deltaValue = _sliderTrack.ValueFromDistance(e.Data.DeltaPoint.X, e.Data.DeltaPoint.Y);
            double newValue = slider.Value - deltaValue;

            // When coming from mouse range change event slider value should be set to 
            // slider maximum or slider minimum value depending on how much outside the buttonRepeat value has changed
            // because actual slider control clips the range on mouse outside,rather than moving to the extreme boundary

            if (newValue < _minSliderValue)
            {
                newValue = _minSliderValue;
            }
            else if (newValue > _maxSliderValue)
            {
                newValue = _maxSliderValue;
            }

            // Slider.Value binds two-way by default, so the new value reaches SliderSetting.Value
            // through the binding set when the setting changed.
            slider.Value = newValue;
        }
        #endregion
        
        #region  依赖属性回调函数
        // The slider setting changed;update the binding descriptor for doing the conversion value and updation between Control and IViewValue
        private static void OnSliderSettingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            VerticalPositionSlider ctrl = (VerticalPositionSlider)dependencyObject;
            // The binding's source is the control itself with path SliderSetting.Value, so it
            // follows the current setting; it is rebuilt on every change.
            Binding viewModelBindingDescriptor = new Binding("SliderSetting.Value");
            viewModelBindingDescriptor.Source = ctrl;         
            BindingOperations.SetBinding(ctrl.PositionalWindowSlider, Slider.ValueProperty, viewModelBindingDescriptor);
        }

        private static void OnMinimumChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnMaximumChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
        }

        protected static object MinimumCoerceValueCallback(DependencyObject d, object baseValue)
        {
            VerticalPositionSlider ctrl = d as VerticalPositionSlider;
            // Coercion is used only for its side effect: the value's Value is cast to double and
            // copied onto the inner slider's Minimum, and the base value is returned unchanged. A
            // null value leaves the inner range as it was.
            if (baseValue is IViewValue minimum)
            {
                ctrl.PositionalWindowSlider.Minimum = (double)minimum.Value;
            }
           
            return baseValue;
        }

        protected static object MaximumCoerceValueCallback(DependencyObject d, object baseValue)
        {
            VerticalPositionSlider ctrl = d as VerticalPositionSlider;
            // Same as the minimum callback, applied to the inner slider's Maximum.
            if (baseValue is IViewValue maximum)
            {
                ctrl.PositionalWindowSlider.Maximum = (double)maximum.Value;
            }

            return baseValue;
        }
        #endregion 
    }
}
