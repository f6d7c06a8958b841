/*
 * Customizes the design-time collection editor for grid splits so that the membership and order of
 * splits can't be changed from it. A recursive walk of the form's controls hides the add, remove,
 * up and down buttons, and the title is localized. Delete and Insert keys pressed while a list
 * control has focus are marked handled through the form's key preview.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.C1TrueDBGrid.Design
{
	/// <summary>
	/// Collection editor for grid splits.
	/// </summary>
	public class SplitCollectionEditor : CollectionEditor
	{
		public SplitCollectionEditor(Type type) : base (type)
		{
		}

		private void HideButtons(Control.ControlCollection controls)
		{
			for (int index = 0; index < controls.Count; index++) 
			{
				Control control = controls[index];
				if (control.Controls.Count > 0) 
				{
					this.HideButtons(control.Controls);
				}
				if (control is IButtonControl) 
				{
					switch (control.Name)
					{
						case "addButton":	
						case "removeButton":
						case "upButton":
						case "downButton":
							control.Visible = false;
							break;
                    }
				}
			}
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			// KeyPreview lets the form see key presses before the focused list does, which
			// OnFormKeyDown relies on.
			form.KeyPreview = true;
			form.KeyDown += new KeyEventHandler(this.OnFormKeyDown);
			form.Text = Documentation.LocalizedText.GetString("SplitCollection Editor");

			// Hide "addButton" and "removeButton" from CollectionEditor form
			this.HideButtons(form.Controls);
			
			return form;
		}
		private void OnFormKeyDown(object sender, KeyEventArgs e)
		{
			// Only the bare Delete and Insert keys match, because KeyData includes modifiers.
			// Shift+Delete, for example, still reaches the list.
			if ((e.KeyData == Keys.Delete || e.KeyData == Keys.Insert) && ((sender as Form).ActiveControl is ListControl))
				e.Handled = true;
		}
	}
}
