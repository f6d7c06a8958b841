using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;


namespace C1.Win.VeldeRix
{
	/// <summary>
	/// VeldeRix is a .NET chart component that lets you create customized charts to 
	/// represent your data values graphically in 3D format.
	/// </summary>
	[ 
	 ToolboxItem(true),
	 LicenseProvider(typeof (ProviderInfo)),
	 ToolboxBitmapAttribute(typeof(VeldeRix)),
	 Designer(typeof ( ChartDesigner ))
	]
	public class VeldeRix : C1.Win.DorviRoBase.baseChart
	{
		#region public overrides / properties
		/// <summary>
		/// Returns the assembly recorded when this instance's field initializers ran.
		/// </summary>
		public override Assembly GetCallingAssembly()
		{
			return m_CallingAssembly;
		}

		/// <summary>
		/// Returns an empty string in design mode, so XML saved in the designer has no version
		/// string.
		/// </summary>
		internal string  GetVersionText()
		{
			if (!IsDesign)
				return this.ProductVersion;
			else
				return "";
		}
		#endregion

		#region public properties - custom components

		// allow access to the style object
		internal C1.Win.DorviRoBase.baseStyleContext  StyleContext
		{
			get
			{
				return m_styles;
			}
			// The old handler is removed before being added again, so each assignment leaves
			// exactly one subscription. The context must contain the Control, Area, Footer,
			// Header, Legend and LabelStyleDefault styles.
			set
			{
				m_styles = value;
				m_ctrlStyle.StyleChanged -= new C1.Win.DorviRoBase.baseChartStyleEventHandler(OnStyleChanged);
				m_ctrlStyle.styleLink(m_styles.GetStyle("Control") );
				_style._style = m_ctrlStyle;

				m_ctrlStyle.StyleChanged += new C1.Win.DorviRoBase.baseChartStyleEventHandler(OnStyleChanged);
				m_areaStyle.styleLink(m_styles.GetStyle("Area") );
				_areaStyle._style = m_areaStyle;
				ChartArea.setStyle(m_areaStyle);

				m_footerStyle.styleLink(m_styles.GetStyle("Footer") );
				_footerStyle._style = m_footerStyle;
				m_footer.setStyle(m_footerStyle);

				m_headerStyle.styleLink(m_styles.GetStyle("Header") );
				_headerStyle._style = m_headerStyle;
				m_header.setStyle(m_headerStyle);

				m_legendStyle.styleLink(m_styles.GetStyle("Legend") );
				_legendStyle._style = m_legendStyle;
				Legend.setStyle(m_legendStyle);

				ChartLabels.ApplyStyle(m_styles.GetStyle("LabelStyleDefault") );
				_defaultLabelStyle._style = ChartLabels.DefaultLabelStyle;
			}
		}

		/// <summary>
		/// Builds every sub-object and a new property bag. Reset calls it again, which replaces all
		/// of these objects.
		/// </summary>
		private void setupControl()
		{
			// create new subs
			chart3dg = new Chart3DGroups(this);

			// our version of the chart area and legend
			m_chartarea = new Chart3DArea(m_areaStyle, this);
			// The chart area and legend are created first; the Style wrappers below wrap the style
			// objects they use.
			m_legend = new Chart3DLegend(m_legendStyle, this);
			// our version of the chart labels
			chart3dL = new Chart3DLabels(this);


			// setup the styles
			_style = new Style(m_ctrlStyle);
			_areaStyle = new Style(m_areaStyle);
			_headerStyle = new Style(m_headerStyle);
			_footerStyle = new Style(m_footerStyle);
			_legendStyle = new Style(m_legendStyle);
			// label/annotation classes
			_defaultLabelStyle = new Style(chart3dL.DefaultLabelStyle);

			// title objects
			_header = new Title(base.Header);
			_footer = new Title(base.Footer);

			// persistence object
			_persistObj = new Chart3DPropBag(this);
		}

