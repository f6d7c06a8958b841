// Written for 382_BarCode from its callers (DataBarBase, DataMatrixEncoderBase and the other engines
// of this part): the base of the bar code engines, under the member names those engines use. No part
// holds it; 552_C1's InnerBarCodeBase is the same engine for XAML and shows the order of the work.
// Value is turned into the bytes h; Measure encodes them into nv, works out the module size and the
// symbol size; Render draws the bars at a location.
using System;
using System.Drawing;
using System.Text;
using C1.BarCode;
using C1.Win.Interop;

internal abstract class BarCodeBase
{
    private string _value = string.Empty;
    private Encoding _encoding = Encoding.UTF8;
    private bool _converted;
    private C1.Win.Interop.Point _offset;

    /// <summary>The bytes of the value to encode.</summary>
    protected byte[] h;
    /// <summary>The encoded bars, each entry a width in modules (or the codewords of a 2D symbol).</summary>
    protected byte[] nv;
    /// <summary>The module width; the engines set their minimum and widen it to the clip size.</summary>
    protected double m;
    /// <summary>The module height.</summary>
    protected double k;
    /// <summary>The width of the bars.</summary>
    protected double j;
    /// <summary>The bar height; -1 lets the engine choose it.</summary>
    protected double p = -1;
    /// <summary>Horizontal and vertical resolution; -1 leaves the module size in device units.</summary>
    public int q = -1;
    public int r = -1;
    /// <summary>The size the symbol should fill; -1 for a side that is free.</summary>
    public C1.Win.Interop.Size v = new C1.Win.Interop.Size(-1, -1);
    /// <summary>The symbol size worked out by CalculateSize.</summary>
    protected C1.Win.Interop.Size x;
    /// <summary>The GS1 composite part linked to the symbol; 0 for none.</summary>
    public int ae;
    /// <summary>Set when the symbol carries a link to a composite part.</summary>
    protected bool p_b;
    /// <summary>The quiet zone around the symbol.</summary>
    protected QuietZone p_a = new QuietZone();
    /// <summary>Percent of the module width a bar takes.</summary>
    public int BarRatio = 100;

    public virtual Encoding Encoding
    {
        get { return _encoding; }
        set { _encoding = value ?? Encoding.UTF8; }
    }

    public string Value
    {
        get { return _value; }
        set
        {
            _value = value;
            _converted = false;
            if (value != null)
                h = m_a(value, Encoding);
        }
    }

    /// <summary>The text printed under the bars.</summary>
    public virtual string DisplayText
    {
        get { return _value; }
    }

    /// <summary>
    /// Converts the text to bytes; a character from U+2000 to U+200F is a function mark and becomes
    /// the one byte 0xF0 to 0xFF.
    /// </summary>
    internal static byte[] m_a(string str, Encoding encoding)
    {
        var bytes = new System.Collections.Generic.List<byte>();
        int start = 0;
        for (int i = 0; i <= str.Length; i++)
        {
            if (i == str.Length || (str[i] >= 0x2000 && str[i] <= 0x200f))
            {
                if (i > start)
                    bytes.AddRange(encoding.GetBytes(str.Substring(start, i - start)));
                if (i < str.Length)
                    bytes.Add((byte)(str[i] - 0x1F10));
                start = i + 1;
            }
        }
        return bytes.ToArray();
    }

    /// <summary>Encodes the value once after each change of it.</summary>
    public void ConvertCode()
    {
        if (_converted)
            return;
        EncodeBarData();
        _converted = true;
    }

    /// <summary>Encodes the value and gives the size of the symbol with its quiet zone.</summary>
    public C1.Win.Interop.Size Measure()
    {
        ConvertCode();
        CalculateLayout();
        x = CalculateSize();
        return new C1.Win.Interop.Size(x.Width + p_a.Left + p_a.Right, x.Height + p_a.Top + p_a.Bottom);
    }

    /// <summary>Draws the symbol with its top left corner (quiet zone included) at location.</summary>
    public void Render(IDrawingDevice device, Color color, C1.Win.Interop.Point location)
    {
        Measure();
        _offset = new C1.Win.Interop.Point(location.X + p_a.Left, location.Y + p_a.Top);
        DrawBars(device, color);
    }

    protected virtual void EncodeBarData()
    {
        if (h == null || h.Length == 0)
            throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
        if (ae != 0)
            p_b = true;
    }

    /// <summary>Works out the module size; the base sets the quiet zone.</summary>
    protected virtual void CalculateLayout()
    {
        ApplyMargins();
    }

    protected virtual void ApplyMargins()
    {
    }

    protected abstract C1.Win.Interop.Size CalculateSize();

    protected abstract void DrawBars(IDrawingDevice device, Color color);

    /// <summary>Turns the module width m from micrometres into pixels at resolution q.</summary>
    protected void m_r()
    {
        m = m * q / 25400.0;
        if (m < 1)
            m = 1;
    }

    /// <summary>The width of a bar of val, after BarRatio.</summary>
    protected double m_f(double val)
    {
        if (val == 0)
            return 1;
        return val * BarRatio / 100.0;
    }

    /// <summary>Fills the bar from (x1, y1) to (x2, y2).</summary>
    protected void m_h(IDrawingDevice device, Color color, double x1, double y1, double x2, double y2)
    {
        if (x2 < x1)
        {
            double t = x1;
            x1 = x2;
            x2 = t;
        }
        device.FillRectangle(new Rect(x1 + _offset.X, y1 + _offset.Y, x2 - x1, y2 - y1));
    }

    /// <summary>
    /// Draws a bar of the separator of a composite symbol, leaving out the modules that lie in the
    /// leftOffset modules at the left or the rightOffset modules at the right of moduleCount.
    /// </summary>
    protected void m_g(IDrawingDevice device, Color color, double x1, double y1, double x2, double y2, int moduleCount, int moduleIndex, int module, int leftOffset, int rightOffset)
    {
        int rightIndex = moduleCount - rightOffset - 1;
        int target = moduleIndex + module - 1;
        if (target < leftOffset || moduleIndex > rightIndex)
            return;
        if (moduleIndex < leftOffset)
            x1 += m * (leftOffset - moduleIndex);
        if (target > rightIndex)
            x2 -= m * (target - rightIndex);
        m_h(device, color, x1, y1, x2, y2);
    }
}
