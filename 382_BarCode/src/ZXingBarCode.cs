// Written for 382_BarCode: the engine BarEngine uses for the symbologies none of this part's own engines encodes
// (Code 39, Code 93, Code 128 and GS1-128, EAN-8/13, UPC-A/E, Interleaved 2 of 5, Codabar, MSI, QR Code, PDF417).
// ZXing.Net's writer encodes the value into its module pattern (one row for a linear symbol, a matrix of rows for
// a 2D one); this engine lays the modules out at the module size and draws each run of dark modules through the
// same device path as the other engines (BarCodeBase.m_h). A value the symbology cannot carry is refused with a
// BarCodeException.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.BarCode;
using ZXing;
using ZXing.Common;

internal class ZXingBarCode : BarCodeBase
{
    private readonly BarcodeFormat _format;
    private readonly IDictionary<EncodeHintType, object> _hints;
    private BitMatrix _matrix;

    public ZXingBarCode(BarcodeFormat format, IDictionary<EncodeHintType, object> hints)
    {
        _format = format;
        _hints = hints ?? new Dictionary<EncodeHintType, object>();
        // the quiet zone is the caller's: the writer adds none
        _hints[EncodeHintType.MARGIN] = 0;
    }

    /// <summary>A linear symbol: one row of bars whose height is free.</summary>
    public bool IsLinear
    {
        get { return _format != BarcodeFormat.QR_CODE && _format != BarcodeFormat.PDF_417; }
    }

    /// <summary>The modules across and down the symbol (1 down for a linear one).</summary>
    public int ModuleColumns { get { return _matrix == null ? 0 : _matrix.Width; } }
    public int ModuleRows { get { return _matrix == null ? 0 : (IsLinear ? 1 : _matrix.Height); } }

    /// <summary>Whether the module at column x, row y is dark.</summary>
    public bool this[int x, int y] { get { return _matrix[x, y]; } }

    protected override void EncodeBarData()
    {
        base.EncodeBarData();
        try
        {
            _matrix = new MultiFormatWriter().encode(Value, _format, 0, 0, _hints);
        }
        catch (Exception ex) when (ex is ArgumentException || ex is WriterException || ex is InvalidOperationException
            || ex is IndexOutOfRangeException)
        {
            throw new BarCodeException(string.Format("The text \"{0}\" cannot be encoded as {1}: {2}", Value, _format, ex.Message), ex);
        }
    }

    protected override void CalculateLayout()
    {
        base.CalculateLayout();
        // one device unit a module, or 250 um at the resolution q; a wanted width widens it
        m = 1;
        if (q != -1)
        {
            m = 250;
            m_r();
        }
        if (v.Width > 0 && ModuleColumns > 0)
            m = Math.Max(m, v.Width / ModuleColumns);
        k = m;
        if (q != -1 && r != -1)
            k = Math.Max(1, m * r / q);
    }

    protected override C1.Win.Interop.Size CalculateSize()
    {
        j = ModuleColumns * m;
        if (IsLinear)
            p = v.Height > 0 ? v.Height : k * 33;
        else
            p = ModuleRows * k;
        return new C1.Win.Interop.Size(j, p);
    }

    protected override void DrawBars(IDrawingDevice device, Color color)
    {
        int rows = ModuleRows;
        for (int y = 0; y < rows; y++)
        {
            double top = IsLinear ? 0 : y * k;
            double bottom = IsLinear ? p : top + k;
            int x = 0;
            while (x < ModuleColumns)
            {
                if (!_matrix[x, y])
                {
                    x++;
                    continue;
                }
                int start = x;
                while (x < ModuleColumns && _matrix[x, y])
                    x++;
                m_h(device, color, start * m, top, x * m, bottom);
            }
        }
    }
}
