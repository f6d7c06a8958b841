/*
 * Base event data with one CancelEvent flag, false until a handler sets it; the commands then
 * answer ##CANCEL## without saving.
 */
using System;

namespace C1.Web.UI.Controls.MisaVia.Common
{
    public class CancelableEventArgs : EventArgs
    {
        private bool _CancelEvent;
        public CancelableEventArgs()
        {

        }

        public bool CancelEvent
        {
            get
            {
                return _CancelEvent;
            }
            set
            {
                _CancelEvent = value;
            }
        }
    }
}
