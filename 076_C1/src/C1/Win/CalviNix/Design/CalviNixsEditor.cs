/*
 * Collection editor for CalviNix collections. It offers five item types that can be created, and
 * it adds an Events tab and a visible toolbar to the editor's property grid so item events can be
 * edited there.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
	internal class CalviNixsEditor : CollectionEditor
	{
		public CalviNixsEditor (Type type) : base (type)
		{
		}

		/// <summary>
		/// The order of this array is the order of the editor's Add choices.
		/// </summary>
		protected override Type[] CreateNewItemTypes() 
		{
			return new Type[] {typeof(CalviNix),
								typeof(CalviNixMenu),
								typeof(CalviNixMdiList),
								typeof(C1ContextMenu),
								typeof(CalviNixControl)};
		}		
		
		/// <summary>
		/// GetItems and SetItems only pass through to the base editor.
		/// </summary>
		protected override object[] GetItems(object editValue) 
		{
			return base.GetItems (editValue);
		}
		
		protected override object SetItems(object editValue, object[] value) 
		{
			return base.SetItems (editValue, value);
		}
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm ();
			
			foreach (Control cItem in form.Controls) 
			{
				// Matches the exact type among the form's top-level controls only, so a
				// PropertyGrid nested deeper or derived from it is not changed.
				if (cItem.GetType () == typeof (PropertyGrid))
				{
					((PropertyGrid)cItem).PropertyTabs.AddTabType (typeof(EventsTab));
					((PropertyGrid)cItem).ToolbarVisible = true;
				}
			}
			return form;
		}

	}
}
