using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace C1.Xamarin.Forms.Grid
{
	/// <summary>
	/// Defines fundamental methods for customizing the appearance and behavior of C1Grid cells.
	/// </summary>
	/// <remarks>
	/// Derive from the <see cref="GridCellFactoryBase"/> class and override its methods to change the 
	/// appearance and/or behavior of C1Grid cells.
	/// </remarks>
	public class GridCellFactoryBase
	{
		private GridBase _grid;
		private RowInfo _defaultRowInfo;
		private ColumnInfo _defaultColumnInfo;

		/// <summary>
		/// Creates new instance of <see cref="GridCellFactoryBase"/> class.
		/// </summary>
		public GridCellFactoryBase()
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="GridCellFactoryBase"/> class.
		/// </summary>
		/// <param name="innerFactory">
		/// Provides an instance of <see cref="GridCellFactoryBase"/> assigned to <see cref="C1Grid.CellFactory"/> property 
		/// prior to current of the same kind.
		/// </param>
		public GridCellFactoryBase(GridCellFactoryBase innerFactory)
		{
			InnerFactory = innerFactory;
		}

		/// <summary>
		/// Provides an instance of <see cref="GridCellFactoryBase"/> assigned to <see cref="C1Grid.CellFactory"/> property 
		/// prior to current of the same kind.
		/// </summary>
		public GridCellFactoryBase InnerFactory { get; private set; }

		/// <summary>
		/// Gets an instance of <see cref="GridBase"/> object this cell factory is used for displaying of.
		/// </summary>
		public GridBase Grid
		{
			// With an inner factory, the grid is stored only at the innermost factory, so every
			// factory in the chain reports the same grid.
			get
			{
				if (InnerFactory != null)
				{
					return InnerFactory.Grid;
				}

				return _grid;
			}
			// Assignment is passed down the chain to the innermost factory, and this factory's own
			// field stays unset.
			internal set
			{
				if (InnerFactory != null)
				{
					InnerFactory.Grid = value;
				}
				else
				{
					_grid = value;
				}
			}
		}

		/// <summary>
		/// Covers every panel row and column, headers included, starting at (0,0).
		/// </summary>
		internal GridCellsPanelRange FullRange
		{
			get { return new GridCellsPanelRange(0, 0, RowsCount, ColumnsCount); }
		}

		/// <summary>
		/// Gets the count of columns for grid cells to appear.
		/// </summary>
		public int ColumnsCount { get { return CellsColumnsCount + RowHeaderColumnsCount; } }

		/// <summary>
		/// Gets the count of rows for grid cells to appear.
		/// </summary>
		public int RowsCount { get { return CellsRowsCount + ColumnHeaderRowsCount; } }

		/// <summary>
		///  Gets the count of column for grid cells to appear excluding column headers.
		/// </summary>
		public virtual int CellsColumnsCount { get { return 10000; } }

		/// <summary>
		/// Gets the count of rows for grid cells to appear excluding row headers.
		/// </summary>
		public virtual int CellsRowsCount { get { return 10000; } }

		/// <summary>
		/// Gets the count of column for grid cells to appear that are considered as row headers.
		/// </summary>
		public virtual int RowHeaderColumnsCount { get { return 1; } }

		/// <summary>
		/// Gets the count of rows for grid cells to appear that are considered as column headers.
		/// </summary>
		public virtual int ColumnHeaderRowsCount { get { return 1; } }

		/// <summary>
		/// Gets default column to apply in case when unspecified column is being requested.
		/// </summary>
		public ColumnInfo DefaultColumn
		{
			// Built once on first use. A non-absolute width is replaced by the default column
			// width, and visibility is forced on, so this fallback always has a fixed size.
			get
			{
				if (_defaultColumnInfo == null)
				{
					_defaultColumnInfo = GetDefaultColumn();
					if (!_defaultColumnInfo.Width.IsAbsolute)
					{
						_defaultColumnInfo.Width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
					}
					_defaultColumnInfo.IsVisible = true;
				}
				return _defaultColumnInfo;
			}
		}

        /// <summary>
        /// Gets default row to apply in case when unspecified row is being requested.
        /// </summary>
        public RowInfo DefaultRow
		{
			// Same as DefaultColumn; a non-absolute height becomes 47, so the fallback row always
			// has a fixed, visible height.
			get
			{
				if (_defaultRowInfo == null)
				{
					_defaultRowInfo = GetDefaultRow();
					if (!_defaultRowInfo.Height.IsAbsolute)
					{
						_defaultRowInfo.Height = new GridLength(47d);
					}
					_defaultRowInfo.IsVisible = true;
				}
				return _defaultRowInfo;
			}
		}


		/// <summary>
		/// Defines a default column for the unspecified one. See <see cref="DefaultColumn"/> for details.
		/// </summary>
		/// <returns>The column settings supplied with <see cref="DefaultColumn"/> property.</returns>
		public virtual ColumnInfo GetDefaultColumn()
		{
			return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), 0d, double.PositiveInfinity, true);
		}

		/// <summary>
		/// Defines a default row for the unspecified one. See <see cref="DefaultRow"/> for details.
		/// </summary>
		/// <returns>The row settings supplied with <see cref="DefaultRow"/> property.</returns>
		public virtual RowInfo GetDefaultRow()
		{
			return new RowInfo(new GridLength(47d), 0d, double.PositiveInfinity, true);
		}

		/// <summary>
		/// Gets column information.
		/// </summary>
		/// <param name="isHeader">Indicates if the requested column is located within header area.</param>
		/// <param name="column">The column index. Ignored in case if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <returns>The column settings.</returns>
		protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
		{
			// Header columns are sized automatically with a 47 minimum, and a new instance is
			// returned on every call. Data columns all share the cached DefaultColumn, so changing
			// it changes every data column.
			if (isHeader)
			{
				return new ColumnInfo(GridLength.Auto, 47d, double.PositiveInfinity, true);
			}
			else
			{
				return DefaultColumn;
			}
		}

		/// <summary>
		/// Gets row information.
		/// </summary>
		/// <param name="isHeader">Indicates if the requested row is located within header area.</param>
		/// <param name="row">The row index. Ignored in case if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <returns>The row settings.</returns>
		protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
		{
			// Header and data rows alike share the cached DefaultRow.
			return DefaultRow;
		}

		/// <summary>
		/// Gets whether the column width can be set within interactive way (by dragging the column).
		/// </summary>
		/// <param name="isHeader">Indicates if the column is located within header area.</param>
		/// <param name="column">The column index. Ignored in case if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <returns>True if an user is able to set width of the cell interactively. Otherwise False.</returns>
		protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
		{
			return false;
		}

		/// <summary>
		/// Sets column width.
		/// </summary>
		/// <param name="isHeader">Indicates if the column is located within header area.</param>
		/// <param name="column">The column index. Ignored in case if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <param name="width">The width to apply to.</param>
		protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
		{
		}

		/// <summary>
		/// Gets whether the row height can be set within interactive way (by dragging the row).
		/// </summary>
		/// <param name="isHeader">Indicates if the row is located within header area.</param>
		/// <param name="row">The row index. Ignored in case if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <returns>True if an user able to set height of the cell interactively. Otherwise False.</returns>
		protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
		{
			return true;
		}

		/// <summary>
		/// Sets row height.
		/// </summary>
		/// <param name="isHeader">Indicates if the row is located within header area.</param>
		/// <param name="row">The row index. Ignored in case if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <param name="height">The height to apply to.</param>
		protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
		{
		}

		/// <summary>
		/// Called to notify the <see cref="GridCellFactoryBase"/> about the actual size of grid cells
		/// after they have been measured by the panel in <see cref="PrepareCell(GridCellType, GridCellRange, GridCellView)"/> method. 
		/// The cell factory should remember this value to avoid any further measurement cycles
		/// Returns a value indicating whether the cell factory has remembered the non-default desired width.
		/// </summary>
		/// <param name="cellType"> The type of a cell.</param>
		/// <param name="range">The range of cells. Here row and column indexes for all cell types start at zero.</param>
		/// <returns><c>True</c> if the cell factory has remembered the non-default desired width; otherwise <c>False</c>.</returns>
		/// <remarks>
		/// The result of this method doesn't affect anything. This is the only way to know when exactly do the cells get measured.
		/// </remarks>
		protected internal virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
		{
			return false;
		}

		/// <summary>
		/// Gets whether the row height is set with Auto value.
		/// </summary>
		/// <param name="row">The row index.</param>
		/// <returns>True if row height is set to Auto value. Otherwise False.</returns>
		protected internal virtual bool IsRowAutoHeight(int row)
		{
			return false;
		}

		/// <summary>
		/// Prepares a cell for future appearance on the screen when such a task is requested.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="cell">The cell to be prepared.</param>
		/// <remarks>
		/// This method only receives a <see cref="GridCellView"/> object that only handles a background behind the cell contents.
		/// </remarks>
		public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			// The inner factory prepares the cell first, and the background and borders set below
			// then overwrite what it applied.
			if (InnerFactory != null)
			{
				InnerFactory.PrepareCell(cellType, range, cell);
			}

			if (cellType == GridCellType.Cell)
			{
				// Borders are drawn on all four sides, so shown lines get their full width on each
				// edge of a cell.
				cell.SetBackground(Grid.RowBackgroundColor);
				cell.BorderColor = Grid.ActualGridLinesBrush;
				cell.BorderThickness = ThicknessEx.Create(
					Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d);
			}
			else if (cellType == GridCellType.ColumnHeader)
			{
				cell.SetBackground(this.Grid.ColumnHeaderBackgroundColor);
				// Header borders use the header line brush and fall back to the general line brush
				// when the header brush is left at its default.
				cell.BorderColor = ColorEx.Cascade(
					() => this.Grid.ActualHeaderGridLinesBrush,
					() => this.Grid.ActualGridLinesBrush);
				cell.BorderThickness = ThicknessEx.Create(
					Grid.ShowColumnHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowColumnHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowColumnHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowColumnHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d);
			}
			else if (cellType == GridCellType.RowHeader)
			{
				cell.SetBackground(this.Grid.RowHeaderBackgroundColor);
				cell.BorderColor = ColorEx.Cascade(
					() => this.Grid.ActualHeaderGridLinesBrush,
					() => this.Grid.ActualGridLinesBrush);
				cell.BorderThickness = ThicknessEx.Create(
					Grid.ShowRowHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowRowHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowRowHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowRowHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d);
			}
			else if (cellType == GridCellType.TopLeft)
			{
				// The top-left cell falls back to the column header background when its own
				// background is left at default.
				cell.SetBackground(ColorEx.Cascade(
					() => this.Grid.TopLeftCellBackgroundColor,
					() => this.Grid.ColumnHeaderBackgroundColor));

				cell.BorderColor = ColorEx.Cascade(
					() => this.Grid.ActualHeaderGridLinesBrush,
					() => this.Grid.ActualGridLinesBrush);
				cell.BorderThickness = ThicknessEx.Create(
					Grid.ShowTopLeftHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowTopLeftHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowTopLeftHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0d,
					Grid.ShowTopLeftHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0d);
			}
		}

		/// <summary>
		/// Gets a type of the cell that is expected to be appear in the specified area.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells. Here row and column indexes for all cell types start at zero.</param>
		/// <returns>The type of the cell expected to be located within <paramref name="range"/>.</returns>
		public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
		{
			// Only the innermost factory decides the content type; when there is no inner factory
			// it is object.
			if (InnerFactory != null)
			{
				return InnerFactory.GetCellContentType(cellType, range);
			}

			return typeof(object);
		}

		/// <summary>
		/// Creates view to render specified type of cells.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="cellContentType">The content type that is to be supplied to. The value denoted by <see cref="GetCellContentType(GridCellType, GridCellRange)"/>.</param>
		/// <returns>The View to render the cell of specified type.</returns>
		/// <remarks>
		/// Irregarding of how many <see cref="GridCellView"/> objects this method may return, all of them will be considered
		/// to represent the very same cell existing in <paramref name="range"/> 
		/// hence the row and column panels will interact with the content of the returned view using the same <paramref name="range"/> values.
		/// Because of this <see cref="GridCellView.Content"/> property must never be <c>Null</c> - otherwise
		/// the grid panel considers the cell destroyed by the one way or another.
		/// Use <paramref name="cellType"/> parameter to determine the type of cells that has already been prepared with
		/// the <see cref="PrepareCell(GridCellType, GridCellRange, GridCellView)"/> so that the grid panel
		/// has been looking for.
		/// </remarks>
		public virtual View CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
		{
			// Only an inner factory produces content; with no inner factory the result is null,
			// which the summary says the panel treats as a destroyed cell.
			if (InnerFactory != null)
			{
				return InnerFactory.CreateCellContent(cellType, range, cellContentType);
			}

			return null;
		}

		/// <summary>
		/// Updates appearance of the content of specified cell.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells to update content for. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="cellContent">The content of the cell.</param>
		public virtual void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
		{
			if (InnerFactory != null)
			{
				InnerFactory.BindCellContent(cellType, range, cellContent);
			}
		}

		/// <summary>
		/// Called before the content to be detached from the cell.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells to be unbound. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="cellContent">The content of the cell.</param>
		public virtual void UnbindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
		{
			if (InnerFactory != null)
			{
				InnerFactory.UnbindCellContent(cellType, range, cellContent);
			}
		}

		/// <summary>
		/// Called to retrieve a text representation of the cell.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells to retrieve for. Here row and column indexes for all cell types start at zero.</param>
		/// <returns>The text representation of the cell.</returns>
		public virtual string GetCellText(GridCellType cellType, GridCellRange range)
		{
			return null;
		}

		/// <summary>
		/// Called to notify the <see cref="GridCellFactoryBase"/> about the value entered within the cell content by the user.
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells to retrieve for. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="value">The value to be set.</param>
		/// <remarks>
		/// Any data validation should be performed here, not in <see cref="CreateCellEditor(GridCellRange)"/> method.
		/// </remarks>
		public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value)
		{
			if (InnerFactory != null)
			{
				InnerFactory.SetCellValue(cellType, range, value);
			}
		}

		/// <summary>
		/// Returns whether editing for the specified range of cells is allowed.
		/// </summary>
		/// <param name="range">The range of cells to check common allowance for.</param>
		/// <returns><c>True</c> if supplied cells can be edited; otherwise <c>False</c>.</returns>
		public virtual bool AllowEditing(GridCellRange range)
		{
			// Editing is denied unless an inner factory exists and allows it.
			return InnerFactory != null && InnerFactory.AllowEditing(range);
		}

		/// <summary>
		/// Creates an editor for specified range of cells.
		/// </summary>
		/// <param name="range">The range of cells to create editor for.</param>
		/// <returns>The editor created or <c>Null</c> if doesn't exist.</returns>
		public virtual View CreateCellEditor(GridCellRange range)
		{
			if (InnerFactory != null)
			{
				return InnerFactory.CreateCellEditor(range);
			}

			return null;
		}

		/// <summary>
		/// Notifies <see cref="GridCellFactoryBase"/> of an editor being no longer in use.
		/// </summary>
		/// <param name="range">The range of cells that are about to be detached from the <paramref name="editor"/>.
		/// İt may not be the same range that has been supplied with <see cref="CreateCellEditor(GridCellRange)"/> method. 
		/// </param>
		/// <param name="editor">The editor that has been detached.</param>
		public virtual void OnEditEnded(GridCellRange range, View editor, bool editCancelled)
		{
			if (InnerFactory != null)
			{
				InnerFactory.OnEditEnded(range, editor, editCancelled);
			}
		}

		internal event EventHandler<GridCellFactoryNotifyChange> RowsChanging;
		internal event EventHandler<GridCellFactoryNotifyChange> RowsChanged;
		internal event EventHandler<GridCellFactoryNotifyChange> ColumnsChanging;
		internal event EventHandler<GridCellFactoryNotifyChange> ColumnsChanged;
		internal void OnRowsChanging(GridCellFactoryNotifyChange change) => RowsChanging?.Invoke(this, change);
		internal void OnRowsChanged(GridCellFactoryNotifyChange change) => RowsChanged?.Invoke(this, change);
		internal void OnColumnsChanging(GridCellFactoryNotifyChange change) => ColumnsChanging?.Invoke(this, change);
		internal void OnColumnsChanged(GridCellFactoryNotifyChange change) => ColumnsChanged?.Invoke(this, change);

		/// <summary>
		/// Called by an inner factory when selection state gets revert and cell colors are being reset to default value
		/// to allow an outer factory to apply its own visual appearance if needed. 
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of cells to revert stale selection state. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="cell">The cell to be applied thus to restore its non-selected visual appearance.</param>
		/// <remarks>
		/// Note that this method is called from an inner factory in the context of the outer factory:
		/// the only thing that outer factory needs to do is reset its own bits like color or highlighting etc. as needed.
		/// </remarks>
		protected internal virtual void RevertSelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			// Restores the grid's own background and text colour. Editing is passed as false, so
			// the text colour is applied to the content as well.
			ApplySelectionColors(cell, Grid.BackgroundColor, Grid.TextColor, isEditing: false);
		}

		/// <summary>
		/// Called by an inner factory when a cell selection state has changed among those the inner factory is aware of
		/// to allow an outer factory to apply its own visual appearance if needed. 
		/// </summary>
		/// <param name="cellType">The type of a cell.</param>
		/// <param name="range">The range of currently selected cells. Here row and column indexes for all cell types start at zero.</param>
		/// <param name="cell">The cell to be subject for selection.</param>
		/// <remarks>
		/// Note that this method is called from an inner factory in the context of the outer factory:
		/// the only thing that outer factory needs to do is set its own bits like color or highlighting etc. as needed.
		/// </remarks>
		protected internal virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			if (cellType == GridCellType.Cell)
			{
				// A cell shows selection colours only when it is wholly selected. Cursor colours
				// need only an overlap with the cursor range, while the editing flag needs an
				// exact match with the editor range.
				bool IsSelected = Grid.GetSelectedState(range) == GridSelectedState.Selected;
				bool isCursor = range.Intersects(Grid.CursorRange);
				bool isEditing = Grid.EditorRange == range;

				if (IsSelected)
				{
					if (isCursor)
					{
						// Cursor colours fall back first to the selection colours and then, for
						// text, to the grid's text colour, whichever is set first.
						ApplySelectionColors(
							cell,
							ColorEx.Cascade(
								() => Grid.ActualCursorBackground,
								() => Grid.SelectionBackgroundColor),
							ColorEx.Cascade(
								() => Grid.CursorTextColor,
								() => Grid.SelectionTextColor,
								() => Grid.TextColor),
							isEditing);
					}
					else
					{
						ApplySelectionColors(cell, Grid.SelectionBackgroundColor,
							!ColorEx.IsDefaultColor(Grid.SelectionTextColor) ?
							Grid.SelectionTextColor :
							Grid.TextColor,
							isEditing);
					}

					// Returning skips nothing further, but it keeps the selected branch from going
					// on to later checks.
					return;
				}
			}
			else if (cellType == GridCellType.ColumnHeader)
			{
				// A header is highlighted when any one column it spans is selected; -1 stands for
				// the row index, so the whole column is checked.
				bool IsSelected = range.Columns.Any(c => Grid.GetSelectedState(-1, c) == GridSelectedState.Selected);
				if (IsSelected)
				{
					ApplySelectionColors(cell, Grid.ColumnHeaderSelectedBackgroundColor, Grid.ColumnHeaderSelectedTextColor, false);
					return;
				}
			}
			else if (cellType == GridCellType.RowHeader)
			{
				// A row header is highlighted when any one row it spans is selected; -1 stands for
				// the column index, so the whole row is checked.
				bool IsSelected = range.Rows.Any(r => Grid.GetSelectedState(r, -1) == GridSelectedState.Selected);
				if (IsSelected)
				{
					ApplySelectionColors(cell, Grid.RowHeaderSelectedBackgroundColor, Grid.RowHeaderSelectedTextColor, false);
					return;
				}
			}
		}

		/// <summary>
		/// Applies foreground and background colors to the view scpecified that is being used
		/// to provide selection style.
		/// </summary>
		/// <param name="cell">The cell to apply colors for.</param>
		/// <param name="background">The background color to be applied.</param>
		/// <param name="foreground">The foreground color to be applied. It has no effect if the cell is in edit mode.</param>
		/// <param name="isEditing">The value supplied here addresses whether the foreground color
		/// is to be applied for an editor residing within the cell. If the cell is in edit mode the value is <c>True</c> 
		/// and the foreground won't be applied to the cell itself since it may destroy appearance of the editor.</param>
		protected virtual void ApplySelectionColors(GridCellView cell, Color background, Color foreground, bool isEditing)
		{
			// Default colours leave the current value as it is, so an unset selection colour keeps
			// the prepared look.
			if (!ColorEx.IsDefaultColor(background))
				cell.SetBackground(background);

			// While editing, the text colour is left alone so the editor's own appearance is kept.
			if (!isEditing && !ColorEx.IsDefaultColor(foreground))
				ApplyForeground(cell.Content, foreground);
		}

		/// <summary>
		/// Only the listed view types are recoloured; other content views are left untouched. A
		/// column header cell gets the colour for both its title and its sort glyph.
		/// </summary>
		internal static void ApplyForeground(View view, Color foreground)
		{
			if (view is Label) LabelEx.SetForeground((Label)view, foreground);
			if (view is C1CheckBox) CheckBoxEx.SetForeground((C1CheckBox)view, foreground);
			if (view is GridGroupRowCell) ((GridGroupRowCell)view).GroupTextColor = foreground;
			if (view is GridColumnHeaderCell) { ((GridColumnHeaderCell)view).TitleColor = foreground; ((GridColumnHeaderCell)view).SortColor = foreground; }
			if (view is C1Icon) ((C1Icon)view).Color = foreground;
		}

		/// <summary>
		/// Determines whether the column can be interactivley moved to the another location thus swapping the content of both.
		/// </summary>
		/// <param name="isHeader">Indicates if the column is within header area.</param>
		/// <param name="column">The index of a column to perform drag for. Ignored if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <returns><c>True</c> if the column can be interactively dragged to another location. Otherwise <c>False</c>.</returns>
		protected internal virtual bool CanDragColumn(bool isHeader, int column)
		{
			return false;
		}

		/// <summary>
		/// Determines whether the column can be interactivley dropped to the another location
		/// thus swapping the content of both.
		/// </summary>
		/// <param name="isHeader">Indicates if the column is within header area.</param>
		/// <param name="from">The index of a column to be dropped to another position. Ignored if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <param name="to">The index the column to be inserted before.</param>
		/// <returns><c>True</c> if the column can be interactively dropped to another location. Otherwise <c>False</c>.</returns>
		protected internal virtual bool CanDropColumn(bool isHeader, int from, int to)
		{
			return false;
		}

		/// <summary>
		/// Determines whether the row can be interactivley moved to the another location thus swapping the content of both.
		/// </summary>
		/// <param name="isHeader">Indicates if the row is within header area.</param>
		/// <param name="row">The index of a row to perform drag for. Ignored if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <returns><c>True</c> if the row can be interactively dragged to another location. Otherwise <c>False</c>.</returns>
		protected internal virtual bool CanDragRow(bool isHeader, int row)
		{
			return false;
		}

		/// <summary>
		/// Determines whether the row can be interactivley dropped to the another location
		/// thus swapping the content of both.
		/// </summary>
		/// <param name="isHeader">Indicates if the row is within header area.</param>
		/// <param name="from">The index of a row to be dropped to another position. Ignored if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <param name="to">The index the row to be inserted before.</param>
		/// <returns><c>True</c> if the row can be interactively dropped to another location. Otherwise <c>False</c>.</returns>
		protected internal virtual bool CanDropRow(bool isHeader, int from, int to)
		{
			return false;
		}

		/// <summary>
		/// Handles interactive column drop-down to allow user swapping data of both columns.
		/// </summary>
		/// <param name="isHeader">Indicates if the column is within header area.</param>
		/// <param name="from">The index of a column to be dropped to another position. Ignored if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <param name="to">The index the column to be inserted before.</param>
		/// <returns>The task that completes when the drop has been handled.</returns>
		protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to)
		{
			// Completes at once with nothing moved; subclasses that allow dropping should override
			// this.
			return Task.FromResult(true);
		}

		/// <summary>
		/// Handles interactive row drop-down to allow user swapping data of both rows.
		/// </summary>
		/// <param name="isHeader">Indicates if the row is within header area.</param>
		/// <param name="from">The index of a row to be dropped to another position. Ignored if <paramref name="isHeader"/> is <c>True</c>.</param>
		/// <param name="to">The index the row to be inserted before.</param>
		/// <returns>The task that completes when the drop has been handled.</returns>
		protected internal virtual Task DropRowAsync(bool isHeader, int from, int to)
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// Turns a panel range into a cell type plus a zero-based range local to that area. The
		/// type comes from the top-left cell only, so a range crossing a header boundary is
		/// assigned entirely to the area of its first cell.
		/// </summary>
		internal Tuple<GridCellType?, GridCellRange> ConvertToPanelRange(GridCellsPanelRange range)
		{
			if (range == null)
				return new Tuple<GridCellType?, GridCellRange>(null, null);

			// The panel is split at ColumnHeaderRowsCount and RowHeaderColumnsCount. With one
			// header row and one header column, panel cell (0,0) is TopLeft, (0,3) is
			// ColumnHeader, (5,0) is RowHeader and (5,3) is Cell.
			GridCellType cellType =
				range.Row < ColumnHeaderRowsCount ?
				(range.Column < RowHeaderColumnsCount ? GridCellType.TopLeft : GridCellType.ColumnHeader) : (
				range.Column < RowHeaderColumnsCount ? GridCellType.RowHeader : GridCellType.Cell
				);

			// Header rows keep their panel index; data rows drop the header rows. With one header
			// row, panel row 5 becomes data row 4.
			int row1 = range.Row - (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
			int col1 = range.Column - (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
			// The panel range stores counts while GridCellRange stores inclusive ends, hence the
			// minus one: a row 4 spanning 3 rows ends at row 6.
			int row2 = row1 + range.RowsCount - 1;
			int col2 = col1 + range.ColumnsCount - 1;

			return new Tuple<GridCellType?, GridCellRange>(cellType, new GridCellRange(row1, col1, row2, col2));
		}

		/// <summary>
		/// Reverse of ConvertToPanelRange. A null range with a cell type stands for the whole of
		/// that area, and a null range with no type gives null.
		/// </summary>
		internal GridCellsPanelRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
		{
			if (range == null)
			{
				if (!cellType.HasValue)
					return null;

				switch (cellType.Value)
				{
					// Whole-area ranges are given as start plus count. With one header row and
					// column and 10000 data rows and columns, Cell starts at (1,1) and spans 10000
					// by 10000.
					case GridCellType.Cell: return new GridCellsPanelRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);
					case GridCellType.ColumnHeader: return new GridCellsPanelRange(0, RowHeaderColumnsCount, ColumnHeaderRowsCount, CellsColumnsCount);
					case GridCellType.RowHeader: return new GridCellsPanelRange(ColumnHeaderRowsCount, 0, CellsRowsCount, RowHeaderColumnsCount);
					case GridCellType.TopLeft: return new GridCellsPanelRange(0, 0, ColumnHeaderRowsCount, RowHeaderColumnsCount);
				}
			}

			// If cellType is null and the range is not, both comparisons are false and the offsets
			// are added, so the range is treated as data cells.
			int row1 = range.Row + (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
			int col1 = range.Column + (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
			// Inclusive ends become counts again: rows 4 to 6 give a count of 3.
			int nRowsCount = range.Row2 - range.Row + 1;
			int nColsCount = range.Column2 - range.Column + 1;

			return new GridCellsPanelRange(row1, col1, nRowsCount, nColsCount);
		}

		internal int ConvertToGlobalRow(bool isHeader, int row)
		{
			return (isHeader ? 0 : ColumnHeaderRowsCount) + row;
		}

		internal int ConvertToGlobalColumn(bool isHeader, int col)
		{
			return (isHeader ? 0 : RowHeaderColumnsCount) + col;
		}

		internal Tuple<bool, int> ConvertToPanelColumnIndex(int column)
		{
			var isHeader = column < RowHeaderColumnsCount;
			return new Tuple<bool, int>(isHeader, isHeader ? column : column - RowHeaderColumnsCount);
		}

		internal Tuple<bool, int> ConvertToPanelRowIndex(int row)
		{
			var isHeader = row < ColumnHeaderRowsCount;
			return new Tuple<bool, int>(isHeader, isHeader ? row : row - ColumnHeaderRowsCount);
		}

		/// <summary>
		/// Checks only the far edges against the totals; negative starts are not rejected here.
		/// </summary>
		internal bool IsValidRange(GridCellsPanelRange range)
		{
			return 
				range.Row + range.RowsCount <= RowsCount &&
				range.Column + range.ColumnsCount <= ColumnsCount;
		}

		/// <summary>
		/// Represents optional column metadata.
		/// </summary>
		public class ColumnInfo
		{
			/// <summary>
			/// Width, MinWidth, MaxWidth and IsVisible make up this object's identity. DesiredWidth
			/// and RenderWidth are measurement state and are left out of equality and hashing.
			/// </summary>
			internal GridLength Width;
			internal double MinWidth;
			internal double MaxWidth;
			internal double DesiredWidth;
			internal double RenderWidth;
			internal bool IsVisible;

			/// <summary>
			/// Initializes a new instance of the ColumnInfo class with the specified width and visible value of IsVisible, and its optional account.
			/// </summary>
			/// <param name="width">A value that represents the width as a pixel, star, or automatically sized.</param>
			/// <param name="minWidth">A value that represents the minimal width as a pixel.</param>
			/// <param name="maxWidth">A value that represents the maximum width as a pixel.</param>
			/// <param name="isVisible">The column visible value.</param>
			public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
			{
				// A negative or infinite minimum becomes 0, and a negative maximum becomes
				// unbounded. NaN passes through both checks and is handled later as "no minimum".
				if (minWidth < 0d || double.IsInfinity(minWidth))
					minWidth = 0d;

				if (maxWidth < 0d)
					maxWidth = double.PositiveInfinity;

				if (GridLengthEx.IsDefault(width))
					width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

				// Only a fixed width is clamped. The maximum is applied first and the minimum
				// second, so the minimum wins when they conflict: width 30, min 50, max 40 gives
				// 50.
				if (width.IsAbsolute)
				{
					if (DoubleEx.IsFinite(maxWidth) && maxWidth < width.Value)
						width = new GridLength(maxWidth);

					if (!double.IsNaN(minWidth) && minWidth > width.Value)
						width = new GridLength(minWidth);
				}

				Width = width;
				MinWidth = minWidth;
				MaxWidth = maxWidth;
				IsVisible = isVisible;
			}

			/// <summary>
			/// A hidden column takes no space and a fixed width is used as given. Otherwise the
			/// measured width is used, but never less than the minimum.
			/// </summary>
			internal double GetDesiredWidth()
			{
				if (!IsVisible)
					return 0d;

				if (Width.IsAbsolute)
					return Width.Value;

				double nMinWidth = double.IsNaN(MinWidth) ? DesiredWidth : MinWidth;
				return Math.Max(nMinWidth, DesiredWidth);
			}

			internal double GetRenderWidth()
			{
				if (!IsVisible)
					return 0d;

				if (Width.IsAbsolute)
					return Width.Value;

				double nMinWidth = double.IsNaN(MinWidth) ? DesiredWidth : MinWidth;
				// Auto columns take their measured width, while star columns take the width
				// assigned at layout; both are kept at or above the minimum.
				if (Width.IsAuto)
					return Math.Max(nMinWidth, DesiredWidth);

				return Math.Max(nMinWidth, RenderWidth);
			}

			/// <summary>
			/// The desired width only grows. A value is kept only when it is above both the minimum
			/// and the width saved before, and fixed columns ignore it entirely.
			/// </summary>
			internal bool SaveDesiredWidth(double width)
			{
				// These the must be changed only through the public column object
				// since they are not likely to be changed by the grid itself or factory
				// unprecisely as usual
				if (Width.IsAbsolute) return false;
				// A star column with a set minimum keeps its layout-assigned width, so measurement
				// does not widen it.
				if (Width.IsStar && !double.IsNaN(MinWidth)) return false;
				var nMinWidth = double.IsNaN(MinWidth) ? 0d : MinWidth;
				if (width <= nMinWidth) return false;
				if (width <= DesiredWidth) return false;
				DesiredWidth = width;
				return true;
			}

			/// <summary>
			/// Determines whether the values in two objects are equal.
			/// </summary>
			/// <param name="obj">The instance of a <see cref="ColumnInfo"/> to compare with.</param>
			/// <returns><c>True</c> if the values in this object equals to the values in <paramref name="obj"/>.
			/// Otherwise <c>False</c>.</returns>
			public override bool Equals(object obj)
			{
				var other = obj as ColumnInfo;
				// Compares values through the == operator.
				return other != null && other == this;
			}

			/// <summary>
			/// Returns hash code of the object.
			/// </summary>
			/// <returns>Hash code of this object</returns>
			public override int GetHashCode()
			{
				// Combined with XOR over the same fields used by ==.
				return
					Width.GetHashCode() ^
					MinWidth.GetHashCode() ^
					MaxWidth.GetHashCode() ^
					IsVisible.GetHashCode();
			}

			/// <summary>
			/// Compares if the values in two objects are euqual.
			/// </summary>
			/// <param name="a">The first object to be compared.</param>
			/// <param name="b">The second object to be compared.</param>
			/// <returns><c>True</c> if values of the objects are equal. Otherwise <c>False</c>.</returns>
			public static bool operator ==(ColumnInfo a, ColumnInfo b)
			{
				// Doubles compare equal when both are NaN or both infinite, unlike the plain == on
				// doubles.
				if ((object)a == (object)b)
					return true;
				if ((object)a == null || (object)b == null)
					return false;
				return
					GridLengthEx.IsSame(a.Width, b.Width) &&
					DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth) &&
					DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth) &&
					a.IsVisible == b.IsVisible;
			}

			/// <summary>
			///  Compares if the values in two objects are not euqual.
			/// </summary>
			/// <param name="a">The first object to be compared.</param>
			/// <param name="b">The second object to be compared.</param>
			/// <returns><c>False</c> if values of the objects are equal. Otherwise <c>True</c>.</returns>
			public static bool operator !=(ColumnInfo a, ColumnInfo b)
			{
				return !(a == b);
			}
		}

		/// <summary>
		/// Represents optional row metadata.
		/// </summary>
		public class RowInfo
		{
			internal GridLength Height;
			internal double MinHeight;
			internal double MaxHeight;
			internal double DesiredHeight;
			internal bool IsVisible;

			/// <summary>
			/// Initializes a new instance of the RowInfo class with the specified height and visible value of IsVisible, and its optional account.
			/// </summary>
			/// <param name="height">A GridLength that represents the row height, as a pixel, star, or automatically sized.</param>
			/// <param name="minHeight">A value that represents the minimal height as a pixel.</param>
			/// <param name="maxHeight">A value that represents the maximum height as a pixel.</param>
			/// <param name="isVisible">The row visible value.</param>
			public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
			{
				if (minHeight < 0d || double.IsInfinity(minHeight))
					minHeight = 0d;

				if (maxHeight < 0d)
					maxHeight = double.PositiveInfinity;

				// Rows have no star sizing: star and default heights both become a fixed 47.
				if (GridLengthEx.IsDefault(height) || height.IsStar)
					height = new GridLength(47d);

				// As with columns, the maximum is applied before the minimum, so the minimum wins
				// when they conflict.
				if (height.IsAbsolute)
				{
					if (DoubleEx.IsFinite(maxHeight) && maxHeight < height.Value)
						height = new GridLength(maxHeight);

					if (!double.IsNaN(minHeight) && minHeight > height.Value)
						height = new GridLength(minHeight);
				}

				Height = height;
				MinHeight = minHeight;
				MaxHeight = maxHeight;
				IsVisible = isVisible;
			}

			internal double GetDesiredHeight()
			{
				if (!IsVisible)
					return 0d;

				if (Height.IsAbsolute)
					return Height.Value;

				double nMinHeight = double.IsNaN(MinHeight) ? DesiredHeight : MinHeight;
				return Math.Max(nMinHeight, DesiredHeight);
			}

			internal double GetRenderHeight()
			{
				if (!IsVisible)
					return 0d;

				if (Height.IsAbsolute)
					return Height.Value;

				double nMinHeight = double.IsNaN(MinHeight) ? DesiredHeight : MinHeight;
				if (Height.IsAuto)
					return Math.Max(nMinHeight, DesiredHeight);

				// Star heights are turned into 47 in the constructor, but a non-auto, non-absolute
				// height that still ends up here renders at its minimum, or 0.
				return Math.Max(nMinHeight, 0d);
			}

			/// <summary>
			/// The desired height only grows and is ignored for fixed heights. A value at or below
			/// the minimum or the height saved before is dropped.
			/// </summary>
			internal bool SaveDesiredHeight(double height)
			{
				// These the must be changed only through the public row object
				// since they are not likely to be changed by the grid itself or factory
				// unprecisely as usual
				if (Height.IsAbsolute) return false;
				var nMinHeight = double.IsNaN(MinHeight) ? 0d : MinHeight;
				if (height <= nMinHeight) return false;
				if (height <= DesiredHeight) return false;
				DesiredHeight = height;
				return true;
			}

			/// <summary>
			/// Determines whether the values in two objects are equal.
			/// </summary>
			/// <param name="obj">The instance of a <see cref="RowInfo"/> to compare with.</param>
			/// <returns><c>True</c> if the values in this object equals to the values in <paramref name="obj"/>.
			/// Otherwise <c>False</c>.</returns>
			public override bool Equals(object obj)
			{
				var other = obj as RowInfo;
				return other != null && other == this;
			}

			/// <summary>
			/// Returns hash code of the object.
			/// </summary>
			/// <returns>Hash code of this object</returns>
			public override int GetHashCode()
			{
				return
					Height.GetHashCode() ^
					MinHeight.GetHashCode() ^
					MaxHeight.GetHashCode() ^
					IsVisible.GetHashCode();
			}

			/// <summary>
			/// Compares if the values in two objects are euqual.
			/// </summary>
			/// <param name="a">The first object to be compared.</param>
			/// <param name="b">The second object to be compared.</param>
			/// <returns><c>True</c> if values of the objects are equal. Otherwise <c>False</c>.</returns>
			public static bool operator ==(RowInfo a, RowInfo b)
			{
				if ((object)a == (object)b)
					return true;
				if ((object)a == null || (object)b == null)
					return false;

				return
					GridLengthEx.IsSame(a.Height, b.Height) &&
					DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight) &&
					DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight) &&
					a.IsVisible == b.IsVisible;
			}

			/// <summary>
			///  Compares if the values in two objects are not euqual.
			/// </summary>
			/// <param name="a">The first object to be compared.</param>
			/// <param name="b">The second object to be compared.</param>
			/// <returns><c>False</c> if values of the objects are equal. Otherwise <c>True</c>.</returns>
			public static bool operator !=(RowInfo a, RowInfo b)
			{
				return !(a == b);
			}
		}
	}
}
