using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using App.Util;
using App.Util.Localization;
using System.Reflection;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides docking and floating capabilities to C1ToolBar and C1DockingTab
	/// controls. 
	/// </summary>
	[ToolboxBitmap(typeof(CalviNixDock), "CalviNixDock.bmp"), LicenseProvider(typeof(LicenseProvider)), DesignTimeVisible(true),
	Designer(typeof(CalviNixDockDesigner)),
	ToolboxItem(true),
	C1Description("CalviNixDock", "Provides docking and floating capabilities to C1ToolBar and C1DockingTab controls.")]
	public partial class CalviNixDock : Panel, ISupportInitialize, ICallerProvider, IRuntimeInfo
	{
		
		// <summary>Number of pixels of padding around the edges of the command dock.</summary>
		private const int PADDING = 4;

		/// <summary>
		/// Target ids are negative, and their order matters. Every tab edge must stay at or below
		/// TabTopId and every other target above it, because GetOverControlInternal splits them
		/// with a single comparison.
		/// </summary>
		private const int FloatTargetId = -1;
		private const int ToolBarTopId = -2;
		private const int ToolBarBottomId = -3;
		private const int ToolBarRightId = -4;
		private const int ToolBarLeftId = -5;
		private const int TabTopId = -6;
		private const int TabBottomId = -7;
		private const int TabRightId = -8;
		private const int TabLeftId = -9;

		#region Variables

		/// <summary>Associated assembly.</summary>
		private Assembly _assembly;

		/// <summary>License information.</summary>
		private string _licInfo;

		/// <summary>Set while the dock arranges its children.</summary>
		private bool _suspendingLayout;

		/// <summary>Set between BeginInit and EndInit.</summary>
		private bool _isInit;

		/// <summary>Represents the main command dock.</summary>
		private CalviNixDock _mainDock;

		/// <summary>Automatically created docks that share the properties of this dock.</summary>
		private ArrayList _childReferenceDocks;

		/// <summary>Dock children collected during layout.</summary>
		private ArrayList _newAreas;

		/// <summary>Floating windows attached to this dock.</summary>
		private ArrayList _floatingWindows;

		/// <summary>Enables or disables automatically dockable status of
		/// DockingColumn property for the dock area on the left.</summary>
		private bool _autoDockLeft;

		/// <summary>Enables or disables automatically dockable status of
		/// DockingColumn property for the dock area at the top.</summary>
		private bool _autoDockTop;

		/// <summary>Enables or disables automatically dockable status of
		/// DockingColumn property for the dock area on the right.</summary>
		private bool _autoDockRight;

		/// <summary>Enables or disables automatically dockable status of
		/// DockingColumn property for the dock area at the bottom.</summary>
		private bool _autoDockBottom;

		/// <summary>Enables or disables allow floating status of the dockable controls.</summary>
		private bool _allowFloat;

		/// <summary>Allows or disallows autoshrink action.</summary>
		private bool _autoSizable;

		/// <summary>Set when a control was added since the last layout.</summary>
		private bool _newControlAdded;

		/// <summary>The edge target this dock was automatically created for.</summary>
		private DockTarget _autoCreatedTarget;

		/// <summary>ID.</summary>
		private int _id;

		/// <summary>Last control moved in the drag/drop sequence.</summary>
		private Control _dropTarget;

		/// <summary>Last target found in the drag/drop sequence.</summary>
		private object _source;

		/// <summary>Mouse point in screen coordinates.</summary>
		private Point _mouseScreenPoint;

		/// <summary>Dock lanes.</summary>
		private C1Stack _dockAreas;

		/// <summary>Kind of the controls hosted by the dock.</summary>
		private DockContentKind _controlKind;

		/// <summary>Size of the area in which mouse movements are ignored.</summary>
		private readonly Size _dockSize = new Size(10, 10);
		#endregion

		#region Initialization

		/// <summary>Initializes the command dock.</summary>
		private void Init()
		{
			// Double buffering with all painting in WM_PAINT avoids drawing the background
			// separately from the content.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			Dock = DockStyle.Top;
			_childReferenceDocks = new ArrayList(4);
		}
		#endregion

		#region Methods - Public

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual Assembly GetCallingAssembly()
		{
			return _assembly;
		}

		/// <summary>
		/// Gets the licensing information for the component.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string GetRuntimeSupportInfo()
		{
			return _licInfo;
		}

		/// <summary>
		/// Docks the child control at the specified screen point or lets it float.
		/// </summary>
		public void DockOrFloatChild(Control child, Point screenPt)
		{
			HandleMove(child, screenPt);
		}

		#endregion

		#region Methods - Protected

		/// <summary>Releases all resources used by the command dock.</summary>
		protected override void Dispose(bool disposing)
		{
			// Registry entries and floating-form references to this dock are dropped before the
			// control is disposed.
			dockRegistry.DisposeFor(this);
			FloatingTabForm.ClearDockReferences(this);
			base.Dispose(disposing);
		}
		#endregion

		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			_isInit = true;
		}

		void ISupportInitialize.EndInit()
		{
			_isInit = false;
		}
		#endregion

		#region Properties - Internal

		internal C1Stack GetChildDockControls()
		{
			return dockRegistry.GetControlsFor(this);
		}
		#endregion

		#region Methods - Protected Override

		/// <summary>Performs the work of setting the bounds of the command dock.</summary>
		/// <param name="x">The Left property value of the command dock bounding rectangle (Bounds).</param>
		/// <param name="y">The Top property value of the command dock bounding rectangle (Bounds).</param>
		/// <param name="width">The Width property value of the command dock bounding rectangle (Bounds).</param>
		/// <param name="height">The Height property value of the command dock bounding rectangle (Bounds).</param>
		/// <param name="specified">A bitmask that designates which bounds were specified as a parameter.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, height, specified);
		}

		/// <summary>Paints the background of the command dock.</summary>
		/// <param name="pe">A Paint event that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (_suspendingLayout)
			{
				return;
			}
			// The renderer background is drawn only while BackColor is the default.
			if (BackColor == Control.DefaultBackColor)
			{
				if (pe.ClipRectangle.IntersectsWith(ClientRectangle))
				{
					LinkRenderer renderer = LinkRenderer.GetRenderer(this);
					if (renderer != null)
					{
						renderer.DrawControlBackground(this, pe.ClipRectangle, pe.Graphics);
					}
				}
			}
			base.OnPaint(pe);
		}

		/// <summary>Arranges the docked controls when the dock is added to a container.</summary>
		protected override void InitLayout()
		{
			LayoutAndInvalidate();
			base.InitLayout();
		}

		/// <summary>Arranges the docked controls.</summary>
		/// <param name="e">A Layout event that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			LayoutAndInvalidate();
		}

		/// <summary>Resizes the command dock and arranges the docked controls.</summary>
		/// <param name="e">An event that contains the event data.</param>
		protected override void OnDockChanged(EventArgs e)
		{
			if (Parent != null)
			{
				if (Dock != DockStyle.Fill && Dock != DockStyle.None)
				{
					if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					{
						// Entering a side sets the thickness to a sixth of the parent. For
						// example, a parent 600 wide gives a Left dock 100 wide.
						Width = Parent.Width / 6;
					}
					else
					{
						Height = Parent.Height / 6;
					}
				}
			}

			foreach (Control control in Controls)
			{
				if (control is C1ToolBar)
				{
					((C1ToolBar)control).CommandLinks.NotifyParentDockChanged(false);
				}
			}
			LayoutAndInvalidate();
			base.OnDockChanged(e);
		}

		private void UpdateAutoCreatedChildDockProperty(string name)
		{
			if (_childReferenceDocks == null)
			{
				return;
			}
			// The name must be a public property of CalviNixDock. Its current value is copied to
			// every auto-created dock.
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(CalviNixDock));
			PropertyDescriptor pd = pdc[name];
			object oldValue = pd.GetValue(this);
			foreach (CalviNixDock dock in _childReferenceDocks)
			{
				pd.SetValue(dock, oldValue);
			}
		}

		/// <summary>Raises the BackColorChanged event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			UpdateAutoCreatedChildDockProperty("BackColor");
		}

		/// <summary>Raises the BackgroundImageChanged event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			UpdateAutoCreatedChildDockProperty("BackgroundImage");
		}

		/// <summary>Raises the FontChanged event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateAutoCreatedChildDockProperty("Font");
			PerformLayout();
			LayoutAndInvalidate();
		}

		/// <summary>Raises the ForeColorChanged event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			UpdateAutoCreatedChildDockProperty("ForeColor");
		}

		/// <summary>Performs further processing whenever a new control is added to the
		/// command dock area.</summary>
		/// <param name="e">A ControlEventArgs that contains the event data.</param>
		/// <exception cref="E:System.ArgumentException">Cannot mix docking tabs and toolbars in a dock.</exception>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			_newControlAdded = true;
			// A dock holds only one kind. The first docking tab or toolbar fixes it until the dock
			// is emptied, and adding the other kind throws.
			if (e.Control is C1DockingTab && _controlKind == DockContentKind.ToolBars)
			{
				throw new ArgumentException(UiStrings.DockMixedContentError);
			}
			else if (e.Control is C1ToolBar && _controlKind == DockContentKind.DockingTabs)
			{
				throw new ArgumentException(UiStrings.DockMixedContentError);
			}

			if (e.Control is C1DockingTab)
			{
				_controlKind = DockContentKind.DockingTabs;
			}
			else if (e.Control is C1ToolBar)
			{
				_controlKind = DockContentKind.ToolBars;
				if (DesignMode && BackColor == Control.DefaultBackColor)
				{
					LinkRenderer w = LinkRenderer.GetRenderer(this);
					IBarStyle c = (IBarStyle)e.Control;
					// At design time, under Office2003 look and feel, a toolbar still on its
					// default color takes the renderer host's background.
					if (!_isInit && w != null && w.LookAndFeel == LookAndFeelEnum.Office2003 && (object)w.Host != (object)c && c.BackColor == c.Colors.DefaultBackColor)
					{
						((C1ToolBar)c).BackColor = w.Host.BackColor;
					}
				}
			}

			base.OnControlAdded(e);
			base.Invalidate();
		}

		/// <summary>Performs further processing whenever a new control is removed from the
		/// command dock area.</summary>
		/// <param name="e">A ControlEventArgs that contains the event data.</param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// The removed control is no longer counted here, so 0 means the dock is now empty and
			// can accept either kind again.
			if (Controls.Count == 0)
			{
				_controlKind = DockContentKind.Empty;
			}
			base.OnControlRemoved(e);
		}

		/// <summary>Raises the StyleChanged event. </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnStyleChanged(EventArgs e)
		{
			UpdateAutoCreatedChildDockProperty("BorderStyle");
			base.OnStyleChanged (e);
		}

		/// <summary>Raises the EnabledChanged event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			PerformLayout();
			LayoutAndInvalidate();
			base.OnEnabledChanged(e);
		}

		/// <summary>Raises the Resize event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			UpdateDocking();
			base.OnResize(e);
		}

		/// <summary>Raises the ParentChanged event.</summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			if (DesignMode)
			{
				CalviNixDockDesigner designer = CalviNixDockDesigner.GetCommandDockDesigner(this);
				if (designer != null)
				{
					designer.InitializeDockProperty();
				}
			}
			base.OnParentChanged(e);

			if (Parent != null)
			{
				PerformLayout();
			}
		}

		/// <summary>Updates the docking area.</summary>
		private void UpdateDocking()
		{
			Form form = FindForm();

			// A minimized form, or one whose MDI parent is minimized, would lay the lanes out
			// against its minimized size, so the layout is left as it was.
			if (form != null && form.WindowState == FormWindowState.Minimized)
			{
				return;
			}
			if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
			{
				return;
			}

			if (_dockAreas.Count > 0)
			{
				DockLane column = _dockAreas[0] as DockLane;

				// Lanes sort by kind, ascending for Top, Left and Fill and descending otherwise.
				// So this picks the lane of the highest kind, which is the docking-tab lane
				// whenever one exists.
				if (Dock == DockStyle.Top || Dock == DockStyle.Left || Dock == DockStyle.Fill)
				{
					column = _dockAreas[_dockAreas.Count - 1] as DockLane;
				}

				SuspendLayout();
				if (column.contentKind == DockItemKind.DockingTab)
				{
					// Set while lanes are stretched so the layout and paint handlers triggered by
					// ApplyBounds return early.
					_suspendingLayout = true;

					bool autoSizeEnabled = AutoSize;
					// AutoSize is off while the lane is stretched and is restored to its previous
					// value afterwards.
					AutoSize = false;
					switch (Dock)
					{
						case DockStyle.Left:
							// The chosen lane is stretched to the client edge. For Right and
							// Bottom it stops short by the thickness of the lanes after it, as
							// measured by GetDockingWidth.
							column.endOffset = ClientRectangle.Right;
							break;
						case DockStyle.Top:
						case DockStyle.Fill:
							column.endOffset = ClientRectangle.Bottom;
							break;
						case DockStyle.Right:
							column.endOffset = ClientRectangle.Right - GetDockingWidth();
							break;
						case DockStyle.Bottom:
							column.endOffset = ClientRectangle.Bottom - GetDockingWidth();
							break;
					}

					column.UpdateLayout();

					column.ApplyBounds();

					AutoSize = autoSizeEnabled;

					UpdateZOrder();
					_suspendingLayout = false;
				}
                else if (column.contentKind == DockItemKind.ToolBar)
                {
                    // Only unpinned docking tabs can sit in a ToolBar-kind lane. An open auto-hide
                    // surface is closed, and otherwise the tab just relays out.
                    foreach (DockChild area in column.items)
                    {
                        C1DockingTab ct = area.Child as C1DockingTab;
                        if (ct != null)
                        {
                            if (ct.AutoHideSurface.IsVisible)
                            {
                                ct.SetAutoHideVisibility(false, true);
                            }
                            else
                            {
                                ct.PerformLayout();
                            }
                        }
                    }
                }
                ResumeLayout(false);
			}
			this.Refresh();
		}
		#endregion

		#region Layout Refreshing

		/// <summary>Checks the command dock layout, initiates dock areas and
		/// invalidates the control.</summary>
		internal void LayoutAndInvalidate()
		{
			if (ArrangeItems(null, Point.Empty))
			{
				Invalidate();
			}
		}

		/// <summary>Checks the command dock layout and initiates dock areas.</summary>
		internal bool ArrangeItems(Control child, Point childPoint)
		{
			// _suspendingLayout also stops re-entry from the layout events raised by moving
			// children and resizing the dock below.
			if (_isInit || _suspendingLayout)
			{
				return false;
			}
			Form form = FindForm();
			if (form != null && form.WindowState == FormWindowState.Minimized)
			{
				return false;
			}
			if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
			{
				return false;
			}

			SuspendLayout();
			_suspendingLayout = true;

			_dockAreas.Clear();
			_newAreas.Clear();
			foreach (Control control in Controls)
			{
				if (control.Visible && control != child)
				{
					Rectangle bounds = control.Bounds;
					if (child == null && control is C1ToolBar)
					{
						C1ToolBar tb = control as C1ToolBar;
						// When not dragging, a toolbar with a saved location is placed there at
						// its horizontal measured size instead of its current bounds.
						Point p = tb.SavedLocation;
						if (!p.Equals(C1ToolBar.UnsetLocation))
						{
							bounds = new Rectangle(tb.SavedLocation, tb.MeasureHorizontal());
						}
					}
					_newAreas.Add(new DockChild(control, bounds, false));
				}
			}
			// Passes run in kind order: Kind None first, then unpinned tabs, then the dragged
			// non-tab item, then pinned tabs, and the dragged pinned tab last. Earlier items claim
			// lane positions first. The dragged child was skipped in the loop above so it is added
			// only once, at the mouse point.
			_newAreas.Sort();

			// Fixed Dockings
			foreach (DockChild area in _newAreas)
			{
				if (area.Kind == DockItemKind.None)
				{
					AddAreaToColumn(area, false);
				}
			}

			// Docking Columns
			foreach (DockChild area in _newAreas)
			{
				if (area.Kind == DockItemKind.ToolBar)
				{
					AddAreaToColumn(area, false);
				}
			}

			// Floating Columns
			DockChild floatingArea = null;
			if (child != null && child.Visible)
			{
				if (child is C1ToolBar)
				{
					floatingArea = new DockChild(child, new Rectangle(childPoint, ((C1ToolBar)child).MeasureHorizontal()), true);
				}
				else
				{
					floatingArea = new DockChild(child, new Rectangle(childPoint, child.Size), true);
				}
				if (floatingArea.Kind != DockItemKind.DockingTab)
				{
					// Right after a control was added, the dragged item always opens a new lane
					// instead of joining an existing one.
					AddAreaToColumn(floatingArea, _newControlAdded);
				}
			}
			foreach (DockChild area in _newAreas)
			{
				if (area.Kind == DockItemKind.DockingTab)
				{
					AddAreaToColumn(area, false);
				}
			}
			if (floatingArea != null && floatingArea.Kind == DockItemKind.DockingTab)
			{
				AddAreaToColumn(floatingArea, false);
			}

			_newControlAdded = false;

			#region Refreshing layout

			// Lanes are sorted and then shifted so they sit back to back from 0. For example,
			// lanes spanning 5–30 and 40–65 shift by -5 and -15 to become 0–25 and 25–50.
			_dockAreas.Sort();

			int pos = 0;
			int pointing = 0;

			foreach (DockLane column in _dockAreas)
			{
				pointing = pos - column.startOffset;
				column.ShiftBy(pointing);
				pos = column.endOffset;
			}

			int width = 0;
			bool differ = false;

			foreach (DockLane column in _dockAreas)
			{
				if (column.contentKind == DockItemKind.DockingTab)
				{
					column.UpdateLayout();
				}
				column.ApplyBounds();
				// The largest lane end is the thickness the dock needs across its docking
				// direction: the height for a horizontal dock, the width for a vertical one.
				width = Math.Max(width, column.endOffset);
			}
			if (Horizontal)
			{
				// If there is no content in the docking panel, the height is 0 and the entire panel gets hidden
				// Fall back on the toolbar panel height.
				if (width == 0 && DesignMode)
				{
					width = ClientSize.Height;
				}
				// At runtime the dock grows or shrinks to the measured thickness. In design mode
				// it only grows, and an empty dock keeps its current size. Setting ClientSize or
				// Dock here raises layout again, but _suspendingLayout makes those nested calls
				// return at once.
				if (_autoSizable)
				{
					if (width != ClientSize.Height)
					{
						int dsWidth = DesignMode ? ClientSize.Height : 0;
						differ |= (width > dsWidth || width == 0);
						if (Dock == DockStyle.Fill)
						{
							// A Fill dock that autosizes is switched to Top so its thickness can
							// follow its content.
							Dock = DockStyle.Top;
						}
						if (width > dsWidth)
						{
							ClientSize = new Size(ClientSize.Width, width);
						}
						else if (width == 0)
						{
							// With no content at runtime, the whole Size, including borders, drops
							// to 0 so the dock takes no space.
							Size = new Size(Size.Width, width);
						}
					}
				}
			}
			else
			{
				// If there is no content in the docking panel, the width is 0 and the entire panel gets hidden
				// Fall back on the toolbar panel width.
				if (width == 0 && DesignMode)
				{
					width = ClientSize.Width;
				}
				if (_autoSizable)
				{
					if (width != ClientSize.Width)
					{
						int dsWidth = DesignMode ? ClientSize.Width : 0;
						differ |= (width > dsWidth || width == 0);
						if (width > dsWidth)
						{
							ClientSize = new Size(width, ClientSize.Height);
						}
						else if (width == 0)
						{
							Size = new Size(width, Size.Height);
						}
					}
				}
			}

			#endregion

			_suspendingLayout = false;
			ResumeLayout(false);
			// True only when autosizing changed, or tried to change, the dock size;
			// LayoutAndInvalidate repaints only then.
			return differ;
		}

		/// <summary>Adds a dock area to a dock column or creates a new column.</summary>
		private void AddAreaToColumn(DockChild newArea, bool overrideColumn)
		{
			bool addedToCollection = false;

			if (!overrideColumn)
			{
				foreach (DockLane existColumn in _dockAreas)
				{
					if (existColumn.contentKind == newArea.Kind)
					{
						addedToCollection = existColumn.TryAddItem(newArea);
					}
					if (addedToCollection)
					{
						break;
					}
				}
			}

			if (!addedToCollection || overrideColumn)
			{
				DockLane newColumn = new DockLane(Dock, ClientSize);
				_dockAreas.Add(newColumn);
				newColumn.TryAddItem(newArea);
			}
		}

		#endregion
		#region Private/Internal/BL shared drag/drop functions

		/// <summary>Hit test for toolbars and docking tabs.</summary>
		private static bool IsContentMatching(Control mainMenu, object dockTarget, Point mousePoint)
		{
			if (mainMenu == null)
			{
				return false;
			}

			Rectangle mainRCT = mainMenu.RectangleToScreen(mainMenu.ClientRectangle);

			if (dockTarget is CalviNixDock)
			{
				CalviNixDock dock = dockTarget as CalviNixDock;
				if (dock.Parent == null)
				{
					return false;
				}
				if (!dock.IsAutoDockAllowed(dock._autoCreatedTarget))
				{
					return false;
				}
				mainRCT = dock.Parent.RectangleToScreen(dock.Bounds);
				// A dock autosized to zero thickness still gets a catch area. For example, a 0×300
				// dock grows by 16 on each side horizontally and 8 vertically, becoming 32×316.
				if (mainRCT.Width == 0)
				{
					mainRCT.Inflate(16, 8);
				}
				else if (mainRCT.Height == 0)
				{
					mainRCT.Inflate(8, 16);
				}
				else
				{
					mainRCT.Inflate(8, 8);
				}
				return mainRCT.Contains(mousePoint);
			}
			else if (dockTarget == s_toolBarTop || dockTarget == s_tabTop)
			{
				// Form edge targets are 1-pixel strips along the top-level client area inflated by
				// PADDING, which makes them 9 pixels thick. The top strip moves below a C1MainMenu
				// when that menu is the last child.
				mainRCT = new Rectangle(mainRCT.Location, new Size(mainRCT.Width, 1));
				if (mainMenu.Controls[mainMenu.Controls.Count - 1] is C1MainMenu)
				{
					mainRCT.Offset(0, mainMenu.Controls[mainMenu.Controls.Count - 1].Height);
				}
				mainRCT.Inflate(0, PADDING);
				return mainRCT.Contains(mousePoint);
			}
			else if (dockTarget == s_toolBarRight || dockTarget == s_tabRight)
			{
				mainRCT = new Rectangle(mainRCT.Right, mainRCT.Top, 1, mainRCT.Height);
				mainRCT.Inflate(PADDING, 0);
				return mainRCT.Contains(mousePoint);
			}
			else if (dockTarget == s_toolBarBottom || dockTarget == s_tabBottom)
			{
				mainRCT = new Rectangle(mainRCT.Left, mainRCT.Bottom, mainRCT.Width, 1);
				mainRCT.Inflate(0, PADDING);
				return mainRCT.Contains(mousePoint);
			}
			else if (dockTarget == s_toolBarLeft || dockTarget == s_tabLeft)
			{
				mainRCT = new Rectangle(mainRCT.Location, new Size(1, mainRCT.Height));
				mainRCT.Inflate(PADDING, 0);
				return mainRCT.Contains(mousePoint);
			}
			return false;
		}

		internal static C1Stack FindDescendants(Control baseControl, Type agent)
		{
			C1Stack childrenStack = new C1Stack();
			if (baseControl != null)
			{
				ApplyFormControlSearch(childrenStack, baseControl, agent);
			}
			return childrenStack;
		}

		/// <summary>
		/// Appends child controls to an existing childrenStack.
		/// </summary>
		/// <param name="childrenStack">existing C1Stack.</param>
		/// <param name="baseControl">control holder.</param>
		private static void ApplyFormControlSearch(C1Stack childrenStack, Control baseControl, Type agent)
		{
			foreach (Control child in baseControl.Controls)
			{
				if (agent.IsAssignableFrom(child.GetType()))
				{
					childrenStack.Push(child);
				}
				// MDI client areas are not searched, so docks inside MDI child forms are not
				// collected.
				if (!(child is MdiClient))
				{
					ApplyFormControlSearch(childrenStack, child, agent);
				}
			}
		}

		internal static C1Stack GetFormDockedControls(Form form) { return dockRegistry.GetControlsForForm(form); }

		/// <summary>
		/// Ensures that none of the loose floaters end up between the rectangle dock areas.
		/// </summary>
		private static void EnsureDockChildrenAreProtected(CalviNixDock dock)
		{
            // Find normal rectangle dock areas
            ArrayList childReferences = new ArrayList();
			bool hasMainMenu = false;
			foreach (Control control in dock.Parent.Controls)
			{
				CalviNixDock cmd = control as CalviNixDock;
				if (cmd != null)
				{
					childReferences.Add(new ChildOrder(cmd));
				}
				else if (control is C1MainMenu)
				{
					hasMainMenu = true;
				}
			}
			childReferences.Sort();
            // Bring rectangle dock areas to front
			int idx = dock.Parent.Controls.Count - childReferences.Count;
			if (hasMainMenu)
			{
				idx--;
			}
			dock.Parent.SuspendLayout();
            foreach (ChildOrder rdr in childReferences)
			{
				if (rdr.ChildIndex != idx)
				{
					dock.Parent.Controls.SetChildIndex(rdr.Dock, idx);
				}
				idx++;
			}
			dock.Parent.ResumeLayout();
		}

		#endregion

		#region Private/BL drag/drop functions

		/// <summary>
		/// Indicates whether automatic docking is enabled for the specified edge target.
		/// </summary>
		private bool IsAutoDockAllowed(DockTarget target)
		{
			if (target == null)
			{
				return true;
			}
			if ((object)target == s_toolBarLeft || (object)target == s_tabLeft)
			{
				return AutoDockLeft;
			}
			if ((object)target == s_toolBarTop || (object)target == s_tabTop)
			{
				return AutoDockTop;
			}
			if ((object)target == s_toolBarRight || (object)target == s_tabRight)
			{
				return AutoDockRight;
			}
			return ((object)target == s_toolBarBottom || (object)target == s_tabBottom) && AutoDockBottom;
		}

		/// <summary>
		/// Gets the automatically created dock for the edge target, creating it when needed.
		/// </summary>
		private CalviNixDock GetAutoCreatedDock(DockTarget target)
		{
			if (!IsAutoDockAllowed(target))
			{
				return null;
			}
			// An existing dock for the same edge is reused, so each edge gets at most one
			// auto-created dock.
			Control topLevel = ControlUtils.FindTopLevelControl(this);
			foreach (Control control in topLevel.Controls)
			{
				CalviNixDock dock = control as CalviNixDock;
				if (dock != null && dock._autoCreatedTarget == target)
				{
					return dock;
				}
			}
			// A dock created from another auto-created dock refers to the main dock, so all of
			// them share one owner for the forwarded properties.
			CalviNixDock newDock = new CalviNixDock(AutoCreated ? _mainDock : this, target);
			topLevel.Controls.Add(newDock);
			EnsureDockChildrenAreProtected(newDock);
			return newDock;
		}

		internal CalviNixDock FindDockById(int controlId)
		{
			if (Id == controlId) 
				return this;
			C1Stack stack = FindDescendants(ControlUtils.FindTopLevelControl(this), typeof(CalviNixDock));
			foreach (CalviNixDock dock in stack)
			{
				if (dock.Id == controlId)
				{
					return dock;
				}
			}
			// An edge target id makes the dock for that edge, creating it when it does not exist
			// yet. It returns null when automatic docking for that edge is off.
			foreach (DockTarget dockTarget in s_dockTargets)
			{
				if (dockTarget.TargetId == controlId)
				{
					return GetAutoCreatedDock(dockTarget);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets control if underneath one of the child controls is a rectangle dock area.
		/// </summary>
		internal object ResolveDropTarget(Point mousePoint, Control dropPayload)
		{
			object o = GetOverControlInternal(mousePoint, dropPayload);
			if (o is CalviNixDock)
			{
				return o;
			}
			if (o == _floatingDropTarget)
			{
				// Floating is refused by returning null when AllowFloat is off. An edge target
				// becomes its auto-created dock, which may be null.
				if (!(AllowFloat))
				{
					return null;
				}
				return o;
			}
			if (o is DockTarget)
			{
				return GetAutoCreatedDock(o as DockTarget);
			}
			return null;
		}

		/// <summary>Internal: Processes the mouse coordinates passed into the method to determine if there is 
		/// a dock area underneath.</summary>
		/// <param name="mousePoint">A Point object containg mouse coordinates.</param>
		/// <param name="dropPayload">The control being dragged.</param>
		/// <returns>
		/// An object:
		/// Null -The mouse point is not on a valid dock area.
		/// CalviNixDock - The mouse point is over a dock area.
		/// _floatingDropTarget - The control should float.
		/// DockTarget - An edge of the form where a command dock can be
		///		created automatically.
		/// </returns>
		private object GetOverControlInternal(Point mousePoint, Control dropPayload)
		{
			Control mainMenu = ControlUtils.FindTopLevelControl(this);

			if (mainMenu == null)
			{
				return null;
			}

			DockContentKind sourceControlType;
			if (dropPayload is C1DockingTab)
			{
				sourceControlType = DockContentKind.DockingTabs;
			}
			else if (dropPayload is C1ToolBar)
			{
				sourceControlType = DockContentKind.ToolBars;
			}
			else
			{
				sourceControlType = DockContentKind.Empty;
			}

			// Skip this dock if it and none of its parents are visible.
			if (IsSafeToUpdateLayout())
			{
				if (ContentKind == sourceControlType || ContentKind == DockContentKind.Empty)
				{
					if (IsContentMatching(mainMenu, this, mousePoint))
					{
						return this;
					}
				}
			}

			// Check all child docks
			C1Stack childReferenceHolder = FindDescendants(mainMenu, typeof(CalviNixDock));
			for (int i = childReferenceHolder.Count - 1; i >= 0; i--)
			{
				CalviNixDock control = childReferenceHolder[i] as CalviNixDock;
				// Skip each child dock if it and none of its parents are visible.
				if (control.IsSafeToUpdateLayout())
				{
					if (control.ContentKind == sourceControlType || control.ContentKind == DockContentKind.Empty)
					{
						if (IsContentMatching(mainMenu, control, mousePoint))
						{
							return control;
						}
					}
				}
				if (control.FloatingWindows.Count > 0 && dropPayload is C1ToolBar)
				{
					foreach (object co in control.FloatingWindows)
					{
						FloatingTabForm floatingForm = co as FloatingTabForm;
						C1Stack floatingChildReferenceHolder = FindDescendants(floatingForm, typeof(CalviNixDock));
						foreach (CalviNixDock floatingChildReference in floatingChildReferenceHolder)
						{
							// Skip each child dock if it and none of its parents are visible.
							if (floatingChildReference.IsSafeToUpdateLayout())
							{
								if (floatingChildReference.ContentKind == sourceControlType || floatingChildReference.ContentKind == DockContentKind.Empty)
								{
									if (IsContentMatching(floatingForm, floatingChildReference, mousePoint))
									{
										return floatingChildReference;
									}
								}
							}
						}
						floatingChildReferenceHolder.Clear();
					}
				}
			}
			childReferenceHolder.Clear();

			// Skip this dock if none of its parents are visible.
			if (IsSafeToUpdateLayout())
			{
				foreach (object dockTarget in s_dockTargets)
				{
					DockTarget adc = dockTarget as DockTarget;
					// Edge target ids at or below TabTopId belong to docking tabs and the rest to
					// toolbars. Tab payloads are offered only the tab edges, and every other
					// payload only the toolbar edges. The float target falls in the toolbar range,
					// but IsContentMatching never matches it, so it is reached only through the
					// final return.
					if (adc.TargetId <= TabTopId && sourceControlType == DockContentKind.DockingTabs)
					{
						if (IsContentMatching(mainMenu, dockTarget, mousePoint))
						{
							return dockTarget;
						}
					}
					else if (adc.TargetId > TabTopId && sourceControlType != DockContentKind.DockingTabs)
					{
						if (IsContentMatching(mainMenu, dockTarget, mousePoint))
						{
							return dockTarget;
						}
					}
				}
			}
			return _floatingDropTarget;
		}

		private bool IsSafeToUpdateLayout()
		{
			// A dock on a hidden or unselected tab page or outlook page is not offered as a drop
			// target.
			if (Parent is C1DockingTabPage)
			{
				C1DockingTabPage tabPage = Parent as C1DockingTabPage;
				if (!tabPage.TabVisible || !tabPage.Visible || !tabPage.IsSelected)
				{
					return false;
				}
			}
			if (Parent is C1OutPage)
			{
				C1OutPage tabPage = Parent as C1OutPage;
				if (!tabPage.PageVisible || !tabPage.Visible || !tabPage.IsSelected)
				{
					return false;
				}
			}
			return this.Visible;
		}

		private void HandleMove(Control child, Point mousePoint)
		{
			object target = ResolveDropTarget(mousePoint, child);

			Rectangle childRect;
			// The same child moving onto a different target is ignored while the mouse stays
			// inside a 10×10 box centred on the last handled point. With _dockSize 10×10, a point
			// at (100,100) gives the box (95,95)–(105,105). This keeps the target from flipping
			// back and forth at a boundary.
			if (child == _dropTarget && target != _source)
			{
				childRect = new Rectangle(mousePoint, _dockSize);
				childRect.Offset((-1 * _dockSize.Width) / 2, (-1 * _dockSize.Height) / 2);
				if (childRect.Contains(_mouseScreenPoint))
				{
					return;
				}
			}
			if (target is CalviNixDock && !((CalviNixDock)target).Enabled)
			{
				return;
			}
			_dropTarget = child;
			_source = target;
			_mouseScreenPoint = mousePoint;

			if (Parent != null)
			{
				Parent.SuspendLayout();
			}
			if (target == _floatingDropTarget && !(child.Parent is CaptionOverlayForm))
			{
				Control parent = child.Parent;
				if (child is C1DockingTab)
				{
					FloatingTabForm dt = new FloatingTabForm((C1DockingTab)child, mousePoint, this);
					dt.ShowNoActivate();
					dt.Activate();
				}
				else
				{
					parent.Controls.Remove(child);
					parent.Invalidate();
                    Form fl = FindForm();
                    CalviNixDock ptr = _mainDock != null ? _mainDock : this;
                    
                    // When dragging out of a floating tab window, the new overlay belongs to that
                    // window's owner form and to its current dock.
                    if (fl is FloatingTabForm)
                    {
                        ptr = ((FloatingTabForm)fl).CurrentDock;
                        fl = fl.Owner;
                    }
                    CaptionOverlayForm fi = new CaptionOverlayForm(fl, mousePoint, ptr);

                    fi.SuspendLayout();
                    fi.Controls.Add(child);
                    fi.ResumeLayout(false);
                    fi.ShowNoActivate();

                    // Activation goes back to the owning form, or to its MDI parent, after the
                    // overlay is shown without activation.
                    if (fl.IsMdiChild && fl.MdiParent != null)
					{
						fl.MdiParent.Activate();
					}
					else
					{
						fl.Activate();
					}
                    // The registry ties the overlay to the dock so it is found later and forgotten
                    // when the dock is disposed.
                    dockRegistry.Attach(ptr, fi);
				}
			}
			else if (target is CalviNixDock)
			{
				CalviNixDock dockToAdd = target as CalviNixDock;
				Rectangle r = dockToAdd.Parent.RectangleToScreen(dockToAdd.Bounds);
				if (dockToAdd.Horizontal)
				{
					// The drop point is pulled 2 pixels inside the target dock's thickness so the
					// child lands within it. For a dock spanning Y 100–130, a mouse at Y 90
					// becomes 102.
					if (mousePoint.Y < r.Top)
					{
						mousePoint.Y = r.Top + 2;
					}
					else if (mousePoint.Y > r.Bottom)
					{
						mousePoint.Y = r.Bottom - 2;
					}
				}
				else
				{
					if (mousePoint.X < r.Left)
					{
						mousePoint.X = r.Left + 2;
					}
					else if (mousePoint.X > r.Right)
					{
						mousePoint.X = r.Right - 2;
					}
				}

				bool updateDock = false;
				dockToAdd.SuspendLayout();
				if (child.Parent != dockToAdd)
				{
					if (child.Parent is CaptionOverlayForm)
					{
						CaptionOverlayForm fi = child.Parent as CaptionOverlayForm;
						// The overlay is detached, emptied and closed before the child is added to
						// its new dock.
						fi.EndMove();
						dockRegistry.Detach(fi);
						fi.Controls.Remove(child);
						fi.Close();
						fi.Dispose();
					}
                    else if (child.Parent is FloatingTabForm)
                    {
                        Control oldParent = child.Parent;
                        child.Dock = DockStyle.None;
                        // A tab leaving a floating window is sized to half the target dock before
                        // being added.
                        child.Size = new Size(dockToAdd.Width / 2, dockToAdd.Height / 2);

                        oldParent.Controls.Remove(child);
                        
                        if (oldParent is FloatingTabForm || oldParent is BorderlessForm)
                        {
                            oldParent.Dispose();
                        }
                       
                    }
					else
					{
						Controls.Remove(child);
						// The child leaves this dock before joining the target, since a control
						// has only one parent.
						if (child is C1DockingTab)
						{
							child.Size = new Size(dockToAdd.Width / 2, dockToAdd.Height / 2);
						}
					}

					// Capture moves to the reparented child so the drag keeps receiving mouse
					// input after the move.
					if (!(child is C1DockingTab)) child.Capture = true;

					dockToAdd.Controls.Add(child);
					updateDock = true;
				}
				updateDock |= dockToAdd.UpdateChildLayout(child, mousePoint);
				dockToAdd.ResumeLayout(false);
				if (updateDock)
				{
					dockToAdd.Invalidate();
				}
			}
			else if (!CheckScreenPoint(mousePoint))
			{
				CaptionOverlayForm fi = child.Parent as CaptionOverlayForm;
				if (fi != null)
				{
					C1Stack children = FindDescendants(fi.OwnerForm, typeof(CalviNixDock));
					if (children.Count > 0)
					{
						CalviNixDock dockParent = (CalviNixDock)children.Top;
						fi.EndMove();
						dockRegistry.Detach(fi);
						fi.Controls.Remove(child);
						fi.Close();
						fi.Dispose();
						child.Capture = true;
						dockParent.Controls.Add(child);
					}
				}
			}

			if (Parent != null)
			{
				Parent.ResumeLayout();
			}
		}

		/// <summary>Hit test if location is on screen</summary>
		private bool CheckScreenPoint(Point mousePoint)
		{
			foreach (Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Contains(mousePoint))
				{
					return true;
				}
			}
			return false;
		}
		private bool UpdateChildLayout(Control c, Point mousePoint)
		{
			// Client coordinates left or above the dock are clamped to 0.
			Point cp = PointToClient(mousePoint);
			cp.X = Math.Max(cp.X, 0);
			cp.Y = Math.Max(cp.Y, 0);
			return ArrangeItems(c, cp);
		}

		private int GetDockingWidth()
		{
			int width = 0;
			if (_dockAreas.Count > 1)
			{
                // Span from the second lane to the last. For lanes 0–200, 200–226 and 226–252 this
                // is 52. It is 0 with fewer than two lanes.
                width = ((DockLane)_dockAreas[_dockAreas.Count - 1]).endOffset - ((DockLane)_dockAreas[1]).startOffset;
			}
			return width;
		}

		internal int GetLeadingOffset()
		{
			int width = 0;
			foreach (DockLane column in _dockAreas)
			{
				// For Top, Left and Fill, returns the end of the last strip lane before the first
				// docking-tab lane. For the other sides, returns the span from the first strip
				// lane to the end of the last lane.
				if (Dock == DockStyle.Left || Dock == DockStyle.Top || Dock == DockStyle.Fill)
				{
					if (column.contentKind == DockItemKind.DockingTab)
					{
						break;
					}
					width = column.endOffset;
				}
				else if (column.contentKind != DockItemKind.DockingTab)
				{
					width = ((DockLane)_dockAreas[_dockAreas.Count - 1]).endOffset - column.startOffset;
					break;
				}
			}
			return width;
		}

		internal int GetSplitterWidth() 
		{
			int width = 0;
			foreach (DockLane column in _dockAreas)
			{
				if (column.contentKind == DockItemKind.DockingTab  && column.items.Count > 0)
				{
					Control c = ((DockChild)column.items[0]).Child;
					if (c is C1DockingTab)
					{
						width = ((C1DockingTab)c).SplitterWidth;
						break;
					}
				}
			}
			return width;
		}

		internal Point GetAppendPoint(Control currentControl)
		{
			Point result = new Point(0, 0);
			Rectangle docked = Rectangle.Empty;
			// The last item of the last strip lane wins, unless it is the control being placed.
			// The next item goes right after it along the lane, or at (0,0) when nothing is
			// docked.
			foreach (DockLane existingDock in _dockAreas)
			{
				if (existingDock.contentKind != DockItemKind.DockingTab &&
					existingDock.items.Count > 0)
				{
					DockChild lastDock = existingDock.items[existingDock.items.Count - 1] as DockChild;
                    if (lastDock.Child != currentControl)
                    docked = lastDock.Area;
				}
			}
			if (docked.IsEmpty)
			{
				return new Point(0, 0);
			}
			if (Horizontal)
			{
				result = new Point(docked.Right, docked.Top);
			}
			else
			{
				result = new Point(docked.Left, docked.Bottom);
			}
			return result;
		}

		internal void RegisterFloatingWindow(FloatingTabForm window)
		{
			_floatingWindows.Add(window);
		}

		internal void UnregisterFloatingWindow(FloatingTabForm window)
		{
			_floatingWindows.Remove(window);
		}
        #endregion

		#region Properties - Public

		/// <summary>Disables this property.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DefaultValue(false)]
		public bool TabStop
		{
			get { return false; }
			set { }
		}

		/// <summary>Disables this property.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DefaultValue(0)]
		public new int TabIndex
		{
			get { return 0; }
			set { }
		}

		/// <summary>Disables this property.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DefaultValue(false)]
		public new bool AutoScroll
		{
			get { return false; }
			set { }
		}

		/// <summary>Indicates the side of the form to which the toolbar is bound and the direction in which it will wrap.</summary>
		[DefaultValue(DockStyle.Top)]
		[C1Category("Layout"), C1Description("CalviNixDock.Dock", "The docking location of the dock."), EditorBrowsable()]
		public new DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area on the left.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("CalviNixDock.AutoDockLeft", "Indicates whether to automatically create a dock area on the left."), EditorBrowsable()]
		public bool AutoDockLeft
		{
			get
			{
				// Auto-created docks never keep their own value; reads and writes go to the main
				// dock.
				if (_mainDock != null)
				{
					return _mainDock.AutoDockLeft;
				}
				return _autoDockLeft;
			}
			set
			{
				if (_mainDock == null)
				{
					_autoDockLeft = value;
				}
				else
				{
					_mainDock.AutoDockLeft = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area at the top.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("CalviNixDock.AutoDockTop", "Indicates whether to automatically create a dock area at the top."), EditorBrowsable()]
		public bool AutoDockTop
		{
			get
			{
				if (_mainDock != null)
				{
					return _mainDock.AutoDockTop;
				}
				return _autoDockTop;
			}
			set
			{
				if (_mainDock == null)
				{
					_autoDockTop = value;
				}
				else
				{
					_mainDock.AutoDockTop = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area on the right.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("CalviNixDock.AutoDockRight", "Indicates whether to automatically create a dock area on the right."), EditorBrowsable()]
		public bool AutoDockRight
		{
			get
			{
				if (_mainDock != null)
				{
					return _mainDock.AutoDockRight;
				}
				return _autoDockRight;
			}
			set
			{
				if (_mainDock == null)
				{
					_autoDockRight = value;
				}
				else
				{
					_mainDock.AutoDockRight = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area at the bottom.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("CalviNixDock.AutoDockBottom", "Indicates whether to automatically create a dock area at the bottom."), EditorBrowsable()]
		public bool AutoDockBottom
		{
			get
			{
				if (_mainDock != null)
				{
					return _mainDock.AutoDockBottom;
				}
				return _autoDockBottom;
			}
			set
			{
				if (_mainDock == null)
				{
					_autoDockBottom = value;
				}
				else
				{
					_mainDock.AutoDockBottom = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether to allow floating C1ToolBar and C1DockingTab
		/// controls.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("CalviNixDock.AllowFloat", "Indicates whether to allow floating C1ToolBar and C1DockingTab controls."), EditorBrowsable()]
		public bool AllowFloat
		{
			get
			{
				if (_mainDock != null)
				{
					return _mainDock.AllowFloat;
				}
				return _allowFloat;
			}
			set
			{
				if (_mainDock == null)
				{
					_allowFloat = value;
				}
				else
				{
					_mainDock.AllowFloat = value;
				}
			}
		}

		/// <summary>
		/// Sets or returns whether the dock automatically adjusts its size.
		/// </summary>
		[C1Category("Layout"), DefaultValue(true)]
		[C1Description("CalviNixDock.AutoSize", "Sets or returns whether the dock automatically adjusts its size."), EditorBrowsable()]
		public bool AutoSize
		{
            get { return _autoSizable; }
            set
            {
                if (_autoSizable != value)
                {
                    _autoSizable = value;
                    LayoutAndInvalidate();
                }
            }
        }

        /// <summary>
        /// Gets the direction in which the dock is laid out.
        /// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal
		{
			get
			{
				if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.Fill)
				{
					return true;
				}
				else if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				{
					return false;
				}
				// A dock with no side lays out along its longer dimension.
				return Width >= Height;
			}
		}

		/// <summary>
		/// Gets whether the dock was created automatically.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoCreated
		{
			get { return _autoCreatedTarget != null; }
		}

		/// <summary>
		/// Gets or sets the unique identifier for this command dock.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public int Id
		{
			get
			{
				// Assigned lazily outside design mode. 0 means not yet assigned.
				if (_id == 0 && !DesignMode)
				{
					_id = Guid.NewGuid().GetHashCode();
				}
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// Gets the kind of the hosted controls.
		/// </summary>
		internal DockContentKind ContentKind
		{
			get { return _controlKind; }
		}

		/// <summary>
		/// Gets the floating windows attached to this dock.
		/// </summary>
		internal ArrayList FloatingWindows
		{
			get { return _floatingWindows; }
		}
		#endregion

		#region Deprecated

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced), Obsolete]
		public int MinimumWidth
		{
			get { return 0; }
			set { }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false), Obsolete]
		public int MinimumHeight
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// Gets or sets whether the dock automatically adjusts its size.
		/// </summary>
		[Obsolete("Use AutoSize instead.")]
		[EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool AutoShrink
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		[Obsolete("Use AutoSize instead.")]
		[EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool AutoExpand
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Obsolete]
		public string DockingLayout
		{ 
			get { return string.Empty; } 
			set { } 
		}
		#endregion

		#region Static data

		private static object _floatingDropTarget = new DockTarget(FloatTargetId, DockStyle.None);
		private static object s_toolBarTop = new DockTarget(ToolBarTopId, DockStyle.Top);
		private static object s_toolBarRight = new DockTarget(ToolBarRightId, DockStyle.Right);
		private static object s_toolBarBottom = new DockTarget(ToolBarBottomId, DockStyle.Bottom);
		private static object s_toolBarLeft = new DockTarget(ToolBarLeftId, DockStyle.Left);
		private static object s_tabTop = new DockTarget(TabTopId, DockStyle.Top);
		private static object s_tabRight = new DockTarget(TabRightId, DockStyle.Right);
		private static object s_tabBottom = new DockTarget(TabBottomId, DockStyle.Bottom);
		private static object s_tabLeft = new DockTarget(TabLeftId, DockStyle.Left);
		private static object[] s_dockTargets = new object[] { _floatingDropTarget, s_toolBarTop, s_toolBarRight, s_toolBarBottom, s_toolBarLeft, s_tabTop, s_tabRight, s_tabBottom, s_tabLeft };
		internal static DockRegistry dockRegistry = new DockRegistry();
		internal static int dockCounter = 0;

		#endregion

		#region DockChild

		private class DockChild : IComparable
		{
			public Control Child;
			public Rectangle Area;
			public DockItemKind Kind = DockItemKind.None;
			public bool IsDragged = false;

			public DockChild(Control child, Rectangle area, bool isDragged)
			{
				Child = child;
				IsDragged = isDragged;
				if (child is C1DockingTab)
				{
					// A pinned docking tab fills a DockingTab lane. An unpinned one is sorted with
					// the ToolBar kind and handled like a strip item.
					Kind = ((C1DockingTab)child).IsPinned ? DockItemKind.DockingTab : DockItemKind.ToolBar;
				}
				else
				{
					// Only docking tabs get a lane kind. Toolbars and any other child keep Kind
					// None and are placed in the first layout pass. At runtime they are forced to
					// Dock None and a top-left anchor because the dock positions them purely by
					// Location. The parent must already be a CalviNixDock here.
					if (child.Dock != DockStyle.None && !((CalviNixDock)child.Parent).DesignMode)
					{
						child.Dock = DockStyle.None;
					}
					if (child.Anchor != (AnchorStyles.Top | AnchorStyles.Left) && !((CalviNixDock)child.Parent).DesignMode)
					{
						child.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					}
				}
				Area = area;
			}

			int IComparable.CompareTo(object comparable)
			{
				DockChild other = (DockChild)comparable;
				// Orders by kind value, then top, then left, so the enum values below set the
				// placement order.
				int result = (int)Kind - (int)other.Kind;
				if (result == 0)
				{
					result = Area.Top - other.Area.Top;
					if (result == 0)
					{
						result = Area.Left - other.Area.Left;
					}
				}
				return result;
			}
		}

		#endregion

		#region Sort classes

		private class ChildOrder : IComparable
		{
			public CalviNixDock Dock;
			public int ChildIndex;
			public ChildOrder(CalviNixDock child)
			{
				Dock = child;
				ChildIndex = child.Parent.Controls.GetChildIndex(child);
			}
			int IComparable.CompareTo(object comparable)
			{
				int result = 0;
				ChildOrder cr = comparable as ChildOrder;

				// Docks holding docking tabs sort first and therefore get lower indices. Among
				// the remaining docks, vertical ones come before horizontal ones, so horizontal
				// docks take the outer positions and span the full width.
				if (Dock.ContentKind == cr.Dock.ContentKind)
				{
					result = 0;
				}
				else if (Dock.ContentKind == DockContentKind.DockingTabs)
				{
					result = -1;
				}
				else if (cr.Dock.ContentKind == DockContentKind.DockingTabs)
				{
					result = 1;
				}

				// sort again if neither dock holds docking tabs.
				if (result == 0)
				{
					if (Dock.Horizontal && !cr.Dock.Horizontal)
					{
						result = 1;
					}
					else if (!Dock.Horizontal && cr.Dock.Horizontal)
					{
						result = -1;
					}
				}
				return result;
			}
		}

		#endregion

		#region DockTarget

		private class DockTarget
		{
			private int _id;
			private DockStyle _dockStyle;

			public DockTarget(int id, DockStyle ds)
			{
				_id = id;
				_dockStyle = ds;
			}

			public int TargetId
			{
				get { return _id; }
			}

			public DockStyle Side
			{
				get { return _dockStyle; }
			}

			public bool IsHorizontal
			{
				get { return _dockStyle == DockStyle.Top || _dockStyle == DockStyle.Bottom || _dockStyle == DockStyle.Fill; }
			}
		}

		#endregion

		#region DockRegistry

		internal class DockRegistry
		{
			private Hashtable _windowsByDock = new Hashtable();
			private Hashtable _dockByWindow = new Hashtable();

			/// <summary>
			/// A window belongs to one dock at a time, so it is detached before being recorded
			/// again. The two tables are kept in step.
			/// </summary>
			public void Attach(CalviNixDock dock, CaptionOverlayForm window)
			{
				Detach(window);
				C1Stack windows = _windowsByDock[dock] as C1Stack;
				if (windows == null)
				{
					windows = new C1Stack();
					_windowsByDock.Add(dock, windows);
				}
				windows.Push(window);
				_dockByWindow.Add(window, dock);
			}

			public void Detach(CaptionOverlayForm window)
			{
				CalviNixDock dock = _dockByWindow[window] as CalviNixDock;
				if (dock != null)
				{
					C1Stack windows = _windowsByDock[dock] as C1Stack;
					windows.Remove(window);
					_dockByWindow.Remove(window);
				}
			}

			/// <summary>
			/// Only the mappings are dropped; the windows themselves are left open.
			/// </summary>
			public void DisposeFor(CalviNixDock dock)
			{
				C1Stack windows = _windowsByDock[dock] as C1Stack;
				if (windows != null)
				{
					for (int i = windows.Count - 1; i >= 0; i--)
					{
						CaptionOverlayForm window = (CaptionOverlayForm)windows[i];
						_dockByWindow.Remove(window);
					}
					windows.Clear();
					_windowsByDock.Remove(dock);
				}
			}

			public C1Stack GetControlsFor(CalviNixDock dock)
			{
				C1Stack result = new C1Stack();
				C1Stack windows = _windowsByDock[dock] as C1Stack;
				if (windows == null)
				{
					return result;
				}
				foreach (CaptionOverlayForm window in windows)
				{
					// Each window contributes its first control, and empty windows are skipped.
					if (window.Controls.Count > 0)
					{
						result.Push(window.Controls[0]);
					}
				}
				return result;
			}

			public C1Stack GetControlsForForm(Form form)
			{
				C1Stack result = new C1Stack();
				foreach (CaptionOverlayForm window in _dockByWindow.Keys)
				{
					if (window.OwnerForm == form && window.Controls.Count > 0)
					{
						result.Push(window.Controls[0]);
					}
				}
				return result;
			}
		}

		#endregion

		#region DockLane

		private partial class DockLane : IComparable
		{
			public bool isHorizontal = true;
			public DockStyle dockSide = DockStyle.Top;
			public DockItemKind contentKind = DockItemKind.None;
			public int startOffset = 0;
			public int endOffset = 0;
			private int laneLength = 0;
			private int sequence = 0;
			public C1Stack items = new C1Stack();
			private static int s_sequenceCounter = 0;

			public DockLane(DockStyle dock, Size size)
			{
				isHorizontal = dock == DockStyle.Top || dock == DockStyle.Bottom || dock == DockStyle.Fill;
				dockSide = dock;
				if (isHorizontal)
				{
					laneLength = size.Width;
				}
				else
				{
					laneLength = size.Height;
				}
			}

			private int Sequence
			{
				get
				{
					if (sequence == 0)
					{
						s_sequenceCounter++;
						sequence = s_sequenceCounter;
					}
					return sequence;
				}
				set
				{
					sequence = value;
				}
			}

			int IComparable.CompareTo(object comparable)
			{
				DockLane other = (DockLane)comparable;
				int result = 0;
				// Edge-side lanes come first for Top, Left and Fill, and last for Right and
				// Bottom, because the kind order is reversed.
				if (dockSide == DockStyle.Top || dockSide == DockStyle.Left || dockSide == DockStyle.Fill)
				{
					result = (int)contentKind - (int)other.contentKind;
				}
				else
				{
					result = (int)other.contentKind - (int)contentKind;
				}
				if (result == 0)
				{
					result = startOffset - other.startOffset;
				}
				if (result == 0)
				{
					// The final tie-breaker comes from a counter shared by all lanes and is
					// assigned on a lane's first comparison, so tied lanes keep a fixed order from
					// then on.
					result = Sequence - other.Sequence;
				}
				return result;
			}

			/// <summary>
			/// The first item fixes the lane's kind and span. A later item is accepted when it
			/// starts inside the span, or anywhere at or past the start of a zero-thickness lane.
			/// It is aligned to the lane start, and strip items must also fit the lane's length.
			/// </summary>
			public bool TryAddItem(DockChild item)
			{
				if (items.IsEmpty)
				{
					contentKind = item.Kind;
					items.Add(item);
					startOffset = GetStart(item.Area);
					endOffset = GetEnd(item.Area);
					if (contentKind != DockItemKind.DockingTab)
					{
						ClampLastItem();
					}
					return true;
				}
				if (GetStart(item.Area) >= startOffset)
				{
					if (endOffset == startOffset || GetStart(item.Area) < endOffset)
					{
						Rectangle area = AlignToLane(item.Area);
						if (contentKind != DockItemKind.DockingTab && !FitsInLane(item))
						{
							return false;
						}
						item.Area = area;
						items.Add(item);
						endOffset = Math.Max(endOffset, GetEnd(item.Area));
						items.Sort();
						return contentKind == DockItemKind.DockingTab || PackFromEnd();
					}
				}
				return false;
			}

			private bool ClampLastItem()
			{
				if (items.Count == 0)
				{
					return true;
				}
				DockChild last = (DockChild)items[items.Count - 1];
				Rectangle area = last.Area;
				if (isHorizontal)
				{
					if (area.Right > laneLength)
					{
						// An item past the lane end is pulled back inside. In a 400 lane an item
						// at X 350 and 100 wide moves to 300, and one wider than the lane goes to
						// 0.
						area.X = laneLength > area.Width ? laneLength - area.Width : 0;
					}
				}
				else if (area.Bottom > laneLength)
				{
					area.Y = laneLength > area.Height ? laneLength - area.Height : 0;
				}
				if (items.Count > 1)
				{
					Rectangle previous = ((DockChild)items[items.Count - 2]).Area;
					if (isHorizontal && previous.Right > area.Left || !isHorizontal && previous.Bottom > area.Top)
					{
						return !(last.Child is C1DockingTab);
					}
				}
				else if (last.Child is C1DockingTab)
				{
					if (isHorizontal)
					{
						area.X = 0;
					}
					else
					{
						area.Y = 0;
					}
				}
				last.Area = area;
				return true;
			}

			private bool FitsInLane(DockChild item)
			{
				int total = 0;
				foreach (DockChild existing in items)
				{
					total += isHorizontal ? existing.Area.Width : existing.Area.Height;
				}
				total += isHorizontal ? item.Area.Width : item.Area.Height;
				// Strictly less: in a 500-long lane, items of 200 and 250 fit, but 200 and 300 do
				// not.
				return total < laneLength;
			}

			private bool PackFromEnd()
			{
				int limit = laneLength;
				// Walks from the last item backwards, pushing each one before the next one's
				// start. In a 500 lane, items at 0 and 380 that are each 200 wide end at 0 and
				// 300. Fails when an item would start below 0.
				for (int i = items.Count - 1; i >= 0; i--)
				{
					DockChild item = items[i] as DockChild;
					Rectangle area = item.Area;
					if (isHorizontal)
					{
						if (area.Right > limit)
						{
							area.X = limit - area.Width;
						}
						limit = area.Left;
					}
					else
					{
						if (area.Bottom > limit)
						{
							area.Y = limit - area.Height;
						}
						limit = area.Top;
					}
					if (limit < 0)
					{
						return false;
					}
					item.Area = area;
				}
				return true;
			}

			public void ShiftBy(int offset)
			{
				startOffset += offset;
				endOffset += offset;
				foreach (DockChild item in items)
				{
					item.Area = AlignToLane(item.Area);
				}
			}

			public void ApplyBounds()
			{
				foreach (DockChild item in items)
				{
					// Strip items are only moved and keep their own size. Docking tabs take the
					// whole computed rectangle. Unchanged values are skipped so no extra move or
					// resize is raised.
					if (contentKind != DockItemKind.DockingTab)
					{
						if (item.Child.Location != item.Area.Location)
						{
							item.Child.Location = item.Area.Location;
						}
					}
					else if (item.Child.Bounds != item.Area)
					{
						item.Child.Bounds = item.Area;
					}
				}
			}

			private int GetStart(Rectangle area)
			{
				return isHorizontal ? area.Y : area.X;
			}

			private int GetEnd(Rectangle area)
			{
				return isHorizontal ? area.Bottom : area.Right;
			}

			private Rectangle AlignToLane(Rectangle area)
			{
				// The cross-axis coordinate snaps to the lane start; the position along the lane
				// is kept.
				area.X = isHorizontal ? area.X : startOffset;
				area.Y = isHorizontal ? startOffset : area.Y;
				return area;
			}
		}

		#endregion

		#region Enums

		internal enum DockContentKind
		{
			Empty = 0,
			ToolBars = 1,
			DockingTabs = 2,
		}

		private enum DockItemKind
		{
			/// <summary>
			/// The numeric values drive both item and lane sort order.
			/// </summary>
			None = 0,
			ToolBar = 1,
			DockingTab = 2,
		}

		#endregion
	}
}
