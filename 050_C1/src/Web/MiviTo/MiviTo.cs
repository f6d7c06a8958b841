using System;
using System.Configuration;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Win.DorviRo;
using C1.Web.MiviToBase;
using C1.Win.DorviRoBase;

namespace C1.Web.MiviTo
{
	/// <summary>
	/// Adds an ASP.NET server control that displays professional quality charts.
	/// </summary>
    [ToolboxData("<{0}:MiviTo runat=server></{0}:MiviTo>")]
    [ToolboxBitmap(typeof(MiviTo), "MiviTo.png")]
    [System.ComponentModel.Designer("C1.Web.MiviTo.Designer.MiviToDesigner, C1.Web.MiviTo.4", typeof(IDesigner))] // by name: the designer is left out of the build
    [C1Description("The VelteNor MiviTo control.")]
    [LicenseProviderAttribute()]
	public class MiviTo : baseWebChart
	{
		#region ** fields

		private DorviRo _chart2d;
		private object _dataSource;
		#endregion

        #region ** licensing
        internal override bool isEvalLicense() { return m_license.IsEval; }
        internal baseLicenseHandler m_license;

        /// <summary>
        /// Called from the design-time surface to nag evaluation versions used to support design-time.
        /// </summary>
        protected internal override void designerNag()
        { if (m_license != null) m_license.nag(true); }
        #endregion
        #region ** initialization
        private void initMiviTo()
        {
            m_license = new baseLicenseHandler();
            m_license.CheckLicense(typeof(MiviTo), this);

            // The evaluation message is passed to the wrapper only for evaluation licenses.
            // createChart must already have run in the base constructor for _chart2d to be set
            // here.
            if (m_license.IsEval)
            {
                ChartWrapper cw = _chart2d as ChartWrapper;

                if (cw != null)
                    cw.EvalMessage = _evalMsg;
            }
        }
        #endregion
        /// <summary>
        /// Captured at field initialization, so it records the assembly that called into this type
        /// when the control was constructed.
        /// </summary>
        System.Reflection.Assembly m_callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
        /// <summary>
		/// Initializes a new instance of the MiviTo class.
		/// </summary>
        public MiviTo()
            : base()
        { 
            initMiviTo();

            // The default response page is set only by the parameterless constructor.
            _defaultResponsePage = "dorviroimage.aspx";
        }
        public MiviTo(string info)
            : base()
            { 
                initMiviTo(); 
            }

        #region ** overrides
        /// <summary>
        /// Prevents users from getting run-time support information programmatically.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GetRuntimeSupportInfo()
        {
            return m_license.GetRunTimeSupportInfo();
        }

        public override System.Reflection.Assembly GetCallingAssembly()
        { return m_callingAssembly; }

        public override void Dispose()
        {
            m_license.Dispose();
            base.Dispose();
        }

        internal override void _setDefaultData()
        { ((ChartWrapper)_chart2d).setDefaultDesignData(); }

        // for design time
        internal void _addSampleData()
        { ((ChartWrapper)_chart2d).addSampleDesignData(); }


        /// <summary>
        /// Create necessary DorviRo
        /// </summary>
        protected override baseChart createChart()
        {
            // The wrapper is kept in _chart2d so that members of this class can reach the
            // ChartWrapper-specific methods by casting.
            _chart2d = new ChartWrapper(this);
            return _chart2d;
        }

        /// <summary>
        /// Create the ChartAreas collection which contains the collection of chartAreas for the chart rendering.
        /// </summary>
        protected override baseMapAreaCollection createAreas() { return new MapAreaCollection(); }


        /// <summary>
        /// Create the serializer object for serializing Web Properties
        /// </summary>
        protected override baseSerializer createSerializer() { return new Serializer(); }


		/// <summary>
		/// Overridden.  calls DataBind().
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// The base pre-render runs first; automatic binding happens after it.
			base.OnPreRender (e);

