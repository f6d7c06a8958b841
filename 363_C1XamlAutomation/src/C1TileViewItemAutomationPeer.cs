using System;
using System.Linq;
using System.Windows;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1TileViewItem"/> types to UI Automation. 
    /// </summary>
    public class C1TileViewItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider, IExpandCollapseProvider, IScrollItemProvider
    {
        /// <summary>
        /// Held as dynamic, so Header, Parent and the maximized-item checks are bound at run time,
        /// and an owner without those members fails only when the member is used.
        /// </summary>
        private dynamic _owner;
        private object _ownerTileViewControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TileViewItemAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner"></param>
        public C1TileViewItemAutomationPeer(FrameworkElement owner) : base(owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Use this constructor when the owner's Parent is not the tile-view control, so maximize
        /// requests reach the right container.
        /// </summary>
        public C1TileViewItemAutomationPeer(FrameworkElement owner, FrameworkElement control) : base(owner)
        {
            this._owner = owner;
            this._ownerTileViewControl = control;
        }

        /// <summary>
        /// An explicitly given control takes priority. Otherwise the owner's Parent must be the
        /// tile-view control that exposes MaximizedItem.
        /// </summary>
        private dynamic TileViewControlParent => _ownerTileViewControl ?? _owner.Parent;

        /// <summary>
        /// Gets the name that identifies the <see cref="C1TileViewItem"/> control. 
        /// </summary>
        /// <returns>The Header property of the <see cref="C1TileViewItem"/> control as a string.
        /// </returns>
        protected override string GetNameCore()
        {
            return Convert.ToString(_owner.Header);
        }

        /// <summary>
        /// Returns the type of the UI Automation control category (such as button or menu) 
        /// that corresponds to this <see cref="C1TileViewItem"/> control.
        /// </summary>
        /// <returns>The <see cref="AutomationControlType.Pane"/> enumeration value. </returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        /// <summary>
        /// Returns the class name that is typically used in the automation peer 
        /// name for this <see cref="C1TileViewItem"/> control. 
        /// </summary>
        /// <returns>The name of the owner's type.</returns>
        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control pattern that is associated with this <see cref="UIElement">UI element.</see>
        /// </summary>
        /// <param name="patternInterface">the pattern interface.</param>
        /// <returns>This <see cref="C1TileViewItemAutomationPeer"/> for the supported patterns.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // These three patterns are served by the peer itself. Every other request goes to the
            // base peer.
            if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }
            if (patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }
            if (patternInterface == PatternInterface.ScrollItem)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        void IScrollItemProvider.ScrollIntoView()
        {
            TileViewControlParent.MaximizedItem = _owner;
        }

        void ISelectionItemProvider.AddToSelection()
        {
            TileViewControlParent.MaximizedItem = _owner;
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            // This clears whichever tile is maximized, even when it is not this one.
            TileViewControlParent.MaximizedItem = null;
        }

        void ISelectionItemProvider.Select()
        {
            TileViewControlParent.MaximizedItem = _owner;
        }

        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                // Selected and expanded both mean "is the container's MaximizedItem", so Select,
                // Expand and ScrollIntoView have the same effect.
                return TileViewControlParent.MaximizedItem == _owner;
            }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                AutomationPeer view = FrameworkElementAutomationPeer.FromElement(TileViewControlParent);
                return this.ProviderFromPeer(view);
            }
        }

        void IExpandCollapseProvider.Collapse()
        {
            // Only Expand and Collapse reject a disabled tile. The selection and scroll methods
            // change MaximizedItem regardless.
            if (!IsEnabled())
                throw new ElementNotEnabledException();
            TileViewControlParent.MaximizedItem = null;
        }

        void IExpandCollapseProvider.Expand()
        {
            if (!IsEnabled())
                throw new ElementNotEnabledException();
            TileViewControlParent.MaximizedItem = _owner;
        }

        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                // Any other maximized tile, or none at all, reports Collapsed. There is no partial
                // or leaf state.
                return TileViewControlParent.MaximizedItem != _owner ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded;
            }
        }
    }
}
