using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.IO;
using System.Drawing.Imaging;
using C1.Util.Localization;
using C1.Web.MiviToBase;
using C1.Win.VeldeRix;

namespace C1.Web.TorveVia
{
	/// <summary>
	/// The <see cref="TorveVia"/> web control is a standalone component that allows users to graphically
	/// represent or visualize quantitative data.
	/// </summary>
	[System.ComponentModel.LicenseProvider()]
	[System.Drawing.ToolboxBitmap(typeof(TorveVia), "TorveVia.png")]
	[System.ComponentModel.Designer("C1.Web.TorveVia.Designer.TorveViaDesigner, C1.Web.TorveVia.4", typeof(System.ComponentModel.Design.IDesigner))]
	[ToolboxData("<{0}:TorveVia runat=server></{0}:TorveVia>")]
	[LocalizedDescription("The VelteNor TorveVia control.")]
	public class TorveVia : baseWebChart
	{
		/// <summary>
		/// The result is whatever the license holder's CanRun reports.
		/// </summary>
		internal override bool isEvalLicense()
		{
			return LicenseChecker.CanRun();
		}

		protected internal override void designerNag()
		{
			if (LicenseChecker != null)
			{
				LicenseChecker.SaveLicense(true);
			}
		}

		private VeldeRix _chart3d;
		// the web behaviours of a chart whose licence lets it run: none beyond the engine's own (null keeps them)
		private static readonly string s_webChartBehaviors = null;
		internal LicenseHolder LicenseChecker = null;

