/*
 * Event data that tells a ButtonClick handler which button of an UpDownButtons control was
 * pressed.
 */
using System;

namespace C1.Win.NormeRel.Internal
{
    internal class UpDownButtonClickEventArgs : EventArgs
    {
        private readonly UpDownButtonType _buttonType;

        public UpDownButtonClickEventArgs(UpDownButtonType buttonType)
        {
            _buttonType = buttonType;
        }

        public UpDownButtonType ButtonType { get { return _buttonType; } }
    }
}
