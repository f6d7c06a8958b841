using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The base of the tags that set a part of their parent's object (an axis, a column, a pane): they write no
    /// markup, their object goes to the parent's property (C1Property, else the default one) or to its collection
    /// (CollectionName); written from its callers.
    /// </summary>
    public abstract class SettingTagHelper<TControl> : BaseTagHelper<TControl> where TControl : class
    {
        private InnerTagHelper<TControl> _innerHelper;

        /// <summary>
        /// Gets or sets the parent's property that the object goes to.
        /// </summary>
        public virtual string C1Property { get; set; }

        /// <summary>
        /// Gets the parent's property that the object goes to when the tag names none.
        /// </summary>
        protected virtual string CustomDefaultPropertyName
        {
            get { return null; }
        }

        internal InnerTagHelper<TControl> InnerHelper
        {
            get { return _innerHelper ?? (_innerHelper = InnerTagHelper<TControl>.CreateInstance(UpdateProperty, this, CustomDefaultPropertyName)); }
        }

        private string PropertyName
        {
            get { return string.IsNullOrEmpty(C1Property) ? InnerHelper.DefaultPropertyName : C1Property; }
        }

        /// <summary>
        /// Sets a value itself (answering true) instead of the default setting by name.
        /// </summary>
        protected virtual bool UpdateProperty(string propertyName, object value)
        {
            return false;
        }

        protected override TControl GetObjectInstance(object parent = null)
        {
            return base.GetObjectInstance(parent);
        }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            base.Process(context, output);
            output.SuppressOutput();
        }

        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            TObject = InnerHelper.GetInstance(parent, GetObjectInstance, PropertyName, PropertyName != null);
            InnerHelper.Update(TObject);
        }

        protected override void ProcessChildContent(object parent, TagHelperContent childContent)
        {
            if (PropertyName == null)
            {
                InnerHelper.ProcessAsCollectionItem(parent, TObject, CollectionName);
            }
        }
    }
}
