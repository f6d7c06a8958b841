using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Common properties for the Column control.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public abstract partial class ColumnBase
    {

        #region fields

        /// <summary>
        /// Holds the raw width text exactly as given; null means the column sizes itself.
        /// </summary>
        private string _width;

        private CellTemplate _cellTemplate;
        private DataMap _dataMap;
        /// <summary>
        /// Readonly and set only by the internal constructor; the public constructor leaves it
        /// null, and DataMap is then built with a null helper.
        /// </summary>
        private readonly IHtmlHelper _helper;

        private IList<Column> _columns;
        #endregion fields

        #region methods


        private void _SetWidth(string value)
        {
            // Null or empty both reset to auto width, so an empty string is never stored.
            if (String.IsNullOrEmpty(value))
            {
                _width = null;
                return;
            }

            string unit;
            int nWidth;
            // The parsed unit and number are thrown away; the call only lets ColumnWidthConverter
            // reject text it cannot read before the raw value is kept.
            ColumnWidthConverter.GetRealWidth(value, out unit, out nWidth);
            _width = value;
        }

        private string _GetWidth()
        {
            return _width;
        }

        private CellTemplate _GetCellTemplate()
        {
            // Created on first read, so CellTemplate never returns null and a column that never
            // touches it allocates nothing.
            return _cellTemplate ?? (_cellTemplate = new CellTemplate());
        }

        private DataMap _GetDataMap()
        {
            // Built on first access with whatever helper the column was constructed with.
            if (_dataMap == null)
            {
                _dataMap = new DataMap(_helper);
            }
            return _dataMap;
        }

        private bool _ShouldSerializeDataMap()
        {
            // Reading DataMap here creates it if absent. All three must hold (items source plus
            // both member paths) or the map is left out of the output.
            return this.DataMap.ShouldSerializeItemsSource() &&
                !String.IsNullOrEmpty(this.DataMap.DisplayMemberPath) &&
                !String.IsNullOrEmpty(this.DataMap.SelectedValuePath);
        }

        private bool? _GetRequired()
        {
            // Required is an alias of IsRequired; both read and write the same value.
            return IsRequired;
        }

        private void _SetRequired(bool? value)
        {
            IsRequired = value;
        }
        #endregion Methods

        #region helper

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal IHtmlHelper Helper
        {
            [SmartAssembly.Attributes.DoNotObfuscate]
            get { return _helper; }
        }

        #endregion helper

        #region ctor

        /// <summary>
        /// Creats an instance of ColumnBase.
        /// </summary>
        public ColumnBase()
        {
            // The public constructor leaves Helper null; only the internal overload supplies one.
            Initialize();
        }

        internal ColumnBase(IHtmlHelper helper)
        {
            this._helper = helper;
            Initialize();
        }

        /// <summary>
        /// Nested column list is created on first read so Columns never returns null.
        /// </summary>
        private IList<Column> _GetColumns()
        {
            if (_columns == null)
            {
                _columns = new List<Column>();
            }
            return _columns;
        }

        private void Initialize()
        {
            // These defaults must match the DefaultValue attributes on the properties, or a
            // default value may be left out of the output and read as something else.
            AllowDragging = true;
            AllowResizing = true;
            Visible = true;
            Aggregate = Aggregate.None;
            AllowSorting = true;
            ShowDropDown = true;
            // ShowDropDown is obsolete but still defaulted to true alongside its replacement
            // DataMapEditor.
            DataMapEditor = DataMapEditor.DropDownList;
        }
        #endregion ctor

        #region object model
        /// <summary>
        /// Gets or sets whether the user can reorder the column by dragging it with the mouse.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool AllowDragging { get; set; }

        /// <summary>
        /// Gets or sets whether the cells in the column can be merged vertically.
        /// </summary>
        /// <remarks>
        /// Merging cells can help users better visualize and understand the data by 
        /// causing repetitions of the same item to be displayed as a single cell.
        /// </remarks>
        public virtual bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets whether the user can resize the column by dragging its border 
        /// in the header row with the mouse.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool AllowResizing { get; set; }

        /// <summary>
        /// Gets or sets the name of the CSS class used to style cells in this column. 
        /// </summary>
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets whether the cells in this column are rendered as HTML or plain text.
        /// </summary>
        /// <remarks>
        /// Unless you need to render HTML tags found in the cell data, it is best to 
        /// render cells as text. That way, if there are HTML tags in the cell data, 
        /// they will be rendered as escaped text and will not be mistaken for tags.
        /// </remarks>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the cell values can be edited by the user.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets whether the column is selected.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets whether the column is visible.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the cell values may be wrapped to a new line.
        /// </summary>
        public virtual bool WordWrap { get; set; }

        /// <summary>
        /// Gets or sets an aggregate to display at the bottom of the column.
        /// </summary>
        /// <remarks>
        /// Note: don't change the column width when Aggregate is set to Sum.
        /// </remarks>
        [DefaultValue(Aggregate.None)]
        public Aggregate Aggregate { get; set; }

        /// <summary>
        /// Gets or sets cell content horizontal alignment (Left|Center|Right).
        /// </summary>
        public string Align { get; set; }

        /// <summary>
        /// Gets or sets whether the user can sort column by clicking its label.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowSorting { get; set; }

        /// <summary>
        /// Gets or sets the property this column is bound to.
        /// </summary>
        /// <remarks>
        /// Every item that is displayed by a column can have a value associated with it.
        /// </remarks>
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets the data type of this column.
        /// </summary>
        /// <remarks>
        /// For all common scenarios, FlexGrid will automatically select the right DataType 
        /// to use for the Binding. This allows the cell content to be formatted automatically.
        /// </remarks>
        public DataType? DataType { get; set; }

        /// <summary>
        /// Gets or sets the Globalize.js format string used to convert values to strings.
        /// </summary>
        /// <remarks>
        /// Valid only when DataType is Number.
        /// </remarks>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the text to be used in the column's header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the type of control to use when editing cells in this column.
        /// </summary>
        /// <remarks>
        /// This column type does not use this property.
        /// </remarks>
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets an input mask required for editing the cells.
        /// </summary>
        /// <remarks>
        /// For details and examples about valid input masks see the MaskEdit. 
        /// Changing the mask for a column automatically changes the InputType property to 'text'.
        /// </remarks>
        public string Mask { get; set; }

        /// <summary>
        /// Gets or sets the maximum width of this column.
        /// </summary>
        public int? MaxWidth { get; set; }

        /// <summary>
        /// Gets or sets the minimum width of this column.
        /// </summary>
        public int? MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the name of the property this column is bound to.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool? Required { get { return _GetRequired(); } set { _SetRequired(value); } }

        /// <summary>
        /// Gets or sets a value that determines whether a value that determines whether this column
        /// requires values to be typed into it. 
        /// </summary>
        /// <remarks>
        /// If this value is not set it is inferred from the binding and the column type.
        /// If true, the cells and header show a required mark.
        /// </remarks>
        public bool? IsRequired { get; set; }

        /// <summary>
        /// Gets or sets the width of this column, in pixels or as a percentage of the whole grid width.
        /// </summary>
        /// <remarks>
        /// If set to null, the column is auto-sizing; otherwise the width is a number.
        /// </remarks>
        [JsonConverter(typeof(ColumnWidthConverter))]
        public string Width { get { return _GetWidth(); } set { _SetWidth(value); } }

        /// <summary>
        /// Gets or sets <see cref="CellTemplate"/> that contains information about the content 
        /// and editing template name of cell.
        /// </summary>
        public CellTemplate CellTemplate
        {
            // Read-only: the instance can be edited but not replaced; see the lazy getter.
            get { return _GetCellTemplate(); }
        }

        /// <summary>
        /// Gets or sets the name of the property the associated ICollectionView should use when sorting this column.
        /// </summary>
        public string SortMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="DataMap"/> used to convert raw values into displayable values.
        /// </summary>
        /// <remarks>
        /// For example, the column could be bound to a "countryID" property, 
        /// and the DataMap could convert country IDs into country names.
        /// </remarks>
        public DataMap DataMap
        {
            get { return _GetDataMap(); }
        }

        /// <summary>
        /// Determines whether to serialize DataMap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDataMap()
        {
            return _ShouldSerializeDataMap();
        }
		/// <summary>
        /// Gets or sets a value that determines whether cells in this column display drop-down buttons.
        /// </summary>
        /// <remarks>
        /// This property is valid only if the column has a dataMap.
        /// </remarks>
        [Obsolete("Please use DataMapEditor instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(true)]
        public bool ShowDropDown { get; set; }

        /// <summary>
        /// Gets or sets the CSS class applied to column drop-down button elements.
        /// </summary>
        public string DropDownCssClass { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of characters allowed for this column.
        /// </summary>
        /// <remarks>
        /// This property is only valid if the column has an input type is 'text' or 'password'.
        /// </remarks>
        public int? MaxLength { get; set; }

        /// <summary>
        /// Gets or sets whether the column should use the QuickAutoSize column sizing mode.
        /// </summary>
        /// <remarks>
        /// Note that we still use "QuickAutoSize" name to be compatible with the Flex Legacy API.
        /// The official name is "ColumnSizeConfig.MeasureMode.LastRow"
        /// </remarks>
        public bool? QuickAutoSize { get; set; }

        /// <summary>
        /// Gets or sets whether the text editor supports multiple lines of text.
        /// </summary>
        /// <remarks>
        /// This property is only valid if the column has an input type is 'text', which is by default.
        /// </remarks>
        public bool MultiLine { get; set; }

        /// <summary>
        /// If present, it may be used to add a CSS class that applies to cells in this column on all pages.
        /// </summary>
        public string CssClassAll { get; set; }

        /// <summary>
        /// Determines in which language the TemplateFunction is. Mvc tag helper supported js and lambda expression, default is js.
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// Gets or sets a string that specifies the callback function to call when the 
        /// column cells are bound to data, if there is a need to dynamically change 
        /// the element content and CSS class. 
        /// </summary>
        /// <remarks>
        /// The callback function is called as __Function(telement, cell, row, column)__, 
        /// where __element__ is the element that represents a cell, __cell__ is its logical
        /// cell, __row__ is the shape of the cell, and __column__ is the logical column that 
        /// contains it. For example, by using the cell argument, you can get the column 
        /// and compare its dataType, etc.
        /// </remarks>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string TemplateFunction { get; set; }

        /// <summary>
        ///  Gets the columns that are 'nested' under this column.
        /// </summary>
        [Json(JsonMode.Array)]
        public virtual IList<Column> Columns
        {
            get { return _GetColumns(); }
        }

        /// <summary>
        /// Gets or sets the name of the column to collapse to when clicking 
        /// on the grouping column collapse button.
        /// </summary>
        public string CollapseTo { get; set; }

        /// <summary>
        /// Gets or sets whether to collapse the column.
        /// </summary>
        public bool IsCollapsed { get; set; }

        /// <summary>
        /// Gets or sets the editor's behavior to edit data.
        /// </summary>
        [DefaultValue(DataMapEditor.DropDownList)]
        public virtual DataMapEditor DataMapEditor { get; set; }

        /// <summary>
        /// Gets or sets the name of the control variable that is used as an editor for the current column.
        /// </summary>
        public string Editor { get; set; }
        #endregion
    }
}
