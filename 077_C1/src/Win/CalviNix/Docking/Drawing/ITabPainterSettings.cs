/*
 * Settings a tab painter reads: the IDockingTabStyle, tab alignment, border style, multiline,
 * close button, text direction, hot tracking, enabled and focusable flags, plus the
 * ITabVisualState and ITabItemState views. Alignment2 returns a Windows Forms TabAlignment and
 * TabBorder a BorderStyle.
 */
using System.Windows.Forms;

using C1.Win.CalviNix.Docking.Style;

namespace C1.Win.CalviNix.Docking.Drawing {
    internal interface ITabPainterSettings {
        [System.Runtime.CompilerServices.SpecialName]
        IDockingTabStyle Style();

        [System.Runtime.CompilerServices.SpecialName]
        TabAlignment Alignment2();

        [System.Runtime.CompilerServices.SpecialName]
        BorderStyle TabBorder();

        [System.Runtime.CompilerServices.SpecialName]
        bool IsMultiline();

        [System.Runtime.CompilerServices.SpecialName]
        ITabVisualState VisualState();

        [System.Runtime.CompilerServices.SpecialName]
        bool ShowCloseButton();

        [System.Runtime.CompilerServices.SpecialName]
        TabTextDirectionEnum TextDirection();

        [System.Runtime.CompilerServices.SpecialName]
        bool HotTrack();

        bool Enabled { get; }

        [System.Runtime.CompilerServices.SpecialName]
        ITabItemState ItemState();

        [System.Runtime.CompilerServices.SpecialName]
        bool IsFocusable();
    }
}
