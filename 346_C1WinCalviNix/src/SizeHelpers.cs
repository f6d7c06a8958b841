#pragma warning disable 1591


namespace C1.Win.CalviNix
{
    using System.Windows.Forms;
    using System.Drawing;

    /// <summary>
    /// Sort key for command docks: the child index is captured at construction, so later z-order
    /// changes are not seen.
    /// </summary>
    class CmdDock : System.IComparable
    {
        public CalviNixDock dock;
        public int index;

        public CmdDock(CalviNixDock d)
        {
            dock = d;
            index = d.Parent.Controls.GetChildIndex(d);
        }

        int System.IComparable.CompareTo(object obj)
        {
            int cmp = 0;
            // obj must be a CmdDock; anything else leaves cd null and the comparison throws.
            CmdDock cd = obj as CmdDock;
            // Fill sorts after....
            if (dock.Dock == DockStyle.Fill)
            {
                cmp = +1;
            }
            else if (cd.dock.Dock == DockStyle.Fill)
            {
                cmp = -1;
            }

            // The ContainerStyle test below overwrites the Fill result in every branch, so Fill
            // placement does not change the outcome. Docks holding only docking tabs sort before
            // the others.
            if (dock.ContainerStyle == cd.dock.ContainerStyle)
            {
                cmp = 0;
            }
            else if (dock.ContainerStyle == ContainerEnum.DockingTabsOnly)
            {
                cmp = -1;
            }
            else
            {
                cmp = +1;
            }

            // Among docks of equal container style, vertical docks sort before horizontal ones.
            if (cmp == 0)
            {
                if (dock.Horizontal && !cd.dock.Horizontal)
                    cmp = +1;
                else if (!dock.Horizontal && cd.dock.Horizontal)
                    cmp = -1;
            }

            return cmp;
        }
    }


    /// <summary>
    /// One control and its planned bounds during edge layout; sorting these fixes placement order,
    /// and Commit applies the bounds.
    /// </summary>
    class CtrlRect : System.IComparable
    {
        System.Windows.Forms.Control _control;
        BandOrder _bandOrder;
        bool _keepPosition;
        public System.Drawing.Rectangle Bounds;

        public Control Control
        {
            get
            {
                return _control;
            }
            set
            {
                _control = value;
            }
        }

        public BandOrder BandOrder
        {
            get
            {
                return _bandOrder;
            }
            set
            {
                _bandOrder = value;
            }
        }

        public bool KeepPosition
        {
            get
            {
                return _keepPosition;
            }
            set
            {
                _keepPosition = value;
            }
        }

        public Size OriginalSize
        {
            get;
            set;
        }

