using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVelClient;
using C1.DocumentObject.Printing;
using C1.FenleVelClient.Serialization;
using C1.Util;
using C1.Util.Win;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// The C1PrintDocument represents a document that consists of pages and can be viewed
	/// using BeldaTorViewer component. Depending on the C1PrintDocument.ResolvedUnit
	/// property value it can be re-flowed for any page size.
	/// </summary>
	[System.Reflection.Obfuscation(ApplyToMembers=false, Exclude=true), DoNotObfuscate]
    internal class C1PrintDocument : IDisposable, // IDisposable
			IStyleOwner, // style methods
			C1.Util.ICollectionOwner, // methods used by ListBase collections
			IDocumentLocation, // this document represents main file (.DocumentLocation is not used).
			C1.FenleVelClient.Serialization.IC1FormatVersionProvider // provides object-specific format version for C1.FenleVel.I.VersionSerializationHelper
	{

		// document version
		internal const string c_DocumentVersion = "2.6";

		/// <summary>
		/// The version of the BeldaTor assembly.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public const string c_AssemblyVersion = "2.6.20101.54102";

		#region Constants and fields

		/// <summary>
		/// Bit masks stored in _flags. Each value must stay a distinct power of two. 8 is unused.
		/// </summary>
		internal const int c_flgThrowExceptionOnError = 1;
		internal const int c_flgAllowNonReflowableDocs = 2;
		internal const int c_flgReflowable = 4;
		internal const int c_flgDisableUserReflow = 16;
		internal const int c_flgClipPage = 32;
		internal const int c_flgDoEvetns = 64;
		internal const int c_flgUseGdiPlusTextRendering = 128;
		internal const int c_flgAddWarningsWhenErrorInScript = 256;
		internal const int c_flgShowTagsInputDialog = 512;

		internal const DocumentOriginEnum c_DefOrigin = DocumentOriginEnum.C1PrintDocument;
		internal const string c_DefTagOpenParen = "[";
		internal const string c_DefTagCloseParen = "]";
		internal const string c_DefTagEscapeString = "\\";
		internal const EmfType c_DefEmfType = EmfType.EmfPlusOnly;
		internal const StackingRulesEnum c_DefStacking = StackingRulesEnum.BlockTopToBottom;
		internal const UnitTypeEnum c_DefDefaultUnit = UnitTypeEnum.Inch;
		internal const UnitTypeEnum c_DefResolvedUnit = UnitTypeEnum.Document;
		internal const int c_DefMaxPages = -1;
		/// <summary>
		/// Fraction of the total work between progress reports.
		/// </summary>
		internal const double c_ProgressStep = 0.009;

		private static C1FormatVersion s_FormatVersion;
		/// <summary>
		/// Only RenderObject instances are counted for serialization progress, which matches the
		/// count built in CreateSerializer.
		/// </summary>
		private static Type[] s_SerializeProgressTypes = new Type[] { typeof(RenderObject) };
		/// <summary>
		/// Alias names are written into saved files. Renaming one breaks reading of files saved
		/// earlier.
		/// </summary>
		private static Alias[] s_Aliases = new Alias[]
		{
			new Alias(typeof(C1PrintDocument), "C1PrintDocument"),
			new Alias(typeof(SystemInfo), "SystemInfo"),
			new Alias(typeof(DocumentInfo), "DocumentInfo"),
			new Alias(typeof(PageLayout), "PageLayout"),
			new Alias(typeof(C1PageSettings), "PageSettings"),
			new Alias(typeof(PageColumnDef), "ColDef"),
			new Alias(typeof(Style), "Style"),
			new Alias(typeof(Tag), "Tag"),
			new Alias(typeof(UnitPoint), "UnitPoint"),
			new Alias(typeof(TabPosition), "TabPosition"),
			new Alias(typeof(RenderEmpty), "RenderEmpty"),
			new Alias(typeof(RenderImage), "RenderImage"),
			new Alias(typeof(RenderArea), "RenderArea"),
			new Alias(typeof(RenderText), "RenderText"),
			new Alias(typeof(RenderParagraph), "RenderParagraph"),
			new Alias(typeof(RenderTable), "RenderTable"),
			new Alias(typeof(RenderRichText), "RenderRichText"),
			new Alias(typeof(RenderLine), "RenderLine"),
			new Alias(typeof(RenderPolygon), "RenderPolygon"),
			new Alias(typeof(RenderRectangle), "RenderRectangle"),
			new Alias(typeof(RenderEllipse), "RenderEllipse"),
			new Alias(typeof(RenderArc), "RenderArc"),
			new Alias(typeof(RenderPie), "RenderPie"),
			new Alias(typeof(RenderRoundRectangle), "RenderRoundRectangle"),
			new Alias(typeof(RenderGraphics), "RenderGraphics"),
			new Alias(typeof(RenderToc), "RenderToc"),
			new Alias(typeof(RenderTocItem), "RenderTocItem"),
			new Alias(typeof(ParagraphText), "ParagraphText"),
			new Alias(typeof(ParagraphImage), "ParagraphImage"),
			new Alias(typeof(TableCol), "TableCol"),
			new Alias(typeof(TableRow), "TableRow"),
			new Alias(typeof(TableVectorGroup), "TableVectorGroup"),
			new Alias(typeof(TableCell), "TableCell"),
			new Alias(typeof(UserCellGroup), "UserCellGroup"),
			new Alias(typeof(LayoutChangeNewPage), "LayoutChangeNewPage"),
			new Alias(typeof(LayoutChangeNewColumn), "LayoutChangeNewColumn"),
			new Alias(typeof(LayoutChangeNewLine), "LayoutChangeNewLine"),
			new Alias(typeof(LayoutChangeNoBreak), "LayoutChangeNoBreak"),
			new Alias(typeof(OutlineNode), "OutlineNode"),
			new Alias(typeof(DictionaryIcon), "DictionaryIcon"),
			new Alias(typeof(DictionaryImage), "DictionaryImage"),
			new Alias(typeof(C1Anchor), "C1Anchor"),
			new Alias(typeof(C1AnchorText), "C1AnchorText"),
			new Alias(typeof(C1Hyperlink), "C1Hyperlink"),
			new Alias(typeof(C1HyperlinkTextAttrs), "C1HyperlinkTextAttrs"),
			new Alias(typeof(C1LinkTargetUser), "C1LinkTargetUser"),
			new Alias(typeof(C1LinkTargetAnchor), "C1LinkTargetAnchor"),
			new Alias(typeof(C1LinkTargetExternalAnchor), "C1LinkTargetExternalAnchor"),
			new Alias(typeof(C1LinkTargetFile), "C1LinkTargetFile"),
			new Alias(typeof(C1LinkTargetPage), "C1LinkTargetPage"),
			new Alias(typeof(C1LinkTargetDocumentLocation), "C1LinkTargetDocumentLocation"),
			new Alias(typeof(TagListInputParams), "TagListInputParams"),
			new Alias(typeof(TagBoolInputParams), "TagBoolInputParams"),
			new Alias(typeof(TagDateTimeInputParams), "TagDateTimeInputParams"),
			new Alias(typeof(TagNumericInputParams), "TagNumericInputParams"),
			new Alias(typeof(TagStringInputParams), "TagStringInputParams"),
			new Alias(typeof(TagListInputParamsItem), "TagListInputParamsItem"),
		};

		[XmlAttribute("Origin")]
		[DefaultValue(c_DefOrigin)]
		private DocumentOriginEnum _origin;

		private static string s_MeasurementPrinterName;
		private static MeasurementDeviceEnum s_MeasurementDevice = MeasurementDeviceEnum.Printer;
		private static Graphics s_MeasurementGraphics;
		private static IntPtr s_MeasurementDc;
		private static float s_MeasurementDpi;
		private static bool s_MeasurementFirst = true;
		private static bool s_UsePrinterForDefaultPageSettings = true;

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("SystemInfo")]
		private SystemInfo _systemInfo;

		private DocumentBody _body;
		private OutlineNodeCollection _outlines;
		private Dictionary _dictionary;
		private DocumentInfo _documentInfo;
		private DocumentPageLayouts _pageLayouts;
		private StackingRulesEnum _stacking;
		private UnitTypeEnum _defaultUnit;
		private UnitTypeEnum _resolvedUnit;
		private TagCollection _tags;
		private Style _style;
		private string _tagOpenParen;
		private string _tagCloseParent;
		private string _tagEscapeString;
		private EmfType _emfType;
		private int _flags;
		private BusyStateEnum _busyState;
		private Type _tagsInputDialogClassName;

		[DefaultValue(DocumentCreationMode.Unknown)]
		[XmlAttribute("CreationMode")]
		private DocumentCreationMode _creationMode;

		private float _deserializedCreationDpi;
		private Graphics _creationGraphics;
		private IntPtr _creationDc;
		private float _creationDpi;
		private bool _creationGraphicsShouldBeDisposed;

		private LongOperationEventHandler _longOperation;
		private EventHandler _busyStateChanged;
		private EventHandler _resolvedUnitChanged;
		private EventHandler _defaultUnitChanged;

		private int _maxPages = c_DefMaxPages;

		#endregion

		static C1PrintDocument()
		{
			// The format version pairs the document format version with the assembly version and
			// is shared by all instances.
			s_FormatVersion = new C1FormatVersion(c_DocumentVersion, c_AssemblyVersion);
		}
		
		/// <summary>
		/// Creates new instance of the C1PrintDocument class.
		/// </summary>
		public C1PrintDocument()
		{
			InitDocument();
		}

		/// <summary>
		/// Finalizer
		/// </summary>
		~C1PrintDocument()
		{
			// The finalizer also releases GDI handles that the document owns, when Dispose was
			// never called.
			Dispose();
		}
		#region Protected serialization Helper Properties

		[XmlAttribute(AttributeName = "CreationDpi")]
		private float SerializeCreationDpi
		{
			// Writing serializes the live creation dpi. Reading only stores the value aside and
			// does not change the creation graphics.
			get {
                return _creationDpi;
			}
			set {
				_deserializedCreationDpi = value;
			}
		}
		#endregion

		#region ShouldSerialize/Reset methods

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeAutoEmbedFonts()
		{
			// AutoEmbedFonts is never written.
			return false;
		}

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeStyle()
		{
			// The style is written only when it has its own values or child styles.
			return (_style != null) && (!_style.IsEmpty() || _style.ChildCount > 0);
		}

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeTagOpenParen()
		{
			return _tagOpenParen != c_DefTagOpenParen;
		}

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeTagCloseParen()
		{
			return _tagCloseParent != c_DefTagCloseParen;
		}

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeTagEscapeString()
		{
			return _tagEscapeString != c_DefTagEscapeString;
		}

		#endregion

		#region Tags Dialog serialization

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeTagsInputDialogClassName()
		{
			return _tagsInputDialogClassName != null;
		}

		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeTagsInputDialogClass()
		{
			// Only the name form of the dialog type is written, never the Type object itself.
			return false;
		}

		#endregion

		#region CreationDpi/CreationGraphics handling

		private void DisposeCreationGraphics()
		{
			if (_creationGraphicsShouldBeDisposed)
			{
				if (_creationGraphics != null)
				{
					_creationGraphics.Dispose();
					_creationGraphics = null;
				}
				if (_creationDc != IntPtr.Zero)
				{
					Win32.DeleteDC(_creationDc);
					_creationDc = IntPtr.Zero;
				}
			}
		}

		private void SetCreationGraphics(Graphics graphics, IntPtr dc, bool shouldBeDisposed)
		{
			// The previous creation graphics is released first, but only if this document owns it.
			DisposeCreationGraphics();

			_creationGraphics = graphics;
			_creationDc = dc;
			// The creation dpi always follows the horizontal dpi of the graphics in use.
			_creationDpi = _creationGraphics.DpiX;
			// Graphics passed in by callers through CreationGraphics are never disposed by the
			// document. Graphics it creates itself are disposed.
			_creationGraphicsShouldBeDisposed = shouldBeDisposed;
		}

		private void SetResolvedUnit(UnitTypeEnum value)
		{
			_resolvedUnit = value;
		}
		#endregion

		#region Common private helper methods and properties

		private void SetPropertiesToDefault()
		{
			_origin = c_DefOrigin;
			_stacking = c_DefStacking;
			_defaultUnit = c_DefDefaultUnit;
			SetResolvedUnit(c_DefResolvedUnit);
			// Only the reflowable flag is on by default. All the boolean option properties
			// therefore start false.
			_flags = c_flgReflowable;
			_tagOpenParen = c_DefTagOpenParen;
			_tagCloseParent = c_DefTagCloseParen;
			_tagEscapeString = c_DefTagEscapeString;
			_emfType = c_DefEmfType;
			_creationMode = DocumentCreationMode.Unknown;
			_deserializedCreationDpi = 0;
			// -1 means no page limit.
			_maxPages = c_DefMaxPages;
		}
		#endregion

		#region  Serialization helper methods
		private bool GetFlag(int flagMask)
		{
			return Utils.GetFlag(_flags, flagMask);
		}
		private void SetFlag(int flagMask, bool value)
		{
			Utils.SetFlag(ref _flags, flagMask, value);
		}

		private void SerializeLongOperation(object sender, LongOperationEventArgs e)
		{
			OnLongOperation(e.Complete, e.CanCancel);
		}

		#endregion

		#region  Virtual Event Methods

		/// <summary>
		/// Called each time the DefaultUnit property value changes.
		/// </summary>
		protected virtual void OnDefaultUnitChanged()
		{
			if (_defaultUnitChanged != null)
			{
				_defaultUnitChanged(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called each time the ResolvedUnit property value changes.
		/// </summary>
		protected virtual void OnResolvedUnitChanged()
		{
			if (_resolvedUnitChanged != null)
			{
				_resolvedUnitChanged(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called each time the BusyState property value changes.
		/// </summary>
		protected virtual	void OnBusyStateChanged()
		{
			if (_busyStateChanged != null)
			{
				_busyStateChanged(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called during long operation (for example document generation or serialization) after
		/// fixed number of operations (to avoid events overhead)..
		/// </summary>
		/// <param name="complete">Value between 0 and 1 identifying how much of the operation is complete.</param>
		/// <param name="canCancel">Determines whether the operation can be canceled.</param>
		/// <returns>If the long operation should be canceled true should be returned.</returns>
		protected virtual bool OnLongOperation(double complete, bool canCancel)
		{
			// Pumping messages here lets the UI repaint during generation or saving. Handlers must
			// tolerate being re-entered.
			if (DoEvents)
			{
				Application.DoEvents();
			}
			// With no handler this returns true. By the documented contract, true means the
			// operation should be cancelled.
			if (_longOperation == null)
			{
				return true;
			}

			try
			{
				LongOperationEventArgs newArgs = new LongOperationEventArgs(complete, canCancel);

				_longOperation(this, newArgs);
				
				return !newArgs.Cancel;
			}
			catch
			{
				return true;
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Initial C1PrintDocument creation. Called in constructor.
		/// </summary>
		protected virtual void InitDocument()
		{
			Graphics gr;
			IntPtr dc;
			// The creation graphics must exist before the child collections are built, because
			// they are created with this document as owner.
			CloneMeasurementGraphics(out gr, out dc);
			SetCreationGraphics(gr, dc, true);

            _style = Style.CreateInlineStyle(this);
            _pageLayouts = new DocumentPageLayouts(this);
            _body = new DocumentBody(this);
            _documentInfo = new DocumentInfo();
            _tags = new TagCollection(this);
            _outlines = new OutlineNodeCollection(this);
            _dictionary = new Dictionary(this);
            // Defaults are applied last so they override anything the constructors of the
            // collections may set.
            SetPropertiesToDefault();
		}

		internal void SetBusyState(BusyStateEnum value)
		{
			// Setting the same state again raises no event.
			if (_busyState == value)
			{
				return;
			}
			_busyState = value;
			OnBusyStateChanged();
		}
		
		/// <summary>
		/// Creates new Serializer or Deserializer class used to serialize or deserialize C1PrintDocument object.
		/// </summary>
		/// <returns>New Serializer or Deserializer class.</returns>
		internal C1.FenleVelClient.Serialization.Serializer CreateSerializer()
		{
			C1.FenleVelClient.Serialization.Serializer serializer = CreateSerializerStatic();
			// Progress is only wired when a LongOperation handler exists, so saving without
			// listeners skips the object count.
			if (_longOperation != null)
			{
				// The progress maximum counts layout objects plus, for each top-level body object,
				// its owned objects and one extra for the page break. It must match the progress
				// types counted by the serializer, or the reported fraction will not reach 1.
				int objectCount = _pageLayouts.GetRenderObjectCount();
				if (_body.HasChildren)
				{
					foreach (RenderObject ro in _body.Children)
					{
						objectCount += 1+ro.GetOwnedObjectCount();  //1 is for page break
					}
				}


				serializer.ProgressMax = objectCount;
				serializer.ProgressTypes = s_SerializeProgressTypes;
				// Serializer progress is forwarded through OnLongOperation, so DoEvents and
				// cancellation apply during saving too.
				serializer.LongOperation += new LongOperationEventHandler(SerializeLongOperation);
			}
			return serializer;
		}

		/// <summary>
		/// Retrieves array of Font objects used in the document (non-recursive).
		/// </summary>
		/// <returns>Array of Font objects</returns>
		internal Font[] GetFonts()
		{
			UniqueFonts uf = GetUniqueFonts();
			return uf.GetFonts();
		}

		/// <summary>
		/// Retrieves UniqueFonts class for the PrintDocument.
		/// </summary>
		/// <returns>UniqueFonts class.</returns>
		internal UniqueFonts GetUniqueFonts()
		{
			UniqueFonts uf = new UniqueFonts();

			// The style default font is added first, so the document font is in the set even when
			// no style sets one. A null from the cast is ignored by AddFont.
			uf.AddFont(this.Style.GetDefaultPropValue(27 /* font property key */) as Font);

			if (_style != null)
			{
				uf.AddStyle(_style);
			}

			// Each of the four page layouts may be null and is only added when present. Their
			// header, overlay, footer and watermark are searched for fonts.
			if (_pageLayouts.Default != null)
			{
				uf.AddPageLayout(_pageLayouts.Default);
			}

			if (_pageLayouts.FirstPage != null)
			{
				uf.AddPageLayout(_pageLayouts.FirstPage);
			}

			if (_pageLayouts.OddPages != null)
			{
				uf.AddPageLayout(_pageLayouts.OddPages);
			}

			if (_pageLayouts.EvenPages != null)
			{
				uf.AddPageLayout(_pageLayouts.EvenPages);
			}

			if (_body.HasChildren)
			{
				uf.AddRenderObjectCollection(_body.Children);
			}
			return uf;
		}
		#endregion

		#region Internal Properties

		internal DocumentOriginEnum Origin
		{
			get { return _origin; }
			set { _origin = value; }
		}
		#endregion
		
		#region Static Creation Helpers

		internal static void CreateGraphicsForDpi(float dpi, out Graphics graphics, out IntPtr dc)
		{
			dc = IntPtr.Zero;
			graphics = null;

			// A dpi of zero or less means unspecified, so both outputs stay null and zero.
			// CreationDpi then throws.
			if ((int)dpi <= 0)
			{// if unspecified
				return;
			}
			// Dpi values are compared as truncated integers, so 300.7 matches 300.
			if ((int)dpi == (int)MeasurementDpi)
			{// using dpi which is identical to measurement dpi
				CloneMeasurementGraphics(out graphics, out dc);
				return;
			}
			// When the screen is chosen, dc stays zero, because the Graphics owns its own handle.
			if ((int)dpi == (int)GraphicsUtils.ScreenDpiX)
			{// use the screen
				graphics = Graphics.FromHwnd(IntPtr.Zero);
				return;
			}

			// find suitable printer
			PrinterSettings.StringCollection iPrinters = PrinterSettings.InstalledPrinters;
			// Each installed printer gets an information context. Only a printer with equal X and
			// Y dpi equal to the request is kept. Every other DC is deleted at once so no handles
			// leak while searching.
			foreach (string printerName in iPrinters)
			{
				dc = PrinterUtil.CreatePrinterIC(printerName);
				if (dc != IntPtr.Zero)
				{
					PointF dpiF = PrinterUtil.GetDcDpi(dc);
					// A printer with unequal X and Y dpi is never chosen, even if X matches the
					// request.
					if ((int)dpiF.X == (int)dpiF.Y && (int)dpiF.X == (int)dpi)
					{// match found
						graphics = Graphics.FromHdc(dc);
						return;
					}
					else
					{// this dpi does not match
						Win32.DeleteDC(dc);
						dc = IntPtr.Zero;
					}
				}
			}
		}

		/// <summary>
		/// Creates new Serializer class used to serialize C1PrintDocument object into text stream.
		/// </summary>
		/// <returns>New Serializer object.</returns>
		internal static C1.FenleVelClient.Serialization.Serializer CreateSerializerStatic()
		{
			C1.FenleVelClient.Serialization.Serializer serializer = new C1.FenleVelClient.Serialization.Serializer();
			for (int i = 0; i < s_Aliases.Length; i++)
			{
				serializer.RegisterTypeAlias(s_Aliases[i].Type, s_Aliases[i].Name);
			}
			return serializer;
		}

		#endregion

		#region Static Measurement Helpers
		/// <summary>
		/// Clones Graphics of the MeasurementDevice ( has the same dpi ).
		/// </summary>
		/// <returns>Graphics of the MeasurementDevice.</returns>
		internal static void CloneMeasurementGraphics(out Graphics graphics, out IntPtr dc)
		{
			// The measurement device is initialised lazily on first use.
			if (s_MeasurementGraphics == null)
			{
				InitMeasurementDevice();
			}

			switch (s_MeasurementDevice)
			{
				case MeasurementDeviceEnum.Screen:
					graphics = Graphics.FromHwnd(IntPtr.Zero);
					dc = IntPtr.Zero;
					return;
				case MeasurementDeviceEnum.Printer:	
					// Each clone opens its own printer information context. The caller owns it and
					// must delete it, which SetCreationGraphics arranges through the dispose flag.
					dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
					if (dc == IntPtr.Zero)
					{		
						// for some reason this printer can not be used, last resort - use screen
						graphics = Graphics.FromHwnd(IntPtr.Zero);
						return;
					} 
					else
					{
						graphics = Graphics.FromHdc(dc);
						return;
					}
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Initializes Measurement device. 
		/// </summary>
		[DoNotObfuscate, System.Reflection.Obfuscation(Exclude = true)]
		internal static void InitMeasurementDevice() 
		{
			// The first call only selects the best device. An explicit printer name or device set
			// through the properties clears this flag, so the chosen setting is then honoured
			// instead of being replaced.
			if (s_MeasurementFirst)
			{
				SelectBestMeasurementDevice();
				s_MeasurementFirst = false;
				return;
			}

			// reset old resources if any.
			if (s_MeasurementGraphics != null)
			{
				s_MeasurementGraphics.Dispose();
				s_MeasurementGraphics = null;
			}
			if (s_MeasurementDc != IntPtr.Zero)
			{
				Win32.DeleteDC(s_MeasurementDc);
				s_MeasurementDc = IntPtr.Zero;
			}

			switch (s_MeasurementDevice)
			{
				// An unknown device value leaves the measurement graphics null, so later property
				// reads call this method again.
				default:
					break;
				case MeasurementDeviceEnum.Screen:
					s_MeasurementDc = IntPtr.Zero;
					s_MeasurementGraphics = Graphics.FromHwnd(IntPtr.Zero);
					s_MeasurementDpi = s_MeasurementGraphics.DpiX;
					break;
				case MeasurementDeviceEnum.Printer:
					// No printer name means the best printer is searched for again. That search
					// may fall back to the screen.
					if (s_MeasurementPrinterName == null || s_MeasurementPrinterName == String.Empty)
					{
						SelectBestMeasurementDevice();
						break;
					}
					IntPtr dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
					if (dc == IntPtr.Zero)
					{
						throw new Exception(String.Format("The printer [{0}] can not be used.", s_MeasurementPrinterName));
					}

					int rasterCaps = Win32.GetDeviceCaps(dc, (int)DeviceCaps.RASTERCAPS);
					// A measurement printer must support BitBlt raster operations. Otherwise the
					// DC is deleted before throwing.
					if ((rasterCaps & (int)GdiRasterizer.RC_BITBLT) == 0)
					{
						Win32.DeleteDC(dc);
						throw new Exception(String.Format("Printer [{0}] can not be used as measurement device.", 
							                               s_MeasurementPrinterName));
					}
					PointF dpi = PrinterUtil.GetDcDpi(dc);
					// Text is measured only on printers with square pixels and at least 300 dpi,
					// the same minimum FindBestPrinter is asked for. Example: a 600x300 dpi
					// printer is rejected.
					if (dpi.X != dpi.Y	|| dpi.X < 300f)
					{
						Win32.DeleteDC(dc);
						throw new Exception(String.Format("Printer [{0}] can not be used as measurement device.", 
							                               s_MeasurementPrinterName));
					}
					s_MeasurementDc = dc;
					s_MeasurementGraphics = Graphics.FromHdc(s_MeasurementDc);
					s_MeasurementDpi = s_MeasurementGraphics.DpiX;
					break;
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public void Dispose()
		{
			
			// Only the creation graphics is released. The shared static measurement graphics stays
			// alive for other documents.
			DisposeCreationGraphics();
		}

		/// <summary>
		/// Generates the document.
		/// </summary>
		/// <returns>Always true.</returns>
		public bool Generate()
		{
			return true;
		}

		/// <summary>
		/// Clears the document's content and removes all the children of all collections.
		/// </summary>
		public void Clear()
		{
			// Clear resets the document properties and contents, but keeps the creation graphics
			// and the collection instances.
			SetPropertiesToDefault();
            _documentInfo = new DocumentInfo();
			_style.Clear();
			_body.Clear();
			_outlines.Clear();
			_dictionary.Clear();
			_tags.Clear();
			_pageLayouts.Clear();
        }

		/// <summary>
		/// Saves the C1PrintDocument in XML format that can be read by the C1PrintDocument
		/// in order to display it without rendering it again.
		/// </summary>
		/// <param name="fileName">File name and path where the C1PrintDocument should be stored</param>
		public void Save(string fileName)
		{
			// The format is chosen from the file name.
			Save(fileName, C1.FenleVelClient.Serialization.Serializer.GetFormat(fileName));
		}

		/// <summary>
		/// Saves the C1PrintDocument in XML format that can be read by the C1PrintDocument
		/// in order to display it without rendering it again.
		/// </summary>
		/// <param name="fileName">File name and path where the C1PrintDocument should be stored</param>
		public void Save(string fileName, BeldaTorFormatEnum documentFormat)
		{
            SetBusyState(BusyStateEnum.Saving);
			try
			{
				// SystemInfo exists only while a save runs, so it is written into the file but is
				// null at all other times.
				_systemInfo = new SystemInfo();
				_systemInfo.Initialize();
				CreateSerializer().Serialize(fileName, this, documentFormat);
			}
			finally
			{
				_systemInfo = null;
				SetBusyState(BusyStateEnum.Ready);
			}
		}

		/// <summary>
		/// Saves the document to a Stream object in XML format.
		/// </summary>
		/// <param name="stream">Stream object where the document will be saved.</param>
		/// <remarks>Use Position property to determine the position in the stream object where
		/// the data were written.</remarks>
		public void Save(Stream stream)
		{
			// Streams have no name to infer a format from, so C1d is used.
			Save(stream, BeldaTorFormatEnum.C1d);
		}

		/// <summary>
		/// Saves the document to a Stream object in XML format.
		/// </summary>
		/// <param name="stream">Stream object where the document will be saved.</param>
		/// <remarks>Use Position property to determine the position in the stream object where
		/// the data were written.</remarks>
		public void Save(Stream stream, BeldaTorFormatEnum documentFormat)
		{
            SetBusyState(BusyStateEnum.Saving);
			try
			{
				_systemInfo = new SystemInfo();
				_systemInfo.Initialize();
				CreateSerializer().Serialize(stream, this, documentFormat);
			}
			finally
			{
				_systemInfo = null;
				SetBusyState(BusyStateEnum.Ready);   
			}
		}

		/// <summary>
		/// Selects the best printer to use as measurement device (option by elimination)
		/// </summary>
		public static void SelectBestMeasurementDevice()
		{
			// remove unnecessary resources if any
			if (s_MeasurementGraphics != null)
			{
				s_MeasurementGraphics.Dispose();
				s_MeasurementGraphics = null;
			}
			if (s_MeasurementDc != IntPtr.Zero)
			{
				Win32.DeleteDC(s_MeasurementDc);
				s_MeasurementDc = IntPtr.Zero;
			}

			// A null name means no installed printer met the 300 dpi minimum, so the screen is
			// used.
			s_MeasurementPrinterName = PrinterUtil.FindBestPrinter(300f);
			if (s_MeasurementPrinterName == null)
			{
				// use screen as measurement device
				s_MeasurementDevice = MeasurementDeviceEnum.Screen;
				s_MeasurementGraphics = Graphics.FromHwnd(IntPtr.Zero);
				s_MeasurementDc = IntPtr.Zero;
			}
			else
			{
				s_MeasurementDc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
				if (s_MeasurementDc == IntPtr.Zero)
				{// strange, use screen
					s_MeasurementPrinterName = null;
					s_MeasurementDevice = MeasurementDeviceEnum.Screen;
					s_MeasurementGraphics = Graphics.FromHwnd(IntPtr.Zero);
				}
				else
				{
					s_MeasurementDevice = MeasurementDeviceEnum.Printer;
					s_MeasurementGraphics = Graphics.FromHdc(s_MeasurementDc);
				}
			}
			// The dpi is always taken from the Graphics in use. On the screen fallback this gives
			// the screen dpi, not 300.
			s_MeasurementDpi = s_MeasurementGraphics.DpiX;
		}
		#endregion

		#region Public Properties 

		/// <summary>
		/// Gets or sets the maximum number of pages which will be generated for the document. <br/>
		/// The generation stops immediately after generation of the specified number of pages. <br/>
		/// "-1" indicates that there is no limitation (which is the default value).
		/// </summary>
		[DefaultValue(c_DefMaxPages)]
		[XmlAttribute(AttributeName = "MaxPages")]
		public int MaxPages
		{
			get { return _maxPages; }
			set { _maxPages = value; }
		}

		/// <summary>
		/// Gets the type of document format creation mode.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DocumentCreationMode CreationMode
		{
			get { return _creationMode; }
		}

		/// <summary>
		/// Gets or sets the dpi the document was created with. <br/>
		/// Set it before reading the document (before it's deserialization).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public float CreationDpi
		{
			get { return _creationDpi; }
			set
			{
				// Truncated integer comparison: setting 96.4 when the value is already 96 does
				// nothing.
				if ((int)_creationDpi == (int)value)
				{// does not change anything
					return;
				}
				Graphics gr;
				IntPtr dc;
				// Dpi values that no printer, the measurement device or the screen can supply
				// throw here.
				CreateGraphicsForDpi(value, out gr, out dc);
				if (gr == null)
				{
					throw new Exception(String.Format("Unable to create the Graphics for dpi - [{0}].", value));
				}
				SetCreationGraphics(gr, dc, true);
			}
		}

		/// <summary>
		/// Gets or sets the reference graphics the document was created with. <br/>
		/// Set it before reading the document (before it's deserialization).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public Graphics CreationGraphics
		{
			get { return _creationGraphics; }
			set 
			{
				// A null value is rejected because SetCreationGraphics reads DpiX immediately.
				if (value == null)
				{
					throw new ArgumentException();
				}
				SetCreationGraphics(value, IntPtr.Zero, false);
			}
		}
		
		/// <summary>
		/// Gets the state of the document.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public BusyStateEnum BusyState
		{
			get { return _busyState; }
		}

		/// <summary>
		/// Gets or sets EmfType used to render Emf objects.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(c_DefEmfType)]
		[XmlAttribute(AttributeName = "EmfType")]
		public EmfType EmfType
		{
			get { return _emfType; }
			set { _emfType = value; }
		}

		/// <summary>
		/// Specifies custom properties of the document including author title and creation date.
		/// </summary>
        [C1.FenleVelClient.Serialization.C1OpenXmlSerialization("documentinfo.xml")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public DocumentInfo DocumentInfo
		{
			get { return _documentInfo; }
			set { _documentInfo = value; }
		}

		/// <summary>
		/// Specifies resolved unit type.
		/// <see cref="C1.FenleVelClient.DocumentUnitEnum"/>
		/// </summary>
		[DefaultValue(c_DefResolvedUnit)]
		[XmlAttribute(AttributeName = "ResolvedUnit")]
		public UnitTypeEnum ResolvedUnit
		{
			get { return _resolvedUnit; }
			set 
			{
				// The change event is raised only when the value really changes.
				if (_resolvedUnit == value)
				{
					return;
				}
				SetResolvedUnit(value);
				OnResolvedUnitChanged();
			}
		}

		#region PageLayout(s)

		/// <summary>
		/// Specifies collection of layouts for document pages. <br/>
		/// When generating the document this is the main collection used.
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageLayout PageLayout
		{
			get { return _pageLayouts.Default; }
			set { _pageLayouts.Default = value; }
		}

		/// <summary>
		/// Specifies collection of layouts for document pages. <br/>
		/// When generating the document this is the main collection used.
		/// </summary>
        [Browsable(true)]
		[C1.FenleVelClient.Serialization.C1OpenXmlSerialization("documentpagelayouts.xml")]
		[C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public DocumentPageLayouts PageLayouts
		{
			get { return _pageLayouts; }
		}
		#endregion

		/// <summary>
		/// Specifies the method that uses render objects to layout the document.
		/// </summary>
		[XmlAttribute(AttributeName = "Stacking")]
        [DefaultValue(c_DefStacking)]
        public  StackingRulesEnum Stacking
		{
			get { return _stacking; }
			set { _stacking = value; }
		}

		/// <summary>
		/// Specifies the default unit type used to interpret dimensions and coordinates
		/// assigned to document objects.
		/// </summary>
		[DefaultValue(c_DefDefaultUnit)]
		[XmlAttribute(AttributeName = "DefaultUnit")]
		public UnitTypeEnum DefaultUnit
		{
			get { return _defaultUnit; }
			set
			{
				if (_defaultUnit == value)
				{
					return;
				}
				// Default cannot be used here, since the document is the root where units are
				// resolved.
				if (value == UnitTypeEnum.Default)
				{
					throw new ArgumentException("UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument");
				}
				_defaultUnit = value;
				OnDefaultUnitChanged();
			}
		}
		
		/// <summary>
		/// Specifies collection of page and text content rendering objects.
		/// </summary>
		[XmlElement(ElementName = "Body")]
		[Browsable(false)]
        [C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
        public DocumentBody Body
		{
			get { return _body; }
		}

		/// <summary>
		/// Specifies collection of Tag classes used in the document.
		/// </summary>
		[XmlElement(ElementName = "Tags")]
		[Browsable(true)]
        [C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
		[C1.FenleVelClient.Serialization.C1OpenXmlSerialization("tags.xml")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TagCollection Tags
		{
			get { return _tags; }
		}

		/// <summary>
		/// Specifies a string or symbol denoting an opening parenthesis of tags with input parameters.
		/// </summary>
		[Browsable(true)]
		[XmlAttribute(AttributeName = "TagOpenParen")]
		public string TagOpenParen
		{
			get { return _tagOpenParen; }
			set 
			{
				// Tag delimiters must be non-empty for tags to be recognised. Their defaults are
				// "[", "]" and "\".
				if (value == null || value.Length == 0)
				{
					throw new Exception("String identifying the start or end of tag can't be null or empty.");
				}
				_tagOpenParen = value; 
			}
		}

		/// <summary>
		/// Specifies a string of symbol denoting a closing parenthesis of tags with input parameters.
		/// </summary>
		[Browsable(true)]
		[XmlAttribute(AttributeName = "TagCloseParen")]
		public string TagCloseParen
		{
			get { return _tagCloseParent; }
			set 
			{
				if (value == null || value.Length == 0)
				{
					throw new Exception("String identifying the start or end of tag can't be null or empty.");
				}
				_tagCloseParent = value; 
			}
		}

		/// <summary>
		/// Specifies a string denoting a character combination inside a tag that can be used to escape the tag recognition 
		/// procedure. The default value is &quot;\&quot;.
		/// </summary>
		[Browsable(true)]
		[XmlAttribute(AttributeName = "TagEscapeString")]
		public string TagEscapeString
		{
			get { return _tagEscapeString; }
			set 
			{
				if (value == null || value.Length == 0)
				{
					throw new Exception("The tag escape string cannot be empty.");
				}
				_tagEscapeString = value; 
			}
		}

		/// <summary>
		/// Specifies whether the document should continue generation and dispaying the error message box in case of an error.
		/// </summary>
		[XmlAttribute(AttributeName = "ThrowExceptionOnError")]
		[DefaultValue(false)]
		public bool ThrowExceptionOnError
		{
			get { return GetFlag(c_flgThrowExceptionOnError); }
			set { SetFlag(c_flgThrowExceptionOnError, value); }
		}

		/// <summary>
		/// Specifies whether serialization of non-reflowable document formats is allowed.
		/// </summary>
		[XmlAttribute(AttributeName = "AllowNonReflowableDocs")]
		[DefaultValue(false)]
		public bool AllowNonReflowableDocs
		{
			get { return GetFlag(c_flgAllowNonReflowableDocs); }
			set { SetFlag(c_flgAllowNonReflowableDocs, value); }
		}

		/// <summary>
		/// Specifies whether the output on a page should be clipped to the page size.
		/// </summary>
		[XmlAttribute(AttributeName = "ClipPage")]
		[DefaultValue(false)]
		public bool ClipPage
		{
			get { return GetFlag(c_flgClipPage); }
			set { SetFlag(c_flgClipPage, value); }
		}

		/// <summary>
		/// Specifies whether the content should be reflowed depending on user changes of matgins and size of the page.
		/// </summary>
		[XmlAttribute(AttributeName = "DisableUserReflow")]
		[DefaultValue(false)]
		public bool DisableUserReflow
		{
			get { return GetFlag(c_flgDisableUserReflow); }
			set { SetFlag(c_flgDisableUserReflow, value); }
		}

		/// <summary>
		/// Specifies whether GDI+ should be used instead of GDI for text rendering.
		/// </summary>
		[XmlAttribute(AttributeName = "UseGdiPlusTextRendering")]
		[DefaultValue(false)]
		public bool UseGdiPlusTextRendering
		{
			get { return GetFlag(c_flgUseGdiPlusTextRendering); }
			set { SetFlag(c_flgUseGdiPlusTextRendering, value); }
		}

		/// <summary>
		/// Specifies whether the document should do events during long operation (such as document generation).
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute(AttributeName = "DoEvents")]
		public bool DoEvents
		{
			get { return GetFlag(c_flgDoEvetns); }
			set { SetFlag(c_flgDoEvetns, value); }
		}

		/// <summary>
		/// Specifies common defined rendering properties of objects. <br/>
		/// The styles are inherited from a parent style all way down to the RenderObject.
		/// The style of RenderObject used in the document is selected if the style matches category and if
		/// the selector (name or condition) is fulfilled. <br/>
		/// The styles set using this method for the document are the root from which all other styles are derived.
		/// </summary>
        [C1.FenleVelClient.Serialization.C1ReferenceDest]
		[Browsable(false)]
		[XmlElement(ElementName = "Style")]
        [C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
        public Style Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Specifies the collection of locations used as a table of contents. <br/>
		/// The list is set up by <a href="RenderToc.htm">RenderToc</a> using the information provided by
		/// <a href="OutlineNode.htm">OutlineNode</a> collection. This is used to jump to a particular place in the document
		/// displaying the content.
		/// </summary>
        [C1.FenleVelClient.Serialization.C1OpenXmlSerialization("outlines.xml")]
		[C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
        [XmlElement(ElementName = "Outlines")]
        [C1.FenleVelClient.Serialization.C1CollectionSerialization(false, true)]
        [Browsable(false)]
		public OutlineNodeCollection Outlines
		{
			get { return _outlines; }
		}

		/// <summary>
		/// Specifies the collection of objects used by <a href="RenderDictionary.htm">RenderDictionary</a> to render icons or images.
		/// </summary>
		[XmlElement(ElementName = "Dictionary")]
        [C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Content)]
        [Browsable(false)]
        [C1.FenleVelClient.Serialization.C1OpenXmlSerialization("dictionary.xml")]
        public Dictionary Dictionary
		{
			get { return _dictionary; }
		}

		/// <summary>
		/// Specifies whether the document should add printed warnings to the content whenever a script error occurred.
		/// </summary>
		[XmlAttribute(AttributeName = "AddWarningsWhenErrorInScript")]
		[DefaultValue(false)]
		public bool AddWarningsWhenErrorInScript
		{
			get { return GetFlag(c_flgAddWarningsWhenErrorInScript); }
			set { SetFlag(c_flgAddWarningsWhenErrorInScript, value); }
		}

		/// <summary>
		/// Specifies whether the dialog for user input of tags should be shown once per document.
		/// </summary>
		[XmlAttribute(AttributeName = "ShowTagsInputDialog")]
		[DefaultValue(false)]
		public bool ShowTagsInputDialog
		{
			get { return GetFlag(c_flgShowTagsInputDialog); }
			set { SetFlag(c_flgShowTagsInputDialog, value); }
		}

		/// <summary>
		/// Specifies the class name (namespace of the System.Type) to replace the default form used for user input tags.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Type TagsInputDialogClass
		{
			get { return _tagsInputDialogClassName; }
			set { _tagsInputDialogClassName = value; }
		}

		[XmlAttribute(AttributeName = "TagsInputDialogClassName")]
		public string TagsInputDialogClassName
		{
			get 
			{
				// A null type is written as an empty string. On reading, an empty value maps back
				// to null.
				return (_tagsInputDialogClassName == null) ? String.Empty : _tagsInputDialogClassName.FullName;
			}
			set 
			{
				if (value == null || value.Length <= 0)
				{
					_tagsInputDialogClassName = null;
				}
				else
				{
					// Any non-empty name is resolved by Utils.FindType.
					_tagsInputDialogClassName = Utils.FindType(value);
				}
			}
		}

		/// <summary>
		/// Specifies whether the measurement device may use the printer's devices.
		/// It is better to set it to true if the printer is going to be used for deserialization.<br/>
		/// Set to false if the printer is a network one (takes too much time to create DC).
		/// </summary>
		public static bool UsePrinterForDefaultPageSettings
		{
			get { return s_UsePrinterForDefaultPageSettings; }
			set { s_UsePrinterForDefaultPageSettings = value; }
		}

		#endregion

		#region Public static properties
		/// <summary>
		/// Identifies BeldaTorFormat version.
		/// </summary>
		public static string DocumentFormatVersion
		{
			get { return s_FormatVersion.FormatVersion.ToString(); }
		}

		public static C1FormatVersion FormatVersion
		{
			get { return s_FormatVersion; }
		}

		/// <summary>
		/// Gets the dpi of the measurement device.
		/// </summary>
		public static float MeasurementDpi
		{
			get { return s_MeasurementDpi; }
		}

		/// <summary>
		/// Gets or sets the printer to be used as internal measurement device.
		/// </summary>
		public static string MeasurementPrinterName
		{
			get
			{
				if (s_MeasurementGraphics == null)
				{
					InitMeasurementDevice();
				}
				return (s_MeasurementPrinterName == null) ? 
					String.Empty : 
					s_MeasurementPrinterName;
			}
			set
			{
				// An explicit choice disables the automatic first-time selection in
				// InitMeasurementDevice.
				s_MeasurementFirst = false;
				if (value == s_MeasurementPrinterName)
				{// does not change anything
					return;
				}
				s_MeasurementPrinterName = value;
				// While a printer is already in use, a new name is only stored. It takes effect
				// the next time the device is initialised.
				if (s_MeasurementDevice == MeasurementDeviceEnum.Screen)
				{// re-initialize only if it's the screen not printer (otherwise let's keep this one since it works)
					InitMeasurementDevice();
				}
			}
		}

		/// <summary>
		/// Gets or sets MeasurementDevice used.
		/// </summary>
		public static MeasurementDeviceEnum MeasurementDevice 
		{
			get 
			{
				if (s_MeasurementGraphics == null)
				{
					InitMeasurementDevice();
				}
				return s_MeasurementDevice;
			}
			set 
			{
				// Setting the device always re-initialises, even if the measurement graphics has
				// not been created yet.
				s_MeasurementFirst = false;
				if (value == s_MeasurementDevice)
				{// does not change anything
					return;
				}
				s_MeasurementDevice = value;
				InitMeasurementDevice();
			}
		}

		/// <summary>
		/// Gets Graphics object for measurements.
		/// </summary>
		public static Graphics MeasurementGraphics
		{
			get
			{
				if (s_MeasurementGraphics == null)
				{
					InitMeasurementDevice();
				}
				return s_MeasurementGraphics;
			}
		}
		#endregion
		
		#region Events
		/// <summary>
		/// Raised after the DefaultUnit property of the C1PrintDocument is changed
		/// </summary>
		public event EventHandler DefaultUnitChanged
		{
			add {  _defaultUnitChanged += value; }
			remove { _defaultUnitChanged -= value; }
		}

		/// <summary>
		/// Raised after the ResolvedUnit property of the C1PrintDocument is changed
		/// </summary>
		public event EventHandler ResolvedUnitChanged
		{
			add {  _resolvedUnitChanged += value; }
			remove { _resolvedUnitChanged -= value; }
		}
		
		/// <summary>
		/// Raised during a long operation, such as generating a document.
		/// </summary>
		public event LongOperationEventHandler LongOperation
		{
			add {  _longOperation += value; }
			remove { _longOperation -= value; }
		}

		/// <summary>
		/// Raised when the busy state changes.
		/// </summary>
		public event EventHandler BusyStateChanged
		{
			add {  _busyStateChanged += value; }
			remove { _busyStateChanged -= value; }
		}
		#endregion

		#region Style Methods

		/// <summary>
		/// As the root style owner, the document has no ambient parent and supplies no property
		/// values of its own.
		/// </summary>
		object IStyleOwner.GetProp(int propKey, C1.FenleVelClient.Scripting.IScriptContext context)
		{
			return null;
		}
		object IStyleOwner.GetAmbientPropValue(int propKey, C1.FenleVelClient.Scripting.IScriptContext context)
		{
			return null;
		}
		object IStyleOwner.GetNonAmbientPropValue(int propKey, C1.FenleVelClient.Scripting.IScriptContext context)
		{
			return null;
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get { return null; }
		}

		Style IStyleOwner.Style
		{
			get { return _style; }
		}
		#endregion

		#region ConllectionOwner implementation (Clear methods should not be allowed)

		/// <summary>
		/// The collection change notifications are all no-ops, so the document reacts to none of
		/// them.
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
		
		#region IC1FormatVersionProvider Members

		C1FormatVersion IC1FormatVersionProvider.GetFormatVersion()
		{
			return FormatVersion;
		}

		#endregion

		#region Private structures
        /// <summary>
        /// Pairs a type with the short name the serializer writes for it.
        /// </summary>
        private struct Alias
		{
			public Type Type;
			public string Name;
			public Alias(Type type, string name)
			{
				Type = type;
				Name = name;
			}
		}
		/// <summary>
		/// Collection of Fonts with similar types
		/// </summary>
		internal class UniqueFonts
		{
			private Hashtable _fonts = new Hashtable();

			/// <summary>
			/// Searches collection for the similar font.
			/// </summary>
			/// <param name="fontName">Name of the font family</param>
			/// <param name="fontSize">Size of the font</param>
			/// <param name="bold">Specifies wether the font is bold</param>
			/// <param name="italic">Specifies wether the font is italic</param>
			/// <returns>Font object if there is the font with similar options or null</returns>
			public Font FindFont(string fontName, float fontSize, bool bold, bool italic)
			{
				return FindFont(fontName, fontSize, bold, italic, false, false);            
			}

			/// <summary>
			/// Searches collection for the similar font.
			/// </summary>
			/// <param name="fontName">Name of the font family</param>
			/// <param name="fontSize">Size of the font</param>
			/// <param name="bold">Specifies wether the font is bold</param>
			/// <param name="italic">Specifies wether the font is italic</param>
			/// <param name="underline">Specifies wether the font is underlined</param>
			/// <param name="strikeout">Specifies wether the font is strikeout</param>
			/// <returns>Font object if there is the font with similar options or null</returns>
			public Font FindFont(string fontName, float fontSize, bool bold, bool italic, bool underline, bool strikeout)
			{
				// Fonts are keyed by family name, so a name that was never added returns null
				// without any search.
				if (!_fonts.Contains(fontName))
				{
					return null;
				}
                
				ArrayList fontsList = (ArrayList)_fonts[fontName];

				// Picks the same-style font whose size is nearest the request. An underline or
				// strikeout mismatch adds 0.3 to the size gap, and any gap of 0.6 or more is
				// rejected. Example: asking for 10pt plain when only a 10.4pt underlined font is
				// stored gives 0.4 + 0.3 = 0.7, so null is returned.
				float sizeDiff = Single.MaxValue;
				Font font = null;
				foreach (Font cf in fontsList)
				{
					float difference = Math.Abs(cf.Size - fontSize);
					// Bold and italic must match exactly. Size, underline and strikeout only add
					// to the gap.
					if (bold == cf.Bold && italic == cf.Italic)
					{
						if (underline != cf.Underline || strikeout != cf.Strikeout)
						{
							difference += 0.3f;
						}
						// The strict ">" keeps the earlier font when two candidates tie.
						if (sizeDiff > difference && difference < 0.6f)
						{							
							font = cf;
							sizeDiff = difference;
						}
					}
				}
				return font;
			}

			/// <summary>
			/// Adds Font to collection.
			/// </summary>
			/// <param name="font">Font in question</param>
			public void AddFont(Font font)
			{
				// A null font throws on font.Name, and the empty catch turns that into a no-op.
				// This lets callers pass the result of an "as Font" cast without checking it.
				try
				{
					if (_fonts.Contains(font.Name))
					{
						ArrayList fontsList = (ArrayList)_fonts[font.Name];

						// ArrayList.Contains uses Font.Equals, so an equal font is stored only
						// once per family.
						if (!fontsList.Contains(font))
						{
							fontsList.Add(font);
						}
					}
					else
					{
						ArrayList list = new ArrayList();
						list.Add(font);
						_fonts.Add(font.Name, list);
					}
				}
				catch 
				{
				}
			}

			/// <summary>
			/// Adds Style to collection.
			/// </summary>
			/// <param name="style">Style in question</param>
            public void AddStyle(Style style)
            {
                // Only a font set directly on this style is taken, with no inherited default.
                // Child styles are then walked recursively.
                Font f = style.GetPropValueNoDef(27 /* font property key */, null) as Font;
                if (f != null)
                {
                    AddFont(f);
                }
                // go through the children as well
                if (style.HasChildren)
                {
                    foreach (Style s in style.Children)
                    {
                        AddStyle(s);
                    }
                }
            }

			/// <summary>
			/// Adds RenderObject to collection of fonts (recursive method for complex objects).
			/// </summary>
			/// <param name="ro">RenderObject.</param>
			public void AddRenderObject(RenderObject ro)
			{
				ro.GetFonts(this);
			}

			/// <summary>
			/// Adds collection of RenderObjet to font collection.
			/// </summary>
			/// <param name="roc">Collection of RenderObjects.</param>
			public void AddRenderObjectCollection(RenderObjectCollection roc)
			{
				foreach (RenderObject ro in roc)
				{
					AddRenderObject(ro);
				}
			}

			/// <summary>
			/// Adds PageLayou to font collection.
			/// </summary>
			/// <param name="pageLayout">PageLayout.</param>
			public void AddPageLayout(PageLayout pageLayout)
			{
				if (pageLayout.PageHeader != null)
				{
					AddRenderObject(pageLayout.PageHeader);
				}
				if (pageLayout.Overlay != null)
				{
					AddRenderObject(pageLayout.Overlay);
				}
				if (pageLayout.PageFooter != null)
				{
					AddRenderObject(pageLayout.PageFooter);
				}
				if (pageLayout.Watermark != null)
				{
					AddRenderObject(pageLayout.Watermark);
				}
			}


			/// <summary>
			/// Retrieves array of Font objects that are in the collection.
			/// </summary>
			/// <returns>Array of Font objects.</returns>
			public Font[] GetFonts()
			{
				ArrayList list = new ArrayList();
				foreach (ArrayList al in _fonts.Values)
				{
					list.AddRange(al);
				}

				// The order follows Hashtable enumeration, so no order between families is
				// guaranteed.
				return (Font[])list.ToArray(typeof(Font));
			}
		}
		#endregion
	}
}
