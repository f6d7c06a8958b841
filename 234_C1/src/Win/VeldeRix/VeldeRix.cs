using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Security;
using System.Text;
using System.Windows.Forms.Design;

using System.ComponentModel;
using System.ComponentModel.Design;

using System.Windows.Forms;

using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;

using C1.Win.VeldeRixBase;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// DorviRo is a 3D chart control for .NET Framework
	/// that can display one or more 3D charts in one control.
	/// </summary>
	[ToolboxItem(true), LicenseProvider()]
	[LocalizedDescription("The VelteNor VeldeRix control.")]
	[Designer(typeof(ChartDesigner))]
    [ToolboxBitmap(typeof(VeldeRix), "VeldeRix.png")]
    public class VeldeRix : C1.Win.VeldeRixBase.baseChart, IThemeable
	{


		// --------------------------------
		// Member variables
		// --------------------------------
        private System.ComponentModel.Container components;	

		private Chart3DLabels _clab;
	
		private Chart3DGroups _groups;
		private Style _cs;
		private Style _as;
		private Style _hs;
		private Style _fS;
		private Style _lS;
		private Style _llS;
		private Title _hdr;
		private Title _ftr;


		internal LicenseValidator chartCore;
		internal bool isSavingTemplate;
		private bool _warning;
		private Interaction _interactionObject;

		#region Style Model
		
		/// <summary>
		/// Rewires every owned style to a parent taken from the new context, so lookups that fall
		/// back to the context's overrides see the new values. The setter assumes _cs, _as, _hs,
		/// _fS, _lS and _llS already exist, which holds only after _init has run.
		/// </summary>
		internal Chart3DStyleContext StyleContext
		{
			get { return _context; }
			set
			{
				_context = value;
				
				// The handler is detached while the parent is changed and attached again
				// afterwards, so SetParent does not raise OnStyleChanged mid-update; detaching
				// first also keeps a repeated set from attaching it twice.
				m_ctrlStyle.StyleChanged -= new StyleChangedEventHandler(OnStyleChanged);
				m_ctrlStyle.SetParent(_context.GetOverrideBeforeTheme("Control"));
				_cs._style = m_ctrlStyle;
				m_ctrlStyle.StyleChanged += new StyleChangedEventHandler(OnStyleChanged);

				m_areaStyle.SetParent(_context.GetOverrideBeforeTheme("Area"));
				_as._style = m_areaStyle;
				ChartArea.setStyle(m_areaStyle);

				m_footerStyle.SetParent(_context.GetOverrideBeforeTheme("Footer"));
				_fS._style = m_footerStyle;
				m_footer.setStyle(m_footerStyle);

				m_headerStyle.SetParent(_context.GetOverrideBeforeTheme("Header"));
				_hs._style = m_headerStyle;
				m_header.setStyle(m_headerStyle);

				m_legendStyle.SetParent(_context.GetOverrideBeforeTheme("Legend"));
				_lS._style = m_legendStyle;
				Legend.setStyle(m_legendStyle);

				// Labels take their override directly, and _llS is pointed at the resulting
				// default label style instead of a style of its own.
				ChartLabels.ApplyStyle(_context.GetOverrideBeforeTheme("LabelStyleDefault"));
				_llS._style = ChartLabels.DefaultLabelStyle;
			}
		}

		#endregion
		
		/// <summary>
		/// Builds the group, area, legend, label, style wrapper and title objects afresh. Reset
		/// calls this after base.Reset, so the old wrappers are dropped and public properties such
		/// as Style and Header return new objects.
		/// </summary>
		private void _init()
		{
			_groups = new Chart3DGroups(this);
			m_chartarea = new Chart3DArea(m_areaStyle, this);
			m_chartlegend = new Chart3DLegend(m_legendStyle, this);
			_clab = new Chart3DLabels( this	);
			_cs = new Style(m_ctrlStyle);
			_as = new Style(m_areaStyle) ;
			_hs = new Style(m_headerStyle);
			_fS = new Style(m_footerStyle);			
			_lS = new Style(m_legendStyle);
			// Created after _clab because it wraps that object's default label style.
			_llS = new Style(_clab.DefaultLabelStyle);
			_hdr = new Title(base.Header);
			_ftr = new Title(base.Footer);
			m_propbag = new Chart3DPropBag(this);

			// Drops any cached Interaction so the next Interaction access builds one bound to the
			// new ChartArea view.
			if(_interactionObject != null)
				_interactionObject = null;
		}

		/// <summary>
		/// Resets all control properties to their default value.
		/// </summary>
		public override void Reset()
		{
			// Reset order matters: base state is cleared first, then the local objects are rebuilt
			// on top of it, then Group0 is refreshed and styles initialized against the new
			// objects.
			License();


			base.Reset();
			
			_init();


			// Group0 may be absent after the reset, so the refresh is skipped in that case.
			if(ChartGroups != null && ChartGroups.Group0 != null)
			{
				ChartGroups.Group0.RefreshChart();
			}

			initStyle();
		}

		/// <summary>
		/// Initializes a new instance of the VeldeRix class.
		/// </summary>
		public VeldeRix()
		{
			// The license check runs only when the constructor is called from another assembly;
			// construction from inside this assembly uses a validator built with false.
			if (!Assembly.GetCallingAssembly().Equals(Assembly.GetExecutingAssembly()))
			{
				chartCore = new LicenseValidator();
				chartCore.Validate(typeof(VeldeRix), this);
			}
			else
			{
				chartCore = new LicenseValidator(false);
			}

			_Init();

			_init();
		}
		 
		/// <summary>
		/// Initializes a new instance of the VeldeRix class.
		/// </summary>
		/// <param name="info">Serialized data</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected VeldeRix(String info)
			: base(info)
		{
			// Used when creating from serialized data; the calling assembly is passed on so
			// validation considers who created the control.
			chartCore = new LicenseValidator(info);
			chartCore.Validate(typeof(VeldeRix), this, Assembly.GetCallingAssembly());

			_Init();

			_init();
		}
		 
		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		public void Dispose()
		{
			// The license is released before the container and base are disposed.
			chartCore.ReleaseLicense();
			if(components != null)
				components.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Finishes the initialization cycle for the display table. 
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			// At design time an empty chart is given default groups and data so it shows
			// something; EndInit and OnCreateControl both check, and only the first to see zero
			// groups fills them.
			if(DesignMode && ChartGroups.ChartGroupsCollection.Count == 0 )
			{
				ChartGroups.ChartGroupsCollection.SetDefaultGroups();								
				ChartGroups[0].ChartData.SetDefaultData();
			}
		}

		/// <summary>
		/// Fires the OnCreateControl event.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if(DesignMode && ChartGroups.ChartGroupsCollection.Count == 0 )
			{
				ChartGroups.ChartGroupsCollection.SetDefaultGroups();
				ChartGroups[0].ChartData.SetDefaultData();
				// Passes false because the defaults were just set on the lines above.
				SetDefaultChart(false);
			}
		}

		/// <summary>
		/// Applies the default look; initdata also replaces groups and data with defaults.
		/// ChartGroups[0] must exist, so with initdata false the caller must have created a group
		/// first.
		/// </summary>
		internal protected void SetDefaultChart(bool initdata)
		{
			License();

			if(initdata)
			{
				ChartGroups.ChartGroupsCollection.SetDefaultGroups();
				ChartGroups[0].ChartData.SetDefaultData();
			}

			// On the web the whole control background takes the window color; otherwise only the
			// chart area does.
			if(m_isWeb)
				BackColor = SystemColors.Window;
			else
				ChartArea.Style.BackColor = SystemColors.Window;

			this.Header.Visible = false;
			this.Footer.Visible = false;

			ChartArea.Style.ForeColor = SystemColors.ControlDarkDark;
			ChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
			ChartArea.Style.Border.Color= SystemColors.ControlDark;
			ChartArea.Style.Border.Rounding.All = 10;

			this.Style.Border.BorderStyle= BorderStyleEnum.Solid;
			this.Style.Border.Thickness	= 1;
			this.Style.Border.Color= SystemColors.ControlDark;

			Chart3DElevation el = ChartGroups[0].Elevation;
			el.MeshBottomColor = Color.DarkBlue;
			el.MeshTopColor = Color.DarkRed;
			el.ShadedBottomColor = Color.LightBlue;
			el.ShadedTopColor = Color.MistyRose;
			ChartGroups.ContourStyles.ColorSet = ColorSetEnum.RevRainbow;

			initStyle();
		}

		// --------------------------------
		// Properties
		// --------------------------------

		#region Properties 



		#region Properties without Category

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing when rendering the chart. 
		/// </summary>
		[Browsable(false),
		Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently."),
		LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart."),
		DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public new bool UseAntiAlias
		{
			get
			{
				return base.UseAntiAlias;
			}
			set
			{
				base.UseAntiAlias = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).
		/// </summary>
		[LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseAntiAliasedText
		{
			get
			{
				return base.UseAntiAliasedText;
			}
			set
			{
				base.UseAntiAliasedText = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).
		/// </summary>
		[LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseAntiAliasedGraphics
		{
			get
			{
				return base.UseAntiAliasedGraphics;
			}
			set
			{
				base.UseAntiAliasedGraphics = value;
			}
		}


		internal bool ShowWarningBox
		{
			// The warning box shows in the designer and while a wizard or properties dialog opened
			// by this control is showing.
			get	{ return DesignMode || _warning;} 
		}

		
		/// <summary>
		/// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
		/// </summary>
        [DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
		public new bool UseGrayscale
		{
			get
			{
				return base.UseGrayscale;
			}
			set
			{
				base.UseGrayscale = value;
			}
		}
		#endregion

		#endregion
		
        // --------------------------------
		// Object methods
		// --------------------------------

        #region public class methods


		// Draw method 
		// --------------------------------
		/// <summary>
		/// Renders the chart to the given graphics object.
		/// </summary>
		/// <param name="g">Graphics object of drawing surface</param>
		/// <param name="r">Drawing rectangle which could be any portion of the Bounds</param>
		public override void Draw(Graphics g, Rectangle r)
		{
			// Legend visibility is updated before base.Draw so layout uses the current value.
			Legend.UpdateVisibility();

			// When the target rectangle is offset, drawing is moved by a transform and the
			// rectangle rebased to 0,0, so all later drawing works in local coordinates; for r at
			// (50, 20) everything is shifted by 50 and 20.
			bool translate =  r.X != 0 || r.Y != 0;
			Point transPoint = Point.Empty;
			if(translate)
			{
				transPoint = r.Location;
				g.TranslateTransform(r.X, r.Y);
				r.X = 0;
				r.Y = 0;
			}

			base.Draw(g, r);


			// Labels draw only when an interaction exists, and during a capture only if the
			// preview method is full, so dragging with a lighter preview skips labels.
			if(ChartArea.View.Interaction != null)
			{
				if(!ChartArea.View.Interaction.IsCapture || ChartArea.View.PreviewMethod == PreviewMethodEnum.PreviewFull)
				{
					// LayoutLabels fires before labels draw so handlers can place them for this
					// frame.
					if(HasLayoutLabels)
					{
						OnLayoutLabels(System.EventArgs.Empty);
					}
					_clab.DrawLabels(g, r);
				}
			}
			
			string nagMsg = null;
			
			if(chartCore.IsRunningAtRuntime() && chartCore.IsLicensed())
			{
                nagMsg = LocalizationManager.GetString("This image was generated\nby an evaluation version\nof VelteNor DorviRo");
			}

			// An error message shows only when no other overlay message was chosen, so at most one
			// text is drawn.
			if(nagMsg == null && ErrorMessage != null)
			{
				nagMsg = ErrorMessage;
			}

			if(nagMsg != null)
			{
				drawNagText(g, nagMsg, r.Size);
			}

			// Undoes the earlier translation so the caller's Graphics is returned with its
			// transform as before.
			if(translate && !transPoint.IsEmpty)
			{
				g.TranslateTransform(-transPoint.X, -transPoint.Y);
			}
		}

		private void _Init()
		{ }

		#endregion

		#region public properties

        // Repaint
        /// <summary>
        /// Allows the control to redraw itself
        /// </summary>
        /// <value>
        /// Disable the repaint property to allow the control to process property change
        /// monitoring uneffected by chart and chartarea repainting.
        /// </value>
        [DefaultValue(true)]
        [LocalizedCategory("Behavior"), LocalizedDescription("Gets or sets permission to allow the chart to redraw itself")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Repaint
        {
            get { return _drawchart; }

            set
            {

                // Turning repaint back on resets the refresh counter and invalidates, so changes
                // made while it was off appear at once.
                _drawchart = value;
                if (value)
                {
                    m_refreshCounter = 0;
                    Invalidate();
                }
            }
        }

		#region Properties with Category Misc
		
		/// <summary>
		/// Gets the control chart area object
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedCategory("Misc"), LocalizedDescription("Gets the control chart area object")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Chart3DArea ChartArea 
		{ 
			get {return (Chart3DArea)base.ChartArea; }
		}

		/// <summary>
		/// Gets the control legend object
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedCategory("Titles"), LocalizedDescription("Gets the control legend object")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Chart3DLegend Legend
		{
			get {return (Chart3DLegend)base.Legend; }
		}

		/// <summary>
		/// Gets the control chart labels object
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedCategory("Misc"), LocalizedDescription("Gets the control chart labels object")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Chart3DLabels ChartLabels
		{
			get { return _clab; }
		}

		/// <summary>
		/// Gets the control chart groups object
		/// </summary>
		[LocalizedCategory("Misc"), LocalizedDescription("Gets the control chart groups object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DGroups ChartGroups
		{
			get { return _groups; }
		}
		
		#endregion
	
		#region Properties with Category Styles

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		LocalizedCategory("Styles")]
		internal VeldeRixBase.baseChartStyle baseStyle { get { return base.Style; } }

		/// <summary>
		/// Gets the chart style
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Styles"), LocalizedDescription("Gets the chart style")]
		public new Style Style
		{
			get{ return _cs; }
		}

		/// <summary>
		/// Gets the legend style
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Styles"), LocalizedDescription("Gets the legend style")]
		public Style LegendStyle
		{
			get{ return _lS; }
		}

		/// <summary>
		/// Gets the footer style
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Styles"), LocalizedDescription("Gets the footer style")]
		public Style FooterStyle
		{
			get{ return _fS; }
		}

		/// <summary>
		/// Gets the header style
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Styles"), LocalizedDescription("Gets the header style")]
		public Style HeaderStyle
		{
			get{ return _hs; }
		}

		/// <summary>
		/// Gets the default label style
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Styles"), LocalizedDescription("Gets the default label style")]
		public Style DefaultLabelStyle
		{
			get{ return _llS; }
		}

		/// <summary>
		/// Gets the chart area style
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Styles"), LocalizedDescription("Gets the chart area style")]
		public Style AreaStyle
		{
			get{ return _as; }
		}

		#endregion
	
		#region Properties with Category Titles	
	
		/// <summary>
		/// Gets the control header object
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Titles"), LocalizedDescription("Gets the control header object")]
		public new Title Header
		{
			get {return _hdr; }
		}
        
		/// <summary>
		/// Gets the control footer object
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Titles"), LocalizedDescription("Gets the control footer object")]
		public new Title Footer
		{
			get	{ return _ftr; }
		}
        #endregion

		#endregion
  
        // --------------------------------
		// Object Serialization methods
		// --------------------------------
        #region Save Chart Properties
        /// <summary>
        /// Reads the chart properties and saves them to a file.
        /// </summary>
        /// <param name="filename">The filename.</param>
		public void SaveChartToFile(string filename)
		{
            m_propbag.SaveFile(filename);
		}
		/// <summary>
		/// Reads the chart properties and returns them in a string.
		/// </summary>
		/// <returns>Returns a string of the chart properties</returns>
		public override string SaveChartToString()
		{
            return m_propbag.GetProperties();
 		}

		/// <summary>
		/// Reads the chart properties and returns them in a string.
		/// </summary>
		/// <param name="formatting">Flag to indent elements in serialization string.</param>
		/// <returns>Returns a string of the chart properties</returns>
		public string SaveChartToString(bool formatting)
		{
            return m_propbag.GetProperties(formatting);
 		}

		#endregion


		#region Load Properties

		/// <summary>
		/// Reads chart properties from a given file and applies them to the chart.
		/// </summary>
		/// <param name="filename">A string, the file to load the properties from</param>
		public void LoadChartFromFile(string filename)
		{
            m_propbag.ReadFile(filename);
		}
		/// <summary>
		/// Reads chart properties from a string and applies them to the chart.
		/// </summary>
		/// <param name="s">A string of chart properties</param>
		public override void LoadChartFromString(string s)
		{
            m_propbag.ReadProperties(s);
 		}

		/// <summary>
		/// Saves the template properties of the chart to a given file.
		/// </summary>
		/// <param name="filename">A string, the file to save the properties to</param>
		public void SaveChartTemplateToFile(string filename)
		{
            // The flag makes the property bag write template properties only. It is cleared
            // whether or not SaveFile throws.
            isSavingTemplate = true;
            try
            {
                m_propbag.SaveFile(filename); 
            }
            finally
            {
                isSavingTemplate = false;
            }
		}
        /// <summary>
		/// Reads template properties from baseChart object and returns them as a string.
		/// </summary>
		/// <returns>A string containing the template properties</returns>
		public string SaveChartTemplateToString()
		{
			return SaveChartTemplateToString(false);
		}

		/// <summary>
		/// Reads template properties from baseChart object and returns them as a string.
		/// </summary>
		/// <param name="formatting">Flag to indent elements in serialization string.</param>
		/// <returns>A string containing the template properties</returns>
		public string SaveChartTemplateToString(bool formatting)
		{
            // The flag is not cleared if GetProperties throws.
            isSavingTemplate = true;
            string s = m_propbag.GetProperties(formatting);                
            isSavingTemplate = false;
			return s;
		}

		/// <summary>
		/// Reads template properties from a given file and applies them to the baseChart object.
		/// </summary>
		/// <param name="filename">A string, the file to load the properties from</param>
		public void LoadChartTemplateFromFile(string filename)
		{
            // The current data is detached from Group0 before reading, so the template load cannot
            // replace or clear it; the group is fetched again afterwards because reading may have
            // replaced Group0 with a new object.
            Chart3DGroup g = ChartGroups.Group0;
            Chart3DData d = g.ChartData;
            g.ChartData = null;

            // While this flag is set, the property bag treats the read as a template load. It is
            // reset even if ReadFile throws, and a failed load gives the data back to the group.
            isSavingTemplate = true;
            try
            {
                m_propbag.ReadFile(filename);
            }
            catch
            {
                g.ChartData = d;
                throw;
            }
            finally
            {
                isSavingTemplate = false;
            }

            // Group0 is looked up again here rather than reusing g, since the read may have
            // rebuilt the groups; the saved data is then reattached to both the group and its
            // contour.
            Chart3DGroup ng = ChartGroups.Group0;
            ng.ChartData = d;
            ng.Contour.Data= d;
            // The contour is told about the reattached data before RefreshChart, so the refresh
            // draws contours from current data.
            ng.Contour.NotifyChanges();          
            ng.RefreshChart();            
		}

		/// <summary>
		/// Reads template properties from a string and applies them to the chart.
		/// </summary>
		/// <param name="s">A string of template properties</param>
		public void LoadChartTemplateFromString(string s)
		{
            // Same order as LoadChartTemplateFromFile: detach data, read the template, re-fetch
            // Group0 and reattach the data. The flag stays set if ReadProperties throws.
            Chart3DGroup g = ChartGroups.Group0;
            Chart3DData d = g.ChartData;
            g.ChartData = null;

            isSavingTemplate = true;
            m_propbag.ReadProperties(s);
            isSavingTemplate = false;

            Chart3DGroup ng = ChartGroups.Group0;
            ng.ChartData = d;
            ng.Contour.Data= d;
            ng.Contour.NotifyChanges();
            ng.RefreshChart();            
		}
		#endregion

		#region Save and Load Localizations

		/// <summary>
		/// Saves a file that contains a list of the current localization strings.
		/// This method can be used to quickly create a file containing all of the
		/// strings to be localized by the localization utility.
		/// </summary>
		/// <param name="LocalizationFile">The name of the file to save.</param>
		/// <returns>True if the new file is created</returns>
		public bool SaveLocalizations(string LocalizationFile)
		{
			return LocalizationManager.SaveToFile(LocalizationFile);
		}

		/// <summary>
		/// Saves the localization strings to a stream. This method can be used
		/// to quickly create a file containing all of the strings to be localized
		/// by the localization utility.
		/// </summary>
		/// <param name="stream">The stream used to store the localization strings.</param>
		/// <returns>True when saving is sucessfull</returns>
		public bool SaveLocalizations(Stream stream)
		{
			return LocalizationManager.SaveToStream(stream);
		}

		/// <summary>
		/// Saves the localization strings to an array of bytes. This method can be used
		/// to quickly create a string containing all of the strings to be localized
		/// by the localization utility.
		/// </summary>
		/// <param name="byteArray">The array of bytes used to store the localization strings.</param>
		/// <returns>True when saving is sucessfull</returns>
		public bool SaveLocalizations(out byte[] byteArray)
		{
			return LocalizationManager.SaveToBytes(out byteArray);
		}

		/// <summary>
		/// Updates the current instance of the control to use the cached string tables.
		/// </summary>
		/// <param name="LocalizationFile">The name of the file containing the 
		/// localization strings.</param>
		/// <returns>True when loading is sucessfull</returns>
		public bool LoadLocalizations(string LocalizationFile)
		{
			return LocalizationManager.LoadFromFile(LocalizationFile);
		}

		/// <summary>
		/// Updates the current instance of the control to use the cached string tables.
		/// </summary>
		/// <param name="stream">The stream used to read the localization strings.</param>
		/// <returns>True when loading is sucessfull</returns>
		public bool LoadLocalizations(Stream stream)
		{
			return LocalizationManager.LoadFromStream(stream);
		}

		/// <summary>
		/// Updates the current instance of the control to use the cached string tables.
		/// </summary>
		/// <param name="byteArray">The array of bytes used to read the localization strings.</param>
		/// <returns>True when loading is sucessfull</returns>
		public bool LoadLocalizations(byte[] byteArray)
		{
			return LocalizationManager.LoadFromBytes(byteArray);
		}
		#endregion

		#region AssemblyVersion

		#region Properties with Category Version Information

		/// <summary>
		/// Gets the Assembly File Version of the Chart as a string
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Version Information"), LocalizedDescription("Gets the Assembly File Version of the Chart as a string")]
		public string AssemblyFileVersionString
		{
			get	{ return GetAssemblyFileVersionString();}
		}

		/// <summary>
		/// Gets the Assembly Version of the Chart as a string
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Version Information"), LocalizedDescription("Gets the Assembly Version of the Chart as a string")]
		public string AssemblyVersionString
		{
			get	{ return GetAssemblyVersionString();}
		}

		#endregion

		#endregion

        #region Save and Load GDI Drawings and Windows Metafiles

        #region Get Image
        /// <summary>
        /// Returns a rendering of the chart as an Image using the current size. 
		/// </summary>
		/// <returns>Returns an image of the chart</returns>
		public Image GetImage()
		{
			return GetImageEx();
		}
		/// <summary>
		/// Returns a rendering of the chart as an Image using the given size. 
		/// </summary>
		/// <param name="sz">The size of the image</param>
		/// <returns>Returns an image of the chart</returns>
		public Image GetImage(System.Drawing.Size sz)
		{
			return GetImageEx(sz);
		}
		/// <summary>
		/// Returns a rendering of the chart as an Image using the given size and image format. 
		/// </summary>
		/// <param name="imgFmt">The format of the image</param>
		/// <param name="sz">The size of the image</param>
		/// <returns>Returns an image of the chart</returns>
		public Image GetImage(ImageFormat imgFmt, System.Drawing.Size sz)
		{
			return GetImageEx(imgFmt, sz);
		}
		/// <summary>
		/// Returns a rendering of the chart as an Image using the given image format. 
		/// </summary>
		/// <param name="imgFmt">The format of the image</param>
		/// <returns>Returns an image of the chart</returns>
		public Image GetImage(ImageFormat imgFmt)
		{
			return GetImageEx(imgFmt);
		}
		#endregion


		#region Get Metafile
		/// <summary>
		/// Returns a rendering of the chart as a metafile (.EMF) image using the given size and format. 
		/// </summary>
		/// <param name="sz">The size of the image</param>
		/// <param name="emfType">The emf type of the image</param>
		/// <returns>Returns an metafile image of the chart</returns>
		public Metafile GetMetafile(System.Drawing.Size sz, EmfType emfType)
		{	
			return retrieveMetafile(sz, emfType);			
		}
		/// <summary>
		/// Returns a rendering of the chart as a metafile (.EMF) image using the given size. 
		/// </summary>
		/// <param name="sz">The size of the image</param>
		/// <returns>Returns an metafile image of the chart</returns>
		public Metafile GetMetafile(System.Drawing.Size sz)
		{
			return retrieveMetafile(sz, System.Drawing.Imaging.EmfType.EmfPlusDual);			
		}
		/// <summary>
		/// Returns a rendering of the chart as a metafile (.EMF) image using the control size. 
		/// </summary>
		/// <returns>Returns an metafile image of the chart</returns>
		public Metafile GetMetafile()
		{	
			return retrieveMetafile(this.Size, System.Drawing.Imaging.EmfType.EmfPlusDual);	
		}
		#endregion

		#region Save Image

		/// <summary>
		/// Saves an image of the chart with the given size and format to a stream.
		/// </summary>
		/// <param name="stream">The stream the image will be saved to</param>
		/// <param name="imgFmt">The format of the image to save</param>
		/// <param name="sz">The size of the image to save</param>
		public void SaveImage(Stream stream, ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(stream, imgFmt, sz);
		}
		/// <summary>
		/// Saves an image of the chart using the given image format to a stream.
		/// </summary>
		/// <param name="stream">The stream the image will be saved to</param>
		/// <param name="imgFmt">The format of the image to save</param>
		public void SaveImage(Stream stream, ImageFormat imgFmt)
		{
			saveImage(stream, imgFmt);
		}

		/// <summary>
		/// Saves an image of the chart with the given size and format as an array of bytes.
		/// </summary>
		/// <param name="byteArray">The byte array that will contain the image</param>
		/// <param name="imgFmt">The format of the image to save</param>
		/// <param name="sz">The size of the image to save</param>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(ref byteArray, imgFmt, sz);
		}
		/// <summary>
		/// Saves an image of the chart using the given image format as an array of bytes.
		/// </summary>
		/// <param name="byteArray">The byte array that will contain the image</param>
		/// <param name="imgFmt">The format of the image to save</param>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt)
		{
			saveImage(ref byteArray, imgFmt);
		}
		
		/// <summary>
		/// Saves an image of the chart with the given size and format to disk.
		/// </summary>
		/// <param name="imgFmt">The format of the image to save</param>
		/// <param name="sz">The size of the image to save</param>
		public void SaveImage(ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImageEx(imgFmt, sz);
		}
		/// <summary>
		/// Saves an image of the chart using the given image format to disk.
		/// </summary>
		/// <param name="imgFmt">The format of the image to save</param>
		public void SaveImage(ImageFormat imgFmt)
		{
			saveImageEx(imgFmt);
		}

		/// <summary>
		/// Saves an image of the chart with the given size and format to a file.
		/// </summary>
		/// <param name="filename">The filename of the image to save</param>
		/// <param name="imgFmt">The format of the image to save</param>
		/// <param name="sz">The size of the image to save</param>
		public void SaveImage(string filename, ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(filename, imgFmt, sz);
		}
		/// <summary>
		/// Saves an image of the chart using the given image format to a file.
		/// </summary>
		/// <param name="filename">The filename of the image to save</param>
		/// <param name="imgFmt">The format of the image to save</param>
		public void SaveImage(string filename, ImageFormat imgFmt)
		{
			saveImage(filename, imgFmt);
		}		
		#endregion
        #endregion

		#region Printing

		#region Print Chart
		/// <summary>
		/// Print the chart object using a scaling parameter listed below.
		/// </summary>
		/// <param name="scaling">Determines how the chart should be scaled when printed</param>
		/// <param name="r">Defines the area of the page into which the chart will fit for printing</param>
		/// <param name="ps">Allows customization of the print job by passing in a PageSettings object</param>
		/// <param name="bitmap">Flag to indicate if chart should be printed as a bitmap</param>
		public void PrintChart(PrintScaleEnum scaling,
			Rectangle r,
			PageSettings ps,
			bool bitmap)
		{
			base.PrintChart((DorviRoBase.PrintScaleEnum)scaling,
				r,
				ps,
				bitmap);
		}
		/// <summary>
		/// Print the chart object using a scaling parameter listed below.
		/// </summary>
		/// <param name="scaling">Determines how the chart should be scaled when printed</param>
		/// <param name="r">Defines the area of the page into which the chart will fit for printing</param>
		/// <param name="ps">Allows customization of the print job by passing in a PageSettings object</param>
		public void PrintChart(PrintScaleEnum scaling,
			Rectangle r,
			PageSettings ps)
		{
			base.PrintChart((DorviRoBase.PrintScaleEnum)scaling,
				r,
				ps);
		}
		/// <summary>
		/// Print the chart object using a scaling parameter listed below.
		/// </summary>
		/// <param name="scaling">Determines how the chart should be scaled when printed</param>
		/// <param name="r">Defines the area of the page into which the chart will fit for printing</param>
		public void PrintChart(PrintScaleEnum scaling,
			Rectangle r)
		{
			base.PrintChart((DorviRoBase.PrintScaleEnum)scaling,
				r);
		}
		/// <summary>
		/// Print the chart object using a scaling parameter listed below.
		/// </summary>
		/// <param name="scaling">Determines how the chart should be scaled when printed</param>
		public void PrintChart(PrintScaleEnum scaling)
		{
			base.PrintChart((DorviRoBase.PrintScaleEnum)scaling);
		}
		/// <summary>
		/// Prints the chart object using the margins defined in the PageSettings class
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();
		}
		#endregion

		#region Page Settings
		/// <summary>
		/// Present the Page Setup dialog
		/// </summary>
		public override void PageSetup()
		{
			base.PageSetup();
		}
		/// <summary>
		/// Presents the Print Setup dialog
		/// </summary>
		public override void PrintSetup()
		{
			base.PrintSetup();
		}

		#endregion

		#endregion

		#region Wizard and Properties dialog 

		/// <summary>
		/// Shows the Chart Wizard
		/// </summary>
		public DialogResult ShowWizard()
		{
			// Each dialog sets the flag for its lifetime; finally clears it even if the dialog
			// throws.
			_warning = true;
			try
			{
				return Chart3DWizard.ShowWizard(this);
			}
			finally
			{
				_warning = false;
			}
		}

		/// <summary>
		/// Shows the Chart Wizard
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public DialogResult ShowWizard(IDesigner designer)
		{
			_warning = true;
			try
			{
				return Chart3DWizard.ShowWizard(this, designer);
			}
			finally
			{
				_warning = false;
			}
		}

		/// <summary>
		/// Shows the Properties Dialog
		/// </summary>
		public DialogResult ShowProperties()
		{
			_warning = true;
			try
			{
				// An empty rectangle is passed, leaving the dialog to choose its own placement.
				Rectangle rect = Rectangle.Empty;
				return Chart3DWizard.ShowProperties(this, ref rect);
			}
			finally
			{
				_warning = false;
			}
		}

		/// <summary>
		/// Shows the Properties Dialog
		/// </summary>
		public DialogResult ShowProperties(ref Rectangle rect)
		{
			_warning = true;
			try
			{
				return Chart3DWizard.ShowProperties(this, ref rect);
			}
			finally
			{
				_warning = false;
			}
		}

		/// <summary>
		/// Shows the Properties Dialog
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public DialogResult ShowProperties(IDesigner designer)
		{
			_warning = true;
			try
			{
				return Chart3DWizard.ShowProperties(this, designer);
			}
			finally
			{
				_warning = false;
			}
		}

		#endregion

        // --------------------------------
        // Protected functions
        // --------------------------------

        #region Protected methods

 
	
		internal bool IsDesign
		{
			get { return DesignMode;}
		}
        #endregion

        #region Control Event Handlers

		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected override void OnResize(EventArgs e)
		{
			// A resize forces a full view refresh on next draw; ChartArea and View are checked
			// because resize can happen before they exist.
			if(ChartArea != null && ChartArea.View != null)
				ChartArea.View._fullrefresh = true;
			base.OnResize(e);
		}

    
        #endregion


		/// <summary>Creates and returns an accessible object to use with accessible applications.</summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{   
			return new VeldeRixAccessibleObject(this);
		}

		/// <summary>Implements an accessible object for the VeldeRix controls to use with accessible applications.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class VeldeRixAccessibleObject : baseChartAccessibleObject
		{
			private VeldeRix _chart;
			/// <summary>
			/// Constructor
			/// </summary>
			public VeldeRixAccessibleObject(VeldeRix chart) : base(chart) 
			{
				_chart = chart;
			}

			/// <summary>
			/// Returns the number of children
			/// </summary>
			public override int GetChildCount()
			{
				if(_chart != null)
				{
					// Children are the labels first, then four fixed parts: header, footer, legend
					// and chart area. With 3 labels, index 3 is the header and index 6 the chart
					// area.
					return 4 + _chart.ChartLabels.Count;
				}
				return base.GetChildCount();
			}

			/// <summary>
			/// Returns child accessible object
			/// </summary>
			/// <param name="index">Index</param>
			public override System.Windows.Forms.AccessibleObject GetChild(int index)
			{
				// Out-of-range indexes return null.
				if(index >= 0 && index < GetChildCount() && _chart != null)
				{
					int cnt = _chart.ChartLabels.Count;
					if(index < cnt)
					{
						Chart3DLabel chartLabel = _chart.ChartLabels[index];
						return new baseChartRectAccessibleObject(chartLabel.Name, chartLabel, _chart);
					}
					index -= cnt;
					// The base type is used so the base Header, Footer, Legend and ChartArea
					// members are reported.
					baseChart chart = _chart;
					switch(index)
					{
						case 0: return new baseChartRectAccessibleObject("Header", chart.Header, _chart);
						case 1: return new baseChartRectAccessibleObject("Footer", chart.Footer, _chart);
						case 2: return new baseChartRectAccessibleObject("Legend", chart.Legend, _chart);
						case 3: return new baseChartRectAccessibleObject("ChartArea", chart.ChartArea, _chart);
					}
				}
				return null;
			}
		}

		#region Interaction

		/// <summary>
		/// Gets the Interaction object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedDescription("Gets the Interaction object.")]
		public Interaction Interaction
		{
			// Created lazily and cached; _init clears the cache so it rebinds to the current view.
			get
            {
				if (_interactionObject == null)
                {
					_interactionObject = new Interaction();
					// If no view exists yet, the cached object keeps no view until _init clears
					// it.
					if (ChartArea != null && ChartArea.View != null)
						_interactionObject.View = ChartArea.View;
                }
				return _interactionObject;
            }
		}
		/// <summary>
		/// Gets or sets a string that defines the characteristics of interactions in serialized form.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue("")]
		public string InteractionData
		{
			get { return Interaction.Actions.GetActionsString(); }
			set { Interaction.Actions.SetActionsString(value);}
		}
		#endregion
        #region IThemeable implementations

        /// <summary>Implements IThemeable interface method, applies WinForms theme to the component.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme leaves the chart unchanged.
			if(theme == null)
				return;

			// In the designer, sample data is restored so the themed chart shows something.
			if(IsDesign)
				ChartGroups.Group0.ChartData.SetDefaultData();
			// The control style is reset here, because SetStyle skips the reset when the caller is
			// the control itself.
			Style.ResetBackColor();
			Style.ResetFont();
			Style.ResetForeColor();
			Style.Border.Color = Color.Transparent;
			Style.ImageAlignment = AlignImageEnum.Center;
			// Any background image is removed so it cannot cover the theme colors.
			if(BackgroundImage != null)
				BackgroundImage = null;

			string key = null;

			// Each part reads keys below its own path; keys absent from the theme keep the reset
			// or default value.
			C1Themes.Shared.ThemeTraits traits = new C1Themes.Shared.ThemeTraits(theme);
			// Chart
			SetStyle(this, traits, Style, "DorviRo\\Chart3D\\Styles\\Chart\\");

			// ChartArea
			SetStyle(ChartArea, traits, ChartArea.Style, "DorviRo\\Chart3D\\Styles\\ChartArea\\");

			// Header
			SetStyle(Header, traits, Header.Style, "DorviRo\\Chart3D\\Styles\\Header\\");

			// Footer
			SetStyle(Footer, traits, Footer.Style, "DorviRo\\Chart3D\\Styles\\Footer\\");

			// Legend
			SetStyle(Legend, traits, Legend.Style, "DorviRo\\Chart3D\\Styles\\Legend\\");

			//View
			ChartArea.View.BackColor = Color.Transparent;
			// The view background starts transparent and takes a theme color only when the key
			// exists.
			key = @"DorviRo\Chart3D\Styles\View\BackColor";
			if(traits.Contains(key))
				ChartArea.View.BackColor = traits.GetColor(key);

			//Miscellaneous
			key = @"DorviRo\Chart3D\Miscellaneous\UseAntiAliasedGraphics";
			if(traits.Contains(key))
				UseAntiAliasedGraphics = traits.GetBool(key);

			key = @"DorviRo\Chart3D\Miscellaneous\UseAntiAliasedText";
			if(traits.Contains(key))
				UseAntiAliasedText = traits.GetBool(key);
 
		}

		#region Implementation
		//-------------------------------------------------------------------
		void IThemeable.ThemeChanged(object theme)
		{
			ThemeChanged(theme);
		}
		//-------------------------------------------------------------------
		private void SetStyle(object caller, C1Themes.Shared.ThemeTraits traits, Style style, string parentKey)
		{
			// Only non-control parts are reset here; the control's style was already reset by
			// ThemeChanged.
			if(caller != this)
			{
				style.ResetBackColor();
				style.ResetFont();
				style.ResetForeColor();
				style.ImageAlignment = AlignImageEnum.Center;
			}
			// Border color starts transparent and is replaced only if the theme supplies one.
			style.Border.Color = Color.Transparent;

			string key;
			key = parentKey + "BackColor";
			if(traits.Contains(key))
				style.BackColor = traits.GetColor(key);
			key = parentKey + "BackColor2";
			// BackColor2 is always set, to Empty when the theme lacks the key, clearing any
			// earlier second color.
			style.BackColor2 = traits.GetColor(key, Color.Empty);
            
			key = parentKey + "GradientStyle";
			if(traits.Contains(key))
				style.GradientStyle = traits.GetValue<GradientStyleEnum>(key, GradientStyleEnum.None);
			key = parentKey + "HatchStyle";
			if(traits.Contains(key))
				style.HatchStyle = traits.GetValue<HatchStyleEnum>(key, HatchStyleEnum.None);
			key = parentKey + "Opaque";
			if(traits.Contains(key))
				style.Opaque = traits.GetBool(key);

			key = parentKey + "ForeColor";
			if(traits.Contains(key))
				style.ForeColor = traits.GetColor(key);
			key = parentKey + "Font";
			if(traits.Contains(key))
				style.Font = traits.GetFont(key);
			key = parentKey + "HorizontalAlignment";
			if(traits.Contains(key))
				style.HorizontalAlignment = traits.GetValue<AlignHorzEnum>(key, AlignHorzEnum.General);
			key = parentKey + "VerticalAlignment";
			if(traits.Contains(key))
				style.VerticalAlignment = traits.GetValue<AlignVertEnum>(key, AlignVertEnum.Center);
			key = parentKey + "Rotation";
			if(traits.Contains(key))
				style.Rotation = traits.GetValue<RotationEnum>(key, RotationEnum.Rotate0);
			// Opaque is read a second time; the result is the same as the first read.
			key = parentKey + "Opaque";
			if(traits.Contains(key))
				style.Opaque = traits.GetBool(key);
			key = parentKey + "Autowrap";
			if(traits.Contains(key))
				style.Autowrap = traits.GetBool(key);
			key = parentKey + "VerticalText";
			if(traits.Contains(key))
				style.VerticalText = traits.GetBool(key);

			key = parentKey + @"Border\BorderStyle";
			if(traits.Contains(key))
				style.Border.BorderStyle = traits.GetValue<BorderStyleEnum>(key, BorderStyleEnum.None);
			key = parentKey + @"Border\Color";
			if(traits.Contains(key))
				style.Border.Color = traits.GetColor(key);
			key = parentKey + @"Border\Rounding";
			// Rounding.All gives every corner the one theme value.
			if(traits.Contains(key))
				style.Border.Rounding.All = traits.GetInt(key);
			key = parentKey + @"Border\Thickness";
			if(traits.Contains(key))
				style.Border.Thickness = traits.GetInt(key);
		}
		//-------------------------------------------------------------------
        #endregion
        #endregion
    }
}
