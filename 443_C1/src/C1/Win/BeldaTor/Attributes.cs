using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
	#region ** Offsets

  /// <summary>
  /// Defines offsets in relation to other page units. For example, cell margin or table padding.
  /// </summary>
  public struct Offsets : IOffsets
  {
    /// <summary>
    /// Each side is a Unit, so sides may use different unit types until converted.
    /// </summary>
    Unit _left;
    Unit _top;
    Unit _right;
    Unit _bottom;

    /// <summary>Initializes a new instance of the <see cref="Offsets"/> structure.</summary>
    /// <param name="left">The offset from the left.</param>
    /// <param name="top">The offset from the top.</param>
    /// <param name="right">The offset from the right.</param>
    /// <param name="bottom">The offset from the bottom.</param>
    public Offsets(Unit left, Unit top, Unit right, Unit bottom)
    {
      _left = left;
      _top = top;
      _right = right;
      _bottom = bottom;
    }

    /// <summary>Initializes a new instance of the <see cref="Offsets"/> structure.</summary>
    /// <param name="all">The offset in all four directions.</param>
    public Offsets(Unit all)
    {
      _left = all;
      _top = all;
      _right = all;
      _bottom = all;
    }

    /// <summary>Converts the offsets to the specified units.</summary>
    /// <param name="to">The target unit type.</param>
    /// <returns>The converted offsets.</returns>
    public Thickness Convert(UnitTypeEnum to)
    {
      // Each side is converted on its own to the same target units.
      return new Thickness(
        _left.Convert(to),
        _top.Convert(to),
        _right.Convert(to),
        _bottom.Convert(to));
    }

    /// <summary>Gets or sets the offset from left.</summary>
    /// <value>An instance of the class Unit.</value>
    public Unit Left
    {
      get { return _left; }
      set { _left = value; }
    }

    /// <summary>Gets or sets the offset from top.</summary>
    /// <value>An instance of the class Unit.</value>
    public Unit Top
    {
      get { return _top; }
      set { _top = value; }
    }

    /// <summary>Gets or sets the offset from right.</summary>
    /// <value>An instance of the class Unit.</value>
    public Unit Right
    {
      get { return _right; }
      set { _right = value; }
    }

    /// <summary>Gets or sets the offset from bottom.</summary>
    /// <value>An instance of the class Unit.</value>
    public Unit Bottom
    {
      get { return _bottom; }
      set { _bottom = value; }
    }

    /// <summary>Sets all the properties to the specified value.</summary>
    public Unit All
    {
      // Write-only: sets all four sides, as there is no single value to read back when they
      // differ.
      set
      {
        _left = value;
        _top = value;
        _right = value;
        _bottom = value;
      }
    }

    /// <summary>Represents an Offset with zero offset in all directions.</summary>
    public static readonly Offsets Empty = new Offsets(Unit.Zero, Unit.Zero, Unit.Zero, Unit.Zero);
  }
	#endregion

	#region ** Borders
		
  /// <summary>
  /// Defines borders of the page objects. For example, borders of a cell or border radius of an image.
  /// </summary>
  public struct Borders : IBorders
  {
    LineDef _left;
    LineDef _top;
    LineDef _right;
    LineDef _bottom;
    Unit _radiusX;
    Unit _radiusY;

    /// <summary>
    /// Only absolute units are accepted as radii; anything else throws with the value in the
    /// message.
    /// </summary>
    void CheckWidth(Unit width)
    {
      if (!width.IsAbs)
        throw new System.Exception(string.Format(Strings.Style.Errors.RadiusNotAbs, width));
    }

    /// <summary>Gets or sets a border on the left.</summary>
    /// <value>An instance of the class LineDef.</value>
    public LineDef Left
    {
      get { return _left; }
      // Border sides are not checked; only the radii are.
      set { _left = value; }
    }

    /// <summary>Gets or sets a border on the top.</summary>
    /// <value>An instance of the class LineDef.</value>
    public LineDef Top
    {
      get { return _top; }
      set { _top = value; }
    }

    /// <summary>Gets or sets a border on the right.</summary>
    /// <value>An instance of the class LineDef.</value>
    public LineDef Right
    {
      get { return _right; }
      set { _right = value; }
    }

    /// <summary>Gets or sets a border on the bottom.</summary>
    /// <value>An instance of the class LineDef.</value>
    public LineDef Bottom
    {
      get { return _bottom; }
      set { _bottom = value; }
    }

    /// <summary>Sets all borders to the specified border property.</summary>
    public LineDef All
    {
      // Write-only: sets all four sides, leaving the radii untouched.
      set
      {
        _left = value;
        _top = value;
        _right = value;
        _bottom = value;
      }
    }

    /// <summary>Gets or sets the horizontal radius of a rounded border.</summary>
    /// <value>An instance of the class Unit.</value>
    public Unit RadiusX
    {
      get { return _radiusX; }
      set
      {
        // Checked before storing, so a rejected value leaves the old radius in place.
        CheckWidth(value);
        _radiusX = value;
      }
    }

    /// <summary>Gets or sets the vertical radius of a rounded border.</summary>
    /// <value>An instance of the class Unit.</value>
    public Unit RadiusY
    {
      get { return _radiusY; }
      set
      {
        CheckWidth(value);
        _radiusY = value;
      }
    }

    /// <summary>Gets a border without borders.</summary>
    public static readonly Borders Empty = new Borders
      {
        Left = LineDef.Empty,
        Top = LineDef.Empty,
        Right = LineDef.Empty,
        Bottom = LineDef.Empty,
        RadiusX = Unit.Zero,
        RadiusY = Unit.Zero
      };

    /// <summary>Gets an indication of whether the border is rounded.</summary>
    /// <value>A value of type <b>bool</b></value>
    public bool IsRound
    {
      // Rounded only when both radii are non-zero; one zero radius gives square corners.
      get { return !_radiusX.IsZero && !_radiusY.IsZero; }
    }
  }
	#endregion
}
