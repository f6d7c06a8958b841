/*
 * Holds a document model and persists it two ways: properties marked with XmlAttribute/XmlElement
 * and ShouldSerialize methods feed attribute-driven serialization, while NS_Serialize and
 * NS_DeserializeProp write and read numbered properties for the native serializer. The same class
 * manages text-measurement graphics on two levels. One is a process-wide measurement device kept
 * in static fields and guarded by a lock on the type. The other is a per-document creation
 * graphics, built from that device, from a printer found by dpi, or from the screen. Save sets the
 * busy state to Saving, which makes the creation setters throw until the state returns to Ready.
 * The nested UniqueFonts collects the distinct fonts used by the style tree, page layouts and
 * body.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient {
    #region --classes
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal partial class C1PrintDocument : IStyleOwner, ICollectionOwner, IDocumentLocation, IC1FormatVersionProvider, IDisposable, IC1NativeSerializable {

        // used as substitution text when the document generation is going wrong..
        internal const string c_SubstituteValueString = "???";

        /// <summary>
        /// Format version paired with c_AssemblyVersion in the static _formatVersion, which
        /// FormatVersion and DocumentFormatVersion report.
        /// </summary>
        internal const string c_DocumentVersion = "2.7";

        /// <summary>
        /// Hidden from designers and editors; within this class it is used only to build
        /// _formatVersion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_AssemblyVersion = "4.5.20202.451";

        #region --properties non-serializable
        /// <summary>
        /// Every owned part is created by the virtual InitDocument, so the collections already
        /// exist when deserialization fills them in place.
        /// </summary>
        public C1PrintDocument() {
            InitDocument();
        }

        /// <summary>
        /// Releases the creation graphics if the document was never disposed; Dispose nulls the
        /// field, so after an explicit call this finds nothing left to release.
        /// </summary>
        ~C1PrintDocument() {
            Dispose();
        }

        /// <summary>
        /// Private bridge that exposes the Reflowable bit of _flags as an XML attribute; its
        /// default of true matches SetDefaultValues, which starts _flags with only that bit set.
        /// </summary>
        [XmlAttribute("Reflowable"), DefaultValue(true)]
        private bool SerializeReflowable {
            get { return GetFlag(c_flgReflowable); }
            set { SetFlag(c_flgReflowable, value); }
        }

        // Serialization control..	
        [SmartAssembly.Attributes.DoNotObfuscate()]
        protected bool ShouldSerializeAutoEmbedFonts() {
            // Always false, so attribute-driven serialization never writes AutoEmbedFonts.
            return false;
        }

        [SmartAssembly.Attributes.DoNotObfuscate()]
        protected bool ShouldSerializeStyle() {
            // The style is written only when it exists and itself reports something to write; an
            // inline style with nothing set is skipped.
            return _style != null && _style.ShouldSerialize();
        }

        /// <summary>
        /// Tag delimiters and the escape string are persisted only when they differ from the
        /// c_DefTag* constants; string != compares contents, so a separately built "[" still counts
        /// as the default.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate()]
        protected bool ShouldSerializeTagOpenParen() { return _tagOpenParen != c_DefTagOpenParen; }

        [SmartAssembly.Attributes.DoNotObfuscate()]
        protected bool ShouldSerializeTagCloseParen() { return _tagCloseParen != c_DefTagCloseParen; }

        [SmartAssembly.Attributes.DoNotObfuscate()]
        protected bool ShouldSerializeTagEscapeString() { return _tagEscapeString != c_DefTagEscapeString; }

        /// <summary>
        /// A null dialog class means the built-in dialog is used, and then nothing is written.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate()]
        protected bool ShouldSerializeTagsInputDialogClassName() { return _tagsInputDialogClass != null; }
        #endregion

        #region --defaults & sserialization
        /// <summary>
        /// Writes numbered properties in a fixed order; NS_DeserializeProp matches on id, not
        /// position, so only the ids must stay in step. SystemInfo is created fresh here rather
        /// than taken from the systemInfo field.
        /// </summary>
        virtual internal void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer) {
            SystemInfo si = new SystemInfo();
            si.Initialize();
            writer.WriteObjectProp(c_SystemInfoPropertyId, si, false, false);

            // Forces the creation graphics to exist so the dpi written is that of a real device;
            // on a fresh document this probes the measurement device. If creationGraphics already
            // exists, the current _serializedSetting values are written unchanged.
            EnsureCreationGraphicsPropertiesSet();
            writer.WriteFloatProp(c_CreationdpiPropertyId, creationGraphics.DpiX);
            writer.WriteEnumProp(c_CreationDevicePropertyId, (long)_serializedSettingDevice);
            writer.WriteStringProp(c_CreationPrinterNamePropertyId, _serializedSettingPrinterName);

            // The IfNotEmpty and IfNotNull variants are used for members that can be empty or
            // null; when such a property is absent from a stream, its id never reaches
            // NS_DeserializeProp and the member keeps what InitDocument created.
            writer.WriteStylePropIfNotEmpty(c_StylePropertyId, _style);
            // Dictionary and tags use the ItemsNoReferenced serializer while outlines use the
            // plain OwnedCollectionBase serializer; NS_DeserializeProp passes the same serializer
            // for each id, and the pairs must stay matched.
            writer.WriteListPropIfNotEmpty(c_DictionaryPropertyId, _dictionary, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);
            // The third argument equals the value SetDefaultValues assigns; origin, stacking, both
            // units, the EMF type and max pages all follow this pattern.
            writer.WriteEnumProp(c_OriginPropertyId, (long)_origin, (long)c_DefOrigin);
            writer.WriteObjectPropIfNotNull(c_PageNumberingChangePropertyId, _pageNumberingChange, false, false);
            writer.WriteObjectPropIfNotNull(c_BodyPropertyId, _body, false, false);

            writer.WriteListPropIfNotEmpty(c_OutlinesPropertyId, _bookmarks, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseSerializer.Instance, false);
            writer.WriteObjectPropIfNotNull(c_DefaultPageSettingsPropertyId, _docInfo, false, false);
            writer.WriteObjectPropIfNotNull(c_PageLayoutsPropertyId, _pageLayouts, false, false);
            writer.WriteEnumProp(c_StackingPropertyId, (long)_stacking, (long)StackingRulesEnum.BlockTopToBottom);
            writer.WriteEnumProp(c_DefaultUnitPropertyId, (long)_defaultUnit, (long)UnitTypeEnum.Inch);
            writer.WriteEnumProp(c_ResolvedUnitPropertyId, (long)_resolvedUnit, (long)UnitTypeEnum.Document);
            writer.WriteListPropIfNotEmpty(c_TagsPropertyId, _tags, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);

            // The three tag strings go through the same ShouldSerialize checks as the
            // attribute-driven path, so both paths omit the default delimiters.
            if (ShouldSerializeTagOpenParen())
                writer.WriteStringProp(c_TagOpenParenPropertyId, _tagOpenParen);
            if (ShouldSerializeTagCloseParen())
                writer.WriteStringProp(c_TagCloseParenPropertyId, _tagCloseParen);
            if (ShouldSerializeTagEscapeString())
                writer.WriteStringProp(c_TagEscapeStringPropertyId, _tagEscapeString);

            writer.WriteEnumProp(c_EmfTypePropertyId, (long)_emfType, (long)System.Drawing.Imaging.EmfType.EmfPlusOnly);

            // Every boolean option travels together as the single _flags int, with no default
            // argument, unlike the neighbouring properties.
            writer.WriteIntProp(c_PropertyIdFlags, _flags);
            writer.WriteIntProp(c_MaxPagesPropertyId, _maxPages, c_DefMaxPages);

            if (ShouldSerializeTagsInputDialogClassName())
                writer.WriteTypeProp(c_TagsInputDialogClassPropertyId, _tagsInputDialogClass);

            // Read back into _documentCreationModeHolder; CreationMode exposes it read-only and
            // SetDefaultValues resets it to Unknown.
            writer.WriteEnumProp(c_CreationModePropertyId, (long)_documentCreationModeHolder);
        }

        /// <summary>
        /// Reads properties until ReadProp reports none left, sending each to the virtual
        /// NS_DeserializeProp so derived documents can handle extra ids.
        /// </summary>
        virtual internal void NS_Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            while (reader.ReadProp()) NS_DeserializeProp(reader);
        }

        /// <summary>
        /// Restores stored fields only: the creation dpi lands in _serializedSettingDpi and no
        /// graphics object is built, which RestoreFromSerializedProperties does from these values.
        /// An id with no case here does nothing in this switch.
        /// </summary>
        virtual internal void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            switch (reader.PropId) {
                case c_SystemInfoPropertyId:
                    // ReadObject receives the current instance and the expected type, and its
                    // result replaces the field, unlike the body and collections further down.
                    systemInfo = (SystemInfo)reader.ReadObject(systemInfo, null, typeof(SystemInfo));
                    break;
                case c_CreationdpiPropertyId:
                    _serializedSettingDpi = reader.ReadFloat();
                    break;
                case c_CreationDevicePropertyId:
                    _serializedSettingDevice = (MeasurementDeviceEnum)reader.ReadEnum();
                    break;
                case c_CreationPrinterNamePropertyId:
                    _serializedSettingPrinterName = reader.ReadString();
                    break;
                case c_OriginPropertyId:
                    _origin = (DocumentOriginEnum)reader.ReadEnum();
                    break;
                case c_PageNumberingChangePropertyId: {
                        _pageNumberingChange
                            = (PageNumberingChange)reader.ReadObject(_pageNumberingChange, null, typeof(PageNumberingChange));
                        break;
                    }
                case c_BodyPropertyId:
                    // Body, outlines, dictionary, page settings, page layouts and tags are read
                    // into the instances InitDocument made; the return value is discarded, so
                    // these fields must be non-null before deserializing.
                    reader.ReadObject(_body, null, null);
                    break;
                case c_OutlinesPropertyId:
                    reader.ReadObject(_bookmarks, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseSerializer.Instance, null);
                    break;
                case c_DictionaryPropertyId:
                    reader.ReadObject(_dictionary, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, null);
                    break;

                case c_DefaultPageSettingsPropertyId:
                    reader.ReadObject(_docInfo, null, null);
                    break;

                case c_PageLayoutsPropertyId:
                    reader.ReadObject(_pageLayouts, null, null);
                    break;

                case c_StackingPropertyId:
                    _stacking = (StackingRulesEnum)reader.ReadEnum();
                    break;

                case c_DefaultUnitPropertyId:
                    _defaultUnit = (UnitTypeEnum)reader.ReadEnum();
                    break;

                case c_ResolvedUnitPropertyId:
                    _resolvedUnit = (UnitTypeEnum)reader.ReadEnum();
                    break;

                case c_TagsPropertyId:
                    reader.ReadObject(_tags, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, null);
                    break;

                case c_StylePropertyId:
                    // Style properties are read into the existing inline style, which keeps its
                    // owner link to this document.
                    reader.ReadStyle(_style);
                    break;

                case c_TagOpenParenPropertyId:
                    // Tag strings read here bypass the TagOpenParen, TagCloseParen and
                    // TagEscapeString setters, so their null-or-empty checks are not applied to
                    // stored values.
                    _tagOpenParen = reader.ReadString();
                    break;

                case c_TagCloseParenPropertyId:
                    _tagCloseParen = reader.ReadString();
                    break;

                case c_TagEscapeStringPropertyId:
                    _tagEscapeString = reader.ReadString();
                    break;

                case c_EmfTypePropertyId:
                    _emfType = (System.Drawing.Imaging.EmfType)reader.ReadEnum();
                    break;

                case c_PropertyIdFlags:
                    // Replaces every boolean option at once, including the Reflowable bit.
                    _flags = reader.ReadInt();
                    break;

                case c_MaxPagesPropertyId:
                    _maxPages = reader.ReadInt();
                    break;

                case c_TagsInputDialogClassPropertyId:
                    _tagsInputDialogClass = reader.ReadType();
                    break;

                case c_CreationModePropertyId:
                    _documentCreationModeHolder = (DocumentCreationMode)reader.ReadEnum();
                    break;

            }
        }

        /// <summary>
        /// Resets scalar settings only; collection contents are handled by Clear, and InitDocument
        /// calls this after creating the collections.
        /// </summary>
        private void SetDefaultValues() {
            // reset data members
            this._origin = C1PrintDocument.c_DefOrigin;
            this._stacking = C1PrintDocument.c_DefStacking;
            this._defaultUnit = C1PrintDocument.c_DefDefaultUnit;
            // Goes through _SetResolvedUnit rather than the ResolvedUnit property, so no
            // ResolvedUnitChanged event fires during a reset.
            _SetResolvedUnit(C1PrintDocument.c_DefResolvedUnit);
            // Only the Reflowable bit is set; every other flag-backed option, such as ClipPage or
            // DoEvents, starts false.
            this._flags = (c_flgReflowable);

            // strings
            this._tagOpenParen = C1PrintDocument.c_DefTagOpenParen;
            this._tagCloseParen = C1PrintDocument.c_DefTagCloseParen;
            this._tagEscapeString = C1PrintDocument.c_DefTagEscapeString;

            // enums
            this._emfType = C1PrintDocument.c_DefEmfType;

            // native serialization only
            this._documentCreationModeHolder = DocumentCreationMode.Unknown;

            // Zero marks that no creation dpi was stored; RestoreFromSerializedProperties treats
            // any value at or below zero by choosing the best printer.
            _serializedSettingDpi = 0;
            this._maxPages = c_DefMaxPages;
        }
        #endregion

        #region --serialization

        #region serialization support

        /// <summary>
        /// The getter reports the live creation dpi, creating the graphics if needed; the setter
        /// only records the value without touching graphics, the same split used by the device and
        /// printer-name bridges below.
        /// </summary>
        [XmlAttribute("CreationDpi")]
        float SerializeCreationDpi {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return creationGraphics.DpiX;
            }
            set {
                _serializedSettingDpi = value;
            }
        }

        /// <summary>
        /// Reading first makes sure the creation settings were derived, so a fresh document
        /// serializes the device actually in use.
        /// </summary>
        [XmlAttribute("C1dCreationDevice")]
        MeasurementDeviceEnum SerializeCreationDevice {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return _serializedSettingDevice;
            }
            set {
                _serializedSettingDevice = value;
            }
        }

        [XmlAttribute("C1dCreationPrinterName")]
        string SerializeCreationPrinterName {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return _serializedSettingPrinterName;
            }
            set {
                _serializedSettingPrinterName = value;
            }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCreationDevice() {
            // True only after CreationDevice or CreationPrinterName was assigned; values derived
            // automatically or read from a stream leave this false.
            return _creationDevicePropertiesSet;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCreationDevice() {
            // Clears the explicit-setting mark and drops the current graphics, then rebuilds them
            // from the process-wide measurement device, so the document returns to derived
            // settings.
            _creationDevicePropertiesSet = false;
            if (creationGraphics != null) {
                creationGraphics.Dispose();
                creationGraphics = null;
            }

            EnsureCreationGraphicsPropertiesSet();
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCreationPrinterName() {
            return _creationDevicePropertiesSet;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCreationPrinterName() {
            // Device and printer name share one mark and one graphics object, so resetting either
            // resets both.
            ResetCreationDevice();
        }

        #endregion

        #region --CreationGraphics family
        void CheckCreationChangeAvailability() {
            // Guards the creation setters: while BusyState is anything but Ready, for example
            // Saving inside Save, changing these settings throws.
            if (BusyState != BusyStateEnum.Ready)
                throw new Exception("CreationDpi, CreationPrinterName, " +
                    "CreationDevice, CreationGraphics properties cannot be " +
                    "changed during generating of the document.");
        }

        /// <summary>
        /// Ensures that basic creation graphics( actualCreationDevice, 
        /// actualCreationPrinterName, creationGraphics, 
        /// _serializedSettingDevice, _serializedSettingPrinterName )
        /// is initialized.
        /// </summary>
        void EnsureCreationGraphicsPropertiesSet() {
            // An existing graphics object means the settings were already derived or set
            // explicitly, so nothing is recomputed and explicit choices survive.
            if (creationGraphics != null)
                return;
            // The document starts from the process-wide measurement device and printer; the stored
            // _serializedSetting* copies and the actual copies begin equal.
            EnsureMeasurementDeviceCreated();
            _serializedSettingDevice = _measurementDevice;
            _serializedSettingPrinterName = _measurementPrinter;

            actualCreationDevice = _measurementDevice;
            actualCreationPrinterName = _measurementPrinter;

            switch (_serializedSettingDevice) {
                case MeasurementDeviceEnum.Screen:
                    creationGraphics = GraphicsHolder.FromScreen();
                    break;
                case MeasurementDeviceEnum.Printer: {
                        // With no printer name the best available printer is chosen, and the
                        // stored settings take whatever was found, which is the screen when no
                        // printer name comes back.
                        if (string.IsNullOrEmpty(_serializedSettingPrinterName)) {
                            SelectBestCreationPrinter(
                                false, out actualCreationDevice,
                                out actualCreationPrinterName,
                                out creationGraphics);
                            _serializedSettingDevice = actualCreationDevice;
                            _serializedSettingPrinterName = actualCreationPrinterName;
                        }
                        else {
                            // A named printer that cannot be opened (zero handle) falls back to
                            // the screen without an error; the stored device becomes Screen but
                            // the stored printer name is kept.
                            IntPtr dcPrinter = PrinterUtil.CreateIC(
                                _serializedSettingPrinterName);
                            if (dcPrinter == IntPtr.Zero) {
                                creationGraphics = GraphicsHolder.FromScreen();
                                actualCreationDevice = MeasurementDeviceEnum.Screen;
                                _serializedSettingDevice = MeasurementDeviceEnum.Screen;
                                actualCreationPrinterName = null;
                            }
                            else {
                                creationGraphics = GraphicsHolder.FromDC(dcPrinter);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Acts basically like EnsureCreationGraphicsPropertiesSet, 
        /// but follows _serializedSettingDpi and _serializedSetting...
        /// when initializing.
        /// </summary>
        void RestoreFromSerializedProperties() {
            EnsureMeasurementDeviceCreated();

            // Any existing graphics are disposed first so every path starts from null; the last
            // fallback depends on this, because EnsureCreationGraphicsPropertiesSet does nothing
            // while creationGraphics is set.
            if (creationGraphics != null) {
                creationGraphics.Dispose();
                creationGraphics = null;
            }

            // Tries, in order: no stored dpi, the screen, the named printer, any printer at the
            // stored dpi, then the stored device; each successful step returns at once. A dpi at
            // or below zero picks the best printer, and stored and actual settings take its
            // values.
            if (_serializedSettingDpi <= 0) {
                SelectBestCreationPrinter(
                    false, out _serializedSettingDevice,
                    out _serializedSettingPrinterName,
                    out creationGraphics);

                actualCreationDevice = _serializedSettingDevice;
                actualCreationPrinterName = _serializedSettingPrinterName;

                return;
            }

            // Dpis are compared after truncation to int, so a stored 96.0 matches a screen
            // reporting 96.7, while a stored 95.9 does not.
            if ((int)_serializedSettingDpi == (int)GraphicsUtils.ScreenDpiX) {
                creationGraphics = GraphicsHolder.FromScreen();
                actualCreationDevice = MeasurementDeviceEnum.Screen;
                actualCreationPrinterName = null;
                return;
            }

            // The stored printer is reused only if it opens, passes CheckMeasurementPrinter and
            // its horizontal dpi matches. Example: stored 600 with that printer still at 600
            // reuses it; at 1200 the code falls through to the dpi search.
            if (!string.IsNullOrEmpty(_serializedSettingPrinterName)) {
                IntPtr dcPrinter = PrinterUtil.CreateIC(_serializedSettingPrinterName);
                // CheckMeasurementPrinter deletes the DC itself on failure, and the && skips the
                // block, so no second DeleteDC happens for that case.
                if (dcPrinter != IntPtr.Zero && CheckMeasurementPrinter(dcPrinter, _serializedSettingPrinterName, false)) {
                    if ((int)PrinterUtil.GetPrinterInfoInch(dcPrinter).X == (int)_serializedSettingDpi) {
                        creationGraphics = GraphicsHolder.FromDC(dcPrinter);
                        _serializedSettingDevice = MeasurementDeviceEnum.Printer;
                        actualCreationDevice = MeasurementDeviceEnum.Printer;
                        actualCreationPrinterName = _serializedSettingPrinterName;
                        return;
                    }
                    // Reached only when the printer passed the check but its dpi differs; the
                    // handle is released before other printers are searched.
                    C1.Util.Win.Win32.DeleteDC(dcPrinter);
                }
            }

            string printerName;
            IntPtr printerDc;
            // Looks for any printer with the stored dpi; a zero handle back means none was found.
            PrinterUtil.FindPrinterDc(
                _serializedSettingDpi,
                out printerDc, out printerName);

            // Only the actual settings change here; _serializedSettingDevice and the stored
            // printer name stay as they were read.
            if (printerDc != IntPtr.Zero) {
                creationGraphics = GraphicsHolder.FromDC(printerDc);
                actualCreationDevice = MeasurementDeviceEnum.Printer;
                actualCreationPrinterName = printerName;
                return;
            }

            // With no printer at that dpi, a stored Screen device uses the screen even though its
            // dpi differs from the stored one; otherwise everything is rebuilt from the
            // measurement device, overwriting the stored device and printer name.
            if (_serializedSettingDevice == MeasurementDeviceEnum.Screen) {
                creationGraphics = GraphicsHolder.FromScreen();
                actualCreationDevice = MeasurementDeviceEnum.Screen;
                actualCreationPrinterName = null;
            }
            else {
                EnsureCreationGraphicsPropertiesSet();
            }
        }

        /// <summary>
        /// Calls PrinterUtil.FindBestPrinter with 300; a null or empty printer name means no
        /// printer qualified and a screen holder is returned, otherwise a holder is built on the
        /// returned DC. The dpi found is not passed back to callers.
        /// </summary>
        private static void SelectBestCreationPrinter(
            bool firstCall,
            out MeasurementDeviceEnum device,
            out string printerName,
            out GraphicsHolder graphics) {
            float dpi;
            IntPtr printerDc;
            PrinterUtil.FindBestPrinter(300f, out dpi, out printerDc, out printerName);
            if (string.IsNullOrEmpty(printerName)) {
                device = MeasurementDeviceEnum.Screen;
                graphics = GraphicsHolder.FromScreen();
                return;
            }
            device = MeasurementDeviceEnum.Printer;
            graphics = GraphicsHolder.FromDC(printerDc);
        }

        /// <summary>
        /// Accepts a printer only when the lowest raster capability bit is set and its dpi is
        /// square and at least 300. Example: 600x600 passes, while 600x300 and 200x200 fail. On
        /// failure the DC is deleted here, so callers must not use it after a false result or an
        /// exception.
        /// </summary>
        private static bool CheckMeasurementPrinter(IntPtr printerDc, string printerName, bool throwOnError) {
            if ((C1.Util.Win.Win32.GetDeviceCaps(printerDc, c_RasterCaps) & 1) == 0) {
                C1.Util.Win.Win32.DeleteDC(printerDc);
                if (throwOnError)
                    throw new Exception(string.Format(
                        "Printer [{0}] cannot be used as measurement device.", printerName));
                return false;
            }

            PointF dpi = PrinterUtil.GetPrinterInfoInch(printerDc);
            if (dpi.X != dpi.Y || dpi.X < 300f) {
                C1.Util.Win.Win32.DeleteDC(printerDc);
                if (throwOnError)
                    throw new Exception(string.Format(
                        "Printer [{0}] cannot be used as measurement device.", printerName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Raw access for other library code; unlike CreationGraphics it neither creates the holder
        /// on demand nor disposes the previous one when assigned.
        /// </summary>
        internal GraphicsHolder CreationGraphicsHolder {
            get { return creationGraphics; }
            set { creationGraphics = value; }
        }

        /// <summary>
        /// Returns a new holder on each call rather than the shared _measurementGraphics, so
        /// callers can use and dispose it independently. A printer that cannot be opened yields a
        /// screen holder instead of an error, unlike InitMeasurementDevice, which throws.
        /// </summary>
        internal static GraphicsHolder CloneMeasurementGraphics() {
            EnsureMeasurementDeviceCreated();
            lock (typeof(C1PrintDocument)) {
                switch (_measurementDevice) {
                    case MeasurementDeviceEnum.Printer: {
                            IntPtr printerIc = PrinterUtil.CreateIC(_measurementPrinter);
                            if (printerIc == IntPtr.Zero)
                                return GraphicsHolder.FromScreen();
                            else
                                return GraphicsHolder.FromDC(printerIc);
                        }
                    case MeasurementDeviceEnum.Screen:
                        return GraphicsHolder.FromScreen();
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Rebuilds the shared measurement graphics from the current _measurementDevice and
        /// _measurementPrinter; the MeasurementDevice and MeasurementPrinterName setters call it
        /// after changing those fields.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate()]
        internal static void InitMeasurementDevice() {
            // The old holder is disposed first and then replaced. If the code below throws, the
            // static field is left null, so the next use creates a new holder.
            lock (typeof(C1PrintDocument)) {
                if (_measurementGraphics != null) {
                    _measurementGraphics.Dispose();
                    _measurementGraphics = null;
                }

                switch (_measurementDevice) {
                    case MeasurementDeviceEnum.Printer: {
                            // With no printer name the best printer is picked, which also switches
                            // _measurementDevice to Screen when no printer name comes back.
                            if (string.IsNullOrEmpty(_measurementPrinter)) {
                                SelectBestCreationPrinter(
                                    _measurementGraphics == null,
                                    out _measurementDevice,
                                    out _measurementPrinter,
                                    out _measurementGraphics);
                            }
                            else {
                                // A named printer must open and pass CheckMeasurementPrinter with
                                // throwing enabled, so a bad name surfaces as an exception to the
                                // setter's caller rather than a silent screen fallback.
                                IntPtr printerIc = PrinterUtil.CreateIC(_measurementPrinter);
                                if (printerIc == IntPtr.Zero) {
                                    throw new Exception(
                                        string.Format(
                                        "The printer [{0}] cannot be used.",
                                        _measurementPrinter));
                                }

                                CheckMeasurementPrinter(printerIc, _measurementPrinter, true);
                                _measurementGraphics = GraphicsHolder.FromDC(printerIc);
                            }
                            break;
                        }
                    case MeasurementDeviceEnum.Screen:
                        _measurementGraphics = GraphicsHolder.FromScreen();
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Lazily creates the shared measurement graphics; the first use always goes through
        /// SelectBestMeasurementDevice, which picks the best printer whatever _measurementDevice
        /// held before.
        /// </summary>
        internal static void EnsureMeasurementDeviceCreated() {
            lock (typeof(C1PrintDocument)) {
                if (_measurementGraphics != null)
                    return;

                SelectBestMeasurementDevice();
            }
        }

        /// <summary>
        /// Indicates a device that will be used for creating a text measurements when 
        /// generating a document. 
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        RefreshProperties(RefreshProperties.All),
        XmlIgnore, Browsable(true)
        ]
        public MeasurementDeviceEnum CreationDevice {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return this._serializedSettingDevice;
            }
            set {
                if (this._serializedSettingDevice == value)
                    return;

                // The busy check comes before any graphics work, so nothing is allocated when a
                // change is refused.
                CheckCreationChangeAvailability();

                EnsureMeasurementDeviceCreated();
                // The new holder is built in this local, which hides the field; the old holder in
                // this.creationGraphics is disposed only after the new one exists, so a throw
                // below leaves the previous graphics in use.
                GraphicsHolder creationGraphics = null;

                switch (value) {
                    case MeasurementDeviceEnum.Printer: {
                            // With no stored printer name the best printer is chosen and the
                            // actual settings updated; when none is found the actual device
                            // becomes Screen while the stored device is still set to Printer
                            // below.
                            if (string.IsNullOrEmpty(_serializedSettingPrinterName))
                                SelectBestCreationPrinter(
                                    false, out actualCreationDevice,
                                    out actualCreationPrinterName,
                                    out creationGraphics);
                            else {
                                // A named printer that cannot be opened throws here, unlike
                                // EnsureCreationGraphicsPropertiesSet, which falls back to the
                                // screen.
                                IntPtr creationDC = PrinterUtil.CreateIC(
                                    _serializedSettingPrinterName);
                                if (creationDC == IntPtr.Zero) {
                                    throw new Exception(
                                        string.Format(
                                        "The printer [{0}] cannot be used.",
                                        this._serializedSettingPrinterName));
                                }
                                creationGraphics = GraphicsHolder.FromDC(creationDC);
                            }
                            break;
                        }

                    case MeasurementDeviceEnum.Screen:
                        creationGraphics = GraphicsHolder.FromScreen();
                        this.actualCreationDevice = MeasurementDeviceEnum.Screen;
                        this.actualCreationPrinterName = null;
                        break;

                    default:
                        throw new NotImplementedException();
                }

                if (this.creationGraphics != null)
                    this.creationGraphics.Dispose();

                this.creationGraphics = creationGraphics;

                this._serializedSettingDevice = value;
                // Marks the settings as explicit, so ShouldSerializeCreationDevice and
                // ShouldSerializeCreationPrinterName now return true.
                _creationDevicePropertiesSet = true;
            }
        }

        /// <summary>
        /// Gets or set the printer name which will be used for creating the text measurements - 
        /// the device is determined by <see cref="CreationDevice"/> property. 
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        RefreshProperties(RefreshProperties.All),
        XmlIgnore, Browsable(true)
        ]
        public string CreationPrinterName {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return _serializedSettingPrinterName;
            }
            set {
                // String == compares contents and null equals null, so assigning the current name
                // is a no-op.
                if (this._serializedSettingPrinterName == value)
                    return;

                CheckCreationChangeAvailability();

                EnsureMeasurementDeviceCreated();
                // The name changes the graphics only while the stored device is Printer; a null or
                // empty name then reverts to the best available printer.
                if (this._serializedSettingDevice == MeasurementDeviceEnum.Printer) {
                    GraphicsHolder creationGraphics = null;
                    if (string.IsNullOrEmpty(value)) {
                        SelectBestCreationPrinter(
                            false, out this.actualCreationDevice,
                            out this.actualCreationPrinterName,
                            out creationGraphics);
                    }
                    else {
                        IntPtr creationDC = PrinterUtil.CreateIC(value);
                        if (creationDC == IntPtr.Zero) {
                            throw new Exception(
                                string.Format(
                                "The printer [{0}] cannot be used.", value));
                        }
                        creationGraphics = GraphicsHolder.FromDC(creationDC);
                    }

                    if (this.creationGraphics != null)
                        this.creationGraphics.Dispose();
                    this.creationGraphics = creationGraphics;
                }
                else {
                    // to here to notify of the error if the printer can't be initialized..
                    IntPtr creationDC = PrinterUtil.CreateIC(value);
                    // On the screen device the name is only checked: an IC is opened and deleted
                    // at once, and the name is stored for a later switch to Printer.
                    if (creationDC == IntPtr.Zero) {
                        throw new Exception(
                            string.Format(
                            "The printer [{0}] cannot be used.", value));
                    }

                    C1.Util.Win.Win32.DeleteDC(creationDC);
                }

                this._serializedSettingPrinterName = value;
                _creationDevicePropertiesSet = true;
            }
        }

        /// <summary>
        /// Gets or sets a dpi which will be used for creating the text measurements.
        /// </summary>
        [XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public float CreationDpi {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return creationGraphics.DpiX;
            }
            set {
                // Zero and negative dpis are rejected before anything else is examined.
                if (value <= 0)
                    throw new Exception(string.Format("Invalid dpi - [{0}].", value));

                // An existing holder with the same truncated dpi makes the call a no-op, e.g.
                // setting 300.4 when the device reports 300.
                if (this.creationGraphics != null)
                    if ((int)this.creationGraphics.DpiX == (int)value)
                        return;

                CheckCreationChangeAvailability();

                EnsureMeasurementDeviceCreated();
                GraphicsHolder creationGraphics = null;

                // The screen dpi is tried first, then the measurement device's dpi, reusing its
                // device and printer; otherwise any printer with that dpi is searched for, and
                // finding none throws.
                if ((int)value == (int)GraphicsUtils.ScreenDpiX) {
                    creationGraphics = GraphicsHolder.FromScreen();

                    this.actualCreationDevice = MeasurementDeviceEnum.Screen;
                    this._serializedSettingDevice = MeasurementDeviceEnum.Screen;

                    this.actualCreationPrinterName = null;
                }
                else if ((int)value == (int)MeasurementDpi) {
                    this._serializedSettingDevice = _measurementDevice;
                    this._serializedSettingPrinterName = _measurementPrinter;

                    this.actualCreationDevice = this._serializedSettingDevice;
                    switch (this.actualCreationDevice) {
                        case MeasurementDeviceEnum.Printer: {
                                IntPtr creationDC = PrinterUtil.CreateIC(this._serializedSettingPrinterName);
                                if (creationDC != IntPtr.Zero) {
                                    creationGraphics = GraphicsHolder.FromDC(creationDC);
                                    this.actualCreationPrinterName = this._serializedSettingPrinterName;
                                }
                                break;
                            }
                        case MeasurementDeviceEnum.Screen:
                            creationGraphics = GraphicsHolder.FromScreen();
                            this.actualCreationPrinterName = null;
                            break;
                    }
                }

                // Example: with a 96 dpi screen and a 300 dpi measurement printer, setting 600
                // skips both branches above and succeeds only if FindPrinterDc returns a 600 dpi
                // printer.
                if (creationGraphics == null) {
                    string printerName;
                    IntPtr printerDc;
                    PrinterUtil.FindPrinterDc(
                        value,
                        out printerDc, out printerName);

                    if (printerDc != IntPtr.Zero) {
                        creationGraphics = GraphicsHolder.FromDC(printerDc);

                        this.actualCreationDevice = MeasurementDeviceEnum.Printer;
                        this.actualCreationPrinterName = printerName;

                        this._serializedSettingDevice = MeasurementDeviceEnum.Printer;
                        this._serializedSettingPrinterName = printerName;
                    }
                    else {
                        throw new Exception(string.Format(
                            "Unable to create the Graphics for dpi - [{0}].", value));
                    }
                }

                // Unlike the device and printer-name setters, this one leaves
                // _creationDevicePropertiesSet unchanged.
                if (this.creationGraphics != null)
                    this.creationGraphics.Dispose();

                this.creationGraphics = creationGraphics;
            }
        }

        /// <summary>
        /// Gets or sets a device which will be used for creating the text measurements.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public Graphics CreationGraphics {
            get {
                EnsureCreationGraphicsPropertiesSet();
                return creationGraphics.Graphics;
            }
            set {
                // The caller's Graphics is wrapped by GraphicsHolder.FromGraphics; stored device
                // and printer settings are left as they were and no busy-state check is made, so
                // only the actual settings report Screen.
                if (value == null)
                    throw new ArgumentException();

                if (this.creationGraphics != null)
                    this.creationGraphics.Dispose();

                this.creationGraphics = GraphicsHolder.FromGraphics(value);

                // can't figure out which device is supposed to be used so..
                this.actualCreationDevice = MeasurementDeviceEnum.Screen;
                this.actualCreationPrinterName = null;
            }
        }

        /// <summary>
        /// Gets a device used as basis for creating a document.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MeasurementDeviceEnum ActualCreationDevice {
            // Can differ from CreationDevice, for example after a printer search fell back to the
            // screen or after a Graphics was assigned directly.
            get {
                this.EnsureCreationGraphicsPropertiesSet();
                return actualCreationDevice;
            }
        }

        /// <summary>
        /// When the device is printer - gets a printer name used as basis for creating a document.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActualCreationPrinterName {
            get {
                this.EnsureCreationGraphicsPropertiesSet();
                return actualCreationPrinterName;
            }
        }
        #endregion

        #region --measurement device
        /// <summary>
        /// This method attempts to set the best measurement device. By 'the best' - it means 'the printer with
        /// maximum (x) resolution', anyway still better if the printer have the same resolution by x and y and
        /// the resolution is at least 300 dpi/ppi.
        /// </summary>
        /// <remarks>
        /// All of the generated documents already generated will still store the old measurement printer's
        /// dpi. This dpi information in docs could be changed (i.e. set to the new measurement's dpi) by
        /// using the <see cref="CreationDpi"/> property.
        /// </remarks>
        public static void SelectBestMeasurementDevice() {
            // The old holder is disposed, then all three static fields are replaced by the result
            // of SelectBestCreationPrinter.
            lock (typeof(C1PrintDocument)) {
                if (_measurementGraphics != null)
                    _measurementGraphics.Dispose();

                SelectBestCreationPrinter(
                    _measurementGraphics == null,
                    out _measurementDevice,
                    out _measurementPrinter,
                    out _measurementGraphics);
            }
        }

        /// <summary>
        /// Gets or sets a flag determining whether the printer is used when the default page settings
        /// of a new document are determined.
        /// </summary>
        public static bool UsePrinterForDefaultPageSettings {
            // A static flag, so a change applies to every document in the process, not to one
            // instance.
            get { return _usePrinterForDefaultPageSettings; }
            set { _usePrinterForDefaultPageSettings = value; }
        }

        /// <summary>
        /// Gets the dpi of the text measurement device (screen or printer).
        /// </summary>
        public static float MeasurementDpi {
            get {
                // Monitor locks are reentrant, so the nested lock taken by
                // EnsureMeasurementDeviceCreated on the same type object does not block the thread
                // already holding it.
                lock (typeof(C1PrintDocument)) {
                    EnsureMeasurementDeviceCreated();
                    return _measurementGraphics.DpiX;
                }
            }
        }

        public static Graphics MeasurementGraphics {
            get {
                lock (typeof(C1PrintDocument)) {
                    EnsureMeasurementDeviceCreated();
                    return _measurementGraphics.Graphics;
                }
            }
        }

        public static string MeasurementPrinterName {
            get {
                lock (typeof(C1PrintDocument)) {
                    EnsureMeasurementDeviceCreated();
                    // A null printer name, as left when the screen is the device, is reported as
                    // an empty string.
                    return _measurementPrinter == null ?
                        string.Empty : _measurementPrinter;
                }
            }
            set {
                lock (typeof(C1PrintDocument)) {
                    // Setting the same name does nothing; a new name rebuilds the shared graphics
                    // only while the device is Printer, otherwise it is kept for a later switch.
                    if (value == _measurementPrinter)
                        return;

                    _measurementPrinter = value;

                    if (_measurementDevice == MeasurementDeviceEnum.Printer)
                        InitMeasurementDevice();
                }
            }
        }

        /// <summary>
        /// A device type used for measuring text in this application.
        /// </summary>
        public static MeasurementDeviceEnum MeasurementDevice {
            get {
                lock (typeof(C1PrintDocument)) {
                    EnsureMeasurementDeviceCreated();
                    return _measurementDevice;
                }
            }

            set {
                lock (typeof(C1PrintDocument)) {
                    // Changing the device always rebuilds the shared graphics; switching to
                    // Printer with a stored name that no longer opens throws from
                    // InitMeasurementDevice.
                    if (value == _measurementDevice)
                        return;

                    _measurementDevice = value;

                    InitMeasurementDevice();
                }
            }
        }
        #endregion

        #endregion

        //----------------------------------------------------------------------------
        #region --private & internal implementation

        private void _SetResolvedUnit(UnitTypeEnum value) {
            // Assigns without raising ResolvedUnitChanged; the public ResolvedUnit setter calls
            // this and then raises the event itself.
            _resolvedUnit = value;
        }

        private void SetFlag(int testVal, bool value) {
            // Each c_flg constant is a distinct bit of _flags, so the boolean options share this
            // one int, which NS_Serialize writes as a single property.
            Utils.SetFlag(ref this._flags, testVal, value);
        }

        bool GetFlag(int testVal) {
            return Utils.GetFlag(_flags, testVal);
        }

        private void OnLongOperation(object sender, LongOperationEventArgs e) {
            // Adapts serializer progress events to the document's own OnLongOperation.
            this.OnLongOperation(e.Complete, e.CanCancel);
        }

        /// <summary>
        /// Raised only by the DefaultUnit setter, after the value has actually changed.
        /// </summary>
        protected virtual void OnDefaultUnitChanged() {
            if (DefaultUnitChanged != null)
                DefaultUnitChanged(this, EventArgs.Empty);
        }

        protected virtual void OnResolvedUnitChanged() {
            if (this.ResolvedUnitChanged != null)
                ResolvedUnitChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by SetBusyState only when the state really changes.
        /// </summary>
        protected virtual void OnBusyStateChanged() {
            if (BusyStateChanged != null)
                BusyStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the long operation is being performed.
        /// (applies on each saved object)
        /// </summary>
        /// <param name="complete">Complete knob position - 0 to 1.</param>
        /// <param name="canCancel">If <b>true</b> the operation 
        /// can be cancelled.</param>
        protected internal virtual bool OnLongOperation(double complete, bool canCancel) {
            // Pumps pending window messages first when DoEvents is set. Returns false only when a
            // LongOperation handler sets Cancel; with no handler, or when a handler throws, the
            // result is true and the operation goes on.
            if (DoEvents)
                Application.DoEvents();

            if (LongOperation != null) {
                try {
                    LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
                    LongOperation(this, e);
                    return !e.Cancel;
                }
                catch {
                    return true;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// The owned parts are created here once and kept for the document's life: Clear empties
        /// them instead of replacing them, except DocumentInfo, and deserialization reads into
        /// them.
        /// </summary>
        protected virtual void InitDocument() {
            // lock creation of the inline style to the document.. 
            _style = C1.FenleVelClient.Style.CreateInlineStyle(this);

            _pageLayouts = new DocumentPageLayouts(this);

            _body = new DocumentBody(this);
            _docInfo = new DocumentInfo();
            _tags = new TagCollection(this);

            _bookmarks = new OutlineNodeCollection(this);
            _dictionary = new Dictionary(this);

            SetDefaultValues();
        }

        /// <summary>
        /// An unchanged value returns early, so BusyStateChanged fires once per real transition,
        /// e.g. Ready to Saving and back again during Save.
        /// </summary>
        internal void SetBusyState(BusyStateEnum value) {
            if (_busyState == value)
                return;

            _busyState = value;
            OnBusyStateChanged();
        }

        #endregion

        //----------------------------------------------------------------------------

        #region internal virtual methods

        // documentFormats is defined so that support for more formats could be 
        // easily added without any modifications needed for the existing code.
        internal SerializerBase CreateSerializer(
            BeldaTorFormatEnum documentFormat,
            LongOperationEventHandler loeh,
            params object[] magicInfo) {
            // A non-null handler means the document is being written and progress will be
            // reported, so the total is estimated before serialization starts.
            SerializerBase serializer
                = CreateSerializerStatic(documentFormat, magicInfo);

            // when progress initialized here this means that the document
            // is being serialized not parsed..
            if (loeh != null) {
                // The total counts render objects in the page layouts, plus each body child and
                // the objects it owns. Example: 3 layout objects and two children owning 4 and 0
                // objects give 3 + (1+4) + (1+0) = 9.
                int progressMax = _pageLayouts.GetRenderObjectCount();

                if (_body.HasChildren) {
                    foreach (RenderObject ro in _body.Children) {
                        progressMax += 1 + ro.GetOwnedObjectCount();
                    }
                }

                serializer.ProgressMax = progressMax;
                // _progressTypes is the static list holding RenderObject, the same kind of object
                // counted above.
                serializer.ProgressTypes = _progressTypes;
                serializer.LongOperation += loeh;
            }

            return serializer;
        }

        internal SerializerBase CreateSerializer(BeldaTorFormatEnum documentFormat) {
            // Progress is wired only when LongOperation has subscribers, so the counting walk is
            // skipped when nobody listens.
            return CreateSerializer(
                documentFormat,
                LongOperation == null ? null : new LongOperationEventHandler(this.OnLongOperation));
        }

        internal Font[] GetFonts() {
            return GetUniqueFonts().GetFonts();
        }

        /// <summary>
        /// Starts from the style's default font, then walks the inline style tree, each of the four
        /// page layouts that is set, and the body's children; UniqueFonts groups the results by
        /// family name.
        /// </summary>
        internal UniqueFonts GetUniqueFonts() {
            UniqueFonts fonts = new UniqueFonts();
            // If the default value is not a Font, the as-cast gives null, and AddFont's empty
            // catch drops it.
            fonts.AddFont(this.Style.GetDefaultPropValue(c_FontPropKey) as Font);
            if (_style != null)
                fonts.AddStyle(_style);
            if (_pageLayouts.Default != null)
                fonts.AddPageLayout(_pageLayouts.Default);
            if (_pageLayouts.FirstPage != null)
                fonts.AddPageLayout(_pageLayouts.FirstPage);
            if (_pageLayouts.OddPages != null)
                fonts.AddPageLayout(_pageLayouts.OddPages);
            if (_pageLayouts.EvenPages != null)
                fonts.AddPageLayout(_pageLayouts.EvenPages);
            if (_body.HasChildren)
                fonts.AddRenderObjectCollection(_body.Children);
            return fonts;
        }

        internal C1.C1Zip.CompressionLevelEnum ImageCompressionLevel {
            // Fixed value with no setter.
            get { return C1.C1Zip.CompressionLevelEnum.DefaultCompression; }
        }

        internal DocumentOriginEnum Origin {
            get { return _origin; }
            set { _origin = value; }
        }

        /// <summary>
        /// Picks the serializer class from the format, registers any magic info, then registers
        /// every alias in s_Aliases.
        /// </summary>
        internal static SerializerBase CreateSerializerStatic(BeldaTorFormatEnum documentFormat, params object[] magicInfo) {
            SerializerBase serializer = null;
            switch (documentFormat) {
                case BeldaTorFormatEnum.C1d:
                    serializer = new C1.FenleVelClient.Serialization.Serializer();
                    break;
                case BeldaTorFormatEnum.C1db:
                    serializer = new C1.FenleVelClient.NativeSerialization.NativeSerializer();
                    break;
            }

            // magicInfo is read as pairs, a Type followed by a string, so it needs an even length.
            // Example: (typeof(A), "x", typeof(B), "") registers A only, because empty strings are
            // skipped.
            if (magicInfo.Length != 0) {
                for (int i = 0; i < magicInfo.Length; i += 2) {
                    if (!string.IsNullOrEmpty((string)magicInfo[i + 1]))
                        serializer.RegisterMagicInfo((Type)magicInfo[i], (string)magicInfo[i + 1]);
                }
            }

            // Aliases are registered on every serializer created here, so reading and writing
            // share the same type, name and id table.
            for (int i = 0; i < s_Aliases.Length; i++)
                serializer.RegisterTypeAlias(s_Aliases[i].Type, s_Aliases[i].Name, s_Aliases[i].Id);

            return serializer;
        }

        /// <summary>
        /// Dispose method is reachable only in the internal class because otherwise
        /// the document is supposed to be disposed automatically when the document instance 
        /// becomes no longer rachable.
        /// </summary>
        public void Dispose() {
            // Only the per-document creation graphics are released; the shared measurement
            // graphics are static and stay. Nulling the field makes a later call, such as the
            // finalizer's, do nothing.
            if (creationGraphics != null) {
                creationGraphics.Dispose();
                creationGraphics = null;
            }
        }

        /// <summary>
        /// Kept for compatibility; the document needs no separate generation step.
        /// </summary>
        public bool Generate() {
            // we use this bool to preserve backward compatibility
            // in case when document format is changed to return 
            // a valid result..
            return true;
        }

        /// <summary>
        /// Removes all contents from the document.
        /// </summary>
        public void Clear() {
            // Scalars are reset first, then the existing collections are emptied in place, so
            // references to Body, Tags, Outlines and the rest stay valid; only DocumentInfo gets a
            // new instance. The creation graphics are left untouched.
            SetDefaultValues();

            // do the content initializations
            this._docInfo = new DocumentInfo();
            this._style.Clear();
            this._body.Clear();
            this._bookmarks.Clear();
            this._dictionary.Clear();
            this._tags.Clear();

            this._pageLayouts.Clear();
        }

        /// <summary>
        /// Saves a document to the specified file.
        /// </summary>
        public void Save(string fileName) {
            // The format is chosen by SerializerBase.GetFormat from the file name.
            this.Save(fileName, SerializerBase.GetFormat(fileName));
        }

        /// <summary>
        /// Saves a document to specified file using specified format.
        /// </summary>
        public void Save(string fileName, BeldaTorFormatEnum documentFormat) {
            // Saving makes CheckCreationChangeAvailability throw until the finally block restores
            // Ready, which happens even when serialization throws.
            SetBusyState(BusyStateEnum.Saving);
            try {
                // systemInfo exists only for the duration of a save; the finally block sets it
                // back to null.
                systemInfo = new SystemInfo();
                systemInfo.Initialize();

                CreateSerializer(documentFormat).Serialize(fileName, this, documentFormat);
            }
            finally {
                systemInfo = null;
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// Saves a document (xml only) into the specified stream.
        /// </summary>
        public void Save(Stream stream) {
            this.Save(stream, BeldaTorFormatEnum.C1d);
        }

        /// <summary>
        /// Saves a document into the specified stream with the specified format.
        /// </summary>
        public void Save(Stream stream, BeldaTorFormatEnum documentFormat) {
            // Same sequence as the file overload; the stream is passed to the serializer and is
            // not closed here.
            SetBusyState(BusyStateEnum.Saving);
            try {
                systemInfo = new SystemInfo();
                systemInfo.Initialize();

                CreateSerializer(documentFormat).Serialize(stream, this, documentFormat);
            }
            finally {
                systemInfo = null;
                SetBusyState(BusyStateEnum.Ready);
            }
        }
        #endregion

        //----------------------------------------------------------------------------
        #region public properties

        [XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public PageNumberingChange PageNumberingChange {
            get { return _pageNumberingChange; }
            set { _pageNumberingChange = value; }
        }

        /// <summary>
        /// A limit which indicates that no more pages than this must 
        /// be generated when parsing a document.
        /// </summary>
        [DefaultValue(c_DefMaxPages), XmlAttribute("MaxPages")]
        public int MaxPages {
            // No range check is made; c_DefMaxPages (-1) is the default, and NS_Serialize passes
            // the same value as its default argument.
            get { return _maxPages; }
            set { _maxPages = value; }
        }

        /// <summary>
        /// A creation mode of the document.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public DocumentCreationMode CreationMode {
            get { return _documentCreationModeHolder; }
        }

        /// <summary>
        /// Gets the current busy state of the document.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public BusyStateEnum BusyState {
            get { return _busyState; }
        }

        /// <summary>
        /// Gets or sets a value which indicates what EMF file type is used when generating a document.
        /// </summary>
        [DefaultValue(c_DefEmfType), XmlAttribute("EmfType"), Browsable(true)]
        public System.Drawing.Imaging.EmfType EmfType {
            get { return _emfType; }
            set { _emfType = value; }
        }

        /// <summary>
        /// Represents the information avout the document.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1OpenXmlSerialization("documentinfo.xml")]
        public DocumentInfo DocumentInfo {
            get { return this._docInfo; }
            set { _docInfo = value; }
        }

        /// <summary>
        /// The unit used for resolving relative dimensions.
        /// </summary>
        [XmlAttribute("ResolvedUnit"), DefaultValue(UnitTypeEnum.Document)]
        public UnitTypeEnum ResolvedUnit {
            // ResolvedUnitChanged is raised only when the value actually changes.
            get { return _resolvedUnit; }
            set {
                if (_resolvedUnit == value)
                    return;

                _SetResolvedUnit(value);
                OnResolvedUnitChanged();
            }
        }

        /// <summary>
        /// A [trivial] default page layout.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        XmlIgnore, TypeConverter(typeof(ExpandableObjectConverter))]
        public PageLayout PageLayout {
            // Shortcut to the Default layout held by PageLayouts.
            get { return this._pageLayouts.Default; }
            set { this._pageLayouts.Default = value; }
        }

        /// <summary>
        /// A set of page layouts for first, odd, even pages and the default one 
        /// if different ones are not specified.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [C1OpenXmlSerialization("documentpagelayouts.xml")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DocumentPageLayouts PageLayouts {
            get { return _pageLayouts; }
        }

        /// <summary>
        /// An enum value telling how the <see cref="DocumentBody.Children"/>
        /// of the <see cref="Body"/> are stacked
        /// in case when the children could be located in sequence.
        /// The Default value is BlockTopToBottom.
        /// </summary>
        [XmlAttribute("Stacking"), DefaultValue(c_DefStacking)]
        public StackingRulesEnum Stacking {
            get { return _stacking; }
            set { _stacking = value; }
        }

        /// <summary>
        /// An enum which tells how the unspecified document dimensions 
        /// are interpreted..
        /// </summary>
        [XmlAttribute("DefaultUnit"), DefaultValue(c_DefDefaultUnit)]
        public UnitTypeEnum DefaultUnit {
            get { return _defaultUnit; }
            // An unchanged value returns before the Default check, so it neither throws nor raises
            // DefaultUnitChanged.
            set {
                if (this._defaultUnit == value)
                    return;

                // UnitTypeEnum.Default is refused here; any other unit is stored and then
                // announced.
                if (value == UnitTypeEnum.Default)
                    throw new ArgumentException(
                        "UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument");

                _defaultUnit = value;
                OnDefaultUnitChanged();
            }
        }

        /// <summary>
        /// Represents the document body - the logical contents of the document
        /// which are not tied to any [physical] page.
        /// </summary>
        [XmlElement("Body"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [Browsable(false)]
        public DocumentBody Body {
            get { return _body; }
        }

        /// <summary>
        /// Tags located in the document.
        /// </summary>
        [XmlElement("Tags"), C1OpenXmlSerialization("tags.xml")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [Browsable(true)]
        public TagCollection Tags {
            get { return _tags; }
        }

        /// <summary>
        /// Gets or sets a value indicating the start of a tag place holder.
        /// </summary>
        [XmlAttribute("TagOpenParen"), Browsable(true)]
        public string TagOpenParen {
            get { return _tagOpenParen; }
            set {
                // Null or empty throws; TagCloseParen and TagEscapeString apply the same rule to
                // their values.
                if (value == null || value.Length == 0)
                    throw new Exception(
                        "String identifying the start or end of tag can't be null or empty.");

                this._tagOpenParen = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the end of the substring delimited and substituted by
        /// tag place holder.
        /// </summary>
        [XmlAttribute("TagCloseParen"), Browsable(true)]
        public string TagCloseParen {
            get { return _tagCloseParen; }
            set {
                if (value == null || value.Length == 0)
                    throw new Exception(
                        "String identifying the start or end of tag can't be null or empty.");

                this._tagCloseParen = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the sequence of characters
        /// which will be used for escaping tag open or close strings.
        /// </summary>
        [XmlAttribute("TagEscapeString"), Browsable(true)]
        public string TagEscapeString {
            get { return _tagEscapeString; }
            set {
                if (value == null || value.Length == 0)
                    throw new Exception(
                        "The tag escape string cannot be empty.");

                this._tagEscapeString = value;
            }
        }

        /// <summary>
        /// If <b>true</b> an exception will be thrown whenever an internal error
        /// occurs while processing the document rather than just stop doing the 
        /// stuff and return the current status.
        /// </summary>
        [XmlAttribute("ThrowExceptionOnError"), DefaultValue(false)]
        public bool ThrowExceptionOnError {
            get { return GetFlag(c_flgThrowExceptionOnError); }
            set { this.SetFlag(c_flgThrowExceptionOnError, value); }
        }

        /// <summary>
        /// If <b>true</b> then the generation of documents with static pages will be allowed.
        /// The default value is <b>false</b>.
        /// </summary>
        [XmlAttribute("AllowNonReflowableDocs"), DefaultValue(false)]
        public bool AllowNonReflowableDocs {
            get { return GetFlag(c_flgAllowNonReflowableDocs); }
            set { SetFlag(c_flgAllowNonReflowableDocs, value); }
        }

        /// <summary>
        /// If <b>true</b> the page content is clipped.
        /// </summary>
        [DefaultValue(false), XmlAttribute("ClipPage")]
        public bool ClipPage {
            get { return GetFlag(c_flgClipPage); }
            set { this.SetFlag(c_flgClipPage, value); }
        }

        /// <summary>
        /// If <b>true</b> the user will not be able to reflow a document.
        /// </summary>
        [XmlAttribute("DisableUserReflow"), DefaultValue(false)]
        public bool DisableUserReflow {
            get { return GetFlag(c_flgDisableUserReflow); }
            set { this.SetFlag(c_flgDisableUserReflow, value); }
        }

        /// <summary>
        /// Gets or sets a boolean value
        /// which determines whether a document will be rendered using
        /// GdiPlus text rendering.
        /// The default value is <b>false</b>.
        /// </summary>
        [XmlAttribute("UseGdiPlusTextRendering"), DefaultValue(c_DefUseGdiPlusTextRendering)]
        public bool UseGdiPlusTextRendering {
            get { return this.GetFlag(c_flgUseGdiPlusTextRendering); }
            set { this.SetFlag(c_flgUseGdiPlusTextRendering, value); }
        }

        /// <summary>
        /// If <b>true</b> a <see cref="Application.DoEvents"/> of 
        /// managed .NET Framework will be called each time an 
        /// OnLongOperation is called.
        /// </summary>
        [XmlAttribute("DoEvents"), DefaultValue(false)]
        public bool DoEvents {
            // Read by OnLongOperation before every progress callback.
            get { return GetFlag(c_flgDoEvetns); }
            set { this.SetFlag(c_flgDoEvetns, value); }
        }

        /// <summary>
        /// Style.
        /// </summary>
        [XmlElement("Style")]
        [Browsable(false), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [C1ReferenceDest]
        public Style Style {
            // Read-only; the inline style is created once in InitDocument, and Clear only empties
            // it.
            get { return _style; }
        }

        /// <summary>
        /// Bookmarks collection.
        /// </summary>
        [Browsable(false)]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [C1OpenXmlSerialization("outlines.xml")]
        [C1CollectionSerialization(false, true)]
        [XmlElement("Outlines")]
        public OutlineNodeCollection Outlines {
            get { return _bookmarks; }
        }

        /// <summary>
        /// Represents a collection containing string-object pairs.
        /// </summary>
        [Browsable(false), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [C1OpenXmlSerialization("dictionary.xml")]
        [XmlElement("Dictionary")]
        public Dictionary Dictionary {
            get { return _dictionary; }
        }

        [XmlAttribute("AddWarningsWhenErrorInScript"), DefaultValue(false)]
        public bool AddWarningsWhenErrorInScript {
            get { return this.GetFlag(c_flgAddWarningsWhenErrorInScript); }
            set { SetFlag(c_flgAddWarningsWhenErrorInScript, value); }
        }

        [XmlAttribute("ShowTagsInputDialog"), DefaultValue(false)]
        public bool ShowTagsInputDialog {
            get { return this.GetFlag(c_flgShowTagsInputDialog); }
            set { SetFlag(c_flgShowTagsInputDialog, value); }
        }

        /// <summary>
        /// The class being used for presenting the tags input dialog.
        /// If this property is null then the built-in dialog is used.
        /// </summary>
        [XmlIgnore]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type TagsInputDialogClass {
            get { return this._tagsInputDialogClass; }
            set { _tagsInputDialogClass = value; }
        }

        [XmlAttribute("TagsInputDialogClassName"), Browsable(true)]
        public string TagsInputDialogClassName {
            // Exposes TagsInputDialogClass as a full type name for attribute serialization, with
            // empty standing for null; a non-empty name is resolved through Utils.FindType.
            get {
                if (_tagsInputDialogClass != null)
                    return _tagsInputDialogClass.FullName;
                else
                    return string.Empty;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    _tagsInputDialogClass = null;
                }
                else {
                    _tagsInputDialogClass = Utils.FindType(value);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static bool BuildSerializerLog {
            get { return _buildSerializerLog; }
            set { _buildSerializerLog = value; }
        }

        /// <summary>
        /// The current version of the <see cref="C1PrintDocument"/> format.
        /// </summary>
        public static string DocumentFormatVersion {
            // Reports only the format part of _formatVersion, which was built from
            // c_DocumentVersion.
            get { return _formatVersion.FormatVersion.ToString(); }
        }

        /// <summary>
        /// The object keeping the information on the beldator version
        /// [format] and assembly, the document has been created or serialized
        /// with.
        /// </summary>
        public static C1FormatVersion FormatVersion {
            get { return _formatVersion; }
        }
        #region internal serialization helpers
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

        /// <summary>
        /// Each entry maps a type to a short name and a numeric id for the serializers; names and
        /// ids are unique within the table, and ids are not consecutive.
        /// </summary>
        internal static SerializerBase.Alias[] s_Aliases = new SerializerBase.Alias[] {
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1PrintDocument), "C1PrintDocument", 1),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.LineDef), "LD", 2),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.BoolPropSerializer), "BoolPropSerializer", 3),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.IntPropSerializer), "IntPropSerializer", 4),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.FloatPropSerializer), "FloatPropSerializer", 5),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.LengthBasePropSerializer), "LengthBasePropSerializer", 6),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.LineDefPropSerializer), "LineDefPropSerializer", 7),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.ImageAlignHorzEnumPropSerializer), "ImageAlignHorzEnumPropSerializer", 8),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.ImageAlignVertEnumPropSerializer), "ImageAlignVertEnumPropSerializer", 9),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.StringPropSerializer), "StringPropSerializer", 10),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.DictionaryImageLinkPropSerializer), "DictionaryImageLinkPropSerializer", 11),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.FontPropSerializer), "FontPropSerializer", 12),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.AlignHorzEnumPropSerializer), "AlignHorzEnumPropSerializer", 13),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.AlignVertEnumPropSerializer), "AlignVertEnumPropSerializer", 14),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.TextPositionEnumPropSerializer), "TextPositionEnumPropSerializer", 15),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.C1HyperlinkTextAttrsPropSerializer), "C1HyperlinkTextAttrsPropSerializer", 16),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.FlowAlignEnumPropSerializer), "FlowAlignEnumPropSerializer", 17),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.WordWrapModePropSerializer), "WordWrapModePropSerializer", 18),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.BrushPropSerializer), "BrushPropSerializer", 19),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style.ColorPropSerializer), "ColorPropSerializer", 20),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.SystemInfo), "SystemInfo", 21),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Serialization.StringDictionarySerilizer), "StringDictionarySerilizer", 22),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Serialization.StringDictionarySerilizerItem), "StringDictionarySerilizerItem", 23),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.PageLayout), "PageLayout", 24),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1PageSettings), "PageSettings", 25),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.PageColumnDef), "ColDef", 26),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Style), "Style", 27),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.Tag), "Tag", 28),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.UnitPoint), "UnitPoint", 29),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TabPosition), "TabPosition", 30),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderEmpty), "RenderEmpty", 31),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderImage), "RenderImage", 32),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderArea), "RenderArea", 33),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderText), "RenderText", 34),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderParagraph), "RenderParagraph", 35),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderTable), "RenderTable", 36),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderRichText), "RenderRichText", 37),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderLine), "RenderLine", 38),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderPolygon), "RenderPolygon", 39),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderRectangle), "RenderRectangle", 40),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderEllipse), "RenderEllipse", 41),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderArc), "RenderArc", 42),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderPie), "RenderPie", 43),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderRoundRectangle), "RenderRoundRectangle", 44),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderGraphics), "RenderGraphics", 45),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderToc), "RenderToc", 46),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.RenderTocItem), "RenderTocItem", 47),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.ParagraphText), "ParagraphText", 48),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.ParagraphImage), "ParagraphImage", 49),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TableCol), "TableCol", 67),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TableRow), "TableRow", 68),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TableVectorGroup), "TableVectorGroup", 69),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TableCell), "TableCell", 70),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.UserCellGroup), "UserCellGroup", 71),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.LayoutChangeNewPage), "LayoutChangeNewPage", 107),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.LayoutChangeNewColumn), "LayoutChangeNewColumn", 108),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.LayoutChangeNewLine), "LayoutChangeNewLine", 109),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.LayoutChangeNoBreak), "LayoutChangeNoBreak", 110),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.OutlineNode), "OutlineNode", 111),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.DictionaryIcon), "DictionaryIcon", 112),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.DictionaryImage), "DictionaryImage", 113),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1Anchor), "C1Anchor", 114),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1AnchorText), "C1AnchorText", 115),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1Hyperlink), "C1Hyperlink", 116),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1HyperlinkTextAttrs), "C1HyperlinkTextAttrs", 117),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1LinkTargetUser), "C1LinkTargetUser", 118),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1LinkTargetAnchor), "C1LinkTargetAnchor", 119),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1LinkTargetExternalAnchor), "C1LinkTargetExternalAnchor", 120),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1LinkTargetFile), "C1LinkTargetFile", 121),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1LinkTargetPage), "C1LinkTargetPage", 122),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.C1LinkTargetDocumentLocation), "C1LinkTargetDocumentLocation", 123),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TagListInputParams), "TagListInputParams", 127),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TagBoolInputParams), "TagBoolInputParams", 128),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TagDateTimeInputParams), "TagDateTimeInputParams", 129),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TagNumericInputParams), "TagNumericInputParams", 130),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TagStringInputParams), "TagStringInputParams", 131),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.TagListInputParamsItem), "TagListInputParamsItem", 132),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.DocumentInfo), "DocumentInfo", 147),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.DictionaryImageLink), "DictionaryImageLink", 148),
            new SerializerBase.Alias(typeof(C1.FenleVelClient.DictionaryIconLink), "DictionaryIconLink", 149)
            };
        #endregion
        #endregion

        #region native serialization ids (can be changed, but do not remove)

        /// <summary>
        /// Each id is written by NS_Serialize and matched in NS_DeserializeProp, so values must
        /// stay unique across this list; 3, 4 and 16 are not used here.
        /// </summary>
        private const int c_SystemInfoPropertyId = 1;
        private const int c_CreationdpiPropertyId = 2;
        private const int c_OriginPropertyId = 5;
        private const int c_PageNumberingChangePropertyId = 6;
        private const int c_BodyPropertyId = 7;
        private const int c_OutlinesPropertyId = 8;
        private const int c_DictionaryPropertyId = 9;
        private const int c_DefaultPageSettingsPropertyId = 10;
        private const int c_PageLayoutsPropertyId = 11;
        private const int c_StackingPropertyId = 12;
        private const int c_DefaultUnitPropertyId = 13;
        private const int c_ResolvedUnitPropertyId = 14;
        private const int c_TagsPropertyId = 15;
        private const int c_StylePropertyId = 17;
        private const int c_TagOpenParenPropertyId = 18;
        private const int c_TagCloseParenPropertyId = 19;
        private const int c_TagEscapeStringPropertyId = 20;
        private const int c_EmfTypePropertyId = 21;
        private const int c_PropertyIdFlags = 22;
        private const int c_MaxPagesPropertyId = 23;
        private const int c_TagsInputDialogClassPropertyId = 24;
        private const int c_CreationModePropertyId = 25;

        private const int c_CreationDevicePropertyId = 42;
        private const int c_CreationPrinterNamePropertyId = 43;

        // GetDeviceCaps index of the raster capabilities
        private const int c_RasterCaps = 38;
        // style property key of the font
        private const int c_FontPropKey = 27;

        /// <summary>
        /// Single-bit values, so each boolean option occupies its own bit of _flags; 0x0008 is not
        /// used by any constant here.
        /// </summary>
        internal const int c_flgThrowExceptionOnError = 0x0001;
        internal const int c_flgAllowNonReflowableDocs = 0x0002;
        internal const int c_flgReflowable = 0x0004;
        internal const int c_flgDisableUserReflow = 0x0010;
        internal const int c_flgClipPage = 0x0020;
        internal const int c_flgDoEvetns = 0x0040;
        internal const int c_flgUseGdiPlusTextRendering = 0x0080;
        internal const int c_flgAddWarningsWhenErrorInScript = 0x0100;
        internal const int c_flgShowTagsInputDialog = 0x0200;

        internal const bool c_DefUseGdiPlusTextRendering = false;
        internal const DocumentOriginEnum c_DefOrigin = DocumentOriginEnum.C1PrintDocument;
        internal const string c_DefTagOpenParen = "[";
        internal const string c_DefTagCloseParen = "]";
        internal const string c_DefTagEscapeString = @"\";

        internal const System.Drawing.Imaging.EmfType c_DefEmfType = System.Drawing.Imaging.EmfType.EmfPlusOnly;

        internal const StackingRulesEnum c_DefStacking = StackingRulesEnum.BlockTopToBottom;
        internal const UnitTypeEnum c_DefDefaultUnit = UnitTypeEnum.Inch;
        internal const UnitTypeEnum c_DefResolvedUnit = UnitTypeEnum.Document;

        internal const int c_DefMaxPages = -1;
        internal const double c_ProgressStep = 0.009;

        /// <summary>
        /// Initialised here and reset by SetDefaultValues; outside serialization only the internal
        /// Origin property changes it.
        /// </summary>
        [XmlAttribute("Origin")]
        [DefaultValue(c_DefOrigin)]
        private DocumentOriginEnum _origin = c_DefOrigin;

        [XmlAttribute("PageNumberingChange")]
        private PageNumberingChange _pageNumberingChange;

        #region helper member and aux static methods

        // This matters only when the stream with the document
        // being read doesn't indicate the version.
        private static C1FormatVersion _formatVersion = new C1FormatVersion(
            c_DocumentVersion, c_AssemblyVersion);

        /// <summary>
        /// Shared by every document in the process. The static members that change these take the
        /// lock on typeof(C1PrintDocument), while per-document code reads the device and printer
        /// directly. The device starts as Printer with no name, but the first
        /// EnsureMeasurementDeviceCreated replaces both with the best printer or the screen.
        /// </summary>
        private static string _measurementPrinter = null;
        private static MeasurementDeviceEnum _measurementDevice = MeasurementDeviceEnum.Printer;
        private static GraphicsHolder _measurementGraphics = null;
        private static bool _usePrinterForDefaultPageSettings = true;
        private static bool _buildSerializerLog = false;

        /// <summary>
        /// Handed to serializers as ProgressTypes in CreateSerializer.
        /// </summary>
        private static System.Type[] _progressTypes = new System.Type[] { typeof(RenderObject) };
        #endregion
        #endregion

        #region --instance data
        /// <summary>
        /// Creation settings come in two sets: _serializedSetting* hold what the document stores
        /// and CreationDevice and CreationPrinterName report, while actualCreation* describe the
        /// device creationGraphics really came from; they diverge after fallbacks.
        /// </summary>
        private float _serializedSettingDpi = 0;
        private MeasurementDeviceEnum _serializedSettingDevice;
        private string _serializedSettingPrinterName;
        /// <summary>
        /// True only after an explicit CreationDevice or CreationPrinterName assignment;
        /// ResetCreationDevice clears it.
        /// </summary>
        private bool _creationDevicePropertiesSet;
        private GraphicsHolder creationGraphics = null;
        private MeasurementDeviceEnum actualCreationDevice;
        private string actualCreationPrinterName;

        /// <summary>
        /// Set only during Save or when deserialization reads a SystemInfo property; Save's finally
        /// block clears it.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        [XmlElement("SystemInfo")]
        private SystemInfo systemInfo;

        private DocumentBody _body;
        private OutlineNodeCollection _bookmarks;
        private UnitTypeEnum _resolvedUnit;
        private Dictionary _dictionary;
        private DocumentInfo _docInfo;
        private DocumentPageLayouts _pageLayouts;
        private StackingRulesEnum _stacking;
        private UnitTypeEnum _defaultUnit;
        private TagCollection _tags;
        private Style _style;
        private string _tagOpenParen;
        private string _tagCloseParen;
        private string _tagEscapeString;
        private System.Drawing.Imaging.EmfType _emfType;
        private int _flags;
        private BusyStateEnum _busyState;
        private int _maxPages = c_DefMaxPages;
        private Type _tagsInputDialogClass;

        [XmlAttribute("CreationMode")]
        [DefaultValue(DocumentCreationMode.Unknown)]
        private DocumentCreationMode _documentCreationModeHolder;
        #endregion

        //----------------------------------------------------------------------------
        #region --events, eventhanlders & event arguments
        public event System.EventHandler DefaultUnitChanged;
        public event System.EventHandler ResolvedUnitChanged;
        public event LongOperationEventHandler LongOperation;
        public event EventHandler BusyStateChanged;
        #endregion

        #region IStyleOwner Members

        /// <summary>
        /// The document is the root of style ownership: it supplies no property values and has no
        /// ambient parent, so lookups end here.
        /// </summary>
        object IStyleOwner.GetProp(int propKey, C1.FenleVelClient.Scripting.IScriptContext context) {
            return null;
        }

        object IStyleOwner.GetAmbientPropValue(int propKey, C1.FenleVelClient.Scripting.IScriptContext context) {
            return null;
        }

        object IStyleOwner.GetNonAmbientPropValue(int propKey, C1.FenleVelClient.Scripting.IScriptContext context) {
            return null;
        }

        IStyleOwner IStyleOwner.AmbientParent {
            get { return null; }
        }

        bool IStyleOwner.HasStyle {
            get { return _style != null; }

        }

        Style IStyleOwner.Style {
            get { return _style; }
        }
        #endregion

        #region ICollectionOwner Members

        /// <summary>
        /// Collection change notifications are accepted, but the document takes no action on any of
        /// them.
        /// </summary>
        void ICollectionOwner.OnClear(System.Object sender) {
        }

        void ICollectionOwner.OnClearComplete(System.Object sender) {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item) {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item) {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item) {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item) {
        }

        void ICollectionOwner.OnSet(System.Object sender, System.Int32 index, System.Object oldValue, System.Object newValue) {
        }

        void ICollectionOwner.OnSetComplete(System.Object sender, System.Int32 index, System.Object oldValue, System.Object newValue) {
        }
        #endregion

        #region IC1FormatVersionProvider Members

        C1FormatVersion IC1FormatVersionProvider.GetFormatVersion() {
            return FormatVersion;
        }

        #endregion

        #region IC1NativeSerializable Members

        /// <summary>
        /// Forwards to the virtual NS_ methods so derived documents can extend native
        /// serialization.
        /// </summary>
        void IC1NativeSerializable.Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer) {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            NS_Deserialize(reader);
        }

        #endregion

        #region UniqueFonts
        /// <summary>
        /// Groups fonts by family name in a Hashtable of ArrayLists; within one group no two fonts
        /// are equal by Font.Equals.
        /// </summary>
        internal class UniqueFonts {
            private Hashtable _fonts = new Hashtable();

            public UniqueFonts() {
            }

            public Font FindFont(string fontName, float fontSize, bool bold, bool italic) {
                return FindFont(fontName, fontSize, bold, italic, false, false);
            }

            /// <summary>
            /// Only fonts of the same family with matching bold and italic are candidates; each
            /// scores the size difference, plus 0.3 when underline or strikeout differs, and must
            /// score under 0.6. Example: wanting bold 10, a bold underlined 10.5 scores 0.8 and is
            /// rejected, while a plain bold 9.7 scores 0.3 and wins.
            /// </summary>
            public Font FindFont(string fontName, float fontSize, bool bold, bool italic, bool underline, bool strikeout) {
                if (!_fonts.Contains(fontName))
                    return null;

                ArrayList fonts = (ArrayList)_fonts[fontName];
                float bestDiff = float.MaxValue;
                Font bestFont = null;
                foreach (Font font in fonts) {
                    float diff = Math.Abs(font.Size - fontSize);
                    if (bold == font.Bold && italic == font.Italic) {
                        if (underline != font.Underline || strikeout != font.Strikeout)
                            diff += 0.3f;
                        // The strict > keeps the earliest font on a tie, and null comes back when
                        // every candidate scores 0.6 or more.
                        if (bestDiff > diff && diff < 0.6f) {
                            bestFont = font;
                            bestDiff = diff;
                        }
                    }
                }
                return bestFont;
            }

            public void AddFont(Font font) {
                try {
                    // A null font throws on font.Name, and the empty catch drops it, so null input
                    // is ignored silently.
                    if (_fonts.Contains(font.Name)) {
                        ArrayList fonts = (ArrayList)_fonts[font.Name];
                        if (!fonts.Contains(font))
                            fonts.Add(font);
                    }
                    else {
                        ArrayList fonts = new ArrayList();
                        fonts.Add(font);
                        _fonts.Add(font.Name, fonts);
                    }
                }
                catch {
                }
            }

            public void AddStyle(Style style) {
                Font font = style.GetPropValueNoDef(c_FontPropKey, null) as Font;
                if (font != null)
                    AddFont(font);
                // Recurses through child styles, so a font set anywhere in the style tree is
                // collected.
                if (style.HasChildren) {
                    foreach (Style child in style.Children)
                        AddStyle(child);
                }
            }

            public void AddRenderObject(RenderObject ro) {
                // Hands this collector to the render object, which adds its own fonts through it.
                ro.GetFonts(this);
            }

            public void AddRenderObjectCollection(RenderObjectCollection roc) {
                foreach (RenderObject ro in roc)
                    AddRenderObject(ro);
            }

            /// <summary>
            /// Header, overlay, footer and watermark are each added when present; no other part of
            /// the layout is examined.
            /// </summary>
            public void AddPageLayout(PageLayout pageLayout) {
                if (pageLayout.PageHeader != null)
                    AddRenderObject(pageLayout.PageHeader);
                if (pageLayout.Overlay != null)
                    AddRenderObject(pageLayout.Overlay);
                if (pageLayout.PageFooter != null)
                    AddRenderObject(pageLayout.PageFooter);
                if (pageLayout.Watermark != null)
                    AddRenderObject(pageLayout.Watermark);
            }

            public Font[] GetFonts() {
                ArrayList result = new ArrayList();
                // The order follows the Hashtable's enumeration of family names, which is not
                // insertion order.
                foreach (ArrayList fonts in _fonts.Values)
                    result.AddRange(fonts);
                return (Font[])result.ToArray(typeof(Font));
            }
        }
        #endregion
    }
    #endregion

}
