using System;

namespace C1.Win.C1List
{
    /// <summary>
    /// Provides data for the <see cref="C1OwnerDrawPrint"/> event.
    /// </summary>
    /// <include file='Doc/Common.xml' path='doc/members[@name="OwnerDrawPageEventArgs"]/class/*'/>
    public class OwnerDrawPageEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the object that raised the event so a page handler can draw through it.
        /// </summary>
        private C1OwnerDrawPrint _ownerDrawPrint;

        internal OwnerDrawPageEventArgs(C1OwnerDrawPrint odp)
        {
            _ownerDrawPrint = odp;
        }

        /// <summary>
        /// The <see cref="C1OwnerDrawPrint"/> object that raised the event.
        /// </summary>
        public C1OwnerDrawPrint OwnerDrawPrint
        {
            get
            {
                return _ownerDrawPrint;
            }
        }
    }
}
