using System;
using System.ComponentModel;
using C1.FenleVel;
using C1.FenleVel.Localization;
using System.Data;

namespace C1.TalleRen
{
    /// <summary>
    /// Holds different compatibility options.
    /// </summary>
    public class CompatibilityOptions
    {
        #region Constructor
        /// <summary>
        /// Creates an instance of the CompatibilityOptions class initialized with the default values.
        /// </summary>
        public CompatibilityOptions()
        {
        }
        #endregion

        #region Flags
        /// <summary>
        /// Each option is one bit of _flags; new options need a bit not already used, and this
        /// value must stay in step with its c_Def constant.
        /// </summary>
        internal const int c_flgOldTypesConversion = 0x00000001;
        internal const int c_flgStretchBarCodesAsImages = 0x00000002;
        internal const int c_flgUseStandardPenStyles = 0x00000004;
        internal const int c_flgUseGdiLinesInPdfExport = 0x00000008;
        internal const int c_flgUseTextFilterClassic = 0x00000010;

        internal const int c_flgIgnoreInvisibleFieldsInGrowShrinkSections = 0x00000020;
        /// <summary>
        /// This flag has no public property here; it is reached only through the shared _flags
        /// value.
        /// </summary>
        internal const int c_flgUseCompatibleBarcode = 0x00000040;

        internal const bool c_DefOldTypesConversion = false;
        internal const bool c_DefStretchBarCodesAsImages = false;
        internal const bool c_DefUseStandardPenStyles = false;
        internal const bool c_DefUseGdiLinesInPdfExport = false;
        internal const bool c_DefUseTextFilterClassic = false;
        internal const bool c_DefIgnoreInvisibleFieldsInGrowShrinkSections = false;
        internal const bool c_DefUseCompatibleBarcode = false;
        /// <summary>
        /// Zero means every option is off, which matches all the c_Def constants being false.
        /// </summary>
        internal const int c_DefFlags = 0;

        private int _flags = c_DefFlags;
        #endregion

        /// <summary>
        /// Internal only, so it is not shown in the designer, but Clear and AssignFrom still reset
        /// and copy it with the other flags.
        /// </summary>
        internal bool UseStandardPenStyles
        {
            get { return Utils.GetFlag(_flags, c_flgUseStandardPenStyles); }
            set { Utils.SetFlag(ref _flags, c_flgUseStandardPenStyles, value); }
        }

        #region Methods
        /// <summary>
        /// Sets the properties with the default values.
        /// </summary>
        public void Clear()
        {
            // Resets every option at once, including the internal ones, to the defaults given by
            // c_DefFlags.
            _flags = 0;
        }

