using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Enumeration flags used by BaseChart.ShowPropertiesForm() to determine which tabs are displayed.
	/// </summary>
	[Flags]
	public enum PropertyPageFlags
	{
		/// <summary>
		/// The simple chart types page is included.
		/// </summary>
		GallerySimple = 1,
		/// <summary>
		/// The complex chart types page is included.
		/// </summary>
		GalleryComplex = 2,
		/// <summary>
		/// The data page of the first chart group is included.
		/// </summary>
		Group0Data = 4,
		/// <summary>
		/// The data binding page of the first chart group is included.
		/// </summary>
		Group0DataBinding = 8,
		/// <summary>
		/// The data table page of the first chart group is included.
		/// </summary>
		Group0DataTable = 16,
		/// <summary>
		/// The data page of the second chart group is included.
		/// </summary>
		Group1Data = 32,
		/// <summary>
		/// The data binding page of the second chart group is included.
		/// </summary>
		Group1DataBinding = 64,
		/// <summary>
		/// The data table page of the second chart group is included.
		/// </summary>
		Group1DataTable = 128,
		/// <summary>
		/// The X-axis page is included.
		/// </summary>
		AxisX = 256,
		/// <summary>
		/// The X-axis scale options page is included.
		/// </summary>
		AxisXScale = 512,
		/// <summary>
		/// The X-axis annotation page is included.
		/// </summary>
		AxisXAnno = 1024,
		/// <summary>
		/// The X-axis grid lines page is included.
		/// </summary>
		AxisXGridLines = 2048,
		/// <summary>
		/// The Y-axis page is included.
		/// </summary>
		AxisY = 4096,
		/// <summary>
		/// The Y-axis scale options page is included.
		/// </summary>
		AxisYScale = 8192,
		/// <summary>
		/// The Y-axis annotation page is included.
		/// </summary>
		AxisYAnno = 16384,
		/// <summary>
		/// The Y-axis grid lines page is included.
		/// </summary>
		AxisYGridLines = 32768,
		/// <summary>
		/// The Y2-axis page is included.
		/// </summary>
		AxisY2 = 65536,
		/// <summary>
		/// The Y2-axis scale options page is included.
		/// </summary>
		AxisY2Scale = 131072,
		/// <summary>
		/// The Y2-axis annotation page is included.
		/// </summary>
		AxisY2Anno = 262144,
		/// <summary>
		/// The Y2-axis grid lines page is included.
		/// </summary>
		AxisY2GridLines = 524288,
		/// <summary>
		/// The appearance (border) page is included.
		/// </summary>
		Appearance = 1048576,
		/// <summary>
		/// The appearance (chart area) page is included.
		/// </summary>
		AppearanceChartArea = 2097152,
		/// <summary>
		/// The appearance (headers) page is included.
		/// </summary>
		AppearanceHeader = 4194304,
		/// <summary>
		/// The appearance (footers) page is included.
		/// </summary>
		AppearanceFooter = 8388608,
		/// <summary>
		/// The appearance (legend) page is included.
		/// </summary>
		AppearanceLegend = 16777216,
		/// <summary>
		/// The appearance (plot area) page is included.
		/// </summary>
		AppearancePlotArea = 33554432,
		/// <summary>
		/// The preview page is included.
		/// </summary>
		Preview = 67108864,
		/// <summary>
		/// All pages are included.
		/// </summary>
		All = 134217727
	}
}
