/*
 * Supplies the smart-tag panel that edits one display column of a C1List at design time, plus a
 * drop-down editor for picking which column that panel targets. The panel's properties read from
 * the held display column and write through property descriptors. Caption and DataField then ask
 * the list designer to report the list as changed. The two style actions open a style editor and
 * copy the result back only on OK. Picking another column swaps the held column and re-shows the
 * panel, and the last action swaps the whole panel back to list-level tasks through the base
 * class.
 */
using System;
using System.Text;

using System.ComponentModel;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Util.Localization;
using System.Windows.Forms;

namespace C1.Win.C1List.Design
{
  /// <summary>
  /// Provides a UITypeEditor to select a column in a C1List.
  /// </summary>
  public class SelectColumnActionUITypeEditor : UITypeEditor
  {
    /// <summary>
    /// Set on each EditValue call so the list box's Click handler can close the drop-down it was
    /// shown in.
    /// </summary>
    private IWindowsFormsEditorService edSvc;

    public SelectColumnActionUITypeEditor()
      : base()
    {
    }

    /// <summary>
    /// A drop-down is offered only when the editor is invoked for an actual instance; otherwise the
    /// base edit style applies.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance != null)
      {
        return UITypeEditorEditStyle.DropDown;
      }

      return base.GetEditStyle(context);
    }

    /// <summary>
    /// A single click is taken as the choice: closing the drop-down makes the DropDownControl call
    /// in EditValue return.
    /// </summary>
    public void OnListBoxClick(object sender, EventArgs e)
    {
      edSvc.CloseDropDown();
    }

    /// <summary>
    /// Lists every column of the current column's owning view by its ToString text, preselects the
    /// current one, and maps the clicked row back to the column at the same index. Example: with
    /// columns A, B, C and B current, row 1 is preselected; clicking C returns columns[2]. Any
    /// exception, including one raised when value is not a display column, is swallowed and the
    /// incoming value is returned unchanged.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (context != null && context.Instance != null && provider != null)
      {
        try
        {
          C1DisplayColumn currentDC = value as C1DisplayColumn;
          edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
          if (edSvc != null)
          {
            ListBox lb = new ListBox();
            lb.IntegralHeight = false;
            lb.Click += new EventHandler(OnListBoxClick);
            lb.BorderStyle = BorderStyle.None;
            lb.Dock = DockStyle.Fill;

            int selIndex = -1;
            // Columns come from the view that owns the current column, so the drop-down offers
            // only that column and its siblings.
            C1.Win.C1List.ListBase.View view = currentDC.m_owner;
            var columns = view.m_columns;
            int count = columns.Count;
            for (int i = 0; i < count; i++)
            {
              lb.Items.Add(columns[i].ToString());
              if (columns[i] == currentDC)
                selIndex = i;
            }

            if (selIndex > -1)
              lb.SelectedIndex = selIndex;

            // Blocks until the drop-down closes, either through the click handler or because the
            // user dismisses it.
            edSvc.DropDownControl(lb);

            object sel = lb.SelectedItem;
            // No selected row means no choice was made, so the old value is kept.
            if (sel == null)
              return value;
            
            int index = lb.SelectedIndex;

            // Row indices match column indices because rows were added in column order.
            return columns[index];
          }
        }
        catch { }
      }

