using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.CalviNix 
{
	/// <summary>
	/// Specifies control and context menu location information.
	/// </summary>
	public class ContextInfo
	{
		/// <summary> Control that has called the event. Maybe null.
		/// </summary>
		public readonly Control Source;

		/// <summary>  Context menu coordinates and mouse cursor position.
		/// </summary>
		public readonly Point Location;

		/// <summary>
		/// Initializes new instance of the <see cref="ContextInfo"/> object.
		/// </summary>
		/// <param name="source">The source control.</param>
		/// <param name="location">The specified location.</param>
		public ContextInfo(Control source, Point location)
		{
            Source = source;
            Location = location;
		}
	}

	/// <summary>
	/// Provides information about the Click event.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
		/// <summary>
		/// Indicates the source of the event: link, command, or undefined.
		/// </summary>
		public readonly ClickSourceEnum ClickSource = ClickSourceEnum.None;

		/// <summary> "Caller" link which activated the command.
		/// </summary>
		/// <remarks>This value can be null. It is useful to distinguish between command links
		/// attached to different command
		/// <seealso cref="CalviNix.Click"/></remarks>
		public readonly CalviNixLink CallerLink = null;

		/// <summary> Context menu related information. 
		/// Can be <c>null</c> if run outside of context menu.
		/// </summary>
		public readonly ContextInfo ContextInfo = null;

		/// <summary>
		/// Initializes new instance of the <see cref="ClickEventArgs"/> object.
		/// </summary>
		/// <param name="clickSource">The source of the click event.</param>
		/// <param name="callerLink">The caller link.</param>
		/// <param name="contextInfo">The context info.</param>
		public ClickEventArgs(ClickSourceEnum clickSource, CalviNixLink callerLink, ContextInfo contextInfo)
		{
			ClickSource = clickSource;
			CallerLink = callerLink;
			this.ContextInfo = contextInfo;
		}

		/// <summary> Empty event arguments.
		/// </summary>
		static public readonly ClickEventArgs Empty = new ClickEventArgs(ClickSourceEnum.None, null, null);
	}

	/// <summary>
	///  Provides information about the CalviNix class Click event that can be run from
	///  toolbar, menu, context menu, or Pane. Run-time.
	/// </summary>
	/// <remarks>The event is received by the same object as the command click.
	/// <seealso cref="CalviNix.Click"/>
	/// </remarks>
	public class CommandClickEventArgs : ClickEventArgs
	{
		/// <summary>
		/// Click is fired for this command.
		/// </summary>
		public readonly CalviNix Command = null;

		/// <summary>
		/// Initializes new instance of the <see cref="CommandClickEventArgs"/> object.
		/// </summary>
		/// <param name="command">Indicates the command fired the event.</param>
		/// <param name="clickSource">The source of the click event.</param>
		/// <param name="callerLink">The "caller" link.</param>
		/// <param name="contextInfo">The context info.</param>
		public CommandClickEventArgs(CalviNix command, 
			ClickSourceEnum clickSource, 
			CalviNixLink callerLink, 
			ContextInfo contextInfo): 
			base(clickSource, callerLink, contextInfo)
		{
			Command = command;
		}

		/// <summary>
		/// Initializes new instance of the <see cref="CommandClickEventArgs"/> object.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="e">The event parameter.</param>
		public CommandClickEventArgs(CalviNix command, ClickEventArgs e) : 
			this (command, e.ClickSource, e.CallerLink, e.ContextInfo)
		{
		}

		/// <summary>
		/// Empty event arguments.
		/// </summary>
		static new public readonly CommandClickEventArgs Empty = 
			new CommandClickEventArgs(null, ClickSourceEnum.None, null, null);
	}

	/// <summary>
	/// Provides information about change in the toolbar button visible/hidden state.
	/// </summary>
	public class CheckedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The new value.
		/// </summary>
		public readonly bool NewValue;

		/// <summary>
		/// Initializes new instance of the <see cref="CheckedChangedEventArgs"/> class.
		/// </summary>
		/// <param name="newValue">The new value.</param>
		public CheckedChangedEventArgs(bool newValue)
		{
			NewValue = newValue;
		}
	}

	/// <summary>
	/// Passed as an argument to the <see cref="CalviNix.StateQuery"/> event.
	/// </summary>
	public class CommandStateQueryEventArgs : EventArgs
	{
		/// <summary> Set to True when command is visiable.
		/// </summary>
		public bool Visible;

		/// <summary>
		/// Set to True when command is in Enabled state.
		/// </summary>
		public bool Enabled;

		/// <summary> True when command is checked.
		/// </summary>
		public bool Checked;

		/// <summary>
		/// Set by the toolbar to true when the command is pressed.
		/// </summary>
		public bool Pressed;    

		/// <summary>
		/// Initializes new instance of the <see cref="CommandStateQueryEventArgs "/> object.
		/// </summary>
		public CommandStateQueryEventArgs()
		{
		}
	}

	/// <summary>
	/// Provides information about <see cref="CalviNixHolder.BeforeSelectWindow"/> event.
	/// </summary>
	public class BeforeSelectWindowEventArgs : EventArgs
	{
		/// <summary>
		/// Embedded To Customizer select window that the control would create.
		/// </summary>
		public readonly Form SelectWindowForm = null;

		/// <summary>
		/// Initializes new instance of the <see cref="BeforeSelectWindowEventArgs"/> class.
		/// </summary>
		/// <param name="selectWindowForm">The select window form.</param>
		public BeforeSelectWindowEventArgs(Form selectWindowForm)
		{
			SelectWindowForm = selectWindowForm;
		}
	}

	/// <summary>
	/// Carries the previous and the new bar host for internal notifications. Either one may be
	/// null.
	/// </summary>
	internal class BarChangedEventArgs : EventArgs
	{
		internal IBarHost OldBar, NewBar;

		internal BarChangedEventArgs(IBarHost oldBar, IBarHost newBar)
		{
			this.OldBar = oldBar; this.NewBar = newBar;
		}
	}

	/// <summary>
	/// Provides information about <see cref="CalviNixHolder.CustomizeToolBar"/> event.
	/// </summary>
	public class CustomizeToolBarEventArgs : EventArgs
	{
		/// <summary> CommandBar that needs to be customized. If this is null, the customizer would customize all visible toolbars. 
		/// </summary>
		public readonly C1ToolBar ToolBar = null;
		/// <summary>
		/// Initializes new instance of the <see cref="CustomizeToolBarEventArgs"/> class.
		/// </summary>
		/// <param name="toolBar">CommandBar that needs to be customized. If this is null, the customizer would customize all visible toolbars.</param>
		public CustomizeToolBarEventArgs(C1ToolBar toolBar) 
		{
			ToolBar = toolBar;
		}
	}

	/// <summary>
	/// Provides information about <see cref="CalviNixHolder.CustomizeLink"/> event and the Click event of the Options submenu in the toolbar
	/// context menu created by a Customizer.
	/// </summary>
	public class CustomizeLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Toolbar that needs to be customized.
		/// </summary>
		public readonly C1ToolBar ToolBar = null;

		/// <summary>
		/// CommandLink that needs to be customized.
		/// </summary>
		public readonly CalviNixLink CommandLink = null;

		/// <summary>
		/// Initializes new instance of the <see cref="CustomizeLinkEventArgs"/> class.
		/// </summary>
		/// <param name="toolBar">ToolBar that needs to be customized.</param>
		/// <param name="commandLink">CommandLink that needs to be customized.</param>
		public CustomizeLinkEventArgs(C1ToolBar toolBar, CalviNixLink commandLink)
		{
			ToolBar = toolBar;
			CommandLink = commandLink;
		}
	}

	/// <summary>
	/// Provides information about the <see cref="CalviNixHolder.DropDown "/> event.
	/// </summary>
	public class DropDownEventArgs : EventArgs
	{
		/// <summary>
		/// Button on toolbar that caused drop down event.
		/// </summary>
		public readonly CalviNixLink CallerLink = null;

		/// <summary>
		/// Rectangle that the controller needs to tile visible
		/// links to.
		/// </summary>
		public readonly Rectangle LinkRect = Rectangle.Empty;

		/// <summary>
		/// Initializes new instance of the <see cref="DropDownEventArgs"/> class.
		/// </summary>
		/// <param name="callerLink">Button on toolbar that caused drop down event.</param>
		/// <param name="linkRect">Rectangle that the controller needs to tile visible links to.</param>
		public DropDownEventArgs(CalviNixLink callerLink, Rectangle linkRect)
		{
			CallerLink = callerLink;
			LinkRect = linkRect;
		}
	}

	/// <summary>
	/// Provides information about the MeasureLink event.
	/// </summary>
	public class MeasureLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Link that needs to be measured.
		/// </summary>
		public readonly CalviNixLink Link = null;

		/// <summary>
		/// Device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Link's width. Should be initialized with event handler.
		/// </summary>
		public int Width;

		/// <summary>
		/// Link's height. Should be initialized with event handler.
		/// </summary>
		public int Height;

		/// <summary>
		/// Initializes new instance of the <see cref="MeasureLinkEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The graphics device.</param>
		/// <param name="link">The link which needs to be measured.</param>
		/// <param name="width">The width of the link. Should be initialized with event handler.</param>
		/// <param name="height">The height of the link. Should be initialized with event handler.</param>
		public MeasureLinkEventArgs(Graphics graphics, CalviNixLink link, int width, int height)
		{
			Graphics = graphics;
			Link = link;
			Width = width;
			Height = height;
		}
	}

	/// <summary>
	/// Provides information about the LayoutLink event.
	/// </summary>
	public class LayoutLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Link that needs to be measured.
		/// </summary>
		public readonly CalviNixLink Link = null;

		/// <summary>
		/// Link bounding rectangle which needs to be measured. 
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// Fill with the rectangle in which the link text is drown onto.
		/// </summary>
		public Rectangle TextRect = Rectangle.Empty;

		/// <summary>
		/// Fill with the rectangle in which the link image is drown onto.
		/// </summary>
		public Rectangle ImageRect = Rectangle.Empty;

		/// <summary>
		/// Lower-left corner of the bounding rectangle for the control in the link.
		/// </summary>
		public Point ControlLocation = Point.Empty;

		/// <summary>
		/// Initializes new instance of the <see cref="LayoutLinkEventArgs"/> class.
		/// </summary>
		/// <param name="link">The link which needs to be measured.</param>
		/// <param name="bounds">The link bounding rectangle which needs to be measured.</param>
		/// <param name="textrect">The rectangle in which the link text is drown onto.</param>
		/// <param name="imagerect">The rectangle in which the link image is drown onto.</param>
		/// <param name="controllocation">The lower-left corner of the bounding rectangle for the control in the link.</param>
		public LayoutLinkEventArgs(CalviNixLink link, Rectangle bounds, Rectangle textrect, Rectangle imagerect, Point controllocation)
		{
			Link = link;
			Bounds = bounds;
			TextRect = textrect;
			ImageRect = imagerect;
			ControlLocation = controllocation;
		}
	}

	/// <summary>
	/// Provides information about the DrawLink event.
	/// </summary>
	public class DrawLinkEventArgs : EventArgs
	{
		/// <summary>
		/// Link that needs to be drawn.
		/// </summary>
		public readonly CalviNixLink Link = null;

		/// <summary>
		/// Device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Rectangle to draw link at.
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// Indicates that event was processed and no default drawing is needed.
		/// </summary>
		public bool Done = false;

		/// <summary>
		/// Initializes new instance of the <see cref="DrawLinkEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for drawing.</param>
		/// <param name="link">The link that needs to be drawn.</param>
		/// <param name="bounds">The rectangle to draw link at.</param>
		/// <param name="done">if set to <c>true</c> indicates that event was processed and no default drawing is needed.</param>
		public DrawLinkEventArgs(Graphics graphics, CalviNixLink link, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Link = link;
			Bounds = bounds;
			Done = done;
		}
	}

	/// <summary>
	/// Provides information about the DrawBar event.
	/// </summary>
	public class DrawBarEventArgs : EventArgs
	{
		/// <summary>
		/// Device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Bar's bounding rectangle.
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// If bar's shape is not rectangular, this field contains
		/// the current bar path.
		/// </summary>
		public readonly GraphicsPath Path = null;

		/// <summary>
		/// Indicates that event was processed and no default drawing is needed.
		/// </summary>
		public bool Done = false;

		/// <summary>
		///Initializes new instance of the <see cref="DrawBarEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for drawing.</param>
		/// <param name="bounds">The bar's bounding rectangle.</param>
		/// <param name="path">The current bar path.</param>
		/// <param name="done">if set to <c>true</c> indicates that event was processed and no default drawing is needed.</param>
		public DrawBarEventArgs(Graphics graphics, Rectangle bounds, GraphicsPath path, bool done)
		{
			Graphics = graphics;
			Path = path;
			Bounds = bounds;
			Done = done;
		}
	}

	/// <summary>
	/// Provides information about the MeasurePage event.
	/// </summary>
	public class MeasurePageEventArgs : EventArgs
	{
		/// <summary>
		/// Link that needs to be measured.
		/// </summary>
		public readonly C1OutPage Page = null;

		/// <summary>
		/// Device context for measurment.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Page's height. Should be initialized with event handler.
		/// </summary>
		public int Height;

		/// <summary>
		/// Initializes new instance of the <see cref="MeasurePageEventArgs "/> class.
		/// </summary>
		/// <param name="graphics">The device context for measurment.</param>
		/// <param name="page">The page to be measured.</param>
		/// <param name="height">The height of the page. Should be initialized with event handler.</param>
		public MeasurePageEventArgs(Graphics graphics, C1OutPage page, int height)
		{
			Graphics = graphics;
			Page = page;
			Height = height;
		}
	}

	/// <summary>
	/// Provides information about the DrawPage event.
	/// </summary>
	public class DrawPageEventArgs : EventArgs
	{
		/// <summary>
		/// Page drawing the event for.
		/// </summary>
		public readonly C1OutPage Page = null;

		/// <summary>
		/// Device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Rectangle to draw the page at.
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// Indicates that event was processed and no default drawing is needed.
		/// </summary>
		public bool Done = false;

		/// <summary>
		/// Initializes new instance of the <see cref="DrawPageEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for drawing.</param>
		/// <param name="page">The page to be drawn.</param>
		/// <param name="bounds">The rectangle to draw page at.</param>
		/// <param name="done">if set to <c>true</c> indicates that event was processed and no default drawing is needed.</param>
		public DrawPageEventArgs(Graphics graphics, C1OutPage page, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			Done = done;
		}
	}

	/// <summary>
	/// Provides information about the PageClick event.
	/// </summary>
	public class PageClickEventArgs : EventArgs
	{
		/// <summary>
		/// The page that is clicked.
		/// </summary>
		public readonly C1OutPage Page = null;

		/// <summary>
		/// Initializes new instance of the <see cref="PageClickEventArgs "/> object.
		/// </summary>
		/// <param name="page">The page that was clicked.</param>
		public PageClickEventArgs(C1OutPage page)
		{
			Page = page;
		}
	}

	/// <summary>
	/// Provides information about the MeasureTab event.
	/// </summary>
	public class MeasureTabEventArgs : EventArgs
	{
		/// <summary>
		/// The page that needs to be measured.
		/// </summary>
		public readonly C1DockingTabPage Page = null;

		/// <summary>
		/// Device context for measurment.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Tab's width. Should be initialized with event handler.
		/// </summary>
		public int Width;

		/// <summary>
		/// Initializes new instance of the <see cref="MeasureTabEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for measurment.</param>
		/// <param name="page">The tab page to be measured.</param>
		/// <param name="width">The tab's width which should be initialized with event handler.</param>
		public MeasureTabEventArgs(Graphics graphics, C1DockingTabPage page, int width)
		{
			Graphics = graphics;
			Page = page;
			Width = width;
		}
	}

	/// <summary> 
	/// Provides information about the <see cref="C1DockingTab.AutoCreatedDockingTab"/> event.
	/// </summary>
	public class AutoCreatedDockingTabEventArgs : EventArgs
	{
		/// <summary>
		/// The new tab (pane) that was auto created by the docking tab.
		/// </summary>
		public readonly C1DockingTab NewDockingTab = null;

		/// <summary>
		/// The tab was automatically created as a result of docking panes.
		/// </summary>
		/// <param name="newDockingTab">The new docking tab. Is  the container for docked tab and floating
		/// controls window.</param>

		public AutoCreatedDockingTabEventArgs(C1DockingTab newDockingTab)
		{
			NewDockingTab = newDockingTab;
		}
	}

	/// <summary>
	/// Provides information about the DrawTab event.
	/// </summary>
	public class DrawTabEventArgs : EventArgs
	{
		/// <summary>
		/// Page drawing the event for.
		/// </summary>
		public readonly C1DockingTabPage Page = null;

		/// <summary>
		/// Device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Rectangle to draw the tab at.
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// Indicates that event was processed and no default drawing is needed.
		/// </summary>
		public bool Done = false;

		/// <summary>
		/// Initializes new instance of the <see cref="DrawTabEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for drawing.</param>
		/// <param name="page">The page to be drawn.</param>
		/// <param name="bounds">The rectangle to draw the tab at.</param>
		/// <param name="done">if set to <c>true</c> indicates that event was processed and no default drawing is needed.</param>
		public DrawTabEventArgs(Graphics graphics, C1DockingTabPage page, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Page = page;
			Bounds = bounds;
			Done = done;
		}
	}

	/// <summary>
	/// Provides information about the DrawArrow event.
	/// </summary>
	public class DrawArrowEventArgs : EventArgs
	{
		/// <summary>
		/// The device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// The bounds rectangle for drawing.
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// If set to true, the arrows are enabled.
		/// </summary>
		public readonly bool Enabled;

		/// <summary>
		/// If set to true, the arrows button are pressed.
		/// </summary>
		public readonly bool Pressed;

		/// <summary>
		/// If set to true, the arrows are up.
		/// </summary>
		public readonly bool Up;

		/// <summary>
		/// If set to true, the drawing is done.
		/// </summary>
		public bool Done = false;

		/// <summary>
		/// Initializes new instance of the <see cref="DrawArrowEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for drawing.</param>
		/// <param name="bounds">The rectangle to draw the tab at.</param>
		/// <param name="enabled">if set to <c>true</c> the arrows are enabled,otherwise 
		/// the arrows are disabled.</param>
		/// <param name="pressed">if set to <c>true</c> the arrows button are pressed.</param>
		/// <param name="up">if set to <c>true</c> the arrows are up, the other are down.</param>
		/// <param name="done">if set to <c>true</c> indicates that event was processed and no default drawing is needed.</param>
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

	/// <summary>
	/// Provides information about the MeasureFloatingCaption event.
	/// </summary>
	public class MeasureFloatingCaptionEventArgs : EventArgs
	{
		/// <summary>
		/// Device context for measurement.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Caption's height. Should be initialized with event handler.
		/// </summary>
		public int Height;

		/// <summary>
		/// Initializes new instance of the <see cref="MeasureFloatingCaptionEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for measurement.</param>
		/// <param name="height">The Caption's height which should be initialized with event handler.</param>
		public MeasureFloatingCaptionEventArgs(Graphics graphics, int height)
		{
			Graphics = graphics;
			Height = height;
		}
	}

	/// <summary>
	/// Provides information about the DrawFloatingCaption event.
	/// </summary>
	public class DrawFloatingCaptionEventArgs : EventArgs
	{
		/// <summary>
		/// Device context for drawing.
		/// </summary>
		public readonly Graphics Graphics = null;

		/// <summary>
		/// Rectangle to draw the caption at.
		/// </summary>
		public readonly Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// Indicates that event was processed and no default drawing is needed.
		/// </summary>
		public bool Done = false;

		/// <summary>
		/// Initializes new instance of the <see cref="DrawFloatingCaptionEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The device context for drawing.</param>
		/// <param name="bounds">The rectangle to draw the caption at.</param>
		/// <param name="done">if set to <c>true</c> indicates that event was processed and no default drawing is needed.</param>
		public DrawFloatingCaptionEventArgs(Graphics graphics, Rectangle bounds, bool done)
		{
			Graphics = graphics;
			Bounds = bounds;
			Done = done;
		}
	}

	/// <summary>
	/// Provides information about an event concerning a command link.
	/// </summary>
	public class CommandLinkEventArgs : EventArgs
	{
		/// <summary>
		/// The command link that is the subject of the event.
		/// </summary>
		public CalviNixLink CommandLink;

		/// <summary>
		/// Initializes new instance of the <see cref="CommandLinkEventArgs"/> class.
		/// </summary>
		/// <param name="commandLink">The command link.</param>
		public CommandLinkEventArgs(CalviNixLink commandLink)
		{
			CommandLink = commandLink;
		}
	}

	/// <summary>
	/// Provides information about the <see cref="C1DockingTab.SelectedIndexChanging"/> event.
	/// </summary>
	public class SelectedIndexChangingEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Specifies the new index which is about to become selected.
		/// </summary>
		public readonly int NewIndex;

		/// <summary>
		/// Indicates whether the event can be canceled.
		/// </summary>
		public readonly bool CanCancel;

		/// <summary>
		/// Initializes new instance of the <see cref="SelectedIndexChangingEventArgs"/> class.
		/// </summary>
		/// <param name="newIndex">New index to select.</param>
		/// <param name="canCancel">If set to <c>true</c> event can be cancelled.</param>
        public SelectedIndexChangingEventArgs(int newIndex, bool canCancel)
            : base(false)
		{
			NewIndex = newIndex;
			CanCancel = canCancel;
		}
	}

	/// <summary>
	/// Provides information about the <see cref="C1DockingTab"/> that uses
	/// <see cref="C1DockingTabPage"/>.
	/// </summary>
	public class TabPageEventArgs
	{
		/// <summary>
		/// Is a page that is the subject of the event.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Initializes new instance of the <see cref="TabPageEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage">The tab page.</param>
		public TabPageEventArgs(C1DockingTabPage tabPage)
		{
			TabPage = tabPage;
		}
	}

	/// <summary>
	/// Provides information about the <see cref="C1DockingTab"/> that uses
	/// <see cref="C1DockingTabPage"/> when the event is cancellable.
	/// </summary>
	public class TabPageCancelEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Is a page that is a subject of the event.
		/// </summary>
		public readonly C1DockingTabPage TabPage;

		/// <summary>
		/// Initializes new instance of the <see cref="TabPageCancelEventArgs"/> class.
		/// </summary>
		/// <param name="tabPage">The tab page.</param>
		public TabPageCancelEventArgs(C1DockingTabPage tabPage)
            : base(false)
		{
			TabPage = tabPage;
		}
	}

	internal class CaptionOverlayForm : System.Windows.Forms.Form
	{
		internal enum DragState { None, Idle, Moving, ResizeLeft, ResizeTop, ResizeRight, ResizeBottom };

        Form ownerForm = null;
		internal CalviNixDock dockHost = null;
		Rectangle rLeft = Rectangle.Empty;
		Rectangle rTop = Rectangle.Empty;
		Rectangle rRight = Rectangle.Empty;
		Rectangle rBottom = Rectangle.Empty;
		int captionHeight = 8;  //fixed-height for top caption
		int addBorderSize = 3; //extra pixels to draw the border outside the original rectangle
		Point mouseDownPoint = Point.Empty; //point where the mouse down is originally occured.
		DragState captionBarAt = DragState.None; //current drag state
		Size containingListSize = Size.Empty; //cache containing toolbar's calculated size
        int suspendCalcSizeCount = 0; //painting is skipped while the child layout is changing
		GuardedTimer barkitTimer = null; //the timer to periodically check if the owner is focused or not.

        static StringFormat formatCaption;
        static CaptionOverlayForm()
        {
            // Initalizing the formatCaption field
            formatCaption = StringFormat.GenericDefault.Clone() as StringFormat;
            formatCaption.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            formatCaption.Trimming = StringTrimming.EllipsisCharacter;
            formatCaption.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            formatCaption.Alignment = StringAlignment.Near;
            formatCaption.LineAlignment = StringAlignment.Center;
        }


		/// <summary>
		/// Creates the floating window at a screen point and ties it to the given owner form and
		/// dock. Owning it through AddOwnedForm keeps it above the owner and lets WndProc and the
		/// timer consult the owner; both fall back to default behaviour once ownerForm is null.
		/// </summary>
		public CaptionOverlayForm(Form masterForm, Point pscreen, CalviNixDock commandDock)
		{
			// Double buffering, together with all painting done in WM_PAINT, avoids flicker while
			// the window is dragged and resized.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			

			this.dockHost = commandDock;
			this.Size = Size.Empty;
			FormBorderStyle = FormBorderStyle.None;
            //The following two lines are needed beacause of the D-Box opened above the taskbar
            //So the floating has to be set the StartPosition to Manual!
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
			BackColor = commandDock.BackColor;

			this.ownerForm = masterForm;
			this.Location = pscreen;
            ownerForm.AddOwnedForm(this);

			captionBarAt = DragState.Idle;

			// The timer polls owner focus because this window never activates itself and so does
			// not get activation changes to react to.
			barkitTimer = new GuardedTimer();
			barkitTimer.Interval = 100;
			barkitTimer.Tick += new EventHandler(OnTimer);
			barkitTimer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is stopped only the first time, while ownerForm is still set. Clearing
			// ownerForm afterwards also makes WndProc and OnTimer stop doing their own work.
			if (ownerForm != null)
			{
				barkitTimer.Stop();
                ownerForm = null;
			}
			
			base.Dispose (disposing);
		}

		/// <summary>
		/// Mouse capture keeps mouse moves coming to this window while the cursor is outside it
		/// during a drag.
		/// </summary>
		public void BeginMove()
		{
			captionBarAt = DragState.Moving;
			Capture = true;
			this.Cursor = Cursors.SizeAll;
		}
		
		public void EndMove()
		{
			// Calling this when already idle does nothing, so the mouse-up that follows BeginMove
			// can always call it.
			if (captionBarAt != DragState.Idle)
			{
				captionBarAt = DragState.Idle;
				mouseDownPoint = Point.Empty;
				Cursor = Cursors.Default;
				Capture = false;
			}
		}

		public Form OwnerForm
		{
			get { return ownerForm; }
		}

		public CalviNixDock DockHost
		{
			get { return dockHost; }
		}

        /// <summary>
        /// The client area minus one border width on each axis. Example: a 106x38 client gives
        /// 103x35 at (0,0).
        /// </summary>
        public Rectangle GetInnerBounds()
        {
            return new Rectangle(0,0,ClientRectangle.Width - addBorderSize,
                ClientRectangle.Height - addBorderSize);
        }

		/// <summary>
		/// When false, OnTimer never shows the window for focus reasons. Only an embedded owner's
		/// host form or an open customizer can then keep it visible.
		/// </summary>
		public void SetAutoHideEnabled(bool b)
		{
			dependOnOwnerFocus = b;
		}

		public void ShowNoActivate()
		{
			try
			{
				// Shows the window without taking activation. Any failure from the native call is
				// ignored, and the drag state is still normalized from None to Idle.
				App.Util.NativeMethods.ShowWindow(Handle, 4); //SW_SHOWNOACTIVATE
			}
			catch {}

			if (captionBarAt == DragState.None)
				captionBarAt = DragState.Idle;
		}

		/// <summary>
		/// Caches the window size that would exactly fit the first child. Example: a 100x24 toolbar
		/// with border 3 and caption 8 gives 106x38. With no child the cached size is Size.Empty.
		/// </summary>
		private void CalcContainingListSize()
		{
			if (Controls.Count == 0)
			{
				containingListSize = Size.Empty;
				return;
			}
			// The counter is raised while the child lays out so OnPaint skips drawing a
			// half-updated layout. A counter is used rather than a flag so nested suspensions
			// unwind correctly.
			suspendCalcSizeCount++;
			Controls[0].PerformLayout();
			suspendCalcSizeCount--;

			containingListSize = Controls[0].Size;
			containingListSize.Width += addBorderSize * 2;
			containingListSize.Height += captionHeight + addBorderSize * 2;
		}

        /// <summary>
        /// This method detects if the floating window can hid given the state of the 
        /// owner form.  For eample,
        /// <see cref="Form.ActiveForm"/> might be null  and the floating window is not
        /// visible, because the Modal Customizer is shown.  In this case, the floating 
        /// windows should remain as is.
        /// </summary>
        /// <returns><c>True</c> if a customizer form is owned by the owner form, <c>False</c> otherwise.</returns>
		private bool CheckModalCustomizer()
		{
			// Without an owner there are no owned forms to look at, so no customizer can be open.
			if (ownerForm == null)					return false;

            Form[] forms = ownerForm.OwnedForms;
            foreach (Form frm in forms)
            {
                if (frm is C1CustomizerForm) 
                    return true;
            }
           return false;
		}
		
		
		protected override void WndProc(ref Message m)
		{
			if (ownerForm == null)
			{
				base.WndProc (ref m);
				return;
			}

			switch (m.Msg)
			{
				case 0x06: //WM_ACTIVATE
					if (m.HWnd == this.Handle)
					{
						// Replying MA_NOACTIVATE here and to WM_MOUSEACTIVATE below keeps focus in
						// the owner while the toolbar is clicked, so the owner never looks
						// deactivated because of this window.
						m.Result = (IntPtr) 3; //MA_NOACTIVATE
						// When the low word test is nonzero, base processing is skipped entirely
						// and the owner, or the MDI parent for an MDI child, is told to keep its
						// caption active. Otherwise the message goes through normally.
						if (((int)m.WParam & 0x1111) != 0)
						{
							//keep the owner's caption drawn as active (WM_NCACTIVATE)
							if (ownerForm.IsMdiChild && ownerForm.MdiParent != null)
								App.Util.NativeMethods.SendMessage(ownerForm.MdiParent.Handle, 0x86, 1, 0);
							else
								App.Util.NativeMethods.SendMessage(ownerForm.Handle, 0x86, 1, 0);
						}
						else
							base.WndProc (ref m);
					}
					else
						base.WndProc (ref m);
					break;
				case 0x21: //WM_MOUSEACTIVATE
					if (m.HWnd == this.Handle)
					{
						m.Result = (IntPtr) 3; //MA_NOACTIVATE
					}
					else
						base.WndProc (ref m);
					break;
				default:
					base.WndProc (ref m);
					break;
			}
		 }

		bool dependOnOwnerFocus = true;		
		private void OnTimer(object q, EventArgs e)
		{
			//Check if the owner is active or any of the owner's owned windows are active.
            if (ownerForm == null) return;
            
			// Run every 100 ms: the window stays visible only while auto-hide depends on owner
			// focus, the owner or this window holds focus, and the owner is not minimized. The
			// checks below can still turn the result true.
			bool bActivateMyForm = dependOnOwnerFocus && (ownerForm.ContainsFocus || ContainsFocus)
				&& ( ownerForm.WindowState != FormWindowState.Minimized);
			//also check if any dialogs is active
			if (! bActivateMyForm && this.OwnedForms.Length > 0)
			{
				// A dialog owned by this window having focus counts the same as this window having
				// focus, but only while dependOnOwnerFocus is set.
				for (int i = 0; i < OwnedForms.Length; i ++)
					if (this.OwnedForms[i].ContainsFocus)
					{
						bActivateMyForm = dependOnOwnerFocus;
						break;
					}
			}

			// When the owner is embedded in another control, not an MDI client, focus in the form
			// that hosts it also keeps this window shown. This check ignores dependOnOwnerFocus.
			if (! bActivateMyForm && ownerForm.Parent != null && 
				!(ownerForm.Parent is MdiClient))
			{
				Form f = ownerForm.Parent.FindForm();
				if (f != null)
					bActivateMyForm = ownerForm.Parent.FindForm().ContainsFocus;
			}

            // An open customizer owned by the owner keeps the current visibility from being hidden
            // away, since the modal customizer can take focus from the owner.
            if (! bActivateMyForm)
                bActivateMyForm = CheckModalCustomizer();
            
			// Hide and ShowNoActivate are called only on a change of state, so the 100 ms poll
			// does not keep re-showing or re-hiding the window.
			if (Visible)
            {
                if (!bActivateMyForm)
                    Hide();
            }
            else
            {
                if (bActivateMyForm)
                    ShowNoActivate ();
            }
		}
		
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Adding or removing the child changes the layout mid-way, so painting is suspended
			// for the duration, the same way as in CalcContainingListSize.
			suspendCalcSizeCount ++;
			base.OnControlAdded (e);
			suspendCalcSizeCount --;
		}
		
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			suspendCalcSizeCount ++;
			base.OnControlRemoved (e);
			suspendCalcSizeCount --;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is drawn while layout is suspended or when there is no child. When the first
			// child is not a C1ToolBar, only the base paint runs.
			if (suspendCalcSizeCount > 0 || Controls.Count == 0)
				return;
			base.OnPaint (e);

			C1ToolBar containingList = Controls[0] as C1ToolBar;
			
			if (containingList == null)
				return;
			// Draw borders
			int pc = addBorderSize - 1;
			Pen borderPen = new Pen(SystemColors.ControlDarkDark, (float)pc);
			e.Graphics.DrawRectangle(borderPen, pc - 1, pc - 1, Width - pc, Height - pc);
			borderPen.Dispose();
			borderPen = new Pen(SystemColors.ControlDarkDark);
			e.Graphics.DrawLine(borderPen, addBorderSize - 2, addBorderSize - 1, addBorderSize-1, addBorderSize - 1);
			e.Graphics.DrawLine(borderPen, Width - addBorderSize, addBorderSize - 1, 
				Width - addBorderSize + 1, addBorderSize - 1);
			e.Graphics.DrawLine(borderPen, Width - addBorderSize, Height - addBorderSize,
				Width - addBorderSize + 1, Height - addBorderSize);
			e.Graphics.DrawLine(borderPen, addBorderSize - 2, Height - addBorderSize,
				addBorderSize - 1, Height - addBorderSize);

			// Draw caption
			Rectangle rc = new Rectangle(addBorderSize, addBorderSize, Width - addBorderSize * 2, captionHeight);
			
			bool done = false;
			if (containingList != null)
			{
                DrawFloatingCaptionEventArgs ee = new DrawFloatingCaptionEventArgs(e.Graphics, rc, done);
                containingList.RaiseDrawFloatingCaption(ee);
                // A handler that sets Done takes over caption drawing completely, and the default
                // fill and text are skipped.
                done = ee.Done;
			}
			if (! done)
			{
				e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, rc);
				
				// The text is inset 2 pixels on each side of the caption. The shared format hides
				// hotkey prefixes and trims long titles with an ellipsis on a single line.
				rc = new Rectangle(rc.Left + 2, rc.Top, rc.Width - 4, rc.Height);

                using (SolidBrush brushText = new SolidBrush(SystemColors.InactiveCaptionText))
                {
				    e.Graphics.DrawString(
					    containingList.Text, 
					    this.Font,
					    brushText, 
					    rc,
					    CaptionOverlayForm.formatCaption);
                }
			}
		}

		protected override void OnMouseMove (MouseEventArgs e)
		{
			base.OnMouseMove (e);
			
			switch (captionBarAt)
			{
				case DragState.Idle:
				{
					// While idle, only the cursor shape changes to show which edge would resize
					// the window. Nothing moves.
					if (rLeft.Contains(e.X, e.Y))
						this.Cursor = Cursors.SizeWE;
					else if (rTop.Contains(e.X, e.Y))
						this.Cursor = Cursors.SizeNS;
					else if (rRight.Contains(e.X, e.Y))
						this.Cursor = Cursors.SizeWE;
					else if (rBottom.Contains(e.X, e.Y))
						this.Cursor = Cursors.SizeNS;
					else
						this.Cursor = Cursors.Default;
				}
					break;
				case DragState.Moving:
				{
                    Point pMouse = PointToScreen(new Point (e.X, e.Y));
					
					// DockOrFloatChild may re-parent the toolbar into the dock. After that the
					// window has nothing left to move, so the method returns without touching
					// Location.
					if (dockHost != null && Controls.Count > 0)
					{
						Control child = Controls[0];
						
						//let the dock decide whether the child gets docked or stays floating.
						dockHost.DockOrFloatChild(child, pMouse);

						//If the child has been moved out of this window, exit.
						if (! object.ReferenceEquals(child.Parent, this)) 
							return;
					}		
					
					//Lock the point where the user has originally grabbed the floating window with mouse.
					pMouse.Offset(-mouseDownPoint.X, -mouseDownPoint.Y);

					//Move the floating window.
					this.Location = pMouse;
				}
					break;
				default:
					// Any state other than Idle or Moving is a resize state and is handled by
					// ResizeFloatingWindow.
					ResizeFloatingWindow(e);
					break;
			}
		}

		/// <summary>
		/// Resizes from the edge being dragged, then snaps the size to whatever the toolbar layout
		/// measures. Small moves below MinButtonSize are ignored so the layout is not recomputed
		/// for every pixel.
		/// </summary>
		private void ResizeFloatingWindow(MouseEventArgs e)
		{
			Point pt = this.PointToScreen(new Point(e.X, e.Y));

            Rectangle bounds = this.Bounds,
				newBounds = bounds;

			int newSize = 0;
			switch (captionBarAt)
			{
				case DragState.ResizeLeft:
					// Example: with Left = 200 and the cursor at screen X 180, newSize is 20. The
					// window starts at 180 and gets 20 wider. The height is changed by the same
					// amount in the opposite direction.
					newSize = this.Left - pt.X;
					newBounds = new Rectangle(pt.X, this.Top, 
						this.Width + newSize, this.Height - newSize);
					break;
				case DragState.ResizeTop:
					newSize = this.Top - pt.Y;
					newBounds = new Rectangle(this.Left, pt.Y,
						this.Width - newSize, this.Height + newSize);
					break;
				case DragState.ResizeRight:
					newSize = pt.X - this.Right;
					newBounds.Size = new Size(Width + newSize, this.Height - newSize);
					break;
				case DragState.ResizeBottom:
					newSize = pt.Y - this.Bottom;
					newBounds.Size = new Size(Width - newSize, this.Height + newSize);
					break;
			}
			// Resizing happens only when the hosted control is a C1ToolBar; for any other child
			// the computed bounds are discarded.
			C1ToolBar containingList = Controls[0] as C1ToolBar;
            if (containingList != null)
            {
                // This first check compares the raw requested bounds. The measure call below runs
                // only when the drag has moved at least one MinButtonSize in width or height.
                if (CheckMinSizeChanged(newBounds, containingList.MinButtonSize))
                {
                    Rectangle rcClient = newBounds;
                    Rectangle checkSize = CalcClientFromWindow(newBounds,containingList.MinButtonSize);
                    
                    // MeasureSize returns the toolbar's own size for the available client area.
                    // Border and caption are added back to turn it into a window size, the same
                    // way CalcContainingListSize does.
                    Size newCalcSize = ((ToolBarLayout)(containingList as IBarHost).BarAddIn).MeasureSize(checkSize);
                    newCalcSize.Width += addBorderSize * 2;
                    newCalcSize.Height += captionHeight + addBorderSize * 2;
                    newBounds.Size = newCalcSize;

                    switch (captionBarAt)
                    {
                        // For left and top drags the measured size is re-anchored to the far edge
                        // of the requested bounds, so the right or bottom edge stays still while
                        // the near edge follows the cursor.
                        case DragState.ResizeLeft:
                            newBounds.X = rcClient.Right - newBounds.Width;
                            break;
                        case DragState.ResizeTop:
                            newBounds.Y = rcClient.Bottom - newBounds.Height;
                            break;
                    }

                    // Check again since the measured size may differ from the requested one.
                    if (CheckMinSizeChanged(newBounds, containingList.MinButtonSize))
                    {
                        //change the floating window-size
                        Bounds = newBounds;
                        Invalidate();
                    }
                }
            }
        }

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Ending the move before base handling means MouseUp handlers already see the idle
			// state and the released capture.
			EndMove();
			base.OnMouseUp (e);
		}

		private bool CheckMinSizeChanged(Rectangle newBounds, int minButtonSize)
		{
			if (newBounds != Bounds)
			{
				// Either dimension changing by at least minButtonSize counts. For example, with
				// minButtonSize 16, a change of 10 in width and 20 in height returns true. Equal
				// bounds always return false.
				if (Math.Abs(newBounds.Width - Bounds.Width) >= minButtonSize ||
					Math.Abs(newBounds.Height - Bounds.Height) >= minButtonSize)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The default caption height is the text height plus 4; for example, a text height of 13.6
		/// gives 17. The toolbar's MeasureFloatingCaption handler may then replace it with any
		/// value.
		/// </summary>
		private void MeasureCaption(SizeF size, Graphics g)
		{
			captionHeight = (int) size.Height + 4;
			C1ToolBar containingList = Controls[0] as C1ToolBar;
			if (containingList != null)
			{
				int h = captionHeight;
				MeasureFloatingCaptionEventArgs ee = new MeasureFloatingCaptionEventArgs(g, h);
                containingList.RaiseMeasureFloatingCaption(ee);
                captionHeight = ee.Height;
			}
		}

		/// <summary>
		/// Strips the border and caption from window bounds to get the client area handed to the
		/// layout. Example: a 120x60 window with border 3 and caption 8 gives 114x43 at (0,0).
		/// </summary>
		private Rectangle CalcClientFromWindow(Rectangle windowBounds, int minSize)
		{
			Rectangle rcClient = windowBounds;
			rcClient.Width -= addBorderSize * 2;
			rcClient.Height -= captionHeight + addBorderSize * 2;

			// A client width or height at or below minSize is replaced by the current window width
			// or height, so the layout is never measured against a collapsed area.
			if (rcClient.Width <= minSize)
				rcClient.Width = this.Bounds.Width;
			if (rcClient.Height <= minSize)
				rcClient.Height = this.Bounds.Height;

            rcClient.Location = new Point(0, 0);

			return rcClient;

		}
	}
	
	
	/// <summary>
	/// Provides information about the HookEventArgs.
	/// </summary>
	public class HookEventArgs : EventArgs
	{
		/// <summary>
		/// Specifies hook code.
		/// </summary>
		public int HookCode;

		/// <summary>
		/// Specifies wParam.
		/// </summary>
		public nint wParam;

		/// <summary>
		/// Specifies lParam.
		/// </summary>
		public nint lParam;
	}
}
