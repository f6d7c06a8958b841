using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.VeldeRixBase;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Design;
using System.Drawing.Printing;
using System.Xml.Serialization;
using C1.Win.VeldeRixDesign;
using C1.Win.DorviRoBase;
using C1.Util.Localization;
using System.Reflection;
using C1.Util.Licensing;
using System.IO;
using System.Security.Permissions;
using PointF = System.Drawing.PointF;

namespace C1.Win.VeldeRix
{
    /// <summary>
    /// Represents a charting control that can render various types of 3D charts.
    /// </summary>
    [Designer(typeof(C1.Win.VeldeRix.ChartDesigner))]
    [LicenseProvider]
    [ToolboxItem(false)]
    [LocalizedDescription("Represents a charting control that can render various types of 3D charts.")]
    public class VeldeRix : C1.Win.VeldeRixBase.baseChart
    {
        private System.ComponentModel.Container components = null;
        internal DorviRoBase.LicenseChecker chartEngine;
        internal bool isSavingTemplate;
        private bool hideWizard;

        private Chart3DLabels m_labels;
        private Chart3DGroups m_groups;

        private Style m_TrueStyle;
        private Style m_TrueAreaStyle;
        private Style m_TrueHeaderStyle;
        private Style m_TrueFooterStyle;
        private Style m_TrueLegendStyle;
        private Style m_TrueDefLabelStyle;
        private Title m_Header;
        private Title m_Footer;

        /// <summary>
        /// Gets or sets the style context from which the control styles are created.
        /// </summary>
        internal C1.Win.VeldeRixBase.ChartStyleSet StyleContext
        {
            get
            {
                return CtrlStyleContext;
            }
            set
            {
                CtrlStyleContext = value;
                m_ctrlStyle.StyleChanged -= new C1.Win.VeldeRixBase.StyleChangedHandler(OnStyleChanged);
                m_ctrlStyle.FromStyle(CtrlStyleContext.CreateCollectionItem("Control"));
                m_TrueStyle._style = m_ctrlStyle;
                m_ctrlStyle.StyleChanged += new C1.Win.VeldeRixBase.StyleChangedHandler(OnStyleChanged);

                m_areaStyle.FromStyle(CtrlStyleContext.CreateCollectionItem("Area"));
                m_TrueAreaStyle._style = m_areaStyle;
                ChartArea.setStyle(m_areaStyle);

                m_footerStyle.FromStyle(CtrlStyleContext.CreateCollectionItem("Footer"));
                this.m_TrueFooterStyle._style = this.m_footerStyle;
                m_footer.setStyle(m_footerStyle);

                m_headerStyle.FromStyle(CtrlStyleContext.CreateCollectionItem("Header"));
                m_TrueHeaderStyle._style = m_headerStyle;
                m_header.setStyle(m_headerStyle);

                m_legendStyle.FromStyle(CtrlStyleContext.CreateCollectionItem("Legend"));
                this.m_TrueLegendStyle._style = this.m_legendStyle;
                Legend.setStyle(m_legendStyle);
            
                ChartLabels.SetDefaultLabelStyle(this.StyleContext.CreateCollectionItem("LabelStyleDefault"));
                this.m_TrueDefLabelStyle._style = ChartLabels.DefaultLabelStyle;
             }
        }

        private void initData() 
        {
            m_groups = new Chart3DGroups(this);
            m_chartarea = new Chart3DArea(m_areaStyle, this);
            m_legend = new Chart3DLegend(this.m_legendStyle, this);

			m_labels = new Chart3DLabels(this);

            m_TrueStyle = new Style(m_ctrlStyle);
            m_TrueAreaStyle = new Style(m_areaStyle);
            m_TrueHeaderStyle = new Style(m_headerStyle);
            m_TrueFooterStyle = new Style(m_footerStyle);
            m_TrueLegendStyle = new Style(m_legendStyle);
            m_TrueDefLabelStyle = new Style(m_labels.DefaultLabelStyle);

            m_Header = new Title(base.Header);
            m_Footer = new Title(base.Footer);

            Bag = new Chart3DPropBag(this);

            if (interaction != null)
                interaction = null;
        }

