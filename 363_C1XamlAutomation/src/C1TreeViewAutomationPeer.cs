using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Defines friendly names for the concepts the target element represents.
    /// Also used by client-side scripting code.
    /// </summary>
    public class C1TreeViewAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        private dynamic _owner;

        /// <summary>
        /// Instantiates a new intance of the <see cref="C1TreeViewAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">Element that is associated with this C1TreeViewAutomationPeer.</param>
        public C1TreeViewAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        #region ISelectionProvider

        /// <summary>
        /// Tells clients several tree entries may be selected at once, matching the list that
        /// GetSelection returns.
        /// </summary>
        bool ISelectionProvider.CanSelectMultiple
        {
            get { return true; }
        }

        /// <summary>
        /// An empty selection is valid, so GetSelection may return an empty array.
        /// </summary>
        bool ISelectionProvider.IsSelectionRequired
        {
            get { return false; }
        }

        IRawElementProviderSimple[] ISelectionProvider.GetSelection()
        {
            var selection = new List<IRawElementProviderSimple>();
            // Each selected item is cast to FrameworkElement below, so SelectedItems must hold
            // elements rather than plain data objects, or the cast throws.
            var items = _owner.SelectedItems;
            foreach (var item in items)
            {
                // Items with no automation peer are skipped, so the result can be shorter than
                // SelectedItems.
                var container = FrameworkElementAutomationPeer.FromElement((FrameworkElement)item);
                if (container != null)
                {
                    // Clients need providers rather than peers, so each peer is wrapped before it
                    // is returned.
                    var provider = ProviderFromPeer(container);
                    selection.Add(provider);
                }
            }
            return selection.ToArray();
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Gets the value that represents the <see cref="AutomationControlType"/> for current peer element.
        /// </summary>
        /// <returns>
        /// AutomationControlType.Tree
        /// </returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Tree;
        }

        /// <summary>
        ///     Gets the name of the class for the element associated with this AutomationPeer.
        /// </summary>
        /// <returns>
        ///     System.String that contains "C1TreeView".
        /// </returns>
        protected override string GetClassNameCore()
        {
            // Uses the runtime type name so derived tree controls report their own class.
            return _owner.GetType().Name;
        }

        /// <summary>
        ///     Gets the control pattern that is associated with the specified <see cref="Windows.UI.Xaml.Automation.Peers.PatternInterface" />
        ///     and is implemented by the element associated with this AutomationPeer.
        /// </summary>
        /// <param name="patternInterface">enum value of <see cref="Windows.UI.Xaml.Automation.Peers.PatternInterface" /></param>
        /// <returns>
        ///     Returns "this" since we need to support SelectionProvider pattern
        /// </returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Only the Selection pattern is answered by this peer; other patterns go to the base.
            if (patternInterface == PatternInterface.Selection)
                return this;

            return base.GetPatternCore(patternInterface);
        }
        #endregion
    }
}
