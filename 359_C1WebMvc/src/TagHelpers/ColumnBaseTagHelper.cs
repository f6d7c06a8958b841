using System;
using System.ComponentModel;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Base class of columns used in grids.
    /// </summary>
    public abstract class ColumnBaseTagHelper<TControl> : SettingTagHelper<TControl>
        where TControl : ColumnBase
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// The parent object is searched by reflection for a member with exactly this name, so the
        /// string has to stay in step with that member. Derived helpers can override CollectionName
        /// to target another collection.
        /// </summary>
        private string _collectionName = "ColumnBases";

        /// <summary>
        /// Gets or sets a value indicating whether at runtime the user can drag the column 
        /// header to reorder columns.
        /// </summary>
        public virtual bool AllowDragging {
            // Every accessor in this class reads and writes through InnerHelper under a string key
            // spelled like the matching ColumnBase property. Renaming a property on either side
            // breaks the link without a compile error, and the verbatim @ prefix changes nothing
            // for these names.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"AllowDragging", false);}
            set {this.InnerHelper.SetPropertyValue(@"AllowDragging", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether this column should merge its 
        /// cells with cells of other columns when MergeManager's row, column or 
        /// custom merge type applies. The primary use for this property is to
        /// create complex hierarchical column layouts by merging column headers
        /// in the grid.
        /// </summary>
        public virtual bool AllowMerging {
            // Virtual, like AllowDragging and AllowResizing, so a derived column helper can change
            // how the flag is stored or read.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"AllowMerging", false);}
            set {this.InnerHelper.SetPropertyValue(@"AllowMerging", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether at runtime the user can resize the columns.
        /// </summary>
        public virtual bool AllowResizing {
            get {return this.InnerHelper.GetPropertyValue<bool>(@"AllowResizing", false);}
            set {this.InnerHelper.SetPropertyValue(@"AllowResizing", value);}
        }
        /// <summary>
        /// Gets or sets the custom css class attached to the column's cells.
        /// </summary>
        [HtmlAttributeName("class")]
        public string CssClass {
            // Bound from the plain HTML class attribute of the tag, while the value is still
            // stored under the CssClass key. It is kept apart from CssClassAll.
            get {return this.InnerHelper.GetPropertyValue<string>(@"CssClass", null);}
            set {this.InnerHelper.SetPropertyValue(@"CssClass", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column content is html or plain text.
        /// This property works in paired with the <see cref="Column.Binding"/>
        /// property. If <see cref="Column.Binding"/> property is not empty, the property sets the 
        /// bound column content display as html instead of plain text. This property if true, will 
        /// sets all the cell content of this column display as html instead of plain text.
        /// </summary>
        public bool IsContentHtml {
            // This helper only forwards the flag; nothing here checks whether Binding is set.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"IsContentHtml", false);}
            set {this.InnerHelper.SetPropertyValue(@"IsContentHtml", value);}
        }
        /// <summary>
        /// Gets or sets a value that determines whether cells in this column are read-only (cannot be edited).
        /// </summary>
        /// <remarks>
        /// Note that there are several settings that affect whether a cell can be edited, 
        /// including
        /// <see cref="Rows.IsReadOnly"/>
        /// , 
        /// <see cref="Cell.IsReadOnly"/>
        /// , 
        /// <see cref="FlexGrid.IsReadOnly"/>
        /// and <see cref="ColumnBase.IsReadOnly"/>
        /// . 
        /// <para>When trying to edit or update a cell, all of these settings are taken into consideration and only when none 
        /// of them is "true", the cell will be available to the user for updating.</para>
        /// </remarks>
        public bool IsReadOnly {
            // Only the column-level flag is set here. A cell stays read-only if any of the other
            // read-only settings listed above is true, so clearing this alone may not make it
            // editable.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"IsReadOnly", false);}
            set {this.InnerHelper.SetPropertyValue(@"IsReadOnly", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column is selected.
        /// </summary>
        public bool IsSelected {
            get {return this.InnerHelper.GetPropertyValue<bool>(@"IsSelected", false);}
            set {this.InnerHelper.SetPropertyValue(@"IsSelected", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column is visible.
        /// </summary>
        [HtmlAttributeName("is-visible")]
        public virtual bool Visible {
            // Markup uses is-visible instead of a visible attribute. The false below is the
            // fallback handed to GetPropertyValue, not a value read from the column.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"Visible", false);}
            set {this.InnerHelper.SetPropertyValue(@"Visible", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether this column's cells should automatically wrap their 
        /// content or cut it off when it does not fit the cell. The default value is true in Grid, which 
        /// means the cells will automatically wrap their content, false in FlexGrid.
        /// </summary>
        public virtual bool WordWrap {
            // As with Visible, false is the getter's fallback literal, so it can differ from the
            // Grid and FlexGrid defaults described above.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"WordWrap", false);}
            set {this.InnerHelper.SetPropertyValue(@"WordWrap", value);}
        }
        /// <summary>
        /// Gets or sets the type of aggregate to apply for single column. The value must be the name itself
        /// or one of the enumerations of <see cref="Aggregate"/> {
        /// <see cref="SettingTagHelper.IsServerBound"/>
        /// }.
        /// </summary>
        public C1.Web.Mvc.Grid.Aggregate Aggregate {
            // Aggregate.None is the fallback when no aggregate attribute was given.
            get {return this.InnerHelper.GetPropertyValue<C1.Web.Mvc.Grid.Aggregate>(@"Aggregate", C1.Web.Mvc.Grid.Aggregate.None);}
            set {this.InnerHelper.SetPropertyValue(@"Aggregate", value);}
        }
        /// <summary>
        /// Gets or sets the horizontal alignment of cells in the column. The value must be the property 
        /// value of <see cref="TextAlign"/> {
        /// <see cref="SettingTagHelper.IsServerBound"/>
        /// }.
        /// </summary>
        public string Align {
            // Kept as a string, so any text is forwarded without checking it against TextAlign
            // values.
            get {return this.InnerHelper.GetPropertyValue<string>(@"Align", null);}
            set {this.InnerHelper.SetPropertyValue(@"Align", value);}
        }
        /// <summary>
        /// Gets or sets a value that determines whether the end-user can sort grid items by clicking 
        /// this column header. Sorting is performed on the client if the 
        /// <see cref="Control.DataSource"/>
        /// property is set to a 
        /// <see cref="DataSourceItemsSource"/>
        /// and on the server if the 
        /// <see cref="Control.DataSource"/>
        /// is an <see cref="IDataSourceBinder">IDataSourceBinder</see> 
        /// provider.
        /// </summary>
        public bool AllowSorting {
            // Only the permission is stored; whether sorting runs on the client or the server
            // follows from the DataSource type, not from this helper.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"AllowSorting", false);}
            set {this.InnerHelper.SetPropertyValue(@"AllowSorting", value);}
        }
        /// <summary>
        /// Gets or sets the name of the property to which this column is bound. 
        /// </summary>
        public string Binding {
            get {return this.InnerHelper.GetPropertyValue<string>(@"Binding", null);}
            set {this.InnerHelper.SetPropertyValue(@"Binding", value);}
        }
        /// <summary>
        /// Gets or sets the type used to display cell values.
        /// </summary>
        /// <remarks>
        /// This property is automatically set when 
        /// <see cref="Binding"/>
        /// property is set.
        /// </remarks>
        [HtmlAttributeName("c1-data-type")]
        public DataType? DataType {
            // Nullable so an absent attribute leaves null rather than an enum member. The markup
            // name is c1-data-type.
            get {return this.InnerHelper.GetPropertyValue<DataType?>(@"DataType", default(DataType?));}
            set {this.InnerHelper.SetPropertyValue(@"DataType", value);}
        }
        /// <summary>
        /// Gets or sets the format string used to convert cell values into strings and vice versa.
        /// </summary>
        public string Format {
            // The same format serves both display and parsing of edited values, so a change here
            // affects both directions.
            get {return this.InnerHelper.GetPropertyValue<string>(@"Format", null);}
            set {this.InnerHelper.SetPropertyValue(@"Format", value);}
        }
        /// <summary>
        /// Gets or sets the text to display in the column header.
        /// </summary>
        public string Header {
            get {return this.InnerHelper.GetPropertyValue<string>(@"Header", null);}
            set {this.InnerHelper.SetPropertyValue(@"Header", value);}
        }
        /// <summary>
        /// Gets or sets the type of the HTML input element used to edit cells in this column
        /// (e.g. "color", "date", "datetime", "datetime-local", "email", "month", "number", 
        /// "range", "tel", "text", "time", "url", "week").
        /// </summary>
        /// <remarks>
        /// This property is automatically set to "number" when the column's 
        /// <see cref="DataType"/> is 
        /// <see cref="DataType.Number"/>
        /// or 
        /// <see cref="DataType.Date"/> 
        /// to activate the virtual keyboard on touch devices.
        /// </remarks>
        public string InputType {
            // No check against the listed input types is made here; any string is forwarded.
            get {return this.InnerHelper.GetPropertyValue<string>(@"InputType", null);}
            set {this.InnerHelper.SetPropertyValue(@"InputType", value);}
        }
        /// <summary>
        /// Gets or sets a string defining how an input element should be masked while 
        /// the user is editing a cell.
        /// </summary>
        public string Mask {
            get {return this.InnerHelper.GetPropertyValue<string>(@"Mask", null);}
            set {this.InnerHelper.SetPropertyValue(@"Mask", value);}
        }
        /// <summary>
        /// Gets or sets the maximum width for the column, in pixels.
        /// Only stars are allowed to define relative column width but you may set physical max and min width.
        /// </summary>
        public int? MaxWidth {
            // Null means no maximum was given. Nothing here compares MaxWidth with MinWidth, so an
            // inverted pair is passed on unchanged.
            get {return this.InnerHelper.GetPropertyValue<int?>(@"MaxWidth", default(int?));}
            set {this.InnerHelper.SetPropertyValue(@"MaxWidth", value);}
        }
        /// <summary>
        /// Gets or sets the minimum width for the column, in pixels.
        /// Only stars are allowed to define relative column width but you may set physical max and min width.
        /// </summary>
        public int? MinWidth {
            // Null means no minimum was given. Like MaxWidth, this is a pixel value even when
            // Width uses stars.
            get {return this.InnerHelper.GetPropertyValue<int?>(@"MinWidth", default(int?));}
            set {this.InnerHelper.SetPropertyValue(@"MinWidth", value);}
        }
        /// <summary>
        /// Gets or sets a name or identifier for the column.
        /// </summary>
        public string Name {
            get {return this.InnerHelper.GetPropertyValue<string>(@"Name", null);}
            set {this.InnerHelper.SetPropertyValue(@"Name", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column cells can contain null values.
        /// </summary>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool? Required {
            // Writes the Required key, not IsRequired. Setting both attributes forwards two
            // independent values, and nothing here reconciles them.
            get {return this.InnerHelper.GetPropertyValue<bool?>(@"Required", default(bool?));}
            set {this.InnerHelper.SetPropertyValue(@"Required", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column cells can contain null values.
        /// </summary>
        public bool? IsRequired {
            // Null means the attribute was absent, which differs from an explicit false.
            get {return this.InnerHelper.GetPropertyValue<bool?>(@"IsRequired", default(bool?));}
            set {this.InnerHelper.SetPropertyValue(@"IsRequired", value);}
        }
        /// <summary>
        /// Gets or sets the default width for the column, in pixels or stars.
        /// </summary>
        public string Width {
            // A string rather than a number, so either a pixel count or a star value can be
            // forwarded as written.
            get {return this.InnerHelper.GetPropertyValue<string>(@"Width", null);}
            set {this.InnerHelper.SetPropertyValue(@"Width", value);}
        }
        /// <summary>
        /// Gets or sets the name of the property to use when sorting the grid using this column.
        /// </summary>
        public string SortMemberPath {
            get {return this.InnerHelper.GetPropertyValue<string>(@"SortMemberPath", null);}
            set {this.InnerHelper.SetPropertyValue(@"SortMemberPath", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether cells in this column are edited using autocomplete 
        /// drop-down showing the values in the 
        /// <see cref="Control.DataMap"/>
        /// associated with this column.
        /// </summary>
        [Obsolete("Please use DataMapEditor instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowDropDown {
            // Obsolete flag stored under its own ShowDropDown key. It does not set DataMapEditor,
            // so both values may reach the column.
            get {return this.InnerHelper.GetPropertyValue<bool>(@"ShowDropDown", false);}
            set {this.InnerHelper.SetPropertyValue(@"ShowDropDown", value);}
        }
        /// <summary>
        /// Gets or sets a css class to attach to popup editors for this column.
        /// </summary>
        public string DropDownCssClass {
            get {return this.InnerHelper.GetPropertyValue<string>(@"DropDownCssClass", null);}
            set {this.InnerHelper.SetPropertyValue(@"DropDownCssClass", value);}
        }
        /// <summary>
        /// Gets or sets the maximum number of characters users may enter in each cell of this column. 
        /// </summary>
        public int? MaxLength {
            // Null means no limit was given here. Zero or negative values are forwarded without a
            // check.
            get {return this.InnerHelper.GetPropertyValue<int?>(@"MaxLength", default(int?));}
            set {this.InnerHelper.SetPropertyValue(@"MaxLength", value);}
        }
        /// <summary>
        /// Gets or sets a value that determines whether this column's AutoWidth should be calculated quickly.
        /// </summary>
        public bool? QuickAutoSize {
            // Nullable so an absent attribute can be told apart from an explicit false.
            get {return this.InnerHelper.GetPropertyValue<bool?>(@"QuickAutoSize", default(bool?));}
            set {this.InnerHelper.SetPropertyValue(@"QuickAutoSize", value);}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the header text of the column can span multiple lines.
        /// </summary>
        public bool MultiLine {
            get {return this.InnerHelper.GetPropertyValue<bool>(@"MultiLine", false);}
            set {this.InnerHelper.SetPropertyValue(@"MultiLine", value);}
        }
        /// <summary>
        /// Gets or sets the CSS class applied to the column and to all cells in this column.
        /// </summary>
        /// <remarks>
        /// The cells are given the column CSS classes in addition to their own (the column 
        /// CSS classes take precedence over the other CSS classes).
        /// </remarks>
        public string CssClassAll {
            // Stored under a different key from CssClass, so setting one does not change the
            // other.
            get {return this.InnerHelper.GetPropertyValue<string>(@"CssClassAll", null);}
            set {this.InnerHelper.SetPropertyValue(@"CssClassAll", value);}
        }
        /// <summary>
        /// Gets or sets the string to use as the cell template.
        /// </summary>
        /// <remarks>
        /// If specified, the string must be balanced and follow the c1 quoting rules. For 
        /// example:
        /// "{data}", "{data:n2}", "{data.name + ' ('+ data.id + ')'}"
        /// It is legal to access the following expressions from inside the template:
        /// <c>{value:format}</c> - The cell value.
        /// <c>i or index</c> - The index of the row within its <see cref="Cells"/> collection.
        /// <c>j or col</c> - The index of the cell's column within the <see cref="Columns"/> collection.
        /// <c>data</c> - The data item bound to the cell row, as defined in the <see cref="Control"/>.
        /// <c>item</c> - The data item bound to the cell row (same as "data").
        /// <c>row</c> - The Row object being rendered.
        /// <c>col</c> - The Column object being rendered.
        /// For convenience, any JavaScript expressions included in your templates will be 
        /// evaluated in the context where the cell object is defined (which is the 
        /// <see cref="Cells"/> collection's context). For example, given the following binding settings:
        /// <code>
        /// @using (this.Html.Layout().Columns(columns => {
        ///     columns.Add().Binding("age").Template("(Age: {value})", false);
        ///     columns.Add().Binding("name").Template("{age>20? '<b>' + data.name + '</b>': data.name}", false);
        /// }))
        /// {
        /// }
        /// </code>
        /// The cell templates will have access to derived objects like "round", which is a 
        /// function of the cell class. The full list of objects available to cell templates 
        /// includes the global objects (like <c>window</c> and <c>document</c>), the 
        /// properties of <c>this</c> (cell class), and the custom functions declared 
        /// in the view model. Note that templates are compiled taking simple object paths
        /// into account and do not invoke settergetters (defineProperty).
        /// </remarks>
        public string Template {
            // The template text is forwarded as written; unbalanced braces or quoting are not
            // detected by this helper.
            get {return this.InnerHelper.GetPropertyValue<string>(@"Template", null);}
            set {this.InnerHelper.SetPropertyValue(@"Template", value);}
        }
        /// <summary>
        /// A reference to a JavaScript function used to determine the cell's content.
        /// </summary>
        /// <remarks>
        /// The function takes two parameters: the column object, and the data object or
        /// cell index depending on whether the binding settings are bound to server or not. 
        /// The function should return the content to display in the cell.
        /// </remarks>
        public virtual string TemplateFunction {
            // Holds a JavaScript function reference as text; the helper does not check that the
            // function exists.
            get {return this.InnerHelper.GetPropertyValue<string>(@"TemplateFunction", null);}
            set {this.InnerHelper.SetPropertyValue(@"TemplateFunction", value);}
        }

        /// <summary>
        /// Gets or sets name of first child row that contents in this column are initially collapsed or expanded.
        /// </summary>
        public string CollapseTo {
            get {return this.InnerHelper.GetPropertyValue<string>(@"CollapseTo", null);}
            set {this.InnerHelper.SetPropertyValue(@"CollapseTo", value);}
        }

        /// <summary>
        /// Gets or sets a value indicating whether rows with children in this column are initially collapsed.
        /// </summary>
        public bool IsCollapsed {
            get {return this.InnerHelper.GetPropertyValue<bool>(@"IsCollapsed", false);}
            set {this.InnerHelper.SetPropertyValue(@"IsCollapsed", value);}
        }

        /// <summary>
        /// Gets or sets a value indicating how to edit the data of this column according to 
        /// the existence of DataMap. For example, 
        /// <c>DataMapEditor.ListBox</c> indicates an editable popup only with text inputting, 
        /// <c>DataMapEditor.AutoComplete</c> indicates an editable popup with text inputting.
        /// </summary>
        [HtmlAttributeName("datamap-editor")]
        public virtual DataMapEditor DataMapEditor {
            // AutoComplete is the fallback when the datamap-editor attribute is absent.
            get {return this.InnerHelper.GetPropertyValue<DataMapEditor>(@"DataMapEditor", DataMapEditor.AutoComplete);}
            set {this.InnerHelper.SetPropertyValue(@"DataMapEditor", value);}
        }

        /// <summary>
        /// Gets or sets the string to use as the cell editor template.
        /// </summary>
        public string Editor {
            get {return this.InnerHelper.GetPropertyValue<string>(@"Editor", null);}
            set {this.InnerHelper.SetPropertyValue(@"Editor", value);}
        }
    }
}
