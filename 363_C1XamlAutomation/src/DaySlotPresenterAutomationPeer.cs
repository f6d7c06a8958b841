using System.Collections.Generic;
using Windows.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using WUXC = Windows.UI.Xaml.Controls;
using C1.Xaml;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes DaySlotPresenter types to UI Automation.
    /// </summary>
    public class DaySlotPresenterAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
    {
        /// <summary>
        /// Stored as object and read back as dynamic so members of the presenter and calendar bind
        /// at run time without a compile-time reference to their types.
        /// </summary>
        private object _owner;
        private object _calendar;

        /// <summary>
        /// Initializes a new instance of the DaySlotPresenterAutomationPeer class.
        /// </summary>
        public DaySlotPresenterAutomationPeer(FrameworkElement owner, WUXC.Control calendar) : base(owner)
        {
            _owner = owner;
            _calendar = calendar;
        }

        /// <summary>
        /// Gets the DaySlotPresenter that is associated with this DaySlotPresenterAutomationPeer.
        /// </summary>
        protected dynamic DaySlotPresenter
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets the Calendar that is associated with the DaySlotPresenter of this DaySlotPresenterAutomationPeer.
        /// </summary>
        protected dynamic Calendar
        {
            get
            {
                return _calendar;
            }
        }

        #region Override methods

        /// <summary>
        /// Gets the name of the DaySlotPresenter that is associated with this DaySlotPresenterAutomationPeer.
        /// This method is copied from TextBlockAutomationPeer.GetClassNameCore().
        /// </summary>
        /// <returns>A string that contains the name of the owner DaySlotPresenter.</returns>
        protected override string GetClassNameCore()
        {
            // Reports the run-time type name, so a subclass of the presenter reports its own name.
            return _owner.GetType().Name;
        }

        /// <summary>
        /// This method is copied from TextBlockAutomationPeer.GetLocalizedControlTypeCore().
        /// </summary>
        /// <returns>A string that contains the unlocalized control name.</returns>
        protected override string GetLocalizedControlTypeCore()
        {
            // This fixed string is not localized.
            return "day";
        }

        /// <summary>
        /// This method always returns <see cref="string.Empty"/>.
        /// This method is copied from TextBlockAutomationPeer.GetAutomationIdCore().
        /// </summary>
        /// <returns>A string that contains <see cref="string.Empty"/>.</returns>
        protected override string GetAutomationIdCore()
        {
            return string.Empty;
        }

        /// <summary>
        /// This method always returns <see cref="string.Empty"/>.
        /// This method is copied from TextBlockAutomationPeer.GetAcceleratorKeyCore().
        /// </summary>
        /// <returns>A string that contains <see cref="string.Empty"/>.</returns>
        protected override string GetAcceleratorKeyCore()
        {
            return string.Empty;
        }

        /// <summary>
        /// This method always returns <see cref="string.Empty"/>.
        /// This method is copied from TextBlockAutomationPeer.GetAccessKeyCore().
        /// </summary>
        /// <returns>A string that contains <see cref="string.Empty"/>.</returns>
        protected override string GetAccessKeyCore()
        {
            return string.Empty;
        }

        /// <summary>
        /// This method always returns a Point with coordinates (0,0).
        /// This method is copied from TextBlockAutomationPeer.GetClickablePointCore().
        /// </summary>
        /// <returns>A Point with coordinates (0,0).</returns>
        protected override Point GetClickablePointCore()
        {
            // Clients that ask for a clickable point get the origin, not the center of the cell.
            return new Point();
        }

        /// <summary>
        /// This method always returns true.
        /// This method is copied from TextBlockAutomationPeer.IsKeyboardFocusableCore().
        /// </summary>
        /// <returns>Indicates that the day
        /// can receive keyboard focus.</returns>
        protected override bool IsKeyboardFocusableCore()
        {
            return true;
        }

        /// <summary>
        /// This method always returns false.
        /// This method is copied from TextBlockAutomationPeer.IsRequiredForFormCore().
        /// </summary>
        /// <returns> Indicates that the day is not required to be filled out on a form. </returns>
        protected override bool IsRequiredForFormCore()
        {
            return false;
        }

        /// <summary>
        /// Gets the Windows.UI.Xaml.Automation.Peers.AutomationControlType
        /// enumeration of the DaySlotPresenter that is associated with this DaySlotPresenterAutomationPeer.
        /// </summary>
        /// <returns>The AutomationControlType.ListItem value.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ListItem;
        }

        /// <summary>
        /// Gets the day name.
        /// </summary>
        /// <returns>The day name.</returns>
        protected override string GetNameCore()
        {
            // Every member access through DaySlotPresenter binds at run time, so a missing member
            // throws RuntimeBinderException only when it is reached.
            dynamic daySlot = DaySlotPresenter.DaySlot;

            // An unbound presenter has no slot, so the name falls back to an empty string instead
            // of throwing.
            if (daySlot != null)
            {
                // The "d" format gives the short date pattern of the current culture, so screen
                // readers hear the date as the user's locale writes it.
                return daySlot.Date.ToString("d");
            }

            return "";
        }

        /// <summary>
        /// Gets the string that describes the functionality of the DaySlotPresenter
        /// that is associated with this DaySlotPresenterAutomationPeer.
        /// </summary>
        /// <returns>The help text, available through the Help
        /// property, or <see cref="AutomationProperties.GetHelpText"/>, or
        /// <see cref="AutomationProperties.Name"/>.</returns>
        protected override string GetHelpTextCore()
        {
            // An explicit HelpText set on the element wins; otherwise the help text repeats the
            // date name.
            string helpText = AutomationProperties.GetHelpText((DependencyObject)this.Owner);
            if (string.IsNullOrEmpty(helpText))
                helpText = this.GetNameCore();
            return helpText;
        }

        /// <summary>
        /// Gets the string that conveys the visual status of the DaySlotPresenter without changing the value.
        /// </summary>
        /// <returns> This method returns <see cref="string.Empty"/>.</returns>
        protected override string GetItemStatusCore()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the control pattern for the DaySlotPresenter.
        /// </summary>
        /// <param name="patternInterface">Specifies the type of pattern XAML UI automation looks for to call GetPattern
        /// on the peer</param>
        /// <returns> The object that returns the automation provider and that supports the requested pattern,
        /// or null if the pattern interface isn't supported. In addition to the
        /// object, there are other possible return types.
        /// The DaySlotPresenter can return the SelectionItem provider.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Only SelectionItem is answered by this peer itself; every other pattern is left to
            // the base peer.
            if ((PatternInterface.SelectionItem == patternInterface))
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets a value that indicates whether the DaySlotPresenter that is associated with this DaySlotPresenterAutomationPeer is enabled.
        /// </summary>
        /// <returns> This method returns true if the DaySlotPresenter is enabled; false otherwise.</returns>
        protected override bool IsEnabledCore()
        {
            // Read at run time from the presenter, so a disabled day reports as disabled to
            // automation clients.
            return DaySlotPresenter.IsEnabled;
        }

        /// <summary>
        /// Gets the screen bounds of the DaySlotPresenter from the base peer.
        /// </summary>
        /// <returns>The bounding Windows.Foundation.Rect of the day.</returns>
        protected override Rect GetBoundingRectangleCore()
        {
            // The base peer reports the on-screen bounds of the cell so clients can locate it.
            return base.GetBoundingRectangleCore();
        }

        /// <summary>
        /// This method always returns null, because TextBlock does not labeled by another control.
        /// This method is copied from TextBlockAutomationPeer.GetLabeledByCore().
        /// </summary>
        /// <returns>This method returns null.</returns>
        protected override AutomationPeer GetLabeledByCore()
        {
            return null;
        }

        /// <summary>
        /// Provides a Windows.UI.Xaml.Automation.Peers.AutomationOrientation value that indicates
        /// the orientation of the DaySlotPresenter that is associated with this DaySlotPresenterAutomationPeer.
        /// </summary>
        /// <returns>The AutomationOrientation.None value, which indicates the text doesn't scroll.</returns>
        protected override AutomationOrientation GetOrientationCore()
        {
            return AutomationOrientation.None;
        }

        /// <summary>
        /// Gets a value that indicates whether the DaySlotPresenter that is associated
        /// with this DaySlotPresenterAutomationPeer has keyboard focus.
        /// </summary>
        /// <returns> This method returns true if the DaySlotPresenter has keyboard focus; false otherwise.</returns>
        protected override bool HasKeyboardFocusCore()
        {
            // Only keyboard focus counts; pointer or programmatic focus reports false.
            return DaySlotPresenter.FocusState == Windows.UI.Xaml.FocusState.Keyboard;
        }

        /// <summary>
        /// This method always returns false, because the day slot should always be accessible.
        /// </summary>
        /// <returns>Indicates that the day is not a password.</returns>
        protected override bool IsPasswordCore()
        {
            return false;
        }

        /// <summary>
        /// This method always returns false, because the day slot should always be accessible.
        /// </summary>
        /// <returns>Indicates that the day is not off screen.</returns>
        protected override bool IsOffscreenCore()
        {
            // Reported as on screen whatever the layout, so clients do not skip day cells.
            return false;
        }
        #endregion

        #region ISelectionItemProvider members
        /// <summary>
        ///  Add the date that is being controlled by this automation peer to the selection.
        /// </summary>
        public void AddToSelection()
        {
            // The add goes through the calendar's SelectedDates collection, not the day slot, so
            // IsSelected only turns true once the calendar updates the slot.
            Calendar.SelectedDates.Add(DaySlotPresenter.DaySlot.Date);

        }

        /// <summary>
        /// Gets if the current date is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // Read from the day slot, not from SelectedDates, so it reflects whatever state
                // the calendar last pushed to the slot.
                return DaySlotPresenter.DaySlot.IsSelected;
            }
        }

        /// <summary>
        /// Remove the date represented by this automation peer from selection.
        /// </summary>
        public void RemoveFromSelection()
        {
            // Removing a date that is not selected is passed straight to the collection; this peer
            // makes no check of its own first.
            Calendar.SelectedDates.Remove(DaySlotPresenter.DaySlot.Date);
        }

        /// <summary>
        /// Replace selection with the item that is represented by the UI Automation provider.
        /// </summary>
        public void Select()
        {
            // Begin/End bracket the clear and the add so listeners see one selection change
            // instead of an empty selection followed by one date.
            Calendar.SelectedDates.BeginUpdate();
            Calendar.SelectedDates.Clear();
            // AddToSelection resolves the date through the same dynamic chain, so a null DaySlot
            // here throws after the selection has already been cleared.
            AddToSelection();
            Calendar.SelectedDates.EndUpdate();
        }

        /// <summary>
        /// Gets the UI Automation provider that implements Windows.UI.Xaml.Automation.Provider.AutomationProvider.ISelectionProvider
        /// and acts as the container for the calling object.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer
        {
            get
            {
                // Calendar is dynamic, so this call binds at run time and needs a UIElement; the
                // calendar peer found here is the container reported to UI Automation.
                AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(Calendar);
                return ProviderFromPeer(peer);
            }
        }

        #endregion
    }
}