        public CtrlRect(System.Windows.Forms.Control c, System.Drawing.Rectangle b, bool k)
        {
            _control = c;
            _keepPosition = k;

            if (c is C1DockingTab)
            {
                // Locked tabs get their own band order, and Commit later sets their full bounds
                // instead of only the location.
                _bandOrder = ((C1DockingTab)c).Locked ? BandOrder.TabsLocked : BandOrder.TabsNormal;
            }
            else
            {
                // Outside design mode, docking and anchoring are reset so explicitly set locations
                // stick; this cast requires the parent to be a CalviNixDock.
                if (c.Dock != DockStyle.None && !((CalviNixDock)c.Parent).IsDesignMode)
                    c.Dock = DockStyle.None;
                if (c.Anchor != (AnchorStyles.Top | AnchorStyles.Left) && !((CalviNixDock)c.Parent).IsDesignMode)
                    c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            Bounds = b;
            Band1Control = IsBand1Control(c);
        }

        /// <summary>
        /// Unlike the first constructor, this one leaves Dock and Anchor untouched.
        /// </summary>
        public CtrlRect(System.Windows.Forms.Control c, System.Drawing.Rectangle b, BandOrder bandOrder, bool keepPosition)
        {
            _control = c;
            _keepPosition = keepPosition;
            _bandOrder = bandOrder;
            Bounds = b;
            Band1Control = IsBand1Control(c);
        }

        public CtrlRect(System.Windows.Forms.Control c, System.Drawing.Rectangle b, BandOrder bandOrder, bool keepPosition, bool isBand1Control)
        {
            _control = c;
            _keepPosition = keepPosition;
            _bandOrder = bandOrder;
            Bounds = b;
            Band1Control = isBand1Control;
        }

        private bool Band1Control
        {
            get;
            set;
        }

        private bool IsBand1Control(Control control)
        {
            // A control listed in the parent's Band1Controls sorts after its band peers.
            if (control != null && control.Parent != null && control.Parent is ILayoutable && ((ILayoutable)control.Parent).Band1Controls.Contains(control))
                return true;
            return false;
        }

        int System.IComparable.CompareTo(object obj)
        {
            CtrlRect cr = (CtrlRect)obj;
            // Band order dominates: the enum difference decides first, e.g. values 0 and 2 give
            // -2.
            int cmp = (int)_bandOrder - (int)cr.BandOrder;
            if (cmp == 0)
            {
                // Within one band, band-1 controls always sort last, before position is compared.
                if (Band1Control && !cr.Band1Control)
                {
                    return 1;
                }
                else if (cr.Band1Control && !Band1Control)
                {
                    return -1;
                }
                // Then by row (Top) and, within a row, by Left.
                cmp = Bounds.Top - cr.Bounds.Top;
                if (cmp == 0)
                {
                    cmp = Bounds.Left - cr.Bounds.Left;
                    if (cmp == 0)
                    {
                        // At the same spot, a control marked KeepPosition sorts first. If both are
                        // marked, each reports -1, so the order between them is not stable.
                        if (_keepPosition)
                        {
                            cmp = -1;
                        }
                        else if (cr.KeepPosition)
                        {
                            cmp = 1;
                        }
                        else if (!OriginalSize.IsEmpty)
                        {
                            if (!cr.OriginalSize.IsEmpty)
                            {
                                // Width first, then height, e.g. 100x20 against 80x30 gives 20, so
                                // the wider control sorts later.
                                cmp = OriginalSize.Width - cr.OriginalSize.Width;
                                if (cmp == 0)
                                    cmp = OriginalSize.Height - cr.OriginalSize.Height;
                            }
                        }
                    }
                }
            }
            return cmp;
        }

        public void Commit()
        {
            // Locked tabs are given their full rectangle; everything else only moves, keeping its
            // own size.
            if (_bandOrder == BandOrder.TabsLocked)
            {
                CommitBounds();
            }
            else
            {
                CommitLocation();
            }
        }

        private void CommitLocation()
        {
            // Setting is skipped when already in place to avoid a needless move and the layout it
            // triggers.
            if (Control.Location != Bounds.Location)
            {
                // The toolbar is notified before and after the move so it can treat the location
                // change as automatic rather than user-made.
                if (Control is C1ToolBar)
                    ((C1ToolBar)Control).LocationAutoChanging();
                Control.Location = Bounds.Location;
                if (Control is C1ToolBar)
                    ((C1ToolBar)Control).LocationAutoChanging();
            }
        }

        private void CommitBounds()
        {
            if (Control.Bounds != Bounds)
            {
                Control.Bounds = Bounds;
            }
        }
    }


     /// <summary>
    /// C1DockingTab the FloatingWindowCreated event arguments class.
    /// </summary>
    public class FloatingWindowCreatedEventArgs : System.EventArgs
    {
        private readonly System.Windows.Forms.Form _form;
         
        internal FloatingWindowCreatedEventArgs(System.Windows.Forms.Form form)
        {
            _form = form;
        }
 
        /// <summary>
        /// Gets the Form that contains the C1DockingTabPage.
        /// </summary>
        public System.Windows.Forms.Form Form
        {
            get
            {
                return _form;
            }
        }
    }


    /// <summary>
    /// C1DockingTab the Floating event arguments class.
    /// </summary>
    public class FloatingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private const bool DefaultMaximizeButton = false;
        private const System.Windows.Forms.FormBorderStyle DefaultFormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        private readonly C1DockingTab _dockingTab;
        private readonly C1DockingTabPage _dockingTabPage;

