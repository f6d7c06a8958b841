/*
 * Holds three integer settings for the EAN-128 FNC1 barcode: a DPI, a bar width adjustment and a
 * module size, all 0 by default. The values round-trip through a "dpi;barAdjust;moduleSize" string
 * by way of the string constructor and ToString. They can also be cloned, copied and pushed into a
 * BarEngine, and each setter that changes a value notifies the attached barcode. The EAN128FNC1
 * barcode uses Dpi and ModuleSize only when both are nonzero.
 */
using System;
using System.Globalization;

namespace C1.BarCode
{
    /// <summary>
    /// CodeEAN128FNC1オプションクラス
    /// </summary>
    public class Ean128Fnc1Options : BarCodeOptionsBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Ean128Fnc1Options()
            : base()
        {
            this.m_Dpi = 0;
            this.m_BarAdjust = 0;
            this.m_ModuleSize = 0;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public Ean128Fnc1Options(string options)
            : this()
        {
            this.PopulateOptions(options);
        }
        #endregion //Constructor

        #region internal Fields

        internal const string BRISAREN28 = "BRISAREN28";
        /// <summary>
        /// These characters lie in the 0x2000-0x200F range that InnerBarCodeBase.StringToByteArray
        /// writes as single bytes, so FUNC1 to FUNC4 become 0xF0 to 0xF3 in the encoded value.
        /// </summary>
        internal const char FUNC1 = (char)0x2000;
        internal const char FUNC2 = (char)0x2001;
        internal const char FUNC3 = (char)0x2002;
        internal const char FUNC4 = (char)0x2003;

        #endregion //internal Fields

        #region private Fields

        private int m_Dpi;
        private int m_BarAdjust;
        /// <summary>
        /// EAN128FNC1 copies this into InnerModuleSize, which ConvertModuleSize reads as
        /// micrometers.
        /// </summary>
        private int m_ModuleSize;
        #endregion //private Fields

        #region public Property

        /// <summary>
        /// Gets or sets Dpi
        /// </summary>
        public int Dpi
        {
            get { return this.m_Dpi; }
            set
            {
                if (this.m_Dpi != value)
                {
                    this.m_Dpi = value;
                    this.NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// Gets or sets BarAdjust
        /// </summary>
        public int BarAdjust
        {
            get { return this.m_BarAdjust; }
            set
            {
                if (this.m_BarAdjust != value)
                {
                    this.m_BarAdjust = value;
                    this.NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// Gets or sets ModuleSize
        /// </summary>
        public int ModuleSize
        {
            get { return this.m_ModuleSize; }
            set
            {
                if (this.m_ModuleSize != value)
                {
                    this.m_ModuleSize = value;
                    this.NotifyChangeValue();
                }
            }
        }
        #endregion //public Property

        #region private Method

        /// <summary>
        /// Populate Options
        /// </summary>
        /// <param name="options">for populate to string</param>
        private void PopulateOptions(string options)
        {
            if (string.IsNullOrEmpty(options)) return;
            // Fields are read in order and any parse or index error is swallowed. So "600" alone
            // sets Dpi to 600 and leaves the other two at 0, and "300;x;250" sets only Dpi.
            var strings = options.Split(';');

            try
            {
                this.m_Dpi = int.Parse(strings[0], CultureInfo.InvariantCulture);
                this.m_BarAdjust = int.Parse(strings[1], CultureInfo.InvariantCulture);
                this.m_ModuleSize = int.Parse(strings[2], CultureInfo.InvariantCulture);
            }catch(Exception){}
        }
        #endregion //private Method

        #region ObjOverride

        /// <summary>
        /// Convert Object to String
        /// </summary>
        /// <returns>ReturnValue</returns>
        public override string ToString()
        {
            // Writes all three values with the invariant culture, for example "300;-2;250", which
            // the string constructor parses back.
            return string.Empty
                + this.m_Dpi.ToString(CultureInfo.InvariantCulture)
                + ";" + this.m_BarAdjust.ToString(CultureInfo.InvariantCulture)
                + ";" + this.m_ModuleSize.ToString(CultureInfo.InvariantCulture);
        }
        #endregion //ObjOverride

        #region BarOption Override

        /// <summary>
        /// duplicat object
        /// </summary>
        /// <returns>duplicated object</returns>
        public override object Clone()
        {
            Ean128Fnc1Options options = new Ean128Fnc1Options();
            options.AssignFrom(this);

            return options;
        }


        /// <summary>
        /// Assign to current object
        /// </summary>
        /// <param name="source">source object</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            Ean128Fnc1Options option = source as Ean128Fnc1Options;
            if (option != null)
            {
                // Copies all three fields and notifies only when source is an Ean128Fnc1Options;
                // other types are ignored.
                this.m_BarAdjust = option.m_BarAdjust;
                this.m_Dpi = option.m_Dpi;
                this.m_ModuleSize = option.m_ModuleSize;

                this.NotifyChangeValue();
            }
        }

        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null) return;
            // Maps each setting onto the engine's matching fields; a null engine was already
            // skipped above.
            engine.Brisaren28BarAdjust = this.BarAdjust;
            engine.Brisaren28Dpi = this.Dpi;
            engine.Brisaren28ModuleSize = this.ModuleSize;
        }
        #endregion //BarOption Override
    }
}
