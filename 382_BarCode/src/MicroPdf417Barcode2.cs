/*
 * Lays out and draws a MicroPDF417 symbol on top of BarCodeBase. m_t copies the public settings
 * into the encoder and runs m_ac. m_ak, m_al and m_am then read the encoder's row count aq, its
 * column count m_l() and its module matrix m_a(), so they depend on that encoding having run. m_ak
 * sets the module width m, m_al turns it into canvas size and row height, and m_am paints one
 * rectangle per set module.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.BarCode;

#region BarCode_MicroPDF417

internal class MicroPdf417Barcode2 : BarCodeBase
{
    private MicroPdf417Encoder2 encoder;

    private double rowHeight;

    public MicroPDF417SymbolVersion SymbolVersion;

    public MicroPDF417SymbolCompactionMode CompactionMode;

    public int SegmentCount = 0;

    public int ColumnCount = 0;

    public int ErrorCorrectionLevel;

    public MicroPdf417Encoder2.CodeSet Mode;

    public string Data = string.Empty;

    public MicroPdf417Barcode2()
        : base()
    {
        this.encoder = new MicroPdf417Encoder2();
        this.encoder.p_a = base.Encoding;
    }

    internal int GetRowCount()
    {
        return this.encoder.aq;
    }

    private double GetTotalColumns()
    {
        // Two more than the encoder's module columns; m_al subtracts the two again for the canvas
        // width.
        return this.encoder.m_l() + 2;
    }

    protected override void m_ak()
    {
        double width2 = this.GetTotalColumns();

        this.m = 191;
        if (this.q != -1)
        {
            m_r();
        }

        double num;

        double maxWidth = this.v.Width;
        if (maxWidth < 0)
        {
            maxWidth = 0;
        }
        if (this.v.Width != -1)
        {
            // This equals maxWidth / width2, so 9000 across 45 columns gives 200.
            num = maxWidth * 10 / width2 / 10;
        }
        else
        {
            num = this.m;
        }

        // Floors the width at m, which is 191 unless m_r changed it, so 9000 over 50 columns (180)
        // still yields 191.
        if (num < this.m)
        {
            num = this.m;
        }
        this.m = num;
    }

    protected override C1.Win.Interop.Size m_al()
    {
        double num;
        double width = this.GetTotalColumns();
        this.j = (width - 2) * this.m;
        double canvaswidth = this.j;
        this.k = this.m;
        if (this.q != -1)
        {
            // The row unit is scaled by r/q only when q is set, then clamped below to 1.
            this.k = this.k * this.r / this.q;
        }

        if (this.k < 1)
        {
            this.k = 1;
        }

        this.rowHeight = this.m_f(this.k * 2f);
        // Each row is twice k high, so 10 rows at k = 191 give a height of 3820.
        num = this.encoder.aq * this.k * 2;

        return new C1.Win.Interop.Size((int)canvaswidth, (int)num);
    }

    protected override void m_am(IDrawingDevice h, Color i)
    {
        int height = this.x.Height;
        double num = 0;
        double num5 = 0;

        bool[,] flag = this.encoder.m_a();
        for (int j = 0; j < this.encoder.aq; j++)
        {
            double num2 = num;
            // x advances by one module width for every column, set or not, so later modules keep
            // their positions.
            for (int k = 0, num3 = this.encoder.m_l(); k < num3; k++)
            {
                if (flag[j, k])
                {
                    this.m_h(h, i, num2, num5, num2 + this.m_f(this.m), num5 + this.rowHeight);
                }
                num2 += this.m_f(this.m);
            }
            num5 += this.rowHeight;
        }
    }

    protected override void m_t()
    {
        base.m_t();
        this.encoder.av = this.ColumnCount;
        this.encoder.au = this.SegmentCount;
        this.encoder.aw = this.ErrorCorrectionLevel;
        this.encoder.ax = this.Data;
        this.encoder.ay = MicroPdf417Encoder2.CodeSet.a;
        this.encoder.@as = this.SymbolVersion;
        this.encoder.at = this.CompactionMode;
        this.encoder.p_a = base.Encoding;
        // The text is normalized by m_n before encoding.
        this.encoder.p_b = m_n(p_e);
        this.encoder.m_ac();
    }

    protected override string m_n(string a)
    {
        if (string.IsNullOrEmpty(a))
        {
            return a;
        }
        else
        {
            // Carriage returns are dropped and each line feed becomes U+2000; null or empty text
            // is returned unchanged.
            return a.Replace("\r", "").Replace('\n', '\u2000');
        }
    }

    public override bool UsesFixedRatio
    {
        get
        {
            return true;
        }
    }

    public override Encoding Encoding
    {
        get
        {
            return base.Encoding;
        }
        set
        {
            base.Encoding = value;
            // Keeps the encoder's encoding in step with the base, as the constructor also does.
            this.encoder.p_a = base.Encoding;
        }
    }
}

#endregion BarCode_MicroPDF417
