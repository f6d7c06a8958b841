// Written from its callers: no iOS part declares it. The grid's check-box cells and editor (612's GridColumn and
// GridCellFactoryBase) and the core's CheckBoxEx wrappers use it: a toggle button that shows a ballot box, checked
// or not, and ignores taps while read-only.
using UIKit;

namespace C1.iOS.Core
{
    public class C1CheckBox : C1ToggleButton
    {
        public C1CheckBox()
        {
            CheckedText = "\u2611";
            UncheckedText = "\u2610";
            IsChecked = false;
        }

        /// <summary>
        /// A read-only check box takes no touches, so its state changes only through code.
        /// </summary>
        public bool IsReadOnly
        {
            get { return !UserInteractionEnabled; }
            set { UserInteractionEnabled = !value; }
        }
    }
}
