// Stand-in for the instrument's UI usages of a text: where a label, short label, note or hint is shown.
using System;

namespace Agilent.SA.Types
{
    [Flags]
    public enum UIUsage
    {
        None = 0,
        Normal = 0x1,
        Brief = 0x2,
        VerboseHint = 0x4,
        HoverHint = 0x8,
        MenuHeader = 0x10,
        MenuButtonHeader = 0x20,
        RadioButtonLabel = 0x40,
        CheckItemLabel = 0x80,
        PanelShort = 0x100,
        PanelNote = 0x200,
        PanelHint = 0x400
    }
}
