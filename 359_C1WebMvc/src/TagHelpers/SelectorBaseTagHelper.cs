/*
 * Supplies the attributes shared by selector extenders kept in the Extenders collection: a target
 * column, a check-all toggle and three client event handler names. The handler attributes are
 * stored with an OnClient prefix. Every member except Column is virtual, so subclasses can
 * redefine it.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TControl must be a SelectorBase over the same T, which ties the helper's item type to the
    /// control's item type.
    /// </summary>
    public abstract class SelectorBaseTagHelper<T, TControl> : ExtenderTagHelper<TControl> where TControl : SelectorBase<T>
    {
        private string _collectionName = "Extenders";
        protected override string CollectionName => _collectionName;

        public string Column
        {
            get { return InnerHelper.GetPropertyValue<string>("Column", null); }
            set { InnerHelper.SetPropertyValue("Column", value); }
        }

        public virtual bool ShowCheckAll
        {
            get { return InnerHelper.GetPropertyValue<bool>("ShowCheckAll", false); }
            set { InnerHelper.SetPropertyValue("ShowCheckAll", value); }
        }

        /// <summary>
        /// ColumnChanging, ColumnChanged and ItemChecked store their strings as
        /// OnClientColumnChanging, OnClientColumnChanged and OnClientItemChecked.
        /// </summary>
        public virtual string ColumnChanging
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientColumnChanging", null); }
            set { InnerHelper.SetPropertyValue("OnClientColumnChanging", value); }
        }

        public virtual string ColumnChanged
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientColumnChanged", null); }
            set { InnerHelper.SetPropertyValue("OnClientColumnChanged", value); }
        }

        public virtual string ItemChecked
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientItemChecked", null); }
            set { InnerHelper.SetPropertyValue("OnClientItemChecked", value); }
        }
    }
}
