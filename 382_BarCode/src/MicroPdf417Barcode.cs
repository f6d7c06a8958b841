using System;
using System.Drawing;
using C1.BarCode;

/// <summary>
/// Draws a symbol from the bits built by the encoder; decoding is not supported.
/// </summary>
internal class MicroPdf417Barcode : BarCodeBase
{
    #region Constructor

    private readonly MicroPdf417Encoder _Encoder;

    /// <summary>
    /// Create the barcode together with its encoder.
    /// </summary>
    /// <param name="version">Specifies the symbol version used by the encoder.</param>
    public MicroPdf417Barcode(int version)
    {
        _Encoder = new MicroPdf417Encoder();
        _Encoder.SymbolVersion = version;
        // The encoder needs the character set before any value is assigned, because the Value
        // setter converts text to bytes with it.
        _Encoder.p_a = Encoding;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Get or set the encoding value.
    /// </summary>
    /// <remarks>Setting the value also updates the character set of the encoder.</remarks>
    public override System.Text.Encoding Encoding
    {
        get
        {
            return base.Encoding;
        }
        set
        {
            base.Encoding = value;
            // Kept in step with the base class so bytes built later use the new character set.
            _Encoder.p_a = Encoding;
        }
    }

    /// <summary>
    /// Indicates that this barcode is supported.
    /// </summary>
    public override bool IsSupported
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Get string suitable for encoding.
    /// </summary>
    /// <param name="value">Data for encoding.</param>
    /// <returns>Data for encoding, with carriage returns removed and line feeds replaced with Unicode(0x2000).</returns>
    protected override string CleanValue(string value)
    {
        return string.IsNullOrEmpty(value) ? value : value.Replace("\r", "").Replace('\n', '\u2000');
    }

    /// <summary>
    /// Prepare for barcode encoding.
    /// </summary>
    protected override void Prepare()
    {
        p_b = true;
        base.Prepare();

        this._Encoder.Value = CleanValue(p_e);
        // The encoder reads its code set during Build, so it is set just before building.
        this._Encoder.ay = MicroPdf417Encoder2.CodeSet.b;
        this._Encoder.Build();
    }

    /// <summary>
    /// Not supported by this barcode.
    /// </summary>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    protected override void Parse()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Calculate symbol size.
    /// </summary>
    /// <returns>The actual symbol size.</returns>
    protected override C1.Win.Interop.Size GetSymbolSize()
    {
        // Each encoder row is drawn two module widths tall, which is why the row count is doubled.
        var symbolWidth = _Encoder.RowCount * 2;

        // The module width is scaled by the ratio of r to q, unless q is -1, and never drops below
        // one unit.
        this.k = this.m;
        if (this.q != -1)
        {
            this.k = this.k * this.r / this.q;
        }

        if (this.k < 1d)
        {
            this.k = 1d;
        }

        var height = this.k * symbolWidth;
        if (this.p == -1d)
        {
            this.p = height;
        }

        // A height already set is kept unless it is below the minimum the rows need.
        if (this.p < height)
        {
            this.p = height;
        }

        return new C1.Win.Interop.Size(0, (int)this.p);
    }

    /// <summary>
    /// Draw barcode to the device.
    /// </summary>
    /// <param name="device">Device on which the barcode is drawn.</param>
    /// <param name="color">Foreground color for barcode.</param>
    protected override void DrawModules(IDrawingDevice device, Color color)
    {
        // Each row is drawn as a band two module widths tall, matching the height reported by
        // GetSymbolSize.
        var squareSize = m_f(this.k * 2d);
        double left = 0;
        double top = 0;

        var data = _Encoder.m_a();
        for (var row = 0; row < _Encoder.RowCount; row++)
        {
            var x = left + m_f(this.m);
            var symbolHeight = _Encoder.m_l();
            for (var column = 0; column < symbolHeight; column++)
            {
                if (data[row, column])
                {
                    // Only dark modules are painted; light modules are left as background.
                    m_h(device, color, x, top, x + m_f(this.m), top + squareSize);
                }
                x += m_f(this.m);
            }

            top += squareSize;
        }
    }

    #endregion
}
