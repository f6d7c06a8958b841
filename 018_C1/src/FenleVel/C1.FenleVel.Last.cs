#pragma warning disable 1591

namespace C1.FenleVel {
	using System.Reflection;
    public static class BarCodeStrings {
        /// <summary>
        /// Gets a localized string similar to BarCode cannot be rendered on the specified device (printer or screen), try increasing SizeOptions.ModuleSize..
        /// </summary>
        public static string ResolutionTooSmall {
            get {
                // The current getter's MethodBase is passed along with the English text, so
                // renaming the property changes what is passed for lookup.
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "BarCode cannot be rendered on the specified device (printer or screen), try increasing SizeOptions.ModuleSize.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to RenderBarCode cannot be used to render barcode [{0}], use RenderBarCodeEx instead..
        /// </summary>
        public static string UnsupportedBarCode {
            get {
                // {0} is a format placeholder for the barcode, filled in by the caller.
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "RenderBarCode cannot be used to render barcode [{0}], use RenderBarCodeEx instead.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to SupplementSpacing should be greater than 0..
        /// </summary>
        public static string SupplementSpacingOutOfRange {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "SupplementSpacing should be greater than 0.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to Barcode [{0}] cannot be drawn in specified bounds..
        /// </summary>
        public static string AreaTooSmall {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Barcode [{0}] cannot be drawn in specified bounds.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to {0} barcode does not support UseCompatibleBarcodes, please set it to false..
        /// </summary>
        public static string BarCodeNotSupported {
            get {
                // {0} receives the barcode name, and the text asks for UseCompatibleBarcodes to be
                // false.
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} barcode does not support UseCompatibleBarcodes, please set it to false.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to BarHeight should be greater than 0..
        /// </summary>
        public static string BarHeightOutOfRange {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "BarHeight should be greater than 0.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to NarrowBarWidth should be greater than 0..
        /// </summary>
        public static string NarrowBarWidthOutOfRange {
            get {
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "NarrowBarWidth should be greater than 0.");
            }
        }
        
        /// <summary>
        /// Gets a localized string similar to NarrowWideRatio is out of range (should be 0 or between 2 and 3)..
        /// </summary>
        public static string NarrowWideRatioOutOfRange {
            get {
                // The text states the accepted values: 0, or a ratio from 2 to 3.
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "NarrowWideRatio is out of range (should be 0 or between 2 and 3).");
            }
        }

        /// <summary>
        /// Gets a localized string similar to Invalid barcode data..
        /// </summary>
        public static string BarCodeErrorInvalidData
        {
            get
            {
                return global::C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid barcode data.");
            }
        }
    }
}

namespace C1.FenleVel {
    using System.ComponentModel;
    using Strings = C1.FenleVel.Localization.Strings;
    using System.Reflection;
    using System.Xml.Serialization;
#if PRINT_CORE
    using C1.FenleVel.NativeSerialization;
#endif

    #region CompatibilityOptions

    public class CompatibilityOptions : C1.FenleVel.NativeSerialization.IC1NativeSerializable {
        internal const int c_flgWhiteRtfBackground = 0x0001;
        internal const int c_flgHeaderFooterWidthAsTotalColumnWidth = 0x0002;
        internal const int c_flgTopLevelPositionRelativeToPageMargins = 0x0004;
        internal const int c_flgDetailsAsOneRowGroup = 0x0008;
        internal const int c_flgKeepImages = 0x0010;
        internal const int c_flgStretchBarCodesAsImages = 0x0020;
        internal const int c_flgUseGdiLinesInPdfExport = 0x0040;
        /// <summary>
        /// KeepImages is the only flag set by default, so a fresh instance has _flags == 0x0010.
        /// This must stay in step with c_DefKeepImages and the other c_Def* booleans, which feed
        /// the DefaultValue attributes.
        /// </summary>
        internal const int c_DefFlags = c_flgKeepImages;

        internal const BordersModeEnum c_DefBordersMode = BordersModeEnum.Default;
        internal const bool c_DefWhiteRtfBackground = false;
        internal const bool c_DefHeaderFooterWidthAsTotalColumnWidth = false;
        internal const bool c_DefTopLevelPositionRelativeToPageMargins = false;
        internal const bool c_DefDetailsAsOneRowGroup = false;
        internal const bool c_DefKeepImages = true;
        internal const bool c_DefStretchBarCodesAsImages = false;
        internal const bool c_DefUseGdiLinesInPdfExport = false;

        /// <summary>
        /// All boolean options share this one int, one bit each. New options need a bit not yet
        /// used here, because saved data stores the int as a whole.
        /// </summary>
        private int _flags = c_DefFlags;
        private BordersModeEnum _bordersMode;

        #region NativeSerialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst =                     1;
        /// <summary>
        /// Property ids are written into saved data and matched on read, so existing values must
        /// not be renumbered or reused.
        /// </summary>
        private const int c_pidFlags =                      1;
        private const int c_pidBordersMode =                2;

        /// <summary>
        /// Compares the whole bit set at once, so any flag differing from its default (including
        /// KeepImages being cleared) makes the object worth saving. BordersMode is compared
        /// separately because it is kept outside the bit set.
        /// </summary>
        internal virtual bool ShouldSerialize() {
            return _flags != c_DefFlags || _bordersMode != BordersModeEnum.Default;
        }

        internal virtual void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer) {
            // The default value is passed along with each property here, unlike
            // FontProcessingOptions.NS_Serialize, which writes its values without defaults.
            writer.WriteIntProp(c_pidFlags,                           _flags,           c_DefFlags);
            writer.WriteEnumProp(c_pidBordersMode,              (long)_bordersMode,           (long)c_DefBordersMode);
        }

        internal virtual void NS_Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader) {
            // Reads properties until the reader reports none remain. Fields with no property in
            // the stream keep their current values, so call Reset first if those values must be
            // defaults.
            while (reader.ReadProp())
                NS_DeserializeProp(reader);
        }

        internal virtual void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader) {
            // Ids that match no case are not read here. Only the ids declared above are restored.
            switch (reader.PropId) {
                case c_pidFlags:                        _flags                  = reader.ReadInt(); break;
                // The stored number is cast back without a range check, so a value that is not a
                // member of BordersModeEnum is kept as is.
                case c_pidBordersMode:                  _bordersMode            = (BordersModeEnum)reader.ReadEnum(); break;

            }
        }

        #endregion

        /// <summary>
        /// Copies parameters from another instance.
        /// </summary>
        /// <param name="source">Source <see cref="CompatibilityOptions"/> object to copy parameters from.</param>
        public void AssignFrom(CompatibilityOptions source) {
            // Copies the raw bit set, so every boolean option is copied at once. A null source
            // throws NullReferenceException.
            _flags = source._flags;
            _bordersMode = source._bordersMode;
        }

        /// <summary>
        /// Resets all parameters to their default values.
        /// </summary>
        public void Reset() {
            _flags = c_DefFlags;
            _bordersMode = c_DefBordersMode;
        }

        /// <summary>
        /// Indicates whether RTF objects fill the background with white, or use the specified background color.
        /// </summary>
        [DefaultValue(c_DefWhiteRtfBackground)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.WhiteRtfBackground", "Indicates whether RTF objects fill the background with white, or use the specified background color.")]
        public bool WhiteRtfBackground {
            get { return Utils.GetFlag(_flags, c_flgWhiteRtfBackground); }
            set { Utils.SetFlag(ref _flags, c_flgWhiteRtfBackground, value); }
        }

        /// <summary>
        /// Indicates whether the widths of page headers and footers should be equal to 
        /// the sum of the widths of all page columns. Set this to <b>true</b> to improve 
        /// compatibility with TalleRen.
        /// </summary>
        [DefaultValue(c_DefHeaderFooterWidthAsTotalColumnWidth)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.HeaderFooterWidthAsTotalColumnWidth", "Indicates whether the widths of page headers and footers should be equal to the sum of the widths of all page columns. Set this to true to improve compatibility with TalleRen.")]
        public bool HeaderFooterWidthAsTotalColumnWidth {
            get { return Utils.GetFlag(_flags, c_flgHeaderFooterWidthAsTotalColumnWidth); }
            set { Utils.SetFlag(ref _flags, c_flgHeaderFooterWidthAsTotalColumnWidth, value); }
        }

        /// <summary>
        /// Indicates whether absolute coordinates of top-level objects in the document are 
        /// relative to page margins or to physical page bounds.
        /// </summary>
        [DefaultValue(c_DefTopLevelPositionRelativeToPageMargins)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.TopLevelPositionRelativeToPageMargins", "Indicates whether absolute coordinates of top-level objects in the document are relative to page margins or to physical page bounds.")]
        public bool TopLevelPositionRelativeToPageMargins {
            get { return Utils.GetFlag(_flags, c_flgTopLevelPositionRelativeToPageMargins); }
            set { Utils.SetFlag(ref _flags, c_flgTopLevelPositionRelativeToPageMargins, value); }
        }

        /// <summary>
        /// Not part of the bit set: it has its own field and its own property id.
        /// </summary>
        [DefaultValue(c_DefBordersMode)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.BordersMode", "Specifies how borders affect the layout of objects in a document.")]
        public BordersModeEnum BordersMode
        {
            get { return _bordersMode; }
            set { _bordersMode = value; }
        }

        /// <summary>
        /// Indicates whether to store images in dictionary as Image objects. Set this to false to minimize memory usage.
        /// </summary>
        [DefaultValue(c_DefKeepImages)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.KeepImages", "Indicates whether to store images in dictionary as Image objects. Set this to false to minimize memory usage.")]
        public bool KeepImages {
            get { return Utils.GetFlag(_flags, c_flgKeepImages); }
            set { Utils.SetFlag(ref _flags, c_flgKeepImages, value); }
        }

        /// <summary>
        /// Indicates whether to stretch barcodes as images.
        /// </summary>
        [DefaultValue(c_DefStretchBarCodesAsImages)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.StretchBarCodesAsImages", "Indicates whether to stretch barcodes as images.")]
        public bool StretchBarCodesAsImages {
            get { return Utils.GetFlag(_flags, c_flgStretchBarCodesAsImages); }
            set { Utils.SetFlag(ref _flags, c_flgStretchBarCodesAsImages, value); }
        }

        /// <summary>
        /// Indicates whether GDI functions should be used to draw lines when rendering for output to PDF.
        /// </summary>
        [DefaultValue(c_DefUseGdiLinesInPdfExport)]
        [XmlAttribute]
        [C1.Win.Localization.C1Description(typeof(Strings), "CompatibilityOptions.UseGdiLinesInPdfExport", "Indicates whether GDI functions should be used to draw lines when rendering for output to PDF.")]
        public bool UseGdiLinesInPdfExport {
            get { return Utils.GetFlag(_flags, c_flgUseGdiLinesInPdfExport); }
            set { Utils.SetFlag(ref _flags, c_flgUseGdiLinesInPdfExport, value); }
        }

        #region IC1NativeSerializable

#if PRINT_CORE
        void IC1NativeSerializable.Serialize(NativeWriter w) { NativeFormAdapter.Write(w, NS_Serialize); }
        void IC1NativeSerializable.Deserialize(NativeReader r) { NativeFormAdapter.Read(r, NS_Deserialize); }
#else
        void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer) {
            NS_Serialize(writer);
        }

        void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader) {
            NS_Deserialize(reader);
        }
#endif

        #endregion
    }

    #endregion

    #region FontProcessingOptions

    public class FontProcessingOptions : C1.FenleVel.NativeSerialization.IC1NativeSerializable {
        /// <summary>
        /// Reset reads the virtual Def* properties. A derived type's overrides therefore decide the
        /// initial values, and they run before that type's own constructor body does.
        /// </summary>
        public FontProcessingOptions() {
            Reset();
        }

        internal const int c_flgUseOldSubstitutionAlgorithm = 0x0001;

        internal const FontHandling c_DefFontHandling = FontHandling.None;
        /// <summary>
        /// This name is the default returned by DefSubstitutionFallbackFontName unless a derived
        /// type overrides it.
        /// </summary>
        internal const string c_DefSubstitutionFallbackFontName = "Arial Unicode MS";
        internal const bool c_DefUseOldSubstitutionAlgorithm = false;
        internal const EmbeddedFontsGlyphsBuildMode c_DefEmbeddedFontsGlyphsBuildMode = EmbeddedFontsGlyphsBuildMode.UsedChars;

        private FontHandling _fontHandling;
        private string _substitutionFallbackFontName;
        private int _flags;
        private EmbeddedFontsGlyphsBuildMode _embeddedFontsGlyphsBuildMode;

        #region NativeSerialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        private const int c_pidFontHandling = 1;
        private const int c_pidSubstitutionFallbackFontName = 2;
        /// <summary>
        /// The ids are stored in saved data. The flags id comes after the font name, so reordering
        /// the declarations must not change these numbers.
        /// </summary>
        private const int c_pidFlags = 3;
        private const int c_pidEmbeddedFontsGlyphsBuildMode = 4;

        internal virtual bool ShouldSerialize() {
            // Compares against the virtual defaults, not the constants, so an instance of a
            // derived type that overrides a default is judged against that override. The string is
            // compared by value, and a null font name counts as different from the default.
            return _flags != DefFlags
                || _fontHandling != DefFontHandling
                || _substitutionFallbackFontName != DefSubstitutionFallbackFontName
                || _embeddedFontsGlyphsBuildMode != DefEmbeddedFontsGlyphsBuildMode;
        }

        internal virtual void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer) {
            // All four values are always written, even when they equal the defaults.
            // ShouldSerialize decides whether the object is saved at all.
            writer.WriteEnumProp(c_pidFontHandling, (long)_fontHandling);
            writer.WriteStringProp(c_pidSubstitutionFallbackFontName, _substitutionFallbackFontName);
            writer.WriteIntProp(c_pidFlags, _flags);
            writer.WriteEnumProp(c_pidEmbeddedFontsGlyphsBuildMode, (long)_embeddedFontsGlyphsBuildMode);
        }

        internal virtual void NS_Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader) {
            // Same read loop as CompatibilityOptions. Properties absent from the stream leave the
            // current field values untouched.
            while (reader.ReadProp())
                NS_DeserializeProp(reader);
        }

        internal virtual void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader) {
            switch (reader.PropId) {
                case c_pidFontHandling:                 _fontHandling                     = (FontHandling)reader.ReadEnum(); break;
                // The name is taken exactly as read, with no check that such a font exists.
                case c_pidSubstitutionFallbackFontName: _substitutionFallbackFontName     = reader.ReadString(); break;
                case c_pidFlags:                        _flags                            = reader.ReadInt(); break;
                case c_pidEmbeddedFontsGlyphsBuildMode: _embeddedFontsGlyphsBuildMode     = (EmbeddedFontsGlyphsBuildMode)reader.ReadEnum(); break;
            }
        }

        #endregion

        /* Should_Reset */

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFontHandling() {
            return _fontHandling != DefFontHandling;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFontHandling() {
            _fontHandling = DefFontHandling;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeSubstitutionFallbackFontName() {
            return _substitutionFallbackFontName != DefSubstitutionFallbackFontName;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetSubstitutionFallbackFontName() {
            _substitutionFallbackFontName = DefSubstitutionFallbackFontName;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeUseOldSubstitutionAlgorithm() {
            // Goes through the obsolete bit-backed property rather than a field, because this
            // option lives only as bit 0x0001 of _flags.
            return UseOldSubstitutionAlgorithm != DefUseOldSubstitutionAlgorithm;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetUseOldSubstitutionAlgorithm() {
            // Clears or sets just this bit and leaves any other bits in _flags unchanged.
            UseOldSubstitutionAlgorithm = DefUseOldSubstitutionAlgorithm;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeEmbeddedFontsGlyphsBuildMode() {
            return _embeddedFontsGlyphsBuildMode != DefEmbeddedFontsGlyphsBuildMode;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetEmbeddedFontsGlyphsBuildMode() {
            _embeddedFontsGlyphsBuildMode = DefEmbeddedFontsGlyphsBuildMode;
        }

        /* Virtual_Defaults */

        internal virtual FontHandling DefFontHandling {
            get { return c_DefFontHandling; }
        }

        internal virtual string DefSubstitutionFallbackFontName {
            get { return c_DefSubstitutionFallbackFontName; }
        }

        internal virtual bool DefUseOldSubstitutionAlgorithm {
            get { return c_DefUseOldSubstitutionAlgorithm; }
        }

        internal virtual EmbeddedFontsGlyphsBuildMode DefEmbeddedFontsGlyphsBuildMode {
            get { return c_DefEmbeddedFontsGlyphsBuildMode; }
        }

        /* Fixed_Defaults */

        internal int DefFlags {
            // The default bit set is derived from the virtual boolean default. For example, if
            // DefUseOldSubstitutionAlgorithm returns true, DefFlags is 0x0001; otherwise it is 0.
            // Overriding that property therefore also changes what counts as the default for
            // _flags.
            get { return DefUseOldSubstitutionAlgorithm ? c_flgUseOldSubstitutionAlgorithm : 0; }
        }

        /* Methods */

        /// <summary>
        /// Copies parameters from another instance.
        /// </summary>
        /// <param name="source">Source FontProcessingOptions object to copy parameters from.</param>
        public void AssignFrom(FontProcessingOptions source) {
            // Copies every field, including the flags that hold the obsolete option. A null source
            // throws NullReferenceException.
            _fontHandling = source._fontHandling;
            _substitutionFallbackFontName = source._substitutionFallbackFontName;
            _flags = source._flags;
            _embeddedFontsGlyphsBuildMode = source._embeddedFontsGlyphsBuildMode;
        }

        /// <summary>
        /// Resets all parameters to their default values.
        /// </summary>
        public void Reset() {
            // Uses the virtual defaults, so a derived type resets to its own values. _flags is
            // replaced as a whole, which clears any bit not covered by DefFlags.
            _fontHandling = DefFontHandling;
            _substitutionFallbackFontName = DefSubstitutionFallbackFontName;
            _flags = DefFlags;
            _embeddedFontsGlyphsBuildMode = DefEmbeddedFontsGlyphsBuildMode;
        }

        /// <summary>
        /// Indicates how font embedding and substitution are handled by the current C1PrintDocument or TalleRen.
        /// </summary>
        [XmlAttribute("FontHandling")]
        [C1.Win.Localization.C1Description(typeof(Strings), "FontProcessingOptions.FontHandling", "Indicates how font embedding and substitution are handled by the current C1PrintDocument or TalleRen.")]
        public FontHandling FontHandling {
            get { return _fontHandling; }
            set { _fontHandling = value; }
        }

        /// <summary>
        /// Specifies the name of a font used when a document or report cannot find a suitable font to display a text.
        /// </summary>
        [XmlAttribute("SubstitutionFallbackFontName")]
        [C1.Win.Localization.C1Description(typeof(Strings), "FontProcessingOptions.SubstitutionFallbackFontName", "Specifies the name of a font used when a document or report cannot find a suitable font to display a text.")]
        public string SubstitutionFallbackFontName {
            get { return _substitutionFallbackFontName; }
            // Any string is accepted, including null or empty, with no validation here.
            set { _substitutionFallbackFontName = value; }
        }

        /// <summary>
        /// Specifies whether to use the old (prior to 2013v1 release) algorithm of font substitution.
        /// </summary>
        [XmlAttribute("UseOldSubstitutionAlgorithm")]
        [C1.Win.Localization.C1Description(typeof(Strings), "FontProcessingOptions.UseOldSubstitutionAlgorithm", "Specifies whether to use the old (prior to 2013v1 release) algorithm of font substitution.")]
        [System.Obsolete]
        [Browsable(false)]
        public bool UseOldSubstitutionAlgorithm {
            // Marked obsolete, but still stored and saved through _flags, so data that sets it
            // keeps round-tripping.
            get { return Utils.GetFlag(_flags, c_flgUseOldSubstitutionAlgorithm); }
            set { Utils.SetFlag(ref _flags, c_flgUseOldSubstitutionAlgorithm, value); }
        }


        /// <summary>
        /// Specifies method used to build glyphs of EmbeddedFont
        /// </summary>
        [XmlAttribute("EmbeddedFontsGlyphsBuildMode")]
        [C1.Win.Localization.C1Description(typeof(Strings), "FontProcessingOptions.EmbeddedFontsGlyphsBuildMode", "Specifies method used to build glyphs of EmbeddedFont")]
        public EmbeddedFontsGlyphsBuildMode EmbeddedFontsGlyphsBuildMode
        {
            get { return _embeddedFontsGlyphsBuildMode; }
            set { _embeddedFontsGlyphsBuildMode = value; }
        }

        #region IC1NativeSerializable

#if PRINT_CORE
        void IC1NativeSerializable.Serialize(NativeWriter w) { NativeFormAdapter.Write(w, NS_Serialize); }
        void IC1NativeSerializable.Deserialize(NativeReader r) { NativeFormAdapter.Read(r, NS_Deserialize); }
#else
        void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer) {
            NS_Serialize(writer);
        }

        void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader) {
            NS_Deserialize(reader);
        }
#endif

        #endregion
    }

    #endregion
}
