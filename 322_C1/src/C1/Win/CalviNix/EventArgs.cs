/*
 * Event argument classes for the command bars, links, out bar, tab bar, floating caption, nav bar
 * and topic bar controls. Most values are readonly fields filled once by a constructor. A few
 * public writable fields are the values a handler can change: the measured sizes, the layout
 * rectangles, the Done flags and the state query flags. The cancel variants derive from
 * CancelEventArgs and pass false to its constructor, so Cancel starts false. The two internal
 * classes at the end sit in the global namespace, outside C1.Win.CalviNix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix;


namespace C1.Win.CalviNix
{

	#region Other event args

    /// <summary>
    /// A plain holder that does not derive from EventArgs. It pairs a control with a point, and
    /// both fields are readonly, so an instance cannot change after construction. ClickEventArgs
    /// carries it as its context.
    /// </summary>
    public class ContextInfo
    {
        public readonly Control Source;
        public readonly Point Location;

        public ContextInfo(Control source, Point location)
        {
            Source = source;
            Location = location;
        }
    }

	/// <summary>
	/// Every field is readonly and may be null, as the shared Empty instance shows with a null link
	/// and a null context.
	/// </summary>
	public class ClickEventArgs : EventArgs	
	{
		public readonly ClickSourceEnum ClickSource;
		public readonly CalviNixLink CallerLink;
		public readonly ContextInfo ContextInfo;

		public ClickEventArgs(ClickSourceEnum clickSource, CalviNixLink callerLink, ContextInfo contextInfo)
		{
			ClickSource = clickSource;
			CallerLink = callerLink;
			ContextInfo = contextInfo;
		}

		/// <summary>
		/// The new modifier hides EventArgs.Empty with a typed instance. Because every field is
		/// readonly, a handler cannot alter this one shared object.
		/// </summary>
		public static readonly new ClickEventArgs Empty = 
			new ClickEventArgs(ClickSourceEnum.None, null, null);
	}

	/// <summary>
	/// Adds the command to the click data of the base class; the source, link and context handling
	/// is inherited unchanged.
	/// </summary>
	public class CommandClickEventArgs : ClickEventArgs	
	{
		public readonly CalviNix Command;

		public CommandClickEventArgs(CalviNix command, ClickSourceEnum clickSource, CalviNixLink callerLink, ContextInfo contextInfo) :
			base(clickSource, callerLink, contextInfo)
		{
			Command = command;
		}
		/// <summary>
		/// Copies the source, link and context from an existing ClickEventArgs. The members of e
		/// are read in the constructor initializer before the body runs, so a null e throws
		/// NullReferenceException.
		/// </summary>
		public CommandClickEventArgs(CalviNix command, ClickEventArgs e) : this(
			command, e.ClickSource, e.CallerLink, e.ContextInfo)
		{
		}
		/// <summary>
		/// This hides ClickEventArgs.Empty again. The result depends on the static type used to
		/// reach it: ClickEventArgs.Empty gives the base instance with no command, and
		/// CommandClickEventArgs.Empty gives this one.
		/// </summary>
		public static readonly new CommandClickEventArgs Empty = 
			new CommandClickEventArgs(null, ClickSourceEnum.None, null, null);
	}

	public class CheckedChangedEventArgs : EventArgs	
	{
		public readonly bool NewValue;

		public CheckedChangedEventArgs(bool newValue)
		{
			NewValue = newValue;
		}
	}
	#endregion

	#region Command event args

    /// <summary>
    /// The constructor sets nothing, so all four flags start false. The only way a true value
    /// reaches this object is a handler assigning it.
    /// </summary>
    public class CommandStateQueryEventArgs : EventArgs
    {
        public bool Visible;
        public bool Enabled;
        public bool Checked;
        public bool Pressed;

        public CommandStateQueryEventArgs()
        {

        }
    }

    public class BeforeSelectWindowEventArgs : EventArgs
    {
        public readonly Form SelectWindowForm;

        public BeforeSelectWindowEventArgs(Form selectWindowForm)
        {
            SelectWindowForm = selectWindowForm;
        }
    }
    #endregion

	#region Bar

	#region CustomizeToolBar

	public class CustomizeToolBarEventArgs : EventArgs 
		{public readonly C1ToolBar ToolBar; public CustomizeToolBarEventArgs(C1ToolBar toolBar){ToolBar = toolBar;}}

	/// <summary>
	/// Unlike the toolbar-only args above, this pairs the toolbar with the specific link being
	/// customized. Both fields are readonly.
	/// </summary>
	public class CustomizeLinkEventArgs : EventArgs 
		{public readonly C1ToolBar ToolBar; public readonly CalviNixLink CommandLink; public CustomizeLinkEventArgs(C1ToolBar toolBar, CalviNixLink commandLink) {ToolBar = toolBar; CommandLink = commandLink;}}

	#endregion

	#region Links

	public class DropDownEventArgs : EventArgs
	{
		public readonly CalviNixLink CallerLink;
		public readonly Rectangle LinkRect;
		public DropDownEventArgs(CalviNixLink callerLink, Rectangle linkRect) {CallerLink = callerLink; LinkRect = linkRect;}
	}

    /// <summary>
    /// Link and Graphics have internal setters, so code outside this assembly can only read them.
    /// Width and Height are public. They start at the sizes passed in, and a handler may replace
    /// them.
    /// </summary>
    public class MeasureLinkEventArgs : EventArgs
    {
        public CalviNixLink Link { get; internal set; }
        public Graphics Graphics { get; internal set; }
        public int Width {get; set;}
        public int Height {get; set;}

        public MeasureLinkEventArgs(Graphics graphics, CalviNixLink link, int width, int height) 
        {
            Graphics = graphics;
            Link = link;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Link and Bounds are fixed. TextRect, ImageRect and ControlLocation are writable fields that
    /// start with the rectangles and point passed in, so a handler can overwrite any of them.
    /// </summary>
    public class LayoutLinkEventArgs : EventArgs
    {
        public readonly CalviNixLink Link;
        public readonly Rectangle Bounds;
        public Rectangle TextRect;
        public Rectangle ImageRect;
        public Point ControlLocation;

        public LayoutLinkEventArgs(CalviNixLink link, Rectangle bounds, Rectangle textrect, Rectangle imagerect, Point controllocation){Link = link; Bounds = bounds; TextRect = textrect; ImageRect =imagerect; ControlLocation =controllocation;}
    }

    /// <summary>
    /// Done is the only writable field. It starts at the value the caller supplies rather than
    /// false.
    /// </summary>
    public class DrawLinkEventArgs : EventArgs
	{
		public readonly CalviNixLink Link;
		public readonly Graphics Graphics;
		public readonly Rectangle Bounds;
        public bool Done;

        public DrawLinkEventArgs(Graphics graphics, CalviNixLink link, Rectangle bounds, bool done)
		{
            Graphics = graphics;
			Link = link;
			Bounds = bounds;
            Done = done;
        }
	}
	#endregion

    #region Bar and MainMenu
    /// <summary>
    /// Path is a readonly reference, but GraphicsPath is itself a mutable object. Readonly only
    /// fixes which path is referenced, not its contents.
    /// </summary>
    public class DrawBarEventArgs : EventArgs
    {
        public readonly Graphics Graphics;
        public readonly Rectangle Bounds;
        public readonly GraphicsPath Path;
        public bool Done;

        public DrawBarEventArgs(Graphics graphics, Rectangle bounds, GraphicsPath path, bool done)
        {
            Graphics = graphics;
            Path = path;
            Bounds = bounds;
            Done = done;
        }
    }

        #endregion

	#endregion

    #region OutBar

	/// <summary>
	/// Height is writable and starts at the value passed in. The page, graphics and bounds-free
	/// context stay fixed.
	/// </summary>
	public class MeasurePageEventArgs : EventArgs
	{
		public readonly C1OutPage Page;
		public readonly Graphics Graphics;
		public int Height;

		public MeasurePageEventArgs(Graphics graphics, C1OutPage page, int height)
		{
			Graphics = graphics;
			Page = page;
			Height = height;
		}
	}

    /// <summary>
    /// Same pattern as DrawLinkEventArgs, but for an out bar page: only Done can be changed by a
    /// handler.
    /// </summary>
    public class DrawPageEventArgs : EventArgs
	{
		public readonly C1OutPage Page;
		public readonly Graphics Graphics;
		public readonly Rectangle Bounds;
		public bool Done;

		public DrawPageEventArgs(Graphics graphics, C1OutPage page, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			Done = done;
		}
	}

	public class PageClickEventArgs : EventArgs
	{
		public readonly C1OutPage Page;

		public PageClickEventArgs(C1OutPage page)
		{
			Page = page;
		}
	}

	#endregion

	#region TabBar

	/// <summary>
	/// Width is writable and starts at the caller's value. Page and Graphics are fixed.
	/// </summary>
	public class MeasureTabEventArgs : EventArgs 
	{
		public readonly C1DockingTabPage Page;
		public readonly Graphics Graphics;
		public int Width;

		public MeasureTabEventArgs(Graphics graphics, C1DockingTabPage page, int width)
		{
			Graphics = graphics;
			Page = page;
			Width = width;
		}
	}

    public class AutoCreatedDockingTabEventArgs : EventArgs
    {
        public readonly C1DockingTab NewDockingTab;

        public AutoCreatedDockingTabEventArgs(C1DockingTab newDockingTab)
        {
            NewDockingTab = newDockingTab;
        }
    }


    /// <summary>
    /// Only Done is writable here; the page, graphics and bounds are readonly.
    /// </summary>
    public class DrawTabEventArgs : EventArgs 
	{
		public readonly C1DockingTabPage Page;
		public readonly Graphics Graphics;
		public readonly Rectangle Bounds;
		public bool Done;

		public DrawTabEventArgs(Graphics graphics, C1DockingTabPage page, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			Done = done;
		}
	}

	/// <summary>
	/// Enabled, Pressed and Up describe the arrow being drawn and are readonly; Done is the one
	/// writable field. The constructor's assignment order has no effect, because each field is set
	/// independently.
	/// </summary>
	public class DrawArrowEventArgs : EventArgs 
	{
		public readonly Graphics Graphics;
		public readonly Rectangle Bounds;
		public readonly bool Enabled;
		public readonly bool Pressed;
		public readonly bool Up;
		public bool Done;

		public DrawArrowEventArgs(Graphics graphics, Rectangle bounds, bool enabled, bool pressed, bool up, bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			Done = done;

			Enabled = enabled;
			Pressed = pressed;
			Up = up;
		}
	}

	#endregion

	#region FloatingCaption

	/// <summary>
	/// Carries no bounds, only a graphics object and a writable Height that starts at the value
	/// passed in.
	/// </summary>
	public class MeasureFloatingCaptionEventArgs : EventArgs 
	{
		public readonly Graphics Graphics;
		public int Height;

		public MeasureFloatingCaptionEventArgs(Graphics graphics, int height)
		{
			Graphics = graphics;
			Height = height;
		}
	}

	public class DrawFloatingCaptionEventArgs : EventArgs 
	{
		public readonly Graphics Graphics;
		public readonly Rectangle Bounds;
		public bool Done;

		public DrawFloatingCaptionEventArgs(Graphics graphics, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			Done = done;
		}
	}
	#endregion

	#region NavBar

	/// <summary>
	/// CommandLink is a public writable field, unlike the readonly link fields in the classes
	/// above.
	/// </summary>
	public class CommandLinkEventArgs : EventArgs
	{
		public CalviNixLink CommandLink;

		public CommandLinkEventArgs(CalviNixLink commandLink)
		{
			CommandLink = commandLink;
		}
	}
    
    /// <summary>
    /// base(false) makes Cancel start false. CanCancel is a separate readonly flag, and nothing in
    /// this class stops Cancel from being set to true when CanCancel is false.
    /// </summary>
    public class SelectedIndexChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public readonly int NewIndex;
        public readonly bool CanCancel;

        public SelectedIndexChangingEventArgs(int newIndex, bool canCancel) : base(false)
        {
            NewIndex = newIndex;
            CanCancel = canCancel;
        }
    }

    /// <summary>
    /// Does not derive from EventArgs. TabPageIndexEventArgs below extends it with an index.
    /// </summary>
    public class TabPageEventArgs
    {
        public readonly C1DockingTabPage TabPage;

        public TabPageEventArgs(C1DockingTabPage tabPage)
        {
            TabPage = tabPage;
        }
    }

    /// <summary>
    /// Holds both positions of the moved page. For example, a page moved from the first slot to the
    /// third gives OldIndex 0 and NewIndex 2.
    /// </summary>
    public class TabPageMovedEventArgs : EventArgs
    {
        public readonly int OldIndex;
        public readonly int NewIndex;
        public readonly C1DockingTabPage TabPage;

        public TabPageMovedEventArgs(C1DockingTabPage tabPage, int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
            TabPage = tabPage;
        }
    }

    #endregion

    #region TabPage

    /// <summary>
    /// Cancel starts false because of base(false); the tab page is fixed.
    /// </summary>
    public class TabPageCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public readonly C1DockingTabPage TabPage;

        public TabPageCancelEventArgs(C1DockingTabPage tabPage) : base(false)
        {
            TabPage = tabPage;
        }
    }
    #endregion

    #region Panel
    /// <summary>
    /// Like TabPageEventArgs, this does not derive from EventArgs.
    /// </summary>
    public class PanelEventArgs
    {
        public readonly C1NavBarPanel Panel;

        public PanelEventArgs(C1NavBarPanel panel)
        {
            Panel = panel;
        }
    }
    /// <summary>
    /// Cancel starts false because of base(false); the panel is fixed.
    /// </summary>
    public class PanelCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public readonly C1NavBarPanel Panel;
        public PanelCancelEventArgs(C1NavBarPanel panel) : base(false)
        {
            Panel = panel;
        }
    }
    #endregion

    #region TopicBar

    /// <summary>
    /// An EventArgs class that is sent as a parameter in events that occur as a result
    /// of actions performed on a <see cref="C1TopicPage"/>.
    /// </summary>
    public class C1TopicBarPageEventArgs : EventArgs
    {
        /// <summary>
        /// Not declared readonly, but it is assigned only in the constructor and exposed through a
        /// getter-only property, so its value stays fixed after construction.
        /// </summary>
        private C1TopicPage _page;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicBarPageEventArgs"/> class.
        /// </summary>
        /// <param name="page">The <see cref="C1TopicPage"/> object that is associated
        /// with the event that this class represents.</param>
        public C1TopicBarPageEventArgs(C1TopicPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Gets the <see cref="C1TopicPage"/> that is assciated with the event that this
        /// class represents.
        /// </summary>
        public C1TopicPage Page
        {
            get { return _page; }
        }
    }

    /// <summary>
    /// An EventArgs class that is passed in events as a result of an action performed on
    /// a <see cref="C1TopicLink"/> on a specific <see cref="C1TopicPage"/>.
    /// </summary>
    public class C1TopicBarClickEventArgs : EventArgs
    {
        private readonly C1TopicPage _page;
        private readonly C1TopicLink _link;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopicBarClickEventArgs"/> class.
        /// </summary>
        /// <param name="page">The <see cref="C1TopicPage"/> object that is associated
        /// with the event that this class represents.</param>
        /// <param name="link">The <see cref="C1TopicLink"/> object that is associated
        /// with the event that this class represents.</param>
        public C1TopicBarClickEventArgs(C1TopicPage page, C1TopicLink link)
        {
            _page = page;
            _link = link;
        }

        /// <summary>
        /// Gets the <see cref="C1TopicPage"/> that was clicked to raise the event that
        /// this class depicts.
        /// </summary>
        public C1TopicPage Page
        {
            get { return _page; }
        }

        /// <summary>
        /// Gets the <see cref="C1TopicLink"/> that was clicked to raise the event that
        /// this class depicts.
        /// </summary>
        public C1TopicLink Link
        {
            get { return _link; }
        }
    }
    #endregion
}

/// <summary>
/// Declared outside the namespace, so it lives in the global namespace. Its two bar fields are
/// writable by any code in the assembly.
/// </summary>
internal class BarPairEventArgs : EventArgs
{
    internal IBarInternal FirstBar;
    internal IBarInternal SecondBar;

    internal BarPairEventArgs(IBarInternal firstBar, IBarInternal secondBar)
    {
        FirstBar = firstBar;
        SecondBar = secondBar;
    }
}

/// <summary>
/// Internal, and like its base it does not derive from EventArgs. The added Index is readonly.
/// </summary>
internal class TabPageIndexEventArgs : TabPageEventArgs
{
    public readonly int Index;
    public TabPageIndexEventArgs(C1DockingTabPage tabPage, int index) : base(tabPage)
    {
        Index = index;
    }
}
