using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Internal args for bar owner changed event.
	/// </summary>
	internal class OwnerChangedEventArgs : EventArgs
	{
		internal IBarInternal OldBar;
		internal IBarInternal NewBar;

		internal OwnerChangedEventArgs(IBarInternal oldBar, IBarInternal newBar)
		{
			// Either bar may be null as passed; nothing here checks them, and the fields stay
			// writable inside the assembly.
			OldBar = oldBar;
			NewBar = newBar;
		}
	}

	/// <summary>
	/// Provides information about command link being clicked and its rectangle.
	/// </summary>
	public class DropDownEventArgs : EventArgs
	{
		/// <summary>
		/// Command link which was clicked.
		/// </summary>
		public readonly CalviNixLink CallerLink;

		/// <summary>
		/// Command link rectangle.
		/// </summary>
		public readonly Rectangle LinkRect;

		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownEventArgs"/> class.
		/// </summary>
		/// <param name="callerLink"></param>
		/// <param name="linkRect"></param>
		public DropDownEventArgs(CalviNixLink callerLink, Rectangle linkRect)
		{
			// Both fields are readonly and set only here; LinkRect is a struct copy, so later
			// changes to the caller's rectangle do not reach this instance.
			CallerLink = callerLink;
			LinkRect = linkRect;
		}
	}

	/// <summary>
	/// Provides information about command link being measured.
	/// </summary>
	public class MeasureLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Link which should be measured.
		/// </summary>
		public CalviNixLink Link { get; internal set; }

		/// <summary>
		/// Graphics used to measure link content.
		/// </summary>
		public Graphics Graphics { get; internal set; }

		/// <summary>
		/// Link width.
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// Link height.
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureLinkEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics object, which can be used to measure link text.</param>
		/// <param name="link">Link to measure.</param>
		/// <param name="width">Initial width.</param>
		/// <param name="height">Initial height.</param>
		public MeasureLinkEventArgs(Graphics graphics, CalviNixLink link, int width, int height)
		{
			Graphics = graphics;
			Link = link;
			// Width and Height have public setters while Link and Graphics are set only inside
			// this assembly, so a handler may replace the size but not the link or the Graphics;
			// the values passed in are defaults a handler can keep or overwrite.
			Width = width;
			Height = height;
		}

	}

	/// <summary>
	/// Provides information about link being rendered.
	/// </summary>
	public class LayoutLinkEventArgs : EventArgs
	{
		/// <summary>
		/// The link to be rendered.
		/// </summary>
		public readonly CalviNixLink Link;

		/// <summary>
		/// Command link bounds.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Text rectangle.
		/// </summary>
		public Rectangle TextRect;

		/// <summary>
		/// Image rectangle.
		/// </summary>
		public Rectangle ImageRect;

		/// <summary>
		/// Control location.
		/// </summary>
		public Point ControlLocation;

		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutLinkEventArgs"/> class.
		/// </summary>
		/// <param name="link">The link which contents should be drawn.</param>
		/// <param name="bounds">The link rectangle.</param>
		/// <param name="textrect">The link text rectangle.</param>
		/// <param name="imagerect">The link image rectangle.</param>
		/// <param name="controllocation">The control location.</param>
		public LayoutLinkEventArgs(CalviNixLink link, Rectangle bounds, Rectangle textrect, Rectangle imagerect, Point controllocation)
		{
			Link = link;
			Bounds = bounds;
			// TextRect, ImageRect and ControlLocation are writable fields while Link and Bounds
			// are read-only, so handlers adjust the inner layout but not the outer bounds.
			// Rectangle and Point are structs, so the caller's values are copied in here.
			TextRect = textrect;
			ImageRect = imagerect;
			ControlLocation = controllocation;
		}
	}

	/// <summary>
	/// Provides information about page being measured.
	/// </summary>
	public class MeasurePageEventArgs : EventArgs
	{
		/// <summary>
		/// Page being measured.
		/// </summary>
		public readonly C1OutPage Page;

		/// <summary>
		/// Graphics which can be used to measure page content.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Page requested height.
		/// </summary>
		public int Height;

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasurePageEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics to be used to measure content.</param>
		/// <param name="page">Page to measure.</param>
		/// <param name="height">Initial height value.</param>
		public MeasurePageEventArgs(Graphics graphics, C1OutPage page, int height)
		{
			Graphics = graphics;
			Page = page;
			// Height is a public field, so a handler writes the requested page height straight
			// into it; the value passed in stays in place when no handler changes it.
			Height = height;
		}
	}

	/// <summary>
	/// Provides information about output page being clicked.
	/// </summary>
	public class PageClickEventArgs : EventArgs
	{
		/// <summary>
		/// The page being clicked.
		/// </summary>
		public readonly C1OutPage Page;

		/// <summary>
		/// Initializes a new instance of the <see cref="PageClickEventArgs"/> class.
		/// </summary>
		/// <param name="page">Page being clicked.</param>
		public PageClickEventArgs(C1OutPage page)
		{
			Page = page;
		}
	}

	/// <summary>
	/// Provides information about docking tab being measured.
	/// </summary>
	public class MeasureTabEventArgs : EventArgs
	{
		/// <summary>
		/// Tab which should be measured.
		/// </summary>
		public readonly C1DockingTabPage Page;

		/// <summary>
		/// Graphics used to measure tab.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Tab width.
		/// </summary>
		public int Width;

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureTabEventArgs"/> class.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="page">Tab being measured</param>
		/// <param name="width">Initial tab width</param>
		public MeasureTabEventArgs(Graphics graphics, C1DockingTabPage page, int width)
		{
			Graphics = graphics;
			Page = page;
			// Width is a public field that starts at the caller's default and carries any
			// handler's change back to the raiser.
			Width = width;
		}
	}

	/// <summary>
	/// Provides information about docking tab being rendered.
	/// </summary>
	public class DrawTabEventArgs : EventArgs
	{
		/// <summary>
		/// Tab which should be rendered.
		/// </summary>
		public readonly C1DockingTabPage Page;

		/// <summary>
		/// Graphics object to be used to render tab.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Tab bounds.
		/// </summary>
		public readonly Rectangle Bounds;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawTabEventArgs"/> class.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="page"></param>
		/// <param name="bounds"></param>
		/// <param name="done"></param>
		public DrawTabEventArgs(Graphics graphics, C1DockingTabPage page, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			// The constructor seeds Done from the caller, so a handler that leaves it alone keeps
			// that value; default rendering is skipped only when Done ends up true after the
			// handlers run.
			Done = done;
		}

		/// <summary>
		/// Set this property to <b>true</b> to prevent default rendering.
		/// </summary>
		public bool Done;
	}

	/// <summary>
	/// <see cref="EventArgs"/> for floating caption measuring event.
	/// </summary>
	public class MeasureFloatingCaptionEventArgs : EventArgs
	{
		/// <summary>
		/// Graphics object which should be used to draw caption.
		/// </summary>
		public readonly Graphics Graphics;

		/// <summary>
		/// Caption height.
		/// </summary>
		public int Height;

		/// <summary>
		/// Initializes a new instance of the <see cref="MeasureFloatingCaptionEventArgs"/> class.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="height"></param>
		public MeasureFloatingCaptionEventArgs(Graphics graphics, int height)
		{
			Graphics = graphics;
			// Height starts at the caller's value and is the only member a handler can change
			// here.
			Height = height;
		}
	}

	/// <summary>
	/// Provides information about docking navigation bar group about to be activated.
	/// </summary>
	public class SelectedIndexChangingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Index of a newly activated tab.
		/// </summary>
		public readonly int NewIndex;

		/// <summary>
		/// Whether newly activated tab can be cancelled.
		/// </summary>
		public readonly bool CanCancel;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedIndexChangingEventArgs"/> class.
		/// </summary>
		/// <param name="newIndex"></param>
		/// <param name="canCancel"></param>
		public SelectedIndexChangingEventArgs(int newIndex, bool canCancel)
			: base(false)
		{
			// NewIndex is stored as given, with no range check against the tab count, so it may be
			// negative or past the end if the caller passes such a value.
			NewIndex = newIndex;
			// CanCancel is stored separately from Cancel; the base(false) call starts Cancel as
			// false whatever CanCancel says, so a handler can set Cancel even when CanCancel is
			// false, and the raiser decides whether to honour it.
			CanCancel = canCancel;
		}
	}

	/// <summary>
	/// Provides information about tab page related event.
	/// </summary>
	public class TabPageEventArgs
	{
		/// <summary>
		/// Tab Page this event referring to.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage"></param>
		public TabPageEventArgs(C1DockingTabPage tabPage)
		{
			// TabPageEventArgs does not derive from EventArgs, so it cannot be used where an
			// EventArgs is required.
			TabPage = tabPage;
		}
	}

	/// <summary>
	/// Provides information about a tab page moving.
	/// </summary>
	public class TabPageMovedEventArgs : EventArgs
	{
		/// <summary>
		/// Previous tab page index.
		/// </summary>
		public readonly int OldIndex;

		/// <summary>
		/// New page index.
		/// </summary>
		public readonly int NewIndex;

		/// <summary>
		/// The target tab page.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageMovedEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage"></param>
		/// <param name="oldIndex"></param>
		/// <param name="newIndex"></param>
		public TabPageMovedEventArgs(C1DockingTabPage tabPage, int oldIndex, int newIndex)
		{
			// OldIndex and NewIndex are stored without checks; equal values are accepted as given.
			OldIndex = oldIndex;
			NewIndex = newIndex;
			TabPage = tabPage;
		}
	}

	/// <summary>
	/// Provides information about tab page being removed.
	/// </summary>
	internal class TabPageRemovedEventArgs: TabPageEventArgs
	{
		/// <summary>
		/// Index of a tab page being removed.
		/// </summary>
		public readonly int PageIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageRemovedEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage"></param>
		/// <param name="index"></param>
		public TabPageRemovedEventArgs(C1DockingTabPage tabPage, int index): base(tabPage)
		{
			// PageIndex is kept alongside the page because the page is being removed, so its index
			// may no longer be found from the page itself.
			PageIndex = index;
		}
	}

	/// <summary>
	/// Provides information about tab page activating or deactivating or removing events.
	/// </summary>
	public class TabPageCancelEventArgs: CancelEventArgs
	{
		/// <summary>
		/// Tab page this event referring to.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabPageCancelEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage"></param>
		public TabPageCancelEventArgs(C1DockingTabPage tabPage): base(false)
		{
			// base(false) starts the event uncancelled; a handler sets Cancel to true to stop the
			// activation, deactivation or removal.
			TabPage = tabPage;
		}
	}

	/// <summary>
	/// Provides information about panel related event.
	/// </summary>
	public class PanelEventArgs
	{
		/// <summary>
		/// Panel this event referring to.
		/// </summary>
		public readonly C1NavBarPanel Panel;

		/// <summary>
		/// Initializes a new instance of the <see cref="PanelEventArgs"/> class.
		/// </summary>
		/// <param name="panel"></param>
		public PanelEventArgs(C1NavBarPanel panel)
		{
			// PanelEventArgs does not derive from EventArgs, so it cannot be used where an
			// EventArgs is required.
			Panel = panel;
		}
	}

	/// <summary>
	/// Provides information about panel focusing event.
	/// </summary>
	public class PanelCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Panel this event referring to.
		/// </summary>
		public readonly C1NavBarPanel Panel;

		/// <summary>
		/// Initializes a new instance of the <see cref="PanelCancelEventArgs"/> class.
		/// </summary>
		/// <param name="panel"></param>
		public PanelCancelEventArgs(C1NavBarPanel panel)
			: base(false)
		{
			// base(false) starts the event uncancelled; a handler sets Cancel to true to stop the
			// focus change.
			Panel = panel;
		}
	}
}