			// In the designer, DataBind is never called automatically.
			bool blocked = this.DesignMode;
			if(!blocked)
			{
				// The app setting "MiviTo.NoAutobind" set to "true" disables automatic binding
				// on every request. A missing key converts to false, so binding stays on.
				blocked = System.Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get("MiviTo.NoAutobind"));
				// The "MiviTo.NoAutobindOnPostBack" setting is consulted only on postbacks,
				// and only when autobinding has not already been turned off globally.
				if ((!blocked) && this.Page.IsPostBack )
				{
					blocked = System.Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get("MiviTo.NoAutobindOnPostBack"));
				}
				if (!blocked)
				{
					DataBind();
				}
			}
		}
		#endregion

		#region ** areas

		/// <summary>
		/// Gets the MapArea collection object used to generate client side image map.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
        [C1Description("Gets the MapAreaCollection object used to generate client side image maps.")]
		public MapAreaCollection ImageAreas { get { return (MapAreaCollection)_areas; } }

        /// <summary>
        /// Indicate whether map area should serailize to web page.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShouldSerializeImageAreas { get { return !_areas.IsEmpty; } }
        #endregion

		#region ** property methods
		
		/// <summary>
		/// Get the response page. (Override).
		/// </summary>
		protected override string getResponsePage() { return "dorviroimage.aspx"; }


		/// <summary>
		/// Gets an image based on a specific format and size containing the current rendering of the chart objects.
		/// </summary>
        /// <param name="imgfmt">The image format to be used in creating the image.</param>
		/// <param name="sz">The size of the destination image.</param>
		protected override byte[] GetImageBytes(ImageFormat imgfmt, Size sz)
		{
			byte[] res = null;
			_chart2d.SaveImage(ref res, imgfmt, sz);
			return res;
		}


        /// <summary>
        /// Gets an internal image containing the current rendering of the chart objects.  
        /// </summary>
		protected internal override System.Drawing.Image GetImageInternal(ImageFormat imgfmt, Size sz)
		{
			return _chart2d.GetImage(imgfmt, sz);
		}


        /// <summary>
        /// Gets an image based on a specific format and size containing the current rendering of the chart objects.
        /// </summary>
		public override System.Drawing.Image GetImage(ImageFormat imgfmt, Size sz)
		{
			return base.GetImageBase(imgfmt, sz);
		}


		/// <summary>
        /// Gets a value inherited from baseWebChart.
		/// </summary>
		protected override string chartId
		{
            get { return "c1c"; }
		}
		#endregion

		#region ** chart2d properties

        /// <summary>
        /// Gets the <see cref="C1.Win.DorviRo.DorviRo"/> object of the <see cref="MiviTo"/> control.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal DorviRo Chart2D
        { get { return _chart2d; } }


		/// <summary>
		/// Gets a DorviRo.ChartArea object.
		/// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the ChartArea object.")]
        [C1Category("Chart")]
        public Area ChartArea
        { get { return _chart2d.ChartArea; } }

        /// <summary>
        /// Gets the <see cref="C1.Win.DorviRo.ChartGroups"/> object collection.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance")]
        [C1Category("Chart")]
        public ChartGroups ChartGroups
        { get { return _chart2d.ChartGroups; } }

        /// <summary>
        /// Gets the <see cref="C1.Win.DorviRo.ChartLabels"/> object for display flat text objects in charts.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the ChartLabels object")]
        [C1Category("Chart")]
        public ChartLabels ChartLabels
        { get { return _chart2d.ChartLabels; } }


		/// <summary>
		/// Gets a DorviRo.Title object.
		/// </summary>
        [TypeConverter(typeof(WebChartExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the chart header")]
        [C1Category("Chart")]
        public Title Header
        { get { return _chart2d.Header; } }


		/// <summary>
		/// Gets a DorviRo.Title object.
		/// </summary>
        [TypeConverter(typeof(WebChartExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the chart footer")]
        [C1Category("Chart")]
        public Title Footer
        { get { return _chart2d.Footer; } }


		/// <summary>
		/// Gets a DorviRo.Legend object.
		/// </summary>
        [TypeConverter(typeof(WebChartExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the chart legend")]
        [C1Category("Chart")]
        public Legend Legend
        { get { return _chart2d.Legend; } }

		/// <summary>
		/// Gets a DorviRo.Style object.
		/// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the chart style")]
        [C1Category("Chart")]
        public C1.Win.DorviRo.Style ChartStyle
        { get { return _chart2d.Style; } }

		/// <summary>
		/// Gets or sets the image rendering method for this MiviTo control.
		/// </summary>
        [C1Description("Gets or sets the mechanism used for rendering the chart image.")]
        [DefaultValue(ImageRenderMethodEnum.HttpHandler)]
        public ImageRenderMethodEnum ImageRenderMethod
		{
			get { return (ImageRenderMethodEnum)_rendermethod;}
            set { _rendermethod = (C1.Web.MiviToBase.ImageRenderMethodEnum)value; }
		}


		/// <summary>
		/// Gets or sets the image transfer method for this MiviTo control.
		/// </summary>
        [C1Description("Gets or sets the method used to transfer the chart image to the rendering url.")]
        [DefaultValue(ImageTransferMethodEnum.Session)]
        public ImageTransferMethodEnum ImageTransferMethod
		{
            get { return (ImageTransferMethodEnum)_transfermethod; }
            set { _transfermethod = (C1.Web.MiviToBase.ImageTransferMethodEnum)value; }
		}

		/// <summary>
		/// Gets or sets the id generation methodology for this MiviTo control.
		/// </summary>
        [C1Description("Gets or sets the method used to generate ids for session, cache and file transfers")]
        [DefaultValue(ImageIdGenerationEnum.Unique)]
        public ImageIdGenerationEnum ImageIdGeneration
        {
            get { return (ImageIdGenerationEnum)_idmethod; }
            set { _idmethod = (C1.Web.MiviToBase.ImageIdGenerationEnum)value; }
        }

		/// <summary>
		/// Gets or sets the image rendering uri for this MiviTo control.
		/// If set to an empty string, this control uses the default rendering uri.
		/// </summary>
        [C1Description("Gets or sets the uri to the rendering object.")]
        [DefaultValue("")]
        public string ImageUri
		{
			get{ return _imageUri;}
			set{ _imageUri = value;}
		}

        protected override Type HttpHandlerType
		{
			get { return typeof(ImageHttpHandler); }
		}
		#endregion

		#region ** data serialization and deserialization

        /// <summary>
        /// Writes chart data to a string.
        /// </summary>
        public override string SaveChartToString()
        {
            return _chart2d.SaveChartToString(true);
        }

        /// <summary>
        /// Writes chart data to a string.
        /// </summary>
        public override string SaveChartToString(bool formatting)
        {
            return _chart2d.SaveChartToString(formatting);
        }

		/// <summary>
		/// Writes chart data to a string including serialized images.
		/// </summary>
		public string SaveChartAndImagesToString(bool formatting)
		{
            return _chart2d.SaveChartAndImagesToString(formatting);
		}


        /// <summary>
        /// Reads chart data from a specified string.
        /// </summary>
        public override void LoadChartFromString(string s)
        {
            // A null or empty string does not clear to an empty chart; it restores the default
            // design data.
            if (s != null && s != String.Empty)
                _chart2d.LoadChartFromString(s);
            else
                _setDefaultData();
        }


		/// <summary>
		/// Reads chart data and images from a specified string.
		/// </summary>
		public void LoadChartAndImagesFromString(string s)
		{
			// Same rule as LoadChartFromString: null or empty input restores the default design
			// data.
			if (s != null && s != String.Empty)
				_chart2d.LoadChartAndImagesFromString(s);
			else
				_setDefaultData();
        }


        /// <summary>
        /// Writes chart data to a file.
        /// </summary>
        public override void SaveChartToFile(string filename)
        {
            _chart2d.SaveChartToFile(filename);
        }


		/// <summary>
		/// Writes chart data and images to a file.
		/// </summary>
		public void SaveChartAndImagesToFile(string filename)
		{
            _chart2d.SaveChartAndImagesToFile(filename);
		}


        /// <summary>
        /// Reads chart data from a specified file.
        /// </summary>
        public override void LoadChartFromFile(string filename)
        {
            _chart2d.LoadChartFromFile(filename);
        }


		/// <summary>
		/// Reads chart data and images from a specified file.
		/// </summary>
		public void LoadChartAndImagesFromFile(string filename)
		{
            _chart2d.LoadChartAndImagesFromFile(filename);
		}


        /// <summary>
        /// Writes web chart settings to a string.
        /// </summary>
        public new string SaveWebChartToString()
        {
            return base.saveWebChartToString();
        }


        /// <summary>
        /// Reads web chart settings from a specified string.
        /// </summary>
        public new void LoadWebChartFromString(string stateString)
        {
            base.loadWebChartFromString(stateString);
        }
        #endregion

        #region ** serializer

        /// <summary>
        /// Gets the Serializer object which is used to serialize chart data into an ASP.NET web page.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Serializer Serializer { get { return (Serializer)_serializer; } }
        #endregion

		#region ** chart2d chart rendering

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
        [Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
		public bool UseAntiAlias
		{
            get { return _chart2d.UseAntiAlias; }
            set { _chart2d.UseAntiAlias = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool UseAntiAliasedText
        {
            get { return _chart2d.UseAntiAliasedText; }
            set { _chart2d.UseAntiAliasedText = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool UseAntiAliasedGraphics
        {
            get { return _chart2d.UseAntiAliasedGraphics; }
            set { _chart2d.UseAntiAliasedGraphics = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool UseGrayscale
        {
            get { return _chart2d.UseGrayscale; }
            set { _chart2d.UseGrayscale = value; }
        }

        /// <summary>
        /// Gets or sets a value specifying theme based automatic color generation.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Gets or sets a value specifying theme based automatic color generation.")]
        [DefaultValue(ColorGeneration.Custom)]
        [Editor(typeof(ColorGenerationEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorGeneration ColorGeneration
        {
            get
            {
                return _chart2d.ColorGeneration;
            }

            set
            {
                _chart2d.ColorGeneration = value;
            }
        }


		#endregion

		#region ** ImageWebControl properties

		/// <summary>
		/// Gets or sets the alternate text displayed in the control when the image is unavailable.
		/// Browsers that support the ToolTips feature display this text as a ToolTip.
		/// </summary>
        [C1Description("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.")]
		[DefaultValue("")]
		public override string AlternateText
		{
			get { return base.AlternateText;}
			set { base.AlternateText = value;}
		}


		/// <summary>
		/// Gets or sets the location to a detailed description for the image.
		/// </summary>
        [C1Description("Gets or sets the location to a detailed description for the image.")]
        [DefaultValue("")]
		public override string DescriptionUrl
		{
			get { return base.DescriptionUrl; }
			set { base.DescriptionUrl = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control generates an alternate
		/// text attribute for an empty string value.
		/// </summary>
        [C1Description("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.")]
		[DefaultValue(false)]
		public override bool GenerateEmptyAlternateText
		{
			get { return base.GenerateEmptyAlternateText; }
			set { base.GenerateEmptyAlternateText = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of the control in relation to other elements on the Web page.
		/// </summary>
        [C1Description("Gets or sets the alignment of the control in relation to other elements on the Web page.")]
        [DefaultValue(ImageAlign.NotSet)]
        public override ImageAlign ImageAlign
		{
			get { return base.ImageAlign; }
			set { base.ImageAlign = value; }
		}

		#endregion

		#region ** Web Events
        /// <summary>
        /// Gets start up script name.
        /// </summary>
        /// <remarks>c1wc_MiviTo</remarks>
		protected internal override string GetStartupScriptName()
		{
			return "c1wc_MiviTo";
		}

        /// <summary>
        /// Raises callback from client side.
        /// </summary>
        protected internal override void OnCallbackRaised(string[] CallbackArgs)
        {
            // Callback arguments are expected as [0] = "x,y" and [1] = kind. Only the "scrollbar"
            // kind is handled here; every other kind goes to the base class.
            if (CallbackArgs[1] == "scrollbar")
            {
                string[] xy = CallbackArgs[0].Split(',');

                int x;
                // A missing or non-numeric coordinate falls back to 0. For example, "15" yields x
                // = 15, y = 0, and "a,b" yields 0,0.
                if (xy == null || xy.Length < 1 || !int.TryParse(xy[0], out x))
                    x = 0;

                int y;
                if (xy == null || xy.Length < 2 || !int.TryParse(xy[1], out y))
                    y = 0;

                // The result is ignored for callbacks; a scrollbar callback is never forwarded to
                // the base class.
                OnAxisScrollbarClick(x, y);
            }
            else
            {
                base.OnCallbackRaised(CallbackArgs);
            }
        }

        /// <summary>
        /// Raises postback from client side.
        /// </summary>
        protected internal override void OnPostbackRaised(string arg, int x, int y)
        {
            // A click consumed by an axis scroll bar is not passed on to the base postback
            // handling.
            if (OnAxisScrollbarClick(x, y))
            {
                return;
            }
            base.OnPostbackRaised(arg, x, y);
        }

        /// <summary>
        /// Raised when mouse click over axis scroll bars.
        /// </summary>
        protected virtual bool OnAxisScrollbarClick(int x, int y)
        {
            bool handled = false;
            // Calculated layout must be refreshed before hit testing. Otherwise
            // ChartRegionFromCoord and the scroll bar rectangles may reflect a stale layout.
            updateCalculatedParameters();

            ChartRegionEnum chartRegion = ChartRegionFromCoord(x, y);
            Axis axis = null;
            switch (chartRegion)
            {
                case ChartRegionEnum.XAxis:
                    axis = ChartArea.AxisX;
                    break;
                case ChartRegionEnum.YAxis:
                    axis = ChartArea.AxisY;
                    break;
                case ChartRegionEnum.Y2Axis:
                    axis = ChartArea.AxisY2;
                    break;
            }
            // Only visible axes with a visible scroll bar react. Clicks in other regions fall
            // through as unhandled.
            if (axis != null && axis.Visible && axis.ScrollBar.Visible)
            {
                AxisScrollBar scroll = axis.ScrollBar;
                C1.Win.DorviRoBase.IRectangleMapProvider mapProvider = scroll as C1.Win.DorviRoBase.IRectangleMapProvider;
                // Without rectangle maps there is nothing to test the click against, so the click
                // is reported as unhandled.
                if (mapProvider == null)
                {
                    Debug.Assert(false, "Scroll bar dows not implement IRectangleMapProvider, correct scroll map can not be calculated");
                    return handled;
                }
                // The order of this array must match the rectangle indices 0..3 returned by the
                // map provider's GetRect: small decrement, small increment, large decrement, large
                // increment.
                ScrollEventType[] types = new ScrollEventType[4] { ScrollEventType.SmallDecrement, ScrollEventType.SmallIncrement, ScrollEventType.LargeDecrement, ScrollEventType.LargeIncrement };
                // Only the first rectangle that contains the point is acted on. A click outside
                // all four rectangles leaves handled false.
                for (int i = 0; i < 4; i++)
                {
                    if (mapProvider.GetRect(i).Contains(x, y))
                    {
                        // When the axis is reversed, i ^ 1 swaps each decrement/increment pair
                        // (0↔1, 2↔3), so a click on the visually "lower" arrow still scrolls
                        // toward lower values. For example, i = 2 (LargeDecrement) becomes 3
                        // (LargeIncrement).
                        int scr = axis.Reversed ? (i ^ 1) : i;
                        scroll.Scroll(types[scr]);
                        handled = true;
                        break;
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Raise event to subscribers of FireGeneralCallback.  This occurs after the client side
        /// has initiated a 'general' callback.  General callbacks are specific to the current application, and generic.
        /// </summary>
        protected internal override void FireGeneralCallback(string callbackArg)
        {
            this.OnGeneralCallback(new MiviToCallbackEventArgs(callbackArg));
        }

		/// <summary>
        /// Occurs when the chart generates a 'GeneralCallback' callback event
        /// </summary>
        [C1Description("Occurs when a chart General callback is made.")]
        public event MiviToCallbackEventHandler GeneralCallback;

		/// <summary>
        /// Raises the GeneralCallback event.
		/// </summary>
        public virtual void OnGeneralCallback(MiviToCallbackEventArgs e)
		{
			// Raised only when at least one handler is subscribed.
			if (GeneralCallback != null)
                GeneralCallback(this, e);
		}

        /// <summary>
        /// Gets the Assembly File Version.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the Assembly File Version of the WebChart as a string")]
        [C1Category("Version Information")]
        public string AssemblyFileVersionString
        {
            get { return getAssemblyFileVersionString(); }
        }
        /// <summary>
        /// Gets the Assembly Version.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the Assembly Version of the WebChart as a string")]
        [C1Category("Version Information")]
        public string AssemblyVersionString
        {
            get { return getAssemblyVersionString(); }
        }
        #endregion

        #region Web Events

        /// <summary>
        /// Occurs when data series is drawing.
        /// </summary>
        [C1Description("Occurs when data series is drawing.")]
        [C1Category("Appearance")]
        public event C1.Win.DorviRo.DrawDataSeriesEventHandler DrawDataSeries
        {
            // Handlers are forwarded to the inner chart. If the chart does not exist yet, they are
            // silently dropped.
            add
            {
                if (_chart2d != null)
                    _chart2d.DrawDataSeries += value;
            }
            remove
            {
                if (_chart2d != null)
                    _chart2d.DrawDataSeries -= value;
            }
        }
        /// <summary>
        /// Occurs when legend entry is drawing.
        /// </summary>
        [C1Description("Occurs when legend entry is drawing.")]
        [C1Category("Appearance")]
        public event C1.Win.DorviRo.DrawLegendEntryEventHandler DrawLegendEntry
        {
            add
            {
                if (_chart2d != null)
                    _chart2d.DrawLegendEntry += value;
            }
            remove
            {
                if (_chart2d != null)
                    _chart2d.DrawLegendEntry -= value;
            }
        }

        /// <summary>
        /// Occurs when the plot area is drawing.
        /// </summary>
        [C1Description("Occurs when plot area is drawing.")]
        [C1Category("Appearance")]
        public event PaintEventHandler PaintPlotArea
        {
            add
            {
                if (_chart2d != null)
                    _chart2d.PaintPlotArea += value;
            }
            remove
            {
                if (_chart2d != null)
                    _chart2d.PaintPlotArea -= value;
            }
        }
		#endregion

        #region data bind

        protected override IDataSource GetDataSource() {
            // With DataSourceID set, the lookup walks outward through the naming containers until
            // a control with that ID is found. Errors from FindControl at one level are ignored,
            // and the search continues.
            if( IsBoundUsingDataSourceID ) {
                System.Web.UI.Control control1 = this.NamingContainer;
                System.Web.UI.Control control2 = null;
                while(control1 != null) {
                    try {
                        control2 = control1.FindControl(this.DataSourceID);
                    } catch { }
                    if (control2 != null) {
                        break;
                    }
                    control1 = control1.NamingContainer;
                }
                // At design time a missing or wrong-typed data source control yields null instead
                // of throwing, so the designer can still render.
                if (control2 == null) {
                    if (_isDesign)
                        return null;
                    throw new HttpException(String.Format("A control with ID '{0}' could not be found.", this.DataSourceID));
                }
                if (!(control2 is IDataSource)) {
                    if (_isDesign)
                        return null;
                    throw new HttpException(String.Format("The control with ID '{0}' is not a control of type IDataSource.", this.DataSourceID));
                }
                return (IDataSource)control2;
            }
            return base.GetDataSource();
        }

        protected override void PerformSelect()
        {
            // Selection is not delegated to the data source. Only the binding events and state are
            // raised here, and series are filled in DataBind.
            this.OnDataBinding(EventArgs.Empty);
            this.RequiresDataBinding = false;
            this.MarkAsDataBound();
            this.OnDataBound(EventArgs.Empty);
        }

        [C1Category("Data"), DefaultValue((string)null), RefreshProperties(RefreshProperties.Repaint)
        , TypeConverter("System.Web.UI.Design.DataSourceConverter,System.Design")]
        [C1Description("Gets or sets the data source that is bound to the chart.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public object DataSource
        {
            get
            {
                // An explicitly assigned DataSource takes precedence over the DataSourceID lookup.
                if (_dataSource != null)
                    return _dataSource;
                else
                    return this.GetDataSource();
            }
            set
            {
                this._dataSource = value;
            }
        }

        public override void DataBind()
        {
            // Base binding runs first, so data-binding expressions on the control are evaluated
            // before series arrays are filled.
            base.DataBind();

            // A data source that is neither IListSource nor IEnumerable, including null, leaves
            // the series data untouched.
            if (!this.IsDataSourceValid())
                return;

            Axis axisX = _chart2d.ChartArea.AxisX;
            Axis axisY = _chart2d.ChartArea.AxisY;
            // ds0 caches the resolved default data source (no data member) across all series and
            // arrays of one DataBind call, so it is resolved only once.
            IEnumerable ds0 = null;

            // Group 0 binds its Y values against AxisY. Every later group binds against AxisY2, so
            // category labels for those groups go onto the Y2 axis.
            for (int gr = 0; gr < _chart2d.ChartGroups.Count; gr++)
            {
                ChartGroup cg = _chart2d.ChartGroups[gr];

                if (gr > 0)
                    axisY = _chart2d.ChartArea.AxisY2;

                foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
                {
                    // X is always bound against AxisX, whatever the group.
                    BindSeriesArray(cds.X, axisX, ref ds0);
                    BindSeriesArray(cds.Y, axisY, ref ds0);
                    BindSeriesArray(cds.Y1, axisY, ref ds0);
                    BindSeriesArray(cds.Y2, axisY, ref ds0);
                    BindSeriesArray(cds.Y3, axisY, ref ds0);
                }
            }
        }

        private bool IsDataSourceValid()
        {
            object dataSource = this.DataSource;
            if ((dataSource is IListSource) || (dataSource is IEnumerable)) 
                return true; 
            return false;
        }

        ArrayList _arrayList;
        private void BindSeriesArray(ChartDataArray cda, Axis axis, ref IEnumerable ds0)
        {
            // Arrays with no DataField keep their existing values.
            if (cda.DataField == null||cda.DataField.Length == 0)
                return;

            Type type;
            System.Array array = this.GetArray(cda.DataField,cda.Hole, out type, ref ds0);
            if (array != null)
            {
                // Numeric or date columns are copied as doubles and keep their source property
                // type as DataType.
                if (array.GetType().GetElementType() == typeof(double))
                {
                    cda.CopyDataIn(array);
                    cda.DataType = type;
                }
                else if (array.Length > 0)
                {
                    // Labels from any earlier binding on this axis are discarded. X, Y, Y1, Y2 and
                    // Y3 share an axis, so the last string array bound onto that axis wins.
                    axis.ValueLabels.Clear();

                    double[] nums = new double[array.Length];
                    for (int i = 0; i < array.Length; i++)
                    {
                        string str = (string)array.GetValue(i);
                        // An empty string, which includes nulls and holes converted in GetArray,
                        // becomes NaN and gets no label.
                        if (str.Length == 0)
                            nums[i] = double.NaN;
                        else
                        {
                            axis.ValueLabels.Add(i, str);
                            nums[i] = i;							
                        }
                    }
                    cda.CopyDataIn(nums);
                    cda.DataType = typeof(int);
                    axis.AnnoMethod = AnnotationMethodEnum.ValueLabels;
                }
              
            }
        }

        private System.Array GetArray(string df, object hole, out Type dtype,ref IEnumerable ds0)
        {
            string dataMember = null;
            string property;
            dtype = typeof(Double);
            // A DataField of the form "member.property" selects a named data member. Any other
            // form, including one with more than one dot, is used whole as the property name
            // against the default source.
            string[] subs = df.Split('.');
            if (subs.Length == 2)
            {
                dataMember = subs[0];
                property = subs[1];
            }
            else
                property = df;

            IEnumerable ds = null;
            if (dataMember == null)
            {
                // The default source is resolved lazily and then reused through ds0 by the caller.
                if (ds0 == null)
                    ds0 = GetResolvedDataSource(null);
                ds = ds0;
            }
            else
                ds = GetResolvedDataSource(dataMember);


            System.Array array = null;
            if (ds != null)
            {
                if (this._arrayList == null)
                    this._arrayList = new ArrayList();
                // _arrayList is reused between calls as scratch storage and is cleared before each
                // column.
                this._arrayList.Clear();
                IEnumerator enumerator = ds.GetEnumerator();
                bool isNumerical = true;
                try
                {
                    while (enumerator.MoveNext())
                    {
                        object v = enumerator.Current;
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(v).Find(property, true);
                        object val = descriptor.GetValue(v);
                        // DBNull is replaced by the array's Hole value before conversion, so
                        // numeric columns carry the hole marker instead of failing.
                        bool isDBNull = val == DBNull.Value;
                        if (isDBNull)
                            val = hole;

                        // Once any row is found non-convertible, the column is treated as text for
                        // the remaining rows. The flag never returns to true.
                        if (isNumerical)
                            isNumerical = descriptor.Converter.CanConvertTo(typeof(double))||val is DateTime;


                        if (isNumerical)
                        {
                            // DataType reflects the property type of the last numeric row read.
                            dtype = descriptor.PropertyType;
                            double tv;
                            // Dates are stored as OLE Automation dates, that is, days since 30
                            // December 1899 as a double.
                            if (val is DateTime)
                                tv = ((DateTime)val).ToOADate();
                            else
                                tv = (double)descriptor.Converter.ConvertTo(val, typeof(double));
                            this._arrayList.Add(tv);
                        }
                        else
                        {
                            // In text columns, holes and nulls become empty strings, which
                            // BindSeriesArray turns into NaN.
                            if (isDBNull || val == hole)
                                val = string.Empty;
                            this._arrayList.Add(descriptor.Converter.ConvertToString(val));
                        }
                    }
                    // The element type of the result tells BindSeriesArray how to treat the
                    // column: double[] for numeric or date columns, string[] otherwise.
                    if (isNumerical)
                        array = System.Array.CreateInstance(typeof(double), this._arrayList.Count);
                    else
                        array = System.Array.CreateInstance(typeof(string), this._arrayList.Count);
                    this._arrayList.CopyTo(array);
                }
                catch
                {
                    throw new Exception(String.Format("The DataField {0} can not be bounded to dataset", df));
                }
                finally
                {
                    // The enumerator is disposed even when reading fails.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            return array;
        }

        private IEnumerable GetResolvedDataSource(string dataMember)
        {
            object dataSource = null;
            dataSource = this.DataSource;
            if (dataSource == null)
                return null;

            IListSource source = dataSource as IListSource;
            if (source != null)
            {
                IList list = source.GetList();
                // A list source without nested lists, such as a DataTable, is used directly, and
                // the data member is ignored.
                if (!source.ContainsListCollection)
                    return list;
                if ((list != null) && (list is ITypedList))
                {
                    // For list-of-lists sources, such as a DataSet, the member is found by name
                    // among the item properties. With no member given, the first list is used.
                    PropertyDescriptorCollection descriptors = ((ITypedList)list).GetItemProperties(new PropertyDescriptor[0]);
                    if ((descriptors != null) && (descriptors.Count != 0))
                    {
                        PropertyDescriptor descriptor = null;
                        if ((dataMember == null) || (dataMember.Length == 0))
                            descriptor = descriptors[0];
                        else
                            descriptor = descriptors.Find(dataMember, true);

                        if (descriptor != null)
                        {
                            // The nested list is read from the first item of the outer list.
                            object value = descriptor.GetValue(list[0]);
                            if ((value != null) && (value is IEnumerable))
                            {
                                return (IEnumerable)value;
                            }
                        }

                        // A data member that is named but not found, or that does not yield an
                        // enumerable, raises the same error as a source with no item properties.
                        throw new Exception("Missing DataMember");

                    }
                    throw new Exception("Missing DataMember");
                }
            }

            // Plain enumerables are returned as they are, whatever data member was asked for.
            if (dataSource is IEnumerable)
                return (IEnumerable)dataSource;

            return null;
        }
        #endregion

        internal void SetWebDesign(object designer)
        {
            ((ChartWrapper)_chart2d).SetWebDesign(designer);
        }

        public ChartRegionEnum ChartRegionFromCoord(int x, int y)
        {
            if (_chart2d != null)
            {
                ChartRegionEnum re = _chart2d.ChartRegionFromCoord(x, y);
                // A point the chart does not place in any element, but that lies within the
                // control's pixel size, is reported as Control. Edges are inclusive, so for a
                // 400×300 chart, (400,300) still counts.
                if (re == ChartRegionEnum.None)
                {
                    Size sz = new Size(Utils.UnitToPixel(this.Width), Utils.UnitToPixel(this.Height));
                    if (x >= 0 && x <= sz.Width && y >= 0 && y <= sz.Height)
                        re = ChartRegionEnum.Control;
                }
                return re;
            }

            // Before the inner chart exists, every point is None.
            return ChartRegionEnum.None;
        }

        #region ** VisualEffects
#if CHART_VISUALEFFECTS // left out: the visual-effects painter, which the built chart (068) leaves out

        /// <summary>
        /// Gets the visual effect collections of visual effect.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(SmartPainterEditor), typeof(UITypeEditor))]
        [C1Description("Gets the VisualEffects object.")]
        public VisualEffects VisualEffects
        {
            get
            {
                if (_chart2d != null)
                    return _chart2d.VisualEffects;

                return null;
            }
        }
#endif
        #endregion

        #region chart wrapper

        // Exposes some DorviRo methods and properties to the web control.
        private class ChartWrapper : C1.Win.DorviRo.DorviRo, C1.Win.DorviRo.Designer.IDataFieldProvider
        {
            private object _wdesigner;
            internal ChartWrapper(object webchart)
                : base("c1v01U8aaxJDDusKLxbDCpsSuIcKlw63DqA==")
            {
                // Marks the chart as web-hosted and applies web behaviors before any evaluation
                // message is set.
                m_webChart = webchart; m_isWeb = true; SetWebChartBehaviors(null);
            }

            internal void setDefaultDesignData() { SetDefaultData(); }
            internal void addSampleDesignData() { AddSampleData(); }

            internal string EvalMessage
            {
                // A null message leaves the behaviors set in the constructor unchanged.
                set { if (value != null) SetWebChartBehaviors(value); }
            }
            #region ** set webDesign
            internal void SetWebDesign(object designer)
            {
                m_webDesign = true;
                _wdesigner = designer;
            }
            #endregion

            #region IDataFieldProvider methods
            string[] C1.Win.DorviRo.Designer.IDataFieldProvider.GetFieldNames(object dataSource)
            {
                // Field names come only from an attached designer that implements
                // IDataFieldProvider. Otherwise the result is null.
                if (_wdesigner != null && _wdesigner is C1.Win.DorviRo.Designer.IDataFieldProvider)
                {
                    return ((C1.Win.DorviRo.Designer.IDataFieldProvider)_wdesigner).GetFieldNames(dataSource);
                }
                return null;
            }

            void C1.Win.DorviRo.Designer.IDataFieldProvider.FieldNamesChanged()
            {
                // The notification is forwarded only when the attached designer implements
                // IDataFieldProvider; otherwise it does nothing.
                if (_wdesigner != null && _wdesigner is C1.Win.DorviRo.Designer.IDataFieldProvider)
                {
                    ((C1.Win.DorviRo.Designer.IDataFieldProvider)_wdesigner).FieldNamesChanged();
                }
            }
            #endregion
        }
        #endregion

    }
}
