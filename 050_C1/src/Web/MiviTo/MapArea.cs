// Written from its callers (050's MapAreaCollection and the map-area base baseChartMapArea): the image-map area of the
// web chart MiviTo. 049_C1 holds an older MapArea over an older base; this one is the area of 050's base. A named
// area (Header, Legend, ChartArea, ...) takes its rectangle from the base; "ChartData" writes one area a data
// point, at the point's bounds in the drawn image, with the point's keywords (#ISERIES, #IPOINT, #XVAL, #YVAL, #TEXT
// the series label) for the link, tooltip and attributes. The label and legend-item areas write no area here.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using C1.Web.MiviToBase;
using C1.Win.DorviRo;

namespace C1.Web.MiviTo
{
	/// <summary>
	/// An area of the chart's client-side image map.
	/// </summary>
	public class MapArea : baseChartMapArea
	{
		public MapArea()
			: base()
		{
		}

		internal MapArea(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Gets or sets the shape of a custom area.
		/// </summary>
		[DefaultValue(AreaShapeEnum.Rectangle)]
		public AreaShapeEnum Shape
		{
			get { return ShapeInternal; }
			set { ShapeInternal = value; }
		}

		protected override string[] getLabelHtmlAreas()
		{
			return new string[0];
		}

		protected override string[] getLegendItemHtmlAreas()
		{
			return new string[0];
		}

		protected override string[] getDataHtmlAreas()
		{
			ArrayList areas = new ArrayList();
			DorviRo chart = Chart == null ? null : Chart.WinChart as DorviRo;
			if (chart == null)
				return new string[0];
			for (int g = 0; g < chart.ChartGroups.Count; g++)
			{
				ChartGroup group = chart.ChartGroups[g];
				if (group == null || !group.Visible)
					continue;
				ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
				// series last to first, as they are drawn
				for (int i = seriesList.Count - 1; i >= 0; i--)
				{
					ChartDataSeries series = seriesList[i];
					_keywords["#TEXT"] = series.Label;
					_keywords["#ISERIES"] = i;
					for (int j = 0; j < series.Length; j++)
					{
						Rectangle rc = group.DataIndexToRect(i, j);
						if (rc.IsEmpty)
							continue;
						_rect = rc;
						_shape = AreaShapeEnum.Rectangle;
						_keywords["#IPOINT"] = j;
						_keywords["#XVAL"] = series.X[j];
						_keywords["#YVAL"] = series.Y[j];
						string area = getHtmlArea();
						if (!string.IsNullOrEmpty(area))
							areas.Add(area);
					}
				}
			}
			return (string[])areas.ToArray(typeof(string));
		}
	}
}
