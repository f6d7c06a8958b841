using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
#elif NETFX_CORE
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Input;
#else
using System.Windows;
using System.Windows.Controls;
#endif
namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1Calendar"/> types to UI Automation.
    /// </summary>
    public class C1CalendarAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        private dynamic _owner;

        /// <summary>
        /// Creates new instance of <see cref="C1CalendarAutomationPeer"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public C1CalendarAutomationPeer(FrameworkElement owner) : base(owner)
        { 
            _owner = owner; 
        }

        /// <summary>
        /// Gets the control type for the element that is associated with the <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer" />.
        /// </summary>
        /// <returns>The <see cref="T:System.Windows.Automation.Peers.AutomationControlType" />.The value returned is <see cref="F:System.Windows.Automation.Peers.AutomationControlType.Calendar" />.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Calendar;
        }

        /// <summary>
        /// Gets the calendar.
        /// </summary>
        /// <value>
        /// The calendar.
        /// </value>
        protected dynamic Calendar
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns></returns>
        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the object that supports the specified control pattern of the element that is associated with this <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer" />.
        /// </summary>
        /// <param name="patternInterface">An enumeration value that specifies the control pattern.</param>
        /// <returns>An object that implements the <see cref="T:System.Windows.Automation.Provider.ISelectionProvider" /> interface if the <paramref name="patternInterface" /> parameter is set to Selection; otherwise, the base result.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            switch (patternInterface)
            {
                case PatternInterface.Selection:
                    return this;
                default:
                    return base.GetPatternCore(patternInterface);
            }
        }

        /// <summary>
        /// Gets the name of the control that is associated with this <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer" />. Called by <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetLocalizedControlType" />.
        /// </summary>
        /// <returns>The text label.</returns>
        protected override string GetLocalizedControlTypeCore()
        {
            return "calendar";
        }

        /// <summary>
        /// Gets the name of the element that is associated with this <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer" />. Called by <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetName" />.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetNameCore()
        {
            var result = base.GetNameCore();
            if (string.IsNullOrEmpty(result))
            {
                var labelClock = GetLabeledByCore();
                if (labelClock != null)
                {
                    result = labelClock.GetName();
                }
                else
                {
                    result = Calendar.DisplayDate.ToString("Y");
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the collection of child elements of the <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer" /> that are exposed to UI Automation clients. Called by <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetChildren" />.
        /// </summary>
        /// <returns>A generic list of <see cref="T:System.Windows.Automation.Peers.UIElementAutomationPeer" /> elements.</returns>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var newItems = new List<AutomationPeer>();

            var items = base.GetChildrenCore();
            for (var i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                if (item is ButtonAutomationPeer || item is TextBlockAutomationPeer)
                {
                    if (!item.IsOffscreen())
                    {
                        newItems.Add(item);
                    }
                }
            }

            foreach (var presenter in Utils.GetVisualTreeChildren(Owner))
            {
                if (presenter.GetType().Name == "DaySlotPresenter")
                {
                    var daySlotPresenter =
                        new DaySlotPresenterAutomationPeer((FrameworkElement)presenter, Calendar);
                    newItems.Add(daySlotPresenter);
                }
            }

            return newItems;
        }

        /// <summary>
        /// Indicates whether the UI automation provider allows more than one child element to be selected concurrently.
        /// </summary>
        /// <returns>
        /// true if multiple selection is allowed; otherwise, false.
        /// </returns>
        public bool CanSelectMultiple
        {
            get { return Calendar.MaxSelectionCount > 1; }
        }

        /// <summary>
        /// Gets a UI automation provider that represents a selected child UI element. Such providers are available for retrieval by client applications but do not have to be in the logical tree.
        /// </summary>
        /// <returns>An array of UIA providers representing selected elements. NULL is valid; it indicates a condition of no items selected.</returns>
        public IRawElementProviderSimple[] GetSelection()
        {
            var result = new List<IRawElementProviderSimple>();
            if (Calendar.SelectedDates != null && Calendar.SelectedDates.Count > 0)
            {
                foreach (var child in GetChildren())
                {
                    if (child is DaySlotPresenterAutomationPeer && ((DaySlotPresenterAutomationPeer)child).IsSelected)
                        result.Add(ProviderFromPeer(child));
                }
            }
            return result.Count > 0 ? result.ToArray() : null;
        }
        /// <summary>
        /// Gets a value that indicates whether a UI automation provider must have a child element selected at all times.
        /// </summary>
        /// <returns>Always false.</returns>
        public bool IsSelectionRequired
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value that indicates whether the calendar can not be edited or selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if the calendar is disabled; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool IsReadOnly
        {
            get
            {
                return !Calendar.IsEnabled;
            }
        }
    }
}
