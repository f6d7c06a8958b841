/*
 * Design-time support for C1Combo. Initialize adds verbs for the about box, retrieving and
 * clearing fields, and the column designer, and SetStatus enables them from the combo's drop-down
 * each time the context menu opens. The field verbs act on the DropDownList taken from
 * m_dropDownControl, while the column designer edits the C1List in m_dropDownList. After an edit,
 * OnChanged reports it to the designer against the PropBag property.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using C1.Win.C1List;
using C1.Win.C1List.Designer;

namespace C1.Win.C1List.Design
{
	internal class C1ComboDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		Assembly _xasm;
		Control _control;
		DesignerVerb m_retrieveFields;
		DesignerVerb m_clearFields;
		DesignerVerb m_editColumns;

		internal	C1ComboDesigner ()
		{
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			
			_control = Control;
			_xasm = System.Reflection.Assembly.GetAssembly (component.GetType ());
			
			Verbs.Add (new DesignerVerb (Localizer.Translate( "About VelteNor C1List..."), new EventHandler (DisplayAboutBox)));

			m_retrieveFields = new DesignerVerb (Localizer.Translate( "Retrieve Fields"), new EventHandler (RetrieveFields));
			m_clearFields = new DesignerVerb (Localizer.Translate( "Clear Fields"), new EventHandler (ClearFields));
			m_editColumns = new DesignerVerb (Localizer.Translate( "Design..."), new EventHandler (EditColumns));

			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);

			SetStatus();
		}

		internal void SetStatus()
		{
			// Reset first so Retrieve Fields is disabled whenever the combo has no DropDownList
			// drop-down. Clear Fields is only switched on here, never off.
			m_retrieveFields.Enabled = false;
			C1Combo combo = Control as C1Combo;
			if (combo != null)
			{
				DropDownList dropDown = combo.m_dropDownControl as DropDownList;			
				if (dropDown != null)
				{
					m_retrieveFields.Enabled = (dropDown.m_dataSource != null);
					m_clearFields.Enabled = true;
				}
			}
		}

		protected  override void OnContextMenu(int x, int y) 
		{
			SetStatus();
			base.OnContextMenu (x, y);
		}

		private void DisplayAboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_control);
		}

		private void RetrieveFields(object sender, EventArgs e)
		{
			C1Combo combo = Control as C1Combo;
			if (combo != null)
			{
				DropDownList dropDown = combo.m_dropDownControl as DropDownList;
				if (dropDown != null)
				{
					dropDown.RetrieveFields();
				}
				// Runs even when the drop-down is missing, so the verb states and the change
				// notification still update.
				SetStatus();

				OnChanged();
			}
		}

		private void ClearFields(object sender, EventArgs e)
		{
			C1Combo combo = Control as C1Combo;
			if (combo != null)
			{
				DropDownList dropDown = combo.m_dropDownControl as DropDownList;
				if (dropDown != null)
				{
					dropDown.ClearFields();
				}

				SetStatus();

				OnChanged();
			}
		}

		private void EditColumns(object sender, EventArgs e)
		{
			C1Combo combo = Control as C1Combo;
			if (combo != null)
			{
				C1List grid = combo.m_dropDownList;
				if (grid != null)
				{
					GridColumnEditorForm editor = new 
						GridColumnEditorForm(
						 grid,
						 DesignerRegion.SavedSortsText
						);
					// Only an OK result counts as a change; cancelling leaves the designer
					// unnotified.
					DialogResult result = editor.ShowDialog();
					if (result == DialogResult.OK)
					{
						OnChanged();
					}
				}
			}
		}

		private void OnChanged()
		{
			IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (service != null)
			{
				PropertyDescriptor member = TypeDescriptor.GetProperties(typeof(C1Combo))["PropBag"];
				// Changing and Changed are raised back to back after the edit is already done, so
				// listeners that expect a Changing before each Changed still receive both.
				service.OnComponentChanging(Control, member);
				service.OnComponentChanged(Control, member, null, null);
			}
		}
	}
}