        internal FloatingEventArgs(C1DockingTab dockingTab, C1DockingTabPage dockingTabPage)
        {
            _dockingTab = dockingTab;
            _dockingTabPage = dockingTabPage;
            // The floating form defaults to a sizable tool window with no maximize button;
            // handlers may change both before it is created.
            FormBorderStyle = DefaultFormBorderStyle;
            MaximizeBox = DefaultMaximizeButton;
        }

        /// <summary>
        /// Gets the DockingTab.
        /// </summary>
        public C1DockingTab DockingTab
        {
            get
            {
                return _dockingTab;
            }
        }

        /// <summary>
        /// Gets the DockingTabPage that is going to be floated.
        /// </summary>
        public C1DockingTabPage DockingTabPage
        {
            get
            {
                // With no explicit page, a single-page tab floats that page; otherwise the
                // selected tab is used. Null only when neither page nor tab was given.
                if (_dockingTabPage != null)
                {
                    return _dockingTabPage;
                }
                else if (_dockingTab != null)
                {
                    if (_dockingTab.TabPages.Count == 1)
                    {
                        return _dockingTab.TabPages[0];
                    }
                    else
                    {
                        return _dockingTab.SelectedTab;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the FormBorderStyle for the floating form.
        /// </summary>
        public System.Windows.Forms.FormBorderStyle FormBorderStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the maximize button of the floating form.
        /// </summary>
        public bool MaximizeBox
        {
            get;
            set;
        }
    }

    /// <summary>
    /// C1DockingTab the Resizing event arguments class.
    /// </summary>
    public class ResizingEventArgs : System.ComponentModel.CancelEventArgs
    {
        internal ResizingEventArgs(C1DockingTab dockingTab, AnchorStyles side)
        {
            Control = dockingTab;
            Side = side;
        }

        /// <summary>
        /// Gets the control that owns the splitter.
        /// </summary>
        public C1DockingTab Control { get; private set; }

        /// <summary>
        /// Gets the side on which the splitter is aligned.
        /// </summary>
        public AnchorStyles Side { get; private set; }
    }

    /// <summary>
    /// CalviNixHolder the Resize event for the Splitter, (<see cref="C1DockingTab.Resize"/>) event arguments class
    /// </summary>
    public class ResizeEventArgs : System.ComponentModel.CancelEventArgs
    {
        internal ResizeEventArgs(Control control, AnchorStyles side, Size newSize, Control neightbor)
        {
            Control = control;
            Side = side;
            NewSize = newSize;
            // Neighbor may be null; nothing here checks it.
            Neighbor = neightbor;
        }

        /// <summary>
        /// Gets the control that contains the CalviNixDock.
        /// </summary>
        public Control Control { get; private set; }

        /// <summary>
        /// Gets the side on which the splitter is aligned.
        /// </summary>
        public AnchorStyles Side { get; private set; }

        /// <summary>
        /// Gets the new size of the CalviNixDock.
        /// </summary>
        public Size NewSize { get; private set; }

        /// <summary>
        /// Gets the CalviNixDock or C1DockingTab which is aligned on the same side of the splitter as the CalviNixDock
        /// that owns the splitter.
        /// </summary>
        public Control Neighbor { get; private set; }
    }

    /// <summary>
    /// CalviNixHolder the AllowDrop event arguments class
    /// </summary>
    public class AllowDropEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly CalviNixDock _targetDock;
        private readonly C1DockingTab _targetDockingTab;
        private readonly Rectangle _targetBounds;
        private readonly C1DockingTab _sourceDockingTab;
        private readonly C1DockingTabPage _sourceDockingTabPage;
        private DockStyle _targetDockStyle;

        internal AllowDropEventArgs(CalviNixDock targetDock, C1DockingTab targetDockingTab, Rectangle targetBounds, DockStyle targetDockStyle, C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage)
        {
            _targetDock = targetDock;
            _targetDockingTab = targetDockingTab;
            _targetBounds = targetBounds;
            _targetDockStyle = targetDockStyle;
            _sourceDockingTab = sourceDockingTab;
            _sourceDockingTabPage = sourceDockingTabPage;
        }

        /// <summary>
        /// Gets the docking tab where the drag operation began.
        /// </summary>
        public C1DockingTab SourceDockingTab
        {
            get
            {
                return _sourceDockingTab;
            }
        }

        /// <summary>
        /// Gets the docking tab page where the drag operation began.
        /// </summary>
        public C1DockingTabPage SourceDockingTabPage
        {
            get
            {
                return _sourceDockingTabPage;
            }
        }

        /// <summary>
        /// Gets the command dock which is the target for the drag operation.
        /// </summary>
        public CalviNixDock TagretCommandDock
        {
            get
            {
                return _targetDock;
            }
        }

        /// <summary>
        /// Gets the docking tab which is the target for the drag operation.
        /// </summary>
        public C1DockingTab TagretDockingTab
        {
            get
            {
                return _targetDockingTab;
            }
        }

        /// <summary>
        /// Gets the target docking tab's display area on the screen.
        /// This property is a C1DockingTab.GetDockZoneClient for the target docking tab.
        /// </summary>
        public Rectangle TagretBounds
        {
            get
            {
                return _targetBounds;
            }
        }

        /// <summary>
        /// Gets the DockStyle which is the target for the drag operation.
        /// This property is DockStyle returned by C1DockingTab.GetDockZone for the target docking tab.
        /// </summary>
        public DockStyle TargetDockStyle
        {
            get
            {
                return _targetDockStyle;
            }
        }
    }


    /// <summary>
    /// Advanced users are able to override the "docking anchors".
    /// These "docking anchors" are: Bands, Left, Right, Top and Bottom
    /// </summary>
    public class DockingAnchorsEventArgs : System.EventArgs
    {
        private readonly C1DockingTab _sourceTab;
        private readonly C1DockingTabPage _sourceTabPage;
        private readonly Point _screenPoint;
        private readonly CalviNixDock _commandDockUnderCursor;
        private readonly C1DockingTab _dockingTabUnderCursor;

        internal DockingAnchorsEventArgs(C1DockingTab sourceTab, C1DockingTabPage sourceTabPage, Point screenPoint, CalviNixDock commandDockUnderCursor, C1DockingTab dockingTabUnderCursor, Anchors anchors)
        {
            Anchors = anchors;

            _sourceTab = sourceTab;
            _sourceTabPage = sourceTabPage;
            _screenPoint = screenPoint;
            _commandDockUnderCursor = commandDockUnderCursor;
            _dockingTabUnderCursor = dockingTabUnderCursor;
        }

        /// <summary>
        /// Anchor object to store docking zones.
        /// </summary>
        public Anchors Anchors { get; set; }

        /// <summary>
        /// Gets the source C1DockingTab.
        /// </summary>
        public C1DockingTab SourceDockingTab
        {
            get
            {
                return _sourceTab;
            }
        }

        /// <summary>
        /// Gets the source C1DockingTabPage.
        /// </summary>
        public C1DockingTabPage SourceDockingTabPage
        {
            get
            {
                return _sourceTabPage;
            }
        }

        /// <summary>
        /// Gets the current mouse position on the whole of the screen.
        /// </summary>
        public Point ScreenPoint
        {
            get
            {
                return _screenPoint;
            }
        }

        /// <summary>
        /// Gets the current CalviNixDock underneath the current mouse position.
        /// </summary>
        public CalviNixDock CommandDockUnderCursor
        {
            get
            {
                return _commandDockUnderCursor;
            }
        }

        /// <summary>
        /// Gets the current C1DockingTab underneath the current mouse position.
        /// </summary>
        public C1DockingTab DockingTabUnderCursor
        {
            get
            {
                return _dockingTabUnderCursor;
            }
        }
    }
}
#pragma warning restore 1591
