using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the event arguments to pass to FloatingWindowCreated event.
	/// </summary>
	public class FloatingWindowCreatedEventArgs : EventArgs
	{
		#region fields
    private readonly Form _window;
		#endregion

		#region constructors
    internal FloatingWindowCreatedEventArgs(Form window)
		{
			_window = window;
		}
		#endregion

		#region public methods
    /// <summary>
    /// Gets the form containing the floated docked tab.
    /// </summary>
    public Form Form
    {
      get
      {
        return _window;
      }
    }
		#endregion
	}

	/// <summary>
	/// Represents the event arguments to pass to Floating event.
	/// </summary>
	public class FloatingEventArgs : CancelEventArgs
	{
    /// <summary>
    /// New floating forms default to a sizable tool window with no Maximize button. Handlers may
    /// change both before the form is created.
    /// </summary>
    private const bool defaultMaximizeBoxValue = false;
    private const FormBorderStyle defaultBorderStyleValue = 
      FormBorderStyle.SizableToolWindow;

		#region fields
		private readonly C1DockingTab _dockingTab;
    private readonly C1DockingTabPage _tabPage;
    #endregion

    #region constructors
		internal FloatingEventArgs( C1DockingTab dockingTab, C1DockingTabPage tabPage )
		{
			_dockingTab = dockingTab;
      _tabPage = tabPage;
      this.FormBorderStyle = defaultBorderStyleValue;
      this.MaximizeBox = defaultMaximizeBoxValue;
		}
    #endregion

		#region public properties
		/// <summary>
		/// Gets the docking tab control that contains the docked tab pages.
		/// </summary>
		public C1DockingTab DockingTab
		{
			get
			{
				return _dockingTab;
			}
		}

    /// <summary>
    /// Gets the docked tab page that will be floated in the new Form.
    /// </summary>
    public C1DockingTabPage DockingTabPage
    {
      get
      {
        // With no explicit page, a tab holding exactly one page floats that page and any other tab
        // floats its selected tab. With neither set the result is null.
        if( _tabPage != null )
          return _tabPage;
        else if( _dockingTab != null )
          return _dockingTab.TabPages.Count == 1 ? _dockingTab.TabPages[0]:_dockingTab.SelectedTab;

        return _tabPage;
      }
    }

    /// <summary>
    /// Gets or sets the border style of the new Form.
    /// </summary>
    public FormBorderStyle FormBorderStyle
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets the value that indicates whether the Maximize button is displayed
    /// in the caption bar of the new Form.
    /// </summary>
    public bool MaximizeBox
    {
      get; set;
    }
		#endregion
   }

	/// <summary>
	/// Represents the event arguments to pass to Dragged event.
	/// </summary>
	public class DraggedEventArgs : EventArgs
	{
		#region constructors
		internal DraggedEventArgs( C1DockingTab dockingTab, CalviNixDock dockFrom )
		{
			this.DockingTab = dockingTab;
      this.SourceDock = dockFrom;
      // The destination is read from the tab's parent at construction, so it is null when the tab
      // is not in a CalviNixDock, such as when floating. dockingTab must not be null.
      this.DestinationDock = dockingTab.Parent as CalviNixDock;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Gets the docking tab control that was moved.
		/// </summary>
		public C1DockingTab DockingTab
		{
			get;private set;
		}

    /// <summary>
    /// Gets the source CalviNixDock instance.
    /// </summary>
    public CalviNixDock SourceDock
    {
      get; private set;
    }

    /// <summary>
    /// Gets the destination CalviNixDock. Null when the C1DockingTab has been moved
    /// to the floating state.
    /// </summary>
    public CalviNixDock DestinationDock
    {
      get; private set;
    }
		#endregion
	}

	/// <summary>
	/// Represents the event arguments to pass to Resizing event arguments.
	/// </summary>
  public class ResizingEventArgs : CancelEventArgs
	{
		#region constructors
    /// <summary>
    /// Side holds the anchor edge being dragged. Cancel comes from CancelEventArgs.
    /// </summary>
    internal ResizingEventArgs( C1DockingTab control, AnchorStyles anchors )
		{
			this.Control = control;
			this.Side = anchors;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Gets the docking tab control being resized.
		/// </summary>
		public C1DockingTab Control
		{
			get; private set;
		}

    /// <summary>
    /// Gets the value that indicates the side of the C1DockingTab
    /// control that is being moved.
    /// </summary>
    public AnchorStyles Side
    {
      get; private set;
    }
    #endregion
	}

	/// <summary>
	/// Represents the event arguments to pass to Resize event.
	/// </summary>
	public class ResizeEventArgs : CancelEventArgs
	{
		#region constructors
    /// <summary>
    /// Neighbor is the control resized along with this one and may be null. NewSize is the size
    /// proposed for Control.
    /// </summary>
    internal ResizeEventArgs( Control control, AnchorStyles anchors, 
      Size size, Control neighbor )
		{
			this.Control = control;
			this.Side = anchors;
      this.NewSize = size;
      this.Neighbor = neighbor;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Gets the control being resized.
		/// </summary>
		public Control Control
		{
			get; private set;
		}

    /// <summary>
    /// Gets the value that indicates the side of the control that is being moved.
    /// </summary>
    public AnchorStyles Side
    {
      get; private set;
    }

    /// <summary>
    /// Gets the new size of the resized control.
    /// </summary>
    public Size NewSize
    {
      get; private set;
    }

    /// <summary>
    /// Gets the neighboring control resized in accordance with the resize of this control.
    /// </summary>
    public Control Neighbor
    {
      get; private set;
    }
		#endregion
	}

	/// <summary>
	/// Represents the event arguments to pass to AllowDrop event.
	/// </summary>
	public class AllowDropEventArgs : CancelEventArgs
	{
		#region fields
    private readonly CalviNixDock _tagretCommandDock;
    private readonly C1DockingTab _tagretDockingTab;
    private readonly Rectangle _tagretBounds;
    private readonly C1DockingTab _sourceDockingTab;
    private readonly C1DockingTabPage _sourceDockingTabPage;
    /// <summary>
    /// The target values are copied at construction and only exposed through getters, so handlers
    /// can only allow or refuse the drop through Cancel.
    /// </summary>
    private DockStyle _targetDockStyle;
    #endregion

		#region constructors
    internal AllowDropEventArgs( CalviNixDock tagretCommandDock, C1DockingTab tagretDockingTab, 
      Rectangle tagretBounds, DockStyle targetDockStyle, 
      C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage )
		{
      _tagretCommandDock = tagretCommandDock;
      _tagretDockingTab = tagretDockingTab;
      _tagretBounds = tagretBounds;
      _targetDockStyle = targetDockStyle;
      _sourceDockingTab = sourceDockingTab;
      _sourceDockingTabPage = sourceDockingTabPage;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Gets the source C1DockingTab being dragged.
		/// </summary>
    public C1DockingTab SourceDockingTab
    {
      get { return _sourceDockingTab; }
    }

    /// <summary>
    /// Gets the source C1DockingTabPage being dragged.
    /// </summary>
    public C1DockingTabPage SourceDockingTabPage
    {
      get { return _sourceDockingTabPage; }
    }

    /// <summary>
    /// Gets the target CalviNixDock object.
    /// </summary>
    public CalviNixDock TagretCommandDock
    {
      get { return _tagretCommandDock; }
    }

    /// <summary>
    /// Gets the target C1DockingTab object.
    /// </summary>
    public C1DockingTab TagretDockingTab
    {
      get { return _tagretDockingTab; }
    }

    /// <summary>
    /// Gets the target rectangle.
    /// </summary>
    public Rectangle TagretBounds
    {
      get { return _tagretBounds;}
    }

    /// <summary>
    /// Gets the target dock style.
    /// </summary>
    public DockStyle TargetDockStyle
    {
      get { return _targetDockStyle;}
    }
    #endregion
	}

  /// <summary>
  /// Represents the event arguments for the DockingAnchors event.
  /// </summary>
  public class DockingAnchorsEventArgs : EventArgs
  {
    #region fields
    private readonly CalviNixDock _commandDockUnderCursor;
    private readonly Point _screenPoint;
    private readonly C1DockingTab _sourceDockingTab;
    private readonly C1DockingTabPage _sourceDockingTabPage;
    private readonly C1DockingTab _dockingTabUnderCursor;
    #endregion

    #region constructors
    internal DockingAnchorsEventArgs( C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage,
      Point screenPoint, CalviNixDock commandDockUnderCursor, C1DockingTab dockingTabUnderCursor, Anchors defaultAnchors )
		{
      // Anchors starts with the default set and handlers may replace it. The other values are
      // fixed at construction.
      this.Anchors = defaultAnchors;
      _sourceDockingTab = sourceDockingTab;
      _sourceDockingTabPage = sourceDockingTabPage;
      _screenPoint = screenPoint;
      _commandDockUnderCursor = commandDockUnderCursor;
      _dockingTabUnderCursor = dockingTabUnderCursor;
    }
		#endregion

		#region public properties
    /// <summary>
    /// Gets or sets the docking anchors that will be shown.
    /// </summary>
    public Anchors Anchors
    {
      get; set;
    }

    /// <summary>
    /// Gets the C1DockingTab control being dragged.
    /// </summary>
    public C1DockingTab SourceDockingTab
    {
      get { return _sourceDockingTab; }
    }

    /// <summary>
    /// Gets the C1DockingTabPage being dragged.
    /// </summary>
    public C1DockingTabPage SourceDockingTabPage
    {
      get { return _sourceDockingTabPage; }
    }

    /// <summary>
    /// Gets the currently hot CalviNixDock.
    /// </summary>
    public CalviNixDock CommandDockUnderCursor
    {
      get { return _commandDockUnderCursor; }
    }

    /// <summary>
    /// Gets the screen cursor point.
    /// </summary>
    public Point ScreenPoint
    {
      get { return _screenPoint;}
    }

    /// <summary>
    /// Gets the currently hot C1DockingTab control.
    /// </summary>
    public C1DockingTab DockingTabUnderCursor
    {
      get { return _dockingTabUnderCursor; }
    }
    #endregion
  }
}