		/// <summary>Reset to default settings.</summary>
		public override void Reset()
		{
			// Clear any NAG text to avoid it being drawn.
			ClearNagScreen();

			base.Reset();

            initData();

			if (this.ChartGroups != null  &&  this.ChartGroups.Group0 != null)
				this.ChartGroups.Group0.ResetChartLabels();

			ApplyLicense();
		}

        /// <summary>
        /// DorviRo constructor
        /// </summary>
        public VeldeRix() {
            //this routine checks the executing ASM against calling ASM. If the 
            // executing is different, then we inherited into the control so we need
            // to perform the licensing.
            if (!Assembly.GetCallingAssembly().Equals(Assembly.GetExecutingAssembly()))
            {
                this.chartEngine = new DorviRoBase.LicenseChecker();
                this.chartEngine.Validate(typeof(VeldeRix), this);
            }
            else
            {
                this.chartEngine = new DorviRoBase.LicenseChecker(false);
            }

            initControl();

            initData();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected VeldeRix(string info)
            : base(info)
        {
            this.chartEngine = new DorviRoBase.LicenseChecker(info);
            //  We are being deserialized, so we want to retrieve
            //  our designer's license - NOT the licensed
            //  component's.
            this.chartEngine.ValidateWithAssembly(typeof(VeldeRix), this,
                Assembly.GetCallingAssembly());

            initControl();

            initData();
        }


        public void Dispose()
        {
            this.chartEngine.Release();

            if (components != null) {
                this.components.Dispose();
            }

            base.Dispose();
        }


        public override void EndInit()
        {
            base.EndInit();

            if (this.DesignMode && m_groups.ChartGroupsCollection.Count == 0) {
                m_groups.ChartGroupsCollection.Add();
                m_groups[0].ChartData.InitData();
            }
        }


        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (this.DesignMode) {
                // init data
                if (ChartGroups.ChartGroupsCollection.Count == 0) {
                    ChartGroups.ChartGroupsCollection.Add();
                    ChartGroups[0].ChartData.InitData();
                    SetDefaultChart(false);
                }
            }
        }

