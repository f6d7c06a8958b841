/*
 * Hosts an optional editable header view, a drop-down content view and an optional close button
 * for the C1DropDown assigned to DropDown. Changing any of its four dependency properties calls
 * InitializeView, which rebuilds the subviews, but only once DropDown is set. Keyboard show and
 * hide notifications, observed from construction, resize the owner's drop-down and layout frames
 * in full-screen mode. Dispose releases both observers.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.iOS.Core;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Input
{
	class DropDownView : UIView, IDependencyObject
	{
		UIButton _closeButton;
		NSObject _keyboardDidShowObserver;
		NSObject _keyboardDidHideObserver;

		#region Dependency Property

		public static readonly DependencyProperty EditableHeaderContentProperty =
			DependencyPropertyEx.Register<DropDownView, UIView>(
				p => p.EditableHeaderContent, null, null,
				(s, o, n) => s.OnEditableHeaderContentPropertyChanged(o, n));

		public UIView EditableHeaderContent
		{
			get { return (UIView)GetValue(EditableHeaderContentProperty); }
			set { SetValue(EditableHeaderContentProperty, value); }
		}

		public static readonly DependencyProperty DropDownContentProperty =
			DependencyPropertyEx.Register<DropDownView, UIView>(
				p => p.DropDownContent, null, null,
				(s, o, n) => s.OnDropDownContentPropertyChanged(o, n));

		public UIView DropDownContent
		{
			get { return (UIView)GetValue(DropDownContentProperty); }
			set { SetValue(DropDownContentProperty, value); }
		}

		public static readonly DependencyProperty ShowEditableHeaderContentProperty =
			DependencyPropertyEx.Register<DropDownView, bool>(
				p => p.ShowEditableHeaderContent, true, null,
				(s, o, n) => s.OnShowEditableHeaderContentPropertyChanged(o, n));

		public bool ShowEditableHeaderContent
		{
			get { return (bool)GetValue(ShowEditableHeaderContentProperty); }
			set { SetValue(ShowEditableHeaderContentProperty, value); }
		}

		public static readonly DependencyProperty ShowCloseButtonProperty =
			DependencyPropertyEx.Register<DropDownView, bool>(
				p => p.ShowCloseButton, false, null,
				(s, o, n) => s.OnShowCloseButtonPropertyChanged(o, n));

		public bool ShowCloseButton
		{
			get { return (bool)GetValue(ShowCloseButtonProperty); }
			set { SetValue(ShowCloseButtonProperty, value); }
		}

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		void Initialize()
		{
		}

		#endregion

		public DropDownView(IntPtr handle) : base(handle)
		{
		}

		/// <summary>
		/// A view created through the handle constructor registers its keyboard observers here
		/// rather than in that constructor.
		/// </summary>
		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			InitInternals();
		}

		public DropDownView(CGRect frame) : base(frame)
		{
			InitInternals();
		}

		public DropDownView()
		{
			InitInternals();
		}

		private void InitInternals()
		{
			BackgroundColor = UIColor.White;
			// The observers keep the closures alive until Dispose, so each instance must be
			// disposed to stop receiving keyboard notifications.
			_keyboardDidShowObserver = UIKeyboard.Notifications.ObserveDidShow((sender, args) => {
				CalculateDropDownSize(true, args);
			});
			_keyboardDidHideObserver = UIKeyboard.Notifications.ObserveDidHide((sender, args) => {
				CalculateDropDownSize(false, args);
			});
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_keyboardDidShowObserver?.Dispose();
				_keyboardDidShowObserver = null;
				_keyboardDidHideObserver?.Dispose();
				_keyboardDidHideObserver = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Acts only in full-screen mode, when both the owner's drop-down and DropDownContent exist
		/// and the content has a positive height. The height is screen height minus status bar,
		/// header height and 10, minus the keyboard height when shown. For example, a screen of
		/// 800, a status bar of 20 and a header of 44 give 726, and a 300 keyboard leaves 426.
		/// </summary>
		private void CalculateDropDownSize(bool keyboardShown, UIKeyboardEventArgs args)
		{
			if (DropDown?.DropDown != null && DropDownContent != null)
			{
				if (DropDown.DropDownMode == DropDownMode.FullScreen ||
					DropDown.DropDownMode == DropDownMode.Default && DropDown.ShowFullScreen)
				{
					var contentHeight = DropDownContent.GetActualHeight();
					if (contentHeight > 0)
					{
						var editableHeaderHeight = DropDown.EditableHeader == null ? 0 : DropDown.EditableHeader.Frame.Size.Height;
						// Without an editable header the keyboard is treated as hidden, so the
						// drop-down keeps its full height.
						keyboardShown &= DropDown.EditableHeader != null;
						// Uses the keyboard's starting frame from the notification, not its end
						// frame.
						var keyboardSize = UIKeyboard.FrameBeginFromNotification(args.Notification);
						double dropDownHeight = (double)UIScreen.MainScreen.Bounds.Size.Height - DropDown.StatusBarHeight - (double)editableHeaderHeight - 10;
						DropDown.DropDown.Frame = new CGRect((double)DropDown.DropDown.Frame.X, (double)DropDown.DropDown.Frame.Y, (double)DropDown.DropDown.Frame.Width, dropDownHeight - (double)(keyboardShown ? keyboardSize.Height : 0));
						// The layout height is shifted relative to its current value, down on show
						// and up on hide, so show and hide events must arrive in pairs to return
						// to the original height.
						DropDown.DropdownLayout.Frame = new CGRect(DropDown.DropdownLayout.Frame.X, DropDown.DropdownLayout.Frame.Y, DropDown.DropdownLayout.Frame.Width, DropDown.DropdownLayout.Frame.Height + (DropDown.EditableHeader == null ? (nfloat)0 : (keyboardShown ? -keyboardSize.Height : keyboardSize.Height)));
					}
				}
			}
		}

		internal void EditableHeaderContentGetFocus()
		{
			if (EditableHeaderContent != null && ShowEditableHeaderContent)
			{
				EditableHeaderContent.BecomeFirstResponder();
			}
		}

		internal void EditableHeaderContentLostFocus()
		{
			if (EditableHeaderContent != null && ShowEditableHeaderContent)
			{
				EditableHeaderContent.ResignFirstResponder();
				EditableHeaderContent.EndEditing(true);
			}
		}

		/// <summary>
		/// All four property callbacks ignore the old and new values and rebuild the whole view.
		/// </summary>
		void OnEditableHeaderContentPropertyChanged(UIView oldValue, UIView newValue)
		{
			InitializeView();
		}

		void OnDropDownContentPropertyChanged(UIView oldValue, UIView newValue)
		{
			InitializeView();
		}

		void OnShowEditableHeaderContentPropertyChanged(bool oldValue, bool newValue)
		{
			InitializeView();
		}

		void OnShowCloseButtonPropertyChanged(bool oldValue, bool newValue)
		{
			InitializeView();
		}

		private void UpdateContentVisibility(UIView element, bool propertyValue) {
			if (element != null) {
				element.Hidden = !propertyValue;
			}
		}

		/// <summary>
		/// Removes all children and re-adds them in a fixed order: header, content, then the close
		/// button on top. The frame is reset to the full screen bounds on every rebuild.
		/// </summary>
		internal void InitializeView()
		{
			if (DropDown != null)
			{
				this.ClearChildren();

				this.Frame = new CGRect(0, 0, UIScreen.MainScreen.Bounds.Size.Width, UIScreen.MainScreen.Bounds.Size.Height);

				if (EditableHeaderContent != null)
				{
					AddSubview(EditableHeaderContent);
				}

				if (DropDownContent != null)
				{
					AddSubview(DropDownContent);
				}

				if (ShowCloseButton)
				{
					// The close button is created and added only in full-screen mode, either
					// FullScreen or Default with ShowFullScreen.
					if (DropDown.DropDownMode == DropDownMode.FullScreen ||
						DropDown.DropDownMode == DropDownMode.Default && DropDown.ShowFullScreen) {
						InitializeCloseButton();
						AddSubview(_closeButton);
						BringSubviewToFront(_closeButton);
					}
				}

				UpdateContentVisibility(EditableHeaderContent, ShowEditableHeaderContent);
				// Visibility is applied after the subviews are added. A close button that was
				// never created stays null and is skipped.
				UpdateContentVisibility(_closeButton, ShowCloseButton);
			}
		}

		[Export("DropDown"), Browsable(true)]
		internal C1DropDown DropDown { get; set; }

		const int CLOSE_BUTTON_WIDTH = 23;
		const int CLOSE_BUTTON_MARGIN = 5;
		const double DEFAULT_DROPDOWN_LEFTMARGIN = 5d;

		/// <summary>
		/// The button is created once and reused. The tap handler and frame are applied on each
		/// call. The frame sits at the top right: a 375-wide screen gives x = 375 − 23 − 5 = 347, y
		/// = 5, size 23×23.
		/// </summary>
		void InitializeCloseButton()
		{
			if (_closeButton == null)
			{
				_closeButton = new UIButton(UIButtonType.Custom);
				_closeButton.BackgroundColor = UIColor.LightGray;
				_closeButton.SetTitle("X", UIControlState.Normal);
				_closeButton.SetTitleColor(UIColor.Black, UIControlState.Normal);
				_closeButton.TitleLabel.Font = UIFont.SystemFontOfSize(15);
				_closeButton.Layer.CornerRadius = 12;
			}
			_closeButton.AddTarget((s, e)=> {
				// Ends header editing before closing so the keyboard is dismissed along with the
				// drop-down.
				if(DropDown.EditableHeader != null && ShowEditableHeaderContent){
					DropDown.EditableHeader.EndEditing(true);
				}
				DropDown.IsDropDownOpen = false;
			}, UIControlEvent.TouchUpInside);
			_closeButton.Frame = new CGRect(UIScreen.MainScreen.Bounds.Width - CLOSE_BUTTON_WIDTH - CLOSE_BUTTON_MARGIN, 5, 23, 23);
		}

		/// <summary>
		/// Keeps the origin and width, replacing only the height. Refresh only schedules a layout
		/// pass, not an immediate one.
		/// </summary>
		internal void SetDropDownHeight(double height)
		{
			Frame = new CGRect(Frame.X, Frame.Y, Frame.Width, height);
			Refresh();
		}

		internal void SetDropDownWidth(double width)
		{
			Frame = new CGRect(Frame.X, Frame.Y, width, Frame.Height);
			Refresh();
		}

		internal void Refresh()
		{
			SetNeedsLayout();
		}
	}
}
