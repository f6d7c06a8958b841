/*
 * Base for drop-down items that own an arrow button and a popup window. Setting DroppedDown to
 * true creates the popup on first use and raises the dropping-down event. It then binds every item
 * element in the pane to the popup, marks the arrow pressed or hot, and shows the popup. OnCloseUp
 * undoes the binding and the arrow state, restores tooltips and records the close time.
 * ClickDropDown toggles that property and, for buttons that are not hot-styled, ignores clicks
 * right after a close; subclasses supply the pane and popup factories.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal abstract class DropDownControllerBase : DropDownElement2, INode, IDropDownController
	{
		#region Fields

		private DropDownButtonElement _arrowButton;
		private DropDownPanel _dropDownPane;
		private DropDownPopupForm _dropDownForm;
		/// <summary>
		/// UTC ticks of the last close-up; ClickDropDown compares the current time against it.
		/// </summary>
		private long _latestCloseUpTicks;
		private bool _droppingDown;
		private bool _stayHotOnCloseup;
		/// <summary>
		/// Tooltip Active value saved by OnDroppedDown and put back by OnCloseUp.
		/// </summary>
		private bool _hideTooltipWhenCloseUp;
		private bool _closingUp;
		private IDropDownItem _iDropDownItem;

		#endregion Fields

		internal abstract DropDownPanel CreateDropDownPane();

		internal abstract DropDownPopupForm CreatePopup();

		#region Ctors

		internal DropDownControllerBase(IDropDownItem iDropDownItem)  
			: base(iDropDownItem)
		{
			_iDropDownItem = iDropDownItem;
			_dropDownPane = _iDropDownItem.DropDownPane;
		}

		#endregion Ctors

		#region Protected methods
		protected override void InitializeElement()
		{
			base.InitializeElement();
			// InitializeElement runs from the base constructor, so this factory is called before
			// this constructor's body sets _iDropDownItem and _dropDownPane.
			_arrowButton = CreateStateElement();
		}
		#endregion Protected methods

		internal override void Dispose()
		{
			// The hiding ApplyTheme below disposes the popup form. Clearing the pane afterwards
			// means pane-based members such as DropDownIsEmpty cannot be used after Dispose.
			ApplyTheme();
			_dropDownPane = null;
		}

		#region IDropDownController implementation

		Font IDropDownController.Font
		{
			get
			{
				return HostControl.Font;
			}
		}

		bool IDropDownController.Initializing
		{
			get
			{
				return false;
			}
		}

		ISplitButton IDropDownController.SplitButton
		{
			get
			{
				return _iDropDownItem.SplitButton;
			}
		}

		DropDownItemCollection INode.Items
		{
			get
			{
				return _iDropDownItem.Items;
			}
		}

		bool IDropDownController.StickPopupToSideBorder
		{
			get
			{
				return StickPopupToSideBorder;
			}
		}

		#endregion IDropDownController implementation

		internal virtual DropDownButtonElement CreateStateElement()
		{
			return new DropDownButtonElement(this);
		}

		/// <summary>
		/// Arrow button.
		/// </summary>
		internal DropDownButtonElement StateElement
		{
			get
			{
				return _arrowButton;
			}
		}

		public DropDownPanel DropDownPane
		{
			get
			{
				return _dropDownPane;
			}
		}

		internal DropDownPopupForm PopupHost
		{
			get
			{
				return _dropDownForm;
			}
		}

		public bool StayHotOnCloseUp
		{
			get
			{
				return _stayHotOnCloseup;
			}
			set
			{
				_stayHotOnCloseup = value;
			}
		}

		protected virtual void OnHotStateChanged(bool value)
		{
		}

		/// <summary>
		/// Indicates whether dropping down.
		/// </summary>
		internal bool IsDropping
		{
			get
			{
				return _droppingDown;
			}
		}

		public bool ClosingUp
		{
			get
			{
				return _closingUp;
			}
			set
			{
				_closingUp = value;
			}
		}

		public bool DroppedDown
		{
			get
			{
				// Open state is read from the popup's visibility rather than stored.
				return _dropDownForm != null && _dropDownForm.Visible;
			}
			set
			{
				if (value != DroppedDown)
				{
					if (value)
					{
						C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
						if (xView != null)
						{
							xView.HideToolTip();
						}
						if (_dropDownForm == null)
						{
							_dropDownForm = CreatePopup();
							// A null factory result or a disposed form leaves the drop-down
							// closed.
							if (_dropDownForm == null)
							{
								return;
							}
						}
						if (_dropDownForm.IsDisposed)
						{
							return;
						}

						// IsDropping is true while the dropping-down event runs and the popup is
						// shown. The event is raised even when the pane is empty, but nothing is
						// shown then.
						_droppingDown = true;
						OnDroppingDown();

						if (!DropDownIsEmpty)
						{
							OnShowDropDown();
							AssignPopupForm();
							// Hot-styled buttons show the open state as hot, others as pressed;
							// OnCloseUp clears the same flag.
							if (!IsHotStyled)
							{
								StateElement.IsPressed = true;
							}
							else
							{
								StateElement.IsHot = true;
							}
							_dropDownForm.ApplyTheme();
							_dropDownForm.ShowPopup();
						}
						_droppingDown = false;
					}
					else
					{
						// A form that is already closing is not asked to close again.
						if (_dropDownForm != null && !_dropDownForm.IsClosing)
						{
							_dropDownForm.CloseDefault();
						}
					}
				}
			}
		}

		internal virtual void ClickDropDown()
		{
			if (this.DroppedDown)
			{
				DroppedDown = false;
			}
			else if (Enabled)
			{
				if (IsHotStyled)
				{
					DroppedDown = true;
				}
				else
				{
					// One tick is 100 ns, so 1,000,000 ticks is 0.1 s. A click 50 ms after a
					// close-up is ignored, while one 200 ms after opens the popup if this element
					// has focus.
					if (DateTime.UtcNow.Ticks - _latestCloseUpTicks > 1000000L)
					{
						if (HasFocus(false))
						{
							DroppedDown = true;
						}
					}
				}
			}
		}

		internal new void ApplyTheme()
		{
			if (_dropDownForm != null)
			{
				_dropDownForm.ContentView.Element = null;
				_dropDownForm.Dispose();
				_dropDownForm = null;
			}
		}

		internal override int ExplicitHeight
		{
			get
			{
				// -1 reports automatic sizing; the setter writes the arrow's height in either
				// case.
				if (!StateElement.AutoHeight)
				{
					return StateElement.Height;
				}
				else
				{
					return -1;
				}
			}
			set
			{
				StateElement.Height = value;
			}
		}

		internal override int ExplicitWidth
		{
			get
			{
				if (!StateElement.AutoWidth)
				{
					return StateElement.Width;
				}
				else
				{
					return -1;
				}
			}
			set
			{
				StateElement.Width = value;
			}
		}

		internal override C1.Framework.Element RootElement
		{
			get
			{
				return StateElement;
			}
		}

		internal virtual bool DropDownIsEmpty
		{
			get
			{
				// Empty means the pane lists no item elements, in which case DroppedDown does not
				// show the popup.
				return _dropDownPane.GetItemElements().Count == 0;
			}
		}

		internal virtual bool StickPopupToSideBorder
		{
			get
			{
				return false;
			}
		}

		internal virtual Control GetPopupControl()
		{
			return null;
		}

		internal virtual void OnDroppingDown()
		{
			this.ItemEx.RaiseDroppingDown();
		}

		public virtual void OnDroppedDown()
		{
			C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
			if (xView != null)
			{
				if (xView.ShowToolTips)
				{
					// Tooltips are switched off while the popup is open, remembering whether they
					// were active.
					_hideTooltipWhenCloseUp = xView.EffectiveTooltip.Active;
					xView.EffectiveTooltip.Active = false;
				}
			}
			MenuPopupForm.RefreshTimestamp();
		}

		public virtual void OnCloseUp()
		{
			ReleasePopup();
			C1.Framework.XView xView = this.HostControl as C1.Framework.XView;
			if (xView != null)
			{
				if (xView.ShowToolTips)
				{
					xView.EffectiveTooltip.Active = _hideTooltipWhenCloseUp;
				}
			}
			MenuPopupForm.RefreshTimestamp();
			if (!IsHotStyled)
			{
				StateElement.IsPressed = false;
			}
			else if (!StayHotOnCloseUp)
			{
				StateElement.IsHot = false;
			}
			// Stamp used by the ClickDropDown delay.
			_latestCloseUpTicks = DateTime.UtcNow.Ticks;
			ItemEx.RaiseCloseUp();
		}
		internal virtual void OnPostChanges(C1.Framework.Element sender)
		{
		}

		internal virtual void OnCancelChanges()
		{
		}

		#region Privates
		private DropDownItem ItemEx
		{
			get
			{
				// The cast throws InvalidCastException if the item is not a DropDownItem.
				return (DropDownItem)DropDownItem;
			}
		}

		private void OnShowDropDown()
		{
		}

		private void AssignPopupForm()
		{
			// Each item element gets the popup so its OnClick can close it through
			// CloseFromElement; ReleasePopup clears the link on close-up.
			C1.Framework.ElementList elements = _dropDownPane.GetItemElements();
			for (int i = 0; i < elements.Count; i++)
			{
				((DropDownElement2)elements[i]).Popup = _dropDownForm;
			}
		}

		private void ReleasePopup()
		{
			C1.Framework.ElementList elements = _dropDownPane.GetItemElements();
			for (int i = 0; i < elements.Count; i++)
			{
				((DropDownElement2)elements[i]).Popup = null;
			}
		}

		void INode.Refresh()
		{
			this.NeedsRefresh = false;
		}

		C1.Framework.ElementList INode.GetElements()
		{
			return _dropDownPane.GetItemElements();
		}

		Control IDropDownController.HostControl
		{
			get
			{
				return HostControl;
			}
		}
		#endregion Privates
	}
}
