/*
 * Holds a report's page geometry: detail width, margins, column count, paper size, orientation,
 * header/footer visibility and label spacing, all in twips, and resolves them into an actual page
 * size. Setters validate input, clear the cached page size when geometry changes, and notify the
 * owning BraneLia. ResolvePageSize is the single place where paper kind, custom size, locale
 * default, optional printer default and orientation are combined. PageSize caches its result,
 * while GetPageSettings recomputes on each call. A shared PropsTable persists the fields, and
 * Import reads an XML node that also carries watermark picture settings.
 */
namespace C1.Win.FlexReport
{
	using System;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using C1.Win.BeldaTor;
	using C1.Win.BeldaTor.Serialization;
	using C1.Win.Interop;
	using C1.Util.Win;
	using Size = C1.Win.Interop.Size;

	/// <summary>
	/// Holds page and column layout settings.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DefaultProperty("Width")]
	public class Layout : IC1Serializable
	{
		/// <summary>
		/// One static table serves every Layout instance. Its lambdas receive the instance to read
		/// or write, so the table holds no per-object state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1PropsTable<Layout>
		{
			private const string c_Width = "Width";
			/// <summary>
			/// The left margin is persisted under the name "Margin", not "MarginLeft", so stored
			/// data must use that key.
			/// </summary>
			private const string c_MarginLeft = "Margin";
			private const string c_MarginTop = "MarginTop";
			private const string c_MarginRight = "MarginRight";
			private const string c_MarginBottom = "MarginBottom";
			private const string c_Orientation = "Orientation";
			private const string c_Columns = "Columns";
			private const string c_ColumnLayout = "ColumnLayout";
			private const string c_PaperSize = "PaperSize";
			private const string c_PageHeader = "PageHeader";
			private const string c_PageFooter = "PageFooter";
			private const string c_CustomPageWidth = "CustomPageWidth";
			private const string c_CustomPageHeight = "CustomPageHeight";
			private const string c_LabelSpacingX = "LabelSpacingX";
			private const string c_LabelSpacingY = "LabelSpacingY";

			public PropsTable()
			{
				// Each registration pairs a persisted name with a writer and a reader lambda.
				// Writers also get the field's default constant.
				base.RegisterProp(c_Width,
					(w, o) => w.WriteDouble(c_Width, o._width, c_DefWidth),
					(r, o) => o._width = r.ReadDouble());
				base.RegisterProp(c_MarginLeft,
					(w, o) => w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMargin),
					(r, o) => o._marginLeft = r.ReadDouble());
				base.RegisterProp(c_MarginTop,
					(w, o) => w.WriteDouble(c_MarginTop, o._marginTop, c_DefMargin),
					(r, o) => o._marginTop = r.ReadDouble());
				base.RegisterProp(c_MarginRight,
					(w, o) => w.WriteDouble(c_MarginRight, o._marginRight, c_DefMargin),
					(r, o) => o._marginRight = r.ReadDouble());
				base.RegisterProp(c_MarginBottom,
					(w, o) => w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMargin),
					(r, o) => o._marginBottom = r.ReadDouble());
				base.RegisterProp(c_Orientation,
					(w, o) => w.WriteEnum(c_Orientation, o._orientation, OrientationEnum.Auto),
					(r, o) => o._orientation = r.ReadEnum<OrientationEnum>());
				base.RegisterProp(c_Columns,
					(w, o) => w.WriteInt(c_Columns, o._columns, c_DefColumns),
					(r, o) => o._columns = r.ReadInt());
				base.RegisterProp(c_ColumnLayout,
					(w, o) => w.WriteEnum(c_ColumnLayout, o._columnLayout, ColumnLayoutEnum.Down),
					(r, o) => o._columnLayout = r.ReadEnum<ColumnLayoutEnum>());
				// Paper size is written only when it is not Custom and has an equivalent persisted
				// value. A custom page is carried by the CustomPageWidth and CustomPageHeight
				// entries instead.
				base.RegisterProp(c_PaperSize,
					(w, o) =>
					{
						C1PaperSize size;
						if (o._paperSize != PaperKind.Custom && 
							C1PaperSizeConverter.TryToC1PaperSize(o._paperSize, out size))
						{
							w.WriteEnum(c_PaperSize, size);
						}
					},
					(r, o) =>
					{
						// If the stored size has no PaperKind equivalent, the layout becomes
						// Custom. The named paper's dimensions are then copied into the custom
						// width and height in twips, so the page size survives the round trip.
						C1PaperSize size = r.ReadEnum<C1PaperSize>();
						if (!C1PaperSizeConverter.TryFromC1PaperSize(size, out o._paperSize))
						{
							o._paperSize = PaperKind.Custom;

							C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(size);
							if (paper != null)
							{
								o._customPageWidth = paper.Width.Convert(UnitTypeEnum.Twip);
								o._customPageHeight = paper.Height.Convert(UnitTypeEnum.Twip);
							}
						}
					});
				base.RegisterProp(c_PageHeader,
					(w, o) => w.WriteEnum(c_PageHeader, o._pageHeader, HdrFtrEnum.AllPages),
					(r, o) => o._pageHeader = r.ReadEnum<HdrFtrEnum>());
				base.RegisterProp(c_PageFooter,
					(w, o) => w.WriteEnum(c_PageFooter, o._pageFooter, HdrFtrEnum.AllPages),
					(r, o) => o._pageFooter = r.ReadEnum<HdrFtrEnum>());
				base.RegisterProp(c_CustomPageWidth,
					(w, o) => w.WriteDouble(c_CustomPageWidth, o._customPageWidth, c_DefCustomPageWidth),
					(r, o) => o._customPageWidth = r.ReadDouble());
				base.RegisterProp(c_CustomPageHeight,
					(w, o) => w.WriteDouble(c_CustomPageHeight, o._customPageHeight, c_DefCustomPageHeight),
					(r, o) => o._customPageHeight = r.ReadDouble());
				base.RegisterProp(c_LabelSpacingX,
					(w, o) => w.WriteDouble(c_LabelSpacingX, o._labelSpacingX, c_DefLabelSpacingX),
					(r, o) => o._labelSpacingX = r.ReadDouble());
				base.RegisterProp(c_LabelSpacingY,
					(w, o) => w.WriteDouble(c_LabelSpacingY, o._labelSpacingY, c_DefLabelSpacingY),
					(r, o) => o._labelSpacingY = r.ReadDouble());
			}
		}

		/// <summary>
		/// 1440 twips make one inch, so each default margin is 1 inch and the default width 9360 is
		/// 6.5 inches. With two default margins that adds up to 12240, an 8.5-inch page width.
		/// </summary>
		private const double c_DefMargin = 1440d;
		private const double c_DefWidth = 9360d;
		private const int c_DefColumns = 1;
		private const ColumnLayoutEnum c_DefColumnLayout = ColumnLayoutEnum.Down;
		private const OrientationEnum c_DefOrientation = OrientationEnum.Auto;
		private const PaperKind c_DefPaperSize = PaperKind.Custom;
		private const HdrFtrEnum c_DefPageHeader = HdrFtrEnum.AllPages;
		private const HdrFtrEnum c_DefPageFooter = HdrFtrEnum.AllPages;
		private const PictureShowEnum c_DefPictureShow = PictureShowEnum.AllPages;
		private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
		private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
		private const double c_DefCustomPageWidth = 0d;
		private const double c_DefCustomPageHeight = 0d;
		private const double c_DefLabelSpacingX = 0d;
		private const double c_DefLabelSpacingY = 0d;
		private const bool c_DefUseDefaultPrinterPaperSize = false;

		/// <summary>
		/// Locale-info identifiers passed to GetLocaleInfoEx in GetCurrentLocaleDefaultPaperSize.
		/// </summary>
		private const uint LOCALE_IPAPERSIZE = 4106;
		private const uint LOCALE_SABBREVCTRYNAME = 7;

		/// <summary>
		/// Report definition that supplies the culture, the behavior options and the watermark, and
		/// receives change notifications.
		/// </summary>
		private BraneLia _owner;
		private double _width = c_DefWidth;
		private double _marginLeft = c_DefMargin;
		private double _marginTop = c_DefMargin;
		private double _marginRight = c_DefMargin;
		private double _marginBottom = c_DefMargin;
		private OrientationEnum _orientation;
		private int _columns = c_DefColumns;
		private ColumnLayoutEnum _columnLayout;
		private PaperKind _paperSize;
		private HdrFtrEnum _pageHeader;
		private HdrFtrEnum _pageFooter;
		private double _customPageWidth;
		private double _customPageHeight;
		private double _labelSpacingX;
		private double _labelSpacingY;
		/// <summary>
		/// Cached result of ResolvePageSize for PageSize. Null means it must be recomputed;
		/// OnPageLayoutChanged, SetPageSettings and Reset clear it.
		/// </summary>
		private Size? _pageSize;

		internal Layout(BraneLia owner)
		{
			_owner = owner;
		}

		internal bool ShouldSerialize()
		{
			return
				_width != c_DefWidth ||
				_marginLeft != c_DefMargin ||
				_marginTop != c_DefMargin ||
				_marginRight != c_DefMargin ||
				_marginBottom != c_DefMargin ||
				_orientation != c_DefOrientation ||
				_columns != c_DefColumns ||
				_columnLayout != c_DefColumnLayout ||
				_paperSize != c_DefPaperSize ||
				_pageHeader != c_DefPageHeader ||
				_pageFooter != c_DefPageFooter ||
				_customPageWidth != c_DefCustomPageWidth ||
				_customPageHeight != c_DefCustomPageHeight ||
				_labelSpacingX != c_DefLabelSpacingX ||
				_labelSpacingY != c_DefLabelSpacingY;
		}

		private void GetCurrentLocaleDefaultPaperSize(out double width, out double height)
		{
			// The count of 500 passed below matches this capacity, so the API never writes past
			// the buffer.
			StringBuilder buffer = new StringBuilder(500);
			string result;
			// GetLocaleInfoEx returns the number of characters written and 0 on failure. If the
			// paper-size query fails, the abbreviated country name is tried; if both fail, the
			// empty string falls to the default branch.
			if (Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, LOCALE_IPAPERSIZE, buffer, 500) > 0)
			{
				result = buffer.ToString();
			}
			else if (Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, LOCALE_SABBREVCTRYNAME, buffer, 500) > 0)
			{
				result = buffer.ToString();
			}
			else
			{
				result = string.Empty;
			}

			switch (result)
			{
				// The code "1" and the country names USA, US, CAN and CA all give 8.5 x 11 inches,
				// which is 12240 x 15840 twips.
				case "1":
				case "USA":
				case "US":
				case "CAN":
				case "CA":
					width = Unit.Convert(8.5d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					height = Unit.Convert(11d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					break;
				// "5" gives the same 12240 x 15840 twips as the case above.
				case "5":
					width = Unit.Convert(8.5d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					height = Unit.Convert(11d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					break;
				// "8" gives 297 x 420 mm and "9" gives 210 x 297 mm, both converted to twips.
				case "8":
					width = Unit.Convert(297d, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					height = Unit.Convert(420d, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					break;
				case "9":
					width = Unit.Convert(210d, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					height = Unit.Convert(297d, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					break;
				// Any other or unreadable result also falls back to 8.5 x 11 inches.
				default:
					width = Unit.Convert(8.5d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					height = Unit.Convert(11d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					break;
			}
		}

		/// <summary>
		/// Uses millimetres with no decimals when the current region is metric, otherwise inches
		/// with two decimals. For example, 9360 twips gives "165mm" or "6.50in".
		/// </summary>
		private static string ToStr(double valueTw)
		{
			if (RegionInfo.CurrentRegion.IsMetric != false)
			{
				return string.Format("{0:0}mm", Unit.Convert(valueTw, UnitTypeEnum.Twip, UnitTypeEnum.Millimeter));
			}
			else
			{
				return string.Format("{0:0.00}in", Unit.Convert(valueTw, UnitTypeEnum.Twip, UnitTypeEnum.Inch));
			}
		}

		/// <summary>
		/// All public setters report edits to the owner through this method.
		/// </summary>
		private void OnPropertyChanged()
		{
			_owner.OnReportDefinitionChanged();
		}

		/// <summary>
		/// Dimensions come back in twips already rotated for orientation. paperSize reports the
		/// PaperKind to hand to page settings, and landscape reports whether the width and height
		/// were swapped.
		/// </summary>
		private void ResolvePageSize(out double actualWidth, out double actualHeight, out PaperKind paperSize, out bool landscape)
		{
			// The locale default is computed first and only overwritten when a more specific
			// source succeeds.
			GetCurrentLocaleDefaultPaperSize(out actualWidth, out actualHeight);
			if (_paperSize != PaperKind.Custom)
			{
				C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(this._paperSize);
				// An unknown paper kind keeps the locale default dimensions but reports Custom.
				if (paper != null)
				{
					actualWidth = paper.Width.Convert(UnitTypeEnum.Twip);
					actualHeight = paper.Height.Convert(UnitTypeEnum.Twip);
					// A known paper whose size maps back to no PaperKind still uses its own
					// dimensions but is reported as Custom.
					if (!C1PaperSizeConverter.TryFromC1PaperSize(paper.Size, out paperSize))
					{
						paperSize = PaperKind.Custom;
                    }
                }
				else
				{
					paperSize = PaperKind.Custom;
				}
			}
			else
			{
				paperSize = PaperKind.Custom;
				// Both custom dimensions must be positive. A zero or negative value in either one
				// ignores both.
				if (_customPageWidth > 0 && _customPageHeight > 0)
				{
					actualWidth = _customPageWidth;
					actualHeight = _customPageHeight;
				}
				else if (_owner.BehaviorOptions.UseDefaultPrinterPaperSize)
				{
					try
					{
						PrinterSettings ps = new PrinterSettings();
						PageSettings pageSettings = ps.DefaultPageSettings;
						PaperSize printerPaperSize = pageSettings.PaperSize;
						// PaperSize dimensions are in hundredths of an inch, so 850 becomes 850 /
						// 100 * 1440 = 12240 twips.
						double width = (double)printerPaperSize.Width / 100 * 1440;
						double height = (double)printerPaperSize.Height / 100 * 1440;
						if (width > 0 && height > 0)
						{
							// A landscape printer default is swapped back to unrotated dimensions,
							// because the orientation step below applies rotation itself.
							if (pageSettings.Landscape) C1.Win.BeldaTor.Utils.Swap(ref width, ref height);
							actualWidth = width;
							actualHeight = height;
						}
					}
					catch
					{ }
				}
			}
			landscape = false;
			switch (this._orientation)
			{
				case OrientationEnum.Auto:
					// This is the full report width, with every detail column plus the side
					// margins. With the defaults it is 9360 * 1 + 2880 = 12240. On a 12240 x 15840
					// page that is not more than 12240 + 700, so the page stays portrait. With 2
					// columns it becomes 21600, so landscape is chosen.
					double report2Width = _width * _columns + (_marginLeft + _marginRight);
					if ((report2Width > actualWidth + 700) && (actualHeight > actualWidth))
						landscape = true;
					// A page that is already wider than tall is flagged landscape when the report
					// fits within its height plus 700 twips. The swap below then turns it upright.
					if ((report2Width < actualHeight + 700) && (actualHeight < actualWidth))
						landscape = true;
					break;
				case OrientationEnum.Landscape:
					landscape = true;
					break;
			}
			// Swapping here means both PageSize and GetPageSettings see the rotated dimensions.
			if (landscape)
				C1.Win.BeldaTor.Utils.Swap(ref actualWidth, ref actualHeight);
		}

		/// <summary>
		/// Stores the resolved size in the cache. The paper kind and landscape flag are not kept.
		/// </summary>
		private void UpdatePageSize()
		{
			double actualWidth, actualHeight;
			PaperKind paperSize;
			bool landscape;
			ResolvePageSize(out actualWidth, out actualHeight, out paperSize, out landscape);
			_pageSize = new Size(actualWidth, actualHeight);
		}

		internal void OnPageLayoutChanged()
		{
			_pageSize = null;
		}

		/// <summary>
		/// Gets a Size structure that represents the size of 
		/// the current page.
		/// </summary>
		[Browsable(false)]
		public Size PageSize
		{
			get
			{
				// Computes the size lazily on first read after an invalidation. Later reads reuse
				// it until a geometry setter clears it.
				if (_pageSize == null)
				{
					UpdatePageSize();
				}
				return _pageSize.Value;
			}
		}

		internal C1PageSettings GetPageSettings()
		{
			double actualWidth, actualHeight;
			PaperKind paperSize;
			bool landscape;
			ResolvePageSize(out actualWidth, out actualHeight, out paperSize, out landscape);
			// Resolves afresh instead of using the PageSize cache, so every call repeats the
			// locale query and, when enabled, the printer query.
			return new C1PageSettings(
				new Unit(actualWidth, UnitTypeEnum.Twip),
				new Unit(actualHeight, UnitTypeEnum.Twip),
				paperSize, landscape)
			{
				LeftMargin = new Unit(_marginLeft, UnitTypeEnum.Twip),
				TopMargin = new Unit(_marginTop, UnitTypeEnum.Twip),
				RightMargin = new Unit(_marginRight, UnitTypeEnum.Twip),
				BottomMargin = new Unit(_marginBottom, UnitTypeEnum.Twip)
			};
		}

		internal void SetPageSettings(C1PageSettings value)
		{
			// Margins are converted to twips from whatever unit the settings use.
			this._marginLeft = value.LeftMargin.Convert(UnitTypeEnum.Twip);
			this._marginTop = value.TopMargin.Convert(UnitTypeEnum.Twip);
			this._marginRight = value.RightMargin.Convert(UnitTypeEnum.Twip);
			this._marginBottom = value.BottomMargin.Convert(UnitTypeEnum.Twip);
			this._paperSize = value.PaperSize;
			// A custom landscape page is stored unrotated. For example, 15840 x 12240 landscape is
			// stored as 12240 x 15840. ResolvePageSize swaps it back because orientation is set to
			// Landscape below.
			if (this._paperSize == PaperKind.Custom)
			{
                this._customPageWidth = value.Width.Convert(UnitTypeEnum.Twip);
				this._customPageHeight = value.Height.Convert(UnitTypeEnum.Twip);
				if (value.Landscape) C1.Win.BeldaTor.Utils.Swap(ref this._customPageWidth, ref this._customPageHeight);
			}
			else
			{
				// A named paper clears the custom size, so ResolvePageSize takes its dimensions
				// from the paper kind.
				this._customPageWidth = 0;
				this._customPageHeight = 0;
			}
			// Orientation becomes explicitly Landscape or Portrait, so a previous Auto setting is
			// replaced.
			this._orientation = (value.Landscape) ? OrientationEnum.Landscape : OrientationEnum.Portrait;
			// The cache is cleared directly. This method raises no change notification to the
			// owner.
			this._pageSize = null;
		}

		/// <summary>
		/// The width of the Detail section, in twips. (In multi-column reports, header and
		/// footer sections span all columns, so their width is this value times columns.)
		/// </summary>
		[DefaultValue(c_DefWidth)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.Width",
		   "The width of the Detail section, in twips. (In multi-column reports, header and footer sections span all columns, so their width is this value times columns.)")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				// A negative width is clamped to 0 rather than rejected, unlike the margins, which
				// throw.
				if (value < 0)
				{
					value = 0;
				}
				// Assigning the current value raises no notification.
				if (_width == value) return;
				_width = value;
				// The cache is cleared before the owner is notified, so any read of PageSize
				// during the notification recomputes instead of returning the old size.
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The left page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.MarginLeft",
		   "The left page margin, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double MarginLeft
		{
			get
			{
				return _marginLeft;
			}
			set
			{
				if (value < 0)
				{
					// Negative margins throw, and the field is left unchanged.
					throw new ArgumentException(DevStrings.MarginsCannotBeNegative);
				}
				if (_marginLeft == value) return;
				_marginLeft = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The right page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.MarginRight",
		   "The right page margin, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double MarginRight
		{
			get
			{
				return _marginRight;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(DevStrings.MarginsCannotBeNegative);
				}
				if (_marginRight == value) return;
				_marginRight = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The top page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.MarginTop",
		   "The top page margin, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double MarginTop
		{
			get
			{
				return _marginTop;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(DevStrings.MarginsCannotBeNegative);
				}
				if (_marginTop == value) return;
				_marginTop = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The bottom page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.MarginBottom",
		   "The bottom page margin, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double MarginBottom
		{
			get
			{
				return _marginBottom;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(DevStrings.MarginsCannotBeNegative);
				}
				if (_marginBottom == value) return;
				_marginBottom = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		
		/// <summary>
		/// The number of detail columns.
		/// </summary>
		[DefaultValue(c_DefColumns)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.Columns",
		   "The number of detail columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Columns
		{
			get
			{
				return _columns;
			}
			set
			{
				// Zero or negative counts throw, so the Auto orientation formula always multiplies
				// the width by at least 1.
				if (value <= 0)
				{
					throw new ArgumentException(DevStrings.InvalidColumnCount);
				}
				if (_columns == value) return;
				// Auto orientation reads the column count, so changing it clears the cached page size.
				_columns = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The layout for the columns (down or across).
		/// </summary>
		[DefaultValue(c_DefColumnLayout)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.ColumnLayout",
		   "The layout for the columns (down or across).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ColumnLayoutEnum ColumnLayout
		{
			get
			{
				return _columnLayout;
			}
			set
			{
				// Column layout does not enter ResolvePageSize, so only the owner is notified and
				// the cached size is kept.
				if(_columnLayout == value) return;
				_columnLayout = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The paper size.  If Custom, use CustomWidth/CustomHeight to specify the size.
		/// </summary>
		[DefaultValue(c_DefPaperSize)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.PaperSize",
		   "The paper size. If Custom, use CustomWidth/CustomHeight to specify the size.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public PaperKind PaperSize
		{
			get
			{
				return _paperSize;
			}
			set
			{
				if (_paperSize == value) return;
				// Switching between a named paper and Custom changes which branch ResolvePageSize
				// takes, so the cache is cleared.
				_paperSize = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The custom paper width, in twips.  Used if PaperSize is Custom.
		/// Set to 0 to use the default paper size.
		/// </summary>
		[DefaultValue(c_DefCustomPageWidth)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.CustomWidth",
		   "The custom paper width, in twips. Used if PaperSize is Custom. Set to 0 to use the default paper size.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double CustomWidth
		{
			get
			{
				return _customPageWidth;
			}
			set
			{
				// No range check is made here. A zero or negative value makes ResolvePageSize
				// ignore both custom dimensions.
				if (_customPageWidth == value) return;
				_customPageWidth = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The custom paper height, in twips.  Used if PaperSize is Custom.
		/// Set to 0 to use the default paper size.
		/// </summary>
		[DefaultValue(c_DefCustomPageHeight)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.CustomHeight",
		   "The custom paper height, in twips. Used if PaperSize is Custom. Set to 0 to use the default paper size.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double CustomHeight
		{
			get
			{
				return _customPageHeight;
			}
			set
			{
				// As with CustomWidth, a non-positive height disables the custom size as a whole.
				if (_customPageHeight == value) return;
				_customPageHeight = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The page orientation.
		/// </summary>
		[DefaultValue(c_DefOrientation)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.Orientation",
		   "The page orientation.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public OrientationEnum Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				// Orientation decides whether ResolvePageSize swaps width and height, so the cache
				// is cleared.
				if (_orientation == value) return;
				_orientation = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines on which pages the page header section should be displayed.
		/// </summary>
		[DefaultValue(c_DefPageHeader)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.PageHeader",
		   "Determines on which pages the page header section should be displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public HdrFtrEnum PageHeader
		{
			get
			{
				return _pageHeader;
			}
			set
			{
				// Header and footer visibility do not affect the page size, so no invalidation is
				// needed.
				if (_pageHeader == value) return;
				_pageHeader = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines on which pages the page footer section should be displayed.
		/// </summary>
		[DefaultValue(c_DefPageFooter)]
		[Localization.C1Description(typeof(AttrStrings), "Layout.PageFooter",
		   "Determines on which pages the page footer section should be displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public HdrFtrEnum PageFooter
		{
			get
			{
				return _pageFooter;
			}
			set
			{
				if (_pageFooter == value) return;
				_pageFooter = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Sets the horizontal space between labels, in twips.  
		/// This setting is used only if LabelProfile is specified.
		/// </summary>
		[DefaultValue(c_DefLabelSpacingX)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		public double LabelSpacingX
		{
			get
			{
				return _labelSpacingX;
			}
			set
			{
				// Label spacing is not read by ResolvePageSize, so only the owner is notified.
				if (_labelSpacingX == value) return;
				_labelSpacingX = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Sets the vertical space between labels, in twips.  
		/// This setting is used only if LabelProfile is specified.
		/// </summary>
		[DefaultValue(c_DefLabelSpacingY)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, " + BraneLia.RootNamespace + ".Design, Version=" + BraneLia.AssemblyVersion)]
		public double LabelSpacingY
		{
			get
			{
				return _labelSpacingY;
			}
			set
			{
				if (_labelSpacingY == value) return;
				_labelSpacingY = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Returns a string that represents the current object. 
		/// </summary>
		public override string ToString()
		{
			string paperSize;
			// A named paper shows its enum name, for example "Width: 6.50in; PaperSize: Letter,
			// Auto".
			if (this.PaperSize != PaperKind.Custom)
			{
                paperSize = this.PaperSize.ToString();
			}
			else if (this._customPageWidth <= 0 || this._customPageHeight <= 0)
			{
				paperSize = "Printer Default";
			}
			else
			{
				// A valid custom size is shown in region units, for example "216mm x 279mm" or
				// "8.50in x 11.00in".
				paperSize = string.Format("{0} x {1}", ToStr(this._customPageWidth), ToStr(this._customPageHeight));
			}
			return string.Format("Width: {0}; PaperSize: {1}, {2}",
								 ToStr(_width), paperSize,
								 _orientation);
		}
		
		/// <summary>
		/// Assign properties from another object.
		/// </summary>
		public void AssignFrom(Layout source)
		{
			// Fields are copied directly, bypassing the setters, so there is no validation and no
			// owner notification. The cached page size is copied as well, and _owner keeps its own
			// value.
			_width = source._width;
			_marginLeft = source._marginLeft;
			_marginTop = source._marginTop;
			_marginRight = source._marginRight;
			_marginBottom = source._marginBottom;
			_orientation = source._orientation;
			_columns = source._columns;
			_columnLayout = source._columnLayout;
			_paperSize = source._paperSize;
			_pageHeader = source._pageHeader;
			_pageFooter = source._pageFooter;
			_customPageWidth = source._customPageWidth;
			_customPageHeight = source._customPageHeight;
			_labelSpacingX = source._labelSpacingX;
			_labelSpacingY = source._labelSpacingY;
			_pageSize = source._pageSize;
		}

		/// <summary>
		/// Reset all properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Restores the defaults and clears the cache without notifying the owner.
			_width = c_DefWidth;
			_marginLeft = c_DefMargin;
			_marginTop = c_DefMargin;
			_marginRight = c_DefMargin;
			_marginBottom = c_DefMargin;
			_orientation = c_DefOrientation;
			_columns = c_DefColumns;
			_columnLayout = c_DefColumnLayout;
			_paperSize = c_DefPaperSize;
			_pageHeader = c_DefPageHeader;
			_pageFooter = c_DefPageFooter;
			_customPageWidth = c_DefCustomPageWidth;
			_customPageHeight = c_DefCustomPageHeight;
			_labelSpacingX = c_DefLabelSpacingX;
			_labelSpacingY = c_DefLabelSpacingY;
			_pageSize = null;
		}

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			// Both directions go through the shared PropsTable, so persisted names and defaults
			// are defined in one place.
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}
		
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		internal void Import(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node)
		{
			// Each value falls back to its default constant when absent. The element names here
			// are "MarginLeft", "CustomWidth" and "CustomHeight", which differ from the PropsTable
			// names "Margin", "CustomPageWidth" and "CustomPageHeight".
			_width             = Utils.ReadDouble(node, "Width", c_DefWidth);
			_marginLeft        = Utils.ReadDouble(node, "MarginLeft", c_DefMargin);
			_marginTop         = Utils.ReadDouble(node, "MarginTop", c_DefMargin);
			_marginRight       = Utils.ReadDouble(node, "MarginRight", c_DefMargin);
            _marginBottom      = Utils.ReadDouble(node, "MarginBottom", c_DefMargin);
			_orientation       = Utils.ReadEnum<OrientationEnum>(node, "Orientation", c_DefOrientation);
			_columns           = Utils.ReadInt(node, "Columns", c_DefColumns);
			_columnLayout      = Utils.ReadEnum<ColumnLayoutEnum>(node, "ColumnLayout", c_DefColumnLayout);
			_paperSize         = Utils.ReadEnum<PaperKind>(node, "PaperSize", c_DefPaperSize);
			_customPageWidth   = Utils.ReadDouble(node, "CustomWidth", c_DefCustomPageWidth);
            _customPageHeight  = Utils.ReadDouble(node, "CustomHeight", c_DefCustomPageHeight);
			_pageHeader        = Utils.ReadEnum<HdrFtrEnum>(node, "PageHeader", c_DefPageHeader);
			_pageFooter        = Utils.ReadEnum<HdrFtrEnum>(node, "PageFooter", c_DefPageFooter);
			_labelSpacingX     = Utils.ReadDouble(node, "LabelSpacingX", c_DefLabelSpacingX);
			_labelSpacingY     = Utils.ReadDouble(node, "LabelSpacingY", c_DefLabelSpacingY);

			// "Picture" element
			_owner.Watermark._picture      = Utils.ReadPictureHolder(node, "Picture", _owner, null);
			_owner.Watermark._pictureAlign = Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", c_DefPictureAlign);
			_owner.Watermark._pictureScale = Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", c_DefPictureScale);
			// Maps the picture visibility enum onto watermark visibility. NoPages becomes Hide,
			// and AllPages or any unlisted value becomes AllPages.
			switch (Utils.ReadEnum(node, "PictureShow", c_DefPictureShow))
			{
				case PictureShowEnum.AllButFirstPage: _owner.Watermark._visibility = WatermarkVisibility.AllButFirstPage; break;
				case PictureShowEnum.FirstPage:       _owner.Watermark._visibility = WatermarkVisibility.FirstPage; break;
				case PictureShowEnum.NoPages:         _owner.Watermark._visibility = WatermarkVisibility.Hide; break;
				default:                              _owner.Watermark._visibility = WatermarkVisibility.AllPages; break;
			}
		}
	}
}
