namespace C1.BarCode
{
    //------------------------------------------------------
    // Data Matrix
    //------------------------------------------------------

    /// <summary>Represents the base class from which all concrete DataMatrix implementations must derive.</summary>
    internal abstract class InnerDataMatrix : InnerBarCodeBase
    {
        /// <summary>Specifies whether to make structured append codewords.</summary>
        public bool StructuredAppend;

        /// <summary>Specifies the position of the symbol within a structured append sequence.</summary>
        public int StructureNumber;
        
        /// <summary>Maximum number of codewords
        /// (a total number of data codewords 
        /// and error correction codewords).</summary>

        public virtual int MaxCodeWords { get { return 4096; } }

        /// <summary>Specifies the symbol size (ECC 200 only).</summary>
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto; 

        /// <summary>Specifies the symbol size (ECC 000 - 140 only).</summary>
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;

        /// <summary>Specifies the encoding of the first part of input stream (ECC 200 only).</summary>
        /// <remarks>
        /// <para>To start the stream with an ASCII codeword, specify Auto.</para>
        /// <para>To start the stream with, for example, a C40 codeword, 
        ///       specify C40.</para>
        /// </remarks>
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;

        /// <summary>Specifies the error checking and correction scheme.</summary>
        public DataMatrixEccMode EccMode = DataMatrixEccMode.ECC200;

        /// <summary>Specifies the quiet zone of the Data Matrix.</summary>
        public const int QuietZone = 0;

        /// <summary>Specifies the file identifier that indicates separate parts of the same file group.</summary>
        public byte FileIdentifier;

        /// <summary>Specifies whether to place modules according to the ISO standard.</summary>
        public bool UseISOStandardPlacement;

        #region EVENTHANDLER

        protected override void OnConvertCode()
        {
            // The base conversion runs first, before any encoding of this symbol starts.
            base.OnConvertCode();
           
            try 
            {
                this.Encode();
            }
            catch (BarCodeException e) 
            {
                throw e;
            }
            catch 
            {
                // Any exception other than BarCodeException is replaced by a plain
                // BarCodeException, so callers only ever see barcode errors from the encoding
                // step.
                throw new BarCodeException();
            }

            // Runs only after Encode has returned normally, and sits outside the try, so
            // exceptions from module placement propagate without being wrapped.
            this.PlaceModule();

        }

        #endregion

        /// <summary>
        /// The buffer length comes from MaxCodeWords (4096 here), so a derived class that overrides
        /// that property changes the allocation size.
        /// </summary>
        protected virtual void Encode() { ge = new byte[MaxCodeWords]; }

        /// <summary>
        /// The base version places nothing, so module placement only happens in derived classes
        /// that override it.
        /// </summary>
        protected virtual void PlaceModule() { }
    }
}
