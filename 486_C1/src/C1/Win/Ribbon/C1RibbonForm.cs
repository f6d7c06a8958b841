/*
 * Turns a WinForms Form into a window that draws its own non-client frame and works with an
 * attached ribbon and status bar. It intercepts messages such as WM_NCCALCSIZE, WM_NCHITTEST and
 * WM_NCPAINT to size, hit-test and paint a custom caption, border and caption buttons.
 * UpdateWindowInfo reads the native window state and lays out the buttons. CalculateDecorations
 * turns that state and the RibbonStyle into top, bottom and side border sizes, which UpdateFrame,
 * UpdateRegion and PaintFrame then apply. SetBoundsCore, SetClientSizeCore and WmWindowPosChanged
 * write private Form fields through reflection so client size and restore bounds agree with the
 * custom borders, while one uint of bit flags holds most shared state and several paths defer work
 * until the form is visible. It also routes Alt, F10 and wheel input to the ribbon, shows a
 * maximized MDI child's title and buttons in the parent caption, and exposes the caption buttons
 * to UI Automation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using C1.Win.Accessibility;
using C1.Win.Accessibility.Items;
using C1.Win.Ribbon.Localization;
using C1.Win.Themes.Shared;
using C1.Win.Util;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// The <see cref="T:C1RibbonForm" /> component defines extended behavior for forms that contain a <see cref="T:C1Ribbon" />
	/// or <see cref="T:C1.Win.Ribbon.C1StatusBar" />.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true)]
	public class C1RibbonForm
		: Form, IRibbonFormHost, ISupportDpi, ISupportUia, ISupportUiaContainer, IC1ThemeControl
	{
		/// <summary>
		/// Private Control and Form members looked up once by reflection in the static constructor;
		/// each can be null when neither spelling exists, and CanUseFormInternals checks the fields
		/// before the sizing overrides write through them.
		/// </summary>
		private static readonly FieldInfo clientWidthField;
		private static readonly FieldInfo clientHeightField;
		private static readonly FieldInfo restoredWindowBoundsField;
		private static readonly FieldInfo restoredWindowBoundsSpecifiedField;
		private static readonly FieldInfo restoreBoundsField;
		private static readonly MethodInfo formCollectionAddMethod;
		/// <summary>
		/// Sections of Form's extended state vector telling whether the stored restore width or
		/// height was given as a client size; OnVisibleChanged and WmWindowPosChanged read them to
		/// decide whether borders must be added.
		/// </summary>
		private static readonly BitVector32.Section heightIsClientSizeSection;
		private static readonly BitVector32.Section widthIsClientSizeSection;
		private static readonly FieldInfo formStateExField;

		private SynchronizationContext syncContext;
		/// <summary>
		/// Drop-down containers registered with the form; WmActivateApp calls m_q on each one not
		/// yet disposed and empties the list when the application loses activation.
		/// </summary>
		internal List<DropDownContainer> ribbonChildren = new List<DropDownContainer>();
		/// <summary>
		/// Owns the shadow windows around the form; it is set to null only in Dispose.
		/// </summary>
		private RibbonShadowManager shadowManager;
		/// <summary>
		/// Caption button under the mouse (set by WmNcHitTest and UpdateHotButton), the one pressed
		/// in WmNcLButtonDown, and the one holding UI Automation focus; ButtonKind.None means no
		/// button.
		/// </summary>
		private ButtonKind hotButton;
		private ButtonKind pressedButton;
		private ButtonKind activeButton;
		private RibbonBase attachedRibbon;
		private StatusBarBase attachedStatusBar;
		/// <summary>
		/// Last active MDI child seen by OnMdiChildActivate; its Resize event stays subscribed
		/// while it is stored here.
		/// </summary>
		private Form activeMdiChild;
		private MdiClient mdiClient;
		/// <summary>
		/// Empty MenuStrip created by UpdateMdiMenuStrip and installed as MainMenuStrip for an MDI
		/// container with a ribbon or status bar; the form disposes it when it is no longer needed.
		/// </summary>
		private MenuStrip mdiMenuStrip;
		private Font captionFont;
		/// <summary>
		/// Bitmap of the form's own icon, refreshed by WmSetIcon and handed to the ribbon;
		/// mdiChildIcon belongs to the maximized child shown in the caption and is disposed
		/// whenever it is replaced or cleared.
		/// </summary>
		private Image formIcon;
		private Image mdiChildIcon;
		/// <summary>
		/// UTC ticks and screen point of the previous system-menu click seen by
		/// CheckIconDoubleClick; a time of 0 makes the next click start a new pair.
		/// </summary>
		private long lastClickTime;
		/// <summary>
		/// Window menu handle recorded in WmInitMenuPopup so WmUninitMenuPopup can recognize the
		/// same menu closing.
		/// </summary>
		private long systemMenuHandle;
		private Point lastClickPoint;
		/// <summary>
		/// Text of the maximized MDI child last shown in the caption; WmGetIcon compares against it
		/// to notice a title change.
		/// </summary>
		private string mdiChildText = string.Empty;
		/// <summary>
		/// Size of the window region UpdateRegion last installed; -1 forces the next call to
		/// rebuild it.
		/// </summary>
		private int regionWidth = -1;
		private int regionHeight = -1;
		private int mdiChildBorder = 4;
		/// <summary>
		/// Thickness of the custom frame in device pixels, set by CalculateDecorations and used by
		/// WM_NCCALCSIZE, SetBoundsCore and SetClientSizeCore; sideBorder applies to both the left
		/// and the right edge.
		/// </summary>
		private int topBorder;
		private int bottomBorder;
		private int sideBorder;
		/// <summary>
		/// Borders as last computed for the Normal state, and as computed by the initial pass in
		/// OnVisibleChanged; their difference corrects the saved restore bounds of a form first
		/// shown maximized or minimized.
		/// </summary>
		private int normalSideBorder;
		private int normalTopBorder;
		private int initialSideBorder;
		private int initialTopBorder;
		/// <summary>
		/// Window and client rectangles in screen coordinates from the last GetWindowInfo call;
		/// caption buttons, icons and title are laid out against windowRect.
		/// </summary>
		private Rectangle windowRect;
		private Rectangle clientRect;
		/// <summary>
		/// Size SetBoundsCore must use while HasBoundsOverride is set, filled in by
		/// WmWindowPosChanged from the restore bounds.
		/// </summary>
		private Rectangle boundsOverride;
		private RibbonStyle ribbonStyle;
		/// <summary>
		/// Window state and border style cached by UpdateWindowInfo from the native style bits;
		/// most layout code reads these instead of the WindowState and FormBorderStyle properties.
		/// </summary>
		private FormWindowState windowState;
		private FormBorderStyle borderStyle = FormBorderStyle.Sizable;
		/// <summary>
		/// Created on first use by StartAnimationTimer, reused afterwards, and disposed in Dispose.
		/// </summary>
		private System.Windows.Forms.Timer animationTimer;
		/// <summary>
		/// Set through IRibbonFormHost.gkrp together with IsActivationSuppressed; while true,
		/// OnDeactivate, WmNcActivate and WmNcPaint skip their deactivation work and
		/// UpdateWindowInfo leaves IsActive as it is.
		/// </summary>
		private bool popupActive;
		/// <summary>
		/// True between WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE; restoredDuringSizeMove records that
		/// UpdateWindowInfo saw the window leave Maximized during that drag.
		/// </summary>
		private bool inSizeMove;
		private bool restoredDuringSizeMove;
		/// <summary>
		/// Nesting depth of SuspendPainting; redraw is turned off on the first call only and turned
		/// back on when the depth returns to zero.
		/// </summary>
		private int paintSuspendCount;

		/// <summary>
		/// Bit masks for flags. Most have a wrapper property further down built on TestFlag and
		/// SetFlagValue; the shown, animating, MDI activating, repainting-buttons and
		/// suppress-child-frame bits are tested directly.
		/// </summary>
		private const uint FlagBackColorSet = 0x1u;
		private const uint FlagActive = 0x2u;
		private const uint FlagActivationSuppressed = 0x4u;
		private const uint FlagMdiChildActive = 0x8u;
		private const uint FlagDeactivating = 0x10u;
		private const uint FlagTitleDirty = 0x20u;
		private const uint FlagLayoutPending = 0x40u;
		private const uint FlagCustomFrame = 0x80u;
		private const uint FlagBoundsOverride = 0x100u;
		private const uint FlagResizeInProgress = 0x200u;
		private const uint FlagLayoutInProgress = 0x400u;
		/// <summary>
		/// Mirrors Visible, set in OnVisibleChanged; frame updates, redraws and shadows wait for
		/// it.
		/// </summary>
		private const uint FlagHandleReady = 0x800u;
		private const uint FlagClientSizeAdjusted = 0x1000u;
		private const uint FlagRegionDirty = 0x2000u;
		private const uint FlagRegionCompact = 0x4000u;
		private const uint FlagBorderStyleChanging = 0x8000u;
		/// <summary>
		/// Set through the host interface and consumed by WmWindowPosChanged, which clears it and
		/// calls PerformLayout.
		/// </summary>
		private const uint FlagUpdatePending = 0x10000u;
		private const uint FlagRecreatePending = 0x20000u;
		private const uint FlagRightToLeftLayout = 0x80000u;
		private const uint FlagMouseTracking = 0x100000u;
		private const uint FlagSizeRestoring = 0x200000u;
		private const uint FlagWasVisible = 0x400000u;
		private const uint FlagSuppressChildFrame = 0x1000000u;
		/// <summary>
		/// Set only around the synchronous WM_NCPAINT in RefreshButtonStates, so WmNcPaint skips
		/// its Invalidate(true) for that repaint.
		/// </summary>
		private const uint FlagRepaintingButtons = 0x2000000u;
		/// <summary>
		/// Set while WM_MDIACTIVATE is being processed; WmSysCommand refuses SC_MAXIMIZE during
		/// that time.
		/// </summary>
		private const uint FlagMdiActivating = 0x4000000u;
		/// <summary>
		/// Set while the restore animation timer runs; pending shadows are not shown until
		/// OnAnimationTimerTick clears it.
		/// </summary>
		private const uint FlagAnimating = 0x8000000u;
		/// <summary>
		/// Set in OnShown; UpdateRegion removes the region of a maximized window only once this bit
		/// is set.
		/// </summary>
		private const uint FlagShown = 0x10000000u;
		private const uint FlagMinimizedState = 0x20000000u;
		private const uint FlagShowDeferred = 0x40000000u;
		/// <summary>
		/// Set when SetBoundsCore used boundsOverride; WmWindowPosChanged, WmSize and WmSysCommand
		/// clear it.
		/// </summary>
		private const uint FlagBoundsRestoreNeeded = 0x80000000u;

		/// <summary>
		/// 66 is 0x42, FlagActive plus FlagLayoutPending: a new form counts as active and owes a
		/// frame update for the moment it first becomes visible.
		/// </summary>
		private uint flags = 66u;
		/// <summary>
		/// Helper objects created once in the constructor, each given this form; the caption
		/// buttons are disposed in Dispose.
		/// </summary>
		private readonly DpiMetrics dpiMetrics;
		private readonly IconLayout iconArea;
		private readonly FormIconButton iconPainter;
		private readonly CaptionButton helpButton;
		private readonly CaptionButton minimizeButton;
		private readonly CaptionButton maximizeButton;
		private readonly CaptionButton closeButton;
		private readonly MdiCaptionButton minimizeChildButton;
		private readonly MdiCaptionButton restoreChildButton;
		private readonly MdiCaptionButton closeChildButton;
		private readonly TitleText titleText;
		/// <summary>
		/// Font kept by ThemeChanged as the fallback when resolving a theme font; useBaseFont stays
		/// true until a theme is applied, so only the font in effect before theming is captured.
		/// </summary>
		private Font designFont;
		private bool useBaseFont = true;

		/// <summary>
		/// Resolves the private WinForms members once per process. Each field lookup tries the
		/// plain name first and the underscore-prefixed name second.
		/// </summary>
		static C1RibbonForm()
		{
			C1RibbonForm.clientWidthField = typeof(Control).GetField("clientWidth", BindingFlags.Instance | BindingFlags.NonPublic);
			if (C1RibbonForm.clientWidthField == null)
				C1RibbonForm.clientWidthField = typeof(Control).GetField("_clientWidth", BindingFlags.Instance | BindingFlags.NonPublic);
			C1RibbonForm.clientHeightField = typeof(Control).GetField("clientHeight", BindingFlags.Instance | BindingFlags.NonPublic);
			if (C1RibbonForm.clientHeightField == null)
				C1RibbonForm.clientHeightField = typeof(Control).GetField("_clientHeight", BindingFlags.Instance | BindingFlags.NonPublic);
			C1RibbonForm.restoredWindowBoundsField = typeof(Form).GetField("restoredWindowBounds", BindingFlags.Instance | BindingFlags.NonPublic);
			if (C1RibbonForm.restoredWindowBoundsField == null)
				C1RibbonForm.restoredWindowBoundsField = typeof(Form).GetField("_restoredWindowBounds", BindingFlags.Instance | BindingFlags.NonPublic);
			C1RibbonForm.restoredWindowBoundsSpecifiedField = typeof(Form).GetField("restoredWindowBoundsSpecified", BindingFlags.Instance | BindingFlags.NonPublic);
			if (C1RibbonForm.restoredWindowBoundsSpecifiedField == null)
				C1RibbonForm.restoredWindowBoundsSpecifiedField = typeof(Form).GetField("_restoredWindowBoundsSpecified", BindingFlags.Instance | BindingFlags.NonPublic);
			C1RibbonForm.restoreBoundsField = typeof(Form).GetField("restoreBounds", BindingFlags.Instance | BindingFlags.NonPublic);
			if (C1RibbonForm.restoreBoundsField == null)
				C1RibbonForm.restoreBoundsField = typeof(Form).GetField("_restoreBounds", BindingFlags.Instance | BindingFlags.NonPublic);
			C1RibbonForm.formStateExField = typeof(Form).GetField("formStateEx", BindingFlags.Instance | BindingFlags.NonPublic);
			if (C1RibbonForm.formStateExField == null)
				C1RibbonForm.formStateExField = typeof(Form).GetField("_formStateEx", BindingFlags.Instance | BindingFlags.NonPublic);
			C1RibbonForm.formCollectionAddMethod = typeof(FormCollection).GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic);
			// The two section values are static fields of Form, read once here and later used to
			// index the formStateEx BitVector32.
			FieldInfo fi = typeof(Form).GetField("FormStateExWindowBoundsHeightIsClientSize", BindingFlags.Static | BindingFlags.NonPublic);
			if (fi == null)
				fi = typeof(Form).GetField("s_formStateExWindowBoundsHeightIsClientSize", BindingFlags.Static | BindingFlags.NonPublic);
			C1RibbonForm.heightIsClientSizeSection = (BitVector32.Section)fi.GetValue(null);
			fi = typeof(Form).GetField("FormStateExWindowBoundsWidthIsClientSize", BindingFlags.Static | BindingFlags.NonPublic);
			if (fi == null)
				fi = typeof(Form).GetField("s_formStateExWindowBoundsWidthIsClientSize", BindingFlags.Static | BindingFlags.NonPublic);
			C1RibbonForm.widthIsClientSizeSection = (BitVector32.Section)fi.GetValue(null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1RibbonForm" />
		/// class.
		/// </summary>
		public C1RibbonForm()
		{
			// dpiMetrics is built before the caption helpers and seeded from GetDeviceDpi; because
			// GetDeviceDpi is virtual, a derived override runs here before the derived constructor
			// body.
			dpiMetrics = new DpiMetrics(this);
			LayoutFlags.m_e(true, false);
			dpiMetrics.m_a(GetDeviceDpi(), false);
			iconArea = new IconLayout(this);
			helpButton = new CaptionButton(this, ButtonKind.Help, "HelpFormButton");
			minimizeButton = new CaptionButton(this, ButtonKind.Minimize, "MinimizeButton");
			maximizeButton = new CaptionButton(this, ButtonKind.Maximize, "MaximizeButton");
			closeButton = new CaptionButton(this, ButtonKind.Close, "CloseButton");
			iconPainter = new FormIconButton(this);
			minimizeChildButton = new MdiCaptionButton(this, ButtonKind.MinimizeChild, "MinimizeChildButton");
			restoreChildButton = new MdiCaptionButton(this, ButtonKind.RestoreChild, "RestoreChildButton");
			closeChildButton = new MdiCaptionButton(this, ButtonKind.CloseChild, "CloseChildButton");
			titleText = new TitleText(this);
			// Written through base because the SizeGripStyle override ignores assignments.
			base.SizeGripStyle = SizeGripStyle.Hide;
			shadowManager = new RibbonShadowManager(this);
			// From the constructor this only records the flag and calls UpdateShadows, which hides
			// the shadows, because IsHandleReady is still false.
			CustomFrame = true;
			// IsHandleReady follows Visible, so a handle that already exists on a form not yet
			// shown is recorded as a pending recreation; OnVisibleChanged clears the mark once the
			// form is visible.
			if (!IsHandleReady && IsHandleCreated)
				IsRecreatePending = true;
			// Passing true makes even an explicitly set back color revert to the style's
			// FormBackground color.
			ApplyBackground(true);
		}

		/// <summary>
		/// True only when all six reflected fields were found. When false, SetBoundsCore and
		/// SetClientSizeCore fall back to base Form behavior, and OnVisibleChanged skips the
		/// restore-bounds correction.
		/// </summary>
		private static bool CanUseFormInternals
		{
			get
			{
				return clientWidthField != null &&
					clientHeightField != null &&
					restoredWindowBoundsField != null &&
					restoredWindowBoundsSpecifiedField != null &&
					restoreBoundsField != null &&
					formStateExField != null;
			}
		}

		#region Dispose

		/// <summary>
		/// Releases the resources used by the form.
		/// </summary>
		/// <param name="disposing">
		/// True to release both managed and unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// The field is cleared before the timer is disposed, so nothing afterwards reaches a
			// disposed timer through it.
			if (animationTimer != null)
			{
				System.Windows.Forms.Timer tmpTimer = animationTimer;
				animationTimer = null;
				tmpTimer.Dispose();
			}

			// Shadows are hidden even when disposing is false; the manager is released and dropped
			// only when disposing is true.
			if (shadowManager != null)
				shadowManager.HideShadows();

			// The active MDI child reference is dropped before base disposal.
			activeMdiChild = null;
			base.Dispose(disposing);
			if (disposing)
			{
				// The owned RibbonStyle and the captured design font are disposed only on explicit
				// disposal.
				ReleaseRibbonStyle();
				designFont?.Dispose();
				if (shadowManager != null)
				{
					shadowManager.ReleaseShadows();
					shadowManager = null;
				}

				// Caption buttons are disposed after base.Dispose, so messages handled while the
				// base disposes the window still find them alive.
				MinimizeButton?.Dispose();
				MaximizeButton?.Dispose();
				HelpButton?.Dispose();
				CloseButton?.Dispose();
				MinimizeChildButton?.Dispose();
				RestoreChildButton?.Dispose();
				CloseChildButton?.Dispose();
				// Uninitializes the cached UI Automation element created by WmGetObject, if one
				// exists.
				UiaItem.FindUiaItemInCache(this)?.Uninitialize();
			}
		}

		#endregion

		#region IRibbonFormHost

		/// <summary>
		/// Host callbacks used by the attached ribbon; these first four forward to
		/// ClickCaptionButton, which posts the matching WM_SYSCOMMAND to this window.
		/// </summary>
		void IRibbonFormHost.sfiv()
		{
			ClickCaptionButton(ButtonKind.Help);
		}

		void IRibbonFormHost.bbbw()
		{
			ClickCaptionButton(ButtonKind.Minimize);
		}

		void IRibbonFormHost.qudw()
		{
			ClickCaptionButton(ButtonKind.Maximize);
		}

		void IRibbonFormHost.qsov()
		{
			ClickCaptionButton(ButtonKind.Close);
		}

		/// <summary>
		/// Recomputes borders and reissues the frame only when the form is visible and not being
		/// disposed; otherwise nothing is done here.
		/// </summary>
		void IRibbonFormHost.vbhb()
		{
			if (IsHandleReady && !Disposing)
			{
				UpdateDecorations();
				UpdateFrame();
			}
		}

		/// <summary>
		/// These three act only while ShowsMdiChildMenu is true, because each MDI helper checks it
		/// before posting.
		/// </summary>
		void IRibbonFormHost.twyi()
		{
			MinimizeMdiChild();
		}

		void IRibbonFormHost.paun()
		{
			RestoreMdiChild();
		}

		void IRibbonFormHost.eevq()
		{
			CloseMdiChild();
		}

		/// <summary>
		/// Marks a ribbon popup as open or closed; while open, deactivation handling is skipped and
		/// UpdateWindowInfo keeps IsActive unchanged, so the caption keeps its active colors.
		/// </summary>
		void IRibbonFormHost.gkrp(bool active)
		{
			this.popupActive = active;
			IsActivationSuppressed = active;
		}

		/// <summary>
		/// Draws the caption button glyphs, shifting the caller's origin by the side and top
		/// borders first.
		/// </summary>
		void IRibbonFormHost.auau(Graphics g, int ox, int oy)
		{
			ox += sideBorder;
			oy += topBorder;

			HelpButton.DrawGlyph(g, ox, oy);
			MinimizeButton.DrawGlyph(g, ox, oy);
			MaximizeButton.DrawGlyph(g, ox, oy);
			CloseButton.DrawGlyph(g, ox, oy);

			// The MDI child buttons are drawn only while a maximized child is shown in this
			// caption.
			if (ShowsMdiChildMenu)
			{
				MinimizeChildButton.DrawGlyph(g, ox, oy);
				RestoreChildButton.DrawGlyph(g, ox, oy);
				CloseChildButton.DrawGlyph(g, ox, oy);
			}
		}

		bool IRibbonFormHost.p_bb
		{
			get { return IsBorderVisible; }
		}

		bool IRibbonFormHost.p_bc
		{
			get { return ShowsControlBox; }
		}

		bool IRibbonFormHost.p_bd
		{
			get { return CustomFrame; }
		}

		int IRibbonFormHost.qecu
		{
			get { return dpiMetrics.p_f; }
		}

		/// <summary>
		/// Before a handle exists the answer comes from the RightToLeftLayout and RightToLeft
		/// properties; afterwards from the flag UpdateWindowInfo derives from the window's
		/// WS_EX_LAYOUTRTL style.
		/// </summary>
		bool IRibbonFormHost.Rtl
		{
			get
			{
				if (IsHandleCreated)
					return IsRightToLeftLayout;
				return RightToLeftLayout && RightToLeft == RightToLeft.Yes;
			}
		}

		/// <summary>
		/// Clears IsClientSizeAdjusted, so the next UpdateDecorations takes new borders without
		/// resizing the window to keep the client size.
		/// </summary>
		void IRibbonFormHost.m_ch()
		{
			IsClientSizeAdjusted = false;
		}

		void IRibbonFormHost.m_ci()
		{
			IsUpdatePending = true;
		}

		/// <summary>
		/// Like the member above, but also pumps a synchronous paint; the pending layout itself
		/// runs on the next WM_WINDOWPOSCHANGED.
		/// </summary>
		void IRibbonFormHost.m_cj()
		{
			IsUpdatePending = true;
			this.Update();
		}

		bool IRibbonFormHost.p_e
		{
			get { return IsMdiChild; }
		}

		#endregion

		#region Dpi

		/// <summary>
		/// Raises the <see cref="Control.DpiChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnDpiChanged(DpiChangedEventArgs e)
		{
			// Order matters: the style is rescaled from the old to the new DPI through m_c,
			// dpiMetrics takes the new DPI, and only then are borders recomputed, because
			// CalculateDecorations converts style constants with LogicalToDeviceUnits.
			base.OnDpiChanged(e);
			this.RibbonStyle.m_c(e.DeviceDpiOld, e.DeviceDpiNew, this);
			this.dpiMetrics.m_a(e.DeviceDpiNew, false);
			CalculateDecorations(false);
		}

		/// <summary>
		/// Return the dpi (dots per inch) value of the device.
		/// </summary>
		/// <returns>The DPI (dots per inch) value of the device.</returns>
		protected virtual int GetDeviceDpi()
		{
			// Virtual so derived forms can supply another DPI; the constructor and ThemeChanged
			// call it.
			return this.DeviceDpi;
		}

		/// <summary>
		/// Returns the <see cref="C1.Framework.Thickness" /> value with logical values converted to device dependent values according to the current dpi.
		/// </summary>
		/// <remarks>
		/// All internal rendered values are based on 96 DPI as referenced unit.
		/// </remarks>
		/// <param name="left">Left padding logical size value.</param>
		/// <param name="top">Top padding logical size value.</param>
		/// <param name="right">Right padding logical size value.</param>
		/// <param name="bottom">Bottom padding logical size value.</param>
		/// <returns>A <see cref="C1.Framework.Thickness" />value with logical values converted to device dependent values according to the current dpi.</returns>
		public Thickness LogicalToDeviceUnits(int left, int top, int right, int bottom)
		{
			// Scales each side from 96-DPI units by the form's DeviceDpi; at 144 DPI, (4, 2, 4, 2)
			// becomes (6, 3, 6, 3).
			return new Thickness(
				base.LogicalToDeviceUnits(left),
				base.LogicalToDeviceUnits(top),
				base.LogicalToDeviceUnits(right),
				base.LogicalToDeviceUnits(bottom)
				);
		}

		/// <summary>
		/// Converts a <see cref="C1.Framework.Thickness" /> value with logical values to device dependent values according to the current dpi.
		/// </summary>
		/// <remarks>
		/// All internal rendered values are based on 96 DPI as referenced unit.
		/// </remarks>
		/// <param name="value">A <see cref="C1.Framework.Thickness" /> value with logical thickness dimensions.</param>
		/// <returns>A <see cref="C1.Framework.Thickness" /> value with logical values converted to device dependent values according to the current dpi.</returns>
		public Thickness LogicalToDeviceThickness(Thickness value)
		{
			return LogicalToDeviceUnits(value.Left, value.Top, value.Right, value.Bottom);
		}

		#endregion

		#region ISupportUia

		/// <summary>
		/// The form always reports itself as on-screen and as a UI Automation root with no parent.
		/// </summary>
		bool ISupportUia.IsOffscreen
		{
			get { return false; }
		}

		bool ISupportUia.Visible
		{
			get { return Visible; }
		}

		bool ISupportUia.Enabled
		{
			get { return Enabled; }
		}

		ISupportUia ISupportUia.Parent
		{
			get { return null; }
		}

		Point ISupportUia.Location
		{
			get { return Location; }
		}

		Size ISupportUia.Size
		{
			get { return Size; }
		}

		string ISupportUia.UiaName
		{
			get { return "RibbonForm"; }
		}

		event EventHandler ISupportUia.VisibleChanged
		{
			add { VisibleChanged += value; }
			remove { VisibleChanged -= value; }
		}

		event EventHandler ISupportUia.EnabledChanged
		{
			add { EnabledChanged += value; }
			remove { EnabledChanged -= value; }
		}

		/// <summary>
		/// Raised from SetBoundsCore after every bounds change with the old and new bounds; UI
		/// Automation subscribes through ISupportUia.BoundsChanged.
		/// </summary>
		internal event EventHandler<BoundsChangedEventArgs> ClientBoundsChanged;

		event EventHandler<BoundsChangedEventArgs> ISupportUia.BoundsChanged
		{
			add { ClientBoundsChanged += value; }
			remove { ClientBoundsChanged -= value; }
		}

		event EventHandler ISupportUia.GotFocus
		{
			add { GotFocus += value; }
			remove { GotFocus -= value; }
		}

		event EventHandler ISupportUia.LostFocus
		{
			add { LostFocus += value; }
			remove { LostFocus -= value; }
		}

		void ISupportUia.SetFocus()
		{
			Focus();
		}

		/// <summary>
		/// Builds a new list on each call with one UiaButton per visible caption button, in the
		/// order help, minimize, maximize, close, then the MDI child close, minimize and restore
		/// buttons; hidden buttons are left out.
		/// </summary>
		IEnumerable<UiaItem> ISupportUiaContainer.GetInnerItems(UiaItem owner)
		{
			List<UiaItem> items = new List<UiaItem>();

			if (HelpButton.Visible)
				items.Add(new UiaButton(HelpButton, HelpButton, owner));

			if (MinimizeButton.Visible)
				items.Add(new UiaButton(MinimizeButton, MinimizeButton, owner));

			if (MaximizeButton.Visible)
				items.Add(new UiaButton(MaximizeButton, MaximizeButton, owner));

			if (CloseButton.Visible)
				items.Add(new UiaButton(CloseButton, CloseButton, owner));

			if (CloseChildButton.Visible)
				items.Add(new UiaButton(CloseChildButton, CloseChildButton, owner));

			if (MinimizeChildButton.Visible)
				items.Add(new UiaButton(MinimizeChildButton, MinimizeChildButton, owner));

			if (RestoreChildButton.Visible)
				items.Add(new UiaButton(RestoreChildButton, RestoreChildButton, owner));

			return items;
		}

		#endregion

		#region Auto properties

		/// <summary>
		/// Gets the Ribbon attached to the current C1RibbonForm.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		public C1Ribbon Ribbon
		{
			// Null when nothing is attached or when the attached ribbon is a RibbonBase other than
			// C1Ribbon.
			get { return attachedRibbon as C1Ribbon; }
		}

		/// <summary>
		/// Gets the <see cref="C1StatusBar"/> attached to the current C1RibbonForm.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		public C1StatusBar StatusBar
		{
			get { return attachedStatusBar as C1StatusBar; }
		}

		#endregion

		#region Presentation

		/// <summary>
		/// Gets or sets the <see cref="T:System.Drawing.Font" /> that is used to display
		/// text in the title bar of the <see cref="T:C1RibbonForm" />.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RibbonForm.CaptionFont", "The Font that is used to display text in the title bar of the C1RibbonForm.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font CaptionFont
		{
			get
			{
				return captionFont;
			}

			set
			{
				// On change, redraws this frame, calls m_cc on the ribbon and redraws every MDI
				// child that is a C1RibbonForm; null is allowed and makes EffectiveCaptionFont
				// fall back to the style's title font.
				if (captionFont != value)
				{
					captionFont = value;
					RedrawFrame();
					if (attachedRibbon != null)
						attachedRibbon.m_cc();
					if (mdiClient != null)
						foreach (Form child in MdiChildren)
						{
							C1RibbonForm childForm = child as C1RibbonForm;
							if (childForm != null)
								childForm.RedrawFrame();
						}
				}
			}
		}

		/// <summary>
		/// Gets or sets the font of the text displayed by the form.
		/// </summary>
		public override Font Font
		{
			get { return base.Font; }
			set
			{
				// Font does not overload ==, so this is a reference check; an equal but different
				// Font instance still runs the full update.
				if (base.Font == value)
					return;

				// Layout and painting are suspended so the state refresh, border recomputation and
				// frame change all land before one repaint at ResumePainting.
				SuspendLayout();
				SuspendPainting();
				base.Font = value;
				UpdateWindowState();
				UpdateDecorations();
				UpdateFrame();
				ResumePainting();
				ResumeLayout(true);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Win.Ribbon.RibbonStyle"/> specifying properties to be applied to the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonStyle RibbonStyle
		{
			get
			{
				// Created on first read. ribbonStyle is assigned before the nested
				// this.RibbonStyle reads, so those reads return the new instance instead of
				// recursing; the style is scaled from the form's DPI to the same DPI and then
				// subscribed.
				if (ribbonStyle == null)
				{
					ribbonStyle = new RibbonStyle();
					ribbonStyle.BeginUpdate();
					ribbonStyle.m_d(this.RibbonStyle.p_a, this.RibbonStyle.p_b);
					ribbonStyle.m_c(DeviceDpi, DeviceDpi, this);
					ribbonStyle.EndUpdate();
					ribbonStyle.StyleChanged += OnRibbonStyleChanged;
				}
				return ribbonStyle;
			}

			set
			{
				// The form owns its style: assigning a different one disposes the previous style
				// through ReleaseRibbonStyle. After null is assigned, the next read creates a
				// default; OnRibbonStyleChanged runs immediately in both cases.
				if (ribbonStyle != value)
				{
					ReleaseRibbonStyle();
					ribbonStyle = value;
					if (value != null)
						ribbonStyle.StyleChanged += OnRibbonStyleChanged;
					OnRibbonStyleChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Every style change reapplies the background without designer notification.
		/// </summary>
		private void OnRibbonStyleChanged(object sender, EventArgs e)
		{
			ApplyBackground(false);
		}

		/// <summary>
		/// Gets or sets the background color for the <see cref="C1RibbonForm"/>.
		/// </summary>
		/// <remarks>Unlike the <see cref="Control.BackColor"/> property, the <b>BackgroundColor</b> property does not affect the background color of child controls.</remarks>
		[C1Category("Appearance")]
		[C1Description("C1RibbonForm.BackgroundColor", "The background color for the C1RibbonForm.")]
		public Color BackgroundColor
		{
			get { return base.BackColor; }
			set
			{
				// Only a real change marks the color as explicit; that mark keeps
				// ApplyBackground(false) from replacing it with the style color.
				if (base.BackColor != value)
				{
					base.BackColor = value;
					IsBackColorSet = true;
				}
			}
		}

		/// <summary>
		/// Gets whether the <see cref="BackgroundColor"/> property should be serialized.
		/// </summary>
		/// <returns>
		/// True if the background color was set explicitly.
		/// </returns>
		protected bool ShouldSerializeBackgroundColor()
		{
			return IsBackColorSet;
		}

		/// <summary>
		/// Resets the <see cref="BackgroundColor"/> property to the style's form background.
		/// </summary>
		protected void ResetBackgroundColor()
		{
			// Restores the style-derived color and clears the explicit mark so later style changes
			// update it again.
			base.BackColor = WinUtil.EnsureOpaque(RibbonStyle.ColorSet[StyleColor.FormBackground]);
			IsBackColorSet = false;
		}

		/// <summary>
		/// This property will have no affect on the <b>C1RibbonForm</b>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				// Unlike BackgroundColor, every assignment, even of the current value, marks the
				// color as explicit.
				base.BackColor = value;
				IsBackColorSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the border style of the form. When <see cref="System.Windows.Forms.FormBorderStyle.Fixed3D"/> is assigned,
		/// this property will automatically set itself as <see cref="System.Windows.Forms.FormBorderStyle.FixedSingle"/>.
		/// </summary>
		[DefaultValue(FormBorderStyle.Sizable)]
		public new FormBorderStyle FormBorderStyle
		{
			get
			{
				return base.FormBorderStyle;
			}

			set
			{
				// Fixed3D is stored as FixedSingle, so reading the property never returns Fixed3D;
				// OnStyleChanged applies the same mapping to changes that bypass this setter.
				if (value == FormBorderStyle.Fixed3D)
					value = FormBorderStyle.FixedSingle;
				base.FormBorderStyle = value;

				// With None nothing is recalculated here; for other styles borders are recomputed
				// only while IsBorderStyleChanging is clear.
				if (value == FormBorderStyle.None) return;
				if (!IsBorderStyleChanging) CalculateDecorations(false);
			}
		}

		/// <summary>
		/// Gets or sets the size of the border for a child <see cref="C1RibbonForm"/> that is contained in a MDI parent <see cref="C1RibbonForm"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1RibbonForm.MdiBorder", "The size of the border, if this form is a mdi child form.")]
		[DefaultValue(4)]
		public int MdiChildBorder
		{
			get
			{
				return mdiChildBorder;
			}

			set
			{
				// Applied through UpdateFrame, which waits until the form is visible.
				if (mdiChildBorder != value)
				{
					mdiChildBorder = value;
					UpdateFrame();
				}
			}
		}

		#endregion

		#region Additional properties

		internal bool ShowsMdiChildMenu
		{
			get
			{
				// True when the tracked child is maximized (IsMdiChildActive) and still WinForms'
				// active child, and either the form's own placeholder strip is MainMenuStrip or
				// there is no visible main menu strip.
				return (activeMdiChild != null) && IsMdiChildActive &&
					(ActiveMdiChild != null) &&
					((mdiMenuStrip != null) && (mdiMenuStrip == this.MainMenuStrip) ||
					((this.MainMenuStrip == null) || (!this.MainMenuStrip.Visible)));
			}
		}

		internal bool CustomFrame
		{
			get
			{
				return TestFlag(FlagCustomFrame);
			}
			set
			{
				// Client size is read before the flag flips, so it can be restored when the size
				// had been set as a client size.
				Size sz = this.ClientSize;
				// Nothing happens unless the value actually changed and a border is visible.
				if (SetFlagValue(FlagCustomFrame, value) && IsBorderVisible)
				{
					if (IsHandleReady)
					{
						// Borders are recomputed here only in the Normal state; other states get
						// them in WM_NCCALCSIZE.
						if (windowState == FormWindowState.Normal)
						{
							CalculateDecorations(false);
							if (IsClientSizeAdjusted)
								ClientSize = sz;
						}

						if (IsHandleCreated)
						{
							// After the frame change the maximized active child is re-maximized,
							// or, when no child is maximized, each minimized child is minimized
							// again through ShowWindow.
							bool maximizedChild = false;
							List<Form> minimizedChildren = new List<Form>();
							if (activeMdiChild != null && !activeMdiChild.IsDisposed)
							{
								if (IsMdiChildActive)
									maximizedChild = true;
								else
									foreach (Form child in base.MdiChildren)
										if (child != null && !child.IsDisposed && WinUtil.IsFormMinimized(child))
											minimizedChildren.Add(child);
							}

							if (activeMdiChild != null && !activeMdiChild.IsDisposed)
							{
								if (maximizedChild)
									Win32.ShowWindow(activeMdiChild.Handle, 3); // SW_MAXIMIZE
								else if (minimizedChildren.Count > 0)
								{
									for (int i = 0; i < minimizedChildren.Count; i++)
									{
										Form child = minimizedChildren[i];
										if (child != null && !child.IsDisposed)
											Win32.ShowWindow(child.Handle, 6); // SW_MINIMIZE
									}
								}
							}
						}
					}
					UpdateShadows();
				}
			}
		}

		internal Color GetCaptionColor(bool active)
		{
			return RibbonStyle.ColorSet[active ? StyleColor.FormTitleBarBorderActive : StyleColor.FormTitleBarBorderInactive];
		}

		private void UpdateShadows()
		{
			// Shadows exist only for a visible, top-level, Normal-state form with a custom frame
			// and border, outside design mode. If they are not on screen yet, the request is
			// parked in PendingUpdate and carried out by OnVisibleChanged, WmNcPaint or the
			// animation timer; otherwise they are recolored for the active state.
			if (CustomFrame && !DesignMode && TopLevel && windowState == FormWindowState.Normal && IsHandleReady && IsBorderVisible)
			{
				if (!shadowManager.IsShown)
				{
					shadowManager.PendingUpdate = true;
					return;
				}
				shadowManager.ApplyShadowColor(IsActive);
				Invalidate(true);
				return;
			}
			shadowManager.HideShadows();
		}

		internal bool IsBorderVisible
		{
			// False for FormBorderStyle.None and for a maximized MDI child, whose title is shown
			// in the parent's caption; both checks use the cached borderStyle and windowState.
			get { return borderStyle != FormBorderStyle.None && (windowState != FormWindowState.Maximized || !IsMdiChild); }
		}

		internal bool IsFixedBorder
		{
			// True only for the two sizable styles; WmNcHitTest returns resize codes along the
			// edge only when it holds.
			get { return borderStyle == FormBorderStyle.Sizable || borderStyle == FormBorderStyle.SizableToolWindow; }
		}

		internal bool HasRibbon
		{
			get { return attachedRibbon != null && attachedRibbon.Visible; }
		}

		internal bool IsRibbonDisabled
		{
			// A visible but disabled ribbon; the form then hit-tests and paints the caption
			// buttons itself.
			get { return HasRibbon && !attachedRibbon.Enabled && windowState != FormWindowState.Minimized; }
		}

		internal bool HasStatusBar
		{
			get { return attachedStatusBar != null && attachedStatusBar.Visible; }
		}

		internal bool ShowsControlBox
		{
			// MdiParent is read only for an MDI child; one without a ribbon shows its control box
			// only while it is the parent's active child.
			get { return IsBorderVisible && ControlBox && (HasRibbon || !IsMdiChild || MdiParent.ActiveMdiChild == this); }
		}

		internal bool ShowsFullTitleBar
		{
			// The form paints the whole title bar itself when no ribbon is visible, or when the
			// window is minimized.
			get { return IsBorderVisible && (!HasRibbon || CurrentWindowState == FormWindowState.Minimized); }
		}

		internal Font EffectiveCaptionFont
		{
			get
			{
				Font font = captionFont;
				if (font == null)
					font = RibbonStyle.FontSet[StyleFont.FormTitle].GetFont(SystemFonts.CaptionFont);
				return font;
			}
		}

		internal FormWindowState CurrentWindowState
		{
			get { return windowState; }
		}

		internal Image FormIconImage
		{
			get { return formIcon; }
		}

		internal Image MdiChildIconImage
		{
			get { return mdiChildIcon; }
		}

		/// <summary>
		/// Starts non-client mouse-leave tracking for the first hot button, unless a button is
		/// pressed; WmNcMouseLeave ends the tracking, and the flag avoids a new TrackMouseEvent
		/// call on every hit test.
		/// </summary>
		internal ButtonKind HotCaptionButton
		{
			get { return hotButton; }
			set
			{
				hotButton = value;
				if (!IsMouseTracking && pressedButton == ButtonKind.None && IsHandleCreated)
				{
					Win32.TRACKMOUSEEVENT track = Win32.TRACKMOUSEEVENT.CreateInitialized();
					track.dwFlags = 0x12; // TME_LEAVE | TME_NONCLIENT
					track.hwndTrack = Handle;
					Win32.TrackMouseEvent(ref track);
					IsMouseTracking = true;
				}
			}
		}

		internal ButtonKind PressedCaptionButton
		{
			get { return pressedButton; }
		}

		internal IconLayout IconArea
		{
			get { return iconArea; }
		}

		internal FormIconButton IconPainter
		{
			get { return iconPainter; }
		}

		internal new CaptionButton HelpButton
		{
			get { return helpButton; }
		}

		internal CaptionButton MinimizeButton
		{
			get { return minimizeButton; }
		}

		internal CaptionButton MaximizeButton
		{
			get { return maximizeButton; }
		}

		internal CaptionButton CloseButton
		{
			get { return closeButton; }
		}

		internal MdiCaptionButton MinimizeChildButton
		{
			get { return minimizeChildButton; }
		}

		internal MdiCaptionButton RestoreChildButton
		{
			get { return restoreChildButton; }
		}

		internal MdiCaptionButton CloseChildButton
		{
			get { return closeChildButton; }
		}

		internal TitleText TitleText
		{
			get { return titleText; }
		}

		/// <summary>
		/// Reads the window class style once a handle exists, otherwise the class style in
		/// CreateParams; a set CS_NOCLOSE bit, 512, means closing is not allowed.
		/// </summary>
		internal bool IsCloseAllowed
		{
			get
			{
				// GCL_STYLE, CS_NOCLOSE
				if (IsHandleCreated)
				{
					if ((Win32.GetClassLong(Handle, -26) & 512) == 512)
						return false;
				}
				else if ((CreateParams.ClassStyle & 512) == 512)
					return false;
				return true;
			}
		}

		#endregion

		#region Hidden properties

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoScroll
		{
			// Assignments to these hidden properties are ignored; the getters still report the
			// base values.
			get { return base.AutoScroll; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Size AutoScrollMargin
		{
			get { return base.AutoScrollMargin; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Size AutoScrollMinSize
		{
			get { return base.AutoScrollMinSize; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override Point AutoScrollOffset
		{
			get { return base.AutoScrollOffset; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Point AutoScrollPosition
		{
			get { return base.AutoScrollPosition; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new SizeGripStyle SizeGripStyle
		{
			get { return base.SizeGripStyle; }
			set { }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Update style of ribbon, separators, chevrons, menus, context menus, status bar, and form decorations of all child controls using a specific <see cref="ThemeColor"/> and <see cref="ThemeLightness"/>.
		/// </summary>
		/// <param name="themeColor">The theme color.</param>
		/// <param name="themeLightness">The theme lightness.</param>
		public void UpdateChildStyles(ThemeColor themeColor, ThemeLightness themeLightness)
		{
			// Updates the form's own style first, then walks the whole control tree and updates
			// every C1Ribbon and C1StatusBar found at any depth, including controls nested inside
			// them.
			this.RibbonStyle.Update(themeColor, themeLightness);
			foreach (Control child in this.Controls)
			{
				UpdateChildStyles(child, themeColor, themeLightness);
			}
		}

		private void UpdateChildStyles(Control parent, ThemeColor themeColor, ThemeLightness themeLightness)
		{
			C1Ribbon ribbon = parent as C1Ribbon;
			if (ribbon != null)
				ribbon.RibbonStyle.Update(themeColor, themeLightness);
			C1StatusBar statusBar = parent as C1StatusBar;
			if (statusBar != null)
				statusBar.RibbonStyle.Update(themeColor, themeLightness);
			foreach (Control child in parent.Controls)
			{
				UpdateChildStyles(child, themeColor, themeLightness);
			}
		}

		/// <summary>
		/// Suspends painting for the form and its descendants.
		/// </summary>
		/// <remarks>Call method <see cref="ResumePainting"/> to resume painting.</remarks>
		public void SuspendPainting()
		{
			// Nested calls only count; WM_SETREDRAW with FALSE is sent on the first. Example: two
			// SuspendPainting calls leave the count at 2, the first ResumePainting lowers it to 1,
			// and only the second turns redraw back on and invalidates the form and its children.
			if (paintSuspendCount > 0)
			{
				paintSuspendCount++;
				return;
			}
			paintSuspendCount = 1;
			// Without a handle only the count changes; a later ResumePainting with a handle still
			// sends the redraw-on message.
			if (IsHandleCreated)
				Win32.SendMessage(Handle, 0x000B, IntPtr.Zero, IntPtr.Zero); // WM_SETREDRAW
		}

		/// <summary>
		/// Resumes painting for the form and its descendants.
		/// </summary>
		public void ResumePainting()
		{
			if (paintSuspendCount > 1)
			{
				paintSuspendCount--;
				return;
			}
			// A ResumePainting with no matching SuspendPainting (count 0) does nothing.
			if (paintSuspendCount != 0)
			{
				paintSuspendCount = 0;
				if (IsHandleCreated)
				{
					Win32.SendMessage(Handle, 0x000B, new IntPtr(1), IntPtr.Zero); // WM_SETREDRAW
					Invalidate(true);
				}
			}
		}

		#endregion

		#region Flags

		internal bool IsBackColorSet
		{
			get { return TestFlag(FlagBackColorSet); }
			set { SetFlagValue(FlagBackColorSet, value); }
		}

		internal bool IsActive
		{
			get { return TestFlag(FlagActive); }
			set { SetFlagValue(FlagActive, value); }
		}

		/// <summary>
		/// Design mode always paints the active caption look.
		/// </summary>
		internal bool IsActiveOrDesign
		{
			get { return IsActive || DesignMode; }
		}

		internal bool IsActivationSuppressed
		{
			get { return TestFlag(FlagActivationSuppressed); }
			set { SetFlagValue(FlagActivationSuppressed, value); }
		}

		internal bool IsMdiChildActive
		{
			get { return TestFlag(FlagMdiChildActive); }
			set { SetFlagValue(FlagMdiChildActive, value); }
		}

		internal bool IsDeactivating
		{
			get { return TestFlag(FlagDeactivating); }
			set { SetFlagValue(FlagDeactivating, value); }
		}

		internal bool IsTitleDirty
		{
			get { return TestFlag(FlagTitleDirty); }
			set { SetFlagValue(FlagTitleDirty, value); }
		}

		internal bool IsLayoutPending
		{
			get { return TestFlag(FlagLayoutPending); }
			set { SetFlagValue(FlagLayoutPending, value); }
		}

		internal bool HasBoundsOverride
		{
			get { return TestFlag(FlagBoundsOverride); }
			set { SetFlagValue(FlagBoundsOverride, value); }
		}

		internal bool IsResizeInProgress
		{
			get { return TestFlag(FlagResizeInProgress); }
			set { SetFlagValue(FlagResizeInProgress, value); }
		}

		internal bool IsLayoutInProgress
		{
			get { return TestFlag(FlagLayoutInProgress); }
			set { SetFlagValue(FlagLayoutInProgress, value); }
		}

		internal bool IsHandleReady
		{
			get { return TestFlag(FlagHandleReady); }
			set { SetFlagValue(FlagHandleReady, value); }
		}

		internal bool IsClientSizeAdjusted
		{
			get { return TestFlag(FlagClientSizeAdjusted); }
			set { SetFlagValue(FlagClientSizeAdjusted, value); }
		}

		internal bool IsRegionDirty
		{
			get { return TestFlag(FlagRegionDirty); }
			set { SetFlagValue(FlagRegionDirty, value); }
		}

		internal bool IsRegionCompact
		{
			get { return TestFlag(FlagRegionCompact); }
			set { SetFlagValue(FlagRegionCompact, value); }
		}

		internal bool IsBorderStyleChanging
		{
			get { return TestFlag(FlagBorderStyleChanging); }
			set { SetFlagValue(FlagBorderStyleChanging, value); }
		}

		internal bool IsUpdatePending
		{
			get { return TestFlag(FlagUpdatePending); }
			set { SetFlagValue(FlagUpdatePending, value); }
		}

		internal bool IsRecreatePending
		{
			get { return TestFlag(FlagRecreatePending); }
			set { SetFlagValue(FlagRecreatePending, value); }
		}

		internal bool IsRightToLeftLayout
		{
			get { return TestFlag(FlagRightToLeftLayout); }
			set { SetFlagValue(FlagRightToLeftLayout, value); }
		}

		internal bool IsMouseTracking
		{
			get { return TestFlag(FlagMouseTracking); }
			set { SetFlagValue(FlagMouseTracking, value); }
		}

		internal bool IsSizeRestoring
		{
			get { return TestFlag(FlagSizeRestoring); }
			set { SetFlagValue(FlagSizeRestoring, value); }
		}

		internal bool WasVisible
		{
			get { return TestFlag(FlagWasVisible); }
			set { SetFlagValue(FlagWasVisible, value); }
		}

		internal bool IsMinimizedState
		{
			get { return TestFlag(FlagMinimizedState); }
			set { SetFlagValue(FlagMinimizedState, value); }
		}

		internal bool IsShowDeferred
		{
			get { return TestFlag(FlagShowDeferred); }
			set { SetFlagValue(FlagShowDeferred, value); }
		}

		internal bool IsBoundsRestoreNeeded
		{
			get { return TestFlag(FlagBoundsRestoreNeeded); }
			set { SetFlagValue(FlagBoundsRestoreNeeded, value); }
		}

		/// <summary>
		/// True only when every bit of the mask is set.
		/// </summary>
		internal bool TestFlag(uint flag)
		{
			return (flags & flag) == flag;
		}

		/// <summary>
		/// Returns whether the stored bits actually changed, which callers use to act only on
		/// transitions. With flags at 0x42, SetFlagValue(0x2, true) changes nothing and returns
		/// false, while SetFlagValue(0x80, true) makes flags 0xC2 and returns true.
		/// </summary>
		internal bool SetFlagValue(uint flag, bool newValue)
		{
			if (newValue)
			{
				if ((flags & flag) != flag)
				{
					this.flags |= flag;
					return true;
				}
			}
			else if ((flags & flag) != 0)
			{
				this.flags &= ~flag;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raises deactivation through OnDeactivate, which itself does little while deactivating or
		/// a popup is open, then calls m_bu(false) on a visible ribbon unless the form is minimized
		/// or a popup is open.
		/// </summary>
		internal void DeactivateRibbon()
		{
			this.OnDeactivate(EventArgs.Empty);
			if (HasRibbon && windowState != FormWindowState.Minimized && !this.popupActive)
				attachedRibbon.m_bu(false);
		}

		#endregion

		#region Attach / detach

		/// <summary>
		/// Attaches the specified <see cref="C1.Win.Ribbon.C1Ribbon"/> control to the form.
		/// </summary>
		/// <param name="ribbon">The control to be attached.</param>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AttachRibbon(C1Ribbon ribbon)
		{
			// Only the first ribbon is accepted; while one is attached, further calls are ignored.
			// Through m_bo the ribbon receives the form's activation, window state, border style,
			// icon (only when a control box is shown), title and caption button visibility and
			// enablement.
			if (attachedRibbon == null)
			{
				attachedRibbon = ribbon;
				UpdateMdiMenuStrip(false);
				Image icon = ShowsControlBox ? this.formIcon : null;
				attachedRibbon.m_bo(this, IsActive,
					CurrentWindowState,
					borderStyle,
					icon,
					TitleText.DocumentTitle,
					HelpButton.Visible,
					MinimizeButton.Visible,
					MinimizeButton.Enabled,
					MaximizeButton.Visible,
					MaximizeButton.Enabled,
					CloseButton.Visible,
					CloseButton.Enabled);
				// A maximized MDI child already shown in the caption is handed over as well.
				if ((activeMdiChild != null) && IsMdiChildActive)
				{
					attachedRibbon.m_bz(activeMdiChild);
				}
				// Window state is refreshed first so CalculateDecorations sees the current state,
				// and borders are recomputed before UpdateFrame triggers WM_NCCALCSIZE, which
				// reads them.
				UpdateWindowState();
				UpdateDecorations();
				UpdateFrame();
			}
		}

		/// <summary>
		/// Detaches the specified <see cref="C1.Win.Ribbon.C1Ribbon"/> control from the form.
		/// </summary>
		/// <param name="ribbon">The control to be detached.</param>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DetachRibbon(C1Ribbon ribbon)
		{
			// Ignored unless the argument is the attached ribbon; afterwards borders are
			// recomputed without the ribbon, which brings back the form's own title bar height.
			if (attachedRibbon == ribbon)
			{
				this.attachedRibbon.m_bp();
				attachedRibbon = null;
				UpdateMdiMenuStrip(false);
				UpdateWindowState();
				UpdateDecorations();
				UpdateFrame();
			}
		}

		#endregion

		#region Override methods

		/// <summary>
		/// Attaches automatically a Ribbon or StatusBar control to the current C1RibbonForm.
		/// </summary>
		/// <param name="e">
		/// Provides data for the <see cref="System.Windows.Forms.Control.ControlAdded" /> event.
		/// </param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Adopts the first ribbon and the first status bar added as direct children; a holder
			// control is unwrapped through IC1RibbonHolder or IC1StatusBarHolder, and the same
			// control is checked for both roles independently.
			base.OnControlAdded(e);
			bool adjustAfter = false;

			if (attachedRibbon == null)
			{
				Control tmpControl = e.Control;
				if (tmpControl is IC1RibbonHolder)
				{
					tmpControl = ((IC1RibbonHolder)tmpControl).GetRibbonControl();
				}
				if (tmpControl is RibbonBase)
				{
					attachedRibbon = (RibbonBase)tmpControl;
					UpdateMdiMenuStrip(false);

					Image icon = ShowsControlBox ? this.formIcon : null;
					attachedRibbon.m_bo(this,
						IsActive,
						CurrentWindowState,
						borderStyle,
						icon,
						TitleText.DocumentTitle,
						HelpButton.Visible,
						MinimizeButton.Visible,
						MinimizeButton.Enabled,
						MaximizeButton.Visible,
						MaximizeButton.Enabled,
						CloseButton.Visible,
						CloseButton.Enabled);
					if ((activeMdiChild != null) && IsMdiChildActive)
					{
						attachedRibbon.m_bz(activeMdiChild);
					}
					adjustAfter = true;
				}
			}
			if (attachedStatusBar == null)
			{
				Control tmpControl = e.Control;
				if (tmpControl is IC1StatusBarHolder)
				{
					tmpControl = ((IC1StatusBarHolder)tmpControl).GetStatusBarControl();
				}
				if (tmpControl is StatusBarBase)
				{
					attachedStatusBar = (StatusBarBase)tmpControl;
					UpdateMdiMenuStrip(false);

					attachedStatusBar.m_bo(this);
					adjustAfter = true;
				}
			}
			// The first MdiClient is tracked so C1RibbonForm children added to it take the style
			// background and so the placeholder menu strip can be installed.
			if (mdiClient == null && e.Control is MdiClient)
			{
				mdiClient = (MdiClient)e.Control;
				mdiClient.ControlAdded += OnMdiClientControlAdded;
				UpdateMdiMenuStrip(false);
			}
			// Window layout is refreshed once, after all checks, and only when something was
			// attached.
			if (adjustAfter)
			{
				UpdateWindowState();
				UpdateDecorations();
				UpdateFrame();
			}
		}

		/// <summary>
		/// Removes automatically a Ribbon or StatusBar control from the current C1RibbonForm.
		/// </summary>
		/// <param name="e">
		/// Provides data for the
		/// <see cref="System.Windows.Forms.Control.ControlRemoved" />
		/// event.
		/// </param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			bool adjustAfter = false;
			ISite ctrlSite = null;

			// Detaches the ribbon or status bar when the removed control is, or holds, the
			// attached one; the removed control's site is kept to detect a loading designer.
			if (attachedRibbon != null)
			{
				Control tmpControl = e.Control;
				if (tmpControl is IC1RibbonHolder)
				{
					tmpControl = ((IC1RibbonHolder)tmpControl).GetRibbonControl();
				}
				if (tmpControl == attachedRibbon)
				{
					ctrlSite = e.Control.Site;
					attachedRibbon.m_bp();
					attachedRibbon = null;
					UpdateMdiMenuStrip(false);
					adjustAfter = true;
				}
			}
			if (attachedStatusBar != null)
			{
				Control tmpControl = e.Control;
				if (tmpControl is IC1StatusBarHolder)
				{
					tmpControl = ((IC1StatusBarHolder)tmpControl).GetStatusBarControl();
				}
				if (tmpControl == attachedStatusBar)
				{
					ctrlSite = e.Control.Site;
					attachedStatusBar.m_bp();
					attachedStatusBar = null;
					UpdateMdiMenuStrip(false);
					adjustAfter = true;
				}
			}
			// The placeholder strip is released before mdiClient is cleared, because
			// UpdateMdiMenuStrip does nothing once mdiClient is null.
			if ((mdiClient != null) && (e.Control == mdiClient))
			{
				UpdateMdiMenuStrip(true);
				mdiClient.ControlAdded -= OnMdiClientControlAdded;
				mdiClient = null;
			}
			if (adjustAfter)
			{
				// While the designer host is still loading, the relayout is skipped.
				if (ctrlSite != null && ctrlSite.DesignMode)
				{
					IDesignerHost host = (IDesignerHost)ctrlSite.GetService(typeof(IDesignerHost));
					if (host != null && host.Loading)
						return;
				}

				UpdateWindowState();
				UpdateDecorations();
				UpdateFrame();
			}
		}

		/// <summary>
		/// MDI children that are C1RibbonForms take the style background, discarding an explicit
		/// back color with designer notification.
		/// </summary>
		private void OnMdiClientControlAdded(object sender, ControlEventArgs e)
		{
			C1RibbonForm form = (e.Control as C1RibbonForm);
			if (form != null)
				form.ApplyBackground(true);
		}

		/// <summary>
		/// Keeps an empty MenuStrip as MainMenuStrip for MDI containers. With an MDI client and an
		/// attached ribbon or status bar, a strip is created if needed and assigned only when no
		/// MainMenuStrip is set, outside design mode; otherwise, or when the MDI client is leaving,
		/// the strip is unassigned if still in use and disposed.
		/// </summary>
		private void UpdateMdiMenuStrip(bool removingMdiClient)
		{
			if (mdiClient == null)
			{
				return;
			}
			if (removingMdiClient || (attachedRibbon == null && attachedStatusBar == null))
			{
				if (mdiMenuStrip != null)
				{
					if (MainMenuStrip == mdiMenuStrip)
					{
						MainMenuStrip = null;
					}
					if (!mdiMenuStrip.IsDisposed)
					{
						mdiMenuStrip.Dispose();
					}
					mdiMenuStrip = null;
				}
			}
			else
			{
				if (!IsDisposed && (MainMenuStrip == null) && !DesignMode)
				{
					if (mdiMenuStrip == null || mdiMenuStrip.IsDisposed)
						mdiMenuStrip = new MenuStrip();
					MainMenuStrip = mdiMenuStrip;
				}
			}
		}

		/// <summary>
		/// Preprocesses keyboard messages before they are dispatched.
		/// </summary>
		/// <param name="m">
		/// The message to process.
		/// </param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		public override bool PreProcessMessage(ref Message m)
		{
			// Key tips are skipped while minimized; otherwise they get the first chance at the
			// message.
			if (windowState == FormWindowState.Minimized)
				return base.PreProcessMessage(ref m);

			return ProcessKeyTipKeys(ref m) || base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Previews a keyboard message.
		/// </summary>
		/// <param name="m">
		/// The message to process.
		/// </param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (windowState == FormWindowState.Minimized)
				return base.ProcessKeyPreview(ref m);
			return ProcessKeyTipKeys(ref m) || base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// Returns true only when it consumed the message. A key-down with Alt held, for any key
		/// except Alt itself (18 is the value of Keys.Menu), calls m_v on the key-tip controller;
		/// key-ups combine the key with the current modifiers and handle Alt, F10, Tab and Escape.
		/// </summary>
		private bool ProcessKeyTipKeys(ref Message m)
		{
			if (m.Msg == 0x0100 || m.Msg == 0x0104) // WM_KEYDOWN, WM_SYSKEYDOWN
			{
				if ((int)(long)m.WParam != 18 && (ModifierKeys & Keys.Alt) != 0)
				{
					KeyTipRibbon keyTipRibbon = attachedRibbon as KeyTipRibbon;
					if (keyTipRibbon != null)
						keyTipRibbon.p_ac.m_v();
				}
			}
			else if (m.Msg == 0x0101 || m.Msg == 0x0105) // WM_KEYUP, WM_SYSKEYUP
			{
				Keys key = (Keys)(int)(long)m.WParam | ModifierKeys;
				IRibbonControl ribbon = attachedRibbon as IRibbonControl;
				Control control = attachedRibbon as Control;
				// Focus handling applies only to a ribbon that is an IRibbonControl marked
				// Selectable; focus and releaseFocus say in which direction a key would move
				// focus.
				bool useFocus = ribbon != null && ribbon.Selectable && control != null;
				bool focus = useFocus && !control.Focused;
				bool releaseFocus = useFocus && control.Focused;

				// This branch also runs when no ribbon is attached, so a status bar still gets m_q
				// when Alt is released.
				if (attachedRibbon == null || attachedRibbon.SupportsKeyTips)
				{
					KeyTipRibbon keyTipRibbon = attachedRibbon as KeyTipRibbon;
					// Releasing Alt returns true only when the key-tip ribbon took it; inside a
					// terminal session that also needs CaptureAltKeyInTerminalSession.
					if (key == Keys.Menu)
					{
						bool extended = false;
						if (keyTipRibbon != null)
						{
							if (!SystemInformation.TerminalServerSession
								|| keyTipRibbon.CaptureAltKeyInTerminalSession)
							{
								keyTipRibbon.p_ac.hxd();
								extended = true;
							}
						}
						C1StatusBar statusBar = attachedStatusBar as C1StatusBar;
						if (statusBar != null)
							statusBar.m_q();

						return extended;
					}
					if (key == Keys.F10 && keyTipRibbon != null && keyTipRibbon.CaptureF10Key)
					{
						keyTipRibbon.p_ac.srl();
						return true;
					}
					// Any other key released with Alt held calls dcx on the controller; Tab
					// without Alt moves focus into an unfocused ribbon and is consumed.
					if ((key & Keys.Alt) != 0 && keyTipRibbon != null)
						keyTipRibbon.p_ac.dcx();
					else if (key == Keys.Tab && focus)
					{
						control.Focus();
						return true;
					}
				}
				else
				{
					// A ribbon without key tips is entered with Alt and left with Alt or Escape.
					if (attachedRibbon != null && !attachedRibbon.SupportsKeyTips && key == Keys.Menu && focus)
					{
						control.Focus();
						return true;
					}
					if (attachedRibbon != null && !attachedRibbon.SupportsKeyTips && (key == Keys.Menu || key == Keys.Escape) && releaseFocus)
					{
						ReleaseRibbonFocus(this, control);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Processes a command key.
		/// </summary>
		/// <param name="msg">
		/// The message to process.
		/// </param>
		/// <param name="keyData">
		/// The key to process.
		/// </param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Base handling wins; nothing else runs when it handled the key or the form is
			// minimized.
			bool handled = base.ProcessCmdKey(ref msg, keyData);
			if (handled || windowState == FormWindowState.Minimized)
				return handled;
			// Clipboard and undo shortcuts aimed at a TextBox whose Tag is an Element return false
			// here, leaving the text box to process them.
			if (keyData == (Keys.Control | Keys.C) || keyData == (Keys.Control | Keys.V) ||
				keyData == (Keys.Control | Keys.X) || keyData == (Keys.Control | Keys.A) ||
				keyData == (Keys.Control | Keys.Z))
			{
				IntPtr hwnd = Win32.GetFocus();
				if (hwnd != IntPtr.Zero)
				{
					TextBox tb = Control.FromHandle(hwnd) as TextBox;
					if (tb != null && (tb.Tag is Element))
					{
						return false;
					}
				}
			}

			C1Ribbon c1Ribbon = attachedRibbon as C1Ribbon;
			KeyTipRibbon keyTipRibbon = attachedRibbon as KeyTipRibbon;
			C1StatusBar statusBar = attachedStatusBar as C1StatusBar;
			Control control = attachedRibbon as Control;
			bool focus = control != null && control.Focused;
			if (keyTipRibbon == null || keyTipRibbon.SupportsKeyTips)
			{
				// Alt arrives here as Alt|Menu on WM_SYSKEYDOWN: it releases a focused ribbon or
				// else asks the key-tip controller through bcn, and the status bar always gets
				// m_p.
				if (keyData == (Keys.Alt | Keys.Menu) && msg.Msg == 0x0104) // WM_SYSKEYDOWN
				{
					if (focus)
					{
						ReleaseRibbonFocus(this, control);
						handled = true;
					}
					else if (keyTipRibbon != null)
					{
						if (keyTipRibbon.CaptureAltKeyInTerminalSession || !SystemInformation.TerminalServerSession)
						{
							handled = keyTipRibbon.p_ac.bcn();
						}
					}
					if (statusBar != null)
						statusBar.m_p();

					return handled;
				}
				if (keyData == Keys.Escape && focus)
				{
					ReleaseRibbonFocus(this, control);
					return true;
				}
				// F10 on WM_SYSKEYDOWN calls urh and is consumed only when neither c1Ribbon.m_bh
				// nor the status bar's m_t returns true.
				if (keyData == Keys.F10 && keyTipRibbon != null && keyTipRibbon.CaptureF10Key
					&& msg.Msg == 0x0104)
				{
					if (keyTipRibbon == null || !c1Ribbon.m_bh())
					{
						if (statusBar == null || !statusBar.m_t())
						{
							keyTipRibbon.p_ac.urh();
							return true;
						}
					}
				}
			}

			// Remaining shortcuts go to the ribbon and then to the status bar; a hit also calls
			// wkz on the key-tip controller.
			if (keyTipRibbon != null && c1Ribbon.m_bi(ref msg, keyData))
			{
				keyTipRibbon.p_ac.wkz();
				return true;
			}
			if (statusBar != null && statusBar.m_u(ref msg, keyData))
			{
				if (keyTipRibbon != null)
					keyTipRibbon.p_ac.wkz();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Moves focus forward from the ribbon, into nested containers and wrapping around; if no
		/// control can take it, ActiveControl is cleared.
		/// </summary>
		private void ReleaseRibbonFocus(Form form, Control control)
		{
			if (!form.SelectNextControl(control, true, true, false, true))
			{
				form.ActiveControl = null;
			}
		}

		/// <summary>
		/// Raises the <see cref="Form.Activated"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnActivated(EventArgs e)
		{
			// The status bar's m_q runs on activation when its p_c is true, unless Alt is held.
			C1StatusBar statusBar = attachedStatusBar as C1StatusBar;
			if (statusBar != null && statusBar.p_c && (ModifierKeys & Keys.Alt) != Keys.Alt)
			{
				statusBar.m_q();
			}

			// While DropDownContainer.p_b is set and the form is top-level, activation is
			// absorbed: shadows keep their color and the Activated event is not raised.
			if (DropDownContainer.p_b == null || !TopLevel)
			{
				if (shadowManager.IsShown)
				{
					shadowManager.ApplyShadowColor(true);
					// WM_NCPAINT is sent so the frame repaints in active colors at once.
					if (IsHandleCreated)
						Win32.SendMessage(this.Handle, 0x0085, 0, 0); // WM_NCPAINT
					Invalidate(true);
				}

				base.OnActivated(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Form.Deactivate"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnDeactivate(EventArgs e)
		{
			KeyTipRibbon keyTipRibbon = attachedRibbon as KeyTipRibbon;
			if (keyTipRibbon != null)
				keyTipRibbon.p_ac.m_v();
			// Key tips are dismissed through m_v in every case, but Deactivate is not raised while
			// UpdateRegion replaces the region (IsDeactivating) or a ribbon popup is open.
			if (!IsDeactivating && !this.popupActive)
			{
				if (shadowManager.IsShown)
				{
					shadowManager.ApplyShadowColor(false);
					if (IsHandleCreated)
						Win32.SendMessage(this.Handle, 0x0085, 0, 0); // WM_NCPAINT
					Invalidate(true);
				}

				base.OnDeactivate(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Form.MdiChildActivate"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnMdiChildActivate(EventArgs e)
		{
			// The Resize subscription follows the active child so OnActiveMdiChildResize can
			// notice maximize and restore.
			base.OnMdiChildActivate(e);
			Form tmpForm = activeMdiChild;
			bool tmpBool = IsMdiChildActive;
			activeMdiChild = base.ActiveMdiChild;
			if (activeMdiChild != tmpForm)
			{
				if (tmpForm != null)
				{
					tmpForm.Resize -= OnActiveMdiChildResize;
				}
				if (activeMdiChild != null)
				{
					activeMdiChild.Resize += OnActiveMdiChildResize;
				}
			}
			// IsMdiChildActive is rebuilt: it is true only for a maximized active child, which is
			// then attached to the caption; a child attached before is detached otherwise.
			IsMdiChildActive = false;
			if (activeMdiChild != null && WinUtil.IsFormMaximized(activeMdiChild))
			{
				IsMdiChildActive = true;
				AttachMdiChild();
				// WinUtil reports the child maximized while its WindowState still says Normal; the
				// child is then put through an explicit minimize and maximize.
				if (activeMdiChild.WindowState == FormWindowState.Normal)
				{
					Win32.ShowWindow(activeMdiChild.Handle, 6); // SW_MINIMIZE
					Win32.ShowWindow(activeMdiChild.Handle, 3); // SW_MAXIMIZE
				}
			}
			else if (tmpBool)
			{
				DetachMdiChild();
			}
		}

		/// <summary>
		/// Reacts only to transitions, attaching when the child becomes maximized and detaching
		/// when it stops being maximized, so repeated resizes in one state do nothing.
		/// </summary>
		private void OnActiveMdiChildResize(object sender, EventArgs e)
		{
			bool tmpBool = IsMdiChildActive;
			IsMdiChildActive = false;
			if (activeMdiChild != null && WinUtil.IsFormMaximized(activeMdiChild))
			{
				IsMdiChildActive = true;
				if (!tmpBool)
				{
					AttachMdiChild();
				}
			}
			else if (tmpBool)
			{
				DetachMdiChild();
			}
		}

		/// <summary>
		/// With a ribbon the child is handed over through m_bz; without one, borders are
		/// recomputed, now including the MDI title height since ShowsMdiChildMenu holds, and the
		/// frame is reissued.
		/// </summary>
		private void AttachMdiChild()
		{
			if (attachedRibbon != null)
			{
				attachedRibbon.m_bz(activeMdiChild);
			}
			else
			{
				CalculateDecorations(false);
				UpdateFrame();
			}
			// The child's text becomes the app-title part of the caption, and IsTitleDirty is
			// cleared because the caption now matches it.
			mdiChildText = activeMdiChild.Text;
			TitleText.AppTitle = mdiChildText;
			TitleText.IncludeAppTitle = true;
			IsTitleDirty = false;
			// The previous child icon bitmap is disposed before being replaced; IconPainter
			// receives the native handle while a bitmap copy is kept for painting.
			if (activeMdiChild.Icon != null)
			{
				mdiChildIcon?.Dispose();
				IconPainter.Handle = activeMdiChild.Icon.Handle;
				mdiChildIcon = activeMdiChild.Icon.ToBitmap();
			}
			else
			{
				mdiChildIcon?.Dispose();
				mdiChildIcon = null;
			}
			// When this maximized form and the child disagree on RightToLeftLayout, the window is
			// restored and maximized again so its frame is rebuilt.
			if (windowState == FormWindowState.Maximized && IsHandleCreated && activeMdiChild.RightToLeftLayout != RightToLeftLayout)
			{
				Win32.ShowWindow(Handle, 1); // SW_SHOWNORMAL
				Win32.ShowWindow(Handle, 3); // SW_MAXIMIZE
			}
		}

		/// <summary>
		/// Reverses AttachMdiChild: m_ca on the ribbon or a border recalculation, then the child
		/// icon and title are cleared.
		/// </summary>
		private void DetachMdiChild()
		{
			if (attachedRibbon != null)
			{
				attachedRibbon.m_ca();
			}
			else
			{
				CalculateDecorations(false);
			}
			mdiChildIcon?.Dispose();
			mdiChildIcon = null;
			TitleText.IncludeAppTitle = false;
			mdiChildText = string.Empty;
			IsTitleDirty = false;
		}

		/// <summary>
		/// Arranges the multiple-document interface (MDI) child forms within the MDI parent form.
		/// </summary>
		/// <param name="value">
		/// The layout of the MDI child forms.
		/// </param>
		public new void LayoutMdi(MdiLayout value)
		{
			// After arranging, a WM_SIZE with zero parameters is sent to the MDI client so it
			// processes a size change.
			base.LayoutMdi(value);
			if (mdiClient != null && mdiClient.IsHandleCreated)
				Win32.SendMessage(mdiClient.Handle, 0x0005, IntPtr.Zero, IntPtr.Zero); // WM_SIZE
		}

		/// <summary>
		/// Creates the handle for the form.
		/// </summary>
		protected override void CreateHandle()
		{
			// ActiveRibbonForm and IsLoaded live in RibbonUtil, so creation runs under its
			// SyncRoot lock. While base.CreateHandle runs, WmMdiActivate sees this form as
			// ActiveRibbonForm, swallows WM_MDIACTIVATE and sets IsLoaded; the finally block
			// records that and clears the marker even if creation throws.
			bool postMdiActivate = false;
			RibbonUtil.ApplyHorizontalGap(19);
			lock (RibbonUtil.SyncRoot)
			{
				RibbonUtil.ApplyVerticalGap(19);
				// A disposed form does not create a handle.
				if (!IsDisposed)
				{
					RibbonUtil.ActiveRibbonForm = this;
					RibbonUtil.IsLoaded = false;
					try
					{
						base.CreateHandle();
					}
					finally
					{
						postMdiActivate = RibbonUtil.IsLoaded;
						RibbonUtil.ActiveRibbonForm = null;
					}
				}
			}
			RibbonUtil.ApplyBorderSize(19);
			if (base.IsHandleCreated)
			{
				// A show deferred until a handle existed is carried out now.
				if (IsShowDeferred)
				{
					IsShowDeferred = false;
					this.Visible = true;
				}
				// The swallowed activation is replayed by posting WM_MDIACTIVATE to itself, so it
				// is handled after creation has finished.
				if (postMdiActivate)
				{
					IntPtr hwnd = Handle;
					Win32.PostMessage(hwnd, 0x0222, IntPtr.Zero, hwnd); // WM_MDIACTIVATE
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.HandleCreated"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnHandleCreated(EventArgs e)
		{
			// Captures the creating thread's synchronization context; OnHandleDestroyed clears it.
			this.syncContext = SynchronizationContext.Current;

			// DisableProcessWindowsGhosting affects the whole process, not just this form.
			if (WinUtil.IsWindowsXpOrLater)
			{
				Win32.DisableProcessWindowsGhosting();
			}

			base.OnHandleCreated(e);
			// Cached state, rectangles and button layout are read from the new handle before the
			// region is built from them.
			UpdateWindowInfo(Handle);
			UpdateRegion(false);
		}

		/// <summary>
		/// Raises the <see cref="Control.HandleDestroyed"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			this.syncContext = null;
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Raises the <see cref="Form.Shown"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnShown(EventArgs e)
		{
			// FlagShown is set before base.OnShown, and a form shown maximized then has its region
			// removed by UpdateRegion.
			SetFlagValue(FlagShown, true);
			base.OnShown(e);
			if (WindowState == FormWindowState.Maximized)
			{
				UpdateRegion(false);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.VisibleChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (IsDisposed)
				return;
			bool visible = Visible;
			// IsHandleReady tracks visibility; WasVisible stays true once the form has been
			// visible.
			IsHandleReady = visible;
			WasVisible |= visible;
			// Applies a frame update that UpdateFrame postponed (IsLayoutPending) while the form
			// was hidden.
			if (visible && IsBorderVisible && IsLayoutPending)
			{
				if (!DesignMode)
				{
					if (windowState == FormWindowState.Normal)
					{
						UpdateDecorations();
					}
					else if (CanUseFormInternals)
					{
						// A form first shown maximized or minimized never computed Normal borders,
						// so the initial pass computes them and the difference is added to the
						// restore bounds. Example: initialTopBorder 30 against normalTopBorder 0
						// gives deltaHeight 30, so a restore height of 400 becomes 430.
						CalculateDecorations(true);
						int deltaWidth = initialSideBorder - normalSideBorder;
						int deltaHeight = initialTopBorder - normalTopBorder;
						if (deltaWidth != 0 || deltaHeight != 0)
						{
							normalSideBorder = initialSideBorder;
							normalTopBorder = initialTopBorder;
							Rectangle size = (Rectangle)C1RibbonForm.restoreBoundsField.GetValue(this);
							size.Width += deltaWidth;
							size.Height += deltaHeight;
							C1RibbonForm.restoreBoundsField.SetValue(this, size);
							// Restored window bounds change only if a size was specified, and only
							// in the dimensions Form stores as window size rather than client
							// size.
							if (((BoundsSpecified)restoredWindowBoundsSpecifiedField.GetValue(this) & BoundsSpecified.Size) != 0)
							{
								size = (Rectangle)restoredWindowBoundsField.GetValue(this);
								BitVector32 formState = (BitVector32)formStateExField.GetValue(this);
								if (formState[widthIsClientSizeSection] == 0)
									size.Width += deltaWidth;
								if (formState[heightIsClientSizeSection] == 0)
									size.Height += deltaHeight;
								restoredWindowBoundsField.SetValue(this, size);
							}
						}
					}
				}
				// An MDI child skips the frame update while its C1RibbonForm parent has
				// FlagSuppressChildFrame set.
				if (!IsMdiChild)
				{
					UpdateFrame();
				}
				else
				{
					C1RibbonForm mdiParent = MdiParent as C1RibbonForm;
					if (mdiParent == null || !mdiParent.TestFlag(FlagSuppressChildFrame))
						UpdateFrame();
				}
			}

			base.OnVisibleChanged(e);
			// The hot caption button is cleared directly so a hover state does not survive hiding
			// and showing.
			hotButton = ButtonKind.None;
			if (visible && IsRecreatePending)
				IsRecreatePending = false;

			// When UpdateShadows has just parked a request (PendingUpdate went from false to true)
			// and no restore animation runs, shadows are shown now and owned forms are brought to
			// the front afterwards.
			bool pendingBefore = this.shadowManager.PendingUpdate;
			UpdateShadows();

			if (!pendingBefore && shadowManager.PendingUpdate && !TestFlag(FlagAnimating))
			{
				shadowManager.ShowShadows(IsActive);
				WinUtil.BringFormsToFront(OwnedForms);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.Resize"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnResize(EventArgs e)
		{
			// Visible shadows follow the new bounds before Resize handlers run.
			if (this.shadowManager.IsShown)
			{
				this.shadowManager.UpdateShadowBounds();
				this.shadowManager.ApplyShadowColor(IsActive);
			}
			base.OnResize(e);
			if (IsHandleCreated)
			{
				UpdateWindowInfo(Handle);
				// Shadows exist only in the Normal state; returning to Normal asks UpdateShadows
				// to show them again.
				if (windowState != FormWindowState.Normal)
				{
					this.shadowManager.HideShadows();
				}
				else if (!this.shadowManager.IsShown)
				{
					UpdateShadows();
				}
				// In a right-to-left layout the hot button is re-evaluated against the freshly
				// laid-out buttons whenever the form paints them itself.
				if (IsRightToLeftLayout)
				{
					if (ShowsFullTitleBar || IsRibbonDisabled)
					{
						UpdateHotButton();
					}
				}
				UpdateRegion(false);
			}
		}

		/// <summary>
		/// Raises the <see cref="Form.RightToLeftLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnRightToLeftLayoutChanged(EventArgs e)
		{
			base.OnRightToLeftLayoutChanged(e);
			// Mirroring needs both RightToLeft Yes and RightToLeftLayout set, so each change
			// handler checks the other property.
			if (RightToLeft == RightToLeft.Yes && IsHandleCreated)
			{
				UpdateRightToLeftLayout();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			if (RightToLeftLayout && IsHandleCreated)
			{
				UpdateRightToLeftLayout();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.StyleChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnStyleChanged(EventArgs e)
		{
			base.OnStyleChanged(e);
			// Keeps the shadow windows' opacity in step with the form after a style change.
			this.shadowManager.SyncOpacity();
			// The setter stores FixedSingle, so this pass ends here.
			if (FormBorderStyle == FormBorderStyle.Fixed3D)
			{
				FormBorderStyle = FormBorderStyle.FixedSingle;
				return;
			}
			// Hot button and frame are refreshed only when UpdateWindowInfo reports a layout
			// change and the form paints its own buttons.
			if (IsHandleCreated && UpdateWindowInfo(Handle))
			{
				if (ShowsFullTitleBar || IsRibbonDisabled)
				{
					UpdateHotButton();
					RedrawFrame();
				}
			}
		}

		/// <summary>
		/// Performs the work of setting the specified bounds of this control.
		/// </summary>
		/// <param name="x">
		/// The new left coordinate.
		/// </param>
		/// <param name="y">
		/// The new top coordinate.
		/// </param>
		/// <param name="width">
		/// The new width.
		/// </param>
		/// <param name="height">
		/// The new height.
		/// </param>
		/// <param name="specified">
		/// The bounds to use.
		/// </param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Custom sizing runs only when a border is visible, a size is being set and the
			// private fields are reachable; otherwise base handles the call.
			Rectangle oldBounds = this.Bounds;
			if (!IsBorderVisible || (specified & BoundsSpecified.Size) == 0 || !CanUseFormInternals)
			{
				base.SetBoundsCore(x, y, width, height, specified);
			}
			else
			{
				// After the base call, Control's private client width and height are overwritten
				// with the window size minus the custom borders. Example: 800 x 600 with side 4,
				// top 34 and bottom 4 gives a client size of 792 x 562.
				UpdateWindowState();
				CalculateDecorations(false);
				// While WmWindowPosChanged has an override active, the caller's size is replaced
				// by it and IsBoundsRestoreNeeded is set for the messages that follow.
				if (HasBoundsOverride)
				{
					width = this.boundsOverride.Width;
					height = this.boundsOverride.Height;
					IsBoundsRestoreNeeded = true;
				}
				base.SetBoundsCore(x, y, width, height, specified);
				width -= this.sideBorder * 2;
				height -= this.topBorder + this.bottomBorder;
				C1RibbonForm.clientWidthField.SetValue(this, width);
				C1RibbonForm.clientHeightField.SetValue(this, height);
				this.OnClientSizeChanged(EventArgs.Empty);
				// The size was given as window size, so later border changes may alter the client
				// size.
				IsClientSizeAdjusted = false;
			}

			// Raised on every call, including the base-only path.
			ClientBoundsChanged?.Invoke(this, new BoundsChangedEventArgs(oldBounds, this.Bounds));
		}

		/// <summary>
		/// Sets the size of the client area of the form.
		/// </summary>
		/// <param name="x">
		/// The client area width.
		/// </param>
		/// <param name="y">
		/// The client area height.
		/// </param>
		protected override void SetClientSizeCore(int x, int y)
		{
			if (!IsBorderVisible || !CanUseFormInternals)
			{
				base.SetClientSizeCore(x, y);
				return;
			}
			UpdateWindowState();
			CalculateDecorations(false);
			// Inverse of SetBoundsCore: a client size of 792 x 562 with side 4, top 34 and bottom
			// 4 becomes a window of 800 x 600, and the requested client size is stored as given.
			int width = x + this.sideBorder * 2;
			int height = y + this.topBorder + this.bottomBorder;
			base.SetBoundsCore(Left, Top, width, height, BoundsSpecified.Size);
			C1RibbonForm.clientWidthField.SetValue(this, x);
			C1RibbonForm.clientHeightField.SetValue(this, y);
			this.OnClientSizeChanged(EventArgs.Empty);
			// Marks the size as client-based, so UpdateDecorations resizes the window to keep this
			// client size when borders change.
			IsClientSizeAdjusted = true;
		}

		/// <summary>
		/// Scales the form.
		/// </summary>
		/// <param name="factor">
		/// SizeF
		/// </param>
		/// <param name="specified">
		/// BoundsSpecified
		/// </param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// Borders are updated before scaling; IsClientSizeAdjusted is saved and restored
			// around base scaling because SetBoundsCore clears it.
			if (!DesignMode && IsBorderVisible)
			{
				UpdateDecorations();
			}
			bool adjustSize = IsClientSizeAdjusted;
			base.ScaleControl(factor, specified);
			IsClientSizeAdjusted = adjustSize;
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which the form can be fitted.
		/// </summary>
		/// <param name="proposedSize">
		/// The custom-sized area for the form.
		/// </param>
		/// <returns>
		/// The preferred size.
		/// </returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// A form whose first control is a HoverHost always prefers 300 x 300.
			if (Controls.Count > 0 && Controls[0] is HoverHost)
			{
				return new Size(300, 300);
			}

			Size size = base.GetPreferredSize(proposedSize);
			// Extra height taken from dpiMetrics is added for a visible ribbon and for a visible
			// status bar.
			if (HasRibbon)
			{
				size.Height += dpiMetrics.p_d - dpiMetrics.p_c;
			}
			if (HasStatusBar)
			{
				size.Height += dpiMetrics.p_e - dpiMetrics.p_f;
			}
			return size;
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseWheel"/> event.
		/// </summary>
		/// <param name="e">
		/// The event data.
		/// </param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			HandledMouseEventArgs h = e as HandledMouseEventArgs;
			// Wheel handling over the ribbon applies only to a C1Ribbon, while
			// DropDownContainer.p_b is null and no earlier handler marked the event handled.
			if (DropDownContainer.p_b == null && attachedRibbon is C1Ribbon)
			{
				if (h == null || h.Handled == false)
				{
					C1Ribbon ribbon = (C1Ribbon)attachedRibbon;
					Control ctrl = WinUtil.GetDeepestActiveControl(this);
					// A text box hosted directly on the ribbon swallows the wheel without
					// switching tabs.
					if (ctrl is TextBox && ribbon == ctrl.Parent)
					{
						if (h != null)
							h.Handled = true;
						return;
					}
					if (ribbon.Visible && !ribbon.HideTabHeaderRow)
					{
						// With the cursor over the ribbon and its tab row shown, key tips are
						// refreshed through utv and m_bg gets true for a wheel turned toward the
						// user (negative Delta).
						if (RectangleToScreen(ribbon.Bounds).Contains(Cursor.Position))
						{
							KeyTipRibbon keyTipRibbon = ribbon;
							if (keyTipRibbon != null)
								keyTipRibbon.p_ac.utv();
							ribbon.m_bg(e.Delta < 0, false);
							if (h != null)
								h.Handled = true;
						}
					}
				}
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Design mode always uses 4; otherwise MdiChildBorder with a floor of 1, so 0 or negative
		/// values become 1.
		/// </summary>
		private int GetMdiChildBorder()
		{
			if (DesignMode)
			{
				return 4;
			}
			return Math.Max(1, MdiChildBorder);
		}

		/// <summary>
		/// Each MDI helper posts WM_SYSCOMMAND to the active child with the cursor packed as y in
		/// the high word and x in the low word, so (100, 200) becomes 0x00C80064; nothing is sent
		/// unless the child is shown in the caption.
		/// </summary>
		private void MinimizeMdiChild()
		{
			if (ShowsMdiChildMenu)
			{
				Point p = Control.MousePosition;
				Win32.PostMessage(activeMdiChild.Handle, 0x0112, new IntPtr(0xF020), new IntPtr(p.Y << 16 | p.X)); // WM_SYSCOMMAND, SC_MINIMIZE
			}
		}

		private void RestoreMdiChild()
		{
			if (ShowsMdiChildMenu)
			{
				Point p = Control.MousePosition;
				Win32.PostMessage(activeMdiChild.Handle, 0x0112, new IntPtr(0xF120), new IntPtr(p.Y << 16 | p.X)); // WM_SYSCOMMAND, SC_RESTORE
				// Restoring also makes the child the parent's active control.
				this.ActiveControl = activeMdiChild;
			}
		}

		private void CloseMdiChild()
		{
			if (ShowsMdiChildMenu)
			{
				Point p = Control.MousePosition;
				Win32.PostMessage(activeMdiChild.Handle, 0x0112, new IntPtr(0xF060), new IntPtr(p.Y << 16 | p.X)); // WM_SYSCOMMAND, SC_CLOSE
			}
		}

		private void ReleaseRibbonStyle()
		{
			// Unsubscribes before disposing so the disposed style can no longer call back into the
			// form.
			if (ribbonStyle != null)
			{
				ribbonStyle.StyleChanged -= OnRibbonStyleChanged;
				ribbonStyle.Dispose();
				ribbonStyle = null;
			}
		}

		/// <summary>
		/// Makes the style's FormBackground color opaque, recolors visible shadows and uses the
		/// color as back color unless one was set explicitly. With notifyDesigner true an explicit
		/// color is discarded too, and in design mode the change is reported to
		/// IComponentChangeService for BackgroundColor.
		/// </summary>
		private void ApplyBackground(bool notifyDesigner)
		{
			Color color = WinUtil.EnsureOpaque(RibbonStyle.ColorSet[StyleColor.FormBackground]);
			if (shadowManager.IsShown)
			{
				shadowManager.ApplyShadowColor(IsActive);
			}
			if (!IsBackColorSet)
			{
				base.BackColor = color;
			}
			else if (notifyDesigner)
			{
				IDesignerHost host = null;
				IComponentChangeService changeService = null;
				PropertyDescriptor prop = null;
				if (DesignMode)
				{
					if (Site != null)
						host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
					if (host != null)
						changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				}

				if (changeService != null)
				{
					prop = TypeDescriptor.GetProperties(this).Find("BackgroundColor", false);
					changeService.OnComponentChanging(this, prop);
				}

				base.BackColor = color;
				IsBackColorSet = false;

				if (changeService != null)
				{
					changeService.OnComponentChanged(this, prop, null, null);
				}
			}

			// Recurses into MDI children that are C1RibbonForms with the same flag before
			// repainting the frame.
			if (mdiClient != null)
				foreach (Form child in base.MdiChildren)
				{
					C1RibbonForm childForm = child as C1RibbonForm;
					if (childForm != null)
						childForm.ApplyBackground(notifyDesigner);
				}

			RedrawFrame();
		}

		/// <summary>
		/// Both WmInitMenuPopup and WmUninitMenuPopup call this, so opening and closing the window
		/// menu each count as one click.
		/// </summary>
		private void CheckIconDoubleClick()
		{
			// Ticks are 100 ns, so dividing by 10000 gives milliseconds; the limit is the system
			// double-click time plus 50. With a 500 ms setting, a second click within 550 ms that
			// lies inside a DoubleClickSize box centered on the new point posts SC_CLOSE.
			long nowTime = DateTime.UtcNow.Ticks;
			Point nowPoint = Control.MousePosition;

			long lastClickDuration = nowTime - this.lastClickTime;
			int doubleClickTime = SystemInformation.DoubleClickTime + 50;
			if (lastClickDuration / 10000L <= doubleClickTime)
			{
				Size doubleClickTolerance = SystemInformation.DoubleClickSize;
				Rectangle doubleClickRect = new Rectangle(nowPoint.X - doubleClickTolerance.Width / 2,
					nowPoint.Y - doubleClickTolerance.Height / 2, doubleClickTolerance.Width, doubleClickTolerance.Height);
				if (doubleClickRect.Contains(this.lastClickPoint))
				{
					// Resetting the time keeps a third quick click from counting as another
					// double-click.
					this.lastClickTime = 0L;
					Win32.PostMessage(Handle, 0x0112, new IntPtr(0xF060), IntPtr.Zero); // WM_SYSCOMMAND, SC_CLOSE
					return;
				}
			}

			this.lastClickTime = nowTime;
			this.lastClickPoint = nowPoint;
		}

		/// <summary>
		/// Posts rather than sends, so the command runs after the current message; minimize and
		/// maximize act as restore when the window is already in that state.
		/// </summary>
		internal void ClickCaptionButton(ButtonKind kind)
		{
			Point p = Control.MousePosition;
			IntPtr lParam = new IntPtr(p.Y << 16 | p.X);
			switch (kind)
			{
				case ButtonKind.Help:
					Win32.PostMessage(Handle, 0x0112, new IntPtr(0xF180), lParam); // SC_CONTEXTHELP
					break;
				case ButtonKind.Minimize:
					Win32.PostMessage(Handle, 0x0112, new IntPtr(CurrentWindowState == FormWindowState.Minimized ? 0xF120 : 0xF020), lParam);
					break;
				case ButtonKind.Maximize:
					Win32.PostMessage(Handle, 0x0112, new IntPtr(CurrentWindowState == FormWindowState.Maximized ? 0xF120 : 0xF030), lParam);
					break;
				case ButtonKind.Close:
					Win32.PostMessage(Handle, 0x0112, new IntPtr(0xF060), lParam);
					break;
				case ButtonKind.CloseChild:
					CloseMdiChild();
					break;
				case ButtonKind.MinimizeChild:
					MinimizeMdiChild();
					break;
				case ButtonKind.RestoreChild:
					RestoreMdiChild();
					break;
			}
		}

		private CaptionButton GetCaptionButton(ButtonKind kind)
		{
			switch (kind)
			{
				case ButtonKind.Help:
					return HelpButton;
				case ButtonKind.Minimize:
					return MinimizeButton;
				case ButtonKind.Maximize:
					return MaximizeButton;
				case ButtonKind.Close:
					return CloseButton;
				case ButtonKind.CloseChild:
					return CloseChildButton;
				case ButtonKind.MinimizeChild:
					return MinimizeChildButton;
				case ButtonKind.RestoreChild:
					return RestoreChildButton;
				default:
					return null;
			}
		}

		/// <summary>
		/// Hidden or disabled buttons are ignored; otherwise the previously active button gets
		/// LostFocus before the new one gets GotFocus, and the form repaints.
		/// </summary>
		internal void ActivateCaptionButton(ButtonKind kind)
		{
			CaptionButton button = GetCaptionButton(kind);
			if (button == null || !button.Visible || !button.Enabled)
			{
				return;
			}
			if (activeButton != ButtonKind.None && activeButton != kind)
			{
				GetCaptionButton(activeButton).RaiseLostFocus();
			}
			activeButton = kind;
			button.RaiseGotFocus();
			Invalidate();
		}

		/// <summary>
		/// Rebuilds the region from scratch for the new mirroring and lets the ribbon and status
		/// bar refresh their state.
		/// </summary>
		private void UpdateRightToLeftLayout()
		{
			UpdateWindowInfo(Handle);
			UpdateRegion(true);
			if (HasRibbon)
			{
				((IRibbonControl)attachedRibbon).UpdateState(true, true);
			}
			if (HasStatusBar)
			{
				((IRibbonControl)attachedStatusBar).UpdateState(true, true);
			}
		}

		/// <summary>
		/// Without a handle only the cached window state is updated, from WindowState; with one,
		/// everything is read from the native window.
		/// </summary>
		private void UpdateWindowState()
		{
			if (IsHandleCreated)
			{
				UpdateWindowInfo(Handle);
				return;
			}
			windowState = WindowState;
		}

		/// <summary>
		/// Reads GetWindowInfo and derives mirroring, window state from WS_MAXIMIZE and
		/// WS_MINIMIZE, border style, activation and rectangles, then lays out buttons, icons and
		/// title. Returns whether any button or icon layout changed.
		/// </summary>
		private bool UpdateWindowInfo(IntPtr hwnd)
		{
			Win32.WINDOWINFO wi = Win32.WINDOWINFO.CreateInitialized();
			Win32.GetWindowInfo(hwnd, ref wi);
			FormWindowState oldWindowState = CurrentWindowState;
			FormBorderStyle oldBorderStyle = borderStyle;
			bool oldActive = IsActive;
			IsRightToLeftLayout = (wi.dwExStyle & 0x400000) != 0 && RightToLeft == RightToLeft.Yes; // WS_EX_LAYOUTRTL

			windowState = FormWindowState.Normal;
			if ((wi.dwStyle & 0x1000000) == 0x1000000) // WS_MAXIMIZE
			{
				windowState = FormWindowState.Maximized;
			}
			else if ((wi.dwStyle & 0x20000000) == 0x20000000) // WS_MINIMIZE
			{
				windowState = FormWindowState.Minimized;
			}

			// Dragging a maximized window restores it mid-drag; the Location bit is then removed
			// from the restored bounds specification so the saved restore location is no longer
			// treated as specified.
			if (inSizeMove && oldWindowState == FormWindowState.Maximized && windowState == FormWindowState.Normal)
			{
				restoredDuringSizeMove = true;
				BoundsSpecified specified = (BoundsSpecified)restoredWindowBoundsSpecifiedField.GetValue(this);
				specified &= ~BoundsSpecified.Location;
				restoredWindowBoundsSpecifiedField.SetValue(this, specified);
			}

			borderStyle = FormBorderStyle;

			// While activation is suppressed IsActive keeps its value; otherwise it follows
			// dwWindowStatus, which is 1 for an active caption.
			if (!IsActivationSuppressed)
			{
				IsActive = wi.dwWindowStatus == 1;
			}

			windowRect = wi.rcWindow.ToRectangle();
			clientRect = wi.rcClient.ToRectangle();

			bool changed = false;
			changed |= HelpButton.LayoutButton(windowRect);
			changed |= MinimizeButton.LayoutButton(windowRect);
			changed |= MaximizeButton.LayoutButton(windowRect);
			changed |= CloseButton.LayoutButton(windowRect);
			// MDI child buttons and icon are laid out only while the child is shown in the
			// caption.
			if (ShowsMdiChildMenu)
			{
				changed |= MinimizeChildButton.LayoutButton(windowRect);
				changed |= RestoreChildButton.LayoutButton(windowRect);
				changed |= CloseChildButton.LayoutButton(windowRect);
				changed |= IconPainter.LayoutIcon(windowRect);
			}
			// The ribbon hears about button visibility and enablement only when a button layout
			// changed; an icon area change still counts toward the return value.
			if (changed && attachedRibbon != null)
			{
				attachedRibbon.m_bq(HelpButton.Visible, MinimizeButton.Visible, MinimizeButton.Enabled, MaximizeButton.Visible, MaximizeButton.Enabled, CloseButton.Visible, CloseButton.Enabled);
			}
			changed |= IconArea.LayoutIcon(windowRect);
			TitleText.Layout(windowRect);

			// Ribbon and shadows are told only when state, border style or activation really
			// changed.
			if (windowState != oldWindowState || borderStyle != oldBorderStyle || IsActive != oldActive)
			{
				attachedRibbon?.m_by(windowState, borderStyle, IsActive);
				UpdateShadows();
			}

			return changed;
		}

		private void RedrawFrame()
		{
			// Invalidates the non-client frame as well as the client area; skipped until the form
			// is visible.
			if (IsHandleCreated && IsHandleReady)
				Win32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, 0x401); // RDW_INVALIDATE | RDW_FRAME
		}

		private void UpdateFrame()
		{
			// Without a visible window the request is recorded in IsLayoutPending and replayed by
			// OnVisibleChanged.
			if (IsBorderVisible)
			{
				if (!IsHandleCreated || !IsHandleReady)
				{
					IsLayoutPending = true;
					return;
				}
				IsLayoutPending = false;
				// SWP_FRAMECHANGED makes Windows send WM_NCCALCSIZE, where the borders from
				// CalculateDecorations are applied.
				Win32.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, 0x27); // SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED
				if (IsRibbonDisabled)
				{
					attachedRibbon.m_cc();
				}
			}
		}

		/// <summary>
		/// Requires LayoutFlags.p_a as well as a visible ribbon, a custom frame, a non-minimized
		/// state and a top-level form; UpdateRegion removes the window region when it holds.
		/// </summary>
		internal bool CanDrawRibbonFrame
		{
			get { return CustomFrame && LayoutFlags.p_a && HasRibbon && windowState != FormWindowState.Minimized && TopLevel; }
		}

		/// <summary>
		/// Runs under the shared RibbonUtil lock. A maximized form already shown, a form without a
		/// border and one whose ribbon draws the frame get no region; reset removes it too, with
		/// IsDeactivating set around the change so OnDeactivate ignores it.
		/// </summary>
		private void UpdateRegion(bool reset)
		{
			RibbonUtil.ApplyHorizontalGap(21);
			lock (RibbonUtil.SyncRoot)
			{
				RibbonUtil.ApplyVerticalGap(21);
				Region oldRegion = Region;
				bool noRegion = CurrentWindowState == FormWindowState.Maximized && TestFlag(FlagShown) || !IsBorderVisible || CanDrawRibbonFrame;
				if (noRegion || reset)
				{
					IsDeactivating = true;
					regionWidth = -1;
					regionHeight = -1;
					IsRegionDirty = false;
					// Region is cleared before the old one is disposed, so the form never holds a
					// disposed region.
					Region = null;
					if (oldRegion != null)
						oldRegion.Dispose();
					IsDeactivating = false;
				}
				// IsRegionDirty records which branch built the current region: the custom-frame
				// branch sets it after installing a plain rectangle and the other branch clears
				// it, so switching between them always rebuilds.
				if (!noRegion)
				{
					int width = windowRect.Width;
					int height = windowRect.Height;
					if (CustomFrame)
					{
						if (!IsRegionDirty || regionWidth != width || regionHeight != height)
						{
							regionWidth = width;
							regionHeight = height;
							IsRegionDirty = true;
							Region region = new Region(new Rectangle(0, 0, width, height));
							// In a right-to-left layout the rectangle is shifted left by 9 pixels
							// for a child window and by 1 for a top-level one.
							if (IsRightToLeftLayout)
								region.Translate(!TopLevel ? -9 : -1, 0);
							Region = region;
							if (oldRegion != null)
								oldRegion.Dispose();
						}
					}
					else
					{
						// The region shape depends on whether a status bar is shown (compact
						// without one, or when minimized), so a change in that also rebuilds it.
						bool compact = !HasStatusBar || CurrentWindowState == FormWindowState.Minimized;
						if (regionWidth != width || regionHeight != height || IsRegionCompact != compact || IsRegionDirty)
						{
							regionWidth = width;
							regionHeight = height;
							IsRegionCompact = compact;
							IsRegionDirty = false;
							Region = LayoutFlags.m_b(width, height, compact, IsRightToLeftLayout);
							if (oldRegion != null)
								oldRegion.Dispose();
						}
					}
				}
			}
			RibbonUtil.ApplyBorderSize(21);
		}

		private void UpdateDecorations()
		{
			// Reentry is blocked by IsLayoutInProgress. When the size was set as a client size,
			// the window grows or shrinks by the change in decoration size to keep the client
			// area; for example, a top border of 30 that drops to 0 when a ribbon appears shrinks
			// the window by 30.
			if (!IsLayoutInProgress && IsBorderVisible)
			{
				IsLayoutInProgress = true;
				// Minimized windows, and sizes set as window size, simply take the new borders.
				if (!IsClientSizeAdjusted || windowState == FormWindowState.Minimized)
				{
					CalculateDecorations(false);
				}
				else
				{
					int decorationHeight = topBorder + bottomBorder;
					int decorationWidth = sideBorder * 2;
					CalculateDecorations(false);
					int decorationHeightNew = topBorder + bottomBorder;
					int decorationWidthNew = sideBorder * 2;
					if (decorationHeight != decorationHeightNew || decorationWidth != decorationWidthNew)
					{
						Rectangle bounds = this.Bounds;
						bounds.Height += decorationHeightNew - decorationHeight;
						bounds.Width += decorationWidthNew - decorationWidth;
						SetBoundsCore(bounds.X, bounds.Y, bounds.Width, bounds.Height, BoundsSpecified.Size);
						// SetBoundsCore clears the client-size mark, so it is set again here.
						IsClientSizeAdjusted = true;
					}
				}
				IsLayoutInProgress = false;
			}
		}

		/// <summary>
		/// Minimized gives 1, a non-top-level window its MDI border, and maximized the
		/// dpiMetrics.p_f value adjusted by 5 or 4 depending on LayoutFlags.
		/// </summary>
		internal int GetTitleBarOffset()
		{
			int decoration = 0;

			if (windowState == FormWindowState.Minimized)
				decoration = 1;
			else if (!TopLevel)
				decoration = GetMdiChildBorder();
			if (windowState == FormWindowState.Maximized)
			{
				decoration = this.dpiMetrics.p_f;
				if (LayoutFlags.p_a && !IsFixedBorder && !this.dpiMetrics.p_b)
					decoration -= 5;
				else if (LayoutFlags.p_b)
					decoration += 4;
			}
			return decoration;
		}

		/// <summary>
		/// Computes topBorder, bottomBorder and sideBorder in device pixels for the cached window
		/// state, or for Normal when initial is true, in which case only initialSideBorder and
		/// initialTopBorder are written. It leaves IsBorderStyleChanging set, which PaintFrame
		/// requires and the FormBorderStyle setter reads.
		/// </summary>
		private void CalculateDecorations(bool initial)
		{
			int titleHeight = 0;

			IsBorderStyleChanging = true;

			FormWindowState tmpWindowState = !initial ? CurrentWindowState : FormWindowState.Normal;

			// Without a visible border all three are zero.
			if (!IsBorderVisible)
			{
				this.topBorder = 0;
				this.bottomBorder = 0;
				this.sideBorder = 0;
				return;
			}

			bool isMinimized = (tmpWindowState == FormWindowState.Minimized);
			// The form draws a title bar only without a ribbon or when minimized; a maximized MDI
			// child shown in the caption adds MdiFormTitleHeight.
			if (!HasRibbon || isMinimized)
			{
				titleHeight = LogicalToDeviceUnits(RibbonStyle.ConstSet[StyleConst.FormTitleHeight]);
				if (ShowsMdiChildMenu)
				{
					titleHeight += LogicalToDeviceUnits(RibbonStyle.ConstSet[StyleConst.MdiFormTitleHeight]);
				}
			}

			int windowBorder = 0;

			// A minimized window gets a 1-logical-pixel border (2 device pixels at 192 DPI) and an
			// MDI child GetMdiChildBorder(); a top-level Normal window gets none.
			if (isMinimized)
			{
				windowBorder = LogicalToDeviceUnits(1);
			}
			else if (!TopLevel)
			{
				windowBorder = GetMdiChildBorder();
			}

			if (initial)
			{
				this.initialSideBorder = windowBorder;
				this.initialTopBorder = windowBorder + titleHeight;
				return;
			}

			int frameExtension = 0;

			// Maximized borders come from dpiMetrics.p_f, reduced by 5 or widened by 4 logical
			// pixels depending on LayoutFlags, and a ribbon adds a 1-logical-pixel extension at
			// the bottom.
			if (tmpWindowState == FormWindowState.Maximized)
			{
				windowBorder = this.dpiMetrics.p_f;
				if (LayoutFlags.p_a && !IsFixedBorder && !this.dpiMetrics.p_b)
					windowBorder -= LogicalToDeviceUnits(5);
				else if (LayoutFlags.p_b)
					windowBorder += LogicalToDeviceUnits(4);

				if (HasRibbon)
				{
					frameExtension = LogicalToDeviceUnits(1);
				}
			}

			// Normal-state values are kept for the restore-bounds correction in OnVisibleChanged.
			if (tmpWindowState == FormWindowState.Normal)
			{
				this.normalSideBorder = windowBorder;
				this.normalTopBorder = windowBorder + titleHeight;
			}

			// Example: a top-level Normal window without ribbon and a 30-pixel title gets top 30,
			// bottom 0 and sides 0; an MDI child with MdiChildBorder 4 gets top 34, bottom 4 and
			// sides 4.
			this.topBorder = windowBorder + titleHeight;
			this.bottomBorder = windowBorder + frameExtension;
			this.sideBorder = windowBorder;
		}

		private void UpdateHotButton()
		{
			// Compares the screen cursor position with the button bounds laid out from windowRect;
			// the first visible button containing the point ends the search and becomes hot only
			// if enabled. hotButton is reset directly so the reset does not start mouse tracking.
			Point p = Cursor.Position;
			this.hotButton = ButtonKind.None;
			if (IsBorderVisible)
			{
				if (HelpButton.Visible && HelpButton.Bounds.Contains(p.X, p.Y))
				{
					if (HelpButton.Enabled)
						HotCaptionButton = ButtonKind.Help;
					return;
				}

				if (MinimizeButton.Visible && MinimizeButton.Bounds.Contains(p.X, p.Y))
				{
					if (MinimizeButton.Enabled)
						HotCaptionButton = ButtonKind.Minimize;
					return;
				}

				if (MaximizeButton.Visible && MaximizeButton.Bounds.Contains(p.X, p.Y))
				{
					if (MaximizeButton.Enabled)
						HotCaptionButton = ButtonKind.Maximize;
					return;
				}

				if (CloseButton.Visible && CloseButton.Bounds.Contains(p.X, p.Y))
				{
					if (CloseButton.Enabled)
						HotCaptionButton = ButtonKind.Close;
					return;
				}

				if (ShowsMdiChildMenu)
				{
					if (MinimizeChildButton.Visible && MinimizeChildButton.Bounds.Contains(p.X, p.Y))
					{
						if (MinimizeChildButton.Enabled)
							HotCaptionButton = ButtonKind.MinimizeChild;
						return;
					}

					if (RestoreChildButton.Visible && RestoreChildButton.Bounds.Contains(p.X, p.Y))
					{
						if (RestoreChildButton.Enabled)
							HotCaptionButton = ButtonKind.RestoreChild;
						return;
					}

					if (CloseChildButton.Visible && CloseChildButton.Bounds.Contains(p.X, p.Y) && CloseChildButton.Enabled)
					{
						HotCaptionButton = ButtonKind.CloseChild;
					}
				}
			}
		}

		/// <summary>
		/// Repaints the frame synchronously only if some button state changed;
		/// FlagRepaintingButtons marks that repaint so WmNcPaint does not invalidate the whole
		/// form.
		/// </summary>
		private void RefreshButtonStates()
		{
			bool changed = false;
			changed |= HelpButton.UpdateState();
			changed |= MinimizeButton.UpdateState();
			changed |= MaximizeButton.UpdateState();
			changed |= CloseButton.UpdateState();
			if (ShowsMdiChildMenu)
			{
				changed |= MinimizeChildButton.UpdateState();
				changed |= RestoreChildButton.UpdateState();
				changed |= CloseChildButton.UpdateState();
			}
			if (changed && IsHandleCreated)
			{
				SetFlagValue(FlagRepaintingButtons, true);
				Win32.SendMessage(Handle, 0x0085, new IntPtr(1), IntPtr.Zero); // WM_NCPAINT
				SetFlagValue(FlagRepaintingButtons, false);
			}
		}

		/// <summary>
		/// Paints the form-drawn frame parts onto the window DC: the title bar through an
		/// off-screen bitmap, caption buttons for a disabled ribbon, and border lines for minimized
		/// windows and Normal MDI children. Runs under the shared RibbonUtil lock and only while
		/// IsBorderStyleChanging is set.
		/// </summary>
		private void PaintFrame(IntPtr hdc)
		{
			if (!IsBorderStyleChanging)
				return;

			RibbonUtil.ApplyHorizontalGap(22);
			lock (RibbonUtil.SyncRoot)
			{
				RibbonUtil.ApplyVerticalGap(22);
				int width = windowRect.Width;
				int height = windowRect.Height;
				int titleHeight = topBorder;
				int border = sideBorder;
				int pixel = LogicalToDeviceUnits(1);
				bool clipped = false;
				// For a maximized window under LayoutFlags.p_c, drawing is clipped to the window
				// inset by 4 logical pixels per side and the clip is removed at the end; the
				// region handle can be deleted right after selection because SelectClipRgn copies
				// it.
				if (CurrentWindowState == FormWindowState.Maximized && LayoutFlags.p_c)
				{
					int inset = LogicalToDeviceUnits(4);
					Win32.RECT r = new Win32.RECT(new Rectangle(inset, inset, width - inset * 2, height - inset * 2));
					IntPtr region = Win32.CreateRectRgnIndirect(ref r);
					Win32.SelectClipRgn(hdc, region);
					Win32.DeleteObject(region);
					clipped = true;
				}
				bool active = IsActiveOrDesign;
				bool drawBorder = false;
				bool minimized = false;
				// A minimized window's bitmap is 2 logical pixels taller than topBorder.
				if (windowState == FormWindowState.Minimized)
				{
					drawBorder = true;
					minimized = true;
					titleHeight += LogicalToDeviceUnits(2);
				}
				else if (!TopLevel && windowState == FormWindowState.Normal)
				{
					drawBorder = true;
				}
				// The bitmap is built only for a positive height and width; without a full title
				// bar nothing is drawn into it.
				if (titleHeight > 0 && width > 0)
				{
					Bitmap bitmap = new Bitmap(width, titleHeight, PixelFormat.Format32bppPArgb);
					Graphics g = Graphics.FromImage(bitmap);
					if (ShowsFullTitleBar)
					{
						IBrushProvider brushProvider = RibbonStyle.BrushSet.GetBrushProvider(active ? StyleBrush.FormTitleActive : StyleBrush.FormTitleInactive);
						Rectangle titleRect = new Rectangle(0, 0, width, titleHeight);
						Brush brush = brushProvider.GetBrush(titleRect);
						g.FillRectangle(brush, titleRect);
						if (brushProvider.DisposeBrushAfterUse)
							brush.Dispose();
						Pen linePen = new Pen(RibbonStyle.ColorSet[StyleColor.FormTitleLine]);
						// Separator line one device pixel above the bottom of the title, inset by
						// the side border at both ends.
						g.DrawLine(linePen, border, titleHeight - pixel, width - border, titleHeight - pixel);
						linePen.Dispose();
						IconArea.DrawIcon(g);
						HelpButton.DrawGlyph(g, 0, 0);
						MinimizeButton.DrawGlyph(g, 0, 0);
						MaximizeButton.DrawGlyph(g, 0, 0);
						CloseButton.DrawGlyph(g, 0, 0);
						if (ShowsMdiChildMenu)
						{
							IconPainter.DrawIcon(g);
							MinimizeChildButton.DrawGlyph(g, 0, 0);
							RestoreChildButton.DrawGlyph(g, 0, 0);
							CloseChildButton.DrawGlyph(g, 0, 0);
						}
						TitleText.Draw(g);
					}
					g.Dispose();
					// A plain window gets the whole bitmap; a minimized one skips a 1-pixel margin
					// on the left, top and right, and a Normal MDI child skips its border width
					// there, leaving room for the border lines drawn below.
					if (!drawBorder)
					{
						BlitBitmap(hdc, bitmap, 0, 0, width, titleHeight);
					}
					else if (minimized)
					{
						BlitBitmap(hdc, bitmap, pixel, pixel, width - pixel * 2, titleHeight - pixel, pixel, pixel);
					}
					else
					{
						int childBorder = GetMdiChildBorder();
						BlitBitmap(hdc, bitmap, childBorder, childBorder, width - childBorder * 2, titleHeight - childBorder, childBorder, childBorder);
					}
					bitmap.Dispose();
				}
				// With a disabled ribbon the caption buttons are painted straight onto the window
				// DC.
				if (CurrentWindowState != FormWindowState.Minimized && WindowState != FormWindowState.Minimized && IsRibbonDisabled)
				{
					Graphics g = Graphics.FromHdc(hdc);
					HelpButton.DrawGlyph(g, 0, 0);
					MinimizeButton.DrawGlyph(g, 0, 0);
					MaximizeButton.DrawGlyph(g, 0, 0);
					CloseButton.DrawGlyph(g, 0, 0);
					g.Dispose();
				}
				// The outer rectangle uses the caption border color; a Normal MDI child adds
				// GetMdiChildBorder() - 1 inner rings in the title brush color, so a 4-pixel
				// border gets one outer and three inner rings.
				if (drawBorder)
				{
					Graphics g = Graphics.FromHdc(hdc);
					Pen pen = new Pen(GetCaptionColor(IsActive));
					Rectangle frameRect = new Rectangle(0, 0, windowRect.Width - pixel, windowRect.Height - pixel);
					g.DrawRectangle(pen, frameRect);
					if (!minimized)
					{
						IBrushProvider brushProvider = RibbonStyle.BrushSet.GetBrushProvider(active ? StyleBrush.FormTitleActive : StyleBrush.FormTitleInactive);
						pen.Color = brushProvider.GetBrushColor();
						int count = GetMdiChildBorder() - 1;
						for (int i = 0; i < count; i++)
						{
							frameRect.Inflate(-pixel, -pixel);
							g.DrawRectangle(pen, frameRect);
						}
					}
					pen.Dispose();
					g.Dispose();
				}
				if (clipped)
				{
					Win32.SelectClipRgn(hdc, IntPtr.Zero);
				}
			}
			RibbonUtil.ApplyBorderSize(22);
		}

		/// <summary>
		/// GetHbitmap creates a GDI bitmap with LightGray behind transparent pixels; it is selected
		/// into a memory DC and copied with SRCCOPY, and selecting the old bitmap back returns it
		/// so it can be deleted.
		/// </summary>
		private static void BlitBitmap(IntPtr hdc, Bitmap bitmap, int x, int y, int width, int height)
		{
			IntPtr memDc = Win32.CreateCompatibleDC(hdc);
			IntPtr oldBitmap = Win32.SelectObject(memDc, bitmap.GetHbitmap(Color.LightGray));
			Win32.BitBlt(hdc, x, y, width, height, memDc, 0, 0, 0xCC0020); // SRCCOPY
			Win32.DeleteObject(Win32.SelectObject(memDc, oldBitmap));
			Win32.DeleteDC(memDc);
		}

		/// <summary>
		/// Same as the overload above, copying from a source offset inside the bitmap.
		/// </summary>
		private static void BlitBitmap(IntPtr hdc, Bitmap bitmap, int x, int y, int width, int height, int sourceX, int sourceY)
		{
			IntPtr memDc = Win32.CreateCompatibleDC(hdc);
			IntPtr oldBitmap = Win32.SelectObject(memDc, bitmap.GetHbitmap(Color.LightGray));
			Win32.BitBlt(hdc, x, y, width, height, memDc, sourceX, sourceY, 0xCC0020); // SRCCOPY
			Win32.DeleteObject(Win32.SelectObject(memDc, oldBitmap));
			Win32.DeleteDC(memDc);
		}

		#endregion

		#region Win API handling

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">
		/// The Windows message to process.
		/// </param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Messages listed here go to the Wm handlers, which decide themselves whether to call
			// base.WndProc; all other messages go straight to base.
			switch (m.Msg)
			{
				case 0x0005: // WM_SIZE
					WmSize(ref m);
					return;
				case 0x000C: // WM_SETTEXT
					WmSetText(ref m);
					return;
				case 0x000D: // WM_GETTEXT
					WmGetText(ref m);
					return;
				case 0x000E: // WM_GETTEXTLENGTH
					WmGetTextLength(ref m);
					return;
				case 0x001A: // WM_SETTINGCHANGE
					WmSettingChange(ref m);
					return;
				case 0x001C: // WM_ACTIVATEAPP
					WmActivateApp(ref m);
					return;
				case 0x0020: // WM_SETCURSOR
					WmSetCursor(ref m);
					return;
				case 0x003D: // WM_GETOBJECT
					WmGetObject(ref m);
					return;
				case 0x0047: // WM_WINDOWPOSCHANGED
					WmWindowPosChanged(ref m);
					return;
				case 0x007F: // WM_GETICON
					WmGetIcon(ref m);
					return;
				case 0x0080: // WM_SETICON
					WmSetIcon(ref m);
					return;
				case 0x0083: // WM_NCCALCSIZE
					WmNcCalcSize(ref m);
					return;
				case 0x0084: // WM_NCHITTEST
					WmNcHitTest(ref m);
					return;
				case 0x0085: // WM_NCPAINT
					WmNcPaint(ref m);
					return;
				case 0x0086: // WM_NCACTIVATE
					WmNcActivate(ref m);
					return;
				case 0x00A0: // WM_NCMOUSEMOVE
					WmNcMouseMove(ref m);
					return;
				// Key tips are refreshed on any left press, in client or non-client area, before
				// the press is handled.
				case 0x00A1: // WM_NCLBUTTONDOWN
					RefreshKeyTipsIfVisible();
					WmNcLButtonDown(ref m);
					return;
				case 0x00A5: // WM_NCRBUTTONUP
					WmNcRButtonUp(ref m);
					return;
				// Both codes go to WmNcUahDraw, which marks the title dirty and stops default
				// processing.
				case 0x00AE:
				case 0x00AF:
					WmNcUahDraw(ref m);
					return;
				case 0x0112: // WM_SYSCOMMAND
					WmSysCommand(ref m);
					return;
				case 0x0117: // WM_INITMENUPOPUP
					WmInitMenuPopup(ref m);
					return;
				case 0x0125: // WM_UNINITMENUPOPUP
					WmUninitMenuPopup(ref m);
					return;
				case 0x0200: // WM_MOUSEMOVE
					WmMouseMove(ref m);
					return;
				case 0x0201: // WM_LBUTTONDOWN
					RefreshKeyTipsIfVisible();
					base.WndProc(ref m);
					return;
				case 0x0202: // WM_LBUTTONUP
					WmLButtonUp(ref m);
					return;
				case 0x0222: // WM_MDIACTIVATE
					WmMdiActivate(ref m);
					return;
				case 0x0231: // WM_ENTERSIZEMOVE
					WmEnterSizeMove(ref m);
					return;
				case 0x0232: // WM_EXITSIZEMOVE
					WmExitSizeMove(ref m);
					return;
				case 0x02A2: // WM_NCMOUSELEAVE
					WmNcMouseLeave(ref m);
					return;
				case 0x02E0: // WM_DPICHANGED
					WmDpiChanged(ref m);
					return;
				case 0x031A: // WM_THEMECHANGED
				case 0x031E: // WM_DWMCOMPOSITIONCHANGED
					WmThemeChanged(ref m);
					return;
				case 0x033F: // WM_GETTITLEBARINFOEX
					WmGetTitleBarInfoEx(ref m);
					return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Calls utv on the key-tip controller of a visible C1Ribbon; other ribbon types are
		/// ignored.
		/// </summary>
		internal void RefreshKeyTipsIfVisible()
		{
			C1Ribbon ribbon = attachedRibbon as C1Ribbon;
			if (ribbon != null && ribbon.Visible)
			{
				KeyTipRibbon keyTipRibbon = ribbon;
				if (keyTipRibbon != null)
					keyTipRibbon.p_ac.utv();
			}
		}

		/// <summary>
		/// Passed to base unchanged; the rescaling happens in OnDpiChanged.
		/// </summary>
		private void WmDpiChanged(ref Message m)
		{
			base.WndProc(ref m);
		}

		/// <summary>
		/// Lets the default handler fill the structure, then replaces the title bar and button
		/// rectangles with the ribbon's window buttons or the form's own caption buttons. Entries 2
		/// to 5 of TITLEBARINFOEX are minimize, maximize, help and close; hidden buttons are
		/// flagged invisible, the title bar is stretched to the client rectangle's right edge, and
		/// the result is written back into the caller's buffer.
		/// </summary>
		private void WmGetTitleBarInfoEx(ref Message m)
		{
			base.WndProc(ref m);
			Win32.TITLEBARINFOEX info = (Win32.TITLEBARINFOEX)m.GetLParam(typeof(Win32.TITLEBARINFOEX));
			if (HasRibbon)
			{
				RibbonAppearance appearance = this.Ribbon.p_b;
				info.rcTitleBar = (Win32.RECT)this.Ribbon.GetBounds(appearance.p_v);
				info.rcTitleBar.right = ClientRectangle.Right;
				WindowButtonsElement buttons = appearance.p_w;
				info.rgrect[2] = (Win32.RECT)this.Ribbon.GetBounds(buttons.MinimizeButton);
				info.rgrect[3] = (Win32.RECT)this.Ribbon.GetBounds(buttons.MaximizeButton);
				info.rgrect[4] = (Win32.RECT)this.Ribbon.GetBounds(buttons.HelpButton);
				info.rgrect[5] = (Win32.RECT)this.Ribbon.GetBounds(buttons.CloseButton);
				info.rgstate[0] = 0x100000; // STATE_SYSTEM_FOCUSABLE
				if (!buttons.MinimizeButton.Visible)
					info.rgstate[2] = 0x8000; // STATE_SYSTEM_INVISIBLE
				if (!buttons.MaximizeButton.Visible)
					info.rgstate[3] = 0x8000;
				if (!buttons.HelpButton.Visible)
					info.rgstate[4] = 0x8000;
				if (!buttons.CloseButton.Visible)
					info.rgstate[5] = 0x8000;
			}
			else
			{
				info.rcTitleBar = (Win32.RECT)TitleText.Bounds;
				info.rcTitleBar.right = ClientRectangle.Right;
				info.rgrect[2] = (Win32.RECT)MinimizeButton.Bounds;
				info.rgrect[3] = (Win32.RECT)MaximizeButton.Bounds;
				info.rgrect[4] = (Win32.RECT)HelpButton.Bounds;
				info.rgrect[5] = (Win32.RECT)CloseButton.Bounds;
				info.rgstate[0] = 0x100000; // STATE_SYSTEM_FOCUSABLE
				if (!MinimizeButton.Visible)
					info.rgstate[2] = 0x8000; // STATE_SYSTEM_INVISIBLE
				if (!MaximizeButton.Visible)
					info.rgstate[3] = 0x8000;
				if (!HelpButton.Visible)
					info.rgstate[4] = 0x8000;
				if (!CloseButton.Visible)
					info.rgstate[5] = 0x8000;
			}
			Marshal.StructureToPtr(info, m.LParam, true);
		}

		private void WmEnterSizeMove(ref Message m)
		{
			this.inSizeMove = true;
			this.restoredDuringSizeMove = false;
			base.WndProc(ref m);
		}

		private void WmExitSizeMove(ref Message m)
		{
			this.inSizeMove = false;
			base.WndProc(ref m);
			// When a drag restored a maximized window on Windows 10 version 1803 or later, the
			// window is hidden and shown again without moving or resizing.
			if (this.restoredDuringSizeMove && WinUtil.IsWindows10V1803OrLater)
			{
				Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, 0x87); // SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_HIDEWINDOW
				Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, 0x47); // SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_SHOWWINDOW
			}
		}

		private void WmMdiActivate(ref Message m)
		{
			// During this form's own CreateHandle the message is swallowed and IsLoaded set, so
			// CreateHandle posts it again. Otherwise the parent ribbon's p_ab is set to true and
			// FlagMdiActivating raised for the default handling, and both are restored in finally,
			// so nested activations keep their earlier values.
			if (RibbonUtil.ActiveRibbonForm != this)
			{
				C1RibbonForm parentForm = MdiParent as C1RibbonForm;
				bool oldValue = false;
				if (parentForm != null && parentForm.attachedRibbon != null)
				{
					oldValue = parentForm.attachedRibbon.p_ab;
					parentForm.attachedRibbon.p_ab = true;
				}
				bool wasActivating = TestFlag(FlagMdiActivating);
				SetFlagValue(FlagMdiActivating, true);
				try
				{
					base.WndProc(ref m);
				}
				finally
				{
					SetFlagValue(FlagMdiActivating, wasActivating);
					if (parentForm != null && parentForm.attachedRibbon != null)
						parentForm.attachedRibbon.p_ab = oldValue;
				}
			}
			else
			{
				RibbonUtil.IsLoaded = true;
				m.Result = IntPtr.Zero;
			}
		}

		private void WmGetObject(ref Message m)
		{
			// Serves the UI Automation root (-25 is UiaRootObjectId) from a cached UiaWindow,
			// creating and initializing one on first use; other object requests, and all requests
			// in design mode, are not passed to base.
			if (m.LParam == (IntPtr)(-25) && !DesignMode) // UiaRootObjectId
			{
				UiaItem item = UiaItem.FindUiaItemInCache(this);
				if (item == null)
				{
					item = new UiaWindow(this, null, this, null, this, this);
					item.Initialize();
				}
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, item);
			}
		}

		private void WmSysCommand(ref Message m)
		{
			// The system uses the low four bits of wParam, so commands are compared after masking
			// with 0xFFF0.
			int command = m.WParam.ToInt32() & 0xFFF0;
			// Maximize is refused during MDI activation or when the maximize button is disabled;
			// minimize is refused when the minimize button is disabled.
			if (command == 0xF030) // SC_MAXIMIZE
			{
				if (TestFlag(FlagMdiActivating) || !MaximizeButton.Enabled)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}
			if (command == 0xF020 && !MinimizeButton.Enabled) // SC_MINIMIZE
			{
				m.Result = IntPtr.Zero;
				return;
			}
			// Restore is refused when the button that would leave the current state is disabled:
			// maximize for a maximized window, minimize for a minimized one.
			if (command == 0xF120) // SC_RESTORE
			{
				if (windowState == FormWindowState.Maximized && !MaximizeButton.Enabled || windowState == FormWindowState.Minimized && !MinimizeButton.Enabled)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}
			// A top-level custom-frame restore starts the animation timer, which holds back
			// shadows until it ticks; from maximized this happens only on Windows 8 or later.
			if (command == 0xF120 && TopLevel && CustomFrame)
			{
				if (windowState != FormWindowState.Maximized || WinUtil.IsWindows8OrLater)
				{
					StartAnimationTimer();
				}
			}
			bool wasMinimized = windowState == FormWindowState.Minimized;
			base.WndProc(ref m);
			// After a restore, an MDI child refreshes styles and frame; a restore from minimized
			// drops any pending bounds restore.
			if (command == 0xF120)
			{
				if (!TopLevel)
				{
					IsBoundsRestoreNeeded = false;
					UpdateStyles();
					UpdateFrame();
					return;
				}
				if (wasMinimized)
				{
					IsBoundsRestoreNeeded = false;
				}
			}
		}

		/// <summary>
		/// Runs only when the system animates minimize and restore (SPI_GETANIMATION with
		/// iMinAnimate non-zero); the timer is created once, at 220 ms on Windows 8 or later and
		/// 300 ms otherwise, and enabled on each call.
		/// </summary>
		private void StartAnimationTimer()
		{
			Win32.ANIMATIONINFO info = default(Win32.ANIMATIONINFO);
			info.cbSize = Marshal.SizeOf(typeof(Win32.ANIMATIONINFO));
			if (Win32.SystemParametersInfo(0x48, info.cbSize, ref info, 0) && info.iMinAnimate != 0) // SPI_GETANIMATION
			{
				if (animationTimer == null)
				{
					animationTimer = new System.Windows.Forms.Timer();
					animationTimer.Interval = WinUtil.IsWindows8OrLater ? 220 : 300;
					animationTimer.Tick += OnAnimationTimerTick;
				}
				SetFlagValue(FlagAnimating, true);
				animationTimer.Enabled = true;
			}
		}

		/// <summary>
		/// One-shot: the timer stops on its first tick, and pending shadows are shown only if this
		/// tick actually cleared FlagAnimating.
		/// </summary>
		private void OnAnimationTimerTick(object sender, EventArgs e)
		{
			animationTimer.Enabled = false;
			if (SetFlagValue(FlagAnimating, false) && shadowManager.PendingUpdate)
			{
				shadowManager.ShowShadows(IsActive);
				WinUtil.BringFormsToFront(OwnedForms);
			}
		}

		private void WmSettingChange(ref Message m)
		{
			// A non-client metrics change is handled as a theme change; WmThemeChanged runs the
			// base processing itself.
			if (m.WParam.ToInt32() == 42) // SPI_SETNONCLIENTMETRICS
			{
				WmThemeChanged(ref m);
				return;
			}
			base.WndProc(ref m);
		}

		private void WmThemeChanged(ref Message m)
		{
			base.WndProc(ref m);
			if (shadowManager != null && shadowManager.IsShown)
			{
				shadowManager.ApplyShadowColor(IsActive);
			}
		}

		private void WmWindowPosChanged(ref Message m)
		{
			// Only default handling runs while an override is active, as during the nested
			// SetBounds below, or while the form is being disposed.
			if (HasBoundsOverride || Disposing)
			{
				base.WndProc(ref m);
				return;
			}
			// One-time check after SetBoundsCore used an override: on Windows 10 1803 or later,
			// for a window that is neither an MDI child nor a minimized MDI container, a native
			// top differing from Top leads to default handling followed by a hide and show of the
			// window.
			if (IsBoundsRestoreNeeded)
			{
				IsBoundsRestoreNeeded = false;
				bool minimizedContainer = IsMdiContainer && windowState == FormWindowState.Minimized;
				if (WinUtil.IsWindows10V1803OrLater && !IsMdiChild && !minimizedContainer)
				{
					Win32.RECT rect = default(Win32.RECT);
					Win32.GetWindowRect(Handle, ref rect);
					if (rect.top != Top)
					{
						base.WndProc(ref m);
						Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, 0x87); // SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_HIDEWINDOW
						Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, 0x47); // SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_SHOWWINDOW
						return;
					}
				}
			}
			Rectangle bounds = Rectangle.Empty;
			// For a size change (no SWP_NOSIZE) with a visible border, the size WinForms intends
			// to restore becomes a full window size and is installed as boundsOverride;
			// SetBoundsCore calls made while base handles the message take that size.
			if (IsBorderVisible && (((Win32.WINDOWPOS)m.GetLParam(typeof(Win32.WINDOWPOS))).flags & 1) != 1 && restoredWindowBoundsSpecifiedField != null) // SWP_NOSIZE
			{
				if (((BoundsSpecified)restoredWindowBoundsSpecifiedField.GetValue(this) & BoundsSpecified.Size) != 0)
				{
					UpdateWindowState();
					CalculateDecorations(false);
					bounds = (Rectangle)restoredWindowBoundsField.GetValue(this);
					BitVector32 formState = (BitVector32)formStateExField.GetValue(this);
					// Client-based restore dimensions get the custom borders added: a client-based
					// 800 x 600 with side 4, top 34 and bottom 4 becomes 808 x 638.
					if (formState[widthIsClientSizeSection] == 1)
					{
						bounds.Width += this.sideBorder * 2;
					}
					if (formState[heightIsClientSizeSection] == 1)
					{
						// In the Normal state the ribbon first gets the client width and the
						// stored height through m_cb, and borders are recomputed before the height
						// decoration is added.
						if (attachedRibbon != null && CurrentWindowState == FormWindowState.Normal)
						{
							attachedRibbon.m_cb(bounds.Width - this.sideBorder * 2, bounds.Height);
							CalculateDecorations(false);
						}
						bounds.Height += this.topBorder + this.bottomBorder;
					}
					this.boundsOverride = bounds;
					HasBoundsOverride = true;
				}
				else if (IsSizeRestoring)
				{
					// Without a specified size, IsSizeRestoring makes the plain restore bounds the
					// override; the flag is cleared in either case.
					bounds = (Rectangle)restoreBoundsField.GetValue(this);
					this.boundsOverride = bounds;
					HasBoundsOverride = true;
				}
				IsSizeRestoring = false;
			}
			base.WndProc(ref m);
			// If the window in the Normal state ended up with another size, it is set to the
			// computed one while IsClientSizeAdjusted is kept.
			if (bounds.Width != 0 || bounds.Height != 0)
			{
				if (CurrentWindowState == FormWindowState.Normal)
				{
					Rectangle currentBounds = Bounds;
					if (currentBounds.Width != bounds.Width || currentBounds.Height != bounds.Height)
					{
						bool adjusted = IsClientSizeAdjusted;
						SetBounds(currentBounds.X, currentBounds.Y, bounds.Width, bounds.Height, BoundsSpecified.Size);
						IsClientSizeAdjusted = adjusted;
					}
				}
			}
			HasBoundsOverride = false;
			// Runs the layout the host requested through IsUpdatePending.
			if (IsUpdatePending)
			{
				IsUpdatePending = false;
				PerformLayout();
			}
			if (this.shadowManager.IsShown)
			{
				this.shadowManager.UpdateShadowBounds();
			}
		}

		private void WmNcActivate(ref Message m)
		{
			if (Disposing)
			{
				base.WndProc(ref m);
				return;
			}
			// An MDI child dismisses key tips through m_v when it becomes inactive (wParam 0).
			bool isMdiChild = IsMdiChild;
			if (isMdiChild)
			{
				KeyTipRibbon keyTipRibbon = attachedRibbon as KeyTipRibbon;
				if (keyTipRibbon != null)
				{
					if (m.WParam.ToInt32() == 0)
						keyTipRibbon.p_ac.m_v();
				}
			}
			// WS_VISIBLE is removed around the default handling so it does not repaint the
			// standard caption over the custom frame, and restored right after.
			if (!IsBorderVisible)
			{
				int style = Win32.GetWindowLong(m.HWnd, -16); // GWL_STYLE
				Win32.SetWindowLong(m.HWnd, -16, style & ~0x10000000); // without WS_VISIBLE
				base.WndProc(ref m);
				Win32.SetWindowLong(m.HWnd, -16, style);
			}
			else
			{
				bool invalidate = LayoutFlags.p_b || LayoutFlags.p_d;
				int style = Win32.GetWindowLong(m.HWnd, -16); // GWL_STYLE
				Win32.SetWindowLong(m.HWnd, -16, style & ~0x10000000); // without WS_VISIBLE
				base.WndProc(ref m);
				Win32.SetWindowLong(m.HWnd, -16, style);
				// The activation state is read back, then WM_NCPAINT is sent with activation
				// suppressed so that repaint leaves IsActive unchanged.
				UpdateWindowState();
				if ((!LayoutFlags.p_a || isMdiChild) && IsHandleCreated)
				{
					bool suppressed = IsActivationSuppressed;
					IsActivationSuppressed = true;
					Win32.SendMessage(Handle, 0x0085, IntPtr.Zero, IntPtr.Zero); // WM_NCPAINT
					IsActivationSuppressed = suppressed;
				}
				// Under LayoutFlags.p_b or p_d the client area, the MDI client frame and visible
				// child controls are invalidated as well.
				if (invalidate)
				{
					Invalidate();
					if (!isMdiChild && windowState != FormWindowState.Minimized)
					{
						if (!DesignMode && mdiClient != null && mdiClient.IsHandleCreated)
						{
							Win32.RedrawWindow(mdiClient.Handle, IntPtr.Zero, IntPtr.Zero, 0x401); // RDW_INVALIDATE | RDW_FRAME
						}
						foreach (Control control in Controls)
						{
							if (control.Visible)
								control.Invalidate();
						}
					}
				}
				// The ribbon gets m_bu with the new activation, or m_bu(false) on deactivation
				// unless deactivation is being suppressed.
				if (HasRibbon && windowState != FormWindowState.Minimized)
				{
					if (m.WParam != IntPtr.Zero)
						attachedRibbon.m_bu(IsActive);
					else if (!IsDeactivating && !this.popupActive)
						attachedRibbon.m_bu(false);
				}
			}
			// An MDI container forwards the same message to its active child so the child's frame
			// activation follows the parent.
			if (IsMdiContainer)
			{
				Form child = ActiveMdiChild;
				if (child != null && child.IsHandleCreated)
				{
					Win32.SendMessage(child.Handle, m.Msg, m.WParam, m.LParam);
				}
			}
		}

		private void WmActivateApp(ref Message m)
		{
			// When the application loses activation (wParam 0), a minimized ribbon drops its
			// selected tab, each registered drop-down container not yet disposed gets m_q, and the
			// list is emptied.
			if (m.WParam == IntPtr.Zero)
			{
				C1Ribbon ribbon = attachedRibbon as C1Ribbon;
				if (ribbon != null && ribbon.Minimized)
				{
					ribbon.SelectedTab = null;
				}
				foreach (DropDownContainer container in this.ribbonChildren)
				{
					if (!container.IsDisposed)
						container.m_q();
				}
				this.ribbonChildren.Clear();
			}
			base.WndProc(ref m);
		}

		private void WmSetText(ref Message m)
		{
			// WS_VISIBLE is removed while the default handler stores the text, so it does not
			// repaint the standard caption.
			int style = Win32.GetWindowLong(m.HWnd, -16); // GWL_STYLE
			Win32.SetWindowLong(m.HWnd, -16, style & ~0x10000000); // without WS_VISIBLE
			base.WndProc(ref m);
			Win32.SetWindowLong(m.HWnd, -16, style);
			// An MDI child marks its C1RibbonForm parent's title dirty so the parent's WmGetIcon
			// picks up the new child text.
			if (IsMdiChild)
			{
				C1RibbonForm parentForm = MdiParent as C1RibbonForm;
				if (parentForm != null)
					parentForm.IsTitleDirty = true;
			}
			// The caption text is read from lParam and passed to the ribbon; the client area is
			// invalidated only when the new title is non-empty and different from the old one.
			string oldTitle = TitleText.DocumentTitle;
			TitleText.DocumentTitle = Marshal.PtrToStringAuto(m.LParam);
			if (attachedRibbon != null)
				attachedRibbon.m_bs(TitleText.DocumentTitle);
			RedrawFrame();
			if (!string.IsNullOrEmpty(TitleText.DocumentTitle) && oldTitle != TitleText.DocumentTitle && IsHandleCreated && IsHandleReady)
				Invalidate(true);
		}

		private void WmGetTextLength(ref Message m)
		{
			// Length and text are both served from TitleText.DocumentTitle, not from the default
			// window text.
			m.Result = new IntPtr(TitleText.DocumentTitle.Length);
		}

		private void WmGetText(ref Message m)
		{
			string text = TitleText.DocumentTitle;
			int length = text.Length;
			// wParam is the buffer size in characters including the terminator. A 9-character
			// title with a capacity of 5 copies 4 characters plus a null and returns 4; a capacity
			// of 0 or less copies nothing and returns 0.
			int capacity = m.WParam.ToInt32();
			if (capacity <= 0)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			if (length > capacity - 1)
				length = capacity - 1;
			// With 2-byte system characters the UTF-16 units are written directly; otherwise the
			// text is converted to ANSI, its first length bytes are copied and the temporary
			// buffer is freed.
			if (Marshal.SystemDefaultCharSize == 2)
			{
				for (int i = 0; i < length; i++)
				{
					Marshal.WriteInt16(m.LParam, i * 2, text[i]);
				}
				Marshal.WriteInt16(m.LParam, length * 2, '\0');
			}
			else
			{
				IntPtr ansiText = Marshal.StringToHGlobalAnsi(text);
				for (int i = 0; i < length; i++)
				{
					byte value = Marshal.ReadByte(ansiText, i);
					Marshal.WriteByte(m.LParam, i, value);
				}
				Marshal.WriteByte(m.LParam, length, 0);
				Marshal.FreeHGlobal(ansiText);
			}
			m.Result = new IntPtr(length);
		}

		private void WmSetCursor(ref Message m)
		{
			// On Windows 8 or later, without a border, in a terminal session or with no active
			// form, the message gets plain default handling; otherwise WS_VISIBLE is removed
			// around the default handling.
			if (WinUtil.IsWindows8OrLater || !IsBorderVisible || SystemInformation.TerminalServerSession || Form.ActiveForm == null)
			{
				base.WndProc(ref m);
				return;
			}
			int style = Win32.GetWindowLong(m.HWnd, -16); // GWL_STYLE
			Win32.SetWindowLong(m.HWnd, -16, style & ~0x10000000); // without WS_VISIBLE
			base.WndProc(ref m);
			Win32.SetWindowLong(m.HWnd, -16, style);
		}

		private void WmSize(ref Message m)
		{
			// An MDI child being disposed ignores size changes.
			if (IsMdiChild && Disposing)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			// A size change that is not part of an override ends any pending bounds restore.
			if (!HasBoundsOverride)
			{
				IsBoundsRestoreNeeded = false;
			}
			if (!IsBorderVisible)
			{
				base.WndProc(ref m);
				return;
			}
			int style = Win32.GetWindowLong(m.HWnd, -16); // GWL_STYLE
			Win32.SetWindowLong(m.HWnd, -16, style & ~0x10000000); // without WS_VISIBLE
			base.WndProc(ref m);
			Win32.SetWindowLong(m.HWnd, -16, style);
			// Top-level forms redraw the frame, and under LayoutFlags.p_b or p_d also the client
			// area.
			if (TopLevel)
			{
				RedrawFrame();
				if (LayoutFlags.p_b || LayoutFlags.p_d)
				{
					Invalidate();
				}
			}
		}

		private void WmNcHitTest(ref Message m)
		{
			// Answers every hit test itself while a border is visible, without calling base; the
			// button layout is refreshed first and hotButton reset, so each call starts clean.
			if (!IsBorderVisible)
			{
				base.WndProc(ref m);
				return;
			}
			UpdateWindowInfo(m.HWnd);
			// Width of the edge band: dpiMetrics.p_f when maximized, plus 4 logical pixels under
			// LayoutFlags.p_b; 1 logical pixel when minimized; at least 2 logical pixels or the
			// MDI border for a Normal MDI child; 0 for a top-level Normal window.
			int decoration = this.dpiMetrics.p_f;
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			if (windowState == FormWindowState.Minimized)
			{
				decoration = LogicalToDeviceUnits(1);
			}
			else if (!TopLevel && windowState == FormWindowState.Normal)
			{
				decoration = Math.Max(LogicalToDeviceUnits(2), GetMdiChildBorder());
			}
			else if (windowState != FormWindowState.Maximized)
			{
				decoration = 0;
			}
			else if (LayoutFlags.p_b)
			{
				decoration += LogicalToDeviceUnits(4);
			}
			// clientArea is the window without the band and, when the form draws its own title
			// bar, without the title height; points between the two belong to the caption.
			Rectangle clientArea = windowRect;
			clientArea.Inflate(-decoration, -decoration);
			if (!HasRibbon || windowState == FormWindowState.Minimized)
			{
				int titleHeight = LogicalToDeviceUnits(RibbonStyle.ConstSet[StyleConst.FormTitleHeight]);
				if (ShowsMdiChildMenu)
				{
					titleHeight += LogicalToDeviceUnits(RibbonStyle.ConstSet[StyleConst.MdiFormTitleHeight]);
				}
				clientArea.Height -= titleHeight;
				clientArea.Y += titleHeight;
			}
			int left = windowRect.X;
			int top = windowRect.Y;
			int cornerSize = LogicalToDeviceUnits(20);
			Rectangle innerRect = new Rectangle(left + decoration, top + decoration,
				windowRect.Width - decoration - decoration, windowRect.Height - decoration - decoration);
			int hitTest = 1; // HTCLIENT
			this.hotButton = ButtonKind.None;
			if (!windowRect.Contains(x, y))
			{
				hitTest = 0; // HTNOWHERE
			}
			else if (CurrentWindowState == FormWindowState.Normal && !innerRect.Contains(x, y))
			{
				// For a top-level Normal window the band is 0 wide, so innerRect equals windowRect
				// and only MDI children reach this branch. Band points become resize codes for
				// sizable styles, with 20-logical-pixel corners, and hit nothing otherwise.
				hitTest = 0;
				if (IsFixedBorder)
				{
					int right = windowRect.Right - LogicalToDeviceUnits(1);
					int bottom = windowRect.Bottom - LogicalToDeviceUnits(1);

					if (x - left < decoration)
					{
						if (y - top < cornerSize)
							hitTest = 13; // HTTOPLEFT
						else if (bottom - y < cornerSize)
							hitTest = 16; // HTBOTTOMLEFT
						else
							hitTest = 10; // HTLEFT
					}
					else if (y - top < decoration)
					{
						if (x - left < cornerSize)
							hitTest = 13; // HTTOPLEFT
						else if (right - x < cornerSize)
							hitTest = 14; // HTTOPRIGHT
						else
							hitTest = 12; // HTTOP
					}
					else if (right - x < decoration)
					{
						if (y - top < cornerSize)
							hitTest = 14; // HTTOPRIGHT
						else if (bottom - y < cornerSize)
							hitTest = 17; // HTBOTTOMRIGHT
						else
							hitTest = 11; // HTRIGHT
					}
					else if (x - left < cornerSize)
						hitTest = 16; // HTBOTTOMLEFT
					else if (right - x < cornerSize)
						hitTest = 17; // HTBOTTOMRIGHT
					else
						hitTest = 15; // HTBOTTOM
				}
			}
			else if (!clientArea.Contains(x, y))
			{
				// Caption zone: a maximized window below the title text hits nothing and the rest
				// is caption; the icon opens the system menu and each visible button returns its
				// code, becoming hot only if enabled.
				if (CurrentWindowState == FormWindowState.Maximized && y >= TitleText.Bottom)
					hitTest = 0; // HTNOWHERE
				else
					hitTest = 2; // HTCAPTION

				if (IconArea.IconShown && IconArea.IconBounds.Contains(x, y))
				{
					hitTest = 3; // HTSYSMENU
				}
				else if (HelpButton.Visible && HelpButton.Bounds.Contains(x, y))
				{
					if (HelpButton.Enabled)
						HotCaptionButton = ButtonKind.Help;
					hitTest = 21; // HTHELP
				}
				else if (MinimizeButton.Visible && MinimizeButton.Bounds.Contains(x, y))
				{
					if (MinimizeButton.Enabled)
						HotCaptionButton = ButtonKind.Minimize;
					hitTest = 8; // HTMINBUTTON
				}
				else if (MaximizeButton.Visible && MaximizeButton.Bounds.Contains(x, y))
				{
					if (MaximizeButton.Enabled)
						HotCaptionButton = ButtonKind.Maximize;
					hitTest = 9; // HTMAXBUTTON
				}
				else if (CloseButton.Visible && CloseButton.Bounds.Contains(x, y))
				{
					if (CloseButton.Enabled)
						HotCaptionButton = ButtonKind.Close;
					hitTest = 20; // HTCLOSE
				}
				else if (ShowsMdiChildMenu)
				{
					// MDI child buttons and icon report HTCAPTION but still become hot, so
					// WmNcLButtonDown captures the press and WmLButtonUp turns it into a click.
					if (MinimizeChildButton.Visible && MinimizeChildButton.Bounds.Contains(x, y))
					{
						if (MinimizeChildButton.Enabled)
							HotCaptionButton = ButtonKind.MinimizeChild;
						hitTest = 2;
					}
					else if (RestoreChildButton.Visible && RestoreChildButton.Bounds.Contains(x, y))
					{
						if (RestoreChildButton.Enabled)
							HotCaptionButton = ButtonKind.RestoreChild;
						hitTest = 2;
					}
					else if (CloseChildButton.Visible && CloseChildButton.Bounds.Contains(x, y))
					{
						if (CloseChildButton.Enabled)
							HotCaptionButton = ButtonKind.CloseChild;
						hitTest = 2;
					}
					else if (IconPainter.IconShown && IconPainter.IconBounds.Contains(x, y))
					{
						hitTest = 2;
					}
				}
			}
			else
			{
				// In the client area, a disabled ribbon leaves the form's own buttons
				// hit-testable, and the ribbon's caption area (p_aa or m_bv) returns HTCAPTION so
				// the window can be dragged there.
				if (HasRibbon)
				{
					if (!attachedRibbon.Enabled)
					{
						if (HelpButton.Visible && HelpButton.Bounds.Contains(x, y))
						{
							if (HelpButton.Enabled)
								HotCaptionButton = ButtonKind.Help;
							hitTest = 21; // HTHELP
						}
						else if (MinimizeButton.Visible && MinimizeButton.Bounds.Contains(x, y))
						{
							if (MinimizeButton.Enabled)
								HotCaptionButton = ButtonKind.Minimize;
							hitTest = 8; // HTMINBUTTON
						}
						else if (MaximizeButton.Visible && MaximizeButton.Bounds.Contains(x, y))
						{
							if (MaximizeButton.Enabled)
								HotCaptionButton = ButtonKind.Maximize;
							hitTest = 9; // HTMAXBUTTON
						}
						else if (CloseButton.Visible && CloseButton.Bounds.Contains(x, y))
						{
							if (CloseButton.Enabled)
								HotCaptionButton = ButtonKind.Close;
							hitTest = 20; // HTCLOSE
						}
					}

					if (attachedRibbon.p_aa.Contains(x, y) || attachedRibbon.m_bv(x, y))
					{
						hitTest = 2; // HTCAPTION
					}
				}
				if (HasStatusBar)
				{
					if (attachedStatusBar.p_g.Contains(x, y))
					{
						// A point over the status bar area returns HTBOTTOMRIGHT (HTBOTTOMLEFT in a
						// right-to-left layout), which turns that area into a resize handle.
						hitTest = IsRightToLeftLayout ? 16 : 17; // HTBOTTOMLEFT : HTBOTTOMRIGHT
					}
				}
			}
			m.Result = new IntPtr(hitTest);
		}

		private void WmNcCalcSize(ref Message m)
		{
			// Borders are recomputed only when the state was or is not Normal; a Normal-to-Normal
			// pass keeps the cached values.
			FormWindowState tmpState = this.windowState;
			UpdateWindowInfo(m.HWnd);
			if (IsBorderVisible)
			{
				if (tmpState != FormWindowState.Normal || this.windowState != FormWindowState.Normal)
					CalculateDecorations(false);
			}

			if (!IsBorderVisible)
			{
				base.WndProc(ref m);
				return;
			}

			// wParam 0 passes a single RECT, otherwise NCCALCSIZE_PARAMS whose first rectangle is
			// the proposed window; deflating it by the borders gives the client rectangle, so
			// window (0, 0, 800, 600) with side 4, top 34 and bottom 4 gives client (4, 34, 796,
			// 596).
			if (m.WParam == IntPtr.Zero)
			{
				Win32.RECT rect = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
				rect.Deflate(this.sideBorder, this.topBorder, this.sideBorder, this.bottomBorder);
				// An MDI child also runs the default handling, but the deflated rectangle is
				// written over its result; a minimized top-level window gets an empty client area.
				if (MdiParent != null)
					base.WndProc(ref m);
				else if (this.windowState == FormWindowState.Minimized)
					rect = default(Win32.RECT);
				Marshal.StructureToPtr(rect, m.LParam, true);
			}
			else
			{
				Win32.NCCALCSIZE_PARAMS calcParams = (Win32.NCCALCSIZE_PARAMS)m.GetLParam(typeof(Win32.NCCALCSIZE_PARAMS));
				calcParams.windowNewRect.Deflate(this.sideBorder, this.topBorder, this.sideBorder, this.bottomBorder);
				if (MdiParent != null)
					base.WndProc(ref m);
				else if (this.windowState == FormWindowState.Minimized)
					calcParams.windowNewRect = default(Win32.RECT);
				Marshal.StructureToPtr(calcParams, m.LParam, true);
			}
			if (ShowsFullTitleBar || IsRibbonDisabled)
			{
				UpdateHotButton();
			}
			m.Result = IntPtr.Zero;
		}

		private void WmNcPaint(ref Message m)
		{
			// During disposal the message is swallowed.
			if (Disposing)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			if (!IsBorderVisible)
			{
				UpdateWindowInfo(m.HWnd);
				base.WndProc(ref m);
				return;
			}

			// For a top-level custom frame, parked shadows are shown unless the restore animation
			// is still running.
			if (CustomFrame && TopLevel)
			{
				if (this.shadowManager.PendingUpdate && !TestFlag(FlagAnimating))
				{
					this.shadowManager.ShowShadows(IsActive);
					WinUtil.BringFormsToFront(OwnedForms);
				}

				// When the ribbon draws the caption (visible ribbon, not minimized), painting ends
				// here; under LayoutFlags.p_a the default handling still runs, with WS_VISIBLE
				// removed in terminal sessions before Windows 10 1607. Without a ribbon frame
				// under p_a, the form is invalidated unless the message came from
				// RefreshButtonStates.
				bool ribbonFrame = HasRibbon && this.windowState != FormWindowState.Minimized;
				if (LayoutFlags.p_a)
				{
					if (ribbonFrame)
					{
						if (SystemInformation.TerminalServerSession && !WinUtil.IsWindows10V1607OrLater)
						{
							int style = Win32.GetWindowLong(m.HWnd, -16); // GWL_STYLE
							Win32.SetWindowLong(m.HWnd, -16, style & ~0x10000000); // without WS_VISIBLE
							base.WndProc(ref m);
							Win32.SetWindowLong(m.HWnd, -16, style);
						}
						else
						{
							base.WndProc(ref m);
						}
					}
					else if (!TestFlag(FlagRepaintingButtons))
					{
						Invalidate(true);
					}
				}
				if (ribbonFrame)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}

			// Frame painting is skipped while the region is being replaced or a ribbon popup is
			// open; otherwise state and button states are refreshed and PaintFrame draws on the
			// whole-window DC, which is released afterwards.
			if (!IsDeactivating && !this.popupActive)
			{
				UpdateWindowInfo(m.HWnd);

				HelpButton.UpdateState();
				MinimizeButton.UpdateState();
				MaximizeButton.UpdateState();
				CloseButton.UpdateState();
				if (ShowsMdiChildMenu)
				{
					MinimizeChildButton.UpdateState();
					RestoreChildButton.UpdateState();
					CloseChildButton.UpdateState();
				}
				IntPtr hdc = Win32.GetWindowDC(m.HWnd);
				if (hdc != IntPtr.Zero)
				{
					PaintFrame(hdc);
					Win32.ReleaseDC(m.HWnd, hdc);
				}
			}
			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// Marks the title dirty and stops default processing of these messages.
		/// </summary>
		private void WmNcUahDraw(ref Message m)
		{
			IsTitleDirty = true;
			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// Ends the tracking started by HotCaptionButton and repaints the buttons if one was hot.
		/// </summary>
		private void WmNcMouseLeave(ref Message m)
		{
			if (!IsBorderVisible)
			{
				base.WndProc(ref m);
				return;
			}
			if (IsMouseTracking)
			{
				IsMouseTracking = false;
				if (this.hotButton != ButtonKind.None)
				{
					this.hotButton = ButtonKind.None;
					RefreshButtonStates();
				}
			}
			m.Result = IntPtr.Zero;
		}

		private void WmNcLButtonDown(ref Message m)
		{
			// A click on the maximized MDI child's icon opens that child's system menu and sends
			// the chosen command, which TPM_RETURNCMD makes TrackPopupMenu return, to the child.
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			if (IconPainter.IconShown && IconPainter.IconBounds.Contains(x, y))
			{
				int command = Win32.TrackPopupMenu(Win32.GetSystemMenu(activeMdiChild.Handle, false), 0x100, x, y, 0, activeMdiChild.Handle, IntPtr.Zero); // TPM_RETURNCMD
				if (command != 0)
				{
					Win32.SendMessage(activeMdiChild.Handle, 0x0112, new IntPtr(command), IntPtr.Zero); // WM_SYSCOMMAND
				}
				m.Result = IntPtr.Zero;
				return;
			}
			// Presses outside caption buttons, such as drags and resizes, go to the default
			// handler.
			if (this.hotButton == ButtonKind.None)
			{
				base.WndProc(ref m);
				return;
			}
			// The hot button becomes pressed, leave tracking is cancelled and the mouse captured,
			// so the release arrives as WM_LBUTTONUP and is handled by WmLButtonUp.
			this.pressedButton = this.hotButton;
			if (IsMouseTracking)
			{
				IsMouseTracking = false;
				Win32.TRACKMOUSEEVENT track = Win32.TRACKMOUSEEVENT.CreateInitialized();
				track.dwFlags = 0x80000012u; // TME_CANCEL | TME_LEAVE | TME_NONCLIENT
				track.hwndTrack = Handle;
				Win32.TrackMouseEvent(ref track);
			}
			RedrawFrame();
			Win32.SetCapture(m.HWnd);
			m.Result = IntPtr.Zero;
		}

		/// <summary>
		/// Hover is tracked only where the form draws buttons itself: a full title bar or a
		/// disabled ribbon.
		/// </summary>
		private void UpdateHoverState()
		{
			if (ShowsFullTitleBar || IsRibbonDisabled)
			{
				UpdateHotButton();
				RefreshButtonStates();
			}
		}

		private void WmMouseMove(ref Message m)
		{
			UpdateHoverState();
			// While a button is pressed, mouse moves only update hover and are not passed on.
			if (this.pressedButton == ButtonKind.None)
			{
				base.WndProc(ref m);
				return;
			}
			m.Result = IntPtr.Zero;
		}

		private void WmNcMouseMove(ref Message m)
		{
			UpdateHoverState();
			base.WndProc(ref m);
		}

		private void WmLButtonUp(ref Message m)
		{
			// The click fires only when the release happens over the pressed button (hot equals
			// pressed); releasing elsewhere just cancels the press.
			if (this.pressedButton == ButtonKind.None)
			{
				base.WndProc(ref m);
				return;
			}
			Win32.ReleaseCapture();
			if (this.pressedButton == this.hotButton)
			{
				ClickCaptionButton(this.pressedButton);
			}
			this.pressedButton = ButtonKind.None;
			m.Result = IntPtr.Zero;
		}

		private void WmNcRButtonUp(ref Message m)
		{
			// A right click on the caption while the ribbon draws the title bar opens the window's
			// system menu and sends the chosen command; otherwise default handling applies.
			if (m.WParam.ToInt32() == 2 && !ShowsFullTitleBar) // HTCAPTION
			{
				int x = Win32.GET_X_LPARAM(m.LParam);
				int y = Win32.GET_Y_LPARAM(m.LParam);
				int command = Win32.TrackPopupMenu(Win32.GetSystemMenu(m.HWnd, false), 0x100, x, y, 0, m.HWnd, IntPtr.Zero); // TPM_RETURNCMD
				if (command != 0)
				{
					Win32.SendMessage(m.HWnd, 0x0112, new IntPtr(command), IntPtr.Zero); // WM_SYSCOMMAND
				}
				m.Result = IntPtr.Zero;
				return;
			}
			base.WndProc(ref m);
		}

		private void WmGetIcon(ref Message m)
		{
			// After default handling, while a maximized MDI child is shown in the caption, the
			// title is refreshed from the child's text: always when IsTitleDirty was set,
			// otherwise only under LayoutFlags.p_c and when the text changed.
			base.WndProc(ref m);
			if (activeMdiChild != null && IsMdiChildActive)
			{
				string text = activeMdiChild.Text;
				if (IsTitleDirty)
				{
					IsTitleDirty = false;
				}
				else if (!LayoutFlags.p_c || text == mdiChildText)
				{
					return;
				}
				mdiChildText = text;
				if (attachedRibbon != null)
				{
					attachedRibbon.m_bt(text);
				}
				TitleText.AppTitle = text;
				RedrawFrame();
			}
		}

		private void WmSetIcon(ref Message m)
		{
			// The small icon (wParam 0) becomes a bitmap of SystemInformation.SmallIconSize and
			// the big icon (wParam 1) one of 32 x 32; the Icon wrapper is disposed while IconArea
			// keeps the native handle, a zero handle clears formIcon, the ribbon gets the bitmap,
			// and default handling runs last.
			if (m.WParam.ToInt32() == 0) // ICON_SMALL
			{
				IntPtr hIcon = m.LParam;
				IconArea.Handle = hIcon;
				if (hIcon == IntPtr.Zero)
				{
					formIcon = null;
				}
				else
				{
					Icon icon = Icon.FromHandle(hIcon);
					formIcon = icon.ToBitmap();
					icon.Dispose();
					if (formIcon.Width != SystemInformation.SmallIconSize.Width || formIcon.Height != SystemInformation.SmallIconSize.Height)
					{
						formIcon = new Bitmap(formIcon, SystemInformation.SmallIconSize);
					}
				}
				if (attachedRibbon != null)
				{
					attachedRibbon.m_br(formIcon);
				}
			}
			else if (m.WParam.ToInt32() == 1) // ICON_BIG
			{
				IntPtr hIcon = m.LParam;
				IconArea.Handle = hIcon;
				if (hIcon == IntPtr.Zero)
				{
					formIcon = null;
				}
				else
				{
					Icon icon = Icon.FromHandle(hIcon);
					formIcon = icon.ToBitmap();
					icon.Dispose();
					if (formIcon.Width != 32 || formIcon.Height != 32)
					{
						formIcon = new Bitmap(formIcon, new Size(32, 32));
					}
				}
				if (attachedRibbon != null)
				{
					attachedRibbon.m_br(formIcon);
				}
			}
			base.WndProc(ref m);
		}

		private void WmInitMenuPopup(ref Message m)
		{
			// Move is greyed in the window menu while maximized and enabled in the Normal state; a
			// minimized window keeps the menu's own setting.
			if (this.windowState == FormWindowState.Maximized)
			{
				Win32.EnableMenuItem(m.WParam, 0xF010, 1); // SC_MOVE, MF_GRAYED
			}
			else if (this.windowState == FormWindowState.Normal)
			{
				Win32.EnableMenuItem(m.WParam, 0xF010, 0); // SC_MOVE, MF_ENABLED
			}
			base.WndProc(ref m);
			// A high word of 1 marks the window menu and a low word of 0 its position; with a
			// ribbon shown, the menu handle is kept and its opening counts as a click for
			// CheckIconDoubleClick.
			if (HasRibbon && this.windowState != FormWindowState.Minimized && Win32.HIWORDU(m.LParam) == 1 && Win32.LOWORDU(m.LParam) == 0)
			{
				this.systemMenuHandle = m.WParam.ToInt64();
				CheckIconDoubleClick();
			}
		}

		private void WmUninitMenuPopup(ref Message m)
		{
			base.WndProc(ref m);
			if (HasRibbon && this.windowState != FormWindowState.Minimized)
			{
				// Closing that same menu counts as the next click.
				if (this.systemMenuHandle == m.WParam.ToInt64())
				{
					CheckIconDoubleClick();
				}
			}
		}

		#endregion

		#region IC1ThemeControl

		/// <summary>
		/// Applies the specified theme to the form.
		/// </summary>
		/// <param name="newTheme">The theme to apply, or null to restore the default style.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object newTheme)
		{
			// A null theme refreshes the style from its own p_a and p_b values and lets the form
			// font be used again; a theme is applied to the style, which is then scaled from the
			// system DPI to the device DPI.
			ThemeHolder theme = null;
			if (newTheme != null)
				theme = new ThemeHolder(newTheme);

			RibbonStyle style = this.ribbonStyle;
			bool isCreated = false;
			// While no theme is in effect, the current font is captured as designFont, or null
			// when it is the default font.
			if (useBaseFont)
			{
				if (base.Font != DefaultFont)
				{
					designFont = base.Font;
				}
				else
				{
					designFont = null;
				}
			}

			// Without an existing style a new one is built and installed at the end; reading
			// this.RibbonStyle in the null-theme branch first creates the lazy default, which the
			// later assignment disposes again.
			if (style == null)
			{
				style = new RibbonStyle();
				isCreated = true;
			}

			if (theme == null)
			{
				style.Refresh(this.RibbonStyle.p_a, this.RibbonStyle.p_b, false);
				useBaseFont = true;
			}
			else
			{
				style.BeginUpdate();
				ThemeApplier.m_a(style, theme);
				style.m_c(DpiHelper.SystemDpi, GetDeviceDpi(), this);
				style.EndUpdate();
				useBaseFont = false;
			}
			// Goes through the Font setter, so borders and frame are recomputed; the theme's
			// content font falls back to designFont.
			Font = style.FontSet[StyleFont.FormContent].GetFont(designFont);
			// Only a newly created style is installed and handed to the ribbon and status bar
			// through m_bw; an existing style was changed in place.
			if (isCreated)
			{
				RibbonStyle = style;
				if (attachedRibbon != null)
					attachedRibbon.m_bw(style);
				if (attachedStatusBar != null)
					attachedStatusBar.m_bw(style);
			}
		}

		#endregion

		#region ISupportDpi

		/// <summary>
		/// Forwards to the Control DPI helpers.
		/// </summary>
		int ISupportDpi.LogicalToDeviceUnits(int value)
		{
			return base.LogicalToDeviceUnits(value);
		}

		Size ISupportDpi.LogicalToDeviceUnits(Size value)
		{
			return base.LogicalToDeviceUnits(value);
		}

		void ISupportDpi.ScaleBitmapLogicalToDevice(ref Bitmap bitmap)
		{
			base.ScaleBitmapLogicalToDevice(ref bitmap);
		}

		#endregion
	}
}
