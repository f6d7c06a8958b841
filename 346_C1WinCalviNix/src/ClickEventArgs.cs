using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Context information about the place where a link was clicked.
	/// </summary>
	public class ContextInfo
	{
		/// <summary>
		/// The control where the link was clicked.
		/// </summary>
		public readonly Control Source;
		/// <summary>
		/// The location of the click.
		/// </summary>
		public readonly Point Location;

		/// <summary>
		/// Constructs instance of object with initial data.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="location"></param>
		public ContextInfo( Control source, Point location )
		{
			// Both fields are readonly, so the context is fixed once the click is recorded.
			Source = source;
			Location = location;
		}
	} //end of class ContextInfo

	/// <summary>
	/// Contains information about the menu item clicked. This type supports .NET Framework infrastructure
	/// and is not intended to be used directly from your code.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
        /// <summary>
        /// Contains information about the source of the link clicked.
        /// </summary>
		public readonly ClickSourceEnum ClickSource;
        /// <summary>
        /// Reference to the command link that raised the Click event.
        /// </summary>
        public readonly CalviNixLink CallerLink;
		/// <summary>
		/// Context information relevant to the <see cref="CallerLink"/>.
		/// </summary>
		/// <remarks>
		/// Some links that call commands (<see cref="C1SeparatorLink"/>, for example) might have context information.
		/// For example, <see cref="C1SeparatorLink"/> that represents a column header in a 
		/// <see cref="C1GridToolBar"/> keeps a reference to the grid's header cell where
		/// <see cref="C1SeparatorLink"/> is displayed when the link was clicked. 
		/// A command can access this information to fit best when the user clicks the link 
		/// and, for example, aligns columns to widths of their contents. Of course, 
		/// a command might ignore this information and apply its action to all columns.
		/// If <see cref="C1SeparatorLink"/> is not involved then context information is null.
		/// </remarks>
		public readonly ContextInfo ContextInfo;

        /// <summary>
        /// Constructs instance of object with initial data.
        /// </summary>
        /// <param name="clickSource"></param>
        /// <param name="callerLink"></param>
        /// <param name="contextInfo"></param>
        public ClickEventArgs( ClickSourceEnum clickSource, CalviNixLink callerLink, ContextInfo contextInfo )
		{
			ClickSource = clickSource;
			CallerLink = callerLink;
			// The field name is the same as its type name, so "this." makes clear the field is
			// meant.
			this.ContextInfo = contextInfo;
		}

		/// <summary>
		/// Is used to indicate that no command was executed and command clicked
		/// because the user pressed and released the left mouse button outside of the CalviNixLink.
		/// It is also used to indicate that the command should not be executed: e.g. if user pressed a 
		/// button to close a drop-down menu (CloseOnClick).
		/// </summary>
		public static readonly ClickEventArgs Empty = new ClickEventArgs(ClickSourceEnum.None, null, null);


	}// end of class ClickEventArgs

	/// <summary>
	/// Contains information about the menu item clicked. This type supports .NET Framework infrastructure
	/// and is not intended to be used directly from your code.
	/// </summary>
	public class CommandClickEventArgs : ClickEventArgs
	{
		/// <summary>
		/// Reference to <see cref="CalviNix" /> object corresponding to item clicked. 
		/// </summary>
		public readonly CalviNix Command;

        /// <summary>
		/// Constructs instance of object with initial data and gets some properties from associated 
		/// <paramref name="command"/>.
		/// </summary>
        /// <param name="command"></param>
        /// <param name="clickSource"></param>
        /// <param name="callerLink"></param>
        /// <param name="contextInfo"></param>
		public CommandClickEventArgs( CalviNix command, ClickSourceEnum clickSource, CalviNixLink callerLink, ContextInfo contextInfo ) : base( clickSource, callerLink, contextInfo )
		{
			// Command may be null, as in Empty. Handlers must check it before use.
			Command = command;
		}

		/// <summary>
		/// Copies the source, caller link and context from an existing click, so a link click can
		/// be forwarded as a command click. e must not be null.
		/// </summary>
		public CommandClickEventArgs( CalviNix command, ClickEventArgs e ) : this( command, e.ClickSource, e.CallerLink, e.ContextInfo)
		{
		}


		/// <summary>
		/// Is used to indicate that no command was executed and command clicked
		/// because the user pressed and released the left mouse button outside of the CalviNixLink.
		/// It is also used to indicate that the command should not be executed: e.g. if user pressed a 
		/// button to close a drop-down menu (CloseOnClick).
		/// </summary>
		public new static readonly CommandClickEventArgs Empty = new CommandClickEventArgs(null, ClickSourceEnum.None, null, null);

	}// end of class CommandClickEventArgs

	/// <summary>
	/// Provides data for the commmand CheckedChanged event. This type supports .NET Framework infrastructure
	/// and is not intended to be used directly from your code.
	/// </summary>
	public class CheckedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The new value of the Checked propert
		/// </summary>
		public readonly bool NewValue;

		/// <summary>
		/// Constructs instance of object with initial data.
		/// </summary>
		/// <param name="newValue"></param>
		public CheckedChangedEventArgs( bool newValue )
		{
			// The value is fixed at construction. Handlers read the new state and cannot change
			// it.
			NewValue = newValue;
		}
	} //end of class CheckedChangedEventArgs


	/// <summary>
	/// Contains information about the menu item clicked. This type supports .NET Framework infrastructure
	/// and is not intended to be used directly from your code.
	/// </summary>
	public class CommandStateQueryEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets a value indicating whether the command is visible or not.
		/// </summary>
		public bool Visible;
		/// <summary>
		/// Gets or sets a value indicating whether the command is enabled or not.
		/// </summary>
		public bool Enabled;
		/// <summary>
		/// Gets or sets a value indicating whether the command is checked.
		/// </summary>
		public bool Checked;
		/// <summary>
		/// Gets or sets a value indicating whether the command is pressed.
		/// </summary>
		public bool Pressed;
        /// <summary>
        /// Constructs new instance of EventArgs.
        /// </summary>
		public CommandStateQueryEventArgs() { }
	} //end of class CommandStateQueryEventArgs
	
	/// <summary>
	/// Passes arguments to one of event handlers for <see cref="C1ToolBar.BeforeSelectWindow" /> event. 
	/// This type supports .NET Framework infrastructure and is not intended to be used directly from your code.
	/// </summary>
	public class BeforeSelectWindowEventArgs : EventArgs
	{
		/// <summary>
		/// Reference to the window that is going to be presented in the 'Select Window' dialog.
		/// </summary>
		public readonly Form SelectWindowForm;

		/// <summary>
		/// Constructs instance of object with initial data.
		/// </summary>
        /// <param name="selectWindowForm"></param>
		public BeforeSelectWindowEventArgs( Form selectWindowForm )
		{
			SelectWindowForm = selectWindowForm;
		}
	} //end of class BeforeSelectWindowEventArgs

	/// <summary>
	/// Contains information about the customized toolbar.
	/// </summary>
	public class CustomizeToolBarEventArgs : EventArgs
	{
		/// <summary>
		/// Reference to <see cref="C1ToolBar"/> that was customized by user.
		/// </summary>
		public readonly C1ToolBar ToolBar;
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="toolBar"></param>
		public CustomizeToolBarEventArgs( C1ToolBar toolBar ) : base()
		{
			ToolBar = toolBar;
		}
	}

	/// <summary>
	/// Contains information about the customized toolbar and clicked link.
	/// </summary>
	public class CustomizeLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Reference to <see cref="C1ToolBar"/> that contains <see cref="CommandLink"/>.
		/// </summary>
		public readonly C1ToolBar ToolBar;
		/// <summary>
		/// Reference to link in the <see cref="ToolBar"/> invoked <see cref="CustomizeMenu"/> method.
		/// </summary>
		public readonly CalviNixLink CommandLink;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="toolBar"></param>
        /// <param name="commandLink"></param>
		public CustomizeLinkEventArgs( C1ToolBar toolBar, CalviNixLink commandLink ) : base()
		{
			ToolBar = toolBar;
			CommandLink = commandLink;
		}
	} //end of class CustomizeLinkEventArgs
	
	/// <summary>
	/// Contains information about the item to display in menu or toolbar.
	/// </summary>
	public class DropDownEventArgs : EventArgs
	{
		/// <summary>
		/// Reference to <see cref="CalviNixLink" /> object corresponding to item to display in menu or toolbar.
		/// </summary>
		public readonly CalviNixLink CallerLink;
		
		/// <summary>
		/// Gets rectangle (relative to the container of <see cref="CallerLink" /> - parent link, 
		/// <see cref="CalviNixMenu" /> or <see cref="C1ToolBar" />) of a <see cref="CallerLink" />. 
		/// </summary>
		public readonly Rectangle LinkRect;
		
		/// <summary>
		/// Contructs new instance of EventsArgs with initial data.
		/// </summary>
		/// <param name="callerLink">Reference to <see cref="CalviNixLink" /> object corresponding to 
		/// item to display in menu or toolbar.</param>
		/// <param name="linkRect">Rectangle (relative to the container of <see cref="CallerLink" /> - parent link, 
		/// <see cref="CalviNixMenu" /> or <see cref="C1ToolBar" />) of a <see cref="CallerLink" />. </param>
		public DropDownEventArgs( CalviNixLink callerLink, Rectangle linkRect)
		{
			CallerLink = callerLink;
			LinkRect = linkRect;
		}
	}

    /// <summary>
    /// Contains parameters used in calculation of the size of a CalviNixLink.
    /// </summary>
    public class MeasureLinkEventArgs : EventArgs
    {
        /// <summary>
        /// Reference to a CalviNixLink object to measure.
        /// </summary>
        public CalviNixLink Link { get; internal set; }

        /// <summary>
        /// Reference to the surface on which to measure the object.
        /// </summary>
        public Graphics Graphics { get; internal set; }

        /// <summary>
        /// Num containing desired width of the link.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Num containing desired height of the link.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Initializes a new instance of the MeasureLinkEventArgs class.
        /// </summary>
        /// <param name="graphics">The surface on which to measure.</param>
        /// <param name="link">The link to measure.</param>
        /// <param name="width">Desired width.</param>
        /// <param name="height">Desired height.</param>
        public MeasureLinkEventArgs(Graphics graphics, CalviNixLink link, int width, int height)
        {
            Graphics = graphics;
            Link = link;
            Width = width;
            Height = height;
        }
    } //end of class MeasureLinkEventArgs
	
	/// <summary>
	/// Contains parameters used in layout of the visuals in LayoutLink event.
	/// </summary>
	public class LayoutLinkEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to link to layout visuals.
        /// </summary>
		public readonly CalviNixLink Link;
        /// <summary>
        /// Client area of the link.
        /// </summary>
		public readonly Rectangle Bounds;
        /// <summary>
        /// Rectangle specifying text bounds.
        /// </summary>
		public Rectangle TextRect;
        /// <summary>
        /// Rectangle specifying image bounds.
        /// </summary>
		public Rectangle ImageRect;
        /// <summary>
        /// Control's location.
        /// </summary>
		public Point ControlLocation;

        /// <summary>
        /// Initializes a new instance of LayoutLinkEventArgs.
        /// </summary>
        /// <param name="link"></param>
        /// <param name="bounds"></param>
        /// <param name="textrect"></param>
        /// <param name="imagerect"></param>
        /// <param name="controllocation"></param>
        public LayoutLinkEventArgs(CalviNixLink link, Rectangle bounds, Rectangle textrect, Rectangle imagerect, Point controllocation)
		{
			Link = link;
			Bounds = bounds;
			TextRect = textrect;
			ImageRect = imagerect;
			ControlLocation = controllocation;
		}
	} // end of class LayoutLinkEventArgs
	
	/// <summary>
	/// Contains parameters used in paint operations in DrawLink event.
	/// </summary>
	public class DrawLinkEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to a command link to paint.
        /// </summary>
		public readonly CalviNixLink Link;
        /// <summary>
        /// The surface on which to draw link.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Client rectangle of the link.
        /// </summary>
		public readonly Rectangle Bounds;
        /// <summary>
        /// Value indicating whether further painting on the toolbar or menu 
        /// should be performed.
        /// </summary>
		public bool Done;

        /// <summary>
        /// Initializes a new instance of DrawLinkEventArgs.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="link"></param>
        /// <param name="bounds"></param>
        /// <param name="done"></param>
        public DrawLinkEventArgs(Graphics graphics, CalviNixLink link, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Link = link;
			Bounds = bounds;
			Done = done;
		}
	} // end of class DrawLinkEventArgs
	
	/// <summary>
	/// Contains parameters used in paint operations performed in DrawBar event.
	/// </summary>
	public class DrawBarEventArgs : EventArgs
	{
        /// <summary>
        /// The surface on which to draw toolbar.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Client rectangle of the toolbar.
        /// </summary>
		public readonly Rectangle Bounds;
        /// <summary>
        /// Reference to an empty graphics path object that will enclose area of the bar
        /// and be rounded at corners according to BarRoundedCorners setting of menu bar.
        /// </summary>
		public readonly GraphicsPath Path;

        /// <summary>
        /// Value indicating whether further painting on the toolbar or menu 
        /// should be performed.
        /// </summary>
		public bool Done;

        /// <summary>
        /// Initializes a new instance of DrawBarEventArgs.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="path"></param>
        /// <param name="done"></param>
        public DrawBarEventArgs(Graphics graphics, Rectangle bounds, GraphicsPath path, bool done)
		{
			Graphics = graphics;
			Path = path;
			Bounds = bounds;
			Done = done;
		}
	} //end of class DrawBarEventArgs
	
	/// <summary>
	/// Contains parameters used in  calculation of the size of the C1Outpage in the ber in MeasurePage event.
	/// </summary>
	public class MeasurePageEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to the target page.
        /// </summary>
		public readonly C1OutPage Page;
        /// <summary>
        /// The surface on which to measure the page.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Num indicating desired height of the page.
        /// </summary>
		public int Height;
		
        /// <summary>
        /// Initializes a new instance of MeasurePageEventArgs.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="page"></param>
        /// <param name="height"></param>
        public MeasurePageEventArgs(Graphics graphics, C1OutPage page, int height)
		{
			Graphics = graphics;
			Page = page;
			Height = height;
		}
	} // end of class MeasurePageEventArgs
	
	/// <summary>
	/// Contains parameters used in paint operations of the outpage.
	/// </summary>
	public class DrawPageEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to the page that should be painted.
        /// </summary>
		public readonly C1OutPage Page;
        /// <summary>
        /// The surface on which to draw page.
        /// </summary>
        public readonly Graphics Graphics;
        /// <summary>
        /// Client rectangle of the page.
        /// </summary>
        public readonly Rectangle Bounds;

        /// <summary>
        /// Value indicating whether further painting on the toolbar or menu 
        /// should be performed.
        /// </summary>
		public bool Done;

        /// <summary>
        /// Initializes a new instance of DrawPageEventArgs.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="page"></param>
        /// <param name="bounds"></param>
        /// <param name="done"></param>
		public DrawPageEventArgs(Graphics graphics, C1OutPage page, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			Done = done;
		}
	} // end of class DrawPageEventArgs
	
	/// <summary>
	/// Contains parameters used in Click event associated with OutPage page clicking.
	/// </summary>
	public class PageClickEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to the clicked outpage object.
        /// </summary>
		public readonly C1OutPage Page;

        /// <summary>
        /// Initializes a new instance of PageClickEventArgs.
        /// </summary>
        /// <param name="page">The page clicked.</param>
		public PageClickEventArgs(C1OutPage page)
		{
			Page = page;
		}
	} //end of class PageClickEventArgs

	/// <summary>
	/// Contains parameters used in calculation of the size of the docking tab in MeasureTab event.
	/// </summary>
	public class MeasureTabEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to the target tab page.
        /// </summary>
		public readonly C1DockingTabPage Page;
        /// <summary>
        /// The surface on which to measure the tab.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Desired width of the dockig tab.
        /// </summary>
		public int Width;
		
        /// <summary>
        /// Initialize new instance of MeasureTabEventArgs.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="page"></param>
        /// <param name="width"></param>
        public MeasureTabEventArgs(Graphics graphics, C1DockingTabPage page, int width)
		{
			Graphics = graphics;
			Page = page;
			Width = width;
		}
	} // end of class MeasureTabEventArgs

	/// <summary>
	/// Contains parameters used in AutoCreatedDockingTab event.
	/// </summary>
    public class AutoCreatedDockingTabEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to the newly created dockig tab.
        /// </summary>
		public readonly C1DockingTab NewDockingTab;

        /// <summary>
        /// Initializes a new instance of AutoCreatedDockingTabEventArgs.
        /// </summary>
        /// <param name="newDockingTab"></param>
        public AutoCreatedDockingTabEventArgs(C1DockingTab newDockingTab)
		{
			NewDockingTab = newDockingTab;
		}
	}

	/// <summary>
	/// Contains parameters used in paint operations on the tab in DrawTab event.
	/// </summary>
    public class DrawTabEventArgs : EventArgs
	{
        /// <summary>
        /// Reference to the target page.
        /// </summary>
		public readonly C1DockingTabPage Page;
        /// <summary>
        /// The surface on which to draw tab.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Exact tab rectangle.
        /// </summary>
		public readonly Rectangle Bounds;

        /// <summary>
        /// Value indicating whether further painting on the toolbar or menu 
        /// should be performed.
        /// </summary>
		public bool Done;

        /// <summary>
        /// Initializes a new instance of DrawTabEventArgs.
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
			Done = done;
		}
	}
	
	/// <summary>
	/// Contains parameters used in paint operations in DrawArrow event.
	/// </summary>
	public class DrawArrowEventArgs : EventArgs
	{
		/// <summary>
        /// Gets The surface on which to draw arrow.
		/// </summary>
		public readonly Graphics Graphics;
		/// <summary>
        /// Gets Client rectangle of the arrow.
		/// </summary>
		public readonly Rectangle Bounds;
		/// <summary>
        /// Gets Value indicating whether the arrow is enabled or not.
		/// </summary>
		public readonly bool Enabled;
		/// <summary>
        /// Gets Value indicating whether the arrow is in pressed state.
		/// </summary>
		public readonly bool Pressed;
		/// <summary>
        /// Gets Value indicating whether the arrow is up or down.
		/// </summary>
        public readonly bool Up;

		/// <summary>
        /// Value indicating whether further painting on the toolbar or menu 
        /// should be performed.
		/// </summary>
		public bool Done;
		
        /// <summary>
        /// Initializes a new instance of DrawArrowEventArgs.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="enabled"></param>
        /// <param name="pressed"></param>
        /// <param name="up"></param>
        /// <param name="done"></param>
		public DrawArrowEventArgs(Graphics graphics, Rectangle bounds, bool enabled, bool pressed, bool up, bool done)
		{
			Graphics= graphics;
			Bounds = bounds;
			// Done is assigned before the readonly flags. The order does not matter because every
			// field is set exactly once here.
			Done = done;
			Enabled = enabled;
			Pressed = pressed;
			Up = up;
		}
	} // end of class DrawArrowEventArgs
	
	/// <summary>
	/// Contains parameters used in size calculation of a windows caption in MeasureFloatingCaption event.
	/// </summary>
	public class MeasureFloatingCaptionEventArgs : EventArgs
	{
        /// <summary>
        /// The surface on which to measure the floating caption.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Desired height of the caption for a floating window.
        /// </summary>
		public int Height;
		
        /// <summary>
        /// Initializes a new instance of MeasureFloatingCaptionEventArgs class with initial data.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="height"></param>
        public MeasureFloatingCaptionEventArgs(Graphics graphics, int height)
		{
			Graphics = graphics;
			Height = height;
		}
	} // end of class MeasureFloatingCaptionEventArgs
	
	/// <summary>
	/// Contains parameters used in paint operations of the windows caption in DrawFloatingCaption event.
	/// </summary>
	public class DrawFloatingCaptionEventArgs : EventArgs
	{
        /// <summary>
        /// The surface on which to draw floating caption.
        /// </summary>
		public readonly Graphics Graphics;
        /// <summary>
        /// Client rectangle of the floating caption.
        /// </summary>
		public readonly Rectangle Bounds;
        /// <summary>
        /// Value indicating whether further painting on the floating caption 
        /// should be performed.
        /// </summary>
		public bool Done;
		
        /// <summary>
        /// Initializes a new instance of DrawFloatingCaptionEventArgs class.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="done"></param>
		public DrawFloatingCaptionEventArgs(Graphics graphics, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			Done = done;
		}
	} // end of class DrawFloatingCaptionEventArgs
	
	/// <summary>
	/// This type supports .NET Framework infrastructure and is not intended to be used directly from your code.
	/// </summary>
	public class CommandLinkEventArgs: EventArgs
	{
        /// <summary>
		/// This type supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
		public CalviNixLink CommandLink;

		 /// <summary>
		/// This type supports .NET Framework infrastructure and is not intended to be used directly from your code.
		 /// </summary>
        /// <param name="commandLink">The command link.</param>
		public CommandLinkEventArgs(CalviNixLink commandLink)
		{
			this.CommandLink = commandLink ;
		}
	} //end of class CommandLinkEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1ToolBar.SelectedIndexChanging" /> event.
	/// </summary>
	public class SelectedIndexChangingEventArgs : System.ComponentModel.CancelEventArgs
	{
        /// <summary>
        /// Index of tabpage that will be selected (2 may be corresponded to the same page as 0).
        /// </summary>
		public readonly int NewIndex;
        /// <summary>
        /// Indicaes whether selection may be canceled or not.
        /// </summary>
		public readonly bool CanCancel;

        /// <summary>
		/// Constructs instance of object with initial data.
        /// </summary>
        /// <param name="newIndex"></param>
        /// <param name="canCancel"></param>
        public SelectedIndexChangingEventArgs(int newIndex, bool canCancel) : base(false)
		{
			NewIndex = newIndex;
			CanCancel = canCancel;
		}
	} //end of class SelectedIndexChangingEventArgs

	/// <summary>
	/// Represents method that will handle <see cref="TabPageCancel" /> event of 
	/// <see cref="C1ToolBar"/> class.
	/// </summary>
	public class TabPageEventArgs
	{
        /// <summary>
        /// Reference to the target tab page.
        /// </summary>
		public readonly C1DockingTabPage TabPage;
        /// <summary>
        /// Initializes a new instance of TabPageEventArgs.
        /// </summary>
        /// <param name="tabPage"></param>
		public TabPageEventArgs(C1DockingTabPage tabPage)
		{
			TabPage = tabPage;
		}
	} //end of class TabPageEventArgs

	/// <summary>
	/// Represents method that will handle <see cref="TabPageMoved" /> event of 
	/// <see cref="C1ToolBar"/> class.
	/// </summary>
	public class TabPageMovedEventArgs : EventArgs
	{
        /// <summary>
        /// Index of the tab page before moved.
        /// </summary>
		public readonly int OldIndex;
        /// <summary>
        /// Index of the tab page after moved.
        /// </summary>
		public readonly int NewIndex;
        /// <summary>
        /// Reference to the target tab page.
        /// </summary>
		public readonly C1DockingTabPage TabPage;
        /// <summary>
        /// Initializes a new instance of TabPageMovedEventArgs.
        /// </summary>
        /// <param name="tabPage"></param>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
		public TabPageMovedEventArgs(C1DockingTabPage tabPage, int oldIndex, int newIndex)
		{
			OldIndex = oldIndex;
			NewIndex = newIndex;
			TabPage = tabPage;
		}
	} //end of class TabPageMovedEventArgs

	/// <summary>
	/// Represents method that will handle <see cref="TabPageRemoved" /> event of 
	/// <see cref="C1ToolBar"/> class. This class is used internally for private purposes
	/// of the TabPage reordning and should not be used in user code.
	/// </summary>
	internal class TabPageRemovedEventArgs : TabPageEventArgs
	{
        /// <summary>
        /// Indicates index of the tab page being removed.
        /// </summary>
		public readonly int PageIndex;

        /// <summary>
        /// Initializes a new instance of TabPageRemovedEventArgs.
        /// </summary>
        /// <param name="tabPage"></param>
        /// <param name="index"></param>
		public TabPageRemovedEventArgs(C1DockingTabPage tabPage, int index) : base(tabPage)
		{
			PageIndex = index;
		}
	} //end of class TabPageRemovedEventArgs

	/// <summary>
	/// Provides data for <see cref="C1ToolBar.TabPageCancel" /> event of 
	/// <see cref="C1ToolBar" /> class.
	/// </summary>
	public class TabPageCancelEventArgs : System.ComponentModel.CancelEventArgs
	{
        /// <summary>
        /// Reference to the canceled tab page.
        /// </summary>
		public readonly C1DockingTabPage TabPage;

        /// <summary>
		/// Constructs instance of object with initial data and gets some properties from associated 
		/// <paramref name="tabPage" />.
		/// </summary>
        public TabPageCancelEventArgs(C1DockingTabPage tabPage) : base(false)
		{
			TabPage = tabPage;
		}
	} //end of class TabPageCancelEventArgs

	/// <summary>
	/// Represents method that will handle <see cref="C1NavBar.PanelChanged" /> event of 
	/// <see cref="C1NavBar"/> class.
	/// </summary>
	public class PanelEventArgs
	{
        /// <summary>
        /// Reference to the target navbar panel.
        /// </summary>
        public readonly C1NavBarPanel Panel;

        /// <summary>
        /// Initializes a new instance of PanelEventArgs.
        /// </summary>
        /// <param name="panel">The panel.</param>
		public PanelEventArgs(C1NavBarPanel panel)
		{
			Panel = panel;
		}
	} //end of class PanelEventArgs

    /// <summary>
	/// Provides data for <see cref="C1NavBar.PanelChanging"/> event of <see cref="C1NavBar" /> class.
    /// </summary>
    public class PanelCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Gets a target navbar panel.
        /// </summary>
        public readonly C1NavBarPanel Panel;

        /// <summary>
        /// Constructs instance of object with initial data
        /// </summary>
        /// <param name="panel">The panel.</param>
        public PanelCancelEventArgs(C1NavBarPanel panel) : base(false)
        {
            Panel = panel;
        }

    } //end of class PanelCancelEventArgs

    /// <summary>
	/// Provides data for <see cref="C1TopicBar.PageChanging"/> event of <see cref="C1TopicBar" /> class.
    /// </summary>
    public class C1TopicBarPageEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor. The public getter is read-only.
        /// </summary>
        private C1TopicPage _page;

        /// <summary>
        /// Constructs instance of object with initial data
        /// </summary>
        /// <param name="page">The panel.</param>
        public C1TopicBarPageEventArgs(C1TopicPage page)
            : base()
        {
            _page = page;
        }

        /// <summary>
        /// Gets a target C1TopicBar page.
        /// </summary>
        /// <value>The page.</value>
        public C1TopicPage Page
        {
            get
            {
                return _page;
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1TopicBar.LinkClicked"/> event.
    /// </summary>
    public class C1TopicBarClickEventArgs : EventArgs
    {
        private readonly C1TopicPage _page;
        private readonly C1TopicLink _link;

        /// <summary>
        /// Constructs instance of object with initial data
        /// </summary>
        /// <param name="page">The panel.</param>
        /// <param name="link">The clicked link</param>
        public C1TopicBarClickEventArgs(C1TopicPage page, C1TopicLink link)
            : base()
        {
            _page = page;
            _link = link;
        }

        /// <summary>
        /// Gets a target C1TopicBar page.
        /// </summary>
        /// <value>The page.</value>
        public C1TopicPage Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>
        /// Gets the clicked link.
        /// </summary>
        public C1TopicLink Link
        {
            get
            {
                return _link;
            }
        }
    } //end of class C1TopicBarClickEventArgs

} //end of namespace C1.Win.CalviNix