		public override void  Reset()
		{
			// Data is cleared before the base reset and before the sub-objects are rebuilt.
			this.ClearData();

			base.Reset();
			setupControl();
			// Null-checked because the default data depends on group 0 existing after the rebuild.
			if(ChartGroups != null && ChartGroups.Group0 != null)
				ChartGroups.Group0.SetDefaultData();
			ReInit();
			return;
		}


		#endregion
		// chart instance control caller
		private Assembly m_CallingAssembly = Assembly.GetCallingAssembly();

		#region constructors

		/// <summary>
		/// Default constructor. Initializes a new instance of the VeldeRix class.
		/// </summary>
		public VeldeRix()
		{
			// The licence is validated only when the control is created from another assembly;
			// creation from inside this assembly uses the non-validating checker.
			if(!Assembly.GetCallingAssembly().Equals(Assembly.GetExecutingAssembly()))
			{
				runtimeSupport = new LicenseChecker();
				runtimeSupport.Validate(typeof(VeldeRix), this);
			}
			else
				runtimeSupport = new LicenseChecker(false);
			setupWindowSuite();
			setupControl();

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected VeldeRix(string info) : base(info)
		{
			// This constructor always validates, using the supplied info.
			runtimeSupport = new LicenseChecker(info);
			runtimeSupport.Validate(typeof(VeldeRix), this);
			setupWindowSuite();
			setupControl();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetRuntimeSupportInfo()
		{
			return runtimeSupport.GetLicenseKey();
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		public new void Dispose()
		{
			// The licence is released before the components and the base are disposed.
			runtimeSupport.Release();
			if( components != null )
				components.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// In design mode an empty chart gets one group with sample data so the designer has
		/// something to draw; at run time an empty chart stays empty.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			if (DesignMode)
			{
				// make sure there is some sample data
				if (chart3dg.ChartGroupsCollection.Count == 0)
				{
					chart3dg.ChartGroupsCollection.Add();
					chart3dg[ 0 ].ChartData.SetDefaultData();
				}
			}
		}

		/// <summary>
		/// The same sample-data step as in EndInit, covering a control created in design mode
		/// without EndInit having added a group.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (DesignMode)
			{
				// make sure there is some sample data
				if (chart3dg.ChartGroupsCollection.Count == 0)
				{
					chart3dg.ChartGroupsCollection.Add();
					chart3dg[ 0 ].ChartData.SetDefaultData();
				}
			}
		}
		protected void SetDefaultData()
		{
			ChartGroups.SetDefaultData();
		}
		#endregion

		/// <summary>
		/// True in design mode, or while ShowWizard or ShowProperties is running.
		/// </summary>
		internal bool ShowWarningBox
		{
			get
			{
				return IsDesign || warningClick;
			}
		}
		public override void Draw(Graphics g, Rectangle r)
		{
			// Legend visibility is applied before the base draw lays out the chart.
			Legend.ApplyVisibility();
			base.Draw(g, r);
			if (ChartArea.View.Interaction == null)
				return;

			// Labels are drawn only when interaction is not capturing, or when preview is full, so
			// that interactive rotation stays light.
			if (!ChartArea.View.Interaction.IsCapture ||
				ChartArea.View.PreviewMethod == PreviewMethodEnum.PreviewFull)
			{
				if (HasLayoutLabels)
					OnLayoutLabels(EventArgs.Empty);
				chart3dL.DrawLabels(g,r);
			}
		}
		private void setupWindowSuite()
		{
			this.Size = new System.Drawing.Size(128, 128);
		}



		#region public properties
		#region behavior
		// extension for tracking the repaint property

		/// <summary>
		/// Gets or sets permission to allow the chart to redraw itself
		/// </summary>
		[ LocalizedCategory("Behavior"),DefaultValue(true), DescriptionText("Gets or sets permission to allow the chart to redraw itself"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Repaint
		{
			get
			{
				return _repaint;
			}
			// Setting this to true also sets the deserializing counter to zero and invalidates the
			// control, so a pending redraw runs.
			set
			{ 
				_repaint = value;
				if (value)
				{
					_deserializing =0;
					this.Invalidate();
				}
			}
		}
		#endregion

		#region misc
		/// <summary>
		/// Gets the control chart area object
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Misc"), DescriptionText("Gets the control chart area object"), RefreshProperties(RefreshProperties.Repaint)]
		public new C1.Win.VeldeRix.Chart3DArea ChartArea
		{
			get
			{
				return (Chart3DArea) base.ChartArea;
			}
		}

		/// <summary>
		/// Gets the control legend object
		/// </summary>
		[DescriptionText("Gets the control legend object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Titles")]
		public new Chart3DLegend Legend
		{
			get
			{
				return (Chart3DLegend) base.Legend;
			}
		}

		// chart3DLabels - a new class to handle truely 3 dimensional text
		/// <summary>
		/// Gets the control chart labels object
		/// </summary>
		[LocalizedCategory("Misc"), DescriptionText("Gets the control chart labels object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DLabels ChartLabels
		{
			get
			{
				return chart3dL;
			}
		}

		/// <summary>
		/// Gets the control chart groups object
		/// </summary>
		[LocalizedCategory("Misc"), DescriptionText("Gets the control chart groups object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DGroups ChartGroups
		{
			get
			{
				return chart3dg;
			}
		}
		#endregion

		#region styles - tricky stuff here
		/// <summary>
		/// Gets the base chart style
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Styles"), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal new C1.Win.DorviRoBase.baseChartStyle baseStyle
		{
			get
			{
				return base.Style;
			}
		}


		/// <summary>
		/// Gets the chart style
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Styles"), RefreshProperties(RefreshProperties.Repaint), DescriptionText("Gets the chart style")]
		public new Style Style
		{
			get
			{
				return _style;
			}
		}

		/// <summary>
		/// Gets the legend style
		/// </summary>
		[LocalizedCategory("Styles"), DescriptionText("Gets the legend style") , RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Style LegendStyle
		{
			get
			{
				return _legendStyle;
			}
		}

		/// <summary>
		/// Gets the footer style
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Styles"), DescriptionText("Gets the footer style") , RefreshProperties(RefreshProperties.Repaint)]
		public new Style FooterStyle
		{
			get
			{
				return _footerStyle;
			}
		}

		/// <summary>
		/// Gets the header style
		/// </summary>
		[LocalizedCategory("Styles"), DescriptionText("Gets the header style") , RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Style HeaderStyle
		{
			get
			{
				return _headerStyle;
			}
		}

		/// <summary>
		/// Gets the default label style
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Styles"), DescriptionText("Gets the default label style"), RefreshProperties(RefreshProperties.Repaint)]
		public new Style DefaultLabelStyle
		{
			get
			{
				return _defaultLabelStyle;
			}
		}

		/// <summary>
		/// Gets the chart area style
		/// </summary>
		[LocalizedCategory("Styles"), DescriptionText("Gets the chart area style"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Style AreaStyle
		{
			get
			{
				return _areaStyle;
			}
		}

		#region titles
		/// <summary>
		/// Gets the control header object
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Titles"), DescriptionText("Gets the control header object") , RefreshProperties(RefreshProperties.Repaint)]
		public new Title Header
		{
			get
			{
				return _header;
			}
		}

		/// <summary>
		/// Gets the control footer object
		/// </summary>
		[LocalizedCategory("Titles"), DescriptionText("Gets the control footer object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Title Footer
		{
			get
			{
				return _footer;
			}
		}
		#endregion

		#endregion


		#endregion

		#region Save/Load Charts

		/// <summary>
		/// Saves the chart to an XML file 
		/// </summary>
		/// <param name="filename">XML file to save to.</param>
		public void SaveChartToFile(string filename)
		{
			_persistObj.SaveToFile(filename);
		}

		/// <summary>
		/// Returns the serialized chart as an XmlString.
		/// </summary>
		/// <returns>XML string containing the serialized version of VeldeRix. The string can be saved to an xml file, and loaded at runtime. You can also use this string when initializing VeldeRix.</returns>
		public override string SaveChartToString()
		{
			return _persistObj.ToXmlString();
		}
		/// <summary>
		/// Returns the serialized chart as an XmlString.
		/// </summary>
		/// <param name="formatting">true for an indented XML string.</param>
		/// <returns>XML string containing the serialized version of VeldeRix. The string can be saved to an xml file, and loaded at runtime. You can also use this string when initializing VeldeRix.</returns>
		public string SaveChartToString(bool formatting)
		{
			return _persistObj.SerializeToString(formatting);
		}

		/// <summary>
		/// Loads the chart from an XML file 
		/// </summary>
		/// <param name="filename">XML file to load from.</param>
		public void LoadChartFromFile(string filename)
		{
			_persistObj.LoadFromFile(filename);
		}
		/// <summary>
		/// Re-initializes VeldeRix with an xml string.
		/// </summary>
		/// <param name="s">XML string.</param>
		public override void LoadChartFromString(string s)
		{
			_persistObj.LoadFromXml(s);
		}
	

		#endregion

		#region Chart export methods

		/// <summary>
		/// Gets an Image of the current chart.
		/// </summary>
		/// <returns>An Image of the control.</returns>
		public Image GetImage()
		{
			return getImage();
		}

		/// <summary>
		/// Gets an Image of the current chart with specified size.
		/// </summary>
		/// <param name="sz">A Size structure representing the width and height of the output Image.</param>
		/// <returns></returns>
		public Image GetImage(System.Drawing.Size sz)
		{
			return getImage(sz);
		}

		/// <summary>
		/// Gets an Image of the current chart with specified image file format and size.
		/// </summary>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		/// <param name="sz">A Size structure representing the width and height of the output Image.</param>
		/// <returns></returns>
		public Image GetImage(System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			return getImage(imgFmt, sz);
		}

		/// <summary>
		/// Gets an Image of the current chart with specified image file format.
		/// </summary>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		/// <returns></returns>
		public   Image GetImage(System.Drawing.Imaging.ImageFormat imgFmt)
		{
			return getImage(imgFmt);
		}

		/// <summary>
		/// Saves an Image of the current chart to a stream, with the specified image file format and size.
		/// </summary>
		/// <param name="stream">The stream where the output Image is to be saved.</param>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		/// <param name="sz">A Size structure representing the width and height of the output Image.</param>
		/// <returns></returns>
		public void SaveImage(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(stream, imgFmt,sz);
		}

		/// <summary>
		/// Saves an Image of the current chart to a stream, with the specified image file format.
		/// </summary>
		/// <param name="stream">The stream where the output Image is to be saved.</param>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		public void  SaveImage(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat imgFmt)
		{
			saveImage(stream, imgFmt);
		}

		/// <summary>
		/// Saves an Image of the current chart to memory, with the specified image file format and size.
		/// </summary>
		/// <param name="byteArray">A byte array that contains image data.</param>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		/// <param name="sz">A Size structure representing the width and height of the output Image.</param>
		/// <returns></returns>
		public void SaveImage(ref byte[] byteArray, System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(ref byteArray, imgFmt,sz);
		}

		/// <summary>
		/// Saves an Image of the current chart to memory, with the specified image file format.
		/// </summary>
		/// <param name="byteArray">A byte array that contains image data.</param>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		public void  SaveImage(ref byte[] byteArray, System.Drawing.Imaging.ImageFormat imgFmt)
		{
			saveImage(ref byteArray, imgFmt);
		}

		/// <summary>
		/// Saves an Image of the current chart to a stream, with the specified image file format and size.
		/// </summary>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		/// <param name="sz">A Size structure representing the width and height of the output Image.</param>
		public void SaveImage(System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(imgFmt, sz);
		}

		/// <summary>
		/// Saves an Image of the current chart to a stream, with the specified image file format.
		/// </summary>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		public void SaveImage(System.Drawing.Imaging.ImageFormat imgFmt)
		{
			saveImage(imgFmt);
		}

		/// <summary>
		/// Saves an Image of the current chart to the the specified file, with the specified image file format and size.
		/// </summary>
		/// <param name="filename">The name of the file where the output Image is to be saved.</param>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		/// <param name="sz">A Size structure representing the width and height of the output Image.</param>
		public void SaveImage(string filename, System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			saveImage(filename, imgFmt, sz);
		}

		/// <summary>
		/// Saves an Image of the current chart to the the specified file, with the specified image file format.
		/// </summary>
		/// <param name="filename">The name of the file where the output Image is to be saved.</param>
		/// <param name="imgFmt">A value of ImageFormat that specifies the file format of the output Image.</param>
		public void SaveImage(string filename, System.Drawing.Imaging.ImageFormat imgFmt)
		{
			saveImage(filename, imgFmt);
		}
		#endregion

		#region Chart printing methods and properties

		/// <summary>
		/// Prints the chart on the current page, using the specific scaling and the specific rectangle.
		/// </summary>
		/// <param name="scaling">PrintScaling object, which specifies the way the chart is scaled to fit to the rectangle specified.</param>
		/// <param name="r">Specifies the page rectangle where the image will be drawn.</param>
		public  void PrintChart(PrintScaleEnum scaling, System.Drawing.Rectangle r)
		{
			base.PrintChart((PrintScaling)scaling,r);
		}

		/// <summary>
		/// Prints the chart on the current page, using the specific scaling.
		/// </summary>
		/// <param name="scaling">PrintScaling object, which specifies the way the chart is scaled to fit to the rectangle specified.</param>
		public  void PrintChart(PrintScaleEnum scaling)
		{
			base.PrintChart((PrintScaling)scaling);
		}

		/// <summary>
		/// Prints the chart on the current page with minimum layout features.
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();
		}

		/// <summary>
		/// Initiates the Page Setup dialog.
		/// </summary>
		public override void PageSetup()
		{
			base.PageSetup();
		}

		/// <summary>
		/// Initiates the Print Setup dialog.
		/// </summary>
		public override void PrintSetup()
		{
			base.PrintSetup(); 
		}
		#endregion


		/// <summary>
		/// This method initiates the Chart Wizard.
		/// </summary>
		public DialogResult ShowWizard()
		{
			// warningClick is set only for the length of the dialog; finally clears it even when
			// the dialog throws.
			warningClick = true;
			try
			{
				return ChartDesigner.ShowWizard(this);
			}
			finally
			{
				warningClick = false;
			}
		}

		/// <summary>
		/// This method initiates the Properties Dialog.
		/// </summary>
		public DialogResult ShowProperties()
		{
			warningClick = true;
			try
			{
				return ChartDesigner.ShowChartProperties(this);
			}
			finally
			{
				warningClick = false;
			}
		}

		#region private members

		#region internal fields
		// chart3dg - new chart data, contour data class
		private System.ComponentModel.Container components = null;
		private Chart3DLabels		chart3dL;
		private Chart3DGroups		chart3dg;
		private Style				_style;
		private Style				_areaStyle;
		private Style				_footerStyle;
		private Style				_headerStyle;
		private Style				_legendStyle;
		private Style				_defaultLabelStyle;
		private Title				_header;
		private Title				_footer;
		internal LicenseChecker runtimeSupport;

		private bool warningClick = false;
		#endregion
		#endregion
		#region assembly version string

		/// <summary>
		/// Gets the Assembly File Version of the Chart as a string
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Version Information"), DescriptionText("Gets the Assembly File Version of the Chart as a string")]
		public string AssemblyFileVersionString
		{
			// This returns FileVersion, not Version, so it can differ from AssemblyVersionString.
			get	{return this.FileVersion;	}
		}

		/// <summary>
		/// Gets the Assembly Version of the Chart as a string
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("Version Information"), DescriptionText("Gets the Assembly Version of the Chart as a string")]
		public string AssemblyVersionString
		{
			get { return this.Version; }
		}

		#endregion
		internal bool IsDesign
		{
			get
			{
				return DesignMode;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// The view is marked valid again before the base resize handling runs.
			if (ChartArea != null && ChartArea.View != null)
				ChartArea.View.validView = true;
			base.OnResize(e);
		}
	}
}
