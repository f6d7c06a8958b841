/*
 * Builds the design-time smart-tag panel for one display column of a C1List. It lets the user
 * switch columns, edit the caption, data field and visibility, and open the heading and column
 * style dialogs. Edits go through property descriptors or style copies and are followed by the
 * designer's OnChanged call. The C1List Tasks item goes back to the list-level panel through the
 * inherited GridTasks.
 */
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Design;
using C1.Util.Localization;
using System.Drawing.Design;

namespace C1.Win.C1List.Design
{
	class C1ColumnActionList : C1ListActionListBase
	{
		/// <summary>
		/// The column the panel edits; SelectedColumn replaces it.
		/// </summary>
		protected C1DisplayColumn _dispCol;
		public C1ColumnActionList(C1ListDesigner relatedDesigner, C1List grid, C1DisplayColumn dc) : base (relatedDesigner, grid)
		{
			if (dc == null)
				MessageBox.Show("Null DisplayColumn");
			_dispCol = dc;
		}
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get
			{
				return _c1List.DataSource;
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
				// Showing the action UI again makes the panel read every property for the newly
				// chosen column. Picking the same column does nothing.
				if (_dispCol != value)
				{
					_dispCol = value;
					_designer._designerActionUISvc.ShowUI(_c1List);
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
				// Caption and DataField belong to the underlying data column rather than the
				// display column, so the descriptor is looked up on DataColumn.
				PropertyDescriptor prop = GetProperty(_dispCol.DataColumn, "Caption");
				prop.SetValue(_dispCol.DataColumn, value);
				_designer.OnChanged();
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
				PropertyDescriptor prop = GetProperty(_dispCol.DataColumn, "DataField");
				prop.SetValue(_dispCol.DataColumn, value);
				_designer.OnChanged();
			}
		}
		public void HeadingStyle()
		{
			StyleEditorForm frmStyle = new StyleEditorForm(_dispCol.HeadingStyle);
			frmStyle.Text = C1Localizer.GetString("Caption Style") + "(" + _dispCol.ToString() + ")";
			// The style is copied into the column only when the dialog returns OK. Then the
			// designer is told of the change, and the list repaints so the change shows.
			if (frmStyle.ShowDialog() == DialogResult.OK)
			{
				_dispCol.HeadingStyle.CopyFrom(frmStyle.Style);
				_designer.OnChanged();
				_c1List.Invalidate();
			}
		}
		public void ColumnStyle()
		{
			StyleEditorForm frmStyle = new StyleEditorForm(_dispCol.Style);
			frmStyle.Text = C1Localizer.GetString("Column Style") + "(" + _dispCol.ToString() + ")";
			if (frmStyle.ShowDialog() == DialogResult.OK)
			{
				_dispCol.Style.CopyFrom(frmStyle.Style);
				_designer.OnChanged();
				_c1List.Invalidate();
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
				PropertyDescriptor prop = GetProperty(_dispCol, "Visible");
				prop.SetValue(_dispCol, value);
				_designer.OnChanged();
			}
		}

		/// <summary>
		/// Items are grouped by their last argument: the column picker, caption and data field
		/// share the Caption group, and both style dialogs share Style.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection c = new DesignerActionItemCollection();
			c.Add(new DesignerActionHeaderItem(C1Localizer.GetString("Column Tasks")));
			c.Add(new DesignerActionPropertyItem("SelectedColumn", C1Localizer.GetString("Select Column"), "Caption"));
			c.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Column Caption"), "Caption"));
			c.Add(new DesignerActionPropertyItem("DataField", C1Localizer.GetString("Data Field"), "Caption"));
			c.Add(new DesignerActionPropertyItem("Visible", C1Localizer.GetString("Visible"), "Visible"));
			c.Add(new DesignerActionMethodItem(this, "HeadingStyle", C1Localizer.GetString("Caption Style..."), "Style"));
			c.Add(new DesignerActionMethodItem(this, "ColumnStyle", C1Localizer.GetString("Column Style..."), "Style"));
			c.Add(new DesignerActionMethodItem(this, "GridTasks", C1Localizer.GetString("C1List Tasks"), "DesignTask"));

			return c;
		}
	}
}
