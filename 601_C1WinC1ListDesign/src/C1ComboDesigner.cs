/*
 * Design-time designer for the C1Combo control. It adds context-menu verbs for the about box,
 * retrieving and clearing fields, and a column designer, and it builds a smart-tag action list on
 * first request. The field and column verbs act on the combo's drop-down list. Verb enabled states
 * are recomputed by SetStatus at initialization, before each context menu and after each field
 * operation. Field operations, and the column designer when closed with OK, report the combo as
 * changed through its PropBag property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Win.C1List;

using System.Windows.Forms.Design.Behavior;

namespace C1.Win.C1List.Design
{
    internal class C1ComboDesigner : System.Windows.Forms.Design.ControlDesigner
    {
		Assembly _xasm = null;
		Control _control = null;
		DesignerVerb m_retrieveFields;
		DesignerVerb m_clearFields;
		DesignerVerb m_editColumns;
		DesignerActionListCollection _actions;
		internal C1ComboDesigner() : base()
		{
		}

		/// <summary>
		/// SetStatus needs the verbs to exist, so it runs only after all of them are created and
		/// added.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_control = (Control)component;
			_xasm = Assembly.GetAssembly(component.GetType());

			Verbs.Add(new DesignerVerb(C1Localizer.GetString("About VelteNor C1List..."), new EventHandler(DisplayAboutBox)));
			m_retrieveFields = new DesignerVerb(C1Localizer.GetString("Retrieve Fields"), new EventHandler(RetrieveFields));
			m_clearFields = new DesignerVerb(C1Localizer.GetString("Clear Fields"), new EventHandler(ClearFields));
			m_editColumns = new DesignerVerb(C1Localizer.GetString("Design..."), new EventHandler(EditColumns));

			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);
			SetStatus();
		}

		/// <summary>
		/// Retrieve Fields is disabled first and re-enabled only when the drop-down is a
		/// DropDownList holding data; Clear Fields is enabled in that case and otherwise left as it
		/// was.
		/// </summary>
		internal void SetStatus()
		{
			m_retrieveFields.Enabled = false;
			C1Combo c = Control as C1Combo;
			if(c != null)
			{
				DropDownList list = c.DropDownControl as DropDownList;
				if(list != null)
				{
					m_retrieveFields.Enabled = list.m_data != null;
					m_clearFields.Enabled = true;
				}
			}
		}

		#region ** DesignerActionList

		/// <summary>
		/// Built once on first access and reused for the rest of the designer's lifetime.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{ 
			get
			{ 
				if (_actions == null)
				{ 
					_actions = new DesignerActionListCollection(); 
          _actions.Add(new C1ComboActionList(this, (C1Combo)Control));
				}
				return _actions; 
			}
		}

		#endregion

		#region ** context menu

		/// <summary>
		/// Refreshes verb states so the menu reflects the drop-down's current data.
		/// </summary>
		protected override void OnContextMenu(int x, int y)
		{
			SetStatus();
			base.OnContextMenu(x, y);
		}

		#endregion


		void DisplayAboutBox(Object sender, EventArgs e)
		{
      ProviderInfo.ShowAboutBox(_control);
		}

		void RetrieveFields(Object sender, EventArgs e)
		{
			C1Combo c = Control as C1Combo;
			if(c != null)
			{
				DropDownList list = c.DropDownControl as DropDownList;
				if(list != null)
				{
					list.deriveLayout();
				}
				// Status refresh and change report run even when the drop-down is not a
				// DropDownList.
				SetStatus();
				OnChanged();
			}
		}

		void ClearFields(Object sender, EventArgs e)
		{
			C1Combo c = Control as C1Combo;
			if(c != null)
			{
				DropDownList list = c.DropDownControl as DropDownList;
				if(list != null)
				{
					list.ClearFields();
				}
				SetStatus();
				OnChanged();
			}
		}

		internal void EditColumns()
		{
			EditColumns(this, EventArgs.Empty);
		}

		void EditColumns(Object sender, EventArgs e)
		{
			C1Combo c = Control as C1Combo;
			if(c == null)
				return;
			// The column designer edits the combo's internal drop-down list rather than the combo
			// itself.
			C1List list = c._dropDownList;
			if(list != null)
			{
				GridColumnEditorForm2 form = new GridColumnEditorForm2(list);
				DialogResult result = form.ShowDialog();
				if(result == DialogResult.OK)
				{
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Raises Changing then Changed for the PropBag property so the host treats the combo as
		/// modified; without a change service nothing is reported.
		/// </summary>
		private void OnChanged()
		{
			IComponentChangeService c = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (c != null)
			{
				PropertyDescriptor changing = TypeDescriptor.GetProperties(typeof(C1Combo))["PropBag"];
				c.OnComponentChanging(Control, changing);
				c.OnComponentChanged(Control, changing, null, null);
			}
		}
	}
}
