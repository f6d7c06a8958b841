// Written from its callers (C1RibbonForm.cs, CaptionButton.cs, TitleText.cs, RibbonUtil.cs, KeyTip*.cs): the layer
// between the ribbon form and the controls it frames stood in no part. C1RibbonForm calls it under the short member
// names it was compiled against (m_bo, p_aa, ...); each member below keeps the name its callers use and says what it
// does. RibbonBase and StatusBarBase are the bases of C1Ribbon and C1StatusBar that the form attaches to: they keep
// the form's state (host, activation, window state, icon, titles, caption buttons) that the form hands on, and the
// style the form shares with them. KeyTipRibbon adds the keyboard access (key tips) state that the form drives with
// the Alt and F10 keys. DpiMetrics and LayoutFlags give the frame sizes and the system's frame features;
// PathIconRenderer draws the caption buttons' path glyphs with GDI+ (266_C1's renderer of that name stands on a
// Direct2D wrapper no part holds).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>What the ribbon and the status bar ask of the form that frames them.</summary>
	internal interface IRibbonFormHost
	{
		/// <summary>Clicks the form's help button.</summary>
		void sfiv();
		/// <summary>Clicks the form's minimize button.</summary>
		void bbbw();
		/// <summary>Clicks the form's maximize (or restore) button.</summary>
		void qudw();
		/// <summary>Clicks the form's close button.</summary>
		void qsov();
		/// <summary>Recomputes the form's decorations and frame (the ribbon's caption height changed).</summary>
		void vbhb();
		/// <summary>Minimizes the active MDI child.</summary>
		void twyi();
		/// <summary>Restores the active MDI child.</summary>
		void paun();
		/// <summary>Closes the active MDI child.</summary>
		void eevq();
		/// <summary>Notes that a popup of the ribbon opened (true) or closed (false).</summary>
		void gkrp(bool active);
		/// <summary>Draws the form's caption button glyphs at the given offset.</summary>
		void auau(Graphics g, int ox, int oy);
		/// <summary>True if the form shows a border.</summary>
		bool p_bb { get; }
		/// <summary>True if the form shows its control box.</summary>
		bool p_bc { get; }
		/// <summary>True if the form draws its own frame.</summary>
		bool p_bd { get; }
		/// <summary>The width of the form's frame at its DPI.</summary>
		int qecu { get; }
		/// <summary>True if the form is laid out right to left.</summary>
		bool Rtl { get; }
		/// <summary>Forgets that the caller fixed the client size.</summary>
		void m_ch();
		/// <summary>Asks for a frame update.</summary>
		void m_ci();
		/// <summary>Asks for a frame update and updates the form now.</summary>
		void m_cj();
		/// <summary>True if the form is an MDI child.</summary>
		bool p_e { get; }
	}

	/// <summary>The caption buttons of a ribbon form (and of its MDI child menu).</summary>
	internal enum ButtonKind
	{
		None,
		Help,
		Minimize,
		Maximize,
		Restore,
		Close,
		MinimizeChild,
		RestoreChild,
		CloseChild,
		MdiMinimize,
		MdiRestore,
		MdiClose
	}

	/// <summary>The look of a caption button.</summary>
	internal enum ButtonState
	{
		Normal,
		Hot,
		Pressed,
		Inactive
	}

	/// <summary>A control that hands the ribbon it holds to the form (the ribbon stands inside it).</summary>
	public interface IC1RibbonHolder
	{
		/// <summary>The ribbon held.</summary>
		Control GetRibbonControl();
	}

	/// <summary>A control that hands the status bar it holds to the form.</summary>
	public interface IC1StatusBarHolder
	{
		/// <summary>The status bar held.</summary>
		Control GetStatusBarControl();
	}

	/// <summary>The base of the ribbon: what the ribbon form hands on to it and asks of it.</summary>
	public abstract class RibbonBase : RibbonControlBase
	{
		private IRibbonFormHost _formHost;
		private bool _formActive;
		private FormWindowState _windowState;
		private FormBorderStyle _borderStyle = FormBorderStyle.Sizable;
		private Image _formIcon;
		private string _documentTitle = string.Empty;
		private string _mdiChildText = string.Empty;
		private Form _mdiChild;
		private readonly bool[] _buttons = new bool[7];
		private RibbonStyle _ribbonStyle;
		private bool _keepActive;

		/// <summary>The form that frames the ribbon, or null.</summary>
		internal IRibbonFormHost FormHost
		{
			get { return _formHost; }
		}

		/// <summary>True while the framing form is active.</summary>
		internal bool FormActive
		{
			get { return _formActive; }
		}

		/// <summary>The framing form's window state.</summary>
		internal FormWindowState FormWindowState
		{
			get { return _windowState; }
		}

		/// <summary>The framing form's border style.</summary>
		internal FormBorderStyle FormBorderStyle
		{
			get { return _borderStyle; }
		}

		/// <summary>The framing form's icon (null when the form shows no control box).</summary>
		internal Image FormIcon
		{
			get { return _formIcon; }
		}

		/// <summary>The framing form's document title.</summary>
		internal string DocumentTitle
		{
			get { return _documentTitle; }
		}

		/// <summary>The text of the active MDI child (empty when none is attached).</summary>
		internal string MdiChildText
		{
			get { return _mdiChildText; }
		}

		/// <summary>The active MDI child of the framing form, or null.</summary>
		internal Form MdiChild
		{
			get { return _mdiChild; }
		}

		/// <summary>
		/// The caption buttons as the form shows them: help visible, minimize visible and enabled, maximize visible
		/// and enabled, close visible and enabled.
		/// </summary>
		internal bool[] CaptionButtons
		{
			get { return (bool[])_buttons.Clone(); }
		}

		/// <summary>Gets or sets the style the ribbon is drawn with.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonStyle RibbonStyle
		{
			get
			{
				if (_ribbonStyle == null)
					_ribbonStyle = new RibbonStyle();
				return _ribbonStyle;
			}
		}

		/// <summary>True if the ribbon takes part in keyboard access (key tips).</summary>
		[Browsable(false)]
		public virtual bool SupportsKeyTips
		{
			get { return false; }
		}

		/// <summary>
		/// The form attaches the ribbon and hands on its state: host, activation, window and border state, icon,
		/// document title and the caption buttons (help visible, then visible and enabled for minimize, maximize and close).
		/// </summary>
		internal void m_bo(IRibbonFormHost host, bool active, FormWindowState windowState, FormBorderStyle borderStyle,
			Image icon, string title, bool helpVisible, bool minimizeVisible, bool minimizeEnabled, bool maximizeVisible,
			bool maximizeEnabled, bool closeVisible, bool closeEnabled)
		{
			_formHost = host;
			_formActive = active;
			_windowState = windowState;
			_borderStyle = borderStyle;
			_formIcon = icon;
			_documentTitle = title ?? string.Empty;
			SetButtons(helpVisible, minimizeVisible, minimizeEnabled, maximizeVisible, maximizeEnabled, closeVisible, closeEnabled);
			OnFormStateChanged();
		}

		/// <summary>The form detaches the ribbon.</summary>
		internal void m_bp()
		{
			_formHost = null;
			_formActive = false;
			_formIcon = null;
			_mdiChild = null;
			_mdiChildText = string.Empty;
			OnFormStateChanged();
		}

		/// <summary>The framing form became active (true) or inactive.</summary>
		internal void m_bu(bool active)
		{
			// While p_ab is set (an MDI child's activation is processed) the ribbon keeps its active look.
			if (!active && _keepActive)
				return;
			if (_formActive != active)
			{
				_formActive = active;
				OnFormStateChanged();
			}
		}

		/// <summary>Keeps the ribbon's active look through deactivation while set.</summary>
		internal bool p_ab
		{
			get { return _keepActive; }
			set { _keepActive = value; }
		}

		/// <summary>The framing form's window state, border style or activation changed.</summary>
		internal void m_by(FormWindowState windowState, FormBorderStyle borderStyle, bool active)
		{
			_windowState = windowState;
			_borderStyle = borderStyle;
			_formActive = active;
			OnFormStateChanged();
		}

		/// <summary>An MDI child became the active child.</summary>
		internal void m_bz(Form mdiChild)
		{
			_mdiChild = mdiChild;
			_mdiChildText = mdiChild != null ? mdiChild.Text : string.Empty;
			OnFormStateChanged();
		}

		/// <summary>The active MDI child is detached.</summary>
		internal void m_ca()
		{
			_mdiChild = null;
			_mdiChildText = string.Empty;
			OnFormStateChanged();
		}

		/// <summary>The form's document title changed.</summary>
		internal void m_bs(string title)
		{
			_documentTitle = title ?? string.Empty;
			OnFormStateChanged();
		}

		/// <summary>The active MDI child's text changed.</summary>
		internal void m_bt(string text)
		{
			_mdiChildText = text ?? string.Empty;
			OnFormStateChanged();
		}

		/// <summary>The form's icon changed.</summary>
		internal void m_br(Image icon)
		{
			_formIcon = icon;
			OnFormStateChanged();
		}

		/// <summary>The form laid its caption buttons out again.</summary>
		internal void m_bq(bool helpVisible, bool minimizeVisible, bool minimizeEnabled, bool maximizeVisible,
			bool maximizeEnabled, bool closeVisible, bool closeEnabled)
		{
			SetButtons(helpVisible, minimizeVisible, minimizeEnabled, maximizeVisible, maximizeEnabled, closeVisible, closeEnabled);
			OnFormStateChanged();
		}

		private void SetButtons(params bool[] values)
		{
			values.CopyTo(_buttons, 0);
		}

		/// <summary>The form shares its style with the ribbon.</summary>
		internal void m_bw(RibbonStyle style)
		{
			if (_ribbonStyle == style)
				return;
			_ribbonStyle = style;
			OnStyleAttached();
		}

		/// <summary>The form gives the ribbon its client width before it measures its own frame.</summary>
		internal void m_cb(int width, int height)
		{
			if (Dock == DockStyle.Top || Dock == DockStyle.Fill)
				Width = width;
			OnFormStateChanged();
		}

		/// <summary>The form's caption font changed.</summary>
		internal void m_cc()
		{
			OnFormStateChanged();
		}

		/// <summary>The part of the ribbon (in its client coordinates) that acts as the form's caption.</summary>
		internal virtual Rectangle p_aa
		{
			get { return Rectangle.Empty; }
		}

		/// <summary>True if the point (in the ribbon's client coordinates) is an empty spot of the ribbon's caption row.</summary>
		internal virtual bool m_bv(int x, int y)
		{
			return false;
		}

		/// <summary>The form's state that the ribbon shows changed.</summary>
		internal virtual void OnFormStateChanged()
		{
			Invalidate();
		}

		/// <summary>Another style was attached.</summary>
		internal virtual void OnStyleAttached()
		{
			Invalidate();
		}
	}

	/// <summary>
	/// A ribbon with keyboard access: Alt (or F10) shows the key tips, a second Alt, Escape or a click hides them.
	/// </summary>
	public abstract class KeyTipRibbon : RibbonBase
	{
		private readonly KeyTipState _keyTips;
		private bool _captureAltKeyInTerminalSession;
		private bool _captureF10Key = true;

		protected KeyTipRibbon()
		{
			_keyTips = new KeyTipState(this);
		}

		/// <summary>The key tip state the form drives.</summary>
		internal KeyTipState p_ac
		{
			get { return _keyTips; }
		}

		/// <summary>Gets or sets whether Alt shows the key tips in a remote (terminal server) session.</summary>
		[DefaultValue(false)]
		public bool CaptureAltKeyInTerminalSession
		{
			get { return _captureAltKeyInTerminalSession; }
			set { _captureAltKeyInTerminalSession = value; }
		}

		/// <summary>Gets or sets whether F10 shows the key tips.</summary>
		[DefaultValue(true)]
		public bool CaptureF10Key
		{
			get { return _captureF10Key; }
			set { _captureF10Key = value; }
		}

		/// <summary>The ribbon takes part in keyboard access.</summary>
		public override bool SupportsKeyTips
		{
			get { return true; }
		}

		/// <summary>The key tips were shown or hidden.</summary>
		internal virtual void OnKeyTipsChanged()
		{
			Invalidate();
		}
	}

	/// <summary>The key tip mode of a ribbon, as the Alt, F10 and Escape keys and the mouse change it.</summary>
	internal class KeyTipState
	{
		private readonly KeyTipRibbon _ribbon;
		private bool _altDown;
		private bool _f10Down;
		private bool _shown;

		internal KeyTipState(KeyTipRibbon ribbon)
		{
			_ribbon = ribbon;
		}

		/// <summary>True while the key tips are shown.</summary>
		internal bool Shown
		{
			get { return _shown; }
		}

		/// <summary>True between an Alt press and its release (with no other key between).</summary>
		internal bool AltPending
		{
			get { return _altDown; }
		}

		/// <summary>Alt was pressed: hides shown key tips (true: the key was used) or arms them for the release.</summary>
		internal bool bcn()
		{
			if (_shown)
			{
				SetShown(false);
				_altDown = false;
				return true;
			}
			_altDown = true;
			return false;
		}

		/// <summary>Alt was released: shows the key tips if Alt was pressed alone.</summary>
		internal void hxd()
		{
			if (_altDown)
			{
				_altDown = false;
				SetShown(true);
			}
		}

		/// <summary>F10 was pressed: hides shown key tips, or arms them for the release.</summary>
		internal void urh()
		{
			_altDown = false;
			if (_shown)
				SetShown(false);
			else
				_f10Down = true;
		}

		/// <summary>F10 was released: shows the key tips if F10 armed them.</summary>
		internal void srl()
		{
			if (_f10Down)
			{
				_f10Down = false;
				SetShown(true);
			}
		}

		/// <summary>Another key was released with Alt held: Alt no longer shows the key tips.</summary>
		internal void dcx()
		{
			_altDown = false;
		}

		/// <summary>Another key or the mouse was used: Alt no longer shows the key tips, and shown ones go.</summary>
		internal void m_v()
		{
			_altDown = false;
			_f10Down = false;
			SetShown(false);
		}

		/// <summary>A key was used by an item: the key tips go.</summary>
		internal void wkz()
		{
			m_v();
		}

		/// <summary>The ribbon's layout changed: shown key tips are placed again.</summary>
		internal void utv()
		{
			if (_shown)
				_ribbon.OnKeyTipsChanged();
		}

		private void SetShown(bool shown)
		{
			if (_shown == shown)
				return;
			_shown = shown;
			_ribbon.OnKeyTipsChanged();
		}
	}

	/// <summary>The base of the status bar: what the ribbon form hands on to it.</summary>
	public abstract class StatusBarBase : RibbonControlBase
	{
		private IRibbonFormHost _formHost;
		private RibbonStyle _ribbonStyle;
		private bool _keyTipsShown;

		/// <summary>The form that frames the status bar, or null.</summary>
		internal IRibbonFormHost FormHost
		{
			get { return _formHost; }
		}

		/// <summary>Gets the style the status bar is drawn with.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonStyle RibbonStyle
		{
			get
			{
				if (_ribbonStyle == null)
					_ribbonStyle = new RibbonStyle();
				return _ribbonStyle;
			}
		}

		/// <summary>The form attaches the status bar.</summary>
		internal void m_bo(IRibbonFormHost host)
		{
			_formHost = host;
			Invalidate();
		}

		/// <summary>The form detaches the status bar.</summary>
		internal void m_bp()
		{
			_formHost = null;
			_keyTipsShown = false;
			Invalidate();
		}

		/// <summary>The form shares its style with the status bar.</summary>
		internal void m_bw(RibbonStyle style)
		{
			_ribbonStyle = style;
			Invalidate();
		}

		/// <summary>The part of the status bar (in its client coordinates) that sizes the form (its size grip).</summary>
		internal virtual Rectangle p_g
		{
			get { return Rectangle.Empty; }
		}

		/// <summary>True while the status bar's key tips are shown.</summary>
		internal bool p_c
		{
			get { return _keyTipsShown; }
		}

		/// <summary>Alt with the form's system key: shows the status bar's key tips, or hides them.</summary>
		internal void m_p()
		{
			_keyTipsShown = !_keyTipsShown;
			Invalidate();
		}

		/// <summary>Hides the status bar's key tips.</summary>
		internal void m_q()
		{
			if (_keyTipsShown)
			{
				_keyTipsShown = false;
				Invalidate();
			}
		}

		/// <summary>F10: true if the status bar used it (to hide its shown key tips).</summary>
		internal bool m_t()
		{
			if (!_keyTipsShown)
				return false;
			m_q();
			return true;
		}

		/// <summary>A key while the status bar's key tips are shown: Escape hides them (true: the key was used).</summary>
		internal bool m_u(ref Message msg, Keys keyData)
		{
			if (_keyTipsShown && keyData == Keys.Escape)
			{
				m_q();
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The parts of the ribbon's caption row that the form reports to the system (title bar information): the title
	/// and the window buttons. The ribbon lays them out when it draws the form's caption.
	/// </summary>
	internal class RibbonAppearance
	{
		private readonly Element _title = new Element();
		private readonly WindowButtonsElement _buttons = new WindowButtonsElement();

		/// <summary>The title element.</summary>
		internal Element p_v
		{
			get { return _title; }
		}

		/// <summary>The window buttons.</summary>
		internal WindowButtonsElement p_w
		{
			get { return _buttons; }
		}

		/// <summary>True if the window buttons draw their glyphs in the contrast colour (on a dark caption).</summary>
		internal bool UseContrastGlyph { get; set; }
	}

	/// <summary>The window buttons of the ribbon's caption row.</summary>
	internal class WindowButtonsElement : BasePanel
	{
		internal readonly Element MinimizeButton = new Element();
		internal readonly Element MaximizeButton = new Element();
		internal readonly Element HelpButton = new Element();
		internal readonly Element CloseButton = new Element();

		internal WindowButtonsElement()
		{
			Children.Add(HelpButton);
			Children.Add(MinimizeButton);
			Children.Add(MaximizeButton);
			Children.Add(CloseButton);
		}
	}

	/// <summary>The frame metrics of a form at its DPI.</summary>
	internal class DpiMetrics
	{
		private readonly Form _form;
		private int _dpi = 96;
		private int _frame;
		private int _caption;
		private int _ribbonCaption;
		private int _statusBarFrame;
		private bool _paddedBorder;

		internal DpiMetrics(Form form)
		{
			_form = form;
		}

		/// <summary>The DPI the metrics stand for.</summary>
		internal int Dpi
		{
			get { return _dpi; }
		}

		/// <summary>Computes the metrics for a DPI (force: even if it did not change).</summary>
		internal void m_a(int dpi, bool force)
		{
			if (dpi <= 0)
				dpi = 96;
			if (dpi == _dpi && !force && _frame != 0)
				return;
			_dpi = dpi;
			Size border = SystemInformation.FrameBorderSize;
			int padded = SystemInformation.BorderSize.Width;
			_paddedBorder = padded > 1;
			_frame = Scale(Math.Max(border.Height, 1) + padded);
			_caption = Scale(SystemInformation.CaptionHeight);
			_ribbonCaption = Scale(30);
			_statusBarFrame = Scale(1);
		}

		private int Scale(int value)
		{
			return (int)Math.Round(value * _dpi / 96.0);
		}

		/// <summary>True if the system adds a padded border to the frame.</summary>
		internal bool p_b
		{
			get { return _paddedBorder; }
		}

		/// <summary>The system's caption height.</summary>
		internal int p_c
		{
			get { return _caption; }
		}

		/// <summary>The caption height of a form with a ribbon (the ribbon draws it).</summary>
		internal int p_d
		{
			get { return _ribbonCaption; }
		}

		/// <summary>The bottom frame of a form with a status bar.</summary>
		internal int p_e
		{
			get { return _statusBarFrame; }
		}

		/// <summary>The width of the sizing frame.</summary>
		internal int p_f
		{
			get { return _frame; }
		}
	}

	/// <summary>The system's frame features that the ribbon form's layout depends on.</summary>
	internal static class LayoutFlags
	{
		private static bool s_composition;
		private static bool s_windows10;
		private static bool s_windows8;
		private static bool s_windows11;
		private static bool s_layered;

		/// <summary>Reads the features once (force: again); layered: whether layered windows may be used.</summary>
		internal static void m_e(bool layered, bool force)
		{
			if (s_init && !force)
				return;
			s_init = true;
			OperatingSystem os = Environment.OSVersion;
			bool windows = os.Platform == PlatformID.Win32NT;
			Version v = os.Version;
			s_composition = windows && v.Major >= 6;
			s_windows8 = windows && (v.Major > 6 || (v.Major == 6 && v.Minor >= 2));
			s_windows10 = windows && v.Major >= 10;
			s_windows11 = s_windows10 && v.Build >= 22000;
			s_layered = layered && windows;
		}

		private static bool s_init;

		/// <summary>True if the desktop composes window frames.</summary>
		internal static bool p_a
		{
			get { m_e(true, false); return s_composition; }
		}

		/// <summary>True on Windows 10 and later (thin frames, an invisible resize border).</summary>
		internal static bool p_b
		{
			get { m_e(true, false); return s_windows10; }
		}

		/// <summary>True on Windows 8 and later.</summary>
		internal static bool p_c
		{
			get { m_e(true, false); return s_windows8; }
		}

		/// <summary>True on Windows 11 and later (rounded frames).</summary>
		internal static bool p_d
		{
			get { m_e(true, false); return s_windows11; }
		}

		/// <summary>True if key tips and shadows may be layered windows.</summary>
		internal static bool UseLayeredWindows
		{
			get { m_e(true, false); return s_layered; }
		}

		/// <summary>
		/// The window region of a form with the system's rounded top corners: the whole window, less the top
		/// corners' pixels; compact: without a status bar the bottom corners are square too.
		/// </summary>
		internal static Region m_b(int width, int height, bool compact, bool rtl)
		{
			Region region = new Region(new Rectangle(0, 0, width, height));
			if (width > 4 && height > 4)
			{
				// the top corners are cut by a pixel step of 2, 1 (the frame's rounding)
				region.Exclude(new Rectangle(0, 0, 2, 1));
				region.Exclude(new Rectangle(0, 1, 1, 1));
				region.Exclude(new Rectangle(width - 2, 0, 2, 1));
				region.Exclude(new Rectangle(width - 1, 1, 1, 1));
				if (!compact)
				{
					region.Exclude(new Rectangle(0, height - 1, 1, 1));
					region.Exclude(new Rectangle(width - 1, height - 1, 1, 1));
				}
			}
			return region;
		}
	}

	/// <summary>A drop-down window of the ribbon (a menu, a gallery); the one open is the active one.</summary>
	internal class DropDownContainer : Form
	{
		private static DropDownContainer s_active;

		/// <summary>The drop-down that is open, or null.</summary>
		internal static DropDownContainer p_b
		{
			get { return s_active; }
		}

		/// <summary>Closes the drop-down.</summary>
		internal void m_q()
		{
			if (s_active == this)
				s_active = null;
			if (!IsDisposed)
				Hide();
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		/// <summary>A drop-down that is shown becomes the active one (closing the one open before it).</summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				if (s_active != null && s_active != this)
					s_active.m_q();
				s_active = this;
			}
			else if (s_active == this)
			{
				s_active = null;
			}
		}
	}

	/// <summary>The control that hosts a hovering preview; a form holding it first reports a fixed preferred size.</summary>
	internal class HoverHost : Control
	{
	}

	/// <summary>The view element of an item that stands in a group (and on the quick access toolbar): it takes key tips.</summary>
	internal class GroupElement : XRibbonElement
	{
		internal GroupElement(IRibbonItem item) : base(item)
		{
		}

		internal GroupElement(IRibbonItem item, bool clickable) : base(item, clickable)
		{
		}
	}

	/// <summary>A row of buttons that stand together in a group; its children are the buttons' elements.</summary>
	internal class ButtonGroupContainer : XRibbonElement
	{
		internal ButtonGroupContainer(IRibbonItem item) : base(item, false)
		{
		}
	}

	/// <summary>A toggle group's row of toggle buttons; its children are the buttons' elements.</summary>
	internal class ToggleButtonContainer : XRibbonElement
	{
		internal ToggleButtonContainer(IRibbonItem item) : base(item, false)
		{
		}
	}

	/// <summary>A separator on the quick access toolbar.</summary>
	internal class QatSeparator : XRibbonElement
	{
		internal QatSeparator(IRibbonItem item) : base(item, false)
		{
		}
	}

	/// <summary>An element with a drop-down part (a menu, a split button, a combo box); the part is not among its children.</summary>
	internal class XRibbonDropDownBase : GroupElement
	{
		private readonly XRibbonDropDownPane _dropDown;
		private bool _droppedDown;

		internal XRibbonDropDownBase(IRibbonItem item) : base(item)
		{
			_dropDown = new XRibbonDropDownPane(this);
		}

		/// <summary>Gets or sets whether the drop-down is open (the designer opens it to show its items).</summary>
		internal bool IsDroppedDown
		{
			get { return _droppedDown; }
			set
			{
				if (_droppedDown == value)
					return;
				_droppedDown = value;
				_dropDown.Visible = value;
			}
		}

		/// <summary>True if the drop-down has no items to show.</summary>
		internal bool DropDownIsEmpty
		{
			get
			{
				RibbonItemCollectionBase items = RibbonItem.GetItems(ItemListType.Items);
				return items == null || items.Count == 0;
			}
		}

		/// <summary>The part of the element whose click opens the drop-down: the whole element.</summary>
		internal Element GetDropDownSpot()
		{
			return this;
		}

		/// <summary>The element that the drop-down shows.</summary>
		internal Element DropDownElement
		{
			get { return _dropDown; }
		}
	}

	/// <summary>
	/// Draws a path icon (C1PathIcon: SVG path data in its view box) in a colour at a DPI, with GDI+. Understands the
	/// path commands M, L, H, V, C, S, Q, T, A (as a line to its end), Z, absolute and relative.
	/// </summary>
	internal class PathIconRenderer : IDisposable
	{
		private readonly C1PathIcon _icon;
		private Color _color;
		private int _deviceDpi;
		private bool _rightToLeft;
		private Bitmap _image;

		internal PathIconRenderer(C1PathIcon icon, int deviceDpi)
		{
			_icon = icon;
			_deviceDpi = deviceDpi;
		}

		internal Color Color
		{
			get { return _color; }
			set { if (_color != value) { _color = value; Reset(); } }
		}

		internal int DeviceDpi
		{
			get { return _deviceDpi; }
			set { if (_deviceDpi != value) { _deviceDpi = value; Reset(); } }
		}

		internal bool RightToLeft
		{
			get { return _rightToLeft; }
			set { if (_rightToLeft != value) { _rightToLeft = value; Reset(); } }
		}

		/// <summary>The icon drawn at its size scaled to the device DPI (kept until a setting changes).</summary>
		internal Image GetImage()
		{
			if (_image != null)
				return _image;
			if (_icon == null || _icon.Size.IsEmpty)
				return null;
			int dpi = _deviceDpi > 0 ? _deviceDpi : 96;
			int w = Math.Max(1, (int)Math.Round(_icon.Width * dpi / 96.0));
			int h = Math.Max(1, (int)Math.Round(_icon.Height * dpi / 96.0));
			Bitmap bmp = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(bmp))
			using (GraphicsPath path = ParsePath(_icon.Data))
			{
				g.SmoothingMode = _icon.AllowSmoothing ? SmoothingMode.AntiAlias : SmoothingMode.None;
				if (!_icon.IsEmptyBackColor)
					g.Clear(_icon.BackColor);
				Rectangle box = _icon.ViewBox;
				RectangleF src = box.IsEmpty ? new RectangleF(0, 0, _icon.Width, _icon.Height) : box;
				if (src.Width > 0 && src.Height > 0)
				{
					if (_rightToLeft)
					{
						g.TranslateTransform(w, 0);
						g.ScaleTransform(-1, 1);
					}
					g.ScaleTransform(w / src.Width, h / src.Height);
					g.TranslateTransform(-src.X, -src.Y);
					Color fill = _color.IsEmpty ? _icon.Color : _color;
					using (Brush b = new SolidBrush(fill.IsEmpty ? Color.Black : fill))
						g.FillPath(b, path);
					if (_icon.StrokeThickness > 0 && !_icon.Stroke.IsEmpty)
						using (Pen p = new Pen(_icon.Stroke, _icon.StrokeThickness))
							g.DrawPath(p, path);
				}
			}
			_image = bmp;
			return _image;
		}

		private void Reset()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}

		public void Dispose()
		{
			Reset();
		}

		/// <summary>The figures of SVG path data.</summary>
		internal static GraphicsPath ParsePath(string data)
		{
			GraphicsPath path = new GraphicsPath(FillMode.Winding);
			if (string.IsNullOrEmpty(data))
				return path;
			List<string> tokens = Tokenize(data);
			int i = 0;
			char cmd = ' ';
			PointF cur = PointF.Empty, start = PointF.Empty, ctrl = PointF.Empty;
			bool figure = false;
			while (i < tokens.Count)
			{
				if (char.IsLetter(tokens[i][0]))
					cmd = tokens[i++][0];
				else if (cmd == ' ')
					break;
				bool rel = char.IsLower(cmd);
				PointF o = rel ? cur : PointF.Empty;
				switch (char.ToUpperInvariant(cmd))
				{
					case 'M':
						if (figure)
							path.StartFigure();
						cur = start = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						figure = true;
						ctrl = cur;
						// further pairs after a move are lines
						cmd = rel ? 'l' : 'L';
						break;
					case 'L':
					{
						PointF p = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						path.AddLine(cur, p);
						cur = ctrl = p;
						break;
					}
					case 'H':
					{
						float x = Num(tokens, ref i) + (rel ? cur.X : 0);
						PointF p = new PointF(x, cur.Y);
						path.AddLine(cur, p);
						cur = ctrl = p;
						break;
					}
					case 'V':
					{
						float y = Num(tokens, ref i) + (rel ? cur.Y : 0);
						PointF p = new PointF(cur.X, y);
						path.AddLine(cur, p);
						cur = ctrl = p;
						break;
					}
					case 'C':
					{
						PointF c1 = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						PointF c2 = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						PointF p = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						path.AddBezier(cur, c1, c2, p);
						ctrl = c2;
						cur = p;
						break;
					}
					case 'S':
					{
						PointF c1 = new PointF(2 * cur.X - ctrl.X, 2 * cur.Y - ctrl.Y);
						PointF c2 = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						PointF p = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						path.AddBezier(cur, c1, c2, p);
						ctrl = c2;
						cur = p;
						break;
					}
					case 'Q':
					{
						PointF q = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						PointF p = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						AddQuadratic(path, cur, q, p);
						ctrl = q;
						cur = p;
						break;
					}
					case 'T':
					{
						PointF q = new PointF(2 * cur.X - ctrl.X, 2 * cur.Y - ctrl.Y);
						PointF p = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						AddQuadratic(path, cur, q, p);
						ctrl = q;
						cur = p;
						break;
					}
					case 'A':
					{
						// radii, rotation and flags are read; the arc is drawn as a line to its end point
						Num(tokens, ref i); Num(tokens, ref i); Num(tokens, ref i); Num(tokens, ref i); Num(tokens, ref i);
						PointF p = Add(o, Num(tokens, ref i), Num(tokens, ref i));
						path.AddLine(cur, p);
						cur = ctrl = p;
						break;
					}
					case 'Z':
						path.CloseFigure();
						cur = ctrl = start;
						figure = false;
						break;
					default:
						throw new FormatException("Unknown path command '" + cmd + "'.");
				}
			}
			return path;
		}

		private static void AddQuadratic(GraphicsPath path, PointF p0, PointF q, PointF p)
		{
			PointF c1 = new PointF(p0.X + 2f / 3f * (q.X - p0.X), p0.Y + 2f / 3f * (q.Y - p0.Y));
			PointF c2 = new PointF(p.X + 2f / 3f * (q.X - p.X), p.Y + 2f / 3f * (q.Y - p.Y));
			path.AddBezier(p0, c1, c2, p);
		}

		private static PointF Add(PointF o, float x, float y)
		{
			return new PointF(o.X + x, o.Y + y);
		}

		private static float Num(List<string> tokens, ref int i)
		{
			if (i >= tokens.Count || char.IsLetter(tokens[i][0]))
				throw new FormatException("A number is missing in the path data.");
			return float.Parse(tokens[i++], NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static List<string> Tokenize(string data)
		{
			List<string> tokens = new List<string>();
			int i = 0;
			while (i < data.Length)
			{
				char c = data[i];
				if (char.IsWhiteSpace(c) || c == ',')
				{
					i++;
				}
				else if (char.IsLetter(c) && c != 'e' && c != 'E')
				{
					tokens.Add(c.ToString());
					i++;
				}
				else
				{
					int s = i;
					if (c == '-' || c == '+')
						i++;
					bool dot = false;
					while (i < data.Length && (char.IsDigit(data[i]) || (data[i] == '.' && !dot)))
					{
						if (data[i] == '.')
							dot = true;
						i++;
					}
					if (i < data.Length && (data[i] == 'e' || data[i] == 'E'))
					{
						i++;
						if (i < data.Length && (data[i] == '-' || data[i] == '+'))
							i++;
						while (i < data.Length && char.IsDigit(data[i]))
							i++;
					}
					if (i == s)
						throw new FormatException("Unexpected character '" + c + "' in the path data.");
					tokens.Add(data.Substring(s, i - s));
				}
			}
			return tokens;
		}
	}

	/// <summary>A theme handed to the form: the theme object of the themes library.</summary>
	internal class ThemeHolder
	{
		private readonly object _theme;

		internal ThemeHolder(object theme)
		{
			_theme = theme;
		}

		internal object Theme
		{
			get { return _theme; }
		}
	}

	/// <summary>
	/// Applies a theme to a ribbon style: each public Color property of the theme object whose name is a StyleColor
	/// sets that colour (the themes library hands its ribbon colours under those names).
	/// </summary>
	internal static class ThemeApplier
	{
		internal static void m_a(RibbonStyle style, ThemeHolder theme)
		{
			if (style == null || theme == null || theme.Theme == null)
				return;
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(theme.Theme))
			{
				if (pd.PropertyType != typeof(Color))
					continue;
				StyleColor sc;
				if (Enum.TryParse(pd.Name, false, out sc) && sc != StyleColor.None)
					style.ColorSet[sc] = (Color)pd.GetValue(theme.Theme);
			}
		}
	}

	/// <summary>The names RibbonWindowButtons.cs (the window buttons of a maximized MDI child) calls the layer by.</summary>
	internal static class RibbonWindowButtonNames
	{
		extension(IRibbonFormHost host)
		{
			/// <summary>Minimizes the active MDI child.</summary>
			internal void RibbonForm_Minimize()
			{
				host.twyi();
			}

			/// <summary>Restores the active MDI child.</summary>
			internal void RibbonForm_Maximize()
			{
				host.paun();
			}

			/// <summary>Closes the active MDI child.</summary>
			internal void RibbonForm_Close()
			{
				host.eevq();
			}
		}

		extension(C1Ribbon ribbon)
		{
			/// <summary>The parts of the caption row (<see cref="C1Ribbon.p_b"/>).</summary>
			internal RibbonAppearance Appearance
			{
				get { return ribbon.p_b; }
			}
		}

		extension(XRibbonElement element)
		{
			/// <summary>True while the form that frames the element's ribbon is active.</summary>
			internal bool IsFormActive
			{
				get
				{
					RibbonBase ribbon = element.RibbonItem == null ? null : element.RibbonItem.RibbonControl as RibbonBase;
					return ribbon != null && ribbon.FormActive;
				}
			}
		}
	}
}
