/*
 * A mutable value type holding four page margins, with combined horizontal and vertical totals.
 */
namespace C1.Web.Wijmo.ExportService.Models
{
  /// <summary>
  /// As a struct it is copied on assignment, so changing one side of a copy leaves the original
  /// unchanged.
  /// </summary>
  public struct Margins
  {
    private float _top;
    private float _left;
    private float _right;
    private float _bottom;

    /// <summary>
    /// The arguments go clockwise from the top: top, right, bottom, left.
    /// </summary>
    public Margins(float top, float right, float bottom, float left)
    {
      _top = top;
      _right = right;
      _bottom = bottom;
      _left = left;
    }

    public float Top
    {
      get { return _top; }
      set { _top = value; }
    }

    public float Left
    {
      get { return _left; }
      set { _left = value; }
    }

    public float Right
    {
      get { return _right; }
      set { _right = value; }
    }

    public float Bottom
    {
      get { return _bottom; }
      set { _bottom = value; }
    }

    /// <summary>
    /// Gets the combined horizontal padding.
    /// </summary>
    public float Width
    {
      // For example, margins of 72 on every side give a Width of 144.
      get { return Left + Right; }
    }

    /// <summary>
    /// Gets the combined vertical padding.
    /// </summary>
    public float Height
    {
      get { return Top + Bottom; }
    }    
  }
}
