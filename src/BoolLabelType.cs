/*
 * Enumerates the label styles for a two-state value: None is zero, and seven named label pairs
 * follow.
 */
using Agilent.SA.Types;

namespace Xsa.Presentation
{
    public enum BoolLabelType
    {
        None = 0,
        AutoMan = 1,        
        OnOff = 2,        
        EnableDisable = 3,        
        YesNo = 4,
        TrueFalse = 5,
        AutoDetectManual = 6,
        AutoRangeManual = 7
    }

}
