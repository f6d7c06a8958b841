using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

using C1.Web.MiviToBase;


namespace C1.Web.TorveVia
{
	/// <summary>
	/// <para>Class <see cref="TorveVia"/> represents a WebChart3D.</para>
	/// </summary>
	[System.Web.UI.ToolboxData("<{0}:TorveVia runat=server></{0}:TorveVia>")]
	[System.Drawing.ToolboxBitmap(typeof(TorveVia))]
    [System.ComponentModel.LicenseProvider(typeof(C1.Win.ProviderInfo))]
	[System.ComponentModel.Designer(typeof(C1.Web.TorveVia.Designer.TorveViaDesigner), typeof(System.ComponentModel.Design.IDesigner))]
	public class TorveVia: C1.Web.MiviToBase.baseWebChart
	{
        private C1.Win.VeldeRix.VeldeRix chart3d;

        internal override bool GetHelperFlag()
        {
            return Helper.A3;
        }

        internal C1.Web.MiviToBase.ChartHelper Helper = null;
        /// <summary>
        /// The field initializer runs inside the constructor, so this records the assembly that
        /// constructed the control.
        /// </summary>
        private System.Reflection.Assembly __callingAssembly = System.Reflection.Assembly.GetCallingAssembly();

        #region Constructors

        /// <summary>
        /// <para>Initializes a new instance of the <see cref="TorveVia"/> class.</para>
        /// </summary>
        public TorveVia() 
		{
			// register components

			Helper = new C1.Web.MiviToBase.ChartHelper();
			Helper.fb(typeof(TorveVia), this);

			// Only the parameterless constructor sets this default URI. The info constructor
			// leaves the base value in place.
			this.m_defaultImageUri = "velderiximage.aspx";
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="TorveVia"/> class with a specific string.</para>
		/// </summary>
		/// <param name="info"><para>Initialization information for the control.</para></param>
		public TorveVia(string info) 
		{
			// register components

			Helper = new C1.Web.MiviToBase.ChartHelper(info);
			Helper.fb(typeof(TorveVia), this);
		}

		#endregion

        /// <summary>
        /// returns support information for the licensed product
        /// </summary>		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override string GetRuntimeSupportInfo()
		{
			return this.Helper.fc();
		}

        /// <summary>
        /// <para>returns the calling assembly</para>
        /// </summary>
        /// <returns>Calling assembly</returns>
        public override System.Reflection.Assembly GetCallingAssembly()
		{
			return this.__callingAssembly;
		}

        /// <summary>
        /// Disposes of the resources (other than memory) used by the <see cref="TorveVia"/>.
        /// </summary>
        public override void Dispose()
		{
			// The helper is released before the base dispose runs.
			this.Helper.fd();
			base.Dispose();
		}

        internal override void ResetDefaultData()
        {
            (this.chart3d as Chart3DCore).ApplyDefaultData();
        }

        #region private

        #region Required object methods.

        /// <summary>
        /// <para>Create the chart object for display</para>
        /// </summary>
        protected override C1.Win.DorviRoBase.baseChart createChart()
		{
			// Most members dereference chart3d, so they may be used only after the base class has
			// called createChart.
			this.chart3d = new Chart3DCore();
			return this.chart3d;
		}

		/// <summary>
		/// <para>Create the area collection for the chart</para>
		/// </summary>
		protected override C1.Web.MiviToBase.baseMapAreaCollection createAreas()
		{
			return new MapAreaCollection();
		}

		/// <summary>
		/// <para>Create the object that allows serializations</para>
		/// </summary>
		protected override C1.Web.MiviToBase.baseSerializer createSerializer()
		{
			return new Serializer();
		}

#endregion

		#region Public Properties

		/// <summary>
		/// <para>Gets the <see cref="MapAreaCollection"/> object used to generate client side image maps.</para>
		/// </summary>
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[C1.Util.Localization.C1Description("Gets the MapAreaCollection object used to generate client side image maps.")]
		public MapAreaCollection ImageAreas
		{
			get
			{
				// The cast assumes m_areas was produced by createAreas, which always creates a
				// MapAreaCollection.
				return (MapAreaCollection)this.m_areas;
			}
		}

		/// <summary>
		/// <para>Returns a value indicating if serialization should include or omit the <see cref="ImageAreas"/>.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ShouldSerializeImageAreas
		{
			get
			{
				// This is the inverse of the suppression flag: true means the areas are written
				// out.
				return !m_areas.SuppressImageAreaSerialization;
			}
		}

#endregion

		#region HttpHandler support

		protected override string getResponsePage()
		{
			// This is the page that answers image requests for this control.
			return "velderiximage.aspx";
		}

		protected override byte[] GetImageBytes(ImageFormat imgfmt, System.Drawing.Size sz)
		{
			byte[] buff = null;
			// SaveImage fills buff through the ref parameter. It is null until then.
			this.chart3d.SaveImage(ref buff, imgfmt, sz);
			return buff;
		}

		public override System.Drawing.Image GetImage(ImageFormat imgfmt, System.Drawing.Size sz)
		{
			return this.chart3d.GetImage(imgfmt, sz);
		}

		#endregion

		protected override string chartId
		{
			get
			{
				// This short identifier is the chart id used by the base class.
				return "c1c3";
			}
		}

		#endregion

		#region internal

		/// <summary>
		/// <para>Gets the underlying 3D chart.</para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		internal C1.Win.VeldeRix.VeldeRix Chart3D
		{
			get
			{
				return this.chart3d;
			}
		}

#endregion

		#region public

		#region 3d class forwarded properties

		/// <summary>
		/// <para>Gets the object that contains the properties of the chart items, including surface, axes, 
		/// tick marks and room.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the control chart area object")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Chart3DArea ChartArea
		{
			get
			{
				return this.chart3d.ChartArea;
			}
		}

		/// <summary>
		/// <para>Gets the object that contains the series layout.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the control chart groups object")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Chart3DGroups ChartGroups
		{
			get
			{
				return this.chart3d.ChartGroups;
			}
		}

		/// <summary>
		/// <para>Gets the object that defines the positions of the chart labels.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the control chart labels object")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Chart3DLabels ChartLabels
		{
			get
			{
				return this.chart3d.ChartLabels;
			}
		}

		/// <summary>
		/// <para>Gets the object that contains the main title of the chart.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the control header object")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Title Header
		{
			get
			{
				return this.chart3d.Header;
			}
		}

		/// <summary>
		/// <para>Gets the object that contains the chart footer.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the control footer object")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Title Footer
		{
			get
			{
				return this.chart3d.Footer;
			}
		}

		/// <summary>
		/// <para>Gets the object that contains the chart legend.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the control legend object")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Chart3DLegend Legend
		{
			get
			{
				return this.chart3d.Legend;
			}
		}

		/// <summary>
		/// <para>Gets the underlying <see cref="C1.Win.VeldeRix.Style"/> object for the chart.</para>
		/// </summary>
		[C1.Util.Localization.C1Category("Chart")]
		[C1.Util.Localization.C1Description("Gets the chart style")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.VeldeRix.Style ChartStyle
		{
			get
			{
				return this.chart3d.Style;
			}
		}

		#endregion

		#region HttpHandler support

		/// <summary>
		/// <para>Indicates the mechanism used for rendering the chart image.</para>
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the mechanism used for rendering the chart image.")]
		[DefaultValue(ImageRenderMethodEnum.HttpHandler)]
		public ImageRenderMethodEnum ImageRenderMethod
		{
			get
			{
				return (ImageRenderMethodEnum)this.m_imageRenderMethod;
			}
			set
			{
				// The cast keeps the numeric value, so reordering either enum silently maps a
				// setting to a different member.
				this.m_imageRenderMethod = (C1.Web.MiviToBase.ImageRenderMethodEnum)value;
			}
		}

		/// <summary>
		/// <para>Specifies the mechanisn used to transfer the image to the handler.</para>
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the method used to transfer the chart image to the rendering url.")]
		[DefaultValue(ImageTransferMethodEnum.Session)]
		public ImageTransferMethodEnum ImageTransferMethod
		{
			get
			{
				return (ImageTransferMethodEnum)this.m_imageTransferMethod;
			}
			set
			{
				this.m_imageTransferMethod = (C1.Web.MiviToBase.ImageTransferMethodEnum)value;
			}
		}

		/// <summary>
		/// <para>Indicates the method used to generate ids for session, cache and file transfers</para>
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the method used to generate ids for session, cache and file transfers")]
		[DefaultValue(ImageIdGenerationEnum.Unique)]
		public ImageIdGenerationEnum ImageIdGeneration
		{
			get
			{
				return (ImageIdGenerationEnum)this.m_imageIdGeneration;
			}
			set
			{
				this.m_imageIdGeneration = (C1.Web.MiviToBase.ImageIdGenerationEnum)value;
			}
		}

		/// <summary>
		/// <para>Specifies the uri to the rendering object.</para>
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the uri to the rendering object.")]
		[DefaultValue("")]
        public string ImageUri
		{
			get
			{
				return this.m_imageUri;
			}
			set
			{
				this.m_imageUri = value;
			}
		}

		/// <summary>
		/// <para>Returns the type of the underlying <see cref="ImageHttpHandler"/>.</para>
		/// </summary>
		protected override Type HttpHandlerType
		{
			get
			{
				return typeof(ImageHttpHandler);
			}
		}

		#endregion

		#region chart serialization

		/// <summary>
		/// <para>Saves the chart render settings to a string.</para>
		/// </summary>
		/// <returns>A formatted string that contains the render settings from the control.</returns>
		public override string SaveChartToString()
		{
			// The parameterless overload always produces formatted output.
			return this.chart3d.SaveChartToString(true);
		}

		/// <summary>
		/// <para>Saves the chart render settings to a string.</para>
		/// </summary>
		/// <param name="formatting"><see langword="true"/> to append line-breaks and tabs to string; otherwise, 
		/// <see langword="false"/>.</param>
		/// <returns>A formatted string that contains the render settings from the control.</returns>
		public override string SaveChartToString(bool formatting)
		{
			return this.chart3d.SaveChartToString(formatting);
		}

		/// <summary>
		/// <para>Loads chart render settings from a string.</para>
		/// </summary>
		/// <param name="s">A formatted string that contains render settings for the control.</param>
		public override void LoadChartFromString(string s)
		{
			// A null or empty string does not load anything. It resets the chart to its default
			// data, so passing an empty string clears the current settings.
			if (s != null && s != string.Empty)
				this.chart3d.LoadChartFromString(s);
			else
				(this.chart3d as Chart3DCore).ApplyDefaultData();
		}

		/// <summary>
		/// <para>Saves the chart render settings to an INI file.</para>
		/// </summary>
		/// <param name="filename">The name of the INI file to save to.</param>
		public override void SaveChartToFile(string filename)
		{
			this.chart3d.SaveChartToFile(filename);
		}

		/// <summary>
		/// <para>Loads chart render settings from an INI file.</para>
		/// </summary>
		/// <param name="filename">The name of the INI file to load from.</param>
		public override void LoadChartFromFile(string filename)
		{
			this.chart3d.LoadChartFromFile(filename);
		}

		/// <summary>
		/// <para>Gets an object that indicates how chart properties are serialized.</para>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[Browsable(false)]
		public Serializer Serializer
		{
			get
			{
				return (Serializer)this.m_serializer;
			}
		}

		#endregion

		#region misc properties

		[C1.Util.Localization.C1Description("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
		[DefaultValue(false)]
		public bool UseAntiAlias
		{
			get
			{
				return this.chart3d.UseAntiAlias;
			}
			set
			{
				this.chart3d.UseAntiAlias = value;
			}
		}

		/// <summary>
		/// <para>Gets the Assembly File Version of the WebChart as a string</para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1.Util.Localization.C1Category("Version Information")]
		[C1.Util.Localization.C1Description("Gets the Assembly File Version of the WebChart as a string")]
		public string AssemblyFileVersionString
		{
			get
			{
				return cd();
			}
		}

		/// <summary>
		/// <para>Gets the Assembly Version of the WebChart as a string</para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1.Util.Localization.C1Category("Version Information")]
		[C1.Util.Localization.C1Description("Gets the Assembly Version of the WebChart as a string")]
		public string AssemblyVersionString
		{
			get
			{
				return ce();
			}
		}

		#endregion

		#endregion

		private class Chart3DCore: C1.Win.VeldeRix.VeldeRix
		{
			internal Chart3DCore()
				: base("dQGDAS0BGABvAbAAXADXAJkA")
			{
				// This marks the chart as running inside the web control.
				this.m_isWeb = true;
			}

			internal void ApplyDefaultData()
			{
				// This exposes the protected SetDefaultData to the enclosing control.
				base.SetDefaultData();
			}
		}
	}
	/// <summary>
	/// <para>Class <see cref="ImageHttpHandler"/> indicats the <see cref="ImageRenderMethodEnum.HttpHandler"/>.</para>
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class ImageHttpHandler: C1.Web.MiviToBase.baseImageHttpHandler
	{
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="ImageHttpHandler"/> class.</para>
		/// </summary>
		public ImageHttpHandler()
		{
		}
	}
	/// <summary>
	/// <para>Class <see cref="Serializer"/> controls how chart properties are serialized.</para>
	/// </summary>
	[Browsable(false)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class Serializer: C1.Web.MiviToBase.baseSerializer 
	{
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="Serializer"/> class.</para>
		/// </summary>
		public Serializer()
		{
		}
	}
	/// <summary>
	/// <para>Represents an area in the <see cref="C1.Win.VeldeRix.Chart3DArea"/> region of the <see cref="C1.Web.TorveVia.TorveVia"/>.</para>
	/// </summary>
	public class MapArea: C1.Web.MiviToBase.baseChartMapArea
	{
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="MapArea"/> class.</para>
		/// </summary>
		public MapArea()
		{
		}

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="MapArea"/> class.</para>
		/// </summary>
		/// <param name="name">Name of the map.</param>
		internal MapArea(string name): base(name)
		{
		}
		/// <summary>
		/// <para>Gets or sets the shape of the MapArea object. If Shape is a polygon then the Coords property must be 
		/// input a list of points.</para>
		/// </summary>
		[DefaultValue(AreaShapeEnum.Rectangle)]
		public AreaShapeEnum Shape
		{
			get
			{
				return (AreaShapeEnum)this.m_shape;
			}
			set
			{
				// The cast keeps the numeric value, so AreaShapeEnum and AreaShapeKind must list
				// their members in the same order.
				this.m_shape = (C1.Web.MiviToBase.AreaShapeKind)value;
			}
		}

		private void SetLabelValues(C1.Win.VeldeRix.Chart3DLabel lbl)
		{
			this.m_subst["#TEXT"] = lbl.Text;
			this.m_subst["#XVAL"] = lbl.AttachMethodData.X;
			this.m_subst["#YVAL"] = lbl.AttachMethodData.Y;
			this.m_subst["#ZVAL"] = lbl.AttachMethodData.Z;
			this.m_subst["#IROW"] = lbl.AttachMethodData.Row;
			this.m_subst["#ICOL"] = lbl.AttachMethodData.Column;
		}

		protected override string[] getLegendItemHtmlAreas()
		{
			// This stays null when the chart is not a 3D chart or the legend is hidden, so callers
			// must handle a null array.
			string[] str = null;

			C1.Win.VeldeRix.VeldeRix ch = this.m_chart.chart as C1.Win.VeldeRix.VeldeRix;
			if(ch != null && ch.Legend.Visible)
			{
				// Only the first chart group is read. If it has no SetPoint data, the legend
				// entries are taken from its contour levels.
				C1.Win.VeldeRix.Chart3DDataSetPoint setpoint = ch.ChartGroups[0].ChartData.SetPoint;
				if(setpoint != null)
				{
					int cnt = setpoint.SeriesCollection.Count;
					// There is one slot per series. A slot stays null when HtmlAreaUtils.dx
					// rejects the generated tag.
					str = (string[])Array.CreateInstance(typeof(string), cnt);
					for(int s=0; s<cnt; s++)
					{
						this.m_subst["#ISERIES"] = s;
						this.m_subst["#TEXT"] = setpoint.SeriesCollection[s].Label;
						// The legend rectangle and the substitutions are updated before each
						// getHtmlArea call, so each tag is built from its own legend entry.
						this.m_legendRect = ch.Legend.RectFromSeries(s);
						string sTag = getHtmlArea();
						if (!HtmlAreaUtils.dx(sTag)) 
							str[s] = sTag;
					}
				}
				else
				{
					// Contour levels have no labels, so #TEXT is not assigned here and keeps
					// whatever value was stored last.
					int cnt = ch.ChartGroups[0].Contour.NumLevels;
					str = (string[])Array.CreateInstance(typeof(string), cnt);
					for(int s=0; s<cnt; s++)
					{
						this.m_subst["#ISERIES"] = s;
						this.m_legendRect = ch.Legend.RectFromSeries(s);
						string sTag = getHtmlArea();
						if (!HtmlAreaUtils.dx(sTag)) 
							str[s] = sTag;
					}
				}
			}

			return str;
		}

		private void SetPointValues(C1.Win.VeldeRix.Chart3DData dat, int x, int y)
		{
			// x indexes the column and y indexes the row, so #ICOL receives x and #IROW receives
			// y.
			C1.Win.VeldeRix.Chart3DPoint pt = dat.Set[x,y];
			this.m_subst["#XVAL"] = pt.X;
			this.m_subst["#YVAL"] = pt.Y;
			this.m_subst["#ZVAL"] = pt.Z;
			this.m_subst["#IROW"] = y;
			this.m_subst["#ICOL"] = x;

			C1.Win.VeldeRix.Chart3DDataSetPoint setpoint = dat.SetPoint;
			// A label is substituted only when x is a valid series index. Otherwise #TEXT keeps
			// its earlier value.
			if(setpoint != null && x>=0 && x<setpoint.SeriesCollection.Count)
				this.m_subst["#TEXT"] = setpoint.SeriesCollection[x].Label;
		}
	}

	/// <summary>
	/// <para>Represents a collection of <see cref="C1.Web.TorveVia.MapArea"/>.</para>
	/// </summary>
	public class MapAreaCollection: C1.Web.MiviToBase.baseMapAreaCollection
	{
		/// <summary>
		/// <para>Adds the given <see cref="C1.Web.TorveVia.MapArea"/> object to the <see cref="C1.Web.TorveVia.MapAreaCollection"/>.</para>
		/// </summary>
		/// <param name="area">A member of the <see cref="C1.Web.TorveVia.MapAreaCollection"/>.</param>
		/// <returns>The index of the added <see cref="C1.Web.TorveVia.MapArea"/>.</returns>
		public int Add(MapArea area)
		{
			base.addVerify(area);
			return List.Add(area);
		}
		/// <summary>
		/// <para>Gets or sets a <see cref="C1.Web.TorveVia.MapArea"/> within the collection.</para>
		/// </summary>
		public new MapArea this[int index]
		{
			get
			{
				return (MapArea)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// <para>Gets a <see cref="C1.Web.TorveVia.MapArea"/> by name.</para>
		/// </summary>
		public new MapArea GetByName(string name)
		{
			// BeforeCreateHtmlMap is called before the lookup so the search runs against the
			// prepared area list.
			base.BeforeCreateHtmlMap();
			return (MapArea)base.getByString(name);
		}

		/// <summary>
		/// <para>returns the HTML for the full Map element that was automatically generated when the chart was loaded.</para>
		/// </summary>
		/// <returns>Map element.</returns>
		public new string GetHtmlMap()
		{
			// An empty name is passed when the caller supplies no map name.
			return base.makeMap(string.Empty);
		}

		/// <summary>
		/// <para>Returns the HTML for the full Map element after setting all MapAreas as specified when the entire 
		/// map is refreshed with new MapAreas.</para>
		/// </summary>
		/// <param name="name">Unique name to give this map.</param>
		/// <returns>Map element.</returns>
		public new string GetHtmlMap(string name)
		{
			return base.makeMap(name);
		}

		protected override void Insert(int i, string name)
		{
			// Inserted areas are always this 3D MapArea type, and the indexer's cast to MapArea
			// depends on that.
			List.Insert(i, new MapArea(name));
		}

		protected override void RedrawChart()
		{
			// The image is rendered at the control's size and then disposed at once, so only the
			// rendering pass matters here. The casts truncate the size, so a width of 300.7
			// becomes 300.
			C1.Win.VeldeRix.VeldeRix ch3 = this.m_chart.chart as C1.Win.VeldeRix.VeldeRix;
			System.Drawing.Image img = null;
			if(ch3 != null)
				img = ch3.GetImage(new System.Drawing.Size((int)this.m_chart.Width.Value, (int)this.m_chart.Height.Value));

			if(img != null)
				img.Dispose();
		}

		protected override C1.Web.MiviToBase.baseChartMapArea AddCustomMapArea(string name)
		{
			// The area is added through Add so that addVerify runs on it, the same as for areas
			// added by callers.
			MapArea area = new MapArea();
			area.Name = name;
			this.Add(area);
			return area;
		}

    }

	internal class PolygonClipper
	{
		private static int edgeCount = 4;
		private static System.Drawing.PointF[] inputPoints = null;
		private static System.Drawing.PointF[] outputPoints = null;
		private static System.Drawing.PointF[] regionPoints = null;

		/// <summary>
		///		Clips a polygon against one edge of the region.
		/// </summary>
		/// <param name="polyVector">Points in a polygon.</param>
		/// <param name="polygon_out">Receives the clipped polygon points.</param>
		/// <param name="polyNum">Number of polygon points.</param>
		/// <param name="region">Rectangle vertices</param>
		/// <returns>Number of output polygon points.</returns>
		/// <remarks>
		/// The rectangle vertices are defined in
		/// counterclockwise order with edges from: region[0] to region[1];
		/// region[1] to region[2]; region[2] to region[3]; region[3] to region[0].
		/// The clipping edge is [0][1].
		/// </remarks>
		private static int ClipEdge(System.Drawing.PointF[] polyVector, 
			System.Drawing.PointF[] polygon_out, 
			int polyNum, 
			System.Drawing.PointF[] region)
		{
			// Each input vertex adds at most two output points, so polygon_out needs room for 2 *
			// polyNum points.
			int polyOut = 0;
			System.Drawing.PointF v1, v2;
			// polyNum must be at least 1. Starting from the last vertex makes the first step test
			// the closing edge from the last vertex back to the first.
			v1 = polyVector[polyNum-1];     // the last vector
			for( int i=0; i<polyNum; i++ ) 
			{
				v2 = polyVector[i];     // the current vector
				if( IsInside(v2, region) ) 
				{
					// point v2 is inside the clipping plane
					if( IsInside(v1, region) ) 
					{
						// v1 inside clipping plane; insert vertex v2 in output
						polyOut = AddPoint(v2, polyOut, polygon_out);
					} 
					else 
					{
						// v1 on output side of clipping plane; store v2 and insert
						// vertex nv in output 
						System.Drawing.PointF nv = Intersect(v1, v2, region);
						polyOut = AddPoint(nv, polyOut, polygon_out);
						polyOut = AddPoint(v2, polyOut, polygon_out);
					}
				} 
				else 
				{
					// v2 outside of clipping plane
					if( IsInside(v1, region) ) 
					{
						// v1 inside clipping plane; output new vertex nv
						System.Drawing.PointF nv = Intersect(v1, v2, region);
						polyOut = AddPoint(nv, polyOut, polygon_out);
					} 
				}
				v1 = v2;
			}
      
			return(polyOut);
		}
 
		private static void CopyResult(int polyout_cnt, 
			System.Drawing.PointF[] final_poly_vect , 
			int final_poly_num,
			System.Drawing.PointF[] polygon_out)
		{
			// Two output points combined with a final count of three are handled separately from
			// the general copy.
			if( polyout_cnt == 2 && final_poly_num == 3) 
			{
				final_poly_vect[0].X = polygon_out[0].X;
				final_poly_vect[0].Y = polygon_out[0].Y;
				if (polygon_out[0].X == polygon_out[1].X) 
				{
					final_poly_vect[1].X = polygon_out[2].X;
					final_poly_vect[1].Y = polygon_out[2].Y;
				}
				else 
				{
					final_poly_vect[1].X = polygon_out[1].X;
					final_poly_vect[1].Y = polygon_out[1].Y;
				}
				polyout_cnt = 2;
			} 
			else 
			{
				polyout_cnt = final_poly_num;
				for (int i=0; i < final_poly_num; i++) 
				{
					final_poly_vect[i].X = polygon_out[i].X;
					final_poly_vect[i].Y = polygon_out[i].Y;
				}
			}
		}

		/// <summary>
		/// Test whether a point is inside or outside the clipping edge.
		/// </summary>
		/// <param name="pt">The point to test.</param>
		/// <param name="region">Rectangle vertices</param>
		/// <remarks>
		/// The second parameter is the vertices of a rectangular clipping
		/// region; they are counterclockwise order with edges 
		/// from: region[0] to region[1];
		/// region[1] to region[2]; region[2] to region[3]; 
		/// region[3] to region[0]. 
		/// The clipping edge is [0][1].
		/// </remarks>
		/// <returns> Return true if this point is on the inside of the clipping edge.</returns>
		private static bool IsInside(System.Drawing.PointF pt, System.Drawing.PointF[] region)
		{
			// The inside side depends on the edge's direction. For example, with region[0]=(0,10)
			// and region[1]=(10,10) the edge runs toward +X, so points with Y <= 10 are inside. A
			// point that lies on the edge counts as inside.
			if (region[1].X > region[0].X && pt.Y <= region[0].Y) return true;
			if (region[1].X < region[0].X && pt.Y >= region[0].Y) return true;
			if (region[1].Y < region[0].Y && pt.X <= region[1].X) return true;
			if (region[1].Y > region[0].Y && pt.X >= region[1].X) return true;
			return false; 
		}

		private static System.Drawing.PointF Intersect(System.Drawing.PointF s, 
			System.Drawing.PointF p, System.Drawing.PointF[] region)
		{
			System.Drawing.PointF ret = System.Drawing.PointF.Empty;

			//Horizontal clipping edge
			if(region[0].Y == region[1].Y) 
			{
				ret.Y = region[0].Y;
				// This finds where segment s-p crosses the horizontal line. For example, with
				// s=(0,0), p=(4,8) and the edge at y=4, x = 0 + 4*4/8 = 2. It is reached only when
				// s and p lie on opposite sides, so p.Y differs from s.Y.
				ret.X = s.X + (region[0].Y - s.Y)*(p.X-s.X)/(p.Y-s.Y);
			}
			else 
			{
				ret.X = region[0].X;
				// This is the vertical-edge counterpart. For example, with s=(0,0), p=(8,4) and
				// the edge at x=4, y = 0 + 4*4/8 = 2.
				ret.Y = s.Y + (region[0].X - s.X)*(p.Y-s.Y)/(p.X-s.X); 
			}

			return ret;
		}

		private static int AddPoint(System.Drawing.PointF pt, int polyout_cnt, 
			System.Drawing.PointF[] polygon_out)
		{
			// The point is written at the new last index, and the increased count is returned for
			// the caller to keep.
			polyout_cnt++;              
			polygon_out[polyout_cnt-1].X = pt.X;
			polygon_out[polyout_cnt-1].Y = pt.Y; 
			return polyout_cnt;
		}
	}
	/// <summary>
	/// <para>Defines the possible shapes of the <see cref="MapArea"/> object.</para>
	/// </summary>
	public enum AreaShapeEnum
	{
		/// <summary>
		/// <para>Indicates the element is a rectangle.</para>
		/// </summary>
		Rectangle,
		/// <summary>
		/// <para>Indicates the element is a circle.</para>
		/// </summary>
		Circle,
		/// <summary>
		/// <para>Indicates the element is a polygon.</para>
		/// </summary>
		Polygon
	}
    /// <summary>
	/// <para>A value that specifies the representation of the MiviTo image.</para>
	/// </summary>
	public enum ImageRenderMethodEnum
	{
        /// <summary>
		/// <para>File.</para>
		/// </summary>
		File, 
        /// <summary>
        /// <para>HttpHandler.</para>
		/// </summary>
		HttpHandler, 
        /// <summary>
		/// <para>Binary write.</para>
		/// </summary>
		BinaryWrite, 
        /// <summary>
		/// <para>ASP page.</para>
		/// </summary>
		AspPage, 
        /// <summary>
		/// <para>Manual.</para>
		/// </summary>
		Manual
	}
	/// <summary>
	/// <para>A value that specifies the representation of the MiviTo image.</para>
	/// </summary>
	public enum ImageTransferMethodEnum
	{
        /// <summary>
		/// <para>Represents a session storage location.</para>
		/// </summary>
		Session, 
        /// <summary>
		/// <para>Represents an application cache storage location.</para>
		/// </summary>
		Cache, 
        /// <summary>
        /// <para>File.</para>
		/// </summary>
		File, 
        /// <summary>
		/// <para>None.</para>
		/// </summary>
		None
	}
	
	/// <summary>
	/// Selects how ids are generated for session, cache and file image transfers.
	/// </summary>
	public enum ImageIdGenerationEnum
	{
		Unique,
		Application
	}

}

namespace C1.Win
{
	internal enum ItemKind
	{
		Kind0,
		Kind1,
		Kind2,
		Kind3,
		Kind4,
		Kind5,
		Kind6,
		Kind7
	}

	internal interface IChangeNotifier
	{
		void Notify(string name);
	}

	internal interface ICallingAssemblyProvider
	{
		System.Reflection.Assembly GetCallingAssembly();
    }
	
	internal interface IRuntimeInfoProvider
	{
        string GetRuntimeSupportInfo();
    }
}
