/*
 * Base for Data Matrix encoders, whose encoding runs in a fixed order: the base bar encoding, then
 * allocating a byte buffer sized by the overridable DataBufferSize, then a post-processing hook
 * that subclasses can override. Margins are set equally on all four sides.
 */
using C1.BarCode;

internal abstract class DataMatrixEncoderBase : BarCodeBase
{
    const int QuietZoneModules = 4;
    public bool IsEncodingEnabled;
    public int WordCount;
    public byte PadByte;
    public bool IsCompact;
    public const int EncodingModeNone = 0;
    public virtual int DataBufferSize
    {
        get {
            return 4096;
        }
    }
    protected override void EncodeBarData()
    {
        base.EncodeBarData();
        // A BarCodeException passes through unchanged, and any other failure during allocation
        // becomes a new BarCodeException, so PostProcessSymbol runs only after the buffer exists.
        try {
            AllocateBuffer();
        } catch (BarCodeException) {
            throw;
        } catch {
            throw new BarCodeException();
        }
        PostProcessSymbol();
    }
    protected virtual void AllocateBuffer()
    {
        nv = new byte[DataBufferSize];
    }
    protected virtual void PostProcessSymbol()
    {
    }
    protected override void ApplyMargins()
    {
        // Every side gets four times m, so m = 2 gives a margin of 8 on each side.
        double @do = m * 4d;
        p_a.Left = @do;
        p_a.Top = @do;
        p_a.Right = @do;
        p_a.Bottom = @do;
    }

    public DataMatrixEcc200SymbolSize SymbolSize2 = DataMatrixEcc200SymbolSize.SquareAuto;
    public DataMatrixEcc000_140SymbolSize Ecc000To140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
    public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
    public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;
}
