using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// The base of the panel's drop-down elements (combo box, menu, split button, date picker): the panel's copy of
	/// the input editors' XInputDropDown, over an InputDropDown component; it creates its pane and popup form and
	/// opens and closes the popup.
	/// </summary>
	internal abstract class XInputDropDown : XInputElement
	{
		internal XInputDropDown(InputDropDown inputDropDown)
			: base(inputDropDown)
		{
			this._inputDropDown = inputDropDown;
			
		}

		protected override void Initialize()
		{
			base.Initialize();
			this._dropDownElement = this.CreateDropDownElement();
			this._dropDownPane = this.CreateDropDownPane();
		}

		internal override void Dispose()
		{
			this.DestroyPopupForm();
			this._dropDownPane = null;
		}

		internal virtual InputDropDownElement CreateDropDownElement()
		{
			return new InputDropDownElement(this);
		}

		internal InputDropDownElement DropDownElement
		{
			get
			{
				return this._dropDownElement;
			}
		}

		public XInputDropDownPane DropDownPane
		{
			get
			{
				return this._dropDownPane;
			}
		}

		internal abstract XInputDropDownPane CreateDropDownPane();

		internal abstract BasePopupForm CreatePopupForm();

		internal BasePopupForm PopupForm
		{
			get
			{
				return this._popupForm;
			}
		}

		public bool StayHotOnCloseUp
		{
			get
			{
				return this._stayHotOnCloseUp;
			}
			set
			{
				this._stayHotOnCloseUp = value;
			}
		}

		protected virtual void SwitchToMenuItemMode()
		{
		}

		internal bool DroppingDown
		{
			get
			{
				return this._droppingDown;
			}
		}

		public bool ClosingUp
		{
			get
			{
				return this._closingUp;
			}
			set
			{
				this._closingUp = value;
			}
		}

		/// <summary>
		/// Setting true creates the popup form lazily and does nothing if creation returned null or
		/// the form is disposed. DroppingDown is true only while the drop-down is opening. An empty
		/// pane still raises the drop-down event but never opens.
		/// </summary>
		internal bool IsDroppedDown
		{
			get
			{
				return this._popupForm != null && this._popupForm.Visible;
			}
			set
			{
				if (value == this.IsDroppedDown)
				{
					return;
				}
				if (value)
				{
					XView xview = base.HostControl as XView;
					if (xview != null)
					{
						xview.HideToolTip();
					}
					if (this._popupForm == null)
					{
						this._popupForm = this.CreatePopupForm();
						if (this._popupForm == null)
						{
							return;
						}
					}
					if (this._popupForm.IsDisposed)
					{
						return;
					}
					this._droppingDown = true;
					this.OnDroppingDown();
					if (!this.DropDownIsEmpty)
					{
						this.UpdateToolTipSettings();
						this.HookupPaneElements();
						if (!this.MenuItemMode)
						{
							this._dropDownElement.IsPressed = true;
						}
						else
						{
							this._dropDownElement.IsHot = true;
						}
						this._popupForm.ApplyTheme();
						this._popupForm.OpenPopup();
					}
					this._droppingDown = false;
					return;
				}
				else if (this._popupForm != null && !this._popupForm.ClosingUp)
				{
					this._popupForm.ClosePopup();
				}
			}
		}

		internal virtual void ClickDropDown()
		{
			if (this.IsDroppedDown)
			{
				this.IsDroppedDown = false;
				return;
			}
			if (!base.Enabled)
			{
				return;
			}
			if (this.MenuItemMode)
			{
				this.IsDroppedDown = true;
				return;
			}
			// 1000000 ticks is 100 ms. A click within 100 ms of the last close-up is ignored, so
			// the click that dismissed the popup does not open it again straight away.
			if (DateTime.UtcNow.Ticks - this._closeUpTick > 1000000L && this.FocusIfAvailable(false))
			{
				this.IsDroppedDown = true;
			}
		}

		internal void DestroyPopupForm()
		{
			if (this._popupForm != null)
			{
				// The view's element is detached before the form is disposed, so disposing does
				// not tear down elements that this drop-down still owns.
				this._popupForm.XView.Element = null;
				this._popupForm.Dispose();
				this._popupForm = null;
			}
		}

		/// <summary>
		/// -1 means auto height, and the same applies to width below.
		/// </summary>
		internal override int ElementHeight
		{
			get
			{
				if (!this.DropDownElement.AutoHeight)
				{
					return this.DropDownElement.Height;
				}
				return -1;
			}
			set
			{
				this.DropDownElement.Height = value;
			}
		}

		internal override int ElementWidth
		{
			get
			{
				if (!this.DropDownElement.AutoWidth)
				{
					return this.DropDownElement.Width;
				}
				return -1;
			}
			set
			{
				this.DropDownElement.Width = value;
			}
		}

		internal override Element ContentElement
		{
			get
			{
				return this.DropDownElement;
			}
		}

		internal virtual bool DropDownIsEmpty
		{
			get
			{
				return this._dropDownPane.GetElements().Count == 0;
			}
		}

		internal virtual bool StickPopupToSideBorder
		{
			get
			{
				return false;
			}
		}

		internal virtual Control GetFocusableControl()
		{
			return null;
		}

		internal virtual void OnDroppingDown()
		{
			this.InputDropDown.RaiseDropDown();
		}

		internal virtual void OnDroppedDown()
		{
			// Tooltips on the host are turned off while the popup is open. The previous state is
			// saved here and restored in OnCloseUp.
			XView xview = base.HostControl as XView;
			if (xview != null && xview.ShowToolTips)
			{
				this._prevToolTipActive = xview.EffectiveTooltip.Active;
				xview.EffectiveTooltip.Active = false;
			}
			MenuPopupForm.UpdateDropDownTick();
		}

		/// <summary>
		/// Unhooks the pane elements before anything else. It also stamps the close-up time that
		/// ClickDropDown uses to ignore an immediate reopening click.
		/// </summary>
		internal virtual void OnCloseUp()
		{
			this.UnhookPaneElements();
			XView xview = base.HostControl as XView;
			if (xview != null && xview.ShowToolTips)
			{
				xview.EffectiveTooltip.Active = this._prevToolTipActive;
			}
			MenuPopupForm.UpdateDropDownTick();
			if (!this.MenuItemMode)
			{
				this._dropDownElement.IsPressed = false;
			}
			else if (!this._stayHotOnCloseUp)
			{
				this._dropDownElement.IsHot = false;
			}
			this._closeUpTick = DateTime.UtcNow.Ticks;
			this.InputDropDown.RaiseDropDownClosed();
		}

		internal virtual void OnPostChanges(Element clickedElement)
		{
		}

		internal virtual void OnCancelChanges()
		{
		}

		private InputDropDown InputDropDown
		{
			get
			{
				return this._inputDropDown;
			}
		}

		private void UpdateToolTipSettings()
		{
		}

		/// <summary>
		/// Every pane element is cast to XInputElement, so the pane must contain only that type,
		/// otherwise this throws.
		/// </summary>
		private void HookupPaneElements()
		{
			ElementList elements = this._dropDownPane.GetElements();
			for (int i = 0; i < elements.Count; i++)
			{
				((XInputElement)elements[i]).HostPopupForm = this._popupForm;
			}
		}

		private void UnhookPaneElements()
		{
			ElementList elements = this._dropDownPane.GetElements();
			for (int i = 0; i < elements.Count; i++)
			{
				((XInputElement)elements[i]).HostPopupForm = null;
			}
		}

		private InputDropDownElement _dropDownElement;

		private XInputDropDownPane _dropDownPane;

		private BasePopupForm _popupForm;

		private long _closeUpTick;

		private bool _droppingDown;

		private bool _stayHotOnCloseUp;

		private bool _prevToolTipActive;

		private bool _closingUp;

		private InputDropDown _inputDropDown;
	}
}
