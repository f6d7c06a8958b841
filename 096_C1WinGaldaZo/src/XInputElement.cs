/*
 * Base for elements shown inside drop-down items: each keeps its IDropDownItem, an optional host
 * popup form, many boolean states packed into one BitVector32, and tooltip text. All instances
 * share a Windows Forms timer that ticks every 100 ms; UpdateHoveredElement records which
 * popup-hosted element the mouse is over and when. After 320 ms on the same element, the tick
 * closes popups stacked above that element's popup and, for an XInputMenu that is not dropped
 * down, opens its drop-down. Property changes call ReapplyTheme, which passes the owner split
 * button's theme to the subclass's ApplyTheme. The file also defines the button, repeat-button and
 * dock-panel helper elements.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Specialized;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
	#region XInputElement

	internal abstract class XInputElement : C1.Framework.StackPanel, C1.Framework.IToolTipElement
	{
		/// <summary>
		/// Set once in the constructor and dereferenced without a null check by SplitButton-based
		/// members, so it must not be null.
		/// </summary>
		private IDropDownItem m_inputComponent;
		/// <summary>
		/// Elements with no host popup are never tracked for hover, and OnClick only notifies this
		/// form when it is visible.
		/// </summary>
		private BasePopupForm m_hostPopupForm;

		private object m_tag;

		#region Flags, static

		/// <summary>
		/// Validation state is kept in its own vector, separate from _flags.
		/// </summary>
		private BitVector32 _validationFlags = new BitVector32(0);

		private const int
			_validationFailed = 0x0001,
			_validationInValidating = 0x0002;

		private BitVector32 _flags = new BitVector32(0);

		/// <summary>
		/// Within XInputElement this name hides the framework's Element.ElementFlags, which is why
		/// TabStop spells that one out in full. Each member is one bit of a 32-bit vector; 29 bits
		/// are used, up to 0x10000000, and a new flag needs an unused single bit.
		/// </summary>
		[Flags]
		private enum ElementFlags
		{
			InGotFocus				= 0x00000001,
			AutoEllipsis			= 0x00000002,
			HasFocus				= 0x00000004,
			JustFocused				= 0x00000008,
			MenuItemMode			= 0x00000010,
			ValueChanged			= 0x00000020,

			DisableOnNoData			= 0x00000040,
			DisabledAfterBinding	= 0x00000080,
			WasEnabled				= 0x00000100,

			MouseDownOccured		= 0x00000200,
			DoubleClicked			= 0x00000400,

			OptionsRefreshed		= 0x00000800,
			AutoSearching			= 0x00001000,

			GripHandleVisible		= 0x00002000,

			TextUpdating			= 0x00004000,
			TextUpdated				= 0x00008000,
			TextChanged				= 0x00010000,
			InternalTextChange		= 0x00020000,
			FromKeyboard			= 0x00040000,

			Editable				= 0x00080000,
			FormattingEnabled		= 0x00100000,
			ItemsOutDated			= 0x00200000,
			ValueIsEmpty			= 0x00400000,
			UpdateListPosition		= 0x00800000,

			InRefreshOptions		= 0x01000000,
			InFocusIfAvailable		= 0x02000000,
			ElementReadOnly			= 0x04000000,
			ErrorTextShowing		= 0x08000000,
			RightToLeft				= 0x10000000
		}

		/// <summary>
		/// These statics are shared by all instances, so at most one element is tracked for hover
		/// at a time.
		/// </summary>
		private static readonly System.Windows.Forms.Timer s_timer;
		private static XInputElement s_hoveredElement;
		private static long s_hoveredTimeCount;

		static XInputElement()
		{
			// Created the first time the type is used; a Windows Forms timer raises Tick on the UI
			// thread, so ClickHandler runs there too.
			s_timer = new System.Windows.Forms.Timer();
			s_timer.Tick += new EventHandler(ClickHandler);
			s_timer.Interval = 100;
			s_timer.Enabled = true;
		}

		internal static void UpdateHoveredElement(XInputElement hoveredElement)
		{
			if (s_hoveredElement != hoveredElement)
			{
				// The clock restarts on every change, including a change to null, so the delay
				// counts from when the mouse reached the new element.
				s_hoveredTimeCount = DateTime.UtcNow.Ticks;
				if (hoveredElement != null && hoveredElement.HostPopupForm != null)
					s_hoveredElement = hoveredElement;
				else
					s_hoveredElement = null;
			}
		}

		/// <summary>
		/// 320 ms expressed in DateTime ticks, which are 100 ns each, so 3,200,000 ticks.
		/// </summary>
		const long HOVER_DELAY = 320 * TimeSpan.TicksPerMillisecond;
		/// <summary>
		/// Acts once per hover. For example, hovering at T, the tick at T+100 ms does nothing,
		/// while the tick around T+400 ms passes T+320 ms and acts.
		/// </summary>
		private static void ClickHandler(object sender, EventArgs e)
		{
			if (s_hoveredElement != null && s_hoveredElement.IsVisible)
			{
				if (DateTime.UtcNow.Ticks > s_hoveredTimeCount + HOVER_DELAY)
				{
					// Setting the time to long.MaxValue minus the delay makes the sum in the test
					// above equal long.MaxValue without overflowing, so later ticks do nothing
					// until UpdateHoveredElement records a new element.
					s_hoveredTimeCount = long.MaxValue - HOVER_DELAY;
					Control hostControl = s_hoveredElement.HostControl;
					if(hostControl!=null && !hostControl.IsDisposed && hostControl.Visible)
					{
						if (s_hoveredElement is XInputMenu)
						{
							XInputMenu xInputMenu = (XInputMenu)s_hoveredElement;
							// CloseFormsAboveHovered returns only true, so the drop-down opens
							// whenever the menu is not already dropped down.
							if (!xInputMenu.DroppedDown && CloseFormsAboveHovered())
								xInputMenu.ClickDropDown();
						}
						else
							CloseFormsAboveHovered();
					}
				}
			}
		}

		/// <summary>
		/// Closes the topmost popup repeatedly until the hovered element's own popup is on top or
		/// none remain. With popups A (the host), B and C stacked, it closes C, then B, then stops
		/// at A.
		/// </summary>
		private static bool CloseFormsAboveHovered()
		{
			BasePopupForm hostForm = s_hoveredElement.HostPopupForm;
			while (true)
			{
				BasePopupForm topForm = BasePopupForm.TopForm;
				if (topForm == null || topForm == hostForm)
					return true;

				topForm.ClosePopup();
			}
		}
		#endregion Static flags

		#region Convenience flags-through-properties
		internal bool InGotFocus
		{
			// Each of these properties reads or writes exactly one bit of _flags, named after the
			// matching ElementFlags member.
			get { return this._flags[(int)ElementFlags.InGotFocus]; }
			set { this._flags[(int)ElementFlags.InGotFocus] = value; }
		}
		internal bool AutoEllipsis
		{
			get { return this._flags[(int)ElementFlags.AutoEllipsis]; }
			set { this._flags[(int)ElementFlags.AutoEllipsis] = value; }
		}

		internal bool HasFocus
		{
			get { return this._flags[(int)ElementFlags.HasFocus]; }
			set { this._flags[(int)ElementFlags.HasFocus] = value; }
		}
		internal bool JustFocused
		{
			get { return this._flags[(int)ElementFlags.JustFocused]; }
			set { this._flags[(int)ElementFlags.JustFocused] = value; }
		}
		internal bool MenuItemMode
		{
			get { return this._flags[(int)ElementFlags.MenuItemMode]; }
			set { this._flags[(int)ElementFlags.MenuItemMode] = value; }
		}
		internal bool ValueChanged
		{
			get { return this._flags[(int)ElementFlags.ValueChanged]; }
			set { this._flags[(int)ElementFlags.ValueChanged] = value; }
		}
		internal bool DisableOnNoData
		{
			get { return this._flags[(int)ElementFlags.DisableOnNoData]; }
			set { this._flags[(int)ElementFlags.DisableOnNoData] = value; }
		}
		internal bool DisabledAfterBinding
		{
			get { return this._flags[(int)ElementFlags.DisabledAfterBinding]; }
			set { this._flags[(int)ElementFlags.DisabledAfterBinding] = value; }
		}
		internal bool WasEnabled
		{
			get { return this._flags[(int)ElementFlags.WasEnabled]; }
			set { this._flags[(int)ElementFlags.WasEnabled] = value; }
		}
		internal bool MouseDownOccured
		{
			get { return this._flags[(int)ElementFlags.MouseDownOccured]; }
			set { this._flags[(int)ElementFlags.MouseDownOccured] = value; }
		}
		internal bool DoubleClicked
		{
			get { return this._flags[(int)ElementFlags.DoubleClicked]; }
			set { this._flags[(int)ElementFlags.DoubleClicked] = value; }
		}
		internal bool OptionsRefreshed
		{
			get { return this._flags[(int)ElementFlags.OptionsRefreshed]; }
			set { this._flags[(int)ElementFlags.OptionsRefreshed] = value; }
		}
		internal bool AutoSearching
		{
			get { return this._flags[(int)ElementFlags.AutoSearching]; }
			set { this._flags[(int)ElementFlags.AutoSearching] = value; }
		}
		internal bool GripHandleVisible
		{
			get { return this._flags[(int)ElementFlags.GripHandleVisible]; }
			set { this._flags[(int)ElementFlags.GripHandleVisible] = value; }
		}
		internal bool TextUpdating
		{
			get { return this._flags[(int)ElementFlags.TextUpdating]; }
			set { this._flags[(int)ElementFlags.TextUpdating] = value; }
		}
		internal bool TextUpdated
		{
			get { return this._flags[(int)ElementFlags.TextUpdated]; }
			set { this._flags[(int)ElementFlags.TextUpdated] = value; }
		}
		internal bool TextChanged
		{
			get { return this._flags[(int)ElementFlags.TextChanged]; }
			set { this._flags[(int)ElementFlags.TextChanged] = value; }
		}
		internal bool InternalTextChange
		{
			get { return this._flags[(int)ElementFlags.InternalTextChange]; }
			set { this._flags[(int)ElementFlags.InternalTextChange] = value; }
		}
		internal bool FromKeyboard
		{
			get { return this._flags[(int)ElementFlags.FromKeyboard]; }
			set { this._flags[(int)ElementFlags.FromKeyboard] = value; }
		}
		internal bool Editable
		{
			get { return this._flags[(int)ElementFlags.Editable]; }
			set { this._flags[(int)ElementFlags.Editable] = value; }
		}
		internal bool FormattingEnabled
		{
			get { return this._flags[(int)ElementFlags.FormattingEnabled]; }
			set { this._flags[(int)ElementFlags.FormattingEnabled] = value; }
		}
		internal bool ItemsOutDated
		{
			get { return this._flags[(int)ElementFlags.ItemsOutDated]; }
			set { this._flags[(int)ElementFlags.ItemsOutDated] = value; }
		}
		internal bool ValueIsEmpty
		{
			get { return this._flags[(int)ElementFlags.ValueIsEmpty]; }
			set { this._flags[(int)ElementFlags.ValueIsEmpty] = value; }
		}
		internal bool UpdateListPosition
		{
			get { return this._flags[(int)ElementFlags.UpdateListPosition]; }
			set { this._flags[(int)ElementFlags.UpdateListPosition] = value; }
		}
		internal bool InRefreshOptions
		{
			get { return this._flags[(int)ElementFlags.InRefreshOptions]; }
			set { this._flags[(int)ElementFlags.InRefreshOptions] = value; }
		}
		internal bool InFocusIfAvailable
		{
			get { return this._flags[(int)ElementFlags.InFocusIfAvailable]; }
			set { this._flags[(int)ElementFlags.InFocusIfAvailable] = value; }
		}
		internal bool ElementReadOnly
		{
			get { return this._flags[(int)ElementFlags.ElementReadOnly]; }
			set { this._flags[(int)ElementFlags.ElementReadOnly] = value; }
		}
		internal bool ErrorTextShowing
		{
			get { return this._flags[(int)ElementFlags.ErrorTextShowing]; }
			set { this._flags[(int)ElementFlags.ErrorTextShowing] = value; }
		}
		internal bool RightToLeft
		{
			get { return this._flags[(int)ElementFlags.RightToLeft]; }
			set { this._flags[(int)ElementFlags.RightToLeft] = value; }
		}
		#endregion

		#region Member variables

		internal bool ValidationFailed
		{
			get { return this._validationFlags[_validationFailed]; }
			set { this._validationFlags[_validationFailed] = value; }
		}
		internal bool InValidating
		{
			get { return this._validationFlags[_validationInValidating]; }
			set { this._validationFlags[_validationInValidating] = value; }
		}
		#endregion

		#region Fields

		/// <summary>
		/// These fields start as empty strings, because the ToolTipText getter reads their Length.
		/// </summary>
		private string _toolTipText = string.Empty;
		private string _errorText = string.Empty;

		private string _fullTextToolTip = string.Empty;
		private BreakType _break = BreakType.Row;

		#endregion Fields

		//---------------------------------------------------------------------------------
		// Construction

		internal XInputElement(IDropDownItem inputComponent)
		{
			// Stored before the virtual Initialize call so overrides can use InputComponent.
			this.m_inputComponent = inputComponent;
			// A virtual call from the constructor: an override runs before the derived class's
			// constructor body.
			this.Initialize();
		}

		//---------------------------------------------------------------------------------
		// Virtual methods

		protected virtual void Initialize()
		{
			this.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.Focusable = true;
			this.ShowFocusRectangle = false;
			this.HitTestable = true;

			// DisableOnNoData and ValueIsEmpty start as true; every other packed flag starts as
			// false.
			this.DisableOnNoData = true;
			this.ValueIsEmpty = true;
		}

		internal virtual void Dispose()
		{
		}

		#region IToolTipElement members
		string C1.Framework.IToolTipElement.ToolTipText
		{
			get 
			{
				// Error text wins over tooltip text, which wins over the full text stored for an
				// ellipsis; for example, with no error and no tooltip, EllipsisToolTip is shown.
				string toolTipText = (this._errorText.Length > 0) ? this._errorText : this._toolTipText;
				if (toolTipText.Length == 0)
					toolTipText = this.EllipsisToolTip;

				if(toolTipText.Length > 0)
				{
					C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
					C1.Framework.Element hoverElement = this.ToolTippedElement;
					if(xView!=null && hoverElement!=null)
					{
						Point pt = xView.PointToClient(Control.MousePosition);
						Rectangle rc = xView.GetBounds(hoverElement);
						
						// Inside an XView, the tip is dropped unless the mouse pointer is within
						// ToolTippedElement's bounds, so hovering elsewhere in this element shows
						// nothing.
						if(!rc.Contains(pt))
							toolTipText = string.Empty;
					}
				}

				return toolTipText;
			}
		}
		#endregion

		//---------------------------------------------------------------------------------
		// internal Properties

		internal ISplitButton OwnerControl
		{
			// A direct cast of the item's split button.
			get { return (ISplitButton) this.m_inputComponent.SplitButton; }
		}

		internal IDropDownItem InputComponent
		{
			get { return this.m_inputComponent; }
		}

		internal virtual BasePopupForm HostPopupForm
		{
			get { return this.m_hostPopupForm; }
			set { this.m_hostPopupForm = value; }
		}

		internal bool InDesignMode
		{
			get
			{
				ISplitButton owner = this.m_inputComponent.SplitButton;
				return (owner != null && owner.DesignMode == true);
			}
		}

		/// <summary>
		/// -1 means no fixed size; XInputButton overrides these to report the button element's
		/// fixed height or width.
		/// </summary>
		internal virtual int ElementHeight
		{
			get { return -1; }
			set { }
		}

		internal virtual int ElementWidth
		{
			get { return -1; }
			set { }
		}

		internal virtual C1.Framework.Element ContentElement
		{
			get { return this; }
		}

		internal virtual bool TabStop
		{
			// The tab-stop setting is kept in the framework's AllowItemDrag flag bit;
			// InputButtonElement.OnClick reads it to decide whether a click needs focus.
			get { return this.GetFlags(C1.Framework.Element.ElementFlags.AllowItemDrag); }
			set { this.SetFlags(C1.Framework.Element.ElementFlags.AllowItemDrag, value); }
		}

		internal virtual C1.Framework.Element ToolTippedElement
		{
			get { return this.ContentElement; }
		}

		internal string ToolTipText
		{
			get { return this._toolTipText; }
			set { this._toolTipText = value; }
		}

		internal string ErrorText
		{
			get { return this._errorText; }
		}

		internal string EllipsisToolTip
		{
			get { return this._fullTextToolTip; }
			set { this._fullTextToolTip = value; }
		}

		internal BreakType Break
		{
			get { return this._break; }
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
			get { return this.m_tag; }
			set { this.m_tag = value; }
		}

		internal bool IsHostedInComboBox
		{
			get { return false; }
		}

		internal bool IsHostedInMenu
		{
			// True only for a MenuPopupForm host or a subclass of it; this is what switches
			// XInputButton into its menu layout.
			get { return this.m_hostPopupForm is MenuPopupForm; }
		}

		internal bool IsFocused
		{
			get 
			{
				C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
				if(xView!=null && xView.ContainsFocus)
				{
					// Walks up from the view's focused element, so this is true when this element
					// or any descendant has focus, and false whenever the view does not contain
					// focus.
					for(C1.Framework.Element element = xView.FocusedElement; element != null; element = element.Parent)
						if(element == this)
							return true;
				}
				return false;
			}
		}

		//---------------------------------------------------------------------------------
		// Internal Hit-Testing Helpers (Button/Menu/ComboItem)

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
			// An invisible or missing host popup is not notified.
			if (this.m_hostPopupForm != null && this.m_hostPopupForm.Visible)
				this.m_hostPopupForm.ItemClicked(this);
		}

		internal virtual bool HandleMouseWheel(MouseEventArgs e)
		{
			return false;
		}

		#region Feature Methods/Overrides

		public override void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			base.Render (g, r);
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Scrolls the nearest ScrollablePanel ancestor, if any, to bring this element into
			// view before the framework handles focus.
			C1.Framework.ScrollablePanel scp = (C1.Framework.ScrollablePanel)this.GetParentOfType(typeof(C1.Framework.ScrollablePanel));
			if(scp!=null)
				scp.ScrollIntoView(this);

			base.OnGotFocus (e);
		}

		public override C1.Framework.Element HitTest(Point pt)
		{
			if (!this.InDesignMode)
				return base.HitTest(pt);

			// In design mode the element claims every hit inside its bounds minus margins, so
			// child elements are not hit individually.
			Rectangle rc = this.RenderStyle.Margins.Deflate(this.Bounds);
			if (!this.Visible || !rc.Contains(pt) || !this.HitTestable)
				return null;
			else
				return this;
		}
		#endregion

		//---------------------------------------------------------------------------------
		// Mnemonics - MenuItem Support

		internal virtual bool WantsMnemonic(char charCode)
		{
			return false;
		}

		internal virtual bool ProcessMnemonic(char charCode)
		{
			return false;
		}

		//---------------------------------------------------------------------------------
		// Regional settings - culture support

		#region Culture support methods

		internal virtual void UpdateCultureInfo()
		{
		}
        
		#endregion

		//---------------------------------------------------------------------------------
		// Other Internal Helpers

		#region ApplyTheme

		internal abstract void ApplyTheme(InputTheme theme);

		internal void ReapplyTheme()
		{
			ISplitButton owner = this.m_inputComponent.SplitButton;

			// Skipped when there is no split button or updating is suppressed; setters that call
			// this then take effect only when the theme is next applied.
			if (owner != null && owner.UpdatingSuppressed == false)
			{
				this.ApplyTheme(owner.Theme);
			}
		}

		/// <summary>
		/// The key is checked before the index, and an index counts only when it is within the
		/// list. For example, index 5 with three images falls back to the plain image, as does a
		/// key the ImageList does not contain, because ImageList returns null for an unknown key.
		/// </summary>
		internal Image GetInnerImage(Image image, int imageIndex, string imageKey)
		{
			Image innerImage = null;

			if (imageIndex >= 0 || imageKey.Length > 0)
			{
				ImageList imageList = null;

				C1.Win.GaldaZo.ISplitButton owner = this.m_inputComponent.SplitButton;
				if(owner!=null)
					imageList = owner.DropDownImageList;

				if (imageList != null)
				{
					if (imageKey.Length > 0)
						innerImage = imageList.Images[imageKey];
					else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
						innerImage = imageList.Images[imageIndex];
				}
			}

			if (innerImage == null)
				innerImage = image;

			return innerImage;
		}


		/// <summary>
		/// Writes zero padding on the current style and on each of its Hot, Pressed, HotPressed and
		/// Disabled variants that exist; it returns the style, which may be null.
		/// </summary>
		internal C1.Framework.Style UpdatePadding()
		{
			System.Windows.Forms.Padding padding = System.Windows.Forms.Padding.Empty;

			C1.Framework.Thickness thicknessPadding = new C1.Framework.Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);

			C1.Framework.Style style = this.Style;
			if (style != null)
			{
				style.Padding = thicknessPadding;

				if (style.Hot != null)
					style.Hot.Padding = thicknessPadding;
				if (style.Pressed != null)
					style.Pressed.Padding = thicknessPadding;
				if (style.HotPressed != null)
					style.HotPressed.Padding = thicknessPadding;
				if (style.Disabled != null)
					style.Disabled.Padding = thicknessPadding;
			}

			return style;
		}
		#endregion ApplyTheme

		//---------------------------------------------------------------------------------
		// Focus handling

		internal bool FocusIfAvailable(bool honorTabStop)
		{
			bool processed = false;

			// Does not move focus; returns true only when the element is already focused.
			if (this.Focused == true)
				processed = true;

			return processed;
		}

		internal bool FocusNotValidatedElementIfNecessary()
		{
			return false;
		}
		#region Control-related

		protected void SetControlEnabled(Control c, bool enabled)
		{
			c.Enabled = enabled;
		}
		#endregion

		#region Forwarding IMessageFilter Events 
		protected void RaisePanelMouseMove(MouseEventArgs e, Control c)
		{
		}

		protected void RaisePanelMouseDown(MouseEventArgs e, Control c)
		{
		}

		protected void RaisePanelMouseUp(MouseEventArgs e, Control c)
		{
		}
		#endregion; Forwarding IMessageFilter Events 
	}
	#endregion; XInputElement

	#region InputButtonElement
	/// <summary>
	/// Holds the toggle state for XInputButton. Outside menu mode, with CheckOnClick on, the
	/// pressed look stands for the checked state.
	/// </summary>
	internal class InputButtonElement : InputBaseButtonElement
	{
		private XInputButton m_owner;
		private bool m_checkOnClick;
		private bool m_checked;

		internal InputButtonElement(XInputButton owner)
		{
			this.m_owner = owner;
		}

		//---------------------------------------------------------------------------------
		// Properties

		internal XInputButton Owner
		{
			get { return this.m_owner; }
		}

		internal bool CheckOnClick
		{
			get { return this.m_checkOnClick; }
			set
			{
				if (this.m_checkOnClick != value)
				{
					this.m_checkOnClick = value;

					// Menu mode is left untouched. Otherwise, turning the option on shows the
					// current check as pressed, and turning it off releases a button that was
					// shown pressed because it was checked.
					if (this.m_owner.MenuItemMode == false)
					{
						if (value == true)
						{
							this.IsPressed = this.m_checked;
						}
						else
						{
							if (this.m_checked == true)
								this.IsPressed = false;
						}
					}
				}
			}
		}

		internal bool Checked
		{
			get { return this.m_checked; }
			set
			{
				if (this.m_checked != value)
				{
					this.m_checked = value;

					// The image cell's pressed flag shows the check only while CheckOnClick is on.
					if (this.m_checkOnClick == true)
						this.m_owner.ImageCell.IsPressed = value;
				}
			}
		}



		#region Events

		public override void OnMouseLeave(EventArgs e)
		{
			// A focused owner keeps its hot look after the mouse leaves.
			if (!this.m_owner.Focused)
				this.IsHot = false;
		}

		public override void OnMouseLeaveHover(EventArgs e)
		{
			// Restores the resting look: pressed if a CheckOnClick button is checked, otherwise
			// released.
			if (this.m_owner.MenuItemMode == false)
				this.IsPressed = (this.m_checkOnClick == true) ? this.m_checked : false;
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// In menu mode a left-button release clicks the item directly and clears its pressed
			// look.
			if (e.Button == MouseButtons.Left && this.m_owner.MenuItemMode == true)
			{
				this.OnClick();
				this.IsPressed = false;
			}
		}

		protected override void OnClick()
		{
			// A click counts in menu mode, or when the owner is not a tab stop, or when it has
			// focus; for example, a tab-stop button that is not focused ignores PerformClick.
			if (this.m_owner.MenuItemMode == true || this.m_owner.TabStop == false || this.m_owner.Focused == true)
			{
				// The check is toggled before the owner's OnClick, so click handlers and
				// OnBeforePressed see the new state.
				if (this.m_checkOnClick == true)
					this.Checked = !this.Checked;

				if (this.m_owner.MenuItemMode == false)
					this.IsHot = false;

				this.m_owner.OnClick();
			}
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			// m_owner is still null while the base constructor runs, before the constructor body
			// assigns it.
			if (this.m_owner != null)
			{
				if (this.IsPressed != ((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed))
				{
					// The owner copies the pressed state, which XInputButton.OnStateChanged then
					// passes down to its cells and text.
					this.m_owner.IsPressed = this.IsPressed;
					this.m_owner.OnPressedChanged();
				}

				if (this.IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
				{
					this.m_owner.OnHotChanged();
				}
			}
		}
		#endregion
	}
	#endregion

	#region InputBaseButtonElement
	internal abstract class InputBaseButtonElement : C1.Framework.StackPanel
	{
		internal InputBaseButtonElement()
		{
			this.HitTestable = true;
			this.Orientation = Orientation.Horizontal;
		}

		//---------------------------------------------------------------------------------

		protected abstract void OnClick();

		//---------------------------------------------------------------------------------
		// public methods
		internal virtual void PerformClick()
		{
			// Keyboard, mnemonic and menu paths all click through here, so the guards in
			// InputButtonElement.OnClick apply to each of them.
			this.OnClick();
		}

		//---------------------------------------------------------------------------------
		// events

		public override void OnMouseEnter(EventArgs e)
		{
			this.IsHot = true;
		}

	}
	#endregion
	
	#region InputRepeatButtonElement
	internal class InputRepeatButtonElement : C1.Framework.RepeatButtonElement
	{
		internal InputRepeatButtonElement()
		{
		}

		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			this.IsHot = true;
		}

		/// <summary>
		/// True only for the duration of base.OnMouseDown, so a click raised from inside it is
		/// accepted before IsPressed is set.
		/// </summary>
		private bool pressing = false;
		public override void OnMouseDown(MouseEventArgs e)
		{
			pressing = true;
			base.OnMouseDown(e);
			pressing = false;
		}
		
		protected override void OnClick()
		{
			if(pressing || IsPressed)
			{
				// A repeat click goes through only while the left mouse button is down and the
				// element is hot; otherwise the press is released.
				if((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && InputUtil.IsElementHot(this))
					base.OnClick ();
				else
					IsPressed=false;
			}
		}
	}

	#endregion

	#region HitTestableDockPanel

	internal class HitTestableDockPanel : C1.Framework.DockPanel
	{
		XInputElement _owner;

		internal HitTestableDockPanel(XInputElement owner)
		{
			this._owner = owner;
			this.HitTestable = true;
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged (oldFlags);

			// Hot changes are passed on to the owner element, in the same way InputButtonElement
			// does.
			if (this.IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
				this._owner.OnHotChanged();
		}
	}
	#endregion
}
