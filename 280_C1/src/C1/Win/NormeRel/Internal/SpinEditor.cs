/*
 * Up-down control whose buttons only raise SpinRequested with a direction; the displayed text is
 * never changed by it.
 */
using System;
using System.Windows.Forms;


namespace C1.Win.NormeRel.Internal
{
    internal class SpinEditor : UpDownBase
    {
        public event EventHandler<SpinEventArgs> SpinRequested;

        public override void DownButton()
        {
            // BeginInvoke defers the event until the current button message has been handled.
            BeginInvoke(new MethodInvoker(() => NotifyChange(SpinDirection.DownButton)));
        }

        public override void UpButton()
        {
            BeginInvoke(new MethodInvoker(() => NotifyChange(SpinDirection.UpButton)));
        }

        protected override void UpdateEditText()
        {
            // do not update the text of the spinner
        }

        private void NotifyChange(SpinDirection type)
        {
            if (SpinRequested != null)
            {
                SpinRequested(this, new SpinEventArgs(type));
            }
        }
    }
}
