/*
 * Edits a collection of strings in the designer's collection dialog, adding new items as empty
 * strings and showing each item as its own text; a CatalogCollection value is edited inside a
 * BeginUpdate/EndUpdate pair.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.C1DataExtender;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.C1DataExtender.Design{
	public class StringCollectionEditor : CollectionEditor {
		public StringCollectionEditor(Type type) : base(type){}

		protected override object CreateInstance(Type itemType) {
			return "";
		}
		protected override string GetDisplayText(object value) { 
			return value as string; 
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			CatalogCollection oldCatalog = value as CatalogCollection;
			if (oldCatalog != null) {
				oldCatalog.BeginUpdate();
			}
			object newVal = value; //in case the value is not a catalog collection
			try {
				newVal = base.EditValue(context, provider, value);
			} finally {
				// Runs even if the dialog throws, so the earlier BeginUpdate is always matched.
				if (oldCatalog != null) {
					oldCatalog.EndUpdate();
				}			
			}			
			return newVal;
		}
	}
}
