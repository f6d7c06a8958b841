/*
 * Designer collection editor for ResourceRef items. It supplies the item type and instances, ties
 * clones to the source's owner task and labels each item by the name of the resource it refers to.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.RenvaLin.Design
{
    internal class ResourceRefCollectionEditor : BaseCollectionEditor
    {
        public ResourceRefCollectionEditor(Type type) : base(type) { }

        #region overrides

        protected override Type CreateCollectionItemType()
        {
            return typeof(ResourceRef);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(ResourceRef) };
        }

        protected override object CreateInstanceDirect(Type itemType)
        {
            return new ResourceRef();
        }

		protected override object PrepareClone(object obj, object sourceObj)
		{
			ResourceRef resourceRef = (ResourceRef)obj;
			ResourceRef sourceResRef = (ResourceRef)sourceObj;

			// Only the owner task is copied to the clone.
			resourceRef.SetOwner(sourceResRef.OwnerTask);
			return obj;
		}

		protected override string GetDisplayText(object value)
		{
			if(value != null)
			{
				Resource resource = ((ResourceRef)value).Resource;
				if (resource != null)
					return resource.Name;
			}

			// With no resource set, the label falls back to the short type name, the text after
			// the last dot.
			string name = value.GetType().ToString();
			return name.Substring( name.LastIndexOf( '.' ) + 1 );
		}

        #endregion

    }
}
