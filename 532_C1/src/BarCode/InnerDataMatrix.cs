/*
 * Holds the Data Matrix settings and runs conversion in a fixed order: base conversion, then
 * Encode, then PlaceModule. Any non-BarCodeException thrown while encoding is replaced by a new
 * BarCodeException, so callers see one exception type.
 */
namespace C1.BarCode
{
    abstract class InnerDataMatrix : InnerBarCodeBase
    {
        public const int QuietZone = 0;
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize
            = DataMatrixEcc200SymbolSize.SquareAuto;
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize
            = DataMatrixEcc000_140SymbolSize.Auto;
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode
            = DataMatrixEcc200EncodingMode.Auto;
        public DataMatrixEccMode EccMode
            = DataMatrixEccMode.ECC200;
        public bool StructuredAppend;
        public int StructureNumber;
        public byte FileIdentifier;
        public bool UseISOStandardPlacement;

        /// <summary>
        /// PlaceModule is reached only if Encode returns normally, because any exception leaves the
        /// method first.
        /// </summary>
        protected override void OnConvertCode()
        {
            base.OnConvertCode();

            try
            {
                Encode();
            }
            catch (BarCodeException ex)
            {
                throw ex;
            }
            catch
            {
                throw new BarCodeException();
            }
            PlaceModule();
        }

        /// <summary>
        /// Allocates eg with MaxCodeWords bytes, so overriding MaxCodeWords changes that buffer's
        /// size.
        /// </summary>
        protected virtual void Encode()
        {
            eg = new byte[this.MaxCodeWords];
        }
        public virtual int MaxCodeWords { get { return 4096; } }
        /// <summary>
        /// Does nothing by default, so overrides must supply the module placement.
        /// </summary>
        protected virtual void PlaceModule()
        {
        }
    }
}
