using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1Calendar"/> types to UI Automation. 
    /// </summary>
    public class C1CalendarAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        /// <summary>
        /// The owner is held as dynamic, so members such as DisplayDate, MaxSelectionCount and
        /// SelectedDates are resolved at run time, and a missing member fails only when it is first
        /// read.
        /// </summary>
        private readonly dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the C1CalendarAutomationPeer class.
        /// </summary>
        /// <param name="owner">Owner</param>
        public C1CalendarAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the control type for the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns>Returns Calendar always.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Calendar;
        }

        /// <summary>
        /// Gets the class name for the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // The class name is the runtime type name of the owner, so a derived control reports
            // its own name.
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets a specific pattern for this <see cref="C1Calendar"/>, to support a pattern implemented in your custom automation peer.
        /// </summary>
        /// <param name="patternInterface">
        /// Possible values are:
        /// ItemContainer - not supported;
        /// Scroll - not supported;
        /// ScrollItem - not supported;
        /// Selection - supported;
        /// SelectionItem - not supported.
        /// </param>
        /// <returns>The pattern.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Only the Selection pattern is answered by this peer; every other pattern falls
            // through to the base behaviour.
            if (patternInterface == PatternInterface.Selection)
                return this;

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the control type as a localized string.
        /// </summary>
        protected override string GetLocalizedControlTypeCore()
        {
            return "calendar";
        }

        /// <summary>
        /// Gets the name of the element that is associated with this <see cref="C1Calendar"/>.
        /// </summary>
        /// <returns>Returns the base name, or the text associated with the labeled-by relationship, or the year and month of the display date.</returns>
        protected override string GetNameCore()
        {
            var name = base.GetNameCore();

            if (string.IsNullOrEmpty(name))
            {
                var labeledby = GetLabeledByCore();

                if (labeledby != null)
                {
                    name = labeledby.GetName();
                }
                else
                {
                    // With no name and no label, the calendar is named by the year and month of
                    // its display date; the appended empty string turns a null result into an
                    // empty name.
                    name = Calendar.DisplayDate.ToString("Y") + "";
                }
            }
                
            return name;
        }

        /// <summary>
        /// Returns the collection of visible child elements of the Calendar.
        /// </summary>
        /// <returns>
        /// The collection of child elements.
        /// </returns>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var peers = new List<AutomationPeer>();

            var javb = base.GetChildrenCore();

            // Children are walked from last to first, so the returned peers come in the reverse of
            // the base order.
            for (var c = javb.Count - 1; c >= 0; c--)
            {
                var peer = javb[c];

                if (peer is ButtonAutomationPeer || peer is TextBlockAutomationPeer)
                {
                    if(!peer.IsOffscreen())
                        peers.Add(peer);
                }

                // Only the visible list box whose automation id is "CalendarPresenter" is
                // flattened, so its items appear as direct children of the calendar and the list
                // box itself never does.
                if (peer is ListBoxAutomationPeer && !peer.IsOffscreen() && peer.GetAutomationId() == "CalendarPresenter")
                {
                    peers.AddRange(peer.GetChildren());
                }
            }

            return peers;
        }

        /// <summary>
        /// Gets the <see cref="C1Calendar"/>.
        /// </summary>
        protected dynamic Calendar
        {
            get { return _owner; }
        }

        /// <summary>
        /// The peer counts as read-only exactly when the calendar is disabled.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            get
            {
                return !Calendar.IsEnabled;
            }
        }

        #region Implement the ISelectionProvider interface

        /// <summary>
        /// Gets a value that indicates whether the UI Automation provider allows more than one child element to be selected concurrently.
        /// </summary>
        public bool CanSelectMultiple => Calendar.MaxSelectionCount > 1 ? true : false;

        /// <summary>
        /// Gets the UI Automation providers that represent the currently selected items.
        /// </summary>
        /// <returns>The providers of the selected day slots, or null if none is selected.</returns>
        public IRawElementProviderSimple[] GetSelection()
        {
            List<IRawElementProviderSimple> sel = new List<IRawElementProviderSimple>();
            // Day slots are scanned only when the calendar reports at least one selected date, so
            // a null or empty SelectedDates skips the walk over the children.
            if (Calendar.SelectedDates != null && Calendar.SelectedDates.Count > 0)
            {
                foreach (var p in GetChildren())
                {
                    // Only day slot peers that report themselves selected are returned; buttons
                    // and labels among the children are passed over.
                    if (p is DaySlotPresenterAutomationPeer && ((DaySlotPresenterAutomationPeer)p).IsSelected)
                    {
                        sel.Add(ProviderFromPeer(p));
                    }
                }
            }

            // An empty selection yields null rather than an empty array, as the summary states.
            return sel.Count > 0 ? sel.ToArray() : null;
        }

        /// <summary>
        /// Gets a value that indicates whether the UI Automation provider requires at least one child element to be selected.
        /// </summary>
        public bool IsSelectionRequired => false;

        #endregion Implement the ISelectionProvider interface
    }
}
