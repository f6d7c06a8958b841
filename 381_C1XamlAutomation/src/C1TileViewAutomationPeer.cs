using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1TileView"/> types to UI Automation.
    /// </summary>
    public class C1TileViewAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        /// <summary>
        /// The owner is held as dynamic so MaximizedItem can be read without a compile-time
        /// reference to the tile view type; a missing member fails only at run time.
        /// </summary>
        private dynamic _owner;
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TileViewAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The owner element.</param>
        public C1TileViewAutomationPeer(FrameworkElement owner)
            : base((FrameworkElement)owner)
        {
            _owner = owner;
        }

        #region Overrides
        /// <summary>
        /// Gets the AutomtionControlType for the C1TileView.
        /// </summary>
        /// <returns>The AutomationControlType for the C1TileView.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        /// <summary>
        /// Gets the name of the C1TileView.
        /// </summary>
        /// <returns>The name of the C1TileView.</returns>
        protected override string GetClassNameCore()
        {
            // Reports the runtime type name of the owner, so a subclass of the tile view shows its
            // own class name.
            return _owner.GetType().Name;
        }

        ///<summary>
        /// Gets the automation peer for the specified object pattern.
        /// </summary>
        /// <param name="patternInterface">A value of the enumeration.</param>
        /// <returns>The automation peer.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Selection)
            {
                // The peer serves as its own selection provider, so the maximized tile is read as
                // the current selection.
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }
        #endregion

        #region Interfaces implemenation
        bool ISelectionProvider.CanSelectMultiple
        {
            get
            {
                // At most one tile can be maximized, so the selection never holds more than one
                // item.
                return false;
            }
        }

        bool ISelectionProvider.IsSelectionRequired
        {
            get
            {
                // A tile view with no maximized tile is valid and yields an empty selection.
                return false;
            }
        }

        IRawElementProviderSimple[] ISelectionProvider.GetSelection()
        {
            List<IRawElementProviderSimple> providers = new List<IRawElementProviderSimple>();
            FrameworkElement maxItem = _owner.MaximizedItem;
            IRawElementProviderSimple m = null;
            AutomationPeer peer = null;
            // With no maximized tile, or no peer for it, an empty array is returned rather than
            // null.
            if (maxItem != null)
            {
                // FromElement does not create a peer, so a tile whose peer has not been built yet
                // is left out of the selection.
                peer = FrameworkElementAutomationPeer.FromElement(maxItem);
                if (peer != null)
                {
                    m = ProviderFromPeer(peer);
                    providers.Add(m);
                }
            }
            return providers.ToArray();
        }

        #endregion
    }
}