        /// <summary>
        /// Assigns the values from another CompatibilityOptions object.
        /// </summary>
        public void AssignFrom(CompatibilityOptions source)
        {
            // Copies every flag, internal ones included. A null source throws.
            _flags = source._flags;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether to use the old method of type conversion in report script functions CStr, CDbl and CDate.
        /// </summary>
        [DefaultValue(CompatibilityOptions.c_DefOldTypesConversion)]
        [C1Description("CompatibilityOptions.OldTypesConversion", "Gets or sets a value indicating whether to use the old method of type conversion in report script functions CStr, CDbl and CDate.")]
        public bool OldTypesConversion
        {
            get { return Utils.GetFlag(_flags, c_flgOldTypesConversion); }
            set { Utils.SetFlag(ref _flags, c_flgOldTypesConversion, value); }
        }

        /// <summary>
        /// Indicates whether to stretch barcodes as images.
        /// </summary>
        [DefaultValue(CompatibilityOptions.c_DefStretchBarCodesAsImages)]
        [C1Description("CompatibilityOptions.StretchBarCodesAsImages", "Indicates whether to stretch barcodes as images.")]
        public bool StretchBarCodesAsImages
        {
            get { return Utils.GetFlag(_flags, c_flgStretchBarCodesAsImages); }
            set { Utils.SetFlag(ref _flags, c_flgStretchBarCodesAsImages, value); }
        }

        /// <summary>
        /// Indicates whether GDI functions should be used to draw lines when rendering for output to PDF.
        /// </summary>
        [DefaultValue(CompatibilityOptions.c_DefUseGdiLinesInPdfExport)]
        [C1Description("CompatibilityOptions.UseGdiLinesInPdfExport", "Indicates whether GDI functions should be used to draw lines when rendering for output to PDF.")]
        public bool UseGdiLinesInPdfExport
        {
            get { return Utils.GetFlag(_flags, c_flgUseGdiLinesInPdfExport); }
            set { Utils.SetFlag(ref _flags, c_flgUseGdiLinesInPdfExport, value); }
        }

        /// <summary>
        /// Indicates whether to use the old version of text filter (TextFilterClassic).
        /// </summary>
        [DefaultValue(CompatibilityOptions.c_DefUseTextFilterClassic)]
        [C1Description("CompatibilityOptions.UseTextFilterClassic", "Indicates whether to use the old version of text filter (TextFilterClassic).")]
        public bool UseTextFilterClassic
        {
            get { return Utils.GetFlag(_flags, c_flgUseTextFilterClassic); }
            set { Utils.SetFlag(ref _flags, c_flgUseTextFilterClassic, value); }
        }

        /// <summary>
        /// Indicates whether invisible fields should be ignored when calculating the heights of CanGrow/CanShrink sections.
        /// </summary>
        [DefaultValue(CompatibilityOptions.c_DefIgnoreInvisibleFieldsInGrowShrinkSections)]
        [C1Description("CompatibilityOptions.IgnoreInvisibleFieldsInGrowShrinkSections", "Indicates whether invisible fields should be ignored when calculating the heights of CanGrow/CanShrink sections.")]
        public bool IgnoreInvisibleFieldsInGrowShrinkSections
        {
            get { return Utils.GetFlag(_flags, c_flgIgnoreInvisibleFieldsInGrowShrinkSections); }
            set { Utils.SetFlag(ref _flags, c_flgIgnoreInvisibleFieldsInGrowShrinkSections, value); }
        }

        /// <summary>
        /// Indicates whether bar codes are drawn by the older bar code engine (the symbologies it knows only) instead of the newer one.
        /// </summary>
        [DefaultValue(CompatibilityOptions.c_DefUseCompatibleBarcode)]
        public bool UseCompatibleBarcode
        {
            get { return Utils.GetFlag(_flags, c_flgUseCompatibleBarcode); }
            set { Utils.SetFlag(ref _flags, c_flgUseCompatibleBarcode, value); }
        }
        #endregion
    }

    /// <summary>
    /// <para>Encapsulates parameters for creating DataLink objects.</para>
    /// <para>The internal use only.</para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct DataLinkParams
    {
        /// <summary>
        /// <para>Sepcifies the source of data for bound sections and groups.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataProvider DataProvider;

        /// <summary>
        /// <para>Specifies the connection string for the data source.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ConnectionString;

        /// <summary>
        /// <para>Specifies the IsolationLevel of the DbConnection object.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IsolationLevel IsolationLevel;

        /// <summary>
        /// <para>Specifies the TimeOut of the command object.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CommandTimeOut;

        /// <summary>
        /// <para>Specifies the Maximum amount of records retreived.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxRecords;

        /// <summary>
        /// <para>Initializes a new instance of the DataLinkParams class.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        /// <param name="dataSource">An object that encapsulates the data provider, connection settings and
        /// timeout settings for the current Report.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataLinkParams(DataSource dataSource)
        {
            // Copies the connection settings once; later changes to dataSource do not affect this
            // value.
            DataProvider = dataSource.DataProvider;
            ConnectionString = dataSource.ConnectionString;
            IsolationLevel = dataSource.IsolationLevel;
            CommandTimeOut = dataSource.CommandTimeOut;
            MaxRecords = dataSource.MaxRecords;
        }

        /// <summary>
        /// <para>Initializes a new instance of the DataLinkParams class.</para>
        /// <para>The internal use only.</para>
        /// </summary>
        /// <param name="dataProvider">Specifies the DataProviderEnum for the current report.</param>
        /// <param name="connectionString">Specifies the ConnectionString for the current report.</param>
        /// <param name="isolationLevel">Specifies the IsolationLevel of the DbConnection object.</param>
        /// <param name="commandTimeOut">Specifies the TimeOut of the command object.</param>
        /// <param name="maxRecords">Specifies the maximum number of records to be retrieved.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataLinkParams(DataProvider dataProvider, string connectionString, IsolationLevel isolationLevel, int commandTimeOut, int maxRecords)
        {
            DataProvider = dataProvider;
            ConnectionString = connectionString;
            IsolationLevel = isolationLevel;
            CommandTimeOut = commandTimeOut;
            MaxRecords = maxRecords;
        }
    }
}
