using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
	/// <summary>
	/// Provides information about a <see cref="CellRange"/>.
	/// </summary>
  public class CellRangeEventArgs : CancelEventArgs
  {
    CellRange _range;
    GridPanel _panel;

    /// <summary>
    /// Initializes a new instance of the <see cref="CellRangeEventArgs"/> class.
    /// </summary>
    /// <param name="panel">The <see cref="GridPanel"/> the range belongs to.</param>
    /// <param name="rng">The <see cref="CellRange"/> associcated with the event.</param>
    public CellRangeEventArgs(GridPanel panel, CellRange rng)
    {
      _panel = panel;
      _range = rng;
    }
    /// <summary>
    /// Gets the <see cref="GridPanel"/> the range belongs to.
    /// </summary>
    public GridPanel Panel
    {
      get { return _panel; }
    }
    /// <summary>
    /// Gets the <see cref="CellType"/> 
    /// </summary>
    public CellType CellType
    {
      // Throws if the args were built with a null panel.
      get { return _panel.CellType; }
    }
    /// <summary>
    /// Gets the <see cref="CellRange"/> corresponding to the event.
    /// </summary>
    public CellRange CellRange
    {
      get { return _range; }
    }
    /// <summary>
    /// Gets the zero-based index of the row associated with the event.
    /// </summary>
    public int Row 
    {
      get { return _range.Row; }
    }
    /// <summary>
    /// Gets the zero-based index of the column associated with the event.
    /// </summary>
    public int Column
    {
      get { return _range.Column; }
    }
  }

	/// <summary>
	/// Provides information about a <see cref="BrateTra.CellEditEnding"/> event.
	/// </summary>
  public class CellEditEventArgs : CellRangeEventArgs
  {
    private FrameworkElement _editor;
    private bool _cancelEdits;

    /// <summary>
    /// Initializes a new instance of the <see cref="CellRangeEventArgs"/> class.
    /// </summary>
    /// <param name="panel">The <see cref="GridPanel"/> the range belongs to.</param>
    /// <param name="rng">The <see cref="CellRange"/> associcated with the event.</param>
    /// <param name="editor">The element used to edit the cell.</param>
    /// <param name="cancelEdits">Indicates that changed should not be committed to the data source.</param>
    public CellEditEventArgs(GridPanel panel, CellRange rng, FrameworkElement editor, bool cancelEdits)
      : base(panel, rng)
    {
      _editor = editor;
      _cancelEdits = cancelEdits;
    }
    /// <summary>
    /// Gets the value indicating that the edits should not be committed to the data source.
    /// </summary>
    public bool CancelEdits
    {
      get { return _cancelEdits; }
    }
    /// <summary>
    /// Gets the element used to edit the cell.
    /// </summary>
    public FrameworkElement Editor
    {
      get { return _editor; }
      internal set { _editor = value; }
    }
  }

	/// <summary>
	/// Provides information about a <see cref="BrateTra.CustomAggregate"/> event.
	/// </summary>
  public class CustomAggregateEventArgs : CellRangeEventArgs
  {
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="CustomAggregateEventArgs"/> class.
		/// </summary>
		/// <param name="panel">The <see cref="GridPanel"/> the range belongs to.</param>
		/// <param name="rng">The <see cref="CellRange"/> associcated with the event.</param>
    public CustomAggregateEventArgs(GridPanel panel, CellRange rng) : base(panel, rng)
    {
    }
		/// <summary>
		/// Gets or sets the result of the custom aggregate.
		/// </summary>
    public decimal Result { get; set; }
  }

	/// <summary>
	/// Provides hit tests information for the <see cref="BrateTra"/>.
	/// </summary>
	public class HitTestInfo
	{
		BrateTra _grid;
		GridPanel _panel;
		Point _pt;
		int _row, _col;
		RoutedEventArgs _me;

		// top-level hittest
		internal HitTestInfo(BrateTra grid, RoutedEventArgs e)
		{
			_me = e;
      Point pt = default(Point);
      pt = GaldaZoEventArgs.GetPosition(e, grid);
      Initialize(grid, pt);
		}
		// panel-level hittest
    internal HitTestInfo(GridPanel panel, RoutedEventArgs e)
		{
			_me = e;
      Point pt = default(Point);
      pt = GaldaZoEventArgs.GetPosition(e, panel);
      Initialize(panel, pt);
    }

    // top-level hittest at a point
    internal HitTestInfo(BrateTra grid, Windows.Foundation.Point pt)
    {
      Initialize(grid, pt);
    }

    /// <summary>
    /// Gets the <see cref="CellType"/> of the cell that was hit.
    /// </summary>
    public CellType CellType
		{
      get { return _panel == null ? CellType.None : _panel.CellType; }
    }
    /// <summary>
    /// Gets the <see cref="GridPanel"/> of the cell that was hit.
    /// </summary>
    public GridPanel Panel
    {
      get { return _panel; }
    }
    /// <summary>
    /// Gets the position of the point relative to the coordinates of the
    /// affected grid part.
    /// </summary>
    public Point Point
    {
      get { return _pt; }
    }
    /// <summary>
    /// Gets the zero-based index of the row that was hit.
    /// </summary>
    public int Row
    {
      get { return _row; }
    }
    /// <summary>
    /// Gets the zero-based index of the column that was hit.
    /// </summary>
    public int Column
    {
      get { return _col; }
    }
    /// <summary>
    /// Gets the <see cref="CellRange"/> that corresponds to the cell that was hit.
    /// </summary>
    public CellRange CellRange
    {
      get { return new CellRange(_row, _col); }
    }

		/// <summary>
		/// Gets the bounding rectangle of the cell that was hit.
		/// </summary>
    public Windows.Foundation.Rect Rect
		{
			get 
      { 
        // Rect.Empty when no panel or no cell was hit, rather than asking the panel for index -1.
        return _panel == null || _row <= -1 || _col <= -1
          ? Windows.Foundation.Rect.Empty
          : _panel.GetCellRect(_row, _col);
      }
		}

		/// <summary>
		/// Gets the <see cref="RoutedEventArgs"/> corresponding to the current 
		/// mouse hit test.
		/// </summary>
		public RoutedEventArgs MouseEventArgs
		{
      get { return _me; }
		}

		//---------------------------------------------------------------------------
		#region ** implementation

    void Initialize(BrateTra grid, Point pt)
    {
      _grid = grid;
      _pt = pt;
      // -1 marks no cell; it stays so when the grid has no size or no panel is hit.
      _row = _col = -1;

      // refresh layout (just in case)
      grid.UpdateLayout();
      Size rs = grid.RenderSize;
      if (rs.Width == 0 || rs.Height == 0) return;

      // find panel that contains the point
      GridPanel panel = null;
      Point hitTestPoint = pt;
      try
      {
        // FindElementsInHostCoordinates expects window coordinates; if the transform fails the
        // grid-relative point is used.
        hitTestPoint = grid.TransformToVisual(null).TransformPoint(pt);
      }
      catch { }
      foreach (var elem in VisualTreeHelper.FindElementsInHostCoordinates(hitTestPoint, grid))
      {
        panel = elem as GridPanel;
        if (panel != null) break;
      }
      if (panel != null)
      {
        // The point is converted into the hit panel's own coordinates before rows and columns are
        // looked up.
        pt = grid.TransformToVisual(panel).TransformPoint(pt);
        Initialize(panel, pt); // drill down
      }
    }
    void Initialize(GridPanel panel, Point pt)
    {
      _grid = panel.Grid;
      _panel = panel;
      _pt = pt;
      _row = _col = -1;

      // initialize freeze size
      panel.Columns.GetFrozenSize();
      panel.Rows.GetFrozenSize();

      // get hit test coordinates
      _row = _panel.Rows.GetItemAt(pt.Y);
      _col = _panel.Columns.GetItemAt(pt.X);
    }

    private Point EnsurePointForLandscape(Point pt)
    {
      return pt;
    }
    #endregion
	}
}
