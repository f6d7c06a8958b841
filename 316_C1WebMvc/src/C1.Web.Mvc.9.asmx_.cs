using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Data Matrix base.
    /// </summary>
    public abstract class DataMatrixBase : BarcodeBase
    {
        #region ** fields

        #endregion

        #region ** options

        #endregion

        #region ** initializer

        /// <summary>
        /// Holds no defaults. Each Data Matrix subclass sets its own.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixBase" /> class.
        /// </summary>
        protected DataMatrixBase()
        {
            Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }

    /// <summary>
    /// Data Matrix Ecc000.
    /// </summary>
    public class DataMatrixEcc000 : DataMatrixBase
    {
        #region ** fields

        private DataMatrixVersion _version;

        #endregion

        #region ** options

        #region Version

        /// <summary>
        /// Gets or sets a value indicating the DataMatrixVersion.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(DataMatrixVersion.Ecc000)]
        public virtual DataMatrixVersion Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        #endregion

        #region SymbolSize

        /// <summary>
        /// Gets or sets a value indicating the SymbolSize.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(Ecc000_140SymbolSize.Auto)]
        public virtual Ecc000_140SymbolSize SymbolSize { get; set; }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Matches the DefaultValue attributes, so a newly built instance serializes only the
        /// values a caller has changed.
        /// </summary>
        private void Initialize()
        {
            Version = DataMatrixVersion.Ecc000;
            SymbolSize = Ecc000_140SymbolSize.Auto;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixEcc000" /> class.
        /// </summary>
        public DataMatrixEcc000()
        {
            Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }

    /// <summary>
    /// Data Matrix Ecc200.
    /// </summary>
    public class DataMatrixEcc200 : DataMatrixBase
    {
        #region ** fields
        /// <summary>
        /// The backing fields start at their type defaults until Initialize assigns the declared
        /// defaults.
        /// </summary>
        private Ecc200SymbolSize _symbolSize;
        private Ecc200EncodingMode _encodingMode;
        private bool _structuredAppend;
        private int _structureNumber;
        private int _fileIdentifier;
        #endregion

        #region ** options

        #region SymbolSize

        /// <summary>
        /// Gets or sets a value indicating the Ecc200SymbolSize.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(Ecc200SymbolSize.SquareAuto)]
        public virtual Ecc200SymbolSize SymbolSize
        {
            get
            {
                return _symbolSize;
            }
            set
            {
                _symbolSize = value;
            }
        }

        #endregion

        #region EncodingMode

        /// <summary>
        /// Gets or sets a value indicating the EncodingMode.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(Ecc200EncodingMode.Auto)]
        public virtual Ecc200EncodingMode EncodingMode
        {
            get
            {
                return _encodingMode;
            }
            set
            {
                _encodingMode = value;
            }
        }

        #endregion

        #region StructuredAppend
        
        /// <summary>
        /// Gets or sets a value indicating the StructuredAppend.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool StructuredAppend
        {
            get
            {
                return _structuredAppend;
            }
            set
            {
                _structuredAppend = value;
            }
        }

        #endregion

        #region StructureNumber

        /// <summary>
        /// Gets or sets a value indicating the StructureNumber.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(0)]
        public virtual int StructureNumber
        {
            get
            {
                return _structureNumber;
            }
            set
            {
                _structureNumber = value;
            }
        }

        #endregion

        #region FileIdentifier

        /// <summary>
        /// Gets or sets a value indicating the FileIdentifier.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(0)]
        public virtual int FileIdentifier
        {
            get
            {
                return _fileIdentifier;
            }
            set
            {
                _fileIdentifier = value;
            }
        }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Each value matches its DefaultValue attribute. StructuredAppend, StructureNumber and
        /// FileIdentifier start at false, 0 and 0.
        /// </summary>
        private void Initialize()
        {
            // SquareAuto is the declared default, as opposed to the type's zero value.
            SymbolSize = Ecc200SymbolSize.SquareAuto;
            EncodingMode = Ecc200EncodingMode.Auto;
            StructuredAppend = false;
            StructureNumber = 0;
            FileIdentifier = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixEcc200" /> class.
        /// </summary>
        public DataMatrixEcc200()
        {
            Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }
}
