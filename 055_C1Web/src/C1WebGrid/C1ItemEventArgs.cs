using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    /// <summary>
    /// Contains additional information that the <see cref="C1WebGrid.ItemDataBound"/>, 
    /// <see cref="C1WebGrid.ItemCreated"/> events require when they are raised. 
    /// </summary>
    public sealed class C1ItemEventArgs : EventArgs
    {
        private C1GridItem _item;

        /// <summary>
        /// Creates a new <see cref="C1ItemEventArgs"/> object.
        /// </summary>
        /// <param name="item"><see cref="C1GridItem"/> that the event and <see cref="C1WebGrid"/> occurs in.</param>
        public C1ItemEventArgs(C1GridItem item)
        {
            _item = item;
        }

        /// <summary>
        /// <see cref="C1GridItem"/> that the event and <see cref="C1WebGrid"/> occurs in.
        /// </summary>
        public C1GridItem Item
        {
            get { return _item; }
        }
    }
}
