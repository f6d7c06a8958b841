#define TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls.C1GridView.Data;
using Resources = C1.Web.UI.Localization.C1Localizer;

namespace C1.Web.UI.Controls.C1GridView
{
  /// <summary>
  /// <see cref="C1GridView" /> is a data object that you put on a page to show and edit data, values, images and other objects. 
  /// <para>
  /// The C1GridView uses <see cref="C1GridViewRow"/> objects to display columns.
  /// </para>
  /// <para>
  /// The C1GridView control displays and edit data through filed objects of type <see cref="C1.Web.UI.Controls.C1GridView.C1Field"/>  
  /// which may be bound to the data-source or defined as TemplateFields.
  /// </para>
  /// C1GridView allows to define styles for different parts of control
  /// <list type="bullet" >
  /// <listheader>Styles list:</listheader>
  /// <item><term>AlternatingRowStyle</term></item>
  /// <item><term>EditRowStyle</term></item>
  /// <item><term>EmptyDataRowStyle</term></item>
  /// <item><term>FilterStyle</term></item>
  /// <item><term>FooterStyle</term></item>
  /// <item><term>GroupingStyle</term></item>
  /// <item><term>HeaderStyle</term></item>
  /// <item><term>PagerStyle</term></item>
  /// <item><term>RowStyle</term></item>
  /// <item><term>SelectedRowStyle</term></item>
  /// </list>
  /// </summary>
  public partial class C1GridView : C1ThemeableCompositeDataBoundControl, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler, IPostBackContainer, IOwnerable, ICallbackContainer, IJsonRestore
  {

    /// <summary>
    /// Occurs when a column has been moved.
    /// </summary>
    [C1Description("Occurs when a column has been moved.")]
    [C1Category("Action")]
    public event C1GridViewColumnMovedEventHandler ColumnMoved
    {
        add
        {
            Events.AddHandler(EventColumnMoved, value);
        }
        remove
        {
            Events.RemoveHandler(EventColumnMoved, value);
        }
    }


    /// <summary>
    /// Occurs when a column is moved, but before the C1GridView handles the operation.
    /// </summary>
    [C1Description("Occurs when a column is moved, but before the C1GridView handles the operation.")]
    [C1Category("Action")]
    public event C1GridViewColumnMoveEventHandler ColumnMoving
    {
        add
        {
            Events.AddHandler(EventColumnMoving, value);
        }
        remove
        {
            Events.RemoveHandler(EventColumnMoving, value);
        }
    }

    /// <summary>
    /// Occurs when the data is changed.
    /// </summary>
    [C1Description("Occurs when the data is changed.")]
    [C1Category("Behavior")]
    public event EventHandler DataChanged
    {
        add
        {
            Events.AddHandler(EventDataChanged, value);
        }
        remove
        {
            Events.RemoveHandler(EventDataChanged, value);
        }
    }

    /// <summary>
    /// Occurs after filter expression is applied to the underlying DataView's RowFilter property.
    /// </summary>
    [C1Description("Occurs after filter expression is applied to the underlying DataView's RowFilter property.")]
    public event EventHandler Filtered
    {
        add
        {
            Events.AddHandler(EventFiltered, value);
        }
        remove
        {
            Events.RemoveHandler(EventFiltered, value);
        }
    }

    /// <summary>
    /// Occurs when the preparation for filtering is started but before the C1GridView instance handles the filter operation.
    /// </summary>
    [C1Description("Occurs when the preparation for filtering is started but before the C1GridView instance handles the filter operation.")]
    public event C1GridViewFilterEventHandler Filtering
    {
        add
        {
            Events.AddHandler(EventFiltering, value);
        }
        remove
        {
            Events.RemoveHandler(EventFiltering, value);
        }
    }


    /// <summary>
    /// Occurs when the Cancel button of a item in edit mode is clicked, but before the item exits edit mode.
    /// </summary>
    [C1Description("Occurs when the Cancel button of a item in edit mode is clicked, but before the item exits edit mode.")]
    [C1Category("Action")]
    public event C1GridViewCancelEditEventHandler RowCancelingEdit
    {
        add
        {
            Events.AddHandler(EventRowCancelingEdit, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowCancelingEdit, value);
        }
    }


    /// <summary>
    /// Occurs when the Delete button is clicked.
    /// </summary>
    [C1Description("Occurs when the Delete button is clicked.")]
    [C1Category("Action")]
    public event C1GridViewDeletedEventHandler RowDeleted
    {
        add
        {
            Events.AddHandler(EventRowDeleted, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowDeleted, value);
        }
    }


