namespace C1.FenleVel {
    using System.ComponentModel;
    using C1.FenleVel;
    using C1.FenleVel.Localization;
    using C1.Util;
    using C1.FenleVel.NativeSerialization;

    public class CompatibilityOptions : IC1NativeSerializable {
        internal const int WhiteRtfBackgroundFlag = 0x01;
        internal const int HeaderFooterWidthFlag = 0x02;
        internal const int TopLevelPositionFlag = 0x04;
        internal const int ReservedFlagEight = 0x08;
        internal const int KeepImagesFlag = 0x10;
        internal const int StretchBarCodesFlag = 0x20;
        internal const int UseGdiLinesFlag = 0x40;
    
        internal const int DefaultKeepImagesFlag = KeepImagesFlag;
        internal const BordersModeEnum DefaultBordersMode = BordersModeEnum.Default;
    
        internal const bool DefaultWhiteRtfBackground = false;
        internal const bool DefaultHeaderFooterWidth = false;
        internal const bool DefaultTopLevelPosition = false;
        internal const bool DefaultStretchBarCodes = false;
        internal const bool DefaultKeepImages = true;
        internal const bool DefaultUseGdiLines = false;
        internal const bool DefaultReservedFlag = false;
    
        private int _flags = DefaultKeepImagesFlag;
        private BordersModeEnum _bordersMode;
    
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int NativeVersion = 1;
        private const int PI_Flags = NativeVersion;
        private const int PI_BordersMode = NativeVersion + 1;
    
        internal virtual bool ShouldSerializeOptions() {
            return _flags != DefaultKeepImagesFlag || _bordersMode != DefaultBordersMode;
        }
    
        internal virtual void NS_Serialize(NativeSerializationWriter __nss) {
            __nss.Write(PI_Flags, _flags, DefaultKeepImagesFlag);
            __nss.Write(PI_BordersMode, (int)_bordersMode, (long)DefaultBordersMode);
        }
    
        internal virtual void NS_Deserialize(NativeReader __nsr) {
            while (__nsr.Read()) {
                NS_DeserializeProp(__nsr);
            }
        }
    
        internal virtual void NS_DeserializeProp(NativeReader __nsr) {
            switch(__nsr.CurrentAnchor) {
                case PI_Flags: _flags = __nsr.ReadInt32(); break;
                case PI_BordersMode: _bordersMode = (BordersModeEnum)(int)__nsr.ReadInt64(); break;
            }
        }

        /// <summary>
        /// Assigns compatibility options from specified object.
        /// </summary>
        /// <param name="source">Source object.</param>
        public void AssignFrom(CompatibilityOptions source) {
            _flags = source._flags;
            _bordersMode = source._bordersMode;
        }
    
        /// <summary>
        /// Resets to default values.
        /// </summary>
        public void Reset() {
            _flags = CompatibilityOptions.DefaultKeepImagesFlag;
            _bordersMode = DefaultBordersMode;
        }

        #region Properties
        /// <summary>
        /// Indicates whether RTF objects fill the background with white, or use the specified background color. 
        /// </summary>
        [DefaultValue(DefaultWhiteRtfBackground)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.WhiteRtfBackground", "Indicates whether RTF objects fill the background with white, or use the specified background color.")]
        public bool WhiteRtfBackground {
            get { return Utils.HasFlag(_flags, WhiteRtfBackgroundFlag); }
            set { Utils.SetFlag(ref _flags, WhiteRtfBackgroundFlag, value); }
        }
    
        /// <summary>
        /// Indicates whether the widths of page headers and footers should be equal to the sum of the widths of all page columns.
        /// Set this to true to improve compatibility with <b>TalleRen</b>.
        /// </summary>
        [DefaultValue(DefaultHeaderFooterWidth)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.HeaderFooterWidthAsTotalColumnWidth", "Indicates whether the widths of page headers and footers should be equal to the sum of the widths of all page columns. Set this to true to improve compatibility with TalleRen.")]
        public bool HeaderFooterWidthAsTotalColumnWidth {
            get { return Utils.HasFlag(_flags, HeaderFooterWidthFlag); }
            set { Utils.SetFlag(ref _flags, HeaderFooterWidthFlag, value); }
        }
    
        /// <summary>
        /// Indicates whether absolute coordinates of top-level objects in the document are relative
        /// to page margins or to physical page bounds.
        /// </summary>
        [DefaultValue(DefaultTopLevelPosition)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.TopLevelPositionRelativeToPageMargins", "Indicates whether absolute coordinates of top-level objects in the document are relative to page margins or to physical page bounds.")]
        public bool TopLevelPositionRelativeToPageMargins {
            get { return Utils.HasFlag(_flags, TopLevelPositionFlag); }
            set { Utils.SetFlag(ref _flags, TopLevelPositionFlag, value); }
        }
    
        /// <summary>
        /// Specifies how borders affect the layout of objects in a document.
        /// </summary>
        [DefaultValue(DefaultBordersMode)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.BordersMode", "Specifies how borders affect the layout of objects in a document.")]
        public BordersModeEnum BordersMode {
            get { return _bordersMode; }
            set { _bordersMode = value; }
        }
    
        /// <summary>
        /// Indicates whether to store images in dictionary as Image objects. Set this to false to minimize memory usage.
        /// </summary>
        [DefaultValue(DefaultKeepImages)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.KeepImages", "Indicates whether to store images in dictionary as Image objects. Set this to false to minimize memory usage.")]
        public bool KeepImages {
            get { return Utils.HasFlag(_flags, KeepImagesFlag); }
            set { Utils.SetFlag(ref _flags, KeepImagesFlag, value); }
        }
    
        /// <summary>
        /// Indicates whether to stretch barcodes as images.
        /// </summary>
        [DefaultValue(DefaultStretchBarCodes)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.StretchBarCodesAsImages", "Indicates whether to stretch barcodes as images.")]
        public bool StretchBarCodesAsImages {
            get { return Utils.HasFlag(_flags, StretchBarCodesFlag); }
            set { Utils.SetFlag(ref _flags, StretchBarCodesFlag, value); }
        }
    
        /// <summary>
        /// Indicates whether GDI functions should be used to draw lines when rendering for output to PDF.
        /// </summary>
        [DefaultValue(DefaultUseGdiLines)]
        [System.Xml.Serialization.XmlAttribute]
        [C1.FenleVel.Localization.C1Description("CompatibilityOptions.UseGdiLinesInPdfExport", "Indicates whether GDI functions should be used to draw lines when rendering for output to PDF.")]
        public bool UseGdiLinesInPdfExport {
            get { return Utils.HasFlag(_flags, UseGdiLinesFlag); }
            set { Utils.SetFlag(ref _flags, UseGdiLinesFlag, value); }
        }
        #endregion

        #region IMP: IC1NativeSerializable
        // explicit IC1NativeSerializable.
        void IC1NativeSerializable.Serialize(NativeSerializationWriter __nss) {
            NS_Serialize(__nss);
        }
        void IC1NativeSerializable.Deserialize(NativeReader __nsr) {
            NS_Deserialize(__nsr);
        }
        #endregion
    }
}
