/*
 * Stores an integer rectangle as four edges, Left, Top, Right and Bottom, and derives X, Y, Width
 * and Height from them. Constructors and the Rectangle conversions translate between
 * origin-plus-size form and edge form. Static helpers return new rectangles, and the instance
 * methods change this one in place. The ref and out overloads do the same work as the by-value
 * ones, but pass the 16-byte struct by reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Security;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct IntRectangle : IEquatable<IntRectangle> {
    public const int SizeInBytes = 16;
    public static readonly IntRectangle Empty = default(IntRectangle);
    public static readonly IntRectangle Unbounded = new IntRectangle() { Left = int.MinValue, Top = int.MinValue, Right = int.MaxValue, Bottom = int.MaxValue };
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    /// <summary>
    /// Places the rectangle at the origin, so Right and Bottom equal the given width and height.
    /// </summary>
    public IntRectangle(int width, int height) {
        this.Left = this.Top = 0;
        this.Right = width;
        this.Bottom = height;
    }
    /// <summary>
    /// Right and Bottom are exclusive edges. (10, 20, 5, 5) gives Left 10 and Right 15, and
    /// ContainsPoint accepts x from 10 through 14.
    /// </summary>
    public IntRectangle(int x, int y, int width, int height) {
        this.Left = x;
        this.Top = y;
        this.Right = x + width;
        this.Bottom = y + height;
    }
    /// <summary>
    /// Stores the edges as given, without checks, so Right may be less than Left and Width then
    /// comes out negative.
    /// </summary>
    public static IntRectangle FromEdges(int left, int top, int right, int bottom) {
        IntRectangle rc = new IntRectangle();
        rc.Left = left;
        rc.Top = top;
        rc.Right = right;
        rc.Bottom = bottom;
        return rc;
    }
    public IntRectangle(System.Drawing.Rectangle rc) {
        this.Left = rc.Left;
        this.Top = rc.Top;
        this.Right = rc.Right;
        this.Bottom = rc.Bottom;
    }
    public Rectangle ToRectangle() {
        return new Rectangle(this.Left, this.Top, Width, Height);
    }
    /// <summary>
    /// Copies Left, Top, Right and Bottom into b, c, d and e, in that order.
    /// </summary>
    public IconBounds ToBounds() {
        IconBounds result = new IconBounds();
        result.b = this.Left;
        result.c = this.Top;
        result.d = this.Right;
        result.e = this.Bottom;
        return result;
    }
    public int X {
        get { return Left; }
        // Shifts Right by the same amount so that Width is kept. Left 10 and Right 15 with X set
        // to 3 gives Right 8.
        set {
            this.Right += value - this.Left;
            this.Left = value;
        }
    }
    public int Y {
        get { return Top; }
        set {
            this.Bottom += value - this.Top;
            this.Top = value;
        }
    }
    public IntPoint Position {
        get { return new IntPoint(Left, Top); }
    }
    public int Width {
        get { return Right - Left; }
        // Keeps Left fixed and moves Right. The Height setter does the same for Top and Bottom.
        set { this.Right = Left + value; }
    }
    public int Height {
        get { return Bottom - Top; }
        set { this.Bottom = Top + value; }
    }
    public BitmapProperties Size {
        get { return new BitmapProperties(Right - Left, Bottom - Top); }
    }
    public void Translate(int x, int y) {
        this.Left += x;
        this.Top += y;
        this.Right += x;
        this.Bottom += y;
    }
    public static IntRectangle Moved(IntRectangle rect, int x, int y) {
        IntRectangle result = new IntRectangle();
        result.Left = rect.Left + x;
        result.Top = rect.Top + y;
        result.Right = rect.Right + x;
        result.Bottom = rect.Bottom + y;
        return result;
    }
    /// <summary>
    /// Adds the size's b to both horizontal edges and its c to both vertical edges.
    /// </summary>
    public static IntRectangle MovedBy(IntRectangle rect, BitmapProperties size) {
        IntRectangle result = new IntRectangle();
        result.Left = rect.Left + size.b;
        result.Top = rect.Top + size.c;
        result.Right = rect.Right + size.b;
        result.Bottom = rect.Bottom + size.c;
        return result;
    }
    /// <summary>
    /// Subtracts from Left and Top and adds to Right and Bottom, so a positive x adds 2x to the
    /// width. Edges (0, 0, 10, 10) with x = 2 become Left -2 and Right 12.
    /// </summary>
    public void Shrink(int x, int y) {
        this.Left -= x;
        this.Top -= y;
        this.Right += x;
        this.Bottom += y;
    }
    public static IntRectangle Shrunk(IntRectangle rect, int x, int y) {
        IntRectangle result = new IntRectangle();
        result.Left = rect.Left - x;
        result.Top = rect.Top - y;
        result.Right = rect.Right + x;
        result.Bottom = rect.Bottom + y;
        return result;
    }
    /// <summary>
    /// The test is half-open: Left and Top are inside, while Right and Bottom are outside.
    /// </summary>
    public bool ContainsPoint(int x, int y) {
        return x >= this.Left && x < this.Right && y >= this.Top && y < this.Bottom;
    }
    /// <summary>
    /// All edges are compared inclusively, so a rectangle contains itself.
    /// </summary>
    public bool Contains(ref IntRectangle rc) {
        return rc.Left >= this.Left && rc.Right <= this.Right && rc.Top >= this.Top && rc.Bottom <= this.Bottom;
    }
    public bool Contains(IntRectangle rc) {
        return rc.Left >= this.Left && rc.Right <= this.Right && rc.Top >= this.Top && rc.Bottom <= this.Bottom;
    }
    /// <summary>
    /// Strict comparisons mean rectangles that only share an edge do not intersect, and a rectangle
    /// with no area intersects nothing.
    /// </summary>
    public bool IntersectsWith(ref IntRectangle rc) {
        return rc.Left < this.Right && this.Left < rc.Right && rc.Top < this.Bottom && this.Top < rc.Bottom;
    }
    public bool IntersectsWith(IntRectangle rc) {
        return rc.Left < this.Right && this.Left < rc.Right && rc.Top < this.Bottom && this.Top < rc.Bottom;
    }
    /// <summary>
    /// Clamps each edge on its own. For disjoint rectangles the edges end up crossed, so HasArea
    /// becomes false rather than the result being reset to Empty.
    /// </summary>
    public void IntersectWith(ref IntRectangle rc) {
        if(this.Left < rc.Left)
            this.Left = rc.Left;
        if(this.Right > rc.Right)
            this.Right = rc.Right;
        if(this.Top < rc.Top)
            this.Top = rc.Top;
        if(this.Bottom > rc.Bottom)
            this.Bottom = rc.Bottom;
    }
    public static void IntersectInto(out IntRectangle result, ref IntRectangle rc1, ref IntRectangle rc2) {
        int num = Math.Max(rc1.Left, rc2.Left);
        int num2 = Math.Min(rc1.Right, rc2.Right);
        int num3 = Math.Max(rc1.Top, rc2.Top);
        int num4 = Math.Min(rc1.Bottom, rc2.Bottom);
        // Only separated rectangles give Empty. Edge-sharing ones yield zero width at the shared
        // edge: Right 10 and Left 10 give num equal to num2, which is 10.
        if(num > num2 || num3 > num4) {
            result = IntRectangle.Empty;
            return;
        }
        result.Left = num;
        result.Top = num3;
        result.Right = num2;
        result.Bottom = num4;
    }
    public static IntRectangle Intersection(IntRectangle rc1, IntRectangle rc2) {
        int num = Math.Max(rc1.Left, rc2.Left);
        int num2 = Math.Min(rc1.Right, rc2.Right);
        int num3 = Math.Max(rc1.Top, rc2.Top);
        int num4 = Math.Min(rc1.Bottom, rc2.Bottom);
        if(num > num2 || num3 > num4) {
            return IntRectangle.Empty;
        }
        IntRectangle result = new IntRectangle();
        result.Left = num;
        result.Top = num3;
        result.Right = num2;
        result.Bottom = num4;
        return result;
    }
    /// <summary>
    /// Takes the bounding box of both rectangles, including ones without area. Edges (5, 5, 10, 10)
    /// combined with Empty stretch out to Left 0 and Top 0.
    /// </summary>
    public static void UnionInto(out IntRectangle result, ref IntRectangle rc1, ref IntRectangle rc2) {
        result.Left = Math.Min(rc1.Left, rc2.Left);
        result.Top = Math.Min(rc1.Top, rc2.Top);
        result.Right = Math.Max(rc1.Right, rc2.Right);
        result.Bottom = Math.Max(rc1.Bottom, rc2.Bottom);
    }
    public static IntRectangle Union(IntRectangle rc1, IntRectangle rc2) {
        return FromEdges(Math.Min(rc1.Left, rc2.Left), Math.Min(rc1.Top, rc2.Top), Math.Max(rc1.Right, rc2.Right), Math.Max(rc1.Bottom, rc2.Bottom));
    }
    /// <summary>
    /// HasArea rejects zero-width and inverted rectangles, while IsZero matches only all-zero
    /// edges, so (5, 5, 5, 5) has no area yet is not zero.
    /// </summary>
    public bool HasArea {
        get { return Left < Right && Top < Bottom; }
    }
    public bool IsZero {
        get { return Left == 0 && Top == 0 && Right == 0 && Bottom == 0; }
    }
    public override bool Equals(object other) {
        return other is IntRectangle && Equals((IntRectangle)other);
    }
    public bool IsSameAs(ref IntRectangle rc) {
        return rc.Left == this.Left && rc.Top == this.Top && rc.Right == this.Right && rc.Bottom == this.Bottom;
    }
    public bool Equals(IntRectangle rc) {
        return rc.Left == this.Left && rc.Top == this.Top && rc.Right == this.Right && rc.Bottom == this.Bottom;
    }
    /// <summary>
    /// Compares edges exactly, so rectangles with equal size but a different position are unequal.
    /// </summary>
    public static bool operator ==(IntRectangle left, IntRectangle right) {
        return left.Left == right.Left && left.Top == right.Top && left.Right == right.Right && left.Bottom == right.Bottom;
    }
    public static bool operator !=(IntRectangle left, IntRectangle right) {
        return left.Left != right.Left || left.Top != right.Top || left.Right != right.Right || left.Bottom != right.Bottom;
    }
    public override int GetHashCode() {
        // Folds each edge in turn with multiply-by-397 and XOR, so the order of the edges affects
        // the hash.
        return ((Left * 397 ^ Top) * 397 ^ Right) * 397 ^ Bottom;
    }
    /// <summary>
    /// Shows origin-plus-size form, not the edges, and formats with the current culture.
    /// </summary>
    public override string ToString() {
        return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Width:{2} Height:{3}", X, Y, Width, Height);
    }
    public static explicit operator System.Drawing.Rectangle(IntRectangle value) {
        return new Rectangle(value.Left, value.Top, value.Width, value.Height);
    }
    public static explicit operator IntRectangle(Rectangle rc) {
        return new IntRectangle(rc.X, rc.Y, rc.Width, rc.Height);
    }
    /// <summary>
    /// Replaces Right and Bottom with width and height in place. Until SizeToEdges is called,
    /// members such as Width and Contains read those sizes as edges. Left 10 and Right 15 become
    /// Right 5, and SizeToEdges restores 15.
    /// </summary>
    public void EdgesToSize() {
        this.Right -= Left;    // RIGHT -= LEFT
        this.Bottom -= Top;    // BOTTOM -= TOP
    }
    public void SizeToEdges() {
        this.Right += Left;    // RIGHT += LEFT
        this.Bottom += Top;    // BOTTOM += TOP
    }
}
