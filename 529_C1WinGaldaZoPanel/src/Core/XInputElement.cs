using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// The base of the input panel's elements: the element tree node behind one InputComponent. It is the
	/// panel's sibling of the input editors' XInputElement (C1.Win.GaldaZo), taken from that copy and written
	/// for its callers here: it belongs to an InputComponent instead of a drop-down item and takes the panel's
	/// style sets (ApplyTheme for the built-in themes, ApplyStyleSet for a custom InputStyle).
	/// Boolean state is packed into two BitVector32 fields. Each property indexes its field with a
	/// single-bit mask that matches a FLAG_ constant below.
	/// </summary>
	internal abstract class XInputElement : StackPanel, IToolTipElement
	{

		internal bool InGotFocus
		{
			get
			{
				return this._xeFlags[1];
			}
			set
			{
				this._xeFlags[1] = value;
			}
		}

		internal bool AutoEllipsis
		{
			get
			{
				return this._xeFlags[2];
			}
			set
			{
				this._xeFlags[2] = value;
			}
		}

		internal bool HasFocus
		{
			get
			{
				return this._xeFlags[4];
			}
			set
			{
				this._xeFlags[4] = value;
			}
		}

		internal bool JustFocused
		{
			get
			{
				return this._xeFlags[8];
			}
			set
			{
				this._xeFlags[8] = value;
			}
		}

		internal bool MenuItemMode
		{
			get
			{
				return this._xeFlags[16];
			}
			set
			{
				this._xeFlags[16] = value;
			}
		}

		internal bool ValueChanged
		{
			get
			{
				return this._xeFlags[32];
			}
			set
			{
				this._xeFlags[32] = value;
			}
		}

		internal bool DisableOnNoData
		{
			get
			{
				return this._xeFlags[64];
			}
			set
			{
				this._xeFlags[64] = value;
			}
		}

		internal bool DisabledAfterBinding
		{
			get
			{
				return this._xeFlags[128];
			}
			set
			{
				this._xeFlags[128] = value;
			}
		}

		internal bool WasEnabled
		{
			get
			{
				return this._xeFlags[256];
			}
			set
			{
				this._xeFlags[256] = value;
			}
		}

		internal bool MouseDownOccured
		{
			get
			{
				return this._xeFlags[512];
			}
			set
			{
				this._xeFlags[512] = value;
			}
		}

		internal bool DoubleClicked
		{
			get
			{
				return this._xeFlags[1024];
			}
			set
			{
				this._xeFlags[1024] = value;
			}
		}

		internal bool OptionsRefreshed
		{
			get
			{
				return this._xeFlags[2048];
			}
			set
			{
				this._xeFlags[2048] = value;
			}
		}

		internal bool AutoSearching
		{
			get
			{
				return this._xeFlags[4096];
			}
			set
			{
				this._xeFlags[4096] = value;
			}
		}

		internal bool GripHandleVisible
		{
			get
			{
				return this._xeFlags[8192];
			}
			set
			{
				this._xeFlags[8192] = value;
			}
		}

		internal bool TextUpdating
		{
			get
			{
				return this._xeFlags[16384];
			}
			set
			{
				this._xeFlags[16384] = value;
			}
		}

		internal bool TextUpdated
		{
			get
			{
				return this._xeFlags[32768];
			}
			set
			{
				this._xeFlags[32768] = value;
			}
		}

		internal bool TextChanged
		{
			get
			{
				return this._xeFlags[65536];
			}
			set
			{
				this._xeFlags[65536] = value;
			}
		}

		internal bool InternalTextChange
		{
			get
			{
				return this._xeFlags[131072];
			}
			set
			{
				this._xeFlags[131072] = value;
			}
		}

		internal bool FromKeyboard
		{
			get
			{
				return this._xeFlags[262144];
			}
			set
			{
				this._xeFlags[262144] = value;
			}
		}

		internal bool Editable
		{
			get
			{
				return this._xeFlags[524288];
			}
			set
			{
				this._xeFlags[524288] = value;
			}
		}

		internal bool FormattingEnabled
		{
			get
			{
				return this._xeFlags[1048576];
			}
			set
			{
				this._xeFlags[1048576] = value;
			}
		}

		internal bool ItemsOutDated
		{
			get
			{
				return this._xeFlags[2097152];
			}
			set
			{
				this._xeFlags[2097152] = value;
			}
		}

		internal bool ValueIsEmpty
		{
			get
			{
				return this._xeFlags[4194304];
			}
			set
			{
				this._xeFlags[4194304] = value;
			}
		}

		internal bool UpdateListPosition
		{
			get
			{
				return this._xeFlags[8388608];
			}
			set
			{
				this._xeFlags[8388608] = value;
			}
		}

		internal bool InRefreshOptions
		{
			get
			{
				return this._xeFlags[16777216];
			}
			set
			{
				this._xeFlags[16777216] = value;
			}
		}

		internal bool InFocusIfAvailable
		{
			get
			{
				return this._xeFlags[33554432];
			}
			set
			{
				this._xeFlags[33554432] = value;
			}
		}

		internal bool ElementReadOnly
		{
			get
			{
				return this._xeFlags[67108864];
			}
			set
			{
				this._xeFlags[67108864] = value;
			}
		}

		internal bool ErrorTextShowing
		{
			get
			{
				return this._xeFlags[134217728];
			}
			set
			{
				this._xeFlags[134217728] = value;
			}
		}

		internal bool ValidationFailed
		{
			get
			{
				return this._xeFlags2[1];
			}
			set
			{
				this._xeFlags2[1] = value;
			}
		}

		internal bool InValidating
		{
			get
			{
				return this._xeFlags2[2];
			}
			set
			{
				this._xeFlags2[2] = value;
			}
		}

		internal abstract void ApplyTheme(InputTheme.StyleSet tss);

		internal abstract void ApplyStyleSet(XStyleSet xss);

		/// <summary>
		/// Initialize is virtual and is called from this constructor. Overrides run before the
		/// derived constructor body, so derived fields are still unset at that point.
		/// </summary>
		internal XInputElement(InputComponent inputComponent)
		{
			this._inputComponent = inputComponent;
			this.Initialize();
		}

		protected virtual void Initialize()
		{
			this.Orientation = Orientation.Horizontal;
			this.Focusable = true;
			this.ShowFocusRectangle = false;
			this.HitTestable = true;
			this.DisableOnNoData = true;
			this.ValueIsEmpty = true;
		}

		internal virtual void Dispose()
		{
		}

		/// <summary>
		/// An error text takes priority, then the user tooltip, then the ellipsis text. Empty is
		/// returned while the mouse is outside the tooltipped element, so a tooltip from a sibling
		/// area is not shown.
		/// </summary>
		string IToolTipElement.ToolTipText
		{
			get
			{
				string text = (this._error.Length > 0) ? this._error : this._toolTip;
				if (text.Length == 0)
				{
					text = this.EllipsisToolTip;
				}
				if (text.Length > 0)
				{
					XView xview = base.HostControl as XView;
					Element toolTippedElement = this.ToolTippedElement;
					if (xview != null && toolTippedElement != null)
					{
						Point pt = xview.PointToClient(Control.MousePosition);
						if (!xview.GetBounds(toolTippedElement).Contains(pt))
						{
							text = string.Empty;
						}
					}
				}
				return text;
			}
		}

		/// <summary>The panel the element's component is in, or null.</summary>
		internal GaldaZoPanel InputPanel
		{
			get
			{
				return this._inputComponent != null ? this._inputComponent.InputPanel : null;
			}
		}

		internal InputComponent InputComponent
		{
			get
			{
				return this._inputComponent;
			}
		}

		internal virtual BasePopupForm HostPopupForm
		{
			get
			{
				return this._hostPopupForm;
			}
			set
			{
				this._hostPopupForm = value;
			}
		}

		internal bool InDesignMode
		{
			get
			{
				GaldaZoPanel panel = this.InputPanel;
				return panel != null && panel.InDesignMode;
			}
		}

		internal virtual int ElementHeight
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		internal virtual int ElementWidth
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		internal virtual Element ContentElement
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Stored in the element's general ElementFlags using the 256 value, not in _xeFlags, so it
		/// does not share a bit with WasEnabled.
		/// </summary>
		internal virtual bool TabStop
		{
			get
			{
				return base.GetFlags((ElementFlags)FLAG_WasEnabled);
			}
			set
			{
				base.SetFlags((ElementFlags)FLAG_WasEnabled, value);
			}
		}

		internal virtual Element ToolTippedElement
		{
			get
			{
				return this.ContentElement;
			}
		}

		internal string ToolTipText
		{
			get
			{
				return this._toolTip;
			}
			set
			{
				this._toolTip = value;
			}
		}

		internal string ErrorText
		{
			get
			{
				return this._error;
			}
			set
			{
				this._error = value ?? string.Empty;
			}
		}

		internal string EllipsisToolTip
		{
			get
			{
				return this._ellipsisToolTip;
			}
			set
			{
				this._ellipsisToolTip = value;
			}
		}

		internal BreakType Break
		{
			get
			{
				return this._break;
			}
			set
			{
				if (this._break != value)
				{
					this._break = value;
				}
			}
		}

		internal object Tag
		{
			get
			{
				return this._tag;
			}
			set
			{
				this._tag = value;
			}
		}

		internal bool IsHostedInComboBox
		{
			get
			{
				return false;
			}
		}

		internal bool IsHostedInMenu
		{
			get
			{
				return this._hostPopupForm is MenuPopupForm;
			}
		}

		internal bool IsFocused
		{
			get
			{
				XView xview = base.HostControl as XView;
				if (xview != null && xview.ContainsFocus)
				{
					for (Element element = xview.FocusedElement; element != null; element = element.Parent)
					{
						if (element == this)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Draws the focus rectangle of a focused element (GaldaZoPanelBase calls it when it paints the focus):
		/// by default a dotted rectangle just inside the content element's bounds.
		/// </summary>
		internal virtual void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			Rectangle rc = panel.GetBounds(this.ContentElement);
			rc.Inflate(-1, -1);
			ControlPaint.DrawFocusRectangle(g, rc);
		}

		/// <summary>Sets the element's sizes from its component's (Width, Height, ElementWidth, ElementHeight) at
		/// the panel's zoom; a negative size stays automatic.</summary>
		internal void UpdateHW()
		{
			InputComponent c = this._inputComponent;
			if (c == null)
			{
				return;
			}
			this.Width = this.ZoomSize(c.Width);
			this.Height = this.ZoomSize(c.Height);
			this.ElementWidth = this.ZoomSize(c.ElementWidth);
			this.ElementHeight = this.ZoomSize(c.ElementHeight);
		}

		private int ZoomSize(int n)
		{
			GaldaZoPanel panel = this.InputPanel;
			return n < 0 ? -1 : (panel != null ? panel.Zoom(n) : n);
		}

		/// <summary>Applies the panel's current style set to the element again (after a colour or font change).</summary>
		internal void UpdateColors()
		{
			this.ReapplyTheme();
		}

		/// <summary>Marks the element for a new layout and repaints the panel that hosts it.</summary>
		internal void _UpdateLayout(bool immediate)
		{
			this.SetDirty();
			Control host = this.HostControl;
			if (host != null)
			{
				host.Invalidate();
				if (immediate)
				{
					host.Update();
				}
			}
		}

		/// <summary>The element refuses edits: the component's or its panel's ReadOnly, or a read-only binding.</summary>
		internal virtual bool ReadOnly
		{
			get
			{
				return this.ElementReadOnly;
			}
			set
			{
				if (this.ElementReadOnly != value)
				{
					this.ElementReadOnly = value;
					this.OnReadOnlyChanged();
				}
			}
		}

		/// <summary>True when the bound data source refuses edits (set by the binding).</summary>
		internal bool ElementReadOnlyByBinding
		{
			get
			{
				return this._xeFlags2[8];
			}
			set
			{
				this._xeFlags2[8] = value;
			}
		}

		/// <summary>Called when the read-only state changes; elements with an editor update it.</summary>
		internal virtual void OnReadOnlyChanged()
		{
			this.SetDirty();
		}

		/// <summary>True when the element sits inside a layout panel's element (grid or flow panel).</summary>
		internal bool IsHostedInLayoutPanel
		{
			get
			{
				for (Element e = this.Parent; e != null; e = e.Parent)
				{
					if (e is XInputLayoutPanelBase)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>True while the element's look comes from a custom style (ApplyStyleSet) rather than a theme.</summary>
		internal bool CustomMode
		{
			get
			{
				return this._xeFlags2[16];
			}
			set
			{
				this._xeFlags2[16] = value;
			}
		}

		/// <summary>The auto-suggest list is enabled, paused while the text is set from code, and shown.</summary>
		internal bool SuggestEnabled
		{
			get { return this._xeFlags2[32]; }
			set { this._xeFlags2[32] = value; }
		}

		internal bool SuggestPaused
		{
			get { return this._xeFlags2[64]; }
			set { this._xeFlags2[64] = value; }
		}

		internal bool SuggestActive
		{
			get { return this._xeFlags2[128]; }
			set { this._xeFlags2[128] = value; }
		}

		// The panel's element flags the engine built here (266_C1) does not have, kept in the element's flag word
		// above the engine's own bits (the engine does not read them): the element is not drawn disabled with
		// its parent, does not take its parent's font, has an absolute width, has no x/y shift of its glyph.
		internal const ElementFlags FlagDisableable = (ElementFlags)0x10000;
		internal const ElementFlags FlagNotInheritFont = (ElementFlags)0x20000;
		internal const ElementFlags FlagAbsWidth = (ElementFlags)0x40000;
		internal const ElementFlags FlagXsMask = (ElementFlags)0x80000;
		internal const ElementFlags FlagYsMask = (ElementFlags)0x100000;

		private static XInputElement _hoveredElement;

		/// <summary>Makes <paramref name="element"/> the one element under the mouse in the open menus: the
		/// previous one loses its hot state; null clears it (the mouse left the menu items).</summary>
		internal static void UpdateHoveredElement(XInputElement element)
		{
			if (_hoveredElement == element)
			{
				return;
			}
			if (_hoveredElement != null)
			{
				_hoveredElement.IsHot = false;
			}
			_hoveredElement = element;
			if (element != null)
			{
				element.IsHot = true;
			}
		}

		/// <summary>The panel lays out right to left.</summary>
		internal bool Rtl
		{
			get
			{
				GaldaZoPanel panel = this.InputPanel;
				return panel != null && panel.Rtl;
			}
		}

		/// <summary>The panel's look comes from its InputStyle (VisualStyle.Custom).</summary>
		internal bool CustomStyle
		{
			get
			{
				GaldaZoPanel panel = this.InputPanel;
				return panel != null && panel.CustomStyle;
			}
		}

		/// <summary>The panel's InputStyle (its own, or the shared one).</summary>
		internal InputStyle InputStyle
		{
			get
			{
				GaldaZoPanel panel = this.InputPanel;
				return panel != null ? panel.InputStyle : InputStyle.Instance;
			}
		}

		/// <summary>True when the element takes the width left in its row (InputComponent.AutoAdjustWidth).</summary>
		internal bool AutoAdjustWidth
		{
			get
			{
				return this._xeFlags2[4];
			}
			set
			{
				this._xeFlags2[4] = value;
			}
		}

		/// <summary>True for the elements of layout panels, which hold other components' elements.</summary>
		internal virtual bool IsLayoutPanel
		{
			get
			{
				return false;
			}
		}

		internal virtual void OnHotChanged()
		{
		}

		internal virtual void OnBeforePressed()
		{
		}

		internal virtual void OnPressedChanged()
		{
		}

		internal virtual void OnClick()
		{
			if (this._hostPopupForm != null && this._hostPopupForm.Visible)
			{
				this._hostPopupForm.ItemClicked(this);
			}
		}

		internal virtual bool HandleMouseWheel(MouseEventArgs e)
		{
			return false;
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
		}

		public override void OnGotFocus(EventArgs e)
		{
			ScrollablePanel scrollablePanel = (ScrollablePanel)base.GetParentOfType(typeof(ScrollablePanel));
			if (scrollablePanel != null)
			{
				scrollablePanel.ScrollIntoView(this);
			}
			base.OnGotFocus(e);
		}

		/// <summary>
		/// In design mode the element itself is returned for any point inside its margins, so the
		/// designer selects the whole element instead of a child.
		/// </summary>
		public override Element HitTest(Point pt)
		{
			if (!this.InDesignMode)
			{
				return base.HitTest(pt);
			}
			Rectangle rect = base.Bounds;
			rect = this.RenderStyle.Margins.Deflate(rect);
			if (!base.Visible || !rect.Contains(pt) || !base.HitTestable)
			{
				return null;
			}
			return this;
		}

		internal virtual bool WantsMnemonic(char charCode)
		{
			return false;
		}

		internal virtual bool ProcessMnemonic(char charCode)
		{
			return false;
		}

		internal virtual void UpdateCultureInfo()
		{
		}

		internal void ReapplyTheme()
		{
			GaldaZoPanel panel = this.InputPanel;
			if (panel != null && !panel.UpdatingSuppressed)
			{
				XInputPanel xp = panel.XInputPanel;
				if (xp.CustomStyle)
					this.ApplyStyleSet(xp.XStyleSet);
				else
					this.ApplyTheme(xp.ThemeStyleSet);
			}
		}

		/// <summary>
		/// A nonempty key takes priority over the index. An index out of range, a missing list, or
		/// no match falls back to the passed image. imageKey must not be null.
		/// </summary>
		internal Image GetInnerImage(Image image, int imageIndex, string imageKey)
		{
			Image result = null;
			if (imageIndex >= 0 || imageKey.Length > 0)
			{
				ImageList imageList = null;
				GaldaZoPanel panel = this.InputPanel;
				if (panel != null)
				{
					imageList = panel.ImageList;
				}
				if (imageList != null)
				{
					if (imageKey.Length > 0)
					{
						result = imageList.Images[imageKey];
					}
					else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
					{
						result = imageList.Images[imageIndex];
					}
				}
			}
			if (result == null)
			{
				result = image;
			}
			return result;
		}

		/// <summary>
		/// Sets zero padding on the base style and on each of its state variants, so that all
		/// states keep the same size.
		/// </summary>
		internal Style UpdatePadding()
		{
			Padding rect = default(Padding);
			Thickness padding = new Thickness(rect.Left, rect.Top, rect.Right, rect.Bottom);
			Style style = base.Style;
			if (style != null)
			{
				style.Padding = padding;
				if (style.Hot != null)
				{
					style.Hot.Padding = padding;
				}
				if (style.Pressed != null)
				{
					style.Pressed.Padding = padding;
				}
				if (style.HotPressed != null)
				{
					style.HotPressed.Padding = padding;
				}
				if (style.Disabled != null)
				{
					style.Disabled.Padding = padding;
				}
			}
			return style;
		}

		/// <summary>
		/// Returns true only when the element is already focused. It never moves focus itself.
		/// </summary>
		internal bool FocusIfAvailable(bool honorTabStop)
		{
			bool flag = false;
			if (base.Focused)
			{
				flag = true;
			}
			return flag;
		}

		internal bool FocusNotValidatedElementIfNecessary()
		{
			return false;
		}

		protected void SetControlEnabled(Control c, bool enabled)
		{
			c.Enabled = enabled;
		}

		protected void RaisePanelMouseMove(MouseEventArgs e, Control c)
		{
		}

		protected void RaisePanelMouseDown(MouseEventArgs e, Control c)
		{
		}

		protected void RaisePanelMouseUp(MouseEventArgs e, Control c)
		{
		}

		private BitVector32 _xeFlags;

		private BitVector32 _xeFlags2;

		private string _toolTip = string.Empty;

		private string _error = string.Empty;

		private string _ellipsisToolTip = string.Empty;

		private BreakType _break = BreakType.Row;

		private InputComponent _inputComponent;

		private BasePopupForm _hostPopupForm;

		private object _tag;

		private const int FLAG_InGotFocus = 1;

		private const int FLAG_AutoEllipsis = 2;

		private const int FLAG_HasFocus = 4;

		private const int FLAG_JustFocused = 8;

		private const int FLAG_MenuItemMode = 16;

		private const int FLAG_ValueChanged = 32;

		private const int FLAG_DisableOnNoData = 64;

		private const int FLAG_DisabledAfterBinding = 128;

		private const int FLAG_WasEnabled = 256;

		private const int FLAG_MouseDownOccured = 512;

		private const int FLAG_DoubleClicked = 1024;

		private const int FLAG_OptionsRefreshed = 2048;

		private const int FLAG_AutoSearching = 4096;

		private const int FLAG_GripHandleVisible = 8192;

		private const int FLAG_TextUpdating = 16384;

		private const int FLAG_TextUpdated = 32768;

		private const int FLAG_TextChanged = 65536;

		private const int FLAG_InternalTextChange = 131072;

		private const int FLAG_FromKeyboard = 262144;

		private const int FLAG_Editable = 524288;

		private const int FLAG_FormattingEnabled = 1048576;

		private const int FLAG_ItemsOutDated = 2097152;

		private const int FLAG_ValueIsEmpty = 4194304;

		private const int FLAG_UpdateListPosition = 8388608;

		private const int FLAG_InRefreshOptions = 16777216;

		private const int FLAG_InFocusIfAvailable = 33554432;

		private const int FLAG_ElementReadOnly = 67108864;

		private const int FLAG_ErrorTextShowing = 134217728;

		private const int FLAG_RightToLeft = 268435456;

		private const int FLAG2_ValidationFailed = 1;

		private const int FLAG2_InValidating = 2;
	}
}
