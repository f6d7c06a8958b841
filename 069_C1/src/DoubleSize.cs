/*
 * A value type holding a width and a height as doubles. It can be built from ints, floats, another
 * DoubleSize or the System.Drawing size types, and converts back to Size, SizeF and PointD through
 * paired get and set methods.
 */
using System;
using System.Drawing;

internal struct DoubleSize
{
    private double width;

    private double height;

    public static DoubleSize Empty()
    {
        return new DoubleSize(0, 0);
    }

    public DoubleSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public DoubleSize(float width, float height)
    {
        this.width = width;
        this.height = height;
    }

    public DoubleSize(double width, double height)
    {
        this.width = width;
        this.height = height;
    }

    public DoubleSize(Size size)
    {
        width = size.Width;
        height = size.Height;
    }

    public DoubleSize(SizeF size)
    {
        width = size.Width;
        height = size.Height;
    }

    public DoubleSize(DoubleSize size)
    {
        width = size.width;
        height = size.height;
    }

    public double Width()
    {
        return width;
    }

    public void Width(double value)
    {
        width = value;
    }

    public double Height()
    {
        return height;
    }

    public void Height(double value)
    {
        height = value;
    }

    /// <summary>
    /// Only exactly zero in both dimensions counts as empty, which is the value DoubleSize.Empty()
    /// builds.
    /// </summary>
    public bool IsEmpty()
    {
        return width == 0 && height == 0;
    }

    public Size ToSize()
    {
        // Adding 0.5 before the int cast rounds halves upward for non-negative values, e.g. 2.5
        // becomes 3 and 2.4 becomes 2.
        return new Size((int)(width + 0.5), (int)(height + 0.5));
    }

    public SizeF ToSizeF()
    {
        return new SizeF((float)width, (float)height);
    }

    /// <summary>
    /// Width becomes X and height becomes Y.
    /// </summary>
    public PointD ToPoint()
    {
        return new PointD(width, height);
    }

    public bool Equals(DoubleSize other)
    {
        // Both dimensions are compared exactly, with no tolerance.
        return width == other.width && height == other.height;
    }

    public new bool Equals(object obj)
    {
        return obj is DoubleSize && this.Equals((DoubleSize)obj);
    }
}
