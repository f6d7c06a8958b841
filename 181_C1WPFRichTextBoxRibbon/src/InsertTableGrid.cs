using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.Util.Licensing;

// ReSharper disable CheckNamespace
namespace C1.WPF.RichTextBox.Ribbon
{
  /// <summary>
  /// Represents a control that provides the functionality to select the size of the new table.
  /// </summary>
  [C1TemplatePart(Name = "TableGrid", Type = typeof(FrameworkElement))]
  [TemplatePart(Name = "TableGrid", Type = typeof(FrameworkElement))]
  [C1Control]
  public class InsertTableGrid : Control, IDisposable
  {
    #region Fields
#pragma warning disable 109

    [C1DependencyProperty]
    private double _cellSize;

    /// <summary>
    /// Identifies the <see cref="CellSize"/> dependency property.
    /// </summary>
    public new static readonly DependencyProperty CellSizeProperty = DependencyPropertyEx.Register<InsertTableGrid, double>("CellSize");

    [C1DependencyProperty]
    private int _columns;

    /// <summary>
    /// Identifies the <see cref="Columns"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColumnsProperty = DependencyPropertyEx.Register<InsertTableGrid, int>("Columns");

    [C1DependencyProperty]
    private int _rows;

    /// <summary>
    /// Identifies the <see cref="Rows"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RowsProperty = DependencyPropertyEx.Register<InsertTableGrid, int>("Rows");

    [C1DependencyProperty]
    private ICommand _insertTableCommand;

    /// <summary>
    /// Identifies the <see cref="InsertTableCommand"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty InsertTableCommandProperty = DependencyPropertyEx.Register<InsertTableGrid, ICommand>("InsertTableCommand");

    [C1DependencyProperty]
    private ICommand _convertTextCommand;

    /// <summary>
    /// Identifies the <see cref="ConvertTextCommand"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ConvertTextCommandProperty = DependencyPropertyEx.Register<InsertTableGrid, ICommand>("ConvertTextCommand");
#pragma warning restore 109

    private FrameworkElement _elementTableGrid;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="InsertTableGrid"/> class.
    /// </summary>
    public InsertTableGrid()
    {
      LicenseHelper.Validate(typeof(InsertTableGrid), this);
      InitializeModel();
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="InsertTableGrid"/> class. 
    /// </summary>
    ~InsertTableGrid()
    {
      Dispose(false);
    }

    static InsertTableGrid()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(InsertTableGrid), new FrameworkPropertyMetadata(typeof(InsertTableGrid)));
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
      _elementTableGrid = GetTemplateChild("TableGrid") as FrameworkElement;
      InitializeUI();
    }

    /// <summary>
    /// Releases unmanaged and optionally releases managed code.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (IsDisposed)
        return;
      if (disposing)
      {
        if (IsUIInitialized)
        {
          IsUIInitialized = false;
        }
        _elementTableGrid = null;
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

    private void InitializeModel()
    {
      // Without IsTabStop and focus on load, the control would not receive the arrow and Enter
      // keys handled in OnKeyDown.
      IsTabStop = true;
      Loaded += (a, c) => Focus();
    }

    private void InitializeUI()
    {
      _elementTableGrid.MouseMove += (s, e) =>
      {
        var position = e.GetPosition(_elementTableGrid);
        // Pointer position maps to a 1-based cell count: with CellSize 20, X = 45 gives 45/20 + 1
        // = 3.25, so 3 columns. Max keeps at least 1 when the pointer is left of or above the
        // grid.
        Columns = Math.Max((int)(position.X / CellSize + 1), 1);
        Rows = Math.Max((int)(position.Y / CellSize + 1), 1);
      };
      // Capturing the mouse keeps MouseMove and MouseLeftButtonUp arriving while the button is
      // held outside the grid, so the release always completes the selection.
      _elementTableGrid.MouseLeftButtonDown += (a, c) => _elementTableGrid.CaptureMouse();
      _elementTableGrid.MouseLeftButtonUp += (a, c) =>
      {
        _elementTableGrid.ReleaseMouseCapture();
        // The command is run with a null parameter; the size is expected to be read from Rows and
        // Columns.
        InsertTableCommand?.Execute(null);
      };
    }

    /// <summary>
    /// Handles the KeyDown event.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Left:
          // Left and Up stop at 1, so the size never drops below 1 x 1. Right and Down have no
          // upper bound.
          Columns = Math.Max(Columns - 1, 1);
          e.Handled = true;
          break;
        case Key.Right:
          Columns++;
          e.Handled = true;
          break;
        case Key.Up:
          Rows = Math.Max(Rows - 1, 1);
          e.Handled = true;
          break;
        case Key.Down:
          Rows++;
          e.Handled = true;
          break;
        case Key.Enter:
          if (InsertTableCommand != null)
            InsertTableCommand.Execute(null);
          // Enter is marked handled even when no command is set, so it never reaches a parent such
          // as a default button.
          e.Handled = true;
          break;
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
#endregion Properties

#region events
    /// <summary>
    /// Gets or sets the command to execute when the user completes specifying the number of rows and columns.
    /// </summary>
    public ICommand InsertTableCommand
    {
      get
      {
        return (ICommand)GetValue(InsertTableCommandProperty);
      }
      set
      {
        SetValue(InsertTableCommandProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the command to execute.
    /// </summary>
    public ICommand ConvertTextCommand
    {
      get
      {
        return (ICommand)GetValue(ConvertTextCommandProperty);
      }
      set
      {
        SetValue(ConvertTextCommandProperty, value);
      }
    }
    #endregion events
  }
}
