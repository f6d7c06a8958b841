/*
 * Base element for drop-down items: lays children out horizontally and packs many boolean flags
 * into two BitVector32 words. It works out tooltip text with a hover check, looks up images in the
 * split button's drop-down image list, and closes the popup it is bound to when clicked. The
 * controller sets Popup while the drop-down is open and clears it on close-up. The constructor
 * calls the virtual InitializeElement, so subclass setup runs before subclass constructor bodies,
 * and theme styling is delegated to ApplyThemeStyle through ApplyTheme.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	internal abstract class DropDownElement2 : StackPanel, IToolTipElement
	{
		private IDropDownItem _dropDownItem;

		private DropDownPopupForm _popupForm;

		/// <summary>
		/// Backing store for ItemValue.
		/// </summary>
		private object _tag;

		#region Bits

		// Masks for the first BitVector32.
		private const int LayoutPendingBit = 0x00000001;
		/// <summary>
		/// Each mask is a single distinct bit, so every flag property below reads and writes only
		/// its own bit of _state.
		/// </summary>
		private const int MeasureValidBit = 0x00000002;
		private const int AutoSizedBit = 0x00000004;
		private const int RenderingBit = 0x00000008;
		private const int HotStyledBit = 0x00000010;

		private const int TextEditableBit = 0x00000020;
		private const int InputEnabledBit = 0x00000040;
		private const int TabStopBit = 0x00000080;
		private const int PendingSelectionBit = 0x00000100;

		private const int HoverActiveBit = 0x00000200;
		private const int PressedActiveBit = 0x00000400;
		private const int NeedsRefreshBit = 0x00000800;
		private const int OpenPendingBit = 0x00001000;

		private const int MouseCapturedBit = 0x00002000;
		private const int DisposingBit = 0x00004000;
		private const int CloseDelayedBit = 0x00008000;
		private const int RecentlyClosedBit = 0x00010000;

		private const int PopupVisibleBit = 0x00020000;
		private const int ReadOnlyBit = 0x00040000;
		private const int MultiLineBit = 0x00080000;
		private const int SearchableBit = 0x00100000;

		private const int SortedBit = 0x00200000;
		private const int SelectionChangedBit = 0x00400000;
		private const int ValueChangedBit = 0x00800000;
		private const int CheckedBit = 0x01000000;

		private const int IndeterminateBit = 0x02000000;
		private const int ExpandedBit = 0x04000000;
		private const int SelectedInPopupBit = 0x08000000;

		// Masks for the second BitVector32.

		private const int DefaultBit = 0x00000001;
		private const int InitialBoundsSetBit = 0x00000002;
		private const int CurrentItemBit = 0x00000004;

		/// <summary>
		/// Holds the first mask group. A new BitVector32 has all bits clear, so every flag begins
		/// false until InitializeElement sets some.
		/// </summary>
		private BitVector32 _state = new BitVector32();

		/// <summary>
		/// Holds the second mask group. Its masks reuse low values such as 0x1, so they are only
		/// meaningful against this vector.
		/// </summary>
		private BitVector32 _state2 = new BitVector32();

		/// <summary>
		/// Called by ApplyTheme with the split button's theme; subclasses apply their styles here.
		/// </summary>
		internal abstract void ApplyThemeStyle(SplitButtonTheme theme);

		internal bool IsLayoutPending
		{
			get
			{
				return _state[LayoutPendingBit];
			}
			set
			{
				_state[LayoutPendingBit] = value;
			}
		}

		internal bool IsMeasureValid
		{
			get
			{
				return _state[MeasureValidBit];
			}
			set
			{
				_state[MeasureValidBit] = value;
			}
		}

		internal bool IsAutoSized
		{
			get
			{
				return _state[AutoSizedBit];
			}
			set
			{
				_state[AutoSizedBit] = value;
			}
		}

		internal bool IsRendering
		{
			get
			{
				return _state[RenderingBit];
			}
			set
			{
				_state[RenderingBit] = value;
			}
		}

		/// <summary>
		/// DropDownControllerBase reads this to show an open drop-down as hot instead of pressed
		/// and to skip its reopen delay.
		/// </summary>
		internal bool IsHotStyled
		{
			get
			{
				return _state[HotStyledBit];
			}
			set
			{
				_state[HotStyledBit] = value;
			}
		}

		internal bool IsTextEditable
		{
			get
			{
				return _state[TextEditableBit];
			}
			set
			{
				_state[TextEditableBit] = value;
			}
		}

		internal bool IsInputEnabled
		{
			get
			{
				return _state[InputEnabledBit];
			}
			set
			{
				_state[InputEnabledBit] = value;
			}
		}

		internal bool IsTabStop
		{
			get
			{
				return _state[TabStopBit];
			}
			set
			{
				_state[TabStopBit] = value;
			}
		}

		internal bool IsPendingSelection
		{
			get
			{
				return _state[PendingSelectionBit];
			}
			set
			{
				_state[PendingSelectionBit] = value;
			}
		}

		internal bool IsHoverActive
		{
			get
			{
				return _state[HoverActiveBit];
			}
			set
			{
				_state[HoverActiveBit] = value;
			}
		}

		internal bool IsPressedActive
		{
			get
			{
				return _state[PressedActiveBit];
			}
			set
			{
				_state[PressedActiveBit] = value;
			}
		}

		/// <summary>
		/// Cleared by the controller's INode.Refresh.
		/// </summary>
		internal bool NeedsRefresh
		{
			get
			{
				return _state[NeedsRefreshBit];
			}
			set
			{
				_state[NeedsRefreshBit] = value;
			}
		}

		internal bool IsOpenPending
		{
			get
			{
				return _state[OpenPendingBit];
			}
			set
			{
				_state[OpenPendingBit] = value;
			}
		}

		internal bool IsMouseCaptured
		{
			get
			{
				return _state[MouseCapturedBit];
			}
			set
			{
				_state[MouseCapturedBit] = value;
			}
		}

		internal bool IsDisposing
		{
			get
			{
				return _state[DisposingBit];
			}
			set
			{
				_state[DisposingBit] = value;
			}
		}

		internal bool IsCloseDelayed
		{
			get
			{
				return _state[CloseDelayedBit];
			}
			set
			{
				_state[CloseDelayedBit] = value;
			}
		}

		internal bool IsRecentlyClosed
		{
			get
			{
				return _state[RecentlyClosedBit];
			}
			set
			{
				_state[RecentlyClosedBit] = value;
			}
		}

		internal bool IsPopupVisible
		{
			get
			{
				return _state[PopupVisibleBit];
			}
			set
			{
				_state[PopupVisibleBit] = value;
			}
		}

		internal bool IsReadOnly
		{
			get
			{
				return _state[ReadOnlyBit];
			}
			set
			{
				_state[ReadOnlyBit] = value;
			}
		}

		internal bool IsMultiLine
		{
			get
			{
				return _state[MultiLineBit];
			}
			set
			{
				_state[MultiLineBit] = value;
			}
		}

		internal bool IsSearchable
		{
			get
			{
				return _state[SearchableBit];
			}
			set
			{
				_state[SearchableBit] = value;
			}
		}

		internal bool IsSorted
		{
			get
			{
				return _state[SortedBit];
			}
			set
			{
				_state[SortedBit] = value;
			}
		}

		internal bool IsSelectionChanged
		{
			get
			{
				return _state[SelectionChangedBit];
			}
			set
			{
				_state[SelectionChangedBit] = value;
			}
		}

		internal bool IsValueChanged
		{
			get
			{
				return _state[ValueChangedBit];
			}
			set
			{
				_state[ValueChangedBit] = value;
			}
		}

		internal bool IsChecked
		{
			get
			{
				return _state[CheckedBit];
			}
			set
			{
				_state[CheckedBit] = value;
			}
		}

		internal bool IsIndeterminate
		{
			get
			{
				return _state[IndeterminateBit];
			}
			set
			{
				_state[IndeterminateBit] = value;
			}
		}

		internal bool IsExpanded
		{
			get
			{
				return _state[ExpandedBit];
			}
			set
			{
				_state[ExpandedBit] = value;
			}
		}

		internal bool IsSelectedInPopup
		{
			get
			{
				return _state[SelectedInPopupBit];
			}
			set
			{
				_state[SelectedInPopupBit] = value;
			}
		}

		internal bool IsDefault
		{
			get
			{
				return _state2[DefaultBit];
			}
			set
			{
				_state2[DefaultBit] = value;
			}
		}

		internal bool IsInitialBoundsSet
		{
			get
			{
				return _state2[InitialBoundsSetBit];
			}
			set
			{
				_state2[InitialBoundsSetBit] = value;
			}
		}

		#endregion Bits

		string toolTipText = string.Empty;
		string overrideToolTipText = string.Empty;
		string defaultToolTipText = string.Empty;
		C1.Win.GaldaZo.Enums.BreakType _break = C1.Win.GaldaZo.Enums.BreakType.Row;

		internal DropDownElement2(IDropDownItem dropDownItem)
		{
			_dropDownItem = dropDownItem;
			// This is a virtual call from the constructor, so overrides run before the derived
			// constructor body and see derived fields still unset.
			InitializeElement();
		}

		protected virtual void InitializeElement()
		{
			Orientation = System.Windows.Forms.Orientation.Horizontal;
			Focusable = true;
			ShowFocusRectangle = false;
			HitTestable = true;
			IsInputEnabled = true;
			IsSelectionChanged = true;
		}

		internal virtual void Dispose()
		{
		}

		string IToolTipElement.ToolTipText
		{
			get
			{
				// Precedence is override text, then ToolTip, then DefaultToolTip. With the
				// override empty and ToolTip "Open", the result is "Open".
				string toolTipText = this.overrideToolTipText.Length > 0 ? this.overrideToolTipText : this.toolTipText;
				if (toolTipText.Length == 0)
				{
					toolTipText = this.DefaultToolTip;
				}
				if (toolTipText.Length > 0)
				{
					// Text is dropped when the mouse is outside TipElement's bounds in the host
					// view. The check is skipped when the host is not an XView or there is no tip
					// element.
					C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
					C1.Framework.Element elem = this.TipElement;
					if (xView != null && elem != null)
					{
						Point p = xView.PointToClient(Control.MousePosition);
						if (!xView.GetBounds(elem).Contains(p))
							toolTipText = string.Empty;
					}
				}
				return toolTipText;
			}
		}

		/// <summary>
		/// May be null; IsDesignMode, ApplyTheme and GetDropDownImage check for that.
		/// </summary>
		internal C1.Win.GaldaZo.ISplitButton SplitButton
		{
			get
			{
				return _dropDownItem.SplitButton;
			}
		}

		internal IDropDownItem DropDownItem
		{
			get
			{
				return _dropDownItem;
			}
		}

		/// <summary>
		/// Set by DropDownControllerBase to its popup form while open and reset to null on
		/// close-up.
		/// </summary>
		internal virtual DropDownPopupForm Popup
		{
			get
			{
				return _popupForm;
			}
			set
			{
				this._popupForm = value;
			}
		}

		internal bool IsDesignMode
		{
			get
			{
				ISplitButton sb = _dropDownItem.SplitButton;
				// False when no split button is attached.
				return sb != null && sb.DesignMode;
			}
		}

		internal virtual int ExplicitHeight
		{
			get
			{
				// -1 means no explicit height; DropDownControllerBase overrides both sizes to use
				// its arrow button.
				return -1;
			}
			set
			{
			}
		}

		internal virtual int ExplicitWidth
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		internal virtual C1.Framework.Element RootElement
		{
			get
			{
				// Returns this element by default. Controllers return their arrow button, which
				// then also serves as TipElement.
				return this;
			}
		}

		internal virtual bool IsCurrentItem
		{
			get
			{
				return _state2[CurrentItemBit];
			}
			set
			{
				// Current-item status is stored in its own bit.
				_state2[CurrentItemBit] = value;
			}
		}

		internal virtual C1.Framework.Element TipElement
		{
			get
			{
				return this.RootElement;
			}
		}

		internal string ToolTip
		{
			get
			{
				return toolTipText;
			}
			set
			{
				toolTipText = value;
			}
		}

		internal string OverrideToolTip
		{
			get
			{
				return overrideToolTipText;
			}
		}

		internal string DefaultToolTip
		{
			get
			{
				return defaultToolTipText;
			}
			set
			{
				defaultToolTipText = value;
			}
		}

		internal C1.Win.GaldaZo.Enums.BreakType BreakType
		{
			get
			{
				return _break;
			}
			set
			{
				if (_break != value)
				{
					_break = value;
				}
			}
		}

		internal object ItemValue
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		internal bool IsLocked
		{
			get
			{
				return false;
			}
		}

		internal bool IsPopupPane
		{
			get
			{
				// True only when the bound popup is a MenuPopupForm; a null popup gives false.
				return _popupForm is MenuPopupForm;
			}
		}

		internal bool HasFocusWithin
		{
			get
			{
				C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
				if (xView != null && xView.ContainsFocus)
				{
					// Walks up from the focused element, so focus on this element or any
					// descendant counts. The result is false when the host is not an XView or does
					// not contain focus.
					for (Element element = xView.FocusedElement; element != null; element = element.Parent)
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

		internal virtual void OnHotChanged()
		{
		}

		internal virtual void OnRefresh()
		{
		}

		internal virtual void OnPressedStateChanged()
		{
		}

		internal virtual void OnClick()
		{
			// Clicking an item closes the visible popup it is bound to, passing itself as the
			// source.
			if (Popup != null && Popup.Visible)
			{
				Popup.CloseFromElement(this);
			}
		}

		internal virtual bool HandleMouseDown(System.Windows.Forms.MouseEventArgs a)
		{
			return false;
		}

		public override void Render(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
		{
			base.Render(graphics, bounds);
		}

		public override void OnGotFocus(EventArgs a)
		{
			// Focusing an item scrolls the nearest ScrollablePanel ancestor so the item is
			// visible; without such an ancestor nothing scrolls.
			ScrollablePanel panel = (ScrollablePanel)GetParentOfType(typeof(ScrollablePanel));
			if (panel != null)
			{
				panel.ScrollIntoView(this);
			}
			base.OnGotFocus(a);
		}

		public override Element HitTest(Point p)
		{
			if (!this.IsDesignMode)
			{
				return base.HitTest(p);
			}
			// In design mode children are never returned: any point inside the margin-deflated
			// bounds of a visible, hit-testable element hits this element itself.
			Rectangle bounds = this.RenderStyle.Margins.Deflate(this.Bounds);
			if (this.Visible && bounds.Contains(p) && this.HitTestable)
			{
				return this;
			}
			return null;
		}

		internal virtual bool HandleKeyChar(char key)
		{
			return false;
		}

		internal virtual bool ProcessMnemonic(char key)
		{
			return false;
		}

		internal virtual void OnUpdate()
		{
		}

		internal void ApplyTheme()
		{
			ISplitButton b = _dropDownItem.SplitButton;
			// Nothing is styled without a split button or while it suppresses updates.
			if (b != null && !b.UpdatingSuppressed)
			{
				ApplyThemeStyle(b.Theme);
			}
		}

		#region -O- ListItemsProcessing

		/// <summary> updates image accordingly to the item's properties. </summary>
		internal Image GetDropDownImage(Image startImage, int suggestedIndex, string suggestedKey)
		{
			Image image = null;
			
			// A key takes precedence over an index, and suggestedKey must not be null. For
			// example, index 5 with a three-image list finds nothing and returns startImage, as
			// does a key the list does not contain.
			if (suggestedIndex >= 0 || suggestedKey.Length > 0)
			{
				ImageList imageList = null;
				ISplitButton host = _dropDownItem.SplitButton;
				if (host != null)
				{
					imageList = host.DropDownImageList;
				}
				if (imageList != null)
				{
					if (suggestedKey.Length > 0)
					{
						image = imageList.Images[suggestedKey];
					}
					else if (suggestedIndex >= 0 && suggestedIndex < imageList.Images.Count)
					{
						image = imageList.Images[suggestedIndex];
					}
				}
			}
			if (image == null)
			{
				image = startImage;
			}
			return image;
		}

		#endregion


		internal Style ResetStylePadding()
		{
			// Zero padding is applied to the base style and to each hot, pressed, hot-pressed and
			// disabled sub-style that exists. A null Style is returned unchanged.
			Padding padding = new Padding(0);
			Thickness thickness = new Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);

			Style myStyle = this.Style;
			if (myStyle != null)
			{
				myStyle.Padding = thickness;
				if (myStyle.Hot != null)
				{
					myStyle.Hot.Padding = thickness;
				}
				if (myStyle.Pressed != null)
				{
					myStyle.Pressed.Padding = thickness;
				}
				if (myStyle.HotPressed != null)
				{
					myStyle.HotPressed.Padding = thickness;
				}
				if (myStyle.Disabled != null)
				{
					myStyle.Disabled.Padding = thickness;
				}
			}
			return myStyle;
		}

		internal bool HasFocus(bool bEnable)
		{
			bool f = false;
			// The result is this element's Focused value; ClickDropDown needs it before opening a
			// drop-down that is not hot-styled.
			if (this.Focused)
				f = true;
			return f;
		}

		internal bool CanCloseDropDown()
		{
			return false;
		}

		protected void SetControlEnabled(Control c, bool state)
		{
			c.Enabled = state;
		}

		protected void ForwardMouseDown(MouseEventArgs e, Control hostControl)
		{
		}

		protected void ForwardMouseUp(MouseEventArgs e, Control hostControl)
		{
		}

		protected void ForwardMouseMove(MouseEventArgs e, Control hostControl)
		{
		}
	}
}
