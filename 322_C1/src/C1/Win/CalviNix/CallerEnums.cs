// Written from their callers: enumerations and event handlers that the docking manager, the docking guides, the nav
// bar, the topic bar, the links and the radial menu use, and that stand in no part.
using System;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The docking guides (side arrows and the centre diamond) shown while a page is dragged.
	/// </summary>
	[Flags]
	public enum Anchors
	{
		/// <summary>No guide.</summary>
		None = 0,
		/// <summary>The guide at the left side of the container.</summary>
		Left = 0x1,
		/// <summary>The guide at the top of the container.</summary>
		Top = 0x2,
		/// <summary>The guide at the right side of the container.</summary>
		Right = 0x4,
		/// <summary>The guide at the bottom of the container.</summary>
		Bottom = 0x8,
		/// <summary>The left arrow of the diamond.</summary>
		DiamondLeft = 0x10,
		/// <summary>The top arrow of the diamond.</summary>
		DiamondTop = 0x20,
		/// <summary>The right arrow of the diamond.</summary>
		DiamondRight = 0x40,
		/// <summary>The bottom arrow of the diamond.</summary>
		DiamondBottom = 0x80,
		/// <summary>The centre of the diamond.</summary>
		DiamondCenter = 0x100,
		/// <summary>The whole diamond.</summary>
		DiamondAll = DiamondLeft | DiamondTop | DiamondRight | DiamondBottom | DiamondCenter,
		/// <summary>Every guide.</summary>
		All = Left | Top | Right | Bottom | DiamondAll,
	}

	/// <summary>
	/// Which docking guides a floating window allows, from the most to the least restrictive.
	/// </summary>
	public enum AllowedAnchors
	{
		/// <summary>Only the centre of the diamond.</summary>
		CenterCenterOnly = 0,
		/// <summary>The diamond only.</summary>
		DiamondOnly = 1,
		/// <summary>All guides.</summary>
		All = 2,
	}

	/// <summary>
	/// How the docked controls are sized when their container is resized.
	/// </summary>
	public enum ResizingMode
	{
		/// <summary>The sizes stay as they are.</summary>
		Default = 0,
		/// <summary>The sizes change in proportion.</summary>
		Proportional = 1,
	}

	/// <summary>Represents the method that handles the TabPageMoved event.</summary>
	public delegate void TabPageMovedEventHandler(object sender, TabPageMovedEventArgs e);

	/// <summary>Represents the method that handles the Resizing event.</summary>
	public delegate void ResizingEventHandler(object sender, ResizingEventArgs e);

	/// <summary>Represents the method that handles the Resize event.</summary>
	public delegate void ResizeEventHandler(object sender, ResizeEventArgs e);

	/// <summary>
	/// The predefined colour sets of the nav bar.
	/// </summary>
	internal enum ThemeKind
	{
		Classic,
		Blue,
		OliveGreen,
		Silver,
		Royale,
	}

	/// <summary>
	/// Marks the commands that the bars create for their own use (scroll buttons, the customize menu).
	/// </summary>
	internal enum CommandRole
	{
		None,
		Service,
	}

	/// <summary>
	/// How a link shows its drop-down arrow.
	/// </summary>
	internal enum ArrowLayout
	{
		Button,
		Split,
		Dropdown,
	}

	/// <summary>
	/// Where the radial menu is placed when it opens.
	/// </summary>
	public enum PlacementType
	{
		/// <summary>At the given point.</summary>
		UsePlacementPoint,
		/// <summary>At the centre of the screen.</summary>
		UseScreenCenter,
	}

	/// <summary>
	/// The part of the radial menu under the mouse.
	/// </summary>
	[Flags]
	internal enum PartHitTest
	{
		None = 0,
		Center = 0x1,
		Top = 0x2,
		PopupExpandSector = 0x4,
		Child = 0x8,
		CenterArea = Center,
		SectorArea = Top | PopupExpandSector,
		ChildArea = Child,
	}

	/// <summary>
	/// What a click on the radial menu does to its popups.
	/// </summary>
	internal enum PopupDroppingDetail
	{
		None,
		CloseCurrent,
		CloseChild,
		OpenChild,
	}
}

namespace C1.Win.CalviNix.RadialMenu
{
	/// <summary>
	/// Where the tooltip of a radial menu item appears.
	/// </summary>
	public enum TooltipPlacementMode
	{
		/// <summary>At the right edge of the menu.</summary>
		Default,
		/// <summary>At an absolute screen point.</summary>
		Absolute,
		/// <summary>Relative to the placement target.</summary>
		Relative,
		/// <summary>At the centre of the placement target.</summary>
		Center,
		/// <summary>At the mouse pointer.</summary>
		Mouse,
		/// <summary>Where the CustomTooltipDisplaying event puts it.</summary>
		Custom,
	}
}

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The state of a radial menu item.
	/// </summary>
	public enum ItemState
	{
		/// <summary>The item is in its normal state.</summary>
		Normal,
		/// <summary>The mouse is over the item.</summary>
		Hot,
		/// <summary>The item is pressed.</summary>
		Pressed,
		/// <summary>The item is disabled.</summary>
		Disabled,
	}

	/// <summary>
	/// The view state that the topic bar keeps for its owner.
	/// </summary>
	internal enum ViewState
	{
	}
}