    /// <summary>
    /// Occurs when the Delete button is clicked, but before the C1GridView handles the delete operation.
    /// </summary>
    [C1Description("Occurs when the Delete button is clicked, but before the C1GridView handles the delete operation.")]
    [C1Category("Action")]
    public event C1GridViewDeleteEventHandler RowDeleting
    {
        add
        {
            Events.AddHandler(EventRowDeleting, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowDeleting, value);
        }
    }

    /// <summary>
    /// Occurs when the Edit button is clicked, but before the C1GridView handles the operation.
    /// </summary>
    [C1Description("Occurs when the Edit button is clicked, but before the C1GridView handles the operation.")]
    [C1Category("Action")]
    public event C1GridViewEditEventHandler RowEditing
    {
        add
        {
            Events.AddHandler(EventRowEditing, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowEditing, value);
        }
    }

    /// <summary>
    /// Occurs when a custom aggregate is specified for a grouped row.
    /// </summary>
    [C1Description("Occurs when a custom aggregate is specified for a grouped row.")]
    [C1Category("Action")]
    public event C1GroupAggregateEventHandler GroupAggregate
    {
        add
        {
            Events.AddHandler(EventGroupAggregate, value);
        }
        remove
        {
            Events.RemoveHandler(EventGroupAggregate, value);
        }
    }


    /// <summary>
    /// Occurs when a column in the grouping area has been moved.
    /// </summary>
    [C1Description("Occurs when a column in the grouping area has been moved.")]
    [C1Category("Action")]
    public event C1GridViewGroupColumnMovedEventHandler GroupColumnMoved
    {
        add
        {
            Events.AddHandler(EventGroupColumnMoved, value);

        }
        remove
        {
            Events.RemoveHandler(EventGroupColumnMoved, value);
        }
    }

    /// <summary>
    /// Occurs when a column in the grouping area is moved, but before the C1GridView handles the operation.
    /// </summary>
    [C1Description("Occurs when a column in the grouping area is moved, but before the C1GridView handles the operation.")]
    [C1Category("Action")]
    public event C1GridViewGroupColumnMoveEventHandler GroupColumnMoving
    {
        add
        {
            Events.AddHandler(EventGroupColumnMoving, value);

        }
        remove
        {
            Events.RemoveHandler(EventGroupColumnMoving, value);
        }
    }

    /// <summary>
    /// Occurs when a column in a grouped row is set to Custom.
    /// </summary>
    [C1Description("Occurs when a column in a grouped row is set to Custom.")]
    [C1Category("Action")]
    public event C1GroupTextEventHandler GroupText
    {
        add
        {
            Events.AddHandler(EventGroupText, value);

        }
        remove
        {
            Events.RemoveHandler(EventGroupText, value);
        }
    }


    /// <summary>
    /// Occurs when a CommandEvent occurs within an item.
    /// </summary>
    [C1Description("Occurs when a CommandEvent occurs within an item.")]
    [C1Category("Action")]
    public event C1GridViewCommandEventHandler RowCommand
    {
        add
        {
            Events.AddHandler(EventRowCommand, value);

        }
        remove
        {
            Events.RemoveHandler(EventRowCommand, value);
        }
    }

    /// <summary>
    /// Occurs when an item is created and is ready for customization.
    /// </summary>
    [C1Description("Occurs when an item is created and is ready for customization.")]
    [C1Category("Behavior")]
    public event C1GridViewRowEventHandler RowCreated
    {
        add
        {
            Events.AddHandler(EventRowCreated, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowCreated, value);
        }
    }
    /// <summary>
    /// Occurs when an item is data-bound.
    /// </summary>
    [C1Description("Occurs when an item is data-bound.")]
    [C1Category("Behavior")]
    public event C1GridViewRowEventHandler RowDataBound
    {
        add
        {
            Events.AddHandler(EventRowDataBound, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowDataBound, value);
        }
    }

    /// <summary>
    /// Occurs when one of the pager buttons has been clicked.
    /// </summary>
    [C1Description("Occurs when one of the pager buttons has been clicked.")]
    [C1Category("Action")]
    public event EventHandler PageIndexChanged
    {
        add
        {
            Events.AddHandler(EventPageIndexChanged, value);
        }
        remove
        {
            Events.RemoveHandler(EventPageIndexChanged, value);
        }
    }

