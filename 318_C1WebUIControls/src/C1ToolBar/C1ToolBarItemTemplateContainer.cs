/*
 * Hosts the server controls of one toolbar item's template as a naming container and exposes that
 * item and its index for data binding. Command events raised inside the template are passed
 * further up as toolbar events that carry the item.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Util;
using System.Security.Permissions;

namespace C1.Web.UI.Controls.C1ToolBar
{
    /// <summary>
    /// Used within the item collection of a C1ToolBar control in order to support the specification of HTML and
    /// server controls in an item template.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public sealed class C1ToolBarItemTemplateContainer : Control, IDataItemContainer, INamingContainer
    {
        private object _dataItem;
        private int _itemIndex;

        public C1ToolBarItemTemplateContainer(int itemIndex, C1ToolBarItem dataItem)
        {
            this._itemIndex = itemIndex;
            this._dataItem = dataItem;
        }

        /// <summary>
        /// Events without command arguments return false, so the framework keeps bubbling them
        /// unchanged.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            CommandEventArgs ce = e as CommandEventArgs;

            if (ce == null)
                return false;

            // Arguments that are already toolbar events are re-raised as they are, so an event
            // crossing nested containers is wrapped only once.
            if (ce is C1ToolBarEventArgs)
            {
                RaiseBubbleEvent(this, ce);
            }
            else
            {
                C1ToolBarEventArgs _evh = new C1ToolBarEventArgs((C1ToolBarItem)this._dataItem, source, ce);
                RaiseBubbleEvent(this, _evh);
            }

            // Returning true stops the original event here; only the re-raised one continues
            // upward.
            return true;
        }

        public object DataItem
        {
            get { return _dataItem; }
            set { _dataItem = value; }
        }

        public int ItemIndex
        {
            get { return _itemIndex; }
        }

        object IDataItemContainer.DataItem
        {
            get { return _dataItem; }
        }

        /// <summary>
        /// Both indexes report the index given to the constructor.
        /// </summary>
        int IDataItemContainer.DataItemIndex
        {
            get { return ItemIndex; }
        }

        int IDataItemContainer.DisplayIndex
        {
            get { return ItemIndex; }
        }
    }
}
