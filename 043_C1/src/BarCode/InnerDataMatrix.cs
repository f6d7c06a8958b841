/*
 * Data Matrix symbol settings are held for a subclass's encoder. Conversion runs the base
 * conversion first, then Encode, then PlaceModule. Any failure in Encode that is not a
 * BarCodeException becomes a new BarCodeException.
 */
namespace C1.BarCode
{
	internal abstract class InnerDataMatrix : InnerBarCodeBase
	{
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;

        public virtual int MaxCodeWords
		{
			get {return 4096;}
		}
		public bool StructuredAppend;
		public int StructureNumber;
		public byte FileIdentifier;

		//ECC 200 0 - 140 Constant
		public const int QuietZone = 0;

		public bool UseISOStandardPlacement;

		protected override void OnConvertCode()
		{
			base.OnConvertCode ();
			try
			{
				Encode();
			}
			catch(BarCodeException ex)
			{
				throw ex;
			}
			catch
			{
				throw new BarCodeException();
			}

            // Runs only when Encode returns without an exception.
            PlaceModule();
        }

        protected virtual void Encode()
		{
			// The buffer length follows MaxCodeWords, which is 4096 unless a subclass overrides
			// it.
			hg = new byte[MaxCodeWords];
        }

        protected virtual void PlaceModule()
		{
		}
    }
}
