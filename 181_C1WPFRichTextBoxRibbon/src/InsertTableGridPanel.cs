using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.Util.Licensing;

// ReSharper disable CheckNamespace
namespace C1.WPF.RichTextBox.Ribbon
{
  /// <summary>
  /// Represents a panel that provides the functionality to lay out a table.
  /// </summary>
  [C1Control]
  public class InsertTableGridPanel : Panel, IDisposable
  {
    #region Fields
#pragma warning disable 109
    [C1DependencyProperty]
    private double _cellSize;

    /// <summary>
    /// Identifies the <see cref="CellSize"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CellSizeProperty = DependencyPropertyEx.Register<InsertTableGridPanel, double>("CellSize", 0d, null, (c, o, n) => c.OnCellSizeChanged(), null, false);

    [C1DependencyProperty]
    private int _columns;

    /// <summary>
    /// Identifies the <see cref="Columns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnsProperty = DependencyPropertyEx.Register<InsertTableGridPanel, int>("Columns", 0, null, (c, o, n) => c.OnColumnsChanged(), null, false);

    [C1DependencyProperty]
    private int _rows;

    /// <summary>
    /// Identifies the <see cref="Rows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowsProperty = DependencyPropertyEx.Register<InsertTableGridPanel, int>("Rows", 0, null, (c, o, n) => c.OnRowsChanged(), null, false);

    [C1DependencyProperty]
    private DataTemplate _cellTemplate;

    /// <summary>
    /// Identifies the <see cref="CellTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CellTemplateProperty = DependencyPropertyEx.Register<InsertTableGridPanel, DataTemplate>("CellTemplate", null, null, (c, o, n) => c.OnCellTemplateChanged(), null, false);

    [C1DependencyProperty]
    private DataTemplate _selectedCellTemplate;

    /// <summary>
    /// Identifies the <see cref="SelectedCellTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedCellTemplateProperty = DependencyPropertyEx.Register<InsertTableGridPanel, DataTemplate>("SelectedCellTemplate", null, null, (c, o, n) => c.OnSelectedCellTemplateChanged(), null, false);

    [C1DependencyProperty]
    private int _minRows;

    /// <summary>
    /// Identifies the <see cref="MinRows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinRowsProperty = DependencyPropertyEx.Register<InsertTableGridPanel, int>("MinRows", 0, null, (c, o, n) => c.OnMinRowsChanged(), null, false);

    [C1DependencyProperty]
    private int _minColumns;

    /// <summary>
    /// Identifies the <see cref="MinColumns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinColumnsProperty = DependencyPropertyEx.Register<InsertTableGridPanel, int>("MinColumns", 0, null, (c, o, n) => c.OnMinColumnsChanged(), null, false);
#pragma warning restore 109
    #endregion Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="InsertTableGridPanel"/> class.
    /// </summary>
    public InsertTableGridPanel()
    {
      LicenseHelper.Validate(typeof(InsertTableGridPanel), this);
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="InsertTableGridPanel"/> class. 
    /// </summary>
    ~InsertTableGridPanel()
    {
      Dispose(false);
    }

    static InsertTableGridPanel()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(InsertTableGridPanel), new FrameworkPropertyMetadata(typeof(InsertTableGridPanel)));
    }

    #endregion Constructor

    #region Methods

    /// <summary>
    /// Invoked when the template is applied.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      IsUIInitialized = true;
    }

    /// <summary>
    /// Releases unmanaged and optionally releases managed code.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (IsDisposed)
        return;

      if (disposing && IsUIInitialized)
      {
        IsUIInitialized = false;
      }

      IsDisposed = true;
    }

    bool IsUIInitialized { get; set; }

    #region IDisposable Members

#pragma warning disable CS1591
    public bool IsDisposed { get; private set; }
