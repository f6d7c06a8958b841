/*
 * Repeat button that keeps firing only while the left mouse button is held down over it. Once
 * either condition fails, the button is released instead of clicked.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    #region ** InputRepeatButtonElement
    internal class InputRepeatButtonElement : RepeatButtonElement
    {
        private bool _inMouseDown;

        internal InputRepeatButtonElement()
        {
        }

        public override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            IsHot = true;
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // This flag covers clicks raised from inside base.OnMouseDown, which may arrive before
            // IsPressed is set.
            _inMouseDown = true;
            base.OnMouseDown(e);
            _inMouseDown = false;
        }

        protected override void OnClick()
        {
            if (_inMouseDown || IsPressed)
            {
                // Reads the live mouse state rather than event data, so repeated clicks stop as
                // soon as the button is released or the pointer leaves.
                if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left &&
                    InputUtil.IsElementHot(this))
                {
                    base.OnClick();
                }
                else
                    IsPressed = false;
            }
        }
    }
    #endregion
}
