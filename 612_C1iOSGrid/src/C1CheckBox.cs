// Written from its callers: no iOS part declares it. The grid's check-box cells and editor (612's GridColumn and
// GridCellFactoryBase), the core's CheckBoxEx wrappers and the Forms check box renderer (197) use it: a toggle button that shows a ballot box, checked
// or not, and ignores taps while read-only or disabled.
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
            get { return (bool)IsReadOnlyProperty.GetValue(this); }
            set { IsReadOnlyProperty.SetValue(this, value); }
        }

        /// <summary>
        /// A disabled check box takes no touches either (the Xamarin.Forms renderer, 197, binds both).
        /// </summary>
        public bool IsEnabled
        {
            get { return (bool)IsEnabledProperty.GetValue(this); }
            set { IsEnabledProperty.SetValue(this, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyEx.Register<C1CheckBox, bool>(
            "IsReadOnly", false, null, (c, o, n) => c.UpdateInteraction());

        public static readonly DependencyProperty IsEnabledProperty = DependencyPropertyEx.Register<C1CheckBox, bool>(
            "IsEnabled", true, null, (c, o, n) => c.UpdateInteraction());

        private void UpdateInteraction()
        {
            UserInteractionEnabled = IsEnabled && !IsReadOnly;
        }
    }
}
