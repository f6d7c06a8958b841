/*
 * Implements the grid's postback, callback and JSON state interfaces. A client callback is
 * answered by GetCallbackResult, which renders either the whole grid contents or only the rows the
 * command touched. It then appends the serialized control state, whose InnerState part is packed
 * by the InnerState getter. RestoreStateFromJson reads that same InnerState hashtable back,
 * followed by the top-level property values. The partial-render index fields are shared between
 * the two: a callback sets them, InnerState stores them, and restore reloads the previous select
 * and edit indices for the next callback. LoadViewState and SaveViewState are only called from
 * here with _viewStateGranted set to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;
using System.ComponentModel.Design.Serialization;
using System.Collections.Specialized;
using System.Web.UI.WebControls.Adapters;
using C1.Web.UI.Utils;
using C1.Web.UI.Utils.Json;

namespace C1.Web.UI.Controls.C1GridView {
    /// <summary>
    /// Represents a bound or unbound data grid control.
    /// </summary>
    public partial class C1GridView 
        : C1ThemeableCompositeDataBoundControl
        , IPostBackDataHandler 
        , IPostBackEventHandler 
        , ICallbackEventHandler 
        , IPostBackContainer
        , IOwnerable
        , ICallbackContainer 
        , IJsonRestore
    {
        #region Implenentation for ICallbackContainer

        /// <summary>
        /// Registers the argument for event validation under the grid's UniqueID, but only when the
        /// control sits on a page. Any exception from registration is caught and ignored, so the
        /// callback href is returned either way.
        /// </summary>
        string ICallbackContainer.GetCallbackScript(IButtonControl buttonControl, string argument)
        {
            if (Page != null)
            {
                try
                {
                    this.Page.ClientScript.RegisterForEventValidation(this.UniqueID, argument);
                }
                catch (Exception) { }
            }

            return GetCallbackHref(argument);
        }

        #endregion
        #region ICallbackEventHandler Members

        /// <summary>
        /// Builds the callback reply in one of two ways, chosen by ActionAllowsPartial. Either the
        /// full contents are rendered, or only the rows affected by a group expand, select or edit.
        /// The reply encodes the command, a "1" or "0" partial flag, the HTML and the JSON state.
        /// </summary>
        string ICallbackEventHandler.GetCallbackResult()
        {
            string htmlResult = string.Empty;

            if (!ActionAllowsPartial)
            {
                // A full render replaces every row, so no previously selected or edited row needs
                // to be re-rendered on the next partial callback.
                _partialPrevSelectIndex = -1;
                _partialPrevEditIndex = -1;
                using (StringWriter sw = new StringWriter())
                {
                    using (HtmlTextWriter writer = new HtmlTextWriter(sw))
                    {
                        // The hierarchy is prepared and finished before RenderContents, so the
                        // rendered markup reflects the prepared rows.
                        PrepareControlHierarchy(writer);
                        PrepareControlHierarchyEnd();
                        this.RenderContents(writer);
                        sw.Flush();
                        htmlResult = sw.ToString();
                    }
                }

                string scriptResult = string.Empty;
                // With the filter row shown, the client-script descriptors of child and filter
                // controls are gathered so their scripts travel with the new markup.
                if (ShowFilter)
                {
                    List<ScriptDescriptor> scriptDescriptors = GetChildControlDescriptors();
                    StringBuilder scriptResultBuilder = new StringBuilder();
                    foreach (ScriptDescriptor scriptDescriptor in scriptDescriptors)
                    {
                        // GetScript on ScriptDescriptor is not public, so it is invoked through
                        // reflection, and each descriptor's script is appended in list order.
                        scriptResultBuilder.Append(typeof(ScriptDescriptor).GetMethod("GetScript", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod).Invoke(scriptDescriptor, null));
                    }
                    scriptResult = scriptResultBuilder.ToString();
                }
                // The HTML and the filter scripts are packed into one encoded string. The script
                // part is empty when ShowFilter is false.
                htmlResult = StringEncoder.EncodeString(htmlResult, scriptResult);
            }
            else
            {
                using (StringWriter sw = new StringWriter())
                {
                    using (HtmlTextWriter writer = new HtmlTextWriter(sw))
                    {
                        PrepareControlHierarchy(writer);
                        C1Table master = (C1Table)getMasterTable();
                        // For "Grp", _callbackArgument is the group key and its level is the text
                        // after the last '-'. For example, "k-2" gives LastIndexOf 1, a start of 2
                        // and level 2. A key without '-' has the whole string parsed.
                        if (_callbackCommand == "Grp")
                        {
                            // restore state:
                            string strGrpKey = _callbackArgument;
                            int levelStartIndex = (_callbackArgument.LastIndexOf('-') + 1);
                            int grpLevel = int.Parse(_callbackArgument.Substring(levelStartIndex, _callbackArgument.Length - levelStartIndex));

                            // search the group that will be expanded:
                            GroupInfo expandingGroup = null;
                            // Leaf columns are scanned in order. The first C1Field whose range for
                            // the key has both Start and End set supplies the group info, and the
                            // scan then stops.
                            for (int i = 0; i < _leaves.Count && expandingGroup == null; ++i)
                            {
                                C1Field col = _leaves[i] as C1Field;
                                if (col != null)
                                {
                                    GroupRange gr = GroupRangeHelper.SearchGroupRange(col, strGrpKey);
                                    if (gr != null && gr.Start != -1 && gr.End != -1)
                                        expandingGroup = col._groupInfo;
                                }
                            }

                            // When no column holds the key, expand stays null and no rows are
                            // written.
                            GroupRange expand = expandingGroup != null ? expandingGroup.ExpandInfo[strGrpKey] : null;

                            // Finishing the hierarchy comes before ProcessMerging so that row
                            // spans are applied to the final rows before the group rows are
                            // rendered.
                            PrepareControlHierarchyEnd();

                            // need to apply rowspanning:
                            ProcessMerging(master);

                            // Renders master-table rows Start through End inclusive and skips
                            // hidden ones. For example, Start 5 and End 8 render up to four rows.
                            if (expand != null)
                            {
                                // render only inner part:
                                for (int i = expand.Start; i <= expand.End; ++i)
                                {
                                    C1GridViewRow row = (C1GridViewRow)master.Rows[i];
                                    if (row.Visible)
                                        row.RenderControl(writer);
                                }
                            }
                        }
                        else
                        {
                            // editing or selection:
                            PrepareControlHierarchyEnd();

                            // partialIndex is the row to render now. partialPrevIndex is the row
                            // selected or edited before, which is re-rendered too so its client
                            // copy is replaced.
                            int partialIndex = -1, partialPrevIndex = -1;

                            if (_callbackCommand == "Select")
                            {
                                // selection:
                                partialIndex = SelectedIndex;
                                // Stores the client-side position of the newly selected row,
                                // counted over visible non-footer rows of the master table.
                                _partialCurSelectIndexCl = GetVisibleAbsRowIndex(master, Rows[partialIndex]);

                                // Reselecting the same row clears the previous index, so the row
                                // is not sent twice.
                                if (partialIndex == _partialPrevSelectIndex)
                                    _partialPrevSelectIndex = -1;

                                partialPrevIndex = _partialPrevSelectIndex;
                                if (partialPrevIndex != -1)
                                    _partialPrevSelectIndexCl = GetVisibleAbsRowIndex(master, Rows[partialPrevIndex]);
                            }
                            else
                            {
                                // editing:
                                partialIndex = _partialCurEditIndex;
                                // Editing mirrors selection, using _partialCurEditIndex as the
                                // current row and the Cl fields for client positions.
                                _partialCurEditIndexCl = GetVisibleAbsRowIndex(master, Rows[partialIndex]);

                                if (partialIndex == _partialPrevEditIndex)
                                    _partialPrevEditIndex = -1;

                                partialPrevIndex = _partialPrevEditIndex;
                                if (partialPrevIndex != -1)
                                    _partialPrevEditIndexCl = GetVisibleAbsRowIndex(master, Rows[partialPrevIndex]);
                            }


                            // The current row is always written first, so Rows[partialIndex] must
                            // be a valid index.
                            Rows[partialIndex].RenderControl(writer);

                            // A previous row is appended after the "$!$!$" separator. It is forced
                            // visible while rendering so its markup is emitted even if hidden,
                            // then its visibility is restored.
                            if (partialPrevIndex >= 0 && partialPrevIndex < Rows.Count)
                            {
                                writer.Write("$!$!$");
                                bool isVisible = Rows[partialPrevIndex].Visible;
                                Rows[partialPrevIndex].Visible = true;
                                Rows[partialPrevIndex].RenderControl(writer);
                                Rows[partialPrevIndex].Visible = isVisible;
                            }
                        }

                        writer.Flush();
                        htmlResult = sw.ToString();
                    }
                }
            }

            // State is serialized after rendering, so the index fields set above are part of the
            // returned state.
            string jsonstate = C1.Web.UI.Utils.Json.JsonHelper.ObjectToString(this, this);

            return _ajaxHelper.PrepareResponse(StringEncoder.EncodeString(_callbackCommand, (ActionAllowsPartial ? "1" : "0"), htmlResult, jsonstate));
        }

        /// <summary>
        /// Computes the visible row position in the row collection.
        /// </summary>
        /// <param name="master">The master table.</param>
        /// <param name="row">Row to find index of.</param>
        /// <returns>The row index.</returns>
        private int GetVisibleAbsRowIndex(Table master, C1GridViewRow row)
        {
            // Counts the visible, non-footer master rows that come before the given row. With rows
            // [A visible, B hidden, C visible], C gives 1. The row's own visibility is not
            // checked, and -1 means it was not found.
            int index = 0;
            for (int i = 0; i < master.Rows.Count; ++i)
            {
                C1GridViewRow curRow = (C1GridViewRow)master.Rows[i];
                if (curRow == row)
                    return index;

                if (curRow.Visible && curRow.TableSection != TableRowSection.TableFooter)
                    ++index;
            }

            return -1;
        }

        /// <summary>
        /// Gets a collection of ScriptDescriptior objects that represents ECMAScript (JavaScript) client components.
        /// </summary>
        private List<ScriptDescriptor> GetChildControlDescriptors()
        {
            // Collects descriptors from direct child script controls first, then from the filter
            // controls of bound leaf columns.
            List<ScriptDescriptor> scriptDescriptors = new List<ScriptDescriptor>();

            // Add child controls script descriptors.
            foreach (Control c in this.Controls)
                if (c is IScriptControl)
                    scriptDescriptors.AddRange(((IScriptControl)c).GetScriptDescriptors());

            // Add autogenerated (and "edit-inside-cells") columns filter controls script descriptors.
            foreach (C1BaseField column in _leaves)
            {
                if (column is C1BoundField)
                {
                    C1BoundField boundColumn = column as C1BoundField;
                    // A non-empty FCClientID marks a bound column with a filter control, whose
                    // whole subtree is searched for script controls.
                    if (boundColumn.FCClientID != string.Empty)
                    {
                        ArrayList list = FindScriptChildControls(boundColumn.FilterControl);

                        foreach (IScriptControl sc in list)
                            scriptDescriptors.AddRange(sc.GetScriptDescriptors());
                    }
                }
            }

            return scriptDescriptors;
        }

        /// <summary>
        /// Recursively goes through all control childs and returns ones that implements IScriptControl interface.
        /// </summary>
        private ArrayList FindScriptChildControls(Control control)
        {
            // Depth-first: a control is listed before its descendants.
            ArrayList list = new ArrayList();

            if (control is IScriptControl)
                list.Add(control);

            foreach (Control c in control.Controls)
                list.AddRange(FindScriptChildControls(c));

            return list;
        }
        #endregion

        #region IPostBackContainer Members

        /// <summary>
        /// Builds postback options targeting the grid with the argument
        /// "CommandName:CommandArgument", for example "Select:3", and requires the javascript:
        /// protocol. A null control throws ArgumentException.
        /// </summary>
        PostBackOptions IPostBackContainer.GetPostBackOptions(IButtonControl ctrl)
        {
            if (ctrl != null) 
            {
                PostBackOptions postBackOptions = new PostBackOptions(
                    this,
                    string.Format("{0}:{1}",
                    ctrl.CommandName,
                    ctrl.CommandArgument));

                postBackOptions.RequiresJavaScriptProtocol = true;

                return postBackOptions;
            }
            throw new ArgumentException("ctrl");
        }

        #endregion

        #region IOwnerable Members

        /// <summary>
        /// The grid reports no owner, and any assigned owner is discarded.
        /// </summary>
        IOwnerable IOwnerable.Owner
        {
            set
            {
                // Do nothing
            }
            get
            {
                return null;
            }
        }

        #endregion

        #region IJsonRestore Members

        /// <summary>
        /// A new hashtable is built on every read. Most entries are added only when they differ
        /// from the defaults that RestoreStateFromJson falls back to, such as PageCount 1 or the -1
        /// indices. Binary parts are stored as LosFormatter strings.
        /// </summary>
        [Layout(LayoutType.None)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Json(true, true, (object)null)]
        public Hashtable InnerState
        {
            get
            {
                Hashtable h = new JsonEmptiableHashtable();

                if (_autoGeneratedColumns != null && _autoGeneratedColumns.Count > 0)
                    h["agc"] = _autoGeneratedColumns;

                if (_dataKeysArrayList != null && _dataKeysArrayList.Count > 0)
                {
                    object[] dkstates = new object[_dataKeysArrayList.Count];
                    // Each data key saves its own view state through IStateManager, and the
                    // resulting array is serialized as one string.
                    for (int i = 0; i < _dataKeysArrayList.Count; ++i)
                        dkstates[i] = ((IStateManager)_dataKeysArrayList[i]).SaveViewState();
                    h["dk"] = SerializeInnerState(dkstates);
                }

                if (EditItemValues.Count > 0)
                    h["eiv"] = SerializeInnerState(OrderedDictionaryHelper.SaveToArrayList(EditItemValues));

                // HSplitPos is one less than the fixed-row count, so zero fixed rows gives -1.
                h["HSplitPos"] = _fixedRowsCount - 1;

                if (PageCount != 1)
                    h["PageCount"] = PageCount;

                if (_autoGenColsSortDirection != C1SortDirection.Ascending)
                    h["agcsd"] = _autoGenColsSortDirection;

                if (_autoGenColsSortExpression != "")
                    h["agcse"] = _autoGenColsSortExpression;

                // SaveViewState is called only while _viewStateGranted is true, and the flag is
                // reset right after.
                _viewStateGranted = true;
                object viewstate = SaveViewState();
                _viewStateGranted = false;

                if (viewstate != null)
                    h["vs"] = SerializeInnerState(viewstate);

                // Only ppsi and ppei among these index values are read back by
                // RestoreStateFromJson.
                if (_partialPrevSelectIndex != -1)
                    h["ppsi"] = _partialPrevSelectIndex;

                if (_partialCurSelectIndexCl != -1)
                    h["pcsic"] = _partialCurSelectIndexCl;

                if (_partialPrevSelectIndexCl != -1)
                    h["ppsic"] = _partialPrevSelectIndexCl;

                if (_partialPrevEditIndex != -1)
                    h["ppei"] = _partialPrevEditIndex;

                if (_partialCurEditIndexCl != -1)
                    h["pceic"] = _partialCurEditIndexCl;

                if (_partialPrevEditIndexCl != -1)
                    h["ppeic"] = _partialPrevEditIndexCl;

                // Always written, because restore casts this entry without a null check.
                h["reqdbonpb"] = _requiresDataBindingOnPostBack;
                h["UniqueID"] = UniqueID;

                return h;
            }
        }

        private static LosFormatter CreateInnerStateFormatter()
        {
            // Serialize and Deserialize both build their formatter here, so they share the same
            // MAC setting and key modifier (the grid's full type name) and the strings round-trip.
            return new LosFormatter(true, typeof(C1GridView).FullName);
        }

        private static string SerializeInnerState(object state)
        {
            using (StringWriter sw = new StringWriter())
            {
                CreateInnerStateFormatter().Serialize(sw, state);
                return sw.ToString();
            }
        }

        private static object DeserializeInnerState(string state)
        {
            return CreateInnerStateFormatter().Deserialize(state);
        }

        /// <summary>
        /// Does nothing for null state. The InnerState part is applied first, then each top-level
        /// value, with a fixed default whenever its key is absent.
        /// </summary>
        void IJsonRestore.RestoreStateFromJson(object state)
        {
            if (state != null)
            {
                Hashtable hin = (Hashtable)state;

                object v;

                if ((v = hin["InnerState"]) != null)
                {
                    Hashtable h = (Hashtable)v;

                    if ((v = h["agcsd"]) != null)
                        _autoGenColsSortDirection = (C1SortDirection)v;
                    if ((v = h["agcse"]) != null)
                        _autoGenColsSortExpression = (string)v;

                    // The grid's view state is restored with _viewStateGranted set, matching how
                    // it was saved.
                    string vs = (string)h["vs"];
                    if (vs != null)
                    {
                        _viewStateGranted = true;
                        LoadViewState(DeserializeInnerState(vs));
                        _viewStateGranted = false;
                    }

                    if ((v = h["agc"]) != null)
                    {
                        if (_autoGeneratedColumns == null)
                            _autoGeneratedColumns = new C1BaseFieldCollection(this);

                        ((IJsonRestore)_autoGeneratedColumns).RestoreStateFromJson(v);
                    }

                    if ((v = h["eiv"]) != null)
                        OrderedDictionaryHelper.LoadFromArrayList(EditItemValues, (ArrayList)
                            DeserializeInnerState((string)v));
                    if ((v = h["dk"]) != null)
                    {
                        object[] dkstates = (object[])DeserializeInnerState((string)v);
                        for (int i = 0; i < dkstates.Length; ++i)
                        {
                            // Each saved key state gets a new DataKey built from
                            // DataKeyNamesInternal. Because DataKeysArrayList[i] is indexed right
                            // after Add, the list is expected to start empty.
                            DataKeysArrayList.Add(new DataKey(new OrderedDictionary(DataKeyNamesInternal.Length), DataKeyNamesInternal));
                            ((IStateManager)DataKeysArrayList[i]).LoadViewState(dkstates[i]);
                        }
                    }

                    // A missing PageCount means 1, matching the getter, which omits it when it is
                    // 1.
                    _pageCount = (v = h["PageCount"]) != null ? (int)v : 1;

                    if ((v = h["ppsi"]) != null)
                        _partialPrevSelectIndex = (int)v;

                    if ((v = h["ppei"]) != null)
                        _partialPrevEditIndex = (int)v;

                    // The cast needs "reqdbonpb" to be present. The getter always writes it.
                    _requiresDataBindingOnPostBack = (bool)h["reqdbonpb"];
                }

                // Each missing flag falls back to its default. For example, AllowAutoSort defaults
                // to true and AllowPaging to false.
                _allowAutoSort = (v = hin["AllowAutoSort"]) != null ? (bool)v : true;
                _allowColMoving = (v = hin["AllowColMoving"]) != null ? (bool)v : false;
                _allowColSizing = (v = hin["AllowColSizing"]) != null ? (bool)v : false;
                _allowCustomPaging = (v = hin["AllowCustomPaging"]) != null ? (bool)v : false;
                _allowGrouping = (v = hin["AllowGrouping"]) != null ? (bool)v : false;
                _allowPaging = (v = hin["AllowPaging"]) != null ? (bool)v : false;
                _allowSorting = (v = hin["AllowSorting"]) != null ? (bool)v : false;
                _autoGenerateColumns = (v = hin["AutoGenerateColumns"]) != null ? (bool)v : true;
                _autoGenerateDeleteButton = (v = hin["AutoGenerateDeleteButton"]) != null ? (bool)v : false;
                _autoGenerateEditButton = (v = hin["AutoGenerateEditButton"]) != null ? (bool)v : false;
                _autoGenerateFilterButton = (v = hin["AutoGenerateFilterButton"]) != null ? (bool)v : false;
                _autoGenerateSelectButton = (v = hin["AutoGenerateSelectButton"]) != null ? (bool)v : false;
                _callbackOptions = (v = hin["CallbackOptions"]) != null ? 
                    (CallbackOptions)v : CallbackOptions.None;
                _caption = (v = hin["Caption"]) != null ? (string)v : "";
                _captionAlign = (v = hin["CaptionAlign"]) != null ? 
                    (TableCaptionAlign)v : TableCaptionAlign.NotSet;

                // Column data kept outside view state is saved by traversal index before Columns
                // is restored. Afterwards it is reattached by each column's OriginalTraverseIndex.
                // For example, a column moved from index 2 to 0 still gets the data saved at 2.
                Dictionary<int, object> unviewstated = new Dictionary<int, object>();
                foreach (C1BaseField column in Columns.Traverse())
                {
                    if (column.HasUnviewstatedData) unviewstated.Add(column.TravIdx, column.SaveUnviewstatedData());
                }

                ((IJsonRestore)Columns).RestoreStateFromJson(hin["Columns"]);

                foreach (C1BaseField column in Columns.Traverse())
                {
                    if (column.HasUnviewstatedData)
                    {
                        int origtrav = column.OriginalTraverseIndex;
                        if (unviewstated.ContainsKey(origtrav))
                            column.LoadUnviewstatedData(unviewstated[origtrav]);
                    }
                }

                // DataKeyNames arrives as an ArrayList and is turned into a string array. When it
                // is absent the field becomes null.
                _dataKeyNames = (v = hin["DataKeyNames"]) != null ? (string[])((ArrayList)v).ToArray(typeof(string)) : null;
                // Unit values are stored as strings and parsed back, falling back to the class
                // default constants.
                _defaultColumnWidth = (v = hin["DefaultColumnWidth"]) != null ? new Unit((string)v) : new Unit(DEF_DEFAULTCOLUMNWIDTH);
                _defaultRowHeight = (v = hin["DefaultRowHeight"]) != null ? new Unit((string)v) : new Unit(DEF_DEFAULTROWHEIGHT);
                _editIndex = (v = hin["EditIndex"]) != null ? (int)v : -1;
                _emptyDataText = (v = hin["EmptyDataText"]) != null ? (string)v : "";
                _filterMode = (v = hin["FilterMode"]) != null ? (FilterMode)v : FilterMode.None;
                _groupByCaption = (v = hin["GroupByCaption"]) != null ? (string)v : DEF_GROUPBYCAPTION;
                _groupIndent = (v = hin["GroupIndent"]) != null ? new Unit((string)v) : new Unit("");
                _optimizeParialRendering = (v = hin["OptimizePartialRendering"]) != null ? (bool)v : true;
                _pageIndex = (v = hin["PageIndex"]) != null ? (int)v : 0;
                _pageSize = (v = hin["PageSize"]) != null ? (int)v : DEF_PAGESIZE;
                ((IJsonRestore)ResizeSettings).RestoreStateFromJson(hin["ResizeSettings"]);
                ((IJsonRestore)PagerSettings).RestoreStateFromJson(hin["PagerSettings"]);
                _rowHeaderColumn = (v = hin["RowHeaderColumn"]) != null ? (string)v : "";
                _selectedIndex = (v = hin["SelectedIndex"]) != null ? (int)v : -1;
                _showFilter = (v = hin["ShowFilter"]) != null ? (bool)v : false;
                _showFooter = (v = hin["ShowFooter"]) != null ? (bool)v : false;
                _showHeader = (v = hin["ShowHeader"]) != null ? (bool)v : true;
                ((IJsonRestore)ScrollSettings).RestoreStateFromJson(hin["ScrollSettings"]);
                _useAccessibleHeader = (v = hin["UseAccessibleHeader"]) != null ? (bool)v : true;
                _virtualItemCount = (v = hin["VirtualItemCount"]) != null ? (int)v : 0;
                // The nested settings objects, such as resize, pager, scroll and filter, each
                // restore their own part from the matching key.
                _virtualScrollSize = (v = hin["VirtualScrollSize"]) != null ? (int)v : DEF_VIRTUALSCROLLSIZE;

                ((IJsonRestore)FilterSettings).RestoreStateFromJson(hin["FilterSettings"]);
            }
        }

        #endregion
    }
}
