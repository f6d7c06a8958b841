/*
 * Design-time collection editor that lets the user add any of five item types and gives the editor
 * form's property grid an events tab; reading and writing items go straight to the base
 * CollectionEditor.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Design;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CalviNixsEditor : CollectionEditor
	{
		public CalviNixsEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(CalviNix), typeof(CalviNixMenu), typeof(CalviNixMdiList), typeof(C1ContextMenu), typeof(CalviNixControl)};
		}

		protected override object[] GetItems(object editValue)
		{
			return base.GetItems(editValue);
		}

		protected override object SetItems(object editValue, object[] value)
		{
			return base.SetItems(editValue, value);
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm cf = base.CreateCollectionForm();

			foreach (Control c in cf.Controls)
			{
				// The exact type match skips subclasses of PropertyGrid.
				if (c.GetType() == typeof(PropertyGrid))
				{
					PropertyGrid pg = c as PropertyGrid;                    
                    // Adds an events tab beside the property tabs.
                    pg.PropertyTabs.AddTabType(typeof(EventsTab));
					// The toolbar holds the tab buttons, so it must be visible to switch to the
					// events tab.
					pg.ToolbarVisible = true;
				}
			}

			return cf;
		}
	}
}
