using Microsoft.AspNetCore.Razor.TagHelpers;
using System.IO;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Defines the base class for all Tag Helpers that declare service instances.
    /// </summary>
    public abstract class ServiceTagHelper<TControl> : ComponentTagHelper<TControl>, ITemplateTagHelper where TControl : C1.Web.Mvc.Service
    {
        private string _collectionName = "Services";
        private InnerTagHelper<TControl> _innerHelper;
        private bool _isIndependentTag;
        /// <summary>
        /// Gets the name of collection property.
        /// </summary>
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the id of the service.
        /// </summary>
        /// <value>
        /// The id of the service.
        /// </value>
        public virtual string Id
        {
            get { return InnerHelper.GetPropertyValue<string>("Id", null); }
            set { InnerHelper.SetPropertyValue("Id", value); }
        }

        private string C1Property => InnerHelper.DefaultPropertyName;

        /// <summary>
        /// Gets the name of custom default property.
        /// </summary>
        protected virtual string CustomDefaultPropertyName => null;

        /// <summary>
        /// Created lazily on first use, so reading or writing any attribute first builds the
        /// helper, which calls back through UpdateProperty.
        /// </summary>
        internal InnerTagHelper<TControl> InnerHelper
            => _innerHelper ?? (_innerHelper = InnerTagHelper<TControl>.CreateInstance(UpdateProperty, this, CustomDefaultPropertyName));

        /// <summary>
        /// Gets or sets the service instance which is currently being initialized.
        /// </summary>
        protected override TControl TObject { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is defines as a template or actual instance of the service.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is defines a template; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemplate
        {
            get { return InnerHelper.GetPropertyValue<bool>("IsTemplate", false); }
            set { InnerHelper.SetPropertyValue("IsTemplate", value); }
        }

        /// <summary>
        /// Gets or sets the names of variables in the template to init the fields with fields from model, 
        /// for example TemplateBindings=\'{ id: "groupId", text: "groupName",subGroups: "subGroups", members: "members" }\'
        /// </summary>
        /// <value>
        /// The template bindings.
        /// </value>
        public object TemplateBindings
        {
            get { return InnerHelper.GetPropertyValue<object>("TemplateBindings", null); }
            set { InnerHelper.SetPropertyValue("TemplateBindings", value); }
        }

        /// <summary>
        /// Callback to update the calculated property when creating the HTML.
        /// </summary>
        /// <param name="propertyName">Property name to update.</param>
        /// <param name="value">The value of the property.</param>
        /// <returns>True to continue the default logic to render the property in HTML.</returns>
        protected virtual bool UpdateProperty(string propertyName, object value)
        {
            // Returning false in the base class means no property gets special handling;
            // subclasses override this to compute values while HTML is built.
            return false;
        }

        /// <summary>
        /// Processes the attributes of the current tag and updates the service instance.
        /// </summary>
        /// <param name="context">Contains information associated with the current HTML tag.</param>
        /// <param name="parent">The parent object, or null if the tag is independent.</param>
        protected override void ProcessAttributes(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext context, object parent)
        {
            // A tag with no parent is standalone; this flag is recorded before the instance is
            // resolved, and Render later relies on it.
            _isIndependentTag = parent == null;
            ProcessService(parent);
            // Attribute values are applied only after TObject has been obtained, because Update
            // writes onto that instance.
            InnerHelper.Update(TObject);
        }

        internal virtual void ProcessService(object parent)
        {
            // When a custom default property name is set, the instance is taken from that property
            // of the parent rather than added to the Services collection.
            TObject = InnerHelper.GetInstance(parent, GetObjectInstance, C1Property, CustomDefaultPropertyName != null);
        }

        /// <summary>
        /// When overridden, set output content of this helper after html rendered.
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput output)
        {
            // Nested services put nothing in the page themselves, because the parent serializes
            // them; only a standalone tag writes its own HTML here.
            if (_isIndependentTag)
            {
                using (StringWriter stringWriter = new StringWriter())
                {
                    TObject.WriteTo(stringWriter, HtmlEncoder);
                    // The tag's own element is suppressed first, and the service's HTML is then
                    // set as the content in its place.
                    output.SuppressOutput();
                    output.Content.SetHtmlContent(stringWriter.ToString());
                }
            }
        }
    }
}