    /// <summary>
    /// Occurs when one of the pager buttons is clicked, but before the C1GridView control handles the paging operation.
    /// </summary>
    [C1Description("Occurs when one of the pager buttons is clicked, but before the C1GridView control handles the paging operation.")]
    [C1Category("Action")]
    public event C1GridViewPageEventHandler PageIndexChanging
    {
        add
        {
            Events.AddHandler(EventPageIndexChanging, value);

        }
        remove
        {
            Events.RemoveHandler(EventPageIndexChanging, value);
        }
    }

    /// <summary>
    /// Occurs when a item's Select button is clicked.
    /// </summary>
    [C1Description("Occurs when a item's Select button is clicked.")]
    [C1Category("Action")]
    public event EventHandler SelectedIndexChanged
    {
        add
        {
            Events.AddHandler(EventSelectedIndexChanged, value);
        }
        remove
        {
            Events.RemoveHandler(EventSelectedIndexChanged, value);
        }
    }

    /// <summary>
    /// Occurs when a row's Select button is clicked, but before the C1GridView control handles the select operation.
    /// </summary>
    [C1Description("Occurs when a row's Select button is clicked, but before the C1GridView control handles the select operation.")]
    [C1Category("Action")]
    public event C1GridViewSelectEventHandler SelectedIndexChanging
    {
        add
        {
            Events.AddHandler(EventSelectedIndexChanging, value);

        }
        remove
        {
            Events.RemoveHandler(EventSelectedIndexChanging, value);
        }
    }

    /// <summary>
    /// Occurs when header is clicked to sort a column.
    /// </summary>
    [C1Description("Occurs when header is clicked to sort a column.")]
    [C1Category("Action")]
    public event EventHandler Sorted
    {
        add
        {
            Events.AddHandler(EventSorted, value);
        }
        remove
        {
            Events.RemoveHandler(EventSorted, value);
        }
    }

    /// <summary>
    /// Occurs when header is clicked to sort a column, but before the C1GridView control handles the sort operation.
    /// </summary>
    [C1Description("Occurs when header is clicked to sort a column, but before the C1GridView control handles the sort operation.")]
    [C1Category("Action")]
    public event C1GridViewSortEventHandler Sorting
    {
        add
        {
            Events.AddHandler(EventSorting, value);

        }
        remove
        {
            Events.RemoveHandler(EventSorting, value);
        }
    }

    /// <summary>
    /// Occurs when the Update button is clicked.
    /// </summary>
    [C1Description("Occurs when the Update button is clicked.")]
    [C1Category("Action")]
    public event C1GridViewUpdatedEventHandler RowUpdated
    {
        add
        {
            Events.AddHandler(EventRowUpdated, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowUpdated, value);
        }
    }

    /// <summary>
    /// Occurs when the Update button is clicked, but before the C1GridView handles the operation.
    /// </summary>
    [C1Description("Occurs when the Update button is clicked, but before the C1GridView handles the operation.")]
    [C1Category("Action")]
    public event C1GridViewUpdateEventHandler RowUpdating
    {
        add
        {
            Events.AddHandler(EventRowUpdating, value);
        }
        remove
        {
            Events.RemoveHandler(EventRowUpdating, value);
        }
    }

    /// <summary>
    /// Loads the previously saved state of the view state of the C1GridView control.
    /// </summary>
    /// <param name="savedState">
    /// An object that represents the control state to be restored.
    /// </param>
    protected override void LoadViewState(object savedState)
    {
      Trace.WriteLine(this.ClientID + ":LoadViewState", this.ClientID);
      // The array order must match SaveViewState exactly: 0 is the base state, 1 to 11 are styles
      // in alphabetical order ending with RowHeader, and 12 is the column type map. A null slot
      // means that part had nothing to save.
      if (_viewStateGranted && savedState != null)
      {
        object[] a = (object[])savedState;
        base.LoadViewState(a[0]);
        // Going through the public style properties rather than the fields creates each style on
        // demand, so saved state has a target even if the style was never touched in this request.
        if (a[1] != null) ((IStateManager)AlternatingRowStyle).LoadViewState(a[1]);
        if (a[2] != null) ((IStateManager)EditRowStyle).LoadViewState(a[2]);
        if (a[3] != null) ((IStateManager)EmptyDataRowStyle).LoadViewState(a[3]);
        if (a[4] != null) ((IStateManager)FilterStyle).LoadViewState(a[4]);
        if (a[5] != null) ((IStateManager)FooterStyle).LoadViewState(a[5]);
        if (a[6] != null) ((IStateManager)GroupingStyle).LoadViewState(a[6]);
        if (a[7] != null) ((IStateManager)HeaderStyle).LoadViewState(a[7]);
        if (a[8] != null) ((IStateManager)PagerStyle).LoadViewState(a[8]);
        if (a[9] != null) ((IStateManager)RowStyle).LoadViewState(a[9]);
        // Slot 10 of the saved array holds the selected-row style, and it is read through the
        // DEF_PAGESIZE constant, so the load only lines up with SaveViewState while that constant
        // equals 10.
        if (a[DEF_PAGESIZE] != null) ((IStateManager)SelectedRowStyle).LoadViewState(a[DEF_PAGESIZE]);
        if (a[11] != null) ((IStateManager)RowHeader).LoadViewState(a[11]);
        if (a[12] != null) _columnTypes = (Dictionary<String, Type>)a[12];
      }
    }

