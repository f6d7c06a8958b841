/*
 * Implements the top-level window that carries a C1DockingTab while it is dragged or floating, and
 * then docks the tab into a CalviNixDock, splits it beside another tab or merges its pages into
 * one. A drag starts when BeginDrag is called on a freshly built outline form, or when OnMouseMove
 * sees a pending caption press move more than 5 pixels and hands the drag to a new form. During
 * the drag OnMouseMove sets targetDock and targetTab. It finds them either by hit-testing docks
 * and tabs directly (Default style) or through two shared static DockingGuideForm instances, and
 * it moves an outline. EndDrag sends the drop to DropWithGuides or DropWithoutGuides, which
 * re-parent the tab and dispose this form, or fall back to FloatWindow or RestoreDock. Two timers
 * replay mouse moves when modifier keys change and hide the window while its owner lacks focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using Point = System.Drawing.Point;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The outline is either this form reshaped by a Region or an XOR frame drawn on screen.
	/// IOpacityControl is met by storing Factor in scaleFactor and returning it unchanged.
	/// </summary>
	internal sealed class FloatingDockForm : Form, IOpacityControl
	{
		#region 字段和属性

		/// <summary>
		/// Set on each activation. FindFloatingTab prefers the floating window with the latest
		/// value, and a window left at MinValue can never win that strict comparison.
		/// </summary>
		DateTime lastActivated = DateTime.MinValue;
		/// <summary>
		/// Shared by every instance and created lazily by the properties below. HorizontalGuide
		/// works against the dock under the cursor and VerticalGuide against the tab under it.
		/// </summary>
		static DockingGuideForm horizontalGuide = null;
		static DockingGuideForm verticalGuide = null;

		/// <summary>
		/// 正在使用的动画方法
		/// </summary>
		static OutlineModeEnum outlineMode = OutlineModeEnum.Transparent;
		/// <summary>
		/// Outline thickness in pixels, kept in step with OutlineMode by its setter. Integer
		/// halving gives the centring offset: 3 / 2 = 1 and 4 / 2 = 2.
		/// </summary>
		static int outlineWidth = 3;
		/// <summary>
		/// 定义动画方式的静态属性
		/// </summary>
		internal static OutlineModeEnum OutlineMode
		{
			get
			{
				return outlineMode;
			}
			// The mode is static, so setting it affects every floating form, including one whose
			// drag is already running.
			set
			{
				outlineMode = value;
				if (outlineMode == OutlineModeEnum.Reversible)
				{
					outlineWidth = 3;
				}
				else
				{
					outlineWidth = 4;
				}
			}
		}

		/// <summary>
		/// Built on first access and kept for the life of the process, so every drag reuses the
		/// same guide window.
		/// </summary>
		internal static DockingGuideForm HorizontalGuide
		{
			get
			{
				if (horizontalGuide == null)
					horizontalGuide = new DockingGuideForm();
				return horizontalGuide;
			}
		}

		internal static DockingGuideForm VerticalGuide
		{
			get
			{
				if (verticalGuide == null)
					verticalGuide = new DockingGuideForm();
				return verticalGuide;
			}
		}
		/// <summary>
		/// Pixel offset from the dock's leading edge beyond which RestoreDock also adds the tab to
		/// the dock's DockedControls list.
		/// </summary>
		private const int DockedOffsetLimit = 24;

		/// <summary>
		/// Client point of the last qualifying left press. OnMouseMove measures the 5-pixel drag
		/// threshold from it.
		/// </summary>
		private Point mouseDownPoint;
		/// <summary>
		/// Last drag point in screen coordinates after KeepOnScreen clamping. EndDrag uses it when
		/// present and otherwise falls back to the release point.
		/// </summary>
		private Point? dragLocation = null;
		/// <summary>
		/// True only while WndProc forwards a non-client press, so OnMouseDown knows e.Location is
		/// still in screen coordinates and converts it.
		/// </summary>
		private bool inNonClientMouseDown = false;

		/// <summary>
		/// The tab this form carries. Its TextChanged keeps the window caption in step from
		/// construction until Dispose unhooks it.
		/// </summary>
		private readonly C1DockingTab tab = null;
		/// <summary>
		/// Tab the current drag would merge into or split beside. The drop methods read it, and
		/// GetOutlinePoints reads its Alignment in tab-page mode.
		/// </summary>
		private C1DockingTab targetTab = null;
		private readonly C1DockingTab lastTab = null;

		/// <summary>
		/// Dock this window belongs to, exposed as DockHost. Its DockingStyle selects the guide or
		/// no-guide drag path, and it is nulled by Dispose or ClearDockReferences.
		/// </summary>
		private CalviNixDock commandDock = null;
		/// <summary>
		/// Dock that a Default-style drop would add the tab to. It is cleared whenever a tab target
		/// or a floating outline is chosen instead.
		/// </summary>
		private CalviNixDock targetDock = null;

		/// <summary>
		/// isDragging is true between BeginDrag and EndDrag. detached marks a form whose caption
		/// drag has been handed to a new outline form.
		/// </summary>
		bool isDragging = false;
		bool detached = false;

		/// <summary>
		/// True when the cursor is at least as far from the drag start as on the previous move.
		/// TryShowDropOutline then skips the tab's own dock, so pulling away from it does not
		/// preview a drop back in.
		/// </summary>
		private bool movingAway = false;

		/// <summary>
		/// Size used for the outline and the floating window. OnResize copies Width and Height into
		/// it except during a drag, when BeginDrag has taken it from the tab or its floating
		/// window.
		/// </summary>
		int formWidth = 0;
		int formHeight = 0;

		/// <summary>
		/// Form or container that owns this window. AttachDock resolves it, and OwnerForm and
		/// OwnerContainer are typed views of it.
		/// </summary>
		Control ownerControl = null;

		/// <summary>
		/// Armed by a caption press. It is cleared when the threshold is passed, by EndDrag, by
		/// closing, by a press while maximized or on a caption button, and by any window-state
		/// change in WndProc.
		/// </summary>
		bool dragPending = false;

		/// <summary>
		/// Polls every 100 ms to show or hide the floating window with its owner's focus. Only
		/// windows that are really floating start it.
		/// </summary>
		GuardedTimer visibilityTimer = null;

		/// <summary>
		/// Polls every 50 ms so that a change of modifier keys re-runs the last mouse move without
		/// the mouse moving.
		/// </summary>
		GuardedTimer modifierTimer = null;

		/// <summary>
		/// Points of the XOR frame now on screen. Drawing the same frame again erases it, so null
		/// means there is nothing to erase.
		/// </summary>
		Point[] reversiblePoints = null;

		/// <summary>
		/// Reused buffers that GetOutlinePoints returns, so each call overwrites the previous
		/// result: 8 points for the notched tab shape and 4 for a rectangle.
		/// </summary>
		private readonly Point[] tabOutlinePoints = new Point[8];
		private readonly Point[] rectOutlinePoints = new Point[4];

		/// <summary>
		/// Position given at construction or taken from the tab. RestoreDock puts the tab back
		/// there inside commandDock.
		/// </summary>
		private readonly Point originalLocation = Point.Empty;
		/// <summary>
		/// dragStartScreen is the press point in screen coordinates, used to compute movingAway.
		/// dragOffset is the press point relative to the tab, subtracted so the grab point stays
		/// under the cursor.
		/// </summary>
		private Point dragStartScreen = Point.Empty;
		private Point dragOffset = Point.Empty;

		/// <summary>
		/// Screen point of the previous drag move, compared with the current one to decide
		/// movingAway.
		/// </summary>
		private Point lastScreenPoint = Point.Empty;
		/// <summary>
		/// Region last applied by UpdateRegion. A new region is applied only when it differs from
		/// this one.
		/// </summary>
		private Region currentRegion = new Region();

		/// <summary>
		/// Tab whose pages RestoreDock merges the dragged pages back into. When it is null,
		/// RestoreDock returns the tab to commandDock instead.
		/// </summary>
		private readonly C1DockingTab returnTab = null;

		/// <summary>
		/// lastMouseEvent and lastModifiers are saved on each move so OnModifierTimerTick can
		/// replay the move when the modifiers change.
		/// </summary>
		MouseEventArgs lastMouseEvent = null;

		/// <summary>
		/// applyRegionOnCreate lets CreateHandle give a Default-style outline window a region at
		/// once. allowFloat is copied from the dock's AllowFloat, and when it is false a drop with
		/// no target returns the tab to the dock.
		/// </summary>
		bool applyRegionOnCreate = true;
		bool allowFloat = true;

		/// <summary>
		/// Back color saved while a guide-style outline is painted blue, and restored by
		/// EndTransparentOutline.
		/// </summary>
		Color savedBackColor = Color.Empty;

		Keys lastModifiers = Keys.None;

		public CalviNixDock DockHost
		{
			get
			{
				return commandDock;
			}
		}

		public bool IsDetached
		{
			get
			{
				return detached;
			}
		}

		public Form OwnerForm
		{
			get
			{
				return ownerControl as Form;
			}
		}

		public ContainerControl OwnerContainer
		{
			get
			{
				return ownerControl as ContainerControl;
			}
		}

		public Control OwnerControl
		{
			get
			{
				return ownerControl;
			}
		}

		/// <summary>
		/// Looks only at direct child tabs and at the children of directly contained CalviNixDocks.
		/// The direct cast expects every child of such a dock to be a C1DockingTab.
		/// </summary>
		private bool HasVisibleTab
		{
			get
			{
				bool result = false;
				foreach (Control control in Controls)
				{
					var dockingTab = control as C1DockingTab;
					if (dockingTab != null)
					{
						// The window counts as having a visible tab if any direct tab, or any tab
						// inside a direct CalviNixDock, is visible and has visible pages.
						result = result || dockingTab.VisibleState && dockingTab.HasVisibleTabPages;
					}
					if (control is CalviNixDock)
					{
						foreach (Control child in control.Controls)
						{
							var childTab = (C1DockingTab)child;
							result = result || childTab.VisibleState && childTab.HasVisibleTabPages;
						}
					}
				}
				return result;
			}
		}

		internal DateTime LastActivated
		{
			get
			{
				return lastActivated;
			}
		}

		#region Animation Methods

		/// <summary>
		/// Starts at -1 and is only stored and returned through IOpacityControl.Factor.
		/// </summary>
		private float scaleFactor = -1f;
		float IOpacityControl.Factor
		{
			get
			{
				return scaleFactor;
			}
			set
			{
				scaleFactor = value;
			}
		}

		/// <summary>
		/// The DpiScaling factor is applied before the base WinForms scaling runs.
		/// </summary>
		protected override void ScaleControl(SizeF size, BoundsSpecified specified)
		{
			DpiScaling.ApplyScaleFactor(this, size);
			base.ScaleControl(size, specified);
		}
		#endregion
		#endregion

		#region 构造和析构

		/// <summary>
		/// Builds the borderless outline window for a drag. The tab is not added to Controls here;
		/// it stays where it is until a drop or FloatWindow re-parents it. When lastTab is the
		/// dragged tab itself, returnTab stays null, so RestoreDock goes back to the dock instead
		/// of merging the tab into itself.
		/// </summary>
		public FloatingDockForm(C1DockingTab tab, CalviNixDock dock, C1DockingTab lastTab, Point location)
		{
			// Double buffering is turned on only for Default-style docks (no docking guides).
			if (dock.DockingStyle == DockingStyle.Default)
			{
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}

			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;

			// Default-style outlines show this dither image. BeginTransparentOutline later keys
			// out DockingTabRenderer.PatternBackColor, and for guide styles it clears the image.
			BackgroundImage = DockingTabRenderer.DitherBitmap;

			this.lastTab = lastTab;

			this.tab = tab;
			this.tab.TextChanged += OnTabTextChanged;
			Text = this.tab.Text;
			// WinForms keeps the form at least 50 by 50, so a smaller outline rectangle is
			// enlarged when Bounds is set.
			MinimumSize = new Size(50, 50);

			// With tabs that cannot close, the caption gets no control box and so no close button.
			if (!this.tab.CanCloseTabs)
			{
				ControlBox = false;
			}

			// AttachDock must run before ChooseOutlineMode, which reads DockHost.
			AttachDock(dock);
			// The visibility timer is created but not started; FloatWindow starts it once the tab
			// really floats.
			CreateTimers(false);
			this.ChooseOutlineMode();

			this.originalLocation = location;

			if (lastTab == tab)
			{
				this.returnTab = null;
			}
			else
			{
				this.returnTab = lastTab;
			}
		}

		/// <summary>
		/// Builds an already-floating tool window and moves movingTab into it at once, sized from
		/// size or, when size is empty, from the tab. The tab's previous parent is disposed if it
		/// was a floating window. An explicit lastTab becomes returnTab. Otherwise movingTab itself
		/// does, unless createFloatingForm is set, in which case returnTab stays null and
		/// RestoreDock goes back to the dock.
		/// </summary>
		public FloatingDockForm(C1DockingTab movingTab, Point point, CalviNixDock dock, bool createFloatingForm = false, Size size = default(Size), C1DockingTab lastTab = null)
		{
			this.originalLocation = movingTab.Location;

			// An auto-hiding tab is switched to normal before it is moved into the window.
			if (movingTab.AutoHiding)
			{
				movingTab.AutoHiding = false;
			}

			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;

			MinimumSize = new Size(50, 50);

			tab = movingTab;
			tab.TextChanged += OnTabTextChanged;
			Text = tab.Text;

			var parent = movingTab.Parent;
			if (size.IsEmpty)
			{
				formWidth = tab.Width;
				formHeight = tab.Height;
			}
			else
			{
				formWidth = size.Width;
				formHeight = size.Height;
			}

			// The tab is set to DockStyle.None, the client size is set from formWidth and
			// formHeight, and only after the tab is added does it become Fill.
			tab.Dock = DockStyle.None;
			var size2 = new Size(formWidth, formHeight);
			ClientSize = size2;

			Controls.Add(tab);
			tab.Dock = DockStyle.Fill;
			// This runs after the tab has left its old parent, because disposing a form also
			// disposes the controls still inside it.
			DisposeFloatingParent(parent);

			// Bounds then gives the outer size the same numbers, so the border's thickness comes
			// out of the client area set above.
			Bounds = new Rectangle(point, new Size(formWidth, formHeight));

			if (!tab.CanCloseTabs)
			{
				ControlBox = false;
			}

			AttachDock(dock);
			// The visibility timer starts at once because this window is already floating.
			CreateTimers(true);
			this.ChooseOutlineMode();

			// No region is applied on handle creation, so the tool window keeps its normal shape.
			applyRegionOnCreate = false;
			MaximizeBox = false;

			if (lastTab != null)
			{
				returnTab = lastTab;
			}
			else if (!createFloatingForm)
			{
				returnTab = movingTab;
			}
		}

		/// <summary>
		/// Switches the shared mode to Reversible only for Default-style docks without an Aero
		/// theme on OS major versions below 6. Nothing in this class sets it back, so later forms
		/// keep the Reversible mode.
		/// </summary>
		internal void ChooseOutlineMode()
		{
			if (DockHost.DockingStyle == DockingStyle.Default && !ThemeHelper.IsAeroTheme() && Environment.OSVersion.Version.Major < 6)
			{
				OutlineMode = OutlineModeEnum.Reversible;
			}
		}

		/// <summary>
		/// Floats at Point.Empty, which FloatWindow uses as the window location when it re-parents
		/// the tab.
		/// </summary>
		internal void Float()
		{
			FloatAt(default(Point));
		}

		/// <summary>
		/// Floats only when the owner is a ContainerControl and the registered managers let the
		/// Floating event proceed. Otherwise nothing happens and the form stays hidden. The border
		/// and maximize settings come from the event args before the window is placed and shown.
		/// </summary>
		internal void FloatAt(Point location)
		{
			var floatingEventArgs = new FloatingEventArgs(tab, null);
			var containerControl = OwnerContainer;
			if (containerControl != null && DockingManagerRegistry.GetManagersForContainer(containerControl).RaiseFloating(floatingEventArgs))
			{
				ApplyFloatingStyle(floatingEventArgs);
				FloatWindow(location);
				base.Show();
			}
		}

		#region 计时器
		/// <summary>
		/// Both timers are GuardedTimers. The modifier timer always runs, and the visibility timer
		/// runs only when startVisibilityTimer is set.
		/// </summary>
		private void CreateTimers(bool startVisibilityTimer)
		{
			visibilityTimer = new GuardedTimer();
			visibilityTimer.Interval = 100;
			visibilityTimer.Tick += OnVisibilityTimerTick;
			if (startVisibilityTimer)
				visibilityTimer.Start();
			modifierTimer = new GuardedTimer();
			modifierTimer.Interval = 50;
			modifierTimer.Tick += OnModifierTimerTick;
			modifierTimer.Start();
		}

		/// <summary>
		/// Compares a hit-test code with the codes of the minimize (8), maximize (9) and close (20)
		/// caption buttons, so a press on those buttons does not arm a drag.
		/// </summary>
		private bool IsCaptionButtonHit(IntPtr hitTest)
		{
			return (hitTest == (IntPtr)8 || hitTest == (IntPtr)9 || hitTest == (IntPtr)20);
		}
		#endregion

		/// <summary>
		/// Resolves commandDock and ownerControl, and registers this window as owned by the owner
		/// form, or makes it topmost when there is no owner form. It then copies AllowFloat and the
		/// back color from the dock and reports itself to the dock. It is called by both
		/// constructors and by TryShowDropOutline when commandDock has been cleared.
		/// </summary>
		private void AttachDock(CalviNixDock dock)
		{
			commandDock = dock;
			if (commandDock != null)
			{
				ownerControl = dock.FindForm();
			}
			// With no dock or no owning form, the first CalviNixDock found on the active form is
			// used instead.
			if (commandDock == null || ownerControl == null)
			{
				var form = Form.ActiveForm;
				if (form != null)
				{
					var floatingDocks = CalviNixDock.CollectDocks(form, typeof(CalviNixDock), null);
					if (floatingDocks.Count > 0)
					{
						commandDock = floatingDocks[0] as CalviNixDock;
						ownerControl = form;
					}
				}
			}

			// An owned window stays above its owner and is minimized with it. Clearing
			// ActiveControl takes focus off the owner's controls.
			var form2 = OwnerForm;
			if (form2 != null)
			{
				form2.AddOwnedForm(this);
				form2.ActiveControl = null;
			}
			else
			{
				// With no owner form, TopMost keeps the window above the others.
				BringToFront();
				TopMost = true;
			}

			if (commandDock != null)
			{
				// Reached only when the dock is on no form. The loop walks every ancestor:
				// ownerControl ends as the topmost one, and floatingMdi keeps the outermost
				// ContainerControl, which is preferred when one exists.
				if (ownerControl == null)
				{
					ContainerControl floatingMdi = null;
					var par = commandDock as Control;
					while (par != null)
					{
						var cd = par as ContainerControl;
						if (cd != null)
						{
							floatingMdi = cd;
						}

						ownerControl = par;
						par = par.Parent;
					}

					if (floatingMdi != null)
					{
						ownerControl = floatingMdi;
					}
				}

				allowFloat = commandDock.AllowFloat;

				// Top-level forms do not accept a transparent back color, so a clear or fully
				// transparent dock color is replaced by the system control color.
				if (commandDock.BackColor == Color.Transparent || commandDock.BackColor.ToArgb() == 0 || commandDock.BackColor.A == 0)
				{
					BackColor = SystemColors.Control;
				}
				else
				{
					BackColor = commandDock.BackColor;
				}

				commandDock.OnChildAddedHook(this);
			}
		}
		#endregion

		#region 公开方法
		/// <summary>
		/// Starts the outline drag on this form. It captures the mouse, takes the size of the tab's
		/// floating window (or of the tab), places this form at the screen position of the tab's
		/// parent, and records the grab offset. A negative e.Y, from a caption press above the
		/// client area, is mirrored, so -12 becomes 12.
		/// </summary>
		public void BeginDrag(MouseEventArgs e)
		{
			Capture = true;
			isDragging = true;
			if (tab.Parent is FloatingDockForm)
			{
				formWidth = tab.Parent.Width;
				formHeight = tab.Parent.Height;
			}
			else
			{
				formWidth = tab.Width;
				formHeight = tab.Height;
			}
			// Screen position of the tab's parent, converted through the grandparent. A top-level
			// parent has no grandparent and its Location is already in screen coordinates.
			var mdipoint = tab.Location;
			if (tab.Parent != null)
			{
				mdipoint = tab.Parent.Location;
				if (tab.Parent.Parent != null)
				{
					mdipoint = tab.Parent.Parent.PointToScreen(mdipoint);
				}
			}
			dragOffset = new Point(e.X, e.Y);
			if (dragOffset.Y < 0)
				dragOffset.Y = -dragOffset.Y;
			dragStartScreen = tab.PointToScreen(dragOffset);

			Location = new Point(mdipoint.X, mdipoint.Y);

			BeginOutline();
		}

		/// <summary>
		/// Ends a drag at the screen point given. It prefers the last clamped drag point and
		/// subtracts the grab offset to get the window's top-left, so (500,300) with offset (40,10)
		/// gives (460,290). It then removes the outline, releases capture except under Aero, drops
		/// through guides or without them, and raises Dragged. With no drag running it only clears
		/// dragPending.
		/// </summary>
		private void EndDrag(Point point)
		{
			dragPending = false;
			if (!isDragging)
			{
				return;
			}
			isDragging = false;

			var dockingFormLocation = dragLocation.GetValueOrDefault(point);
			dockingFormLocation.Offset(-dragOffset.X, -dragOffset.Y);

			EndOutline();

			if (!ThemeHelper.IsAeroTheme())
			{
				Capture = false;
			}

			if (commandDock != null && commandDock.DockingStyle != DockingStyle.Default)
			{
				DropWithGuides(dockingFormLocation);
			}
			else
			{
				DropWithoutGuides(dockingFormLocation);
			}

			RaiseDragged();
		}

		/// <summary>
		/// Calls ShowWindow with 4 (show without activating), so the owner form keeps focus while
		/// this window appears.
		/// </summary>
		public void ShowNoActivate()
		{
			Win32.ShowWindow(Handle, 4);
		}

		/// <summary>
		/// Searches only forms owned by the current active form. Floating windows owned by other
		/// forms keep their reference to the dock.
		/// </summary>
		public static void ClearDockReferences(CalviNixDock dock)
		{
			var form = Form.ActiveForm;
			if (form != null)
			{
				foreach (Form ownedForm in form.OwnedForms)
				{
					if (ownedForm is FloatingDockForm && ((FloatingDockForm)ownedForm).commandDock == dock)
					{
						((FloatingDockForm)ownedForm).commandDock = null;
					}
				}
			}
		}
		#endregion

		#region 标准方法的退出处理
		/// <summary>
		/// Stops and unhooks both timers and the TextChanged handler. If the window still holds
		/// controls, the dock re-lays itself out, and a non-dummy tab is handed back hidden to a
		/// live dock before Controls.Clear. Because of that, base.Dispose does not dispose the tab.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (visibilityTimer != null)
				{
					visibilityTimer.Tick -= OnVisibilityTimerTick;
					visibilityTimer.Stop();
				}

				if (modifierTimer != null)
				{
					modifierTimer.Tick -= OnModifierTimerTick;
					modifierTimer.Stop();
				}

				tab.TextChanged -= OnTabTextChanged;
				if (Controls.Count > 0)
				{
					if (commandDock != null)
						commandDock.RelayoutChild(this);
					if (!tab.DummyFlag && commandDock != null && !commandDock.IsDisposed)
					{
						// 是浮动，且dock没有销毁
						tab.Visible = false;
						commandDock.Controls.Add(tab);
					}

					Controls.Clear();
					commandDock = null;
					ownerControl = null;
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// For Default-style windows built for a drag, the new handle at once gets a rectangular
		/// region of formWidth by formHeight from UpdateRegion. Guide styles and tool windows skip
		/// this.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			var isDocking = commandDock != null && commandDock.DockingStyle != DockingStyle.Default;
			if (applyRegionOnCreate && !isDocking)
			{
				UpdateRegion(formWidth, formHeight, false, false);
			}
		}

		/// <summary>
		/// Arms a drag only for a left press outside the client rectangle. On a bordered window the
		/// press must also be above it, in the caption (Y below 0). Presses inside the client
		/// rectangle belong to the tab.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A forwarded non-client press carries screen coordinates, so it is converted.
			// Ordinary client presses are already in client coordinates.
			var location = inNonClientMouseDown ? PointToClient(e.Location) : e.Location;

			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			if (ClientRectangle.Contains(location.X, location.Y))
			{
				return;
			}
			if (FormBorderStyle != FormBorderStyle.None && location.Y >= 0)
			{
				return;
			}

			dragPending = true;
			// Both fields receive the client point here. dragLocation is replaced by a screen
			// point on the first drag move.
			dragLocation = mouseDownPoint = location;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns null, not false, while both axes moved at most 5 pixels, and true otherwise, so
		/// callers test == true. Example: start (10,10) and current (14,16) give dx 4 and dy 6, so
		/// the result is true.
		/// </summary>
		static bool? IsDragThresholdExceeded(Point start, Point current)
		{
			if (Math.Abs(start.X - current.X) <= 5 && Math.Abs(start.Y - current.Y) <= 5)
			{
				return null;
			}

			return true;
		}
		/// <summary>
		/// 将停靠窗体从屏幕外面拉进屏幕
		/// </summary>
		Point KeepOnScreen(Point target, Rectangle newLocation, Point offset)
		{
			// Shifts the cursor point so that an outline lying wholly past an edge of the cursor's
			// screen working area comes back to that edge. Example: working-area top 0 and outline
			// top -200 with height 150 (bottom -50) raise target.Y by 200. Past the bottom edge
			// 1040, an outline top of 1100 with height 300 moves target.Y by 740 - 1100 = -360.
			var workingArea = Screen.FromPoint(target).WorkingArea;
			if (newLocation.Bottom < workingArea.Top)
			{
				int top = workingArea.Top;
				target.Y = target.Y + top - newLocation.Top;
				newLocation.Y = top;
			}
			if (newLocation.Top > workingArea.Bottom)
			{
				int y = workingArea.Bottom - newLocation.Height;
				target.Y = target.Y + y - newLocation.Top;
				newLocation.Y = y;
			}
			if (newLocation.Left > workingArea.Right)
			{
				int x = workingArea.Right - newLocation.Width;
				target.X = target.X + x - newLocation.Left;
				newLocation.Y = x;
			}
			if (newLocation.Right < workingArea.Left)
			{
				int left = workingArea.Left;
				target.X = target.X + left - newLocation.Left;
				newLocation.Y = left;
			}
			return target;
		}
		#endregion

		#region 覆盖标准方法
		/// <summary>
		/// Drives the drag. It saves the event and modifiers for the modifier timer. Past the
		/// threshold with a press pending, it hands the drag to a new outline form and leaves this
		/// window as it is. While dragging, it clamps the position, updates movingAway and chooses
		/// a target and outline: by direct hit-testing for Default style, by the guides otherwise,
		/// or as a plain floating outline while DockPreventModifierKey is held.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			lastMouseEvent = e;
			lastModifiers = ModifierKeys;
			base.OnMouseMove(e);

			bool? isDragTab = IsDragThresholdExceeded(mouseDownPoint, e.Location);

			if (dragPending && isDragTab == true)
			{
				dragPending = false;
				detached = true;

				// BeginDrag on the new form captures the mouse, so later moves and the release go
				// to that form rather than to this window.
				FloatingDockForm dockingTabWindow = new FloatingDockForm(tab, commandDock, returnTab, originalLocation);
				dockingTabWindow.BeginDrag(e);
				return;
			}

			Point location = PointToScreen(new Point(e.X, e.Y));

			if (!isDragging)
			{
				return;
			}
			dragLocation = location;

			// Outline rectangle: the cursor minus the grab offset, at the stored window size. It
			// is rebuilt after KeepOnScreen may have moved the cursor point.
			Rectangle newLocation = new Rectangle(location.X - dragOffset.X, location.Y - dragOffset.Y, formWidth, formHeight);
			dragLocation = KeepOnScreen(dragLocation.Value, newLocation, dragOffset);
			newLocation = new Rectangle(dragLocation.Value.X - dragOffset.X, dragLocation.Value.Y - dragOffset.Y, formWidth, formHeight);

			// Squared distances are compared, so no square root is needed. Equal distances still
			// count as moving away.
			movingAway = this.DistanceSquared(location, dragStartScreen) >= this.DistanceSquared(lastScreenPoint, dragStartScreen);
			lastScreenPoint = location;

			if (commandDock.DockingStyle == DockingStyle.Default)
			{
				// When a dock or tab under the cursor accepts the drop, TryShowDropOutline has
				// already set the targets and drawn the outline.
				if (commandDock != null && this.TryShowDropOutline(location))
				{
					return;
				}
				targetDock = null;
				targetTab = null;
				ShowOutline(newLocation, false);
			}
			else if ((ModifierKeys & tab.DockPreventModifierKey) != Keys.None)
			{
				// Holding DockPreventModifierKey dismisses both guides and shows a plain floating
				// outline, so the drop will float.
				HorizontalGuide.Dismiss();
				VerticalGuide.Dismiss();
				targetDock = null;
				targetTab = null;
				ShowOutline(newLocation, false);
			}
			else
			{
				// The tab under the cursor, with floating windows searched first, feeds the inner
				// guide, and the dock under the cursor feeds the outer one. commandDock is the
				// fallback, and no dock is used once the cursor leaves that dock's parent client
				// area.
				targetTab = this.FindTabAt(location);
				var calviNixDock = this.FindDockAt(location);

				if (calviNixDock == null)
				{
					calviNixDock = commandDock;
				}

				var clientPoint = calviNixDock.Parent.PointToClient(location);
				if (!calviNixDock.Parent.ClientRectangle.Contains(clientPoint))
				{
					calviNixDock = null;
				}

				HorizontalGuide.ShowForDock(calviNixDock);
				VerticalGuide.ShowForTab(targetTab);
				// The anchors active on either guide are combined and passed to the managers'
				// QueryEnabledAnchors, which may narrow them. Each guide then keeps only its own
				// anchors that survived.
				var anchor = HorizontalGuide.GetActiveAnchors() | VerticalGuide.GetActiveAnchors();

				var mdiContainer = OwnerContainer;
				if (mdiContainer != null)
				{
					anchor = DockingManagerRegistry.GetManagersForContainer(mdiContainer).RaiseQueryEnabledAnchors(this.tab, this.tab.SelectedTab, location, calviNixDock, targetTab, anchor);
				}

				Anchors anchors = HorizontalGuide.GetActiveAnchors() & anchor;
				Anchors anchors2 = VerticalGuide.GetActiveAnchors() & anchor;
				HorizontalGuide.SetAnchors(anchors);
				VerticalGuide.SetAnchors(anchors2);

				// The outer guide hit-tests in the dock parent's client coordinates and the inner
				// guide in the target tab's coordinates.
				MouseEventArgs mouseEventArgs = new MouseEventArgs(e.Button, e.Clicks, clientPoint.X, clientPoint.Y, e.Delta);
				HorizontalGuide.UpdateHotZone(mouseEventArgs);
				if (targetTab != null)
				{
					clientPoint = targetTab.PointToClient(location);
					mouseEventArgs = new MouseEventArgs(e.Button, e.Clicks, clientPoint.X, clientPoint.Y, e.Delta);
					VerticalGuide.UpdateHotZone(mouseEventArgs);
				}
				// The inner guide's zone takes priority over the outer one for both the preview
				// bounds, sized from the tab, and the dock style.
				Rectangle newLocationInner = (VerticalGuide.HotZone != DockGuideZone.None) ? VerticalGuide.GetTargetBounds(tab.Width, tab.Height) : HorizontalGuide.GetTargetBounds(tab.Width, tab.Height);
				DockStyle dock = (VerticalGuide.HotZone != DockGuideZone.None) ? VerticalGuide.ZoneDockStyle() : HorizontalGuide.ZoneDockStyle();
				if (VerticalGuide.HotZone != DockGuideZone.None || HorizontalGuide.HotZone != DockGuideZone.None)
				{
					// The preview shows only if the managers allow the drop. Otherwise, as when
					// there is no hot zone, the targets are cleared and a floating outline is
					// drawn.
					if (DockingManagerRegistry.GetManagersForControl(calviNixDock).RaiseQueryAllowDrop(calviNixDock, targetTab, newLocationInner, dock, tab, tab.SelectedTab))
					{
						// Only the inner Center zone draws the notched tab outline that stands for
						// joining as a page.
						bool tabPageMode = VerticalGuide.HotZone != DockGuideZone.None && VerticalGuide.HotZone == DockGuideZone.Center;
						this.ShowOutline(newLocationInner, tabPageMode);
						return;
					}
				}

				targetDock = null;
				targetTab = null;
				ShowOutline(newLocation, false);
			}
		}

		/// <summary>
		/// Finishes any drag at the release point, then hides both shared guides even if no drag
		/// was running.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs mouseevent)
		{
			base.OnMouseUp(mouseevent);

			// 使用参数位置
			this.EndDrag(PointToScreen(new Point(mouseevent.X, mouseevent.Y)));
			HorizontalGuide.Hide();
			VerticalGuide.Hide();
		}

		/// <summary>
		/// During a drag the window is resized as an outline, so the stored floating size is kept
		/// unchanged.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (!isDragging)
			{
				formWidth = Width;
				formHeight = Height;
			}
		}

		/// <summary>
		/// WndProc ends the drag at the current cursor position on this message and does not pass
		/// it to base.
		/// </summary>
		const int WM_CANCELMODE = 0x1F;

		/// <summary>
		/// Rewrites some mouse messages: caption presses and releases reach OnMouseDown and
		/// OnMouseUp, double-clicks redock, and the caption hit test reports client area. Any
		/// change of window state during a message cancels a pending drag.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			FormWindowState previousState = WindowState;
			switch (m.Msg)
			{
				case 0xa1:
					{
						// 把非客户区鼠标按下转化为客户区鼠标按下
						inNonClientMouseDown = true;

						// Only under Aero, and only when the cursor is not a resize cursor, is the
						// press replayed as 0x201 (left button down), so OnMouseDown runs with
						// inNonClientMouseDown set. Presses on the resize border stay purely
						// non-client.
						bool condition = ThemeHelper.IsAeroTheme();
						if (condition)
						{
							condition &= Cursor.Current != Cursors.SizeNESW;
							condition &= Cursor.Current != Cursors.SizeNS;
							condition &= Cursor.Current != Cursors.SizeNWSE;
							condition &= Cursor.Current != Cursors.SizeWE;
						}

						if (condition)
						{
							m.Msg = 0x201;
						}

						if (condition)
						{
							// The result from before the replay is kept, the message goes back to
							// 0xa1, and it is passed to base again below, so the system still
							// handles the non-client press.
							var long1 = m.Result;
							base.WndProc(ref m);
							m.Result = long1;
							m.Msg = 0xa1;

							// A press while maximized or on a caption button must not start a
							// drag.
							if (WindowState == FormWindowState.Maximized || IsCaptionButtonHit(m.WParam))
							{
								dragPending = false;
							}
						}

						base.WndProc(ref m);

						inNonClientMouseDown = false;
						break;
					}

				case 0xa2:
					{
						// 把非客户区鼠标抬起转化为客户区鼠标抬起
						bool condition = ThemeHelper.IsAeroTheme();
						if (condition)
						{
							condition &= Cursor.Current != Cursors.SizeNESW;
							condition &= Cursor.Current != Cursors.SizeNS;
							condition &= Cursor.Current != Cursors.SizeNWSE;
							condition &= Cursor.Current != Cursors.SizeWE;
						}

						// Replayed as 0x202 (left button up) and then passed as the original.
						// Without Aero, or over a resize cursor, the message is not passed to base
						// at all.
						if (condition)
						{
							m.Msg = 0x202;
							base.WndProc(ref m);
							m.Msg = 0xa2;
							base.WndProc(ref m);

							if (WindowState == FormWindowState.Maximized || IsCaptionButtonHit(m.WParam))
							{
								dragPending = false;
							}
						}
						break;
					}

				// A double-click on the caption (0xa3) or in the client area (0x203) returns the
				// tab to its dock. A maximized window gets the default handling instead.
				case 0xa3:
				case 0x203:
					if (WindowState != FormWindowState.Maximized)
					{
						RestoreDock();
					}
					else
					{
						base.WndProc(ref m);
					}
					break;

				// A caption hit-test result (2) is reported as client (1), so the system never
				// starts its own move loop and caption drags go through the drag code here.
				case 0x84:
					base.WndProc(ref m);
					if ((int)m.Result == 2)
					{
						m.Result = (IntPtr)1;
					}
					break;

				// The context-menu message is dropped when WParam, the window that was
				// right-clicked, is this window itself.
				case 0x7B:
					if (m.HWnd != m.WParam)
					{
						base.WndProc(ref m);
					}
					break;
				case WM_CANCELMODE:
					EndDrag(Cursor.Position);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
			if (previousState != WindowState)
			{
				dragPending = false;
			}
		}

		/// <summary>
		/// A user close of a window holding exactly one C1DockingTab never closes the window;
		/// e.Cancel is always set. If a manager reports AnyCloseSingleTab and the selected page is
		/// visible, only that page is closed or hidden, as its CloseTabBehavior says. Otherwise
		/// every visible page is. With no visible tab left, the visibility timer then hides the
		/// window. Other close reasons and other contents close normally.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			isDragging = false;
			dragPending = false;

			var formClosingEventArgs = e as FormClosingEventArgs;
			if (formClosingEventArgs != null && formClosingEventArgs.CloseReason != CloseReason.UserClosing)
			{
				base.OnClosing(e);
				return;
			}

			if (this.Controls.Count == 1 && this.Controls[0] is C1DockingTab)
			{
				var container = OwnerContainer;
				var captionVisible = container != null ? DockingManagerRegistry.GetManagersForContainer(container).AnyCloseSingleTab : false;
				var onlyTab = this.Controls[0] as C1DockingTab;
				if (captionVisible && onlyTab.SelectedTab != null && onlyTab.SelectedTab.TabVisible)
				{
					var selTabpage = onlyTab.SelectedTab;
					if (selTabpage.CloseTabBehavior == CloseTabBehavior.Close)
						onlyTab.Close(selTabpage);
					else
						selTabpage.TabVisible = false;
					e.Cancel = true;
				}
				else
				{
					// ToList takes a snapshot of the visible pages first, because Close may remove
					// pages from TabPages during the loop.
					foreach (var tabpage in onlyTab.TabPages.Cast<C1DockingTabPage>().Where(x => x.TabVisible).ToList())
					{
						if (tabpage.TabVisible)
						{
							if (tabpage.CloseTabBehavior == CloseTabBehavior.Close)
								onlyTab.Close(tabpage);
							else
								tabpage.TabVisible = false;
						}
					}
					e.Cancel = true;
				}
			}
			else
			{
				base.OnClosing(e);
			}
		}

		/// <summary>
		/// A non-root tab still inside this window reports each of its pages as closed and records
		/// it on its root tab before the base close runs.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (tab.Parent == this && tab != tab.RootTab)
			{
				foreach (C1DockingTabPage tabpage in tab.TabPages)
				{
					tab.OnTabPageClosed(new TabPageEventArgs(tabpage));
					tab.RootTab.AddClosedPage(tabpage);
				}
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Only owners that are a ContainerControl have managers to notify.
		/// </summary>
		void RaiseDragged()
		{
			var container = OwnerContainer;
			if (container != null)
			{
				DockingManagerRegistry.GetManagersForContainer(container).NotifyDragged(tab, commandDock);
			}
		}

		/// <summary>
		/// Carries out the drop chosen by the guides, in this order. Inner Center or Outer merges
		/// into targetTab, and the inner side zones split targetTab in half. An outer zone with a
		/// dock from HorizontalGuide docks into a side or fill dock, and an outer zone otherwise
		/// uses targetTab's parent dock. No zone floats the window or restores the dock. Each
		/// docking branch ends with base.Dispose because this outline form is no longer needed.
		/// </summary>
		void DropWithGuides(Point point)
		{
			// Center or Outer, over a target tab, merges the dragged tab's pages into that tab.
			// Pages are moved from the last to the first and all inserted at the old page count,
			// so they keep their order and end up after the target's existing pages.
			if ((VerticalGuide.HotZone == DockGuideZone.Center || VerticalGuide.HotZone == DockGuideZone.Outer) && targetTab != null)
			{
				Control parent = tab.Parent;
				CalviNixDock calviNixDock = tab.MasterDock;
				// Layout and SelectedIndexChanged are suspended on both tabs, so moving pages one
				// by one does not re-lay out or raise selection events for each page.
				tab.Parent.SuspendLayout();
				targetTab.Parent.SuspendLayout();
				tab.SuspendSelectedIndexChanged();
				targetTab.SuspendSelectedIndexChanged();
				targetTab.BeginUpdate();
				// A hidden target tab inside a dock is made visible and laid out again before it
				// receives pages.
				if (!targetTab.Visible && targetTab.Parent is CalviNixDock)
				{
					targetDock = (targetTab.Parent as CalviNixDock);
					targetTab.Visible = true;
					targetDock.DockOrFloatChild(targetTab, new Point(0, 0));
				}
				// A target with no ImageList takes the dragged tab's list, so the moved pages keep
				// their ImageIndex.
				if (targetTab.ImageList == null)
				{
					targetTab.ImageList = tab.ImageList;
				}
				int insertIndex = targetTab.TabPages.Count;
				C1DockingTabPage selectedTab = tab.SelectedTab;
				tab.BeginUpdate();
				for (int i = tab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage dockingTabPage = tab.TabPages[i];
					// When the lists still differ, the indexed image is copied into the page's
					// Image and the index cleared, so the icon survives the move.
					if (targetTab.ImageList != tab.ImageList && dockingTabPage.ImageIndex >= 0)
					{
						Image image = tab.ImageList.Images[dockingTabPage.ImageIndex];
						dockingTabPage.ImageIndex = -1;
						dockingTabPage.Image = image;
					}
					tab.TabPages.RemoveAt(i);
					targetTab.TabPages.Insert(insertIndex, dockingTabPage);
				}
				tab.EndUpdate();
				tab.Parent.ResumeLayout();
				// The emptied tab goes back, hidden, to its master dock. A dummy tab or one with
				// no master dock is disposed instead.
				if (calviNixDock != null && !tab.DummyFlag)
				{
					calviNixDock.SuspendLayout();
					calviNixDock.Controls.Add(tab);
					tab.Visible = false;
					calviNixDock.ResumeLayout(true);
				}
				else
				{
					tab.Dispose();
				}
				// This runs after the pages have left, so disposing the old floating window cannot
				// take them with it.
				this.DisposeFloatingParent(parent);
				targetTab.TabPages.SetCaptionVisible(targetTab.ShowCaption);
				targetTab.EndUpdate();
				targetTab.Parent.ResumeLayout(true);
				// A docked target that is alone in its parent is stretched over the parent's
				// client area.
				if (targetTab.IsDocking && targetTab.Parent.Controls.Count == 1)
				{
					targetTab.Size = targetTab.Parent.ClientSize;
				}
				targetTab.ResumeSelectedIndexChanged();
				tab.ResumeSelectedIndexChanged();
				// The page that was selected in the dragged tab becomes the target's selection.
				if (selectedTab != null)
				{
					targetTab.SelectedTab = selectedTab;
				}
				targetTab.Focus();
				targetTab.ScrollToSelectedTab();
				base.Dispose();
				return;
			}
			// Inner side zones give half of the target's bounds to the dragged tab, on the chosen
			// side. Example for TabTop with target (0,0,200,300): the dragged tab gets
			// (0,0,200,150), and the target moves to Y 150 with height 150. Odd sizes leave the
			// extra pixel to the target.
			if (VerticalGuide.HotZone == DockGuideZone.TabTop || VerticalGuide.HotZone == DockGuideZone.TabBottom || VerticalGuide.HotZone == DockGuideZone.TabLeft || VerticalGuide.HotZone == DockGuideZone.TabRight)
			{
				Control parent = targetTab.Parent;
				Control parent2 = tab.Parent;
				// The tab is detached before it is sized, so its old parent does not lay it out
				// during the changes.
				tab.Parent = null;
				parent.SuspendLayout();
				tab.Dock = DockStyle.None;
				Rectangle rectangle = targetTab.Bounds;
				if (VerticalGuide.HotZone == DockGuideZone.TabTop)
				{
					rectangle.Height /= 2;
					tab.Bounds = rectangle;
					targetTab.Top = targetTab.Bounds.Y + rectangle.Height;
					targetTab.Height -= rectangle.Height;
				}
				else if (VerticalGuide.HotZone == DockGuideZone.TabBottom)
				{
					rectangle.Height /= 2;
					targetTab.Height -= rectangle.Height;
					rectangle.Y = rectangle.Y + targetTab.Height;
					tab.Bounds = rectangle;
				}
				else if (VerticalGuide.HotZone == DockGuideZone.TabLeft)
				{
					rectangle.Width /= 2;
					tab.Bounds = rectangle;
					rectangle.X = rectangle.X + rectangle.Width;
					targetTab.Left = targetTab.Left + rectangle.Width;
					targetTab.Width -= rectangle.Width;
				}
				else if (VerticalGuide.HotZone == DockGuideZone.TabRight)
				{
					rectangle.Width /= 2;
					targetTab.Width -= rectangle.Width;
					rectangle.X = rectangle.X + targetTab.Width;
					tab.Bounds = rectangle;
				}
				// The tab is added beside the target in the target's parent. Caption, close-button
				// and pin state are then set for docked use.
				parent.Controls.Add(tab);
				tab.TabPages.SetCaptionVisible(tab.ShowCaption);
				tab.TabPages.SetPageClosable(tab.CanCloseTabs && tab.CloseBox == CloseBoxPositionEnum.Default);
				if (tab.CanAutoHide)
				{
					tab.TabPages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
				}
				parent.ResumeLayout(true);
				this.DisposeFloatingParent(parent2);
				base.Dispose();
				return;
			}
			// Outer zone with a dock known to the guide. The zone selects or creates a Top,
			// Bottom, Left or Right dock, or the fill dock for Outer and Center. If none results,
			// the guide's dock itself is used.
			if (HorizontalGuide.HotZone != DockGuideZone.None && HorizontalGuide.CurrentCommandDock != null)
			{
				var calviNixDockDest = HorizontalGuide.CurrentCommandDock;
				if (calviNixDockDest == null)
				{
					calviNixDockDest = commandDock;
				}
				if (calviNixDockDest != null)
				{
					CalviNixDock calviNixDock = null;
					if (HorizontalGuide.HotZone == DockGuideZone.Top)
					{
						calviNixDock = calviNixDockDest.FindOrCreateDock(DockStyle.Top, true);
					}
					else if (HorizontalGuide.HotZone == DockGuideZone.Bottom)
					{
						calviNixDock = calviNixDockDest.FindOrCreateDock(DockStyle.Bottom, true);
					}
					else if (HorizontalGuide.HotZone == DockGuideZone.Left)
					{
						calviNixDock = calviNixDockDest.FindOrCreateDock(DockStyle.Left, true);
					}
					else if (HorizontalGuide.HotZone == DockGuideZone.Right)
					{
						calviNixDock = calviNixDockDest.FindOrCreateDock(DockStyle.Right, true);
					}
					else if (HorizontalGuide.HotZone == DockGuideZone.Outer || HorizontalGuide.HotZone == DockGuideZone.Center)
					{
						calviNixDock = calviNixDockDest.FindOrCreateDock(DockStyle.Fill, false);
					}
					if (calviNixDock == null)
					{
						calviNixDock = calviNixDockDest;
					}
					Control parent = tab.Parent;
					calviNixDock.Parent.SuspendLayout();
					calviNixDock.SuspendLayout();
					tab.SuspendLayout();
					tab.Dock = DockStyle.None;
					// Preview bounds from the guide at this window's size, turned into the
					// destination dock's client coordinates.
					Rectangle size = HorizontalGuide.GetTargetBounds(Width, Height);
					size = calviNixDock.RectangleToClient(size);

					calviNixDock.Controls.Add(tab);
					// Side docks go to the back of the z-order and a fill dock to the front, then
					// every other non-fill, non-ribbon dock is sent back. WinForms docks controls
					// from the back first, so side panels are placed before the fill area.
					if (calviNixDock.Dock != DockStyle.Fill)
					{
						calviNixDock.SendToBack();
					}
					else
					{
						calviNixDock.BringToFront();
					}
					foreach (Control control in calviNixDock.Parent.Controls)
					{
						var dock = control as CalviNixDock;
						if (dock != null && dock.Dock != DockStyle.Fill && dock.DockKindValue != DockLayoutState.Ribbon)
						{
							dock.SendToBack();
						}
					}
					// When the target tab has more than one page and is narrower than the
					// destination's parent, the new width is cut by CentralTabMinimumSize.
					// Absolute subtracts pixels, floored at 0, and percent removes that share.
					// Example: 400 at 25 percent becomes 300, and 100 with absolute 150 becomes 0.
					bool narrowerThanParent;
					if (targetTab != null && targetTab.TabCount > 1)
					{
						narrowerThanParent = targetTab.Size.Width < calviNixDockDest.Parent.ClientSize.Width;
					}
					else
					{
						narrowerThanParent = false;
					}
					if (narrowerThanParent)
					{
						var minimumSize = calviNixDockDest.CentralTabMinimumSize;
						switch (minimumSize.WidthType)
						{
							case SizeType.Absolute:
								size.Width = Math.Max(size.Width - minimumSize.Width, 0);
								break;
							case SizeType.Percent:
								size.Width -= (int)(size.Width * (minimumSize.Width / 100d));
								break;
						}
					}
					tab.Bounds = size;
					SendBarsToBack(calviNixDock.Parent);
					tab.TabPages.SetCaptionVisible(tab.ShowCaption);
					tab.TabPages.SetPageClosable(tab.CanCloseTabs && tab.CloseBox == CloseBoxPositionEnum.Default);
					if (tab.CanAutoHide)
					{
						tab.TabPages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
					}

					tab.ResumeLayout();
					calviNixDock.DockOrFloatChild(tab, tab.Location);
					calviNixDock.ResumeLayout(true);
					calviNixDock.Parent.ResumeLayout();
					this.DisposeFloatingParent(parent);
				}
				tab.Focus();
				base.Dispose();
				return;
			}
			// Outer zone with no dock known to the guide. Without a target tab it returns and
			// leaves this window as it is. A target outside any CalviNixDock only focuses the tab
			// and disposes this window.
			if (HorizontalGuide.HotZone != DockGuideZone.None)
			{
				if (targetTab == null)
				{
					return;
				}
				var calviNixDock = targetTab.Parent as CalviNixDock;
				if (calviNixDock == null)
				{
					tab.Focus();
					base.Dispose();
					return;
				}
				CalviNixDock calviNixDock2 = null;
				if (HorizontalGuide.HotZone == DockGuideZone.Top)
				{
					calviNixDock2 = calviNixDock.FindOrCreateDock(DockStyle.Top, true);
				}
				else if (HorizontalGuide.HotZone == DockGuideZone.Bottom)
				{
					calviNixDock2 = calviNixDock.FindOrCreateDock(DockStyle.Bottom, true);
				}
				else if (HorizontalGuide.HotZone == DockGuideZone.Left)
				{
					calviNixDock2 = calviNixDock.FindOrCreateDock(DockStyle.Left, true);
				}
				else if (HorizontalGuide.HotZone == DockGuideZone.Right)
				{
					calviNixDock2 = calviNixDock.FindOrCreateDock(DockStyle.Right, true);
				}
				else if (HorizontalGuide.HotZone == DockGuideZone.Outer || HorizontalGuide.HotZone == DockGuideZone.Center)
				{
					calviNixDock2 = calviNixDock.FindOrCreateDock(DockStyle.Fill, false);
				}
				if (calviNixDock2 == null)
				{
					calviNixDock2 = calviNixDock;
				}
				Control parent = tab.Parent;
				calviNixDock2.Parent.SuspendLayout();
				calviNixDock2.SuspendLayout();
				tab.SuspendLayout();
				tab.Dock = DockStyle.None;
				Rectangle size = HorizontalGuide.GetTargetBounds(Width, Height);
				size = calviNixDock2.RectangleToClient(size);

				calviNixDock2.Controls.Add(tab);
				if (calviNixDock2.Dock != DockStyle.Fill)
				{
					calviNixDock2.SendToBack();
				}
				else
				{
					calviNixDock2.BringToFront();
				}
				tab.Bounds = size;
				SendBarsToBack(calviNixDock2.Parent);
				tab.TabPages.SetCaptionVisible(tab.ShowCaption);
				tab.TabPages.SetPageClosable(tab.CanCloseTabs && tab.CloseBox == CloseBoxPositionEnum.Default);
				if (tab.CanAutoHide)
				{
					tab.TabPages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
				}
				tab.ResumeLayout();
				calviNixDock2.DockOrFloatChild(tab, tab.Location);
				calviNixDock2.ResumeLayout(true);
				calviNixDock2.Parent.ResumeLayout();
				this.DisposeFloatingParent(parent);
				tab.Focus();
				base.Dispose();
				return;
			}
			else
			{
				// No zone: the window floats at the drop point if floating is allowed and the
				// managers accept the Floating event. Otherwise the tab goes back through
				// RestoreDock.
				var floatingEventArgs = new FloatingEventArgs(tab, null);
				{
					var containerControl = this.OwnerContainer;
					if (!allowFloat || containerControl == null || !DockingManagerRegistry.GetManagersForContainer(containerControl).RaiseFloating(floatingEventArgs))
					{
						this.RestoreDock();
						return;
					}
					this.ApplyFloatingStyle(floatingEventArgs);
					this.FloatWindow(point);
				}
			}
		}

		/// <summary>
		/// Sends menus, ribbons, top or bottom status bars (matched by type name) and docks with
		/// content to the back. Docks are inserted at the front of the list and bars appended, and
		/// each SendToBack goes behind the ones before it. So bars end furthest back, are docked
		/// first, and sit outside the docks.
		/// </summary>
		void SendBarsToBack(Control parentControl)
		{
			var list = new List<Control>();
			foreach (Control control in parentControl.Controls)
			{
				bool condition = control is CalviNixDock && ((CalviNixDock)control).HasDockContent;
				bool condition2;
				if (control.GetType().Name.Contains("Menu") || control.GetType().Name.Contains("Ribbon") || ((control is StatusStrip || control.GetType().Name.Contains("StatusBar")) && (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom)))
				{
					condition2 = true;
				}
				else
				{
					condition2 = condition;
				}
				if (condition2)
				{
					if (condition)
					{
						list.Insert(0, control);
					}
					else
					{
						list.Add(control);
					}
				}
			}
			foreach (Control control2 in list)
			{
				control2.SendToBack();
			}
		}

		/// <summary>
		/// Only disposes a parent that is one of the floating window types. Its owned forms are
		/// detached first, so they are not tied to the window being disposed.
		/// </summary>
		void DisposeFloatingParent(Control parentControl)
		{
			if (parentControl is FloatingDockForm || parentControl is FloatingFormBase)
			{
				var form = (Form)parentControl;
				while (form.OwnedForms.Length > 0)
				{
					form.RemoveOwnedForm(form.OwnedForms[0]);
				}
				parentControl.Dispose();
			}
		}

		/// <summary>
		/// Default-style drop that uses the targets TryShowDropOutline set. A target dock whose
		/// single tab has no visible page turns into a merge into that tab. Another target dock
		/// takes the tab at this window's position, clamped to non-negative, or re-lays it out if
		/// it already holds it. A target tab receives all pages, and with neither target the window
		/// floats or returns.
		/// </summary>
		void DropWithoutGuides(Point point)
		{
			if (targetDock != null && targetDock != tab.Parent && targetDock.Controls.Count == 1 && targetDock.Controls[0] is C1DockingTab)
			{
				var dockingTab = (C1DockingTab)targetDock.Controls[0];
				bool allPagesHidden = true;

				foreach (var item in dockingTab.TabPages)
				{
					if (((C1DockingTabPage)item).TabVisible)
					{
						allPagesHidden = false;
						break;
					}
				}
				if (allPagesHidden)
				{
					targetDock = null;
					targetTab = dockingTab;
				}
			}
			if (targetDock != null)
			{
				Rectangle bounds = new Rectangle(targetDock.PointToClient(Location), ClientSize);
				if (targetDock != tab.Parent)
				{
					tab.Dock = DockStyle.None;
					if (bounds.Left < 0)
					{
						bounds.X = 0;
					}
					if (bounds.Top < 0)
					{
						bounds.Y = 0;
					}
					Control parent = tab.Parent;
					targetDock.SuspendLayout();
					// If the target dock sits inside the dragged tab (its parent's parent is the
					// tab), it first moves to commandDock's parent, so that re-parenting the tab
					// does not carry the target along.
					if (targetDock.Parent != null && targetDock.Parent.Parent != null && targetDock.Parent.Parent == tab)
					{
						targetDock.Parent = this.commandDock.Parent;
					}
					tab.Parent = null;
					tab.Bounds = bounds;

					targetDock.Controls.Add(tab);
					targetDock.ResumeLayout(true);
					SendBarsToBack(targetDock.Parent);

					tab.TabPages.SetCaptionVisible(tab.ShowCaption);
					tab.TabPages.SetPageClosable(tab.CanCloseTabs && tab.CloseBox == CloseBoxPositionEnum.Default);

					if (tab.CanAutoHide)
					{
						tab.TabPages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
					}

					this.DisposeFloatingParent(parent);
				}
				else
				{
					targetDock.SuspendLayout();
					tab.Bounds = bounds;
					targetDock.DockOrFloatChild(tab, bounds.Location);
					targetDock.ResumeLayout(true);
				}
				tab.Focus();
				base.Dispose();
				return;
			}
			if (targetTab != null)
			{
				Control parent = tab.Parent;
				var controlHost = tab.MasterDock;
				tab.Parent.SuspendLayout();
				targetTab.Parent.SuspendLayout();
				targetTab.SuspendSelectedIndexChanged();
				tab.SuspendSelectedIndexChanged();
				if (!targetTab.Visible && targetTab.Parent is CalviNixDock)
				{
					targetDock = (targetTab.Parent as CalviNixDock);
					targetTab.Visible = true;
					targetDock.DockOrFloatChild(targetTab, new Point(0, 0));
				}
				if (targetTab.ImageList == null)
				{
					targetTab.ImageList = tab.ImageList;
				}
				int insertIndex = targetTab.TabPages.Count;
				C1DockingTabPage selectedTab = tab.SelectedTab;
				tab.BeginUpdate();
				// Page locations are captured before the pages change parent and restored on the
				// source tab afterwards.
				var locationsBeforeChangeParent = tab.CaptureLocations();
				for (int i = tab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage dockingTabPage = tab.TabPages[i];
					if (targetTab.ImageList != tab.ImageList && dockingTabPage.ImageIndex >= 0)
					{
						Image image = tab.ImageList.Images[dockingTabPage.ImageIndex];
						dockingTabPage.ImageIndex = -1;
						dockingTabPage.Image = image;
					}
					tab.TabPages.RemoveAt(i);
					// A page that contains the target tab's master dock gives it up: the dock is
					// removed from the page and the target tab is put into commandDock. The target
					// therefore does not end up inside the page it receives.
					if (dockingTabPage.Controls.Contains(targetTab.MasterDock))
					{
						dockingTabPage.Controls.Remove(targetTab.MasterDock);
						this.commandDock.Controls.Add(targetTab);
					}
					targetTab.TabPages.Insert(insertIndex, dockingTabPage);
				}
				tab.RestoreLocations(locationsBeforeChangeParent);
				tab.EndUpdate();
				tab.Parent.ResumeLayout();
				if (controlHost != null && !tab.DummyFlag)
				{
					controlHost.SuspendLayout();
					controlHost.Controls.Add(tab);
					tab.Visible = false;
					controlHost.ResumeLayout(true);
				}
				else
				{
					tab.Dispose();
				}
				this.DisposeFloatingParent(parent);
				targetTab.TabPages.SetCaptionVisible(targetTab.ShowCaption);
				targetTab.EndUpdate();
				targetTab.Parent.ResumeLayout(true);
				if (targetTab.IsDocking && targetTab.Parent.Controls.Count == 1)
				{
					targetTab.Size = targetTab.Parent.ClientSize;
				}
				targetTab.ResumeSelectedIndexChanged();
				tab.ResumeSelectedIndexChanged();
				if (selectedTab != null)
				{
					targetTab.SelectedTab = selectedTab;
				}
				targetTab.Focus();
				targetTab.ScrollToSelectedTab();
				base.Dispose();
				return;
			}
			FloatingEventArgs floatingEventArgs = new FloatingEventArgs(tab, null);
			{
				ContainerControl containerControl = this.OwnerContainer;
				if (!allowFloat || containerControl == null || !DockingManagerRegistry.GetManagersForContainer(containerControl).RaiseFloating(floatingEventArgs))
				{
					this.RestoreDock();
					return;
				}
				this.ApplyFloatingStyle(floatingEventArgs);
				this.FloatWindow(point);
			}
		}

		/// <summary>
		/// The size is saved and put back because changing the border style can change the outer
		/// size. The minimize box is always turned off.
		/// </summary>
		internal void ApplyFloatingStyle(FloatingEventArgs e)
		{
			Size size = Size;
			FormBorderStyle = e.FormBorderStyle;
			MaximizeBox = e.MaximizeBox;
			MinimizeBox = false;
			Size = size;
		}

		/// <summary>
		/// If the tab is not already in this window, moves it in, starts the visibility timer,
		/// removes the outline region and shows the window without activating it. Coming from a
		/// floating window, the outer bounds take formWidth and formHeight. Coming from a dock, the
		/// client size does and the old parent gets focus. The managers are then told a floating
		/// window was created.
		/// </summary>
		void FloatWindow(Point location)
		{
			SuspendLayout();
			if (tab.Parent != this)
			{
				applyRegionOnCreate = false;
				var parent = tab.Parent;
				tab.Dock = DockStyle.None;
				if (visibilityTimer != null)
				{
					visibilityTimer.Start();
				}

				ClearRegion();

				if (parent is FloatingDockForm || parent is FloatingFormBase)
				{
					Bounds = new Rectangle(location, new Size(formWidth, formHeight));
				}
				else
				{
					Location = location;
					ClientSize = new Size(formWidth, formHeight);
					if (parent != null)
					{
						parent.Focus();
					}
				}
				AllowedAnchors allowedAnchors = DockingManagerRegistry.GetManagersForControl(this.DockHost).MaxAllowedAnchors;
				// When the diamond guides are allowed, the tab is wrapped in a filling
				// CalviNixDock of the same docking style, so that other tabs can later be docked
				// inside this window.
				if (allowedAnchors == AllowedAnchors.DiamondOnly || allowedAnchors == AllowedAnchors.All)
				{
					CalviNixDock calviNixDock = new CalviNixDock();
					calviNixDock.Dock = DockStyle.Fill;
					calviNixDock.DockingStyle = this.DockHost.DockingStyle;
					calviNixDock.Controls.Add(tab);
					Controls.Add(calviNixDock);
				}
				else
				{
					Controls.Add(tab);
					tab.Dock = DockStyle.Fill;
				}

				tab.Refresh();
				// The window is shown before the old floating parent is disposed, so the tab
				// always has a visible host.
				ShowNoActivate();
				this.DisposeFloatingParent(parent);
				if (tab.SelectedTab == null)
				{
					tab.SelectedIndex = 0;
				}
				tab.Focus();
				var containerControl = OwnerContainer;
				if (containerControl != null)
				{
					DockingManagerRegistry.GetManagersForContainer(containerControl).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(this));
				}
			}
			ResumeLayout();
		}

		/// <summary>
		/// While dragging, the region becomes the outline inset by half its width. Guide styles get
		/// a filled polygon, and otherwise strips outlineWidth thick run along each edge. With
		/// width 4 the points start at (2,2) and span width-4 by height-4. When not dragging, the
		/// region is the full rectangle. It is applied only if it differs from currentRegion; an
		/// equal one is disposed.
		/// </summary>
		void UpdateRegion(int width, int height, bool tabPageMode, bool usePolygon)
		{
			Region region;
			if (isDragging)
			{
				Point[] points = GetOutlinePoints(outlineWidth / 2, outlineWidth / 2, width - outlineWidth, height - outlineWidth, tabPageMode);
				region = new Region();
				region.MakeEmpty();
				if (usePolygon)
				{
					GraphicsPath graphicsPath = new GraphicsPath();
					graphicsPath.AddPolygon(points);
					region.Union(graphicsPath);
				}
				else
				{
					for (int i = 0; i < points.Length - 1; i++)
					{
						region.Union(GetSegmentRectangle(points[i], points[i + 1]));
					}
					region.Union(GetSegmentRectangle(points[points.Length - 1], points[0]));
				}
			}
			else
			{
				region = new Region(new Rectangle(0, 0, width, height));
			}
			using (Graphics graphics = CreateGraphics())
			{
				if (!region.Equals(currentRegion, graphics))
				{
					currentRegion = region;
					Region = region;
					return;
				}
				region.Dispose();
			}
		}

		/// <summary>
		/// Climbs past floating windows through their owners to the main form, so searches start
		/// there and reach every floating window it owns.
		/// </summary>
		Form FindRootForm(CalviNixDock calviNixDock)
		{
			Form form = null;
			if (calviNixDock != null)
			{
				form = calviNixDock.FindForm();
			}
			if (calviNixDock == null || form == null)
			{
				return null;
			}
			if (form is FloatingDockForm)
			{
				do
				{
					form = (form as FloatingDockForm).OwnerForm;
				}
				while (form is FloatingDockForm);
			}
			return form;
		}

		/// <summary>
		/// Searches the floating windows that form owns, and their own owned windows in turn. It
		/// returns the tab under the point from the most recently activated window. A window never
		/// activated (MinValue) cannot win because the comparison is strict.
		/// </summary>
		Control FindFloatingTab(Form form, Point point)
		{
			Control result = null;
			DateTime t = DateTime.MinValue;
			foreach (Form form2 in form.OwnedForms)
			{
				if (form2 is FloatingDockForm && form2.Controls.Count >= 1)
				{
					Control result2 = this.FindTabInControl(form2, point);
					if (result2 != null && ((FloatingDockForm)form2).LastActivated > t)
					{
						result = result2;
						t = ((FloatingDockForm)form2).LastActivated;
					}
					else
					{
						result2 = this.FindFloatingTab(form2, point);
						if (result2 != null && ((FloatingDockForm)form2).LastActivated > t)
						{
							result = result2;
							t = ((FloatingDockForm)form2).LastActivated;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Checks the form's own controls first, then each floating window it owns, depth first. It
		/// returns the first dock found, with no preference for recent activation.
		/// </summary>
		CalviNixDock FindDock(Form form, Point point)
		{
			var control = this.FindDockInControl(form, point);
			if (control != null)
			{
				return control as CalviNixDock;
			}
			foreach (Form form2 in form.OwnedForms)
			{
				if (form2 is FloatingDockForm && form2.Controls.Count >= 1)
				{
					var control2 = this.FindDockInControl(form2, point);
					if (control2 != null)
					{
						return control2 as CalviNixDock;
					}
					control2 = this.FindDock(form2, point);
					if (control2 != null)
					{
						return control2 as CalviNixDock;
					}
				}
			}
			return null;
		}

		CalviNixDock FindDockAt(Point point)
		{
			Form form = this.FindRootForm(commandDock);
			return (form != null) ? this.FindDock(form, point) : null;
		}

		/// <summary>
		/// Floating windows take priority over the main form. The window of a hit is placed just
		/// below this outline window by SetWindowPos with flags 83 (no move, no size, no activate,
		/// show), so it stays visible under the outline.
		/// </summary>
		C1DockingTab FindTabAt(Point point)
		{
			Form form = this.FindRootForm(commandDock);
			if (form == null)
			{
				return null;
			}
			Control control = this.FindFloatingTab(form, point);
			if (control != null)
			{
				Form form2 = control.FindForm();
				if (form2 != null)
				{
					Win32.SetWindowPos(form2.Handle, this.Handle, form2.Left, form2.Top, form2.Width, form2.Height, 83u);
				}
				return control as C1DockingTab;
			}
			control = this.FindTabInControl(form, point);
			return control as C1DockingTab;
		}

		/// <summary>
		/// At each level it descends only into the first visible child that contains the point;
		/// MdiClient is not searched inside. A locked floating or docked tab other than the dragged
		/// one is returned. Any other containing child is searched inside, and its null result ends
		/// the search without trying later siblings.
		/// </summary>
		Control FindTabInControl(Control control, Point point)
		{
			var point2 = control.PointToClient(point);
			foreach (Control control2 in control.Controls)
			{
				if (control2.Visible)
				{
					if (control2.Bounds.Contains(point2))
					{
						var dockingTab = control2 as C1DockingTab;
						if (dockingTab != null)
						{
							if (dockingTab != tab)
							{
								if (dockingTab.Floating || dockingTab.IsDocking)
								{
									if (dockingTab.IsLocked)
									{
										return control2;
									}
								}
							}
						}
						if (!(control2 is MdiClient) && control2.Controls.Count > 0)
						{
							return this.FindTabInControl(control2, point);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same first-containing-child descent as FindTabInControl and stops at the first
		/// CalviNixDock reached.
		/// </summary>
		Control FindDockInControl(Control control, Point point)
		{
			var point2 = control.PointToClient(point);
			foreach (Control control2 in control.Controls)
			{
				if (control2.Visible)
				{
					if (control2.Bounds.Contains(point2))
					{
						if (control2 is CalviNixDock)
						{
							return control2;
						}
						if (!(control2 is MdiClient) && control2.Controls.Count > 0)
						{
							return this.FindDockInControl(control2, point);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Example: (3,4) to (0,0) gives 9 + 16 = 25. Callers only compare the values, so no square
		/// root is taken.
		/// </summary>
		int DistanceSquared(Point point, Point point2)
		{
			return (int)(Math.Pow((double)(point.X - point2.X), 2.0) + Math.Pow((double)(point.Y - point2.Y), 2.0));
		}

		void OnTabTextChanged(object sender, EventArgs e)
		{
			this.Text = this.tab.Text;
		}

		/// <summary>
		/// A Region built with no arguments is infinite, so the whole window shows again.
		/// </summary>
		void ClearRegion()
		{
			this.Region = new Region();
		}

		/// <summary>
		/// Returns the tab from this window. If returnTab still lives in a dock or another floating
		/// window, all pages merge into it, together with the pages of other tabs in this window's
		/// docks. Otherwise the tab goes into commandDock at originalLocation. This window is
		/// disposed in either case. With no dock and no usable return tab it returns having changed
		/// nothing.
		/// </summary>
		private void RestoreDock()
		{
			targetDock = commandDock;
			if (returnTab == null || ReferenceEquals(returnTab.Parent, this) || !(returnTab.Parent is CalviNixDock) && !(returnTab.Parent is FloatingDockForm))
				targetTab = null;
			else
			{
				targetTab = returnTab;
				targetDock = null;
			}

			if (targetDock != null)
			{
				if (targetDock != tab.Parent)
				{
					targetDock.SuspendLayout();
					tab.SuspendLayout();
					tab.Dock = DockStyle.None;
					// Rectangle at originalLocation with this window's client size, clamped to a
					// non-negative position and to the dock's effective width. Example: (-10,30)
					// with a 400-wide client in a 250-wide dock gives (0,30) with width 250.
					Rectangle rectangle = new Rectangle(this.originalLocation, ClientSize);
					if (rectangle.Left < 0)
					{
						rectangle.X = 0;
					}
					if (rectangle.Top < 0)
					{
						rectangle.Y = 0;
					}
					var sizeDest = targetDock.GetEffectiveSize();
					if (rectangle.Width > sizeDest.Width)
					{
						rectangle.Width = sizeDest.Width;
					}
					Control parent = tab.Parent;
					targetDock.Controls.Add(tab);
					// The offset counts in the dock's direction: Top for horizontal docks, Left
					// for vertical ones. A tab placed more than 24 pixels in is also added to
					// DockedControls.
					if ((targetDock.Horizontal && rectangle.Top > DockedOffsetLimit) || (!targetDock.Horizontal && rectangle.Left > DockedOffsetLimit))
					{
						((IDesignableContainer)targetDock).DockedControls.Add(tab);
					}
					tab.Bounds = rectangle;

					tab.TabPages.SetCaptionVisible(tab.ShowCaption);
					tab.TabPages.SetPageClosable(tab.CanCloseTabs && tab.CloseBox == CloseBoxPositionEnum.Default);
					if (tab.CanAutoHide)
					{
						tab.TabPages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
					}

					tab.ResumeLayout();
					targetDock.DockOrFloatChild(tab, tab.Location);
					targetDock.ResumeLayout();
					this.DisposeFloatingParent(parent);
				}
				// The window is hidden before it is disposed; the tab is focused and repainted
				// afterwards.
				this.Hide();
				base.Dispose();
				tab.Focus();
				tab.Invalidate();
				return;
			}
			if (targetTab == null)
				return;
			Control parent2 = tab.Parent;
			var controlHost = tab.MasterDock;
			if (tab.Parent != null)
			{
				tab.Parent.SuspendLayout();
			}
			targetTab.Parent.SuspendLayout();
			targetTab.SuspendSelectedIndexChanged();
			tab.SuspendSelectedIndexChanged();
			if (!targetTab.Visible && targetTab.Parent is CalviNixDock)
			{
				targetDock = (targetTab.Parent as CalviNixDock);
				targetTab.Visible = true;
				targetDock.DockOrFloatChild(targetTab, new Point(0, 0));
			}
			if (targetTab.ImageList == null)
			{
				targetTab.ImageList = tab.ImageList;
			}
			int insertIndex = targetTab.TabPages.Count;
			C1DockingTabPage selectedTab = tab.SelectedTab;
			tab.BeginUpdate();
			var locationsBeforeChangeParentDest = tab.CaptureLocations();
			for (int i = tab.TabPages.Count - 1; i >= 0; i--)
			{
				C1DockingTabPage dockingTabPage = tab.TabPages[i];
				if (targetTab.ImageList != tab.ImageList && dockingTabPage.ImageIndex >= 0)
				{
					Image image = tab.ImageList.Images[dockingTabPage.ImageIndex];
					dockingTabPage.ImageIndex = -1;
					dockingTabPage.Image = image;
				}
				tab.TabPages.RemoveAt(i);
				targetTab.TabPages.Insert(insertIndex, dockingTabPage);
			}

			tab.RestoreLocations(locationsBeforeChangeParentDest);

			// Tabs in this window's own CalviNixDock are merged as well. Each batch is appended
			// after the pages already moved and keeps its order.
			foreach (Control control in this.Controls)
			{
				var calviNixDock = control as CalviNixDock;
				if (calviNixDock != null)
				{
					foreach (Control control2 in calviNixDock.Controls)
					{
						var dockingTab3 = control2 as C1DockingTab;
						if (dockingTab3 != null && dockingTab3 != tab)
						{
							insertIndex = targetTab.TabPages.Count;
							var dictionary = dockingTab3.CaptureLocations();
							for (int j = dockingTab3.TabPages.Count - 1; j >= 0; j--)
							{
								C1DockingTabPage dockingTabPage2 = dockingTab3.TabPages[j];
								if (targetTab.ImageList != dockingTab3.ImageList && dockingTabPage2.ImageIndex >= 0)
								{
									Image image2 = dockingTab3.ImageList.Images[dockingTabPage2.ImageIndex];
									dockingTabPage2.ImageIndex = -1;
									dockingTabPage2.Image = image2;
								}
								dockingTab3.TabPages.RemoveAt(j);
								targetTab.TabPages.Insert(insertIndex, dockingTabPage2);
							}
							dockingTab3.RestoreLocations(dictionary);
						}
					}
				}
			}
			tab.EndUpdate();
			if (tab.Parent != null)
			{
				tab.Parent.ResumeLayout();
			}
			if (controlHost != null && !tab.DummyFlag)
			{
				controlHost.SuspendLayout();
				controlHost.Controls.Add(tab);
				tab.Visible = false;
				controlHost.ResumeLayout();
			}
			else
			{
				tab.Dispose();
			}
			this.DisposeFloatingParent(parent2);
			targetTab.TabPages.SetCaptionVisible(targetTab.ShowCaption);
			targetTab.EndUpdate();
			targetTab.Parent.ResumeLayout();
			if (targetTab.IsDocking && targetTab.Parent.Controls.Count == 1)
			{
				targetTab.Size = targetTab.Parent.ClientSize;
			}
			targetTab.ResumeSelectedIndexChanged();
			tab.ResumeSelectedIndexChanged();
			if (selectedTab != null)
			{
				targetTab.SelectedTab = selectedTab;
			}
			targetTab.Focus();
			targetTab.ScrollToSelectedTab();
			base.Dispose();
		}

		/// <summary>
		/// Target search for Default style. Over a movable tab, the pages join when the cursor is
		/// on the selected page's caption or the tab strip, or the tab floats, or no page is
		/// visible; otherwise ShowHalfOutline splits. Elsewhere docks are hit-tested through
		/// commandDock, which is re-attached if it was cleared, and the tab's own dock is skipped
		/// while moving away. It returns false when the managers refuse or nothing fits, and the
		/// caller then draws a floating outline.
		/// </summary>
		bool TryShowDropOutline(Point point)
		{
			if ((ModifierKeys & tab.DockPreventModifierKey) != Keys.None)
			{
				return false;
			}
			var dockingTab = this.FindTabAt(point);
			if (dockingTab != null && dockingTab.CanMoveTabs)
			{
				int width = dockingTab.Width;
				int height = dockingTab.Height;
				Point location = dockingTab.Parent.PointToScreen(dockingTab.Location);
				Point point2 = dockingTab.PointToClient(point);
				C1DockingTabPage selectedTab = dockingTab.SelectedTab;
				bool allPagesHidden = true;
				foreach (var item in dockingTab.TabPages)
				{
					if (((C1DockingTabPage)item).TabVisible)
					{
						allPagesHidden = false;
						break;
					}
				}
				bool joinAsPages;
				if ((selectedTab != null && selectedTab.CaptionRectangle.Contains(selectedTab.PointToClient(point))) || dockingTab.TabsAreaBounds.Contains(point2))
				{
					joinAsPages = true;
				}
				else
				{
					joinAsPages = dockingTab.Floating;
				}
				if (joinAsPages || allPagesHidden)
				{
					targetDock = null;
					targetTab = dockingTab;
					if (!DockingManagerRegistry.GetManagersForControl(dockingTab).RaiseQueryAllowDrop(null, this.targetTab, new Rectangle(location.X, location.Y, width, height), DockStyle.Fill, tab, tab.SelectedTab))
					{
						return false;
					}
					ShowOutlineAt(location.X, location.Y, width, height, true);
					return true;
				}
				return ShowHalfOutline(dockingTab, point);
			}
			else
			{
				if (commandDock == null)
				{
					AttachDock(null);
				}
				if (commandDock == null)
				{
					return false;
				}
				var calviNixDock = commandDock.HitTestDock(point, tab) as CalviNixDock;
				if (calviNixDock != null && (calviNixDock != tab.Parent || !movingAway))
				{
					targetDock = calviNixDock;
					targetTab = null;
					C1DockingTab dockingTab2 = null;
					if (calviNixDock.Controls.Count > 0)
					{
						// A visible locked tab in the dock leads to a half split beside it. A
						// hidden one becomes the merge target once the preview has been sized.
						foreach (Control control in calviNixDock.Controls)
						{
							var dockingTab3 = control as C1DockingTab;
							if (dockingTab3 != null && dockingTab3.IsLocked)
							{
								if (control.Visible)
								{
									return ShowHalfOutline(dockingTab3, point);
								}
								else
								{
									dockingTab2 = control as C1DockingTab;
								}
							}
						}
					}
					{
						// The preview takes the dock's size, but a zero or too-thin side uses the
						// smaller side of the dragged tab. Bottom and right docks shift the
						// preview back so it grows inward. Example: a bottom dock of height 0 and
						// a 300 by 200 tab give height 200, and Y moves up by 200.
						int val = Math.Min(tab.Width, tab.Height);
						{
							int previewWidth = calviNixDock.Width;
							{
								int previewHeight = calviNixDock.Height;
								if (previewHeight == 0 || (targetDock.Horizontal && targetDock.Height < val))
								{
									previewHeight = val;
								}
								if (previewWidth == 0 || (!targetDock.Horizontal && targetDock.Width < val))
								{
									previewWidth = val;
								}
								{
									var dest = targetDock.Parent.PointToScreen(targetDock.Location);
									if (targetDock.Dock == DockStyle.Bottom)
									{
										dest.Y -= previewHeight;
									}
									else if (targetDock.Dock == DockStyle.Right)
									{
										dest.X -= previewWidth;
									}
									if (dockingTab2 != null)
									{
										targetDock = null;
										targetTab = dockingTab2;
									}
									if (!DockingManagerRegistry.GetManagersForControl(calviNixDock).RaiseQueryAllowDrop(calviNixDock, targetTab, new Rectangle(dest.X, dest.Y, previewWidth, previewHeight), calviNixDock.Dock, tab, tab.SelectedTab))
									{
										return false;
									}
									ShowOutlineAt(dest.X, dest.Y, previewWidth, previewHeight, false);
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Halves the tab's screen rectangle: into left and right for tabs docked in a top or
		/// bottom dock, otherwise into top and bottom. It takes the half under the cursor. Example:
		/// a 300-wide tab in a bottom dock with the cursor at client X 200 gives width 150 and the
		/// right half, at X + 150.
		/// </summary>
		bool ShowHalfOutline(C1DockingTab dockingTab, Point point)
		{
			int width = dockingTab.Width;
			int height = dockingTab.Height;
			Point point2 = dockingTab.Parent.PointToScreen(dockingTab.Location);
			Point point3 = dockingTab.PointToClient(point);
			DockStyle dockStyle;
			if (dockingTab.IsDocking && (dockingTab.Parent.Dock == DockStyle.Top || dockingTab.Parent.Dock == DockStyle.Bottom))
			{
				dockStyle = DockStyle.Left;
				width /= 2;
				if (point3.X > width)
				{
					point2.X += width;
					dockStyle = DockStyle.Right;
				}
			}
			else
			{
				dockStyle = DockStyle.Top;
				height /= 2;
				if (point3.Y > height)
				{
					dockStyle = DockStyle.Bottom;
					point2.Y += height;
				}
			}
			targetDock = (dockingTab.Parent as CalviNixDock);
			targetTab = dockingTab;
			if (!DockingManagerRegistry.GetManagersForControl(dockingTab).RaiseQueryAllowDrop(targetDock, targetTab, new Rectangle(point2.X, point2.Y, width, height), dockStyle, tab, tab.SelectedTab))
			{
				return false;
			}
			ShowOutlineAt(point2.X, point2.Y, width, height, false);
			return true;
		}

		/// <summary>
		/// Replays the last move when the modifiers changed, so pressing or releasing
		/// DockPreventModifierKey updates the guides without any mouse motion. The replayed
		/// OnMouseMove stores the new modifiers, which stops further replays.
		/// </summary>
		void OnModifierTimerTick(object sender, EventArgs e)
		{
			if (lastModifiers != ModifierKeys && lastMouseEvent != null)
			{
				MouseEventArgs tmp = lastMouseEvent;
				OnMouseMove(tmp);
			}
		}

		/// <summary>
		/// Shows or hides the floating window every 100 ms. With FloatHide Never or Always, only a
		/// visible tab is needed. Otherwise the window shows while the owner is not minimized and
		/// focus is in the owner, this window, another floating window of the owner, a floating
		/// window with the same root tab, or the form that hosts a non-MDI owner form.
		/// </summary>
		void OnVisibilityTimerTick(object sender, EventArgs e)
		{
			Form form = OwnerForm;
			if (form == null)
			{
				return;
			}
			bool shouldShow;
			var floatHide = FloatHide.Default;
			if (commandDock != null)
			{
				floatHide = commandDock.FloatHide;
			}
			if (floatHide == FloatHide.Never || floatHide == FloatHide.Always)
			{
				shouldShow = true;
			}
			else
			{
				shouldShow = (this.OwnerControl.ContainsFocus || this.ContainsFocus) && (form == null || !(form.WindowState == FormWindowState.Minimized));
				if (!shouldShow && form != null && form.OwnedForms.Length > 0)
				{
					for (int i = 0; i < form.OwnedForms.Length; i++)
					{
						if (form.OwnedForms[i].ContainsFocus)
						{
							shouldShow = (form.OwnedForms[i] is FloatingDockForm);
							break;
						}
					}
				}
				if (!shouldShow)
				{
					var pw = Form.ActiveForm as FloatingDockForm;
					if (pw != null && pw.ContainsFocus && pw.tab.RootTab == this.tab.RootTab)
					{
						shouldShow = true;
					}
				}
				if (!shouldShow && form != null && form.Parent != null && !(form.Parent is MdiClient))
				{
					Form form2 = form.Parent.FindForm();
					if (form2 != null)
					{
						shouldShow = form2.ContainsFocus;
					}
				}
			}
			shouldShow = (shouldShow && this.HasVisibleTab);
			if (Visible)
			{
				if (!shouldShow)
				{
					Hide();
				}
			}
			else if (shouldShow)
			{
				// The border style is taken off while ShowNoActivate runs and then put back.
				var borderstyle = FormBorderStyle;
				FormBorderStyle = FormBorderStyle.None;
				ShowNoActivate();
				FormBorderStyle = borderstyle;
			}
		}
		#endregion


		#region 动画方法
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			lastActivated = DateTime.Now;
		}

		void ShowOutline(Rectangle indicator, bool tabPageMode)
		{
			ShowOutlineAt(indicator.X, indicator.Y, indicator.Width, indicator.Height, tabPageMode);
		}

		/// <summary>
		/// Coordinates are the screen position and size of the outline, and the shared outlineMode
		/// chooses how to show it.
		/// </summary>
		void ShowOutlineAt(int dockX, int dockY, int width, int height, bool tabPageMode)
		{
			switch (outlineMode)
			{
				case OutlineModeEnum.Transparent:
					this.MoveTransparentOutline(dockX, dockY, width, height, tabPageMode);
					return;
				case OutlineModeEnum.Reversible:
					this.MoveReversibleOutline(dockX, dockY, width, height, tabPageMode);
					return;
				default:
					return;
			}
		}

		private void BeginOutline()
		{
			switch (outlineMode)
			{
				case OutlineModeEnum.Transparent:
					this.BeginTransparentOutline();
					return;
				case OutlineModeEnum.Reversible:
					this.BeginReversibleOutline();
					return;
				default:
					return;
			}
		}

		private void EndOutline()
		{
			switch (outlineMode)
			{
				case OutlineModeEnum.Transparent:
					this.EndTransparentOutline();
					return;
				case OutlineModeEnum.Reversible:
					this.EndReversibleOutline();
					return;
				default:
					return;
			}
		}

		#region 透明标签模式
		/// <summary>
		/// Guide styles make the window a 25 percent opaque blue block and save the back color for
		/// EndTransparentOutline. Default style keeps the dither image with PatternBackColor keyed
		/// out.
		/// </summary>
		void BeginTransparentOutline()
		{
			this.TransparencyKey = DockingTabRenderer.PatternBackColor;
			AllowTransparency = true;
			if (commandDock.DockingStyle != DockingStyle.Default)
			{
				BackgroundImage = null;
				savedBackColor = BackColor;
				BackColor = Color.Blue;
				Opacity = 0.25;
			}
			this.ShowNoActivate();
		}

		/// <summary>
		/// The back color is restored only if one was saved. BackgroundImage stays cleared for
		/// guide styles.
		/// </summary>
		void EndTransparentOutline()
		{
			TransparencyKey = Color.Empty;
			if (savedBackColor != Color.Empty)
				BackColor = savedBackColor;
			AllowTransparency = false;
		}

		/// <summary>
		/// Moves the window to the outline bounds and reshapes it: a filled polygon for guide
		/// styles, a thin frame otherwise.
		/// </summary>
		void MoveTransparentOutline(int x, int y, int width, int height, bool tabPageMode)
		{
			Bounds = new Rectangle(x, y, width, height);
			var isDocking = commandDock != null && commandDock.DockingStyle != DockingStyle.Default;
			UpdateRegion(width, height, tabPageMode, isDocking);
		}
		#endregion

		#region 矩形标签动画模式
		void BeginReversibleOutline()
		{
			reversiblePoints = null;
		}

		/// <summary>
		/// Drawing the stored frame again erases it from the screen.
		/// </summary>
		void EndReversibleOutline()
		{
			if (reversiblePoints != null)
			{
				DrawReversibleOutline();
			}
			reversiblePoints = null;
		}

		/// <summary>
		/// The old frame must be erased before GetOutlinePoints refills the shared buffer that
		/// reversiblePoints points to. The order of these lines depends on that.
		/// </summary>
		void MoveReversibleOutline(int x, int y, int width, int height, bool tabPageMode)
		{
			Bounds = new Rectangle(x, y, width, height);
			if (reversiblePoints != null)
			{
				DrawReversibleOutline();
			}
			reversiblePoints = GetOutlinePoints(x, y, width, height, tabPageMode);
			DrawReversibleOutline();
		}

		/// <summary>
		/// Draws outlineWidth parallel one-pixel XOR lines centred on the segment: downward for
		/// horizontal segments, rightward for vertical ones. Example: width 3 at Y 100 gives lines
		/// at 99, 100 and 101. A second identical call restores the screen.
		/// </summary>
		void DrawReversibleSegment(Point point, Point point2)
		{
			var c = Color.FromArgb(232, 232, 232);

			if (point.Y == point2.Y)
			{
				point.Y = point2.Y = point.Y - outlineWidth / 2;
				for (int i = 0; i < outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(point, point2, c);
					point.Offset(0, 1);
					point2.Offset(0, 1);
				}
				return;
			}
			point.X = point2.X = point.X - outlineWidth / 2;
			for (int i = 0; i < outlineWidth; i++)
			{
				ControlPaint.DrawReversibleLine(point, point2, c);
				point.Offset(1, 0);
				point2.Offset(1, 0);
			}
		}

		/// <summary>
		/// The last segment joins the final point back to the first, closing the frame.
		/// </summary>
		void DrawReversibleOutline()
		{
			for (int i = 0; i < reversiblePoints.Length - 1; i++)
			{
				DrawReversibleSegment(reversiblePoints[i], reversiblePoints[i + 1]);
			}
			DrawReversibleSegment(reversiblePoints[reversiblePoints.Length - 1], reversiblePoints[0]);
		}

		/// <summary>
		/// Builds one strip of the frame region. Example: (10,20) to (110,20) with width 4 gives
		/// half 2 and the rectangle (8,18,104,4). Width 3 gives half 1, so the strips are 2 pixels
		/// thick.
		/// </summary>
		static Rectangle GetSegmentRectangle(Point point, Point point2)
		{
			int halfWidth = outlineWidth / 2;
			Rectangle result = Rectangle.Empty;
			if (point.Y == point2.Y)
			{
				result.X = Math.Min(point.X, point2.X) - halfWidth;
				result.Y = point.Y - halfWidth;
				result.Width = Math.Abs(point2.X - point.X) + halfWidth * 2;
				result.Height = halfWidth * 2;
			}
			else
			{
				result.X = point.X - halfWidth;
				result.Y = Math.Min(point.Y, point2.Y) - halfWidth;
				result.Width = halfWidth * 2;
				result.Height = Math.Abs(point2.Y - point.Y) + halfWidth * 2;
			}
			return result;
		}
		#endregion

		/// <summary>
		/// In tab-page mode, returns a rectangle with a tab notch 50 long and 20 deep, 10 from the
		/// corner, on the side given by targetTab.Alignment; this mode needs targetTab set. Example
		/// for Top at (0,0,200,100): the notch runs from (10,0) to (60,0) and the body starts at Y
		/// 20. Otherwise it returns the four corners. One of two reused arrays is returned.
		/// </summary>
		Point[] GetOutlinePoints(int x, int y, int width, int height, bool tabPageMode)
		{
			Point[] points;
			if (tabPageMode)
			{
				points = this.tabOutlinePoints;
				int notchDepth = 20;
				int notchLength = 50;
				int notchOffset = 10;
				switch (targetTab.Alignment)
				{
					case TabAlignment.Top:
						points[0] = new Point(x, y + notchDepth);
						points[1] = new Point(x + notchOffset, y + notchDepth);
						points[2] = new Point(x + notchOffset, y);
						points[3] = new Point(x + notchOffset + notchLength, y);
						points[4] = new Point(x + notchOffset + notchLength, y + notchDepth);
						points[5] = new Point(x + width, y + notchDepth);
						points[6] = new Point(x + width, y + height);
						points[7] = new Point(x, y + height);
						break;
					case TabAlignment.Left:
						points[0] = new Point(x + notchDepth, y);
						points[1] = new Point(x + width, y);
						points[2] = new Point(x + width, y + height);
						points[3] = new Point(x + notchDepth, y + height);
						points[4] = new Point(x + notchDepth, y + notchOffset + notchLength);
						points[5] = new Point(x, y + notchOffset + notchLength);
						points[6] = new Point(x, y + notchOffset);
						points[7] = new Point(x + notchDepth, y + notchOffset);
						break;
					case TabAlignment.Bottom:
						points[0] = new Point(x, y);
						points[1] = new Point(x + width, y);
						points[2] = new Point(x + width, y + height - notchDepth);
						points[3] = new Point(x + notchOffset + notchLength, y + height - notchDepth);
						points[4] = new Point(x + notchOffset + notchLength, y + height);
						points[5] = new Point(x + notchOffset, y + height);
						points[6] = new Point(x + notchOffset, y + height - notchDepth);
						points[7] = new Point(x, y + height - notchDepth);
						break;
					case TabAlignment.Right:
						points[0] = new Point(x, y);
						points[1] = new Point(x + width - notchDepth, y);
						points[2] = new Point(x + width - notchDepth, y + notchOffset);
						points[3] = new Point(x + width, y + notchOffset);
						points[4] = new Point(x + width, y + notchOffset + notchLength);
						points[5] = new Point(x + width - notchDepth, y + notchOffset + notchLength);
						points[6] = new Point(x + width - notchDepth, y + height);
						points[7] = new Point(x, y + height);
						break;
				}
				return points;
			}
			points = this.rectOutlinePoints;
			points[0] = new Point(x, y);
			points[1] = new Point(x + width, y);
			points[2] = new Point(x + width, y + height);
			points[3] = new Point(x, y + height);
			return points;
		}
		#endregion
	}
}
