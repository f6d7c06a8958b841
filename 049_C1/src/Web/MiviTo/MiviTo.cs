using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.IO.Compression;
using C1.Win.DorviRo;
using C1.Win.DorviRo.Designer;
using C1.Util.Localization;
using System.Xml.Schema;
using System.Windows.Forms;
namespace C1.Web.MiviTo
{
/// <summary>
/// MiviTo wraps the C1.Win.DorviRo.DorviRo control.  It logically shares
/// all settings and properties with the base C1.Win.DorviRo.DorviRo
/// with additional web specific properties.  Most notably the Uri's that are used
/// to fetch the rendered image.  The control then [automatically] constructs html
/// to render the image, as well as image maps.  This control can also fire Postback and 
/// Callback events for client side interaction.
/// </summary>
[LicenseProvider()]
[Designer(typeof(C1.Web.MiviTo.Designer.MiviToDesigner), typeof(IDesigner))]
[C1Description("The VelteNor MiviTo control.")]
[ToolboxData("<{0}:MiviTo runat=server></{0}:MiviTo>")]
[ToolboxBitmap(typeof(MiviTo), "MiviTo.png")]
public class MiviTo : C1.Web.MiviToBase.baseWebChart
{
	/// <summary>
	/// general check for evaluation license
	/// </summary>
	/// <returns></returns>
	internal override bool isEvalLicense()
	{
		return LicenseChecker.IsLicensed();
	}
	
	/// <summary>
	/// general check for evaluation license and add nag
	/// on the page
	/// </summary>
	/// <returns></returns>
	protected internal override void designerNag() 
	{
		if (LicenseChecker != null)
			LicenseChecker.SaveLicense(true);
	}

	C1.Win.DorviRo.DorviRo dorviro;
	private object m_DataSource;
	internal C1.Web.MiviToBase.LicenseHolder LicenseChecker;
	private void init()
	{
		LicenseChecker = new C1.Web.MiviToBase.LicenseHolder();
		
		LicenseChecker.LoadLicense(
			typeof(MiviTo) /*type of the component*/ ,
			this /*component*/ 
			);
		if (LicenseChecker.IsLicensed())
		{
			if ((dorviro as DesignChart) != null)
			{
				(dorviro as DesignChart).ApplyWebChartBehaviors(MiviTo.EvaluationNotice);
			}
		}
	}

	/// <summary>
	/// The calling assembly is captured once, when the control is constructed.
	/// </summary>
	private System.Reflection.Assembly m_callingAssembly =
		System.Reflection.Assembly.GetCallingAssembly();
	public override System.Reflection.Assembly GetCallingAssembly()
	{
		return m_callingAssembly;
	}

	public MiviTo():base()
	{
		init();
		// ImageToken is set only by this constructor; the string overload leaves it unchanged.
		ImageToken = "dorviroimage.aspx";
	}

	public MiviTo(string info)
	{
		init();
	}
	
	/// <summary>
	/// call this method to retrieve runtime information to transmit
	/// to the browser to make sure that only appropriate runtime scripts
	/// are executed
	/// </summary>
	/// <returns></returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public override string GetRuntimeSupportInfo()
	{
		return LicenseChecker.GetLicenseKind();
	}

	public override void Dispose()
	{
		// The license is released before the base class disposes the control.
		LicenseChecker.Release();
		base.Dispose();
	}
	internal override void _setDefaultData()
	{
		((DesignChart)dorviro).ResetToDefaultData();
	}

	internal void BuildClientContext()
	{
		((DesignChart)dorviro).AddSampleData();
	}

	/// <summary>
	/// This function returns an instance of C1.Win.DorviRo.DorviRo
	/// </summary>
	/// <returns></returns>
	override protected global::C1.Win.DorviRoBase.baseChart createChart()
	{
		dorviro = new DesignChart(this);
		return dorviro;
	}
	
	/// <summary>
	/// This function returns an instance of baseMapAreaCollection.  This function is being
	/// overriden so that child classes may return their own MapAreaCollection as needed.  As
	/// well as its type.
	/// </summary>
	/// <returns></returns>
	override protected C1.Web.MiviToBase.baseMapAreaCollection createAreas()
	{
		return new MapAreaCollection();
	}
	
	/// <summary>
	/// This function returns an instance of the serializer.  This function is being
	/// overriden so that child classes may return their own Serializer classes as needed.
	/// </summary>
	/// <returns></returns>
	override protected C1.Web.MiviToBase.baseSerializer createSerializer()
	{
		return new Serializer();
	}

