using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents a column in the <see cref="FlexGrid"/> control.
    /// </summary>
    public class GridColumn : GridRowCol
    {
        #region Fields

        internal const double DEFAULT_COLUMN_MINWIDTH = 0;
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;
        /// <summary>
        /// Used when a column gives no width of its own. Types the property constructor maps get
        /// their own widths, wider for strings and narrower for numbers and booleans.
        /// </summary>
        internal static double DEFAULT_COLUMN_WIDTH = Device.RuntimePlatform == Device.iOS ? 110 : 150;

        static Keyboard DefaultInputType = Keyboard.Default;
        string _columnName;
        Type _dataType;
        PropertyInfo _propertyInfo;
        Func<object, object> _valueGetter;
        Action<object, object> _valueSetter;
        Color _backgroundColor;
        Color _textColor;
        Color _headerBackgroundColor;
        Color _headerTextColor;
        bool _isVisible = true;
        string _binding = "";
        GridLength _width = GridLengthEx.Default;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class.
        /// </summary>
        public GridColumn()
        {
          ValueConverter = new DefaultValueConverter();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class.
        /// </summary>
        /// <param name="property">The data source property to bind to.</param>
        /// <remarks>
        /// This constructor uses reflection on the <paramref name="property"/> parameter to infer
        /// settings for the resulting <see cref="GridColumn"/>, such as column header caption,
        /// editability (<see cref="GridColumn.IsReadOnly"/> property), width, formatting, and alignment.
        /// </remarks>
        public GridColumn(PropertyInfo property) : this()
        {
            // Setting Binding first also clears any cached accessors through InvalidateDataType.
            this.Binding = property.Name;

            // Is read-only
            this.IsReadOnly = !property.CanWrite;

            // Get type of column.
            var t = property.PropertyType.GetNonNullableType();

            // Each type branch returns early, so the first match decides width, format, keyboard
            // and alignment. A nullable type is unwrapped first, so int? is treated like int.
            if(t == typeof(string))
            {
                this.Width = new GridLength(Device.RuntimePlatform == Device.iOS ? 130 : 180);
                return;
            }

            // Integral types get no decimals: "n0" shows 1234 as "1,234" under an English culture.
            if(t.IsNumericIntegral())
            {
                // Integer types.
                this.InputType = Keyboard.Numeric;
                this.Width = new GridLength(Device.RuntimePlatform == Device.iOS ? 80 : 100);
                this.Format = "n0";
                this.HorizontalAlignment = HorizontalAlignmentEx.Right;
                return;
            }

            // Non-integral numbers use "n2", for example 1234.5 shows as "1,234.50" under an
            // English culture.
            if(t.IsNumericNonIntegral())
            {
                // Decimal, Single, or Double type.
                this.InputType = Keyboard.Numeric;
                this.Width = new GridLength(Device.RuntimePlatform == Device.iOS ? 80 : 100);
                this.Format = "n2";
                this.HorizontalAlignment = HorizontalAlignmentEx.Right;
                return;
            }

            if(t == typeof(bool))
            {
                // Boolean type.
                this.Width = new GridLength(Device.RuntimePlatform == Device.iOS ? 60 : 70);
                return;
            }

            if (t == typeof(DateTime))
            {
                this.Format = "d";
                return;
            }

            if (t == typeof(Uri))
            {
                this.InputType = Keyboard.Url;
                return;
            }

            // Enums get a DataMap over all enum values, so cells show mapped values and the editor
            // becomes a Picker.
            if(t.GetTypeInfo().IsEnum)
            {
                // Map values.
                var dataMap = (DataMap = new GridDataMap());
                dataMap.ItemsSource = Enum.GetValues(t);
                return;
            }
        }

        #endregion

        #region Object Model

        /// <summary>
        /// Gets the <see cref="FlexGrid"/> that contains the <see cref="GridColumn"/>.
        /// </summary>
        public FlexGrid Grid { get { return (this.Columns == null) ? null : this.Columns.Grid; } }

        /// <summary>
        /// Gets the <see cref="GridColumnCollection"/> that contains the <see cref="GridColumn"/>.
        /// </summary>
        protected internal GridColumnCollection Columns { get; internal set; }

        /// <summary>
        /// Gets or sets a system name for the <see cref="GridColumn"/>.
        /// </summary>
        public string ColumnName
        {
            get
            {
                // A blank name falls back to Binding, so unnamed bound columns are still found by
                // their property name.
                return (string.IsNullOrWhiteSpace(_columnName)) ? this.Binding : _columnName;
            }
            set { _columnName = value; }
        }

        /// <summary>
        /// Gets or sets the background color for all the cells in this column.
        /// </summary>
        /// <remarks>
        /// Setting this property to <see cref="Color.Default"/> will remove the custom background color.
        /// </remarks>
        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        /// <summary>
        /// Gets or sets the text color for all the cells in the column.
        /// </summary>
        /// <remarks>
        /// Setting this property to <see cref="Color.Default"/> will remove the custom text color and
        /// the text color for this column will be the value of <see cref="FlexGrid.TextColor"/>.
        /// </remarks>
        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                OnPropertyChanged(nameof(TextColor));
            }
        }

        /// <summary>
        /// Gets or sets the background color for the column in the column header cell.
        /// </summary>
        /// <remarks>
        /// Setting this property to null or <see cref="Color.Default"/> will remove the custom column header background color and uses the value of
        /// <see cref="FlexGrid.ColumnHeaderBackgroundColor"/>.
        /// </remarks>
        public Color HeaderBackgroundColor
        {
            get { return _headerBackgroundColor; }
            set
            {
                _headerBackgroundColor = value;
                OnPropertyChanged(nameof(HeaderBackgroundColor));
            }
        }

        /// <summary>
        /// Gets or sets the text color for the column in the column header cell.
        /// </summary>
        /// <remarks>
        /// Setting this property to <see cref="Color.Default"/> will remove the custom color and uses the value of
        /// <see cref="FlexGrid.ColumnHeaderTextColor"/>.
        /// </remarks>
        public Color HeaderTextColor
        {
            get { return _headerTextColor; }
            set
            {
                _headerTextColor = value;
                OnPropertyChanged(nameof(HeaderTextColor));
            }
        }

        /// <summary>
        /// Gets or sets the text displayed in the column header cell.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the string format used to display values.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets whether the user can edit values in the column.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this column is visible.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Setting the same value fires no notifications. Changing and changed events wrap
                // the field update so the cell factory sees the visibility before and after.
                if (_isVisible != value)
                {
                    OnIsVisibleChanging();
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the cells in the column.
        /// </summary>
        public LayoutAlignment HorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets the horizontal alignment of the column header cell.
        /// </summary>
        public LayoutAlignment HeaderHorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets the keyboard used when editing cells in the column.
        /// </summary>
        public Keyboard InputType { get; set; } = DefaultInputType;

        /// <summary>
        /// Gets or sets a value indicating whether this column can be resized.
        /// </summary>
        /// <remarks>
        /// This property is only effective if the FlexGrid AllowResizing property includes the <see cref="GridAllowResizing.Columns"/> value.
        /// </remarks>
        public bool AllowResizing { get; set; } = true;

        /// <summary>
        /// Gets or sets whether this column can be moved.
        /// </summary>
        /// <remarks>
        /// This property is only effective if the FlexGrid AllowDragging property includes the <see cref="GridAllowDragging.Columns"/> value.
        /// </remarks>
        public bool AllowDragging { get; set; } = true;

        /// <summary>
        /// Gets or sets the name of the property to use as the column's data source.
        /// </summary>
        /// <remarks>
        /// The binding supports names of nested properties (e.g. "Product.Category.Name"), but cannot be used to set values (read-only binding).
        /// </remarks>
        public string Binding
        {
            get { return _binding; }
            set
            {
                if (_binding != value)
                {
                    _binding = value;
                    InvalidateDataType();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property to use sorting cells in the column.
        /// </summary>
        /// <remarks>
        /// The binding supports names of nested properties (e.g. "Product.Category.Name"), but cannot be used to set values (read-only binding).
        /// </remarks>
        public string SortMemberPath { get; set; }

        /// <summary>
        /// Gets or sets whether users can sort by clicking on the column header.
        /// </summary>
        /// <remarks>
        /// This property is only effective if the <see cref="FlexGrid.AllowSorting"/> property is set to <c>true</c>.
        /// </remarks>
        public bool AllowSorting { get; set; } = true;

        /// <summary>
        /// Gets or sets the minimum width (in pixels) that the user can assign to this column using the mouse.
        /// </summary>
        public double MinWidth { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the maximum width (in pixels) that the user can assign to this column using the mouse.
        /// </summary>
        public double MaxWidth { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the width of the column.
        /// </summary>
        /// <remarks>
        /// Cells in a star-sized column will grow and shrink proportionally when the owner grid is resized. For example,
        /// if you have two columns with widths "2*" and "*" and then expand the control by 30 pixels, the first
        /// column will become 20 pixels wider and the second will become 10 pixels wider.
        /// </remarks>
        public GridLength Width
        {
            get { return _width; }
            set
            {
                // Only a real change notifies the cell factory, which avoids relaying out when the
                // same width is set again.
                if (!GridLengthEx.IsSame(_width, value))
                {
                    _width = value;
                    // The null-conditional allows setting Width before the column is added to a
                    // grid.
                    this.Grid?.CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(this.IsHeader, this.Index));
                    OnPropertyChanged(nameof(Width));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether adjacent cells with the same content should be merged together.
        /// </summary>
        public bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets the template used to display values in the column's cells.
        /// </summary>
        /// <remarks>
        /// This property is ued to provide a template used to display values in the column's cells. If no template is
        /// provided, the control will automatically select one of the default templates for that type using the type of the
        /// cell's value <see cref="DataType"/>. Default cell templates exist for most Xamarin.Forms content controls and
        /// C1 content controls if the C1 assemblies are included with the application.
        /// </remarks>
        public DataTemplate CellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template used to create editing controls for the column's cells.
        /// </summary>
        public DataTemplate CellEditingTemplate { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="GridAggregate" /> used to display summary information at the bottom of the column.
        /// </summary>
        public GridAggregate Aggregate { get; set; }

        #endregion

        #region Data Access

        /// <summary>
        /// Gets the <see cref="Type"/> of data managed by the column.
        /// </summary>
        /// <remarks>
        /// Note that this property will only return the correct column type if the grid's <see cref="FlexGrid.CollectionView"/>
        /// is set and the <see cref="GridColumn.Binding" /> is also configured.
        /// </remarks>
        public Type DataType
        {
            get
            {
                CacheDataType();
                return _dataType ?? typeof(object);
            }
        }

        /// <summary>
        /// Gets the CLR property used to access the column's data.
        /// </summary>
        /// <remarks>
        /// Note that this property will only return the correct column type if the grid's <see cref="FlexGrid.CollectionView"/>
        /// is set and the <see cref="GridColumn.Binding" /> is also configured.
        /// </remarks>
        public PropertyInfo PropertyInfo
        {
            get
            {
                CacheDataType();
                return _propertyInfo;
            }
        }

        /// <summary>
        /// Gets or sets a value converter to apply to values before displaying them.
        /// </summary>
        public IValueConverter ValueConverter { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="GridDataMap"/> object used to map cell values into display values.
        /// </summary>
        public GridDataMap DataMap { get; set; }

        /// <summary>
        /// Gets or sets whether cell content will be wrapped.
        /// </summary>
        public bool WordWrap { get; set; } = false;

        /// <summary>
        /// Gets the direction in which the grid's collection view is sorted by this column, or null if it is not sorted by this column.
        /// </summary>
        public SortDirection? SortDirection
        {
            get
            {
                // Grid and its CollectionView must both be set, or this throws. The column counts
                // as sorted only when a sort description matches ActualSortMemberPath exactly.
                var cv = this.Grid.CollectionView;
                if (cv.CanSort(this.ActualSortMemberPath))
                {
                    var sortDescriptions = cv.GetSortDescriptions();
                    var sortDescription = sortDescriptions?.FirstOrDefault(sd => sd.SortPath == this.ActualSortMemberPath);
                    if (sortDescription != null)
                    {
                        return sortDescription.Direction;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Cells

        /// <summary>
        /// Gets the text shown in the column header, which is the <see cref="Header"/> or the split <see cref="Binding"/>.
        /// </summary>
        public string ActualHeader
        {
            get
            {
                return this.Header ?? StringEx.SplitCamel(this.Binding, true);
            }
        }

        internal Color ActualForeground
        {
            get
            {
                return ColorEx.Cascade(
                    () => this.TextColor,
                    () => this.Grid.TextColor
                    );
            }
        }

        internal Color ActualRowHeaderForeground
        {
            get
            {
                return ColorEx.Cascade(
                    () => this.TextColor,
                    () => this.Grid.RowHeaderTextColor,
                    () => this.Grid.TextColor
                    );
            }
        }

        internal Color ActualColumnHeaderForeground
        {
            get
            {
                return ColorEx.Cascade(
                    () => this.HeaderTextColor,
                    () => this.Grid.ColumnHeaderTextColor,
                    () => this.Grid.TextColor
                    );
            }
        }

        internal bool ActualAllowResizing { get { return ((this.Grid.AllowResizing & GridAllowResizing.Columns) == GridAllowResizing.Columns) && this.AllowResizing; } }

        internal bool ActualAllowDragging { get { return ((this.Grid.AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns) && this.AllowDragging; } }

        /// <summary>
        /// A blank SortMemberPath, including whitespace only, falls back to Binding.
        /// </summary>
        internal string ActualSortMemberPath
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.SortMemberPath))
                {
                    return this.SortMemberPath;
                }
                return this.Binding;
            }
        }

        internal bool ActualAllowSorting { get { return this.AllowSorting && this.Grid.AllowSorting; } }

        internal double ActualMinWidth
        {
            get
            {
                // The negated comparison also catches NaN, the default, so an unset MinWidth falls
                // back to the collection's minimum. Only values of 0 or more are used as given.
                if (!(this.MinWidth >= 0))
                {
                    return this.Columns.ActualMinWidth;
                }
                return this.MinWidth;
            }
        }

        internal double ActualMaxWidth
        {
            get
            {
                // Same rule as ActualMinWidth: NaN or a negative value defers to the collection's
                // maximum.
                if (!(this.MaxWidth >= 0))
                {
                    return this.Columns.ActualMaxWidth;
                }
                return this.MaxWidth;
            }
        }

        /// <summary>
        /// A Width equal to the default length cascades to the collection's default size.
        /// </summary>
        internal virtual GridLength ActualDefaultWidth { get { return GridLengthEx.Cascade(() => this.Width, () => this.Columns.ActualDefaultSize); } }

        /// <summary>
        /// Gets the actual rendered width of the column.
        /// </summary>
        /// <remarks>
        /// If <see cref="Width"/> is not set to default value, then this property returns the width value of cells of the column.
        /// Otherwise, the width of the first cell of the column.
        /// This property runs only after rendering of the grid.
        /// </remarks>
        public double ActualWidth
        {
            get
            {
                var fGrid = Grid;
                // A column that belongs to a collection other than Grid.Columns, such as the row
                // header columns, is looked up as a cell column. This reads rendered layout, so it
                // needs the grid to have been laid out first.
                var isCell = (this.Columns != fGrid.Columns);
                var columnInfo = fGrid.CellFactory.GetColumnInfo(isCell, this.Index);
                return columnInfo.GetRenderWidth();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Placeholder for methods used to prepare a cell's visual container before a cell is painted.
        /// </summary>
        /// <param name="cellType">The value of the <see cref="GridCellType"/> enumeration describing the cell's type.</param>
        /// <param name="row">The grid row being painted.</param>
        /// <param name="cell">The grid cell to be painted. For row header cells and indicator row cells, particularly if content
        /// is template-generated, the child of the cell is available. Note that this value is usually null if column is
        /// virtualized (i.e., no reused content frames are available).</param>
        protected internal virtual void PrepareCell(GridCellType cellType, GridRow row, GridCellView cell)
        {
            // Background color
            if((cellType == GridCellType.Cell) && !ColorEx.IsDefaultColor(this.BackgroundColor))
            {
                cell.SetBackground(this.BackgroundColor);
            }

            if ((cellType == GridCellType.ColumnHeader) && !ColorEx.IsDefaultColor(this.HeaderBackgroundColor))
            {
                cell.SetBackground(this.HeaderBackgroundColor);
            }
        }

        /// <summary>
        /// Placeholder for method used to determine the type of control that will be used to display the cell's content.
        /// </summary>
        /// <returns>
        /// An object of that identifies the <see cref="Type"/> of content displayed in the grid cell
        /// or a <see cref="DataTemplate"/> object describing the content of grid cells.
        /// </returns>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return typeof(GridColumnHeaderCell);
            }

            if (cellType == GridCellType.Cell)
            {
                // A CellTemplate is available.
                if (this.CellTemplate != null)
                {
                    return this.CellTemplate;
                }
                // The bool check is made on the non-nullable type, so bool? columns also get check
                // boxes. This order must match CreateCellContent, because the returned content
                // type must match the view created.
                if (this.DataType.GetNonNullableType() == typeof(bool))
                {
                    return typeof(C1CheckBox);
                }
            }

            return typeof(Label);
        }


        /// <summary>
        /// Placeholderf for method used to create a visual content container to use in grid cell. If a specific content container is not found, a data
        /// template will be used.
        /// </summary>
        /// <remarks>
        /// The type of the returned control should always match the type of the <see cref="cellContentType"/> parameter.
        /// </remarks>
        /// <param name="cellType"></param>
        /// <param name="cellContentType"></param>
        /// <param name="row"></param>
        /// <returns>A <see cref="View"/> object matching the value of the <paramref name="cellContentType"/> argument.</returns>
        protected internal virtual View CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var cell = new GridColumnHeaderCell();
                // Header grid lines fall back to the general grid line colour when
                // HeaderGridLinesColor is the default colour.
                cell.OutlineBorderColor = ColorEx.IsDefaultColor(this.Grid.HeaderGridLinesColor) ? Grid.GridLinesColor : Grid.HeaderGridLinesColor;
                cell.OutlineBorderWidth = this.Grid.GridLinesWidth;
                return cell;
            }

            if (cellType == GridCellType.Cell)
            {
                if(this.CellTemplate != null)
                {
                    return this.CellTemplate.CreateContent() as View;
                }
                if (this.DataType.GetNonNullableType() == typeof(bool))
                {
                    return new C1CheckBox();
                }
            }

            var content = new Label();
            return content;
        }

        /// <summary>
        /// Placeholder for a method used to bind a <see cref="GridRow.DataItem"/> property into cell content.
        /// </summary>
        protected internal virtual void BindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var cell = cellContent as GridColumnHeaderCell;
                cell.Title = this.Grid.GetCellText(cellType, row, this) ?? "";
                cell.TitlePadding = this.Grid.CellPadding;
                cell.TitleAlignment = this.HeaderHorizontalAlignment;

                // The font size cascades from the column header size to the grid size to NaN, and
                // NaN leaves the platform default.
                cell.TitleFontSize = DoubleEx.IsFinite(this.Grid.ColumnHeaderFontSize) ?
                                                this.Grid.ColumnHeaderFontSize :
                                                ( DoubleEx.IsFinite(this.Grid.FontSize) ? this.Grid.FontSize : double.NaN ) ;
                cell.TitleFontFamily = this.Grid.ColumnHeaderFontFamily;
                cell.TitleFontAttributes = this.Grid.ColumnHeaderFontAttributes;

                cell.OutlineBorderWidth = this.Grid.ShowColumnHeaderVerticalGridLines ? Grid.GridLinesWidth : 0;

                // This reads the collection view sort state every time a header is bound, so the
                // sort icon follows external sort changes.
                var state = this.SortDirection;
                cell.SortState = state;
                var sortColor = ColorEx.Cascade(() => this.HeaderTextColor, () => Grid.ColumnHeaderTextColor, () => Grid.TextColor);
                cell.TitleColor = sortColor;
                cell.SortColor = sortColor;
                cell.SortAscendingIconTemplate = this.Grid.SortAscendingIconTemplate;
                cell.SortDescendingIconTemplate = this.Grid.SortDescendingIconTemplate;
                cell.SortIconPosition = this.Grid.SortIconPosition;

                // Show outline bars
                if (this.Index == 0 && this.Grid.ShowOutlineBar)
                {
                    cell.BuildOutlines(Grid.MaxGroupLevel + 1, Grid.TextColor);
                }
                else
                {
                    cell.RemoveOutlines();
                }
                // The handler is added on every bind, and UnbindCellContent removes it. Binding
                // twice without an unbind would collapse groups twice per tap.
                cell.OutlineTapped += OnOutlineTapped;
            }

            if (cellType == GridCellType.Cell)
            {
                var dataItem = row.DataItem;

                if(this.CellTemplate != null)
                {
                    // Template cells get the whole data item as context and skip the label styling
                    // below.
                    cellContent.SetDataContext(dataItem);
                    return;
                }
                else
                {
                    if (cellContent is C1CheckBox checkBox)
                    {
                        var isChecked = this.Grid.GetCellValue(cellType, row, this) as bool?;
                        checkBox.SetIsChecked(isChecked);
                        checkBox.Color = this.ActualForeground;
                        checkBox.IsReadOnly = this.IsReadOnly || this.Grid.IsReadOnly;
                        // The row index is stored on the check box so the asynchronous handler
                        // knows which cell to edit. It goes stale if rows move before the delay
                        // ends.
                        checkBox.Tag = row.Index;
                        // Paired with RemoveCheckedListener in UnbindCellContent; reused check
                        // boxes would otherwise fire for old rows.
                        checkBox.AddCheckedListener(this.OnCheckBoxChecked);
                        return;
                    }
                }
            }

            if(cellContent is Label label)
            {
                label.SetText(this.Grid.GetCellText(cellType, row, this) ?? "");
                label.SetMargin(this.Grid.CellPadding);

                if (cellType == GridCellType.RowHeader)
                {
                    label.SetLineBreakMode(this.WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                    label.SetAlignments(this.HorizontalAlignment, VerticalAlignmentEx.Center);
                    if(this.Grid.RowHeaderFontFamily != null)
                    {
                        label.FontFamily = this.Grid.RowHeaderFontFamily;
                    }
                    label.FontSize = DoubleEx.IsFinite(this.Grid.RowHeaderFontSize) ?
                                                    this.Grid.RowHeaderFontSize :
                                                    (DoubleEx.IsFinite(this.Grid.FontSize) ? this.Grid.FontSize : double.NaN);

                    var headerTextColor = ColorEx.Cascade(() => row.HeaderTextColor, () => this.ActualRowHeaderForeground);
                    label.SetForeground(headerTextColor);
                    label.FontAttributes = this.Grid.RowHeaderFontAttributes;
                }
                else
                {
                    if(cellType == GridCellType.ColumnHeader)
                    {
                        label.SetAlignments(this.HeaderHorizontalAlignment, VerticalAlignmentEx.Center);
                        label.SetForeground(this.ActualColumnHeaderForeground);
                        label.FontFamily = this.Grid.ColumnHeaderFontFamily ?? this.Grid.FontFamily;
                        label.FontSize = DoubleEx.IsFinite(this.Grid.ColumnHeaderFontSize) ? this.Grid.ColumnHeaderFontSize : ( DoubleEx.IsFinite(this.Grid.FontSize) ? this.Grid.FontSize : double.NaN );
                        label.FontAttributes = this.Grid.ColumnHeaderFontAttributes;
                    }
                    else
                    {
                        label.SetLineBreakMode(this.WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                        // Only non-header cells reach this branch, so the header alternatives in
                        // these conditions never apply.
                        label.SetAlignments(cellType == GridCellType.ColumnHeader ? this.HeaderHorizontalAlignment : this.HorizontalAlignment,
                            VerticalAlignmentEx.Center);

                        label.SetForeground(cellType == GridCellType.ColumnHeader ? this.ActualColumnHeaderForeground : this.ActualForeground);
                        label.FontFamily = this.Grid.FontFamily;
                        label.FontSize = DoubleEx.IsFinite(this.Grid.FontSize) ?
                                                        this.Grid.FontSize :
                                                        double.NaN;
                        label.FontAttributes = this.Grid.FontAttributes;
                    }
                }
                
            }
        }

        /// <summary>
        /// Placeholder for a method used to unbind a cell's content before it's moved or reused. Column virtualization or data
        /// source changes can cause this method to be called. Overriders of the method should implement the opposite of the
        /// <see cref="GridColumn.BindCellContent"/> method.
        /// </summary>
        protected internal virtual void UnbindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var cell = cellContent as GridColumnHeaderCell;
                cell.OutlineTapped -= OnOutlineTapped;
            }

            if (cellContent is C1CheckBox checkBox)
            {
                checkBox.RemoveCheckedListener(this.OnCheckBoxChecked);
            }
        }

        /// <summary>
        /// compress cancel action for a while...
        /// </summary>
        async private void OnCheckBoxChecked(object sender, EventArgs e)
        {
            var checkBox = sender as C1CheckBox;
            var isChecked = checkBox.GetIsChecked();
            var rowIndex = (int)checkBox.Tag;

            // wait for cancel...
            await Task.Delay(Device.RuntimePlatform == Device.Android ? 300 : 200);

            // The cell is selected first so the edit starts on the tapped cell rather than on the
            // current selection.
            this.Grid.Select(new GridCellRange(rowIndex, this.Index), false);
            var ret = await this.Grid.StartEditingAsync(rowIndex, this.Index, false);
            if (ret)
            {
                var checkBoxEditor = this.Grid.ActiveEditor as C1CheckBox;
                checkBoxEditor?.SetIsChecked(isChecked);
            }
        }

        void OnOutlineTapped(object sender, GridOutlineEventArgs e)
        {
            this.Grid.CollapseGroups(e.Level);
        }

        /// <summary>
        /// Placeholder for a method used to determine if the cell's content is editable.
        /// </summary>
        protected internal virtual bool AllowEditing(GridRow row)
        {
            // Only the column flag is checked here; the check box cells also honour the grid's
            // IsReadOnly.
            return !this.IsReadOnly;
        }

        /// <summary>
        /// Placeholder for a method used to create a visual container for editing cell content.
        /// </summary>
        protected internal virtual View CreateCellEditor(GridRow row)
        {
            var dataItem = row.DataItem;

            // Template editors are bound to the data item directly. OnEditEnded then skips writing
            // back, so the template has to update the item itself.
            if (this.CellEditingTemplate != null)
            {
                var editor = this.CellEditingTemplate.CreateContent() as View;
                editor.SetDataContext(dataItem);
                return editor;
            }

            if (this.DataType.GetNonNullableType() == typeof(bool))
            {
                var checkBox = new C1CheckBox();
                checkBox.BackgroundColor = this.Grid.EditorBackgroundColor;
                checkBox.Color = this.Grid.EditorTextColor;
                // Three states are allowed only for bool? columns, so null can be chosen again.
                checkBox.SetIsThreeState(this.DataType.IsNullableType());
                var value = this.Grid[row, this];
                if(value is Boolean)
                {
                    checkBox.SetIsChecked((Boolean)value);
                }
                return checkBox;
            }

            if(this.DataMap != null)
            {
                var values = this.DataMap.GetKeyValues().ToList();
                var displayValues = this.DataMap.GetDisplayValues().ToList();
                var value = this.Grid[row, this];
                // The picker indexes line up with the key values. A current value not among the
                // keys gives -1, which means no selection.
                var selectIndex = values.IndexOf(value);

                var picker = new Picker();

                picker.SetBackground(this.Grid.EditorBackgroundColor);
                picker.SetForeground(this.Grid.EditorTextColor);
                picker.Title = this.ActualHeader;

                foreach (var item in displayValues)
                {
                    picker.Items.Add(item.ToString());
                }

                picker.SelectedIndex = selectIndex;
                // Editing ends on selection on Android and similar platforms. On iOS it ends on
                // losing focus, since selection changes there while the user scrolls the wheel. A
                // selection of -1 never ends the edit.
                var pickerAction = new Action(() =>
                {
                    if (picker.SelectedIndex != -1)
                    {
                        this.Grid.FinishEditing();
                    }
                });
                if (Device.RuntimePlatform == Device.iOS)
                {
                    picker.Unfocused += (sender, args) => pickerAction();
                }
                else
                {
                    picker.SelectedIndexChanged += (sender, args) => pickerAction();
                }
                if(DeviceEx.RuntimePlatform == "Android")
                {
                    picker.FontSize = 14;
                }
                return picker;
            }

            var entry = new Entry();
            if (DeviceEx.RuntimePlatform == "Android")
            {
                entry.FontSize = 14;
            }
            entry.SetTextAlignment(this.HorizontalAlignment.ToTextAlignment());
            entry.SetPadding(this.Grid.CellPadding);
            entry.SetBackground(this.Grid.EditorBackgroundColor);
            entry.SetForeground(this.Grid.EditorTextColor);
            entry.Keyboard = this.InputType;
            entry.Completed += (s, e) => {
                this.Grid.FinishEditing();
            };
            var cell = this.Grid[row, this];
            // A null value shows as empty text. The raw value is shown rather than the formatted
            // one, so numbers appear without the column Format.
            entry.SetText(cell?.ToString() ?? "");
            return entry;
        }

        /// <summary>
        /// Placeholder for a method used to get a value from a cell's edit container. Implementers should
        /// convert the editor's content into the desired value type.
        /// </summary>
        protected internal virtual object GetEditorValue(GridRow row, View editor)
        {
            if(editor is C1CheckBox)
            {
                return (editor as C1CheckBox).GetIsChecked();
            }
            // This assumes a DataMap editor is the Picker from CreateCellEditor. A SelectedIndex
            // of -1 throws here, and OnEditEnded swallows that.
            if(this.DataMap != null)
            {
                var values = this.DataMap.GetKeyValues().ToList();
                var selectIndex = (editor as Picker).SelectedIndex;
                return values[selectIndex];
            }
            if (editor is Entry)
            {
                return (editor as Entry).GetText();
            }
            return null;
        }

        /// <summary>
        /// Placeholder for a method to be called after editing a cell's content is complete.
        /// </summary>
        protected internal virtual void OnEditEnded(GridCellRange range, GridRow row, View editor, bool editCancelled)
        {
            if (this.CellEditingTemplate != null)
            {
                return;
            }
            // A conversion or setter failure is swallowed, leaving the old value in place instead
            // of breaking the end of the edit.
            if (!editCancelled)
            {
                try
                {
                    var value = row.GetEditorValue(this, editor);
                    this.Grid.SetCellValue(GridCellType.Cell, range, value);
                }
                catch
                {
                    // Newest value might be invalid.
                }
            }
        }

        /// <summary>
        /// Gets the cell content for this <see cref="GridColumn"/>.
        /// </summary>
        /// <param name="cellType">
        /// The value of the <see cref="GridCellType"/> enumeration describing the cell's type.
        /// </param>
        /// <param name="row">The grid row being painted.</param>
        /// <returns>
        /// If the specified <paramref name="cellType"/> is either a value of <see cref="GridCellType.Cell"/> or
        /// <see cref="GridCellType.ColumnHeader"/>, then the value of the cell matching the <paramref name="row"/>
        /// object and this <see cref="GridColumn"/> instance is returned. If content is not available, the
        /// <see cref="GridColumn.GetCellValue(object)"/> method is used to try to get content from the data item matching
        /// the <paramref name="row"/>. Ultimately, if the method fails to find any cell content, null is returned. If
        /// the specified <paramref name="cellType"/> is a value of <see cref="GridCellType.RowHeader"/>, the value of
        /// the data item matching the row index which is storing header values is returned.
        /// </returns>
        public virtual object GetCellValue(GridCellType cellType, GridRow row)
        {
            if ((cellType == GridCellType.Cell) || (cellType == GridCellType.ColumnHeader))
            {
                // Rows whose data item is a Dictionary<int, object> store unbound values keyed by
                // column Index. A stored entry always wins, even for a column header.
                var item = (row.DataItem as Dictionary<int, object>);
                if (item != null)
                {
                    var value = default(object);
                    if (item.TryGetValue(this.Index, out value))
                    {
                        return value;
                    }
                }
                // Without a stored entry, a column header shows ActualHeader. It falls back to the
                // data item only when the header text is empty.
                if((cellType == GridCellType.ColumnHeader) &&
                   (ActualHeader != null) &&
                   (ActualHeader.Length > 0))
                {
                    return ActualHeader;
                }
                return this.GetCellValue(row.DataItem);
            }

            // Get value from header dictionary.
            var headerItem = row.HeaderDataItem;
            if (headerItem != null)
            {
                var value = default(object);
                headerItem.TryGetValue(this.Index, out value);
                return value;
            }

            return null;
        }

        /// <summary>
        /// Gets the string content for this <see cref="GridColumn"/>.
        /// </summary>
        /// <param name="cellType">
        /// The value of the <see cref="GridCellType"/> enumeration describing the cell's type.
        /// </param>
        /// <param name="row">The grid row being painted.</param>
        /// <returns>The output value of the <see cref="GridColumn.GetCellValue(object)"/> method.</returns>
        public virtual string GetCellText(GridCellType cellType, GridRow row)
        {
            var value = this.Grid.GetCellValue(cellType, row, this);
            // Only data cells go through DataMap, ValueConverter and Format; header text is plain
            // ToString.
            if (cellType == GridCellType.Cell)
            {
                return GetFormattedString(value);
            }
            if (value == null)
            {
                return "";
            }
            return value.ToString();

        }

        internal string GetFormattedString(object value)
        {
            // Apply DataMap.
            if (this.DataMap != null)
            {
                value = this.DataMap.GetDisplayValue(value);
            }

            var convertedValue = default(Object);
            if (ValueConverter != null)
            {
                // Format is passed as the converter parameter. For example, "n2" on 3.14159 gives
                // "3.14" when the converter honours it.
                convertedValue = this.ValueConverter.Convert(value, typeof(String), this.Format, null);
            }
            var valueString = default(String);
            if (convertedValue != null)
            {
                valueString = convertedValue as string;
            }

            // A converter result that is not a string is ignored, and the mapped value's ToString
            // is used instead.
            return valueString ?? value?.ToString() ?? "";
        }

        /// <summary>
        /// Sets the content of the cells in this column.
        /// </summary>
        /// <param name="cellType">
        /// The <see cref="GridCellType"/> value specifying what type of cell is being modified.
        /// </param>
        /// <param name="row">The grid row being edited.</param>
        /// <param name="value">The value to be set.</param>
        /// <remarks>
        /// If the value of the <see cref="GridColumn.Binding"/> property is null and the value of 
        /// the <paramref name="cellType"/> parameter is a value of <see cref="GridCellType.RowHeader"/>, the value is 
        /// set to a dictionary keyed by the value of the <see cref="GridColumn.Index"/> property.
        /// </remarks>
        public virtual void SetCellValue(GridCellType cellType, GridRow row, object value)
        {
            if ((cellType == GridCellType.Cell) || (cellType == GridCellType.ColumnHeader))
            {
                // This mirrors GetCellValue: dictionary rows are written by Index and never reach
                // the compiled setter.
                var item = (row.DataItem as Dictionary<int, object>);
                if (item != null)
                {
                    // No binding column's value will store into dictionary with column's index as key.
                    item[this.Index] = value;
                    return;
                }
                this.SetCellValue(row.DataItem, value);
                return;
            }

            // Set value in header dictionary.
            var headerItem = row.HeaderDataItem;
            if (headerItem != null)
            {
                headerItem[this.Index] = value;
            }
        }

        /// <summary>
        /// Gets the content for cells in this column which are bound to a specific data object.
        /// </summary>
        /// <param name="dataItem">The data object from which to retrieve the cell content.</param>
        /// <returns>The value of the bound property in the data object.</returns>
        public object GetCellValue(object dataItem)
        {
            CacheDataType();
            // A null data item, or a column whose accessors could not be built yet, reads as null.
            if (_valueGetter != null && dataItem != null)
            {
                return _valueGetter(dataItem);
            }
            return null;
        }

        /// <summary>
        /// Sets the content for cells in this column which are bound to a specific data object.
        /// </summary>
        /// <param name="dataItem">The data object in which to set the cell content.</param>
        /// <param name="value">The value to be set.</param>
        public void SetCellValue(object dataItem, object value)
        {
            CacheDataType();
            if (_valueSetter != null && dataItem != null)
            {
                // Apply DataMap.
                if (this.DataMap != null)
                {
                    // The DataMap runs first, so the converter sees the key value rather than the
                    // displayed text.
                    value = this.DataMap.GetKeyValue(value);
                }

                // Convert returning TextBox's value to correct type.
                if (_dataType != value?.GetType())
                {
                    if (this.ValueConverter != null)
                    {
                        value = this.ValueConverter.ConvertBack(value, _dataType, null, null);
                    }
                }
                _valueSetter(dataItem, value);
            }
        }

        #endregion

        #region Implementation

        void CacheDataType()
        {
            if (_dataType == null)
            {
                // Cache for column which has no Binding.
                if (string.IsNullOrWhiteSpace(this.Binding) && !this.IsAutoGenerated)
                {
                    _dataType = typeof(object);
                    _valueGetter = (o => null);
                    _valueSetter = ((o, value) => { });
                    return;
                }
                // Column which has Binding.
                var cv = this.Grid.CollectionView;
                if (cv != null)
                {
                    try
                    {
                        var itemType = cv.GetItemType();

                        // The compiled lambdas take object and cast to the item type reported by
                        // the collection view, so one delegate serves every item of that type.
                        var dataItemP = Expression.Parameter(typeof(object), "dataItem");
                        var dataItemCast = Expression.Convert(dataItemP, itemType);

                        var accessorExpr = ExpressionEx.GetPropertyPathExpression(dataItemCast, this.Binding);
                        // Only a plain member access gives a PropertyInfo. A nested path such as
                        // "Product.Category.Name" yields the last member in the path, and a field
                        // leaves _propertyInfo null.
                        if (accessorExpr is MemberExpression)
                        {
                            var memberInfo = ((MemberExpression)accessorExpr).Member;
                            _propertyInfo = (memberInfo as PropertyInfo);
                        }
                        _dataType = accessorExpr.Type;

                        var expConvExpr = Expression.Convert(accessorExpr, typeof(object));
                        // Any exception thrown while reading the path, such as a null intermediate
                        // object in a nested path, is caught inside the getter and returns null
                        // instead of breaking cell painting.
                        var expTryCatch = Expression.TryCatch(expConvExpr,
                                                              Expression.Catch(
                                                                  typeof(Exception),
                                                                  Expression.Constant(null))
                                                              );
                        var getter = (Expression.Lambda<Func<object, object>>(expTryCatch, dataItemP));
                        _valueGetter = getter.Compile();

                        // A setter is compiled only when the path can be assigned. Otherwise
                        // _valueSetter stays null and SetCellValue(object, object) silently does
                        // nothing.
                        if (ExpressionEx.CanAssign(accessorExpr))
                        {
                            var valueP = Expression.Parameter(typeof(object), "value");

                            // The incoming value is cast straight to the member type, so a value
                            // of another type throws here. SetCellValue tries
                            // ValueConverter.ConvertBack before calling this.
                            var assExpr = Expression.Assign(accessorExpr,
                                                            Expression.Convert(valueP, accessorExpr.Type));
                            var assignExpr = (Expression.Lambda<Action<object, object>>(assExpr,
                                                                                        dataItemP,
                                                                                        valueP));
                            _valueSetter = assignExpr.Compile();
                        }
                    }
                    catch
                    {
                        // expression not compilable, use default
                        if (_dataType == null)
                        {
                            _dataType = typeof(object);
                        }
                        if (_valueGetter == null)
                        {
                            _valueGetter = (o => null);
                        }
                        if (_valueSetter == null)
                        {
                            _valueSetter = ((o, value) => { });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must be called whenever Binding or the item source changes; the next access to DataType,
        /// PropertyInfo or a value rebuilds the accessors.
        /// </summary>
        internal void InvalidateDataType()
        {
            _dataType = null;
            _valueGetter = null;
            _valueSetter = null;
        }

        /// <summary>
        /// Header columns are identified by collection reference, so this needs Grid to be set.
        /// </summary>
        bool IsHeader { get { return this.Columns == this.Grid.RowHeaderColumns; } }

        void OnIsVisibleChanging()
        {
            // Before the change, the outgoing state is passed as the negation of the current
            // value, so the change is described as a transition to the new visibility.
            this.Grid?.CellFactory.OnColumnsChanging(
                GridCellFactoryNotifyChange.CreateVisibilityChange(
                    this.IsHeader,
                    this.Index,
                    1,
                    !this.IsVisible,
                    this.Columns.AnimationsEnabled));

            OnPropertyChanging(nameof(IsVisible));
        }

        void OnIsVisibleChanged()
        {
            this.Grid?.CellFactory.OnColumnsChanged(
                GridCellFactoryNotifyChange.CreateVisibilityChange(
                    this.IsHeader,
                    this.Index,
                    1,
                    this.IsVisible,
                    this.Columns.AnimationsEnabled));

            OnPropertyChanged(nameof(IsVisible));
        }

        #endregion
    }
}
