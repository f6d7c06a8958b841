/*
 * Holds a printable document's content and settings, and the graphics used to measure it. The
 * body, page layouts, style, tags, outlines and dictionary are created once per instance and
 * reused. Scalar settings and one integer of flag bits can be reset to defaults. A process-wide
 * measurement device (screen or printer) is shared by all instances under a lock on the type. Each
 * document lazily copies that choice into its own "creation" graphics holder; the CreationDevice,
 * CreationPrinterName and CreationDpi setters rebuild that holder, and those setters refuse to run
 * while BusyState is not Ready. Saving sets the busy state, builds a serializer that registers the
 * type aliases below, and, in the native format, writes numbered properties that
 * NS_DeserializeProp reads back by id.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.FenleVelClient;
using C1.FenleVelClient.Scripting;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;


#pragma warning disable 1587
/// <include file="doc\C1PrintDocument.uex" path="docs/doc[@for=&quot;C1PrintDocument&quot;]/*" />
#pragma warning restore 1587
using System.Collections.Generic;
using C1.Util.Win;
using C1.C1Zip;



/// <summary>
/// Represents a document that  can be exported, used for  printing and previewed in a C1PrintPreviewDialog.
/// </summary>
namespace C1.FenleVelClient
{
	/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument"]/*' />
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class C1PrintDocument  : IDisposable, 
                                        IStyleOwner,  
                                        ICollectionOwner, 
                                        IDocumentLocation, 
                                        IC1FormatVersionProvider,
                                        IC1NativeSerializable
	{
        #region Constants
		internal const string c_SubstituteValueString	= "???";
		/// <summary>
		/// Format version of the document layout; the static constructor pairs it with
		/// c_AssemblyVersion to build s_FormatVersion.
		/// </summary>
		internal const string c_DocumentVersion = "2.7";
#pragma warning disable 1591
        /// <summary>
        /// Second half of the version pair in s_FormatVersion; hidden from property grids and
        /// designer serialization.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public const string c_AssemblyVersion = "4.6.20142.54730"; 
#pragma warning restore 1591
		
		/// <summary>
		/// Bits packed into _flags. Each is a distinct power of two, so several can be set at once,
		/// and each bool property below reads or writes exactly one bit through GetFlag/SetFlag.
		/// SetPropertiesToDefault sets _flags to c_flgReflowable alone, so every other bit starts
		/// cleared.
		/// </summary>
		internal const int c_flgThrowExceptionOnError		= 0x00000001;
        internal const int c_flgAllowNonReflowableDocs      = 0x00000002;
		internal const int c_flgReflowable					= 0x00000004;
		internal const int c_flgDisableUserReflow			= 0x00000010;
		internal const int c_flgClipPage					= 0x00000020;
        /// <summary>
        /// When set, OnLongOperation pumps the Windows Forms message queue before notifying
        /// LongOperation handlers.
        /// </summary>
        internal const int c_flgDoEvetns                    = 0x00000040;
        internal const int c_flgUseGdiPlusTextRendering     = 0x00000080;
        internal const int c_flgAddWarningsWhenErrorInScript= 0x00000100;

        /// <summary>
        /// Backs ShowTagsInputDialog; like the other bits it is saved and restored only as part of
        /// the whole _flags integer.
        /// </summary>
        internal const int c_flgShowTagsInputDialog = 0x00000200;


        internal const bool c_DefUseGdiPlusTextRendering    = false;

		internal const DocumentOriginEnum c_DefOrigin = DocumentOriginEnum.C1PrintDocument;

		/// <summary>
		/// Default tag delimiters and escape string; SetPropertiesToDefault assigns them, and the
		/// ShouldSerializeTag* methods compare against them so that only non-default values are
		/// written.
		/// </summary>
		internal const string c_DefTagOpenParen = "[";
		internal const string c_DefTagCloseParen = "]";
		internal const string c_DefTagEscapeString = "\\";

		/// <summary>
		/// Default EMF type, assigned by SetPropertiesToDefault and passed as the default value to
		/// WriteEnumProp in NS_Serialize.
		/// </summary>
		internal const EmfType c_DefEmfType = EmfType.EmfPlusOnly;

        /// <summary>
        /// Default stacking, default unit and resolved unit. NS_Serialize passes them to
        /// WriteEnumProp as the default for the matching property.
        /// </summary>
        internal const StackingRulesEnum c_DefStacking = StackingRulesEnum.BlockTopToBottom;

        internal const UnitTypeEnum c_DefDefaultUnit = UnitTypeEnum.Inch;
        internal const UnitTypeEnum c_DefResolvedUnit = UnitTypeEnum.Document;

        /// <summary>
        /// Default for MaxPages; NS_Serialize passes it to WriteIntProp as the default and
        /// SetPropertiesToDefault restores it.
        /// </summary>
        internal const int c_DefMaxPages = -1;

		internal const double c_ProgressStep = 0.009; // 9/1000

        /// <summary>
        /// Property ids for the native format. NS_Serialize tags each written value with one of
        /// these, and NS_DeserializeProp switches on reader.PropId to route it back to a field. A
        /// stored file carries the numbers, so changing one makes existing files feed values into
        /// the wrong case. Ids with no case in NS_DeserializeProp get no action from it.
        /// </summary>
        private const int c_pidSystemInfo				= 1;
        private const int c_pidCreationDpi				= 2;
        private const int c_pidDocumentFonts			= 3;
        private const int c_pidEmbeddedFonts			= 4;
        private const int c_pidOrigin					= 5;
        private const int c_pidPageNumberingChange		= 6;
        private const int c_pidBody						= 7;
        private const int c_pidOutlines					= 8;
        private const int c_pidDictionary				= 9;
        private const int c_pidDocumentInfo				= 10;
        private const int c_pidPageLayouts				= 11;
        private const int c_pidStacking					= 12;
        private const int c_pidDefaultUnit				= 13;
        private const int c_pidResolvedUnit				= 14;
        private const int c_pidTags						= 15;
        private const int c_pidFontHandlig				= 16;
        private const int c_pidStyle					= 17;
        private const int c_pidTagOpenParen				= 18;
        private const int c_pidTagCloseParent			= 19;
        private const int c_pidEscapeString				= 20;
        private const int c_pidEmfType					= 21;
        private const int c_pidFlags					= 22;
        private const int c_pidMaxPages					= 23;
        private const int c_pidTagsInputDialogClassName = 24;
        private const int c_pidCreationMode				= 25;
        private const int c_pidAdditionalObjects			= 26;
        private const int c_pidUsageInfo					= 27;
        private const int c_pidDocumentStartingScript		= 28;
        private const int c_pidDocumentEndedScript		= 29;
        private const int c_pidPageConfigureScript		= 30;
        private const int c_pidErrorScript				= 31;
        private const int c_pidUserData					= 32;
        private const int c_pidPages						= 33;
        private const int c_pidDataSchema				= 34;
        private const int c_pidScriptingOptions			= 35;
        private const int c_pidCompatibilityOptions		= 36;
        private const int c_pidFormsKeyActionTab			= 37;
        private const int c_pidFormsKeyActionEnter		= 38;
        private const int c_pidFormsStyle				= 39;
        private const int c_pidDocumentFragments			= 40;
        private const int c_pidFontProcessingOptions		= 41;
        private const int c_pidCreationDevice			= 42;
        private const int c_pidCreationPrinterName		= 43;
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = c_pidSystemInfo;

        /// <summary>
        /// Style property key of the font.
        /// </summary>
        private const int c_pidStyleFont = 27;


        /// <summary>
        /// Built once by the static constructor and returned by FormatVersion,
        /// DocumentFormatVersion and IC1FormatVersionProvider.GetFormatVersion for every instance.
        /// </summary>
        private static C1FormatVersion s_FormatVersion;

        /// <summary>
        /// Shared by all documents. A null or empty name makes InitMeasurementDevice pick a printer
        /// automatically instead of opening a named one.
        /// </summary>
        private static string s_MeasurementPrinterName;
        /// <summary>
        /// Shared measurement device. SelectBestMeasurementDevice overwrites it with Screen when no
        /// suitable printer is found.
        /// </summary>
        private static MeasurementDeviceEnum s_MeasurementDevice = MeasurementDeviceEnum.Printer;
        /// <summary>
        /// Shared measurement graphics. Null means it has not been built yet, and
        /// EnsureMeasurementDeviceCreated builds it on demand. Every method that touches it locks
        /// typeof(C1PrintDocument), so readers never see a holder that is being disposed.
        /// </summary>
        private static GraphicsHolder s_MeasurementGraphicsHolder;
        /// <summary>
        /// Only stored and returned by UsePrinterForDefaultPageSettings here; no lock guards it.
        /// </summary>
        private static bool s_UsePrinterForDefaultPageSettings = true;
        #endregion Constants

		/// <summary>
		/// Set as ProgressTypes on a serializer in CreateSerializer, so progress is counted in
		/// RenderObject units, matching the count computed there.
		/// </summary>
		private static readonly Type[] s_SerializeProgressTypes = new Type[]{typeof(RenderObject)};

        #region public methods

		/// <summary>
		/// Type-to-alias table. CreateSerializerStatic registers every entry, with its name and
		/// numeric id, on each serializer it creates. The ids are not contiguous. Keep existing
		/// names and ids unchanged so that saved documents keep mapping to the same types.
		/// </summary>
		internal static readonly SerializerBase.Alias[] s_Aliases = new SerializerBase.Alias[]
        {
			 new SerializerBase.Alias(typeof(C1PrintDocument), "C1PrintDocument", 1)
            ,new SerializerBase.Alias(typeof(LineDef), "LD", 2)


            ,new  SerializerBase.Alias(typeof(Style.BoolPropSerializer                  ), "BoolPropSerializer", 3)
            ,new  SerializerBase.Alias(typeof(Style.IntPropSerializer                   ), "IntPropSerializer", 4)
            ,new  SerializerBase.Alias(typeof(Style.FloatPropSerializer                 ), "FloatPropSerializer", 5)
            ,new  SerializerBase.Alias(typeof(Style.LengthBasePropSerializer            ), "LengthBasePropSerializer", 6)
            ,new  SerializerBase.Alias(typeof(Style.LineDefPropSerializer               ), "LineDefPropSerializer", 7)
            ,new  SerializerBase.Alias(typeof(Style.ImageAlignHorzEnumPropSerializer    ), "ImageAlignHorzEnumPropSerializer", 8)
            ,new  SerializerBase.Alias(typeof(Style.ImageAlignVertEnumPropSerializer    ), "ImageAlignVertEnumPropSerializer", 9)

            ,new  SerializerBase.Alias(typeof(Style.StringPropSerializer                ), "StringPropSerializer", 10)
            ,new  SerializerBase.Alias(typeof(Style.DictionaryImageLinkPropSerializer   ), "DictionaryImageLinkPropSerializer", 11)
			,new  SerializerBase.Alias(typeof(Style.FontPropSerializer                  ), "FontPropSerializer", 12)
            ,new  SerializerBase.Alias(typeof(Style.AlignHorzEnumPropSerializer         ), "AlignHorzEnumPropSerializer", 13)
            ,new  SerializerBase.Alias(typeof(Style.AlignVertEnumPropSerializer         ), "AlignVertEnumPropSerializer", 14)
            ,new  SerializerBase.Alias(typeof(Style.TextPositionEnumPropSerializer      ), "TextPositionEnumPropSerializer", 15)
            ,new  SerializerBase.Alias(typeof(Style.C1HyperlinkTextAttrsPropSerializer  ), "C1HyperlinkTextAttrsPropSerializer", 16)
            ,new  SerializerBase.Alias(typeof(Style.FlowAlignEnumPropSerializer         ), "FlowAlignEnumPropSerializer", 17)
            ,new  SerializerBase.Alias(typeof(Style.WordWrapModePropSerializer          ), "WordWrapModePropSerializer", 18)
            ,new  SerializerBase.Alias(typeof(Style.BrushPropSerializer                 ), "BrushPropSerializer", 19)
            ,new  SerializerBase.Alias(typeof(Style.ColorPropSerializer                 ), "ColorPropSerializer", 20)

            ,new SerializerBase.Alias(typeof(SystemInfo), "SystemInfo", 21)
            ,new SerializerBase.Alias(typeof(C1.FenleVelClient.Serialization.StringDictionarySerilizer), "StringDictionarySerilizer", 22)
            ,new SerializerBase.Alias(typeof(C1.FenleVelClient.Serialization.StringDictionarySerilizerItem), "StringDictionarySerilizerItem", 23)
            ,new  SerializerBase.Alias(typeof(PageLayout), "PageLayout", 24)
            ,new SerializerBase.Alias(typeof(C1PageSettings), "PageSettings", 25)
            ,new SerializerBase.Alias(typeof(PageColumnDef), "ColDef", 26)
            ,new SerializerBase.Alias(typeof(Style), "Style", 27)
            ,new SerializerBase.Alias(typeof(Tag), "Tag", 28)
            ,new SerializerBase.Alias(typeof(UnitPoint), "UnitPoint", 29)
            ,new SerializerBase.Alias(typeof(TabPosition), "TabPosition", 30)

            ,new SerializerBase.Alias(typeof(RenderEmpty), "RenderEmpty", 31)
            ,new SerializerBase.Alias(typeof(RenderImage), "RenderImage", 32)
            ,new SerializerBase.Alias(typeof(RenderArea), "RenderArea", 33)
            ,new SerializerBase.Alias(typeof(RenderText), "RenderText", 34)
            ,new SerializerBase.Alias(typeof(RenderParagraph), "RenderParagraph", 35)
            ,new SerializerBase.Alias(typeof(RenderTable), "RenderTable", 36)
            ,new SerializerBase.Alias(typeof(RenderRichText), "RenderRichText", 37)
            ,new SerializerBase.Alias(typeof(RenderLine), "RenderLine", 38)
            ,new SerializerBase.Alias(typeof(RenderPolygon), "RenderPolygon", 39)
            ,new SerializerBase.Alias(typeof(RenderRectangle), "RenderRectangle", 40)
            ,new SerializerBase.Alias(typeof(RenderEllipse), "RenderEllipse", 41)
            ,new SerializerBase.Alias(typeof(RenderArc), "RenderArc", 42)
            ,new SerializerBase.Alias(typeof(RenderPie), "RenderPie", 43)
            ,new SerializerBase.Alias(typeof(RenderRoundRectangle), "RenderRoundRectangle", 44)
            ,new SerializerBase.Alias(typeof(RenderGraphics), "RenderGraphics", 45)
            ,new SerializerBase.Alias(typeof(RenderToc), "RenderToc", 46)
            ,new SerializerBase.Alias(typeof(RenderTocItem), "RenderTocItem", 47)

            ,new SerializerBase.Alias(typeof(ParagraphText), "ParagraphText", 48)
            ,new SerializerBase.Alias(typeof(ParagraphImage), "ParagraphImage", 49)

            ,new SerializerBase.Alias(typeof(TableCol), "TableCol", 67)
            ,new SerializerBase.Alias(typeof(TableRow), "TableRow", 68)
            ,new SerializerBase.Alias(typeof(TableVectorGroup), "TableVectorGroup", 69)
            ,new SerializerBase.Alias(typeof(TableCell), "TableCell", 70)
            ,new SerializerBase.Alias(typeof(UserCellGroup), "UserCellGroup", 71)


            ,new SerializerBase.Alias(typeof(LayoutChangeNewPage), "LayoutChangeNewPage", 107)
            ,new SerializerBase.Alias(typeof(LayoutChangeNewColumn), "LayoutChangeNewColumn", 108)
            ,new SerializerBase.Alias(typeof(LayoutChangeNewLine), "LayoutChangeNewLine", 109)
            ,new SerializerBase.Alias(typeof(LayoutChangeNoBreak), "LayoutChangeNoBreak", 110)
            ,new SerializerBase.Alias(typeof(OutlineNode), "OutlineNode", 111)
            ,new SerializerBase.Alias(typeof(DictionaryIcon), "DictionaryIcon", 112)
            ,new SerializerBase.Alias(typeof(DictionaryImage), "DictionaryImage", 113)

            ,new SerializerBase.Alias(typeof(C1Anchor), "C1Anchor", 114)
            ,new SerializerBase.Alias(typeof(C1AnchorText), "C1AnchorText", 115)
            ,new SerializerBase.Alias(typeof(C1Hyperlink), "C1Hyperlink", 116)
            ,new SerializerBase.Alias(typeof(C1HyperlinkTextAttrs), "C1HyperlinkTextAttrs", 117)
            ,new SerializerBase.Alias(typeof(C1LinkTargetUser), "C1LinkTargetUser", 118)
            ,new SerializerBase.Alias(typeof(C1LinkTargetAnchor), "C1LinkTargetAnchor", 119)
            ,new SerializerBase.Alias(typeof(C1LinkTargetExternalAnchor), "C1LinkTargetExternalAnchor", 120)
            ,new SerializerBase.Alias(typeof(C1LinkTargetFile), "C1LinkTargetFile", 121)
            ,new SerializerBase.Alias(typeof(C1LinkTargetPage), "C1LinkTargetPage", 122)
            ,new SerializerBase.Alias(typeof(C1LinkTargetDocumentLocation), "C1LinkTargetDocumentLocation", 123)

            ,new SerializerBase.Alias(typeof(TagListInputParams), "TagListInputParams", 127)
            ,new SerializerBase.Alias(typeof(TagBoolInputParams), "TagBoolInputParams", 128)
            ,new SerializerBase.Alias(typeof(TagDateTimeInputParams), "TagDateTimeInputParams", 129)
            ,new SerializerBase.Alias(typeof(TagNumericInputParams), "TagNumericInputParams", 130)
            ,new SerializerBase.Alias(typeof(TagStringInputParams), "TagStringInputParams", 131)
            ,new SerializerBase.Alias(typeof(TagListInputParamsItem), "TagListInputParamsItem", 132)

           

            ,new SerializerBase.Alias(typeof(DocumentInfo), "DocumentInfo", 147)
            ,new  SerializerBase.Alias(typeof(DictionaryImageLink), "DictionaryImageLink", 148)
            ,new  SerializerBase.Alias(typeof(DictionaryIconLink), "DictionaryIconLink", 149)
                
        };

		/// <summary>
		/// Runs once before the type is first used, so FormatVersion is never null when read.
		/// </summary>
		static C1PrintDocument()
        {
            s_FormatVersion = new C1FormatVersion(c_DocumentVersion, c_AssemblyVersion);
        }

		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.C1PrintDocument"]/*' />
        public C1PrintDocument()        
		{
            // InitDocument is virtual, so an override in a derived class runs here, before that
            // class's own constructor body.
            InitDocument();
        }

		/// <exclude/>
		~C1PrintDocument()
		{
			// Dispose only releases the creation graphics holder. A second call after an explicit
			// Dispose finds the field null and does nothing.
			Dispose();
		}

		/// <exclude/>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]
        protected bool ShouldSerializeAutoEmbedFonts()
        {
            // Always false, so the designer's ShouldSerialize convention never persists this
            // value.
            return false;
        }

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeStyle()
		{
			// The style is written only when one exists and it reports content worth serializing.
			return ((_style != null) && _style.ShouldSerialize());
		}

		/// <exclude/>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTagOpenParen()
		{
			// String inequality compares values, so a custom delimiter equal to "[" counts as
			// default and is not written.
			return _tagOpenParen != c_DefTagOpenParen;
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeTagCloseParen()
		{
			return _tagCloseParent != c_DefTagCloseParen;
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeTagEscapeString()
		{
			return _tagEscapeString != c_DefTagEscapeString;
		}

		/// <exclude/>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTagsInputDialogClassName()
		{
			// A null type means no custom tags input dialog, so nothing is written.
			return _tagsInputDialogClassName != null;
		}


        /// <summary>
        /// The MeasurementDpi when document was created. If it is the same as the current MeasurementDpi, use of this property can be ommited. 
        /// </summary>
        [XmlAttribute("CreationDpi")]
        private float SerializeCreationDpi
        {
            // Reading forces the creation graphics into existence, so the saved dpi is that of the
            // device actually in use. Writing only records the value in _deserializedCreationDpi;
            // the holder stays unchanged until InitCreationGraphicsAfterDeserialization uses it.
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder.DpiX;
            }
            set
            {
                _deserializedCreationDpi = value;
            }
        }

        /// <summary>
        /// Device used to measure text when document was created. 
        /// </summary>
        [XmlAttribute("C1dCreationDevice")]
        private MeasurementDeviceEnum SerializeCreationDevice
        {
            // The getter first resolves the creation graphics, so a document that never touched
            // its creation properties saves the device copied from the shared settings.
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                _creationDevice = value;
            }
        }

        /// <summary>
        /// The printer used to create document. Only needed if CreationDevice == Printer. 
		/// CreationDevice and CreationPrinterName override  the current MeasurementDevice and MeasurementPrinterName.
        /// </summary>
        [XmlAttribute("C1dCreationPrinterName")]
        private string SerializeCreationPrinterName
        {
            // Same lazy resolution as the device; the value read back is stored as the preferred
            // printer, not as the actual one.
            get
            {
                InitCreationGraphics();
                return _creationPrinterName;
            }
            set
            {
                _creationPrinterName = value;
            }
        }

		/// <exclude/>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]
		internal bool ShouldSerializeCreationDevice()
		{
			// True only after the CreationDevice or CreationPrinterName setter ran. The
			// CreationDpi and CreationGraphics setters do not set it, so on that path the device
			// and printer name are not written.
			return _creationPropertiesChanged;
		}

		/// <exclude/>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]
		internal void ResetCreationDevice()
		{
			// Drops the explicit choice and the current holder, then rebuilds from the shared
			// measurement settings. Because the holder is null by then, InitCreationGraphics does
			// not return early.
			_creationPropertiesChanged = false;
			if(_creationGraphicsHolder != null)
			{
				_creationGraphicsHolder.Dispose();
				_creationGraphicsHolder = null;
			}
			InitCreationGraphics();
		}

		/// <exclude/>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude=true)]
		internal bool ShouldSerializeCreationPrinterName()
		{
			return _creationPropertiesChanged;
		}
		
		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetCreationPrinterName()
		{
			// Device and printer name share one "changed" flag and one holder, so resetting either
			// resets both.
			ResetCreationDevice();
		}

		private void CheckCreationPropertyChange()
		{
			// Save sets BusyState to Saving, so creation settings cannot change while a document
			// is being written. Setters call this only after their own no-change early return, so
			// assigning the current value while busy does not throw.
			if(BusyState != BusyStateEnum.Ready)
			{
				throw new Exception("CreationDpi, CreationPrinterName, CreationDevice, CreationGraphics properties cannot be changed during generating of the document.");
			}
		}

        /// <summary>
        /// The measurement device selected. 
        /// </summary>
        private void InitCreationGraphics()
        {
            // Lazy initialisation. Once a holder exists, the getters return its values even if the
            // shared measurement settings have changed since.
            if (_creationGraphicsHolder != null) return;
            
			// Makes sure the shared device and printer name are resolved, because an empty shared
			// name is replaced by an automatic pick.
			EnsureMeasurementDeviceCreated();
			_creationDevice = s_MeasurementDevice;
			_creationPrinterName = s_MeasurementPrinterName;

            _actualCreationDevice = s_MeasurementDevice;
            _actualCreationPrinterName = s_MeasurementPrinterName;

            // Screen needs nothing else. Printer with no name picks the best available printer and
            // writes that pick back into the preference fields too. A named printer that cannot be
            // opened falls back to the screen and records Screen as both preferred and actual
            // device, while _creationPrinterName keeps the name.
            switch (_creationDevice)
            {
				case MeasurementDeviceEnum.Screen:
                    _creationGraphicsHolder = GraphicsHolder.FromScreen();
                    break;

                case MeasurementDeviceEnum.Printer:
                    if (String.IsNullOrEmpty(_creationPrinterName))
                    {                        
						SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out _creationGraphicsHolder);
						_creationDevice = _actualCreationDevice;
						_creationPrinterName = _actualCreationPrinterName;
					}
                    else
                    {
                        // Here _actualCreationPrinterName was just copied from the shared name, so
                        // it equals _creationPrinterName.
                        IntPtr dc = PrinterUtil.CreatePrinterIC(_actualCreationPrinterName);
                        if (dc == IntPtr.Zero)
                        {
                            _creationGraphicsHolder = GraphicsHolder.FromScreen();
                            _actualCreationDevice = MeasurementDeviceEnum.Screen;
                            _creationDevice = MeasurementDeviceEnum.Screen;
                            _actualCreationPrinterName = null;
                            break;
                        }
                        _creationGraphicsHolder = GraphicsHolder.FromDC(dc);
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the creation graphics from values read from a stream, trying in order: no
        /// stored dpi, a screen with the same dpi, the stored printer with the same dpi, any
        /// printer with that dpi, and finally a fallback. Every dpi comparison truncates both sides
        /// to int, so 96.0 and 96.7 count as equal. Any existing holder is disposed first.
        /// </summary>
        private void InitCreationGraphicsAfterDeserialization()
        {
			EnsureMeasurementDeviceCreated();
            
            if(_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = null;
            }
                
			if (_deserializedCreationDpi <= 0)
            { // old version c1d file ?
                SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out _creationGraphicsHolder);
				_creationDevice = _actualCreationDevice;
				_creationPrinterName = _actualCreationPrinterName;
				return;
            }

            // ok newer version c1d file ...

            if ((int)_deserializedCreationDpi == (int)GraphicsUtils.ScreenDpiX)
            { 
                // Matched the screen by truncated dpi. _creationDevice keeps the value read from
                // the stream, even if it says Printer; only the actual-device fields record
                // Screen.
                _creationGraphicsHolder = GraphicsHolder.FromScreen();
                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
                return;
            }
            
            // Printer information context handle, either from the stored printer name or from the
            // dpi search below.
            IntPtr ip;
            
            if(!String.IsNullOrEmpty(_creationPrinterName))
            {
                ip = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                if (ip != IntPtr.Zero)
                {
                    // CheckPrinterDc deletes the context itself when it returns false, so ip is
                    // not used again on that path.
                    if (CheckPrinterDc(ip, _creationPrinterName, false))
                    {
                        PointF pdpi = PrinterUtil.GetDcDpi(ip);
                        // Example: a stored dpi of 600 matches a printer reporting 600.4
                        // horizontally, because both truncate to 600.
                        if ((int)pdpi.X == (int)_deserializedCreationDpi)
                        {
                            _creationGraphicsHolder = GraphicsHolder.FromDC(ip);
							_creationDevice = MeasurementDeviceEnum.Printer;
							_actualCreationDevice = MeasurementDeviceEnum.Printer;
							_actualCreationPrinterName = _creationPrinterName;
							return;
                        }
                    }
                }
            }

            string printerName;
            // Looks for any installed printer whose resolution matches the stored dpi; ip stays
            // zero when none does.
            PrinterUtil.FindPrinterDc(_deserializedCreationDpi, out ip, out printerName);
            
            if (ip != IntPtr.Zero)
            {
                _creationGraphicsHolder = GraphicsHolder.FromDC(ip);
                _actualCreationDevice = MeasurementDeviceEnum.Printer;
                _actualCreationPrinterName = printerName;
            }
            else
            {
                // Without a matching printer, a document that was measured on the screen is
                // measured on the current screen again, even at a different dpi.
                if(_creationDevice == MeasurementDeviceEnum.Screen)
                {
                        _creationGraphicsHolder = GraphicsHolder.FromScreen();
                        _actualCreationDevice = MeasurementDeviceEnum.Screen;
                        _actualCreationPrinterName = null;
                }
                else
                {
                    // The holder was disposed and set to null above, so this runs the full lazy
                    // initialisation and overwrites the preference fields from the shared
                    // settings.
                    InitCreationGraphics();
                }
            }
        }


        /// <summary>
        /// Automatic pick, with 300 passed to FindBestPrinter as the wanted dpi. A null or empty
        /// printer name back from the search means no printer qualified, and the screen is used.
        /// Both branches assign all out parameters, which C# requires.
        /// </summary>
        private static void SelectBestMeasurementDevice(bool showWarning, out MeasurementDeviceEnum measurementDevice, out string measurementPrinterName,
            out GraphicsHolder measurementGraphicsHolder)
        {
            IntPtr dc;

			float dpi;
            PrinterUtil.FindBestPrinter(300, out dpi, out dc, out measurementPrinterName);
            if (String.IsNullOrEmpty(measurementPrinterName))
            {
                measurementDevice = MeasurementDeviceEnum.Screen;
                measurementGraphicsHolder = GraphicsHolder.FromScreen();
            }
            else
            {
                measurementDevice = MeasurementDeviceEnum.Printer;
                measurementGraphicsHolder = GraphicsHolder.FromDC(dc);
            }
        }


        /// <summary>
        /// Accepts a printer context only when the lowest raster-capability bit from GetDeviceCaps
        /// is set, the horizontal and vertical dpi are exactly equal, and they are at least 300.
        /// Examples: 600x600 passes, 600x300 and 200x200 fail. On failure it deletes the DC and
        /// then throws or returns false, so callers must not use the DC after a failure. On success
        /// the caller still owns it.
        /// </summary>
        private static bool CheckPrinterDc(IntPtr dc, string printerName, bool throwException)
        {
                const int RASTERCAPS = 38;
                int caps = Win32.GetDeviceCaps(dc, RASTERCAPS);
                if ((caps & 1) == 0)
                {
                    Win32.DeleteDC(dc);
                    if(throwException)
                    {
                        throw new Exception(System.String.Format("Printer [{0}] cannot be used as measurement device.", printerName));
                    }
                    return false;
                }
                
                PointF dpii = PrinterUtil.GetDcDpi(dc);
                if (dpii.X != dpii.Y || dpii.X < 300)
                {
                    Win32.DeleteDC(dc);
                    if(throwException)
                    {
                        throw new Exception(System.String.Format("Printer [{0}] cannot be used as measurement device.", printerName));
                    }
                    return false;
                }

                return true;
        }

        /// <summary>
		/// for internal use
        /// </summary>
        internal GraphicsHolder CreationGraphicsHolder	
		{
			get
			{
				return _creationGraphicsHolder;
			}
			set
			{
				_creationGraphicsHolder = value;
			}
		}

        #endregion

        #region static public

		/// <summary>
		/// Returns a new holder built from the shared settings on each call, and the caller owns
		/// it. It does not hand out the shared holder. If the shared printer cannot be opened, the
		/// screen is used. The lock is reentrant, so EnsureMeasurementDeviceCreated locking again
		/// is fine.
		/// </summary>
		internal static GraphicsHolder CloneMeasurementGraphics()
        {
			// This creates the shared holder only if it does not exist yet.
			EnsureMeasurementDeviceCreated();
            
			IntPtr dc;
            lock(typeof(C1PrintDocument))
            {
				switch (s_MeasurementDevice)
				{
					case MeasurementDeviceEnum.Screen:
						return GraphicsHolder.FromScreen();

					case MeasurementDeviceEnum.Printer:
                        dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
                        if (dc == IntPtr.Zero)
                        {
                            return GraphicsHolder.FromScreen();
                        }
                        return GraphicsHolder.FromDC(dc);
				}
			}
			// Reached only when the shared device is neither Screen nor Printer.
			throw new InvalidOperationException();
        }

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal static void InitMeasurementDevice()
		{
			// Rebuilds the shared holder after the shared device or printer name changed. The old
			// holder is disposed and nulled first. If a named printer cannot be opened or fails
			// CheckPrinterDc, the method throws with the holder still null, so the next
			// EnsureMeasurementDeviceCreated call replaces the device and name with an automatic
			// pick.
			lock(typeof(C1PrintDocument))
			{
				if(s_MeasurementGraphicsHolder != null)
				{
					s_MeasurementGraphicsHolder.Dispose();
					s_MeasurementGraphicsHolder = null;
				}
				
				switch(s_MeasurementDevice)
				{
					case MeasurementDeviceEnum.Screen:
						s_MeasurementGraphicsHolder = GraphicsHolder.FromScreen();
						break;
					
					case MeasurementDeviceEnum.Printer:
						IntPtr dc;

						if(String.IsNullOrEmpty(s_MeasurementPrinterName))
						{
							SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
						}
						else
						{
							dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
							if(dc == IntPtr.Zero)
							{
								throw new Exception(String.Format("The printer [{0}] cannot be used.", s_MeasurementPrinterName));
							}

							CheckPrinterDc(dc, s_MeasurementPrinterName, true);                        
                            s_MeasurementGraphicsHolder = GraphicsHolder.FromDC(dc);
						}
						break;
					
					default:
						throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Builds the shared holder only when it is missing, using the automatic pick, which
		/// overwrites s_MeasurementDevice and s_MeasurementPrinterName.
		/// </summary>
		internal static void EnsureMeasurementDeviceCreated()
		{
			lock(typeof(C1PrintDocument))
			{
				if(s_MeasurementGraphicsHolder != null) return;
				
				SelectBestMeasurementDevice();
			}
		}

		/// <summary>
		/// Preferred creation device. The getter resolves it lazily. The setter builds the new
		/// holder before disposing the old one, so a failure leaves the document as it was. With
		/// Printer and no printer name, the automatic pick may still end on the screen:
		/// _creationDevice then says Printer while _actualCreationDevice says Screen. The explicit
		/// choice is marked so that it is serialized.
		/// </summary>
		[XmlIgnore]
		[RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.CreationDevice"]/*' />
		public MeasurementDeviceEnum CreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                if (_creationDevice == value) return;

                CheckCreationPropertyChange();
                EnsureMeasurementDeviceCreated();

                GraphicsHolder newGh = null;

                switch (value)
                {
                    case MeasurementDeviceEnum.Screen:
                        newGh = GraphicsHolder.FromScreen();
                        _actualCreationDevice = MeasurementDeviceEnum.Screen;
                        _actualCreationPrinterName = null;
                        break;

                    case MeasurementDeviceEnum.Printer:
                        if (String.IsNullOrEmpty(_creationPrinterName))
                        {
                            SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out newGh);
                        }
                        else
                        {
                            IntPtr dc = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                            if (dc == IntPtr.Zero)
                            {
                                throw new Exception(String.Format("The printer [{0}] cannot be used.", _creationPrinterName));
                            }
                            newGh = GraphicsHolder.FromDC(dc);
                        }
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("value");
                }

                if(_creationGraphicsHolder != null)
                {
                    _creationGraphicsHolder.Dispose();
                }

                _creationGraphicsHolder = newGh;                
                _creationDevice = value;
				_creationPropertiesChanged = true;
            }
        }

		/// <summary>
		/// When the device is Printer, an empty name triggers the automatic pick, and a real name
		/// must open or the setter throws; either way the holder is replaced. For any other device
		/// the name is only checked by opening and deleting an information context, and the current
		/// holder is kept. The name is stored and marked as an explicit choice.
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
		[Browsable(true)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.CreationPrinterName"]/*' />
		public string CreationPrinterName
		{
			get
			{
				InitCreationGraphics();
				return _creationPrinterName;
			}
			set
			{
				if(_creationPrinterName == value) return;
				CheckCreationPropertyChange();
				EnsureMeasurementDeviceCreated();

				if(_creationDevice == MeasurementDeviceEnum.Printer)
				{
					if((value == null) || (value.Length == 0))
					{
						SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out GraphicsHolder newGH);

						if(_creationGraphicsHolder != null)
						{
							_creationGraphicsHolder.Dispose();
						}
						_creationGraphicsHolder = newGH;
					}
					else
					{
						IntPtr dc = PrinterUtil.CreatePrinterIC(value);
						if(dc == IntPtr.Zero)
						{
							throw new Exception(String.Format("The printer [{0}] cannot be used.", value));
						}


						if(_creationGraphicsHolder != null)
						{
							_creationGraphicsHolder.Dispose();
						}
						_creationGraphicsHolder = GraphicsHolder.FromDC(dc);
					}
				}
				else
				{
					IntPtr dc = PrinterUtil.CreatePrinterIC(value);
					if(dc == IntPtr.Zero)
					{
						throw new Exception(String.Format("The printer [{0}] cannot be used.", value));
					}
					else
					{
						Win32.DeleteDC(dc);
					}
				}

				_creationPrinterName = value;
				_creationPropertiesChanged = true;
			}
		}

		/// <summary>
		/// The getter reports the horizontal dpi of the creation holder. The setter resolves a dpi
		/// to a device in this order: the current screen, the shared measurement device, then any
		/// printer with that dpi found by FindPrinterDc. Example: 600 with a 96-dpi screen and a
		/// 300-dpi shared device goes to the printer search. If nothing matches it throws and keeps
		/// the old holder. It does not set _creationPropertiesChanged.
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.CreationDpi"]/*' />
		public float CreationDpi
        {
            get
            {
				InitCreationGraphics();

                return _creationGraphicsHolder.DpiX;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception(String.Format("Invalid dpi - [{0}].", value));
                }

                if (_creationGraphicsHolder != null && ((int)_creationGraphicsHolder.DpiX == (int)value))
                {
					// Truncated equality, so setting 300.5 on a 300-dpi holder changes nothing.
					return; // no changes required
                }
                
                CheckCreationPropertyChange();
				EnsureMeasurementDeviceCreated();

                GraphicsHolder newGh = null;

                if ((int)value == (int)GraphicsUtils.ScreenDpiX)
                {
                    newGh = GraphicsHolder.FromScreen();
                    _creationDevice = MeasurementDeviceEnum.Screen;
                    _actualCreationDevice = MeasurementDeviceEnum.Screen;
                    _actualCreationPrinterName = null;
				}
				else if((int)value == (int)MeasurementDpi)
				{
					_creationDevice = s_MeasurementDevice;
					_creationPrinterName = s_MeasurementPrinterName;
					_actualCreationDevice = _creationDevice;
					switch(_actualCreationDevice)
					{
                        case C1.FenleVelClient.MeasurementDeviceEnum.Screen:
							newGh = GraphicsHolder.FromScreen();
							_actualCreationPrinterName = null;
							break;
						case C1.FenleVelClient.MeasurementDeviceEnum.Printer:
							IntPtr dc = PrinterUtil.CreatePrinterIC(_creationPrinterName);
							if(dc != IntPtr.Zero)
							{
								newGh = GraphicsHolder.FromDC(dc);
                                _actualCreationPrinterName = _creationPrinterName;
                            }
							break;
					}
                }
                
                if(newGh == null)
                {
                    string printerName;
                    IntPtr dc;

					PrinterUtil.FindPrinterDc(value, out dc, out printerName);
					if(dc != IntPtr.Zero)
					{
						newGh = GraphicsHolder.FromDC(dc);
						_creationDevice = MeasurementDeviceEnum.Printer;
						_creationPrinterName = printerName;
						_actualCreationDevice = MeasurementDeviceEnum.Printer;
						_actualCreationPrinterName = printerName;
					}
					else
					{						
						throw new Exception(String.Format("Unable to create the Graphics for dpi - [{0}].", value));
					}
                }

				if(_creationGraphicsHolder != null)
				{
					_creationGraphicsHolder.Dispose();
				}

                _creationGraphicsHolder = newGh;	
            }
        }


		/// <summary>
		/// The getter resolves the holder lazily. The setter wraps the given Graphics, rejects
		/// null, and records the actual device as Screen whatever the Graphics came from. It leaves
		/// _creationDevice and the busy-state check untouched.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.CreationGraphics"]/*' />
		public Graphics CreationGraphics
        {
            get
            {
				InitCreationGraphics();
                return _creationGraphicsHolder.Graphics;
            }
            set
            {
                if(value == null) throw new ArgumentException();

				if(_creationGraphicsHolder != null)
				{
					_creationGraphicsHolder.Dispose();
				}
                _creationGraphicsHolder = GraphicsHolder.FromGraphics(value);
                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
            }
        }


		/// <summary>
		/// The device the holder was really built on, which can differ from the preferred
		/// CreationDevice after a fallback.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.ActualCreationDevice"]/*' />
        public MeasurementDeviceEnum ActualCreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _actualCreationDevice;            
            }
        }

		/// <summary>
		/// Null whenever the actual device is the screen.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.ActualCreationPrinterName"]/*' />
        public string ActualCreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _actualCreationPrinterName;            
            }
        }

        
        /// <summary>
        /// Selects the best available measurement device and prinetr (if any) with dpi a se close to 300 as possible.
		/// All existing C1PrintDocuments which have the CreationDevice and CreationPrinterName properties not set will be reset.
        /// Call this method after changing available printers list.
        /// </summary>
        public static void SelectBestMeasurementDevice()
        {
            // Replaces the shared device, printer name and holder with an automatic pick. Only the
            // shared fields change here; each document's holder is a separate object built by
            // InitCreationGraphics or ResetCreationDevice.
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder != null)
                {
                    s_MeasurementGraphicsHolder.Dispose();
                }

                SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
            }
        }

        /// <summary>
        /// Indicates whether the PageSettings should be created on printer or screen by default.
        /// </summary>
        public static bool UsePrinterForDefaultPageSettings 
		{
        	// Static setting with no effect on the measurement device code here.
        	get
        	{
				return s_UsePrinterForDefaultPageSettings;
        	}
        	set
        	{
				s_UsePrinterForDefaultPageSettings = value;
        	}
        }

		/// <summary>
        /// Indicates the resolution (in dots per inch) with which the C1PrintDocument is measured.   
        /// </summary>
        public static float MeasurementDpi
        {
            // The first read triggers the automatic device selection. The lock keeps the holder
            // from being swapped during the read.
            get
            {
                float result;
                
                lock (typeof(C1PrintDocument))
                {
					EnsureMeasurementDeviceCreated();
                    result = s_MeasurementGraphicsHolder.DpiX;
                }

                return result;
            }
        }

        /// <summary>
        /// The graphics object for measurement.       
        /// </summary>
        public static Graphics MeasurementGraphics
        {
            // The returned Graphics belongs to the shared holder, which InitMeasurementDevice and
            // SelectBestMeasurementDevice dispose and replace. CloneMeasurementGraphics gives a
            // caller its own holder instead.
            get
            {
                Graphics result;
                lock (typeof(C1PrintDocument))
                {                                       
					EnsureMeasurementDeviceCreated();
                    result = s_MeasurementGraphicsHolder.Graphics;
                }

                return result;
            }           
        }

        /// <summary>
        /// The printer to be used for measurement. Null means use screen.
        /// </summary>
        public static string MeasurementPrinterName
        {
            // The getter maps a null name to an empty string. The setter rebuilds the shared
            // holder only when the shared device is Printer; otherwise the name is kept for a
            // later switch to Printer. If the rebuild throws, the new name stays assigned.
            get
            {
                string result;
                lock (typeof(C1PrintDocument))
                {
					EnsureMeasurementDeviceCreated();
                    result = s_MeasurementPrinterName == null ? String.Empty : s_MeasurementPrinterName;
                }

                return result;
            }
            set
            {
                lock (typeof(C1PrintDocument))
                {
                    if (value == s_MeasurementPrinterName) return;
                    s_MeasurementPrinterName = value;
                    if (s_MeasurementDevice == MeasurementDeviceEnum.Printer)
                    {
                        InitMeasurementDevice();
                    }
                }
            }
        }

        /// <summary>
        /// The device to be used for measurement.
        /// </summary>
        public static MeasurementDeviceEnum MeasurementDevice
        {
            // Setting Printer while the shared name is empty runs the automatic pick, which may
            // switch the device back to Screen when no printer qualifies.
            get
            {
                MeasurementDeviceEnum result;
                lock (typeof(C1PrintDocument))
                {                                        
					EnsureMeasurementDeviceCreated();
                    result = s_MeasurementDevice;
                }

                return result;
            }
            set
            {
                lock (typeof(C1PrintDocument))
                {
                    if (value == s_MeasurementDevice) return;
					s_MeasurementDevice = value;
					InitMeasurementDevice();
                }
            }
        }


		/// <summary>
		/// Only stores the static flag here.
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





        #endregion
        #region serialization

        /// <summary>
        /// Writes the native form. A fresh SystemInfo is created for each write instead of using
        /// _systemInfo. The creation graphics are resolved first so that the dpi written matches
        /// the real device. The dpi, device and printer name are always written, unlike the XML
        /// path, where ShouldSerialize gates the device and name.
        /// </summary>
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            SystemInfo si = new SystemInfo();
            si.Initialize();
            writer.WriteObjectProp(c_pidSystemInfo, si);

            InitCreationGraphics();
            writer.WriteFloatProp(c_pidCreationDpi, _creationGraphicsHolder.DpiX);

            writer.WriteEnumProp(c_pidCreationDevice, (long)_creationDevice);
            
            writer.WriteStringProp(c_pidCreationPrinterName, _creationPrinterName);      
            
            // Collections and optional objects use the IfNotEmpty/IfNotNull writers; scalar enums
            // and ints are passed with their default value.
            writer.WriteStylePropIfNotEmpty(c_pidStyle, _style);

			writer.WriteListPropIfNotEmpty(c_pidDictionary, _dictionary,
				OwnedCollectionBaseItemsNoReferencedSerializer.Instance);

			writer.WriteEnumProp(c_pidOrigin, (long)_origin, (long)c_DefOrigin);

			writer.WriteObjectPropIfNotNull(c_pidPageNumberingChange, (IC1NativeSerializable)_pageNumberingChange);
            
            writer.WriteObjectPropIfNotNull(c_pidBody, (IC1NativeSerializable)_body);
            writer.WriteListPropIfNotEmpty(c_pidOutlines, _outlines, OwnedCollectionBaseSerializer.Instance);
            
            writer.WriteObjectPropIfNotNull(c_pidDocumentInfo, (IC1NativeSerializable)_documentInfo);
            writer.WriteObjectPropIfNotNull(c_pidPageLayouts, (IC1NativeSerializable)_pageLayouts);

            writer.WriteEnumProp(c_pidStacking, (long)_stacking, (long)c_DefStacking);
            writer.WriteEnumProp(c_pidDefaultUnit, (long)_defaultUnit, (long)c_DefDefaultUnit);
            writer.WriteEnumProp(c_pidResolvedUnit, (long)_resolvedUnit, (long)c_DefResolvedUnit);
            writer.WriteListPropIfNotEmpty(c_pidTags, _tags, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance);
            
            // Tag delimiters are written only when they differ from the defaults.
            if(ShouldSerializeTagOpenParen()) writer.WriteStringProp(c_pidTagOpenParen, _tagOpenParen);
            if(ShouldSerializeTagCloseParen()) writer.WriteStringProp(c_pidTagCloseParent, _tagCloseParent);
            if(ShouldSerializeTagEscapeString()) writer.WriteStringProp(c_pidEscapeString, _tagEscapeString);
            
            writer.WriteEnumProp(c_pidEmfType, (long)_emfType, (long)c_DefEmfType);

            // The whole flag integer travels as one value, so every bool flag property is saved
            // together.
            writer.WriteIntProp(c_pidFlags, _flags);
			writer.WriteIntProp(c_pidMaxPages, _maxPages, (int)c_DefMaxPages);

			if(ShouldSerializeTagsInputDialogClassName()) writer.WriteTypeProp(c_pidTagsInputDialogClassName, _tagsInputDialogClassName);

            writer.WriteEnumProp(c_pidCreationMode, (long)_creationMode);
        }
        
        /// <summary>
        /// Reads properties until the reader reports none are left. Each is dispatched through the
        /// virtual NS_DeserializeProp, so a derived class can override it to handle more ids.
        /// </summary>
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }


        /// <summary>
        /// No default case: an id not listed here gets no action from this method.
        /// </summary>
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidSystemInfo:                   
                    // SystemInfo and PageNumberingChange are replaced by the object the reader
                    // returns. The collections and sub-objects further down are read into the
                    // instances created by InitDocument, and the return value is ignored.
                    _systemInfo = (SystemInfo)reader.ReadObject(_systemInfo, null, typeof(SystemInfo));
                    break;

                case c_pidCreationDpi:                    
                    // Stored only; the creation holder is untouched until
                    // InitCreationGraphicsAfterDeserialization uses this value.
                    _deserializedCreationDpi = reader.ReadFloat();
                    break;

                case c_pidCreationDevice:
                    _creationDevice = (MeasurementDeviceEnum)reader.ReadEnum();
                    break;

                case c_pidCreationPrinterName:
					_creationPrinterName = reader.ReadString();
                    break;

				case c_pidOrigin:
					_origin = (DocumentOriginEnum)reader.ReadEnum();
					break;

                case c_pidPageNumberingChange:
                    _pageNumberingChange = (PageNumberingChange)reader.ReadObject(_pageNumberingChange, null, typeof(PageNumberingChange));
                    break;

                case c_pidBody:
                    // Filled in place, so the body keeps the owner reference given to it by
                    // InitDocument.
                    reader.ReadObject(_body, null, null);
                    break;

                case c_pidOutlines:
                    reader.ReadObject(_outlines, OwnedCollectionBaseSerializer.Instance, null);
                    break;
                case c_pidDictionary:
					reader.ReadObject(_dictionary, OwnedCollectionBaseItemsNoReferencedSerializer.Instance, null);
                    break;

                case c_pidDocumentInfo:
                    reader.ReadObject(_documentInfo, null, null);
                    break;

                case c_pidPageLayouts:
                    reader.ReadObject(_pageLayouts, null, null);
                    break;

                case c_pidStacking:
                    _stacking = (StackingRulesEnum)reader.ReadEnum();
                    break;

                case c_pidDefaultUnit:
                    _defaultUnit = (UnitTypeEnum)reader.ReadEnum();
                    break;

                case c_pidResolvedUnit:
                    _resolvedUnit = (UnitTypeEnum)reader.ReadEnum();
                    break;
                
                case c_pidTags:
                    reader.ReadObject(_tags, C1.FenleVelClient.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, null);
                    break;
                
                case c_pidStyle:    
                    // Read into the existing inline style, so its owner stays this document.
                    reader.ReadStyle(_style);
                    break;
                
                case c_pidTagOpenParen:
                    // Assigned directly, without the non-empty checks of the public TagOpenParen,
                    // TagCloseParen and TagEscapeString setters.
                    _tagOpenParen = reader.ReadString();
                    break;
                
                case c_pidTagCloseParent:
                    _tagCloseParent = reader.ReadString();
                    break;
                
                case c_pidEscapeString:
                    _tagEscapeString = reader.ReadString();
                    break;
                
                case c_pidEmfType:
                    _emfType = (EmfType)reader.ReadEnum();
                    break;
                
                case c_pidFlags:
                    // Replaces all flag bits at once, including Reflowable and DoEvents.
                    _flags = reader.ReadInt();
                    break;

				case c_pidMaxPages:
					_maxPages = reader.ReadInt();
					break;

                case c_pidTagsInputDialogClassName:
                    _tagsInputDialogClassName = reader.ReadType();
                    break;

                case c_pidCreationMode:
                    _creationMode = (DocumentCreationMode)reader.ReadEnum();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// XML view of the Reflowable bit. Its default of true matches SetPropertiesToDefault,
        /// which sets only that bit.
        /// </summary>
        [XmlAttribute("Reflowable")]
        [DefaultValue(true)]
        private bool SerializeReflowable
        {
            get
            {
                return GetFlag(c_flgReflowable);
            }
            set
            {
                SetFlag(c_flgReflowable, value);
            }
        }

        #region private

        private int _maxPages = c_DefMaxPages;

		#region  document properties

        /// <summary>
        /// Indicates the actual measurement graphics dpi at the time the document was created or deserialized. 
        /// </summary>
        private float _deserializedCreationDpi;

        /// <summary>
        /// Initial measurement device at the time the document was created or deserialized. 
		/// Indicates preferences only not the result selection. Use _actualCreationDevice for the actual one.
        /// </summary>
        private MeasurementDeviceEnum _creationDevice;

        /// <summary>
        /// Initial name of the printer. Indicates the best variant for the actual one.Use _actualCreationPrinterName for the actual one.
        /// </summary>
        private string _creationPrinterName;

        /// <summary>
        /// Indicates that _creationDevice or _creationPrinterName have been changed explicitly by user.
        /// </summary>
        private bool _creationPropertiesChanged;

        /// <summary>
        /// Gets graphics created for measurements. 
        /// </summary>
        private GraphicsHolder _creationGraphicsHolder;

        /// <summary>
        /// Gets the real (not preferences) device the creation graphics was created on.
        /// </summary>
        private MeasurementDeviceEnum _actualCreationDevice;

        /// <summary>
        /// Gets the real (not preferences) device the creation graphics was created on.
        /// </summary>
        private string _actualCreationPrinterName;

		/// <summary>
		/// Sets the unit without raising ResolvedUnitChanged. The public ResolvedUnit setter raises
		/// the event itself.
		/// </summary>
		private void SetResolvedUnit(UnitTypeEnum value	)
		{
			_resolvedUnit = value;
		}

        /// <summary>
        /// Resets scalar settings only. The owned collections, the creation device fields and the
        /// creation holder are left alone, and no change events fire. With _deserializedCreationDpi
        /// at 0, a later InitCreationGraphicsAfterDeserialization takes its no-dpi branch unless a
        /// dpi is read first.
        /// </summary>
        private void SetPropertiesToDefault()
        {
			_origin = c_DefOrigin;

            _stacking = StackingRulesEnum.BlockTopToBottom;
            _defaultUnit = UnitTypeEnum.Inch;
			SetResolvedUnit(UnitTypeEnum.Document);

            _flags = c_flgReflowable;

            _tagOpenParen = c_DefTagOpenParen;
            _tagCloseParent = c_DefTagCloseParen;
            _tagEscapeString = c_DefTagEscapeString;
            _emfType = c_DefEmfType;
            _creationMode = DocumentCreationMode.Unknown;
            _deserializedCreationDpi = 0;
			_maxPages = c_DefMaxPages;
        }

        /// <summary>
        /// Tests one bit of _flags through Utils.GetFlag.
        /// </summary>
        private bool GetFlag(int flagMask)
        {
            return Utils.GetFlag(_flags, flagMask);
        }

        /// <summary>
        /// Changes only the masked bit of _flags through Utils.SetFlag.
        /// </summary>
        private void SetFlag(int flagMask, bool value)
        {
            Utils.SetFlag(ref _flags, flagMask, value);
        }
        
		/// <summary>
		/// Non-null only while Save runs (assigned before serializing, cleared in finally) or after
		/// a stream supplied one.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("SystemInfo")]
		private SystemInfo _systemInfo;

		[XmlAttribute("Origin")]
		[DefaultValue(DocumentOriginEnum.C1PrintDocument)]
		private DocumentOriginEnum _origin;

		/// <summary>
		/// May be null; NS_Serialize uses the IfNotNull writer for it.
		/// </summary>
		[XmlAttribute("PageNumberingChange")]
		private PageNumberingChange _pageNumberingChange;

		/// <summary>
		/// Created once by InitDocument and only cleared later; the reader fills this same
		/// instance.
		/// </summary>
		private DocumentBody _body;

		private OutlineNodeCollection _outlines;


		private UnitTypeEnum _resolvedUnit;

        private Dictionary _dictionary;
        
        /// <summary>
        /// Replaced by Clear and by the DocumentInfo setter, which does not check for null.
        /// </summary>
        private DocumentInfo _documentInfo;
        
        /// <summary>
        /// Never replaced after InitDocument; GetUniqueFonts and CreateSerializer use it without a
        /// null check.
        /// </summary>
        private DocumentPageLayouts _pageLayouts;


        private StackingRulesEnum _stacking;
        private UnitTypeEnum _defaultUnit;

        private TagCollection _tags;

		/// <summary>
		/// Inline style owned by this document; IStyleOwner.Style returns it.
		/// </summary>
		private Style _style;
        /// <summary>
        /// Kept non-empty by the public setters; the stream reader assigns them without that check.
        /// </summary>
        private string _tagOpenParen;
        private string _tagCloseParent;
        private string _tagEscapeString;



        private EmfType _emfType;

		private int _flags;

        /// <summary>
        /// Changed only through SetBusyState, which raises BusyStateChanged on a real change.
        /// </summary>
        private BusyStateEnum _busyState;

		

        /// <summary>
        /// Holds a Type, or null for none. Both TagsInputDialogClass and TagsInputDialogClassName
        /// read and write it.
        /// </summary>
        private Type _tagsInputDialogClassName;

        /// <summary>
        /// Set to Unknown by SetPropertiesToDefault and otherwise only by the stream reader; the
        /// public CreationMode is read-only.
        /// </summary>
        [XmlAttribute("CreationMode")]
		[DefaultValue(DocumentCreationMode.Unknown)]
        private DocumentCreationMode _creationMode;

#endregion

        #region Serializing event


        /// <summary>
        /// Adapter attached by CreateSerializer that forwards the serializer's completion ratio and
        /// cancel capability to OnLongOperation.
        /// </summary>
        private void SerializeLongOperation(object sender, LongOperationEventArgs e)
        {
            OnLongOperation(e.Complete, e.CanCancel);
        }
		#endregion

		#region unit
		#endregion

        #region events

		/// <summary>
		/// Backing delegates for the custom event accessors below; each accessor only combines or
		/// removes delegates.
		/// </summary>
		private LongOperationEventHandler _longOperation;
		private EventHandler _busyStateChanged;
		private EventHandler _resolvedUnitChanged;
		private EventHandler _defaultUnitChanged;
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.DefaultUnitChanged"]/*' />
        public event EventHandler DefaultUnitChanged
        {
            add
            {
                _defaultUnitChanged += value;
            }
            remove
            {
                _defaultUnitChanged -= value;
            }
        }


        
        /// <summary>
        /// Occurs after the <see cref="C1PrintDocument.ResolvedUnit"/> has been changed.
        /// </summary>
        public event EventHandler ResolvedUnitChanged
        {
            add
            {
                _resolvedUnitChanged += value;
            }
            remove
            {
                _resolvedUnitChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when a long operation such as querying, document generation or measurement takes place.
        /// </summary>
        public event LongOperationEventHandler LongOperation
        {
            add
            {
                _longOperation += value;
            }
            remove
            {
                _longOperation -= value;
            }
        }

        
        /// <summary>
        /// Occurs after the <see cref="C1PrintDocument.BusyState"/> has been changed.
        /// </summary>
        public event EventHandler BusyStateChanged
        {
            add
            {
                _busyStateChanged += value;
            }
            remove
            {
                _busyStateChanged -= value;
            }
        }

        #endregion

		#region IStyleOwner
        /// <summary>
        /// The document is the root of the style chain: every value lookup returns null and there
        /// is no ambient parent. Only Style exposes _style.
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
            get {  return null; }
        }

        Style IStyleOwner.Style
        {
            get { return _style; }
        }
		#endregion

		#region ICollectionOwner
        /// <summary>
        /// Owned collections report changes to the document, and all these callbacks are empty, so
        /// no change triggers any reaction here.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {           
        }
        
        void ICollectionOwner.OnClearComplete(object sender)
        {         
        }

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
        }
        
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {         
        }
        
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {            
        }
		#endregion

		#region IC1FormatVersionProvider

        /// <summary>
        /// Every instance reports the same static version pair.
        /// </summary>
        C1FormatVersion IC1FormatVersionProvider.GetFormatVersion()
        {
            return FormatVersion;
        }

		#endregion

		#region IC1NativeSerializable

        /// <summary>
        /// Native serialization goes through the virtual NS_ methods, so derived classes extend the
        /// format by overriding them.
        /// </summary>
        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

		#endregion

		#region protected
        /// <summary>
        /// Virtual raise methods. An override must call the base method, or subscribers of the
        /// event are no longer notified.
        /// </summary>
        protected virtual void OnDefaultUnitChanged()
        {
            if(_defaultUnitChanged != null)
            {
                _defaultUnitChanged(this, EventArgs.Empty);
            }
        }
        
        protected virtual void OnResolvedUnitChanged()
        {
            if(_resolvedUnitChanged != null)
            {
                _resolvedUnitChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnBusyStateChanged()
        {
            if(_busyStateChanged != null)
            {
                _busyStateChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Returns true to continue and false only when a handler sets Cancel. Example: a handler
        /// setting Cancel returns false, and no subscribers returns true. An exception from a
        /// handler is swallowed and treated as continue. When the DoEvents flag is set, pending
        /// window messages are processed before the handlers run.
        /// </summary>
        protected internal virtual bool OnLongOperation(double complete, bool canCancel)
        {
            if(DoEvents)
            {
                Application.DoEvents();
            }

            if(_longOperation != null)
            {
                try
                {
                    LongOperationEventArgs args = new LongOperationEventArgs(complete, canCancel);
                    _longOperation(this, args);
                    return !args.Cancel;
                }
                catch
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates every owned object with this document as owner, then resets the scalars. It runs
        /// from the constructor, so these fields are never null afterwards.
        /// </summary>
        protected virtual void InitDocument()
        {
            _style = Style.CreateInlineStyle(this);
            _pageLayouts = new DocumentPageLayouts(this);
			_body = new DocumentBody(this);
			_documentInfo = new DocumentInfo();
			_tags = new TagCollection(this);
			_outlines = new OutlineNodeCollection(this);
			_dictionary = new Dictionary(this);
            SetPropertiesToDefault();            
        }

        /// <summary>
        /// Raises BusyStateChanged only on a real change; Save calls it with Saving before writing
        /// and with Ready afterwards.
        /// </summary>
        internal void SetBusyState(BusyStateEnum value)
        {
            if(_busyState == value) return;
            _busyState = value;
            OnBusyStateChanged();
        }


		#endregion

		#region inhernal

		/// <summary>
		/// With a progress handler, sets ProgressMax to the number of render objects: those in page
		/// layouts, plus each top-level body child and the objects it owns. Example: 4 layout
		/// objects and two body children owning 3 and 0 objects give 4 + (1+3) + (1+0) = 9. Without
		/// a handler the walk is skipped.
		/// </summary>
		internal SerializerBase CreateSerializer(BeldaTorFormatEnum documentFormat, LongOperationEventHandler loeh, params object[] magicInfo)
        {
            SerializerBase ser = CreateSerializerStatic(documentFormat, magicInfo);
             
            if(loeh != null)
            {
                int count = _pageLayouts.GetRenderObjectCount();
                
                if(_body.HasChildren)
                {
                    foreach(RenderObject ro in _body.Children)
                    {
                        count += 1 + ro.GetOwnedObjectCount();
                    }
                }

                ser.ProgressMax = count;
                ser.ProgressTypes = s_SerializeProgressTypes;

                ser.LongOperation += loeh;
            }

            return ser;
        }

		/// <summary>
		/// Only wires progress reporting when someone subscribed to LongOperation, so documents
		/// without subscribers skip the object count.
		/// </summary>
		internal SerializerBase CreateSerializer(BeldaTorFormatEnum documentFormat)
        {
            return CreateSerializer(documentFormat, _longOperation == null ? null : new LongOperationEventHandler(SerializeLongOperation));
        }

        /// <summary>
        /// Creates the serializer for the format, then registers magic info and every entry of
        /// s_Aliases. magicInfo is read in pairs, Type then string, so it needs an even count.
        /// Example: (typeof(X), "abc") registers one entry, and a pair with an empty string is
        /// skipped.
        /// </summary>
        internal static SerializerBase CreateSerializerStatic(BeldaTorFormatEnum documentFormat, params object[] magicInfo)
        {
            SerializerBase ser = null;

            switch (documentFormat)
            {
                case BeldaTorFormatEnum.C1d:
                    ser = new C1.FenleVelClient.Serialization.Serializer();
                    break;

                case BeldaTorFormatEnum.C1db:
                    ser = new C1.FenleVelClient.NativeSerialization.NativeSerializer();
                    break;
            }

            if (magicInfo.Length > 0)
            {
                for (int i = 0; i < magicInfo.Length; i += 2)
                {
                    if (!String.IsNullOrEmpty((string)magicInfo[i + 1]))
                    {
                        ser.RegisterMagicInfo((Type)magicInfo[i], (string)magicInfo[i + 1]);
                    }
                }
            }

            for (int i = 0; i < s_Aliases.Length; i++)
            {
                ser.RegisterTypeAlias(s_Aliases[i].Type, s_Aliases[i].Name, s_Aliases[i].Id);
            }

            return ser;
        }

        /// <summary>
        /// Fixed value; no setting changes it here.
        /// </summary>
        internal CompressionLevelEnum ImageCompressionLevel
        {
            get
            {
                return CompressionLevelEnum.DefaultCompression;
            }
        }

        internal DocumentOriginEnum Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                _origin = value;
            }
        }

        /// <summary>
        /// Returns an array with all unique fonts used by render objects in this document's body,
        /// all page layouts (first page, other pages etc...), all children styles.
        /// </summary>
        internal Font[] GetFonts()
        {
            // Flattens the collector built by GetUniqueFonts into an array.
            UniqueFonts fonts = GetUniqueFonts();
            return fonts.GetFonts();
        }

        /// <summary>
        /// Collects fonts in this order: the style default font, the document style tree, the four
        /// page layouts, then body objects. c_pidStyleFont is a Style property key, used only with
        /// Style lookups. If the default value is not a Font, AddFont receives null and its
        /// catch-all quietly skips it.
        /// </summary>
        internal UniqueFonts GetUniqueFonts()
        {
            UniqueFonts fonts = new UniqueFonts();
            
            object oDefFont = Style.GetDefaultPropValue(c_pidStyleFont);
            fonts.AddFont(oDefFont as Font);
            
            if (_style != null)
            {
                fonts.AddStyle(_style);
            }

            if (_pageLayouts.Default != null)
            {
                fonts.AddPageLayout(_pageLayouts.Default);
            }
            if (_pageLayouts.FirstPage != null)
            {
                fonts.AddPageLayout(_pageLayouts.FirstPage);
            }
            if (_pageLayouts.OddPages != null)
            {
                fonts.AddPageLayout(_pageLayouts.OddPages);
            }

            if (_pageLayouts.EvenPages != null)
            {
                fonts.AddPageLayout(_pageLayouts.EvenPages);
            }

            if (_body.HasChildren)
            {
                fonts.AddRenderObjectCollection(_body.Children);
            }

            return fonts;
        }

        #endregion

		
		#endregion
		#region UniqueFonts
		/// <summary>
		/// Maps each font name to a list of distinct Font objects. ArrayList.Contains uses
		/// Font.Equals, so fonts with the same family, size and style are stored once even when
		/// they are different instances.
		/// </summary>
		internal class UniqueFonts
        {

            Hashtable _fonts = new Hashtable();
            
            /// <summary>
            /// Shorthand that asks for a font with neither underline nor strikeout.
            /// </summary>
            public Font FindFont(string fontName, float fontSize, bool bold, bool italic)
            {
                return FindFont(fontName, fontSize, bold, italic, false, false);
            }
           

            /// <summary>
            /// Looks up the name exactly, as a case-sensitive Hashtable key, and keeps only fonts
            /// whose bold and italic match. Score is the size difference, plus 0.3 when underline
            /// or strikeout differ; a score must be under 0.6, and the lowest wins, with earlier
            /// fonts kept on ties. Example, asking for 10pt plain: 10.5 plain scores 0.5 and is
            /// accepted, 9.8 plain scores 0.2 and wins, 10.4 underlined scores 0.7 and is rejected.
            /// Returns null when nothing qualifies.
            /// </summary>
            public Font FindFont(string fontName, float fontSize, bool bold, bool italic, bool underline, bool strikeout)
            {
                if (!_fonts.Contains(fontName)) return null;
                
                ArrayList al = (ArrayList)_fonts[fontName];
                
                float sizeDiff = Single.MaxValue;
                
                float curSizeDiff;

                Font curFound = null;

                foreach (Font f in al)
                {   
                    curSizeDiff = Math.Abs(f.Size - fontSize);

                    if (bold == f.Bold && italic == f.Italic)
                    {
                        if (underline != f.Underline || strikeout != f.Strikeout) curSizeDiff += 0.3f;
                        
                        if (sizeDiff > curSizeDiff && curSizeDiff < 0.6f)
                        {
                            curFound = f;
                            sizeDiff = curSizeDiff;
                        }
                    }
                }

                return curFound;
            }

            /// <summary>
            /// The empty catch swallows every failure, including a null font, so adding never
            /// throws.
            /// </summary>
            public void AddFont(Font font)
            {
                try
                {
                    if (_fonts.Contains(font.Name))
                    {
                        ArrayList al = (ArrayList)_fonts[font.Name];
                        
                        if(!al.Contains(font))
						{
							al.Add(font);
						}
                    }
                    else
                    {
                        ArrayList al = new ArrayList();
                        al.Add(font);
                        _fonts.Add(font.Name, al);
                    }
                }
                catch
                {
                }
            }
            
            /// <summary>
            /// Takes only a font set directly on the style, without defaults, then walks child
            /// styles depth-first.
            /// </summary>
            public void AddStyle(Style style)
            {
                Font pageFont = style.GetPropValueNoDef(c_pidStyleFont, null) as Font;
                if (pageFont != null)
                {   
                    AddFont(pageFont);
                }
                if (style.HasChildren)
                {
                    foreach (Style s in style.Children)
                    {
                        AddStyle(s);
                    }
                }
            }

            /// <summary>
            /// Hands this collector to the render object, which adds its own fonts.
            /// </summary>
            public void AddRenderObject(RenderObject ro)
            {
                ro.GetFonts(this);
            }
            
            public void AddRenderObjectCollection(RenderObjectCollection roc)
            {
                foreach (RenderObject ro in roc)
                {
                    AddRenderObject(ro);
                }
            }

            
            /// <summary>
            /// Only the header, overlay, footer and watermark of a layout are searched.
            /// </summary>
            public void AddPageLayout(PageLayout pageLayout)
            {
                if(pageLayout.PageHeader != null)
                {
                    AddRenderObject(pageLayout.PageHeader);
                }
                if(pageLayout.Overlay != null)
                {
                    AddRenderObject(pageLayout.Overlay);
                }
                if(pageLayout.PageFooter != null)
                {
                    AddRenderObject(pageLayout.PageFooter);
                }
                if(pageLayout.Watermark != null)
                {
                    AddRenderObject(pageLayout.Watermark);
                }
            }

            /// <summary>
            /// Lists are concatenated in Hashtable enumeration order, which is unspecified, so
            /// callers must not rely on the order of the result.
            /// </summary>
            public Font[] GetFonts()
            {
                ArrayList fonts = new ArrayList();

                foreach (ArrayList al in _fonts.Values)
                {
                    fonts.AddRange(al);
                }

                return (Font[])fonts.ToArray(typeof(Font));
            }
        }


		#endregion
		
		#region application


		
		
		#endregion
        #region IDisposable Members

		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Dispose"]/*' />
        public void Dispose()
        {
            // Releases only the creation graphics holder; the shared measurement holder and the
            // owned collections are not touched.
            if(_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = null;
            }
        }

        #endregion

        #region IDocumentLocation Members
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Generate"]/*' />
		public bool Generate()
        {
			// Returns true without doing any work.
			return true;
        } 

        #endregion
        #region public

		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Clear"]/*' />
        public void Clear()
        {
            // Restores default scalars, replaces DocumentInfo and empties every owned collection.
            // The creation device, printer name and holder stay as they were, and no unit-changed
            // events fire.
            SetPropertiesToDefault();
			_documentInfo = new DocumentInfo();
			_style.Clear();
			_body.Clear();     
			_outlines.Clear();
			_dictionary.Clear();
            _tags.Clear();
            _pageLayouts.Clear(); 
        }
        #endregion
        #region serialization
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Save"]/*' />
        public void Save(string fileName)
        {
            // Infers the format from the file name through SerializerBase.GetFormat.
            Save(fileName, SerializerBase.GetFormat(fileName));        
        }

		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Save1"]/*' />
        public void Save(string fileName, BeldaTorFormatEnum documentFormat)
        {
			// While saving, BusyState is Saving, so the creation property setters throw. The
			// finally block clears _systemInfo and returns to Ready even if serialization fails.
			SetBusyState(BusyStateEnum.Saving);

            try	
			{
                _systemInfo = new SystemInfo();
                _systemInfo.Initialize();

				CreateSerializer(documentFormat).Serialize(fileName, this, documentFormat);
            }	
			finally	
			{
				_systemInfo = null;
				SetBusyState(BusyStateEnum.Ready);
			}
        }

		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Save2"]/*' />
        public void Save(Stream stream)
        {
            // A stream carries no name, so this overload always uses the C1d format.
            Save(stream, BeldaTorFormatEnum.C1d);
        }
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Save3"]/*' />
        public void Save(Stream stream, BeldaTorFormatEnum documentFormat)
        {
			SetBusyState(BusyStateEnum.Saving);

            try	
			{
                _systemInfo = new SystemInfo();
                _systemInfo.Initialize();
				CreateSerializer(documentFormat).Serialize(stream, this, documentFormat);
            }	
			finally	
			{
				_systemInfo = null;
				SetBusyState(BusyStateEnum.Ready);
			}
        }
		#endregion

		#region properties
        [Browsable(false)]
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.PageNumberingChange"]/*' />
		public PageNumberingChange PageNumberingChange
        {
            // Plain accessor; null is accepted and is then left out by NS_Serialize.
            get { return _pageNumberingChange; }
            set { _pageNumberingChange = value; }
        }
		

		[XmlAttribute("MaxPages")]
		[DefaultValue(c_DefMaxPages)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.MaxPages"]/*' />
		public int MaxPages
		{
			// Stored without validation.
			get
			{
				return _maxPages;
			}
			set
			{
				_maxPages = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.CreationMode"]/*' />
		public DocumentCreationMode CreationMode
        {
            // Read-only; it changes only through SetPropertiesToDefault or deserialization.
            get
            {
                return _creationMode;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.BusyState"]/*' />
        public BusyStateEnum BusyState
        {
            // Changed only by SetBusyState; anything other than Ready blocks the creation property
            // setters.
            get
            {
                return _busyState;
            }
        }

		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.EmfType"]/*' />
        [XmlAttribute("EmfType")]
        [DefaultValue(c_DefEmfType)]
        [Browsable(true)]
        public EmfType EmfType
        {
            // Plain accessor; NS_Serialize passes c_DefEmfType as the default when writing it.
            get
            {
                return _emfType;
            }
            set
            {
                _emfType = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1OpenXmlSerialization("documentinfo.xml")]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.DocumentInfo"]/*' />
		public DocumentInfo DocumentInfo
        {
            // Accepts null and any instance, replacing the one InitDocument created.
            get
            {
                return _documentInfo;
            }
            set
            {
                _documentInfo = value;
            }
        }


		[XmlAttribute("ResolvedUnit")]
		[DefaultValue(c_DefResolvedUnit)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.ResolvedUnit"]/*' />
		public UnitTypeEnum ResolvedUnit
        {
            // Raises ResolvedUnitChanged only when the value actually changes.
            get
            {
                return _resolvedUnit;
            }
            set
            {
                if(_resolvedUnit == value) return;

				SetResolvedUnit(value);
				OnResolvedUnitChanged();
            }
        }

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.PageLayout"]/*' />
		public PageLayout PageLayout
        {
            // Shortcut to the default layout in PageLayouts.
            get { return _pageLayouts.Default; }
            set { _pageLayouts.Default = value; }
        }


        [Browsable(true)]
		[C1OpenXmlSerialization("documentpagelayouts.xml")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.PageLayouts"]/*' />
        public DocumentPageLayouts PageLayouts
        {
            // Read-only; the same instance lives for the document's lifetime.
            get { return _pageLayouts; }
        }
        

		[DefaultValue(c_DefStacking)]
		[XmlAttribute("Stacking")]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Stacking"]/*' />
		public StackingRulesEnum Stacking
		{
			// Stored without raising any event.
			get
			{
				return _stacking;
			}
			set
			{
				_stacking = value;
			}
		}

		[XmlAttribute("DefaultUnit")]
		[DefaultValue(c_DefDefaultUnit)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.DefaultUnit"]/*' />
		public UnitTypeEnum DefaultUnit
        {
            // Rejects UnitTypeEnum.Default, because the document is where defaults resolve to a
            // concrete unit, and raises DefaultUnitChanged only on a real change.
            // SetPropertiesToDefault bypasses both the check and the event.
            get
            {
                return _defaultUnit;
            }
            set
            {
                if(_defaultUnit == value) return;
				if(value == UnitTypeEnum.Default)
				{
					throw new ArgumentException("UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument");
				}
                
				_defaultUnit = value;
				OnDefaultUnitChanged();
            }
		}


		[Browsable(false)]
		[XmlElement("Body")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Body"]/*' />
		public DocumentBody Body
        {
            // Read-only; the reader fills this same instance on load.
            get
            {
                return _body;
            }
        }

        [XmlElement("Tags")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1OpenXmlSerialization("tags.xml")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Tags"]/*' />
        public TagCollection Tags
        {
            // Read-only; the reader fills this same instance on load.
            get
            {
                return _tags;
            }
        }

		[XmlAttribute("TagOpenParen")]
        [Browsable(true)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.TagOpenParen"]/*' />
        public string TagOpenParen
        {
            // Rejects null and empty strings; it does not check that the opening and closing
            // delimiters differ.
            get
            {
                return _tagOpenParen;
            }
            set
            {
                if(value == null || value.Length == 0)
                {
                    throw new Exception("String identifying the start or end of tag can't be null or empty.");
                }

                _tagOpenParen = value;
            }
        }

		[XmlAttribute("TagCloseParen")]
		[Browsable(true)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.TagcloseParen"]/*' />
		public string TagCloseParen
        {
            // Same null and empty check as TagOpenParen.
            get
            {
                return _tagCloseParent;
            }
            set
            {
                if(value == null || value.Length == 0)
                {
                    throw new Exception("String identifying the start or end of tag can't be null or empty.");
                }

                _tagCloseParent = value;
            }
        }


		[XmlAttribute("TagEscapeString")]
		[Browsable(true)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.TagEscapeString"]/*' />
		public string TagEscapeString
        {
            // Rejects null and empty strings, like the delimiters.
            get
            {
                return _tagEscapeString;
            }
            set
            {
                if(value == null || value.Length == 0)
                {
                    throw new Exception("The tag escape string cannot be empty.");
                }
                
                _tagEscapeString = value;
            }
        }

		[XmlAttribute("ThrowExceptionOnError")]
		[DefaultValue(false)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.ThrowExceptionOnError"]/*' />
		public bool ThrowExceptionOnError
        {
            // Like the other bool flag properties below, it reads or writes a single bit of
            // _flags, and the default of false matches SetPropertiesToDefault.
            get
            {
                return GetFlag(c_flgThrowExceptionOnError);
            }
            set
            {
                SetFlag(c_flgThrowExceptionOnError, value);
            }
        }

		[XmlAttribute("AllowNonReflowableDocs")]
		[DefaultValue(false)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.AllowNonReflowableDocs"]/*' />
		public bool AllowNonReflowableDocs
		{
			get
			{
				return GetFlag(c_flgAllowNonReflowableDocs);
			}
			set
			{
				SetFlag(c_flgAllowNonReflowableDocs, value);
			}
		}



        [XmlAttribute("ClipPage")]
		[DefaultValue(false)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.ClipPage"]/*' />
		public bool ClipPage
        {
            get
            {
                return GetFlag(c_flgClipPage);
            }
            set
            {
                SetFlag(c_flgClipPage, value);
            }
        }

        [DefaultValue(false)]
		[XmlAttribute("DisableUserReflow")]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.DisableUserReflow"]/*' />
		public bool DisableUserReflow
        {
            get
            {
                return GetFlag(c_flgDisableUserReflow);
            }
            set
            {
                SetFlag(c_flgDisableUserReflow, value);
            }
        }

        [XmlAttribute("UseGdiPlusTextRendering")]
		[DefaultValue(false)]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.UseGdiPlusTextRendering"]/*' />
		public bool UseGdiPlusTextRendering
        {
            get
            {
                return GetFlag(C1PrintDocument.c_flgUseGdiPlusTextRendering);
            }
            set
            {
                SetFlag(C1PrintDocument.c_flgUseGdiPlusTextRendering, value);
            }
        }

        /// <summary>
        /// Read by OnLongOperation on every progress report; setting it makes that method call
        /// Application.DoEvents.
        /// </summary>
        [DefaultValue(false)]
		[XmlAttribute("DoEvents")]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.DoEvents"]/*' />
		public bool DoEvents
		{
			get
			{
				return GetFlag(c_flgDoEvetns);
			}
			set
			{
				SetFlag(c_flgDoEvetns, value);
			}
		}

        [C1ReferenceDest()]
        [XmlElement("Style")]
        [Browsable(false)]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Style"]/*' />
        public Style Style
        {
            // Read-only; the reader fills this same inline style on load.
            get { return _style; }
        }

		[XmlElement("Outlines")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [Browsable(false)]
		[C1OpenXmlSerialization("outlines.xml")]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Outlines"]/*' />
		public OutlineNodeCollection Outlines
		{
			// Read-only; the reader fills this same collection on load.
			get
			{
				return _outlines;
			}
		}


		[Browsable(false)]
		[XmlElement("Dictionary")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1OpenXmlSerialization("dictionary.xml")]
		/// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.Dictionary"]/*' />
		public Dictionary Dictionary
        {
            // Read-only; the reader fills this same collection on load.
            get
            {
                return _dictionary;
            }
        }

        [DefaultValue(false)]
        [XmlAttribute("AddWarningsWhenErrorInScript")]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.AddWarningsWhenErrorInScript"]/*' />
        public bool AddWarningsWhenErrorInScript
        {
            get { return GetFlag(c_flgAddWarningsWhenErrorInScript); }
            set { SetFlag(c_flgAddWarningsWhenErrorInScript, value); }
        }

        [DefaultValue(false)]
        [XmlAttribute("ShowTagsInputDialog")]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.ShowTagsInputDialog"]/*' />
        public bool ShowTagsInputDialog
        {
            get { return GetFlag(c_flgShowTagsInputDialog); }
            set { SetFlag(c_flgShowTagsInputDialog, value); }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.TagsInputDialogClass"]/*' />
        public Type TagsInputDialogClass
        {
            // Type-valued view of the same field as TagsInputDialogClassName.
            get { return _tagsInputDialogClassName; }
            set { _tagsInputDialogClassName = value; }
        }

        [Browsable(true)]
        [XmlAttribute("TagsInputDialogClassName")]
        /// <include file='doc\C1PrintDocument.uex' path='docs/doc[@for="C1PrintDocument.TagsInputDialogClassName"]/*' />
        public string TagsInputDialogClassName
        {
            // The getter returns the type's full name, or an empty string when none is set. The
            // setter clears the type on null or empty input, and otherwise resolves the name
            // through Utils.FindType.
            get { return _tagsInputDialogClassName == null ? string.Empty : _tagsInputDialogClassName.FullName; }
            set
            {
                if (value == null || value.Length <= 0)
                {
                    _tagsInputDialogClassName = null;
                    return;
                }

                _tagsInputDialogClassName = Utils.FindType(value);
            }
        }

        #endregion
        #region version info

        
        /// <summary>
        /// Backing field for BuildSerializerLog, false until set.
        /// </summary>
        private static bool s_BuildSerializerLog = false;

        /// <summary>
        ///		Gets a string which contains only the 4 major version fields in the format #.#.#.#. 
        /// </summary>
        public static String DocumentFormatVersion
        {
            // Text form of the format version held in the static s_FormatVersion.
            get
            {                
                return s_FormatVersion.FormatVersion.ToString();
            }
        }

        /// <summary>
        /// The same static instance is returned to every caller.
        /// </summary>
        public static C1FormatVersion FormatVersion
        {
            get
            {
                return s_FormatVersion;
            }
        }

        #endregion
    }
}