    /// <summary>
    /// Saves any state that was modified after the TrackViewState method was invoked.
    /// </summary>
    /// <returns>
    /// An object.
    /// </returns>
    protected override object SaveViewState()
    {
      Trace.WriteLine(this.ClientID + ":SaveViewState", this.ClientID);
      // A null return is treated by LoadViewState as no saved state, so nothing is restored on the
      // next request.
      if (!_viewStateGranted)
        return null;
      // The slot order here is the format LoadViewState reads. Adding, removing or reordering an
      // entry means changing both methods together.
      object[] stateArr = new object[] {
        // base.SaveViewState() must be called first
        base.SaveViewState(),
        _alternatingRowStyle != null ? ((IStateManager)_alternatingRowStyle).SaveViewState() : null,
        _editRowStyle != null ? ((IStateManager)_editRowStyle).SaveViewState() : null,
        _emptyDataRowStyle != null ? ((IStateManager)_emptyDataRowStyle).SaveViewState() : null,
        _filterStyle != null ? ((IStateManager)_filterStyle).SaveViewState() : null,
        _footerStyle != null ? ((IStateManager)_footerStyle).SaveViewState() : null,
        _groupStyle != null ? ((IStateManager)_groupStyle).SaveViewState() : null,
        _headerStyle != null ? ((IStateManager)_headerStyle).SaveViewState() : null,
        _pagerStyle != null ? ((IStateManager)_pagerStyle).SaveViewState() : null,
        _rowStyle != null ? ((IStateManager)_rowStyle).SaveViewState() : null,
        _selectedRowStyle != null ? ((IStateManager)_selectedRowStyle).SaveViewState() : null,
        _rowHeader != null ? ((IStateManager)_rowHeader).SaveViewState() : null,
        _columnTypes != null ? _columnTypes : null
      };
      // When no part has state, null is returned so the page stores nothing for this control.
      // LoadViewState skips a null savedState, so the two methods stay consistent.
      if (C1BaseField.AllIsNull( stateArr))
        return null;
      return stateArr;
    }

    /// <summary>
    /// Causes tracking of view-state changes to the server control so they can be stored in the 
    /// StateBag object of the <see cref="Control.ViewState" /> property. This member 
    /// overrides <see cref="Control.TrackViewState" />.
    /// </summary>
    protected override void TrackViewState()
    {
      Trace.WriteLine(this.ClientID + ":TrackViewState", this.ClientID);
      // The base tracking starts first, then each style and column collection that already exists.
      // Styles created later are not started here.
      base.TrackViewState();
      if (_pagerStyle != null) ((IStateManager)_pagerStyle).TrackViewState();
      if (_headerStyle != null) ((IStateManager)_headerStyle).TrackViewState();
      if (_footerStyle != null) ((IStateManager)_footerStyle).TrackViewState();
      if (_rowStyle != null) ((IStateManager)_rowStyle).TrackViewState();
      if (_alternatingRowStyle != null) ((IStateManager)_alternatingRowStyle).TrackViewState();
      if (_selectedRowStyle != null) ((IStateManager)_selectedRowStyle).TrackViewState();
      if (_editRowStyle != null) ((IStateManager)_editRowStyle).TrackViewState();
      if (_groupStyle != null) ((IStateManager)_groupStyle).TrackViewState();
      if (_userColumns != null) ((IStateManager)_userColumns).TrackViewState();
      if (_autoGeneratedColumns != null) ((IStateManager)_autoGeneratedColumns).TrackViewState();
      if (_emptyDataRowStyle != null) ((IStateManager)_emptyDataRowStyle).TrackViewState();
      if (_rowHeader != null) ((IStateManager)_rowHeader).TrackViewState();
      if (_filterStyle != null) ((IStateManager)_filterStyle).TrackViewState();
    }


