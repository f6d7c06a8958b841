/*
 * Implements a Form that stands in for a C1DockingTab while it is dragged, and that later hosts
 * the tab as a floating window. A left press in the non-client area arms a drag. Moving more than
 * 5 px creates a second dragger, which calls StartDrag. Each later move picks a drop target and
 * draws an outline, either by reshaping this window's Region or by drawing reversible lines on the
 * screen. For non-OneNote styles the target comes from the two shared VsDockingTabWindow anchor
 * windows; otherwise it comes from CanDropOnNewPlace. The move step stores its result in
 * _overDock/_overTab, and OnMouseUp reads them to merge, split, dock or float the tab, falling
 * back to Restore. Two timers run alongside: one shows or hides the floating window according to
 * focus, the other replays the last mouse move when modifier keys change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Win;
using System.Drawing.Design;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Each instance serves one source tab. _sourceTab is either hosted in Controls (floating) or
	/// only previewed by moving and reshaping the form (drag proxy).
	/// </summary>
	internal sealed class DockingTabDragger : Form
	{
		/// <summary>
		/// Static, so every dragger shares them. OnMouseMove lays out the master for the dock under
		/// the cursor and the helper for the docking tab under the cursor.
		/// </summary>
		private static VsDockingTabWindow s_vsDockingTabWindowMaster;
		private static VsDockingTabWindow s_vsDockingTabWindowHelper;

		/// <summary>
		/// Created on first access and then reused for the life of the process; OnMouseUp hides
		/// both windows but never releases them.
		/// </summary>
		internal static VsDockingTabWindow DockingTabWindowMaster
		{
			get
			{
				if (s_vsDockingTabWindowMaster == null)
				{
					s_vsDockingTabWindowMaster = new VsDockingTabWindow();
				}
				return s_vsDockingTabWindowMaster;
			}
		}

		internal static VsDockingTabWindow DockingTabWindowHelper
		{
			get
			{
				if (s_vsDockingTabWindowHelper == null)
				{
					s_vsDockingTabWindowHelper = new VsDockingTabWindow();
				}
				return s_vsDockingTabWindowHelper;
			}
		}

		/// <summary>
		/// Set in OnActivated and left at DateTime.MinValue until the first activation.
		/// GetDockingTabAtPoint compares it to prefer the floating window activated most recently.
		/// </summary>
		private DateTime _activated = DateTime.MinValue;
		/// <summary>
		/// The initial pair is Transparent with width 3. Only the OutlineMode setter changes the
		/// width, so Transparent mode draws 3 px wide until the setter runs.
		/// </summary>
		private static OutlineModeEnum s_outlineMode = OutlineModeEnum.Transparent;
		private static int s_outlineWidth = 3;

		internal static OutlineModeEnum OutlineMode
		{
			get { return s_outlineMode; }
			// The width feeds GetLineRect and DrawReversibleLine, which both use width/2 with
			// integer division: 3 gives 1 and 4 gives 2.
			set
			{
				s_outlineMode = value;
				if (s_outlineMode == OutlineModeEnum.Reversible)
					s_outlineWidth = 3;
				else
					s_outlineWidth = 4;
			}
		}

		/// <summary>
		/// Can become null after ClearMasterDock or Dispose, so callers such as
		/// CorrectOutlineModeIfNeed depend on a dock having been found.
		/// </summary>
		public CalviNixDock MasterDock
		{
			get { return _sourceDock; }
		}

		/// <summary>
		/// _master may be a Form, a ContainerControl or a plain Control found by DefineMaster. Each
		/// accessor returns null when the cast does not match.
		/// </summary>
		public Form MasterForm
		{
			get { return _master as Form; }
		}

		public ContainerControl MasterContainer
		{
			get { return _master as ContainerControl; }
		}

		public Control MasterControl
		{
			get { return _master; }
		}

		/// <summary>
		/// Used only in Restore: a tab whose restored rectangle starts more than 24 px along the
		/// dock's cross axis is added to Band1Controls.
		/// </summary>
		private const int HiddenTabsHeight = 24;
		private Point _beginDragPoint;
		/// <summary>
		/// Nullable so that OnMouseUp can tell whether any move was recorded. When it is null, the
		/// release point itself is used.
		/// </summary>
		private Point? _endDragPoint;
		private bool _ncButtonDown;
		private readonly C1DockingTab _sourceTab;
		private C1DockingTab _overTab;
		private readonly C1DockingTab _creator;
		private CalviNixDock _sourceDock;
		private CalviNixDock _overDock;
		private bool _dragging;
		/// <summary>
		/// Recomputed on every drag move; CanDropOnNewPlace uses it to allow dropping back on the
		/// current dock only while the cursor is not moving away from the start.
		/// </summary>
		private bool _movedFromStartPoint;
		private Point _start = Point.Empty;
		/// <summary>
		/// Offset of the cursor inside the tab, with Y forced non-negative. The outline rectangle
		/// is placed at cursor minus this offset.
		/// </summary>
		private Point _diff = Point.Empty;
		private Point _prev = Point.Empty;
		/// <summary>
		/// Size used for outlines and the floating window. OnResize updates it only while no drag
		/// is in progress.
		/// </summary>
		private int _wtab;
		private int _htab;
		/// <summary>
		/// The last Region given to the form; SetRegion compares against it to skip redundant
		/// assignments.
		/// </summary>
		private Region _oldRegion = new Region();
		private bool _transparent = true;
		private bool _allowFloat = true;
		private Color _savColor = Color.Empty;
		private Control _master;
		/// <summary>
		/// Reusable point buffers filled by CalcOutline. Its result is overwritten by the next
		/// call, so it must not be kept beyond the current drawing step.
		/// </summary>
		private readonly Point[] _8pp = new Point[8];
		private readonly Point[] _4pp = new Point[4];
		private bool _beginDrag;
		private C1Timer _timer;
		private C1Timer _timerKeys;
		/// <summary>
		/// _startPoint and _startTab record where the tab came from. Restore uses them to put it
		/// back when a drop or float is refused.
		/// </summary>
		private readonly Point _startPoint;
		private readonly C1DockingTab _startTab;
		/// <summary>
		/// Saved on each mouse move so _timerKeysEventHandler can repeat the move when only a
		/// modifier key changes.
		/// </summary>
		private MouseEventArgs _lastMouseEventArgs;
		private Keys _lastModifierKeys;
		private Point[] _lastReversibleRubber;

		/// <summary>
		/// Builds a drag proxy that does not host the tab: it is borderless, shows the renderer's
		/// frame image and leaves the visibility timer stopped. If the creator is the dragged tab
		/// itself, _startTab stays null, so Restore returns the tab to its dock rather than merging
		/// it into another tab.
		/// </summary>
		public DockingTabDragger(C1DockingTab o, CalviNixDock masterDock, C1DockingTab creator, Point startPoint)
		{
			if (masterDock.DockingStyle == DockingStyleEnum.OneNote)
			{
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			BackgroundImage = DockingTabRenderer.s_frame;
			_creator = creator;
			_sourceTab = o;
			_sourceTab.TextChanged += _sourceTab_TextChanged;
			Text = _sourceTab.Text;
			MinimumSize = new Size(50, 50);
			if (!_sourceTab.CanCloseTabs)
				ControlBox = false;
			DefineMaster(masterDock);
			StartTimer(false);
			CorrectOutlineModeIfNeed();
			_startPoint = startPoint;
			if (creator == o)
				_startTab = null;
			else
				_startTab = creator;
		}

		/// <summary>
		/// Builds a floating window that takes the tab into its own Controls. The size comes from
		/// sz, or from the tab when sz is empty. _startPoint is read before re-parenting, so it
		/// keeps the tab's location in its old container. _startTab is the creator if one is given,
		/// the tab itself unless restoring, and otherwise null.
		/// </summary>
		public DockingTabDragger(C1DockingTab o, Point p, CalviNixDock masterDock, bool restore = false, Size sz = default(Size), C1DockingTab creator = null)
		{
			_startPoint = o.Location;
			if (o.AutoHiding)
				o.AutoHiding = false;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			MinimumSize = new Size(50, 50);

			_sourceTab = o;
			_sourceTab.TextChanged += _sourceTab_TextChanged;
			Text = _sourceTab.Text;
			Control ac = _sourceTab.Parent;
			if (sz.IsEmpty)
			{
				_wtab = _sourceTab.Width;
				_htab = _sourceTab.Height;
			}
			else
			{
				_wtab = sz.Width;
				_htab = sz.Height;
			}
			// The tab is undocked while the client size is set from _wtab/_htab, then added and
			// set to Fill, so the form takes that size and the tab follows it.
			_sourceTab.Dock = DockStyle.None;
			var cs = new Size(_wtab, _htab);
			ClientSize = cs;
			Controls.Add(_sourceTab);
			_sourceTab.Dock = DockStyle.Fill;
			// The previous container is disposed only if it was another DockingTabDragger or a
			// TabDummyForm; a dock or other parent is left alone.
			DisposeParent(ac);
			Bounds = new Rectangle(p, new Size(_wtab, _htab));

			if (!_sourceTab.CanCloseTabs)
				ControlBox = false;

			DefineMaster(masterDock);
			StartTimer(true);
			CorrectOutlineModeIfNeed();
			_transparent = false;
			MaximizeBox = false;
			if (creator != null)
				_startTab = creator;
			else if (!restore)
				_startTab = o;
		}

		/// <summary>
		/// OutlineMode is static, so switching to Reversible here changes the outline mode for
		/// every dragger. It happens only for the OneNote style without Aero on an OS major version
		/// below 6.
		/// </summary>
		internal void CorrectOutlineModeIfNeed()
		{
			if (MasterDock.DockingStyle == DockingStyleEnum.OneNote && !MiscHelper.IsVistaAero() && Environment.OSVersion.Version.Major < 6)
			{
				OutlineMode = OutlineModeEnum.Reversible;
			}
		}

		internal void Float()
		{
			Float(new Point());
		}

		/// <summary>
		/// Nothing happens unless a master container exists and its docking manager's OnFloating
		/// returns true. base.Show is used here, which activates the window, unlike the
		/// non-activating Show below.
		/// </summary>
		internal void Float(Point location)
		{
			FloatingEventArgs floatingEventArgs = new FloatingEventArgs(_sourceTab);
			if (MasterContainer != null && DockingManagers.For(MasterContainer).OnFloating(floatingEventArgs))
			{
				ApplyFormStyle(floatingEventArgs);
				MoveToNewFloatingPlace(location);
				base.Show();
			}
		}

		/// <summary>
		/// _timer (100 ms) drives the focus-based show/hide and is started later by
		/// MoveToNewFloatingPlace when start is false; _timerKeys (50 ms) always runs.
		/// </summary>
		private void StartTimer(bool start)
		{
			_timer = new C1Timer();
			_timer.Interval = 100;
			_timer.Tick += _timerEventHandler;
			if (start)
				_timer.Start();
			_timerKeys = new C1Timer();
			_timerKeys.Interval = 50;
			_timerKeys.Tick += _timerKeysEventHandler;
			_timerKeys.Start();
		}

		/// <summary>
		/// If the dock has no form, this falls back to the first CalviNixDock in the active form.
		/// Being owned by the master form keeps this window above it, and without a master form it
		/// is made top-most.
		/// </summary>
		private void DefineMaster(CalviNixDock adock)
		{
			_sourceDock = adock;
			if (_sourceDock != null)
			{
				_master = adock.FindForm();
			}
			// The fallback also runs when a dock was given but is not on any form, and then
			// replaces _sourceDock with the first dock found in the active form.
			if (_sourceDock == null || _master == null)
			{
				Form activeForm = Form.ActiveForm;
				if (activeForm != null)
				{
					C1Stack docks = CalviNixDock.FindAllChildren(activeForm, typeof(CalviNixDock));
					if (docks.Count > 0)
					{
						_sourceDock = docks[0] as CalviNixDock;
						_master = activeForm;
					}
				}
			}
			Form f = MasterForm;
			if (f != null)
			{
				f.AddOwnedForm(this);
				// Clearing ActiveControl on the owner keeps its focused control from holding focus
				// while this window appears.
				f.ActiveControl = null;
			}
			else
			{
				BringToFront();
				TopMost = true;
			}
			if (_sourceDock != null)
			{
				// With no form found, the parent chain is walked to its top. _master becomes the
				// outermost ancestor, or the outermost ContainerControl if there is one, because
				// cc is overwritten at each container on the way up.
				if (_master == null)
				{
					ContainerControl cc = null;
					for (Control p = _sourceDock; p != null; p = p.Parent)
					{
						ContainerControl tcc = p as ContainerControl;
						if (tcc != null)
							cc = tcc;
						_master = p;
					}
					if (cc != null)
						_master = cc;
				}
				_allowFloat = _sourceDock.AllowFloat;
				// A Form does not accept a transparent BackColor, so any fully transparent dock
				// colour is replaced with SystemColors.Control.
				if (_sourceDock.BackColor == Color.Transparent ||
				    _sourceDock.BackColor.ToArgb() == 0 || _sourceDock.BackColor.A == 0)
					BackColor = SystemColors.Control;
				else
					BackColor = _sourceDock.BackColor;
				// Registers this dragger with the dock; Dispose removes it through
				// RemoveTabDragger.
				_sourceDock.AddTabDragger(this);
			}
		}

		/// <summary>
		/// Captures the mouse and sizes the outline from the hosting floating window when there is
		/// one. The start location is the tab parent's location mapped to screen through the
		/// grandparent. A press in a caption gives a negative e.Y, for example -12, which becomes a
		/// _diff.Y of 12.
		/// </summary>
		public void StartDrag(MouseEventArgs e)
		{
			Capture = true;
			_dragging = true;
			if (_sourceTab.Parent is DockingTabDragger)
			{
				_wtab = _sourceTab.Parent.Width;
				_htab = _sourceTab.Parent.Height;
			}
			else
			{
				_wtab = _sourceTab.Width;
				_htab = _sourceTab.Height;
			}

			Point po = _sourceTab.Location;
			if (_sourceTab.Parent != null)
			{
				po = _sourceTab.Parent.Location;
				if (_sourceTab.Parent.Parent != null)
				{
					po = _sourceTab.Parent.Parent.PointToScreen(po);
				}
			}

			_diff = new Point(e.X, e.Y);
			if (_diff.Y < 0)
				_diff.Y = -_diff.Y;
			_start = _sourceTab.PointToScreen(_diff);
			Location = new Point(po.X, po.Y);
			DrawOutlineBegin();
		}

		/// <summary>
		/// Hides Form.Show. It calls ShowWindow with 4 (commented SW_SHOWNOACTIVATE) so the window
		/// appears without taking focus from the form being dragged over.
		/// </summary>
		public void Show()
		{
			Win32.ShowWindow(Handle, 4/*SW_SHOWNOACTIVATE*/);
		}

		/// <summary>
		/// Only forms owned by the currently active form are checked. Matching draggers lose their
		/// dock reference so they stop using a dock that is going away.
		/// </summary>
		public static void ClearMasterDock(CalviNixDock dock)
		{
			Form activeForm = Form.ActiveForm;
			if (activeForm != null)
			{
				foreach (Form form in activeForm.OwnedForms)
				{
					if (form is DockingTabDragger)
					{
						DockingTabDragger tt = (DockingTabDragger)form;
						if (tt._sourceDock == dock)
							tt._sourceDock = null;
					}
				}
			}
		}

		/// <summary>
		/// Both timers are stopped and unhooked. If the tab is still hosted here, it is hidden and
		/// handed back to _sourceDock unless it is Dummy or the dock is disposed. Controls.Clear
		/// runs before base.Dispose, so the tab is not disposed along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_timer != null)
				{
					_timer.Tick -= _timerEventHandler;
					_timer.Stop();
				}

				if (_timerKeys != null)
				{
					_timerKeys.Tick -= _timerKeysEventHandler;
					_timerKeys.Stop();
				}
				
				_sourceTab.TextChanged -= _sourceTab_TextChanged;
				if (_sourceDock != null)
					_sourceDock.RemoveTabDragger(this);
				if (Controls.Count > 0)
				{
						
					if (!_sourceTab.Dummy && _sourceDock != null
					    && !_sourceDock.IsDisposed)
					{
                        _sourceTab.Visible = false;
						_sourceDock.Controls.Add(_sourceTab);
					}
					
					Controls.Clear();
					_sourceDock = null;
					_master = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The outline region needs a window handle, so it is applied here. It is applied only when
		/// the form is still transparent and the dock is missing or in OneNote style.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			bool fill = _sourceDock != null && _sourceDock.DockingStyle != DockingStyleEnum.OneNote;
			if (_transparent && !fill)
				SetRegion(_wtab, _htab, false, false);
		}

		/// <summary>
		/// During message 161 the event location is in screen coordinates, so it is converted
		/// first. A drag is armed only by the left button outside the client area, and only on a
		/// borderless form or above the client area (the caption).
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Point location = _ncButtonDown ? PointToClient(e.Location) : e.Location;
			if (e.Button != MouseButtons.Left)
				return;
			if (!ClientRectangle.Contains(location.X, location.Y) &&
			    (FormBorderStyle == FormBorderStyle.None || location.Y < 0))
			{
				_beginDrag = true;
				_endDragPoint = _beginDragPoint = location;
			}
		}

		/// <summary>
		/// True when either axis moves more than 5 px: (0,0) to (6,0) is far, while (0,0) to (5,5)
		/// is not.
		/// </summary>
		private static bool IsFar(Point p1, Point p2)
		{
			return Math.Abs(p1.X - p2.X) > 5 || Math.Abs(p1.Y - p2.Y) > 5;
		}

		/// <summary>
		/// Moves p only when the rectangle lies wholly beyond an edge of the working area of the
		/// screen containing p. For example, with a working-area top of 0 and r at Y -300 with
		/// height 200, the bottom is -100, so p.Y moves by +300.
		/// </summary>
		private Point ToWorkingArea(Point p, Rectangle r, Point diff)
		{
			Rectangle workingArea = Screen.FromPoint(p).WorkingArea;
			if (r.Bottom < workingArea.Top)
			{
				var top = workingArea.Top;
				p.Y = p.Y + top - r.Top;
				r.Y = top;
			}
			if (r.Top > workingArea.Bottom)
			{
				var bottom = workingArea.Bottom - r.Height;
				p.Y = p.Y + bottom - r.Top;
				r.Y = bottom;
			}
			if (r.Left > workingArea.Right)
			{
				var right = workingArea.Right - r.Width;
				p.X = p.X + right - r.Left;
				r.Y = right;
			}
			if (r.Right < workingArea.Left)
			{
				var left = workingArea.Left;
				p.X = p.X + left - r.Left;
				r.Y = left;
			}
			return p;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Recorded before any work, so a later modifier-key change can replay exactly this
			// move.
			_lastMouseEventArgs = e;
			_lastModifierKeys = Control.ModifierKeys;
			base.OnMouseMove(e);
			// Once the pointer leaves the 5 px slop, a new proxy dragger is built and takes over
			// the drag through StartDrag; this window keeps its own state.
			if (_beginDrag && IsFar(_beginDragPoint, new Point(e.X, e.Y)))
			{
				_beginDrag = false;
				DockingTabDragger tt = new DockingTabDragger(_sourceTab, _sourceDock, _startTab, _startPoint);
				tt.StartDrag(e);
			} else
			{
				Point e1 = PointToScreen(new Point(e.X, e.Y));
				if (_dragging)
				{
					_endDragPoint = e1;
					// The free-floating outline keeps the cursor at the same offset inside the tab
					// it had when the drag began.
					Rectangle r = new Rectangle(e1.X - _diff.X, e1.Y - _diff.Y,
						_wtab, _htab);
					_endDragPoint = ToWorkingArea(_endDragPoint.Value, r, _diff);
					r = new Rectangle(_endDragPoint.Value.X - _diff.X, _endDragPoint.Value.Y - _diff.Y,
						_wtab, _htab);
					// Compares squared distances from the start: true when this point is at least
					// as far from the start as the previous one, meaning the cursor is not moving
					// back toward it.
					_movedFromStartPoint = Distance(e1, _start) >= Distance(_prev, _start);
					_prev = e1;
					// In this branch CanDropOnNewPlace draws its own outline when it returns true;
					// only on false is the plain floating outline drawn here.
					if (_sourceDock == null || _sourceDock.DockingStyle == DockingStyleEnum.OneNote)
					{
						if (_sourceDock == null || !CanDropOnNewPlace(e1))
						{
							_overDock = null;
							_overTab = null;
							DrawOutline(r, false);
						}
					}
					else
					{
						// Holding the tab's DockPreventModifierKey turns off all docking: both
						// anchor windows are laid out with no target and only the floating outline
						// is drawn.
						if ((Control.ModifierKeys & _sourceTab.DockPreventModifierKey) != 0)
						{
							DockingTabWindowMaster.UpdateLayout();
							DockingTabWindowHelper.UpdateLayout();
							_overDock = null;
							_overTab = null;
							DrawOutline(r, false);
							return;
						}

						_overTab = GetDockingTabAtPoint(e1);
						CalviNixDock docking = GetCommandDockAtPoint(e1);
						if (docking == null)
							docking = _sourceDock;

						// A dock whose parent's client area does not contain the cursor is
						// dropped, so the master window gets no dock target.
						Point pp1 = docking.Parent.PointToClient(e1);
						Point pp2 = e1;

						if (!docking.Parent.ClientRectangle.Contains(pp1))
							docking = null;

						DockingTabWindowMaster.UpdateLayout(docking);
						DockingTabWindowHelper.UpdateLayout(_overTab);
						Anchors anchors = DockingTabWindowMaster.GetEnabledAnchors() |
						                  DockingTabWindowHelper.GetEnabledAnchors();
						// The docking manager may narrow the set of anchors both windows offer
						// before each window keeps only its own share of the result.
						if (MasterContainer != null)
							anchors = DockingManagers.For(MasterContainer)
								.QueryEnabledAnchors(_sourceTab, _sourceTab.SelectedTab, pp2, docking,
									_overTab, anchors);
						Anchors anchorsMaster = DockingTabWindowMaster.GetEnabledAnchors() & anchors;
						Anchors anchorsHelper = DockingTabWindowHelper.GetEnabledAnchors() & anchors;
						DockingTabWindowMaster.UpdateAnchors(anchorsMaster);
						DockingTabWindowHelper.UpdateAnchors(anchorsHelper);
						// The master receives the cursor in the dock parent's client coordinates,
						// and the helper receives it in the target tab's own coordinates.
						MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks, pp1.X, pp1.Y, e.Delta);
						DockingTabWindowMaster.OnDraggerMove(ee);
						if (_overTab != null)
						{
							pp1 = _overTab.PointToClient(pp2);
							ee = new MouseEventArgs(e.Button, e.Clicks, pp1.X, pp1.Y, e.Delta);
							DockingTabWindowHelper.OnDraggerMove(ee);
						}

						// A highlight on the helper window wins over one on the master when
						// choosing the outline rectangle and the dock style.
						Rectangle rectangle =
							DockingTabWindowHelper.Highlight != HighligntedAnchor.Nowhere
								? DockingTabWindowHelper.GetOutlineRectangle(_sourceTab.Width, _sourceTab.Height)
								: DockingTabWindowMaster.GetOutlineRectangle(_sourceTab.Width, _sourceTab.Height);
						DockStyle ajk = DockingTabWindowHelper.Highlight != HighligntedAnchor.Nowhere
							? DockingTabWindowHelper.GetHighligntedDockStyle()
							: DockingTabWindowMaster.GetHighligntedDockStyle();
						// An outline at the target is drawn only when some anchor is highlighted
						// and the manager's CanDrop agrees. The tab-shaped outline is used only
						// for the helper's CenterCenter anchor.
						if (DockingTabWindowHelper.Highlight != HighligntedAnchor.Nowhere ||
						    DockingTabWindowMaster.Highlight != HighligntedAnchor.Nowhere)
							if (DockingManagers.For(docking).CanDrop(docking, _overTab,
								rectangle, ajk,
								_sourceTab, _sourceTab.SelectedTab))
							{
								bool tab = (DockingTabWindowHelper.Highlight != HighligntedAnchor.Nowhere &&
								            (DockingTabWindowHelper.Highlight ==
								             HighligntedAnchor.CenterCenter));
								DrawOutline(rectangle, tab);
							}
							else
							{
								_overDock = null;
								_overTab = null;
								DrawOutline(r, false);
							}
						else

						{
							_overDock = null;
							_overTab = null;
							DrawOutline(r, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// The drop point is the window's top-left corner: the last clamped drag point, or the
		/// release point, minus _diff. The anchor windows are hidden even when no drag was active.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_beginDrag = false;
			if (_dragging)
			{
				_dragging = false;
				Point p = _endDragPoint ?? PointToScreen(new Point(e.X, e.Y));
				p.Offset(-_diff.X, -_diff.Y);
				DrawOutlineEnd();
				// Mouse capture is kept when Aero is detected; elsewhere it is released before the
				// drop is processed.
				if (!MiscHelper.IsVistaAero())
					Capture = false;
				if (_sourceDock != null && _sourceDock.DockingStyle != DockingStyleEnum.OneNote)
					DropFloatingDockingTabVs2005(p);
				else DropFloatingDockingTab(p);
			}
			DockingTabWindowMaster.Hide();
			DockingTabWindowHelper.Hide();
		}

		/// <summary>
		/// During a drag the outline code changes Bounds, and those changes must not overwrite the
		/// floating size kept in _wtab/_htab.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (!_dragging)
			{
				_wtab = Width;
				_htab = Height;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Compared after the switch: any change of WindowState while handling a message
			// disarms a pending drag.
			FormWindowState state = WindowState;
			const int WM_NCHITTEST = 132;
			const int HTCLIENT = 1;
			const int HTCAPTION = 2;
			switch (m.Msg)
			{
				// With Aero and a cursor that is not a sizing arrow, message 162 is handled twice:
				// first as 514, then as itself. Ending in a maximized state disarms the drag.
				case (162): 
					if (MiscHelper.IsVistaAero() && Cursor.Current != Cursors.SizeNESW && Cursor.Current != Cursors.SizeNS
					    && Cursor.Current != Cursors.SizeNWSE && Cursor.Current != Cursors.SizeWE)
					{
						m.Msg = 514;
						base.WndProc(ref m);
						m.Msg = 162;
						base.WndProc(ref m);
						if (WindowState == FormWindowState.Maximized)
						{
							_beginDrag = false;
						}
					}
					break;
				// _ncButtonDown is true only while base handling runs, so OnMouseDown knows its
				// coordinates are in screen space. Under Aero the message is first passed as 513,
				// with the original Result kept.
				case (161):
					_ncButtonDown = true;
					if (MiscHelper.IsVistaAero() && Cursor.Current != Cursors.SizeNESW && Cursor.Current != Cursors.SizeNS
					    && Cursor.Current != Cursors.SizeNWSE && Cursor.Current != Cursors.SizeWE)
					{
						m.Msg = 513;
						var r = m.Result;
						base.WndProc(ref m);
						m.Result = r;
						m.Msg = 161;
						if (WindowState == FormWindowState.Maximized)
						{
							_beginDrag = false;
						}
					}
					base.WndProc(ref m);
					_ncButtonDown = false;
					break;
				// Messages 163 and 515 send the tab back through Restore unless the window is
				// maximized.
				case (163):
				case (515):
					if (WindowState != FormWindowState.Maximized)
						Restore();
					else
						base.WndProc(ref m);
					break;
				// Reporting the caption as client area stops the system's own caption move, so
				// caption presses reach this form's mouse handlers.
				case (WM_NCHITTEST):
					base.WndProc(ref m);
					if (m.Result == (IntPtr)HTCAPTION)
						m.Result = (IntPtr)HTCLIENT;
					break;
				// Message 123 is passed on only when WParam names a window other than this one.
				case (123):
					if (m.HWnd != m.WParam)
						base.WndProc(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
			if (state != WindowState)
				_beginDrag = false;
		}

		/// <summary>
		/// Only user-initiated closes are intercepted. A window hosting a single docking tab is
		/// never closed directly; its visible pages are hidden or closed instead, each according to
		/// its CloseTabBehavior.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			_dragging = false;
			_beginDrag = false;
			if (e is FormClosingEventArgs &&
			    ((FormClosingEventArgs) e).CloseReason != CloseReason.UserClosing)
			{
				base.OnClosing(e);
				return;
			}

			if (Controls.Count == 1 && Controls[0] is C1DockingTab)
			{
				bool closeSingleTab = MasterContainer != null && DockingManagers.For(MasterContainer).CloseSingleTab;
				C1DockingTab tab = (C1DockingTab) Controls[0];
				// With CloseSingleTab only the selected page is handled, and the form stays open
				// for the remaining pages.
				if (closeSingleTab && tab.SelectedTab != null && tab.SelectedTab.TabVisible)
				{
					C1DockingTabPage page = tab.SelectedTab;
					if (page.CloseTabBehavior == CloseTabBehaviorEnum.HideTab)
						page.TabVisible = false;
					else
						tab.Close(page);
					e.Cancel = true;
					return;
				}

				// ToList takes a snapshot because Close can change TabPages during the loop;
				// TabVisible is checked again because handling one page may change another.
				foreach (var page in tab.TabPages.Cast<C1DockingTabPage>().Where(x => x.TabVisible).ToList())
				{
					if (page.TabVisible)
					{
						if (page.CloseTabBehavior == CloseTabBehaviorEnum.HideTab)
							page.TabVisible = false;
						else
							tab.Close(page);
					}
				}
				e.Cancel = true;
				return;
			}
			base.OnClosing(e);
		}

		/// <summary>
		/// Applies only when the tab is still hosted here and is not its own RootCreator. Each page
		/// raises its closed event and is recorded with the root creator.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (_sourceTab.Parent == this && _sourceTab != _sourceTab.RootCreator)
			{
				foreach (C1DockingTabPage page in _sourceTab.TabPages)
				{
					_sourceTab.OnTabPageClosed(new TabPageEventArgs(page));
					_sourceTab.RootCreator.AddClosed(page);
				}
			}

			base.OnClosed(e);
		}

		/// <summary>
		/// Drop handling for non-OneNote styles, led by the anchor highlights left by the last
		/// mouse move: merge into a tab, split a tab, dock to a side of a dock, or float, with
		/// Restore when floating is refused.
		/// </summary>
		private void DropFloatingDockingTabVs2005(Point screenPt)
		{
			// Merge branch, taken only when _overTab is set.
			if ((DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterCenter
			    || DockingTabWindowHelper.Highlight == HighligntedAnchor.OnlyCenterCenter) && _overTab != null)
			{
				//add tab to existed
				Control oldTabCont = _sourceTab.Parent;
				CalviNixDock oldDock = _sourceTab.MasterDock;

				_sourceTab.Parent.SuspendLayout();
				_overTab.Parent.SuspendLayout();

				// Selection-change events on both tabs and painting of the target are suspended
				// while pages move, and resumed in reverse order at the end.
				_sourceTab.SuspendSelectedIndexChanged();
				_overTab.SuspendSelectedIndexChanged();
				_overTab.BeginUpdate();

				if (!_overTab.Visible && _overTab.Parent is CalviNixDock)
				{
					_overDock = _overTab.Parent as CalviNixDock;
					_overTab.Visible = true;
					_overDock.UpdateLayout(_overTab, new Point(0, 0));
				}

				if (_overTab.ImageList == null)
					_overTab.ImageList = _sourceTab.ImageList;

				int start = -1;
				int n = _overTab.TabPages.Count;
                C1DockingTabPage oldPage = _sourceTab.SelectedTab;
				_sourceTab.BeginUpdate();
				// Pages are taken from the end and each is inserted at the original count n, which
				// keeps their order. For example, source [A,B,C] into target [X] gives [X,C], then
				// [X,B,C], then [X,A,B,C].
				for (int i = _sourceTab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage page = _sourceTab.TabPages[i];

					// When the image lists differ, the page's image is copied out of the source
					// list so its index does not point into the target's list.
					if (_overTab.ImageList != _sourceTab.ImageList && page.ImageIndex >= 0)
					{
						Image image = _sourceTab.ImageList.Images[page.ImageIndex];
						page.ImageIndex = -1;
						page.Image = image;
					}
					_sourceTab.TabPages.RemoveAt(i);

					_overTab.TabPages.Insert(n, page);
					if (start == -1)
						start = _overTab.TabPages.Count - 1;
				}
				_sourceTab.EndUpdate();
				_sourceTab.Parent.ResumeLayout();
                // The emptied source tab goes back to its old dock hidden, so it can be reused; a
                // Dummy tab, or one with no dock, is disposed.
                if (oldDock != null && !_sourceTab.Dummy)
				{
					oldDock.SuspendLayout();
                    oldDock.Controls.Add(_sourceTab);
                    _sourceTab.Visible = false;
					oldDock.ResumeLayout(true);
				}
                else _sourceTab.Dispose();

				DisposeParent(oldTabCont);

				_overTab.TabPages.CaptionVisible(_overTab.ShowCaption);
				_overTab.EndUpdate();
				_overTab.Parent.ResumeLayout(true);
				// A docked target that is the only child of its parent is sized to fill the
				// parent's client area.
				if (_overTab.Docking)
				{
					if (_overTab.Parent.Controls.Count == 1)
						_overTab.Size= _overTab.Parent.ClientSize;
				}

				_overTab.ResumeSelectedIndexChanged();
				_sourceTab.ResumeSelectedIndexChanged();
				// The page that was selected in the source stays selected after the merge.
				if (oldPage != null)
					_overTab.SelectedTab = oldPage;
				_overTab.Focus();
				_overTab.ScrollToSelectedTab();
				Dispose();
			}
			else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterUp
			         || DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterDown
			         || DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterLeft
			         || DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterRight)
			{
				// The target's bounds are halved along the chosen side. For example, a target at
				// (0,0,200,100) with CenterUp gives the source (0,0,200,50) and moves the target
				// to Y 50 with height 50; CenterRight gives the target width 100 and the source X
				// 100.
				Control parentControl = _overTab.Parent;
				Control oldTabCont = _sourceTab.Parent;
				//remove from last position
				_sourceTab.Parent = null;
				//apppend tab for drop into parent collection
				parentControl.SuspendLayout();
				_sourceTab.Dock = DockStyle.None;
				Rectangle r = _overTab.Bounds;
				if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterUp)
				{
					r.Height = r.Height/2;
					_sourceTab.Bounds = r;
					_overTab.Top = _overTab.Bounds.Y + r.Height;
					_overTab.Height = _overTab.Height - r.Height;
				}
				else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterDown)
				{
					r.Height = r.Height/2;
					_overTab.Height = _overTab.Height - r.Height;
					r.Y = r.Y + _overTab.Height;
					_sourceTab.Bounds = r;
				}
				else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterLeft)
				{
					r.Width = r.Width/2;
					_sourceTab.Bounds = r;
					r.X = r.X + r.Width;
					_overTab.Left = _overTab.Left + r.Width;
					_overTab.Width = _overTab.Width - r.Width;
				}
				else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterRight)
				{
					r.Width = r.Width/2;
					_overTab.Width = _overTab.Width - r.Width;
					r.X = r.X + _overTab.Width;
					_sourceTab.Bounds = r;
				}
				parentControl.Controls.Add(_sourceTab);
				_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
				_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
                if (_sourceTab.CanAutoHide)
                    _sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
				parentControl.ResumeLayout(true);
				DisposeParent(oldTabCont);
				Dispose();
			}
			else if (DockingTabWindowMaster.Highlight != HighligntedAnchor.Nowhere)
			{
				// The dock the master window reports is used, falling back to the source dock.
				// Side anchors find or create an edge dock, the centre anchors a Fill dock, and if
				// none is found the dock itself is used.
				CalviNixDock mod = DockingTabWindowMaster.OverDock;
				if (mod == null)
					mod = _sourceDock;
				if (mod != null)
				{
					CalviNixDock cmDock = null;
					if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Up)
						cmDock = mod.FindOrCreateDock(DockStyle.Top, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Down)
						cmDock = mod.FindOrCreateDock(DockStyle.Bottom, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Left)
						cmDock = mod.FindOrCreateDock(DockStyle.Left, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Right)
						cmDock = mod.FindOrCreateDock(DockStyle.Right, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.OnlyCenterCenter
							 || DockingTabWindowMaster.Highlight == HighligntedAnchor.CenterCenter)
						cmDock = mod.FindOrCreateDock(DockStyle.Fill, false);
					if (cmDock == null)
					{
						cmDock = mod;
					}
					Control oldTabCont = _sourceTab.Parent;

					cmDock.Parent.SuspendLayout();
					cmDock.SuspendLayout();
					_sourceTab.SuspendLayout();
					_sourceTab.Dock = DockStyle.None;

					// The outline is computed in screen coordinates and converted to the target
					// dock's client coordinates to place the tab.
					Rectangle pos = DockingTabWindowMaster.GetOutlineRectangle(Width, Height);
					pos = cmDock.RectangleToClient(pos);
					cmDock.Controls.Add(_sourceTab);
					// WinForms docks controls from the back of the z-order first. Edge docks are
					// therefore sent back and a Fill dock brought forward, and other non-Fill
					// docks that are not DockingTabsOnly are pushed back as well.
					if (cmDock.Dock != DockStyle.Fill)
						cmDock.SendToBack();
					else
						cmDock.BringToFront();
					foreach (Control control in cmDock.Parent.Controls)
					{
						CalviNixDock cm = control as CalviNixDock;
						if (cm != null)
							if (cm.Dock != DockStyle.Fill && cm.ContainerStyle != ContainerEnum.DockingTabsOnly)
								cm.SendToBack();
					}
					_sourceTab.Bounds = pos;
					CorrectLayout(cmDock.Parent);
					_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
					_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
                    if (_sourceTab.CanAutoHide)
                        _sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
					_sourceTab.ResumeLayout();
					cmDock.UpdateLayout(_sourceTab, _sourceTab.Location);
					cmDock.ResumeLayout(true);
					cmDock.Parent.ResumeLayout();
					DisposeParent(oldTabCont);
				}
				_sourceTab.Focus();
				Dispose();
			}
			else
			{
				//form float
				FloatingEventArgs floatingEventArgs = new FloatingEventArgs(_sourceTab);
				// Floating is refused when the dock forbids it, no master container exists, or the
				// manager's OnFloating returns false; the tab then goes back where it started.
				if (!_allowFloat || MasterContainer == null ||
				    !DockingManagers.For(MasterContainer).OnFloating(floatingEventArgs))
				{
					Restore();
					return;
				}
				ApplyFormStyle(floatingEventArgs);
				MoveToNewFloatingPlace(screenPt);
			}
		}

		/// <summary>
		/// Picks menus, ribbons, top/bottom status strips and bars (matched by type-name text) and
		/// tool-bar docks, then sends each to the back. Tool-bar docks are inserted first and so
		/// sent back first, which leaves the menu-like controls behind them, at the outermost edge.
		/// </summary>
		private void CorrectLayout(Control form)
		{
			List<Control> list = new List<Control>();
			foreach (Control control in form.Controls)
			{
				CalviNixDock cd = control as CalviNixDock;
				bool toolBarDock = cd != null && cd.IsToolBarDock;
				if (control.GetType().Name.Contains("Menu")
				    || control.GetType().Name.Contains("Ribbon")
				    || (control is StatusStrip && (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom))
				    || (control.GetType().Name.Contains("StatusBar")
				        && (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom))
				    || toolBarDock)
					if (toolBarDock)
						list.Insert(0, control);
					else
						list.Add(control);
			}
			foreach (Control control in list)
			{
				control.SendToBack();
			}
		}

		/// <summary>
		/// Owned forms are released first so they are not taken down with the disposed form.
		/// Containers of any other type are left untouched.
		/// </summary>
		private void DisposeParent(Control c)
		{
			if (c is DockingTabDragger || c is TabDummyForm)
			{
				Form f = (Form) c;
				while (f.OwnedForms.Length > 0)
					f.RemoveOwnedForm(f.OwnedForms[0]);
				c.Dispose();
			}
		}

		/// <summary>
		/// Drop handling for the OneNote style or a missing dock. It uses the _overDock/_overTab
		/// chosen by CanDropOnNewPlace: place the tab in a dock, merge its pages into a tab, or
		/// float.
		/// </summary>
		private void DropFloatingDockingTab(Point screenPt)
		{
			// A target dock holding exactly one docking tab whose pages are all hidden is treated
			// as a merge into that tab rather than a dock placement.
			if (_overDock != null && _overDock != _sourceTab.Parent
			    && _overDock.Controls.Count == 1 && _overDock.Controls[0] is C1DockingTab)
			{
				C1DockingTab tabr = (C1DockingTab) _overDock.Controls[0];
				bool tab = true;
				foreach (object page in tabr.TabPages)
				{
					if (((C1DockingTabPage) page).TabVisible)
					{
						tab = false;
						break;
					}
				}
				if (tab)
				{
					_overDock = null;
					_overTab = tabr;
				}
			}
			if (_overDock != null)
			{
				// The tab's new bounds are this window's location in the dock's client
				// coordinates, with negative X or Y clamped to 0.
				Rectangle r = new Rectangle(_overDock.PointToClient(Location),
					ClientSize);

				if (_overDock != _sourceTab.Parent)
				{
					_sourceTab.Dock = DockStyle.None;
					if (r.Left < 0)
						r.X = 0;
					if (r.Top < 0)
						r.Y = 0;
					Control oldTabCont = _sourceTab.Parent;
					_overDock.SuspendLayout();
					// When the target dock sits inside the dragged tab itself, it is first moved
					// to the source dock's parent so the tab is not added into its own descendant.
					if (_overDock.Parent != null && _overDock.Parent.Parent != null && _overDock.Parent.Parent == _sourceTab)
					{
						_overDock.Parent = _sourceDock.Parent;
					}
					_sourceTab.Parent = null;
					_sourceTab.Bounds = r;
					_overDock.Controls.Add(_sourceTab);
					_overDock.ResumeLayout(true);
					CorrectLayout(_overDock.Parent);
					_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
					_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
                    if (_sourceTab.CanAutoHide)
                        _sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
					DisposeParent(oldTabCont);
				}
				else
				{
					_overDock.SuspendLayout();
					_sourceTab.Bounds = r;
					_overDock.UpdateLayout(_sourceTab, r.Location);
					_overDock.ResumeLayout(true);
				}
				_sourceTab.Focus();
                Dispose();
			}
			else if (_overTab != null)
			{
				Control oldTabCont = _sourceTab.Parent;
				CalviNixDock docking = _sourceTab.MasterDock;

				_sourceTab.Parent.SuspendLayout();
				_overTab.Parent.SuspendLayout();

				_overTab.SuspendSelectedIndexChanged();
				
				_sourceTab.SuspendSelectedIndexChanged();
				if (!_overTab.Visible && _overTab.Parent is CalviNixDock)
				{
					_overDock = _overTab.Parent as CalviNixDock;
					_overTab.Visible = true;
					_overDock.UpdateLayout(_overTab, new Point(0, 0));
				}

				int start = -1;
				int n = _overTab.TabPages.Count;
				if (_overTab.ImageList == null)
					_overTab.ImageList = _sourceTab.ImageList;
                C1DockingTabPage oldPage = _sourceTab.SelectedTab;
				_sourceTab.BeginUpdate();
				// Labels are saved before the pages move and restored afterwards, within the same
				// BeginUpdate/EndUpdate span.
				Dictionary<Control, Point> labels = _sourceTab.SaveLabels();
				for (int i = _sourceTab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage page = _sourceTab.TabPages[i];
					if (_overTab.ImageList != _sourceTab.ImageList && page.ImageIndex >= 0)
					{
						Image image = _sourceTab.ImageList.Images[page.ImageIndex];
						page.ImageIndex = -1;
						page.Image = image;
					}
					_sourceTab.TabPages.RemoveAt(i);
					// If a moving page contains the target tab's dock, that dock is taken out and
					// the target tab is moved into the source dock, so the target is not carried
					// inside the page being inserted into it.
					if (page.Controls.Contains(_overTab.MasterDock))
					{
						page.Controls.Remove(_overTab.MasterDock);
						_sourceDock.Controls.Add(_overTab);
					}
					_overTab.TabPages.Insert(n, page);
					if (start == -1)
						start = _overTab.TabPages.Count - 1;
				}
				_sourceTab.RestoreLabels(labels);
				_sourceTab.EndUpdate();
				_sourceTab.Parent.ResumeLayout();
				if (docking != null && !_sourceTab.Dummy)
				{
					docking.SuspendLayout();
					docking.Controls.Add(_sourceTab);
					_sourceTab.Visible = false;
					docking.ResumeLayout(true);
				}
				else
					_sourceTab.Dispose();
				
				DisposeParent(oldTabCont);

				_overTab.TabPages.CaptionVisible(_overTab.ShowCaption);
				_overTab.EndUpdate();
				_overTab.Parent.ResumeLayout(true);
				if (_overTab.Docking)
				{
					if (_overTab.Parent.Controls.Count == 1)
						_overTab.Size = _overTab.Parent.ClientSize;
				}

				_overTab.ResumeSelectedIndexChanged();
				_sourceTab.ResumeSelectedIndexChanged();
				if (oldPage != null)
					_overTab.SelectedTab = oldPage;
				_overTab.Focus();
				_overTab.ScrollToSelectedTab();
				Dispose();
			}
			else
			{
				FloatingEventArgs floatingEventArgs = new FloatingEventArgs(_sourceTab);
				if (!_allowFloat || MasterContainer == null ||
				    !DockingManagers.For(MasterContainer).OnFloating(floatingEventArgs))
				{
					Restore();
					return;
				}
				ApplyFormStyle(floatingEventArgs);
				MoveToNewFloatingPlace(screenPt);
			}
		}

		/// <summary>
		/// Changing FormBorderStyle can change the outer size, so Size is captured first and put
		/// back afterwards. The minimize box is always turned off.
		/// </summary>
		internal void ApplyFormStyle(FloatingEventArgs floatingEventArgs)
		{
			Size size = Size;
			FormBorderStyle = floatingEventArgs.FormBorderStyle;
			MaximizeBox = floatingEventArgs.MaximizeBox;
			MinimizeBox = false;
			Size = size;
		}

		/// <summary>
		/// Does nothing if the tab is already hosted here. Otherwise it ends transparency and
		/// resets the region, then adopts the tab filled and starts the visibility timer. It also
		/// disposes any old floating container and notifies the manager that a floating window was
		/// created.
		/// </summary>
		private void MoveToNewFloatingPlace(Point screenPt)
		{
			SuspendLayout();
			if (_sourceTab.Parent != this)
			{
				_transparent = false;
				Control oldTabCont = _sourceTab.Parent;
				_sourceTab.Dock = DockStyle.None;
				if (_timer != null)
					_timer.Start();
				ResetRegion();
				// Coming from another floating form, the outer bounds are set from the saved size.
				// Coming from a dock, the client size is set instead, and the old parent gets
				// focus back.
				if (oldTabCont is DockingTabDragger || oldTabCont is TabDummyForm)
					Bounds = new Rectangle(screenPt, new Size(_wtab, _htab));
				else
				{
					Location = screenPt;
					ClientSize = new Size(_wtab, _htab);
					if (oldTabCont != null)
						oldTabCont.Focus();
				}
				Controls.Add(_sourceTab);
				_sourceTab.Dock = DockStyle.Fill;
				_sourceTab.Refresh();
				Show();
				DisposeParent(oldTabCont);
				if (_sourceTab.SelectedTab == null)
					_sourceTab.SelectedIndex = 0;
				_sourceTab.Focus();
				ContainerControl rootContainer = MasterContainer;
				if (rootContainer != null)
					DockingManagers.For(rootContainer)
						.OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(this));
			}
			ResumeLayout();
		}

		/// <summary>
		/// During a drag the region is the outline inset by half the line width; for example, width
		/// 4 with 200x100 gives CalcOutline(2,2,196,96). With fill set it is the filled polygon;
		/// otherwise it is the union of a band for each edge, including the closing edge. Outside a
		/// drag it is the whole rectangle.
		/// </summary>
		private void SetRegion(int w, int h, bool showTab, bool fill)
		{
			Region newRegion;
			if (_dragging)
			{
				Point[] pp = CalcOutline(s_outlineWidth/2, s_outlineWidth/2,
					w - s_outlineWidth, h - s_outlineWidth, showTab);
				newRegion = new Region();
				newRegion.MakeEmpty();
				if (fill)
				{
					System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
					p.AddPolygon(pp);
					newRegion.Union(p);
				}
				else
				{
					for (int i = 0; i < pp.Length - 1; i++)
					{
						newRegion.Union(GetLineRect(pp[i], pp[i + 1]));
					}
					newRegion.Union(GetLineRect(pp[pp.Length - 1], pp[0]));
				}
			}
			else
			{
				newRegion = new Region(new Rectangle(0, 0, w, h));
			}
			using (Graphics g = CreateGraphics())
			{
				// The Region is replaced only when the shape changed; an equal new region is
				// disposed rather than assigned.
				if (!(newRegion.Equals(_oldRegion, g)))
				{
					_oldRegion = newRegion;
					Region = newRegion;
				}
				else
				{
					newRegion.Dispose();
				}
			}
		}

		/// <summary>
		/// Searches the source dock's form first, then every floating dragger it owns that hosts
		/// exactly one control. The first dock found under the point is returned.
		/// </summary>
		private CalviNixDock GetCommandDockAtPoint(Point p)
		{
			Form mainForm = null;
			if (_sourceDock != null)
				mainForm = _sourceDock.FindForm();
			if (mainForm == null)
				return null;
			Control control = GetDockAtPoint(mainForm, p);
			if (control != null)
				return control as CalviNixDock;
			foreach (Form form in mainForm.OwnedForms)
			{
				if (form is DockingTabDragger && form.Controls.Count == 1)
				{
					control = GetDockAtPoint(form, p);
					if (control != null)
						return control as CalviNixDock;
				}
			}
			return null;
		}

		/// <summary>
		/// Floating draggers are searched first, and the one activated most recently wins. Its
		/// window is then placed directly below this dragger in the z-order, without moving or
		/// activating it, so the outline stays on top. The main form is searched only if no
		/// floating tab matched.
		/// </summary>
		private C1DockingTab GetDockingTabAtPoint(Point p)
		{
			Form mainForm = null;
			if (_sourceDock != null)
				mainForm = _sourceDock.FindForm();
			if (mainForm == null)
				return null;
			Control foundDT = null;
			DateTime latestActivation = DateTime.MinValue;

			foreach (Form form in mainForm.OwnedForms)
				if (form is DockingTabDragger && form.Controls.Count == 1)
				{
					Control found = GetControlAtPoint(form, p);
					if (found != null && ((DockingTabDragger) form).ActivatedOn > latestActivation)
					{
						foundDT = found;
						latestActivation = ((DockingTabDragger) form).ActivatedOn;
					}
				}
			if (foundDT != null)
			{
				Form foundForm = foundDT.FindForm();
				if (foundForm != null)
					Win32.SetWindowPos(foundForm.Handle, Handle,
						foundForm.Left, foundForm.Top, foundForm.Width, foundForm.Height,
						SWP.NOMOVE | SWP.NOSIZE | SWP.NOACTIVATE | SWP.SHOWWINDOW);
				return foundDT as C1DockingTab;
			}
			
			if ((foundDT = GetControlAtPoint(mainForm, p)) != null)
				return foundDT as C1DockingTab;
			return null;
		}

		/// <summary>
		/// Descends into the first visible child whose bounds contain the point and returns
		/// whatever that descent returns. Only a docking tab that is not the source, is floating or
		/// docking, and is Locked counts as a hit; MdiClient is not entered.
		/// </summary>
		private Control GetControlAtPoint(Control parent, Point p)
		{
			Point pp = parent.PointToClient(p);
			foreach (Control control in parent.Controls)
			{
				if (control.Visible && control.Bounds.Contains(pp))
				{
					if (control is C1DockingTab)
					{
						C1DockingTab tc = (C1DockingTab) control;
						if (tc != _sourceTab && (tc.Floating || tc.Docking) && tc.Locked)
							return control;
					}
					if (!(control is MdiClient) && control.Controls.Count > 0)
					{
						return GetControlAtPoint(control, p);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same first-hit descent as GetControlAtPoint, but stops at any CalviNixDock.
		/// </summary>
		private Control GetDockAtPoint(Control parent, Point p)
		{
			Point pp = parent.PointToClient(p);
			foreach (Control control in parent.Controls)
			{
				if (control.Visible && control.Bounds.Contains(pp))
				{
					if (control is CalviNixDock)
						return control;
					if (!(control is MdiClient) && control.Controls.Count > 0)
					{
						return GetDockAtPoint(control, p);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Squared Euclidean distance with no square root, enough for comparing distances: (0,0) to
		/// (3,4) gives 25.
		/// </summary>
		private int Distance(Point p1, Point p2)
		{
			return (int) (Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
		}

		private void _sourceTab_TextChanged(object sender, EventArgs e)
		{
			Text = _sourceTab.Text;
		}

		private void ResetRegion()
		{
			Region = new Region();
		}

		/// <summary>
		/// Goes back into _startTab when it is still hosted in a dock or another dragger, merging
		/// the pages as on a drop. Otherwise the tab returns to the source dock at _startPoint.
		/// </summary>
		private void Restore()
		{
			_overDock = _sourceDock;
			if (_startTab != null
			    && _startTab.Parent != this
			    && (_startTab.Parent is CalviNixDock || _startTab.Parent is DockingTabDragger))
			{
				_overTab = _startTab;
				_overDock = null;
			}
			else
				_overTab = null;
			if (_overDock != null)
			{
				if (_overDock != _sourceTab.Parent)
				{
					_overDock.SuspendLayout();

					_sourceTab.SuspendLayout();
					_sourceTab.Dock = DockStyle.None;
					// The saved start point is reused with the current client size, and negative
					// coordinates are clamped to 0.
					var r = new Rectangle(_startPoint, ClientSize);
					if (r.Left < 0)
						r.X = 0;
					if (r.Top < 0)
						r.Y = 0;
					Control oldTabCont = _sourceTab.Parent;

					_overDock.Controls.Add(_sourceTab);
					// Horizontal docks test the top and vertical docks test the left edge; past 24
					// px, the tab goes into Band1Controls.
					if (_overDock.Horizontal && r.Top > HiddenTabsHeight || !_overDock.Horizontal && r.Left > HiddenTabsHeight)
					{
						((ILayoutable) _overDock).Band1Controls.Add(_sourceTab);
					}
					_sourceTab.Bounds = r;
					_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
					_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
                    if (_sourceTab.CanAutoHide)
                        _sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);

					_sourceTab.ResumeLayout();

					_overDock.UpdateLayout(_sourceTab, _sourceTab.Location);
					_overDock.ResumeLayout();
					DisposeParent(oldTabCont);

				}
                Hide();
                Dispose();
				_sourceTab.Focus();
				_sourceTab.Invalidate();
			}
			else if (_overTab != null)
			{
				Control oldTabCont = _sourceTab.Parent;
				CalviNixDock docking = _sourceTab.MasterDock;

				_sourceTab.Parent.SuspendLayout();
				_overTab.Parent.SuspendLayout();

				_overTab.SuspendSelectedIndexChanged();
				_sourceTab.SuspendSelectedIndexChanged();
				if (!_overTab.Visible && _overTab.Parent is CalviNixDock)
				{
					_overDock = _overTab.Parent as CalviNixDock;
					_overTab.Visible = true;
					_overDock.UpdateLayout(_overTab, new Point(0, 0));
				}

				if (_overTab.ImageList == null)
					_overTab.ImageList = _sourceTab.ImageList;
                int start = -1;
				int n = _overTab.TabPages.Count;
                C1DockingTabPage oldPage = _sourceTab.SelectedTab;
                
				_sourceTab.BeginUpdate();
				Dictionary<Control, Point> labels = _sourceTab.SaveLabels();
				for (int i = _sourceTab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage page = _sourceTab.TabPages[i];
					
					if (_overTab.ImageList != _sourceTab.ImageList && page.ImageIndex >= 0)
					{
						Image image = _sourceTab.ImageList.Images[page.ImageIndex];
						page.ImageIndex = -1;
						page.Image = image;
					}
					_sourceTab.TabPages.RemoveAt(i);

					_overTab.TabPages.Insert(n, page);
					if (start == -1)
						start = _overTab.TabPages.Count - 1;
				}
				_sourceTab.RestoreLabels(labels);
				_sourceTab.EndUpdate();

				_sourceTab.Parent.ResumeLayout();
				if (docking != null && !_sourceTab.Dummy)
				{
					docking.SuspendLayout();
					docking.Controls.Add(_sourceTab);
					_sourceTab.Visible = false;
					docking.ResumeLayout();
				}
				else
					_sourceTab.Dispose();
				DisposeParent(oldTabCont);

				_overTab.TabPages.CaptionVisible(_overTab.ShowCaption);
				_overTab.EndUpdate();
                _overTab.Parent.ResumeLayout();
				if (_overTab.Docking)
				{
					if (_overTab.Parent.Controls.Count == 1)
						_overTab.Size = _overTab.Parent.ClientSize;
				}

				_overTab.ResumeSelectedIndexChanged();
				_sourceTab.ResumeSelectedIndexChanged();
				if (oldPage != null)
					_overTab.SelectedTab = oldPage;
				_overTab.Focus();
				_overTab.ScrollToSelectedTab();
                Dispose();
			}
		}

		/// <summary>
		/// Returns true only after drawing an outline for a permitted target, and sets
		/// _overDock/_overTab for the drop. A tab under the cursor that allows moving tabs gets a
		/// full tab-shaped outline when the cursor is on its caption or tab strip, or when it
		/// floats or has no visible pages; otherwise a half frame is drawn.
		/// </summary>
		private bool CanDropOnNewPlace(Point p)
		{
			if ((Control.ModifierKeys & _sourceTab.DockPreventModifierKey) != 0)
				return false;
			C1DockingTab _ov;
			if ((_ov = GetDockingTabAtPoint(p)) != null && _ov.CanMoveTabs)
			{
				//DrawFull
				int w = _ov.Width;
				int h = _ov.Height;
				Point or = _ov.Parent.PointToScreen(_ov.Location);
				Point pp = _ov.PointToClient(p);
				C1DockingTabPage page = _ov.SelectedTab;
				bool allPagesAreInvisible = true;
				foreach(var p1 in _ov.TabPages)
					if (((C1DockingTabPage)p1).TabVisible)
					{
						allPagesAreInvisible = false;
						break;
					}
				if ((page != null && page.CaptionRect.Contains(page.PointToClient(p))) ||
				    _ov.TabsArea.Contains(pp) || _ov.Floating || allPagesAreInvisible)
				{
                    _overDock = null;
					_overTab = _ov;
					if (!DockingManagers.For(_ov).CanDrop(null, _overTab, new Rectangle(or.X, or.Y, w, h),
						DockStyle.Fill, _sourceTab, _sourceTab.SelectedTab))
						return false;
					DrawOutline(or.X, or.Y, w, h, true);
					return true;
				}
				return DrawHalfFrame(_ov, p);
			}
			// If the dock was lost, the master is looked up again from the active form; without
			// one, no docking target exists.
			if (_sourceDock == null)
				DefineMaster(null);
			if (_sourceDock == null)
				return false;

			CalviNixDock _cmOver = _sourceDock.FindOrCreateDock(p, _sourceTab) as CalviNixDock;
			if (_cmOver != null)
			{
				// Dropping on the tab's current dock is offered only while the cursor is not
				// moving away from where the drag started.
				if (_cmOver != _sourceTab.Parent || !_movedFromStartPoint)
				{
					//DrawOrdinal
					_overDock = _cmOver;
					_overTab = null;

					C1DockingTab gg = null;
					if (_cmOver.Controls.Count > 0)
					{
						// A visible locked tab in the dock gets a half frame at once. A hidden
						// locked tab becomes the merge target, but only after the outline position
						// is computed.
						foreach (Control c in _cmOver.Controls)
							if (c is C1DockingTab && ((C1DockingTab)c).Locked)
							{
								if (c.Visible)
									return DrawHalfFrame((C1DockingTab)c, p);
								gg = c as C1DockingTab;
							}
					}
					// An empty or thin dock is previewed at the tab's shorter side. For example, a
					// 300x200 tab over a horizontal dock of height 0 gives a height of 200.
					int w = System.Math.Min(_sourceTab.Width, _sourceTab.Height);

					int cmWidth = _cmOver.Width;
					int cmHeight = _cmOver.Height;
					if (cmHeight == 0 || (_overDock.Horizontal && _overDock.Height < w))
						cmHeight = w;
					if (cmWidth == 0 || (!_overDock.Horizontal && _overDock.Width < w))
						cmWidth = w;

					Point pos = _overDock.Parent.PointToScreen(_overDock.Location);
					// Bottom and right docks grow inward, so the preview is moved up or left by
					// its own size.
					if (_overDock.Dock == DockStyle.Bottom)
						pos.Y -= cmHeight;
					else if (_overDock.Dock == DockStyle.Right)
						pos.X -= cmWidth;

					if (gg != null)
					{
						_overDock = null;
						_overTab = gg;
					}

					if (!DockingManagers.For(_cmOver).CanDrop(_cmOver, _overTab,
						new Rectangle(pos.X, pos.Y, cmWidth, cmHeight), _cmOver.Dock, _sourceTab, _sourceTab.SelectedTab))
						return false;
					DrawOutline(pos.X, pos.Y, cmWidth, cmHeight, false);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Offers one half of a tab: tabs docked in a top or bottom dock split left/right, and all
		/// others split top/bottom. For example, width 300 and cursor X 200 give the right half
		/// starting at 150 with width 150.
		/// </summary>
		private bool DrawHalfFrame(C1DockingTab tc, Point p)
		{
			int w = tc.Width;
			int h = tc.Height;
			Point or = tc.Parent.PointToScreen(tc.Location);
			Point pp = tc.PointToClient(p);
			DockStyle ds;
			if (tc.Docking && (tc.Parent.Dock == DockStyle.Top || tc.Parent.Dock == DockStyle.Bottom))
			{
				ds = DockStyle.Left;
				w /= 2;
				if (pp.X > w)
				{
					or.X += w;
					ds = DockStyle.Right;
				}
			}
			else
			{
				ds = DockStyle.Top;
				h /= 2;
				if (pp.Y > h)
				{
					ds = DockStyle.Bottom;
					or.Y += h;
				}
			}
			_overDock = tc.Parent as CalviNixDock;
			_overTab = tc;
			if (!DockingManagers.For(tc).CanDrop(_overDock, _overTab,
				new Rectangle(or.X, or.Y, w, h), ds, _sourceTab, _sourceTab.SelectedTab))
				return false;
			DrawOutline(or.X, or.Y, w, h, false);
			return true;
		}

		/// <summary>
		/// Repeats the last mouse move when modifier keys change without the mouse moving, so
		/// DockPreventModifierKey takes effect at once.
		/// </summary>
		private void _timerKeysEventHandler(object sender, EventArgs e)
		{
			if (_lastModifierKeys != Control.ModifierKeys && _lastMouseEventArgs != null)
				OnMouseMove(_lastMouseEventArgs);
		}

		/// <summary>
		/// Shows or hides the floating window every 100 ms. With FloatHide Never or Default, it
		/// shows whenever a docking tab is visible. Other values also require focus in the master,
		/// in this window, in another dragger, in a dragger with the same RootCreator, or in the
		/// outer form of a parented master.
		/// </summary>
		private void _timerEventHandler(object sender, EventArgs e)
		{
			Form mainForm = MasterForm;
			if (mainForm == null)
				return;
			bool extendedMode;
			FloatHide fh = FloatHide.Default;
			if (_sourceDock != null)
				fh = _sourceDock.FloatHide;
			if (fh == FloatHide.Never || fh == FloatHide.Default)
				extendedMode = true;
			else
			{
				extendedMode = (MasterControl.ContainsFocus || ContainsFocus)
				               && (mainForm == null ||
				                   !(mainForm.WindowState == FormWindowState.Minimized));
				if (!extendedMode && mainForm != null && mainForm.OwnedForms.Length > 0)
				{
					for (int i = 0; i < mainForm.OwnedForms.Length; i++)
					{
						if (mainForm.OwnedForms[i].ContainsFocus)
						{
							// The first owned form holding focus decides: extended mode stays on
							// only if that form is a dragger.
							extendedMode = mainForm.OwnedForms[i] is DockingTabDragger;
							break;
						}
					}
				}
				if (!extendedMode)
				{
					DockingTabDragger ac = Form.ActiveForm as DockingTabDragger;
					if (ac != null && ac.ContainsFocus && ac._sourceTab.RootCreator == _sourceTab.RootCreator)
						extendedMode = true;
				}
				if (!extendedMode && mainForm != null && mainForm.Parent != null
				    && !(mainForm.Parent is MdiClient))
				{
					Form topForm = mainForm.Parent.FindForm();
					if (topForm != null)
						extendedMode = topForm.ContainsFocus;
				}
			}
			extendedMode = (extendedMode && HasVisibleDockingTab);
			if (Visible)
			{
				if (!extendedMode)
					Hide();
			}
			else
			{
				if (extendedMode)
					Show();
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			_activated = DateTime.Now;
		}

		/// <summary>
		/// True when any hosted docking tab is currently visible and has visible tabs.
		/// </summary>
		private bool HasVisibleDockingTab
		{
			get
			{
				bool res = false;
				foreach (Control control in Controls)
				{
					if (control is C1DockingTab)
					{
						C1DockingTab tab = (C1DockingTab) control;
						res = res || (tab.CurrentVisible && tab.HasVisibleTabs);
					}
				}
				return res;
			}
		}

		internal DateTime ActivatedOn
		{
			get { return _activated; }
		}

		private void DrawOutline(Rectangle r, bool tab)
		{
			DrawOutline(r.X, r.Y, r.Width, r.Height, tab);
		}

		/// <summary>
		/// Only the Transparent and Reversible modes draw; any other value leaves the screen
		/// unchanged.
		/// </summary>
		private void DrawOutline(int x, int y, int w, int h, bool tab)
		{
			switch (s_outlineMode)
			{
				case OutlineModeEnum.Transparent:
					DrawOutlineTransparent(x, y, w, h, tab);
					break;
				case OutlineModeEnum.Reversible:
					DrawOutlineReversible(x, y, w, h, tab);
					break;
				default:
					break;
			}
		}

		private void DrawOutlineBegin()
		{
			switch (s_outlineMode)
			{
				case OutlineModeEnum.Transparent:
					DrawOutlineBeginTransparent();
					break;
				case OutlineModeEnum.Reversible:
					DrawOutlineBeginReversible();
					break;
				default:
					break;
			}
		}

		private void DrawOutlineEnd()
		{
			switch (s_outlineMode)
			{
				case OutlineModeEnum.Transparent:
					DrawOutlineEndTransparent();
					break;
				case OutlineModeEnum.Reversible:
					DrawOutlineEndReversible();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Non-OneNote styles get a blue preview at 25% opacity without the frame image; OneNote
		/// keeps the frame image and relies on the renderer's transparency key.
		/// </summary>
		private void DrawOutlineBeginTransparent()
		{
			TransparencyKey = DockingTabRenderer.s_frameTransparencyKey;
			AllowTransparency = true;
			if (_sourceDock.DockingStyle != DockingStyleEnum.OneNote)
			{
				BackgroundImage = null;
				_savColor = BackColor;
				BackColor = Color.Blue;
				Opacity = .25;
			}
			Show();
		}

		/// <summary>
		/// Undoes DrawOutlineBeginTransparent, putting back the saved colour only if one was saved.
		/// </summary>
		private void DrawOutlineEndTransparent()
		{
			TransparencyKey = Color.Empty;
			if (_savColor != Color.Empty)
				BackColor = _savColor;
			AllowTransparency = false;
		}

		private void DrawOutlineTransparent(int x, int y, int w, int h, bool tab)
		{
			Bounds = new Rectangle(x, y, w, h);
			bool fill = _sourceDock != null && _sourceDock.DockingStyle != DockingStyleEnum.OneNote;
			SetRegion(w, h, tab, fill);
		}

		private void DrawOutlineBeginReversible()
		{
			_lastReversibleRubber = null;
		}

		private void DrawOutlineEndReversible()
		{
			if (_lastReversibleRubber != null)
				_drawOutlineReversibleFrame();
			_lastReversibleRubber = null;
		}

		/// <summary>
		/// Reversible lines invert pixels, so drawing the previous frame again erases it before the
		/// new frame is drawn; DrawOutlineEndReversible erases the last one the same way.
		/// </summary>
		private void DrawOutlineReversible(int x, int y, int w, int h, bool tab)
		{
			Bounds = new Rectangle(x, y, w, h);
			if (_lastReversibleRubber != null)
				_drawOutlineReversibleFrame();
			_lastReversibleRubber = CalcOutline(x, y, w, h, tab);
			_drawOutlineReversibleFrame();
		}

		/// <summary>
		/// Each edge is drawn as s_outlineWidth parallel one-pixel lines centred on the edge: width
		/// 4 draws offsets -2, -1, 0 and +1.
		/// </summary>
		private void DrawReversibleLine(Point p1, Point p2)
		{
			Color background = Color.FromArgb(232, 232, 232);
			if (p1.Y == p2.Y)
			{
				p1.Y = p2.Y = p1.Y - s_outlineWidth/2;
				for (var i = 0; i < s_outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, background);
					p1.Offset(0, 1);
					p2.Offset(0, 1);
				}
			} else
			{
				p1.X = p2.X = p1.X - s_outlineWidth/2;
				for (var i = 0; i < s_outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, background);
					p1.Offset(1, 0);
					p2.Offset(1, 0);
				}
			}
		}

		private void _drawOutlineReversibleFrame()
		{
			for (int i = 0; i < _lastReversibleRubber.Length - 1; i++)
			{
				DrawReversibleLine(_lastReversibleRubber[i], _lastReversibleRubber[i + 1]);
			}
			DrawReversibleLine(_lastReversibleRubber[_lastReversibleRubber.Length - 1], _lastReversibleRubber[0]);
		}

		/// <summary>
		/// Returns a band of thickness 2*(width/2) around an axis-aligned edge. For example, width
		/// 4 and edge (10,10)-(50,10) give (8,8,44,4), while width 3 gives a band only 2 px thick.
		/// </summary>
		private static Rectangle GetLineRect(Point p1, Point p2)
		{
			int w = s_outlineWidth/2;
			Rectangle rect = Rectangle.Empty;
			if (p1.Y == p2.Y)
			{
				rect.X = Math.Min(p1.X, p2.X) - w;
				rect.Y = p1.Y - w;
				rect.Width = Math.Abs(p2.X - p1.X) + w*2;
				rect.Height = w*2;
			} else
			{
				rect.X = p1.X - w;
				rect.Y = Math.Min(p1.Y, p2.Y) - w;
				rect.Width = w*2;
				rect.Height = Math.Abs(p2.Y - p1.Y) + w*2;
			}
			return rect;
		}

		/// <summary>
		/// Returns four corners, or eight points that add a tab notch 50 px long and 20 px deep, 10
		/// px along the side matching _overTab.Alignment. The result is a shared field buffer that
		/// the next call overwrites.
		/// </summary>
		private Point[] CalcOutline(int x, int y, int w, int h, bool showTab)
		{
			Point[] p;
			if (showTab)
			{
				p = _8pp;
				int tabWidth = 20;
				int tabHeight = 50;
				int controlPos = 10;
				switch (_overTab.Alignment)
				{
					case TabAlignment.Top:
						p[0] = new Point(x, y + tabWidth);
						p[1] = new Point(x + controlPos, y + tabWidth);
						p[2] = new Point(x + controlPos, y);
						p[3] = new Point(x + controlPos + tabHeight, y);
						p[4] = new Point(x + controlPos + tabHeight, y + tabWidth);
						p[5] = new Point(x + w, y + tabWidth);
						p[6] = new Point(x + w, y + h);
						p[7] = new Point(x, y + h);
						break;
					case TabAlignment.Left:
						p[0] = new Point(x + tabWidth, y);
						p[1] = new Point(x + w, y);
						p[2] = new Point(x + w, y + h);
						p[3] = new Point(x + tabWidth, y + h);
						p[4] = new Point(x + tabWidth, y + controlPos + tabHeight);
						p[5] = new Point(x, y + controlPos + tabHeight);
						p[6] = new Point(x, y + controlPos);
						p[7] = new Point(x + tabWidth, y + controlPos);
						break;
					case TabAlignment.Bottom:
						p[0] = new Point(x, y);
						p[1] = new Point(x + w, y);
						p[2] = new Point(x + w, y + h - tabWidth);
						p[3] = new Point(x + controlPos + tabHeight, y + h - tabWidth);
						p[4] = new Point(x + controlPos + tabHeight, y + h);
						p[5] = new Point(x + controlPos, y + h);
						p[6] = new Point(x + controlPos, y + h - tabWidth);
						p[7] = new Point(x, y + h - tabWidth);
						break;
					case TabAlignment.Right:
						p[0] = new Point(x, y);
						p[1] = new Point(x + w - tabWidth, y);
						p[2] = new Point(x + w - tabWidth, y + controlPos);
						p[3] = new Point(x + w, y + controlPos);
						p[4] = new Point(x + w, y + controlPos + tabHeight);
						p[5] = new Point(x + w - tabWidth, y + controlPos + tabHeight);
						p[6] = new Point(x + w - tabWidth, y + h);
						p[7] = new Point(x, y + h);
						break;
					default:
						break;
				}
			}
			else
			{
				p = _4pp;
				p[0] = new Point(x, y);
				p[1] = new Point(x + w, y);
				p[2] = new Point(x + w, y + h);
				p[3] = new Point(x, y + h);
			}
			return p;
		}
	}
}
