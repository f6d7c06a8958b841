using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Reflection;
using System.IO;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Three-dimensional chart control.
	/// </summary>
	[
	ToolboxItem(true),
	ToolboxBitmap(typeof(VeldeRix)),
	Designer(typeof(ChartDesigner)),
	LicenseProvider(typeof(C1.Util.Licensing.ProviderInfo))
	]
	public class VeldeRix : baseChart
	{
		private Style m_Style;
		private Style m_AreaStyle;
		private Style m_HeaderStyle;
		private Style m_FooterStyle;
		private Style m_LegendStyle;
		private Style m_LabelStyleDefault;
		private Title header;
		private Title footer;

		public override Assembly GetCallingAssembly()
		{
			return m_callingAsm;
		}

		internal baseStyleContext StyleContext
		{
			get
			{
				return m_styles;
			}

			set
			{
				m_styles = value;
				// The handler is removed before re-parenting and attached again afterwards.
				// Re-parenting therefore does not raise OnStyleChanged partway through, and the
				// control never holds the handler twice. Removing a handler that is not attached
				// does nothing.
				m_ctrlStyle.StyleChanged -= new baseChartStyleEventHandler(this.OnStyleChanged);
				m_ctrlStyle.SetBaseStyle(m_styles.GetStyle("Control"));
				m_Style._style = m_ctrlStyle;
				m_ctrlStyle.StyleChanged += new baseChartStyleEventHandler(this.OnStyleChanged);

				// For each element the internal style is re-parented first. The public wrapper is
				// then pointed at it, and the element applies it last, so it reads the new parent
				// chain.
				m_areaStyle.SetBaseStyle(m_styles.GetStyle("Area"));
				m_AreaStyle._style = m_areaStyle;
				ChartArea.setStyle(m_areaStyle);

				m_footerStyle.SetBaseStyle(m_styles.GetStyle("Footer"));
				m_FooterStyle._style = m_footerStyle;
				m_footer.setStyle(m_footerStyle);

				m_headerStyle.SetBaseStyle(m_styles.GetStyle("Header"));
				m_HeaderStyle._style = m_headerStyle;
				m_header.setStyle(m_headerStyle);

				m_legendStyle.SetBaseStyle(m_styles.GetStyle("Legend"));
				m_LegendStyle._style = m_legendStyle;
				Legend.setStyle(m_legendStyle);

				// Labels take their default style from the context before the wrapper is rebased.
				// The wrapper must follow ChartLabels.DefaultLabelStyle, which this call may
				// change.
				ChartLabels.ApplyStyle(m_styles.GetStyle("LabelStyleDefault"));
				m_LabelStyleDefault._style = ChartLabels.DefaultLabelStyle;
			}
		}

		/// <summary>
		/// Called from both constructors and from Reset. It replaces the groups, area, legend,
		/// labels, style wrappers, titles and property bag, so references obtained earlier no
		/// longer belong to the chart.
		/// </summary>
		private void Init()
		{
			m_groups = new Chart3DGroups(this);
			// The area and legend are built on the internal styles, which must already exist. The
			// public Style wrappers are created afterwards and wrap those same internal styles.
			m_chartarea = new Chart3DArea(m_areaStyle, this);
			chartLegend = new Chart3DLegend(m_legendStyle, this);
			m_labels = new Chart3DLabels(this);

			m_Style = new Style(m_ctrlStyle);
			m_AreaStyle = new Style(m_areaStyle);
			m_HeaderStyle = new Style(m_headerStyle);
			m_FooterStyle = new Style(m_footerStyle);
			m_LegendStyle = new Style(m_legendStyle);
			// This must come after m_labels is created, because it wraps the labels' default base
			// style.
			m_LabelStyleDefault = new Style(m_labels.DefaultLabelStyle);

			// Header and Footer wrap the base titles, so they must be rebuilt after every base
			// reset.
			header = new Title(base.Header);
			footer = new Title(base.Footer);

			propBag = new Chart3DPropBag(this);
		}

		public override void Reset()
		{
			// Updates are suspended so the base reset and re-initialisation produce one repaint at
			// ResumeAndInvalidate rather than one per change.
			SuspendUpdate();

			base.Reset();

			Init();

			// Group0 may be absent after a reset, so defaults are applied only when it exists.
			if (ChartGroups != null && ChartGroups.Group0 != null)
				ChartGroups.Group0.RefreshChart();

			ResumeAndInvalidate();
		}

		private System.ComponentModel.Container components = null;
		private Chart3DLabels m_labels = null;
		private Chart3DGroups m_groups = null;
		private Interaction _interactionObject;
		// set while a chart template is saved (234's copy of the control); the groups read it
		internal bool isSavingTemplate;

		/// <summary>
		/// Gets the Interaction object (joined from 234's copy of the control; the area hands it its view).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Interaction Interaction
		{
			get
			{
				if (_interactionObject == null)
				{
					_interactionObject = new Interaction();
					if (ChartArea != null && ChartArea.View != null)
						_interactionObject.View = ChartArea.View;
				}
				return _interactionObject;
			}
		}

		internal LicenseGuard runtimeSupport = null;
		/// <summary>
		/// Field initializers run at the start of the constructor, so this records the assembly
		/// that called the constructor, not the one that later calls GetCallingAssembly().
		/// </summary>
		private Assembly m_callingAsm = System.Reflection.Assembly.GetCallingAssembly();
		private bool _designer = false;

		public VeldeRix()
		{
			// Only a control created from another assembly validates its license here; creation
			// from inside this assembly gets a guard built with false and no validation call.
			if (!System.Reflection.Assembly.GetCallingAssembly().Equals(System.Reflection.Assembly.GetExecutingAssembly()))
			{
				runtimeSupport = new C1.Win.DorviRoBase.LicenseGuard();
				runtimeSupport.ValidateLicense(typeof(VeldeRix), this);
			}
			else
			{
				runtimeSupport = new C1.Win.DorviRoBase.LicenseGuard(false);
			}

			InitializeComponent();

			Init();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected VeldeRix(string info)
			: base(info)
		{
			// This constructor always validates, whatever the calling assembly.
			runtimeSupport = new C1.Win.DorviRoBase.LicenseGuard(info);
			runtimeSupport.ValidateLicense(typeof(VeldeRix), this);
			InitializeComponent();

			Init();
		}

		/// <summary>
		/// Gets information about chart's runtime support (designed for ActiveX engine).
		/// </summary>
		/// <returns>Information about chart's runtime support.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetRuntimeSupportInfo()
		{
			return runtimeSupport.GetRuntimeInfo();
		}

		#region Component Designer generated code
		/// <summary>
		/// clean up any resources being used
		/// </summary>
		public void Dispose()
		{
			// The license is released before the components and the base control are disposed.
			runtimeSupport.ReleaseLicense();
			if (components != null)
			{
				components.Dispose();
			}
			base.Dispose();
		}
		#endregion

		public override void EndInit()
		{
			// In design mode an empty chart gets default groups and data here. OnCreateControl
			// checks the same count, so whichever runs second sees groups and adds none.
			base.EndInit();

			//create default chart if in design mode
			if (base.DesignMode)
			{
				if (ChartGroups.ChartGroupsCollection.Count == 0)
				{
					ChartGroups.ChartGroupsCollection.EnsureDefaultGroup();
					ChartGroups[0].ChartData.CreateSampleData();
				}
			}
		}

		/// <summary>
		/// This method called after loading form.
		/// </summary>

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			//create default chart if in design mode
			if (base.DesignMode)
			{
				// Only a chart that is still empty at creation gets the default look. If EndInit
				// already added groups, SetDefaultChart is not applied here.
				if (ChartGroups.ChartGroupsCollection.Count == 0)
				{
					ChartGroups.ChartGroupsCollection.EnsureDefaultGroup();
					ChartGroups[0].ChartData.CreateSampleData();
					// false: the groups and data were just added above, so adding them again would
					// duplicate them.
					SetDefaultChart(false);
				}
			}
		}

		/// <summary>
		/// Sets the default chart for new controls added to a form.
		/// </summary>
		/// <param name="initdata">If false, the method will not set default chart data. Otherwise, default data will be set.</param>
		protected internal void SetDefaultChart(bool initdata)
		{
			SuspendUpdate();

			if (initdata)
			{
				ChartGroups.ChartGroupsCollection.EnsureDefaultGroup();
				ChartGroups[0].ChartData.CreateSampleData();
			}

			// A web chart gets its white background on the whole control; otherwise only the chart
			// area is white.
			if (m_isWeb)
				base.BackColor = Color.White;
			else
				ChartArea.Style.BackColor = Color.White;
			header.Visible = false;
			footer.Visible = false;
			ChartArea.Style.ForeColor = SystemColors.ControlDarkDark;
			ChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
			ChartArea.Style.Border.Color = SystemColors.ControlDark;
			// This gives the area border corners a rounding of 10.
			ChartArea.Style.Border.Rounding.All = 10;
			this.Style.Border.BorderStyle = BorderStyleEnum.Solid;
			this.Style.Border.Thickness = 1;
			this.Style.Border.Color = SystemColors.ControlDark;

			Chart3DElevation elevation = ChartGroups[0].Elevation;
			elevation.MeshBottomColor = Color.DarkBlue;
			elevation.MeshTopColor = Color.DarkRed;
			elevation.ShadedBottomColor = Color.LightBlue;
			elevation.ShadedTopColor = Color.MistyRose;

			ChartGroups.ContourStyles.ColorSet
				= ColorSetEnum.RevRainbow;
			ResumeAndInvalidate();
		}

		#region Explicit redeclarations (public)
		/// <summary>
		/// Indicates whether anti-aliasing is applied to chart text and graphics.
		/// </summary>
		/// <remarks>
		/// This property is obsolete. Use the UseAntiAliasedText and UseAntiAliasedGraphics properties instead.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[
		Browsable(false),
		LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(false),
		]
		[Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
		public bool UseAntiAlias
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
		#endregion

		#region Explicit redeclarations (public)
		/// <summary>
		/// Indicates whether anti-aliasing is applied to chart text (only).
		/// </summary>
		[
		LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool UseAntiAliasedText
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
		#endregion

		#region Explicit redeclarations (public)
		/// <summary>
		/// Indicates whether anti-aliasing is applied to chart graphics (only).
		/// </summary>
		[
		LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool UseAntiAliasedGraphics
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
		#endregion

		/// <summary>
		/// This is true in the designer or while a wizard or properties dialog opened from this
		/// control is running.
		/// </summary>
		internal bool IsDesignOrWizardActive
		{
			get
			{
				return DesignMode || _designer;
			}
		}

		/// <summary>
		/// Draws the control chart.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="r">The rectangular.</param>
		public override void Draw(Graphics g, Rectangle r)
		{
			if (m_useGrayscale && r.Width > 0 && r.Height > 0)
			{
				// drawn into a bitmap, then copied with each channel 0.3 R + 0.59 G + 0.11 B
				using (Bitmap bmp = new Bitmap(r.Width, r.Height))
				using (ImageAttributes gray = new ImageAttributes())
				{
					using (Graphics bg = Graphics.FromImage(bmp))
						DrawChart(bg, new Rectangle(0, 0, r.Width, r.Height));
					gray.SetColorMatrix(new ColorMatrix(new float[][] {
						new float[] { 0.3f, 0.3f, 0.3f, 0, 0 }, new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
						new float[] { 0.11f, 0.11f, 0.11f, 0, 0 }, new float[] { 0, 0, 0, 1, 0 }, new float[] { 0, 0, 0, 0, 1 } }));
					g.DrawImage(bmp, r, 0, 0, r.Width, r.Height, GraphicsUnit.Pixel, gray);
				}
			}
			else
				DrawChart(g, r);
			if (!string.IsNullOrEmpty(m_webMessage))
				using (Font f = new Font(FontFamily.GenericSansSerif, 9f))
					g.DrawString(m_webMessage, f, Brushes.Red, r);
		}

		private bool m_useGrayscale;
		// the message, if any, that a web chart (C1.Web.TorveVia) draws over the chart
		private string m_webMessage;

		/// <summary>
		/// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
		/// </summary>
		[DefaultValue(false)]
		public bool UseGrayscale
		{
			get { return m_useGrayscale; }
			set { m_useGrayscale = value; Invalidate(); }
		}

		/// <summary>
		/// Applies what a chart rendered for a web page needs: no mouse interaction (the page gets only the image),
		/// and the message, if any, drawn over the chart.
		/// </summary>
		protected void SetWebChartBehaviors(string message)
		{
			Interaction.Enabled = false;
			m_webMessage = message;
			Invalidate();
		}

		private void DrawChart(Graphics g, Rectangle r)
		{
			// Legend visibility is settled before base.Draw lays out the chart, so the layout
			// accounts for it.
			Legend.UpdateVisibility();

			// Layout
			base.Draw(g, r);
			// When the view has no interaction object, nothing past layout is drawn, labels
			// included.
			if (ChartArea.View.Interaction == null)
				return;
			// Labels are skipped while interaction is in use, unless the preview method is
			// PreviewFull.
			if (!ChartArea.View.Interaction.IsCapture ||
				ChartArea.View.PreviewMethod == PreviewMethodEnum.PreviewFull)
			{
				// Labels
				if (HasLayoutLabelsHandlers)
					OnLayoutLabels(EventArgs.Empty);
				m_labels.DrawLabels(g, r);
			}
		}

		/// <summary>
		/// Standard init method
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		///  Gets/sets whether redrawing will be enabled.
		/// </summary>
		[
		LocalizedCategory("Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(true),
		LocalizedDescription("Gets or sets permission to allow the chart to redraw itself"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool Repaint
		{
			get
			{
				return paintEnabled;
			}
			// Setting true resets updateDepth to 0, discarding any outstanding SuspendUpdate
			// nesting, and repaints at once. Setting false only stops painting and does not
			// invalidate.
			set
			{
				paintEnabled = value;
				if (value)
				{
					updateDepth = 0;
					Invalidate();
				}
			}
		}

		/// <summary>Gets the control chart area object.</summary>

		[
		LocalizedCategory("Misc"),
		LocalizedDescription("Gets the control chart area object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Chart3DArea ChartArea
		{
			get
			{
				return (Chart3DArea)base.ChartArea;
			}
		}

		/// <summary>Gets the control legend object.</summary>

		[
		LocalizedCategory("Titles"),
		LocalizedDescription("Gets the control legend object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Chart3DLegend Legend
		{
			get
			{
				return (Chart3DLegend)base.Legend;
			}
		}

		/// <summary>
		/// Gets the chart labels object.
		/// </summary>

		[
		LocalizedCategory("Misc"),
		LocalizedDescription("Gets the control chart labels object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DLabels ChartLabels
		{
			get
			{
				return m_labels;
			}
		}

		/// <summary>Gets the control chart groups object.</summary>

		[
		LocalizedCategory("Misc"),
		LocalizedDescription("Gets the control chart groups object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DGroups ChartGroups
		{
			get
			{
				return m_groups;
			}
		}

		/// <summary>
		/// Gets control style.
		/// </summary>
		[
		LocalizedCategory("Styles"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		internal baseChartStyle BaseChartStyle
		{
			get
			{
				return base.Style;
			}
		}

		/// <summary>Gets the chart style.</summary>

		[
		LocalizedCategory("Styles"),
		LocalizedDescription("Gets the chart style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Style Style
		{
			get
			{
				return m_Style;
			}
		}

		/// <summary>Gets a legend style.</summary>

		[
		LocalizedCategory("Styles"),
		LocalizedDescription("Gets the legend style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Style LegendStyle
		{
			get
			{
				return m_LegendStyle;
			}
		}

		/// <summary>Gets the footer style.</summary>

		[
		LocalizedCategory("Styles"),
		LocalizedDescription("Gets the footer style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Style FooterStyle
		{
			get
			{
				return m_FooterStyle;
			}
		}

		/// <summary>Gets the header style.</summary>

		[
		LocalizedCategory("Styles"),
		LocalizedDescription("Gets the header style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Style HeaderStyle
		{
			get
			{
				return m_HeaderStyle;
			}
		}

		/// <summary>Gets the default label style.</summary>

		[
		LocalizedCategory("Styles"),
		LocalizedDescription("Gets the default label style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Style DefaultLabelStyle
		{
			get
			{
				return m_LabelStyleDefault;
			}
		}

		/// <summary>Gets the area style.</summary>

		[
		LocalizedCategory("Styles"),
		LocalizedDescription("Gets the chart area style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Style AreaStyle
		{
			get
			{
				return m_AreaStyle;
			}
		}

		/// <summary>Gets the control header object.</summary>

		[
		LocalizedCategory("Titles"),
		LocalizedDescription("Gets the control header object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Title Header
		{
			get
			{
				return header;
			}
		}

		/// <summary>Gets the control footer object.</summary>

		[
		LocalizedCategory("Titles"),
		LocalizedDescription("Gets the control footer object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public new Title Footer
		{
			get
			{
				return footer;
			}
		}

		/// <summary>
		/// Saves chart options and data to binary file.
		/// </summary>
		/// <param name="filename">Filename.</param>
		public void SaveChartToFile(string filename)
		{
			propBag.SaveToFile(filename);
		}

		/// <summary>
		/// Saves chart options and data to XML formatted string.
		/// </summary>
		/// <returns>Settings in XML format.</returns>
		public override string SaveChartToString()
		{
			return propBag.Save();
		}

		/// <summary>
		/// Saves chart options and data to XML formatted string.
		/// </summary>
		/// <param name="formatting">Save with formatting flag.</param>
		/// <returns>Settings in XML format.</returns>
		public string SaveChartToString(bool formatting)
		{
			return propBag.Save(formatting);
		}

		/// <summary>
		/// Loads chart options and data from binary file.
		/// </summary>
		/// <param name="filename">Filename.</param>
		public void LoadChartFromFile(string filename)
		{
			propBag.LoadFromFile(filename);
		}

		/// <summary>
		/// Loads chart options and data from XML formatted string.
		/// </summary>
		/// <param name="s">Settings in XML format.</param>
		public override void LoadChartFromString(string s)
		{
			propBag.Load(s);
		}

		/// <summary>
		/// Returns chart bitmap based on control window client size.
		/// </summary>
		/// <returns>Chart bitmap.</returns>
		public Image GetImage()
		{
			// The image is sized to the control's client area.
			return RenderDefaultImage();
		}

		/// <summary>
		/// Returns chart bitmap with new size.
		/// </summary>
		/// <param name="sz">Bitmap size.</param>
		/// <returns>Chart bitmap.</returns>
		public Image GetImage(Size sz)
		{
			return RenderImage(sz);
		}

		/// <summary>
		/// Returns chart bitmap with specified size and format.
		/// </summary>
		/// <param name="imgFmt">Bitmap format.</param>
		/// <param name="sz">Bitmap size.</param>
		/// <returns>Chart bitmap.</returns>
		public Image GetImage(ImageFormat imgFmt, Size sz)
		{
			return RenderImageFormat(imgFmt, sz);
		}

		/// <summary>
		/// Returns chart bitmap in specific format.
		/// </summary>
		/// <param name="imgFmt">Bitmap format.</param>
		/// <returns>Chart bitmap.</returns>
		public Image GetImage(ImageFormat imgFmt)
		{
			return RenderDefaultImageFormat(imgFmt);
		}

		/// <summary>
		/// Returns the metafile from the chart.
		/// </summary>
		/// <param name="sz">The metafile size.</param>
		/// <param name="emfType">The metafile image format.</param>
		/// <returns>The metafile.</returns>
		public Metafile GetMetafile(Size sz, EmfType emfType)
		{
			return RenderMetafile(sz, emfType);
		}

		/// <summary>
		/// Returns the metafile from the chart.
		/// </summary>
		/// <param name="sz">The metafile size.</param>
		/// <returns>The metafile.</returns>
		public Metafile GetMetafile(Size sz)
		{
			// EmfPlusDual is the default metafile type when none is given.
			return RenderMetafile(sz, EmfType.EmfPlusDual);
		}

		/// <summary>
		/// Returns the metafile from the chart.
		/// </summary>
		/// <returns>The metafile.</returns>
		public Metafile GetMetafile()
		{
			// This uses the control's current Size as the metafile size.
			return RenderMetafile(Size, EmfType.EmfPlusDual);
		}

		/// <summary>
		/// Gets chart image with specified size and format and saves it to stream.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		/// <param name="imgFmt">Image format.</param>
		/// <param name="sz">Image size.</param>
		public void SaveImage(Stream stream, ImageFormat imgFmt, Size sz)
		{
			SaveImageToStream(stream, imgFmt, sz);
		}

		/// <summary>
		/// Gets chart image in specified format and saves it to stream.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		/// <param name="imgFmt">Image format.</param>
		public void SaveImage(Stream stream, ImageFormat imgFmt)
		{
			SaveDefaultImageToStream(stream, imgFmt);
		}

		/// <summary>
		/// Gets chart image with specified size and format and saves it in the byte array.
		/// </summary>
		/// <param name="byteArray">Result byte array.</param>
		/// <param name="imgFmt">Image format.</param>
		/// <param name="sz">Image size.</param>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt, Size sz)
		{
			SaveImageToBytes(ref byteArray, imgFmt, sz);
		}

		/// <summary>
		/// Gets chart image in specified format and saves it in the byte array.
		/// </summary>
		/// <param name="byteArray">Result byte array.</param>
		/// <param name="imgFmt">Image format.</param>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt)
		{
			SaveDefaultImageToBytes(ref byteArray, imgFmt);
		}

		/// <summary>
		/// Gets chart image with specified size and format and copies it to the clipboard.
		/// </summary>
		/// <param name="imgFmt">Image format.</param>
		/// <param name="sz">Image size.</param>
		public void SaveImage(ImageFormat imgFmt, Size sz)
		{
			CopyImageToClipboard(imgFmt, sz);
		}

		/// <summary>
		/// Gets chart image in specified format and copies it to the clipboard.
		/// </summary>
		/// <param name="imgFmt">Image format.</param>
		public void SaveImage(ImageFormat imgFmt)
		{
			CopyDefaultImageToClipboard(imgFmt);
		}

		/// <summary>
		/// Gets chart image with specified size and format and saves it to file.
		/// </summary>
		/// <param name="filename">Output filename.</param>
		/// <param name="imgFmt">Image format.</param>
		/// <param name="sz">Image size.</param>
		public void SaveImage(string filename, ImageFormat imgFmt, Size sz)
		{
			SaveImageToFile(filename, imgFmt, sz);
		}

		/// <summary>
		/// Gets chart image in specified format and saves it to file.
		/// </summary>
		/// <param name="filename">Output filename.</param>
		/// <param name="imgFmt">Image format.</param>
		public void SaveImage(string filename, ImageFormat imgFmt)
		{
			SaveDefaultImageToFile(filename, imgFmt);
		}

		/// <summary>
		/// Prepares the specified page for printing and calls the given method to display Print Preview.
		/// </summary>
		/// <param name="scaling">The scaling mode.</param>
		/// <param name="r">The rectangle for chart drawing.</param>
		/// <param name="ps">The page settings.</param>
		public new void PrintChart(PrintScaleEnum scaling, Rectangle r, PageSettings ps)
		{
			// This cast relies on each PrintScaleEnum member having the same numeric value as its
			// ChartLayer counterpart.
			base.PrintToPage((ChartLayer)scaling, r, ps);
		}

		/// <summary>
		/// Prepares the specified page for printing and calls the given method to display Print Preview.
		/// </summary>
		/// <param name="scaling">The scaling mode.</param>
		/// <param name="r">The rectangle for chart drawing.</param>
		public new void PrintChart(PrintScaleEnum scaling, Rectangle r)
		{
			base.PrintRegion((ChartLayer)scaling, r);
		}

		/// <summary>
		/// Prepares the specified page for printing and calls the given method to display Print Preview.
		/// </summary>
		/// <param name="scaling">The scaling mode.</param>
		public new void PrintChart(PrintScaleEnum scaling)
		{
			base.PrintWithContext((ChartLayer)scaling);
		}

		/// <summary>
		/// Prepares the specified page for printing and calls the given method to display Print Preview.
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();
		}

		/// <summary>
		/// Prepares the specified page for printing and displays the Windows PageSetupDialog.
		/// </summary>
		public override void PageSetup()
		{
			base.PageSetup();
		}

		/// <summary>
		/// Displays the Windows PrintDialog.
		/// </summary>
		public override void PrintSetup()
		{
			base.PrintSetup();
		}

		/// <summary>
		/// Runs the Wizard for the chart.
		/// </summary>
		/// <returns>A <see cref="System.Windows.Forms.DialogResult"></see> value which is the <b>DialogResult</b> of the form which is shown to the user.</returns>
		public DialogResult ShowWizard()
		{
			// The flag stays set for the whole dialog and is cleared in finally, so it is reset
			// even if the dialog throws.
			_designer = true;
			try
			{
				return ChartDesigner.ShowWizard(this);
			}
			finally
			{
				_designer = false;
			}
		}

		/// <summary>
		/// Runs the Wizard for the chart.
		/// </summary>
		/// <returns>A <see cref="System.Windows.Forms.DialogResult"></see> value which is the <b>DialogResult</b> of the form which is shown to the user.</returns>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public DialogResult ShowWizard(System.ComponentModel.Design.IDesigner designer)
		{
			_designer = true;
			try
			{
				return ChartDesigner.ShowWizard(this);
			}
			finally
			{
				_designer = false;
			}
		}

		/// <summary>Runs the Properties form for the chart.</summary>
		/// <returns>A <see cref="System.Windows.Forms.DialogResult"></see> value which is the <b>DialogResult</b> of the form which is shown to the user.</returns>
		public DialogResult ShowProperties()
		{
			_designer = true;
			try
			{
				return ChartDesigner.ShowChartProperties(this);
			}
			finally
			{
				_designer = false;
			}
		}

		/// <summary>Runs the Properties form for the chart.</summary>
		/// <returns>A <see cref="System.Windows.Forms.DialogResult"></see> value which is the <b>DialogResult</b> of the form which is shown to the user.</returns>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public DialogResult ShowProperties(System.ComponentModel.Design.IDesigner designer)
		{
			_designer = true;
			try
			{
				return ChartDesigner.ShowChartProperties(this);
			}
			finally
			{
				_designer = false;
			}
		}

		/// <summary>Gets the Assembly File Version of the Chart as a string.</summary>
		[
		LocalizedDescription("Gets the Assembly File Version of the Chart as a string"),
		LocalizedCategory("Version Information"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public string AssemblyFileVersionString
		{
			get
			{
				return GetFileVersion();
			}
		}

		/// <summary>Gets the Assembly Version of the Chart as a string.</summary>
		[
		LocalizedCategory("Version Information"),
		LocalizedDescription("Gets the Assembly Version of the Chart as a string"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public string AssemblyVersionString
		{
			get
			{
				return GetAssemblyVersion();
			}
		}

		internal bool IsDesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// The guard covers resize events that arrive before the area and its view exist. The
			// flag is set before base resize handling so that whatever it triggers sees it.
			if (ChartArea != null && ChartArea.View != null)
				ChartArea.View.boundsFitted = false;
			base.OnResize(e);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new VeldeRixAccessibleObject(this);
		}

		/// <summary>
		/// Accessibility object
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class VeldeRixAccessibleObject : baseChartAccessibleObject
		{
			VeldeRix m_owner = null;

			public VeldeRixAccessibleObject(VeldeRix chart)
				: base((C1.Win.DorviRoBase.baseChart)chart)
			{
				m_owner = chart;
			}

			/// <summary>
			/// Children are every chart label plus four fixed elements. For example, 3 labels give
			/// 7 children.
			/// </summary>
			public override int GetChildCount()
			{
				if (null != m_owner)
				{
					// This count must stay in step with the switch in GetChild.
					return 4 +
						m_owner.ChartLabels.Count;
				}
				return base.GetChildCount();
			}

			public override AccessibleObject GetChild(int index)
			{
				// The order is labels first, then Header, Footer, Legend and ChartArea. An index
				// outside 0 to GetChildCount() - 1, or a missing owner, returns null.
				if (index >= 0 && index < this.GetChildCount() &&
					null != m_owner)
				{
					int count = m_owner.ChartLabels.Count;
					// labels
					if (index < count)
					{
						Chart3DLabel cl =
							m_owner.ChartLabels[index];
						return new baseChartRectAccessibleObject(
							cl.Name, cl,
							m_owner);
					}
					switch (index - count)
					{
						case 0:
							// The cast to baseChart reaches the base-class Header, Footer, Legend
							// and ChartArea properties. Without it the `new` properties of this
							// class would be used.
							return new baseChartRectAccessibleObject(
								"Header", ((baseChart)m_owner).Header,
								m_owner);
						case 1:
							return new baseChartRectAccessibleObject(
								"Footer", ((baseChart)m_owner).Footer,
								m_owner);
						case 2:
							return new baseChartRectAccessibleObject(
								"Legend", ((baseChart)m_owner).Legend,
								m_owner);
						case 3:
							return new baseChartRectAccessibleObject(
								"ChartArea", ((baseChart)m_owner).ChartArea,
								m_owner);
					}
				}
				return null;
			}
		}
	}
}