    /// <summary>
    /// Runs a select on the bound data source view and wraps the result in the grid's own data
    /// source helper. Returns null when there is no view or the select yields nothing.
    /// </summary>
    internal object GetDataSourceList()
    {
      object selectedData = null;
      DataSourceView view = GetData();
      if (view != null)
      {
        // The select results arrive through the callback. The code reads selectedData right after
        // this call, so it relies on the view calling back before Select returns.
        view.Select(SelectArguments, delegate(IEnumerable data)
        {
          selectedData = data;
        }
        );
      }
      if (selectedData == null)
        return null;
      if (_c1dataSource == null)
        InitializeDataSource();
      _c1dataSource.InitializeFromDataSourceNMember(selectedData, DataMember);
      return _c1dataSource.DataSource;
    }


    /// <summary>
    /// Writes the edited values of row idx back to the data source. The row is located by its
    /// DataKey, not by its position. Each check throws a localized exception instead of returning
    /// quietly.
    /// </summary>
    internal void _update(int idx)
    {
      if (idx < 0 || idx >= Rows.Count)
        throw new Exception(Resources.GetString("Row index for update not found"));
      System.Collections.IList keys = DataKeysArrayList;
      // DataKeys and Rows are expected to be parallel, so the key for a row is at the same index
      // as the row.
      if (keys == null || idx >= keys.Count)
        throw new Exception(Resources.GetString("Row key value not found in DataKeys"));
      C1GridViewRow row = Rows[idx];
      TableCellCollection cells = row.Cells;

      object dataSrc = GetDataSourceList();
      if (dataSrc == null)
        throw new Exception(Resources.GetString("Invalid data source"));
      DataSourceHelper helper = new DataSourceHelper(dataSrc);
      if (!helper.SetKeyValue(DataKeyNamesInternal, (DataKey)keys[idx]))
        throw new Exception(Resources.GetString("Row index for update not found in the data source"));
      // Cells are indexed by leaf position, so _leaves and the row's cells must line up one to
      // one. Grouped leaves and leaves that are not C1Field are skipped.
      for (int i = 0; i < _leaves.Count; i++)
      {
        C1Field col = (_leaves[i] as C1Field);
        if (col == null || (col != null && col.Grouped))
          continue;
        TableCell cell = cells[i];
        C1TemplateField tcol = col as C1TemplateField;
        if (tcol != null)
        {
          C1GridViewUpdateBindingCollection upb = tcol.UpdateBindings;
          foreach (C1GridViewUpdateBinding b in upb)
          {
            if (b.UpdateField == "")
              continue;
            // ControlProperty must have the form "ControlId.Property" with both parts non-empty.
            // For example, "txtName.Text" gives the control "txtName" and the property "Text".
            int pos = b.ControlProperty.IndexOf('.');
            if (pos <= 0 || pos >= b.ControlProperty.Length - 1)
              throw new Exception(Resources.GetString("Invalid GridUpdateBinding.ControlProperty value: ") + b.ControlProperty);
            string controlName = b.ControlProperty.Substring(0, pos);
            string property = b.ControlProperty.Substring(pos + 1);
            System.Web.UI.Control control = cell.FindControl(controlName);
            // When the template is a user control, its children sit in their own naming container,
            // so the search is repeated inside the first child.
            if (control == null && cell.Controls.Count > 0 && cell.Controls[0] is System.Web.UI.UserControl)
              control = cell.Controls[0].FindControl(controlName);
            if (control == null)
              throw new Exception(Resources.GetString("Control not found: ") + controlName);
            object controlValue = DataBinder.Eval(control, property);
            try
            {
              helper.SetFieldValue(b.UpdateField, controlValue);
            }
            catch (Exception exc)
            {
              throw new Exception(Resources.GetString("Error setting field ") + b.UpdateField, exc);
            }
          }
        }
        C1BoundField bcol = col as C1BoundField;
        if (bcol != null && !bcol.ReadOnly)
        {
          string field = bcol.DataField;
          if (field != "")
          {
            foreach (Control ctld in cell.Controls)
            {
              TextBox textBox = ctld as TextBox;
              if (textBox == null)
                continue;
              string val = textBox.Text;
              IDictionary vlist = bcol.ValueList;
              if (vlist != null)
              {
                bool found = false;
                // Two passes over the value list: the first compares display text
                // case-sensitively, the second ignores case. The first match converts the text
                // back to its key. If neither pass matches, the value becomes an empty string.
                for (int j = 0; !found && j < 2; j++)
                {
                  foreach (DictionaryEntry de in vlist)
                  {
                    if (string.Compare(de.Value.ToString(), val, j == 1) == 0)
                    {
                      val = de.Key.ToString();
                      found = true;
                      break;
                    }
                  }
                }
                if (!found)
                  val = "";
              }
              try
              {
                helper.SetFieldValue(field, val);
              }
              catch (Exception exc)
              {
                throw new Exception(Resources.GetString("Error setting field ") + field, exc);
              }
              // Only the first TextBox in a cell is taken as the editor for a bound field.
              break; // no need to consider other controls
            }
          }

        }
      }


      // All field values are set first, then the row is written back in a single Update call.
      helper.Update();
    }


