/*
 * Shows a grid's splits in the designer's collection editor with Add, Remove, Up and Down hidden,
 * leaving only property editing.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Design
{
	public class SplitCollectionEditor : CollectionEditor
	{
		public SplitCollectionEditor(Type type) : base(type)
		{
		}

		private void RemoveButtons(System.Windows.Forms.Control.ControlCollection ctrls)
		{
			for (int n = 0; n < ctrls.Count; n++)
			{
				System.Windows.Forms.Control ctrl = ctrls[n];

				if (ctrl.Controls.Count > 0) RemoveButtons(ctrl.Controls);

				if (ctrl is System.Windows.Forms.IButtonControl)
					switch (ctrl.Name)
					{
						case "addButton":
						case "removeButton":
						case "upButton":
						case "downButton":
							ctrl.Visible = false;
							break;
					}
			}
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			// KeyPreview lets the form's KeyDown see keys before the focused control does.
			form.KeyPreview = true;
			form.KeyDown += new KeyEventHandler(this.OnKeyDown);
			form.Text = C1Localizer.GetString("SplitCollection Editor");
			RemoveButtons(form.Controls);
			return form;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Only a bare Delete or Insert matches, because KeyData includes modifiers, so
			// Shift+Delete is let through. When the active control is a list, the key is marked
			// handled so it is not passed on to the list.
			if (e.KeyData == Keys.Delete || e.KeyData == Keys.Insert)
			{
				Form frm = sender as Form;
				System.Windows.Forms.Control container = frm.ActiveControl;
				if (container is System.Windows.Forms.ListControl)
					e.Handled = true;
			}
		}
	}
}
