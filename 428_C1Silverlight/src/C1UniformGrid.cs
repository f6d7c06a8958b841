/*
 * Lays out a panel's visible children in equal-sized cells, filling each row left to right and
 * starting the first row at an offset column. Rows, Columns and FirstColumn are dependency
 * properties whose setters reject negative values and whose change handlers invalidate measure.
 * MeasureOverride resolves the effective grid into _columns and _rows, filling in any count left
 * at zero from the number of visible children. ArrangeOverride reads those same fields, so it
 * relies on a measure pass having run first; it splits the final size into whole-pixel cells and
 * places each child in turn.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace C1.Silverlight
{
	/// <summary>
	/// The <see cref="C1UniformGrid"/> control draws it's child controls in a uniform grid.
	/// </summary>
	public class C1UniformGrid : Panel
	{
		#region ** static
		#region PropertyChanged handlers

		/// <summary>
		/// Layout is invalidated only when the value really changes; a change always forces
		/// MeasureOverride to recompute the effective grid.
		/// </summary>
		private static void OnColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1UniformGrid grid = d as C1UniformGrid;
			int oldValue = (int)e.OldValue;
			int newValue = (int)e.NewValue;

			if (newValue != oldValue)
				grid.InvalidateMeasure();
		}

		private static void OnRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1UniformGrid grid = d as C1UniformGrid;
			int oldValue = (int)e.OldValue;
			int newValue = (int)e.NewValue;
			if (newValue != oldValue)
				grid.InvalidateMeasure();
		}

		private static void OnFirstColumnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1UniformGrid grid = d as C1UniformGrid;
			int oldValue = (int)e.OldValue;
			int newValue = (int)e.NewValue;
			if (newValue != oldValue)
				grid.InvalidateMeasure();
		}

		#endregion

		/// <summary>
		/// Identifies the <see cref="Columns"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
			"Columns",
			typeof(int),
			typeof(C1UniformGrid),
			new PropertyMetadata(0, OnColumnsPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Rows"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(
			"Rows",
			typeof(int),
			typeof(C1UniformGrid),
			new PropertyMetadata(0, OnRowsPropertyChanged));

		/// <summary>
		/// Idenfifies the <see cref="FirstColumn"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstColumnProperty = DependencyProperty.Register(
			"FirstColumn",
			typeof(int),
			typeof(C1UniformGrid),
			new PropertyMetadata(0, OnFirstColumnPropertyChanged));

		#endregion
		#region ** fields

		/// <summary>
		/// Format used by Throw: the first slot takes the rejected value and the second takes the
		/// property name.
		/// </summary>
		private const string InvalidArgumentMessage =
			"'{0}' is not a valid value for property '{1}'.";

		/// <summary>
		/// The effective column and row counts that UpdateRowsColums resolves during measure;
		/// ArrangeOverride reuses them.
		/// </summary>
		int _columns;
		int _rows;

		#endregion
		#region ** object model

		/// <summary>
		/// Gets or sets the number of columns the 
		/// <see cref="C1UniformGrid"/> uses to layout the elements.
		/// </summary>
		public int Columns
		{
			get { return (int)GetValue(ColumnsProperty); }
			set { SetColumnsValue(value); }
		}

		/// <summary>
		/// Gets or sets the number of rows the 
		/// <see cref="C1UniformGrid"/> uses to layout the children.
		/// </summary>
		public int Rows
		{
			get { return (int)GetValue(RowsProperty); }
			set { SetRowsValue(value); }
		}

		/// <summary>
		/// Gets or sets the the column where the first element in the 
		/// <see cref="C1UniformGrid"/> appears.
		/// </summary>
		public int FirstColumn
		{
			get { return (int)GetValue(FirstColumnProperty); }
			set { SetFirstColumnValue(value); }
		}

		#endregion
		#region ** ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1UniformGrid"/> class.
		/// </summary>
		public C1UniformGrid()
		{
			// sets custom default values for DependencyProperties
			this.SetCustomDefaultValues();
		}

		#endregion
		#region ** custom code

		/// <summary>
		/// Zero is accepted and means the count is derived from the children; a negative value
		/// raises ArgumentException and nothing is stored.
		/// </summary>
		private void SetRowsValue(int newValue)
		{
			if (newValue >= 0)
			{
				this.SetValue(C1UniformGrid.RowsProperty, newValue);
				return;
			}

			C1UniformGrid.Throw(newValue, "Rows");
		}

		private void SetColumnsValue(int newValue)
		{
			if (newValue >= 0)
			{
				this.SetValue(C1UniformGrid.ColumnsProperty, newValue);
				return;
			}

			C1UniformGrid.Throw(newValue, "Columns");
		}

		private void SetFirstColumnValue(int newValue)
		{
			if (newValue >= 0)
			{
				this.SetValue(C1UniformGrid.FirstColumnProperty, newValue);
				return;
			}

			C1UniformGrid.Throw(newValue, "FirstColumn");
		}

		static void Throw(int value, string propName)
		{
			throw new ArgumentException(string.Format(
				C1UniformGrid.InvalidArgumentMessage,
				value.ToString(),
				propName));
		}

		private void SetCustomDefaultValues()
		{
		}

		#endregion

		#region ** C1UniformGrid

		protected override Size MeasureOverride(Size constraint)
		{
			UIElementCollection children = this.Children;
			UpdateRowsColums(children);

			// Cell size is the available size divided evenly; an unbounded constraint stays
			// infinite, so children measure at their natural size.
			double width = constraint.Width / _columns;
			double height = constraint.Height / _rows;

			// With layout rounding, finite cell sizes are cut to whole pixels, e.g. 100 wide over
			// 3 columns gives 33.
			if (this.UseLayoutRounding)
			{
				if (!Double.IsInfinity(width) && !Double.IsNaN(width))
				{
					width = (int)width;
				}
				if (!Double.IsInfinity(height) && !Double.IsNaN(height))
				{
					height = (int)height;
				}
			}

			Size s = new Size(width, height);

			double w = 0, h = 0;
			// Collapsed children are neither measured nor counted toward the largest cell.
			for (int i = 0, count = children.Count; i < count; i++)
			{
				UIElement child = children[i];
				if (child.Visibility != Visibility.Collapsed)
				{
					child.Measure(s);
					w = Math.Max(w, child.DesiredSize.Width);
					h = Math.Max(h, child.DesiredSize.Height);
				}
			}

			// The desired size is the largest child's size repeated across every column and row,
			// cut to whole pixels.
			return new Size((int)(w * _columns), (int)(h * _rows));
		}

		/// <summary>
		/// First holds the start offset of a column or row, and Second holds its size in pixels.
		/// </summary>
		internal struct IntTuple
		{
			public int First { get; set; }
			public int Second { get; set; }
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			int height = (int)(arrangeSize.Height / _rows);
			int width = (int)(arrangeSize.Width / _columns);

			// calculate columns and gids to use
			var columnsGrid = new List<IntTuple>();
			int pos = 0;
			// The pixels left over after whole-pixel cells are spread across the columns: a
			// running fraction adds one pixel to a column each time it rises above 1. For a width
			// of 102 over 4 columns, the base size is 25 and delta is 0.5, so the widths come out
			// as 25, 25, 26, 25.
			double delta = (arrangeSize.Width - (_columns * width)) / _columns;
			double pixelDelta = 0.0;

			for (int i = 0; i < _columns; i++)
			{
				pixelDelta += delta;
				IntTuple it = new IntTuple() { First = pos };

				if (pixelDelta > 1)
				{
					it.Second = width + 1;
					pixelDelta--;
				}
				else
					it.Second = width;

				columnsGrid.Add(it);
				pos += it.Second;
			}

			var rowsGrid = new List<IntTuple>();
			delta = (arrangeSize.Height - (_rows * height)) / _rows;
			pixelDelta = 0.0;
			pos = 0;
			for (int i = 0; i < _rows; i++)
			{
				pixelDelta += delta;
				IntTuple it = new IntTuple() { First = pos };

				if (pixelDelta > 1)
				{
					it.Second = height + 1;
					pixelDelta--;
				}
				else
					it.Second = height;

				rowsGrid.Add(it);
				pos += it.Second;
			}

			// An offset past the declared or effective column count falls back to column 0.
			int firstColumn = (FirstColumn > Columns) ? 0 : FirstColumn;
			if (firstColumn >= _columns)
			{
				firstColumn = 0;
			}
			int row = 0;

			var children = this.Children;
			// Visible children fill cells in order and wrap to the next row after the last column;
			// collapsed children use no cell.
			for (int i = 0, count = children.Count; i < count; i++)
			{
				UIElement child = children[i];
				if (child.Visibility != Visibility.Collapsed)
				{
					IntTuple cgrid = columnsGrid[firstColumn];
					IntTuple rgrid = rowsGrid[row];
					
					child.Arrange(new Rect(cgrid.First, rgrid.First, cgrid.Second, rgrid.Second));
					firstColumn++;
					if (firstColumn == _columns)
					{
						row++;
						firstColumn = 0;
					}
				}
			}
			return arrangeSize;
		}

		private void UpdateRowsColums(UIElementCollection children)
		{
			_columns = this.Columns;
			_rows = this.Rows;
			// An offset that is not inside the declared column count is ignored for the row
			// calculation.
			int firstColumn = (this.FirstColumn < _columns) ? this.FirstColumn : 0;
			int notCollapsedChildCount = 0;
			int realChildrenCount = children.Count;
			for (int i = 0; i < realChildrenCount; i++)
			{
				if ((children[i] != null) && (children[i].Visibility != Visibility.Collapsed))
				{
					notCollapsedChildCount++;
				}
			}
			// check that grid size is correct
			if (_rows > 0 && _columns > 0 && _rows * _columns - firstColumn < realChildrenCount)
			{
				_rows = 0;
			}

			if ((_rows <= 0) || (_columns <= 0))
			{
				// deal with empty grid case
				if (notCollapsedChildCount == 0)
				{
					// An empty panel still gets at least a 1×1 grid, which keeps both divisors
					// positive.
					notCollapsedChildCount = 1;
				}
				if (_rows <= 0)
				{
					if (_columns > 0)
					{
						// Ceiling division that counts the offset cells: 7 children, offset 1 and
						// 3 columns give (7+1+2)/3 = 3 rows.
						_rows = (notCollapsedChildCount + firstColumn + (_columns - 1)) / _columns;
						return;
					}
					// calculate columns and rows if both unset
					_rows = (int)Math.Sqrt((double)notCollapsedChildCount);
					if (_rows * _rows < notCollapsedChildCount)
						_rows++;
					_columns = _rows;
				}
				else if (_columns <= 0)
				{
					// Ceiling division of the visible children over the rows; the offset is not
					// counted here, so 5 children over 2 rows give 3 columns.
					_columns = (notCollapsedChildCount + (_rows - 1)) / _rows;
				}
			}
		}

		#endregion
	}
}
