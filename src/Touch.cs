/*
 * Enumerations for gesture modes, touch events and flick phases. Each ends with an N_ member equal
 * to its count of real members, for example N_GEST_MODES is 5.
 */
using System.Windows;

namespace Xsa.Presentation
{
    public enum eGestureMode { GEST_NONE, GEST_PAN_X, GEST_PAN_Y, GEST_PINCH_X, GEST_PINCH_Y, N_GEST_MODES };

    public enum eTouchEvent { TOUCH_NONE, TOUCH_START, TOUCH_SINGLE_TAP, TOUCH_DOUBLE_TAP, TOUCH_HOLD, TOUCH_PAN, TOUCH_PINCH, TOUCH_END, N_TOUCH_EVENTS };
    public enum eFlickMode { FLICK_NONE, FLICK_START, FLICK_ONGOING, FLICK_FINISH, N_FLICK_MODES };

}