      return value;
    }
  }

    /// <summary>
    /// Column-level action list; the column it edits is held in _dispCol and can be swapped through
    /// SelectedColumn without rebuilding the list.
    /// </summary>
    class C1ColumnActionList : C1ListActionListBase
    {
      protected C1DisplayColumn _dispCol = null;

      public C1ColumnActionList(C1ListDesigner relatedDesigner, C1List grid, C1DisplayColumn dc)
        : base(relatedDesigner, grid)
      {
        if (dc == null)
          MessageBox.Show("Null DisplayColumn");
        
        _dispCol = dc;
      }


      /// <summary>
      /// Borrows the attributes of IListSource so the panel shows the standard data source picker
      /// for this property.
      /// </summary>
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
          // Re-showing the panel makes it re-read every item against the newly chosen column; an
          // unchanged value skips that.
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
          // get property 
          PropertyDescriptor prop = GetProperty(_dispCol.DataColumn, "Caption");

          // set value
          prop.SetValue(_dispCol.DataColumn, value);
          // The data column is not the designed component, so the designer is asked to report the
          // list itself as changed.
          _designer.OnChanged();
        }
      }

      /// <summary>
      /// Uses the framework's data-member field editor, which offers the fields of the bound data
      /// source.
      /// </summary>
      [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
      public string DataField
      {
        get
        {
          return _dispCol.DataColumn.DataField;
        }
        set
        {
          // get property 
          PropertyDescriptor prop = GetProperty(_dispCol.DataColumn, "DataField");

          // set value
          prop.SetValue(_dispCol.DataColumn, value);
          // Same explicit change report as for Caption.
          _designer.OnChanged();
        }
      }

      /// <summary>
      /// Edits the column's heading style; only an OK result copies the form's style back, reports
      /// the change and repaints the list so the new heading shows at once.
      /// </summary>
      public void HeadingStyle()
      {
        // Caption style
        StyleEditorForm form = new StyleEditorForm(_dispCol.HeadingStyle);
        form.Text = C1Localizer.GetString("Caption Style") + "(" + _dispCol.ToString() + ")";
        DialogResult result = form.ShowDialog();
        if (result == DialogResult.OK)
        {
          _dispCol.HeadingStyle.CopyFrom(form.Style);
          _designer.OnChanged();
          _c1List.Invalidate();
        }
      }

      /// <summary>
      /// Same flow as HeadingStyle, applied to the column's cell style.
      /// </summary>
      public void ColumnStyle()
      {
        // Column style
        StyleEditorForm form = new StyleEditorForm(_dispCol.Style);
        form.Text = C1Localizer.GetString("Column Style") + "(" + _dispCol.ToString() + ")";

        DialogResult result = form.ShowDialog();
        if (result == DialogResult.OK)
        {
          _dispCol.Style.CopyFrom(form.Style);
          _designer.OnChanged();
          _c1List.Invalidate();
        }
      }

      /// <summary>
      /// Visibility is set on the display column itself, unlike Caption and DataField, which are
      /// set on its data column.
      /// </summary>
      public bool Visible
      {
        get
        {
          return _dispCol.Visible;
        }
        set
        {

          // get property 
          PropertyDescriptor prop = GetProperty(_dispCol, "Visible");

          // set value
          prop.SetValue(_dispCol, value);
          _designer.OnChanged();
        }
      }

      /// <summary>
      /// Overrides the <see cref="M:DesignerActionList.GetSortedActionItems">DesignerActionList.GetSortedActionItems</see> method.
      /// </summary>
      /// <returns>The <see cref="T:System.ComponentModel.Design.DesignerActionItemCollection">DesignerActionItemCollection</see> that contains the items in this list.</returns>
      public override DesignerActionItemCollection GetSortedActionItems()
      {
        // Items sharing a category string are grouped in the panel, so the column picker, caption
        // and data field sit together. The method items bind by name to HeadingStyle, ColumnStyle
        // and the base class's GridTasks.
        DesignerActionItemCollection items = new DesignerActionItemCollection();

        items.Add(new DesignerActionHeaderItem(C1Localizer.GetString("Column Tasks")));

        // General
        items.Add(new DesignerActionPropertyItem("SelectedColumn", C1Localizer.GetString("Select Column"), "Caption"));
        items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Column Caption"), "Caption"));
        items.Add(new DesignerActionPropertyItem("DataField", C1Localizer.GetString("Data Field"), "Caption"));
        items.Add(new DesignerActionPropertyItem("Visible", C1Localizer.GetString("Visible"), "Visible"));
        items.Add(new DesignerActionMethodItem(this, "HeadingStyle", C1Localizer.GetString("Caption Style..."), "Style"));
        items.Add(new DesignerActionMethodItem(this, "ColumnStyle", C1Localizer.GetString("Column Style..."), "Style"));
        // Switches the panel back to the list-level tasks.
        items.Add(new DesignerActionMethodItem(this, "GridTasks", C1Localizer.GetString("C1List Tasks"), "DesignTask"));
        return items;
      }
    }
}