	protected override void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);
		// see if chart autobinding is turned off on entire app
		// or on current postback
		bool autoBind = DesignMode;
		// The local flag actually means "skip binding". Design mode always skips. An app setting
		// of "true" for NoAutobind skips every request, and NoAutobindOnPostBack skips only
		// postbacks. A missing setting converts to false, so binding happens.
		if (!autoBind)
		{
			autoBind = Convert.ToBoolean(
				System.Configuration.ConfigurationManager.AppSettings.Get(
				"MiviTo.NoAutobind")
				);
			if (!autoBind && Page.IsPostBack)
				autoBind = Convert.ToBoolean(
					System.Configuration.ConfigurationManager.AppSettings.Get(
					"MiviTo.NoAutobindOnPostBack")
					);
			if (!autoBind)
				DataBind();
		}
	}

	/// <summary>
	/// This property returns the type instance of the MapAreaCollection
	/// </summary>
	[PersistenceMode(PersistenceMode.InnerProperty)]
	[C1Description("Gets the MapAreaCollection object used to generate client side image maps.")]
	public MapAreaCollection ImageAreas
	{
		// This cast holds because createAreas always returns a MapAreaCollection.
		get { return (MapAreaCollection)Areas; }
	}
	// VB cannot call the Hidden attribute... so we use our own ShouldSerializeXXXX constructs to
	// hide properties and subproperties in the property grid.
	/// <summary>
	/// hides ImageAreas subproperty in propertygrid
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool ShouldSerializeImageAreas { get { return !Areas.IsEmpty; } }

	/// <summary>
	/// returns MiviTo response page
	/// </summary>
	/// <returns></returns>
	override protected string getResponsePage() {return "dorviroimage.aspx";}

	/// <summary>
	/// Thie function returns the image bytes, when called
	/// </summary>
	/// <param name="imgfmt"></param>
	/// <param name="sz"></param>
	/// <returns></returns>
	override protected byte[] GetImageBytes(ImageFormat imgfmt, Size sz)
	{
		byte[] imageBytes = null;
		// SaveImage fills the buffer through the ref argument; the initial null is replaced.
		dorviro.SaveImage(ref imageBytes, imgfmt, sz);
		return imageBytes;
	}

	/// <summary>
	/// Returns the image used in GetImage and GetImageBytes
	/// </summary>
	/// <param name="imgfmt"></param>
	/// <param name="sz"></param>
	/// <returns></returns>
	protected internal override System.Drawing.Image GetImageInternal(ImageFormat imgfmt, Size sz)
	{
		return dorviro.GetImage(imgfmt, sz);
	}

	public override System.Drawing.Image GetImage(ImageFormat imgfmt, Size sz)
	    {
		return GetImageBase(imgfmt, sz);
	}


	/// <summary>
	/// Returns the chart id string
	/// </summary>
	override protected string chartId { get {return "c1c";} }

	/// <summary>
	/// This property contains settings that relate to the entire chart.  See A1.DorviRo.Chart2D for
	/// details.  It is hidden using attributes do to serialization issues by the Windows
	/// control.  It is exposed by the ChartArea object that references the same property of
	/// the  base Windows control.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	internal C1.Win.DorviRo.DorviRo Chart2D
	{
		get	{return dorviro;}
	}

	/// <summary>
	/// This property object contains the Area object for the base Area
	/// (i.e. .ChartArea.Area).
	/// </summary>
	[C1Description("Gets the ChartArea object.")]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Chart")]
	public C1.Win.DorviRo.Area ChartArea
	{
		get {return dorviro.ChartArea;}
	}

	/// <summary>
	/// This property contains settings that relate to the ChartGroups.
	/// ChartGroups contain information related to the data (and its values)
	/// that will be charted (Data sub-property) as well as instances to other 
	/// objects that define color, marker style, line fill, line attributes,
	/// name, ...etc.
	/// </summary>
	[C1Category("Chart")]
	[C1Description("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public C1.Win.DorviRo.ChartGroups ChartGroups
	{
		get {return dorviro.ChartGroups;}
	}

	/// <summary>
	/// This property contains settings that relate to the chart labels.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[C1Category("Chart")]
	[C1Description("Gets the ChartLabels object")]
	public C1.Win.DorviRo.ChartLabels ChartLabels
	{
		get	{return dorviro.ChartLabels;}
	}

	/// <summary>
	/// This property contains settings that relate to the Header.
	/// </summary>
	[C1Category("Chart")]
	[C1Description("Gets the chart header")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(C1.Web.MiviToBase.WebChartExpandableObjectConverter))]
	public C1.Win.DorviRo.Title Header
	{
		get {return dorviro.Header;}
	}

	/// <summary>
	/// This property contains settings that relate to the Footer.
	/// </summary>
	[C1Category("Chart")]
	[C1Description("Gets the chart footer")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(C1.Web.MiviToBase.WebChartExpandableObjectConverter))]
	public C1.Win.DorviRo.Title Footer
	{
		get	{return dorviro.Footer;}
	}

	/// <summary>
	/// This property contains settings that relate to the Legend.
	/// </summary>
	[C1Category("Chart")]
	[C1Description("Gets the chart legend")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(C1.Web.MiviToBase.WebChartExpandableObjectConverter))]
	public C1.Win.DorviRo.Legend Legend
	{
		get	{return dorviro.Legend;}
	}

	/// <summary>
	/// This property contains settings that relate to the style object.
	/// </summary>
	[C1Category("Chart")]
	[C1Description("Gets the chart style")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public C1.Win.DorviRo.Style ChartStyle
	{
		get {return dorviro.Style;}
	}

	/// <summary>
	/// the mechanism to use to deliver images to the client.
	/// </summary>
	[C1Description("Gets or sets the mechanism used for rendering the chart image.")]
	[DefaultValue(ImageRenderMethodEnum.HttpHandler)]
	public ImageRenderMethodEnum ImageRenderMethod
	{
		get { return (ImageRenderMethodEnum)RenderMethod; }
		set { RenderMethod = (C1.Web.MiviToBase.ImageRenderMethodEnum)value; }
	}

	/// <summary>
	/// the chart image transfer method.
	/// </summary>
	[C1Description("Gets or sets the method used to transfer the chart image to the rendering url.")]
	[DefaultValue(ImageTransferMethodEnum.Session)]
	public ImageTransferMethodEnum ImageTransferMethod
	{
		get { return (ImageTransferMethodEnum)TransferMethod; }
		set { TransferMethod = (C1.Web.MiviToBase.ImageTransferMethodEnum)value; }
	}
	/// <summary>
	/// The way ids are generated for image transfer
	/// </summary>
	[C1Description("Gets or sets the method used to generate ids for session, cache and file transfers")]
	[DefaultValue(ImageIdGenerationEnum.Unique)]
	public ImageIdGenerationEnum ImageIdGeneration
	{
		get { return (ImageIdGenerationEnum)IdGenerationMethod; }
		set { IdGenerationMethod = (C1.Web.MiviToBase.ImageIdGenerationEnum)value; }
	}

	/// <summary>
	/// Gets or sets the Uri to the rendering object.
	/// </summary>
	[C1Description("Gets or sets the uri to the rendering object.")]
	[DefaultValue("")]
	public string ImageUri {
		get {return ImageBaseName;}
		set {ImageBaseName= value;}
	}
	/// <summary>
	/// Http handler for web rendering
	/// </summary>
	protected override Type HttpHandlerType {
		get {return typeof(ImageHttpHandler);}
	}

	/// <summary>
	/// Serialization function that returns the current classes settings as 
	/// a string.  No data is returned in this function.  If you want data also,
	/// call SaveWebChartToString().  This method simply calls
	/// SaveChartToString() and passes true as formatting to produce XML with
	/// indentation.
	/// </summary>
	/// <returns></returns>
	public override string SaveChartToString()
	{
		return dorviro.SaveChartToString(true);
	}
	
	/// <summary>
	/// Serialization function that returns the current classes settings as 
	/// a string.  If you want data also, call SaveWebChartAndDataToString().  
	/// This method simply calls SaveChartToString(bool formatting)  and passes in 
	/// formatting as the formatting parameter.  If formatting is true, then
	/// indentation is used to produce the XML string.  Otherwise, if false,
	/// elements are added to the string without any extra spacing.  Best used with
	/// a string variable to persist settings. In global.asax create event handlers
	/// to Application_Start and Application_End. Serialize settings in the Application_end
	/// and de-serialize during the Application_Start.  Simple!
	/// </summary>
	/// <returns></returns>
	public override string SaveChartToString(bool formatting)
	{
		return dorviro.SaveChartToString(formatting);
	}
	/// <summary>
	/// Serialization function that returns the current classes settings with
	/// data as a string.  Call LoadChartAndImagesFromString to retrieve settings and data.
	/// </summary>
	/// <returns></returns>
	public string SaveChartAndImagesToString(bool formatting)
	{
		return dorviro.SaveChartAndImagesToString(formatting);
	}
	/// <summary>
	/// Deserialization function that takes a formatted string and resets the 
	/// controls settings.
	/// </summary>
	/// <param name="s"></param>
	public override void LoadChartFromString(string s)
	{
		// A null or empty string resets the chart to default data instead of loading anything.
		if (s != null && s != String.Empty)
			((C1.Win.DorviRoBase.baseChart)dorviro).LoadChartFromString(s);
		else
			_setDefaultData();
	}
	/// <summary>
	/// Deserialization function that takes a formatted string and resets the
	/// control state along with data contained with the xml string.
	/// </summary>
	/// <param name="s"></param>
	public void LoadChartAndImagesFromString(string s)
	{
		// A null or empty string resets the chart to default data, the same as
		// LoadChartFromString.
		if (s != null && s != String.Empty)
			dorviro.LoadChartAndImagesFromString(s);
		else
			_setDefaultData();
	}

	/// <summary>
	/// Serialization function that calls SaveChartToString, contains
	/// no data.  Use SaveChartAndImagesToFile when you would like to save 
	/// chart data to a file.
	/// </summary>
	/// <param name="filename"></param>
	public override void SaveChartToFile(string filename)
	{
		dorviro.SaveChartToFile(filename);
	}
	/// <summary>
	/// Serialization function that saves all setting and data to a file.
	/// When passed to LoadChartAndImagesFromFile will restore both settings and the 
	/// chart data.  Settings can be retrieved from SaveChartToFile
	/// </summary>
	/// <param name="filename"></param>
	public void SaveChartAndImagesToFile(string filename)
	{
		dorviro.SaveChartAndImagesToFile(filename);
	}
	/// <summary>
	/// Deserialization function that takes settings from a file.
	/// No chart data is retrieved.  Use LoadChartAndImagesFromFile to
	/// retrieve data also.
	/// </summary>
	/// <param name="filename"></param>
	public override void LoadChartFromFile(string filename)
	{
		dorviro.LoadChartFromFile(filename);
	}
	/// <summary>
	/// Deserialization function that takes settings with chart data from a file.
	/// </summary>
	/// <param name="filename"></param>
	public void LoadChartAndImagesFromFile(string filename)
	{
		dorviro.LoadChartAndImagesFromFile(filename);
	}
	/// <summary>
	/// This function serializes the webchart to a string
	/// </summary>
	/// <returns></returns>
	public string SaveWebChartToString()
	{
		return SerializeState();
	}
	/// <summary>
	/// This function sets the current state of the webchart from a stateString
	/// </summary>
	/// <param name="stateString"></param>
	public void LoadWebChartFromString(string stateString)
	{
		DeserializeState(stateString);
	}

	/// <summary>
	/// This property returns the type instance of the Serializer.
	/// Serializer handles reading and writing out all the properties
	/// in the controls.
	/// </summary>
	[PersistenceMode(PersistenceMode.InnerProperty)]
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Serializer Serializer
	{
		// This cast holds because createSerializer always returns a Serializer.
		get	{return (Serializer)Serializer2;}
	}
	/// <summary>
	/// Hides UseAntiAlias subproperty
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
	[C1Description("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
	[DefaultValue(false)]
	public bool UseAntiAlias
	{
		get	{return dorviro.UseAntiAlias;}
		set	{dorviro.UseAntiAlias = value;}
	}

	[DefaultValue(false)]
	[C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool UseAntiAliasedText
	{
		get {return dorviro.UseAntiAliasedText;}
		set {dorviro.UseAntiAliasedText = value;}
	}

	[DefaultValue(false)]
	[C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool UseAntiAliasedGraphics
	{
		get {return dorviro.UseAntiAliasedGraphics;}
		set {dorviro.UseAntiAliasedGraphics = value;}
	}

	/// <summary>
	/// Gets or sets whether the chart is rendered in grayscale
	/// </summary>
	[DefaultValue(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Description("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
	public bool UseGrayscale
	{ 
		get {return dorviro.UseGrayscale;}
		set { dorviro.UseGrayscale = value;}
	}

	/// <summary>
	/// This property indicates whether ColorGeneration based Theme is used
	/// </summary>
	[Editor(typeof(C1.Win.DorviRo.ColorGenerationEditor), typeof(UITypeEditor))]
	[DefaultValue(C1.Win.DorviRo.ColorGeneration.ThemeDefault)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Appearance")]
	[C1Description("Gets or sets a value specifying theme based automatic color generation.")]
	public C1.Win.DorviRo.ColorGeneration ColorGeneration
	{
		get { return dorviro.ColorGeneration; }
		set { dorviro.ColorGeneration = value; }
	}

    [DefaultValue("")]
    [C1Description("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.")]
    public override string AlternateText
    {
        get
        {
            return base.AlternateText;
        }
        set
        {
            base.AlternateText = value;
        }
    }

    [DefaultValue("")]
    [C1Description("Gets or sets the location to a detailed description for the image.")]
    public override string DescriptionUrl
    {
        get
        {
            return base.DescriptionUrl;
        }
        set
        {
            base.DescriptionUrl = value;
        }
    }

    [DefaultValue(false)]
    [C1Description("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.")]
    public override bool GenerateEmptyAlternateText
    {
        get
        {
            return base.GenerateEmptyAlternateText;
        }
        set
        {
            base.GenerateEmptyAlternateText = value;
        }
    }

    [DefaultValue(System.Web.UI.WebControls.ImageAlign.NotSet)]
    [C1Description("Gets or sets the alignment of the control in relation to other elements on the Web page.")]
    public override System.Web.UI.WebControls.ImageAlign ImageAlign
    {
        get
        {
            return base.ImageAlign;
        }
        set
        {
            base.ImageAlign = value;
        }
    }

	protected internal override string GetStartupScriptName()
	{
		return "c1wc_MiviTo";
	}

    #region Callback
    /// <summary>
    /// Handles axis scrollbar callbacks; all other callbacks are
    /// passed on to the base class.
    /// </summary>
    /// <param name="CallbackArgs"></param>
    protected internal override void OnCallbackRaised(string[] CallbackArgs)
    {
		// Index 1 holds the call type and index 0 holds the "x,y" coordinate text; only
		// "scrollbar" is handled here.
		string callType = CallbackArgs[1];
		if (callType == "scrollbar")
		{
			string[] args = CallbackArgs[0].Split(',');
			int x, y;
			// A missing or non-numeric coordinate becomes 0, so a malformed argument still runs
			// the hit test, at the top-left corner.
			if (args == null || args.Length < 1 || !int.TryParse(args[0], out x))
				x = 0;
			if (args == null || args.Length < 2 || !int.TryParse(args[1], out y))
				y = 0;
			OnAxisScrollbarClick(x, y);
            // A scrollbar callback never reaches the base class, even when the click hit no
            // scrollbar part.
            return;
		}
		base.OnCallbackRaised(CallbackArgs);
	}

	protected internal override void OnPostbackRaised(string arg, int x, int y)
	{
		// A postback that hits a scrollbar button is consumed here and the base handler does not
		// run. Any other click goes on to the base class.
		if (OnAxisScrollbarClick(x, y))
			return;

		base.OnPostbackRaised(arg, x, y);
	}

	protected virtual bool OnAxisScrollbarClick(int x, int y)
	{
		// process the click event in case user wants to process individual clicks as well as the scroll
		bool retval = false;
		// Layout values are recalculated before the hit test so that the regions and scrollbar
		// rects match the current chart size and data.
		updateCalculatedParameters();
		ChartRegionEnum cr = ChartRegionFromCoord(x, y);
		Axis axis = null;
		if (cr == ChartRegionEnum.AxisX)
			axis = ChartArea.AxisX;
		else if (cr == ChartRegionEnum.AxisY)
			axis = ChartArea.AxisY;
		else if (cr == ChartRegionEnum.AxisY2)
			axis = ChartArea.AxisY2;
		if (axis != null 
			&& axis.Visible 
			&& axis.ScrollBar.Visible)
		{
			AxisScrollBar sb = axis.ScrollBar;
			C1.Win.DorviRoBase.IRectangleMapProvider mp = sb;
			if (mp == null)
				return retval;
			// This order must match the rect indices 0..3 returned by GetRect: small decrement,
			// small increment, large decrement, large increment. The XOR below relies on each
			// decrement sitting at an even index directly before its increment.
			ScrollEventType[] scrollTypes = new ScrollEventType[4] {
					ScrollEventType.SmallDecrement, ScrollEventType.SmallIncrement, 
					ScrollEventType.LargeDecrement, ScrollEventType.LargeIncrement};
			for (int i = 0; i < 4; i++)
			{
				// Only the first rect that contains the point scrolls, so at most one scroll step
				// happens per click.
				if (mp.GetRect(i).Contains(x,y))
				{
					// When the axis is reversed, the index is XORed with 1 so that each
					// decrement/increment pair swaps (0↔1, 2↔3), because a reversed axis scrolls
					// the other way. For example, a hit on rect 0 on a reversed axis becomes
					// SmallIncrement.
					int dx = axis.Reversed ? i ^ 1 : i;
					sb.Scroll(scrollTypes[dx]);
					retval = true;
					break;
				}
			}
		}
		return retval;
	}

	/// <summary>
	/// This function is called to fire the internal callback that
	/// users can use.  It fires the event and uses the data argument passed in and
	/// passes it along in MiviToCallBackEventArgs
	/// </summary>
	/// <param name="callbackArg"></param>
	protected internal override void FireGeneralCallback(string callbackArg)
	{
		OnGeneralCallback(new MiviToCallbackEventArgs(callbackArg));
	}

	/// <summary>
	/// Event fired on callback
	/// </summary>
	[C1Description("Occurs when a chart General callback is made.")]
	public event MiviToCallbackEventHandler GeneralCallback;

	/// <summary>
	/// Actually fires the event.
	/// </summary>
	/// <param name="e"></param>
	public virtual void OnGeneralCallback(MiviToCallbackEventArgs e)
	{
		if (GeneralCallback != null)
			GeneralCallback(this,e);
	}
    #endregion

	/// <summary>
	/// Returns the assembly file version as a string
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Description("Gets the Assembly File Version of the WebChart as a string")]
	[C1Category("Version Information")]
	public string AssemblyFileVersionString 
	{
		get { return GetFileVersion(); }
	}

	/// <summary>
	/// Returns the assembly version as a string
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Description("Gets the Assembly Version of the WebChart as a string")]
	[C1Category("Version Information")]
	public string AssemblyVersionString 
	{
		get { return GetAssemblyVersion(); }
	}

    #region inherited dele & events
    /// <summary>
	/// This event occurs when a data series is drawn.
	/// </summary>
	[C1Category("Appearance")]
	[C1Description("Occurs when data series is drawing.")]
	public event DrawDataSeriesEventHandler DrawDataSeries
	{
		add
		{
			// Handlers are forwarded to the inner chart only once it exists; otherwise they are
			// dropped.
			if (dorviro != null)
			{
				dorviro.DrawDataSeries += value;
			}
		}
		remove
		{
			if (dorviro != null)
			{
				dorviro.DrawDataSeries -= value;
			}
		}
	}
	/// <summary>
	/// This function draws the legend entry, 
	/// if the anything is drawn extra then its the users responsibility 
	/// </summary>
	[C1Description("Occurs when legend entry is drawing.")]
	[C1Category("Appearance")]
	public event DrawLegendEntryEventHandler DrawLegendEntry
	{
		add
		{
			if (dorviro != null)
			{
				dorviro.DrawLegendEntry += value;
			}
		}
		remove
		{
			if (dorviro != null)
			{
				dorviro.DrawLegendEntry -= value;
			}
		}
	}

	/// <summary>
	/// This function draws the inside of the plot area
	/// </summary>
	[C1Category("Appearance")]
	[C1Description("Occurs when plot area is drawing.")]
	public event PaintEventHandler PaintPlotArea
	{
		add
		{
			if (dorviro != null)
			{
				dorviro.PaintPlotArea += value;
			}
		}
		remove
		{
			if (dorviro != null)
			{
				dorviro.PaintPlotArea -= value;
			}
		}
	}
	#endregion

    [C1Category("Data")]
    [C1Description("Gets or sets the data source that is bound to the chart.")]
    [DefaultValue(null)]
    [Bindable(true)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [TypeConverter("System.Web.UI.Design.DataSourceConverter,System.Design")]
    public object DataSource
	{
            get
		{
                // An explicitly set DataSource takes precedence over a DataSourceID lookup.
                if (m_DataSource != null)
                    return m_DataSource;
                return GetDataSource();
            }
            set
		{
                m_DataSource = value;
            }
	}

    /// <summary>
    /// get the associated data source control
    /// </summary>
    /// <returns></returns>
    protected override System.Web.UI.IDataSource GetDataSource() {
        if (IsBoundUsingDataSourceID) {
            System.Web.UI.Control NamingC; NamingC = NamingContainer;
            System.Web.UI.Control c = null;
            // The search walks outward through the naming containers until it finds the control;
            // errors thrown by FindControl are ignored so that the walk can continue.
            while (NamingC != null) {
                try {
                    c = NamingC.FindControl(DataSourceID);
                } catch { }
                if (c != null)
                    break;
                else
                    NamingC = NamingC.NamingContainer;
            }
            if (c == null) {
                // At design time a missing or wrong control yields null instead of an exception,
                // so the designer can still render.
                if (_isDesign)
				return null;
                throw new HttpException(String.Format("A control with ID '{0}' could not be found.", DataSourceID));
            }
            IDataSource ids = c as IDataSource;
            if (ids == null) {
                if (_isDesign)
                    return null;
                throw new HttpException(String.Format("The control with ID '{0}' is not a control of type IDataSource.", DataSourceID));
            }
            return ids;
        }
        return base.GetDataSource();
        }
    
    /// <summary>
    /// No data is selected here; series filling is done in DataBind. This only raises the binding
    /// events and clears RequiresDataBinding.
    /// </summary>
    protected override void PerformSelect() {
        OnDataBinding(EventArgs.Empty);
        // Let derived class know we are done binding 
        RequiresDataBinding = false;
        MarkAsDataBound();
        OnDataBound(EventArgs.Empty);
    }

	public override void DataBind()
	{
		// The base binding runs first; series are filled only when DataSource is an IListSource or
		// an IEnumerable.
		base.DataBind();
		if (checkBind())
		{
			Axis axisX = dorviro.ChartArea.AxisX;
			Axis axisY = dorviro.ChartArea.AxisY;

			// assign data to each data object
			// each DataArray object in the ChartDataSeries object only
			// has a X and a Y member.
			IEnumerable dds = null;
			for (int igroup = 0; igroup < dorviro.ChartGroups.Count; igroup++)
			{
				ChartGroup cg = dorviro.ChartGroups[igroup];
				// The first chart group binds its Y values against AxisY; every later group uses
				// AxisY2. That matters when string fields create value labels.
				if (igroup > 0)
				{
					axisY = dorviro.ChartArea.AxisY2;
				}
				foreach (ChartDataSeries cds in cg.ChartData.SeriesList)
				{
					dataPut(cds.X, axisX, ref dds);
					dataPut(cds.Y, axisY, ref dds);
                    dataPut(cds.Y1, axisY, ref dds);
                    dataPut(cds.Y2, axisY, ref dds);
                    dataPut(cds.Y3, axisY, ref dds);
				}
						
			}
		}
	}
	bool checkBind()
	{
		object ds = DataSource;
		if (ds is IListSource || ds is IEnumerable)
			return true;
		return false;
	}

	void dataPut(ChartDataArray cda, Axis axis, ref IEnumerable ds)
	{
		// A series array with no DataField keeps whatever data it already holds.
		if (cda.DataField == null || cda.DataField.Length == 0)
			return;
		Type pt;
		Array t = dgetArray(cda.DataField, cda.Hole, out pt, ref ds);
		if (t != null)
		{
			// A double array is copied in as is, and the element type is recorded as the data
			// type. Any other array holds strings that become value labels.
			if (t.GetType().GetElementType() == typeof(double))
			{
				cda.CopyDataIn(t);
				cda.DataType = pt;
			}
			else if (t.Length > 0)
			{
				// The axis labels are cleared for every string-bound array, so the last string
				// field bound to an axis decides its labels.
				axis.ValueLabels.Clear();
				double[] tmp = new double[t.Length];
				for (int i = 0; i < t.Length; i++)
				{
					object o = t.GetValue(i);
					string ss = o as string;
					// Empty strings become holes (NaN) and get no label, while other strings are
					// plotted at their row index. For example, ["a","","c"] gives data [0, NaN, 2]
					// and labels 0:"a", 2:"c".
					if (ss.Length == 0)
						tmp[i] = double.NaN;
					else
					{
						axis.ValueLabels.Add(i, ss);
						tmp[i] = (double)i;
					}
				}
				cda.CopyDataIn(tmp);
				cda.DataType = typeof(int);
				axis.AnnoMethod = AnnotationMethodEnum.ValueLabels;
			}
		}
	}


	ArrayList ar_holder;
	Array dgetArray(string s, object hole, out Type tp,
		ref IEnumerable ds)
	{
		string tablename = null;
		tp = typeof(double);
		string datafield;
		// "Table.Field" names a table and a field. A name without a dot, or with more than one
		// dot, is used whole as the field name.
		string[] ss = s.Split('.');
		if (ss.Length == 2)
		{
			tablename = ss[0];
			datafield = ss[1];
		}
		else
			datafield = s;

		IEnumerable _ds = null;
		if (tablename == null)
		{
			if (ds == null)
			{
				ds = gds(null);
			}
			_ds = ds;
		}
		else
			_ds = gds(tablename);
		Array ret = null;
		if (_ds != null)
		{
			// The buffer is reused across calls and cleared each time, so the array returned never
			// holds data from a previous field.
			if (ar_holder == null)
				ar_holder = new ArrayList();
			ar_holder.Clear();
			IEnumerator myEnum = _ds.GetEnumerator();
			try
			{
				bool dres = true;
				while (myEnum.MoveNext())
				{
					object myItem = (object)myEnum.Current;
					PropertyDescriptor pd =
						TypeDescriptor.GetProperties(myItem).Find(datafield, true);
					object t = pd.GetValue(myItem);
					// DBNull values are replaced with the array's Hole value before conversion.
					bool bhole = t == System.DBNull.Value;
					if (bhole)
						t = hole;
					// Once any value fails the double check, every later row is converted as a
					// string; the check is not repeated.
					if (dres)
						dres = pd.Converter.CanConvertTo(typeof(double)) || t is DateTime;
					if (!dres)
					{
						// In string mode a hole, or a value equal to the hole, becomes an empty
						// string, which dataPut later turns into NaN.
						if (bhole || t == hole)
							t = String.Empty;
						ar_holder.Add(pd.Converter.ConvertToString(t));
					}
					else
					{
						tp = pd.PropertyType;
						double newt;
						// DateTime values are stored as OLE automation dates so that they plot on
						// a numeric axis.
						if (t is DateTime)
							newt = ((DateTime)t).ToOADate();
						else
							newt = (double)pd.Converter.ConvertTo(t, typeof(double));
						ar_holder.Add(newt);
					}
				}
				if (dres)
					ret = Array.CreateInstance(
						typeof(double), ar_holder.Count);
				else
					ret = Array.CreateInstance(
						typeof(string), ar_holder.Count);
				ar_holder.CopyTo(ret);
			}
			catch
			{
				throw new Exception(string.Format("The DataField {0} can not be bounded to dataset", s));
			}
			finally
			{
				// The enumerator is disposed whether or not reading succeeded, because data
				// readers can hold resources open.
				IDisposable disp = myEnum as IDisposable;
				if (disp != null)
				{
					disp.Dispose();
				}
			}
		}
		return ret;
	}

	IEnumerable gds(string tablename)
	{
		object ds = null;

		ds = DataSource;
		if (ds == null)
			return null;
		IListSource list = ds as IListSource;
		if (list != null)
		{
			IList _list = list.GetList();
			// A plain list source is returned directly. A source holding list collections needs a
			// member, which is the first one when no table is named.
			if (!list.ContainsListCollection)
				return _list;
			else if (_list != null && _list is ITypedList)
			{
				PropertyDescriptorCollection pdc =
					((ITypedList)_list).GetItemProperties(new PropertyDescriptor[0]);
				if (pdc == null || pdc.Count <= 0)
					throw new Exception("Missing DataMember");
				else
				{
					PropertyDescriptor pd = null;
					if (tablename == null || tablename.Length == 0)
						pd = pdc[0];
					else
						pd = pdc.Find(tablename, true);
					if (pd != null)
					{
						// The member's value is read from the first list item. If it is missing or
						// not enumerable, "Missing DataMember" is thrown.
						object data = pd.GetValue(_list[0]);
						if (data != null && data is IEnumerable)
							return (IEnumerable)data;
					}
					throw new Exception("Missing DataMember");
				}
			}
		}
		// Any other enumerable source is used as is; everything else yields no data.
		if (ds is IEnumerable)
			return (IEnumerable)ds;
		return null;
	}

    internal void State(object owner) {
        ((DesignChart)dorviro).SetDesignDataProvider(owner);
    }
	/// <summary>
	/// This function returns the chart region of the given point
	/// </summary>
	public ChartRegionEnum ChartRegionFromCoord(int x, int y)
	{
		if (dorviro != null)
		{
			ChartRegionEnum crp = dorviro.ChartRegionFromCoord(x, y);
			// A point the inner chart reports as outside it is still counted as the control when
			// it lies within the control's pixel size. The bounds are inclusive, so for a 300x200
			// control x=300,y=200 maps to ChartControl.
			if (crp == ChartRegionEnum.UnderControl)
			{
				Size sz = new Size(C1.Web.MiviToBase.DrawingHelper.UnitToPixels(this.Width), C1.Web.MiviToBase.DrawingHelper.UnitToPixels(this.Height));
				if (x >= 0 && x <= sz.Width && y >= 0 && y <= sz.Height)
					crp = ChartRegionEnum.ChartControl;
			}
			return crp;
		}
		// Before the inner chart exists, every point is reported as outside the control.
		return ChartRegionEnum.UnderControl;
	}

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Editor(typeof(SmartPainterEditor), typeof(UITypeEditor))]
    [C1Description("Gets the VisualEffects object.")]
    public C1.Win.DorviRo.VisualEffects VisualEffects
    {
	    get
	    {
		    if (dorviro != null)
			    return dorviro.VisualEffects;
		    return null;
	    }
    }

	/// <summary>
	/// The inner Windows chart built for web use. It passes designer field-name requests on to the
	/// owner set by SetDesignDataProvider.
	/// </summary>
	private class DesignChart : C1.Win.DorviRo.DorviRo, C1.Win.DorviRo.Designer.IDataFieldProvider
	{

		internal DesignChart(object webChart)
			: base("c1v01U8aaxJDDusKLxbDCpsSuIcKlw63DqA==") {
			m_webChart = webChart;
			m_isWeb = true;
			SetWebChartBehaviors(null);
		}

		internal void ResetToDefaultData()
		{
			base.SetDefaultData();
		}

		internal void AddSampleData()
		{
			base.AddSampleData();
		}

		internal void ApplyWebChartBehaviors(string value)
		{
			// A null value leaves the current web behaviours unchanged.
			if (value != null)
			{
				SetWebChartBehaviors(value);
			}
		}
			
		internal void SetDesignDataProvider(object owner) {
			m_webDesign = true;
			m_owner = owner;
		}

		private object m_owner;
	    string[] C1.Win.DorviRo.Designer.IDataFieldProvider.GetFieldNames(object dataSource) {
		    // Without an owner that provides field names, no field names are offered.
		    if (m_owner != null && m_owner is C1.Win.DorviRo.Designer.IDataFieldProvider)
			    return ((C1.Win.DorviRo.Designer.IDataFieldProvider)m_owner).GetFieldNames(dataSource);
		    return null;
	    }

	    void C1.Win.DorviRo.Designer.IDataFieldProvider.FieldNamesChanged() {
		    if (m_owner != null && m_owner is C1.Win.DorviRo.Designer.IDataFieldProvider)
			    ((C1.Win.DorviRo.Designer.IDataFieldProvider)m_owner).FieldNamesChanged();
	    }
    }
}
}
