/*
 * Renders text through a composite encoder as rows of modules. PrepareData normalises the value
 * and encodes it, and GetRenderSize derives the module size and total height from the encoder's
 * row count. DrawBars walks the encoder's boolean matrix and draws a bar for each set cell.
 */
using System;
using System.Text;
using System.Drawing;
using C1.BarCode;

internal class TextBarCode : BarCodeBase
{
    private readonly CompositeEncoder _drawing;

    public TextBarCode( int symbolType )
    {
        _drawing = new CompositeEncoder();
        _drawing.SymbolType = symbolType;
        _drawing.TextEncoding = base.TextEncoding;
    }

    #region Properties
    public override Encoding TextEncoding
    {
        get { return base.TextEncoding; }
        set
        {
            base.TextEncoding = value;
            _drawing.TextEncoding = base.TextEncoding;
        }
    }
    public override bool UsesTextOnly
    {
        get { return true; }
    }
    #endregion Properties

    #region MethodOverrides

    protected override string NormalizeText( string text )
    {
        // Carriage returns are dropped and line feeds become U+2000, so a, CR, LF, b reaches the
        // encoder as a, U+2000, b.
        if( !string.IsNullOrEmpty( text ) )
            return text.Replace( "\r", "" ).Replace('\n', CheckDigitCalculator.EnQuad);//required.
        return text;
    }

    protected override void PrepareData()
    {
        base.PrepareData();
        // Encoding must happen before GetRenderSize or DrawBars, which read the encoder's rows.
        _drawing.Data = NormalizeText( Value );
        _drawing.Encode();
    }
    protected override void Unsupported()
    {
        throw new NotSupportedException();
    }
    protected override C1.Win.Interop.Size GetRenderSize()
    {
        int modules = _drawing.RowCount * 2;
        CalculatedModuleSize = ModuleSize;
        // A MaximumWidth of -1 means no limit, and the result is clamped to at least 1. With 10
        // rows, module 3 and no limit, length is 60, and Size becomes 60 if it was -1 or smaller;
        // it never shrinks.
        if( MaximumWidth != -1 )
        {
            CalculatedModuleSize = CalculatedModuleSize * MaximumHeight / MaximumWidth;
        }
        if( CalculatedModuleSize < 1 )
            CalculatedModuleSize = 1;
        double length = CalculatedModuleSize * modules;
        // if too small, stretch it out
        if(Size == -1)
            Size = length;
        if( Size < length )
        {
            Size = length;
        }
        // only return the length we need
        return new C1.Win.Interop.Size(0, (int)Size);
    }

    protected override void DrawBars( IDrawingDevice device, Color color )
    {
        double x = 0;
        double y = 0;

        double modWidth = CalcWidth( ModuleSize * 2 );

        // loop through each array position (vert. and horiz. lines)
        bool[,] pixels = _drawing.BuildModuleMatrix();
        // horizontal lines
        for( int h = 0; h < _drawing.RowCount; h++ )
        {
            // Each row starts one module in from x. Each set cell draws a bar one module wide and
            // modWidth tall.
            double pos = x + CalcWidth( ModuleSize );
            for( int w = _drawing.GetModulesPerRow(), g = 0; g < w; g++ )
            {
                if( pixels[h, g] )
                    DrawBar( device, color, pos, y, pos + CalcWidth( ModuleSize ), y + modWidth );
                pos += CalcWidth( ModuleSize );
            }
            y += CalcWidth( modWidth );
        }
    }
    #endregion MethodOverrides
}
