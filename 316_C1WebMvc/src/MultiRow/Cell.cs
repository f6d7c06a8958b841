using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using System.Linq.Expressions;

namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// Defines a cell of the <see cref="MultiRow{T}"/>.
    /// </summary>
    /// <remarks>
    ///	<para><see cref="Cell"/> objects are used to define multiple cells that belong to 
    ///	the same multi-row cell group container (<see cref="CellGroup"/>).
    ///	</para>
    /// <para>Unlike FlexGrid columns, you can define cells that span more than one 
    /// row in the header.
    /// </para>
    /// </remarks>
    [C1TagHelperName("c1-multi-row-cell")]
    public class Cell : ColumnBase
    {
        /// <summary>
        /// Called only from the constructor. Colspan starts at 1, while Rowspan is left at 0 and
        /// has no DefaultValue attribute, so it is always serialized.
        /// </summary>
        private void Initialize()
        {
            AllowDragging = true;
            AllowResizing = true;
            Visible = true;
            Colspan = 1;
        }

        #region Hidden properties

        /// <summary>
        /// Gets or sets whether the cell allows cell merging.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [C1Ignore]
        public override bool AllowMerging
        {
            // Kept for the ColumnBase contract, but hidden and not serialized for cells.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the cell can be dragged to
        /// a different position within the grid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(true)]
        [Browsable(false)]
        [C1Ignore]
        public override bool AllowDragging
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the user can resize the cell by
        /// dragging its edges.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(true)]
        [Browsable(false)]
        [C1Ignore]
        public override bool AllowResizing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the cell and its header are visible.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(true)]
        [Browsable(false)]
        [C1Ignore]
        public override bool Visible
        {
            get;
            set;
        }
        #endregion Hidden properties

        /// <summary>
        /// Gets or sets the number of columns that this cell spans.
        /// </summary>
        [DefaultValue(1)]
        [C1Description("Cell_Colspan")]
        public int Colspan
        {
            // A default of 1 means a cell takes one column of its group unless it says otherwise.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of rows that this cell spans.
        /// </summary>
        [C1Description("Cell_Rowspan")]
        public int Rowspan
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cell"/> class.
        /// </summary>
        public Cell()
        {
            Initialize();
        }

        #region Designer support and infrastructure

        // In this region, the Cell class defines Clone method that the designer uses to 
        // duplicate a cell description.

        /// <summary>
        /// Creates a deep copy of the cell. This method is used by the VS designer.
        /// </summary>
        /// <returns>Cell object</returns>
        public object Clone()
        {
            // Copies property by property from a new Cell, so any property not listed here keeps
            // its constructor default in the copy.
            var c = new Cell();

            // column properties
            c.Colspan = this.Colspan;
            c.Rowspan = this.Rowspan;

            // multirow cell properties
            c.AllowDragging = this.AllowDragging;
            c.AllowMerging = this.AllowMerging;
            c.AllowResizing = this.AllowResizing;
            c.CssClass = this.CssClass;
            c.IsContentHtml = this.IsContentHtml;
            c.IsSelected = this.IsSelected;
            c.Visible = this.Visible;
            c.WordWrap = this.WordWrap;

            // column base properties
            c.Aggregate = this.Aggregate;
            c.Align = this.Align;
            c.AllowSorting = this.AllowSorting;
            c.DataType = this.DataType;
            c.Mask = this.Mask;
            c.MaxWidth = this.MaxWidth;
            c.MinWidth = this.MinWidth;
            c.Name = this.Name;
            c.Width = this.Width;
            c.SortMemberPath = this.SortMemberPath;
            c.FilterType = this.FilterType;
            c.DropDownCssClass = this.DropDownCssClass;
            c.Format = this.Format;            
            c.Header = this.Header;
            c.IsReadOnly = this.IsReadOnly;
            c.Binding = this.Binding;
            // The DataMap is copied into the clone's own instance, not shared, so editing the
            // copy's map leaves the source unchanged; only the listed members are carried over.
            CopyDataMap(this.DataMap, c.DataMap);

            return c;
        }
        #endregion Designer support and infrastructure

        private void CopyDataMap(DataMap src, DataMap des)
        {
            // Copies only these five members; any other DataMap setting keeps the destination's
            // default.
            des.SortByDisplayValues = src.SortByDisplayValues;
            des.DisplayMemberPath = src.DisplayMemberPath;
            des.SelectedValuePath = src.SelectedValuePath;
            des.UseRemoteBinding = src.UseRemoteBinding;
            des.ModelType = src.ModelType;
        }
    }
}
