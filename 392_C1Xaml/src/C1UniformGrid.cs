using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Util.Licensing;



namespace C1.Xaml
{
    /// <summary>
    /// Lays every visible child out in an equal-size cell. Rows and columns left at 0 are derived
    /// from the visible child count during measure, and the result is cached in _columns/_rows for
    /// arrange.
    /// </summary>
    public class C1UniformGrid : Panel
    {
        #region ** static fields

        /// <summary>
        /// Identifies the <see cref="Columns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(
                "Columns",
                typeof(int),
                typeof(C1UniformGrid),
                new PropertyMetadata(0, OnColumnsPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Rows"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register(
                "Rows",
                typeof(int),
                typeof(C1UniformGrid),
                new PropertyMetadata(0, OnRowsPropertyChanged));

        /// <summary>
        /// Gets or sets the offset value for filling the elements.
        /// </summary>
        public static readonly DependencyProperty FirstColumnProperty =
            DependencyProperty.Register(
                "FirstColumn",
                typeof(int),
                typeof(C1UniformGrid),
                new PropertyMetadata(0, OnFirstColumnPropertyChanged));

        #endregion

        #region ** fields

        /// <summary>
        /// Effective column and row counts computed by UpdateRowsColums in MeasureOverride.
        /// ArrangeOverride reads them as they are, so arrange relies on a measure pass having run
        /// first.
        /// </summary>
        private int _columns;
        private int _rows;

        private const string InvalidArgumentMessage = "'{0}' is not a valid value for property '{1}'.";

        #endregion

        #region ** SetValue Methods

        /// <summary>
        /// Negative values throw an ArgumentException. Zero is allowed and means the count is
        /// derived during layout.
        /// </summary>
        private void SetRowsValue(int newValue)
        {
            if (newValue >= 0)
                SetValue(RowsProperty, newValue);
            else
                Throw(newValue, "Rows");
        }

        private void SetColumnsValue(int newValue)
        {
            if (newValue >= 0)
                SetValue(ColumnsProperty, newValue);
            else
                Throw(newValue, "Columns");
        }

        private void SetFirstColumnValue(int newValue)
        {
            if (newValue >= 0)
                SetValue(FirstColumnProperty, newValue);
            else
                Throw(newValue, "FirstColumn");
        }

        /// <summary>
        /// Builds the message from InvalidArgumentMessage, e.g. value -2 and "Rows" become "'-2' is
        /// not a valid value for property 'Rows'."
        /// </summary>
        private static void Throw(int value, string propName)
        {
            throw new ArgumentException(
                string.Format(InvalidArgumentMessage, value.ToString(), propName));
        }

        #endregion

