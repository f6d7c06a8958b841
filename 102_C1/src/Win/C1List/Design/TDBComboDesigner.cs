using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Text;

using C1.Util.Localization;

namespace C1.Win.C1List.Design
{
	// 7-FEB-2005: change designer to be the same used in C1Combo.
	internal class TDBComboDesigner : ControlDesigner
	{
		private Assembly m_thisAssembly;
		private DesignerVerb m_vbRetrieveFields, m_vbClearFields;
		private Control m_control;
		// its weird but ok: this designer is used for both C1Combo and C1DropDownControl
		
		internal TDBComboDesigner() {}

		public override void Initialize(IComponent component) 
		{
			// work with the ControlDesigner initialize
			base.Initialize (component);
			// save reference to control
			m_control = Control;
			
			// save reference to this assembly for retrieving repsonses for an image for the control
			m_thisAssembly = Assembly.GetAssembly(component.GetType());

			// link gui actions to consequent actions
			Verbs.Add(new DesignerVerb(C1Localizer.GetString("About VelteNor C1List..."), new EventHandler(OnAbout)));

			m_vbRetrieveFields = new DesignerVerb(C1Localizer.GetString("Retrieve Fields"), new EventHandler(OnRetrieveFields));
			m_vbClearFields = new DesignerVerb(C1Localizer.GetString("Clear Fields"), new EventHandler(OnClearFields));
			
			Verbs.Add(m_vbRetrieveFields);
			Verbs.Add(m_vbClearFields);
			
			// Must follow Verbs.Add so the verbs exist before their Enabled state is set.
			UpdateEnable();
		}

		internal void UpdateEnable()
		{
			// enable/disable Retrieve Fields
			m_vbRetrieveFields.Enabled = false;
			// the property to query is DropDownControl

			C1Combo combo = Control as C1Combo;
			// For any control that is not a C1Combo with a DropDownList, both verbs keep their
			// current or default state, and Retrieve Fields is always disabled.
			if (combo != null)
			{
				DropDownList tcd = combo.DropDownControl as DropDownList;
				if (tcd != null)
				{
					// Retrieve Fields needs a data source to read columns from; Clear Fields stays
					// enabled whenever a DropDownList is attached.
					m_vbRetrieveFields.Enabled = (tcd.DataSource != null);
					m_vbClearFields.Enabled = true;
				}
			}
		}

		protected override void OnContextMenu(int x, int y) 
		{
			// Re-evaluated on each menu open because the data source can change between openings.
			UpdateEnable();
			base.OnContextMenu (x, y);
		}
		
		// About Dialog
		private void OnAbout(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutDialog(m_control);
		}

		// Get Fields
		private void OnRetrieveFields(object sender, EventArgs e)
		{
			C1Combo combo = Control as C1Combo;
			if (combo != null)
			{
				DropDownList tcd = combo.DropDownControl as DropDownList;
				if (tcd != null)
				{
					tcd.ShowFieldsEditor();
				}

				// assure that designer verbs are updated with respect to the component state
				UpdateEnable();
				// Notification happens even when no DropDownList is attached and nothing was
				// edited.
				NotifyDataBindings();
			}
		}

		// Clear Fields
		private void OnClearFields(object sender, EventArgs e)
		{
			C1Combo combo = Control as C1Combo;
			if (combo != null)
			{
				DropDownList tcd = combo.DropDownControl as DropDownList;
				if (tcd != null)
				{
					tcd.ClearFields();
				}
				
				// assure that designer verbs are updated with respect to the component state
				UpdateEnable();
				NotifyDataBindings();
			}
		}
		

		private void NotifyDataBindings()
		{
			// ok, so, why this is done this way?
			// the thing is that no manageable way to mark component as 
			// modified was found, so only some invasion can be used:)
			// so here we are just taking build in PropertyBag and set
			// it to null. It does not change any properties as it is build-in only
			// so designer infrastructure does not really care who is in there,
			// but, nevertheless, the fact is that property was changed, so component
			// is dirty, and changes were made and will be saved in InitializeComponents

			// I tried to use OnComponentChanging/Changed, but no effect on propertyGrid
			// tried to use myDataBindings.Add, but also no effect
			
			System.ComponentModel.Design.IComponentChangeService svc  = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			
			// Without the change service nothing is reported and the edit is not marked for
			// saving.
			if (svc != null)
			{
				// PropBag is looked up on the C1Combo type, so if that property is renamed or
				// removed the lookup yields null and the notification carries no member.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(C1Combo))["PropBag"];
				// Changing must be raised before Changed; the pair is what marks the component
				// dirty so the designer serializes it.
				svc.OnComponentChanging(Control, pd);
				svc.OnComponentChanged(Control, pd, null, null);
			}
		}
	}
}
