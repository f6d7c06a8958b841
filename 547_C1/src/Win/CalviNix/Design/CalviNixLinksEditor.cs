using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Design;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Collection editor for command links; after every edit the links are re-arranged in one
	/// batched update.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CalviNixLinksEditor : CollectionEditor
	{
		public CalviNixLinksEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] {typeof(CalviNixLink)};
		}

		protected override object SetItems(object editValue, object[] value)
		{
			CalviNixLinks cls = editValue as CalviNixLinks;
			// Batching is only possible when the edited value really is a CalviNixLinks; other
			// values are passed through unbatched.
			if (cls != null)
				cls.BeginUpdate();
			object result = base.SetItems(editValue, value);
			// Runs after the base has stored the items, so the re-arrangement sees the edited
			// list; it is also called when cls is null.
			BarDesignerHelper.RearrangeCommandLinks(cls);
			if (cls != null)
				cls.EndUpdate();
			return result;
		}
	}
}