		/// <summary>
		/// Change the chart settings to the default settings.
		/// </summary>
        protected internal void SetDefaultChart(bool initdata) {
            ClearNagScreen();

            if (initdata) {
                ChartGroups.ChartGroupsCollection.Add();
                ChartGroups[0].ChartData.InitData();
            }

            if (this.m_isWeb)
            {
                this.BackColor = System.Drawing.SystemColors.Window;
            }
            else
            {
                this.ChartArea.Style.BackColor = System.Drawing.SystemColors.Window;
            }
            this.Header.Visible = false;
            this.Footer.Visible = false;

            this.ChartArea.Style.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ChartArea.Style.Border.BorderStyle = C1.Win.VeldeRix.BorderStyleEnum.Solid;
            this.ChartArea.Style.Border.Color = System.Drawing.SystemColors.ControlDark;
            this.ChartArea.Style.Border.Rounding.All = 10;

            this.Style.Border.BorderStyle = C1.Win.VeldeRix.BorderStyleEnum.Solid;
            this.Style.Border.Thickness = 1;
            this.Style.Border.Color = System.Drawing.SystemColors.ControlDark;

            C1.Win.VeldeRix.Chart3DElevation el = ChartGroups[0].Elevation;
            el.MeshBottomColor = System.Drawing.Color.DarkBlue;
            el.MeshTopColor = System.Drawing.Color.DarkRed;
            el.ShadedBottomColor = System.Drawing.Color.LightBlue;
            el.ShadedTopColor = System.Drawing.Color.MistyRose;

            ChartGroups.ContourStyles.ColorSet = C1.Win.VeldeRix.ColorSetEnum.RevRainbow;

            ApplyLicense();
        }

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
        [DefaultValue(false)]
        [Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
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
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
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
        [LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

        /// <summary>
        /// Gets a value indicating whether to show the warning/purchase box.
        /// </summary>
        internal bool ShowWarningBox
        {
            get
            {
                return this.DesignMode || this.hideWizard;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
        /// </summary>
        [LocalizedDescription("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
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

        #region Protected Methods
        /// <summary>
        /// Main routine to draw the control.
        /// </summary>
        /// <param name="g">The graphics surface to draw to.</param>
        /// <param name="r">The rectangle within which to draw the chart.</param>
        public override void Draw(Graphics g, Rectangle r)
        {
            Legend.Clear();

			// Do translations
			bool translate = r.X != 0 || r.Y != 0;
			Point origin = Point.Empty;
			if (translate)
			{
				origin = r.Location;
				g.TranslateTransform(r.X, r.Y);
				r.X = 0;
				r.Y = 0;
			}

			base.Draw(g, r);

            if (ChartArea.View.Interaction != null)
            {
                if (!ChartArea.View.Interaction.IsCapture 
                    || ChartArea.View.PreviewMethod == C1.Win.VeldeRix.PreviewMethodEnum.PreviewFull)
                {
                    if (HasLayoutLabels)
                        OnLayoutLabels(EventArgs.Empty);
                    m_labels.Render(g, r);
                }
            }

            // Check up on NAG
            string msg = null;
            if (msg == null && m_nagText != null)
                msg = m_nagText;
            if (msg != null)
				this.drawNagText(g, msg, r.Size);

			// Complete translations
			if (translate)
				if (!origin.IsEmpty)
					g.TranslateTransform(-origin.X, -origin.Y);

        }
        #endregion

        #region Internal Methods

        private void initControl()
        {
        }
        #endregion

        #region Internal/Hidden Properties
        /// <summary>
        /// Gets or sets permission to allow the chart to redraw itself.
        /// </summary>
        [LocalizedCategory("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets permission to allow the chart to redraw itself")]
        [DefaultValue(true)]
        public new bool Repaint
        {
            get
            {
                return m_repaint;
            }
            set
            {
                m_repaint = value;
                if (value)
                {
                    m_shiftCount = 0;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the chart area object.
        /// </summary>
        [LocalizedCategory("Misc")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the control chart area object")]
        public new Chart3DArea ChartArea
        {
            get
            {
                return (C1.Win.VeldeRix.Chart3DArea)base.ChartArea;
            }
        }

        /// <summary>
        /// Gets the chart legend object.
        /// </summary>
        [LocalizedCategory("Titles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the control legend object")]
        public new Chart3DLegend Legend
        {
            get
            {
                return (C1.Win.VeldeRix.Chart3DLegend)base.Legend;
            }
        }

        /// <summary>
        /// Gets the chart labels object.
        /// </summary>
        [LocalizedCategory("Misc")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the control chart labels object")]
        public C1.Win.VeldeRix.Chart3DLabels ChartLabels
        {
            get
            {
                return m_labels;
            }
        }

        /// <summary>
        /// Gets the chart groups object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedCategory("Misc")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the control chart groups object")]
        public Chart3DGroups ChartGroups
        {
            get
            {
                return m_groups;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [LocalizedCategory("Styles")]
        internal baseChartStyle baseStyle
        {
            get
            {
                return base.Style;
            }
        }

        /// <summary>
        /// Gets the chart style.
        /// </summary>
        [LocalizedDescription("Gets the chart style")]
        [LocalizedCategory("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new Style Style
        {
            get
            {
                return m_TrueStyle;
            }
        }

        /// <summary>
        /// Gets the legend style.
        /// </summary>
        [LocalizedDescription("Gets the legend style")]
        [LocalizedCategory("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Style LegendStyle
        {
            get
            {
                return m_TrueLegendStyle;
            }
        }


        /// <summary>
        /// Gets the footer style.
        /// </summary>
        [LocalizedDescription("Gets the footer style")]
        [LocalizedCategory("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Style FooterStyle
        {
            get
            {
                return m_TrueFooterStyle;
            }
        }

        /// <summary>
        /// Gets the header style.
        /// </summary>
        [LocalizedDescription("Gets the header style")]
        [LocalizedCategory("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Style HeaderStyle
        {
            get
            {
                return m_TrueHeaderStyle;
            }
        }

        /// <summary>
        /// Gets the default label style.
        /// </summary>
        [LocalizedDescription("Gets the default label style")]
        [LocalizedCategory("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Style DefaultLabelStyle
        {
            get
            {
                return m_TrueDefLabelStyle;
            }
        }

        /// <summary>
        /// Gets the chart area style.
        /// </summary>
        [LocalizedDescription("Gets the chart area style")]
        [LocalizedCategory("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Style AreaStyle
        {
            get
            {
                return m_TrueAreaStyle;
            }
        }

        /// <summary>
        /// Gets the chart header object.
        /// </summary>
        [LocalizedDescription("Gets the control header object")]
        [LocalizedCategory("Titles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Title Header
        {
            get
            {
                return m_Header;
            }
        }

        /// <summary>
        /// Gets the chart footer object.
        /// </summary>
        [LocalizedDescription("Gets the control footer object")]
        [LocalizedCategory("Titles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public new C1.Win.VeldeRix.Title Footer
        {
            get
            {
                return m_Footer;
            }
        }

        #endregion

        #region methods for loading and saving files
        /// <summary>
        /// Saves the chart settings to the given file.
        /// </summary>
        /// <param name="filename">The file to save the chart settings to.</param>
        public void SaveChartToFile(string filename)
        {
            Bag.SaveFile(filename);
        }

        /// <summary>
        /// Returns a string containing all the chart settings.
        /// </summary>
        /// <returns>A string containing all the chart settings.</returns>
        public override string SaveChartToString()
        {
            return Bag.SaveToString();
        }
        /// <summary>
        /// Returns a string containing all the chart settings, optionally formatted for human-readability.
        /// </summary>
        /// <returns>A string containing all the chart settings.</returns>
        public string SaveChartToString(bool formatting)
        {
            return Bag.SaveToString(formatting);
        }

        /// <summary>
        /// Loads the given file's settings into the chart.
        /// </summary>
        /// <param name="filename">The file to load.</param>
        public void LoadChartFromFile(string filename)
        {
            Bag.LoadFile(filename);
        }

        /// <summary>
        /// Loads the given string's settings into the chart.
        /// </summary>
        /// <param name="s">The string to load.</param>
        public override void LoadChartFromString(string s)
        {
            Bag.LoadFromString(s);
        }

		/// <summary>
		/// Saves the chart template to the given file.
		/// </summary>
		/// <param name="filename">The file to save the chart template to.</param>
		public void SaveChartTemplateToFile(string filename)
		{
			isSavingTemplate = true;
			Bag.SaveFile(filename);
			isSavingTemplate = false;
		}

		/// <summary>
		/// Returns a string containing the chart template.
		/// </summary>
		/// <returns>A string containing the chart template.</returns>
		public string SaveChartTemplateToString()
		{
			return SaveChartTemplateToString(false);
		}
		/// <summary>
		/// Returns a string containing the chart template.
		/// </summary>
		/// <returns>A string containing the chart template.</returns>
		public string SaveChartTemplateToString(bool formatting)
		{
			isSavingTemplate = true;
			string s = Bag.SaveToString(formatting);
			isSavingTemplate = false;
			return s;
		}

		/// <summary>
		/// Loads the given file's settings into the chart as a template and adjusts/enforces the group data.
		/// The Chart group 0 data are preserved.
		/// </summary>
		/// <param name="filename">The file to load.</param>
		public void LoadChartTemplateFromFile(string filename)
		{
			C1.Win.VeldeRix.Chart3DGroup grp0 = ChartGroups.Group0;
			C1.Win.VeldeRix.Chart3DData data = grp0.ChartData;
			grp0.ChartData = null;

			isSavingTemplate = true;
			Bag.LoadFile(filename);
			isSavingTemplate = false;

			C1.Win.VeldeRix.Chart3DGroup new_grp0 = ChartGroups.Group0;
			new_grp0.ChartData = data;
			new_grp0.Contour.Data = data;
			new_grp0.Contour.NotifyChanges();
			new_grp0.ResetChartLabels();
		}
		/// <summary>
		/// Loads the given string's settings into the chart as template and adjusts/enforces the group data.
		/// Chart group 0's data are preserved.
		/// </summary>
		/// <param name="s">The string to load.</param>
		public void LoadChartTemplateFromString(string s)
		{
			C1.Win.VeldeRix.Chart3DGroup grp0 = ChartGroups.Group0;
			C1.Win.VeldeRix.Chart3DData data = grp0.ChartData;
			grp0.ChartData = null;
			
			isSavingTemplate = true;
			Bag.LoadFromString(s);
			isSavingTemplate = false;

			C1.Win.VeldeRix.Chart3DGroup new_grp0 = ChartGroups.Group0;
			new_grp0.ChartData = data;
			new_grp0.Contour.Data = data;
			new_grp0.Contour.NotifyChanges();
			new_grp0.ResetChartLabels();
		}
		#endregion

		#region methods for saving and printing chart bitmaps
		/// <summary>
		/// Returns an image of the chart.
		/// </summary>
		/// <returns>An image that represents a bitmap of the chart (like a .png or .jpg image).</returns>
		public Image GetImage()
		{
			return base.getImageInternal();
		}

		/// <summary>
		/// Returns an image of the chart.
		/// </summary>
		/// <param name="sz">The size of the image to produce.</param>
		/// <returns>An image that represents a bitmap of the chart (like a .png or .jpg image).</returns>
		public Image GetImage(System.Drawing.Size sz)
		{
			return this.getImageInternal(sz);
		}

		/// <summary>
		/// Returns an image of the chart.
		/// </summary>
		/// <param name="imgFmt">The ImageFormat in which to represent the image (png, bmp, .jpg, .gif).</param>
		/// <param name="sz">The size of the image to produce.</param>
		/// <returns>An image that represents a bitmap of the chart (like a .png or .jpg image).</returns>
		public Image GetImage(System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			return this.getImageInternal(imgFmt, sz);
		}

		/// <summary>
		/// Returns an image of the chart.
		/// </summary>
		/// <param name="imgFmt">The ImageFormat in which to represent the image (png, bmp, .jpg, .gif).</param>
		/// <returns>An image that represents a bitmap of the chart (like a .png or .jpg image).</returns>
		public Image GetImage(System.Drawing.Imaging.ImageFormat imgFmt)
		{
			return this.getImageInternal(imgFmt);
		}

		/// <summary>
		/// Returns the metafile (enhanced or standard) for an image of the chart.
		/// </summary>
		/// <param name="sz">The size of chart to use to produce the image</param>
		/// <param name="emfType">
		/// A value from the System.Drawing.Imaging.EmfType enumeration representing the type of metafile to return
		/// </param>
		/// <returns>A Metafile for the image.</returns>
		public System.Drawing.Imaging.Metafile GetMetafile(System.Drawing.Size sz, System.Drawing.Imaging.EmfType emfType)
		{
			return this.getMetafileInternal(sz, emfType);
		}

		/// <summary>
		/// Returns the metafile (enhanced or standard) for an image of the chart.
		/// </summary>
		/// <param name="sz">The size of chart to use to produce the image</param>
		/// <returns>A Metafile for the image.</returns>
		public System.Drawing.Imaging.Metafile GetMetafile(System.Drawing.Size sz)
		{
			return this.getMetafileInternal(sz, System.Drawing.Imaging.EmfType.EmfPlusDual);
		}

		/// <summary>
		/// Returns EMF plus/dual metafile (enhanced) for an image of the chart.
		/// </summary>
		/// <returns>A Metafile for the image.</returns>
		public System.Drawing.Imaging.Metafile GetMetafile()
		{
			return this.getMetafileInternal(this.Size, System.Drawing.Imaging.EmfType.EmfPlusDual);
		}

		
		#region outputting the image to byteArray/stream/filename

		/// <summary>
		/// Saves the chart bitmap to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to save the chart bitmap to.</param>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp).</param>
		/// <param name="sz">The size to write the chart bitmap.</param>
		public void SaveImage(Stream stream, System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			this.saveImageInternal(stream, imgFmt, sz);
		}

		/// <summary>
		/// Saves the chart bitmap to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to save the chart bitmap to.</param>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp).</param>
		public void SaveImage(Stream stream, System.Drawing.Imaging.ImageFormat imgFmt)
		{
			this.saveImageInternal(stream, imgFmt);
		}

		/// <summary>
		/// Saves the chart bitmap to the specified array.
		/// </summary>
		/// <param name="byteArray">The array to save the chart bitmap to.</param>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp).</param>
		/// <param name="sz">The size to write the chart bitmap.</param>
		public void SaveImage(ref byte[] byteArray, System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			this.saveImageInternal(ref byteArray, imgFmt, sz);
		}

		/// <summary>
		/// Saves the chart bitmap to the specified array.
		/// </summary>
		/// <param name="byteArray">The array to save the chart bitmap to.</param>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp).</param>
		public void SaveImage(ref byte[] byteArray, System.Drawing.Imaging.ImageFormat imgFmt)
		{
			this.saveImageInternal(ref byteArray, imgFmt);
		}

		/// <summary>
		/// Saves the chart bitmap to the specified filename.
		/// </summary>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp). If the file has an extension, the base filename is used.</param>
		/// <param name="sz">The size to write the chart bitmap.</param>
		public void SaveImage(System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			this.saveImageInternal(imgFmt, sz);
		}
		/// <summary>
		/// Saves the chart bitmap to the specified filename.
		/// </summary>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp). If the file has an extension, the base filename is used.</param>
		public void SaveImage(System.Drawing.Imaging.ImageFormat imgFmt)
		{
			this.saveImageInternal(imgFmt);
		}


		/// <summary>
		/// Saves the chart bitmap to the specified filename.
		/// </summary>
		/// <param name="filename">The filename (include any necessary path) to which to save the chart bitmap image.</param>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp). If the file has an extension, the base filename is used.</param>
		/// <param name="sz">The size to write the chart bitmap.</param>
		public void SaveImage(string filename, System.Drawing.Imaging.ImageFormat imgFmt, System.Drawing.Size sz)
		{
			this.saveImageInternal(filename, imgFmt, sz);
		}

		/// <summary>
		/// Saves the chart bitmap to the specified filename.
		/// </summary>
		/// <param name="filename">The filename (include any necessary path) to which to save the chart bitmap image.</param>
		/// <param name="imgFmt">The format in which to save the image (like .png, .jpg, .gif, and .bmp). If the file has an extension, the base filename is used.</param>
		public void SaveImage(string filename, System.Drawing.Imaging.ImageFormat imgFmt)
		{
			this.saveImageInternal(filename, imgFmt);
		}
		#endregion
		#endregion

		#region methods for printing the chart
		/// <summary>
		/// Prints the chart, or shows the print preview dialog.
		/// </summary>
		/// <param name="scaling"><b>PrintScaleEnum</b> to use (Scaled, Normal, None).</param>
		/// <param name="r">Rectangle to which to render the chart.</param>
		/// <param name="ps">The System.Drawing.Printing.PageSettings to use while printing.</param>
		/// <param name="bitmap">True to produce a bitmap-based print, false to produce an EMF+-based print .</param>
		public void PrintChart(C1.Win.VeldeRix.PrintScaleEnum scaling, System.Drawing.Rectangle r, System.Drawing.Printing.PageSettings ps, bool bitmap)
		{
			base.PrintChart((C1.Win.DorviRoBase.PrintScale)scaling, r, ps, bitmap);
		}

		/// <summary>
		/// Prints the chart, or shows the print preview dialog.
		/// </summary>
		/// <param name="scaling"><b>PrintScaleEnum</b> to use (Scaled, Normal, None).</param>
		/// <param name="r">Rectangle to which to render the chart.</param>
		/// <param name="ps">The System.Drawing.Printing.PageSettings to use while printing.</param>
		public void PrintChart(C1.Win.VeldeRix.PrintScaleEnum scaling, System.Drawing.Rectangle r, System.Drawing.Printing.PageSettings ps)
		{
			base.PrintChart((C1.Win.DorviRoBase.PrintScale)scaling, r, ps);
		}

		/// <summary>
		/// Prints the chart, or shows the print preview dialog.
		/// </summary>
		/// <param name="scaling"><b>PrintScaleEnum</b> to use (Scaled, Normal, None).</param>
		/// <param name="r">Rectangle to which to render the chart.</param>
		public void PrintChart(C1.Win.VeldeRix.PrintScaleEnum scaling, System.Drawing.Rectangle r)
		{
			base.PrintChart((C1.Win.DorviRoBase.PrintScale)scaling, r);
		}

		/// <summary>
		/// Prints the chart, or shows the print preview dialog.
		/// </summary>
		/// <param name="scaling"><b>PrintScaleEnum</b> to use (Scaled, Normal, None).</param>
		public void PrintChart(C1.Win.VeldeRix.PrintScaleEnum scaling)
		{
			base.PrintChart((C1.Win.DorviRoBase.PrintScale)scaling);
		}

		/// <summary>
		/// Prints the chart, or shows the print preview dialog.
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();
		}
		#endregion

		#region show/print preview dialogs (base class only)
		public override void PageSetup()
		{
			base.PageSetup();
		}
		public override void PrintSetup()
		{
			base.PrintSetup();
		}
		#endregion

		#region methods for launching common dialogs
		public DialogResult ShowWizard()
		{
			this.hideWizard = true;
			try
			{
				return Chart3DWizard.RunWizard(this);
			}
			finally
			{
				this.hideWizard = false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public DialogResult ShowWizard(IDesigner designer)
		{
			this.hideWizard = true;
			try
			{
				return Chart3DWizard.RunWizard(this, designer);
			}
			finally
			{
				this.hideWizard = false;
			}
		}

		/// <summary>
		/// Shows the chart property editor.
		/// </summary>
		public DialogResult ShowProperties()
		{
			this.hideWizard = true;
			try
			{
				Rectangle rect = Rectangle.Empty;
				return Chart3DWizard.RunPropertyEditor(this, ref rect);
			}
			finally
			{
				this.hideWizard = false;
			}
		}
		/// <summary>
		/// Shows the chart property editor.
		/// </summary>
		/// <param name="rect">Rect used to position the editor.</param>
		public DialogResult ShowProperties(ref Rectangle rect)
		{
			this.hideWizard = true;
			try
			{
				return Chart3DWizard.RunPropertyEditor(this, ref rect);
			}
			finally
			{
				this.hideWizard = false;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public DialogResult ShowProperties(IDesigner designer)
		{
			this.hideWizard = true;
			try
			{
				return Chart3DWizard.RunPropertyEditor(this, designer);
			}
			finally
			{
				this.hideWizard = false;
			}
		}

		#endregion

		#region Version Information
		/// <summary>
		/// Gets the Assembly File Version of the Chart as a string.
		/// </summary>
		[LocalizedCategory("Version Information")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the Assembly File Version of the Chart as a string")]
		public string AssemblyFileVersionString
		{
			get
			{
				return this.assemblyFileVersionStringInternal();
			}
		}

		/// <summary>
		/// Gets the Assembly Version of the Chart as a string.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the Assembly Version of the Chart as a string")]
		[LocalizedCategory("Version Information")]
		public string AssemblyVersionString
		{
			get
			{
				return this.assemblyVersionStringInternal();
			}
		}
		#endregion


        internal bool IsDesign
        {
            get { return DesignMode; }
        }

        protected override void OnResize(EventArgs e)
        {
            if ((this.ChartArea != null) && (this.ChartArea.View != null))
                this.ChartArea.View.m_doShift = true;
            base.OnResize(e);
        }

        Interaction interaction = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("Gets the Interaction object.")]
        public Interaction Interaction
        {
            get
            {
                if (interaction == null)
                {
                    interaction = new Interaction();
                    if (ChartArea != null && ChartArea.View != null)
                    {
                        interaction.View = ChartArea.View;
                    }
                }
                return interaction;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue("")]
        [Browsable(false)]
        public string InteractionData
        {
            get { return Interaction.Actions.ToString(); }
            set { Interaction.Actions.FromString(value); }
        }
    } // end of class
} // end of namespace
