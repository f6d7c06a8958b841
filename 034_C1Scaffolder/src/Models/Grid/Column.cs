using System.ComponentModel;
using C1.Scaffolder.Converters;
using C1.Scaffolder.Models.GridFilter;
using Res = C1.Scaffolder.Localization.Resources;

namespace C1.Scaffolder.Models.Grid
{
    /// <summary>
    /// Represents a column in an <see cref="C1.Scaffolder.Models.FlexGrid"/>.
    /// </summary>
    public class Column : Field
    {
        /// <summary>
        /// Defaults match the DefaultValue attributes below, so the property grid shows them as
        /// unchanged.
        /// </summary>
        public Column()
        {
            AllowDragging = true;
            AllowResizing = true;
            Visible = true;
            Aggregate = Aggregate.None;
            AllowSorting = true;
            // No filter is shown for a column unless it is set.
            FilterType = FilterType.None;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag the column to move it.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("Column_AllowDragging")]
        public bool AllowDragging { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the column can merge cells or headers with identical content.
        /// </summary> 
        [C1Description("Column_AllowMerging")]
        public bool AllowMerging { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the user can resize the column by dragging its borders.
        /// </summary>    
        [C1Description("Column_AllowResizing")]
        [DefaultValue(true)]
        public bool AllowResizing { get; set; }


        /// <summary>
        /// Gets or sets the name of the CSS class to apply to cells in this column.
        /// </summary>   
        [C1Description("Column_CssClass")]
        public string CssClass { get; set; }


        /// <summary>
        /// Gets or sets as to whether the cells in this column contain HTML or plain text.
        /// </summary>
        [C1Description("Column_IsContentHtml")]
        public bool IsContentHtml { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the user is prevented from editing
        /// the value of the cell in this column.
        /// </summary>    
        [C1Description("Column_IsReadOnly")]
        public override bool IsReadOnly
        {
            // Overridden only to attach a column-specific description; storage stays in Field.
            get { return base.IsReadOnly; }
            set { base.IsReadOnly = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this column is selected.
        /// </summary>    
        [C1Description("Column_IsSelected")]
        public bool IsSelected { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the column is visible.
        /// </summary>   
        [C1Description("Column_Visible")]
        [DefaultValue(true)]
        public bool Visible { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the column content is wrapped to multiple lines.
        /// </summary>   
        [C1Description("Column_WordWrap")]
        public bool WordWrap { get; set; }        


        /// <summary>
        /// Gets or sets the <see cref="Aggregate"/> for this column.
        /// </summary>
        /// <value>The <see cref="Aggregate"/>.</value>
        [DefaultValue(Aggregate.None)]
        [C1Description("Column_Aggregate")]
        public Aggregate Aggregate { get; set; }


        /// <summary>
        /// Gets or sets the text alignment of cells in this column.
        /// </summary>
        [C1Description("Column_Align")]
        public string Align { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the user can sort columns by clicking their column header.
        /// </summary>
        [C1Description("Column_AllowSorting")]
        [DefaultValue(true)]
        public bool AllowSorting { get; set; }


        /// <summary>
        /// Gets or sets the data type of the columns. If not set, the application
        /// determines the data type based upon the column's underlying <see cref="Field.Binding"/>.
        /// </summary>
        [C1Description("Column_DataType")]
        public DataType? DataType { get; set; }


        /// <summary>
        /// Gets or sets an edit mask string that defines what values the user can enter in
        /// a cell of the column.
        /// </summary>
        [C1Description("Column_Mask")]
        public string Mask { get; set; }


        /// <summary>
        /// Gets or sets the maximum width, in pixels, of the column.
        /// </summary>
        [C1Description("Column_MaxWidth")]
        public int? MaxWidth { get; set; }


        /// <summary>
        /// Gets or sets the minimum width, in pixels, of the column.
        /// </summary>
        [C1Description("Column_MinWidth")]
        public int? MinWidth { get; set; }


        /// <summary>
        /// Gets or sets the name of the column.
        /// Name values do not need to refer to properties on the underlying object data.
        /// </summary>
        [C1Description("Column_Name")]
        public string Name { get; set; }


        /// <summary>
        /// Gets or sets the column width. If both <see cref="Width"/> and <see cref="MinWidth"/> are set,
        /// <see cref="Width"/> takes precedence.
        /// </summary>
        [C1Description("Column_Width")]
        public string Width { get; set; }

        /// <summary>
        /// Gets or sets the name of the item property to use for sorting this column.
        /// This property is only needed when using a value converter for the binding.
        /// Otherwise, it is ignored.
        /// </summary>
        [TypeConverter(typeof(BindingConverter))]
        [C1Description("Column_SortMemberPath")]
        public string SortMemberPath{ get; set; }
        /// <summary>
        /// Gets or sets the type of filter to show for a column when the <see cref="FlexGridFilter.ShowFilterIcons"/> property is true.
        /// </summary>
        /// <value>The type of the filter.</value>
        [C1Description("Column_FilterType")]
        public FilterType FilterType { get; set; }
    }
}
