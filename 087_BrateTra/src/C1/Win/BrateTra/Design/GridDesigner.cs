/*
 * Provides the design-time behavior for a BrateTraBase grid control: designer verbs, smart-tag
 * action lists, mouse routing on the design surface, and change notification so that edits made on
 * the surface are persisted. Initialize subscribes to the grid's column resize and drag events and
 * to host component events, then sets up an adorner with a column-highlight glyph; Dispose removes
 * these subscriptions and the adorner. The two nested action lists share the designer's single
 * ActionLists collection and replace each other in it to switch between grid-level and
 * column-level panels. Property edits from either panel go through a SetProperty helper that sets
 * the value through TypeDescriptor and then calls NotifyComponentChanged.
 */
namespace C1.Win.BrateTra.Design
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using System.Collections.Generic;
  using System.Windows.Forms.Design.Behavior;
  using System.Drawing;
  using System.Runtime.CompilerServices;
  using System.Drawing.Design;

  /// <summary>
  /// Designer attached to grid controls. Most members first cast Control to BrateTraBase and return
  /// early when the cast fails, so a non-grid component gets only the base ControlDesigner
  /// behavior.
  /// </summary>
  public class GridDesigner : ControlDesigner
  {
    #region Fields
    /// <summary>
    /// Fetched in Initialize. It is used for the ComponentAdded and ComponentChanged subscriptions
    /// and is also passed to the highlight glyph.
    /// </summary>
    private IComponentChangeService _changeSvc;
    private ISelectionService _selSvc;
    private BehaviorService _behaviorSvc;
    /// <summary>
    /// Holds the column-highlight glyph. It is added to the behavior service's adorners in
    /// InitBehaviorService and removed in Dispose.
    /// </summary>
    private Adorner _adorner;
    private ColumnHighlightBehavior selectionGlyph;
    /// <summary>
    /// Built on the first read of Verbs and cached for every later read.
    /// </summary>
    private DesignerVerbCollection _verbs;
    /// <summary>
    /// Cached list collection. ColumnTasks and GridTasks clear and refill this same instance to
    /// swap which panel the smart tag shows.
    /// </summary>
    private DesignerActionListCollection _actionLists;
    #endregion Fields

    #region Designer implementation
    /// <summary>
    /// Calls base.Initialize first so that Control refers to the component. Grid events are hooked
    /// only when the component is a BrateTraBase.
    /// </summary>
    public override void Initialize(IComponent component)
    {
      base.Initialize(component);
      var flexGrid = component as BrateTraBase;
      if (flexGrid != null)
      {
        // Resizing or dragging a column on the design surface changes the layout without going
        // through the property grid. Both handlers call NotifyComponentChanged so the host records
        // the change.
        flexGrid.AfterResizeColumn += new RowColEventHandler(_flex_AfterResizeColumn);
        flexGrid.AfterDragColumn += new DragRowColEventHandler(_flex_AfterDragColumn);
      }
      // This must run before InitBehaviorService, which hands the services fetched here to the
      // glyph.
      Initialize();
      InitBehaviorService();
    }
    /// <summary>
    /// Reads the host services into fields. ActionUIService is stored here because the action lists
    /// call its HideUI and ShowUI when they switch panels.
    /// </summary>
    private void Initialize()
    {
      _changeSvc = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
      _selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
      _behaviorSvc = GetService(typeof(BehaviorService)) as BehaviorService;
      ActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

      // ComponentAdded links newly added controls to columns by editor name. ComponentChanged
      // checks whether the grid's columns require the expression-editor reference.
      _changeSvc.ComponentAdded += OnComponentAdded;
      _changeSvc.ComponentChanged += OnComponentChanged;
    }
    private void InitBehaviorService()
    {
      // When there is no behavior service, no adorner or glyph is created, and Dispose then skips
      // the removal.
      if (_behaviorSvc != null)
      {
        _adorner = new Adorner();
        _behaviorSvc.Adorners.Add(_adorner);
        // The glyph receives this designer and the adorner as well as the three services, so it
        // can act through them.
        selectionGlyph = new ColumnHighlightBehavior(_behaviorSvc, _changeSvc, _selSvc, this, _adorner);
        _adorner.Glyphs.Add(selectionGlyph);
      }
    }
    /// <summary>
    /// Reverses the subscriptions made in Initialize before the base designer is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      var flexGrid = Control as BrateTraBase;
      if (flexGrid != null)
      {
        flexGrid.AfterResizeColumn -= _flex_AfterResizeColumn;
        flexGrid.AfterDragColumn -= _flex_AfterDragColumn;
      }

      // The fields are read into locals, and each service is checked for null, because Initialize
      // may not have obtained them.
      var behaviorSvc = _behaviorSvc;
      var adorner = _adorner;
      if (behaviorSvc != null)
      {
        if (behaviorSvc.Adorners != null)
          behaviorSvc.Adorners.Remove(adorner);
      }
      var changeSvc = _changeSvc;
      if (changeSvc != null)
      {
        changeSvc.ComponentAdded -= OnComponentAdded;
        changeSvc.ComponentChanged -= OnComponentChanged;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The custom verbs are created once and the base designer's verbs are appended after them.
    /// </summary>
    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (_verbs == null)
        {
          _verbs = new DesignerVerbCollection
            {
                new DesignerVerb(DesignStrings.StylesEllipsis, OnStyles_click),
                new DesignerVerb(DesignStrings.DesignerEllipsis,OnDesigner_click),
                new DesignerVerb(DesignStrings.LoadLayout,OnLoad_click),
                new DesignerVerb(DesignStrings.SaveLayout, OnSave_click),
                new DesignerVerb(DesignStrings.AboutFlexGrid, ShowAboutBox)
            };
          // Adding the base verbs last puts the five custom verbs first in the verb list.
          _verbs.AddRange(base.Verbs);
        }
        return _verbs;
      }
    }

    /// <summary>
    /// Starts with only the grid-level list. ColumnTasks and GridTasks later replace the contents
    /// of this cached collection.
    /// </summary>
    public override DesignerActionListCollection ActionLists
    {
      get
      {
        if (_actionLists == null)
        {
          _actionLists = new DesignerActionListCollection();
          _actionLists.Add(new GridDesignerActionList(this));
        }
        return _actionLists;
      }
    }
    #endregion Designer implementation

    #region Verbs event handler (5)
    /// <summary>
    /// Verb handlers. Each one forwards to the matching designer method or grid method.
    /// </summary>
    private void ShowAboutBox(object sender, EventArgs e)
    {
      var flexGrid = Control as BrateTraBase;
      if (flexGrid != null)
        flexGrid.ShowAboutBox();
    }
    private void OnStyles_click(object sender, EventArgs e)
    {
      EditStyles2();
    }
    private void OnDesigner_click(object sender, EventArgs e)
    {
      EditColumns2();
    }
    private void OnLoad_click(object sender, EventArgs e)
    {
      LoadLayout();
    }
    private void OnSave_click(object sender, EventArgs e)
    {
      SaveLayout();
    }

    /// <summary>
    /// Only components that are Controls can serve as column editors, so all other added components
    /// are ignored.
    /// </summary>
    private void OnComponentAdded(object sender, ComponentEventArgs e)
    {
      var c = e.Component as Control;
      if (c != null)
      {
        TryAssociateEditor(c);
      }
    }
    /// <summary>
    /// This fires for every component change in the host. Components that are not a BrateTra cast
    /// to null, and UpdateVisibilityOfLibImports returns at once for null.
    /// </summary>
    private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
    {
      UpdateVisibilityOfLibImports(e.Component as BrateTra);
    }
    /// <summary>
    /// Column resize and drag handlers. Neither one uses its event arguments.
    /// </summary>
    private void _flex_AfterResizeColumn(object sender, RowColEventArgs e)
    {
      NotifyComponentChanged();
    }
    private void _flex_AfterDragColumn(object sender, DragRowColEventArgs e)
    {
      NotifyComponentChanged();
    }
    #endregion Verbs event handler

    #region Associate named editor with editor control instance
    /// <summary>
    /// Searches the specified control, and set control's instance to corresponding column's Editor property.
    /// </summary>
    /// <param name="control">Control to be searched.</param>
    private void TryAssociateEditor(Control control)
    {
      // Runs once for each added control, so a column is linked only when the control carrying its
      // editor name is added.
      var flexGrid = Control as BrateTraBase;
      if (flexGrid == null)
      {
        return;
      }

      foreach (Column col in flexGrid.Cols)
      {
        // Only columns that have an EditorName and still no Editor are filled, so a column that is
        // already linked keeps its editor. The match is exact string equality: EditorName
        // "textBox1" matches only a control named "textBox1".
        if (col.EditorName != null && col.Editor == null)
        {
          if (col.EditorName == control.Name)
            col.Editor = control;
        }
      }
    }
    #endregion

    #region Check if inside flex can be dragged or down's bar can be changed
    /// <summary>
    /// The point arrives in screen coordinates and is converted to grid client coordinates before
    /// the grid hit test. When the control is not a grid, the result is None.
    /// </summary>
    private HitTestTypeEnum GetFlexHitTest(Point pt)
    {
      var flexGrid = Control as BrateTraBase;
      if (flexGrid != null)
      {
        pt = flexGrid.PointToClient(pt);
        return flexGrid.HitTest(pt).Type;
      }
      return HitTestTypeEnum.None;
    }
    /// <summary>
    /// Reports only the horizontal bar: the point must lie below ScrollableRectangle.Bottom and not
    /// beyond its Right edge. For example, with a scrollable rectangle 300 wide and 200 high,
    /// client point (150, 210) gives Horizontal, while (310, 210) beside the vertical bar gives
    /// None.
    /// </summary>
    private ScrollBars CanChangeScrollBar(Point pt)
    {
      var flexGrid = Control as BrateTraBase;
      if (flexGrid == null)
      {
        return ScrollBars.None;
      }
      // A grid with no scroll bars has no bar area to drag.
      if (flexGrid.ScrollBars == ScrollBars.None)
      {
        return ScrollBars.None;
      }
      var scrollableRec = flexGrid.ScrollableRectangle;
      pt = flexGrid.PointToClient(pt);

      if (pt.Y > scrollableRec.Bottom && pt.X <= scrollableRec.Right)
        return ScrollBars.Horizontal;

      return ScrollBars.None;
    }
    /// <summary>
    /// Returning true passes the mouse to the grid itself instead of the designer's select-and-move
    /// handling. This happens only while the grid is the selected component, so the first click
    /// still selects the grid normally.
    /// </summary>
    protected override bool GetHitTest(Point pt)
    {
      if (_selSvc == null)
        return base.GetHitTest(pt);
      if (!_selSvc.GetComponentSelected(Control))      // grid is not selected
        return base.GetHitTest(pt);

      // pt is still in screen coordinates here. Both helpers convert it themselves.
      var HitTestRes = GetFlexHitTest(pt);
      switch (HitTestRes)
      {
        // A point outside all cells is given to the grid only when it falls on the horizontal
        // scroll bar, so the bar can be scrolled at design time.
        case HitTestTypeEnum.None:
          {
            if (CanChangeScrollBar(pt) != ScrollBars.None)    // scrolls the scroll bar
              return true;
            break;
          }
        // Header and group-level hits are given to the grid, so column resize and drag work on the
        // surface and raise the events hooked in Initialize.
        case HitTestTypeEnum.ColumnHeader:
        case HitTestTypeEnum.GroupRowLevel:
        case HitTestTypeEnum.RowHeader:
          {
            return true;  // to enable capturing the mouse
          }
      }
      return base.GetHitTest(pt);
    }
    #endregion
    /// <summary>
    /// Set in Initialize from the host. The action lists use it to hide and reopen the smart-tag
    /// panel.
    /// </summary>
    public DesignerActionUIService ActionUIService { get; private set; }

    #region Render Design View
    /// <summary>
    /// The Style Editor UI.
    /// </summary>
    internal void EditStyles2()
    {
      // The change service is fetched from the grid's site here, not from the cached _changeSvc,
      // so an unsited grid exits before any dialog opens.
      var flexGrid = this.Control as BrateTraBase;
      if (flexGrid == null)
        return;
      ISite siteObj = flexGrid.Site;
      if (siteObj == null)
        return;
      IComponentChangeService changeSvc = (IComponentChangeService)siteObj.GetService(typeof(IComponentChangeService));
      if (changeSvc != null)
      {
        // Changing is raised before the dialog opens, so the host can capture the state before the
        // styles are edited.
        changeSvc.OnComponentChanging(flexGrid, null);
      }
      using (GridStyleEditorForm editorForm = new GridStyleEditorForm(flexGrid.Styles))
      {
        // OnComponentChanged is raised only when the dialog returns OK.
        if (editorForm.ShowDialog() == DialogResult.OK)
        {
          if (changeSvc != null)
          {
            changeSvc.OnComponentChanged(flexGrid, null, null, null);
          }
        }
      }
    }
    /// <summary>
    /// The Design Editor UI.
    /// </summary>
    internal void EditColumns2()
    {
      // Same Changing, dialog, Changed-on-OK sequence as EditStyles2. Here the form receives the
      // whole grid instead of only its Styles.
      var flexGrid = this.Control as BrateTraBase;
      if (flexGrid == null)
        return;
      ISite siteObj = flexGrid.Site;
      if (siteObj == null)
        return;
      IComponentChangeService changeSvc = (IComponentChangeService)siteObj.GetService(typeof(IComponentChangeService));
      if (changeSvc != null)
      {
        changeSvc.OnComponentChanging(flexGrid, null);
      }
      using (GridColumnEditorForm editorForm = new GridColumnEditorForm(flexGrid))
      {
        if (editorForm.ShowDialog() == DialogResult.OK)
        {
          if (changeSvc != null)
          {
            changeSvc.OnComponentChanged(flexGrid, null, null, null);
          }
        }
      }
    }
    /// <summary>
    /// The save layout UI.
    /// </summary>
    internal void SaveLayout()
    {
      // Writing a file does not modify the grid, so no change events are raised. A site is still
      // required, which limits this to design time.
      var flexGrid = this.Control as BrateTraBase;
      if (flexGrid == null)
        return;
      if (flexGrid.Site == null)
        return;
      using (SaveLoadContentForm saveLoadForm = new SaveLoadContentForm(true))
      {
        if (saveLoadForm.ShowDialog() == DialogResult.OK)
        {
          // Both the target path and the save options come from the form.
          flexGrid.WriteXml(saveLoadForm.FilePath, saveLoadForm.Options);
        }
      }
    }
    /// <summary>
    /// The load layout UI.
    /// </summary>
    internal void LoadLayout()
    {
      // ReadXml replaces grid content from the chosen file, so it is bracketed by Changing and
      // Changed like the other editors.
      var flexGrid = this.Control as BrateTraBase;
      if (flexGrid == null)
        return;
      ISite siteObj = flexGrid.Site;
      if (siteObj == null)
        return;
      IComponentChangeService changeSvc = (IComponentChangeService)siteObj.GetService(typeof(IComponentChangeService));
      if (changeSvc != null)
      {
        changeSvc.OnComponentChanging(flexGrid, null);
      }
      using (SaveLoadContentForm saveLoadForm = new SaveLoadContentForm(false))
      {
        if (saveLoadForm.ShowDialog() == DialogResult.OK)
        {
          flexGrid.ReadXml(saveLoadForm.FilePath, saveLoadForm.Options);
          if (changeSvc != null)
          {
            changeSvc.OnComponentChanged(flexGrid, null, null, null);
          }
        }
      }
    }
    /// <summary>
    /// Check the grid is editable.
    /// </summary>
    internal bool HasChangeService()
    {
      // Acts as the gate for action-list setters and style dialogs. It returns false when the
      // control is not a grid, the grid has no site, or the site offers no change service.
      var flexGrid = this.Control as BrateTraBase;
      if (flexGrid == null)
        return false;
      ISite siteObj = flexGrid.Site;
      if (siteObj == null)
        return false;
      IComponentChangeService changeSvc = (IComponentChangeService)siteObj.GetService(typeof(IComponentChangeService));
      return (changeSvc != null);
    }
    /// <summary>
    /// Sync design time content with runtime instance.
    /// </summary>
    internal void NotifyComponentChanged()
    {
      // Raises Changing and then Changed back to back with no member, which marks the whole grid
      // as changed so the designer persists its current state.
      var flexGrid = this.Control as BrateTraBase;
      if (flexGrid == null)
        return;
      ISite siteObj = flexGrid.Site;
      if (siteObj == null)
        return;
      IComponentChangeService changeSvc = (IComponentChangeService)siteObj.GetService(typeof(IComponentChangeService));
      if (changeSvc == null)
        return;

      // An exception from the host during notification is shown in a message box instead of
      // propagating into the caller, such as a grid event handler.
      try
      {
        changeSvc.OnComponentChanging(flexGrid, null);
        changeSvc.OnComponentChanged(flexGrid, null, null, null);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Microsoft Visual Studio");
      }
    }
    /// <summary>
    /// Uses the DTE automation object to find the project of the active document, and adds a
    /// reference to the assembly named by assemName only when no existing reference has that name.
    /// Every failure, including a project whose Object is not a VSProject, ends in the empty catch,
    /// so the method then does nothing.
    /// </summary>
    private void OpenReferenceToExpressionEditor()
    {
      try
      {
        EnvDTE.DTE dte = (EnvDTE.DTE)GetService(typeof(EnvDTE.DTE));
        if (dte == null) { return; }

        EnvDTE.Project project = dte.ActiveDocument?.ProjectItem?.ContainingProject;
        if (project == null) { return; }

        var vsProj = (VSLangProj.VSProject)project.Object;
        if (vsProj == null) { return; }

        string assemName = "C1.Win.ExpressionEditor.4.8";

        // check existing reference first
        bool isRefed = false;
        // References are compared by Name only, with exact string equality.
        foreach (VSLangProj.Reference r in vsProj.References)
        {
          if (r.Name == assemName)
          {
            isRefed = true;
            break;
          }
        }

        if (!isRefed)
        {
          Type t = null;
          AssemblyTypeLoader trs = new AssemblyTypeLoader(assemName);
          if (trs != null)
          {
            // When the loader does not expose the named type, the method returns without adding a
            // reference.
            if (trs.RefTypes.ContainsKey("C1.Win.ExpressionEditor.C1ExpressionEditor"))
              t = trs.RefTypes["C1.Win.ExpressionEditor.C1ExpressionEditor"];
            else
              return;
          }
          if (t == null)
            return;

          var asm = System.Reflection.Assembly.GetAssembly(t);
          if (asm == null)
            return;

          // CodeBase is a file URI. LocalPath turns it into a file system path, which
          // References.Add accepts.
          var location = new Uri(asm.CodeBase).LocalPath;
          vsProj.References.Add(location);
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Triggers the reference check only when at least one column uses expressions. Because this
    /// runs on every component change, the loop stops at the first matching column.
    /// </summary>
    private void UpdateVisibilityOfLibImports(BrateTra flex)
    {
      if (flex == null)
        return;

      // start with the assumption that no imports are needed (save some time)
      bool needReference = false;
      foreach (Column col in flex.Cols)
      {
        // A column counts when it either allows expression editing or already has a non-empty
        // Expression.
        if (col.AllowExpressionEditing || !string.IsNullOrEmpty(col.Expression))
        {
          needReference = true;
          break;
        }
      }

      if (needReference)
      {
       OpenReferenceToExpressionEditor();
      }
    }
    #endregion
    #region For ActionList

    /// <summary>
    /// Smart-tag panel for one column, created by GridDesignerActionList.ColumnTasks. The base is
    /// built from the grid control, so Component is the grid while most properties read and write
    /// _col.
    /// </summary>
    internal class ColumnActionList : DesignerActionList
    {
      #region Fields
      private GridDesigner _designer;
      private BrateTraBase _flex;
      private DesignerActionItemCollection _actions;
      private Column _col;
      #endregion Fields

      #region Constructors (1)
      public ColumnActionList(GridDesigner owner, Column col)
          : base(owner.Control)
      {
        this._designer = owner;
        // Component is owner.Control. _flex is therefore null only when that control is not a
        // BrateTraBase.
        this._flex = this.Component as BrateTraBase;
        this._col = col;

        // Makes the panel open automatically when it is added to the designer's lists.
        AutoShow = true;
      }
      #endregion Constructors

      #region Overridden Methods (1)
      /// <summary>
      /// Built once and cached. Each property item name must match a public property of this class,
      /// and each method item name must match a public method, because the designer binds to them
      /// by name.
      /// </summary>
      public override DesignerActionItemCollection GetSortedActionItems()
      {
        if (_actions == null)
        {
          // Add a status information
          _actions = new DesignerActionItemCollection();

          #region Main Panel
          // Main Panel (Data - Caption, DataField, DataType
          _actions.Add(new DesignerActionPropertyItem("Caption", DesignStrings.ColumnCaption, "Caption"));
          _actions.Add(new DesignerActionPropertyItem("DataField", DesignStrings.DataField, "Data"));
          _actions.Add(new DesignerActionPropertyItem("DataType", DesignStrings.DataType, "Data"));

          // Main Panel (Input - EditMask, FormatString, ComboList
          _actions.Add(new DesignerActionPropertyItem("EditMask", DesignStrings.EditMask, "Input"));
          _actions.Add(new DesignerActionPropertyItem("Format", DesignStrings.FormatString, "Input"));
          _actions.Add(new DesignerActionPropertyItem("ComboList", DesignStrings.ComboList, "Input"));

          // Main Panel (Behavior)
          _actions.Add(new DesignerActionPropertyItem("AllowSorting", DesignStrings.AllowSorting, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowEditing", DesignStrings.AllowEditing, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowResizing", DesignStrings.AllowResizing, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowDragging", DesignStrings.AllowDragging, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowMerging", DesignStrings.AllowMerging, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowFiltering", DesignStrings.AllowFiltering, "Behavior"));

          // Main Panel (Visible)
          _actions.Add(new DesignerActionPropertyItem("Visible", DesignStrings.Visible, "Visible"));
          #endregion Main Panel

          #region Miscellaneous Tasks Panel
          // Miscellaneous Panel(Header Style). 
          _actions.Add(new DesignerActionMethodItem(this, "HeaderStyle", DesignStrings.CaptionStyleEllipsis, "Style"));
          _actions.Add(new DesignerActionMethodItem(this, "ColumnStyle", DesignStrings.ColumnStyleEllipsis, "Style"));

          // Miscellaneous Panel(Grid Taks)
          _actions.Add(new DesignerActionMethodItem(this, "GridTasks", DesignStrings.FlexGridTasks, "DesignTask"));
          #endregion Miscellaneous Tasks Panel

          if (_col != null)
          {
            // Inserted at index 0 so the header sits above all items, for example "Column 3:" for
            // a column whose Index is 3.
            _actions.Insert(0, new DesignerActionHeaderItem(String.Format("Column {0}:", _col.Index)));
          }
        }

        return _actions;
      }
      #endregion Methods

      #region Main Panel
      /// <summary>
      /// Text to display.
      /// </summary>
      public string Caption
      {
        get
        {
          // With no column, the getters return neutral values: empty strings, false,
          // typeof(object) or None.
          if (_col == null)
            return string.Empty;
          return _col.Caption;
        }
        set
        {
          // CallerMemberName supplies "Caption", so SetProperty writes the column's Caption
          // property.
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Data Source
      /// </summary>
      [AttributeProvider(typeof(IListSource))]
      public object DataSource
      {
        get
        {
          if (_flex == null)
            return null;
          return _flex.DataSource;
        }
        set
        {
          // Here the target is the grid, so the caller name "DataSource" is written to the grid's
          // property.
          SetProperty(_flex, value);
        }
      }
      /// <summary>
      /// The field or property to bind.
      /// </summary>
      [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
      public string DataField
      {
        get
        {
          return _col.Name;
        }
        set
        {
          // The name "Name" is passed explicitly because this panel property is called DataField
          // while the column property it edits is Name.
          SetProperty(_col, value, "Name");
        }
      }
      #endregion Main Panel

      #region Miscellaneous Tasks Panel
      /// <summary>
      /// UI to style the column headers.
      /// </summary>
      public void HeaderStyle()
      {
        // Exits without a column or without a change service. On OK, the dialog's style is merged
        // into the column's header style, the change is reported, and the grid is repainted.
        if (_col == null)
          return;
        if (!_designer.HasChangeService())
          return;
        using (StyleEditorForm editorForm = new StyleEditorForm(_col.StyleFixedNew))
        {
          editorForm.Text = DesignStrings.CaptionStyle;
          if (editorForm.ShowDialog() == DialogResult.OK)
          {
            // MergeWith applies the edited style to the column's existing StyleFixedNew object.
            _col.StyleFixedNew.MergeWith(editorForm.Style);
            _designer.NotifyComponentChanged();
            // Repaints the design surface so the new style shows at once.
            _flex.Invalidate();
          }
        }
      }
      /// <summary>
      /// UI to style the column.
      /// </summary>
      public void ColumnStyle()
      {
        // Same flow as HeaderStyle, but it works on the column's StyleNew.
        if (_col == null)
          return;
        if (!_designer.HasChangeService())
          return;
        var editorForm = new StyleEditorForm(_col.StyleNew);
        editorForm.Text = DesignStrings.ColumnStyle;
        if (editorForm.ShowDialog() == DialogResult.OK)
        {
          _col.StyleNew.MergeWith(editorForm.Style);
          _designer.NotifyComponentChanged();
          _flex.Invalidate();
        }
      }
      #endregion Miscellaneous Tasks Panel

      #region Miscellaneous Panel
      /// <summary>
      /// Specifies the data type of the value that the column is to store.
      /// </summary>
      [TypeConverter(typeof(GridDataTypeConverter))]
      [DefaultValue(null)]
      public Type DataType
      {
        get
        {
          // Falls back to typeof(object) when no column is bound.
          if (_col == null)
            return typeof(object);
          return _col.DataType;
        }
        set
        {
          SetProperty(_col, value);
        }
      }

      /// <summary>
      /// Input mask for editing cells as in column (e.g. 99/99/99;0;_ for dates)
      /// </summary>
      [Editor(typeof(EditMaskUITypeEditor), typeof(UITypeEditor))]
      public string EditMask
      {
        get
        {
          if (_col == null)
            return "";
          return _col.EditMask;
        }
        set
        {
          SetProperty(_col, value);
        }
      }

      /// <summary>
      /// Format string for displaying values in the column (.NET format strings)
      /// </summary>
      [Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor))]
      public string Format
      {
        get
        {
          if (_col == null)
            return "";
          return _col.Format;
        }
        set
        {
          SetProperty(_col, value);
        }
      }

      /// <summary>
      /// A tab-separated string containing the list of items that can be displayed in a combo cell.
      /// </summary>
      [Editor(typeof(ComboListUITypeEditor), typeof(UITypeEditor))]
      public string ComboList
      {
        get
        {
          if (_col == null)
            return "";
          return _col.ComboList;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Whether the column is visible.
      /// </summary>
      public bool Visible
      {
        get
        {
          // Reads false when there is no column, which also covers the null check before reading
          // the flag.
          return _col != null && _col.Visible;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Enable sorting for the column.
      /// </summary>
      public bool AllowSorting
      {
        get
        {
          return _col != null && _col.AllowSorting;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Enable editing for the column.
      /// </summary>
      public bool AllowEditing
      {
        get
        {
          return _col != null && _col.AllowEditing;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Enable user to resize the column.
      /// </summary>
      public bool AllowResizing
      {
        get
        {
          return _col != null && _col.AllowResizing;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Enable user to drag the column to another location.
      /// </summary>
      public bool AllowDragging
      {
        get
        {
          return _col != null && _col.AllowDragging;
        }
        set
        {
          SetProperty(_col, value);
        }
      }

      /// <summary>
      /// Enable the column be merged.
      /// </summary>
      public bool AllowMerging
      {
        get
        {
          return _col != null && _col.AllowMerging;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      /// <summary>
      /// Enable filtering the column by the user.
      /// </summary>
      public AllowFiltering AllowFiltering
      {
        get
        {
          // Without a column, filtering reads as None.
          if (_col == null)
            return C1.Win.BrateTra.AllowFiltering.None;
          return _col.AllowFiltering;
        }
        set
        {
          SetProperty(_col, value);
        }
      }
      #endregion Miscellaneous Panel

      /// <summary>
      /// Navigates to Grid Task panel.
      /// </summary>
      public void GridTasks()
      {
        // Hides the panel, replaces the shared list collection with a fresh grid-level list, and
        // reopens it. Because the old ColumnActionList is discarded, its cached items are rebuilt
        // the next time it is shown.
        if (_flex == null)
          return;
        this._designer.ActionUIService.HideUI(_flex);
        this._designer.ActionLists.Clear();
        this._designer.ActionLists.Add(new GridDesigner.GridDesignerActionList(this._designer));
        this._designer.ActionUIService.ShowUI(_flex);
      }

      /// <summary>
      /// Looks up the property called propertyName on instance through TypeDescriptor and sets it,
      /// then reports the change. It does nothing without a change service or when no such property
      /// exists, and any exception is swallowed, which also skips the notification. For example,
      /// the Visible setter passes "Visible" and sets _col.Visible.
      /// </summary>
      protected void SetProperty(object instance, object value, [CallerMemberName] string propertyName = "")
      {
        if (!_designer.HasChangeService())
          return;
        try
        {
          var properties = TypeDescriptor.GetProperties(instance);
          PropertyDescriptor prop = properties[propertyName];

          if (prop == null)
            return;

          prop.SetValue(instance, value);
          _designer.NotifyComponentChanged();
        }
        catch { /* Ignore error */ }
      }
    }

    /// <summary>
    /// Grid-level smart-tag panel. It starts as the designer's only action list and is restored by
    /// ColumnActionList.GridTasks.
    /// </summary>
    internal class GridDesignerActionList : DesignerActionList
    {
      #region Fields (3)
      private readonly GridDesigner _designer;
      private readonly BrateTraBase _flex;
      private DesignerActionItemCollection _actions;
      #endregion Fields

      #region Constructors (1)
      public GridDesignerActionList(GridDesigner owner)
          : base(owner.Control)
      {
        _designer = owner;
        // Component is the designer's control. _flex is null when that control is not a
        // BrateTraBase, and the getters check for that.
        _flex = Component as BrateTraBase;
      }
      #endregion Constructors

      /// <summary>
      /// Gives callers outside this class access to the owning designer.
      /// </summary>
      internal GridDesigner Designer
      {
        get
        {
          return _designer;
        }
      }
      #region Overridden Methods (1)
      /// <summary>
      /// Built once and cached. Every item name must match a public member of this class.
      /// </summary>
      public override DesignerActionItemCollection GetSortedActionItems()
      {
        if (_actions == null)
        {
          // Add a status information
          _actions = new DesignerActionItemCollection();

          #region Main Panel
          // Main Panel (Data)
          _actions.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.ChooseDataSource, "Data"));

          // Main Panel (Behavior)
          _actions.Add(new DesignerActionPropertyItem("AllowAddNew", DesignStrings.EnableAddingRows, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowDelete", DesignStrings.EnableDeletingRows, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowEditing", DesignStrings.EnableEditing, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowDragging", DesignStrings.EnableColumnReordering, "Behavior"));
          _actions.Add(new DesignerActionPropertyItem("AllowFiltering", DesignStrings.EnableColumnFiltering, "Behavior"));

          // Main Panel (Design Time Styles)
          _actions.Add(new DesignerActionPropertyItem("VisualStyle", DesignStrings.VisualStyle, "Design"));
          _actions.Add(new DesignerActionMethodItem(this, "EditColumns", DesignStrings.DesignerEllipsis, "Design"));
          _actions.Add(new DesignerActionMethodItem(this, "EditStyles", DesignStrings.StylesEllipsis, "Design"));
          _actions.Add(new DesignerActionPropertyItem("ShowHiddenColumns", DesignStrings.DisplayHiddenColumns, "Design"));
          #endregion Main Panel

          #region Miscellaneous Panel
          // The Column Tasks entry appears only when the grid has at least one column, because
          // ColumnTasks indexes Cols. Since the items are cached, this check runs only when the
          // list is first built.
          if (_flex != null && _flex.Cols != null && _flex.Cols.Count > 0)
            _actions.Add(new DesignerActionMethodItem(this, "ColumnTasks", DesignStrings.ColumnTasks, "DesignTask"));
          _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.AboutFlexGrid, "Information"));
          #endregion Miscellaneous Panel
        }

        return _actions;
      }
      #endregion Methods

      #region Main Panel

      /// <summary>
      /// Gets or sets whether users can add rows by pressing the arrow down on the last row.
      /// </summary>
      public bool AllowAddNew
      {
        get
        {
          // Reads false when no grid is bound.
          return (_flex == null) ? false : _flex.AllowAddNew;
        }
        set
        {
          SetProperty(value);
        }
      }
      /// <summary>
      /// Gets or sets whether users can delete rows by pressing the DEL key.
      /// </summary>
      public bool AllowDelete
      {
        get
        {
          return (_flex == null) ? false : _flex.AllowDelete;
        }
        set
        {
          SetProperty(value);
        }
      }
      /// <summary>
      /// Gets or sets whether users can edit data on the grid.
      /// </summary>
      public bool AllowEditing
      {
        get
        {
          return (_flex == null) ? false : _flex.AllowEditing;
        }
        set
        {
          SetProperty(value);
        }
      }
      /// <summary>
      /// Gets or sets whether users can drag columns to a different position by dragging their headers.
      /// </summary>
      public bool AllowDragging
      {
        // Shows the grid's dragging enum as a checkbox for column dragging only: Both and Columns
        // read true, while Rows and None read false.
        get
        {
          if (_flex == null)
            return false;
          switch (_flex.AllowDragging)
          {
            case AllowDraggingEnum.Both:
            case AllowDraggingEnum.Columns:
              return true;
            default:
              return false;
          }
        }
        // Toggles column dragging and keeps the row-dragging part. For example, Rows with true
        // gives Both, Both with false gives Rows, and None with true gives Columns. Any other enum
        // value is passed through unchanged.
        set
        {
          if (_flex == null)
            return;
          AllowDraggingEnum current = _flex.AllowDragging;

          switch (_flex.AllowDragging)
          {
            case AllowDraggingEnum.Both:
              current = value ? AllowDraggingEnum.Both : AllowDraggingEnum.Rows;
              break;
            case AllowDraggingEnum.None:
            case AllowDraggingEnum.Columns:
              current = value ? AllowDraggingEnum.Columns : AllowDraggingEnum.None;
              break;
            case AllowDraggingEnum.Rows:
              current = value ? AllowDraggingEnum.Both : AllowDraggingEnum.Rows;
              break;
          }

          // CallerMemberName gives "AllowDragging", so the computed enum value is written to the
          // grid's AllowDragging.
          SetProperty(current);
        }
      }
      /// <summary>
      /// Gets or sets whether users can filter the grid data using the column headers.
      /// </summary>
      public bool AllowFiltering
      {
        get
        {
          return (_flex == null) ? false : _flex.AllowFiltering;
        }
        set
        {
          SetProperty(value);
        }
      }
      /// <summary>
      /// Gets or sets the predefined scheme to be used when painting grid elements.
      /// </summary>
      public VisualStyle VisualStyle
      {
        get
        {
          // Reads Custom when no grid is bound.
          if (_flex == null)
            return C1.Win.BrateTra.VisualStyle.Custom;
          return _flex.VisualStyle;
        }
        set
        {
          SetProperty(value);
        }
      }
      /// <summary>
      /// Gets or sets whether hidden columns are shown in the design view.
      /// </summary>
      public bool ShowHiddenColumns
      {
        get
        {
          return (_flex == null) ? false : _flex.ShowHiddenColumns;
        }
        set
        {
          SetProperty(value);
        }
      }
      #endregion Main Panel

      #region Miscellaneous Panel
      /// <summary>
      /// Navigates to Column Task panel.
      /// </summary>
      public void ColumnTasks()
      {
        // Picks the grid's current column, using Math.Max so that a Col of -1 (no current column)
        // becomes column 0. It then swaps a column panel into the shared list collection and
        // reopens the smart tag.
        if (!_designer.HasChangeService())
          return;
        this._designer.ActionUIService.HideUI(_flex);
        int selCol = Math.Max(_flex.Col, 0);
        Column column = _flex.Cols[selCol];
        this._designer.ActionLists.Clear();
        this._designer.ActionLists.Add(new GridDesigner.ColumnActionList(this._designer, column));
        this._designer.ActionUIService.ShowUI(_flex);
      }
      /// <summary>
      /// Data Source
      /// </summary>
      [AttributeProvider(typeof(IListSource))]
      public object DataSource
      {
        get
        {
          if (_flex == null)
            return null;
          return _flex.DataSource;
        }
        set
        {
          if (_flex == null)
            return;
          // Sets the grid's DataSource directly through its property descriptor, without the
          // change-service gate or the NotifyComponentChanged call that SetProperty adds.
          TypeDescriptor.GetProperties(_flex)["DataSource"].SetValue(_flex, value);
        }
      }
      /// <summary>
      /// The column editor dialog box which provides the user the ability to modify and customize the columns of the FlexGrid object.
      /// </summary>
      public void EditColumns()
      {
        // Delegates to the designer, which brackets the dialog with change events.
        _designer.EditColumns2();
      }
      /// <summary>
      /// The style editor dialog box which provides the user the ability to modify and customize the styles available on the FlexGrid object.
      /// </summary>
      public void EditStyles()
      {
        _designer.EditStyles2();
      }
      /// <summary>
      /// Show About Dialog.
      /// </summary>
      public void ShowAboutBox()
      {
        // Calls the grid directly.
        _flex.ShowAboutBox();
      }

      /// <summary>
      /// Grid version of the column helper: it sets the property called propertyName on _flex and
      /// reports the change, with the same silent exit when there is no service, no such property,
      /// or an exception.
      /// </summary>
      protected void SetProperty(object value, [CallerMemberName] string propertyName = "")
      {
        if (!_designer.HasChangeService())
          return;
        try
        {
          var properties = TypeDescriptor.GetProperties(_flex);
          PropertyDescriptor prop = properties[propertyName];

          if (prop == null)
            return;

          prop.SetValue(_flex, value);
          _designer.NotifyComponentChanged();
        }
        catch { /* Ignore error */ }
      }
      #endregion Miscellaneous Panel
    }
    #endregion For ActionList
  }
}
