using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Summary description for GeneralCollectionEditor.
	/// </summary>
	internal class GeneralCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Holds the property grid of the most recently created collection form. It is shared by
		/// all editor instances.
		/// </summary>
		internal static PropertyGrid PG = null;
		public GeneralCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Creates a new CollectionForm to use as the collection editor.
		/// </summary>
		/// <returns>The newly created CollectionForm.</returns>
		protected override CollectionForm CreateCollectionForm() 
		{
			CollectionForm collForm = base.CreateCollectionForm();
			
			// Height is set to 312 for both the minimum and the current size. The width keeps the
			// base value.
			collForm.MinimumSize = new Size(collForm.MinimumSize.Width, 312);
			
			collForm.Size = new Size(collForm.Size.Width, 312);

			// Only the font family changes. Size and style come from the base form.
			collForm.Font = new Font("Tahoma", collForm.Font.Size, collForm.Font.Style);


			foreach (Control control in collForm.Controls )
			{
				
				if(control is PropertyGrid)
				{
					PG = (PropertyGrid) control;

					PG.PropertySort = PropertySort.Alphabetical;
					PG.HelpVisible = true;
                    PG.BackColor = SystemColors.Control;
					
				}

				if( control is Button)
				{
					Button b = (Button)control;
					// The Add button is found by its control name. If no control has that name,
					// the button keeps its width.
					if (b.Name == "addButton")
					{
						b.Size = new Size(90, b.Size.Height);

					} // see if the button is the Add button
				}

			}

			return collForm;

		}


	}
}
