/*
 * Builds the grid's design-time smart-tag panels: one list for grid-wide settings, one for
 * group-by settings, and one bound to a single display column. Action-list properties read
 * straight from the grid or column and write back by property name, through SetProperty or through
 * a descriptor from GetProperty followed by _relatedDesigner.OnChanged. Method items open style or
 * value-item dialogs and copy the result back only on OK. When a change alters which items a list
 * offers, NewActionList swaps in a fresh grid list so the panel is rebuilt.
 * SelectColumnActionUITypeEditor supplies the drop-down that picks which column the column list
 * edits.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Localization;
using Microsoft.Win32;
using C1.Util.Licensing;
using SmartAssembly.Attributes;

namespace C1.Win.C1TrueDBGrid.Designer
{
	#region C1TrueDBGridActionList
	/// <summary>
	/// C1TrueDBGridActionList
	/// </summary>
	internal class C1TrueDBGridActionList : C1TrueDBGridBaseActionList
	{
		public C1TrueDBGridActionList(TDBGridDesigner designer, C1TrueDBGrid grid) : base(designer, grid)
		{}

		public VisualStyle VisualStyle
		{
			// Both get and set go through the component's property descriptor rather than the grid
			// member, so the value is read and written the same way the Properties window does.
			get { return (VisualStyle)TypeDescriptor.GetProperties(Component)["VisualStyle"].GetValue(Component); }
			set { TypeDescriptor.GetProperties(Component)["VisualStyle"].SetValue(Component, value); }
		}
		public bool AllowAddNew
		{
			get{ return _grid.AllowAddNew; }
			// Writes are passed to SetProperty by name, so each string must match the grid's own
			// property name exactly.
			set{ SetProperty("AllowAddNew", value); }
		}
		public bool AllowUpdate
		{
			get{ return _grid.AllowUpdate; }
			set{ SetProperty("AllowUpdate", value); }
		}
		public bool AllowDelete
		{
			get{ return _grid.AllowDelete; }
			set{ SetProperty("AllowDelete", value); }
		}
		public bool FilterBar
		{
			get{ return _grid.FilterBar; }
			set{ SetProperty("FilterBar", value); }
		}
		public bool AlternatingRows
		{
			get{ return _grid.AlternatingRows; }
			set{ SetProperty("AlternatingRows", value); }
		}
		public DataViewEnum DataView
		{
			get{ return _grid.DataView; }
			set
			{
				// The panel must be rebuilt only when entering or leaving MultipleLinesFixed,
				// because GetSortedActionItems offers LinesPerRow only in that mode. For example,
				// switching from MultipleLinesFixed to GroupBy sets refreshD.
				bool refreshD = false;
				// Assigning the current value does nothing, so no property set and no rebuild
				// happen.
				if(value != _grid.DataView)
				{
					if(_grid.DataView == DataViewEnum.MultipleLinesFixed)
						refreshD = true;
					if(value == DataViewEnum.MultipleLinesFixed)
						refreshD = true;

					SetProperty("DataView", value);

					// The rebuild comes after SetProperty so the new list reads the updated
					// DataView when it builds its items.
					if(refreshD)
						NewActionList();
				}
			}
		}
		public int LinesPerRow
		{
			get{ return _grid.LinesPerRow; }
			set{ SetProperty("LinesPerRow", value);}
		}
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get{ return _grid.DataSource; }
			set
			{	
				SetProperty("DataSource", value);
				// Every data source change rebuilds the panel, since the ColumnTasks item depends
				// on the grid having visible columns.
				NewActionList();
			}
		}
		public string Caption
		{
			get{ return _grid.Caption; }
			set{ SetProperty("Caption", value); }
		}

		public FlatModeEnum FlatStyle
		{
			get{ return _grid.FlatStyle; }
			set{ SetProperty("FlatStyle", value); }
		}


		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude=true)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(_grid); 
		}

		/// <summary>
		/// Items appear in the order added. The category strings group them, and three items are
		/// conditional on the grid's current layout and column count.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection itemsCollection = new DesignerActionItemCollection();
			
			itemsCollection.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.ChooseDataSource, "Data"));
			itemsCollection.Add(new DesignerActionPropertyItem("DataView", DesignStrings.DataLayout, "Layout"));
			if(_grid.DataView == DataViewEnum.MultipleLinesFixed)
				itemsCollection.Add(new DesignerActionPropertyItem("LinesPerRow", DesignStrings.LinesPerRow, "Layout"));
			itemsCollection.Add(new DesignerActionPropertyItem("VisualStyle", DesignStrings.VisualStyle, "Design"));
			itemsCollection.Add(new DesignerActionPropertyItem("Caption", DesignStrings.Caption, "Presentation"));
			itemsCollection.Add(new DesignerActionPropertyItem("FlatStyle", DesignStrings.Appearance, "Presentation"));
			itemsCollection.Add(new DesignerActionPropertyItem("AllowAddNew", DesignStrings.EnableAdding, "Enable"));
			itemsCollection.Add(new DesignerActionPropertyItem("AllowUpdate", DesignStrings.EnableEditing, "Enable"));
			itemsCollection.Add(new DesignerActionPropertyItem("AllowDelete", DesignStrings.EnableDeleting, "Enable"));
			itemsCollection.Add(new DesignerActionPropertyItem("FilterBar", DesignStrings.EnableFilterBar, "Enable"));
			itemsCollection.Add(new DesignerActionPropertyItem("AlternatingRows", DesignStrings.EnableAlternatingRows, "Enable"));
			// Column tasks are offered only when at least one column is visible, because the
			// column list works on a single display column.
			if(_grid.VisibleCols > 0)
				itemsCollection.Add(new DesignerActionMethodItem(this, "ColumnTasks", DesignStrings.ColumnTasks, "DesignTask"));
			if(_grid.DataView == DataViewEnum.GroupBy)
				itemsCollection.Add(new DesignerActionMethodItem(this, "GroupByTasks", DesignStrings.GroupByTasks, "DesignTask"));
			
			itemsCollection.Add(new DesignerActionMethodItem(this, "EditColumns", DesignStrings.Designer, "Designer"));
			// The final true argument places the about item among the panel's header or footer
			// links rather than among the ordinary items.
			itemsCollection.Add(new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.AboutTrueDBGrid, "About", true));

			return itemsCollection;
		}

		/// <summary>
		/// NewActionList
		/// </summary>
		private void NewActionList()
		{
			// Hides the panel, replaces every action list on the designer with one new grid list,
			// and shows it again, so the panel queries GetSortedActionItems afresh. Any group or
			// column list present at that moment is dropped as well.
			_relatedDesigner._designerActionUISvc.HideUI(_grid);
			_relatedDesigner.ActionLists.Clear();
			_relatedDesigner.ActionLists.Add(new C1TrueDBGridActionList(_relatedDesigner, _grid));
			_relatedDesigner._designerActionUISvc.ShowUI(_grid);
		}
	}
	#endregion

	#region C1GroupbyActionList
	/// <summary>
	/// C1GroupbyActionList
	/// </summary>
	internal class C1GroupbyActionList : C1TrueDBGridBaseActionList
	{
		public C1GroupbyActionList(TDBGridDesigner relatedDesigner, C1TrueDBGrid grid) : base(relatedDesigner, grid)
		{}

		public void GroupByStyle()
		{
			// The dialog edits a style seeded from GroupStyle. On OK, _consumeAttrs copies into
			// GroupStyle the attributes selected by the edited style's mask, the designer is
			// notified, and the grid repaints. On cancel nothing is applied.
			StyleEditorForm dlg = new StyleEditorForm(_grid.GroupStyle);
				dlg.Text = DesignStrings.GroupByStyle;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_grid.GroupStyle._consumeAttrs(dlg.Style, dlg.Style.m_style.GetMask());
				_relatedDesigner.OnChanged();
				_grid.Invalidate();
			}

			dlg.Dispose();
		}
		public string GroupByCaption
		{
			get  { return _grid.GroupByCaption; }
			set  { SetProperty("GroupByCaption", value); }
		}
		public bool GroupAreaVisible
		{
			get  { return _grid.GroupByAreaVisible; }
			// The action-list name GroupAreaVisible maps to the grid property GroupByAreaVisible,
			// and the item below must use the action-list name.
			set  { SetProperty("GroupByAreaVisible", value); }
		}
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Starts with a header, and always ends with a link back to the grid list; column
			// tasks appear only while columns are visible.
			DesignerActionItemCollection itemsCollection = new DesignerActionItemCollection();

			itemsCollection.Add(new DesignerActionHeaderItem(DesignStrings.GroupByTasks));
			itemsCollection.Add(new DesignerActionPropertyItem("GroupByCaption", DesignStrings.GroupCaption, "Group"));
			itemsCollection.Add(new DesignerActionPropertyItem("GroupAreaVisible", DesignStrings.GroupAreaVisible, "Visible"));
			itemsCollection.Add(new DesignerActionMethodItem(this, "GroupByStyle", DesignStrings.GroupStyle, "Style"));

			if(_grid.VisibleCols > 0)
				itemsCollection.Add(new DesignerActionMethodItem(this, "ColumnTasks", DesignStrings.ColumnTasks, "DesignTask"));
			itemsCollection.Add(new DesignerActionMethodItem(this, "GridTasks", DesignStrings.TrueDBGridTasks, "DesignTask"));

			return itemsCollection;
		}

	}
	#endregion

	#region C1ColumnActionList
	/// <summary>
	/// Drop-down editor that lists every column of the view owning the current display column and
	/// returns the one the user clicks.
	/// </summary>
	public class SelectColumnActionUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so the list box click handler can close the drop-down it opened.
		/// </summary>
		private IWindowsFormsEditorService edSvc;
		public SelectColumnActionUITypeEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A drop-down is offered only when there is an instance to edit; otherwise the base
			// editor's style applies.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

		public void OnListBoxClick(object sender, EventArgs e)
		{
			// Closing the drop-down makes the pending DropDownControl call return.
			edSvc.CloseDropDown();
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				C1DisplayColumn myValue = value as C1DisplayColumn;
				
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					ListBox lb = new ListBox();
					lb.IntegralHeight = false;
					lb.Click += new EventHandler(OnListBoxClick);
					lb.BorderStyle = BorderStyle.None;
					lb.Dock = DockStyle.Fill;

					// Stays -1 if the current column is not in the view, leaving nothing
					// preselected.
					int sel = -1;
					C1.Win.C1TrueDBGrid.BaseGrid.View view = myValue.m_owner;
					
					for(int i = 0, cols = view.m_columns.Count; i < cols; i++)
					{
						// Items are added in column order, so a list index is also an index into
						// m_columns.
						lb.Items.Add(view.m_columns[i].ToString());
						if(view.m_columns[i] == myValue)
							sel = i;
					}
					if(sel > -1)
						lb.SelectedIndex = sel;

					// Blocks until the drop-down closes, either by a click or by dismissal.
					edSvc.DropDownControl(lb);

					// With three columns and a click on the second, SelectedIndex is 1 and
					// m_columns[1] is returned; with no selection the original value comes back
					// unchanged.
					if(lb.SelectedItem == null)
						return value;
					else
						return view.m_columns[lb.SelectedIndex];
				}
			}
			return value;
		}
	}

	internal class C1ColumnActionList : C1TrueDBGridBaseActionList
	{
		/// <summary>
		/// The display column whose settings this list shows; changed through SelectedColumn.
		/// </summary>
		protected C1DisplayColumn _dispCol;
		public C1ColumnActionList(TDBGridDesigner relatedDesigner, C1TrueDBGrid grid, C1DisplayColumn dc) : base(relatedDesigner, grid)
		{
			_dispCol = dc;
		}

		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get{ return _grid.DataSource; }
			set{ SetProperty("DataSource", value); }
		}

		[Editor(typeof(SelectColumnActionUITypeEditor), typeof(UITypeEditor))]
		public C1DisplayColumn SelectedColumn
		{
			get{ return _dispCol; }
			set
			{
				// Picking a different column re-shows the panel so every item reads from the new
				// column; picking the same column does nothing.
				if(_dispCol != value)
				{
					_dispCol = value;
					_relatedDesigner._designerActionUISvc.ShowUI(_grid);
				}
			}
		}

		public string Caption
		{
			get{ return _dispCol.DataColumn.Caption; }
			set
			{
				// Caption belongs to the column's data column, so the descriptor is fetched from
				// that object rather than from the grid before OnChanged notifies the designer.
				var pi = GetProperty(_dispCol.DataColumn, "Caption");
				pi.SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}
		/// <summary>
		/// The editor is named by type and assembly string rather than by a type reference.
		/// </summary>
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string DataField
		{
			get{ return _dispCol.DataColumn.DataField; }
			set
			{
				var pi = GetProperty(_dispCol.DataColumn, "DataField");
				pi.SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}
		public void HeadingStyle()
		{
			StyleEditorForm dlg = new StyleEditorForm(_dispCol.HeadingStyle);
			// The dialog title appends the column's text so the user can tell which column is
			// being styled.
			dlg.Text = DesignStrings.CaptionStyle + "(" + _dispCol.ToString() + ")";
				
			Style style = dlg.Style;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// As with the group style, only attributes set in the edited style's mask are
				// copied into the heading style on OK.
				_dispCol.HeadingStyle._consumeAttrs(dlg.Style, dlg.Style.m_style.GetMask());
				_relatedDesigner.OnChanged();
				_grid.Invalidate();
			}

			dlg.Dispose();
		}
		public void ColumnStyle()
		{
			StyleEditorForm dlg = new StyleEditorForm(_dispCol.Style);
				dlg.Text = DesignStrings.ColumnStyle + "(" + _dispCol.ToString() + ")";

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_dispCol.Style._consumeAttrs(dlg.Style, dlg.Style.m_style.GetMask());
				_relatedDesigner.OnChanged();
				_grid.Invalidate();
			}
		
			dlg.Dispose();
		}

		[Editor(typeof(C1.Design.GaldaZoMaskUITypeEditor), typeof(UITypeEditor))]
		public string InputMask
		{
			// Shown as InputMask but stored in the data column's EditMask property.
			get{ return _dispCol.DataColumn.EditMask; }
			set
			{
				var pi = GetProperty(_dispCol.DataColumn, "EditMask");
				pi.SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}
		public AggregateEnum Aggregate
		{
			get{ return _dispCol.DataColumn.Aggregate; }
			set
			{
				var pi = GetProperty(_dispCol.DataColumn, "Aggregate");
				pi.SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}
		public void ValueItems()
		{
			C1.Win.C1TrueDBGrid.Design.UIEditors.ValueItemsForm dlg = new C1.Win.C1TrueDBGrid.Design.UIEditors.ValueItemsForm();
			// The dialog is filled from the column's ValueItems and, on OK, writes back into that
			// same object instead of assigning a new one.
			dlg.SetObjectValues(_dispCol.DataColumn.ValueItems);

			dlg.Text = DesignStrings.ValueItems + " (" + _dispCol.ToString() + ")";

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				dlg.GetObjectValues(_dispCol.DataColumn.ValueItems);
				_relatedDesigner.OnChanged();

			}
		}
		public bool Visible
		{
			get{ return _dispCol.Visible; }
			set
			{
				var pi = GetProperty(_dispCol, "Visible");
				pi.SetValue(_dispCol, value);
				_relatedDesigner.OnChanged();
			}
		}
		public bool KeepVisible
		{
			// Shown as KeepVisible but stored in the group info's ColumnVisible flag, which the
			// panel labels as visibility while grouped.
			get{ return _dispCol.DataColumn.GroupInfo.ColumnVisible; }
			set
			{
				var pi = GetProperty(_dispCol.DataColumn.GroupInfo, "ColumnVisible");
				pi.SetValue(_dispCol.DataColumn.GroupInfo, value);
				_relatedDesigner.OnChanged();
			}
		}
		public bool EnableDateTimePicker
		{
			// Shown as EnableDateTimePicker but stored in the data column's EnableDateTimeEditor
			// property.
			get{ return _dispCol.DataColumn.EnableDateTimeEditor; }
			set
			{
				var pi = GetProperty(_dispCol.DataColumn, "EnableDateTimeEditor");
				pi.SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection itemsCollection = new DesignerActionItemCollection();
			
			itemsCollection.Add(new DesignerActionHeaderItem(DesignStrings.ColumnTasks));
			itemsCollection.Add(new DesignerActionPropertyItem("SelectedColumn", DesignStrings.SelectColumn, "Caption"));
			itemsCollection.Add(new DesignerActionPropertyItem("Caption", DesignStrings.ColumnCaption, "Caption"));
			itemsCollection.Add(new DesignerActionPropertyItem("DataField", DesignStrings.DataField, "Caption"));
			itemsCollection.Add(new DesignerActionPropertyItem("InputMask", DesignStrings.InputMask, "Input"));
			itemsCollection.Add(new DesignerActionPropertyItem("Aggregate", DesignStrings.Aggregate, "Input"));
			itemsCollection.Add(new DesignerActionPropertyItem("Visible", DesignStrings.Visible, "Visible"));
			itemsCollection.Add(new DesignerActionPropertyItem("KeepVisible", DesignStrings.VisibleWhenGrouped, "Visible"));
			itemsCollection.Add(new DesignerActionPropertyItem("EnableDateTimePicker", DesignStrings.EditUsingDateTimePicker, "Visible"));
			itemsCollection.Add(new DesignerActionMethodItem(this, "HeadingStyle", DesignStrings.CaptionStyle, "Style"));
			itemsCollection.Add(new DesignerActionMethodItem(this, "ColumnStyle", DesignStrings.ColumnStyle, "Style"));
			itemsCollection.Add(new DesignerActionMethodItem(this, "ValueItems", DesignStrings.ValueItems, "Style"));
			// Group-by tasks are offered only in GroupBy view; the link back to grid tasks is
			// always present.
			if(_grid.DataView == DataViewEnum.GroupBy)
				itemsCollection.Add(new DesignerActionMethodItem(this, "GroupByTasks", DesignStrings.GroupByTasks, "DesignTask"));
			itemsCollection.Add(new DesignerActionMethodItem(this, "GridTasks", DesignStrings.TrueDBGridTasks, "DesignTask"));

			return itemsCollection;
		}
	}
	#endregion


}
