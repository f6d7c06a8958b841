/*
 * Designer collection editor for Resource items. The base editor calls these overrides for the
 * item type, new and cloned instances, the Name property used as the unique key, and list labels.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
    internal class ResourceCollectionEditor : BaseCollectionEditor
    {
        public ResourceCollectionEditor(Type type) : base(type) { }

        #region overrides
        protected override Type CreateCollectionItemType()
        {
            return typeof(Resource);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Resource) };
        }

        protected override object CreateInstanceDirect(Type itemType)
        {
            return new Resource();
        }

		/// <summary>
		/// New resources are named from the localized format with the list count plus one, giving
		/// index 4 when three are listed. Without a list box, the name stays as constructed.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			Resource item = (Resource)base.CreateInstance(itemType);
			if ((item != null) && (this.ListBox != null))
			{
				item.Name = string.Format(Strings.Resources.ResourceDefaultName, this.ListBox.Items.Count + 1);
			}
			return item;
		}

		protected override object PrepareClone(object obj, object sourceObj)
		{
			Resource resource = (Resource)obj;
			Resource sourceRes = (Resource)sourceObj;

			// The clone keeps the source's ID and project, so it still refers to the same resource
			// in the same project.
			resource.ID = sourceRes.ID;
			resource.SetProject(sourceRes.Project);

			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((Resource)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if(value != null)
				return ((Resource)value).Name;
            
			return base.GetDisplayText (value);
		}
		#endregion

    }
}