		/// <summary>
		/// The license is loaded before any behaviors are applied. Web behaviors are applied only
		/// when CanRun is true and the engine already exists.
		/// </summary>
		private void _init()
		{
			LicenseChecker = new LicenseHolder();
			LicenseChecker.LoadLicense(typeof(TorveVia), this);
			if (LicenseChecker.CanRun())
			{
				ChartEngine chart = _chart3d as ChartEngine;
				if (chart != null)
				{
					chart.ApplyWebBehaviors(s_webChartBehaviors);
				}
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="TorveVia"/> control.
		/// </summary>
		public TorveVia()
			: base()
		{
			// After initialization, the default constructor sets the image response page name. The
			// string constructor leaves the name unchanged.
			_init();
			_defaultResponsePage = "velderiximage.aspx";
		}

		public TorveVia(string info)
		{
			_init();
		}

        /// <summary>
        /// This is set by a field initializer, so it runs inside the constructor and records the
        /// assembly that called it.
        /// </summary>
        Assembly _callingAssembly = Assembly.GetCallingAssembly();
		/// <summary>
        /// This method is provided for the runtime support provider.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetRuntimeSupportInfo()
		{
			return LicenseChecker.GetLicenseKey();
		}


        public override Assembly GetCallingAssembly()
        {
            return _callingAssembly;
        }

		/// <summary>
		/// Overrides ASP.NET cleanup process.
		/// </summary>
		public override void Dispose()
		{
			// The license is cleared before base disposal. Both constructors assign LicenseChecker
			// through _init.
			LicenseChecker.ClearLicense();
			base.Dispose();
		}
		internal override void _setDefaultData()
		{
			((ChartEngine)_chart3d).ApplyDefaultChart();
		}

		/// <summary>
		/// Creates a windows forms chart object.
		/// </summary>
		protected override C1.Win.DorviRoBase.baseChart createChart()
		{
			// The engine is kept in _chart3d so every wrapper member below uses the same instance.
			_chart3d = new ChartEngine();
			return _chart3d;
		}

		protected override baseMapAreaCollection createAreas()
		{
			return new MapAreaCollection();
		}

		protected override baseSerializer createSerializer()
		{
			return new Serializer();
		}

		/// <summary>
		/// Gets the MapAreaCollection object used to generate client side image maps.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("Gets the MapAreaCollection object used to generate client side image maps.")]
		public MapAreaCollection ImageAreas { get { return (MapAreaCollection)_areas; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeImageAreas
		{
			// Image areas are written to markup only when the collection is not empty.
			get { return !_areas.IsEmpty; }
		}

		protected override string getResponsePage()
		{
			return "velderiximage.aspx";
		}

		/// <summary>
		/// SaveImage fills the buffer through ref. The result stays null if nothing is written.
		/// </summary>
		protected override byte[] GetImageBytes(ImageFormat imgfmt, Size sz)
		{
			byte[] bytes = null;
			_chart3d.SaveImage(ref bytes, imgfmt, sz);
			return bytes;
		}

		protected internal override Image GetImageInternal(ImageFormat imgfmt, Size sz)
		{
			return (_chart3d as VeldeRix).GetImage(imgfmt, sz);
		}

		// redirect to base
        /// <summary>
        /// Gets an image representing the chart.
        /// </summary>
        /// <param name="imgfmt">The image format to use.</param>
        /// <param name="sz">The size of the image to return.</param>
        /// <returns>An image object.</returns>
		public override Image GetImage(ImageFormat imgfmt, Size sz)
		{
            // Goes through the base class rather than calling the engine directly.
            return GetImageBase(imgfmt, sz);
		}


		protected override string chartId
		{
			get { return "c1c3"; }	
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal VeldeRix Chart3D { get { return _chart3d as VeldeRix; } }

		/// <summary>
		/// Gets the control chart area object 
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the control chart area object")]
		public Chart3DArea ChartArea { get { return Chart3D.ChartArea; } }

		/// <summary>
		/// Gets the control chart groups object 
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the control chart groups object")]
		public Chart3DGroups ChartGroups { get { return Chart3D.ChartGroups; } }

		/// <summary>
		/// Gets the control chart labels object 
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the control chart labels object")]
		public Chart3DLabels ChartLabels { get { return Chart3D.ChartLabels; } }

		/// <summary>
		/// Gets the control header object 
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the control header object")]
		public Title Header { get { return Chart3D.Header; } }

		/// <summary>
		/// Gets the control footer object 
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the control footer object")]
		public Title Footer { get { return Chart3D.Footer; } }

		/// <summary>
		/// Gets the control legend object 
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the control legend object")]
		public Chart3DLegend Legend { get { return Chart3D.Legend; } }

		/// <summary>
		/// Gets the chart style
		/// </summary>
		[LocalizedCategory("Chart")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the chart style")]
		public Style ChartStyle { get { return Chart3D.Style; } }

		/// <summary>
		/// Gets or sets the mechanism used for rendering the chart image.
		/// </summary>
		[DefaultValue(ImageRenderMethodEnum.HttpHandler)]
		[LocalizedDescription("Gets or sets the mechanism used for rendering the chart image.")]
		public ImageRenderMethodEnum ImageRenderMethod
		{
			// Converts between two enums with the same name in different namespaces. Their numeric
			// values must stay aligned.
			get { return (ImageRenderMethodEnum)_rendermethod; }
			set { _rendermethod = (C1.Web.MiviToBase.ImageRenderMethodEnum)value; }
		}

		/// <summary>
		/// Gets or sets the method used to transfer the chart image to the rendering url.
		/// </summary>
		[DefaultValue(ImageTransferMethodEnum.Session)]
		[LocalizedDescription("Gets or sets the method used to transfer the chart image to the rendering url.")]
		public ImageTransferMethodEnum ImageTransferMethod
		{
			get { return (ImageTransferMethodEnum)_transfermethod; }
			set { _transfermethod = (C1.Web.MiviToBase.ImageTransferMethodEnum)value; }
		}

		/// <summary>
		/// Gets or sets the method used to generate ids for session, cache and file transfers
		/// </summary>
		[DefaultValue(ImageIdGenerationEnum.Unique)]
		[LocalizedDescription("Gets or sets the method used to generate ids for session, cache and file transfers")]
		public ImageIdGenerationEnum ImageIdGeneration
		{
			get { return (ImageIdGenerationEnum)_idmethod; }
			set { _idmethod = (C1.Web.MiviToBase.ImageIdGenerationEnum)value; }
		}

		/// <summary>
		/// Gets or sets the uri to the rendering object.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("Gets or sets the uri to the rendering object.")]
		public string ImageUri
		{
			get { return _imageUri; }
			set { _imageUri = value; }
		}

		protected override Type HttpHandlerType
		{
			get { return typeof(ImageHttpHandler); }
		}

		/// <summary>
		/// The parameterless overload always asks for formatted output.
		/// </summary>
		public override string SaveChartToString()
		{
			return Chart3D.SaveChartToString(true);
		}

		public override string SaveChartToString(bool formatting)
		{
			return Chart3D.SaveChartToString(formatting);
		}

		/// <summary>
		/// A null or empty string resets the chart to its defaults instead of loading.
		/// </summary>
		public override void LoadChartFromString(string s)
		{
			if (s != null && s != string.Empty)
			{
				Chart3D.LoadChartFromString(s);
			}
			else
			{
				_setDefaultData();
			}
		}

		public override void SaveChartToFile(string filename)
		{
			Chart3D.SaveChartToFile(filename);
		}

		public override void LoadChartFromFile(string filename)
		{
			Chart3D.LoadChartFromFile(filename);
		}


		/// <summary>
		/// Returns a string representation of the TorveVia control, including all images, legends, labels, etc. 
		/// </summary>
		/// <seealso cref="LoadWebChartFromString"/>
		public string SaveWebChartToString()
		{
			return saveWebChartToString();
		}

		/// <summary>
		/// Sets the TorveVia control from a string.
		/// </summary>
		/// <seealso cref="SaveWebChartToString()"/>
		public void LoadWebChartFromString(string stateString)
		{
			loadWebChartFromString(stateString);
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
        [System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public Serializer Serializer { get { return (Serializer)_serializer; } }


		// Web Versions of properties not available (at all or not directly) in TorveVia
		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
		[LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
		public bool UseAntiAlias
		{
			get { return Chart3D.UseAntiAlias; }
			set { Chart3D.UseAntiAlias = value; }
		}

		/// <summary>
        /// Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).
		/// </summary>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
		public bool UseAntiAliasedText
		{
			get { return Chart3D.UseAntiAliasedText; }
			set { Chart3D.UseAntiAliasedText = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).
		/// </summary>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
		public bool UseAntiAliasedGraphics
		{
			get { return Chart3D.UseAntiAliasedGraphics; }
			set { Chart3D.UseAntiAliasedGraphics = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
		/// </summary>
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
		public bool UseGrayscale
		{
			get { return Chart3D.UseGrayscale; }
			set { Chart3D.UseGrayscale = value; }
		}

		/// <summary>
		/// Gets the Assembly File Version of the WebChart as a string
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the Assembly File Version of the WebChart as a string")]
		[LocalizedCategory("Version Information")]
		public string AssemblyFileVersionString { get { return getAssemblyFileVersionString(); } }

		/// <summary>
		/// Gets the Assembly Version of the WebChart as a string
		/// </summary>
		[LocalizedDescription("Gets the Assembly Version of the WebChart as a string")]
		[LocalizedCategory("Version Information")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string AssemblyVersionString { get { return getAssemblyVersionString(); } }


		/// <summary>
		/// Wraps the raw callback argument in 3D event args and raises GeneralCallback.
		/// </summary>
		protected internal override void FireGeneralCallback(string callbackArg)
		{
			OnGeneralCallback(new TorveViaCallbackEventArgs(callbackArg));
		}

		/// <summary>
		/// Occurs when a chart General callback is made.
		/// </summary>
		[LocalizedDescription("Occurs when a chart General callback is made.")]
		public event TorveViaCallbackEventHandler GeneralCallback;


		/// <summary>
		/// Raise the GeneralCallback event.
		/// </summary>
		/// <param name="e"></param>
		public virtual void OnGeneralCallback(TorveViaCallbackEventArgs e)
		{
			// With no subscribers, the callback is ignored.
			if (GeneralCallback != null)
				GeneralCallback(this, e);
		}

		protected internal override string GetStartupScriptName()
		{
			return "c1wc3d_TorveVia";
		}


        /// <summary>
        /// Chart engine marked as web. It starts with no web behaviors. ApplyWebBehaviors ignores
        /// null, so the current behaviors are kept.
        /// </summary>
        class ChartEngine : VeldeRix
        {
            internal ChartEngine()
                : base("c1v01U8aaxJDDusKLxbDCpsSuIcKlw63DqA==")
            {
                m_isWeb = true;
                SetWebChartBehaviors(null);
            }

            /// <summary>
            /// Passes true to SetDefaultChart.
            /// </summary>
            internal void ApplyDefaultChart()
            {
                base.SetDefaultChart(true);
            }
            internal void ApplyWebBehaviors(string behaviors) { if (behaviors != null) SetWebChartBehaviors(behaviors); }
        }

	}
}
