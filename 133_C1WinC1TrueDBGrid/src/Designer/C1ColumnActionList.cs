/*
 * Supplies the smart-tag panel for one grid display column, held in _dispCol. Each property reads
 * from that column, its data column or its group info. Writes go through the object returned by
 * GetProperty and are followed by the designer's OnChanged; DataSource uses the base SetProperty
 * instead. The style and value-item methods open modal editors and copy results back only on OK.
 * GetSortedActionItems refers to members by name, so renaming a member means changing its string
 * there as well.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Printing;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.Design;

namespace C1.Win.C1TrueDBGrid.Designer
{
	#region C1 Column Action
	internal class C1ColumnActionList : C1TrueDBGridBaseActionList
	{
		/// <summary>
		/// The column every other member reads and writes; it is replaced when the user picks
		/// another column.
		/// </summary>
		protected C1DisplayColumn _dispCol;

		public C1ColumnActionList(TDBGridDesigner relatedDesigner, C1TrueDBGrid grid, C1DisplayColumn dc) : base(relatedDesigner, grid)
		{
			_dispCol = dc;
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
			}
		}

		[Editor(typeof(SelectColumnActionUITypeEditor), typeof(UITypeEditor))]
		public C1DisplayColumn SelectedColumn
		{
			get
			{
				return _dispCol;
			}
			set
			{
				// Assigning the same column does nothing; a new one re-shows the grid's panel so
				// its items read the new column's values.
				if(_dispCol != value)
				{
					_dispCol = value;
					_relatedDesigner._designerActionUISvc.ShowUI(_grid);
				}
			}
		}

		public string Caption
		{
			get
			{
				return _dispCol.DataColumn.Caption;
			}
			set 
			{ 
				// Caption, DataField, EditMask and Aggregate belong to the data column behind this
				// display column, so writes target _dispCol.DataColumn.
				GetProperty(_dispCol.DataColumn, "Caption").SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}

		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string DataField
		{
			get
			{
				return _dispCol.DataColumn.DataField;
			}
			set
			{
				GetProperty(_dispCol.DataColumn, "DataField").SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}

		public void HeadingStyle()
		{
			StyleEditorForm styleEditor = new StyleEditorForm(_dispCol.HeadingStyle);
			styleEditor.Text = C1Localizer.GetString("Caption Style") + "(" + _dispCol.ToString() + ")";				
			C1Style style = styleEditor.Style;		
			if (styleEditor.ShowDialog() == DialogResult.OK)
			{
				// The edited style and the mask from its m_style are passed to _consumeAttrs on
				// the column's heading style, and the grid is then repainted to show the result.
				_dispCol.HeadingStyle._consumeAttrs(styleEditor.Style, styleEditor.Style.m_style.GetMask());
				_relatedDesigner.OnChanged();
				((System.Windows.Forms.Control)_grid).Invalidate();
			}
							
			// The dialog is disposed whether OK or Cancel was chosen.
			styleEditor.Dispose();
		}

		public void ColumnStyle()
		{
			StyleEditorForm styleEditor = new StyleEditorForm(_dispCol.Style);
			styleEditor.Text = C1Localizer.GetString("Column Style") + "(" + _dispCol.ToString() + ")";	

			if (styleEditor.ShowDialog() == DialogResult.OK)
			{
				_dispCol.Style._consumeAttrs(styleEditor.Style, styleEditor.Style.m_style.GetMask());
				_relatedDesigner.OnChanged();
				((System.Windows.Forms.Control)_grid).Invalidate();
			}
							
			styleEditor.Dispose();
		}

		[Editor(typeof(C1.Win.C1TrueDBGrid.Design.GaldaZoMaskUITypeEditor), typeof(UITypeEditor))]
		public string InputMask
		{
			get
			{
				return _dispCol.DataColumn.EditMask;
			}
			set
			{
				GetProperty(_dispCol.DataColumn, "EditMask").SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}

		public AggregateEnum Aggregate
		{
			get
			{
				return _dispCol.DataColumn.Aggregate;
			}
			set 
			{ 
				GetProperty(_dispCol.DataColumn, "Aggregate").SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}

		public void ValueItems()
		{
			C1.Win.C1TrueDBGrid.Design.UIEditors.ValueItemsForm vif = new C1.Win.C1TrueDBGrid.Design.UIEditors.ValueItemsForm();
			
			// The form is loaded from the column's ValueItems and written back with
			// GetObjectValues only after OK; Cancel skips the write-back.
			vif.SetObjectValues(_dispCol.DataColumn.ValueItems);
			vif.Text = C1Localizer.GetString("Value Items") + " (" + _dispCol.ToString() + ")";

			if(vif.ShowDialog() == DialogResult.OK)
			{
				vif.GetObjectValues(_dispCol.DataColumn.ValueItems);	
				_relatedDesigner.OnChanged();
			}		
		}

		public bool Visible
		{
			get
			{
				return _dispCol.Visible;
			}
			set 
			{ 
				// Visible is a display-column property, so this setter writes to _dispCol itself.
				GetProperty(_dispCol, "Visible").SetValue(_dispCol, value);
				_relatedDesigner.OnChanged();
			}
		}

		public bool KeepVisible
		{
			get
			{
				// Visible when Grouped maps to ColumnVisible on the data column's GroupInfo, not
				// to the display column.
				return _dispCol.DataColumn.GroupInfo.ColumnVisible;
			}
			set 
			{ 
				GetProperty(_dispCol.DataColumn.GroupInfo, "ColumnVisible").SetValue(_dispCol.DataColumn.GroupInfo, value);
				_relatedDesigner.OnChanged();
			}
		}

		public bool EnableDateTimePicker
		{
			get
			{
				return _dispCol.DataColumn.EnableDateTimeEditor;
			}
			set 
			{ 
				GetProperty(_dispCol.DataColumn, "EnableDateTimeEditor").SetValue(_dispCol.DataColumn, value);
				_relatedDesigner.OnChanged();
			}
		}

		/// <summary>
		/// The third argument of each item is its category, and items that share a category are
		/// shown together in the panel.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionHeaderItem(C1Localizer.GetString("Column Tasks")));
			// The Editor attribute on SelectedColumn makes this item a drop-down list of the
			// view's columns.
			items.Add(new DesignerActionPropertyItem("SelectedColumn", C1Localizer.GetString("Select Column"), "Caption"));
			items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Column Caption"), "Caption"));
			items.Add(new DesignerActionPropertyItem("DataField", C1Localizer.GetString("Data Field"), "Caption"));
			items.Add(new DesignerActionPropertyItem("InputMask", C1Localizer.GetString("Input Mask"), "Input"));
			items.Add(new DesignerActionPropertyItem("Aggregate", C1Localizer.GetString("Aggregate"), "Input"));

			items.Add(new DesignerActionPropertyItem("Visible", C1Localizer.GetString("Visible"), "Visible"));
			items.Add(new DesignerActionPropertyItem("KeepVisible", C1Localizer.GetString("Visible when Grouped"), "Visible"));
			items.Add(new DesignerActionPropertyItem("EnableDateTimePicker", C1Localizer.GetString("Edit using DateTimePicker"), "Visible"));
			items.Add(new DesignerActionMethodItem(this, "HeadingStyle", C1Localizer.GetString("Caption Style..."), "Style"));
			items.Add(new DesignerActionMethodItem(this, "ColumnStyle", C1Localizer.GetString("Column Style..."), "Style"));
			items.Add(new DesignerActionMethodItem(this, "ValueItems", C1Localizer.GetString("Value Items..."), "Style"));
			// GroupByTasks is offered only while the grid's DataView is GroupBy; both GroupByTasks
			// and GridTasks are invoked by name on this list.
			if(_grid.DataView == DataViewEnum.GroupBy)
				items.Add(new DesignerActionMethodItem(this, "GroupByTasks", C1Localizer.GetString("GroupBy Tasks"), "DesignTask"));
			items.Add(new DesignerActionMethodItem(this, "GridTasks", C1Localizer.GetString("C1TrueDBGrid Tasks"), "DesignTask"));

			return items;
		}
	}
	#endregion
}
