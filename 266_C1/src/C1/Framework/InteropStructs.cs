using System;

// The plain data types of the Direct2D geometry interop that InternalTypes.cs declares
// (points, matrix, color, rectangle, sizes, HRESULT, the shadow attribute of its callback
// interfaces). Written from their uses in InternalTypes.cs and ArcRadii.cs.

internal struct GridCell2
{
    public float X;
    public float Y;

    public GridCell2(float x, float y)
    {
        X = x;
        Y = y;
    }
}

internal struct FloatPoint
{
    public float X;
    public float Y;

    public FloatPoint(float x, float y)
    {
        X = x;
        Y = y;
    }
}

internal struct BitmapProperties
{
    public int Width;
    public int Height;

    public BitmapProperties(int width, int height)
    {
        Width = width;
        Height = height;
    }
}

internal struct Matrix3x2
{
    public float M11, M12, M21, M22, M31, M32;
}

internal struct BrushColor
{
    public float R, G, B, A;
}

internal struct IconBounds
{
    public float Left, Top, Right, Bottom;
}

internal enum ComResult
{
    Ok = 0,
    False = 1,
    NoInterface = unchecked((int)0x80004002),
    Fail = unchecked((int)0x80004005)
}

/// <summary>
/// Names the managed class that stands for a COM callback interface when it is handed to native code.
/// </summary>
[AttributeUsage(AttributeTargets.Interface)]
internal sealed class ShadowAttribute : Attribute
{
    public ShadowAttribute(Type type)
    {
        Type = type;
    }

    public Type Type { get; }
}

internal class LicenseManagerShadow
{
}

internal class LicenseReaderShadow
{
}
