/*
 * Provides design-time support for C1GridView. It feeds the smart-tag panel, renders the
 * design-surface HTML, exposes template groups for template editing, and rebuilds columns when the
 * data source schema changes. PropertyBuilder opens the property builder dialog through this
 * class's own IWindowsFormsEditorService implementation. While the dialog is open, data source
 * events are suppressed and schema refreshes are ignored. Schema refreshes run
 * SchemaRefreshedCallback inside a designer transaction; after asking the user, it may clear the
 * columns and regenerate them through RefreshSchema. GetTemplateStyle composes template styles
 * from column and grid styles, keyed by the indices in the two TemplateInfo tables.
 */
using C1.Shared.Design.C1GridView;
using C1.Web.UI.Controls.C1GridView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
    [SupportsPreviewControl(true)]
    public class C1GridViewDesigner : DataBoundControlDesigner, IWindowsFormsEditorService, IServiceProvider
    {
        /// <summary>
        /// Created on the first read of ActionLists and reused after that.
        /// </summary>
        private C1GridViewActionList _actions;
        /// <summary>
        /// True only while PropertyBuilder runs, so that OnSchemaRefreshed returns early during
        /// that time.
        /// </summary>
        private bool _ignoreSchemaRefreshedEvent;
        /// <summary>
        /// Non-null only while the dialog is shown; BuilderDialogSetDirty checks it to tell whether
        /// the dialog is open.
        /// </summary>
        private PropertyBuilderDialog _propBuilderDialog;
        /// <summary>
        /// The panel index the dialog selects when its Load event fires.
        /// </summary>
        private int _startPanel = 0;

        public C1GridViewDesigner()
        { }        

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The collection is rebuilt on every read, with the base lists first and then this
                // grid's list, but the list object itself is reused.
                DesignerActionListCollection col = new DesignerActionListCollection();
                col.AddRange(base.ActionLists);

                if (_actions == null)
                    _actions = new C1GridViewActionList(this);

                col.Add(_actions);

                return col;
            }
        }

        private C1GridView C1GridView
        {
            get { return this.Component as C1GridView; }
        }

        internal IDataSourceViewSchema DataSourceSchema
        {
            get
            {
                // Null when there is no designer view.
                return DesignerView == null ? null : DesignerView.Schema;
            }
        }

        internal IDataSourceFieldSchema[] DataSourceSchemaFields
        {
            get
            {
                IDataSourceViewSchema _schema = DataSourceSchema;
                // Returns an empty array when there is no schema.
                return _schema == null ? new IDataSourceFieldSchema[0] : _schema.GetFields();
            }
        }

        protected override int SampleRowCount
        {
            get
            {
                C1GridView grid = C1GridView;
                // With paging off, the preview shows 5 sample rows; with paging on and PageSize
                // 10, it shows 10.
                return grid.AllowPaging == false ? 5 : grid.PageSize;
            }
        }

        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                // Adds one group for each C1TemplateField column, holding its five column
                // templates. Each group is titled with the column index and header text, e.g.
                // column 2 with header Price gives "Column[2] - Price". After that comes one group
                // each for the EmptyData and Pager templates. Both loops sit inside the Count
                // check, so a grid with no columns gets no added groups.
                C1BaseFieldCollection _columns = C1GridView.Columns;
                C1GridView _grid = C1GridView;
                TemplateGroupCollection _res = base.TemplateGroups;

                if (_columns.Count > 0)
                {
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        C1BaseField _field = _columns[i];
                        if (_field is C1TemplateField)
                        {
                            string _title = string.Format("Column[{0}]", i);
                            if (!string.IsNullOrEmpty(_field.HeaderText))
                            {
                                _title += " - " + _field.HeaderText;
                            }

                            TemplateGroup _group = new TemplateGroup(_title);
                            for (int j = 0; j < _templatesColumnInfo.Length; j++)
                            {
                                TemplateInfo _info = _templatesColumnInfo[j];
                                // Each definition edits the named template property on the field
                                // and previews it with the style GetTemplateStyle composes for
                                // that slot.
                                TemplateDefinition _tmplgrp = new TemplateDefinition(this, _info.DisplayName, _field, _info.PropertyName, GetTemplateStyle(_info.StyleIndex, _grid, (C1TemplateField)_field));
                                _tmplgrp.SupportsDataBinding = _info.Bindable;
                                _group.AddTemplateDefinition(_tmplgrp);
                            }
                            _res.Add(_group);
                        }
                    }

                    {
                        for (int j = 0; j < _templatesGridInfo.Length; j++)
                        {
                            TemplateInfo _info = _templatesGridInfo[j];
                            TemplateGroup _group = new TemplateGroup(_info.DisplayName);
                            // Grid-level templates edit properties on the grid itself. The null
                            // column argument is accepted because style indices 20 and 21 never
                            // read it.
                            TemplateDefinition _tmplgrp = new TemplateDefinition(this, _info.DisplayName, this.Component, _info.PropertyName, GetTemplateStyle(_info.StyleIndex, _grid, null));
                            _tmplgrp.SupportsDataBinding = _info.Bindable;
                            _group.AddTemplateDefinition(_tmplgrp);
                            _res.Add(_group);
                        }
                    }
                }
                return _res;
            }
        }

        /// <summary>
        /// Style indices 0 to 4 select the column cases in GetTemplateStyle. The Bindable flag sets
        /// SupportsDataBinding, so the header and footer templates get no data binding.
        /// </summary>
        private static TemplateInfo[] _templatesColumnInfo = 
        {
      new TemplateInfo("AlternatingItem Template", "AlternatingItemTemplate", true, 0),
      new TemplateInfo("Header Template", "HeaderTemplate", false, 1),
      new TemplateInfo("Item Template", "ItemTemplate", true, 2),
      new TemplateInfo("EditItem Template", "EditItemTemplate", true, 3),
      new TemplateInfo("Footer Template", "FooterTemplate", false, 4)
    };
        /// <summary>
        /// Indices 20 and 21 select the grid-level cases in GetTemplateStyle.
        /// </summary>
        private static TemplateInfo[] _templatesGridInfo = 
        {
      new TemplateInfo("EmptyData Template", "EmptyDataTemplate", true, 20),
      new TemplateInfo("Pager Template",     "PagerTemplate",     true, 21)
    };

        private struct TemplateInfo
        {
            public TemplateInfo(string displayName, string propertyName, bool bindable, int styleIndex)
            {
                DisplayName = displayName;
                PropertyName = propertyName;
                Bindable = bindable;
                StyleIndex = styleIndex;
            }

            public string DisplayName;
            public string PropertyName;
            public bool Bindable;
            public int StyleIndex;
        }

        protected override bool UsePreviewControl
        {
            get { return true; }
        }

        internal bool BuilderDialogSetDirty()
        {
            if (_propBuilderDialog != null)
            {
                // Returns true only when the dialog was open and has been marked dirty.
                _propBuilderDialog.SetDirty(null);
                return true;
            }
            return false;
        }

        public override string GetDesignTimeHtml()
        {
            // Refreshes the cached property descriptors first, so the rendering reflects current
            // values.
            TypeDescriptor.Refresh(Component);
            // Because UsePreviewControl is true, ViewControl is a preview copy rather than the
            // component itself.
            C1GridView grid = (C1GridView)ViewControl;

            string result = string.Empty;
            try
            {
                result = base.GetDesignTimeHtml();

                string fixedCss = string.Empty;
                if (grid.ScrollSettings.ScrollMode != C1GridViewScrollMode.None)
                {
                    // css_end marks the first '>', so the edits touch only the style of the
                    // outermost opening tag. Each call keeps css_end in step as text is removed or
                    // inserted. Removing left, top and position keeps the grid from being offset
                    // inside the wrapper div.
                    int css_end = result.IndexOf('>');
                    result = RemoveOrChangeStyleProp(result, "left:", 0, ref css_end, string.Empty);
                    result = RemoveOrChangeStyleProp(result, "top:", 0, ref css_end, string.Empty);
                    result = RemoveOrChangeStyleProp(result, "position:", 0, ref css_end, string.Empty);

                    // When this check holds, the inner size becomes 101%, and the wrapper takes
                    // the grid's own size, overflow:scroll, and its left and top.
                    if (IsVS2008())
                    {
                        string _overflow = "overflow:scroll";
                        result = RemoveOrChangeStyleProp(result, "height:", 0, ref css_end, "101%");
                        result = RemoveOrChangeStyleProp(result, "width:", 0, ref css_end, "101%");

                        // An empty Unit prints as an empty string, so the inline style value is
                        // used instead.
                        string _width = grid.Width.ToString();
                        if (string.IsNullOrEmpty(_width) && grid.Style["width"] != null)
                        {
                            _width = grid.Style["width"];
                        }

                        string _height = grid.Height.ToString();
                        if (string.IsNullOrEmpty(_height) && grid.Style["height"] != null)
                        {
                            _height = grid.Style["height"];
                        }

                        // Example: Width 300px, Height 200px and no left or top gives
                        // "height:200px;width:300px;overflow:scroll;left:;top:;".
                        fixedCss = string.Format("height:{0};width:{1};{2};left:{3};top:{4};",
                            _height,
                            _width,
                            _overflow,
                            grid.Style["left"],
                            grid.Style["top"]
                            );
                    }

                    // Position was stripped from the inner tag, so it is carried over to the
                    // wrapper.
                    if (grid.Style["position"] != null)
                        fixedCss += "position:" + grid.Style["position"];

                    result = string.Format("<div style=\"{0}\">{1}</div>", fixedCss, result);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or rewriting the HTML is rendered as error HTML
                // instead of being thrown to the host.
                result = GetErrorDesignTimeHtml(ex);
            }
            return result;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Template editing must be switched on for TemplateGroups to be usable.
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        protected override void OnSchemaRefreshed()
        {
            if (InTemplateMode || _ignoreSchemaRefreshedEvent)
                return;

            // The callback runs inside a named designer transaction, so column changes form a
            // single undoable unit; the surface is then re-rendered.
            System.Web.UI.Design.ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(SchemaRefreshedCallback), null, "C1WG_SchemaRefreshedTransaction");
            UpdateDesignTimeHtml();
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            if (InTemplateMode)
            {
                // In template mode, Columns is hidden from the property grid by wrapping its
                // existing descriptor with Browsable(false).
                PropertyDescriptor _field = properties["Columns"] as PropertyDescriptor;
                Attribute[] attrs = { BrowsableAttribute.No };
                properties["Columns"] = TypeDescriptor.CreateProperty(_field.ComponentType, _field, attrs);
            }
        }

        public void PropertyBuilder(int startPanel)
        {
            _startPanel = startPanel;
            // The flag brackets the dialog so schema refreshes triggered meanwhile do not prompt
            // to rebuild columns.
            _ignoreSchemaRefreshedEvent = true;
            PropertyBuilderCallback(null);
            _ignoreSchemaRefreshedEvent = false;
        }

        internal void RaiseComponentChanges()
        {
            // Raises changing and changed for Columns, then for the whole component (null member),
            // so the host records both the column edit and a general change.
            MemberDescriptor _mem = TypeDescriptor.GetProperties(Component)["Columns"];
            RaiseComponentChanging(_mem);
            RaiseComponentChanging(null);
            RaiseComponentChanged(_mem, null, ((C1GridView)Component).Columns);
            RaiseComponentChanged(null, null, null);
        }

        internal void SaveLayout()
        {
            C1GridView _grid = C1GridView;
            if (_grid != null)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Layout XML files (*.xml)|*.xml|All files (*.*)|*.*";
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Writes the grid's layout to the chosen file; cancelling the dialog does
                    // nothing.
                    _grid.SaveLayout(saveFileDialog1.FileName);
                }
            }
        }

        private Style GetTemplateStyle(int index, C1GridView grid, C1TemplateField container)
        {
            // Starts from the column's own style and fills unset values from the grid styles in
            // the order listed, then from ControlStyle, because MergeWith never overrides a value
            // already set. For an alternating item, a color on the column's ItemStyle wins over
            // AlternatingRowStyle, which wins over RowStyle. Cases 0 to 4 need a non-null
            // container, and any index not listed throws.
            Style style = new Style();

            switch (index)
            {
                case 0:
                    style.CopyFrom(container.ItemStyle);
                    style.MergeWith(grid.AlternatingRowStyle);
                    style.MergeWith(grid.RowStyle);
                    break;
                case 1:
                    style.CopyFrom(container.HeaderStyle);
                    style.MergeWith(grid.HeaderStyle);
                    break;
                case 2:
                    style.CopyFrom(container.ItemStyle);
                    style.MergeWith(grid.RowStyle);
                    break;
                case 3:
                    style.CopyFrom(container.ItemStyle);
                    style.MergeWith(grid.EditRowStyle);
                    style.MergeWith(grid.RowStyle);
                    break;
                case 4:
                    style.CopyFrom(container.FooterStyle);
                    style.MergeWith(grid.FooterStyle);
                    break;
                case 20:
                    style.CopyFrom(grid.EmptyDataRowStyle);
                    break;
                case 21:
                    style.CopyFrom(grid.PagerStyle);
                    break;
                default:
                    throw new Exception(string.Format("Unknown style index: {0}", index));
            }

            style.MergeWith(grid.ControlStyle);

            return style;
        }

        private bool IsVS2008()
        {
            // Follows the chain: component site, designer host, root component site,
            // IDictionaryService. It returns the boolean stored under
            // "ExtenderControlFeaturesPresent". A missing link, a missing value or a non-bool
            // value gives false.
            bool _res = false;
            if (this.Component == null)
            {
                return false;
            }

            ISite _site1 = this.Component.Site;
            if (_site1 == null)
            {
                return false;
            }

            IDesignerHost _host = (IDesignerHost)_site1.GetService(typeof(IDesignerHost));
            if (_host == null)
            {
                return false;
            }

            IComponent _compo = _host.RootComponent;
            if (_compo == null)
            {
                return false;
            }

            ISite _site2 = _compo.Site;
            if (_site2 == null)
            {
                return false;
            }

            IDictionaryService _dictSrv = (IDictionaryService)_site2.GetService(typeof(IDictionaryService));
            if (_dictSrv == null)
            {
                return false;
            }

            object _v = _dictSrv.GetValue("ExtenderControlFeaturesPresent");
            if (_v != null)
            {
                if (_v is bool)
                {
                    _res = (bool)_v;
                }
            }
            return _res;
        }

        private void RefreshSchema(IDataSourceViewSchema schema)
        {
            if (schema != null)
            {
                // Example: the fields Id (primary key), Name and Active (bool) give three columns,
                // with Id read-only and Active a C1CheckBoxField, and DataKeyNames becomes ["Id"].
                // A null or empty field list leaves the grid unchanged, AutoGenerateColumns
                // included.
                IDataSourceFieldSchema[] _fields = schema.GetFields();
                if (_fields != null && _fields.Length > 0)
                {
                    C1GridView.AutoGenerateColumns = false;
                    List<string> keyFields = new List<string>();
                    for (int i = 0; i < _fields.Length; i++)
                    {
                        IDataSourceFieldSchema _field = _fields[i];
                        C1BoundField _column = _field.DataType == typeof(bool) ? new C1CheckBoxField() : new C1BoundField();
                        _column.DataField = _field.Name;
                        _column.HeaderText = _field.Name;

                        // Key fields are made read-only as well as fields the schema marks
                        // read-only.
                        _column.ReadOnly = _field.IsReadOnly || _field.PrimaryKey;
                        _column.SortExpression = _field.Name;
                        C1GridView.Columns.Add(_column);
                        if (_field.PrimaryKey)
                        {
                            keyFields.Add(_field.Name);
                        }
                    }

                    // DataKeyNames is left as it was when no field is a primary key.
                    if (keyFields.Count > 0)
                    {
                        C1GridView.DataKeyNames = keyFields.ToArray();
                    }
                }
            }
        }

        private string RemoveOrChangeStyleProp(string text, string lookfor, int startIdx, ref int count, string replacement)
        {
            // Searches case-insensitively within the first count characters. If the property is
            // found, its value is cut up to the next ';' or '"', and the replacement is inserted
            // when it is non-empty. Example: "height:20px;" with "101%" becomes "height:101%;".
            // "left:10px;" with an empty replacement leaves just the ";".
            int idx = text.IndexOf(lookfor, startIdx, count, StringComparison.InvariantCultureIgnoreCase);
            if (idx >= 0)
            {
                int endIndex = text.IndexOfAny(new char[] { ';', '"' }, idx + lookfor.Length, count);
                if (endIndex >= 0)
                {
                    text = text.Remove(idx, endIndex - idx);
                    // count shrinks by the removed length and grows by any insertion, so it still
                    // ends at the same tag boundary for the next call.
                    count -= (endIndex - idx);

                    if (!string.IsNullOrEmpty(replacement))
                    {
                        string _repl = lookfor + replacement;
                        text = text.Insert(idx, _repl);
                        count += _repl.Length;
                    }
                }
            }
            return text;
        }

        private bool PropertyBuilderCallback(object context)
        {
            if (DataSourceDesigner != null)
            {
                DataSourceDesigner.SuppressDataSourceEvents();
            }

            // Stored in the field so BuilderDialogSetDirty can reach the dialog while it is shown.
            _propBuilderDialog = new PropertyBuilderDialog();
            try
            {
                _propBuilderDialog.Initialize(this);
                // The Load handler selects the panel that PropertyBuilder stored in _startPanel.
                _propBuilderDialog.Load += new EventHandler(ChangeMenuBarIndex);
                ((IWindowsFormsEditorService)this).ShowDialog(_propBuilderDialog);
            }
            finally
            {
                // The dialog is disposed and the field cleared even if showing it throws.
                _propBuilderDialog.Dispose();
                _propBuilderDialog = null;
            }

            if (DataSourceDesigner != null)
            {
                DataSourceDesigner.ResumeDataSourceEvents();
            }

            // Re-renders so column edits made in the dialog appear on the design surface.
            UpdateDesignTimeHtml();
            return true;
        }

        private void ChangeMenuBarIndex(object sender, EventArgs e)
        {
            (sender as PropertyBuilderDialog)._menuBar.SelectedIndex = _startPanel;
        }

        private bool SchemaRefreshedCallback(object context)
        {
            IDataSourceViewSchema schema = DataSourceSchema;
            C1GridView _grd = C1GridView;

            // With a data source ID and a schema, columns are regenerated; if columns already
            // exist, this happens only after the user confirms. Without either, the user is asked
            // whether to remove the existing columns.
            if (DataSourceID.Length > 0 && schema != null)
            {
                if (_grd.Columns.Count > 0)
                {
                    if (MessageBox.Show(string.Format("{0}: {1}", _grd.ID, C1Localizer.GetString("C1GridView.Warning.RecreateColumns")), C1Localizer.GetString("C1GridView.Warning.DialogTitle"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Selection and key names are reset along with the columns being cleared.
                        _grd.SelectedIndex = -1;
                        _grd.DataKeyNames = null;
                        _grd.Columns.Clear();
                        RefreshSchema(schema);
                    }
                }
                else
                {
                    RefreshSchema(schema);
                }
            }
            else
            {
                if (_grd.Columns.Count > 0 && MessageBox.Show(string.Format("{0}: {1}", _grd.ID, C1Localizer.GetString("C1GridView.Warning.RemoveColumns")), C1Localizer.GetString("C1GridView.Warning.DialogTitle"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _grd.SelectedIndex = -1;
                    _grd.DataKeyNames = null;
                    _grd.Columns.Clear();
                }
            }

            // Returning true commits the transaction, whichever branch ran.
            return true;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            // Returns this designer for editor-service requests, so dialogs opened from the
            // property builder go through this class's ShowDialog.
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;

            return GetService(serviceType);
        }

        /// <summary>
        /// The drop-down members do nothing; only modal dialogs are supported.
        /// </summary>
        void IWindowsFormsEditorService.CloseDropDown()
        { }

        void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
        { }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            IUIService service = (IUIService)GetService(typeof(IUIService));
            // Uses the host's IUIService when it is available so the dialog is shown by the host;
            // otherwise it falls back to a plain modal ShowDialog.
            return service == null ? dialog.ShowDialog() : service.ShowDialog(dialog);
        }
    }
}
