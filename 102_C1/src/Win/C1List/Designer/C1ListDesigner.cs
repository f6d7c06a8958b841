/*
 * Builds the smart-tag panels for a C1List at design time: a grid-level list of properties and
 * commands, and a column-level list for one display column, both derived from a base that holds
 * the list and its designer. ColumnTasks and GridTasks switch between them by clearing the
 * designer's action lists, adding the other kind and showing the panel again. Property setters go
 * through PropertyDescriptor, and column edits call the designer's OnChanged so the host records
 * the change. A drop-down editor lets the column panel pick another display column from the same
 * view.
 */
namespace C1.Win.C1List.Designer
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using System.Drawing.Design;

  using C1.Util.Localization;

  #region ** class C1ListActionListBase

  /// <summary>
  /// Base for C1ListActionList and C1ColumnActionList.
  /// </summary>
  internal class C1ListActionListBase : DesignerActionList 
  {
    /// <summary>
    /// Both fields are set once by the constructor; the list is also the component passed to the
    /// base DesignerActionList.
    /// </summary>
    protected C1List _c1List;
    protected internal C1ListDesigner _designer;

    public C1ListActionListBase(C1ListDesigner relatedDesigner, C1List grid)
      : base (grid)
    {
      _designer = relatedDesigner;
      _c1List = grid;
      // AutoShow asks the designer-action service to open the panel by itself when this list is
      // created.
      AutoShow = true;
    }

    public void EditColumns()
    {
      if (_designer != null && _c1List != null)
        _designer.EditColumns();
    }

    /// <summary>
    /// Takes the display column at the current Col of the focused split, so Col must be a valid
    /// index there. The panel is hidden, its list replaced with a C1ColumnActionList, and the panel
    /// shown again so the new items are drawn.
    /// </summary>
    public void ColumnTasks()
    {
      _designer._designerActionUIService.HideUI(_c1List);
      C1DisplayColumn dc = _c1List.FocusedSplit.DisplayColumns[_c1List.Col];
      _designer.ActionLists.Clear();
      _designer.ActionLists.Add(new C1ColumnActionList(_designer, _c1List, dc));
      _designer._designerActionUIService.ShowUI(_c1List);
    }

    /// <summary>
    /// The reverse switch, back to a fresh C1ListActionList for the whole list.
    /// </summary>
    public void GridTasks()
    {
      _designer._designerActionUIService.HideUI(_c1List);
      _designer.ActionLists.Clear();
      _designer.ActionLists.Add(new C1ListActionList(_designer, _c1List));
      _designer._designerActionUIService.ShowUI(_c1List);
    }

    /// <summary>
    /// Returns null when the object has no property with that name.
    /// </summary>
    internal PropertyDescriptor GetProperty(object obj, string propname)
    {
      return TypeDescriptor.GetProperties(obj)[propname];
    }

    internal virtual void SetProperty(string propname, object val)
    {
      SetProperty(_c1List, propname, val);
    }

    /// <summary>
    /// Setting through the descriptor rather than the member lets the component change service see
    /// the edit.
    /// </summary>
    internal void SetProperty(object obj, string propname, object val)
    {
      GetProperty(obj, propname).SetValue(obj, val);
    }

  }

  #endregion

  #region ** class C1ListActionList

  /// <summary>
  /// Specifies a list of design-time actions for C1List.
  /// </summary>
  internal class C1ListActionList : C1ListActionListBase
  {
    public C1ListActionList(C1ListDesigner designer, C1List grid)
      : base(designer, grid)
    {
    }

    /// <summary>
    /// Read and written through its property descriptor on Component, which is the list passed to
    /// the base constructor.
    /// </summary>
    public VisualStyle VisualStyle
    {
      get
      {
        PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["VisualStyle"];
        return (VisualStyle)prop.GetValue(Component);
      }
      set
      {
        PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["VisualStyle"];
        prop.SetValue(Component, value);
      }
    }

    /// <summary>
    /// Getters read the list directly; only writes take the descriptor path through SetProperty.
    /// </summary>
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

    public void EditColumns()
    {
      if (_designer != null && _c1List != null)
        _designer.EditColumns();
    }

    /// <summary>
    /// Builds the grid panel. The Column Tasks link is offered only when the list has at least one
    /// column, since ColumnTasks looks up a display column by index.
    /// </summary>
    public override DesignerActionItemCollection GetSortedActionItems()
    {
      // Create a new DesignerActionItemCollection
      DesignerActionItemCollection items = new DesignerActionItemCollection();
      items.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data"));
      items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Caption"), "Presentation"));
      items.Add(new DesignerActionPropertyItem("FlatStyle", C1Localizer.GetString("Appearance"), "Presentation"));
      items.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"), "Presentation"));
      items.Add(new DesignerActionPropertyItem("AlternatingRows", C1Localizer.GetString("Enable Alternating Rows"), "Enable"));
      if (_c1List.Columns.Count > 0)
      {
        items.Add(new DesignerActionMethodItem(this, "ColumnTasks", C1Localizer.GetString("Column Tasks"), "DesignTask"));
      }
      items.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."), "Designer"));
      return items;
    }
  }
 
  #endregion

  #region ** class SelectColumnActionUITypeEditor

  // Provides editor for SelectedColumn in ColumnActionList
  public class SelectColumnActionUITypeEditor : System.Drawing.Design.UITypeEditor
  {
    /// <summary>
    /// Set in EditValue and used by OnListBoxClick, which closes the drop-down on any click in the
    /// list box.
    /// </summary>
    private IWindowsFormsEditorService edSvc;

    public SelectColumnActionUITypeEditor()
    {
    }

    /// <summary>
    /// A drop-down is offered only when the context has an instance; otherwise the base style
    /// applies.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
    {    //set the editor style
      if (context != null && context.Instance != null)
      {
        return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
      }
      return base.GetEditStyle(context);
    }

    public void OnListBoxClick(Object sender, EventArgs e)
    {
      edSvc.CloseDropDown(); 
    }

    /// <summary>
    /// Fills a borderless list box with the display columns of the current column's view,
    /// preselects the current one, and blocks in DropDownControl until a click closes it. For
    /// example, with three display columns and the second one current, sc becomes 1 and that row is
    /// preselected; picking the third row returns view.DCs[2]. With no selection, no editor
    /// service, or any exception inside the try, the original value is returned.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Check for a non-null context that has components
      if (context != null && context.Instance != null && provider != null)
      {
        try
        {
          C1DisplayColumn dc = value as C1DisplayColumn;
          edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
          if (edSvc != null)
          {
            // The C1ListBox
            ListBox lb = new ListBox ();
            lb.IntegralHeight = false;
            lb.Click += new EventHandler(OnListBoxClick);
            lb.BorderStyle = BorderStyle.None;
            lb.Dock = DockStyle.Fill;

            int sc = -1;
            ListBase.View view = dc.View;
            int numDispCols = view.DCs.Count;
            for (int i = 0; i < numDispCols; i++)
            {
              lb.Items.Add(view.DCs[i].ToString());
              if (view.DCs[i] == dc)
                sc = i;
            }
            if (sc > -1)
              lb.SelectedIndex = sc;
            edSvc.DropDownControl(lb);  // blocking

            object o = lb.SelectedItem;
            if (o == null)
              return value;
            return view.DCs[lb.SelectedIndex];
          }
        }
        catch
        {
        }
      }

      return value; 
    }
 
  }

  #endregion

  #region ** class C1ColumnActionList

  /// <summary>
  /// Specifies a list of design-time actions for the C1DisplayColumn.
  /// </summary>
  internal class C1ColumnActionList : C1ListActionListBase
  {
    /// <summary>
    /// The column the panel edits; SelectedColumn can replace it while the panel is open.
    /// </summary>
    protected C1DisplayColumn _dispCol;

    public C1ColumnActionList(C1ListDesigner relatedDesigner, C1List grid, C1DisplayColumn dc)
      : base(relatedDesigner, grid)
    {
      if (dc == null)
      {
        MessageBox.Show("Null DisplayColumn");
      }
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


    [EditorAttribute(typeof(SelectColumnActionUITypeEditor), typeof(UITypeEditor))]
    public C1DisplayColumn SelectedColumn
    {
      get
      {
        return _dispCol;
      }

      // ShowUI redraws the panel so the Caption, DataField and Visible rows show the newly chosen
      // column; choosing the same column does nothing.
      set
      {
        if (_dispCol != value)
        {
          _dispCol = value;
          _designer._designerActionUIService.ShowUI(_c1List);
        }
      }
    }

    /// <summary>
    /// Caption and DataField belong to the display column's data column, so reads and writes go
    /// through _dispCol.DataColumn, and each write then calls OnChanged.
    /// </summary>
    public string Caption
    {
      get
      {
        return _dispCol.DataColumn.Caption;
      }
      set
      {
        PropertyDescriptor prop =
          TypeDescriptor.GetProperties(_dispCol.DataColumn)["Caption"];
        prop.SetValue(_dispCol.DataColumn, value);
        _designer.OnChanged();
      }
    }

    /// <summary>
    /// The editor is named by a type string and is resolved from System.Design only when the panel
    /// needs it.
    /// </summary>
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public string DataField
    {
      get
      {
        return _dispCol.DataColumn.DataField;
      }
      set
      {
        PropertyDescriptor prop =
          TypeDescriptor.GetProperties(_dispCol.DataColumn)["DataField"];
        prop.SetValue(_dispCol.DataColumn, value);
        _designer.OnChanged();
      }
    }

    /// <summary>
    /// The style form opens on the heading style. On OK its Style is merged into the heading style,
    /// the change is reported, and the list is invalidated so it repaints; Cancel leaves the column
    /// untouched.
    /// </summary>
    public void HeadingStyle()
    {
      C1.Win.C1List.Design.StyleEditorForm sef = new C1.Win.C1List.Design.StyleEditorForm(_dispCol.HeadingStyle);
      sef.Text = C1Localizer.GetString("Caption Style") + "(" + _dispCol.ToString() + ")";
      if (sef.ShowDialog() == DialogResult.OK)
      {
        _dispCol.HeadingStyle.Merge(sef.Style);
        _designer.OnChanged();
        _c1List.Invalidate();
      }
    }

    /// <summary>
    /// Same flow as HeadingStyle, applied to the column's body style.
    /// </summary>
    public void ColumnStyle()
    {
      C1.Win.C1List.Design.StyleEditorForm sef = new C1.Win.C1List.Design.StyleEditorForm(_dispCol.Style);
      sef.Text = C1Localizer.GetString("Column Style") + "(" + _dispCol.ToString() + ")";
      if (sef.ShowDialog() == DialogResult.OK)
      {
        _dispCol.Style.Merge(sef.Style);
        _designer.OnChanged();
        _c1List.Invalidate();
      }
    }

    /// <summary>
    /// Visible is a property of the display column itself, unlike Caption and DataField.
    /// </summary>
    public bool Visible
    {
      get
      {
        return _dispCol.Visible;
      }
      set
      {
        PropertyDescriptor prop = TypeDescriptor.GetProperties(_dispCol)["Visible"];
        prop.SetValue(_dispCol, value);
        _designer.OnChanged();
      }
    }

    /// <summary>
    /// Items are grouped by their category strings; the last item switches the panel back to the
    /// grid-level tasks.
    /// </summary>
    public override DesignerActionItemCollection GetSortedActionItems()
    {
      // Create a new DesignerActionItemCollection
      DesignerActionItemCollection items = new DesignerActionItemCollection();
      items.Add(new DesignerActionHeaderItem(C1Localizer.GetString("Column Tasks")));
      items.Add(new DesignerActionPropertyItem("SelectedColumn", C1Localizer.GetString("Select Column"), "Caption"));
      items.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Column Caption"), "Caption"));
      items.Add(new DesignerActionPropertyItem("DataField", C1Localizer.GetString("Data Field"), "Caption"));
      items.Add(new DesignerActionPropertyItem("Visible", C1Localizer.GetString("Visible"), "Visible"));
      items.Add(new DesignerActionMethodItem(this, "HeadingStyle", C1Localizer.GetString("Caption Style..."), "Style"));
      items.Add(new DesignerActionMethodItem(this, "ColumnStyle", C1Localizer.GetString("Column Style..."), "Style"));
      items.Add(new DesignerActionMethodItem(this, "GridTasks", C1Localizer.GetString("C1List Tasks"), "DesignTask"));
      return items;
    }
  }
  #endregion
}
