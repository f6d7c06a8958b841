/*
 * Collection editor for C1DockingTabPages. Replacing the pages is wrapped in BeginUpdate and
 * EndUpdate so it runs as one batched update. Any other edit value is returned as it came, without
 * calling the base SetItems.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1DockingTabPagesCollectionEditor: CollectionEditor
	{
		public C1DockingTabPagesCollectionEditor(Type type): base(type)
		{
		}
		protected override object SetItems(object editValue, object[] value)
		{
			if (editValue is C1DockingTabPages)
			{
				((C1DockingTabPages)editValue).BeginUpdate ();
				editValue = base.SetItems (editValue, value);
				((C1DockingTabPages)editValue).EndUpdate ();
			}
			return editValue;
		}
	}
}
