/*
 * Up/down spinner with no text part that raises ButtonClick with the button type instead of
 * changing a value.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    internal class UpDownButtons : UpDownBase
    {
        public event EventHandler<UpDownButtonClickEventArgs> ButtonClick;

        /// <summary>
        /// BeginInvoke queues the event, so handlers run after the current button handling returns
        /// rather than inside it.
        /// </summary>
        public override void DownButton()
        {
            BeginInvoke(new MethodInvoker(DownButtonInvoke));
        }

        /// <summary>
        /// There is no edit text to refresh, so the base update is skipped.
        /// </summary>
        protected override void UpdateEditText()
        {
            // do nothing
        }

        public override void UpButton()
        {
            BeginInvoke(new MethodInvoker(UpButtonInvoke));
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnButtonClick(UpDownButtonType buttonType)
        {
            if (ButtonClick != null)
                ButtonClick(this, new UpDownButtonClickEventArgs(buttonType));
        }

        private void DownButtonInvoke()
        {
            OnButtonClick(UpDownButtonType.Down);
        }

        private void UpButtonInvoke()
        {
            OnButtonClick(UpDownButtonType.Up);
        }
    }
}
