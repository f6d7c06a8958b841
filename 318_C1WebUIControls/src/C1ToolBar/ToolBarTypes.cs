// The toolbar's interfaces, delegates and enumerations stand in no part; written here from their callers
// (C1ToolBar, its items, groups, item collection and the collection's change events).
using System;

namespace C1.Web.UI.Controls.C1ToolBar
{
	/// <summary>
	/// A node of the toolbar's item tree: the toolbar itself (the root) or an item, which may hold nested items.
	/// </summary>
	public interface IC1ToolBarItemCollectionOwner
	{
		/// <summary>The node's nested items.</summary>
		C1ToolBarItemCollection Items { get; }

		/// <summary>The node that holds this one; null for the toolbar.</summary>
		IC1ToolBarItemCollectionOwner Owner { get; set; }

		/// <summary>The node's place among its owner's items.</summary>
		int Index { get; set; }

		/// <summary>The node's text.</summary>
		string Text { get; set; }
	}

	/// <summary>Marks the whole view state of an object dirty, so that all of it is saved.</summary>
	public interface IC1SetDirty
	{
		void SetDirty();
	}

	/// <summary>What changed in an item collection.</summary>
	public enum ChangeStatus
	{
		/// <summary>An item was added or inserted.</summary>
		ItemAdd,
		/// <summary>An item was removed.</summary>
		ItemRemove
	}

	/// <summary>How the items of a toolbar group may be selected (flags).</summary>
	[Flags]
	public enum SelectionMode
	{
		/// <summary>No item can be selected.</summary>
		None = 1,
		/// <summary>At most one item is selected at a time.</summary>
		One = 2,
		/// <summary>A selected item can be unselected.</summary>
		AllowUnselectItem = 4,
		/// <summary>The last selected item cannot be unselected.</summary>
		AlwaysHasSelected = 8,
		/// <summary>Several items can be selected at once (the editor's text style group).</summary>
		Multiple = 16
	}

	/// <summary>The state of a check button.</summary>
	public enum CheckState
	{
		/// <summary>Not checked.</summary>
		Unchecked,
		/// <summary>Checked.</summary>
		Checked,
		/// <summary>Neither checked nor unchecked.</summary>
		Indeterminate
	}

	/// <summary>How a docked toolbar is placed.</summary>
	public enum DockMode
	{
		/// <summary>As its Dock property says.</summary>
		ByDefault,
		/// <summary>Floating.</summary>
		Floating
	}

	/// <summary>Handles a toolbar item's click, check or select.</summary>
	public delegate void C1ToolBarEventHandler(object sender, C1ToolBarEventArgs e);

	/// <summary>Handles a change of a toolbar item's property made on the client.</summary>
	public delegate void C1ToolBarItemPropertyChangedEventHandler(object sender, C1ToolBarItemPropertyChangedEventArgs e);
}
