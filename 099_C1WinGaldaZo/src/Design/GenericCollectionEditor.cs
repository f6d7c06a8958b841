/*
 * Collection editor that enlarges and restyles its form, sorts the property grid alphabetically
 * with help shown, and hands the form copies of the items.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class GenericCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Static, so it holds the grid of whichever editor form was created last.
		/// </summary>
		internal static PropertyGrid PG;

		public GenericCollectionEditor(Type type) : base(type)
		{
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
	        form.MinimumSize = new Size(form.MinimumSize.Width, 312);
			form.Size = new Size(495, 312);
			// Only the typeface changes; size and style are taken from the form's current font.
			form.Font = new Font("Tahoma", form.Font.Size, form.Font.Style);
			foreach (Control ctrl in form.Controls)
			{
				if (ctrl is PropertyGrid)
				{
					PG = (PropertyGrid)ctrl;
	                PG.PropertySort = PropertySort.Alphabetical;
					PG.HelpVisible = true;
	                PG.BackColor = SystemColors.Control;
				}
				else if (ctrl is Button)
				{
					Button button = (Button)ctrl;
					if (button.Name == "addButton")
					{
						button.Size = new Size(90, button.Size.Height);
					}
				}
			}
			return form;
		}

		protected override object[] GetItems(object editValue)
		{
			object[] items = base.GetItems(editValue);
			object[] cloned = new object[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				// Every item must implement ICloneable or this cast throws; the form then edits
				// clones rather than the instances in editValue.
				cloned[i] = ((ICloneable)items[i]).Clone();
			}
			return cloned;
		}
	}
}
