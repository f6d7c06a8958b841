/*
 * Abstract base for horizontal button elements tied to an InputComponent. PerformClick runs the
 * subclass's OnClick only when InputUtil allows clicking that component, and hovering marks the
 * element hot.
 */
using System;

namespace C1.Win.GaldaZoPanel
{
    #region ** InputBaseButtonElement
    internal abstract class InputBaseButtonElement : C1.Framework.StackPanel
    {
        private InputComponent _inputComponent;

        internal InputBaseButtonElement(InputComponent inputComponent)
        {
            this._inputComponent = inputComponent;
            HitTestable = true;
            Orientation = System.Windows.Forms.Orientation.Horizontal;
        }

        internal virtual void PerformClick()
        {
            // Clicks that the component does not currently allow are ignored without any notice.
            if (!CanClick())
                return;
            OnClick();
        }

        public override void OnMouseEnter(EventArgs e)
        {
            IsHot = true;
        }

        internal bool CanClick()
        {
            return InputUtil.CanClick(_inputComponent);
        }

        protected abstract void OnClick();
    }
    #endregion
}
