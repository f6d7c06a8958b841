using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
namespace C1.Xaml.Automation
{
	/// <summary>
	/// Implements <see cref="FrameworkElementAutomationPeer"/> for the tile view item.
	/// </summary>
	public class C1TileViewItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider, IExpandCollapseProvider, IScrollItemProvider
	{
		/// <summary>
		/// Held as dynamic so that Header, TileView and MaximizedItem are bound at run time; a
		/// missing member throws only when a pattern is used, not at construction.
		/// </summary>
		private dynamic _owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileViewItemAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The tile view item instance that owns this peer.</param>
		public C1TileViewItemAutomationPeer(FrameworkElement owner)
			: base(owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Gets the name of the tile view item that is associated with this <see cref="C1TileViewItemAutomationPeer"/>.
		/// </summary>
		/// <returns>
		/// A string that contains the item header text.
		/// </returns>
		protected override string GetNameCore()
		{
			// Convert.ToString turns a non-string header into its text and a null header into an
			// empty string, so the name is never null.
			return (string)Convert.ToString(this._owner.Header);
		}

		/// <summary>
		/// Gets the control type for the tile view item that is associated with this <see cref="C1TileViewItemAutomationPeer"/>.
		/// </summary>
		/// <returns>
		/// <see cref="AutomationControlType.Pane"/>
		/// </returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Pane;
		}

		/// <summary>
		/// Gets the name of the owner class for this <see cref="C1TileViewItemAutomationPeer"/>. 
		/// </summary>
		/// <returns>
		/// A string that corresponds to the owner type name.
		/// </returns>
		protected override string GetClassNameCore()
		{
			// Reports the run-time type of the owner, so a subclass of the tile reports its own
			// name.
			return (string)this._owner.GetType().Name;
		}

		/// <summary>
		///  Gets the requested pattern implemented by the tile view item that owns this peer.
		/// </summary>
		/// <param name="patternInterface">A <see cref="PatternInterface"/> that specifies the pattern.</param>
		/// <returns>
		/// Returns a reference to this instance if it implements the requested pattern .Otherwise calls
		/// base implementation.
		/// </returns>
		protected override object GetPatternCore(PatternInterface patternInterface)
		{
			// One peer serves all three patterns, and each of them works on the same MaximizedItem
			// of the tile view.
			if (patternInterface == PatternInterface.SelectionItem)
				return this;
			if (patternInterface == PatternInterface.ExpandCollapse)
				return this;
			if (patternInterface == PatternInterface.ScrollItem)
				return this;

			return base.GetPatternCore(patternInterface);
		}

		#region ISelectionItemProvider

		void ISelectionItemProvider.AddToSelection()
		{
			// Only one tile can be maximized, so adding to the selection replaces whatever tile
			// was maximized before.
			this._owner.TileView.MaximizedItem = this._owner;
		}

		bool ISelectionItemProvider.IsSelected
		{
			get
			{
				// Selected means exactly that this tile is the maximized one; selection is single
				// by construction.
				return this._owner.TileView.MaximizedItem == this._owner;
			}
		}

		IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
		{
			get
			{
				AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(this._owner.TileView);
				return base.ProviderFromPeer(peer);
			}
		}

		void ISelectionItemProvider.RemoveFromSelection()
		{
			// Clears the maximized tile even when another tile holds it, not only when this tile
			// does.
			this._owner.TileView.MaximizedItem = null;
		}

		void ISelectionItemProvider.Select()
		{
			this._owner.TileView.MaximizedItem = this._owner;
		}

		#endregion

		#region IExpandCollapseProvider

		void IExpandCollapseProvider.Collapse()
		{
			// Unlike the selection methods, expand and collapse are refused on a disabled element,
			// as the pattern requires.
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			this._owner.TileView.MaximizedItem = null;
		}

		void IExpandCollapseProvider.Expand()
		{
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			this._owner.TileView.MaximizedItem = this._owner;
		}

		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
		{
			get
			{
				return (!(this._owner.TileView.MaximizedItem == this._owner)) ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded;
			}
		}

		#endregion

		#region IScrollItemProvider

		void IScrollItemProvider.ScrollIntoView()
		{
			// Bringing a tile into view is done by maximizing it, so this also selects and expands
			// the tile.
			this._owner.TileView.MaximizedItem = this._owner;
		}

		#endregion
	}
}
