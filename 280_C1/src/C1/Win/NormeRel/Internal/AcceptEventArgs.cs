/*
 * Event data with a single accept flag that starts as true, which handlers read or clear through
 * the getter and setter.
 */
using System;

namespace C1.Win.NormeRel.Internal
{
    class AcceptEventArgs : EventArgs
    {
        private bool _isAccepted = true;
        public bool GetIsAccepted()
        {
            return _isAccepted;
        }
        public void SetIsAccepted(bool isAccepted)
        {
            _isAccepted = isAccepted;
        }
    }
}
