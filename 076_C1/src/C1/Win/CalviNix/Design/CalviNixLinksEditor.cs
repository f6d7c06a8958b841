/*
 * A collection editor for a link collection: it creates only CalviNixLink items and, after the
 * edited items are written back, renumbers their sort orders, wrapping the write in BeginUpdate
 * and EndUpdate so the collection can handle it as one batch.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design {
    internal class CalviNixLinksEditor : CollectionEditor {

        public CalviNixLinksEditor(Type type) : base(type) {
        }

        protected override Type[] CreateNewItemTypes() {
            return new Type[] { typeof(CalviNixLink) };
        }

        protected override object SetItems(object editValue, object[] value) {
            CalviNixLinks links = editValue as CalviNixLinks;
            if (links != null) {
                links.BeginUpdate();
            }

            object obj = base.SetItems(editValue, value);
            BarDesignerUtil.UpdateSortOrders(links);

            if (links != null) {
                links.EndUpdate();
            }
            return obj;
        }
    }
}