    /// <summary>
    /// Updates the item in edit mode of C1Grid control. 
    /// </summary>
    public void Update()
    {
      // The flag is set before the update, so the grid rebinds afterwards and shows the stored
      // data.
      RequiresDataBinding = true;
      _update(this.EditIndex);
    }

    private string GetCallbackHref(string param)
    {
      return string.Format(@"javascript:$find(""{0}"").callback({1}, event); return false;",
                      this.ClientID, param);
    }

    private bool IsCallbacksEnabled
    {
      get
      {
        bool enabled =
          this.CallbackColMoving || this.CallbackPaging || this.CallbackSorting || this.CallbackEditing
            || this.CallbackExpanding || this.CallbackSelection || this.CallbackFiltering;
        // Callbacks need at least one callback feature turned on, a live request outside the
        // designer, and a browser that reports callback support.
        return enabled
          && !this.DesignMode
          && this.Context != null
          && this.Page.Request.Browser.SupportsCallback;
      }
    }

    private void HandleCallbackColMoving(string[] args)
    {
      RaisePostBackEvent(string.Join(":", args));
    }

    private void HandleCallbackEditing(string[] args)
    {
      // The second argument has the form "index:encodedValues". It is split once only, so any
      // colons inside the encoded values stay intact.
      string[] mode = args[1].Split(new char[] { ':' }, 2);
      int index = int.Parse(mode[0]);
      // The previous and current edit indexes are saved before the command runs, because the
      // command changes EditIndex.
      _partialPrevEditIndex = this.EditIndex;
      _partialCurEditIndex = index;

      if (args[0] == "Update")
      {
        // Posted values are applied to the row's controls before the Update command bubbles up, so
        // the update reads what the user entered on the client.
        C1GridViewRow row = this.Rows[index];
        string[] updateValues = StringEncoder.DecodeString(mode[1]);
        PatchRowWithValues(row, updateValues);
      }

      C1GridViewCommandEventArgs ee = new C1GridViewCommandEventArgs(this.Rows[index],
                this, new CommandEventArgs(args[0], mode[0]));
      this.OnBubbleEvent(this, ee);
    }

    private void HandleCallbackFiltering(string[] args)
    {
      OnBubbleEvent(this, new C1GridViewCommandEventArgs(FilterRow,
                  this, new CommandEventArgs(args[0], args[1])));
    }


    private void HandleCallbackGrouping(string[] args)
    {
    }

    private void HandleCallbackPaging(string[] args)
    {
      this.OnBubbleEvent(this, new C1GridViewCommandEventArgs(null,
                this, new CommandEventArgs(args[0], args[1])));
    }

    private void HandleCallbackSelection(string[] args)
    {
      int index = int.Parse(args[1]);
      // The selection index before the command is saved here, because the bubbled Select command
      // changes SelectedIndex.
      _partialPrevSelectIndex = this.SelectedIndex;
      OnBubbleEvent(this, new C1GridViewCommandEventArgs(this.Rows[index],
                this, new CommandEventArgs(args[0], args[1])));
    }

    private void HandleCallbackSorting(string[] args)
    {
      OnBubbleEvent(this, new C1GridViewCommandEventArgs(null,
                this, new CommandEventArgs(args[0], args[1])));
    }

