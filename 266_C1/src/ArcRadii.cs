/*
 * Holds a float width/height pair whose packed sequential layout is exactly two consecutive
 * floats. It offers component-wise add, subtract and scale, both as new values and in place. It
 * converts to and from SizeF, FloatPoint and BitmapProperties. Equality treats components within
 * 1e-06 of each other as the same.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Security;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct ArcRadii : IEquatable<ArcRadii> {
    /// <summary>
    /// Two 4-byte floats with Pack = 4 and no padding.
    /// </summary>
    public const int SizeInBytes = 8;
    public static readonly ArcRadii Zero = default(ArcRadii);
    public static readonly ArcRadii Infinity = new ArcRadii(float.PositiveInfinity, float.PositiveInfinity);
    public float Width;
    public float Height;
    public ArcRadii(float width, float height) {
        this.Width = width;
        this.Height = height;
    }
    public ArcRadii(SizeF size) {
        this.Width = size.Width;
        this.Height = size.Height;
    }
    public SizeF ToSizeF() {
        return new SizeF(this.Width, this.Height);
    }
    /// <summary>
    /// The casts truncate toward zero, so 2.9 becomes 2 and -2.9 becomes -2. ToRoundedSize uses
    /// Math.Round, whose default rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    public BitmapProperties ToSize() {
        return new BitmapProperties((int)Width, (int)Height);
    }
    public BitmapProperties ToRoundedSize() {
        return new BitmapProperties((int)Math.Round(Width), (int)Math.Round(Height));
    }
    public static ArcRadii Add(ArcRadii left, ArcRadii right) {
        return new ArcRadii(left.Width + right.Width, left.Height + right.Height);
    }
    public static ArcRadii Subtract(ArcRadii left, ArcRadii right) {
        return new ArcRadii(left.Width - right.Width, left.Height - right.Height);
    }
    public static ArcRadii Scale(ArcRadii value, float factor) {
        return new ArcRadii(value.Width * factor, value.Height * factor);
    }
    /// <summary>
    /// Mutates this struct, so calling it on a copy, such as a value read from a property, leaves
    /// the original unchanged.
    /// </summary>
    public void ScaleInPlace(float factor) {
        this.Width *= factor;
        this.Height *= factor;
    }
    public static ArcRadii ScaleXY(ArcRadii value, float factorX, float factorY) {
        return new ArcRadii(value.Width * factorX, value.Height * factorY);
    }
    public void ScaleInPlaceXY(float factorX, float factorY) {
        this.Width *= factorX;
        this.Height *= factorY;
    }
    /// <summary>
    /// Uses the same 1e-06 tolerance as Equals, so (5e-07, 0) counts as zero.
    /// </summary>
    public bool IsZero {
        get { return Math.Abs(Width) < 1e-06f && Math.Abs(Height) < 1e-06f; }
    }
    /// <summary>
    /// Components match when they differ by less than 1e-06, so (1, 2) equals (1.0000005, 2). A NaN
    /// component never matches, since the comparison with NaN is false.
    /// </summary>
    public bool Equals(ArcRadii other) {
        return Math.Abs(other.Width - Width) < 1e-06f && Math.Abs(other.Height - Height) < 1e-06f;
    }
    public override bool Equals(object other) {
        return other is ArcRadii && Equals((ArcRadii)other);
    }
    public static bool operator ==(ArcRadii left, ArcRadii right) {
        return Math.Abs(left.Width - right.Width) < 1e-06f &&
            Math.Abs(left.Height - right.Height) < 1e-06f;
    }
    public static bool operator !=(ArcRadii left, ArcRadii right) {
        return Math.Abs(left.Width - right.Width) > 1e-06f ||
            Math.Abs(left.Height - right.Height) > 1e-06f;
    }
    /// <summary>
    /// The width hash is multiplied by 397 before the XOR, so (1, 2) and (2, 1) usually hash
    /// differently.
    /// </summary>
    public override int GetHashCode() {
        return Width.GetHashCode() * 397 ^ Height.GetHashCode();
    }
    /// <summary>
    /// Uses the current culture, so the decimal separator in the output depends on the thread's
    /// culture.
    /// </summary>
    public override string ToString() {
        return string.Format(CultureInfo.CurrentCulture, "({0}, {1})", Width, Height);
    }
    public static explicit operator System.Drawing.SizeF(ArcRadii value) {
        return new SizeF(value.Width, value.Height);
    }
    public static explicit operator ArcRadii(SizeF sz) {
        return new ArcRadii(sz.Width, sz.Height);
    }
    /// <summary>
    /// Width maps to X and Height to Y, and the reverse cast maps them back.
    /// </summary>
    public static explicit operator FloatPoint(ArcRadii value) {
        return new FloatPoint(value.Width, value.Height);
    }
    public static explicit operator ArcRadii(FloatPoint v) {
        return new ArcRadii(v.X, v.Y);
    }
}
