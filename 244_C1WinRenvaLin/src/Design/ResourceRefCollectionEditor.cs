/*
 * Design-time collection editor for ResourceRef items that creates blank entries, keeps a clone
 * tied to its source's task, and labels entries by resource name.
 */
using System;

namespace C1.Win.RenvaLin.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class ResourceRefCollectionEditor : BaseCollectionEditor
	{
		public ResourceRefCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(ResourceRef);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]{ typeof(ResourceRef) };
		}
		protected override object CreateInstanceDirect(Type itemType)
		{
			return new ResourceRef();
		}
		protected override object PrepareClone(object obj, object sourceObj)
		{
			ResourceRef c = obj as ResourceRef;
			ResourceRef s = (ResourceRef)sourceObj;
			// The clone takes the source's owner task, so it is attached to the same task as the
			// entry it copies.
			c.SetOwnerTask(s.OwnerTask);
			return obj;
		}
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Resource res = (value as ResourceRef).Resource;
				if (res != null)
					return res.Name;
			}
			// When there is no resource, the label is the text after the last dot of the type's
			// full name, so C1.Win.RenvaLin.ResourceRef gives ResourceRef.
			return value.GetType().ToString().Substring(value.GetType().ToString().LastIndexOf('.') + 1);
		}
	}
}