#pragma warning restore CS1591

    /// <summary>
    /// Releases all resources used by the control.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion IDisposable Members

    #endregion Methods

    #region Methods

    List<UIElement> _cells = new List<UIElement>();
    List<UIElement> _selectedCells = new List<UIElement>();

    /// <summary>
    /// Measures the children of a <see cref="T:System.Windows.Controls.Panel" /> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)" /> pass.
    /// </summary>
    /// <param name="availableSize">The available size that this object can give to child objects. Infinity can be specified as a value to indicate that the object will size to whatever content is available.</param>
    /// <returns>
    /// The size that this <see cref="T:System.Windows.Controls.Panel" /> object determines it needs during layout, based on its calculations of child object allotted sizes.
    /// </returns>
    protected override Size MeasureOverride(Size availableSize)
    {
      // The first Rows x Columns cells, in row-major order, use the selected template; the rest of
      // the displayed grid uses the plain one.
      int selectedCellCount = Rows * Columns;
      // Surplus cells are removed from the end of each list, so the existing elements are reused
      // and only the count changes.
      while (_selectedCells.Count > selectedCellCount)
      {
        this.Children.Remove(_selectedCells.Last());
        _selectedCells.RemoveAt(_selectedCells.Count - 1);
      }

      // Example: Rows 2 and Columns 3 with no minimums give a displayed grid of 3 x 4 = 12 cells,
      // of which 6 are selected and 6 are plain.
      int cellCount = (ActualRows * ActualColumns) - selectedCellCount;
      while (_cells.Count > cellCount)
      {
        this.Children.Remove(_cells.Last());
        _cells.RemoveAt(_cells.Count - 1);
      }

      int selectedCellIndex = 0;
      int cellIndex = 0;

      for (int r = 0; r < ActualRows; r++)
      {
        for (int c = 0; c < ActualColumns; c++)
        {
          if (r < Rows && c < Columns)
          {
            // Cells are created only when the list is too short. Existing cells are not rebuilt,
            // so a changed template applies only to cells created afterward.
            if (selectedCellIndex >= _selectedCells.Count)
            {
              // Both templates must be set and their root must be a UIElement, or the cast and
              // LoadContent fail during measuring.
              var cell = (UIElement)SelectedCellTemplate.LoadContent();
              _selectedCells.Add(cell);
              this.Children.Add(cell);
              cell.Measure(new Size(CellSize, CellSize));
            }
            selectedCellIndex++;
          }
          else
          {
            if (cellIndex >= _cells.Count)
            {
              var cell = (UIElement)CellTemplate.LoadContent();
              _cells.Add(cell);
              this.Children.Add(cell);
              cell.Measure(new Size(CellSize, CellSize));
            }
            cellIndex++;
          }
        }
      }

      // Half a cell is taken off each dimension, and ArrangeOverride clips to the same size. The
      // last row and column therefore show only their first half, as a hint that the grid can
      // grow. With CellSize 20 and 4 columns the width is 80 - 10 = 70.
      return new Size(CellSize * ActualColumns - CellSize / 2, CellSize * ActualRows - CellSize / 2);
    }

    /// <summary>
    /// When implemented in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.Controls.Panel" /> derived class.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    protected override Size ArrangeOverride(Size finalSize)
    {
      int selectedCellIndex = 0;
      int cellIndex = 0;

      for (int r = 0; r < ActualRows; r++)
      {
        for (int c = 0; c < ActualColumns; c++)
        {
          UIElement cell;
          if (r < Rows && c < Columns)
          {
            // Both lists are indexed in the same row-major order MeasureOverride used, so the
            // counts match those reserved there for the same Rows and Columns.
            cell = _selectedCells[selectedCellIndex++];
          }
          else
          {
            cell = _cells[cellIndex++];
          }
          cell.Arrange(new Rect(new Point(c * CellSize, r * CellSize), new Size(CellSize, CellSize)));
        }
      }
      var size = new Size(CellSize * ActualColumns - CellSize / 2, CellSize * ActualRows - CellSize / 2);

      // The clip hides the outer half of the last row and column, which are arranged at full
      // CellSize.
      Clip = new RectangleGeometry { Rect = new Rect(new Point(), size) };
      return size;
    }

    /// <summary>
    /// Handles the CellSizePropertyChanged event.
    /// </summary>
    private void OnCellSizeChanged()
    {
      InvalidateMeasure();
    }

    /// <summary>
    /// Handles the ColumnsPropertyChanged event.
    /// </summary>
    private void OnColumnsChanged()
    {
      InvalidateMeasure();
    }

    /// <summary>
    /// Handles the RowsPropertyChanged event.
    /// </summary>
    private void OnRowsChanged()
    {
      InvalidateMeasure();
    }

    /// <summary>
    /// Handles the CellTemplatePropertyChanged event.
    /// </summary>
    private void OnCellTemplateChanged()
    {
      InvalidateMeasure();
    }

    /// <summary>
    /// Handles the SelectedCellTemplatePropertyChanged event.
    /// </summary>
    private void OnSelectedCellTemplateChanged()
    {
      InvalidateMeasure();
    }

    /// <summary>
    /// Handles the MinRowsPropertyChanged event.
    /// </summary>
    private void OnMinRowsChanged()
    {
      InvalidateMeasure();
    }

    /// <summary>
    /// Handles the MinColumnsPropertyChanged event.
    /// </summary>
    private void OnMinColumnsChanged()
    {
      InvalidateMeasure();
    }

    int ActualRows
    {
      get
      {
        // One extra row is always shown past the selection, so there is always room to extend it,
        // and MinRows raises the total. Example: MinRows 5 with Rows 2 gives 5 rows, and Rows 6
        // gives 7.
        return Math.Max(MinRows, Rows + 1);
      }
    }

    int ActualColumns
    {
      get
      {
        return Math.Max(MinColumns, Columns + 1);
      }
    }
    #endregion Methods

    #region Properties

    /// <summary>
    /// Gets or sets the size (in pixels) of a cell.
    /// </summary>
    public double CellSize
    {
      get
      {
        return (double)GetValue(CellSizeProperty);
      }
      set
      {
        SetValue(CellSizeProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the number of columns.
    /// </summary>
    public int Columns
    {
      get
      {
        return (int)GetValue(ColumnsProperty);
      }
      set
      {
        SetValue(ColumnsProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the number of rows.
    /// </summary>
    public int Rows
    {
      get
      {
        return (int)GetValue(RowsProperty);
      }
      set
      {
        SetValue(RowsProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the data template used to display the cells.
    /// </summary>
    public DataTemplate CellTemplate
    {
      get
      {
        return (DataTemplate)GetValue(CellTemplateProperty);
      }
      set
      {
        SetValue(CellTemplateProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the data template used to display selected cells.
    /// </summary>
    public DataTemplate SelectedCellTemplate
    {
      get
      {
        return (DataTemplate)GetValue(SelectedCellTemplateProperty);
      }
      set
      {
        SetValue(SelectedCellTemplateProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the minimal number of displayed rows.
    /// </summary>
    public int MinRows
    {
      get
      {
        return (int)GetValue(MinRowsProperty);
      }
      set
      {
        SetValue(MinRowsProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the minimal number of displayed columns.
    /// </summary>
    public int MinColumns
    {
      get
      {
        return (int)GetValue(MinColumnsProperty);
      }
      set
      {
        SetValue(MinColumnsProperty, value);
      }
    }

    #endregion Properties
  }
}
