/*
 * Acts as the drop-down owner that hosts the column picker form for a grid. Initialize must run
 * first: it stores the grid and builds the form with the grid's search mode and the theme. Show
 * copies the grid's right-to-left setting and opens the form. When the drop-down closes, the form
 * is disposed and ColumnPickerFormClosed is raised.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using C1.Framework;

  /// <summary>
  /// Implements the ColumnPicker owner.
  /// </summary>
  internal class ColumnPickerOwner : IDropDownOwner
  {
    ColumnPickerForm _columnPickerForm;
    BrateTraBase _flexGrid;
    
    /// <summary>
    /// Default alignment and no gap under the anchor.
    /// </summary>
    public DropDownAlignment DropDownAlign
    {
      get
      {
        return default(DropDownAlignment);
      }
    }

    public int GapHeight
    {
      get 
      {
        return 0;
      }
    }

    public Control HostControl
    {
      get
      {
        return _flexGrid;
      }
    }

    public bool IsRightToLeft
    {
      get
      {
        return _flexGrid.RightToLeft == RightToLeft.Yes;
      }
    }

    public bool IsClosing
    {
      get;
      set;
    }

    public IDropDownForm DropDownForm
    {
      get
      {
        return _columnPickerForm;
      }
    }

    public bool StickDropDownToSideBorder
    {
      get
      {
        return false;
      }
    }

    internal event EventHandler ColumnPickerFormClosed;

    internal ColumnPickerOwner()
      : base()
    {
    }

    internal void Initialize(BrateTraBase flexGrid, IColumnPickerView columnPickerView, object theme)
    {
      _flexGrid = flexGrid;

      _columnPickerForm = new ColumnPickerForm(this);
      _columnPickerForm.Initialize(columnPickerView, flexGrid.ColumnPickerInfo.SearchMode, theme);
    }

    internal void Show()
    {
      _columnPickerForm.RightToLeft = _flexGrid.RightToLeft;
      DropDownForm.OpenForm();
    }

    internal Rectangle GetBounds()
    {
      var cell = _flexGrid.GetCellRect(0, 0);

      // A zero-size anchor at the horizontal center of cell (0,0), on its bottom edge. For
      // example, X=10, Width=40 and Bottom=22 give the point (30, 22).
      return new Rectangle(new Point(cell.X + cell.Width / 2 /*center*/, cell.Bottom), Size.Empty);
    }

    public void CloseForm()
    {
    }

    public Control GetFocusableControl()
    {
      return _flexGrid;
    }

    public void HandleDropDownClosed()
    {
      // The form is disposed before handlers run, so they should not use it.
      _columnPickerForm.Dispose();
      
      if (ColumnPickerFormClosed != null)
      {
        ColumnPickerFormClosed(this, EventArgs.Empty);
      }
    }

    public void HandleDropDownOpened()
    {
      
    }

    public void OnPostChanges(Element clickedElement)
    {
      
    }
  }
}
