/*
 * Hosts toolbars or docking tabs in a Windows Forms panel and moves a dragged child into this
 * dock, into another dock, into an edge dock created on demand, or into a floating window. A root
 * dock creates auto docks for the form edges from a fixed table of predefined dock markers. Those
 * auto docks read and write the root's AutoDock and AllowFloat flags and receive its appearance,
 * DockingStyle and FloatHide. During a drag, DockOrFloatChild calls RedockChild, which asks
 * FindOrCreateDock(Point, Control) and FindTargetDock for a target, reparents the child, then runs
 * layout with the moved control and its client location. A dock holds toolbars or docking tabs but
 * not both, and the static FloatingForms registry is shared by every dock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.CalviNix.Layout;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	[LicenseProvider]
   [ToolboxItem(true)]
   [DesignTimeVisible(true)]
   [System.Drawing.ToolboxBitmap(typeof(CalviNixDock), "CalviNixDock.png")]
   [Designer("C1.Win.CalviNix.Design.CalviNixDockDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
   [C1Description(typeof(CommandStrings), "CalviNixDock", "Provides docking and floating capabilities to C1ToolBar and C1DockingTab controls.")]
   [DesignerCategory("Form")]
   public class CalviNixDock : System.Windows.Forms.Panel, ISupportInitialize, ILayoutable
   {
      #region Ctor

      /// <summary>
      /// Set from BeginInit to EndInit. While it is true, an added control gets a plain layout
      /// instead of a moved-control layout, and no invalidation.
      /// </summary>
      bool _initializing;
		/// <summary>
		/// The dock that created this auto dock, or null for a dock placed by the user. The
		/// AutoDock and AllowFloat properties forward to it.
		/// </summary>
		readonly CalviNixDock _rootDock;
		/// <summary>
		/// Auto docks created with this dock as root; appearance, DockingStyle and FloatHide
		/// changes are copied to each. Only the public constructors create the list, so on auto
		/// docks it stays null.
		/// </summary>
		List<CalviNixDock> _autoDocks;
		/// <summary>
		/// The marker this auto dock was created for. Null means the dock was not auto-created, and
		/// AutoCreated reads this.
		/// </summary>
		readonly PredefinedDock _predefinedDock;
		/// <summary>
		/// For auto docks this is the marker's negative id. Otherwise Id fills it in on first read.
		/// </summary>
		int _id;
		/// <summary>
		/// Together with _lastDock and _lastScreenPt, records the previous redock decision so
		/// RedockChild can ignore tiny moves that would flip the target.
		/// </summary>
		Control _lastChild;
		object _lastDock;
		/// <summary>
		/// Any until the first toolbar or docking tab is added, then fixed to that kind until the
		/// dock is empty again.
		/// </summary>
		ContainerEnum _containerStyle;
		/// <summary>
		/// True only while base.OnResize runs; reported through ILayoutable.Resizing.
		/// </summary>
		bool _resizing;
		FloatHide _floatHide;
		/// <summary>
		/// The child and client point handed to the layout engine through ILayoutable by
		/// UpdateLayout(Control, Point).
		/// </summary>
		Control _movedControl;
		Point _movedControlLocation;
		DockingStyle _dockingStyle;
		System.Windows.Forms.Layout.LayoutEngine _layoutEngine;
		/// <summary>
		/// True only while the base Dock setter runs, so layout triggered by that change sees
		/// Resizing as true.
		/// </summary>
		bool _dockChanging;

		bool _autoDockLeft = true;
		bool _autoDockTop = true;
		bool _autoDockRight = true;
		bool _autoDockBottom = true;
		bool _allowFloat = true;
		bool _autoSize = true;
		Point _lastScreenPt = Point.Empty;
		/// <summary>
		/// Size of the hysteresis box centred on the new drag point in RedockChild.
		/// </summary>
		readonly Size _hyst = new Size(4, 4);

		/// <summary>
		/// Half-thickness in pixels of the edge strips CanDock tests around the form. For example,
		/// the 1-pixel top strip inflated by 4 becomes 9 pixels tall.
		/// </summary>
		const int Sensitivity = 4;
		/// <summary>
		/// Marker ids are negative. The tab markers are -6 to -9, so "Id &lt;= IdTopTab" selects
		/// tab markers and "Id &gt; IdTopTab" selects the bar and floating markers.
		/// </summary>
		const int IdFloating = -1;
		const int IdTopBar = -2;
		const int IdBottomBar = -3;
		const int IdRightBar = -4;
		const int IdLeftBar = -5;
		const int IdTopTab = -6;
		const int IdBottomTab = -7;
		const int IdRightTab = -8;
		const int IdLeftTab = -9;

		/// <summary>
		/// Markers are compared by reference. The floating and bar markers are typed as object
		/// because FindTargetDock returns them as plain objects.
		/// </summary>
		static readonly object s_dockFloating = new PredefinedDock(IdFloating, DockStyle.None);
		static readonly object s_dockFormTopBar = new PredefinedDock(IdTopBar, DockStyle.Top);
		static readonly object s_dockFormRightBar = new PredefinedDock(IdRightBar, DockStyle.Right);
		static readonly object s_dockFormBottomBar = new PredefinedDock(IdBottomBar, DockStyle.Bottom);
		static readonly object s_dockFormLeftBar = new PredefinedDock(IdLeftBar, DockStyle.Left);
		internal static PredefinedDock DockFormTopTab = new PredefinedDock(IdTopTab, DockStyle.Top);
		internal static PredefinedDock DockFormRightTab = new PredefinedDock(IdRightTab, DockStyle.Right);
		internal static PredefinedDock DockFormBottomTab = new PredefinedDock(IdBottomTab, DockStyle.Bottom);
		internal static PredefinedDock DockFormLeftTab = new PredefinedDock(IdLeftTab, DockStyle.Left);
		/// <summary>
		/// Order matters: FindTargetDock step 3 tests markers in this order, so where two edge
		/// strips overlap at a corner, the earlier one wins.
		/// </summary>
		static readonly object[] s_predefinedDocks = new object[]
		{
			s_dockFloating, s_dockFormTopBar, s_dockFormRightBar, s_dockFormBottomBar, s_dockFormLeftBar,
			DockFormTopTab, DockFormRightTab, DockFormBottomTab, DockFormLeftTab
		};
		/// <summary>
		/// One registry of floating windows shared by every dock in the process.
		/// </summary>
		internal static FloatingForms FloatingForms = new FloatingForms();
		internal static int DockMaxId = 0;

		/// <summary>
		/// Registers, once per type load, a description provider layered over the default provider
		/// for object, so it applies to every type.
		/// </summary>
		static CalviNixDock()
		{
			TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

      /// <summary>
      /// Validates the license before any initialization, then sets up styles and the auto-dock
      /// list.
      /// </summary>
      public CalviNixDock()
      {
			ProviderInfo.Validate(typeof(CalviNixDock), this);
         InitInternal();
      }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixDock(string runtimeKey)
		{
			// validate the component is properly licensed
			ProviderInfo.Validate(typeof(CalviNixDock), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);

			// init ourselves
			InitInternal();
		}

      /// <summary>
      /// Builds an auto dock for one edge marker. It registers with the root first, which needs the
      /// root's list from InitInternal. Tab markers (id -6 or lower) start as DockingTabsOnly and
      /// bar markers as ToolbarsOnly. InitInternal is not called, so this dock's own _autoDocks
      /// stays null, and the property copies below do not fan out further.
      /// </summary>
      private CalviNixDock(CalviNixDock rootDock, PredefinedDock predefinedDock)
      {
         _rootDock = rootDock;
			_rootDock._autoDocks.Add(this);
         _predefinedDock = predefinedDock;

         _id = _predefinedDock.Id;
         Dock = _predefinedDock.Dock;
         _containerStyle = (_id <= IdTopTab) ? ContainerEnum.DockingTabsOnly : ContainerEnum.ToolbarsOnly;

         BackColor = _rootDock.BackColor;
         BackgroundImage = _rootDock.BackgroundImage;
         Font = _rootDock.Font;
         ForeColor = _rootDock.ForeColor;
         BorderStyle = _rootDock.BorderStyle;
         DockingStyle = _rootDock.DockingStyle;
         FloatHide = _rootDock.FloatHide;
      }

      /// <summary>
      /// True while the dock is empty (Any) or already holds docking tabs.
      /// </summary>
      internal bool AllowsDockingTabs
      {
         get { return (_containerStyle != ContainerEnum.ToolbarsOnly); }
      }

      internal Size AvailSize { get; set; }

      /// <summary>
      /// For an edge dock, grows the cross dimension to at least half the parent's. Example: a top
      /// dock of 600x30 in a parent 400 tall gives 600x200. Fill, unparented and undocked docks
      /// return their own size.
      /// </summary>
      internal Size GetAvaliableSize()
      {
         if (Dock == DockStyle.Fill || Parent == null)
            return Size;

         if (Dock == DockStyle.Bottom || Dock == DockStyle.Top)
            return new Size(Size.Width, Math.Max(Size.Height, Parent.Height / 2));

         if (Dock == DockStyle.Left || Dock == DockStyle.Right)
            return new Size(Math.Max(Size.Width, Parent.Width / 2), Size.Height);

         return Size;
      }

      /// <summary>
      /// Double-buffered user painting, with Top matching the Dock property's default value. The
      /// list capacity of 4 fits one auto dock per edge.
      /// </summary>
      private void InitInternal()
      {
         SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
         SetStyle(ControlStyles.UserPaint, true);
         Dock = DockStyle.Top;
         _autoDocks = new List<CalviNixDock>(4);
      }

		/// <summary>
		/// Clears the per-child caches and unregisters this dock from the floating registry and
		/// from docking tab draggers before the base disposes its children.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_ratioHash != null)
			{
				_ratioHash.Clear();
			}

			if (_band1Controls != null)
			{
				_band1Controls.Clear();
			}

			FloatingForms.RemoveDocker(this);
			DockingTabDragger.ClearMasterDock(this);

			base.Dispose(disposing);

			if (disposing)
			{
				_ratioHash = null;
			}
		}

      #endregion

      #region ISupportInitialize

      void ISupportInitialize.BeginInit()
      {
         _initializing = true;
      }

      /// <summary>
      /// Clears the flag first so the single deferred layout runs as a normal layout.
      /// </summary>
      void ISupportInitialize.EndInit()
      {
         _initializing = false;
         UpdateLayout();
      }

      #endregion

      #region Redock a child control

      /// <summary>
      /// Public entry for each drag step. screenPt is in screen coordinates, and every call may
      /// reparent or float the child.
      /// </summary>
      public void DockOrFloatChild(Control child, Point screenPt)
      {
         RedockChild(child, screenPt);
      }
      #endregion

      #region Overrides

      #region Dragger

      internal void StartDragToolbar(Control c)
      {
      }

      /// <summary>
      /// Relayout once the drag ends, so the final placement is settled.
      /// </summary>
      internal void EndDragToolbar(Control c)
      {
         PerformLayout();
      }

      /// <summary>
      /// Hit-tests pt against a drop target. f is the master form or a docking tab dragger; docker
      /// is either an existing dock or a marker. The floating marker matches no branch and returns
      /// false, so it is only ever chosen as the fallback.
      /// </summary>
      private static bool CanDock(Control f, object docker, Point pt)
      {
         if (f == null)
            return false;

         Rectangle r = f.RectangleToScreen(f.ClientRectangle);
         if (docker is CalviNixDock)
         {
            CalviNixDock dock = docker as CalviNixDock;
            if (dock.Parent == null)
               return false;
            // An auto dock whose edge was switched off through its AutoDock flag never accepts
            // drops.
            if (!dock._canAutoDock(dock._predefinedDock)) return false;
            r = dock.Parent.RectangleToScreen(dock.Bounds);
            // A collapsed dock is widened more across its zero dimension. Example: an empty top
            // dock 800x0 hits the Height 0 case, and Inflate(8, 16) makes the box 816x32.
            if (r.Width == 0)
               r.Inflate(16, 8);
            else if (r.Height == 0)
               r.Inflate(8, 16);
            else
               r.Inflate(8, 8);

            return r.Contains(pt);
         }
         
         // Markers test a 1-pixel strip along the matching client edge of f, inflated by
         // Sensitivity. The top strip is pushed below a C1MainMenu when that menu is the last
         // control in f's collection.
         if (docker == s_dockFormTopBar || docker == DockFormTopTab)
         {
            r = new Rectangle(r.Location, new Size(r.Width, 1));
            if (f.Controls[f.Controls.Count - 1] is C1MainMenu)
               r.Offset(0, f.Controls[f.Controls.Count - 1].Height);
            r.Inflate(0, Sensitivity);
            return r.Contains(pt);
         }
         
         if (docker == s_dockFormRightBar || docker == DockFormRightTab)
         {
            // Example: a client right edge at x 1000 gives a strip from x 996 that is 9 pixels
            // wide.
            r = new Rectangle(r.Right, r.Top, 1, r.Height);
            r.Inflate(Sensitivity, 0);
            return r.Contains(pt);
         }
         
         if (docker == s_dockFormBottomBar || docker == DockFormBottomTab)
         {
            r = new Rectangle(r.Left, r.Bottom, r.Width, 1);
            r.Inflate(0, Sensitivity);
            return r.Contains(pt);
         }
         
         if (docker == s_dockFormLeftBar || docker == DockFormLeftTab)
         {
            r = new Rectangle(r.Location, new Size(1, r.Height));
            r.Inflate(Sensitivity, 0);
            return r.Contains(pt);
         }
         return false;
      }

      #endregion

      #region Helper FindAllChildren

      /// <summary>
      /// Repaints every dock nested anywhere under c. Used when shared appearance changes.
      /// </summary>
      internal static void InvalidateAllCommandDocks(Control c)
      {
         C1Stack stack = FindAllChildren(c, typeof(CalviNixDock));
         if (stack.Count > 0)
         {
            foreach (object obj in stack)
            {
               ((CalviNixDock)obj).Invalidate();
            }
         }
      }

      /// <summary>
      /// Collects, depth-first, every descendant of c whose type is type or derives from it, in
      /// visit order. A null c gives an empty stack.
      /// </summary>
      internal static C1Stack FindAllChildren(Control c, Type type, Type stopType = null)
      {
         C1Stack stack = new C1Stack();
         if (c != null)
            _findAllChildren(stack, c, type, stopType);
         return stack;
      }

      private static void _findAllChildren(C1Stack stack, Control c, Type type, Type stopType)
      {
         foreach (Control control in c.Controls)
         {
            if (type.IsAssignableFrom(control.GetType()))
               stack.Push(control);
            // An MdiClient can match itself, but its children are not searched.
            if (control is MdiClient)
               continue;
            // The search does not descend into a child whose runtime type equals stopType or is a
            // base class of it.
            if (stopType == null || !control.GetType().IsAssignableFrom(stopType))
               _findAllChildren(stack, control, type, stopType);
         }
      }
      #endregion

      #region Floating Docks

      /// <summary>
      /// Lists the floating controls registered for the given master form.
      /// </summary>
      internal static C1Stack GetAllFloatingControls(Form masterForm)
      {
         return FloatingForms.GetAllFloatingControls(masterForm);
      }
      #endregion

      protected override void OnPaint(PaintEventArgs pe)
      {
         // Only docks without docking tabs and with the default back color get the renderer's
         // dock-region fill. Any other color is painted by the base alone.
         if (!IsDockingTabDock
            && BackColor == Control.DefaultBackColor)
         {
            if (pe.ClipRectangle.IntersectsWith(ClientRectangle))
            {
               CommandBarRenderer r = CommandBarRenderer.GetRendererFor(this);
               if (r != null)
               {
                  r.FillDockRegion(this, pe.ClipRectangle, pe.Graphics);
                  r.RemoveControlBar();
               }
            }
         }
         base.OnPaint(pe);
      }

		/// <summary>
		/// Lays out before base initialization, so children are placed as soon as the dock is
		/// sited.
		/// </summary>
		protected override void InitLayout()
		{
			UpdateLayout();
			base.InitLayout();
		}

		protected override void OnDockChanged(EventArgs e)
		{
			SuspendLayout();
			// Switching to an edge resets the cross size from the parent. Example: in a parent 800
			// wide, Left gives Width 200 (0.25); in a parent 600 tall, Bottom gives Height 198
			// (0.33). Fill and None keep their size.
			if (Parent != null && Dock != DockStyle.Fill && Dock != DockStyle.None)
				if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					Width = (int)(Parent.Width * HorizontalDockChangeRatio);
				else
					Height = (int)(Parent.Height * VerticalDockChangeRatio);
			// Each toolbar gets SetMeasureFlag(false) because the orientation may have changed.
			foreach (Control c in Controls)
				if (c is C1ToolBar)
					((C1ToolBar)c).CommandLinks.SetMeasureFlag(false);

			base.OnDockChanged(e);
			// The layout suspended above is resumed with an immediate layout pass, so the new size
			// and toolbar state are laid out together.
			ResumeLayout(true);
		}

		/// <summary>
		/// propName must name a public property of CalviNixDock. The value goes out through the
		/// property setter, so each auto dock runs its own change handling.
		/// </summary>
		private void _syncAutoDocksProp(string propName)
		{
			// Auto docks never create this list, so propagation stops one level below the root.
			if (_autoDocks == null)
				return;

			var pd = TypeDescriptor.GetProperties(typeof(CalviNixDock))[propName];
			// The value goes out through the property descriptor, so the auto docks keep no
			// reference to this dock.
			object val = pd.GetValue(this);
			foreach (CalviNixDock dock in _autoDocks)
				pd.SetValue(dock, val);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_syncAutoDocksProp("BackColor");
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			_syncAutoDocksProp("BackgroundImage");
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			_syncAutoDocksProp("Font");
			// Font changes also trigger layout, after the auto docks have their copy.
			UpdateLayout();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			_syncAutoDocksProp("ForeColor");
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			// The per-child ratio cache is dropped whenever the set of children changes.
			_ratioHash.Clear();

			// Mixing is rejected before the control is registered: a docking tab in a toolbar
			// dock, or a toolbar in a docking tab dock, throws ArgumentException.
			if (e.Control is C1DockingTab && _containerStyle == ContainerEnum.ToolbarsOnly)
				throw new ArgumentException(CommandStrings.Strings.BothToolbarAndDockingTab);

			if (e.Control is C1ToolBar && _containerStyle == ContainerEnum.DockingTabsOnly)
				throw new ArgumentException(CommandStrings.Strings.BothToolbarAndDockingTab);

			if (e.Control is C1DockingTab)
			{
				_containerStyle = ContainerEnum.DockingTabsOnly;
			}
			else if (e.Control is C1ToolBar)
			{
				_containerStyle = ContainerEnum.ToolbarsOnly;

				// In the designer, under the Office2003 look, a new toolbar still at its style's
				// default color takes the renderer's control-bar color, unless it is that bar
				// itself.
				if (DesignMode && BackColor == Control.DefaultBackColor)
				{
					CommandBarRenderer r = CommandBarRenderer.GetRendererFor(this);
               ICalviNixBar bar = (ICalviNixBar)e.Control;
					if (!_initializing && r != null && r.LookAndFeel == LookAndFeelEnum.Office2003
						&& r.ControlBar != bar
						&& bar.BackColor == bar.StyleDescriptor.DefaultBackColor)
              ((C1ToolBar)(object)bar).BackColor = r.ControlBar.BackColor;
				}
			}

			// During initialization the engine just lays out. Otherwise the added control is
			// treated as moved to its current location, so the engine places it.
			if (_initializing)
			{
				UpdateLayout();
			}
			else
			{
				UpdateLayout(e.Control, e.Control.Location);
			}

			base.OnControlAdded(e);

			if (!_initializing)
				Invalidate();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			_ratioHash.Clear();
			// Once the last child leaves, the dock accepts either kind again, and the next child
			// added decides.
			if (Controls.Count == 0)
				_containerStyle = ContainerEnum.Any;

			base.OnControlRemoved(e);
			_band1Controls.Remove(e.Control);
		}

		/// <summary>
		/// Panel's BorderStyle setter raises StyleChanged, so the border is copied to the auto
		/// docks here.
		/// </summary>
		protected override void OnStyleChanged(EventArgs e)
		{
			_syncAutoDocksProp("BorderStyle");
			base.OnStyleChanged(e);
		}

		/// <summary>
		/// Enabling or disabling the dock triggers a relayout before the base raises its event.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			UpdateLayout();
			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// KeepRatio and _resizing are true only while base.OnResize raises layout. The finally
		/// block resets them even if layout throws.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			KeepRatio = true;
			_resizing = true;
			try { base.OnResize(e); }
			finally { _resizing = false; KeepRatio = false; }
		}

		/// <summary>
		/// The cached ratios depend on the parent, so they are dropped when the dock moves to a new
		/// parent.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			_ratioHash.Clear();
			base.OnParentChanged(e);
		}

		/// <summary>
		/// Toolbar docks and empty docks skip autoscaling entirely. Through ScaleChildren they also
		/// skip scaling their children; only docks holding docking tabs scale.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			if (!IsDockingTabDock)
				return;

			base.ScaleControl(factor, specified);
		}

		protected override bool ScaleChildren
		{
			get
			{
				return IsDockingTabDock && base.ScaleChildren;
			}
		}
		#endregion

		#region ** ILayoutable

		/// <summary>
		/// True only for the duration of OnResize and exposed to the layout code.
		/// </summary>
		internal bool KeepRatio { get; set; }
		/// <summary>
		/// Parent fractions used by OnDockChanged: a third of the height for top and bottom docks,
		/// a quarter of the width for left and right docks.
		/// </summary>
		const double VerticalDockChangeRatio = 0.33;
		const double HorizontalDockChangeRatio = 0.25;


		/// <summary>
		/// Per-child float cache for the layout code. It is cleared on every child add or remove
		/// and on every parent change.
		/// </summary>
		Dictionary<Control, float> _ratioHash = new Dictionary<Control, float>();
		internal Dictionary<Control, float> RatioHash
		{
			get { return _ratioHash; }
		}

		/// <summary>
		/// Child list kept for the layout code through ILayoutable. A removed child is dropped from
		/// it in OnControlRemoved.
		/// </summary>
		readonly List<Control> _band1Controls = new List<Control>();

		List<Control> ILayoutable.Band1Controls
		{
			get { return _band1Controls; }
		}

		bool ILayoutable.MovingToProperDock { get; set; }

		bool ILayoutable.AutoSize
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		int ILayoutable.BandWidth { get; set; }

		Rectangle ILayoutable.ClientRectangle
		{
			get { return ClientRectangle; }
		}

		Size ILayoutable.ClientSize
		{
			get { return ClientSize; }
			set { ClientSize = value; }
		}

		Control.ControlCollection ILayoutable.Controls
		{
			get { return Controls; }
		}

		bool ILayoutable.DesignMode
		{
			get { return DesignMode; }
		}

		DockStyle ILayoutable.Dock
		{
			get { return Dock; }
			set { Dock = value; }
		}

		DockingStyle ILayoutable.DockingStyle
		{
			get { return DockingStyle; }
		}

		bool ILayoutable.Initializing
		{
			get { return _initializing; }
		}

		bool ILayoutable.IsDockingTabDock
		{
			get { return IsDockingTabDock; }
		}

		Control ILayoutable.MovedControl
		{
			get { return _movedControl; }
			set { _movedControl = value; }
		}

		Point ILayoutable.MovedControlLocation
		{
			get { return _movedControlLocation; }
			set { _movedControlLocation = value; }
		}

		bool ILayoutable.Resizing
		{
			// Layout sees Resizing as true both during OnResize and while the Dock property is
			// being set.
			get { return _resizing || _dockChanging; }
		}

		Size ILayoutable.Size
		{
			get { return Size; }
			set { Size = value; }
		}

		Form ILayoutable.FindForm()
		{
			return FindForm();
		}

		void ILayoutable.UpdateZOrder()
		{
			UpdateZOrder();
		}
		#endregion

		#region properties

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			// The dock takes no part in tab order or scrolling. These getters return constants and
			// the setters ignore their value.
			get { return false; }
			set { }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0)]
		public new int TabIndex
		{
			get { return 0; }
			set { }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool AutoScroll
		{
			get { return false; }
			set { }
		}

		[C1Category(typeof(CommandStrings), "Layout")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.Dock", "The docking location of the dock.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(DockStyle.Top)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set
			{
				// The flag brackets only the base setter, so OnDockChanged and any layout it
				// triggers see _dockChanging as true.
				_dockChanging = true;
				base.Dock = value;
				_dockChanging = false;
			}
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.AutoDockLeft", "Indicates whether to automatically create a dock area on the left.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockLeft
		{
			get
			{
				// The four AutoDock flags and AllowFloat share one pattern: an auto dock forwards
				// both get and set to its root, so one flag governs the root and every auto dock
				// it created.
				if (_rootDock != null)
					return _rootDock.AutoDockLeft;
				return _autoDockLeft;
			}
			set
			{
				if (_rootDock == null)
					_autoDockLeft = value;
				else
					_rootDock.AutoDockLeft = value;
			}
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.AutoDockTop", "Indicates whether to automatically create a dock area at the top.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockTop
		{
			get
			{
				if (_rootDock != null)
					return _rootDock.AutoDockTop;
				return _autoDockTop;
			}
			set
			{
				if (_rootDock == null)
					_autoDockTop = value;
				else
					_rootDock.AutoDockTop = value;
			}
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.AutoDockRight", "Indicates whether to automatically create a dock area on the right.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockRight
		{
			get
			{
				if (_rootDock != null)
					return _rootDock.AutoDockRight;
				return _autoDockRight;
			}
			set
			{
				if (_rootDock == null)
					_autoDockRight = value;
				else
					_rootDock.AutoDockRight = value;
			}
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.AutoDockBottom", "Indicates whether to automatically create a dock area at the bottom.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockBottom
		{
			get
			{
				if (_rootDock != null)
					return _rootDock.AutoDockBottom;
				return _autoDockBottom;
			}
			set
			{
				if (_rootDock == null)
					_autoDockBottom = value;
				else
					_rootDock.AutoDockBottom = value;
			}
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.AllowFloat", "Indicates whether to allow floating C1ToolBar and C1DockingTab controls.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AllowFloat
		{
			// Read by FindOrCreateDock(Point, Control). When it is false, the floating result
			// becomes null and RedockChild does not float the child.
			get
			{
				if (_rootDock != null)
					return _rootDock.AllowFloat;
				return _allowFloat;
			}
			set
			{
				if (_rootDock == null)
					_allowFloat = value;
				else
					_rootDock.AllowFloat = value;
			}
		}

		[C1Category(typeof(CommandStrings), "Layout")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.AutoSize", "Sets or returns whether the dock automatically adjusts its size.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public new bool AutoSize
		{
			get { return _autoSize; }
			set
			{
				// Layout runs only on a real change.
				if (_autoSize != value)
				{
					_autoSize = value;
					UpdateLayout();
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal
		{
			// Edge and fill docks are decided by Dock. An undocked dock is horizontal when it is
			// at least as wide as it is tall, so a 50x50 dock counts as horizontal.
			get
			{
				if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.Fill)
					return true;
				if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					return false;
				return Width >= Height;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoCreated
		{
			get { return _predefinedDock != null; }
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.DockingStyle", "Specifies docking behavior of C1DockingTab controls.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(DockingStyle.Default)]
		public DockingStyle DockingStyle
		{
			get { return _dockingStyle; }
			set
			{
				// Propagates only on a real change. The auto docks' own lists are null, so the
				// recursion stops there.
				if (_dockingStyle != value)
				{
					_dockingStyle = value;
					if (_autoDocks != null)
						foreach (CalviNixDock dock in _autoDocks)
							dock.DockingStyle = value;
				}
			}
		}

		[DefaultValue(FloatHide.Default)]
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixDock.FloatHide", "Defines behavior of floating windows when the application loses focus.")]
		public FloatHide FloatHide
		{
			get { return _floatHide; }
			set
			{
				// Unlike DockingStyle, this is copied to the auto docks even when the value is
				// unchanged.
				_floatHide = value;
				if (_autoDocks != null)
					foreach (CalviNixDock dock in _autoDocks)
						dock.FloatHide = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Id
		{
			get
			{
				// At runtime a zero id is replaced on first read with the hash of a new Guid. In
				// design mode it stays 0.
				if (_id == 0 && !DesignMode)
					_id = Guid.NewGuid().GetHashCode();
				return _id;
			}
			set { _id = value; }
		}

		internal ContainerEnum ContainerStyle
		{
			get { return _containerStyle; }
		}

		internal List<DockingTabDragger> TabDraggers
		{
			get { return _tabDraggers; }
		}

		[Obsolete]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MinimumWidth
		{
			// Obsolete members kept for compatibility: getters return constants and setters ignore
			// their value, except AutoShrink and AutoExpand, which map to AutoSize.
			get { return 0; }
			set { }
		}

		[Obsolete]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MinimumHeight
		{
			get { return 0; }
			set { }
		}

		[Obsolete("Use AutoSize instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoShrink
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		[Obsolete("Use AutoSize instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoExpand
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		[Obsolete]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DockingLayout
		{
			get { return string.Empty; }
			set { }
		}

		public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine
		{
			// The layout engine is created on first access and kept for the life of the dock.
			get
			{
				if (_layoutEngine == null)
					_layoutEngine = new CommandDockLayoutEngine(this);
				return _layoutEngine;
			}
		}

		internal Point NewControlLocation(Control control)
		{
			// Before the engine exists, a control's proposed location is its current location.
			if (_layoutEngine != null)
				return ((CommandDockLayoutEngine)_layoutEngine).NewControlLocation(control);
			return control.Location;
		}

		internal Size GetMinDockingTabSize()
		{
			return new Size(32, 40);
		}
		#endregion

		#region helpers

		internal bool IsToolBarDock
		{
			// Checks only the first child. OnControlAdded keeps a dock to one kind, so the first
			// child is enough.
			get { return Controls.Count > 0 && Controls[0] is C1ToolBar; }
		}

		internal bool IsDockingTabDock
		{
			get
			{
				// True if any child is a docking tab.
				bool b = false;
				foreach (Control c in Controls)
					if (c is C1DockingTab)
						b = true;
				return b;
			}
		}
		#endregion

		internal C1Stack GetAllFloatingControls()
		{
			return FloatingForms.GetAllFloatingControls(this);
		}

		internal void UpdateLayout()
		{
			PerformLayout();
		}

		/// <summary>
		/// Stores the moved control and its client point for the engine, then lays out. It always
		/// returns true, so MoveChild always reports a change.
		/// </summary>
		internal bool UpdateLayout(Control movedControl, Point newLocation)
		{
			_movedControl = movedControl;
			_movedControlLocation = newLocation;
			PerformLayout();
			return true;
		}

		/// <summary>
		/// Counts the docking tabs that are not auto-hiding, then saves each such tab's bounds into
		/// OldBounds. With two or more, bounds are always refreshed; a lone tab saves them only if
		/// none were saved yet.
		/// </summary>
		internal void RememberDockingTabBounds()
		{
			int tabs = 0;
			foreach (Control c in Controls)
				if (c is C1DockingTab && !((C1DockingTab)c).AutoHiding)
					tabs++;

			foreach (Control c in Controls)
				if (c is C1DockingTab)
				{
					C1DockingTab dt = (C1DockingTab)c;
					if (!dt.AutoHiding)
					{
						if (dt.OldBounds.IsEmpty || tabs > 1)
							dt.OldBounds = dt.Bounds;
					}
				}
		}

		/// <summary>
		/// A user-placed dock (null marker) is always allowed. An edge marker maps to its AutoDock
		/// flag, and the floating marker maps to false.
		/// </summary>
		private bool _canAutoDock(PredefinedDock predefinedDock)
		{
			if (predefinedDock == null)
				return true;
			if (predefinedDock == s_dockFormLeftBar || predefinedDock == DockFormLeftTab) return AutoDockLeft;
			if (predefinedDock == s_dockFormTopBar || predefinedDock == DockFormTopTab) return AutoDockTop;
			if (predefinedDock == s_dockFormRightBar || predefinedDock == DockFormRightTab) return AutoDockRight;
			if (predefinedDock == s_dockFormBottomBar || predefinedDock == DockFormBottomTab) return AutoDockBottom;
			return false;
		}

		int VisibleControlsCount(Control control)
		{
			int r = 0;
			foreach (Control c in control.Controls)
			{
				if (c.Visible) r++;
			}
			return r;
		}

		/// <summary>
		/// Looks for a sibling in Parent with the same Dock that holds tabs or is empty. With empty
		/// set, it also needs no visible children. Otherwise it falls back to the matching tab
		/// marker with vs2005 set. Fill and None return null. Needs a non-null Parent.
		/// </summary>
		internal CalviNixDock FindOrCreateDock(DockStyle dockStyle, bool empty = false)
		{
			foreach (Control c in Parent.Controls)
			{
				var c2d = c as CalviNixDock;
				if (c2d == null || c2d.Dock != dockStyle) continue;
				if (empty && VisibleControlsCount(c2d) > 0) continue;
				if (c2d._containerStyle == ContainerEnum.DockingTabsOnly || c2d._containerStyle == ContainerEnum.Any)
					return c2d;
			}
			switch (dockStyle)
			{
				case DockStyle.Left: return FindOrCreateAutoDock(DockFormLeftTab, vs2005: true, empty: empty);
				case DockStyle.Right: return FindOrCreateAutoDock(DockFormRightTab, vs2005: true, empty: empty);
				case DockStyle.Bottom: return FindOrCreateAutoDock(DockFormBottomTab, vs2005: true, empty: empty);
				case DockStyle.Top: return FindOrCreateAutoDock(DockFormTopTab, vs2005: true, empty: empty);
				default: return null;
			}
		}

		internal CalviNixDock FindOrCreateAutoDock(PredefinedDock predefinedDock)
		{
			return FindOrCreateAutoDock(predefinedDock, false);
		}

		/// <summary>
		/// Returns null when the marker's edge is switched off. It reuses an existing dock for the
		/// same marker, skipping it when empty is asked and it has any child, hidden ones included.
		/// Otherwise it creates a new dock. Bringing the dock to front makes it dock inside the
		/// existing edge docks, and CorrectLayout then brings Fill controls back in front of it.
		/// </summary>
		internal CalviNixDock FindOrCreateAutoDock(PredefinedDock predefinedDock, bool vs2005, bool empty = false)
		{
			if (!_canAutoDock(predefinedDock))
				return null;

			// When vs2005 is true, the search covers only Parent's children. Otherwise it covers
			// the master parent's children, and a new dock is added to the same container.
			Control container = vs2005 ? Parent : MiscHelper.MasterParent(this);
			foreach (Control c in container.Controls)
			{
        var d = c as CalviNixDock;
				if (d != null && d._predefinedDock == predefinedDock)
				{
					if (empty && d.Controls.Count > 0) continue;
					d.BringToFront();
					CorrectLayout(d.Parent);
					return d;
				}
			}

			// New docks always hang off one root: an auto dock passes its own root instead of
			// itself.
			var dock = new CalviNixDock(AutoCreated ? _rootDock : this, predefinedDock);
			var h = CalviNixHolder.FindActiveHolder();
			if (h != null)
			{
				// The new dock copies this dock's context menu from the active holder, if there is
				// one.
				var cm = h.GetC1ContextMenu(this);
				if (cm != null) h.SetC1ContextMenu(dock, cm);
			}

			container.Controls.Add(dock);
			dock.BringToFront();
			CorrectLayout(container);
			return dock;
		}

		/// <summary>
		/// WinForms docks controls in reverse z-order, so bringing Fill controls to the front makes
		/// them take the space left by the edge docks. A Fill CalviNixDock takes precedence over
		/// other Fill controls.
		/// </summary>
		private void CorrectLayout(Control parent)
		{
			// check there are any command docks with fill
			bool b = false;
			foreach (Control c in parent.Controls)
			{
				var d = c as CalviNixDock;
				if (d == null) continue;
				if (d.Dock == DockStyle.Fill)
				{
					d.BringToFront();
					b = true;
				}
			}

			// if no command dock with fill, still might be a control w fill
			if (!b)
			{
				foreach (Control c in parent.Controls)
					if (c.Dock == DockStyle.Fill)
					c.BringToFront();
			}
		}

		/// <summary>
		/// Searches this dock, then every dock under the master parent, by Id. An id belonging to a
		/// predefined marker yields that marker's auto dock, which may be null if its edge is off.
		/// Any other id returns null.
		/// </summary>
		internal CalviNixDock FindOrCreateDock(int id)
		{
			if (Id == id)
				return this;

			foreach (CalviNixDock cd in FindAllChildren(MiscHelper.MasterParent(this), typeof(CalviNixDock)))
			{
				if (cd.Id == id)
					return cd;
			}

			foreach (PredefinedDock d in s_predefinedDocks)
			{
				if (d.Id == id)
					return FindOrCreateAutoDock(d);
			}

			return null;
		}

		/// <summary>
		/// Same as FindOrCreateDock(int), but an existing dock must also match by Name. The marker
		/// fallback still goes by id alone.
		/// </summary>
		internal CalviNixDock FindOrCreateDock(int id, string name)
		{
			if (Id == id && string.Equals(name, Name))
				return this;

			foreach (CalviNixDock cd in FindAllChildren(MiscHelper.MasterParent(this), typeof(CalviNixDock)))
			{
				if (cd.Id == id && string.Equals(name, cd.Name))
					return cd;
			}

			foreach (PredefinedDock d in s_predefinedDocks)
			{
				if (d.Id == id)
					return FindOrCreateAutoDock(d);
			}

			return null;
		}

		/// <summary>
		/// Returns the first dock found by Name: this dock, then the docks under the master parent
		/// in search order.
		/// </summary>
		internal CalviNixDock FindDock(string name)
		{
			if (string.Equals(name, Name))
				return this;

			foreach (CalviNixDock cd in FindAllChildren(MiscHelper.MasterParent(this), typeof(CalviNixDock)))
			{
				if (string.Equals(name, cd.Name))
					return cd;
			}

			return null;
		}

		/// <summary>
		/// Returns either a CalviNixDock, the floating marker (only while AllowFloat is true), or
		/// null.
		/// </summary>
		internal object FindOrCreateDock(Point pt, Control child)
		{
			object dock = FindTargetDock(pt, child);

			if (dock is CalviNixDock)
				return dock;

			if (dock == s_dockFloating)
				if (!AllowFloat) return null;
				else
					return dock;

			// An edge marker becomes its auto dock, which is null when that edge is disabled.
			if (dock is PredefinedDock)
				return FindOrCreateAutoDock(dock as PredefinedDock);

			return null;
		}

		/// <summary>
		/// Chooses a drop target in priority order: this dock, then every dock under the master
		/// parent, then docks inside docking tab draggers for toolbars, then edge markers. The
		/// floating marker is the fallback. A dock qualifies only if it is visible and its
		/// container style equals the child's drag style or is Any.
		/// </summary>
		private object FindTargetDock(Point pt, Control child)
		{
			// find form
			Control f = MiscHelper.MasterParent(this);
			if (f == null)
				return null;

			// find drag-style
			ContainerEnum dragStyle = child is C1DockingTab ? ContainerEnum.DockingTabsOnly : (child is C1ToolBar ? ContainerEnum.ToolbarsOnly : ContainerEnum.Any);

			// 1) If mouse over self, return self
			if (IsVisibleDock())
			{
				if (ContainerStyle == dragStyle || ContainerStyle == ContainerEnum.Any)
				{
					if (CanDock(f, this, pt))
						return this;
				}
			}

			// step 2:
			// find all docks in parent 
			var stack = FindAllChildren(f, typeof(CalviNixDock));
			// Docks are tried from the highest stack index down, and the first hit wins.
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				var cd = stack[i] as CalviNixDock;

				if (cd != null && cd.IsVisibleDock())
				{
					if (cd.ContainerStyle == dragStyle || cd.ContainerStyle == ContainerEnum.Any)
					{
						if (CanDock(f, cd, pt))
							return cd;
					}
				}

				// check for possible dock in each docking tab dragger,
				// so a toolbar dragged onto a docking tab dragger can be docked there
				if (cd != null && cd.TabDraggers.Count > 0 && child is C1ToolBar)
				{
					foreach (DockingTabDragger td in cd.TabDraggers)
					{
						var c = FindAllChildren(td, typeof(CalviNixDock));
						foreach (CalviNixDock td1 in c)
						{
							if (td1.IsVisibleDock())
							{
								if (td1.ContainerStyle == dragStyle || td1.ContainerStyle == ContainerEnum.Any)
								{
									if (CanDock(td, td1, pt))
										return td1;
								}
							}
						}
						c.Clear();
					}
				}
			}

			// Markers are offered only while this dock is itself visible. Otherwise anything not
			// over an existing dock floats.
			stack.Clear();

			// 3) No existing dock fits, find if any predefined dock fits:
			if (IsVisibleDock())
			{
				foreach (object p in s_predefinedDocks)
				{
					var p1 = p as PredefinedDock;
					// docking tabs only
					if (p1 != null && p1.Id <= IdTopTab && dragStyle == ContainerEnum.DockingTabsOnly && CanDock(f, p, pt))
						return p;

					// others
					if (p1 != null && p1.Id > IdTopTab && dragStyle != ContainerEnum.DockingTabsOnly && CanDock(f, p, pt))
						return p;
				}
			}

			// until now we have not return anything, so returning floating position
			return s_dockFloating;
		}

		/// <summary>
		/// A dock on a tab page or out page counts as visible only when that page is visible and
		/// selected, and the dock itself is Visible.
		/// </summary>
		private bool IsVisibleDock()
		{
			if (Parent is C1DockingTabPage)
			{
				var dtp = Parent as C1DockingTabPage;
				if (!dtp.TabVisible || !dtp.Visible || !dtp.IsSelected)
					return false;
			}

			if (Parent is C1OutPage)
			{
				var op = Parent as C1OutPage;
				if (!op.IsPageVisible || !op.Visible || !op.IsSelected)
					return false;
			}
			return Visible;
		}

		private void RedockChild(Control child, Point screenPt)
		{
			object dockOrDocker = FindOrCreateDock(screenPt, child);

			// Hysteresis: if the same child would switch target but the previous point is inside a
			// 4x4 box centred on the new point, the move is ignored. Example: last (100,100), new
			// (101,99) gives box (99,97,4,4), which contains (100,100), so the target is not
			// changed.
			if (child == _lastChild && dockOrDocker != _lastDock)
			{
				Rectangle h = new Rectangle(screenPt, _hyst);
				h.Offset(-_hyst.Width / 2, -_hyst.Height / 2);
				if (h.Contains(_lastScreenPt))
					return;
			}

			// test the command dock is enabled
			if (dockOrDocker is CalviNixDock && !((CalviNixDock)dockOrDocker).Enabled)
				return;

			_lastChild = child;
			_lastDock = dockOrDocker;
			_lastScreenPt = screenPt;

			if (Parent != null) Parent.SuspendLayout();

			// Floats only a child not already in a floating form, so dragging a floating window
			// around does not float it again.
			if (dockOrDocker == s_dockFloating && !(child.Parent is FloatingForm))
			{
				Control oldParent = child.Parent;
				if (child is C1DockingTab)
				{
					// A docking tab floats in its own DockingTabDragger window, and the docking
					// manager is told a floating window was created.
					var dragger = new DockingTabDragger((C1DockingTab)child, screenPt, this, false, new Size(), null);
					dragger.Show();
					dragger.Activate();
					DockingManagers.For(this).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dragger));
				}
				else
				{
					oldParent.Controls.Remove(child);
					oldParent.Invalidate();

					// Other controls go into a new FloatingForm owned by this form and registered
					// under the root dock. Inside a docking tab dragger, the dragger's owner and
					// master dock are used instead.
					Form f = FindForm();
					CalviNixDock d = _rootDock ?? this;
					if (f is DockingTabDragger)
					{
						d = ((DockingTabDragger)f).MasterDock;
						f = f.Owner;
					}
					FloatingForm floatingForm = new FloatingForm(f, screenPt, d);
					floatingForm.SuspendLayout();
					floatingForm.Controls.Add(child);
					floatingForm.ResumeLayout(false);
					floatingForm.Show();

					// it happened the showing the floating form changes the active form, hence activate the Master Form
					if (f != null && f.IsMdiChild && f.MdiParent != null)
						f.MdiParent.Activate();
					else if (f != null)
						f.Activate();
					FloatingForms.AddFloatingForm(d, floatingForm);
				}
			}
			else if (dockOrDocker is CalviNixDock)
			{
				CalviNixDock to = dockOrDocker as CalviNixDock;
				Rectangle r = to.Parent.RectangleToScreen(to.Bounds);

				// Clamps the point into the target across its thickness. Example: a horizontal
				// target spanning Y 50 to 80 and a point at Y 30 give Y 52.
				if (to.Horizontal)
				{
					if (screenPt.Y < r.Top)
						screenPt.Y = r.Top + 2;
					else if (screenPt.Y > r.Bottom)
						screenPt.Y = r.Bottom - 2;
				}
				else
				{
					if (screenPt.X < r.Left)
						screenPt.X = r.Left + 2;
					else if (screenPt.X > r.Right)
						screenPt.X = r.Right - 2;
				}

				bool modified = false;
				to.SuspendLayout();

				// Reparenting detaches the child from its old host. A floating form is stopped,
				// unregistered, closed and disposed. A dragger is disposed, and the child is
				// resized to half the target. Otherwise the child is removed from this dock.
				if (child.Parent != to)
				{
					if (child.Parent is FloatingForm)
					{
						var floatingForm = child.Parent as FloatingForm;
						floatingForm.StopMouseOp();
						FloatingForms.RemoveFloatingForm(floatingForm);
						floatingForm.Controls.Remove(child);
						floatingForm.Close();
						floatingForm.Dispose();
					}
					else if (child.Parent is DockingTabDragger)
					{
						var ctrl = child.Parent;
						child.Dock = DockStyle.None;
						child.Size = new Size(to.Width / 2, to.Height / 2);
						ctrl.Controls.Remove(child);
						ctrl.Dispose();
					}
					else
					{
						Controls.Remove(child);
						if (child is C1DockingTab)
							child.Size = new Size(to.Width / 2, to.Height / 2);
					}

					// Non-tab children get mouse capture back so the drag continues after the
					// reparent.
					if (!(child is C1DockingTab))
						child.Capture = true;
					to.Controls.Add(child);
					modified = true;
				}

				modified |= to.MoveChild(child, screenPt);

				to.ResumeLayout(true);

				if (modified)
					to.Invalidate();
			}
			// no docker is here
			else if (!_screenPointInWorkingArea(screenPt))
			{
				var floatingForm = child.Parent as FloatingForm;
				if (floatingForm != null)
				{
					var stack = FindAllChildren(floatingForm.MasterForm, typeof(CalviNixDock));
					if (stack.Count > 0)
					{
						var dock = (CalviNixDock) stack.Top;
						floatingForm.StopMouseOp();
						FloatingForms.RemoveFloatingForm(floatingForm);
						floatingForm.Controls.Remove(child);
						floatingForm.Close();
						floatingForm.Dispose();
						child.Capture = true;
						dock.Controls.Add(child);
					}
				}
			}

			// Matches the SuspendLayout above, so the parent lays out once for the whole move.
			if (Parent != null) Parent.ResumeLayout();
		}

		/// <summary>
		/// True if the point lies in the working area of any screen. A point on the taskbar or
		/// off-screen gives false.
		/// </summary>
		private bool _screenPointInWorkingArea(Point p)
		{
			foreach (Screen scr in Screen.AllScreens)
			{
				if (scr.WorkingArea.Contains(p))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Converts to client coordinates and clamps negatives to zero. Example: a point 3 px left
		/// of the dock becomes X 0. Then it lays out with the child as the moved control.
		/// </summary>
		private bool MoveChild(Control child, Point screenPt)
		{
			// get point in client coordinates
			Point p = PointToClient(screenPt);
			// validate client point
			p.X = Math.Max(p.X, 0);
			p.Y = Math.Max(p.Y, 0);
			// dock/undock control
			return UpdateLayout(child, p);
        }

		#region dragger

      /// <summary>
      /// Docking tab draggers registered with this dock. FindTargetDock searches the docks inside
      /// them when a toolbar is dragged.
      /// </summary>
      readonly List<DockingTabDragger> _tabDraggers = new List<DockingTabDragger>();

      internal void AddTabDragger(DockingTabDragger dragger)
      {
			_tabDraggers.Add(dragger);
      }

		internal void RemoveTabDragger(DockingTabDragger dragger)
      {
         _tabDraggers.Remove(dragger);
      }
		#endregion

		internal bool IsDesignMode
      {
			get { return DesignMode; }
		}
	}
}
