using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Unlike the setting helpers in this folder, this class derives from ComponentTagHelper and
    /// supplies its own InnerHelper, object creation and collection handling.
    /// </summary>
    public abstract class ExtenderTagHelper<TControl> : ComponentTagHelper<TControl>
         where TControl : Extender
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        private string _collectionName = "Extenders";

        /// <summary>
        /// Gets or sets the id of the control to be extended or the sub-element of the control to 
        /// display the extender, if applicable and if present. For example, the "preview" sub-element 
        /// of the FileManager or the "header" sub-element of the Calendar.
        /// </summary>
        public string Id {
            get { return this.InnerHelper.GetPropertyValue<string>(@"Id", null); }
            set { this.InnerHelper.SetPropertyValue(@"Id", value); }
        }

        /// <summary>
        /// Gets or sets the property related helpers such as header.
        /// </summary>
        public virtual string C1Property { get; set; }
        /// <summary>
        /// Hides the base InnerHelper with new. It is created lazily on first use and passes
        /// UpdateProperty as its callback.
        /// </summary>
        internal new InnerTagHelper<TControl> InnerHelper => _innerHelper ?? (_innerHelper = InnerTagHelper<TControl>.CreateInstance(UpdateProperty, this));
        private InnerTagHelper<TControl> _innerHelper;
        /// <summary>Bind to real object.</summary>
        protected override TControl TObject { get; set; }

        /// <summary>Update property.</summary>
        protected virtual bool UpdateProperty(string key, object value)
        {
            // The base returns false for every key and value; derived extenders override it.
            return false;
        }

        /// <summary>Get the object instance.</summary>
        protected override TControl GetObjectInstance(object parent)
        {
            var lackParas = 0;
            var pType = parent == null ? null : parent.GetType();
            var ctor = ReflectUtils.GetConstructor(typeof(TControl), pType, out lackParas);
            var objList = new List<object>();
            objList.Add(parent);
            // The parent fills the first argument and nulls fill the rest, so lackParas = 3 gives
            // { parent, null, null }.
            for (var i = 0; i < lackParas - 1; i++)
                objList.Add(null);
            return ctor.Invoke(objList.ToArray()) as TControl;
        }

        /// <summary>ProcessAttributes.</summary>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // The instance must exist before Update applies the attribute values to it.
            TObject = InnerHelper.GetInstance(parent, GetObjectInstance);
            InnerHelper.Update(TObject);
        }

        /// <summary>ProcessAsCollectionItem.</summary>
        protected override void ProcessChildContent(object parent, Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContent childContent)
        {
            // Adds TObject to the parent's member named by CollectionName, which is Extenders
            // unless overridden.
            InnerHelper.ProcessAsCollectionItem(parent, TObject, CollectionName);
        }
    }
}
