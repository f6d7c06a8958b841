/*
 * Holds Data Matrix symbol settings and runs conversion in a fixed order: base conversion, then
 * Encode, then PlaceModule. Any failure in Encode reaches callers as a BarCodeException, and
 * PlaceModule runs only when encoding succeeds.
 */
namespace C1.BarCode
{
    internal abstract class InnerDataMatrix : InnerBarCodeBase
    {
        public const int QuietZone = 0;

        public DataMatrixEcc200SymbolSize Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;

        public bool StructuredAppend;
        public int StructureNumber;
        public byte FileIdentifier;
        public bool UseISOStandardPlacement;

        /// <summary>
        /// Sets the length of the array Encode allocates; 4096 unless a subclass overrides it.
        /// </summary>
        public virtual int MaxCodeWords => 4096;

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

        protected virtual void Encode()
        {
            fp = new byte[MaxCodeWords];
        }

        /// <summary>
        /// Does nothing here; subclasses supply the placement.
        /// </summary>
        protected virtual void PlaceModule()
        {
        }
    }
}