    /// <summary>
    /// Each entry decodes to a pair: a column id and a new value. The value is pushed into the
    /// matching control of the row. Entries whose control is not found are ignored.
    /// </summary>
    private void PatchRowWithValues(C1GridViewRow row, string[] updateValues)
    {
      for (int i = 0; i < updateValues.Length; i++)
      {
        string[] parts = StringEncoder.DecodeString(updateValues[i]);
        string columnId = parts[0];
        string newValue = parts[1];

        System.Web.UI.Control cntrl = FindControlByName(row, columnId);

        if (cntrl != null)
        {
          // The property named by ControlValuePropertyAttribute is preferred. Only bool, int,
          // float and double are parsed, and any other property type receives the raw string.
          // Parse failures throw.
          object[] vprops = cntrl.GetType().GetCustomAttributes(typeof(ControlValuePropertyAttribute), true);
          if (vprops.Length > 0)
          {
            ControlValuePropertyAttribute vprop = (ControlValuePropertyAttribute)vprops[0];
            PropertyInfo pInfo = cntrl.GetType().GetProperty(vprop.Name);

            object val = null;
            Type pt = pInfo.PropertyType;
            if (pt == typeof(bool))
            {
              val = bool.Parse(newValue);
            }
            else if (pt == typeof(int))
            {
              val = int.Parse(newValue);
            }
            else if (pt == typeof(float))
            {
              val = float.Parse(newValue);
            }
            else if (pt == typeof(double))
            {
              val = double.Parse(newValue);
            }
            else
            {
              val = newValue;
            }
            pInfo.SetValue(cntrl, val, null);
          }
          else
          {
            ListControl lc = cntrl as ListControl;
            if (lc != null)
            {
              lc.SelectedValue = newValue;
            }
            else
            {
              IEditableTextControl tc = cntrl as IEditableTextControl;
              if (tc != null)
              {
                tc.Text = newValue;
              }
              else
              {
                ICheckBoxControl cc = cntrl as ICheckBoxControl;
                if (cc != null)
                {
                  bool ccVal;
                  // A value that does not parse as a bool leaves the checkbox unchanged. The
                  // typed-property branch above throws instead.
                  if (bool.TryParse(newValue, out ccVal))
                  {
                    cc.Checked = ccVal;
                  }
                }
              }
            }
          }
        }
      }
    }


    #region ICallbackEventHandler Members

    void ICallbackEventHandler.RaiseCallbackEvent(string arg)
    {
      if (string.IsNullOrEmpty(arg))
        return;
      // The request is first passed through the ajax helper. The result is split once into a
      // command and its argument, so the argument may itself contain colons.
      string[] parts = _ajaxHelper.ProcessRequest(arg).Split(new char[] { ':' }, 2);

      _callbackCommand = parts[0];
      _callbackArgument = (parts.Length > 1) ? parts[1] : string.Empty;
      switch (parts[0])
      {
        case "ColMove":
        case "GroupColMove":
          HandleCallbackColMoving(parts);
          _requiresDataBindingOnPostBack = true;
          break;
        case "Grp":
          HandleCallbackGrouping(parts);
          // The grouping handler does nothing. A grid bound through DataSourceID keeps its current
          // rebind flag, and any other grid is forced to rebind.
          _requiresDataBindingOnPostBack = (this.IsBoundUsingDataSourceID) ? _requiresDataBindingOnPostBack : true;
          break;
        case "Page":
          HandleCallbackPaging(parts);
          _requiresDataBindingOnPostBack = true;
          break;
        // Selection is the only command here that does not force a rebind on postback.
        case "Select":
          HandleCallbackSelection(parts);
          break;
        case "Sort":
          HandleCallbackSorting(parts);
          _requiresDataBindingOnPostBack = true;
          break;
        case "Edit":
        case "Cancel":
        case "Update":
        case "Delete":
          HandleCallbackEditing(parts);
          _requiresDataBindingOnPostBack = true;
          break;
        case "Filter":
          HandleCallbackFiltering(parts);
          _requiresDataBindingOnPostBack = true;
          break;
        default:
          // An unknown command throws, so the callback fails instead of being ignored.
          throw new NotSupportedException();
      }
      // The grid is always rebound at the end of a callback, after the command has changed paging,
      // sorting, editing or selection state.
      this.DataBind(true);

    }

    #endregion
  }

}
