using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the column of <see cref="FlexGrid{T}"/>.
    /// </summary>
    public abstract class ColumnBase
    {

        #region splitcolumn
        /// <summary>
        /// Indicates whether the column can be dragged (changed position) by the user.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool AllowDragging { get; set; }
        /// <summary>
        /// Indicates whether cells are merged vertically when they have identical values.
        /// </summary>
        public virtual bool AllowMerging { get; set; }
        /// <summary>
        /// Indicates whether the user can change column widths using the mouse.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool AllowResizing { get; set; }
        /// <summary>
        /// Gets or sets the CSS class name applied to cells in the column.
        /// </summary>
        public string CssClass { get; set; }
        /// <summary>
        /// Indicates whether the content of cells is interpreted as HTML or as plain text.
        /// </summary>
        public bool IsContentHtml { get; set; }
        /// <summary>
        /// Indicates whether the user is allowed to edit cells in this column.
        /// </summary>
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Indicates whether cells in the column are selected.
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="Column"/> is visible.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool Visible { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the column content can wrap within text contained in the cells.
        /// </summary>
        public virtual bool WordWrap { get; set; }
        #endregion splitcolumn
        /// <summary>
        /// Gets or sets a value that indicates the type of aggregate applied to the column.
        /// </summary>
        [DefaultValue(Aggregate.None)]
        public Aggregate Aggregate { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates the horizontal alignment of the cell content. 
        /// </summary>
        public string Align { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to sort this <see cref="Column"/>.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowSorting { get; set; }
        /// <summary>
        /// Gets or sets the name of the property to which the <see cref="Column"/> is bound.
        /// This value is used by auto-generated columns and with unbound lists.
        /// </summary>
        public string Binding { get; set; }
        /// <summary>
        /// Gets or sets the data type of the cells in the <see cref="Column"/>.
        /// </summary>
        public DataType? DataType { get; set; }
        /// <summary>
        /// Gets or sets the .NET format string that determines how values are formatted for this <see cref="Column"/>.
        /// </summary>
        public string Format { get; set; }
        /// <summary>
        /// Gets or sets the text to display in the column header.
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// Gets or sets a value that gets or sets the HTML <c>"type"</c> attribute for the
        /// input element in the column if its editor is an INPUT element.
        /// For example: if you set this to <c>"date"</c>, your user's browser
        /// will show an editor that is specific to that input mode.
        /// </summary>
        public string InputType { get; set; }
        /// <summary>
        /// Gets or sets a mask used for editing cells in the grid.
        /// </summary>
        public string Mask { get; set; }
        /// <summary>
        /// Gets or sets the maximum width of the <see cref="Column"/> in pixels.
        /// </summary>
        public int? MaxWidth { get; set; }
        /// <summary>
        /// Gets or sets the minimum width of the <see cref="Column"/> in pixels.
        /// </summary>
        public int? MinWidth { get; set; }
        /// <summary>
        /// Gets or sets a value indicating the name of the column.
        /// This value is required by the JavaScript client control to 
        /// select HTML elements within the FlexGrid client-side 
        /// based on their column name, as specified in the Column markup.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Indicates whether empty values should be allowed when values are committed in edit mode.
        /// </summary>
        [C1Ignore]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool? Required { get { return _GetRequired(); } set { _SetRequired(value); } }
        /// <summary>
        /// Indicates whether empty values should be allowed when values are committed in edit mode.
        /// </summary>
        public bool? IsRequired { get; set; }
        private void _SetWidth(string value)
        {
            // Null or empty clears the width before validation, so an empty string never reaches
            // GetRealWidth.
            if (string.IsNullOrEmpty(value))
            {
                _width = null;
                return;
            }
            string type;
            int w;
            // The parsed type and width are discarded; the call only validates the text, and an
            // invalid value throws here and leaves the previous width in place.
            ColumnWidthConverter.GetRealWidth(value, out type, out w); // check that format is valid. Will throw an exception if not.
            // The original string is stored, not the parsed number, so a star value such as "*"
            // keeps its form.
            _width = value;
        }

        private string _GetWidth()
        {
            return _width;
        }

        /// <summary>
        /// Gets or sets the width of the <see cref="Column"/> in pixels or as '*' (star) to indicate that the column
        /// should expand to fill available space.
        /// </summary>
        [JsonConverter(typeof(ColumnWidthConverter))]
        public string Width { get { return _GetWidth(); } set { _SetWidth(value); } }

        /// <summary>
        /// Gets the <see cref="CellTemplate"/> of the cell inside this column.
        /// </summary>
        public CellTemplate CellTemplate { get { return _GetCellTemplate(); } }

        CellTemplate _GetCellTemplate()
        {
            // Created on first read and reused afterwards, so a template set through this getter
            // persists on the column.
            return _cellTemplate ?? (_cellTemplate = new CellTemplate());
        }

        /// <summary>
        /// Gets or sets the name of the property used to sort values in the column.
        /// </summary>
        public string SortMemberPath { get; set; }

        /// <summary>
        /// Gets all settings used to fill a value into a cell dynamically for look up purpose.
        /// </summary>
        public DataMap DataMap { get { return _GetDataMap(); } }

        DataMap _GetDataMap()
        {
            if (_dataMap == null)
            {
                // The DataMap receives the helper given at construction, which is null when the
                // parameterless constructor was used.
                _dataMap = new DataMap(_helper);

            }
            return _dataMap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDataMap()
        {
            return _ShouldSerializeDataMap();
        }

        bool _ShouldSerializeDataMap()
        {
            // The DataMap is serialized only when it has an items source and both a display path
            // and a value path; missing either one drops the whole map.
            return DataMap.ShouldSerializeItemsSource() &&
                   !String.IsNullOrEmpty(DataMap.DisplayMemberPath) &&
                   !String.IsNullOrEmpty(DataMap.SelectedValuePath);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a drop down button should be shown to select cell value when <see cref="DataMap"/> property is set.
        /// </summary>
        [Obsolete("Please use DataMapEditor instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(true)]
        public bool ShowDropDown { get; set; }

        /// <summary>
        /// Sets or sets the css class name to be applied to a button element when <see cref="DataMap"/> property is set.
        /// </summary>
        /// <remarks>
        /// Please note that when a dropdown button is shown in a cell, input element shows inside of the cell if users puts focus
        /// on the cell. So that users can input some value or select between values.
        /// </remarks>
        public string DropDownCssClass { get; set; }

        /// <summary>
        /// Gets or sets the max length of value for text input editor.
        /// </summary>
        public int? MaxLength { get; set; }

        /// <summary>
        /// Indicates whether the column should be sized to fit its content when user drops the column header.
        /// If not set, then the parent <see cref="FlexGrid{T}"/>'s property value will apply.
        /// </summary>
        /// <remarks>
        /// Please note that if <see cref="FlexGrid{T}.AutoSizeMode"/> includes <see cref="AutoSizeMode.Columns"/> then this property does not have
        /// any effect. In addition, if the column has been manually resized, then this property also does not have any effect.
        /// </remarks>
        public bool? QuickAutoSize { get; set; }

        /// <summary>
        /// Indicates whether the text content is shown in multiple lines. Text input editor is replaced
        /// by a textarea editor if set to true.
        /// </summary>
        public bool MultiLine { get; set; }

        /// <summary>
        /// Gets or sets the CSS class name to apply to aggregate cells.
        /// </summary>
        public string CssClassAll { get; set; }

        /// <summary>
        /// Gets or sets the client template to use for displaying cell content.
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// Gets or sets the name of a function that returns a string containing HTML to be displayed as the cell content.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string TemplateFunction { get; set; }

        /// <summary>
        /// Gets or sets the IList of <see cref="Column"/>.
        /// </summary>
        [Json(2)]
        public virtual IList<Column> Columns { get { return _GetColumns(); } }

        IList<Column> _columns;
        IList<Column> _GetColumns()
        {
            // Created lazily, so Columns never returns null and the same list is returned on every
            // call.
            if (_columns == null)
            {
                _columns = new List<Column>();

            }
            return _columns;
        }

        /// <summary>
        /// Gets or sets the name of the parent <see cref="Column"/> where the current column is merged in.
        /// This value is required by the JavaScript client control to
        /// select HTML elements within the FlexGrid client-side
        /// based on their <c>name</c> property, as specified in the Column markup.
        /// </summary>
        public string CollapseTo { get; set; }

        /// <summary>
        /// Indicates whether the column is collapsed.
        /// </summary>
        public bool IsCollapsed { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the type of
        /// editor to use when editing cells in this column.
        /// Use this property to change the way users specify new
        /// values for the cells.
        /// </summary>
        [DefaultValue(DataMapEditor.DropDownList)]
        public virtual DataMapEditor DataMapEditor { get; set; }

        /// <summary>
        /// Gets or sets a token that indicates what control should be used to edit the cell.
        /// Use the <see cref="Editor"/> property to control how cells are edited.
        /// </summary>
        public string Editor { get; set; }

        /// <summary>
        /// Gets the <see cref="HtmlHelper"/> used by the column.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal HtmlHelper Helper { [SmartAssembly.Attributes.DoNotObfuscate]get { return _helper; } }

        string _width;
        CellTemplate _cellTemplate;
        DataMap _dataMap;
        /// <summary>
        /// Readonly and set only by the internal constructor; the public constructor leaves it
        /// null.
        /// </summary>
        readonly HtmlHelper _helper;

        /// <summary>
        /// Initializes an instance of <see cref="ColumnBase"/> class. 
        /// </summary>
        public ColumnBase()
        {
            Initialize();
        }

        internal ColumnBase(HtmlHelper helper)
        {
            _helper = helper;
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // These assignments match the [DefaultValue] attributes above; a default changed in
            // one place must be changed in the other as well.
            AllowDragging = true;
            AllowResizing = true;
            Visible = true;
            Aggregate = Aggregate.None;
            AllowSorting = true;
            // ShowDropDown is obsolete but still defaults to true, matching its attribute.
            ShowDropDown = true;
            DataMapEditor = DataMapEditor.DropDownList;
        }

        private System.Nullable<bool> _GetRequired()
        {
            // Required is only an alias; reading it returns IsRequired, and there is no separate
            // storage.
            return IsRequired;
        }

        private void _SetRequired(System.Nullable<bool> value)
        {
            IsRequired = value;
        }
    }

    /// <summary>
    /// Represents a single <see cref="Column"/> of <see cref="FlexGrid{T}"/>.
    /// </summary>
    public class Column: ColumnBase
    {
        /// <summary>
        /// Initializes an instance of <see cref="Column"/> class. 
        /// </summary>
        public Column() : this((HtmlHelper)null)
        {
        }

        /// <summary>
        /// Both Initialize methods run in order, ColumnBase's first, then this one, which sets
        /// nothing.
        /// </summary>
        internal Column(HtmlHelper helper) : base(helper)
        {
            Initialize();

        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {

        }


    }
}
