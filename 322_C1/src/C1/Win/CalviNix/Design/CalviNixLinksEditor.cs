/*
 * Collection editor for a link collection that creates only CalviNixLink items. When edits are
 * committed, it stores them between BeginUpdate and EndUpdate on the collection and updates the
 * links' sort order before updates resume.
 */
using System;
using System.ComponentModel.Design;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
    internal class CalviNixLinksEditor : CollectionEditor
    {
        public CalviNixLinksEditor(Type type)
            : base(type)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(CalviNixLink) };
        }

        protected override object SetItems(object editValue, object[] value)
        {
            CalviNixLinks links = editValue as CalviNixLinks;
            if (links != null)
            {
                links.BeginUpdate();
            }

            // The sort order is updated after the base stores the items and before EndUpdate.
            object result = base.SetItems(editValue, value);
            DesignHelper.UpdateSortOrder(links);

            if (links != null)
            {
                links.EndUpdate();
            }

            return result;
        }
    }
}
