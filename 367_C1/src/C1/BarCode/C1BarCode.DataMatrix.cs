namespace C1.BarCode
{
  internal abstract class InnerDataMatrix
    : InnerBarCodeBase
  {
    //
    // Summary:
    //     Specifies the encoding mode in data matrix barcode.
    public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;

    //
    // Summary:
    //     Specifies whether to use structured append.
    public bool StructuredAppend = false;

    //
    // Summary:
    //     Gets the number of this symbol within the structured append. Valid values are
    //     0 to 15.
    public int StructureNumber = 0;

    //
    // Summary:
    //     Gets a value indicating the identifier for the structured group
    //     this symbol is part of.
    public byte FileIdentifier;

    //
    // Summary:
    //     Indicates whether the ISO standard placement is to be used for the data matrix barcode.
    public bool UseISOStandardPlacement = false;

    //
    // Summary:
    //     Gets or sets the error correction code and encoding format for the data matrix
    //     barcode.
    public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;

    public const int QuietZone = 0;

    public virtual int MaxCodeWords => 4096;


    //
    // Summary:
    //     Gets or sets the symbol size of ECC000-140 data matrix barcode.
    public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
    //
    // Summary:
    //     Gets or sets the symbol size for the ECC200 style of data matrix barcode.
    public DataMatrixEcc200SymbolSize Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;

    /// <summary>
    /// Runs the base conversion, then encoding, then cell placement; placement runs only when
    /// encoding succeeds.
    /// </summary>
    protected override void OnConvertCode()
    {
      base.OnConvertCode();
      try
      {
        Encode();
      }
      catch (BarCodeException e)
      {
        // Barcode errors from encoding pass to the caller as they are.
        throw e;
      }
      catch
      {
        // Any other encoding failure is replaced by a plain barcode error without the original
        // exception attached.
        throw new BarCodeException();
      }
      // This sits outside the try block, so placement failures reach the caller unconverted.
      PlaceModule();
    }

    /// <summary>
    /// Overrides that skip this base call must allocate ht themselves; its size follows
    /// MaxCodeWords.
    /// </summary>
    protected virtual void Encode() => ht = new byte[MaxCodeWords];
    protected virtual void PlaceModule()

    {
    }
  }
}
