/*
 * Gathers the document-level side of C1PrintDocument: persisted options (many kept as flag values
 * through GetFlag/SetFlag), the style, dictionary and outline objects, and explicitly backed
 * events. The document also acts as the root of the style-owner chain, as the owner that hears
 * about page-collection clears and removals, and as a native-serialization target. The constructor
 * validates the license and records whether AddNagOverlay should later stamp a watermark into the
 * page overlay. Generation helpers pick a script engine, work out the printer paper size, and fix
 * up page totals after paging. They also re-lay out the last page when it needs a different
 * layout, and clear generated or per-run temporary state so the document can be generated again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Forms;
using C1.FenleVel.Serialization;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Win;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;
using C1.FenleVel.Scripting;

using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
    /// <summary>
    /// Represents a document that can be previewed, printed or exported to an external format.
    /// </summary>
    public partial class C1PrintDocument : Component
        , IStyleOwner
        , ICollectionOwner
        , IDocumentLocation
        , IC1FormatVersionProvider
        , NativeSerialization.IC1NativeSerializable
        , Serialization.IC1SerializableObject
        , Scripting.IScriptContext
        , IBeldaTor
        , ISupportInitialize
    {
        /// <summary>
        /// Gets or sets a value indicating whether an exception should be raised if an error occurs
        /// while the current document generates.
        /// </summary>
        [XmlAttribute("ThrowExceptionOnError")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.ThrowExceptionOnError", "Indicates whether an exception should be raised if an error occurs while the current document generates.")]
        public bool ThrowExceptionOnError
        {
            // Each boolean option here is stored through GetFlag/SetFlag under its own flag value
            // rather than in a field of its own; this one uses 1, and the literal values 2, 32 and
            // 16 used below are distinct bits from it.
            get { return GetFlag(1); }
            set { SetFlag(1, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether methods can be called on the current document that would result in the document becoming non-reflowable (such as NewPage()).
        /// </summary>
        [XmlAttribute("AllowNonReflowableDocs")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.AllowNonReflowableDocs", "Indicates whether methods can be called on the current document that would result in the document becoming non-reflowable (such as NewPage()).")]
        public bool AllowNonReflowableDocs
        {
            get { return GetFlag(2); }
            set { SetFlag(2, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to clip the content of the current document to page margins.
        /// </summary>
        [XmlAttribute("ClipPage")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.ClipPage", "Indicates whether to clip the content of the current document to page margins.")]
        public bool ClipPage
        {
            get { return GetFlag(32); }
            set { SetFlag(32, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end user should be prevented from reflowing the
        /// document with different page settings.
        /// </summary>
        [XmlAttribute("DisableUserReflow")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.DisableUserReflow", "Indicates whether the end user should be prevented from reflowing the document with different page settings.")]
        public bool DisableUserReflow
        {
            get { return GetFlag(16); }
            set { SetFlag(16, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text in the current document should be rendered using
        /// the GDI+ text API.
        /// </summary>
        [XmlAttribute("UseGdiPlusTextRendering")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.UseGdiPlusTextRendering", "Indicates whether text in the current document should be rendered using the GDI+ text API.")]
        public bool UseGdiPlusTextRendering
        {
            get { return GetFlag(c_flgUseGdiPlusTextRendering); }
            set { SetFlag(c_flgUseGdiPlusTextRendering, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current document should handle Windows messages
        /// while generating.
        /// </summary>
        [XmlAttribute("DoEvents")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.DoEvents", "Indicates whether the current document should handle Windows messages while generating.")]
        public bool DoEvents
        {
            get { return GetFlag(c_flgDoEvetns); }
            set { SetFlag(c_flgDoEvetns, value); }
        }

        /// <summary>
        /// Gets the definitions of styles (page styles) used in the current document.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [XmlElement("Style")]
        [C1ReferenceDest]
        [Browsable(false)]
        public Style Style
        {
            // Read-only. Callers change the style's contents, not the reference, and
            // IStyleOwner.Style returns this same _style object.
            get
            {
                return _style;
            }
        }


        /// <summary>
        /// Gets the collection of user <see cref="Dictionary">dictionary</see>.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [XmlElement("Dictionary")]
        [Browsable(false)]
        [C1OpenXmlSerialization("dictionary.xml")]
        public Dictionary Dictionary
        {
            get
            {
                return _dictionary;
            } 
        }

        /// <summary>
        /// Gets the definitions of outline nodes used in the current document.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [XmlElement("Outlines")]
        [C1CollectionSerialization(false, true)]
        [Browsable(false)]
        [C1OpenXmlSerialization("outlines.xml")]
        public OutlineNodeCollection Outlines
        {
            get
            {
                return _outlines;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the action to be performed when the TAB key
        /// is pressed in a viewer control showing the document.
        /// </summary>
        [XmlAttribute("FormsKeyActionTab")]
        [DefaultValue(FormsKeyActionTabEnum.MoveAccrossDocOut)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.FormsKeyActionTab", "Indicates the action to be performed when the TAB key is pressed in a viewer control showing the document.")]
        public FormsKeyActionTabEnum FormsKeyActionTab
        {
            get { return _formsKeyActionTab; }
            set { _formsKeyActionTab = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the action to be performed when the ENTER key
        /// is pressed in a viewer control showing the document.
        /// </summary>
        [XmlAttribute("FormsKeyActionEnter")]
        [DefaultValue(FormsKeyActionEnterEnum.None)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.FormsKeyActionEnter", "Indicates the action to be performed when the ENTER key is pressed in a viewer control showing the document.")]
        public FormsKeyActionEnterEnum FormsKeyActionEnter
        {
            get { return _formsKeyActionEnter; }
            set { _formsKeyActionEnter = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies the look and feel of input controls in the current document.
        /// </summary>
        [XmlAttribute("FormsStyle")]
        [DefaultValue(FormsStyleEnum.Acrobat)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.FormsStyle", "Specifies the look and feel of input controls in the current document.")]
        public FormsStyleEnum FormsStyle
        {
            get { return _formsStyle; }
            set 
            {
                // Skipping an identical assignment means OnFormsStyleChanged runs only when the
                // value really changes.
                if (_formsStyle == value)
                    return;

                _formsStyle = value;

                OnFormsStyleChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add messages to the current document's Warnings
        /// collection when script errors are found.
        /// </summary>
        [XmlAttribute("AddWarningsWhenErrorInScript")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.AddWarningsWhenErrorInScript", "Indicates whether to add messages to the current document's Warnings collection when script errors are found.")]
        public bool AddWarningsWhenErrorInScript
        {
            get { return GetFlag(c_flgAddWarningsWhenErrorInScript); }
            set { SetFlag(c_flgAddWarningsWhenErrorInScript, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a dialog allowing to input
        /// values for user defined tags should be shown to the user before the document generates.
        /// </summary>
        [XmlAttribute("ShowTagsInputDialog")]
        [DefaultValue(false)]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.ShowTagsInputDialog", "Indicates whether a dialog allowing to input values for user defined tags should be shown to the user before the document generates.")]
        public bool ShowTagsInputDialog
        {
            get { return GetFlag(c_flgShowTagsInputDialog); }
            set { SetFlag(c_flgShowTagsInputDialog, value); }
        }

        /// <summary>
        /// Gets or sets a type of form used to input tag values.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type TagsInputDialogClass
        {
            get 
            {
                // Despite its name, the field holds a Type. TagsInputDialogClassName reads and
                // writes the same field, so the two properties are two views of one value.
                return _tagsInputDialogClassName;
            }
            set 
            {
                // Null is accepted and clears the form type. Any other type must be
                // TagsInputFormBase or derive from it; otherwise a plain Exception carrying the
                // formatted InvalidClass message is thrown and the field keeps its previous value.
                if (value != null && !typeof(TagsInputFormBase).IsAssignableFrom(value))
                    throw new Exception(string.Format(Strings.InvalidClass, value, typeof(TagsInputFormBase)));

                _tagsInputDialogClassName = value;
            }
        }

        /// <summary>
        /// Gets or sets class name of form used to input tag values.
        /// </summary>
        [XmlAttribute("TagsInputDialogClassName")]
        [Browsable(true)]
        [Editor("C1.FenleVel.Design.TagsInputClassNameDropDownEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1.Win.Localization.C1Category(typeof(Strings), "C1PrintDocument")]
        [C1.Win.Localization.C1Description(typeof(Strings), "C1PrintDocument.TagsInputDialogClassName", "The type name of form used to input tag values.")]
        public string TagsInputDialogClassName
        {
            get
            {
                // Returns the type's full name, or an empty string when no type is set, so this
                // getter never yields null.
                if (_tagsInputDialogClassName != null)
                {
                    return _tagsInputDialogClassName.FullName;
                }
                return string.Empty;
            }
            set 
            {
                // Null and empty strings both clear the type, so setting an empty string reads
                // back as empty.
                if ((value == null) || (value.Length <= 0))
                {
                    _tagsInputDialogClassName = null;
                }
                else
                {
                    // The name is resolved to a Type by Utils.FindType, and the result is stored
                    // directly in the shared field.
                    _tagsInputDialogClassName = Utils.FindType(value);
                }

            }
        }

        /// <summary>
        /// Static, so the value is shared by every document in the process rather than being per
        /// instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static bool BuildSerializerLog
        {
            get
            {
                return s_BuildSerializerLog;
            }
            set
            {
                s_BuildSerializerLog = value;
            }
        }

        /// <summary>
        /// Always returns false, so a serializer that honours this ShouldSerialize method never
        /// writes the FontHandling value.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFontHandling()
        {
            return false;
        }

        /// <summary>
        /// Reading always yields FontHandling.None. A value loaded from the FontHandling attribute
        /// is forwarded into _fontProcessingOptions.FontHandling instead of being kept here.
        /// </summary>
        [XmlAttribute("FontHandling")]
        private FontHandling SerializeFontHandling
        {
            get { return FontHandling.None; }
            set { _fontProcessingOptions.FontHandling = value; }
        }

        /// <summary>
        /// Gets format version supported by the current document.
        /// </summary>
        public static string DocumentFormatVersion
        {
            get
            {
                // Gives the static version object's number as text. FormatVersion below exposes
                // the same object, and IC1FormatVersionProvider returns it too.
                return s_FormatVersion.FormatVersion.ToString();
            }
        }

        /// <summary>
        /// Gets object that specifies supported document format version.
        /// </summary>
        public static C1FormatVersion FormatVersion
        {
            get
            {
                return s_FormatVersion;
            }
        }

        /// <summary>
        /// Occurs when the default unit of the current document changes.
        /// </summary>
        public event EventHandler DefaultUnitChanged
        {
            // The explicit accessors keep handlers in the private _defaultUnitChanged delegate;
            // the same pattern backs the other three events.
            add { _defaultUnitChanged += value; }
            remove { _defaultUnitChanged -= value; }
        }

        /// <summary>
        /// Occurs when the resolved unit of the current document changes.
        /// </summary>
        public event EventHandler ResolvedUnitChanged
        {
            add { _resolvedUnitChanged += value; }
            remove { _resolvedUnitChanged -= value; }
        }

        /// <summary>
        /// Occurs during a lengthy operation on the current document.
        /// </summary>
        public event LongOperationEventHandler LongOperation
        {
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }

        /// <summary>
        /// Occurs when the busy state of the current document changes.
        /// </summary>
        public event EventHandler BusyStateChanged
        {
            add { _busyStateChanged += value; }
            remove { _busyStateChanged -= value; }
        }

        /// <summary>
        /// As the top of the style-owner chain, the document resolves no properties itself. All
        /// three lookups return null, AmbientParent and EmbeddedFonts are null, and only HasStyle
        /// and Style reflect real state.
        /// </summary>
        object IStyleOwner.GetProp(int propKey, IScriptContext context)
        {
            return null;
        }
        object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }
        object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }

        IStyleOwner IStyleOwner.AmbientParent
        {
            get { return null; }
        }

        bool IStyleOwner.HasStyle
        {
            // True whenever _style has been assigned.
            get { return _style != null; }
        }

        Style IStyleOwner.Style
        {
            get { return _style; }
        }

        EmbeddedFontCollection IStyleOwner.EmbeddedFonts
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Only clears of the page collection are acted on. OnClear arrives before the clear and
        /// OnClearComplete after it, and they are mapped to OnBeforePagesClear and OnPagesClear
        /// respectively; other collections reporting here are ignored.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
            if (sender == _pages)
                OnBeforePagesClear();
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
            if (sender == _pages)
                OnPagesClear();
        }

        /// <summary>
        /// Insert, set and remove-start notifications are accepted but do nothing, for every
        /// collection.
        /// </summary>
        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
            // Page removals are handled after they complete. The item is cast to C1Page, so
            // anything held in _pages must be a C1Page.
            if (sender == _pages)
                OnPageDeleted((C1Page)item);
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }

        C1FormatVersion IC1FormatVersionProvider.GetFormatVersion()
        {
            return FormatVersion;
        }

        /// <summary>
        /// Both directions of native serialization are handed to NS_Serialize and NS_Deserialize.
        /// </summary>
        void NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            NS_Serialize(writer);
        }

        void NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            NS_Deserialize(reader);
        }

        /// <summary>
        /// Runs only when the constructor's license check set _addNagWatermark; otherwise the
        /// overlay is left untouched.
        /// </summary>
        private void AddNagOverlay()
        {
            if (!_addNagWatermark)
                return;

            // The product name comes from the executing assembly's AssemblyProductAttribute. Its
            // hash, as a string, marks the watermark overlay so that a later call can recognise
            // it.
            string strProd = ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product;
            string nagKey = strProd.GetHashCode().ToString();
            RenderArea newOverlay = null;

            if (this.PageLayout.Overlay != null)
            {
                // The current overlay already carries the marker, so returning here prevents a
                // second watermark from being nested inside the first.
                if (this.PageLayout.Overlay.UserData as string == nagKey)
                    return;

                // An existing user overlay is kept. It is removed from the layout and added as the
                // first child of a new area, so it still renders alongside the watermark paragraph
                // added after it.
                newOverlay = new RenderArea();
                RenderObject overlay = this.PageLayout.Overlay;
                this.PageLayout.Overlay = null;
                newOverlay.Children.Add(overlay);
            }
            else
            {
                newOverlay = new RenderArea();
            }

            newOverlay.UserData = nagKey;
            this.PageLayout.Overlay = newOverlay;

            // The watermark paragraph fills its parent area and centres its text both horizontally
            // and vertically.
            RenderParagraph nag = new RenderParagraph();
            nag.X = 0;
            nag.Y = 0;
            nag.Width = new Unit("100%parent");
            nag.Height = new Unit("100%parent");

            double width = this.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Mm);
            double height = this.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Mm);
            // This is the angle of the page diagonal in degrees, computed from the page size in
            // millimetres. For example, 210 x 297 mm gives sqrt(210²+297²) ≈ 363.7 and
            // asin(297/363.7) ≈ 54.7°, so the text runs corner to corner.
            double angle = Math.Asin(height / Math.Sqrt(height * height + width * width)) * 180.0 / Math.PI;
            nag.Style.TextAngle = (float)angle;
            nag.Style.FontName = "Arial";
            nag.Style.TextAlignHorz = AlignHorzEnum.Center;
            nag.Style.TextAlignVert = AlignVertEnum.Center;

            ParagraphText productLine = new ParagraphText(strProd);
            productLine.Style.FontSize = 36;
            productLine.Style.FontBold = true;
            // Both lines use partly transparent colours, with alpha 105 and 150 out of 255, so the
            // page content beneath stays readable.
            productLine.Style.TextColor = Color.FromArgb(105, 102, 204, 204);
            nag.Content.Add(productLine);

            ParagraphText warningLine = new ParagraphText(Strings.C1PrintDocument.UnlicensedWarning);
            warningLine.Style.FontSize = 12;
            warningLine.Style.TextColor = Color.FromArgb(150, 51, 102, 102);
            nag.Content.Add(warningLine);

            newOverlay.Children.Add(nag);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1PrintDocument(string info)
            : this(info, false, false)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1PrintDocument(string info, bool doNotResetPageSettingsToDefault, bool doNotUpdatePageCount)
        {
            // The watermark flag is set when validation returns nothing, when the returned info is
            // invalid, or when it asks for nagging; AddNagOverlay checks this flag later.
            LicenseInfo licInfo = ProviderInfo.Validate(typeof(C1PrintDocument), this, Assembly.GetExecutingAssembly(), info);
            _addNagWatermark = (licInfo == null || !licInfo.IsValid || licInfo.ShouldNag);
            // Both options are stored before InitDocument runs. When _doNotUpdatePageCount is set,
            // UpdatePageCount returns without touching any page.
            _doNotResetPageSettingsToDefault = doNotResetPageSettingsToDefault;
            _doNotUpdatePageCount = doNotUpdatePageCount;

            InitDocument();
        }

        /// <summary>
        /// This follows the ShouldSerialize&lt;Name&gt; pattern used by the component model: the
        /// property is written only when the method returns true. Here that requires a list that
        /// exists and is not empty.
        /// </summary>
        protected internal bool ShouldSerializeAdditionalObjects()
        {
            return _additionalObjects != null && _additionalObjects.Count > 0;
        }

        protected internal bool ShouldSerializeDataSchema()
        {
            // The options objects decide for themselves whether they hold anything worth
            // persisting.
            return _dataSchema.ShouldSerialize();
        }

        protected internal bool ShouldSerializeScriptingOptions()
        {
            return _scriptingOptions.ShouldSerialize();
        }

        protected internal bool ShouldSerializeTags()
        {
            return _tags.Count > 0;
        }

        protected internal bool ShouldSerializeDocumentInfo()
        {
            return _documentInfo.ShouldSerialize();
        }
        
        protected internal bool ShouldSerializeDocumentStartingScript()
        {
            // The four script checks treat null and empty strings alike, so a script with no text
            // is not persisted.
            return _documentStartingScript != null && _documentStartingScript.Length > 0;
        }

        protected internal bool ShouldSerializeDocumentEndedScript()
        {
            return _documentEndedScript != null && _documentEndedScript.Length > 0;
        }

        protected internal bool ShouldSerializePageConfigureScript()
        {
            return _pageConfigureScript != null &&  _pageConfigureScript.Length > 0;
        }

        protected internal bool ShouldSerializeErrorScript()
        {
            return _errorScript != null && _errorScript.Length > 0;
        }

        protected internal bool ShouldSerializeCompatibilityOptions()
        {
            return _compatibilityOptions.ShouldSerialize();
        }


        protected internal bool ShouldSerializeFontProcessingOptions()
        {
            return _fontProcessingOptions.ShouldSerialize();
        }

        /// <summary>
        /// Turns off reflow for documents that cannot be laid out again. This covers documents
        /// holding additional objects, and documents from TalleRen with no format version or one
        /// older than the first reflowable format.
        /// </summary>
        private void FixReflowableFlag(C1FormatVersion formatVersion)
        {
            // This method only ever clears Reflowable; a document that is already non-reflowable
            // is left as it is. The additional-objects test runs first and ends the method when it
            // applies.
            if (this.Reflowable)
            {
                if (_additionalObjects != null && _additionalObjects.Count > 0)
                {
                    // Additional objects can't be reflowed
                    this.Reflowable = false;
                    return;
                }

                // A TalleRen document with no format version at all is handled the same as one
                // older than s_TalleRenReflowableDocumentFormatVersion.
                if (this.Origin == DocumentOriginEnum.TalleRen &&
                    (formatVersion == null || formatVersion.FormatVersion < s_TalleRenReflowableDocumentFormatVersion))
                {
                    this.Reflowable = false;
                }
            }
        }

        private void InitializeScriptEngine()
        {
            // Both helpers work on whatever engine _scriptEngine holds, such as the one set by
            // CreateScriptEngine. Initialize receives this document as its context, while
            // ClearTemporaryInfo drops per-run data and keeps the engine itself.
            _scriptEngine.Initialize(this);
        }

        private void FinalizeScriptEngine()
        {
            _scriptEngine.ClearTemporaryInfo();
        }

        internal ScriptEngineBase CreateScriptEngine()
        {
            // VB and CSharp share NetScriptEngine, TalleRen gets its own engine, and any other
            // language leaves _scriptEngine null. The field is replaced on each call, and the same
            // instance is returned.
            switch (_scriptingOptions.Language)
            {
                case ScriptLanguageEnum.VB:
                case ScriptLanguageEnum.CSharp:
                    _scriptEngine = new NetScriptEngine();
                    break;

                case ScriptLanguageEnum.TalleRen:
                    _scriptEngine = new TalleRenScriptEngine();
                    break;

                default:
                    _scriptEngine = null;
                    break;
            }

            return _scriptEngine;
        }

        private void UpdatePrinterPaperSize()
        {
            // These are starting values for the ref parameters. The paper values are used only
            // when ReadPrinterDefaults reports success.
            bool useDevmode = false;
            bool devmodeOrientation = false;
            PaperKind devmodeKind = PaperKind.Custom;
            int devmodeWidth = 0;
            int devmodeLength = 0;
            PrinterResolutionKind printerResolutionKind = PrinterResolutionKind.Custom;
            int printerResolutionX = 0;
            int printerResolutionY = 0;
            PaperSourceKind printerDefaultPaperSource = PaperSourceKind.AutomaticFeed;
            int printerPaperSources = 7;
            // Resolution order: the creation printer, then the system default printer name, then
            // the default PrinterSettings, then the locale's default paper. Each path stores its
            // result through GetLengthAbsValue against this document's Style.
            string printerName = ActualCreationPrinterName;

            if (string.IsNullOrEmpty(printerName))
            {
                printerName = Win32.GetDefaultPrinter();
            }

            if (printerName != null && printerName.Length > 0 && PrinterUtil.ReadPrinterDefaults(printerName, ref useDevmode,
                ref devmodeKind, ref devmodeLength, ref devmodeWidth, ref devmodeOrientation, ref printerResolutionKind, ref printerResolutionX,
                ref printerResolutionY, ref printerDefaultPaperSource, ref printerPaperSources))
            {
                // A zero kind, or one PaperByKind does not recognise, means a custom size. The raw
                // width and length are each divided by c_pidDocumentInfo and taken as millimetres.
                if ((int)devmodeKind == 0 || C1PageSettings.PaperByKind(devmodeKind) == null)
                {
                    // When devmodeOrientation is set, the sheet is turned: the length becomes the
                    // width and the width becomes the height.
                    if (devmodeOrientation)
                    {
                        _printerPaperWidth = GetLengthAbsValue((LengthAbs)(new LengthAbs((double)devmodeLength / c_pidDocumentInfo, UnitTypeEnum.Mm)), Style, this);
                        _printerPaperHeight = GetLengthAbsValue((LengthAbs)(new LengthAbs((double)devmodeWidth / c_pidDocumentInfo, UnitTypeEnum.Mm)), Style, this);
                    }
                    else
                    {
                        _printerPaperWidth = GetLengthAbsValue((LengthAbs)(new LengthAbs((double)devmodeWidth / c_pidDocumentInfo, UnitTypeEnum.Mm)), Style, this);
                        _printerPaperHeight = GetLengthAbsValue((LengthAbs)(new LengthAbs((double)devmodeLength / c_pidDocumentInfo, UnitTypeEnum.Mm)), Style, this);
                    }
                }
                else
                {
                    // A known paper kind uses that paper's stored dimensions, swapped under the
                    // same orientation flag.
                    C1PageSettings.Paper pap = C1PageSettings.PaperByKind(devmodeKind);

                    if (devmodeOrientation)
                    {
                        _printerPaperWidth = GetLengthAbsValue((LengthAbs)pap.Height.AsUnit, Style, this);
                        _printerPaperHeight = GetLengthAbsValue((LengthAbs)pap.Width.AsUnit, Style, this);
                    }
                    else
                    {
                        _printerPaperWidth = GetLengthAbsValue((LengthAbs)pap.Width.AsUnit, Style, this);
                        _printerPaperHeight = GetLengthAbsValue((LengthAbs)pap.Height.AsUnit, Style, this);
                    }
                }
            }
            else
            {
                // This fallback is reached when there is no printer name or when reading that
                // printer's defaults fails. A PrinterSettings created without arguments describes
                // the system default printer.
                PrinterSettings printerSettings = new PrinterSettings();

                try
                {
                    if (printerSettings.IsDefaultPrinter && printerSettings.IsValid)
                    {
                        System.Drawing.Printing.PaperSize paperSize = printerSettings.DefaultPageSettings.PaperSize;
                        // System.Drawing PaperSize values are in hundredths of an inch, hence
                        // InHs. For example, a custom 850 x 1100 sheet in landscape gives a width
                        // of 1100 and a height of 850, that is 11 x 8.5 inches.
                        if ((int)paperSize.Kind == 0 || C1PageSettings.PaperByKind(paperSize.Kind) == null)
                        {
                            if (printerSettings.DefaultPageSettings.Landscape)
                            {
                                _printerPaperHeight = GetLengthAbsValue(new LengthAbs(paperSize.Width, UnitTypeEnum.InHs), Style, this);
                                _printerPaperWidth = GetLengthAbsValue(new LengthAbs(paperSize.Height, UnitTypeEnum.InHs), Style, this);
                            }
                            else
                            {
                                _printerPaperHeight = GetLengthAbsValue(new LengthAbs(paperSize.Height, UnitTypeEnum.InHs), Style, this);
                                _printerPaperWidth = GetLengthAbsValue(new LengthAbs(paperSize.Width, UnitTypeEnum.InHs), Style, this);
                            }
                        }
                        else
                        {
                            C1PageSettings.Paper pap = C1PageSettings.PaperByKind(paperSize.Kind);

                            if (printerSettings.DefaultPageSettings.Landscape)
                            {
                                _printerPaperWidth = GetLengthAbsValue((LengthAbs)pap.Height.AsUnit, Style, this);
                                _printerPaperHeight = GetLengthAbsValue((LengthAbs)pap.Width.AsUnit, Style, this);
                            }
                            else
                            {
                                _printerPaperWidth = GetLengthAbsValue((LengthAbs)pap.Width.AsUnit, Style, this);
                                _printerPaperHeight = GetLengthAbsValue((LengthAbs)pap.Height.AsUnit, Style, this);
                            }
                        }

                        // Returning here still runs the finally block below.
                        return;
                    }
                }
                catch
                {
                }
                finally
                {
                    // FixFPU runs on every exit from the try: after the early return, after a
                    // swallowed exception, and when the printer is not the valid default.
                    Win32.FixFPU();
                }

                double width;
                double height;
                double offset;
                UnitTypeEnum unitEnum;
                // The last resort when the default printer is unusable or querying it threw.
                C1PageSettings.GetCurrentLocaleDefaultPaperSize(out width, out height, out offset, out unitEnum);
                
                _printerPaperWidth = GetLengthAbsValue(new LengthAbs(width, unitEnum), Style, this);
                _printerPaperHeight = GetLengthAbsValue(new LengthAbs(height, unitEnum), Style, this);
            }
        }

        internal int AddAdditionalObject(RenderObject ro)
        {
            // A null object returns -1 without touching the list. An object already present
            // returns its existing index, so each object is stored once; anything else is added
            // and its new index is returned.
            if (ro == null)
                return -1;

            int index = AdditionalObjects.IndexOf(ro);
            if (index >= 0)
                return index;

            return AdditionalObjects.Add(ro);
        }

        private void UpdatePageCount()
        {
            // Nothing happens when the document was constructed with doNotUpdatePageCount set or
            // when no pages exist.
            if (_doNotUpdatePageCount)
                return;

            if (Pages.Count <= 0)
                return;

            // The progress total is the number of pages from _resetPageIndex to the end, and it
            // advances once per page updated.
            InitProgress(ProgressStageEnum.UpdatePageCount, _pages.Count - _resetPageIndex);

            C1Page firstPage = _pages[_resetPageIndex];
            // The first page's own count is extended by the pages that follow it. For example,
            // with _resetPageIndex 3, 10 pages and a PageCount of 1 on page 3, the total is
            // 1+10-3-1 = 7, and pages 3 to 9 each receive 7.
            int totalPages = firstPage.PageCount + _pages.Count - _resetPageIndex - 1;

            for (int i = _resetPageIndex; i < _pages.Count; i++)
            {
                _pages[i].PageCount = totalPages;
                ++_progressCur;
                GenerateProgressEvent(false);
            }
        }

        private void CorrectCoord(RenderFragment rf, ref double coord, double objectSize, double parentAreaSize)
        {
            // The object's own flow alignment is used; when it is Default, the document Style's
            // alignment for children is used instead.
            FlowAlignEnum flowAlign = rf.RenderObject.Style.GetFlowAlign(rf);

            if (flowAlign == FlowAlignEnum.Default)
                flowAlign = Style.GetFlowAlignChildren(rf);

            // Center removes half of the free space and Far removes all of it, but only when
            // FC.L(objectSize, parentAreaSize) holds; other alignments leave coord unchanged. For
            // example, with an area of 100, an object of 60 and a coord of 70, Center gives 50 and
            // Far gives 30.
            switch (flowAlign)
            {
                case FlowAlignEnum.Center:
                    if (FC.L(objectSize, parentAreaSize))
                        coord -= (parentAreaSize - objectSize) / 2.0;
                    break;

                case FlowAlignEnum.Far:
                    if (FC.L(objectSize, parentAreaSize))
                        coord -= (parentAreaSize - objectSize);
                    break;
            }
        }

        private void ProcessLastPageLayout()
        {
            // With no pages there is no last page to re-lay out.
            if (Pages.Count <= 0)
                return;

            // The flag is set for the whole re-layout and is reset in the finally block even if
            // generation throws.
            _processLastPageLayout = true;

            try
            {
                RebuildCurrentPageLayout();

                // When the current layout is not tied to the LastPage layout and both header and
                // footer print on the last page, the last page needs no different treatment, so
                // nothing is redone.
                if (!_currentPageLayout.SharesObjectWith(PageLayouts.LastPage) &&
                    (PageLayouts.PrintFooterOnLastPage && PageLayouts.PrintHeaderOnLastPage))
                    return;

                // Cleared here so that only a page recorded during the regeneration below triggers
                // OnPageAdded.
                _lastAddedPage = null;

                C1Page page = Pages[Pages.Count - 1];

                List<RenderObject> addedObjects = new List<RenderObject>();
                RenderObject autoPositioned = null;
                // Each body object on the last page is collected once, in order of first
                // appearance, and the first auto-positioned one is remembered. Header, footer and
                // other document parts are skipped.
                foreach (RenderFragment rf in page.Fragments)
                {
                    RenderObject ro = rf.RenderObject;

                    if (ro.DocumentPart == this.Body)
                    {
                        if (ro.ResolvedInfo.IsAutoPos && autoPositioned == null)
                            autoPositioned = ro;

                        if (addedObjects.IndexOf(ro) == -1)
                        {
                            addedObjects.Add(ro);
                        }
                    }
                }

                DocPoint pos = null;

                if (autoPositioned != null)
                {
                    RenderFragment rfAutoPositioned = autoPositioned.FirstFragment;
                    // If that object began on an earlier page, regeneration restarts from its
                    // first fragment's top-left corner. Only the axis across the stacking
                    // direction is corrected: x for top-to-bottom stacking and y for left-to-right
                    // stacking.
                    if (rfAutoPositioned != null && rfAutoPositioned.Page != page)
                    {
                        double x = rfAutoPositioned.Bounds.Left;
                        double y = rfAutoPositioned.Bounds.Top;

                        switch (this.Stacking)
                        {
                            case StackingRulesEnum.BlockTopToBottom:
                                CorrectCoord(rfAutoPositioned, ref x, rfAutoPositioned.Bounds.Width, rfAutoPositioned.PageArea.Bounds.Width);
                                break;

                            case StackingRulesEnum.BlockLeftToRight:
                                CorrectCoord(rfAutoPositioned, ref y, rfAutoPositioned.Bounds.Height, rfAutoPositioned.PageArea.Bounds.Height);
                                break;
                        }

                        // The cast requires the fragment's page area to be a PageColumn.
                        pos = new DocPoint((PageColumn)rfAutoPositioned.PageArea, x, y);
                    }
                }

                //Clear objects rendering
                foreach (RenderObject ro in addedObjects)
                    ro.PrepareForReresolving();

                // The collected objects and the page are reset, then the page is resolved again
                // with the current layout's page settings.
                page.PrepareForReresolving(_currentPageLayout.PageSettings);

                //Re-generate with new page layout

                page.Resolve();

                // Without an earlier-starting object, generation begins at the top-left of the
                // first body column of the re-resolved page.
                if (pos == null)
                {
                    pos = new DocPoint(page.ResolvedPage.Body[0], 
                        page.ResolvedPage.Body[0].Bounds.Left, 
                        page.ResolvedPage.Body[0].Bounds.Top);
                }

                // Only the collected objects are regenerated, starting from pos.
                Body.Generate(pos, addedObjects);

                if (_lastAddedPage != null)
                    OnPageAdded(_lastAddedPage);
            }
            finally
            {
                _processLastPageLayout = false;
            }
        }

        private void DeleteGeneratedOutlines(OutlineNodeCollection nodes)
        {
            // The index advances only when a node is kept, because RemoveAt shifts the next node
            // into slot i. Generated nodes go with their whole subtree, and only kept nodes are
            // searched recursively. For example, [G, A, G] removes index 0, keeps A at 0 and
            // recurses into it, then removes the last G.
            for (int i = 0; i < nodes.Count;)
            {
                OutlineNode node = nodes[i];
                if (node.Generated)
                {
                    nodes.RemoveAt(i);
                }
                else
                {
                    DeleteGeneratedOutlines(nodes[i].Children);

                    i++;
                }
            }
        }

        internal void ClearGeneratedInfo(bool clearCopies, bool clearCalculatedValues)
        {
            // This resets the generated output so the document can be generated again. clearCopies
            // is passed through to the layouts and objects and also removes generated outline
            // nodes; clearCalculatedValues additionally clears the Style's calculated values.
            _additionalObjects = null;
            _warnings.Clear();
            _pages.Clear();
            _curPageNo = 0;
            _resetPageIndex = 0;

            _pageLayouts.ClearGeneratedInfo(clearCopies, clearCalculatedValues);

            if (clearCopies)
            {
                DeleteGeneratedOutlines(_outlines);
            }

            if (clearCalculatedValues)
            {
                this.Style.ClearCalculatedValues(clearCopies);
            }

            // Only the body's direct children are visited here, and each receives the same two
            // options.
            if (_body.HasChildren)
                foreach (RenderObject ro in _body.Children)
                    ro.ClearGeneratedInfo(clearCopies, clearCalculatedValues);

            _scriptEngine.ClearTemporaryInfo();
            // Embedded fonts that carry no font data are dropped; fonts with data are kept.
            _embeddedFonts.RemoveFontsWithoutFontData();
        }

        private void ClearTemporaryInfo()
        {
            // This clears per-generation working state and keeps the pages themselves. Each page
            // clears only its own temporary info, and the header, footer, overlay and watermark
            // parts are reset rather than emptied.
            _progressObjs.Clear();
            _maxPossiblePages = false;
            _savedCurrentPageLayout.Clear();
            _userPageLayout.Clear();
            _currentPageLayout.Clear();
            _renderObjectPageLayout.Clear();
            _renderObjectPageLayoutsStack.Clear();

            _lastAddedPage = null;

            foreach (C1Page page in _pages)
            {
                page.ClearTemporaryInfo();
            }

            _pageLayouts.ClearTemporaryInfo();

            _body.ClearTemporaryInfo();
            _header.ResetState();
            _footer.ResetState();
            _overlay.ResetState();
            _waterMark.ResetState();

            _dataSchema.ClearTemporaryInfo();
        }

        private void ReflowIfEmpty()
        {
            // Reflows only when there are no pages, so an already generated document is left as it
            // is.
            if (Pages.Count == 0)
                Reflow();
        }
    }
}
