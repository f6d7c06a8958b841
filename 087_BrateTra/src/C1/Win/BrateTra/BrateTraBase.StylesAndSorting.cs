using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Win.CoditionalFormatting;
using C1.Win.BrateTra.MultiRow;
using System.Linq;
using C1.Win.BrateTra.ColumnPicker;
using C1.Win.BrateTra.Util.Styles;
using C1.Framework;

namespace C1.Win.BrateTra
{
  public abstract partial class BrateTraBase : 
    C1.Win.BrateTra.Util.BaseControls.ScrollableControl,  
    IFlexGridMultiRow,
    IGridControl,
    IFormattableView,
    IFlexDataGrid,
    ISupportInitialize
  {
    //--------------------------------------------------------------------------------------------
    #region Private/Internal Methods

    internal bool TryValidateEdit(int row, int col, bool cancel)
    {
      CheckEnum reason = GetToggledCheck(row, col);
      var ev = new ValidateEditEventArgs(row, col, reason);
      // Validation is flagged as running unless focus is moving to a control that opts out of
      // validation. Such a control must be on this grid's form and lie outside the grid.
      validatingEdit = true;
      Control c = C1.Util.Win.Win32.GetFocusedControl();
      if (c != null)
      {
        Form f = c.FindForm();
        if (FindForm() == f && !c.CausesValidation)
        {
          // Walk up from the focused control. Reaching this grid first means focus stays inside
          // the grid, for example in its own editor, so the flag stays set. Reaching the form
          // first means an outside control with CausesValidation off.
          var p = c;
          while (p != this && p != f)
            p = p.Parent;
          if (p == f)
            validatingEdit = false;
        }
      }

      // The args start out cancelled when cancel is false. RunEditorValidation then returns at
      // once, so column rules run only when cancel is true, and ValidateEdit handlers see the
      // pre-set Cancel value.
      ev.Cancel = !cancel;
      // The previous failure reason is kept so the cell is repainted only when its failure state
      // actually changes.
      var oldReason = editorValidationFailure;
      RunEditorValidation(ev, col);
      OnValidateEdit(ev);
      if (!ev.Cancel)
        editorValidationFailure = EditorValidationFailedReason.None;
      else
        editorValidationFailure = ev.FailedReason;
      if (oldReason != editorValidationFailure)
        Invalidate(row, col);
      // True means the edit was rejected, either by a column rule or by a ValidateEdit handler.
      return ev.Cancel;
    }

    /// <summary>
    /// Applies the column's EditorValidation rules in order, and the first failing rule decides the
    /// reason. This does nothing if the edit is already cancelled, if the editor is not an
    /// IC1EmbeddedEditor, or if the column has no rules.
    /// </summary>
    private void RunEditorValidation(ValidateEditEventArgs e, int col)
    {
      if (e.Cancel)
        return;

      var ed = Editor as IC1EmbeddedEditor;
      if (ed == null)
        return;

      // The column lookup is null-conditional, so a null column entry counts as having no rules.
      var rules = Cols[col]?.EditorValidation;
      if (rules == null)
        return;

      // The editor's value is read once, and every rule sees the same value.
      var editorValue = ed.NormeRelGetValue();
      foreach (ValidationRule rule in rules)
      {
        EditorValidationFailedReason failedReason = rule.Validate(editorValue);
        if (failedReason != EditorValidationFailedReason.None)
        {
          e.Cancel = true;
          e.FailedReason = failedReason;
          return;
        }
      }
    }

    internal bool ConfirmEdit(RowColEventArgs e, CheckEnum reason)
    {
      // give the developer a chance to set editor/active cell:
      BeginEditing(e);
      if (e.Cancel)
        return false;
      var ev = new ValidateEditEventArgs(e.Row, e.Col, reason);
      OnValidateEdit(ev);
      return !ev.Cancel;
    }
    internal bool ConfirmEditAt(RowColEventArgs e)
    {
      // The check reason comes from the cell's toggled check state, as in TryValidateEdit.
      CheckEnum reason = GetToggledCheck(e.Row, e.Col);
      return ConfirmEdit(e, reason);
    }

    internal void BeginEditing(RowColEventArgs e)
    {
      try
      {
        // Layout stays paused while StartEdit handlers run. The finally block resumes it even if a
        // handler throws.
        isLayoutPaused = true;
        OnStartEdit(e);
      }
      finally
      {
        isLayoutPaused = false;
      }
    }

    internal void RaiseGridError2(int row, int col, Exception e, bool handled)
    {
      // isScrollingLocked stops reentry. If a GridError handler causes another error, the nested
      // call skips the event, and that exception is thrown unless the caller already passed
      // handled as true.
      if (GridError != null && !isScrollingLocked)
      {
        isScrollingLocked = true;
        var ev = new GridErrorEventArgs(row, col, e, handled);
        OnGridError(ev);
        // A handler decides by setting Handled. An unhandled error, or one raised with no
        // GridError subscriber, is rethrown to the caller.
        handled = ev.Handled;
        isScrollingLocked = false;
      }
      if (!handled)
        throw e;
    }

    internal void StartDrag2(IDataObject data, ref DragDropEffects effect)
    {
      // The drag args take the current screen mouse position and modifier keys. Allowed and
      // initial effect are both the caller's effect, and the handler's choice is passed back
      // through the ref parameter.
      var p = Control.MousePosition;
      var e = new DragEventArgs(data, (int)Control.ModifierKeys, p.X, p.Y, effect, effect);
      OnStartDrag(e);
      effect = e.Effect;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Gets or sets the value of a cell. This property takes two parameters
    /// representing the index of the row and the index of the column of the cell.
    /// </summary>
    public object this[int row, int col]
    {
      [DebuggerStepThrough]
      get { return GetData(row,col); }
      [DebuggerStepThrough]
      set { SetData(row,col,value); }
    }

    /// <summary>
    /// Gets or sets the value of a cell. This property takes the index of the row and
    /// column name as parameter.
    /// </summary>
    public object this[int row, string colName]
    {
      // The column name is resolved to an index with Cols.IndexOf on every access.
      [DebuggerStepThrough]
      get { return GetData(row, Cols.IndexOf(colName, true)); }
      [DebuggerStepThrough]
      set { SetData(row, Cols.IndexOf(colName, true), value); }
    }

    /// <summary>
    /// <p>Hides the inherited <see cref="System.Windows.Forms.Control.Text"/> attribute,
    /// that does not apply to this control.</p>
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Text
    {
      [DebuggerStepThrough]
      get { return base.Text; }
      [DebuggerStepThrough]
      set { base.Text = value; }
    }
    #endregion // Public methods

    #region Styles
    /// <summary>
    /// <p>Gets or sets the grid transpose mode.</p>
    /// <p>Use it to make columns and rows switch places.</p>
    /// </summary>
    [DefaultValue(false)]
    [C1Description("Transposed", "Gets or sets the grid transpose mode.")]
    [C1Category("Layout")]
    public bool Transposed
    {
      [DebuggerStepThrough]
      get { return Model.Transposed; }
      set
      {
        if (Model.Transposed == value) return;
        // disable other features:
        if (value)
        {
          // AllowDragging is set to None here, so its setter does not switch Transposed back off.
          // That setter only does so for values other than None.
          AllowDragging = AllowDraggingEnum.None;
          AllowAddNew = false;
          AllowDelete = false;
          AllowPinning = AllowPinning.None;
          AutoGenerateColumns = false;
          GroupDescriptions = null;
          Subtotal(AggregateEnum.Clear);
          Footers.Descriptions.Clear();
          RowDetailProvider = null;
          Tree.Column = -1;
        }
        // The normal style and the model are both switched after the features are cleared. Scroll
        // size is then recomputed, because rows and columns trade places.
        Styles.NormalStyle.Transposed = value;
        Model.Transposed = value;
        UpdateScrollSize();
        Invalidate();
      }
    }

    /// <summary>
    /// Returns the style used by the specified cell instead of just the style's name (see
    /// <see cref="GetDataDisplay(int, int)"/> method). If the cell is not assigned a style,
    /// returns null.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="col">Position of the column containing the cell.</param>
    /// <returns>Style used in the specified cell.</returns>
    public SellaRex GetSellaRex(int row, int col)
    {
      // A new SellaRex wrapper is returned on each call. It is null when the cell has no style of
      // its own.
      Style s = dataBinder.GetStyle(row, col);
      if (s == null) return null;
      return new SellaRex(s);
    }
    /// <summary>
    /// Returns the style used by the specified cell instead of just the style's name (see
    /// <see cref="GetDataDisplay(int, int)"/> method). If the cell is not assigned a style,
    /// returns null.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="colName">The name of the column containing the cell.</param>
    /// <returns>Style used in the specified cell.</returns>
    public SellaRex GetSellaRex(int row, string colName)
    {
      return GetSellaRex(row, Cols.IndexOf(colName, true));
    }

    /// <summary>
    /// Sets a style for the specified cell.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="col">Position of the column containing the cell.</param>
    /// <param name="newStyle">The style object to use in the cell.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected void SetSellaRex(int row, int col, Style newStyle)
    {
      dataBinder.SetStyle(row, col, newStyle);
    }
    /// <summary>
    /// Sets a style for the specified cell.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="colName">The name of the column containing the cell.</param>
    /// <param name="newStyle">The SellaRex object to use in the cell.</param>
    public void SetSellaRex(int row, string colName, SellaRex newStyle)
    {
      SetSellaRex(row, Cols.IndexOf(colName, true), newStyle);
    }
    /// <summary>
    /// Sets a style for the specified cell.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="col">Position of the column containing the cell.</param>
    /// <param name="newStyle">The SellaRex object to use in the cell.</param>
    public void SetSellaRex(int row, int col, SellaRex newStyle)
    {
      // A null SellaRex clears the cell's style.
      Style s = newStyle==null ? null : newStyle.Style;
      SetSellaRex(row,col,s);
    }
    /// <summary>
    /// Applies a style to the specified cell.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="col">Position of the column containing the cell.</param>
    /// <param name="styleName">Name of the existing style to apply to the cell.</param>
    public void SetSellaRex(int row,int col, string styleName)
    {
      // The name is looked up in the grid's style collection.
      SetSellaRex(row, col, Styles[styleName]);
    }
    /// <summary>
    /// <para>Returns the style of the cell according to the current style and selection
    /// state. The returned style is a clone, and can be safely changed without affecting
    /// the grid in any way.</para>
    /// </summary>
    public SellaRex GetSellaRexDisplay(int row, int col)
    {
      return new SellaRex(GetDisplayStyle(row, col));
    }
    #endregion Styles

    #region CellImage
    /// <summary>
    /// Gets the image assigned to the specified cell.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="col">Position of the column containing the cell.</param>
    /// <returns>Image assigned to the cell.</returns>
    public Image GetCellImage(int row, int col)
    {
      return dataBinder.GetImage(row, col);
    }
    /// <summary>
    /// Gets the image assigned to the specified cell.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="colName">The name of the column containing the cell.</param>
    /// <returns>Image assigned to the cell.</returns>
    public Image GetCellImage(int row, string colName)
    {
      return dataBinder.GetImage(row, Cols.IndexOf(colName, true));
    }
    /// <summary>
    /// Sets the image used to display the contents of a cell. The grid stores a reference
    /// to the image, not the image itself.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="col">Position of the column containing the cell.</param>
    /// <param name="newImage">The image that the cell will show.</param>
    public void SetCellImage(int row, int col, Image newImage)
    {
      dataBinder.SetImage(row, col, newImage);
    }
    /// <summary>
    /// Sets the image used to display the contents of a cell. The grid stores a reference
    /// to the image, not the image itself.
    /// </summary>
    /// <param name="row">Position of the row containing the cell.</param>
    /// <param name="colName">The name of the column containing the cell.</param>
    /// <param name="newImage">The image that the cell will show.</param>
    public void SetCellImage(int row, string colName, Image newImage)
    {
      dataBinder.SetImage(row, Cols.IndexOf(colName, true), newImage);
    }
    #endregion CellImage

    /// <summary>
    /// Gets or sets whether the user is allowed to resize rows and columns with the mouse.
    /// <p>Use this property to determine whether and how the user is allowed to change the
    /// sizes of rows and columns interactively.</p>
    /// </summary>
    [DefaultValue(AllowResizingEnum.Columns)]
    [C1Description("AllowResizing", "Gets or sets whether the user is allowed to resize rows and columns with the mouse.")]
    [C1Category("Behavior")]
    public AllowResizingEnum AllowResizing
    {
      [DebuggerStepThrough]
      get { return ResizeRule; }
      set
      {
        // Column totals are recalculated and the grid repainted only when the mode actually
        // changes.
        if (value != ResizeRule)
        {
          ResizeRule = value;
          Cols.DisableTotalsCalc();
          Invalidate();
        }
      }
    }
    /// <summary>
    /// Gets or sets whether the user is allowed to freeze rows and columns with the mouse.
    /// </summary>
    [DefaultValue(AllowFreezingEnum.None)]
    [C1Description("AllowFreezing", "Gets or sets whether the user is allowed to freeze rows and columns with the mouse.")]
    [C1Category("Behavior")]
    public AllowFreezingEnum AllowFreezing
    {
      [DebuggerStepThrough]
      get { return FreezeRule; }
      [DebuggerStepThrough]
      set { FreezeRule = value; }
    }
    /// <summary>
    /// Gets or sets whether the user is allowed to drag rows and columns with the mouse.
    /// </summary>
    [DefaultValue(AllowDraggingEnum.Columns)]
    [C1Description("AllowDragging", "Gets or sets whether the user is allowed to drag rows and columns with the mouse.")]
    [C1Category("Behavior")]
    public AllowDraggingEnum AllowDragging
    {
      [DebuggerStepThrough]
      get { return DragRule; }
      set
      {
        // Enabling any dragging mode switches transposition off, since the two cannot be used
        // together.
        if (value != AllowDraggingEnum.None && Transposed) Transposed = false;
        DragRule = value;
      }
    }

    /// <summary>
    /// Style of icons that are used in the BrateTra.
    /// </summary>
    [DefaultValue(IconsStyle.Default)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [C1Description("IconsStyle", "Style of icons that are used in the BrateTra.")]
    [C1Category("Appearance")]
    public IconsStyle IconsStyle
    {
      [DebuggerStepThrough]
      get { return IconSet; }
      set
      {
        if (IconSet != value)
        {
          IconSet = value;
          // The tree's icons are kept in step with the grid's icons. PropertyChanged fires only on
          // an actual change.
          Tree.IconsStyle = value;
          NotifyPropertyChanged("IconsStyle");
          Invalidate();
        }
      }
    }

    private void NotifyPropertyChanged(string name)
    {
      RaisePropertyChangedEvent(new PropertyChangedEventArgs(name));
    }

    private void RaisePropertyChangedEvent(PropertyChangedEventArgs args)
    {
      // The null-conditional call makes raising the event a no-op when there are no subscribers.
      PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// PropertyChanged event occurs when some properties of a BrateTra object are changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Gets or sets when to highlight selected cells.
    /// </summary>
    [DefaultValue(HighLightEnum.Always)]
    [C1Description("HighLight", "Gets or sets when to highlight selected cells.")]
    [C1Category("Appearance")]
    public HighLightEnum HighLight
    {
      [DebuggerStepThrough]
      get { return HighLightMode; }
      set
      {
        if (HighLightMode != value)
        {
          HighLightMode = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// The designer finds ShouldSerializeMarqueeStyle and ResetMarqueeStyle by their names.
    /// Renaming either one breaks serialization and the reset command.
    /// </summary>
    protected bool ShouldSerializeMarqueeStyle()
    {
      return MarqueeStyle.HasChanges();
    }

    protected void ResetMarqueeStyle()
    {
      MarqueeStyle.Reset();
    }

    protected void MarqueeStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      Invalidate();
    }

    internal ColorSet StyleCoordinator
    {
      [DebuggerStepThrough]
      get { return gridLayoutState; }
    }
    internal StyleSet LayoutCoordinator
    {
      [DebuggerStepThrough]
      get { return gridRenderState; }
    }

    /// <summary>
    /// <p>Gets or sets the type of focus rectangle to display.</p>
    /// </summary>
    [DefaultValue(FocusRectEnum.Light)]
    [C1Description("FocusRect", "Gets or sets the type of focus rectangle to display.")]
    [C1Category("Appearance")]
    public FocusRectEnum FocusRect
    {
      [DebuggerStepThrough]
      get { return FocusRectStyle; }
      set
      {
        if (FocusRectStyle==value)
          return;
        FocusRectStyle = value;
        // Only the cursor cell is repainted, since the focus rectangle is drawn only there.
        InvalidateAt(Selection2.GetCursorPoint());
      }
    }
    /// <summary>
    /// Gets or sets whether the user is allowed to edit grid contents. <p>When set to false,
    /// the grid allows selecting cells and copying them to the clipboard. </p>
    /// </summary>
    [DefaultValue(true)]
    [C1Description("AllowEditing", "Gets or sets whether the user is allowed to edit grid contents.")]
    [C1Category("Behavior")]
    public bool AllowEditing
    {
      [DebuggerStepThrough]
      get { return HasCustomPaint; }
      set
      {
        if (HasCustomPaint != value)
        {
          HasCustomPaint = value;
          Invalidate();
        }
      }
    }
    /// <summary>
    /// Gets or sets when to display combo buttons in cells.
    /// </summary>
    [DefaultValue(ShowButtonsEnum.WithFocus)]
    [C1Description("ShowButtons", "Gets or sets when to display combo buttons in cells.")]
    [C1Category("Appearance")]
    public ShowButtonsEnum ShowButtons
    {
      [DebuggerStepThrough]
      get { return ButtonVisibility; }
      set
      {
        ButtonVisibility = value;
        Invalidate();
      }
    }
    /// <summary>
    /// <p>Gets or sets whether the grid displays a record selector image on the
    /// first fixed column.</p>
    /// </summary>
    /// <remarks>
    /// <p>This behavior mimics similar functionality in Access continuous forms, it lets
    /// users see at a glance what records are selected, and what cell is active.</p>
    /// </remarks>
    [DefaultValue(false)]
    [C1Description("ShowCursor", "Gets or sets whether the grid displays a record selector image on the first fixed column.")]
    [C1Category("Appearance")]
    public bool ShowCursor
    {
      [DebuggerStepThrough]
      get { return IsInitialized; }
      set
      {
        IsInitialized = value;
        Invalidate();
      }
    }

    /// <summary>
    /// <p>Gets or sets whether the grid displays the sort position indicators on the
    /// column headers.</p>
    /// </summary>
    [Obsolete("Please use the ShowSortPosition property instead.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowSort
    {
      get
      {
        // Any mode other than None, Auto included, reads as true. Setting true maps to Always.
        return ShowSortPosition != ShowSortPositionEnum.None;
      }
      set
      {
        ShowSortPosition = value ? ShowSortPositionEnum.Always : ShowSortPositionEnum.None;
        Invalidate();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Category("Data")]
    [C1Description("ColumnPickerInfo", "Describes the Column picker info.")]
    public ColumnPickerInfo ColumnPickerInfo { get; private set; }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IColumnPickerView ColumnPickerView
    {
      [DebuggerStepThrough]
      get { return columnPickerView; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetColumnPickerView(Control columnPickerView)
    {
      // A null view is reported as an ArgumentException, not an ArgumentNullException.
      if (columnPickerView == null)
      {
        throw new ArgumentException("Column picker view cannot be null.");
      }

      // The control must also implement IColumnPickerView. It is stored through that interface.
      if (columnPickerView is IColumnPickerView == false)
      {
        throw new ArgumentException("Column picker view must implement IColumnPickerView.");
      }

      this.columnPickerView = (IColumnPickerView)columnPickerView;
    }

    internal Image ColumnPickerIcon
    {
      get
      {
        // The icon is built once, on first use, in the window text color. It keeps the DPI that
        // the control had when it was built.
        if (backgroundImage == null)
          backgroundImage = this.BuildColumnPickerIcon(SystemColors.WindowText);
        return backgroundImage;
      }
    }

    /// <summary>
    /// This replaces the cached icon with one drawn in the given color.
    /// </summary>
    private protected void SetIconColor(Color color)
    {
      backgroundImage = this.BuildColumnPickerIcon(color);
    }

    private Image BuildColumnPickerIcon(Color color)
    {
      C1PathIcon icon = new C1PathIcon
      {
        Data = C1IconTemplate.ColumnPickerToolIcon,
        AllowSmoothing = true,
        Size = new Size(24, 16)
      };
      PathIconRenderer iconRenderer = new PathIconRenderer(icon, DpiHelper.GetControlDpi(this))
      {
        Color = color
      };
      return iconRenderer.GetImage();
    }

    /// <summary>
    /// <p>Gets or sets a value that determines the position of the sort glyphs within
    /// column header cells.</p>
    /// </summary>
    [DefaultValue(ShowSortPositionEnum.Auto)]
    [C1Description("ShowSort", "Gets or sets a value that determines the position of the sort glyphs within column header cells.")]
    [C1Category("Appearance")]
    public ShowSortPositionEnum ShowSortPosition
    {
      [DebuggerStepThrough]
      get { return SortPositionMode; }
      set
      {
        SortPositionMode = value;
        Invalidate();
      }
    }
    /// <summary>
    /// Gets or sets whether the grid should display error information in cells and rows.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("ShowErrors", "Gets or sets whether the grid should display error information in cells and rows.")]
    [C1Category("Data")]
    public bool ShowErrors
    {
      [DebuggerStepThrough]
      get { return IsLoadingData; }
      set
      {
        IsLoadingData = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets whether the grid should display labels over cells whose contents
    /// are partially hidden.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("ShowCellLabels", "Gets or sets whether the grid should display labels over cells whose contents are partially hidden.")]
    [C1Category("Behavior")]
    public bool ShowCellLabels
    {
      [DebuggerStepThrough]
      get { return ItemRendererRef != null; }
      set
      {
        // The form's focus state and active control are captured before the label window is
        // created or disposed, because either step can move focus.
        var form = TopLevelControl as Form;
        var active = form != null && form.ContainsFocus && Form.ActiveForm == form;
        var ac = form != null ? form.ActiveControl : null;

        if (value && ItemRendererRef == null)
        {
          ItemRendererRef = new InlineEditor(this);
          ItemRendererRef.Delay = CellLabelDelay;
        }

        // The label window is hidden before disposal and the reference cleared. The getter reads a
        // null reference as labels off.
        if (ItemRendererRef != null && !value)
        {
          ItemRendererRef.Visible = false;
          ItemRendererRef.Dispose();
          ItemRendererRef = null;
        }

        // Activation and focus are given back only if this form was active when the setter
        // started. A control disposed in the meantime is not refocused.
        if (active && form != null)
        {
          // if this is the active window, follow the tooltip getting the window focus
          // and then setting it back to the control.
          form.Activate();
          if (ac != null && !ac.IsDisposed)
            ac.Focus();
        }

        // Tips are shown only after focus has been restored.
        if (value && ItemRendererRef != null)
          ItemRendererRef.ShowTips();
      }
    }

    /// <summary>
    /// Represents the period of time, in milliseconds, that the mouse pointer remains over a cell whose 
    /// contents are partially hidden, before the tooltip label is displayed. The default value is 0.
    /// </summary>
    [DefaultValue(0)]
    [C1Description("CellLabelDelay", "Represents the period of time, in milliseconds, that the mouse pointer remains over a cell whose contents are partially hidden, before the tooltip label is displayed.")]
    [C1Category("Behavior")]
    public int CellLabelDelay
    {
      get { return pendingCount; }
      set
      {
        if (value != pendingCount)
        {
          // The delay is stored even while labels are off. It is applied when labels are turned
          // on.
          pendingCount = value;
          if (ShowCellLabels)
          {
            if (ItemRendererRef == null)
              ItemRendererRef = new InlineEditor(this);
            ItemRendererRef.Delay = pendingCount;
          }
        }
      }
    }

    /// <summary>
    /// <p>Gets or sets whether the user is allowed to sort columns using the mouse.</p>
    /// <p>Use the <see cref="AllowSorting"/> property to enable or disable click-to-sort
    /// functionality. To sort by column, users click on the column's heading labels.</p>
    /// </summary>
    /// <remarks>
    /// <p>Note that you can also sort from code, using the <see cref="Sort(SortFlags,int)"/>
    /// method.</p>
    /// </remarks>
    [DefaultValue(AllowSortingEnum.Auto)]
    [C1Description("AllowSorting", "Gets or sets whether the user is allowed to sort columns using the mouse.")]
    [C1Category("Behavior")]
    public AllowSortingEnum AllowSorting
    {
      [DebuggerStepThrough]
      get { return SortRule; }
      [DebuggerStepThrough]
      set
      {
        SortRule = value;
        Invalidate();
      }
    }
    /// <summary>
    /// Gets or sets whether the last column should be extended to fill the control.
    /// </summary>
    [DefaultValue(false)]
    [C1Description("ExtendLastCol", "Gets or sets whether the last column should be extended to fill the control.")]
    [C1Category("Layout")]
    public bool ExtendLastCol
    {
      [DebuggerStepThrough]
      get { return IsDraggingColumn; }
      set
      {
        if (IsDraggingColumn == value) return;
        IsDraggingColumn = value;
        Invalidate();
      }
    }

    /// <summary>
    /// <p>Gets or sets whether KeyPressEdit and KeyUpEdit events fire when Esc key pressed.</p>
    /// </summary>
    [DefaultValue(false)]
    [C1Description("EscPassThrough", "Gets or sets whether KeyPressEdit and KeyUpEdit events fire when Esc key pressed.")]
    [C1Category("Behavior")]
    public bool EscPassThrough
    {
      [DebuggerStepThrough]
      get { return AccessibilityHelperRef.EscPassThrough; }
      [DebuggerStepThrough]
      set { AccessibilityHelperRef.EscPassThrough = value; }
    }

    /// <summary>
    /// Gets or sets the selected row of the grid.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Row
    {
      get
      {
        // -1 means there is no selection object yet.
        if (Selection2 != null)
          return Selection2.cursor.r1;
        return -1;
      }
      set
      {
        // Assigning the current row does nothing. Otherwise the current column is kept and the new
        // cell is scrolled into view.
        if (value == Row)
          return;
        Select(value, Col);
      }
    }
    /// <summary>
    /// Gets or sets the selected column for the grid.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Col
    {
      get
      {
        if (Selection2 != null)
          return Selection2.cursor.c1;
        return -1;
      }
      set
      {
        // Assigning the current column does nothing. Otherwise the current row is kept.
        if (value == Col)
          return;
        Select(Row, value);
      }
    }
    /// <summary>
    /// Gets or sets the end row of the selection.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int RowSel
    {
      get
      {
        return Selection2.cursor.r2;
      }
      set
      {
        Selection2.SetSelectionEnd(value, ColSel);
        // false is passed as the show argument, so setting RowSel does not scroll the grid.
        ExtendSelection(value, ColSel, false);
      }
    }
    /// <summary>
    /// Gets or sets the end column of the selection.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int ColSel
    {
      get
      {
        return Selection2.cursor.c2;
      }
      set
      {
        Selection2.SetSelectionEnd(RowSel, value);
        // Like RowSel, this moves only the end column and does not scroll.
        ExtendSelection(RowSel, value, false);
      }
    }
    /// <summary>
    /// Gets the collection of Rows in the grid.
    /// <p>
    /// Use the <see cref="RowCollection"/> to obtain a reference to a row object. You can then
    /// change the row's attributes or use the row object as a parameter in methods.</p>
    /// </summary>
    [C1Description("Rows", "Gets the collection of Rows in the grid.")]
    [C1Category("Layout")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public RowCollection Rows { [DebuggerStepThrough] get { return dataBinder.Rows; } }
    /// <summary>
    /// Gets the collection of Columns in the grid.
    /// <p>
    /// Use the <see cref="ColumnCollection"/> to obtain a reference to a column object.
    /// You can then change the column's attributes or use the column object as a parameter
    /// in methods.</p>
    /// </summary>
    [C1Description("Cols", "Gets the collection of Columns in the grid.")]
    [C1Category("Layout")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColumnCollection Cols { get { return dataBinder?.Cols; } [DebuggerHidden] set { throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly); } }
    /// <summary>
    /// Gets or sets column definitions to use while reading and writing grid files.
    /// </summary>
    /// <seealso cref="Cols"/>
    [Localizable(true)]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue("1,0,0,0,0,-1,Columns:")]
    public string ColumnInfo
    {
      [DebuggerStepThrough]
      get { return Cols.BuildString(false); }
      set
      {
        // While the grid is suspended, the column string is kept pending instead of being parsed.
        if (isSuspended) { pendingColumnsString = value; }
        else
        {
          Cols.ParseString(this, value);
        }
      }
    }

    /// <summary>
    /// Gets or sets the index of the first visible scrollable column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int LeftCol
    {
      get
      {
        // The visible range is computed on demand, only when it has been invalidated.
        if (!scrollRange.IsValid)
          UpdateScrollArea();
        return scrollRange.c1;
      }
      set
      {
        // The redraw suspend count is zeroed while scrolling and restored on every exit path. The
        // scroll size is recomputed first when the control is hidden or redraw is suspended.
        int savedCount = base.RedrawSuspendCount;
        base.RedrawSuspendCount = 0;
        if (!Visible || savedCount > 0)
          UpdateScrollSize();
        // Fixed and frozen columns never scroll, so the target is clamped to the first scrollable
        // column at the low end and to the last column at the high end.
        int firstScrollable = Cols.Fixed + Cols.Frozen;
        if (value < firstScrollable)
          value = firstScrollable;
        if (value >= Cols.Count)
          value = Cols.Count - 1;
        // This still holds only when no scrollable column exists, for example Fixed 1, Frozen 1
        // and Count 2. In that case nothing scrolls.
        if (value < firstScrollable)
        {
          base.RedrawSuspendCount = savedCount;
          return;
        }
        // The offset is the pixel distance from the first scrollable column, capped at the scroll
        // extent. For example, Lefts of 150 and 450 give an offset of 300, so ScrollPosition.X
        // becomes -300.
        int offset = Cols[value].Left - Cols[firstScrollable].Left;
        int maxOffset = ScrollSize.Width;
        if (offset > maxOffset)
          offset = maxOffset;
        ScrollPosition = new Point(-offset, ScrollPosition.Y);
        base.RedrawSuspendCount = savedCount;
      }
    }

    /// <summary>
    /// Gets or sets the index of the first visible scrollable row.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TopRow
    {
      get
      {
        if (!scrollRange.IsValid)
          UpdateScrollArea();
        return scrollRange.r1;
      }
      set
      {
        // This mirrors LeftCol for rows: redraw suspension is lifted temporarily and the scroll
        // size is refreshed when it may be stale.
        int savedCount = base.RedrawSuspendCount;
        base.RedrawSuspendCount = 0;
        if (!Visible || savedCount > 0)
          UpdateScrollSize();
        // The row is clamped to the scrollable range, and it scrolls only if a scrollable row
        // exists.
        int firstScrollable = Rows.Fixed + Rows.Frozen;
        if (value < firstScrollable)
          value = firstScrollable;
        if (value >= Rows.Count)
          value = Rows.Count - 1;
        if (value >= firstScrollable)
        {
          // The offset is Top minus the first scrollable row's Top, capped at the scroll height
          // and applied as a negative Y position.
          int offset = Rows[value].Top - Rows[firstScrollable].Top;
          int maxOffset = ScrollSize.Height;
          if (offset > maxOffset)
            offset = maxOffset;
          ScrollPosition = new Point(ScrollPosition.X, -offset);
        }
        base.RedrawSuspendCount = savedCount;
      }
    }

    /// <summary>
    /// Gets the index of the last visible column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int RightCol
    {
      get
      {
        if (!scrollRange.IsValid)
          UpdateScrollArea();
        return scrollRange.c2;
      }
    }

    /// <summary>
    /// Gets the index of the last visible row.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int BottomRow
    {
      get
      {
        if (!scrollRange.IsValid)
          UpdateScrollArea();
        return scrollRange.r2;
      }
    }
    
    #region Set\Get table data
    public virtual bool SetData(int row, int col, object value, bool coerce)
    {
      return TrySetCellData(row, col, value, coerce);
    }
    public virtual bool SetData(CellRange rg, object value, bool coerce)
    {
      var ret = true;
      // Normalize orders the corners, so ranges given in either direction cover the same cells.
      rg.Normalize();
      if (rg.IsSingleCell)
        ret = TrySetCellData(rg.r1, rg.c1, value, coerce);
      else
      {
        // Multi-cell writes are batched between BeginUpdate and EndUpdate, so the grid repaints
        // once at the end.
        BeginUpdate();
        var lstRows = new List<Row>();
        for (int i = rg.r1; i <= rg.r2; i++)
          lstRows.Add(Rows[i]);
        // store rows as they may be removed from collection:
        for (int r = 0; r < lstRows.Count; r++)
          for (int i = rg.c1; i <= rg.c2; i++)
          {
            // The row's current position is read for each cell, because earlier writes may have
            // moved it.
            var row = lstRows[r].Index;
            // A failed cell does not stop the loop. The result is false if any cell failed.
            if (!TrySetCellData(row, i, value, coerce))
              ret = false;
          }
        // For a bound grid, the pending edit on the currency manager is committed once after all
        // cells are written.
        if (this.dataBinder.HasBindingCurrencyManager())
          this.dataBinder.DataSource.EndPendingEdit();
        EndUpdate();
      }
      return ret;
    }
    public virtual bool SetData(int row, int col, object value)
    {
      return SetData(row,col,value,true);
    }
    public virtual bool SetData(CellRange rg, object value)
    {
      return SetData(rg,value,true);
    }
    public virtual bool SetData(int row, string colName, object value, bool coerce)
    {
      return SetData(row,Cols.IndexOf(colName, true),value,coerce);
    }
    public virtual bool SetData(int row, string colName, object value)
    {
      return SetData(row, Cols.IndexOf(colName, true), value);
    }
    /// <summary>
    /// Converts edit data to a form suitable to pass to SetData().
    /// Empty strings may be turned into null.
    /// </summary>
    protected internal virtual bool SetDataEdit(int row, int col, object data, bool coerce)
    {
      // Empty strings become null only while isPrinting is set. Other values pass through
      // unchanged.
      data = NormalizeEditValue(data);
      return SetData(row, col, data, coerce);
    }

    internal object NormalizeEditValue(object data)
    {
      if (isPrinting)
      {
        var s = data as string;
        if (s != null)
        {
          if (s.Length == 0)
          {
            data = null;
          }
        }
      }

      return data;
    }


    /// <summary>
    /// Returns the data within the specified cell.
    /// </summary>
    public virtual object GetData(int row, int col)
    {
      return dataBinder.GetValue(row, col);
    }

    public virtual object GetData(int row, int col, bool getCheck)
    {
      return dataBinder.GetValue(row, col, getCheck);
    }

    public virtual object GetData(int row, string colName)
    {
      return GetData(row, Cols.IndexOf(colName, true));
    }

    /// <summary>
    /// <para>Returns the <b>UserData</b> from the specified cell. The <b>UserData</b> section
    /// may hold any value.</para>
    /// </summary>
    /// <param name="row">The row's index.</param>
    /// <param name="col">The column's index.</param>
    public virtual object GetUserData( int row, int col)
    {
      return dataBinder.GetUserData(row, col);
    }
    /// <summary>
    /// <para>Returns the <b>UserData</b> from the specified cell. The <b>UserData</b> section
    /// may hold any value.</para>
    /// </summary>
    /// <param name="row">The row's index.</param>
    /// <param name="colName">The column's name.</param>
    public virtual object GetUserData(int row, string colName)
    {
      return GetUserData(row, Cols.IndexOf(colName, true));
    }

    /// <summary>
    /// Sets <b>UserData</b> for the specified cell. The <b>UserData</b> section may hold any
    /// value.
    /// </summary>
    /// <param name="row">The row's index.</param>
    /// <param name="col">The column's index.</param>
    /// <param name="data">The data to store.</param>
    public virtual void SetUserData( int row, int col, object data)
    {
      dataBinder.SetUserData(row, col, data);
    }
    /// <summary>
    /// Sets <b>UserData</b> for the specified cell. The <b>UserData</b> section may hold any
    /// value.
    /// </summary>
    /// <param name="row">The row's index.</param>
    /// <param name="colName">The column's name.</param>
    /// <param name="data">The data to store.</param>
    public virtual void SetUserData(int row, string colName, object data)
    {
      SetUserData(row, Cols.IndexOf(colName, true), data);
    }
    /// <summary>
    /// <para>Returns the formatted value of the specified cell.</para>
    /// <para>To set the value and the format string of a cell separately, use the
    /// <see cref="SetData(int,int,object)"/> method and the <see cref="Column.Format"/> property.</para>
    /// </summary>
    public virtual string GetDataDisplay(int row, int col)
    {
      return dataBinder.GetString(row,col);
    }
    /// <summary>
    /// <para>Returns the formatted value of the specified cell.</para>
    /// <para>To set the value and the format string of a cell separately, use the
    /// <see cref="SetData(int,int,object)"/> method and the <see cref="Column.Format"/> property.</para>
    /// </summary>
    public virtual string GetDataDisplay(int row, string colName)
    {
      return dataBinder.GetString(row, Cols.IndexOf(colName, true));
    }
    /// <summary>
    /// <p>Returns the formatted value of the specified cell, with its image and check value.</p>
    /// </summary>
    /// <param name="row">row index.</param>
    /// <param name="col">column index.</param>
    /// <param name="img">image is returned here.</param>
    /// <param name="chk">check value is returned here.</param>
    public virtual string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
    {
      return dataBinder.GetString(row, col, out img, out chk);
    }
    /// <inheritdoc cref="GetDataDisplay(int, int, out Image, out CheckEnum)" />
    public virtual string GetDataDisplay(int row, string colName, out Image img, out CheckEnum chk)
    {
      return dataBinder.GetString(row, Cols.IndexOf(colName, true), out img, out chk);
    }
    #endregion

    #region Selection
    /// <summary>Gets or sets the grid hover mode.</summary>
    [DefaultValue(C1.Win.BrateTra.HoverMode.None)]
    [C1Description("HoverMode", "Grid hover mode.")]
    [C1Category("Behavior")]
    public HoverMode HoverMode { get; set; }
    /// <summary>
    /// Gets or sets the grid selection mode.
    /// </summary>
    [DefaultValue(SelectionModeEnum.Default)]
    [C1Description("SelectionMode", "Gets or sets the grid selection mode.")]
    [C1Category("Behavior")]
    public SelectionModeEnum SelectionMode
    {
      get { return Selection2.SelectionMode; }
      set
      {
        if (value != SelectionMode)
        {
          // The current selection is reapplied under the new mode without scrolling. The flag is
          // set during this and cleared in finally even on error.
          isCellCheckChanged = true;
          try
          {
            Selection2.SelectionMode = value;
            Select(Row, Col, RowSel, ColSel, false);
          }
          finally
          {
            isCellCheckChanged = false;
          }
        }
      }
    }

    public void Select(CellRange rg, bool show)
    {
      Selection2.SetSelectedRange(this, rg, show, false);
    }

    public void Select(IList<CellRange> ranges, bool show)
    {
      // A list of ranges is accepted only in MultiRange mode. Any other mode throws rather than
      // keeping just one range.
      if (SelectionMode != SelectionModeEnum.MultiRange)
      {
        throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);
      }

      Selection2.SetSelectedRanges(this, ranges, show, false);
    }

    public void Select(CellRange rg)
    {
      Select(rg, true);
    }

    public void Select(IList<CellRange> ranges)
    {
      Select(ranges, true);
    }
    
    public void Select(int row, int col, int rowSel, int colSel, bool show)
    {
      Select(new CellRange(dataBinder, row, col, rowSel, colSel), show);
    }
    
    public void Select(int row, int col, int rowSel, int colSel)
    {
      Select(row, col, rowSel, colSel, true);
    }

    public void Select(int row, int col, bool show)
    {
      Select(row, col, row, col, show);
    }

    public void Select(int row, int col)
    {
      Select(row, col, true);
    }

    internal void SelectPoint(Point ptDisp, bool show)
    {
      // The point holds the column in X and the row in Y.
      Select(ptDisp.Y, ptDisp.X, show);
    }

    internal void ExtendSelection(int row, int col, bool needColSel)
    {
      // The anchor corner is kept and only the far corner moves. Select is skipped when the end
      // cell is unchanged.
      var rg = Selection2.GetSelection();
      if (rg.r2 != row || rg.c2 != col)
        Select(rg.r1, rg.c1, row, col, needColSel);
    }
    
    internal void ExtendSelectionToPoint(Point ptDisp, bool needColSel)
    {
      ExtendSelection(ptDisp.Y, ptDisp.X, needColSel);
    }

    internal void UpdateSelectionRows(int row, int col, bool clear, RowCollection groupRows)
    {
       Selection2.ChangeSelectionInternal(this, row, col, clear, groupRows);
    }

    internal bool IsSelectionValid()
    {
      return Selection2.PreAddRowFromRightLastCell();
    }
    #endregion

    #region Sorting
    #region Sort Public Methods
    /// <summary>
    /// <p>Sorts grid rows based on the contents of one column.</p>
    /// </summary>
    /// <param name="order">
    /// <p>Determines whether the sort is to be ascending or descending.</p>
    /// </param>
    /// <param name="col">
    /// <p>The index of the column that the grid is to sort.</p>
    /// </param>
    public virtual void Sort(SortFlags order, int col)
    {
      Sort(order, col, col);
    }
    /// <summary>
    /// <p>Sorts grid rows based on the contents of a range of columns.</p>
    /// </summary>
    /// <param name="order">Determines whether the sort is to be ascending or descending.</param>
    /// <param name="col1">The index of the first column to sort.</param>
    /// <param name="col2">The index of the last column to sort.</param>
    public virtual void Sort(SortFlags order, int col1, int col2)
    {
      Sort(order, new CellRange(dataBinder, Rows.Fixed, col1, 
        Rows.Count - 1, col2));
    }
    /// <summary>
    /// Sorts grid rows based on the contents of range of columns.
    /// </summary>
    /// <param name="order">Determines whether the sort is to be ascending or descending.</param>
    /// <param name="rg">Cell range that defines what rows and columns to sort.</param>
    public virtual void Sort(SortFlags order, CellRange rg)
    {
      // Without UseColSort, every column's Sort flag is cleared first, so only the new sort
      // columns keep sort state.
      if (!order.HasFlag(SortFlags.UseColSort))
      {
        foreach (Column c in Cols)
          c.Sort = SortFlags.None;
      }

      // get list of columns in range rg
      var start = Math.Max(rg.c1, 0);
      var end = Math.Min(rg.c2, Cols.Count - 1);
      var columns = Enumerable.Range(start, end - start + 1).ToList();
      
      // update sort info with new flags
      gridHostValue.Update(columns, order);
      // do actual sort
      this.SortWithGroups(order, rg.r1, rg.r2, columns, true);
    }
    /// <summary>
    /// Sorts grid rows using a specific comparer to compare pairs of grid rows.
    /// </summary>
    /// <param name="rowStart">Starting row index.</param>
    /// <param name="rowCount">Number of rows to sort.</param>
    /// <param name="comparer">Comparer to use in comparisons.</param>
    public virtual void Sort(int rowStart, int rowCount, IComparer comparer)
    {
      // A custom comparer leaves no column sort state, so all sort glyphs are cleared.
      dataBinder.SortRowsUsingComparer(rowStart, rowCount, comparer);
      // clear out sort info
      ShowSortAt(SortFlags.None, -1);
    }

    /// <summary>
    /// Sorts grid rows using a specific comparer to compare pairs of grid rows.
    /// </summary>
    /// <param name="comparer">Comparer to use in comparisons.</param>
    public virtual void Sort(IComparer comparer)
    {
      dataBinder.SortRowsUsingComparer(Rows.Fixed, Rows.Count - Rows.Fixed, comparer);
      // clear out sort info
      ShowSortAt(SortFlags.None, -1);
    }

    private void SortWithGroups(SortFlags order, int rowStart, int rowEnd, IEnumerable<int> columns, bool refreshColumns)
    {
      var grpDescs = GroupDescriptions;
      // Sorting an unbound grid that has grouping works through the group descriptions instead of
      // moving rows. Only the last column in the list is used, and the order flags are not
      // applied.
      if (refreshColumns && !dataBinder.HasBindingCurrencyManager() && grpDescs != null && grpDescs.Count > 0)
      {
        var col = columns.Last();
        var colName = Cols[col].Name;
        bool found = false;
        foreach (var grpDesc in grpDescs)
        {
          if (grpDesc.PropertyName == colName)
          {
            // A column that is already grouped has its direction flipped instead of gaining a
            // second group.
            found = true; // toggle sort
            grpDesc.SortDirection = grpDesc.SortDirection == ListSortDirection.Ascending
              ? ListSortDirection.Descending : ListSortDirection.Ascending;
            break;
          }
        }
        if (!found) 
        { 
          // Trailing ExcludedGroupDescription entries from earlier sorts are dropped. The grid
          // therefore keeps at most one such sort group at the end of the list.
          while (grpDescs.Count > 0 && grpDescs[grpDescs.Count - 1] is ExcludedGroupDescription)
            grpDescs.RemoveAt(grpDescs.Count - 1); // remove default grouping
          var newGroupDesc = new ExcludedGroupDescription(colName, ListSortDirection.Ascending);
          GroupDescriptions.Add(newGroupDesc);
        }
        RegroupIfIdle();
      }
      else
      {
        this.dataBinder.SortRows(order, rowStart, rowEnd, columns);
        // Only exactly UseColSort records each column's own sort state. Any other flags show the
        // glyph on the first column only.
        if (order == SortFlags.UseColSort)
        {
          var orders = Enumerable.Repeat(order, columns.Count()).ToList();
          dataBinder.UpdateSortedColumns(orders, columns);
        }
        else
          this.ShowSortAt(order, columns.ElementAt(0));
      }
    }
    /// <summary>
    /// Sets the order displayed on top of the sort glyph of the specific column.
    /// </summary>
    /// <param name="order">Determines whether the sort is to be ascending or descending.</param>
    /// <param name="col">The index of the column that the grid is to sort.</param>
    public void ShowSortAt(SortFlags order, int col)
    {
      // The glyph is updated for a single column. Column -1 with None clears the glyphs.
      dataBinder.UpdateSortedColumns(new List<SortFlags> { order }, new List<int> { col });
    }
    #endregion // Sort Public Methods

    #region Sort Properties

    /// <summary>
    /// Gets or sets an XML string containing the current sorting state.
    /// </summary>
    [C1Description("SortDefinition", "Gets or sets an XML string containing the current sorting state.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Category("Behavior")]
    public string SortDefinition
    {
      get
      {
        // The sorting state is serialized to XML on read and applied from XML on write.
        return BuildSortXml();
      }
      set
      {
        ApplySortXml(value);
      }
    }

    #endregion    
    #endregion // Sorting
  }
}
