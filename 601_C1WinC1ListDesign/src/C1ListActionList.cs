/*
 * Supplies the list-level smart-tag panel for a C1List: data source, caption, flat style, visual
 * style and alternating rows, plus actions for column tasks and the column designer. Property
 * writes go through the base class's descriptor-based SetProperty. VisualStyle is the exception:
 * it reads and writes through a descriptor looked up on the action list's component. The
 * column-tasks action swaps this panel for a column-level one through the base class.
 */
using System.Text;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1List.Design
{
  class C1ListActionList : C1ListActionListBase
  {
    public C1ListActionList(C1ListDesigner designer, C1List grid)
      : base(designer, grid)
    {
    }

    /// <summary>
    /// Both accessors look the property up by name on the component the action list was created
    /// for, which is the C1List passed to the base constructor.
    /// </summary>
    public VisualStyle VisualStyle
    {
      get
      {
        PropertyDescriptor prop = TypeDescriptor.GetProperties(this.Component)["VisualStyle"];
        return (VisualStyle)prop.GetValue(this.Component);
      }
      set
      {
        PropertyDescriptor prop = TypeDescriptor.GetProperties(this.Component)["VisualStyle"];
        prop.SetValue(this.Component, value);
      }
    }

    public bool AlternatingRows
    {
      get
      {
        return _c1List.AlternatingRows;
      }
      set
      {
        SetProperty("AlternatingRows", value);
      }
    }

    /// <summary>
    /// IListSource's attributes give this property the standard data source picker in the panel.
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

    public string Caption
    {
      get
      {
        return _c1List.Caption;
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
        return _c1List.FlatStyle;
      }
      set
      {
        SetProperty("FlatStyle", value);
      }
    }

    /// <summary>
    /// Opens the designer's column editor; the null checks make it do nothing when either reference
    /// is missing.
    /// </summary>
    public void EditColumns()
    {
      if (_designer != null && _c1List != null)
      {
        _designer.EditColumns();
      }
    }
    
    /// <summary>
    /// Overrides the <see cref="M:DesignerActionList.GetSortedActionItems">DesignerActionList.GetSortedActionItems</see> method.
    /// </summary>
    /// <returns>The <see cref="T:System.ComponentModel.Design.DesignerActionItemCollection">DesignerActionItemCollection</see> that contains the items in this list.</returns>
    public override DesignerActionItemCollection GetSortedActionItems()
    {
      // Category strings group the items in the panel: Data, Presentation and Enable, then the two
      // action items.
      DesignerActionItemCollection items = new DesignerActionItemCollection();

      // General
      items.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data"));
      items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Caption"), "Presentation"));
      items.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("Appearance"), "Presentation"));
      items.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"), "Presentation"));
      items.Add(new DesignerActionPropertyItem("AlternatingRows", C1Localizer.GetString("Enable Alternating Rows"), "Enable"));

      // Columns
      if (_c1List.Columns.Count > 0)
        items.Add(new DesignerActionMethodItem(this, "ColumnTasks", C1Localizer.GetString("Column Tasks"), "DesignTask"));
      // Bound by name to EditColumns.
      items.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."), "Designer"));

      return items;
    }
  }
}
