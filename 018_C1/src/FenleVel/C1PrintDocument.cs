using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.TorveRex;
using C1.Framework;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;
using C1.C1Zip;
using Microsoft.VisualBasic;
using C1.FenleVel.Scripting;
using C1.FenleVel.DataBinding;
using C1.Win.Localization;
using System.Collections.Generic;
using System.Collections;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
	/// <summary>
	/// Represnts a document that can be previewed, printed or exported.
	/// </summary>
	/// <remarks>
	/// A C1PrintDocument is composed of body, header, footer, and pages. 
	/// You publish your content by adding elements (render objects) to the document body 
	/// (in most cases, this is done by the output part of the <see cref="C1.TalleRen.TalleRen"/> component). 
	/// The header, footer and pages generate their content automatically every time the 
	/// body is modified (for example, when a new element is added to the body, or 
	/// a previously added element is moved to a new location or its size is changed).
	/// 
	/// There are several ways to control pages generation. 
	/// 
	/// For example, the document and page layout define how the content will be made 
	/// into pages. The document layout manages the page models that are used to the current 
	/// document, while the page layout determines visual parameters of page elements 
	/// (such as header, footer, watermark and so on) as well as content stacking rules.
	/// 
	/// Another way to control pages generation is by forcing the page break 
	/// (see the <see cref="PageBreak"/> property).
	/// 
	/// Document-level scripts are also important when the presentation of pages 
	/// need to be controlled: the <see cref="DocumentStartingScript"/> is executed at 
	/// the beginning of pages generation, while <see cref="DocumentEndedScript"/> is 
	/// executed when the generation is finished.
	/// 
	/// Page-level scripts (<see cref="ConfigurePageScript"/> and <see cref="ErrorPageScript"/>) 
	/// are executed at the configuration of every new page.
	/// 
	/// For more information on customizing the presentation of the document with 
	/// the use of scripts, see the help for the <see cref="C1.FenleVel.Scripting.Script"/>.
	/// 
	/// Custom formatting is provided with the <see cref="PageConfigure"/> event, 
	/// which is executed when a new page is configured, and the <see cref="DocumentReady"/> 
	/// event, which fires after the document has been prepared, but before any output is created (for example, in <see cref="C1PrintPreviewControl"/>).
	/// 
	/// The way the C1PrintDocument handles duplex (double sided) output can be controlled with the <see cref="PageNumberingChange"/> property.
	/// </remarks>
	[LicenseProvider()]
	[ToolboxBitmap(typeof(C1PrintDocument), "C1PrintDocument.png")]
	[C1Description(typeof(Strings), "C1PrintDocument", "VelteNor Document. Represents a document that can be previewed, printed or exported to an external format.")]
	[C1OpenXmlSerialization("/document/document.xml")]
	[Designer("C1.FenleVel.Design.C1PrintDocumentDesigner, C1.TalleRen.4.Design, Version=4.0.20203.457")]
	public partial class C1PrintDocument :
		Component, C1.FenleVel.IStyleOwner,
		C1.FenleVel.ICollectionOwner, C1.FenleVel.IDocumentLocation,
		C1.FenleVel.IC1FormatVersionProvider, C1.FenleVel.NativeSerialization.IC1NativeSerializable,
		C1.FenleVel.Serialization.IC1SerializableObject, C1.FenleVel.Scripting.IScriptContext,
		C1.FenleVel.IBeldaTor, ISupportInitialize
	{
		#region CreationDpi, CreationGraphics stuff

		/// <summary>
		/// Gets or sets the DPI (dots per inch) of the device used to create the current document.
		/// </summary>
		/// <remarks>
		/// Typically, you will need to set this property correctly only if you are creating the 
		/// document on your own (for example, using a C1PrintDocument or <see cref="C1.TalleRen.TalleRen"/> 
		/// inside a C++ application as an alternative to EMF generation) and want to wok with 
		/// the document in C1PrintPreview and TalleRenViewer or export it. In this case,
		/// these two components will assume that the document was made for the screen size, 
		/// which may be incorrect (it may happen, for example, if 
		/// your document was made for page size A3 and you are going to print it on A4 paper).
		/// Note that the C1PrintDocument.ToMetafile() will generate a metafile with DPI equal to the current
		/// ScreenDpi regardless of the CreationDpi, and this may also be incorrect.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public float CreationDpi
		{
			get
			{
				InitCreationGraphics();
				return _creationGraphicsHolder.DpiX;
			}
			set
			{
				// DPI must be positive; zero or a negative value is rejected before any device is
				// touched.
				if (value <= 0)
					throw new Exception(string.Format(Strings.C1PrintDocument.Errors.InvalidDpi, value));
				// Only the integer part of the DPI is compared, so 96.4 and 96.9 count as the same
				// device and no new graphics is created.
				if ((_creationGraphicsHolder != null) && ((int)_creationGraphicsHolder.DpiX == (int)value))
					return;
				// The creation device may only change while that is still allowed; this check runs
				// before any field is modified.
				CheckCreationPropertyChange();
				// The static measurement device is forced into existence so that MeasurementDpi
				// and the static device fields below hold real values.
				EnsureMeasurementDeviceCreated();
				GraphicsHolder newH = null;
				// A DPI matching the screen resolution is served by screen graphics first, even if
				// the measurement device is a printer with the same DPI.
				if ((int)value == (int)GraphicsUtils.ScreenDpiX)
				{
					newH = GraphicsHolder.FromScreen();
					_creationDevice = MeasurementDeviceEnum.Screen;
					_actualCreationDevice = MeasurementDeviceEnum.Screen;
					_actualCreationPrinterName = null;
				}
				else if ((int)value == (int)MeasurementDpi)
				{
					_creationDevice = s_MeasurementDevice;
					_creationPrinterName = s_MeasurementPrinterName;
					_actualCreationDevice = _creationDevice;
					switch (_actualCreationDevice)
					{
						case MeasurementDeviceEnum.Printer:
							IntPtr hPic = PrinterUtil.CreatePrinterIC(_creationPrinterName);
							// If the printer information context cannot be created, newH stays
							// null and the search for any printer with this DPI below takes over.
							if (hPic != IntPtr.Zero)
							{
								newH = GraphicsHolder.FromDC(hPic);
								_actualCreationPrinterName = _creationPrinterName;
							}
							break;
						case MeasurementDeviceEnum.Screen:
							newH = GraphicsHolder.FromScreen();
							_actualCreationPrinterName = null;
							break;
					}
				}
				// Last resort: look for any installed printer whose DPI matches; if none exists
				// the setter throws and leaves the old graphics in place.
				if (newH == null)
				{
					string hPicName;
					IntPtr hPic;
					PrinterUtil.FindPrinterDc((float)value, out hPic, out hPicName);
					if (hPic != IntPtr.Zero)
					{
						newH = GraphicsHolder.FromDC(hPic);
						_creationDevice = MeasurementDeviceEnum.Printer;
						_creationPrinterName = hPicName;
						_actualCreationDevice = MeasurementDeviceEnum.Printer;
						_actualCreationPrinterName = hPicName;
					}
					else
						throw new Exception(string.Format(Strings.C1PrintDocument.Errors.CreationGraphicsNotFound, value));
				}
				// The old holder is disposed only after a replacement exists, so a failed lookup
				// never leaves the document without creation graphics.
				if (_creationGraphicsHolder != null)
					_creationGraphicsHolder.Dispose();
				_creationGraphicsHolder = newH;
			}
		}

		/// <summary>
		/// Gets or sets the graphics used for creation of the current document.
		/// </summary>
		/// <remarks>
		/// In vast majority of cases you should not interfere with default behavior of
		/// C1PrintDocument which automatically chooses <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementDevice"/>,
		/// <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementPrinterName"/> and measurement Graphics object on its own.
		/// If you still want to set <see cref="P:C1.FenleVel.C1PrintDocument.CreationGraphics"/> property
		/// you have to ensure that set device can ever be used to create the device in
		/// case CreationGraphics property is required, i.e. when you create full fidelity
		/// (RenderScale = 1) document, use MeasureString methods, print it to the printer,
		/// or save in 1.5 format.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public Graphics CreationGraphics
		{
			get
			{
				InitCreationGraphics();
				return _creationGraphicsHolder.Graphics;
			}
			set
			{
				// Null is rejected because every later measurement reads this graphics.
				if (value == null)
					throw new ArgumentException();
				if (_creationGraphicsHolder != null)
					_creationGraphicsHolder.Dispose();
				// Caller-supplied graphics are always reported as the screen device with no
				// printer name, whatever they really draw to.
				_creationGraphicsHolder = GraphicsHolder.FromGraphics(value);
				_actualCreationDevice = MeasurementDeviceEnum.Screen;
				_actualCreationPrinterName = null;
			}
		}

		/// <summary>
		/// Gets the device that was actually used for creation of the current document.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MeasurementDeviceEnum ActualCreationDevice
		{
			get
			{
				// Reading this initializes creation graphics on demand, so the value is meaningful
				// even before any measurement.
				InitCreationGraphics();
				return _actualCreationDevice;
			}
		}

		/// <summary>
		/// Gets the name of the printer that was actually used for creation of the current document.
		/// </summary>
		/// <remarks>
		/// It may be different from MeasurementPrinterName, it is not empty only if 
		/// ActualCreationDevice equals MeasurementDeviceEnum.Printer.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ActualCreationPrinterName
		{
			get
			{
				InitCreationGraphics();
				return _actualCreationPrinterName;
			}
		}

		/// <summary>
		/// Sets <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementDevice"/>,
		/// <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementPrinterName"/> and <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementGraphics"/> to contain best measurement device available.
		/// </summary>
		/// <remarks>
		/// At first, existing graphics object is destroyed. Then the best device is determined
		/// as follows:
		/// 1. If default printer for the current user exists then it will be used. This corresponds
		/// mainly to one-computer scenarios.
		/// 2. If there is no default printer then it will look for any printer installed that
		/// supports device context creation. This corresponds mainly to server environments.
		/// 3. If none of above successfull then display device (screen) graphics will be used.
		/// </remarks>
		public static void SelectBestMeasurementDevice()
		{
			// All static measurement state is guarded by the type lock; every static accessor
			// below takes the same lock.
			lock (typeof(C1PrintDocument))
			{
				// The holder is disposed but the field is not cleared, so the first argument
				// passes false whenever a previous holder existed.
				if (s_MeasurementGraphicsHolder != null)
					s_MeasurementGraphicsHolder.Dispose();
				SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice,
					out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
			}
		}
		#endregion

		#region Static properties

		/// <summary>
		/// Specifies whether a printer should be initially selected for the measurement Graphics object.
		/// </summary>
		public static bool UsePrinterForDefaultPageSettings
		{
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
		/// Gets the DPI (resolution or dots per inch) of the measurement device.
		/// </summary>
		public static float MeasurementDpi
		{
			get
			{
				// Reading the DPI may create the measurement device on first use.
				lock (typeof(C1PrintDocument))
				{

					EnsureMeasurementDeviceCreated();
					return s_MeasurementGraphicsHolder.DpiX;
				}
			}
		}

		/// <summary>
		/// Gets measurement graphics.
		/// </summary>
		public static Graphics MeasurementGraphics
		{
			get
			{
				lock (typeof(C1PrintDocument))
				{

					EnsureMeasurementDeviceCreated();
					return s_MeasurementGraphicsHolder.Graphics;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string naming the printer for the current page settings.
		/// </summary>
		/// <remarks>
		/// Is only used when <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementDevice"/> property is set to
		/// <see cref="F:C1.FenleVel.MeasurementDeviceEnum.Printer"/>.
		/// </remarks>
		public static string MeasurementPrinterName
		{
			get
			{
				lock (typeof(C1PrintDocument))
				{

					EnsureMeasurementDeviceCreated();
					// A null printer name is reported as an empty string, never null.
					return (s_MeasurementPrinterName == null) ? string.Empty : s_MeasurementPrinterName;
				}
			}
			set
			{
				lock (typeof(C1PrintDocument))
				{

					// Setting the same name does nothing; otherwise the device is rebuilt only
					// when the printer is in use, so changing the name while measuring on the
					// screen just stores it.
					if (value == s_MeasurementPrinterName)
						return;
					s_MeasurementPrinterName = value;
					if (s_MeasurementDevice == MeasurementDeviceEnum.Printer)
						InitMeasurementDevice();
				}
			}
		}

		/// <summary>
		/// Gets or sets the device the measurements are based on.
		/// </summary>
		/// <remarks>
		/// By default the device uses the <see cref="F:C1.FenleVel.MeasurementDeviceEnum.Screen"/> option for the MeasurementDevice.
		/// This provides that even if default printer is dense it does not impact
		/// performance to much because document preview is rendered using display
		/// device graphics that is low dense. But still document positioning will
		/// correspond to the default printer page since it is more natural for printing.
		/// This behavior can be changed so that when generating page data in the document
		/// the printer will be used. The <see cref="F:C1.FenleVel.MeasurementDeviceEnum.Printer"/> option should be
		/// specified for the measurement device. Printer name can then be specified in the
		/// <see cref="P:C1.FenleVel.C1PrintDocument.MeasurementPrinterName"/> property.
		/// </remarks>
		public static MeasurementDeviceEnum MeasurementDevice
		{
			get
			{
				lock (typeof(C1PrintDocument))
				{

					EnsureMeasurementDeviceCreated();
					return s_MeasurementDevice;
				}
			}
			set
			{
				lock (typeof(C1PrintDocument))
				{

					// Unchanged values return early so the measurement graphics is not recreated
					// needlessly.
					if (value == s_MeasurementDevice)
						return;
					s_MeasurementDevice = value;
					InitMeasurementDevice();
				}
			}
		}

		#endregion

		#region Default values and property change notifications

		/// <summary>
		/// Stores the resolved unit and sets the comparison precision to match it.
		/// </summary>
		private void SetResolvedUnit(UnitTypeEnum value)
		{
			_resolvedUnit = value;
			// Set compare precision
			if (_resolvedUnit == UnitTypeEnum.Pixel)
				_fc.ComparePrecision = Utils.s_comparePrecisions[(int)UnitTypeEnum.Inch] * this.CreationDpi;
			else
				_fc.ComparePrecision = Utils.s_comparePrecisions[(int)_resolvedUnit];
		}

		/// <summary>
		/// Restores every scalar setting to its default; collections are reset separately by Clear.
		/// </summary>
		private void SetPropertiesToDefault()
		{
			_origin = DocumentOriginEnum.C1PrintDocument;
			_stacking = StackingRulesEnum.BlockTopToBottom;
			_defaultUnit = UnitTypeEnum.Inch;
			SetResolvedUnit(UnitTypeEnum.Document);
			// Starting flag value: only bit 4 set.
			_flags = 4;
			_tagOpenParen = "[";
			_tagCloseParent = "]";
			_tagEscapeString = "\\";
			_emfType = EmfType.EmfPlusOnly;
			_formsKeyActionTab = FormsKeyActionTabEnum.MoveAccrossDocOut;
			_formsKeyActionEnter = FormsKeyActionEnterEnum.None;
			_formsStyle = FormsStyleEnum.Acrobat;
			_creationMode = DocumentCreationMode.Unknown;
			_deserializedCreationDpi = 0;
			_scriptingOptions.Reset();
			// -1 means the page count is unlimited.
			_maxPages = -1;
		}

		private bool GetFlag(int flagMask)
		{
			return Utils.GetFlag(_flags, flagMask);
		}

		private void SetFlag(int flagMask, bool value)
		{
			Utils.SetFlag(ref _flags, flagMask, value);
		}

		protected virtual void OnDefaultUnitChanged()
		{
			if (this._defaultUnitChanged != null)
				this._defaultUnitChanged(this, System.EventArgs.Empty);
		}

		protected virtual void OnResolvedUnitChanged()
		{
			if (this._resolvedUnitChanged != null)
				this._resolvedUnitChanged(this, System.EventArgs.Empty);
		}

		protected virtual void OnBusyStateChanged()
		{
			if (this._busyStateChanged != null)
				this._busyStateChanged(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Raises BusyStateChanged only on an actual change, so setting the same state twice
		/// notifies once.
		/// </summary>
		internal void SetBusyState(BusyStateEnum value)
		{
			if (_busyState == value)
				return;
			_busyState = value;
			OnBusyStateChanged();
		}

		#endregion

		#region LongOperation

		/// <summary>
		/// When a progress handler is given, the serializer's progress maximum is an estimate of
		/// the work: one step per object in the page layouts, per body child and its owned objects,
		/// per page, and per fragment. Example: two body children owning 3 and 0 objects, plus 4
		/// pages with no fragments, gives 4 + 1 + 4 = 9 steps on top of the layout objects.
		/// </summary>
		internal SerializerBase CreateSerializer(BeldaTorFormatEnum documentFormat, LongOperationEventHandler loeh, params object[] magicInfo)
		{
			SerializerBase s = CreateSerializerStatic(documentFormat, magicInfo);
			if (loeh != null)
			{
				// even parts
				int evenParts = _pageLayouts.CountOwnedObjects();
				// body
				if (_body.HasChildren)
					foreach (RenderObject ro in _body.Children)
						evenParts += ro.GetOwnedObjectCount() + 1;
				// pages
				evenParts += _pages.Count;
				foreach (C1Page p in _pages)
					if (p.HasFragments)
						CalcFragments(p.Fragments, ref evenParts);
				s.ProgressMax = evenParts;
				s.ProgressTypes = s_SerializeProgressTypes;
				s.LongOperation += loeh;
			}
			return s;
		}

		internal SerializerBase CreateSerializer(BeldaTorFormatEnum documentFormat)
		{
			// Progress is only wired up when someone subscribes to LongOperation, which avoids
			// counting objects for nothing.
			return CreateSerializer(documentFormat, _longOperation == null ? null :
				new LongOperationEventHandler(SerializeLongOperation));
		}

		private void SerializeLongOperation(object sender, LongOperationEventArgs e)
		{
			this.OnLongOperation(e.Complete, e.CanCancel);
		}
		#endregion

		#region Document-level settings

		/// <summary>
		/// Returns false when a handler asks to cancel; otherwise true.
		/// </summary>
		internal protected virtual bool OnLongOperation(double complete, bool canCancel)
		{
			// Pumps the message loop so the UI stays responsive during long work when DoEvents is
			// on.
			if (this.DoEvents)
				Application.DoEvents();

			if (_longOperation != null)
			{
				try
				{
					LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
					_longOperation(this, e);
					return !e.Cancel;
				}
				catch { }
			}
			return true;
		}
		#endregion

		#region Properties, fields, methods for internal use

		/// <summary>
		/// NOTE: it is assumed that members are initialized to zeroes, falses etc.
		/// without additional assignments.
		/// </summary>
		protected virtual void InitDocument()
		{
			// Creation order matters: _fc must exist before SetPropertiesToDefault sets its
			// precision, and _scriptingOptions must exist before it is reset.
			_fc = new C1.FenleVel.Utils.FC();
			// warnings
			_warnings = new C1.FenleVel.WarningCollection();
			// progress monit objects
			_progressObjs = new C1.FenleVel.C1PrintDocument.ProgressObjectInfoCollection();
			// header, footer, water mark
			_header = new HeaderSection(this);
			_footer = new FooterSection(this);
			_overlay = new OverlaySection(this);
			_waterMark = new WatermarkSection(this);
			// pages
			_pages = new C1.FenleVel.C1PageCollection(this);
			// current pg layout
			_currentPageLayout = new PageLayout();
			_currentPageLayout.AttachToDocument(this);
			// saved current pg layout
			_savedCurrentPageLayout = new PageLayout();
			_savedCurrentPageLayout.AttachToDocument(this);
			// render pg layout
			_renderObjectPageLayout = new PageLayout();
			_renderObjectPageLayout.AttachToDocument(this);
			// user page layout
			_userPageLayout = new PageLayout();
			_userPageLayout.AttachToDocument(this);
			// page layout stack
			_renderObjectPageLayoutsStack = new Hashtable();
			// other
			_scriptingOptions = new ScriptingOptions(this);
			_compatibilityOptions = new CompatibilityOptions();
			_fontProcessingOptions = new FontProcessingOptions();
			_usageInfo = new UsageInfo();
			_systemTags = new SystemTagCollection(this);
			_documentFonts = new DocumentFontCollection(this);
			_embeddedFonts = new EmbeddedFontCollection();
			_style = Style.CreateInlineStyle(this);
			_pageLayouts = new DocumentPageLayouts(this);
			_body = new DocumentBody(this);
			_documentInfo = new DocumentInfo();
			_tags = new TagCollection(this);
			_outlines = new OutlineNodeCollection(this);
			_dictionary = new Dictionary(this);
			_dataSchema = new C1DataSchema(this);

			// Create scripting engine
			this.CreateScriptEngine();
			// Make each property to have its default value
			this.SetPropertiesToDefault();
		}

		/// <summary>
		/// magicInfo is read as pairs of (Type, string); a pair whose string is null or empty is
		/// skipped. An odd length would index past the end.
		/// </summary>
		internal static SerializerBase CreateSerializerStatic(BeldaTorFormatEnum documentFormat, params object[] magicInfo)
		{
			SerializerBase e = null;
			// Only C1d, C1dx and C1db are handled; any other format leaves e null, and the first
			// call on it fails.
			switch (documentFormat)
			{
				case BeldaTorFormatEnum.C1d:
				case BeldaTorFormatEnum.C1dx:
					e = new Serialization.Serializer();
					break;
				case BeldaTorFormatEnum.C1db:
					e = new NativeSerialization.NativeSerializer();
					break;
			}
			if (magicInfo.Length > 0)
				for (int j = 0; j < magicInfo.Length; j += 2)
					if (!string.IsNullOrEmpty((string)magicInfo[j + 1]))
						e.RegisterMagicInfo((Type)magicInfo[j], (string)magicInfo[j + 1]);
			// Register aliases
			for (int i = 0; i < s_Aliases.Length; i++)
				e.RegisterTypeAlias(s_Aliases[i].Type, s_Aliases[i].Name, s_Aliases[i].Id);
			return e;
		}

		internal Font[] GetFonts()
		{
			return GetUniqueFonts().GetFonts();
		}

		internal UniqueFonts GetUniqueFonts()
		{
			UniqueFonts ret = new UniqueFonts();
			// The document's default font is included even if no style uses it.
			ret.AddFont(this.Style.GetDefaultPropValue(c_pidUsageInfo) as Font);
			if (_style != null)
				ret.AddStyle(_style);
			if (_pageLayouts.Default != null)
				ret.AddPageLayout(_pageLayouts.Default);
			if (_pageLayouts.FirstPage != null)
				ret.AddPageLayout(_pageLayouts.FirstPage);
			if (_pageLayouts.OddPages != null)
				ret.AddPageLayout(_pageLayouts.OddPages);
			if (_pageLayouts.EvenPages != null)
				ret.AddPageLayout(_pageLayouts.EvenPages);
			if (_body.HasChildren)
				ret.AddRenderObjectCollection(_body.Children);
			return ret;
		}

		/// <summary>
		/// The compression level when rendering images.
		/// </summary>
		internal C1.C1Zip.CompressionLevelEnum ImageCompressionLevel
		{
			get
			{
				return C1.C1Zip.CompressionLevelEnum.DefaultCompression;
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
		#endregion

		#region Error processing

		private static void ThrowDeserializeError(SerializerBase s, Exception e, BeldaTorFormatEnum format)
		{
			// With no format version read, the data was never recognized as a document, so zip and
			// XML errors are reported as the wrong format. A known version means the content
			// itself failed, so the error cites both versions.
			if (s.FormatVersion == null)
			{
				if (e is XmlException ||
					e is C1.Zip.ZipFileException ||
					e is C1.FenleVel.Serialization.ZipStructureException)
					switch (format)
					{
						case BeldaTorFormatEnum.C1d: throw new Exception(Strings.C1PrintDocument.Errors.InvalidC1DFormat, e);
						case BeldaTorFormatEnum.C1dx: throw new Exception(Strings.C1PrintDocument.Errors.InvalidC1DXFormat, e);
						case BeldaTorFormatEnum.C1db: throw new Exception(Strings.C1PrintDocument.Errors.InvalidC1DBFormat, e);
					}
				// Reached for other exceptions, and for zip or XML errors in formats the switch
				// does not list.
				throw new Exception(string.Format(Strings.C1PrintDocument.Errors.DeserializeError1, e.Message), e);
			}
			else
				throw new Exception(string.Format(Strings.C1PrintDocument.Errors.DeserializeError2,
					e.Message,
					s.FormatVersion.FormatVersion.ToString(),
					s.FormatVersion.AssemblyVersion.ToString()), e);
		}

		#endregion

		#region Clear

		/// <summary>
		/// Clears the current document assigning its properties and fields to the
		/// default values and clearing its collections (such as Body, Pages and Tags).
		/// </summary>
		public void Clear()
		{
			// Clearing is refused while pages are being generated.
			CheckNotGenerating();
			SetPropertiesToDefault();
			_documentInfo = new DocumentInfo();
			_style.Clear();
			_body.Clear();
			_outlines.Clear();
			_dictionary.Clear();
			_tags.Clear();
			_pageLayouts.Clear();
			_scriptingOptions.Reset();
			_compatibilityOptions.Reset();
			_fontProcessingOptions.Reset();
			_pages.Clear();
			_additionalObjects = null;
			_documentStartingScript = null;
			_documentEndedScript = null;
			_pageConfigureScript = null;
			_errorScript = null;
			_dataSchema.Clear();
			_usageInfo.Clear();
			_documentFonts.Clear();
			// Embedded fonts that carry their own data are kept; only entries without data are
			// dropped.
			_embeddedFonts.RemoveFontsWithoutFontData();
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Saves the current document in file.
		/// </summary>
		/// <param name="fileName">The name of file where document should be saved.</param>
		/// <remarks>
		/// <para>
		/// Output format is selected automatically and determined by extension of output file.
		/// </para>
		/// <para>
		/// Actual file saving is started after the document is completed.
		/// </para>
		/// </remarks>
		public void Save(string fileName)
		{
			Save(fileName, SerializerBase.GetFormat(fileName));
		}

		/// <summary>
		/// Save document in file using specified save format.
		/// </summary>
		/// <param name="fileName">The name of file where document should be saved.</param>
		/// <param name="documentFormat">Format of the output document file.</param>
		/// <remarks>
		/// Actual file saving is started after the document is completed.
		/// </remarks>
		public void Save(string fileName, BeldaTorFormatEnum documentFormat)
		{
			SetBusyState(BusyStateEnum.Saving);
			try
			{
				// System information exists only while saving and is released in finally, even
				// when serialization throws.
				_systemInfo = new SystemInfo();
				_systemInfo.Initialize();
				this.CreateSerializer(documentFormat).Serialize(fileName, this, documentFormat);
				// The last file name is updated only after a successful save.
				_usageInfo.LastFileName = fileName;
			}
			finally
			{
				_systemInfo = null;
				SetBusyState(BusyStateEnum.Ready);
			}
		}

		/// <summary>
		/// Saves the current document into a stream.
		/// </summary>
		/// <param name="stream">Stream to serialize document to.</param>
		/// <remarks>
		/// Format of output file is selected automatically based on scanning extensions
		/// registered for each output format.
		/// </remarks>
		public void Save(Stream stream)
		{
			// With no format given, a stream is always written as C1d.
			Save(stream, BeldaTorFormatEnum.C1d);
		}

		/// <summary>
		/// Saves the current document into a stream using specified coding.
		/// </summary>
		/// <param name="stream">Stream to serialize document to.</param>
		/// <param name="documentFormat">Format of the output document.</param>
		public void Save(Stream stream, BeldaTorFormatEnum documentFormat)
		{
			SetBusyState(BusyStateEnum.Saving);
			try
			{
				_systemInfo = new SystemInfo();
				_systemInfo.Initialize();
				this.CreateSerializer(documentFormat).Serialize(stream, this, documentFormat);
			}
			finally
			{
				_systemInfo = null;
				SetBusyState(BusyStateEnum.Ready);
			}
		}

		/// <summary>
		/// Loads document from a stream.
		/// </summary>
		/// <param name="stream">The stream to load document from.</param>
		public void Load(Stream stream)
		{
			Load(stream, BeldaTorFormatEnum.C1d);
		}

		/// <summary>
		/// Loads document from a stream using a specified encoding.
		/// </summary>
		/// <param name="stream">The stream to load document from.</param>
		/// <param name="documentFormat">The format of the input document file.</param>
		public void Load(Stream stream, BeldaTorFormatEnum documentFormat)
		{
			SetBusyState(BusyStateEnum.Loading);
			try
			{
				// The document is cleared before loading, and cleared again on failure, so a bad
				// file never leaves partial content behind.
				Clear();
				SerializerBase s = CreateSerializerStatic(documentFormat);
				try
				{
					s.Deserialize(stream, this, documentFormat);
				}
				catch (Exception exc)
				{
					Clear();
					// Always throws; the original exception is kept as the inner one.
					ThrowDeserializeError(s, exc, documentFormat);
				}
			}
			finally
			{
				SetBusyState(BusyStateEnum.Ready);
			}
		}

		/// <summary>
		/// Opens document from the specified file providing the file name.
		/// </summary>
		/// <param name="fileName"></param>
		public void Load(string fileName)
		{
			Load(fileName, SerializerBase.GetFormat(fileName));
		}

		/// <summary>
		/// Opens document from the specified file.
		/// </summary>
		/// <param name="fileName">The name of file containing the document to open.</param>
		/// <param name="documentFormat">The format of the input document file.</param>
		public void Load(string fileName, BeldaTorFormatEnum documentFormat)
		{
			SetBusyState(BusyStateEnum.Loading);
			try
			{
				Clear();
				SerializerBase s = CreateSerializerStatic(documentFormat);
				try
				{
					s.Deserialize(fileName, this, documentFormat);
					// The last file name is recorded only after deserialization succeeds.
					_usageInfo.LastFileName = fileName;
				}
				catch (Exception exc)
				{
					Clear();
					ThrowDeserializeError(s, exc, documentFormat);
				}
			}
			finally
			{
				SetBusyState(BusyStateEnum.Ready);
			}
		}

		/// <summary>
		/// Initializes a new instance from the document file.
		/// </summary>
		/// <param name="fileName">The name of file containing the document to open.</param>
		/// <param name="documentFormat">The format of the input document file.</param>
		/// <param name="info">The optional string of additional information about the document.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		/// <remarks>This method is intended for using when the loading may exceed the windows message timeout and cause application halting.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1PrintDocument FromFile(string fileName, BeldaTorFormatEnum documentFormat, string info)
		{
			// Passes the document type together with the info string as a magic-info pair; a null
			// or empty info skips the registration.
			SerializerBase s = CreateSerializerStatic(documentFormat, typeof(C1PrintDocument), info);
			try
			{
				// With no target instance, the serializer constructs the document itself.
				return (C1PrintDocument)s.Deserialize(fileName, null, documentFormat);
			}
			catch (Exception exc)
			{
				ThrowDeserializeError(s, exc, documentFormat);
				// ThrowDeserializeError always throws; the return only satisfies the compiler.
				return null;	// never gonna happen
			}
		}

		/// <summary>
		/// Initializes a new instance from the document file.
		/// </summary>
		/// <param name="fileName">The name of file containing the document to open.</param>
		/// <param name="info">The optional string of additional information about the document.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		/// <remarks>This method is intended for using when the loading may exceed the windows message timeout and cause application halting.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1PrintDocument FromFile(string fileName, string info)
		{
			return FromFile(fileName, SerializerBase.GetFormat(fileName), info);
		}

		/// <summary>
		/// Initializes a new instance from a stream containing the document.
		/// </summary>
		/// <param name="stream">The stream containing the document to open.</param>
		/// <param name="documentFormat">The format of the input document file.</param>
		/// <param name="info">The optional string of additional information about the document.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		/// <remarks>This method is intended for using when the loading may exceed the windows message timeout and cause application halting.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1PrintDocument FromStream(Stream stream, BeldaTorFormatEnum documentFormat, string info)
		{
			SerializerBase s = CreateSerializerStatic(documentFormat, typeof(C1PrintDocument), info);
			try
			{
				return (C1PrintDocument)s.Deserialize(stream, null, documentFormat);
			}
			catch (Exception exc)
			{
				ThrowDeserializeError(s, exc, documentFormat);
				return null;	// never gonna happen
			}
		}

		/// <summary>
		/// Initializes a new instance from a stream containing the document.
		/// </summary>
		/// <param name="stream">The stream containing the document to open.</param>
		/// <param name="info">The optional string of additional information about the document.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		/// <remarks>This method is intended for using when the loading may exceed the windows message timeout and cause application halting.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1PrintDocument FromStream(Stream stream, string info)
		{
			// With no format given, a stream is always read as C1d.
			return FromStream(stream, BeldaTorFormatEnum.C1d, info);
		}

		/// <summary>
		/// Initializes a new instance from the document file.
		/// </summary>
		/// <param name="fileName">The name of file containing the document to open.</param>
		/// <param name="documentFormat">The format of the input document file.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		public static C1PrintDocument FromFile(string fileName, BeldaTorFormatEnum documentFormat)
		{
			return FromFile(fileName, documentFormat, null);
		}

		/// <summary>
		/// Initializes a new instance from the document file.
		/// </summary>
		/// <param name="fileName">The name of file containing the document to open.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		public static C1PrintDocument FromFile(string fileName)
		{
			// The string cast picks the (fileName, info) overload, which takes the format from the
			// file extension.
			return FromFile(fileName, (string)null);
		}

		/// <summary>
		/// Initializes a new instance from a stream containing the document.
		/// </summary>
		/// <param name="stream">The stream containing the document to open.</param>
		/// <param name="documentFormat">The format of the input document file.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		public static C1PrintDocument FromStream(Stream stream, BeldaTorFormatEnum documentFormat)
		{
			return FromStream(stream, documentFormat, null);
		}

		/// <summary>
		/// Initializes a new instance from a stream containing the document.
		/// </summary>
		/// <param name="stream">The stream containing the document to open.</param>
		/// <returns>Initialized instance of <see cref="C1PrintDocument"/>.</returns>
		public static C1PrintDocument FromStream(Stream stream)
		{
			return FromStream(stream, (string)null);
		}
		#endregion

		#region Other properties: MaxPages, CreationMode, BusyState, DocumentInfo

		/// <summary>
		/// Gets or sets whether page numbering depends on side.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public PageNumberingChange PageNumberingChange
		{
			get
			{
				return _pageNumberingChange;
			}
			set
			{
				_pageNumberingChange = value;
			}
		}

		/// <summary>
		/// A value limiting the maximum number of pages in the generated document.
		/// </summary>
		[XmlAttribute("MaxPages"), DefaultValue(-1)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.MaxPages", "A value limiting the maximum number of pages in the generated document.")]
		public int MaxPages
		{
			get
			{
				return _maxPages;
			}
			set
			{
				_maxPages = value;
			}
		}

		/// <summary>
		/// Gets a value indicating how the document is going to be (or was) created.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public DocumentCreationMode CreationMode
		{
			get
			{
				return _creationMode;
			}
		}

		/// <summary>
		/// Gets a value indicating the operation being performed by the document.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public BusyStateEnum BusyState
		{
			get
			{
				return _busyState;
			}
		}

		/// <summary>
		/// The type of metafiles created by the current document.
		/// </summary>
		[DefaultValue(EmfType.EmfPlusOnly)]
		[XmlAttribute("EmfType")]
		[Browsable(true)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.EmfType", "The type of metafiles created by the current document.")]
		public EmfType EmfType
		{
			get
			{
				return _emfType;
			}
			set
			{
				_emfType = value;
			}
		}

		/// <summary>
		/// The DocumentInfo object containing the information about the current document (such as author, company, etc.).
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1OpenXmlSerialization("documentinfo.xml")]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.DocumentInfo", "The DocumentInfo object containing the information about the current document (such as author, company, and so on).")]
		public DocumentInfo DocumentInfo
		{
			get
			{
				return _documentInfo;
			}
			set
			{
				_documentInfo = value;
			}
		}
		#endregion

		#region Unit properties: ResolvedUnit, PageLayout, PageLayouts, Stacking, DefaultUnit

		/// <summary>
		/// The UnitTypeEnum value that will be used to specify the resolved sizes of objects 
		/// within the current document (e.g. the sizes of RenderFragment objects representing
		/// the render objects in the document).
		/// </summary>
		/// <remarks>
		/// When the value changes, the <see cref="ResolvedUnitChanged"/> event is raised.
		/// </remarks>
		[XmlAttribute("ResolvedUnit"), DefaultValue(UnitTypeEnum.Document)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.ResolvedUnit", "The UnitTypeEnum value that will be used to specify the resolved sizes of objects within the current document (e.g. the sizes of RenderFragment objects representing the render objects in the document).")]
		public UnitTypeEnum ResolvedUnit
		{
			get
			{
				return _resolvedUnit;
			}
			set
			{
				// The resolved unit cannot change while pages are being generated, since existing
				// fragments are sized in it.
				if (IsGenerating)
					throw new Exception(Strings.C1PrintDocument.Errors.ResolvedUnitTypeCanNotBeChanged);
				if (_resolvedUnit == value)
					return;
				// Setting the unit also updates the comparison precision before listeners are
				// told.
				SetResolvedUnit(value);
				OnResolvedUnitChanged();
			}
		}

		/// <summary>
		/// The default page layout for the current document. 
		/// Is a shortcut for PageLayouts.Default.
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Editor("C1.FenleVel.Design.PageLayoutEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.PageLayout", "The default page layout for the current document. This property is a shortcut for PageLayouts.Default.")]
		public PageLayout PageLayout
		{
			get
			{
				return _pageLayouts.Default;
			}
			set
			{
				_pageLayouts.Default = value;
			}
		}

		/// <summary>
		/// The collection of page layouts used in the current document.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[C1OpenXmlSerialization("documentpagelayouts.xml")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(true)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.PageLayouts", "The collection of page layouts used in the current document.")]
		public DocumentPageLayouts PageLayouts
		{
			get
			{
				return _pageLayouts;
			}
		}

		/// <summary>
		/// The top-level stackign rule for the document body.
		/// </summary>
		[XmlAttribute("Stacking"), DefaultValue(StackingRulesEnum.BlockTopToBottom)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.Stacking", "The top-level stacking rule for the document body.")]
		public StackingRulesEnum Stacking
		{
			get
			{
				return this._stacking;
			}
			set
			{
				this._stacking = value;
			}
		}

		/// <summary>
		/// The default unit of measurement for the current document. 
		/// This unit is used when sizes or coordinates of objects 
		/// within the document are set without specifying the unit 
		/// of measurement explicitly.
		/// </summary>
		[XmlAttribute("DefaultUnit"), DefaultValue(UnitTypeEnum.Inch)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.DefaultUnit", "The default unit of measurement for the current document. This unit is used when sizes or coordinates of objects within the document are set without specifying the unit of measurement explicitly.")]
		public UnitTypeEnum DefaultUnit
		{
			get
			{
				return _defaultUnit;
			}
			set
			{
				if (_defaultUnit == value)
					return;
				// Document is the resolved default and cannot itself be the default unit.
				if (value == UnitTypeEnum.Document)
					throw new ArgumentException(Strings.C1PrintDocument.Errors.DefaultCantBeDefaultUnit);
				_defaultUnit = value;
				OnDefaultUnitChanged();
			}
		}
		#endregion

		#region Other document properties: Body, Tags, tag properties

		/// <summary>
		/// Gets a collection of objects that describe the contents of the document. 
		/// This can be thought of as representing a document in an abstract format. 
		/// A separate provider, such as a layout engine, then reads the abstract 
		/// contents and converts it to a set of rendered pages to display.
		/// </summary>
		[XmlElement("Body")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[Browsable(false)]
		public DocumentBody Body
		{
			get
			{
				return _body;
			}
		}

		/// <summary>
		/// The collection of user-defined tags.
		/// </summary>
		[XmlElement("Tags")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1OpenXmlSerialization("tags.xml")]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.Tags", "The collection of user-defined tags.")]
		public TagCollection Tags
		{
			get
			{
				return _tags;
			}
		}

		/// <summary>
		/// Specifies the string used as the opening parentheses when including
		/// references to tags in texts withing the document.
		/// To include a TagOpenParen string itself in a text, preced it with the
		/// TagEscapeString string.
		/// </summary>
		[XmlAttribute("TagOpenParen")]
		[Browsable(true)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.TagOpenParen", "Specifies the string used as the opening parentheses when including references to tags in texts within the document. To include a TagOpenParen string itself in a text, prepend it with the TagEscapeString string.")]
		public string TagOpenParen
		{
			get
			{
				return _tagOpenParen;
			}
			set
			{
				// An empty delimiter would make tag parsing impossible, so null and empty are
				// rejected; the same holds for the close and escape strings.
				if (value == null || value.Length == 0)
					throw new Exception(Strings.C1PrintDocument.Errors.TagPrefixString);
				_tagOpenParen = value;
			}
		}

		/// <summary>
		/// Specifies the string used as the closing parentheses when including
		/// references to tags in texts withing the document. To include a 
		/// TagCloseParen string itself in a text, preced it with the TagEscapeString
		/// string.
		/// </summary>
		[XmlAttribute("TagCloseParen")]
		[Browsable(true)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.TagCloseParen", "Specifies the string used as the closing parentheses when including references to tags in texts within the document. To include a TagCloseParen string itself in a text, prepend it with the TagEscapeString string.")]
		public string TagCloseParen
		{
			get
			{
				return _tagCloseParent;
			}
			set
			{
				if (value == null || value.Length == 0)
					throw new Exception(Strings.C1PrintDocument.Errors.TagPrefixString);
				_tagCloseParent = value;
			}
		}

		/// <summary>
		/// Specifies the string that can be used to escape TagOpenParen and TagCloseParen.
		/// To include a TagEscapeString string itself in a text, duplicate it.
		/// </summary>
		[XmlAttribute("TagEscapeString")]
		[Browsable(true)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.TagEscapeString", "Specifies the string that can be used to escape TagOpenParen and TagCloseParen. To include a TagEscapeString string itself in a text, duplicate it.")]
		public string TagEscapeString
		{
			get
			{
				return _tagEscapeString;
			}
			set
			{
				if (value == null || value.Length == 0)
					throw new Exception(Strings.C1PrintDocument.Errors.TagEscapeString);
				_tagEscapeString = value;
			}
		}
		#endregion
	}
}
