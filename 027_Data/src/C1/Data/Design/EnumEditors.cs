/*
 * Drop-down property editors that let a designer user pick a name from a sorted list. The abstract
 * base decides when a drop-down is possible, hosts a ListBox through the Windows Forms editor
 * service, preselects the current value and closes on click. Each subclass only fills the list,
 * from a different source: the tables of a schema, simple tables used in a view's dataset diagram,
 * dataset definitions, table views of a dataset diagram, or sited schema components across all
 * open designers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Data;


namespace C1.Data.Design
{
	public abstract class BaseEnumEditor : UITypeEditor
	{
		/// <summary>
		/// Held only while the drop-down is open, so the click handler can close it; cleared as
		/// soon as DropDownControl returns.
		/// </summary>
		private IWindowsFormsEditorService _winEditor;

		protected BaseEnumEditor()
		{ }

		/// <summary>
		/// Subclasses add the candidate names; leaving the box empty is allowed and yields an empty
		/// drop-down, after which the original value is returned.
		/// </summary>
		public abstract void FillListBox(ListBox box, ITypeDescriptorContext context);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance and a container there is no design surface to drop a list into,
			// so the base edit style is used.
			if (context != null && context.Instance != null && context.Container != null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Container == null || provider == null)
				return value;

			_winEditor = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_winEditor == null)
				return value;

			ListBox box = new ListBox();
			box.Click += new EventHandler(OnBoxMouseClick);
			box.BorderStyle = BorderStyle.None;

			FillListBox(box, context);

			// Preselection example: value "Orders" with items Customers, Orders gives idx 1; a
			// value not in the list leaves idx at -1, so nothing is preselected.
			int idx = -1;
			if (value != null)
			{
				string val = (string)value;
				idx = box.Items.IndexOf(val);
			}

			if (idx > -1)
				box.SelectedIndex = idx;

			// Blocks until the drop-down closes, either through the click handler or when the user
			// dismisses it.
			_winEditor.DropDownControl(box);
			_winEditor = null;


			object selected = box.SelectedItem;

			// no selection - assume [Enter]
			if (selected == null)
				return value;

			// selected
			return box.Items[box.SelectedIndex];
		}

		private void OnBoxMouseClick(object sender, EventArgs e)
		{
			_winEditor.CloseDropDown();
		}
	}

	// editor for selecting entity name
	// used for C1TableLogic.Table property
	public class EntityNameEditor : BaseEnumEditor
	{
		public EntityNameEditor()
		{ }

		/// <summary>
		/// Lists every table name in the logic's schema; when the schema is not loaded yet and the
		/// schema component is a C1SchemaRef, the definition is looked up first so Schema can
		/// become available.
		/// </summary>
		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			C1TableLogic	tlogic = context.Instance as C1TableLogic;
			if (tlogic == null)
				return;

			if (tlogic.Schema == null && tlogic.SchemaComponent != null)
				if (tlogic.SchemaComponent is C1SchemaRef)
					DesignTimeHelper.FindSchemaDef((C1SchemaRef)tlogic.SchemaComponent, true);// hack to preload

			if (tlogic.Schema == null || tlogic.Schema.Schema == null)
				return;
			
			ArrayList names = new ArrayList();
			foreach (SchemaObjects.Table table in (System.Collections.CollectionBase)tlogic.Schema.Schema.Tables)
				names.Add(table.Name);

			names.Sort();

			box.Items.AddRange(names.ToArray());
		}
	}

	// editor for selecting entity name from the list of names in datasetlogic.dataview
	// used for C1DataView.Table property

	public class ViewEntityNameEditor : BaseEnumEditor
	{
		public ViewEntityNameEditor()
		{ }

		/// <summary>
		/// Only simple tables that appear in the view's dataset diagram are offered; a table name
		/// already added is not added again.
		/// </summary>
		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			C1DataView view = context.Instance as C1DataView;
			if (view == null || view.DataSet == null)
				return;

			DesignTimeHelper.RefreshSchemaDef(view.DataSet);
			if (view.DataSet.Schema == null)
				return;

			// fill the combobox with tables used in the data tables.
			if (view.DataSet.Diagram != null)
			{
				ArrayList usedTables = new ArrayList();
				DesignTimeHelper.GetOccuringEntities(view.DataSet.Diagram, usedTables, null);
				
				// all the simple table names for usedTables are going to be collected in tableNames
				ArrayList tableNames = new ArrayList();
				foreach (C1.Data.SchemaObjects.Table t in usedTables)
				{
					if(t is C1.Data.SchemaObjects.SimpleTable)
					if(!tableNames.Contains(t.Name))
						tableNames.Add(t.Name);
				}
				tableNames.Sort();
				box.Items.AddRange(tableNames.ToArray());
			}
		}
	}

	// editor for selecting dataset name
	// used for C1DataSetLogic.DataSetName property
	public class DiagramNameEditor : BaseEnumEditor
	{
		public DiagramNameEditor()
		{ }

		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			// Two sources: a C1DataSetLogic with a loaded schema lists its dataset definitions;
			// otherwise the instance is treated as a C1DataSet, either directly or through an
			// InternalDataSet property read by reflection, and its refreshed schema supplies the
			// names.
			C1DataSetLogic logic = context.Instance as C1DataSetLogic;
			if (logic != null)
			{
				if (logic.Schema == null && logic.SchemaComponent != null)
					if (logic.SchemaComponent is C1SchemaRef)
						DesignTimeHelper.FindSchemaDef((C1SchemaRef)logic.SchemaComponent, true);// hack to preload
			}

			if (logic != null && (logic.Schema != null && logic.Schema.Schema != null))
			{
				ArrayList names = new ArrayList();
				foreach (SchemaObjects.Diagram diagram in (System.Collections.CollectionBase)logic.Schema.Schema.DataSetDefs)
					names.Add(diagram.Name);

				names.Sort();

				box.Items.AddRange(names.ToArray());
			}
			else
			{
				C1DataSet dataset = context.Instance as C1DataSet;
				if (dataset == null)
				{
					object o = context.Instance.GetType().GetProperty("InternalDataSet").GetValue(context.Instance,new object[0]);
					dataset = o as C1DataSet;
				}
				if (dataset != null)
				{
					DesignTimeHelper.RefreshSchemaDef(dataset, false);
					// fill the combobox
					if (dataset.Schema != null)
					{
						ArrayList names = new ArrayList();
						foreach (SchemaObjects.Diagram diagram in (System.Collections.CollectionBase)dataset.Schema.DataSetDefs)
							names.Add(diagram.Name);

						names.Sort();

						box.Items.AddRange(names.ToArray());
					}
				}
			}
		}
	}

	// editor for selecting entity name from the list of names in datatable.diagram
	// used for C1TableViewDesigner.ParentName and C1TableRelDesigner.ReferencedView properties
	public class DiagramEntityNameEditor : BaseEnumEditor
	{
		public DiagramEntityNameEditor()
		{ }

		/// <summary>
		/// Lists the table views of the owning dataset's diagram; with no diagram the box stays
		/// empty.
		/// </summary>
		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			C1DataTableSource designerInst = context.Instance as C1DataTableSource;
			C1DataSet dataSet = designerInst.DataSet;

			if(dataSet != null)
			{
				DesignTimeHelper.RefreshSchemaDef(dataSet);
				ArrayList names = new ArrayList();
				if (dataSet.Diagram != null)
                    foreach (C1.Data.SchemaObjects.TableView t in (System.Collections.CollectionBase)dataSet.Diagram.TableViews)
						names.Add(t.Name);
				names.Sort();
				box.Items.AddRange(names.ToArray());
			}
		}
	}

	// editor for selecting entity name from the list of names in the data view's dataset diagram
	public class ViewDiagramEntityNameEditor : BaseEnumEditor
	{
		public ViewDiagramEntityNameEditor()
		{ }

		/// <summary>
		/// Gives the same list as DiagramEntityNameEditor, but reached through a C1DataView's
		/// DataSet, and nothing is listed when the schema is still null after the refresh.
		/// </summary>
		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			C1DataView designerInst = context.Instance as C1DataView;

			if(designerInst != null && designerInst.DataSet != null)
			{
				C1DataSet dataSet = designerInst.DataSet;
				DesignTimeHelper.RefreshSchemaDef(dataSet);
				if (dataSet.Schema == null)
					return;
				// fill the combobox
				if (dataSet.Diagram != null)
				{
					ArrayList names = new ArrayList();
					foreach (C1.Data.SchemaObjects.TableView t in (System.Collections.CollectionBase)dataSet.Diagram.TableViews)
						names.Add(t.Name);
					names.Sort();
					box.Items.AddRange(names.ToArray());
				}
			}
		}
	}

	// editor for selecting schemadef component name.
    // used for BaseLogic.SchemaName (internal) property

	public class SchemaNameEditor : BaseEnumEditor
	{
		public SchemaNameEditor()
		{ }

		/// <summary>
		/// Collects names from every designer host known to IDesignerEventService, so schema
		/// definitions in other open designers are offered too; only sited components have a name,
		/// and equal names from different hosts each appear.
		/// </summary>
		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			ISite site = ((IComponent)context.Instance).Site;
			if (site == null)
				return;
            IDesignerEventService des = site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			if (des == null)
				return;

			ArrayList names = new ArrayList();
			foreach (IDesignerHost host in des.Designers)
			{
				IContainer container = host.Container;
				if (container != null)
				{
					for (int cnt = 0; cnt < container.Components.Count; cnt++)
					{
						C1SchemaDef schemaDef = container.Components[cnt] as C1SchemaDef;
						if (schemaDef != null && schemaDef.Site != null)
							names.Add(schemaDef.Site.Name); 
					}
				}
			}

			names.Sort();
			box.Items.AddRange(names.ToArray());
		}
	}
}
