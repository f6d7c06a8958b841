/*
 * Collection editor that resizes and restyles its dialog and gives the dialog clones of the items
 * instead of the items themselves.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
namespace C1.Win.GaldaZo.Design{
	/// <summary>
	/// Summary description for GenericCollectionEditor.
	/// </summary>
	internal class GenericCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Static, so it holds the grid of whichever editor dialog was created last, shared by all
		/// instances.
		/// </summary>
		internal static PropertyGrid PG;

		public GenericCollectionEditor(Type type) : base(type)
		{
		}

		protected override CollectionForm CreateCollectionForm() 
		{
			CollectionForm newForm = base.CreateCollectionForm();
			newForm.MinimumSize = new Size(newForm.MinimumSize.Width, 312);
			// Height is 312 for both minimum and current size, while the width is set to 495.
			newForm.Size = new Size(495, 312);
			newForm.Font = new Font("Tahoma", newForm.Font.Size,
				newForm.Font.Style);
			Control.ControlCollection ctrl = newForm.Controls;

			foreach (Control c in ctrl)
			{
				if(c is PropertyGrid)
				{
					PG = (PropertyGrid)c;					
					PG.PropertySort= PropertySort.Alphabetical;
					PG.HelpVisible=true;
					PG.BackColor = SystemColors.Control;
				}
				else if (c is Button)
				{
					Button b = (Button) c;
					if(b.Name=="addButton")
						b.Size= new Size(90,b.Size.Height);
				}
			}

			return newForm;
		}

		protected override object[] GetItems(object editValue)
		{
			object[] objects1 = base.GetItems(editValue);
			object[] objects2 = new object[objects1.Length];
			for (int i = 0; i < objects1.Length; i++)
			{
				// Every item must implement ICloneable or this cast throws; the dialog then works
				// on the clones.
				objects2[i] = ((ICloneable)objects1[i]).Clone();
			}
			return objects2;
		}
	}
}
