// Written from its callers: the 2D chart control DorviRo, which no part holds. Its pieces stand in the parts (the
// chart area ChartAreaWithAxes with its plot area and axes, the legend LegendBase, the chart groups, the labels and
// the public wrappers Area, Legend, Title and Style); this class creates them on the chart base (baseChart) as the
// 3D chart's control does and hands them out, with the members the other classes call on it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Two-dimensional chart control.
	/// </summary>
	[
	ToolboxItem(true),
	LicenseProvider(typeof(C1.Util.Licensing.ProviderInfo))
	]
	public class DorviRo : baseChart
	{
		private Style m_Style;
		private Style m_AreaStyle;
		private Style m_HeaderStyle;
		private Style m_FooterStyle;
		private Style m_LegendStyle;
		private Title header;
		private Title footer;
		private Legend legend;
		private Area area;
		private ChartGroups m_groups;
		private ChartLabels m_labels;
		private Interaction m_interaction;
		private ChartToolTip m_toolTip;
		private object m_dataSource;
		// the layout saved and loaded as XML (C1.Win.DorviRo.cs)
		private Chart2DPropBag m_propBag;

		internal LicenseGuard runtimeSupport = null;
		private Assembly m_callingAsm = Assembly.GetCallingAssembly();
		private bool _designer = false;

		/// <summary>
		/// Creates a chart; its licence is checked unless this assembly creates it.
		/// </summary>
		public DorviRo()
		{
			if (!Assembly.GetCallingAssembly().Equals(Assembly.GetExecutingAssembly()))
			{
				runtimeSupport = new LicenseGuard();
				runtimeSupport.ValidateLicense(typeof(DorviRo), this);
			}
			else
			{
				runtimeSupport = new LicenseGuard(false);
			}
			Init();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DorviRo(string info)
			: base(info)
		{
			runtimeSupport = new LicenseGuard(info);
			runtimeSupport.ValidateLicense(typeof(DorviRo), this);
			Init();
		}

		private void Init()
		{
			// the public styles first: the labels derive their default style from the control's
			m_Style = new Style(m_ctrlStyle);
			m_AreaStyle = new Style(m_areaStyle);
			m_HeaderStyle = new Style(m_headerStyle);
			m_FooterStyle = new Style(m_footerStyle);
			m_LegendStyle = new Style(m_legendStyle);

			m_groups = new ChartGroups(this);
			ChartAreaWithAxes chartArea = new ChartAreaWithAxes(m_areaStyle, this);
			m_chartarea = chartArea;
			chartLegend = new LegendBase(m_legendStyle, this);
			m_labels = new ChartLabels(this);
			m_interaction = new Interaction(chartArea);
			// the tooltip settings the ToolTip property gives (it shows over this chart once enabled)
			m_toolTip = new ChartToolTip();
			m_toolTip.chart = this;

			header = new Title(base.Header);
			footer = new Title(base.Footer);
			legend = new Legend((LegendBase)chartLegend);
			area = Area.FromNativeArea(chartArea);
			m_propBag = new Chart2DPropBag(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetRuntimeSupportInfo()
		{
			return runtimeSupport.GetRuntimeInfo();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Assembly GetCallingAssembly()
		{
			return m_callingAsm;
		}

		internal baseStyleContext StyleContext
		{
			get { return m_styles; }
			set { m_styles = value; }
		}

		// the version a saved layout records (Chart2DPropBag.Version)
		internal string VersionNumber
		{
			get { return GetFileVersion(); }
		}

		// the visual effects' settings as text, kept and saved with the layout (the effects painter is not built)
		internal string VisualEffectsData = "";

		// reads a font saved with a style (NamedStyle.ApplyStyleData)
		internal Font _GetValueFromFont(string text)
		{
			return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(text);
		}

		internal ChartAreaWithAxes _chartarea
		{
			get { return (ChartAreaWithAxes)m_chartarea; }
		}

		internal bool IsDesignOrWizardActive
		{
			get { return DesignMode || _designer; }
		}

		/// <summary>
		/// Gets the chart area: the plot area, the axes and their style.
		/// </summary>
		[Localization.Localized("Gets the ChartArea object")]
		public new Area ChartArea
		{
			get { return area; }
		}

		/// <summary>
		/// Gets the chart groups that hold the data and the chart types.
		/// </summary>
		[Localization.Localized("Gets the ChartGroups object")]
		public ChartGroups ChartGroups
		{
			get { return m_groups; }
		}

		/// <summary>
		/// Gets the labels of the chart.
		/// </summary>
		[Localization.Localized("Gets the ChartLabels object")]
		public ChartLabels ChartLabels
		{
			get { return m_labels; }
		}

		/// <summary>
		/// Gets the legend.
		/// </summary>
		[Localization.Localized("Gets the Legend object")]
		public new Legend Legend
		{
			get { return legend; }
		}

		/// <summary>
		/// Gets the header title.
		/// </summary>
		[Localization.Localized("Gets the Header object")]
		public new Title Header
		{
			get { return header; }
		}

		/// <summary>
		/// Gets the footer title.
		/// </summary>
		[Localization.Localized("Gets the Footer object")]
		public new Title Footer
		{
			get { return footer; }
		}

		/// <summary>
		/// Gets the style of the control.
		/// </summary>
		[Localization.Localized("Gets the Style object of the control")]
		public new Style Style
		{
			get { return m_Style; }
		}

		/// <summary>
		/// Gets the interaction settings (zoom, scale, translate and rotate by mouse).
		/// </summary>
		[Localization.Localized("Gets the Interaction object")]
		public Interaction Interaction
		{
			get { return m_interaction; }
		}

		/// <summary>
		/// Gets the tooltip settings.
		/// </summary>
		[Localization.Localized("Gets the ToolTip object")]
		public ChartToolTip ToolTip
		{
			get { return m_toolTip; }
		}

		/// <summary>
		/// Gets or sets the data source the chart groups bind their series to.
		/// </summary>
		[Localization.Localized("Gets or sets the data source")]
		public object DataSource
		{
			get { return m_dataSource; }
			set
			{
				m_dataSource = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Occurs before a data series is drawn: a handler may give it another brush or pen.
		/// </summary>
		public event DrawDataSeriesEventHandler DrawDataSeries;

		internal bool HasDrawDataSeries
		{
			get { return DrawDataSeries != null; }
		}

		internal void OnDrawDataSeries(object sender, DrawDataSeriesEventArgs e)
		{
			if (DrawDataSeries != null)
				DrawDataSeries(sender, e);
		}

		/// <summary>
		/// Occurs when the mouse interaction (zoom, scale, translate) sets new axis limits; a handler may change
		/// them or cancel them.
		/// </summary>
		public event TransformEventHandler Transform;

		/// <summary>
		/// Raises Transform and, unless a handler cancels it, applies the limits to the axes.
		/// </summary>
		internal void OnTransform(object sender, TransformEventArgs e)
		{
			if (Transform != null)
				Transform(sender, e);
			if (e.Cancel)
				return;
			area.AxisX.Min = e.MinX;
			area.AxisX.Max = e.MaxX;
			area.AxisY.Min = e.MinY;
			area.AxisY.Max = e.MaxY;
			area.AxisY2.Min = e.MinY2;
			area.AxisY2.Max = e.MaxY2;
			Repaint = true;
		}

		/// <summary>
		/// Set to true to have the chart drawn again.
		/// </summary>
		internal bool Repaint
		{
			get { return false; }
			set
			{
				if (value && _delayrendererrefcount == 0)
					Invalidate();
			}
		}

		// while a user handler draws a series, requests to repaint are held back
		internal int _delayrendererrefcount;

		internal void BeginDelayRenderer()
		{
			_delayrendererrefcount++;
		}

		/// <summary>
		/// What the chart's designer, while it edits the chart, lets the data editors report: that the design has
		/// changed. Null outside the designer.
		/// </summary>
		internal class DesignChanges
		{
			internal bool changed;
		}

		internal DesignChanges m_Designer;

		/// <summary>
		/// Drops the plot caches of all groups, so the next layout rebuilds them.
		/// </summary>
		internal void _cleanCache()
		{
			if (m_groups != null)
				m_groups.ClearPlotCaches();
		}

		private C1.Win.XpThemes.XpScrollBarRenderer m_xpTheme;

		/// <summary>
		/// The renderer the axis scroll bars draw with in the XP look, when visual styles are on (else null).
		/// </summary>
		internal C1.Win.XpThemes.XpScrollBarRenderer XpTheme
		{
			get
			{
				if (m_xpTheme == null && C1.Win.XpThemes.XpScrollBarRenderer.ThemesEnabled)
					m_xpTheme = new C1.Win.XpThemes.XpScrollBarRenderer(this);
				return m_xpTheme;
			}
		}

		/// <summary>
		/// After a group's chart type changed: its plot caches are dropped (the new type draws through another
		/// renderer) and the chart is drawn again.
		/// </summary>
		internal void OnChartTypeChanged()
		{
			_cleanCache();
			Invalidate();
		}

		/// <summary>
		/// Lays the custom chart labels out again (before a group's chart type changes).
		/// </summary>
		internal void RefreshCustomLabels()
		{
			if (m_labels != null)
				m_labels.InvalidateChart();
		}

		internal bool isDesignTime
		{
			get { return DesignMode || _isDesignMode; }
		}

		internal bool IsDesign
		{
			get { return DesignMode || _isDesignMode; }
		}

		// set by the chart wizard on its preview chart, which stands in for a chart on a design surface
		private bool _isDesignMode;

		internal bool IsDesignMode
		{
			get { return _isDesignMode; }
			set { _isDesignMode = value; }
		}

		/// <summary>
		/// Set by the chart wizard on its preview when the chart has an external data source (no part draws it).
		/// </summary>
		internal bool ShowDefaultTranslucent { get; set; }

		/// <summary>
		/// Occurs before the tooltip is shown: a handler may change its text.
		/// </summary>
		public event ShowTooltipEventHandler ShowTooltip;

		internal void OnShowTooltip(object sender, ShowTooltipEventArgs e)
		{
			if (ShowTooltip != null)
				ShowTooltip(sender, e);
		}

		/// <summary>
		/// Occurs before a legend entry is drawn.
		/// </summary>
		public event DrawLegendEntryEventHandler DrawLegendEntry;

		internal bool HasDrawLegendEntry
		{
			get { return DrawLegendEntry != null; }
		}

		internal void OnDrawLegendEntry(object sender, DrawLegendEntryEventArgs e)
		{
			if (DrawLegendEntry != null)
				DrawLegendEntry(sender, e);
		}

		/// <summary>
		/// Occurs after the plot area is drawn, so that an application can draw on it.
		/// </summary>
		public event PaintEventHandler PaintPlotArea;

		internal bool HasPaintPlotArea
		{
			get { return PaintPlotArea != null; }
		}

		internal void OnPaintPlotArea(object sender, PaintEventArgs e)
		{
			if (PaintPlotArea != null)
				PaintPlotArea(sender, e);
		}

		/// <summary>
		/// Occurs when the highlighted series or point changes.
		/// </summary>
		public event EventHandler<HighlightChangedEventArgs> DataHighlightChanged;

		internal void _OnDataHighlightChanged(object sender, HighlightChangedEventArgs e)
		{
			if (DataHighlightChanged != null)
				DataHighlightChanged(sender, e);
		}

		/// <summary>
		/// The part of the chart at the given point of the control.
		/// </summary>
		public ChartRegionEnum ChartRegionFromCoord(int x, int y)
		{
			return (ChartRegionEnum)HitTest(x, y);
		}

		/// <summary>
		/// Saves the chart layout (styles, groups, data) as a string.
		/// </summary>
		public override string SaveChartToString()
		{
			return PropBag;
		}

		/// <summary>
		/// Gets or sets the chart layout as XML: styles, titles, legend, area, axes, chart groups with their data,
		/// alarm zones, labels and their auto-arrangement.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string PropBag
		{
			get { return m_propBag.ToXmlString(false); }
			set { m_propBag.LoadFromXml(value); }
		}

		/// <summary>
		/// Loads a layout that SaveChartToString made.
		/// </summary>
		public override void LoadChartFromString(string str)
		{
			PropBag = str;
		}

		/// <summary>
		/// Saves the chart layout to a file.
		/// </summary>
		public void SaveChartToFile(string filename)
		{
			using (StreamWriter sw = new StreamWriter(filename))
				sw.Write(SaveChartToString());
		}

		/// <summary>
		/// Loads a layout from a file that SaveChartToFile wrote.
		/// </summary>
		public void LoadChartFromFile(string filename)
		{
			using (StreamReader sr = new StreamReader(filename))
				LoadChartFromString(sr.ReadToEnd());
		}

		/// <summary>
		/// Draws the chart into a new image of the control's size.
		/// </summary>
		public Image GetImage()
		{
			return GetImage(Size);
		}

		/// <summary>
		/// Draws the chart into a new image of the given size.
		/// </summary>
		public Image GetImage(Size sz)
		{
			return RenderImage(sz);
		}

		/// <summary>
		/// Draws the chart into an image of the given format and size.
		/// </summary>
		public Image GetImage(ImageFormat imgFmt, Size sz)
		{
			return RenderImageFormat(imgFmt, sz);
		}

		/// <summary>
		/// Unbinds every series value array of every chart group from its data member (written from its caller, 050's
		/// data-binding editor, which calls it when the list of data members changes).
		/// </summary>
		internal void ClearDataFields()
		{
			foreach (ChartGroup cg in ChartGroups.ChartGroupsCollection)
				foreach (ChartDataSeries s in cg.ChartData.SeriesList)
					foreach (ChartDataArray a in new ChartDataArray[] { s.X, s.Y, s.Y1, s.Y2, s.Y3 })
						a.DataField = "";
		}

		/// <summary>
		/// Draws the chart into an image of the given format at the control's size (as the 3D chart's GetImage does).
		/// </summary>
		public Image GetImage(ImageFormat imgFmt)
		{
			return GetImage(imgFmt, Size);
		}

		/// <summary>
		/// Saves an image of the chart to a stream.
		/// </summary>
		public void SaveImage(Stream stream, ImageFormat imgFmt, Size sz)
		{
			if (IsMetafileFormat(imgFmt))
			{
				SaveImageToStream(stream, imgFmt, sz);
				return;
			}
			// raster formats are drawn into a bitmap of the format and saved as it is
			using (Image img = RenderImageFormat(imgFmt, sz))
				img.Save(stream, imgFmt);
		}

		private static bool IsMetafileFormat(ImageFormat imgFmt)
		{
			return imgFmt.Equals(ImageFormat.Emf) || imgFmt.Equals(ImageFormat.Wmf);
		}

		/// <summary>
		/// Saves an image of the chart to a file.
		/// </summary>
		public void SaveImage(string filename, ImageFormat imgFmt, Size sz)
		{
			if (IsMetafileFormat(imgFmt))
			{
				SaveImageToFile(filename, imgFmt, sz);
				return;
			}
			using (Image img = RenderImageFormat(imgFmt, sz))
				img.Save(filename, imgFmt);
		}

		/// <summary>
		/// Saves an image of the chart, of the control's size, to a file.
		/// </summary>
		public void SaveImage(string filename, ImageFormat imgFmt)
		{
			SaveImage(filename, imgFmt, Size);
		}

		/// <summary>
		/// Gets an image of the chart with the given format and size as bytes.
		/// </summary>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt, Size sz)
		{
			// through the stream, as SaveImage(Stream) draws raster formats into a bitmap of the format
			using (MemoryStream ms = new MemoryStream())
			{
				SaveImage(ms, imgFmt, sz.IsEmpty ? Size : sz);
				byteArray = ms.ToArray();
			}
		}

		/// <summary>
		/// Gets an image of the chart, of the control's size, as bytes.
		/// </summary>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt)
		{
			SaveImage(ref byteArray, imgFmt, Size);
		}

		#region web chart
		// The web chart (C1.Web.MiviTo) hosts this chart: m_webChart is the page's control, m_webDesign is set while
		// its page designer edits it; the designer and the wizard read both.
		protected internal object m_webChart;
		protected internal bool m_webDesign;
		// the message a web chart with an evaluation licence draws over the chart (null: none)
		private string m_webMessage;

		/// <summary>
		/// Applies what a chart rendered for a web page needs: no mouse interaction (the page gets only the image),
		/// and the message, if any, drawn over the chart.
		/// </summary>
		protected void SetWebChartBehaviors(string message)
		{
			m_interaction.Enabled = false;
			m_webMessage = message;
			Invalidate();
		}

		/// <summary>
		/// Gives the first chart group its default data (the sample series), unless it already holds data.
		/// </summary>
		protected void SetDefaultData()
		{
			m_groups[0].ChartData.LoadSampleData();
		}

		/// <summary>
		/// Replaces the data of the first chart group with the sample series.
		/// </summary>
		protected void AddSampleData()
		{
			ChartData data = m_groups[0].ChartData;
			data.SeriesList.Clear();
			data._defaultSet = false;
			data.LoadSampleData();
		}

		private bool m_useGrayscale;

		/// <summary>
		/// Gets or sets whether the chart is drawn in shades of gray instead of colour.
		/// </summary>
		[DefaultValue(false)]
		[Localization.Localized("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
		public bool UseGrayscale
		{
			get { return m_useGrayscale; }
			set
			{
				m_useGrayscale = value;
				Invalidate();
			}
		}

		private ColorGeneration m_colorGeneration = ColorGeneration.Custom;

		/// <summary>
		/// Gets or sets the palette the data series take their colours from; setting another palette recolours
		/// every series in order; Custom (and CopyCurrentToCustom, which keeps the current colours as custom) leaves
		/// the series' colours as they are.
		/// </summary>
		[DefaultValue(ColorGeneration.Custom)]
		[Editor(typeof(ColorGenerationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Localization.Localized("Gets or sets a value specifying theme based automatic color generation.")]
		public ColorGeneration ColorGeneration
		{
			get { return m_colorGeneration; }
			set
			{
				// Default and System have no palette: new series take the chart's own colours, as under Custom
				if (value == ColorGeneration.CopyCurrentToCustom || value == ColorGeneration.Default || value == ColorGeneration.System)
					value = ColorGeneration.Custom;
				// the same value again leaves the series as they are (callers set Custom first to recolour)
				if (value == m_colorGeneration)
					return;
				m_colorGeneration = value;
				ColorPalette.ResetPalette(value);
				foreach (ChartGroup group in m_groups.Groups)
				{
					if (group.ChartData != null)
						group.ChartData.SeriesList.ApplyColorMode();
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Draws the chart and its labels; in grayscale it is drawn into a bitmap first and copied through a gray colour matrix.
		/// A web chart's message is drawn over it.
		/// </summary>
		public override void Draw(Graphics g, Rectangle r)
		{
			if (m_useGrayscale && r.Width > 0 && r.Height > 0)
			{
				using (Bitmap bmp = new Bitmap(r.Width, r.Height))
				{
					using (Graphics bg = Graphics.FromImage(bmp))
					{
						bg.SmoothingMode = g.SmoothingMode;
						bg.TextRenderingHint = g.TextRenderingHint;
						base.Draw(bg, new Rectangle(0, 0, r.Width, r.Height));
						m_labels.DrawLabels(bg, new Rectangle(0, 0, r.Width, r.Height));
					}
					ChartImageHelper.DrawGrayscaleImage(g, bmp, r.X, r.Y);
				}
			}
			else
			{
				base.Draw(g, r);
				// the labels go over the chart area
				m_labels.DrawLabels(g, r);
			}
			if (!string.IsNullOrEmpty(m_webMessage))
				using (Font f = new Font(FontFamily.GenericSansSerif, 9f))
					g.DrawString(m_webMessage, f, Brushes.Red, r);
		}

		/// <summary>
		/// Saves the chart layout as a string, indented if formatting is set.
		/// </summary>
		public string SaveChartToString(bool formatting)
		{
			return m_propBag.ToXmlString(formatting);
		}

		// the images of the titles and labels, by tag ("Header", "Footer", "Label" and the label's index), kept
		// while a layout with images loads
		internal Image[] m_images;
		internal string[] m_ImageParents;

		/// <summary>
		/// Saves the chart layout with the images of its header, footer and labels (as PNG in base 64) as XML.
		/// </summary>
		public string SaveChartAndImagesToString(bool formatting)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("ChartAndImages");
			doc.AppendChild(root);
			XmlElement chart = doc.CreateElement("Chart");
			chart.InnerText = SaveChartToString(formatting);
			root.AppendChild(chart);
			AppendImage(root, "Header", Header.Image);
			AppendImage(root, "Footer", Footer.Image);
			for (int i = 0; i < m_labels.Count; i++)
				AppendImage(root, "Label" + i, m_labels[i].Image);
			using (StringWriter sw = new StringWriter())
			{
				using (XmlTextWriter xw = new XmlTextWriter(sw))
				{
					if (formatting)
						xw.Formatting = Formatting.Indented;
					doc.WriteTo(xw);
				}
				return sw.ToString();
			}
		}

		private static void AppendImage(XmlElement root, string tag, Image img)
		{
			if (img == null)
				return;
			XmlElement e = root.OwnerDocument.CreateElement("Image");
			e.SetAttribute("Tag", tag);
			using (MemoryStream ms = new MemoryStream())
			{
				img.Save(ms, ImageFormat.Png);
				e.InnerText = Convert.ToBase64String(ms.ToArray());
			}
			root.AppendChild(e);
		}

		/// <summary>
		/// Loads a layout with images that SaveChartAndImagesToString made, and gives the images back to the
		/// header, footer and labels.
		/// </summary>
		public void LoadChartAndImagesFromString(string str)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(str);
			XmlNodeList imgs = doc.DocumentElement.SelectNodes("Image");
			m_images = new Image[imgs.Count];
			m_ImageParents = new string[imgs.Count];
			for (int i = 0; i < imgs.Count; i++)
			{
				XmlElement e = (XmlElement)imgs[i];
				m_ImageParents[i] = e.GetAttribute("Tag");
				m_images[i] = Image.FromStream(new MemoryStream(Convert.FromBase64String(e.InnerText)));
			}
			XmlNode chart = doc.DocumentElement.SelectSingleNode("Chart");
			LoadChartFromString(chart != null ? chart.InnerText : "");
			AttachImages();
		}

		// gives the loaded images to the parts their tags name; the images are used once
		private void AttachImages()
		{
			if (m_images != null && m_ImageParents != null && m_images.Length == m_ImageParents.Length)
			{
				for (int i = 0; i < m_images.Length; i++)
				{
					string tag = m_ImageParents[i];
					if (tag == "Header")
						Header.Image = m_images[i];
					else if (tag == "Footer")
						Footer.Image = m_images[i];
					else if (tag.StartsWith("Label"))
					{
						int idx;
						if (int.TryParse(tag.Substring(5), out idx) && idx >= 0 && idx < m_labels.Count)
							m_labels[idx].Image = m_images[i];
					}
				}
			}
			m_images = null;
			m_ImageParents = null;
		}

		/// <summary>
		/// Saves the chart layout with its images to a file.
		/// </summary>
		public void SaveChartAndImagesToFile(string filename)
		{
			File.WriteAllText(filename, SaveChartAndImagesToString(true));
		}

		/// <summary>
		/// Loads a layout with images from a file that SaveChartAndImagesToFile wrote.
		/// </summary>
		public void LoadChartAndImagesFromFile(string filename)
		{
			LoadChartAndImagesFromString(File.ReadAllText(filename));
		}
		#endregion
	}
}
