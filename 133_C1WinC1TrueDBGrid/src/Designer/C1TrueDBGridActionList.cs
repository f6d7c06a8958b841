/*
 * Supplies the designer smart-tag panels for the grid as a whole and for its group-by settings,
 * plus the drop-down used to pick a column in the column panel. Grid-level properties read the
 * grid directly and write through the base SetProperty, except VisualStyle, which goes through
 * TypeDescriptor. GetSortedActionItems chooses its items from the current DataView and the visible
 * column count. Changes that alter that choice rebuild the list through NewActionList, which hides
 * the panel, replaces the designer's lists and shows the panel again.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Drawing.Printing;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.Design;

namespace C1.Win.C1TrueDBGrid.Designer
{
	#region C1TrueDBGridActionList
	internal class C1TrueDBGridActionList : C1TrueDBGridBaseActionList
	{
		public C1TrueDBGridActionList(TDBGridDesigner designer, C1TrueDBGrid grid) : base(designer, grid)
		{
		}

		public VisualStyle VisualStyle
		{
			get
			{
				// Read and written through the component's property descriptor rather than a
				// property on _grid.
				return (VisualStyle)TypeDescriptor.GetProperties(this.Component)["VisualStyle"].GetValue(this.Component);
			}
			set
			{
				TypeDescriptor.GetProperties(this.Component)["VisualStyle"].SetValue(this.Component, value);
			}
		}

		public bool AllowAddNew
		{
			get
			{
				return _grid.AllowAddNew;
			}
			set 
			{ 
				SetProperty("AllowAddNew", value);
			}
		}

		public bool AllowUpdate
		{
			get
			{
				return _grid.AllowUpdate;
			}
			set 
			{ 
				SetProperty("AllowUpdate", value);
			}
		}

		public bool AllowDelete
		{
			get
			{
				return _grid.AllowDelete;
			}
			set 
			{ 
				SetProperty("AllowDelete", value);
			}
		}

		public bool FilterBar
		{
			get
			{
				return _grid.FilterBar;
			}
			set 
			{ 
				SetProperty("FilterBar", value);
			}
		}

		public bool AlternatingRows
		{
			get
			{
				return _grid.AlternatingRows;
			}
			set 
			{ 
				SetProperty("AlternatingRows", value);
			}
		}

		public DataViewEnum DataView
		{
			get
			{
				return _grid.DataView;
			}
			set 
			{ 
				// The Lines Per Row item exists only in MultipleLines mode, so a change into or
				// out of that mode rebuilds the panel. For example, going from MultipleLines to
				// GroupBy sets recreate, while a change between two other modes leaves it false.
				// Assigning the current value does nothing.
				bool recreate = false;
				if(value != _grid.DataView)
				{
					if(_grid.DataView == DataViewEnum.MultipleLines)
						recreate = true;
					if(value == DataViewEnum.MultipleLines)
						recreate = true;
					
					SetProperty("DataView", value);

					if(recreate)
						NewActionList();
				}
			}
		}

		public int LinesPerRow
		{
			get
			{
				return _grid.LinesPerRow;
			}
			set 
			{ 
				SetProperty("LinesPerRow", value);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get
			{
				return ((C1.Win.C1TrueDBGrid.BaseGrid.Frame)_grid).DataSource;
			}
			set 
			{ 
				SetProperty("DataSource", value);
				// The list is rebuilt after every assignment, because the new source can change
				// VisibleCols and, with it, whether Column Tasks is offered.
				NewActionList();
			}
		}

		public string Caption
		{
			get
			{
				return ((C1.Win.C1TrueDBGrid.BaseGrid.Frame)_grid).Caption;
			}
			set 
			{ 
				SetProperty("Caption", value);
			}
		}

		public FlatModeEnum FlatStyle
		{
			get
			{
				return ((C1.Win.C1TrueDBGrid.BaseGrid.Frame)_grid).FlatStyle;
			}
			set 
			{ 
				SetProperty("FlatStyle", value);
			}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(_grid);
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data"));
			items.Add(new DesignerActionPropertyItem("DataView", C1Localizer.GetString("Data Layout"), "Layout"));
			// LinesPerRow applies only in MultipleLines mode, so its item is added only then.
			if(_grid.DataView == DataViewEnum.MultipleLines)
				items.Add(new DesignerActionPropertyItem("LinesPerRow", C1Localizer.GetString("Lines Per Row"), "Layout"));
			items.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"), "Design"));
			items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Caption"), "Presentation"));
			items.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("Appearance"), "Presentation"));
			items.Add(new DesignerActionPropertyItem("AllowAddNew", C1Localizer.GetString("Enable Adding"), "Enable"));
			items.Add(new DesignerActionPropertyItem("AllowUpdate", C1Localizer.GetString("Enable Editing"), "Enable"));
			items.Add(new DesignerActionPropertyItem("AllowDelete", C1Localizer.GetString("Enable Deleting"), "Enable"));
			items.Add(new DesignerActionPropertyItem("FilterBar", C1Localizer.GetString("Enable FilterBar"), "Enable"));
			items.Add(new DesignerActionPropertyItem("AlternatingRows", C1Localizer.GetString("Enable Alternating Rows"), "Enable"));
			// Column Tasks is offered only when the grid has visible columns; with none it is left
			// out.
			if(_grid.VisibleCols > 0)
				items.Add(new DesignerActionMethodItem(this, "ColumnTasks", C1Localizer.GetString("Column Tasks"), "DesignTask"));
			if(_grid.DataView == DataViewEnum.GroupBy)
				items.Add(new DesignerActionMethodItem(this, "GroupByTasks", C1Localizer.GetString("GroupBy Tasks"), "DesignTask"));
			items.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."), "Designer"));
			// The final true argument also lists About as a designer verb, for example on the
			// control's context menu.
			items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1Localizer.GetString("About C1TrueDBGrid"), "About", true));

			return items;
		}

		private void NewActionList()
		{
			// The panel is hidden before the lists change and shown again afterwards, so it is
			// built anew from the fresh list's items.
			_relatedDesigner._designerActionUISvc.HideUI(_grid);
			// Clearing drops every action list on the designer, so afterwards the designer holds
			// just one new grid-level list, whatever was showing before.
			_relatedDesigner.ActionLists.Clear();
			_relatedDesigner.ActionLists.Add(new C1TrueDBGridActionList(_relatedDesigner, _grid));
			_relatedDesigner._designerActionUISvc.ShowUI(_grid);
		}
	}
	#endregion

	#region Groupby Action
	/// <summary>
	/// Smart-tag panel for the grid's group-by settings: the group caption, the group area's
	/// visibility and the GroupStyle, which is edited in a modal style editor and applied only on
	/// OK.
	/// </summary>
	internal class C1GroupbyActionList : C1TrueDBGridBaseActionList
	{
		public C1GroupbyActionList(TDBGridDesigner relatedDesigner, C1TrueDBGrid grid) : base(relatedDesigner, grid)
		{
		}

		public void GroupByStyle()
		{
			StyleEditorForm styleEditor = new StyleEditorForm(_grid.GroupStyle);
			styleEditor.Text = C1Localizer.GetString("GroupBy Style");

			if (styleEditor.ShowDialog() == DialogResult.OK)
			{
				_grid.GroupStyle._consumeAttrs(styleEditor.Style, styleEditor.Style.m_style.GetMask());
				_relatedDesigner.OnChanged();
				((System.Windows.Forms.Control)_grid).Invalidate();
			}
							
			styleEditor.Dispose();
		}

		public string GroupByCaption
		{
			get
			{
				return _grid.GroupByCaption;
			}
			set
			{
				SetProperty("GroupByCaption", value);
			}
		}

		public bool GroupAreaVisible
		{
			get
			{
				return _grid.GroupByAreaVisible;
			}
			set 
			{ 
				// The panel name GroupAreaVisible maps to the grid property GroupByAreaVisible.
				SetProperty("GroupByAreaVisible", value);
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionHeaderItem(C1Localizer.GetString("GroupBy Tasks")));
			items.Add(new DesignerActionPropertyItem("GroupByCaption", C1Localizer.GetString("Group Caption"), "Group"));
			items.Add(new DesignerActionPropertyItem("GroupAreaVisible", C1Localizer.GetString("Group Area Visible"), "Visible"));
			items.Add(new DesignerActionMethodItem(this, "GroupByStyle", C1Localizer.GetString("Group Style..."), "Style"));
			if(_grid.VisibleCols > 0)
				items.Add(new DesignerActionMethodItem(this, "ColumnTasks", C1Localizer.GetString("Column Tasks"), "DesignTask"));
			items.Add(new DesignerActionMethodItem(this, "GridTasks", C1Localizer.GetString("C1TrueDBGrid Tasks"), "DesignTask"));

			return items;
		}
	}
	#endregion

	#region SelectColumnActionUITypeEditor
	/// <summary>
	/// Turns a display-column property into a drop-down list of the columns in that column's view;
	/// picking an entry returns the column object at that index.
	/// </summary>
	public class SelectColumnActionUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// Kept from EditValue so that OnListBoxClick can close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;

		public SelectColumnActionUITypeEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context instance the base edit style is used, so no drop-down is offered.
			if (context != null && context.Instance != null)
				return (UITypeEditorEditStyle.DropDown);

			return base.GetEditStyle(context);
		}

		public void OnListBoxClick(object sender, System.EventArgs e)
		{
			edSvc.CloseDropDown();
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				C1DisplayColumn propertyValue = value as C1DisplayColumn;

				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (edSvc != null)
				{
					ListBox lb = new ListBox();
					lb.IntegralHeight = false;
					lb.Click += new System.EventHandler(this.OnListBoxClick);

					lb.BorderStyle = BorderStyle.None;
					lb.Dock = DockStyle.Fill;

					// Stays -1 if the current column is not in the view, and the list then opens
					// with no selection. For example, with three columns and the current one
					// second, nIndex ends as 1.
					int nIndex = -1;
					C1.Win.C1TrueDBGrid.BaseGrid.View view = propertyValue.m_owner;
					int count = view.m_columns.Count;

					for (int nCount = 0; nCount < count; nCount++)
					{
						lb.Items.Add(view.m_columns[nCount].ToString());
						if (view.m_columns[nCount] == propertyValue)
							nIndex = nCount;
					}

					if (nIndex > -1)
						lb.SelectedIndex = nIndex;

					// DropDownControl blocks until the drop-down closes, which here happens
					// through a click on the list.
					edSvc.DropDownControl(lb);

					// Closing with nothing selected keeps the original column. Otherwise the list
					// index maps straight back to view.m_columns, because items were added in that
					// order.
					if (lb.SelectedItem == null)
						return value;

					return view.m_columns[lb.SelectedIndex];
				}
			}

			// Without a context, instance, provider or editor service, the value comes back
			// unchanged.
			return value;
		}
	}
	#endregion
}
