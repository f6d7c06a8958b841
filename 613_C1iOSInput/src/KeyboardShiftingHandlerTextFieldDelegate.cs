/*
 * Shifts a view's window upward so that a C1ComboBox near the bottom stays visible above the
 * keyboard. ShouldBeginEditing subscribes to keyboard will-show and will-hide notifications. On
 * show, the overflow is measured and the window's Bounds origin is moved by that amount. On hide,
 * it is moved back to 0. PrepareForShift and ResetShiftPreparation bracket the shift. EditingEnded
 * and the hide path remove the observers.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    /// <summary>
    /// Represents a delegate class that can handle text field moving above keyboard by the keyboard shifting.
    /// </summary>
    public class KeyboardShiftingHandlerTextFieldDelegate : UITextFieldDelegate
    {
        NSObject _keyShowNotification;
        NSObject _keyHideNotification;

        Func<UIView> _theView;
        /// <summary>
        /// The vertical offset currently applied to the window bounds. A value of 0 means no shift,
        /// and the show handler uses that to avoid shifting twice.
        /// </summary>
        double _editingShift;
        Func<double> _dropDownHeight;

        /// <summary>
        /// Constructs a KeyboardShiftingHandlerTextFieldDelegate object with the specific parameters.
        /// </summary>
        /// <param name="theView">The function to get the View that will be shifted.</param>
        /// <param name="dropDownHeight">The function to get the drop down of the View that will be shifted.</param>
        public KeyboardShiftingHandlerTextFieldDelegate(Func<UIView> theView, Func<double> dropDownHeight)
        {
            _theView = theView;
            _dropDownHeight = dropDownHeight;
        }

        /// <summary>
        /// Gets or sets the method that could do some preparation work before shifting.
        /// </summary>
        public Action PrepareForShift { get; set; }
        /// <summary>
        /// Gets or sets the method that reset the shift preparation.
        /// </summary>
        public Action ResetShiftPreparation { get; set; }

        /// <summary>
        /// A view disposed while a keyboard notification is still observed raises
        /// ObjectDisposedException, which is written to the console and otherwise ignored.
        /// </summary>
        void ProcessKeyboardAppeared(object s, UIKeyboardEventArgs e)
        {
            try
            {
                if (_theView().Window == null || !_editingShift.ApproximateEquals(0))
                {
                    return;
                }
                CGRect keyboardBounds = UIKeyboard.FrameBeginFromNotification(e.Notification);

                nfloat keyboardHeight = keyboardBounds.Height;
                nfloat screenHeight = _theView().Window.Screen.Bounds.Height;
                nfloat availableScreenHeight = screenHeight - keyboardHeight;

                // The view's origin is converted into root-view coordinates, so it can be compared
                // with the screen and keyboard heights.
                CGPoint thisPoint = _theView().Frame.Location;
                if (_theView().Superview != null)
                    thisPoint = _theView().Superview.ConvertPointToView(thisPoint, _theView().Window.RootViewController.View);

                // For ComboBox in the bottom of screen
                var comboBox = _theView() as C1ComboBox;
                // Only a C1ComboBox without an editable header is shifted, because full-screen
                // editing needs no room.
                if (comboBox != null && comboBox.EditableHeader == null)
                {
                    var dropDownHeight = _dropDownHeight();
                    var editingBottom = thisPoint.Y + _theView().Frame.Size.Height + dropDownHeight;
                    // In the lower part of the screen, the dropdown will be placed above. Only the
                    // view itself plus a 29-point margin then has to clear the keyboard.
                    if (thisPoint.Y > (screenHeight / 2) - _theView().Frame.Size.Height)
                    {
                        editingBottom = thisPoint.Y + 29 + _theView().Frame.Size.Height;
                        PrepareForShift();
                    }
                    if (editingBottom <= availableScreenHeight) return;

                    // The shift is capped by the view's top less 29, by the keyboard height, and
                    // by the overflow plus 5. For example, take a screen of 800, a keyboard of 300
                    // and a view at y 600 with height 40. The bottom is 669 against an available
                    // 500, so the shift is min(571, 300, 174) = 174.
                    _editingShift = thisPoint.Y - 29;
                    _editingShift = Math.Min(keyboardHeight, _editingShift);
                    _editingShift = Math.Min(_editingShift, editingBottom - availableScreenHeight + 5);
                    CGRect f = _theView().Window.Bounds;
                    f = new CGRect(f.Left, (nfloat)_editingShift, f.Width, f.Height);
                    // Moving the window's Bounds origin down by the shift scrolls its content up
                    // by the same amount.
                    UIView.Animate(0.4, () => { _theView().Window.Bounds = f; }, () => { });
                }
            }
            catch (ObjectDisposedException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void ProcessKeyboardDisappeared(object s, UIKeyboardEventArgs e)
        {
            //
            // Restore the users positive to the original
            //
            try
            {
                // With no shift in place there is nothing to animate. The mode is still restored
                // and the observers are released.
                if (_theView().Window == null || _editingShift.ApproximateEquals(0))
                {
                    ResetShiftPreparation();
                    DisposeKeysNotification();
                    return;
                }
                CGRect f = _theView().Window.Bounds;
                f = new CGRect(f.Left, 0, f.Width, f.Height);
                _editingShift = 0;
                ResetShiftPreparation();
                UIView.Animate(0.4, () => { _theView().Window.Bounds = f; }, () => { });
            }
            catch (ObjectDisposedException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Adds keyboard show and hide observers when none are held, so that the shifting logic
        /// runs for this editing session.
        /// </summary>
        public override bool ShouldBeginEditing(UITextField textField)
        {
            if (_keyShowNotification == null)
            {
                _keyShowNotification = UIKeyboard.Notifications.ObserveWillShow(ProcessKeyboardAppeared);
            }
            else
            {
                DisposeKeysNotification();
            }
            if (_keyHideNotification == null)
            {
                _keyHideNotification = UIKeyboard.Notifications.ObserveWillHide(ProcessKeyboardDisappeared);
            }
            else
            {
                DisposeKeysNotification();
            }

            return true;
        }

        private void DisposeKeysNotification()
        {
            if (_keyShowNotification != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_keyShowNotification);
                _keyShowNotification.Dispose();
                _keyShowNotification = null;
            }
            if (_keyHideNotification != null)
            {
                NSNotificationCenter.DefaultCenter.RemoveObserver(_keyHideNotification);
                _keyHideNotification.Dispose();
                _keyHideNotification = null;
            }
        }

        public override void EditingEnded(UITextField textField)
        {
            DisposeKeysNotification();
        }

        /// <summary>
        /// Dismisses the keyboard on Return and closes the dropdown, except in full-screen mode,
        /// where it stays open.
        /// </summary>
        public override bool ShouldReturn(UITextField textField)
        {
            if (textField.IsFirstResponder)
            {
                textField.ResignFirstResponder();
                var comboBox = _theView() as C1ComboBox;
                if (comboBox != null)
                { 
                    if (comboBox.DropDownMode != DropDownMode.FullScreen &&
                        !(comboBox.DropDownMode == DropDownMode.Default && comboBox.ShowFullScreen))
                        comboBox.IsDropDownOpen = false;
                }
            }
            return true;
        }
    }
}
