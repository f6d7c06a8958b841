using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using System.Runtime.InteropServices;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using System.Security.Permissions;
using System.Windows.Forms.Design;

using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix {
	/// <summary>
	/// Provides docking and floating capabilities to C1ToolBar and C1DockingTab controls.
	/// </summary>
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	[Designer(typeof(CalviNixDockDesigner))]
	[DesignerCategory("Form")]
	[ToolboxBitmap(typeof(CalviNixDock), "CalviNixDock.png")]
	[C1Description("CalviNixDock", "Provides docking and floating capabilities to C1ToolBar and C1DockingTab controls.")]
	[System.ComponentModel.LicenseProvider()]
	public class CalviNixDock : System.Windows.Forms.Panel, ISupportInitialize, IDesignableContainer, IOpacityControl {
		// Auto-sizing parameters
		private const double HORIZ_RATIO_RESIZE = 0.33;			// Ratio for horizontal output bars docking to Top or Bottom
		/// <summary>
		/// These ratios set the size in OnDockChanged. An 800 px wide parent gives a 200 px side
		/// dock, and a 600 px tall parent gives a 198 px top or bottom dock.
		/// </summary>
		private const double VERT_RATIO_RESIZE = 0.25;			// Ratio for vertical output bars docking to Left or Right

		private const int DOCK_EDGE = 4;

		// Ids of the special internal docks
		private const int D_NONE = -1;
		private const int D_TOP = -2;
		private const int D_BOTTOM = -3;
		private const int D_RIGHT = -4;
		private const int D_LEFT = -5;
		/// <summary>
		/// The floating ids must stay the lowest values, with D_FTOP the highest of the four. Code
		/// tests "id &lt;= D_FTOP" to tell floating slots from the wall slots.
		/// </summary>
		private const int D_FTOP = -6;
		private const int D_FBOTTOM = -7;
		private const int D_FRIGHT = -8;
		private const int D_FLEFT = -9;

		#region Fields

		#region ** fields
		private bool initializing;

		// Parent CalviNixDock for docks automatically created in CalviNixHolder
		private readonly CalviNixDock commandDockMaster;
		// List of docks automatically created in CalviNixHolder
		private List<CalviNixDock> commandDocksAutoCreated;
		
		// Auto-create parameters
		private readonly DockSlot autoDock;
		private int autoId;
		// the last id given to a dock that the designer creates
		internal static int _IdSeed;

		// Last drag parameters
		private Control tmpChildLast;
		private object overDockLast;
		private Point ptLastDockingPoint = Point.Empty;
		private readonly Size dragPointOffset = new Size(4, 4);

		private DockLayoutState workspaceType;

		private bool suppressLayout;

		// FloatHide of form containers
		private FloatHide floatHide;

		// Control position during drag before redock
		private Control tmpCtrl;
		/// <summary>
		/// This point is in the dock's client coordinates.
		/// </summary>
		private Point tmpCtrlPt;

		private DockingStyle dockingStyle;
		private LayoutEngine layoutEngine;

		// Center tab min size
		private CentralTabMinimumSize centralTabMinimumSize;

		private Size cachedSize;
		private bool resizing;
		private bool isLocked;
		private bool dockSet;
		private int scrollPosition;

		private readonly List<Control> defaultedControls = new List<Control>();
		/// <summary>
		/// This cache is cleared whenever the children or the parent change.
		/// </summary>
		private Dictionary<Control, float> preferredSize = new Dictionary<Control, float>();

		private readonly List<FloatingDockForm> managedFormList = new List<FloatingDockForm>(); // keep all floating windows of this CalviNixDock

		private bool allowAutoDockLeft = true;
		private bool allowAutoDockTop = true;
		private bool allowAutoDockRight = true;
		private bool allowAutoDockBottom = true;
		private bool allowFloat = true;
		private bool autoSize = true;

		/// <summary>
		/// A value of -1 means no factor has been set.
		/// </summary>
		private float scaleFactor = -1f;

		/// <summary>
		/// These slots are singletons compared by reference. dockToNone means float, and the
		/// Floating* slots host docking tabs.
		/// </summary>
		private static readonly object dockToNone = new DockSlot(D_NONE, DockStyle.None);
		private static readonly object autoDockTop = new DockSlot(D_TOP, DockStyle.Top);
		private static readonly object autoDockRight = new DockSlot(D_RIGHT, DockStyle.Right);
		private static readonly object autoDockBottom = new DockSlot(D_BOTTOM, DockStyle.Bottom);
		private static readonly object autoDockLeft = new DockSlot(D_LEFT, DockStyle.Left);
		internal static DockSlot FloatingTopSlot = new DockSlot(D_FTOP, DockStyle.Top);
		internal static DockSlot FloatingRightSlot = new DockSlot(D_FRIGHT, DockStyle.Right);
		internal static DockSlot FloatingBottomSlot = new DockSlot(D_FBOTTOM, DockStyle.Bottom);
		internal static DockSlot FloatingLeftSlot = new DockSlot(D_FLEFT, DockStyle.Left);
		private static readonly object[] STATIC_AUTODOCKS = new object[] {
			dockToNone, autoDockTop, autoDockRight, autoDockBottom, autoDockLeft,
			FloatingTopSlot, FloatingRightSlot, FloatingBottomSlot, FloatingLeftSlot };
		/// <summary>
		/// This manager is shared by every dock in the process.
		/// </summary>
		internal static DockManager DockManagerInstance = new DockManager();
		internal static int instanceCounter = 0;

        #endregion

		#region ** ignored properties
		/// <summary>Gets or sets whether the dock can receive focus with the TAB key; always false.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public bool TabStop {
			// The getter always returns false, and the setter is ignored.
			get {
				return false;
			}
			set {
			}
		}

		/// <summary>
		/// Gets/Sets the tabbing order for a dock.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0)]
		public int TabIndex {
			get {
				return 0;
			}
			set {
			}
		}
		/// <summary>Turn AutoScroll behavior off and on</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool AutoScroll {
			// The getter always returns false, and the setter is ignored.
			get {
				return false;
			}
			set {
			}
		}
		#endregion

		#region ** differently default
		/// <summary>Indicates how the control should be docked in it's parent control.</summary>
		[C1Category("Layout")]
		[C1Description("CalviNixDock.Dock", "The docking location of the dock.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(DockStyle.Top)]
		public override DockStyle Dock {
			get {
				return base.Dock;
			}
			set {
				// dockSet is true only while base.Dock runs, including OnDockChanged.
				// IsResizingOrDocking reports it so layout can tell a dock change from a normal
				// layout pass.
				dockSet = true;
				base.Dock = value;
				dockSet = false;
			}
		}
		/// <summary>
		/// Determines how the central tab width is calculated when there are two pages of tabs docked on the left and right.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.CentralTabMinimumSize", "Determines how the central tab width is calculated when there are two pages of tabs docked on the left and right.") ]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public CentralTabMinimumSize CentralTabMinimumSize {
			get {
				if ( this.centralTabMinimumSize == null )
					this.centralTabMinimumSize = new CentralTabMinimumSize();
				return this.centralTabMinimumSize;
			}
			set { this.centralTabMinimumSize = value; }
		}
		#endregion

		#region ** behavior properties
		/// <summary>
		/// Indicates whether to automatically create a dock area on the left.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.AutoDockLeft", "Indicates whether to automatically create a dock area on the left.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockLeft {
			get {
				// An auto-created dock forwards to its master, so all docks in a group share one
				// value.
				if (this.commandDockMaster != null)
					return this.commandDockMaster.AutoDockLeft;
				return this.allowAutoDockLeft;
			}
			set {
				if (this.commandDockMaster == null) {
					this.allowAutoDockLeft = value;
					return;
				}
				this.commandDockMaster.AutoDockLeft = value;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area at the top.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.AutoDockTop", "Indicates whether to automatically create a dock area at the top.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockTop {
			get {
				if (this.commandDockMaster != null)
					return this.commandDockMaster.AutoDockTop;
				return this.allowAutoDockTop;
			}
			set {
				if (this.commandDockMaster == null) {
					this.allowAutoDockTop = value;
					return;
				}
				this.commandDockMaster.AutoDockTop = value;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area on the right.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.AutoDockRight", "Indicates whether to automatically create a dock area on the right.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockRight {
			get {
				if (this.commandDockMaster != null)
					return this.commandDockMaster.AutoDockRight;
				return this.allowAutoDockRight;
			}
			set {
				if (this.commandDockMaster == null) {
					this.allowAutoDockRight = value;
					return;
				}
				this.commandDockMaster.AutoDockRight = value;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area at the bottom.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.AutoDockBottom", "Indicates whether to automatically create a dock area at the bottom.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AutoDockBottom {
			get {
				if (this.commandDockMaster != null)
					return this.commandDockMaster.AutoDockBottom;
				return this.allowAutoDockBottom;
			}
			set {
				if (this.commandDockMaster == null) {
					this.allowAutoDockBottom = value;
					return;
				}
				this.commandDockMaster.AutoDockBottom = value;
			}
		}

		/// <summary>
		/// Indicates whether to allow floating C1ToolBar and C1DockingTab controls.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.AllowFloat", "Indicates whether to allow floating C1ToolBar and C1DockingTab controls.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public bool AllowFloat {
			get {
				if (this.commandDockMaster != null)
					return this.commandDockMaster.AllowFloat;
				return this.allowFloat;
			}
			set {
				if (this.commandDockMaster == null) {
					this.allowFloat = value;
					return;
				}
				this.commandDockMaster.AllowFloat = value;
			}
		}

		/// <summary>
		/// Sets or returns whether the dock automatically adjusts its size.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("CalviNixDock.AutoSize", "Sets or returns whether the dock automatically adjusts its size.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(true)]
		public new bool AutoSize {
			get {
				return this.autoSize;
			}
			set {
				if (this.autoSize != value) {
					this.autoSize = value;
					this.RefreshLayout2();
				}
			}
		}

		/// <summary>
		/// Gets whether the dock is oriented horizontally.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal {
			get {
				if (this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom || this.Dock == DockStyle.Fill)
					return true;
				if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right)
					return false;
				// With Dock None the aspect ratio decides, and a square counts as horizontal.
				return this.Width >= this.Height;
			}
		}

		/// <summary>
		/// Gets whether the dock was created automatically.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoCreated {
			get {
				return this.autoDock != null;
			}
		}

		/// <summary>
		/// Specifies docking behavior of C1DockingTab controls.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.DockingStyle", "Specifies docking behavior of C1DockingTab controls.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(C1.Win.CalviNix.DockingStyle.Default)]
		public DockingStyle DockingStyle {
			get {
				return this.dockingStyle;
			}
			set {
				if (this.dockingStyle != value) {
					this.dockingStyle = value;
					// Only the master has a list of auto-created docks.
					if (this.commandDocksAutoCreated != null) {
						foreach (CalviNixDock d in this.commandDocksAutoCreated)
							d.DockingStyle = value;
					}
				}
			}
		}

		/// <summary>
		/// Defines behavior of floating windows when the application loses focus.
		/// </summary>
		[DefaultValue(C1.Win.CalviNix.FloatHide.Default)]
		[C1Category("Behavior")]
		[C1Description("CalviNixDock.FloatHide", "Defines behavior of floating windows when the application loses focus.")]
		public FloatHide FloatHide {
			get {
				return this.floatHide;
			}
			set {
				this.floatHide = value;
				if (this.commandDocksAutoCreated != null) {
					foreach (CalviNixDock d in this.commandDocksAutoCreated)
						d.FloatHide = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the identifier of the dock.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Id {
			get {
				// The id is assigned lazily from a GUID hash outside design mode, so it may be
				// negative. In design mode an unset id stays 0.
				if (this.autoId == 0 && !this.DesignMode)
					this.autoId = Guid.NewGuid().GetHashCode();
				return this.autoId;
			}
			set {
				this.autoId = value;
			}
		}

		/// <summary>
		/// Gets the layout engine of the dock.
		/// </summary>
		public override LayoutEngine LayoutEngine {
			get {
				if (this.layoutEngine == null)
					this.layoutEngine = new DockingLayoutEngine(this);
				return this.layoutEngine;
			}
		}
		#endregion

		#endregion

		#region ** Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixDock"/> class.
		/// </summary>
        public CalviNixDock()
        {
			LicenseGuard.ValidateLicense(typeof(CalviNixDock), this);

			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixDock"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public CalviNixDock(string runtimeKey)
        {
			LicenseGuard.ValidateLicense(typeof(CalviNixDock), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);

			this.Initialize();
		}

		// Auto-created CalviNixDock
		private CalviNixDock(CalviNixDock masterDock, DockSlot thisAutoDock)
        {
			this.commandDockMaster = masterDock;
			// This runs before the Dock and colour setters below. Those setters do not propagate
			// any further, because this dock's own list stays null.
			this.commandDockMaster.commandDocksAutoCreated.Add(this);

			this.autoDock = thisAutoDock;
			this.autoId = this.autoDock.Position;
			this.Dock = this.autoDock.Dock;
			// Ids at or below D_FTOP are the floating slots, and those docks hold docking tabs.
			// Presetting the kind makes OnControlAdded reject a toolbar here.
			this.workspaceType = this.autoId <= D_FTOP ? DockLayoutState.Ribbon : DockLayoutState.Holder;

			// Take working attribs from the master dock
			this.BackColor = this.commandDockMaster.BackColor;
			this.BackgroundImage = this.commandDockMaster.BackgroundImage;
			this.Font = this.commandDockMaster.Font;
			this.ForeColor = this.commandDockMaster.ForeColor;
			this.BorderStyle = this.commandDockMaster.BorderStyle;
			this.DockingStyle = this.commandDockMaster.DockingStyle;
			this.FloatHide = this.commandDockMaster.FloatHide;
		}
		#endregion
		
		#region Public contained members
		
		#region ** properties

		internal bool HasDockContent {
			get {
				// True both for docking-tab docks and for empty docks.
				return this.workspaceType != DockLayoutState.Holder;
			}
		}

		internal Size CachedSize {
			get { return this.cachedSize; }
			set { this.cachedSize = value; }
		}

		// Auto-create adaptation
		internal Size GetEffectiveSize()
		{
			if(this.Dock == DockStyle.Fill || this.Parent == null)
				return this.Size;
			else if(this.Dock == DockStyle.Bottom || this.Dock == DockStyle.Top)
				return new Size(this.Size.Width, Math.Max(this.Size.Height, this.Parent.Height / 2));
			else if(this.Dock == DockStyle.Left || this.Dock == DockStyle.Right)
				return new Size(Math.Max(this.Size.Width , this.Parent.Width / 2), this.Size.Height);
			else
				return this.Size;
		}

		#endregion

		#region ** methods
		private void Initialize() {
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);

			this.Dock = DockStyle.Top;
			this.commandDocksAutoCreated = new List<CalviNixDock>(4);
		}
		#endregion

		#region ** Dispose
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="CalviNixDock"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if(this.preferredSize != null)
				this.preferredSize.Clear();

			if(defaultedControls != null)
				defaultedControls.Clear();

			// The form mappings are removed before base disposal.
			DockManagerInstance.ClearDock(this);

			FloatingDockForm.ClearDockReferences(this);

			base.Dispose(disposing);
			if (disposing) {
			   // Set to null only after base.Dispose. Disposing the children raises
			   // OnControlRemoved, which still clears this dictionary.
			   this.preferredSize = null;
			}
		}
		#endregion

		#region ** ISupportInitialize
		void ISupportInitialize.BeginInit() {
			initializing = true;
		}
		/// <summary>
		/// Layout runs once when initialization ends.
		/// </summary>
		void ISupportInitialize.EndInit() {
			initializing = false;
			RefreshLayout2();
		}
		#endregion

		#region ** Dock and float controls
		/// <summary>
		/// Docks or floats a C1ToolBar or C1DockingTab control at the specified near location in a dock or output window.
		/// </summary>
		/// <param name="child">The C1ToolBar or C1DockingTab control to dock or float.</param>
		/// <param name="screenPt">Location of the mouse pointer as it is dragging the control.</param>
		public void DockOrFloatChild(Control child, Point screenPt) {
			this.DockChild(child, screenPt);
		}
		#endregion

		internal void OnChildAddedHook(Control control) {
		}

		internal void RelayoutChild(Control control) {
			// Update the layout
			PerformLayout();
		}

		// Check whether the screen point is over the given dock or wall
		private static bool MatchScreen(Control master, object dock, Point screenPt) {
			// Find screen rectangle of parent form
			if(master == null)
				return false;
			Rectangle tr = master.RectangleToScreen(master.ClientRectangle);

			// Find the closest eligible dock to the screen point
			if(dock is CalviNixDock) {
				// Temporarily dockable CalviNixDock must be visible on the screen
				CalviNixDock cd = dock as CalviNixDock;

				if(cd.Parent == null)
					return false;

				// Hidden fill or fixed side dock cannot accept child controls
				if (!cd.IsDockValid(cd.autoDock))
					return false;

				tr = cd.Parent.RectangleToScreen(cd.Bounds);
				// An empty side dock has zero width, so its hit area grows by 16 across the wall
				// and by 8 along it. A 0x400 wall at x=100 accepts x 84..115.
				if(tr.Width == 0)		// Left/right wall
					tr.Inflate(16, 8);
				else if(tr.Height == 0)	// Top/bottom wall
					tr.Inflate(8, 16);
				else		// Fill (floating) dock
					tr.Inflate(8, 8);
				return tr.Contains(screenPt);
			}
			else if (dock == autoDockTop || dock == (object)FloatingTopSlot) {	// Top auto-create
				// The wall is a 1 px strip along the edge, inflated to a 9 px band. For a client
				// top at y=100 the band covers y 96..104.
				tr = new Rectangle(tr.Location, new Size(tr.Width,1));
				// The last control in the collection is docked first, so it is the outermost. If
				// that is the main menu, the top wall band is moved below it.
				if (master.Controls[master.Controls.Count-1] is C1MainMenu)
					tr.Offset(0, master.Controls[master.Controls.Count-1].Height);
				tr.Inflate(0, 4);
				return tr.Contains(screenPt);
			}
			else if(dock == autoDockRight || dock == (object)FloatingRightSlot) {	// Right auto-create
				// The right strip starts at tr.Right, just outside the client area. Inflating by 4
				// makes it cover Right-4..Right+4.
				tr = new Rectangle(tr.Right, tr.Top, 1, tr.Height);
				tr.Inflate(4, 0);
				return tr.Contains(screenPt);
			}
			else if(dock == autoDockBottom || dock == (object)FloatingBottomSlot) {	// Bottom auto-create
				tr = new Rectangle(tr.Left, tr.Bottom, tr.Width,1);
				tr.Inflate(0, 4);
				return tr.Contains(screenPt);
			}
			else if (dock == autoDockLeft || dock == (object)FloatingLeftSlot) {	// Left auto-create
				tr = new Rectangle(tr.Location, new Size(1, tr.Height));
				tr.Inflate(4, 0);
				return tr.Contains(screenPt);
			}
			return false;
        }
		
		internal static void InvalidateDocks(Control ctrl)
		{
			C1Stack dockstack = CollectDocks(ctrl, typeof(CalviNixDock), null);
			if (dockstack.Count > 0)
			{
				foreach (object obj in dockstack)
					((CalviNixDock)obj).Invalidate();
			}
		}
		
		internal static C1Stack CollectDocks(Control parent, Type type, Type dontGotoType = null)
		{
			C1Stack tagstack = new C1Stack();
			
			if (parent != null)
			{
				RecurseFindAll(tagstack, parent, type, dontGotoType);
			}
			return tagstack;
		}
		
		private static void RecurseFindAll(C1Stack tagstack, Control parent, Type type, Type dontGotoType)
		{
			foreach (Control c in parent.Controls)
			{
				if (type.IsAssignableFrom(c.GetType()))
				{
					tagstack.Push(c);
				}
				
				if (c is MdiClient)
					continue;
				
				if ((dontGotoType == null) || (!c.GetType().IsAssignableFrom(dontGotoType)))
					RecurseFindAll(tagstack, c, type, dontGotoType);
			}
		}
				
		internal static C1Stack GetFormDocks(Form form)
		{
			return DockManagerInstance.GetFormControls(form);
		}

		#region ** Paint
		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="pe">A <see cref="PaintEventArgs"/> containing event data.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The renderer fills the background only for docks without docking tabs that keep the
			// default BackColor. A custom colour is left to base painting.
			if (!HasDockingTabChild && this.BackColor == Control.DefaultBackColor)
			{
				if (pe.ClipRectangle.IntersectsWith(this.ClientRectangle))
				{
					CommandBarRenderer renderer = CommandBarRenderer.GetRendererFor(this);
					if (renderer != null)
					{
						renderer.FillDockRegion(this, pe.ClipRectangle, pe.Graphics);
						renderer.ResetControlBar();
					}
				}
			}
			
			base.OnPaint(pe);
		}
		#endregion
		
		#region ** Layout
		/// <summary>
		/// Overrides InitLayout.
		/// </summary>
		protected override void InitLayout() {
			this.PerformLayout();
			base.InitLayout();
		}
		#endregion

		#region ** Properties
		/// <summary>
		/// Overrides OnDockChanged.
		/// </summary>
		protected override void OnDockChanged(EventArgs e) {
			this.SuspendLayout();
			
			// Resizing happens only when the dock has a parent and a side, top or bottom Dock.
			// Fill and None keep their size.
			if ((this.Parent != null) && (this.Dock != DockStyle.Fill) && (this.Dock != DockStyle.None))
			{
				if((this.Dock == DockStyle.Left) || (this.Dock == DockStyle.Right))
					this.Width = (int)((this.Parent.Width) * VERT_RATIO_RESIZE);
				else
					this.Height = (int)((this.Parent.Height) * HORIZ_RATIO_RESIZE);
			}

			// Adjust vertical toolbar lengths
			foreach (Control c in this.Controls)
				if (c is C1ToolBar)
					((C1ToolBar)c).CommandLinks.SetAllUsed(false);

			base.OnDockChanged(e);
			this.ResumeLayout(true);
		}

		// Apply change to all secondary CalviNixDocks
		private void ApplyToSecondaryCommandDocks(string name) {
			// This is null on auto-created docks.
			if(this.commandDocksAutoCreated == null)
				return;
			// Copies the named property from the master to every auto-created dock.
			PropertyDescriptor p = TypeDescriptor.GetProperties(typeof(CalviNixDock))[name];
			object val = p.GetValue(this);
			foreach(CalviNixDock d in this.commandDocksAutoCreated)
				p.SetValue(d, val);
		}

		/// <summary>
		/// Overrides OnBackColorChanged.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e) {
			base.OnBackColorChanged(e);
			this.ApplyToSecondaryCommandDocks("BackColor");
		}
		
		/// <summary>
		/// Overrides OnBackgroundImageChanged.
		/// </summary>
		protected override void OnBackgroundImageChanged(EventArgs e) {
			base.OnBackgroundImageChanged(e);
			this.ApplyToSecondaryCommandDocks("BackgroundImage");
		}

		/// <summary>
		/// Overrides OnFontChanged.
		/// </summary>
		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			this.ApplyToSecondaryCommandDocks("Font");
			RefreshLayout2();
		}

		/// <summary>
		/// Overrides OnForeColorChanged.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e) {
			base.OnForeColorChanged(e);
			this.ApplyToSecondaryCommandDocks("ForeColor");
		}
		#endregion
		
		#region ** Membership
		/// <summary>
		/// Overrides OnControlAdded.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e) {
			// Invalidate any calculations previously made for the current set of controls
			preferredSize.Clear();

			//Check for valid control type
			if (e.Control is C1DockingTab && this.workspaceType == DockLayoutState.Holder)
				throw new ArgumentException(Strings.BothToolbarAndDockingTab);

			if (e.Control is C1ToolBar && this.workspaceType == DockLayoutState.Ribbon)
				throw new ArgumentException(Strings.BothToolbarAndDockingTab);

			if (e.Control is C1DockingTab)
				this.workspaceType = DockLayoutState.Ribbon;
			else if (e.Control is C1ToolBar)
				this.workspaceType = DockLayoutState.Holder;

			// While initializing only layout runs. Otherwise the new child and its location become
			// the drag target, so layout places it where it was added.
			if (this.initializing)
				this.PerformLayout();
			else
				this.SetDragTarget(e.Control, e.Control.Location);

			base.OnControlAdded(e);
			if (!this.initializing)
				Invalidate();
		}

		/// <summary>
		/// Overrides OnControlRemoved.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e) {
			// Invalidate any calculations previously made for the current set of controls
			preferredSize.Clear();

			// An emptied dock reverts to None and accepts either kind again.
			if (this.Controls.Count == 0)
				this.workspaceType = DockLayoutState.None;

			base.OnControlRemoved(e);
			this.defaultedControls.Remove(e.Control);
		}

		/// <summary>
		/// Overrides OnStyleChanged.
		/// </summary>
		protected override void OnStyleChanged(EventArgs e) {
			// The border style is copied before the base handler runs.
			this.ApplyToSecondaryCommandDocks("BorderStyle");
			base.OnStyleChanged(e);
		}
		/// <summary>
		/// Overrides OnEnabledChanged.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e) {
			this.PerformLayout();
			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// Overrides OnResize.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			// Both flags stay set only during base.OnResize, so the layout triggered by the resize
			// sees IsResizingOrDocking. The finally block resets them even if a handler throws.
			Resizing = true;
			suppressLayout = true;
			try
			{
				base.OnResize(e);
			}
			finally
			{
				suppressLayout = false;
				Resizing = false;
			}
		}
		/// <summary>
		/// Overrides OnParentChanged.
		/// </summary>
		protected override void OnParentChanged(EventArgs e) {
			// invalidate any calculations previously made for the current set of controls
			preferredSize.Clear();

			base.OnParentChanged(e);
		}

		/// <summary>
		/// ScaleControl.
		/// </summary>
		/// <param name="factor"></param>
		/// <param name="specified"></param>
		protected override void ScaleControl(SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
            DpiScaling.ApplyScaleFactor(this, factor);
			// DPI scaling is always applied. Base scaling of bounds and children runs only for
			// docks holding docking tabs.
			if (this.HasDockingTabChild == false)
				return;
			
			base.ScaleControl (factor, specified);
		}

		/// <summary>
		/// ScaleChildren
		/// </summary>
		protected override bool ScaleChildren { 
			get { return this.HasDockingTabChild && base.ScaleChildren; } 
		}
		#endregion
        #endregion

        #region Internals
        #region ** properties
		internal bool Resizing {
			get { return this.resizing; }
			set { this.resizing = value; }
		}
		// Property cache
		internal Dictionary<Control, float> ScaleFactors {
			get { return this.preferredSize; }
		}
		// For auto-created CalviNixDocks with DockChild in CalviNixHolder
		List<Control> IDesignableContainer.DockedControls {
			get { return this.defaultedControls; }
		}
		bool IDesignableContainer.IsLocked {
			get { return this.isLocked; }
			set { this.isLocked = value; }
		}
		// True if CalviNixDock contains C1ToolBars
		internal bool HasToolBarChild {
			// Checking only the first child is enough because toolbars and docking tabs are never
			// mixed.
			get { return this.Controls.Count > 0 && this.Controls[0] is C1ToolBar; }
		}

		// True if CalviNixDock contains C1DockingTabs
		internal bool HasDockingTabChild {
			get { 
				bool hasCtrls = false;
				foreach (Control c in this.Controls) {
					if (c is C1DockingTab)
						hasCtrls = true;
				}
				return hasCtrls;
			}
		}

		internal DockLayoutState DockKindValue {
			get { return this.workspaceType; }
		}

		internal List<FloatingDockForm> FloatingWindows {
			get { return this.managedFormList; }
		}

		// Get windows for merge/split
		internal C1Stack GetChildDockStack() {
			return DockManagerInstance.GetDockControls(this);
		}
		
		internal void RefreshLayout2() {
			this.PerformLayout();
		}

		internal bool SetDragTarget(Control child, Point pt) {
			tmpCtrl = child;
			tmpCtrlPt = pt;
			this.PerformLayout();
			return true;
		}

		internal void UpdateTabBounds() {
			int dockingTabCnt = 0;
			foreach (Control c in this.Controls) {
				if (c is C1DockingTab && !((C1DockingTab)c).AutoHiding) {
					dockingTabCnt++;
				}
			}
			foreach (Control c in this.Controls) {
				if (c is C1DockingTab) {
					C1DockingTab dockTab = (C1DockingTab)c;
					if (!dockTab.AutoHiding) {
						// With a single visible tab, its bounds are saved only the first time.
						// With several, they are refreshed on every call.
						if (dockTab.SavedBounds.IsEmpty || dockingTabCnt > 1) {
							dockTab.SavedBounds = dockTab.Bounds;
						}
					}
				}
			}
		}
		
		private bool IsDockValid(DockSlot t) {
			// A null slot means a dock that was not auto-created, and it is always valid. Any
			// other unrecognised slot is refused.
			if(t == null)	// Fill dock
				return true;
			else if((object)t == autoDockLeft || t == FloatingLeftSlot)	// Left wall or dock
				return this.AutoDockLeft;
			else if((object)t == autoDockTop || t == FloatingTopSlot)	// Top wall or dock
				return this.AutoDockTop;
			else if((object)t == autoDockRight || t == FloatingRightSlot)	// Right wall or dock
				return this.AutoDockRight;
			else if((object)t == autoDockBottom || t == FloatingBottomSlot)	// Bottom wall or dock
				return this.AutoDockBottom;
			return false;
		}
		
		// Count visible controls in a control
		private int CountVisible(Control container) {
			int iRet = 0;
			foreach(Control c in container.Controls) {
				if(c.Visible)
					iRet++;
			}
			return iRet;
		}
		
		// Find a CalviNixDock that has no controls as child
		internal CalviNixDock FindOrCreateDock(DockStyle style, 
													bool fNoChild = false)
		{
			// Requires a parent. An existing dock with the same Dock style is reused only if it
			// holds tabs or nothing. With fNoChild it must also have no visible children.
			foreach(Control c in this.Parent.Controls) {
				CalviNixDock master = c as CalviNixDock;
				if(master != null && master.Dock == style) {
					if(!fNoChild || this.CountVisible(master) == 0) {
						if(master.workspaceType == DockLayoutState.Ribbon ||
							master.workspaceType == DockLayoutState.None)
							return master;
					}
				}
			}

			// No idle dock found
			switch(style) {
				case DockStyle.Left:
					return this.FindOrCreateSlotDock(FloatingLeftSlot, true, fNoChild);
				case DockStyle.Right:
					return this.FindOrCreateSlotDock(FloatingRightSlot, true, fNoChild);
				case DockStyle.Bottom:
					return this.FindOrCreateSlotDock(FloatingBottomSlot, true, fNoChild);
				case DockStyle.Top:
					return this.FindOrCreateSlotDock(FloatingTopSlot, true, fNoChild);
			}
			return null;
		}

		internal CalviNixDock GetOrCreateDock(DockSlot which)
		{
			return this.FindOrCreateSlotDock(which, false, false);
		}
		
		// Find an existing secondary dock for the slot or create a new one
		internal CalviNixDock FindOrCreateSlotDock(DockSlot which, bool toTopLevel, bool fNoChild = false)
		{
			if(!this.IsDockValid(which))
				return null;

			// Search for existing secondary dock on the right side (on current or on top level)
			Control secondaryParent = toTopLevel ? this.Parent : MiscHelper.MasterParent(this);
			foreach (Control ctrl in secondaryParent.Controls)
			{
				CalviNixDock c = ctrl as CalviNixDock;
				if(c != null && c.autoDock == which) {
					// With fNoChild, only an empty slot dock is reused.
					if(!fNoChild || c.Controls.Count == 0) {
						// Bring specified secondary dock to top
						c.BringToFront();
						// Bring all fill CalviNixDocks in this group (current and top level) to top
						this.BringFillDocksToTop(c.Parent);
						return c;
					}
				}
			}
			
			// New secondary autocreated CalviNixDock
			CalviNixDock commandDockAutoNew = 
				new CalviNixDock(this.AutoCreated ? this.commandDockMaster : this, which);
			
			// Copy from existing context menu
			CalviNixHolder chCtrl = CalviNixHolder.GetFocusedHolder();
			if(chCtrl != null) {
				C1ContextMenu existingCtxMnu = chCtrl.GetC1ContextMenu(this);
				if(existingCtxMnu != null)
					chCtrl.SetC1ContextMenu(commandDockAutoNew, existingCtxMnu);
			}
						
			// Bring specified secondary dock to top
			secondaryParent.Controls.Add(commandDockAutoNew);
			// The new side dock is brought to the front before the fill docks. WinForms lays out
			// front-most controls last, so the new dock becomes the innermost side dock and the
			// fill docks still take the remaining space.
			commandDockAutoNew.BringToFront();
		
			// Bring all fill CalviNixDocks in this group (current and top level) to top
			this.BringFillDocksToTop(secondaryParent);
			return commandDockAutoNew;
		}
		
		// Bring all fill CalviNixDocks in a group to the top
		private void BringFillDocksToTop(Control group) {
			bool top = false;
			foreach(Control c in group.Controls) {
				CalviNixDock cd = c as CalviNixDock;
				if(cd != null && cd.Dock == DockStyle.Fill) {
					cd.BringToFront();
					top = true;
				}
			}
			// If no fill dock exists in the group, any Fill control is brought forward instead.
			if(!top) {
				foreach(Control c in group.Controls) {
					if(c.Dock == DockStyle.Fill)
						c.BringToFront();
				}
			}
		}

		// Get a managed auto created control based on an id
		internal CalviNixDock FindDockById(int id) {
			if(this.Id == id)
				return this;
			// Reading child.Id here also gives every visited dock its random id.
			foreach(CalviNixDock child in CollectDocks(MiscHelper.MasterParent(this), typeof(CalviNixDock), null)) {
				if(child.Id == id)
					return child;
			}

			// Not a standard secondary dock - may be a master dock that was not created yet.
			foreach (DockSlot a in STATIC_AUTODOCKS) {
				if (a.Position == id)
					return this.GetOrCreateDock(a);
			}

			return null;
		}

		internal CalviNixDock FindDockByName(string name) {
			if (string.Equals(name, this.Name))
				return this;

			foreach (CalviNixDock child in CollectDocks(MiscHelper.MasterParent(this), typeof(CalviNixDock), null)) {
				if (string.Equals(name, child.Name))
					return child;
			}
			return null;
		}

		internal CalviNixDock FindDockByIdAndName(int id, string name) {
			if (this.Id == id && string.Equals(name, this.Name))
				return this;

			foreach (CalviNixDock child in CollectDocks(MiscHelper.MasterParent(this), typeof(CalviNixDock), null)) {
				if (child.Id == id && string.Equals(name, child.Name))
					return child;
			}

			// Not a standard secondary dock - may be a master dock that was not created yet.
			foreach (DockSlot a in STATIC_AUTODOCKS) {
				if (a.Position == id)
					return this.GetOrCreateDock(a);
			}

			return null;
		}

		internal CalviNixDock FindDockNamed(string name) {
			if (string.Equals(name, this.Name))
				return this;

			foreach (CalviNixDock child in CollectDocks(MiscHelper.MasterParent(this), typeof(CalviNixDock), null)) {
				if (string.Equals(name, child.Name))
					return child;
			}

			return null;
		}

		// Find the target dock when dragging with the mouse at the specified location
		// Returns the CalviNixDock if target is a visible dock or fill
		// Returns null otherwise, meaning that the draggee should not be docked
		internal object HitTestDock(Point screenPt, Control draggee) {
			object t = DockingTarget(screenPt, draggee);
			if(t is CalviNixDock)
				return t;
			else if(t == dockToNone) {
				if (!this.AllowFloat)
					return null;
				else
					return t;
			}
			else if(t is DockSlot) {
				// The result can be null when that wall is disabled. Callers then treat it as no
				// target.
				return this.GetOrCreateDock(t as DockSlot);
			}
			else
				return null;
		}

		// Returns the target CalviNixDock if it is a valid dock, 
		// one of the special internal docks, or the no-dock singleton
		private object DockingTarget(Point screenPt, Control draggee) {
			Control master = MiscHelper.MasterParent(this);
			if (master == null)
				return null;

			// Find toolbar or output
			DockLayoutState ctrlType;
			if(draggee is C1DockingTab)
				ctrlType = DockLayoutState.Ribbon;
			else if(draggee is C1ToolBar)
				ctrlType = DockLayoutState.Holder;
			else
				ctrlType = DockLayoutState.None;

			// Examine this secondary dock
			if (this.IsVisibleGetParent()) {
				// The dock running the drag is tested first, so it wins over overlapping docks. A
				// dock with no content yet accepts either kind.
				if (this.DockKindValue == ctrlType || this.DockKindValue == DockLayoutState.None)
					if (MatchScreen(master, this, screenPt))
						return this;
			}
		
			C1Stack dockstack = CollectDocks(master, typeof(CalviNixDock), null);
			for(int i = dockstack.Count - 1; i >= 0; i--)
			{
				CalviNixDock cDock = dockstack[i] as CalviNixDock;
				if(cDock != null && cDock.IsVisibleGetParent())
				{
					if(cDock.DockKindValue == ctrlType || cDock.DockKindValue == DockLayoutState.None)
						if (MatchScreen(master, cDock, screenPt))
							return cDock;
				}
				
				// Docks inside floating windows are candidates only for toolbars.
				if(cDock != null && cDock.FloatingWindows.Count > 0 && draggee is C1ToolBar)
				{
					C1Stack fstack;
					foreach (FloatingDockForm mform in cDock.FloatingWindows)
					{
						fstack = CollectDocks(mform, typeof(CalviNixDock), null);
						foreach (CalviNixDock c_Dock in fstack)
						{
							if (c_Dock.IsVisibleGetParent())
							{
								if(c_Dock.DockKindValue == ctrlType || c_Dock.DockKindValue == DockLayoutState.None)
									if (MatchScreen(mform, c_Dock, screenPt))
										return c_Dock;
							}
						}
						fstack.Clear();
					}
				}
			}
			dockstack.Clear();
			
			// Temporarily dockable CalviNixDock must be visible on the screen
			if (this.IsVisibleGetParent())
			{
				// Special internal docks
				foreach (object t in STATIC_AUTODOCKS)
				{
					DockSlot slot = t as DockSlot;
					// Floating slots take only docking tabs. The wall slots take toolbars and
					// other controls. dockToNone never matches here because MatchScreen has no
					// branch for it.
					if (slot != null && slot.Position <= D_FTOP && ctrlType == DockLayoutState.Ribbon && MatchScreen(master, t, screenPt))
						return t;
					else if (slot != null && slot.Position > D_FTOP && ctrlType != DockLayoutState.Ribbon && MatchScreen(master, t, screenPt))
						return t;
				}
			}
			
			// No wall found - return no-dock singleton
			return dockToNone;
		}

		// True if the dock and its hosting page are visible
		private bool IsVisibleGetParent() {
			// A dock on a hidden or unselected page is never a drop target.
			if (this.Parent is C1DockingTabPage) {
				C1DockingTabPage page = this.Parent as C1DockingTabPage;
				if (!page.TabVisible || !page.Visible || !page.IsSelected)
					return false;
			}
			if (this.Parent is C1OutPage) {
				C1OutPage outPage = this.Parent as C1OutPage;
				if (!outPage.EffectiveVisible || !outPage.Visible || !outPage.IsSelected)
					return false;
			}
			return this.Visible;
		}
		#endregion

		#region ** methods
		// Perform dock change
		private void DockChild(Control child, Point screenPt) {

			object target = HitTestDock(screenPt, child);

			// Drag hysteresis for the same child: when the target changes but the pointer is still
			// within about 2 px of the last docking point, nothing happens. The box is 4x4 centred
			// on the pointer, so for a pointer at (100,50) a last point from (98,48) to (101,51)
			// suppresses the move. This stops a child flipping between two targets on a boundary.
			if (child == this.tmpChildLast
				&& target != this.overDockLast) {

				//If the window exists, do not move it with each pass
				Rectangle rBounds = new Rectangle(screenPt, dragPointOffset);
				Size szTemp = dragPointOffset;
				rBounds.Offset(-szTemp.Width / 2, -szTemp.Height /2);
				if (rBounds.Contains(ptLastDockingPoint))
					return;
			}

			//If the target dock is disabled, do not dock
			if (target is CalviNixDock && !((CalviNixDock)target).Enabled)
				return;

			this.tmpChildLast = child;
			this.overDockLast = target;
			this.ptLastDockingPoint = screenPt;

			// Paired with the ResumeLayout at the end. The early returns above happen before this
			// call.
			if (Parent != null) {
				Parent.SuspendLayout();
			}

			// Float
			if (target == dockToNone && !(child.Parent is DockHost)) {
				Control childParent = child.Parent;

				if(child is C1DockingTab) {
					FloatingDockForm floatingForm = new FloatingDockForm((C1DockingTab) child, screenPt, this, false, default(Size), null);
					floatingForm.ShowNoActivate();
					floatingForm.Activate();
					DockingManagerRegistry.GetManagersForControl(this).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(floatingForm));
				}
				else {
					// Remove from CalviNixDock - next layout will hide old CalviNixDock
					childParent.Controls.Remove(child);
					childParent.Invalidate();

					Form currentForm = FindForm();
					CalviNixDock targetDockForFloating = commandDockMaster != null ? commandDockMaster : this;					

					// When the drag starts inside a floating form, the new host is owned by that
					// form's owner and is registered against the form's dock.
					if(currentForm is FloatingDockForm) {
						targetDockForFloating = ((FloatingDockForm) currentForm).DockHost;
						currentForm = currentForm.Owner;
					}

					DockHost ff = new DockHost(currentForm, screenPt, targetDockForFloating);

					ff.SuspendLayout();
					ff.Controls.Add(child);
					ff.ResumeLayout(false);
					ff.ShowWithoutActivate();

					// After showing the floating host, the owning form, or its MDI parent, is
					// activated again.
					if(currentForm != null && currentForm.IsMdiChild && currentForm.MdiParent != null) {
						currentForm.MdiParent.Activate();
					}
					else if (currentForm != null) {
						currentForm.Activate();
					}   
	 
					DockManagerInstance.Register(targetDockForFloating, ff);   
				}
			}
			// MoveChild: Move Child to another dock
			else if(target is CalviNixDock) {
				CalviNixDock cmdDock = target as CalviNixDock;
				// Find its screen dimensions
				Rectangle tr = cmdDock.Parent.RectangleToScreen(cmdDock.Bounds);

				// In order to be position to this dock, the move pt must
				// be located at *either* the horizontal or vertical axis of the dock
				if(cmdDock.Horizontal) {
					// The drop point is clamped 2 px inside the dock across its axis. For a
					// horizontal dock spanning y 100..140, a point at y=90 becomes y=102.
					if(screenPt.Y < tr.Top)
						screenPt.Y = tr.Top + 2;
					else if(screenPt.Y > tr.Bottom)
						screenPt.Y = tr.Bottom - 2;
				}
				else {
					if(screenPt.X < tr.Left)
						screenPt.X = tr.Left + 2;
					else if(screenPt.X > tr.Right)
						screenPt.X = tr.Right - 2;
				}

				bool bChildPositionAlreadyTempn = false;

				cmdDock.SuspendLayout();

				if(child.Parent != cmdDock) {
					// Remove from parent container - next layout will disinclude parent container
					if(child.Parent is DockHost) {
						DockHost parentAsForm = child.Parent as DockHost;
						parentAsForm.StopTimers();
						DockManagerInstance.Unregister(parentAsForm);
						// The child is removed before the host is disposed. Disposing a control
						// also disposes its children, so the order matters.
						parentAsForm.Controls.Remove(child);
						parentAsForm.Close();
						parentAsForm.Dispose();
					}
					else if(child.Parent is FloatingDockForm) {
						Control controlTabsForm = child.Parent;
						
						// A tab leaving a floating form is undocked and resized to half the target
						// dock.
						child.Dock = DockStyle.None;
						child.Size = new Size(cmdDock.Width / 2, cmdDock.Height / 2);
						// The same order applies here: detach first, then dispose, so the docking
						// tab survives.
						controlTabsForm.Controls.Remove(child);
						controlTabsForm.Dispose();
					}
					else {
						this.Controls.Remove(child);
						if(child is C1DockingTab) {
							child.Size = new Size(cmdDock.Width / 2, cmdDock.Height / 2);
						}
					}
					// A toolbar takes mouse capture again so the ongoing drag keeps receiving
					// mouse input after it changes parent.
					if(!(child is C1DockingTab))
						child.Capture = true;

					// Add child to new parent
					cmdDock.Controls.Add(child);
					bChildPositionAlreadyTempn = true;
				}
				// Update positioning
				bChildPositionAlreadyTempn |= cmdDock.TryAgainScreenMax(child, screenPt);

				cmdDock.ResumeLayout(true);
				
				// Make sure that we re-draw all the BORDERS at least
				if(bChildPositionAlreadyTempn)
					cmdDock.Invalidate();
			}
			// Outside all screens - move a floating child back into its dock
			else if (!ScreenContains(screenPt)) {
				Control childParent = child.Parent;
				DockHost commandDockForm = childParent as DockHost;
				if (commandDockForm != null)
				{
					C1Stack dkstack = CollectDocks(commandDockForm.CommandDock, typeof(CalviNixDock), null);
					if (dkstack.Count > 0)
					{
						CalviNixDock cDk = (CalviNixDock)dkstack.Top;
						
						commandDockForm.StopTimers();
						DockManagerInstance.Unregister(commandDockForm);
						childParent.Controls.Remove(child);
						commandDockForm.Close();
						commandDockForm.Dispose();
						child.Capture = true;
						cDk.Controls.Add(child);
					}
				}
			}
			if (Parent != null) {
				Parent.ResumeLayout();
			}
		}

		// True if point is contained in a screen
		private bool ScreenContains(Point screenPt) {
			foreach(Screen s in Screen.AllScreens) {
				if(s.WorkingArea.Contains(screenPt))
					return true;
			}
			return false;
		}

		// Position the child at the client point, clamped to non-negative coordinates
		private bool TryAgainScreenMax(Control child, Point screenPt) {
			Point ctrlPt = this.PointToClient(screenPt);
			// Negative client coordinates are clamped to 0, so a drop left of or above the dock
			// lands at its edge.
			ctrlPt.X = Math.Max(ctrlPt.X, 0);
			ctrlPt.Y = Math.Max(ctrlPt.Y, 0);
			return this.SetDragTarget(child, ctrlPt);
		}

		internal Point GetChildLocation(Control control) {
			// Before the LayoutEngine getter first runs, the control's own location is used.
			if (this.layoutEngine != null)
				return ((DockingLayoutEngine)this.layoutEngine).GetAnchorPoint(control);
			return control.Location;
		}

		internal Rectangle GetLayoutBounds(Size size) {
			DockingLayoutEngine engine = this.layoutEngine as DockingLayoutEngine;
			if (engine != null)
				return engine.FindFreeRectangle(size);
			// This is empty until the layout engine has been created.
			return Rectangle.Empty;
		}

		internal Size GetDefaultSize() {
			return new Size(32, 40);
		}

		#endregion


		/// <summary>
		/// Internally add a floating window to the list
		/// </summary>
		/// <param name="managedForm"></param>
		internal void RegisterFloatingWindow(FloatingDockForm managedForm) {
			this.managedFormList.Add(managedForm);
		}

		/// <summary>
		/// Internally remove a floating window from the list
		/// </summary>
		/// <param name="managedForm"></param>
		internal void UnregisterFloatingWindow(FloatingDockForm managedForm) {
			this.managedFormList.Remove(managedForm);
		}


		#endregion

		#region ** interface implementations
		float IOpacityControl.Factor {
			get { return this.scaleFactor; }
			set { this.scaleFactor = value; }
		}

		bool IDesignableContainer.AutoSize {
			get { return this.AutoSize; }
			set { this.AutoSize = value; }
		}

		int IDesignableContainer.ScrollPosition {
			get { return this.scrollPosition; }
			set { this.scrollPosition = value; }
		}

		Rectangle IDesignableContainer.ClientBounds {
			get { return this.ClientRectangle; }
		}

		Size IDesignableContainer.MinimumSize {
			get { return this.ClientSize; }
			set { this.ClientSize = value; }
		}

		Control.ControlCollection IDesignableContainer.ChildControls {
			get { return this.Controls; }
		}

		bool IDesignableContainer.DesignMode {
			get { return this.DesignMode; }
		}

		DockStyle IDesignableContainer.Dock {
			get { return this.Dock; }
			set { this.Dock = value; }
		}

		DockingStyle IDesignableContainer.DockingBehavior {
			get { return this.DockingStyle; }
		}

		bool IDesignableContainer.IsInitializing {
			get { return this.initializing; }
		}

		bool IDesignableContainer.HasDockingTabs {
			get { return this.HasDockingTabChild; }
		}

		Control IDesignableContainer.DragControl {
			get { return this.tmpCtrl; }
			set { this.tmpCtrl = value; }
		}

		Point IDesignableContainer.DragPoint {
			get { return this.tmpCtrlPt; }
			set { this.tmpCtrlPt = value; }
		}

		bool IDesignableContainer.IsResizingOrDocking {
			get { return this.suppressLayout || this.dockSet; }
		}

		Size IDesignableContainer.Extent {
			get { return this.Size; }
			set { this.Size = value; }
		}

		Form IDesignableContainer.GetOwnerForm() {
			return this.FindForm();
		}

		void IDesignableContainer.RefreshLayout() {
			this.UpdateZOrder();
		}
		#endregion

		/// <summary>
		/// Returns true if the dock is in design mode.
		/// </summary>
		internal bool IsInDesignMode
		{
			get { return this.DesignMode; }
		}
	}
}
