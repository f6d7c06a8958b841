using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Sizer.Localization;

namespace C1.Win.C1Sizer
{
  /// <summary>
  /// Represents corner radii.
  /// </summary>
  [TypeConverter(typeof(CornersConverter))]
  public struct Corners
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="Corners"/> structure using the 
    /// specified values.
    /// </summary>
    public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom) {
      // Radii are stored as given with no clamping; negative values are kept but count as zero for
      // IsEmpty and are clamped to zero when paths are built.
      LeftTop = leftTop;
      RightTop = rightTop;
      LeftBottom = leftBottom;
      RightBottom = rightBottom;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Corners"/> structure using the 
    /// specified radius.
    /// </summary>
    public Corners(int radius)
      : this(radius, radius, radius, radius) {
    }

    /// <summary>
    /// Gets a <see cref="Corners"/> structure with radii of zero.
    /// </summary>
    public static Corners Empty { get; } = new();

    /// <summary>
    /// Gets or sets the radius of the left-top corner of the rectangle.
    /// </summary>
    [DefaultValue(0)]
    public int LeftTop { get; set; }

    /// <summary>
    /// Gets or sets the radius of the right-top corner of the rectangle.
    /// </summary>
    [DefaultValue(0)]
    public int RightTop { get; set; }

    /// <summary>
    /// Gets or sets the radius of the left-bottom corner of the rectangle.
    /// </summary>
    [DefaultValue(0)]
    public int LeftBottom { get; set; }

    /// <summary>
    /// Gets or sets the radius of the right-bottom corner of the rectangle.
    /// </summary>
    [DefaultValue(0)]
    public int RightBottom { get; set; }

    /// <summary>
    /// Gets whether the corners have no radii.
    /// </summary>
    [Browsable(false)]
    public bool IsEmpty => LeftTop <= 0 && RightTop <= 0 && LeftBottom <= 0 && RightBottom <= 0;

    
    /// <summary>
    /// Converts an integer value to a corners radii structure.
    /// </summary>
    public static implicit operator Corners(int radii) {
      // Lets a single int stand for four equal radii, so 5 assigned to a Corners gives 5 on every
      // corner.
      return new Corners(radii);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    public override int GetHashCode() {
      // Each radius is rotated by a different amount before XOR so that swapping two corners
      // usually changes the hash; equal structs always hash alike because only the four fields are
      // used.
      return LeftTop ^ (RightTop << 13 | RightTop >> 19) ^ (LeftBottom << 26 | LeftBottom >> 6) ^ (RightBottom << 7 | RightBottom >> 25);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object. 
    /// </summary>
    public override bool Equals(object obj) {
      // A boxed Corners of another value, or any other type or null, compares unequal.
      if(obj is Corners c) {
        return c.LeftTop == LeftTop && c.RightTop == RightTop && c.LeftBottom == LeftBottom && c.RightBottom == RightBottom;
      }
      return false;
    }

    /// <summary>
    /// Determines whether two objects are equal.
    /// </summary>
    /// <param name="c1">The first object to compare.</param>
    /// <param name="c2">The second object to compare.</param>
    /// <returns>True if the objects are equal, otherwise False.</returns>
    public static bool operator ==(Corners c1, Corners c2) {
      // Equality is field by field, so Empty and new Corners(0) are equal, but Corners(-1) is not
      // equal to Empty even though both report IsEmpty.
      return c1.Equals(c2);
    }

    /// <summary>
    /// Determines whether two objects are not equal.
    /// </summary>
    /// <param name="c1">The first object to compare.</param>
    /// <param name="c2">The second object to compare.</param>
    /// <returns>True if the objects are not equal, otherwise False.</returns>
    public static bool operator !=(Corners c1, Corners c2) {
      return !c1.Equals(c2);
    }
  }
}
