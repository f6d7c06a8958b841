/*
 * Carries a 3D chart's settings through serialization in one of two modes. Built with a chart, the
 * bag is in saving mode and each part property returns the chart's live object, or refreshes a
 * data holder from the chart. Built without one, the bag is in loading mode: it owns empty holders
 * that the serializer fills through the setters. CopyFrom then takes such a loaded bag and pushes
 * its parts into this bag's chart in a fixed order: styles, groups, view, axes, labels, style
 * context, titles, legend and area, then the core colors and font.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.Common;
using System.Xml.Serialization;
using C1.Win.VeldeRixBase;
using C1.Win.DorviRoBase;
using C1.Win.VeldeRix;

namespace C1.Win.VeldeRix 
{
	[Browsable(false)]
	internal class Chart3DPropBag : VeldeRixBase.m
	{
		#region Fields (8)

		/// <summary>
		/// Null in loading mode, which makes every part property fall back to the bag's own fields.
		/// </summary>
		private VeldeRix chart;
		/// <summary>
		/// Read only while no chart is attached.
		/// </summary>
		private string sVersion = string.Empty;
		private Chart3DAxis axisX;
		private Chart3DAxis axisY;
		private Chart3DAxis axisZ;
		private Chart3DView view;
		private Chart3DContourStyles contourStyles;
		private Chart3DGroupsCollectionSerializer chartGroupsCollection;
		private Chart3DLabelsCollection chartLabels;
		private Chart3DStylesCollection chartStyles;
		private Chart3DDataLabelsCollection rowLabels;
		private Chart3DDataLabelsCollection columnLabels;
		private LegendData legendData = new LegendData();
		private ChartRectData headerData = new ChartRectData();
		private ChartRectData footerData = new ChartRectData();
		private AreaData areaData = new AreaData();
		private bool useAntiAliasedText = false;
		private bool useAntiAliasedGraphics = false;
		private bool useGrayscale = false;
		private NamedStyleCollection styleCollection;
		#endregion
		#region Constructors (2)

		/// <summary>
		/// Saving mode: the axis, view and collection fields stay null because their getters read
		/// the chart instead, while the legend, title and area holders still come from their
		/// initializers.
		/// </summary>
		public Chart3DPropBag(VeldeRix chart)
		{
			this.chart = chart;
			this.styleCollection = new NamedStyleCollection(chart);
		}

		/// <summary>
		/// Loading mode: creates an empty holder for every serialized part so the setters and
		/// collections have targets before CopyFrom runs.
		/// </summary>
		public Chart3DPropBag()
		{
			axisX = new Chart3DAxis();
			axisY = new Chart3DAxis();
			axisZ = new Chart3DAxis();
			view = new Chart3DView();
			contourStyles = new Chart3DContourStyles();
			chartGroupsCollection = new Chart3DGroupsCollectionSerializer();
			chartLabels = new Chart3DLabelsCollection();
			chartStyles = new Chart3DStylesCollection();
			rowLabels = new Chart3DDataLabelsCollection();
			columnLabels = new Chart3DDataLabelsCollection();
			styleCollection = new NamedStyleCollection();
		}

		#endregion
		
		#region Methods (4) 

		// Public Methods (1) 

		public override void WriteTypeName(ObjectXmlSerializer chart)
		{
			chart.SetExcludedTypeNames("C1.Win.DorviRo");
		}
		// Protected Methods (2) 

		protected override void CopyFrom(C1.Win.VeldeRixBase.m source)
		{
			// Any other source type, or null, makes the copy do nothing.
			Chart3DPropBag bag = null;
			if (source is Chart3DPropBag)
				bag = (Chart3DPropBag)source;
			if (bag == null)
				return;

			// Writes go to this bag's chart while values come from the loaded bag, so this
			// instance must have been built with a chart.
			chart.l();

			//Copy the primary properties into the actual chart
			
			chart.UseAntiAliasedText = bag.useAntiAliasedText;
			chart.UseAntiAliasedGraphics = bag.useAntiAliasedGraphics;
			chart.UseGrayscale = bag.useGrayscale;

			//Copy the stylesCollection into the actual chart
			chart.ChartGroups.f = bag.chartStyles;
			// Re-parents the loaded style collection to the chart's groups it now belongs to.
			chart.ChartGroups.f.Parent = chart.ChartGroups;
			chart.ChartGroups.c = bag.contourStyles;

			// Don't allow an empty list
			if (chart.ChartGroups.ContourStyles.Styles.Count == 0)
				chart.ChartGroups.ContourStyles.Styles.d();

			// Clearing first makes a load replace the chart's groups rather than append to them.
			chart.ChartGroups.ChartGroupsCollection.ClearGroups();
			//notify any changes made to the chart.Notifier(s) that they are reparented
			chart.ChartGroups.ChartGroupsCollection.Parent = chart.ChartGroups;

			foreach (Chart3DGroup CG in bag.chartGroupsCollection)
			{
				chart.ChartGroups.rl.Add(CG);
			}
			//either the file doesn't contain charts, then build the default chart
			if (chart.ChartGroups.ChartGroupsCollection.Count == 0)
			{
				chart.ChartGroups.b();
			}

			chart.ChartGroups[0].RefreshChart();

			// Keeps the chart's InteractionData as it was before the loaded view is attached.
			string temp = chart.InteractionData;
			chart.ChartArea.AttachView(bag.view);
			chart.InteractionData = temp;

			//need to add the Axis type after they are deserialized since AxisType is no longer serialized
			bag.axisX.AxisType = AxisTypeEnum.AxisX;
			bag.axisY.AxisType = AxisTypeEnum.AxisY;
			bag.axisZ.AxisType = AxisTypeEnum.AxisZ;
            chart.ChartArea.Axes.a(bag.axisX, bag.axisY, bag.axisZ);

			//Copy the column/rowLabels colection into the actual chart
			chart.ChartGroups.e = bag.columnLabels;
			chart.ChartGroups.e.Owner = chart.ChartGroups;
			chart.ChartGroups.d = bag.rowLabels;
			chart.ChartGroups.d.Owner = chart.ChartGroups;
			chart.ChartLabels.st = bag.chartLabels;
			// Runs before the checks below that read chart.Style for BackColor, ForeColor and
			// Font.
			chart.StyleContext = bag.styleCollection.ResolveStyles();
			chart.ChartLabels.a(chart);
			chart.ChartGroups[0].Contour.NotifyChanges();
			bag.FooterData.SaveTo(chart.Footer.baseTitle);
			bag.HeaderData.SaveTo(chart.Header.baseTitle);
			bag.LegendData.SaveTo(chart.Legend);
			bag.AreaData.SaveTo(chart.ChartArea);

			// ensure legend visiblity is enabled based on the property bag
			if (bag.LegendData.Visible)
				chart.Legend.Visible = true;
			else
				chart.Legend.Visible = false;
			
			// ensure format string is set based on the property bag
			if (!string.IsNullOrEmpty(bag.LegendData.FormatString))
				chart.Legend.FormatString = bag.LegendData.FormatString;

			// ensure core chart properties are set based on the stylecontext if they're not same 
			if (chart.BackColor != chart.Style.BackColor)
				chart.BackColor = chart.Style.BackColor;

			if (chart.ForeColor != chart.Style.ForeColor)
				chart.ForeColor = chart.Style.ForeColor;

			if (chart.Font != chart.Style.Font)
				chart.Font = chart.Style.Font;

			chart.i();
		}

		protected override void ResetChart()
		{
			// A bag in loading mode has no chart, so nothing is reset.
			if (chart != null)
				chart.q = 0;
		}

		#endregion

		#region Properties (18)

		[DefaultValue("")]
		[XmlAttribute()]
		public string Version
		{
			get
			{
				// In saving mode the chart supplies the version, and any value given to the setter
				// is ignored.
				if (chart != null)
				{
					return chart.h();
				}
				return sVersion;
			}
			set { sVersion = value; }
		}

		/// <summary>
		/// Like the other part properties below, returns the chart's live object in saving mode and
		/// the bag's field in loading mode; the setter always writes the field, which the getter
		/// ignores while a chart is attached.
		/// </summary>
		public Chart3DAxis AxisX
		{
			get
			{
				if (chart != null)
				{
					return chart.ChartArea.AxisX;
				}
				return axisX;
			}
			set { axisX = value; }
		}
		public bool IsAxisXShown()
		{
			// Goes through AxisX, so in saving mode it tests the chart's axis, not the field.
			return !AxisX.IsDefault();
		}

		public Chart3DAxis AxisY
		{
			get
			{
				if (chart != null)
				{
					return chart.ChartArea.AxisY;
				}
				return axisY;
			}
			set { axisY = value; }
		}
		public bool IsAxisYShown()
		{
			return !AxisY.IsDefault();
		}

		public Chart3DAxis AxisZ
		{
			get
			{
				if (chart != null)
				{
					return chart.ChartArea.AxisZ;
				}
				return axisZ;
			}
			set { axisZ = value; }
		}
		public bool IsAxisZShown()
		{
			return !AxisZ.IsDefault();
		}

		public Chart3DView View
		{
			get
			{
				if (chart != null)
				{
					return chart.ChartArea.View;
				}
				return view;
			}
			set { view = value; }
		}

		[DefaultValue("")]
		public string ViewRect
		{
			get
			{
				// Without a viewport shift the rectangle is written as an empty string, which
				// matches the DefaultValue.
				if (View.HasViewportShift())
				{
					RectangleF rc = View.ViewBounds;
					// Joins four invariant-culture numbers with spaces, e.g. bounds at 10,20 sized
					// 300 by 200 give "10 20 300 200".
					return String.Join(" ", new string[] {   
													rc.X.ToString(CultureInfo.InvariantCulture),
													rc.Y.ToString(CultureInfo.InvariantCulture),
													rc.Width.ToString(CultureInfo.InvariantCulture),
													rc.Height.ToString(CultureInfo.InvariantCulture)});
				}
					return string.Empty;			
			}
			set
			{
				// Null or empty input leaves the view bounds unchanged.
				if (value != null && value.Length > 0)
				{
					string[] values = value.Split(' ');
					// Splitting on single spaces means extra spaces produce empty parts; "10  20
					// 300 200" yields five parts and is ignored, while a non-numeric part in a
					// four-part string makes float.Parse throw.
					if (values.Length == 4)
					{
						float x = float.Parse(values[0], CultureInfo.InvariantCulture);
						float y = float.Parse(values[1], CultureInfo.InvariantCulture);
						float width = float.Parse(values[2], CultureInfo.InvariantCulture);
						float height = float.Parse(values[3], CultureInfo.InvariantCulture);						

						// Goes through View, so in loading mode this writes the bag's own view,
						// which CopyFrom later attaches.
						View.ViewBounds = new RectangleF(x, y, width, height);
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[SerializedType(typeof(Chart3DGroup))]
		public Chart3DGroupsCollectionSerializer ChartGroupsCollection
		{
			get
			{
				if (chart != null)
				{
					// Mirrors the chart's groups into a serializer collection that is created
					// lazily and kept between reads.
					Chart3DGroupsCollection CG = chart.ChartGroups.ChartGroupsCollection;
					if (chartGroupsCollection == null)
					{
						chartGroupsCollection = new Chart3DGroupsCollectionSerializer();
					}
					if (chartGroupsCollection.Parent != CG.Parent)
					{
						chartGroupsCollection.Parent = CG.Parent;
					}
					// Only the first groups are compared; a cached copy whose first group matches
					// the chart's is returned without being rebuilt.
					if (chartGroupsCollection.Count > 0
						&& CG.Count > 0
						&& !chartGroupsCollection[0].Equals(CG[0]))
					{
						chartGroupsCollection.ClearGroups();
						
					}
					// add all the groups if this is the 1st run
					if (chartGroupsCollection.Count == 0)
					{
						foreach (Chart3DGroup ps in CG)
						{
							chartGroupsCollection.AddGroup(ps);
						}
					}
				}
				return chartGroupsCollection;
			}
			set { chartGroupsCollection = value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[SerializedType(typeof(Chart3DStyle))]
		public Chart3DStylesCollection ChartStyles
        {
            get
            {
                if (chart != null) 
			    {
				    return chart.ChartGroups.ChartStyles;
			    }
                return chartStyles; 
            }
            set { chartStyles = value; }
        }

		public Chart3DContourStyles ContourStyles
        {
            get 
			{
				if (chart != null) 
			    {
				    return chart.ChartGroups.ContourStyles;
			    }
				return contourStyles;			
			}
            set { contourStyles = value; }
        }
		public bool IsContourStylesShown()
		{
			return !ContourStyles.b();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[SerializedType(typeof(Chart3DLabel))]
		public Chart3DLabelsCollection LabelsCollection
        {
            get
            {
                if (chart != null) 
			    {
				    return chart.ChartLabels.LabelsCollection;
			    }
				return chartLabels;
			}
            set { chartLabels = value; }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[SerializedType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection RowLabels
        {
            get 
			{
			if (chart != null) 
			{
				return chart.ChartGroups.RowLabels;
			}
			return rowLabels; 
			}
            set { rowLabels = value; }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[SerializedType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection ColumnLabels
        {
            get 
			{
				if (chart != null) 
				{
					return chart.ChartGroups.ColumnLabels;
				}
				return columnLabels; 
			}
            set { columnLabels = value; }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			[SerializedType(typeof(NamedStyle))]
		public NamedStyleCollection StyleCollection 
		{
			get 
			{
				// Get-only property; each read reloads the collection created in the constructor
				// and returns that same object.
				styleCollection.Reload();
				return styleCollection;
			}
		}

		public LegendData LegendData
		{
			get
			{
				if (chart != null)
				{
					// In saving mode each read refreshes the same holder from the chart's legend,
					// so the returned data tracks the chart's current state.
					legendData.LoadFrom(chart.Legend);
				}
				return legendData;
			}
			set { legendData = value; }
		}
		public ChartRectData FooterData
		{
			get
			{
				if (chart != null)
				{
					footerData.LoadFrom(chart.Footer.baseTitle);
				}
				return footerData;
			}
			set { footerData = value; }
		}
		public ChartRectData HeaderData
		{
			get
			{
				if (chart != null)
				{
					headerData.LoadFrom(chart.Header.baseTitle);
				}
				return headerData;
			}
			set { headerData = value; }
		}
		public AreaData AreaData
		{
			get
			{
				if (chart != null)
				{
					areaData.LoadFrom(chart.ChartArea);
				}
				return areaData;
			}
			set { areaData = value; }
		}
		public bool IsAreaDataShown()
		{
			// Reading AreaData here also refreshes it from the chart in saving mode.
			return !this.AreaData.IsDefault();
		}
		[XmlAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool UseAntiAliasedGraphics
		{
			get
			{
				if (chart != null)
				{
					// The three rendering flags follow the same pattern: read from the chart in
					// saving mode, from the field in loading mode.
					return chart.UseAntiAliasedGraphics;
				}
				return useAntiAliasedGraphics;
			}
			set { useAntiAliasedGraphics = value; }
		}

		[XmlAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool UseAntiAliasedText
		{
			get
			{
				if (chart != null)
				{
					return chart.UseAntiAliasedText;
				}
				return useAntiAliasedText;
			}
			set { useAntiAliasedText = value; }
		}

		[XmlAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool UseGrayscale
		{
			get
			{
				if (chart != null)
				{
					return chart.UseGrayscale;
				}
				return useGrayscale;
			}
			set { useGrayscale = value; }
		}

		#endregion
	}
}
