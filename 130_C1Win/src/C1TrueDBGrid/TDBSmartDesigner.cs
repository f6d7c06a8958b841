/*
 * Design-time designers for C1TrueDBDropdown and C1TrueDBGrid that add smart verbs to the
 * control's designer menu. Each verb handler casts Control to the expected grid type, calls the
 * matching grid method, then calls OnChanged. OnChanged raises changing and changed notifications
 * for the "PropBag" property so the designer host records the edit. OnContextMenu refreshes which
 * verbs are enabled before the base menu is shown. The grid designer adds editing, add-absent,
 * save and load layout verbs on top of the dropdown's set.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Reflection;

using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Designer for C1TrueDBDropdown offering About, Retrieve Fields and Clear Fields verbs.
	/// </summary>
	internal class TDBDropDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		Assembly _xasm;
		private DesignerVerb m_retrieveFields;
		private DesignerVerb m_clearFields;

		/// <summary>
		/// The About verb is created inline, while the two field verbs are kept in fields so
		/// OnContextMenu can toggle their Enabled state later.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_xasm = Assembly.GetAssembly (component.GetType());

			Verbs.Add(new DesignerVerb(Localizer.GetString("About VelteNor C1TrueDBGrid...")
				, new EventHandler(DisplayAboutBox)));

			m_retrieveFields = new DesignerVerb(  Localizer.GetString("Retrieve Fields")
				, new EventHandler(RetrieveFields));

			m_clearFields = new DesignerVerb(Localizer.GetString("Clear Fields"), 
				new EventHandler(ClearFields));

			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
		}
		/// <summary>
		/// Enabled flags are recomputed each time the menu opens, so they follow the grid's current
		/// data view and layout source.
		/// </summary>
		protected override void OnContextMenu(int x, int y)
		{
			C1TrueDBDropdown grid = Control as C1TrueDBDropdown;
			if( grid != null )
			{
				// Retrieve needs a bound data view; Clear is offered only when the grid's layout
				// source is Modified.
				m_retrieveFields.Enabled = ( grid.m_dataView != null );
				m_clearFields.Enabled = ( grid.m_layoutSource == LayoutEnum.Modified );
			}
			base.OnContextMenu (x, y);
		}
		private void DisplayAboutBox (Object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox (Control);
		}
		void RetrieveFields(Object sender, EventArgs e)
		{
			C1TrueDBDropdown grid = Control as C1TrueDBDropdown;
			if( grid != null )
			{
				grid.RetrieveFields();
				OnChanged();
			}
		}
		void ClearFields(Object sender, EventArgs e)
		{
			C1TrueDBDropdown grid = Control as C1TrueDBDropdown;
			if( grid != null )
			{
				grid.ClearFields();
				OnChanged();
			}
		}
		/// <summary>
		/// The dropdown has no single changed property, so the whole state is reported through the
		/// "PropBag" descriptor. The old and new values are null, which marks the component dirty
		/// without supplying a value diff. If the change service is absent, nothing is reported.
		/// </summary>
		void OnChanged()
		{
			IComponentChangeService changeService = 
				GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (changeService != null)
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1TrueDBDropdown))["PropBag"];
				changeService.OnComponentChanging (Control, propDesc);
				changeService.OnComponentChanged (Control, propDesc, null, null);
			}

		}
	}

	/// <summary>
	/// Designer for C1TrueDBGrid: it has the dropdown's verbs plus Add Absent Fields, Design...,
	/// Save layout and Load layout.
	/// </summary>
	internal class TDBGridDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		Assembly _xasm;

		private DesignerVerb m_retrieveFields;
		private DesignerVerb m_clearFields;
		private DesignerVerb m_editColumns;
		private DesignerVerb m_saveLayout;
		private DesignerVerb m_loadLayout;
		private DesignerVerb _addAbsent;

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			_xasm = Assembly.GetAssembly (component.GetType());

			Verbs.Add(new DesignerVerb(Localizer.GetString("About VelteNor C1TrueDBGrid...")
				, new EventHandler(DisplayAboutBox)));

			m_retrieveFields = new DesignerVerb(Localizer.GetString("Retrieve Fields")
				, new EventHandler(RetrieveFields));

			_addAbsent = new DesignerVerb(Localizer.GetString("Add Absent Fields")
				, new EventHandler(addAbsentFields));

			m_clearFields = new DesignerVerb(Localizer.GetString("Clear Fields"), 
				new EventHandler(ClearFields));

			m_editColumns = new DesignerVerb(Localizer.GetString("Design..."), 
				new EventHandler(EditColumns));

			m_saveLayout = new DesignerVerb(Localizer.GetString("Save layout..."), 
				new EventHandler(SaveLayout));

			m_loadLayout = new DesignerVerb(Localizer.GetString("Load layout..."), 
				new EventHandler(LoadLayout));

			// The order of these Add calls sets the order in which the verbs appear in the
			// designer menu, after the About verb added earlier.
			Verbs.Add(_addAbsent);
			Verbs.Add(m_retrieveFields);
			Verbs.Add(m_clearFields);
			Verbs.Add(m_editColumns);
			Verbs.Add(m_saveLayout);
			Verbs.Add(m_loadLayout);

		}
		/// <summary>
		/// Only Retrieve and Clear are toggled here; the other verbs stay enabled whenever the
		/// control is a C1TrueDBGrid.
		/// </summary>
		protected override void OnContextMenu(int x, int y)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if( grid != null )
			{
				m_retrieveFields.Enabled = ( grid.m_dataView != null );
				m_clearFields.Enabled = ( grid.m_layoutSource == LayoutEnum.Modified );
			}
			base.OnContextMenu (x, y);
		}
		private void DisplayAboutBox (Object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox (Control);
		}
		void RetrieveFields(Object sender, EventArgs e)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if( grid != null )
			{
				grid.RetrieveFields();
				OnChanged();
			}
		}
		void ClearFields(Object sender, EventArgs e)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if( grid != null )
			{
				grid.ClearFields();
				OnChanged();
			}
		}

		void addAbsentFields(Object sender, EventArgs e)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if (grid != null)
			{
				grid.AddAbsentFields();
				OnChanged();
			}
		}
		/// <summary>
		/// Internal, unlike the dropdown version, so other designer code can report grid edits
		/// through the same "PropBag" notification.
		/// </summary>
		internal void OnChanged()
		{
			IComponentChangeService changeService = 
				GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (changeService != null)
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1TrueDBGrid))["PropBag"];
				changeService.OnComponentChanging (Control, propDesc);
				changeService.OnComponentChanged (Control, propDesc, null, null);
			}

		}

		/// <summary>
		/// The column editor opens with frm.ShowDialog() rather than through
		/// IWindowsFormsEditorService. A change is reported only when the form returns OK.
		/// </summary>
		private void EditColumns(object sender, System.EventArgs e)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if( grid != null )
			{
				C1.Win.C1TrueDBGrid.Designer.GridColumnEditorForm frm = 
					new C1.Win.C1TrueDBGrid.Designer.GridColumnEditorForm(grid, C1.Win.C1TrueDBGrid.Designer.DesignAction.ButtonsMask);
				System.Windows.Forms.DialogResult res = frm.ShowDialog();
				if(res == System.Windows.Forms.DialogResult.OK) 
				{
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Saving only writes the layout to the chosen file and leaves the grid unchanged, so
		/// OnChanged is not called.
		/// </summary>
		private void SaveLayout(object sender, System.EventArgs e)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if( grid != null )
			{
				System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
				dlg.Filter = Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;
				if( dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					grid.SaveLayout(dlg.FileName, false);
				}
			}
		}
		/// <summary>
		/// Loading replaces the grid's layout from the file and then calls OnChanged so the
		/// designer records the new state. Cancelling the dialog leaves everything untouched.
		/// </summary>
		private void LoadLayout(object sender, System.EventArgs e)
		{
			C1TrueDBGrid grid = Control as C1TrueDBGrid;
			if( grid != null )
			{
				System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
				dlg.Filter = Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
				dlg.RestoreDirectory = true;
				dlg.ValidateNames = true;
				if( dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					grid.LoadLayout(dlg.FileName);
					OnChanged();
				}
			}
		}
	}
}
