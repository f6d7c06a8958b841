/*
 * Exposes one day slot of a calendar control to UI Automation as a keyboard-focusable list item
 * that supports the selection-item pattern. The slot element and its calendar are held as dynamic,
 * so every member used on them is bound at run time. The name and enabled and focus state are read
 * from the slot, while selection changes edit the calendar's SelectedDates collection using the
 * slot's date. The calendar's own peer is reported as the selection container.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    public class DaySlotPresenterAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
    {
        /// <summary>
        /// Typed dynamic so that DaySlot, IsEnabled and FocusState resolve at run time; a missing
        /// member throws from the runtime binder, not at compile time.
        /// </summary>
        private dynamic _owner;
        private dynamic _calendar;

        public DaySlotPresenterAutomationPeer(FrameworkElement owner, Control calendar) : base(owner)
        {
            _owner = owner;
            _calendar = calendar;
        }

        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        protected override string GetLocalizedControlTypeCore()
        {
            return "day";
        }

        protected override string GetAutomationIdCore()
        {
            return string.Empty;
        }

        protected override string GetAcceleratorKeyCore()
        {
            return string.Empty;
        }

        protected override string GetAccessKeyCore()
        {
            return string.Empty;
        }

        protected override Point GetClickablePointCore()
        {
            return new Point();
        }

        protected override bool IsKeyboardFocusableCore()
        {
            return true;
        }

        protected override bool IsRequiredForFormCore()
        {
            return false;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ListItem;
        }

        /// <summary>
        /// The accessible name is the slot's DaySlot text, or an empty string when DaySlot is null.
        /// </summary>
        protected override string GetNameCore()
        {
            var daySlot = DaySlotPresenter.DaySlot;
            if (daySlot != null)
            {
                return daySlot.ToString();
            }
            return "";
        }

        protected override string GetHelpTextCore()
        {
            // Calls base.GetNameCore directly, so the help text comes from the framework's default
            // name rather than from the DaySlot text above.
            return base.GetNameCore();
        }

        protected override string GetItemStatusCore()
        {
            return string.Empty;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Returning this for SelectionItem is what routes clients to the
            // ISelectionItemProvider members below; other patterns fall back to the base peer.
            if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        protected override bool IsEnabledCore()
        {
            return DaySlotPresenter.IsEnabled;
        }

        protected override Rect GetBoundingRectangleCore()
        {
            return base.GetBoundingRectangleCore();
        }

        protected override AutomationPeer GetLabeledByCore()
        {
            return null;
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.None;
        }

        protected override bool HasKeyboardFocusCore()
        {
            // Focus counts only when it arrived by keyboard; pointer or programmatic focus reports
            // false.
            return DaySlotPresenter.FocusState == FocusState.Keyboard;
        }

        protected override bool IsPasswordCore()
        {
            return false;
        }

        protected override bool IsOffscreenCore()
        {
            return false;
        }

        protected dynamic DaySlotPresenter
        {
            get
            {
                return _owner;
            }
        }

        protected dynamic Calendar
        {
            get
            {
                return _calendar;
            }
        }

        public void AddToSelection()
        {
            this.Calendar.SelectedDates.Add(this.DaySlotPresenter.DaySlot.Date);
        }

        public bool IsSelected
        {
            get
            {
                // Read from the slot's own flag, not by looking up the date in the calendar's
                // SelectedDates.
                return this.DaySlotPresenter.DaySlot.IsSelected;
            }
        }

        public void RemoveFromSelection()
        {
            this.Calendar.SelectedDates.Remove(this.DaySlotPresenter.DaySlot.Date);
        }

        /// <summary>
        /// Replaces the whole selection: all dates are cleared and only this slot's date is added,
        /// between BeginUpdate and EndUpdate calls on the collection.
        /// </summary>
        public void Select()
        {
            this.Calendar.SelectedDates.BeginUpdate();
            this.Calendar.SelectedDates.Clear();
            AddToSelection();
            this.Calendar.SelectedDates.EndUpdate();
        }

        public IRawElementProviderSimple SelectionContainer
        {
            get
            {
                // The container is the calendar's automation peer, wrapped as a provider so
                // clients can move from a day to its calendar.
                AutomationPeer automationPeer = FrameworkElementAutomationPeer.FromElement(this.Calendar);
                return this.ProviderFromPeer(automationPeer);
            }
        }
    }
}
