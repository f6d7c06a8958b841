/*
 * Hosts a date picker's calendar in a focusable popup that takes its background from the theme
 * unless the panel is custom styled. The popup is placed under the owner, or above it when it does
 * not fit, and closes on F4 or Alt+Up.
 */
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    internal class DatePickerPopupForm : BasePopupForm
    {
        public DatePickerPopupForm(XInputDatePicker ownerDatePicker)
            : base(ownerDatePicker)
        {
            // In this popup Enter does not post and Escape does not cancel.
            Focusable = true;
            NoPostOnEnter = true;
            NoCancelOnEscape = true;
            if (ownerDatePicker.CustomStyle)
            {
                PlainBorders = true;
            }
        }

        protected override Image PopupBackground
        {
            get
            {
                GaldaZoPanel panel = OwnerDropDown.InputComponent.InputPanel;
                if (!panel.CustomStyle)
                {
                    return panel.ThemeStyleSet.Theme.MenuPopupBackground;
                }
                return base.PopupBackground;
            }
        }

        internal override XView CreateXView()
        {
            return new DatePickerPopupXView();
        }

        protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            // Adds 4 pixels of padding to the measured size.
            width = width + 4;
            height = height + 4;

            Rectangle visibleScreenRect = Screen.FromControl(GetHostControl()).Bounds;

            // A popup at least as wide as the owner is centred on it; for example, width 200 over
            // an owner 120 wide gives x = owner.X - 40. A narrower one is right-aligned with the
            // owner, and either way it is then clamped to the screen.
            if (width >= ownerBounds.Width)
            {
                x = ownerBounds.X - ((width - ownerBounds.Width) >> 1);
            }
            else
            {
                x = ownerBounds.Right - width;
            }
            if (x + width > visibleScreenRect.Right)
            {
                x = visibleScreenRect.Right - width;
            }
            if (x < visibleScreenRect.Left)
            {
                x = visibleScreenRect.Left;
            }

            y = ownerBounds.Bottom;
            if (y + height > visibleScreenRect.Bottom)
            {
                y = ownerBounds.Top - height;
                // When the popup fits neither below nor above, it is pinned to the screen bottom.
                if (y < visibleScreenRect.Top)
                {
                    y = visibleScreenRect.Bottom - height;
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                // F4, or Alt with Up and no other modifier, closes the popup if nothing handled
                // the key first.
                if (e.KeyData == Keys.F4 || e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up)
                {
                    e.Handled = true;
                    ClosePopup();
                }
            }
        }

        #region Internal Classes ************************

        private class DatePickerPopupXView : XView
        {
            public DatePickerPopupXView()
            {
                SmallChange = new Size(0, 0);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                base.OnMouseDown(e);
                // A press on a day element does not keep mouse capture.
                if (CapturedElement is XInputCalendar.DayElement)
                {
                    CapturedElement = null;
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                base.OnMouseUp(e);
            }
        }

        #endregion
    }
}
