/*
 * Design-time support for C1List. Initialize builds the context-menu verbs: about box, retrieve
 * fields, clear fields, column designer, and save and load layout. SetStatus enables or disables
 * two of these verbs from the grid's data source and layout state, and it runs again each time the
 * context menu opens. Verbs that alter the grid wrap the change in OnChanging and OnChanged, so
 * the designer's change service records it against the PropBag property.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using C1.Win.C1List.Designer;

namespace C1.Win.C1List
{
	internal class C1ListDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		Assembly _xasm;
		Control _control;
		DesignerVerb m_retrieveFields;
		DesignerVerb m_clearFields;
		DesignerVerb m_editColumns;
		DesignerVerb m_saveLayout;
		DesignerVerb m_loadLayout;

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

			// Kept for DisplayAboutBox, which passes it to ProviderInfo.ShowAboutBox.
			_control = Control;
			_xasm = System.Reflection.Assembly.GetAssembly (component.GetType ());
			
			Verbs.Add (new DesignerVerb (Localizer.Translate( "About VelteNor C1List..."), new EventHandler (DisplayAboutBox)));

			m_retrieveFields = new DesignerVerb (Localizer.Translate( "Retrieve Fields"), new EventHandler (RetrieveFields));
			m_clearFields = new DesignerVerb (Localizer.Translate( "Clear Fields"), new EventHandler (ClearFields));
			m_editColumns = new DesignerVerb (Localizer.Translate( "Design..."), new EventHandler (EditColumns));
			m_saveLayout = new DesignerVerb (Localizer.Translate( "Save layout..."), new EventHandler (SaveLayout));
			m_loadLayout = new DesignerVerb (Localizer.Translate( "Load layout..."), new EventHandler (LoadLayout));

			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);
			Verbs.Add(m_saveLayout);
			Verbs.Add(m_loadLayout);

			// Brings Retrieve Fields and Clear Fields in line with the grid's state before the
			// menu is first shown.
			SetStatus();
		}

		internal void SetStatus()
		{
			C1List grid = Control as C1List;
			if (grid != null)
			{
				// Retrieving fields needs a data source, and clearing is offered only once the
				// layout is Modified. The other verbs are not touched here and keep their default
				// enabled state.
				m_retrieveFields.Enabled = (grid.m_dataSource != null);
				m_clearFields.Enabled = (grid.m_layout == LayoutEnum.Modified);
			}
		}

		protected  override void OnContextMenu(int x, int y) 
		{
			// Refreshed on every opening because the data source or layout can change after
			// Initialize evaluated them.
			SetStatus();
			base.OnContextMenu (x, y);
		}

		private void SaveLayout(object sender, EventArgs e)
		{
			C1List grid = Control as C1List;
			if (grid != null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = Localizer.Translate( "layout files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Writes the layout to the chosen file with no change notification around the
					// call, unlike LoadLayout.
					grid.SaveLayout(dlg.FileName, false);
				}
			}
		}

		private void LoadLayout(object sender, EventArgs e)
		{
			C1List grid = Control as C1List;
			if (grid != null)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = Localizer.Translate( "layout files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;
				dlg.ValidateNames  = true;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Changing must precede LoadLayout so the designer sees the state before the
					// load. Cancelling the file dialog raises neither event.
					OnChanging();
					grid.LoadLayout(dlg.FileName);
					OnChanged();
				}
			}
		}

		internal void DisplayAboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_control);
		}

		internal void RetrieveFields(object sender, EventArgs e)
		{
			C1List grid = Control as C1List;
			if (grid != null)
			{
				OnChanging();
				grid.RetrieveFields();
				// Re-evaluated because retrieving fields can change the layout state that enables
				// Clear Fields.
				SetStatus();

				OnChanged();
			}
		}

		internal void ClearFields(object sender, EventArgs e)
		{
			C1List grid = Control as C1List;
			if (grid != null)
			{
				OnChanging();
				grid.ClearFields();
				SetStatus();

				OnChanged();
			}
		}

		/// <summary>
		/// Changing (OnChanging, before the grid is modified) and changed are both raised on
		/// PropBag. Skipping OnComponentChanging would break undo and the dirty tracking.
		/// </summary>
		internal void OnChanged()
		{
			IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (service != null)
			{
				PropertyDescriptor member = TypeDescriptor.GetProperties(typeof(C1List))["PropBag"];
				service.OnComponentChanged(Control, member, null, null);
			}
		}

		private void OnChanging()
		{
			IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (service != null)
			{
				PropertyDescriptor member = TypeDescriptor.GetProperties(typeof(C1List))["PropBag"];
				service.OnComponentChanging(Control, member);
			}
		}

		private void EditColumns(object sender, EventArgs e)
		{
			C1List grid = Control as C1List;
			if (grid != null)
			{
				GridColumnEditorForm editor = new 
					GridColumnEditorForm(
					 grid,
					 DesignerRegion.SavedSortsText
					);
				// Changing is raised before the dialog opens because the editor works on the grid
				// directly. Changed follows only when the user confirms with OK.
				OnChanging();
				DialogResult result = editor.ShowDialog();
				if (result == DialogResult.OK)
				{
					OnChanged();
				}
			}
		}
	}
}
