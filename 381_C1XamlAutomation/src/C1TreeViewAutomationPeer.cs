namespace C1.Xaml.Automation
{
	using System.Collections.Generic;

	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Automation.Peers;
	using Windows.UI.Xaml.Controls;

	/// <summary>
	/// Represents an <see cref="AutomationPeer"/> for the <see cref="TreeView"/> control.
	/// </summary>
	public class C1TreeViewAutomationPeer : FrameworkElementAutomationPeer, Windows.UI.Xaml.Automation.Provider.ISelectionProvider
	{
		/// <summary>
		/// Held as dynamic so SelectedItems is bound at run time on whatever control was passed in.
		/// </summary>
		private dynamic _owner;

		/// <summary>
		/// Creates an instance of <see cref="C1TreeViewAutomationPeer"/>.
		/// </summary>
		/// <param name="owner">The associated <see cref="TreeView"/>.</param>
		public C1TreeViewAutomationPeer(FrameworkElement owner)
			: base(owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Returns a control type for the <see cref="TreeView"/>.
		/// </summary>
		/// <returns></returns>
		protected override Windows.UI.Xaml.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Tree;
		}

		/// <summary>
		/// Gets a string that describes the class of the owner control.
		/// </summary>
		/// <returns></returns>
		protected override string GetClassNameCore()
		{
			return _owner.GetType().Name;
		}

		/// <summary>
		/// Returns an object that supports a specific control pattern, indicating that the <see cref="TreeView"/> supports Selection.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the control pattern.</param>
		/// <returns>An instance of the Windows.UI.Xaml.Automation.Peers.AutomationPeer.GetPatternCore if the specified control pattern (patternInterface) is supported, and null otherwise.</returns>
		protected override object GetPatternCore(PatternInterface patternInterface)
		{
			// Only the Selection pattern is answered by this peer; others go to the base peer.
			if (patternInterface == PatternInterface.Selection)
				return this;
			return base.GetPatternCore(patternInterface);
		}

		bool Windows.UI.Xaml.Automation.Provider.ISelectionProvider.CanSelectMultiple
		{
			// Fixed answers: many items may be selected at once, and an empty selection is
			// allowed.
			get { return true; }
		}

		bool Windows.UI.Xaml.Automation.Provider.ISelectionProvider.IsSelectionRequired
		{
			get { return false; }
		}

		Windows.UI.Xaml.Automation.Provider.IRawElementProviderSimple[] Windows.UI.Xaml.Automation.Provider.ISelectionProvider.GetSelection()
		{
			List<Windows.UI.Xaml.Automation.Provider.IRawElementProviderSimple> providers = new List<Windows.UI.Xaml.Automation.Provider.IRawElementProviderSimple>();
			dynamic items = _owner.SelectedItems;
			// Each selected item is cast to FrameworkElement, so a selected item of any other type
			// throws here.
			foreach (FrameworkElement item in items)
			{
				AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(item);
				// Items with no automation peer, such as ones not yet created, are skipped, so the
				// array can be shorter than the selection; an empty selection gives an empty
				// array.
				if (peer != null)
				{
					Windows.UI.Xaml.Automation.Provider.IRawElementProviderSimple provider = this.ProviderFromPeer(peer);
					providers.Add(provider);
				}
			}
			return providers.ToArray();
		}

	}
}
