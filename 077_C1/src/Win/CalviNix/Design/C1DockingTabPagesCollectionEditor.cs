/*
 * Edits the docking tab page collection and wraps the base editor's commit of the item list in
 * BeginUpdate and EndUpdate on that collection.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1DockingTabPagesCollectionEditor : CollectionEditor
	{
		public C1DockingTabPagesCollectionEditor(Type type) : base (type)
		{
		
		}

        protected override object SetItems(object editValue, object[] value)
        {
            // Any other edited value passes back untouched, without calling the base commit.
            if (editValue is C1DockingTabPages)
            {
                ((C1DockingTabPages)editValue).BeginUpdate();
                editValue = base.SetItems(editValue, value);
                ((C1DockingTabPages)editValue).EndUpdate();
            }
            return editValue;
        }


	}
}