        #region ** custom initialize method
        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1UniformGrid), this);
        }
        #endregion

        #region ** Override methods

        protected override Size MeasureOverride(global::Windows.Foundation.Size constraint)
        {
            var children = Children;
            // The counts must be resolved before dividing the constraint by them. The result is
            // never 0, because an empty panel still counts as one item.
            UpdateRowsColums(children);

            // decide on an appropriate element size for measuring children
            double w = constraint.Width / this._columns;
            double h = constraint.Height / this._rows;

            if (UseLayoutRounding)
            {
                // Truncates to whole pixels when layout rounding is on. Infinity and NaN pass
                // through unchanged, since casting them to int gives no usable size.
                w = double.IsInfinity(w) || double.IsNaN(w) ? w : (int)w;
                h = double.IsInfinity(h) || double.IsNaN(h) ? h : (int)h;
            }
            Size desiredSize = new Size(w, h);

            // find the largest child desired size
            double maxWidth = 0f;
            double maxHeight = 0f;
            for (var i = 0; i < children.Count; i++)
            {
                var child = children[i];

                // Collapsed children get no Measure call and do not count toward the largest cell.
                if (child.Visibility != Visibility.Collapsed)
                {
                    child.Measure(desiredSize);
                    maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
                    maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
                }
            }

            // grid be big enough to hold all children of maximum size
            return new Size((int)(maxWidth * this._columns), (int)(maxHeight * this._rows));
        }

        /// <summary>
        /// Cell sizes are whole pixels. The fractional remainder per column or row is accumulated
        /// and paid out as an extra pixel, so the cells together fill nearly the whole arrange
        /// size.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            //for each column/row, determine the x/y and width/height of that column/row
            int itemHeight = (int)(arrangeSize.Height / this._rows);
            int itemWidth = (int)(arrangeSize.Width / this._columns);

            var colArr = new List<IntTuple>();
            int totalw = 0;
            // Example: width 103 with 4 columns gives itemWidth 25 and rw 0.75. The running total
            // passes 1 at the second and third columns, so the widths are 25, 26, 26, 25.
            double rw = (arrangeSize.Width - this._columns * itemWidth) / (double)this._columns;
            double c = 0;
            for (int j = 0; j < this._columns; j++)
            {
                c += rw;
                var it = new IntTuple { First = totalw };
                // The test is strictly greater than 1, so a total of exactly 1.0 does not yet earn
                // the extra pixel.
                if (c > 1)
                {
                    it.Second = itemWidth + 1;
                    c -= 1;
                }
                else
                {
                    it.Second = itemWidth;
                }
                colArr.Add(it);
                totalw += it.Second;
            }


            var rowArr = new List<IntTuple>();
            int totalh = 0;
            double rh = (arrangeSize.Height - this._rows * itemHeight) / (double)this._rows;
            c = 0;
            for (int i = 0; i < this._rows; i++)
            {
                c += rh;
                var it = new IntTuple { First = totalh };
                if (c > 1)
                {
                    it.Second = itemHeight + 1;
                    c -= 1;
                }
                else
                {
                    it.Second = itemHeight;
                }
                rowArr.Add(it);
                totalh += it.Second;
            }

            // FirstColumn is compared with the Columns property here, and then with the effective
            // _columns. An offset that does not fit in the first row starts at column 0.
            int col = this.FirstColumn > this.Columns ? 0 : this.FirstColumn;
            if (col >= this._columns)
            {
                col = 0;
            }
            int actualRow = 0;

            var children = Children;
            for (int i = 0, cnt = children.Count; i < cnt; i++)
            {
                var child = children[i];

                // Collapsed children are skipped and take no cell, so later children move up to
                // fill the gap.
                if (child.Visibility != Visibility.Collapsed)
                {
                    var w = colArr[col];
                    var h = rowArr[actualRow];
                    child.Arrange(new Rect(w.First, h.First, w.Second, h.Second));

                    // advance to next cell                    
                    col++;
                    // Wraps to the next row after the last column. The row index stays inside
                    // rowArr only while measure's row count covers every visible child.
                    if (col == this._columns)
                    {
                        actualRow++;
                        col = 0;
                    }
                }
            }

            return arrangeSize;
        }

        /// <summary>
        /// Offset (First) and length (Second) in pixels of one column or one row.
        /// </summary>
        internal struct IntTuple
        {
            public int First { get; set; }

            public int Second { get; set; }
        }

        #endregion

        #region ** private internal methods

        /// <summary>
        /// Update the rows and columns properties.
        /// </summary>
        private void UpdateRowsColums(UIElementCollection children)
        {
            // rows and columns of the first column of data items
            this._columns = this.Columns;
            this._rows = this.Rows;
            var firstColumn = this.FirstColumn;
            // An offset beyond the last column is ignored, which matches the clamp in
            // ArrangeOverride.
            if (firstColumn >= this._columns)
                firstColumn = 0;

            // count the actual number of items to lay out
            int actualItems = 0;
            for (int i = 0, cnt = children.Count; i < cnt; i++)
                if (children[i] != null && children[i].Visibility != Visibility.Collapsed)
                    actualItems++;

            // guard against user setting rows and columns of data items such that they cannot all fit within grid bounds
            if (this._rows > 0 && this._columns > 0 && this._rows * this._columns - firstColumn < children.Count)
                this._rows = 0;

            // Compute rows and columns only if necessary.
            // Actually this handles the default and edge cases - 0 or 1 item.

            if (this._rows <= 0 || this._columns <= 0)
            {
                // guarantee at least one placement for calculations
                if (actualItems == 0)
                    actualItems = 1;

                if (this._rows <= 0)
                {
                    if (this._columns > 0)
                    {
                        // rows were unspecified, derive from columns
                        this._rows = (actualItems + firstColumn + (this._columns - 1)) / this._columns;
                    }
                    else
                    {
                        // neither rows nor columns were specified
                        // 1 by 1 grid with 1 item
                        // 2 by 2 grid with 3 or 4 items
                        // 3 by 3 grid with 5,6,7,8,9 items
                        // etc
                        this._rows = (int)System.Math.Sqrt(actualItems);
                        // Rounds the square root up, e.g. 5 items give sqrt 2.23, truncated to 2,
                        // and 2*2 < 5 bumps it to 3.
                        if (this._rows * this._rows < actualItems)
                            this._rows++;
                        this._columns = this._rows;
                    }
                }
                else if (this._columns <= 0)
                {
                    // rows were specified, derive columns
                    this._columns = (actualItems + (this._rows - 1)) / this._rows;
                }
            }
        }

        #endregion

        #region ** public properties

        /// <summary>
        /// Gets or sets the number of columns in the grid.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetColumnsValue(value); }
        }

        /// <summary>
        /// Each change callback only invalidates measure. The counts are recomputed on the next
        /// layout pass.
        /// </summary>
        private static void OnColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as C1UniformGrid;

            var oldValue = (int)e.OldValue;
            int newValue = (int)e.NewValue;

            if (newValue != oldValue)
            {
                grid.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets the number of rows in the grid.
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetRowsValue(value); }
        }

        private static void OnRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as C1UniformGrid;

            var oldValue = (int)e.OldValue;
            int newValue = (int)e.NewValue;

            if (newValue != oldValue)
            {
                grid.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the offset where the first column of data items is placed.
        /// </summary>
        public int FirstColumn
        {
            get { return (int)GetValue(FirstColumnProperty); }
            set { SetFirstColumnValue(value); }
        }

        private static void OnFirstColumnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as C1UniformGrid;

            int oldValue = (int)e.OldValue;
            var newValue = (int)e.NewValue;

            if (newValue != oldValue)
            {
                grid.InvalidateMeasure();
            }
        }

        #endregion

        #region ** constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1UniformGrid"/> class.
        /// </summary>
        public C1UniformGrid()
        {
            this.SetCustomDefaultValues();
        }
        #endregion
    }
}
