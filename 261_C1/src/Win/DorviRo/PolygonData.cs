/*
 * Holds an alarm zone's polygon coordinates, taken either from its own point arrays or from one
 * data series of the zone's chart group. Label, ChartGroup and NotifyChanges defer to the zone
 * when one is set. Changing PolygonSource or SeriesIndex calls i() afterwards. GetHiddenProperties
 * tells the HiddenPropsTypeConverter which properties the current source makes irrelevant.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Util;
using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Win.DorviRo.DataEditor;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(HiddenPropsTypeConverter))]
	public class PolygonData : ChartCoordHolder
	{
		AlarmZone alarmZone;

		/// <summary>
		/// Leaves the zone null, so Label falls back to the base value, ChartGroup is null and
		/// NotifyChanges does nothing.
		/// </summary>
		private PolygonData ()
		{
		}

		internal PolygonData(AlarmZone alarmZone)
		{
			this.alarmZone = alarmZone;
		}

		#region class properties



		/// <summary>
		/// Returns the object itself, so ChartCoordTypeEditor is attached to the whole coordinate
		/// set in the property grid.
		/// </summary>
		[C1Description("Gets the current polygon data."), TypeConverter(typeof(System.ComponentModel.TypeConverter)), Browsable(true), Editor(typeof(ChartCoordTypeEditor), typeof(UITypeEditor)), EditorBrowsable(EditorBrowsableState.Never)]
		public PolygonData PolygonCoords
		{
			get
			{
				
				return this;
			}
		}

		/// <summary>
		/// The default of -1 selects no series, so GetPolygonPoints returns null for the DataSeries
		/// source.
		/// </summary>
		internal int seriesIndex = -1;

		internal PolygonSourceEnum polygonSource;

		[RefreshProperties(RefreshProperties.All), DefaultValue(PolygonSourceEnum.Arrays), C1Description("Gets or sets the source of the polygon coordinates.")]
		public PolygonSourceEnum PolygonSource
		{
			get
			{
				return this.polygonSource;
			}
			set
			{
				this.polygonSource = value;
				this.i();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(-1), C1Description("Gets or sets the series index of the data series polygon source.")]
		public int SeriesIndex
		{
			get
			{
				return this.seriesIndex;
			}
			set
			{
				this.seriesIndex = value;
				this.i();
			}
		}

		public override string Label 
		{
			get 
			{
				if (this.alarmZone!=null)
				{
					return alarmZone.Name;
				}
				return base.Label;
			}
		}


		#endregion


		#region base members

		public override ChartGroup ChartGroup 
		{	get
			{
				if (this.alarmZone!=null)
				{
					return this.alarmZone._group;
				}
				return null;
			}
		}
		#endregion

	
		#region inter member
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void NotifyChanges ()
		{
			if (this.alarmZone!=null)
			{
				alarmZone.NotifyChanges();
			}
		}
		#endregion

		#region Internal members
		/// <summary>
		/// Returns null for a DataSeries source when the index is negative, the zone has no group,
		/// the series list is null, or the index is not below the count. For example, index 3 with
		/// three series gives null.
		/// </summary>
		internal aj[] GetPolygonPoints()
		{
			if (polygonSource== PolygonSourceEnum.Arrays)
			{
				return PointData.f();
			}
			if (polygonSource == PolygonSourceEnum.DataSeries && seriesIndex>=0 )
			{
				ChartGroup group = ChartGroup;
				if (group!=null)
				{
					ChartDataSeriesCollection cdsc = group.ChartData.SeriesList;
					if (cdsc!=null && seriesIndex < cdsc.Count)
					{
						return cdsc[seriesIndex].PointData.l();
					}
				}
			}
			return null;
		}
		#endregion

	

		#region Design Time Support 


		/// <summary>
		/// Arrays hides SeriesIndex, DataSeries hides the coordinate properties, and any other
		/// source returns null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			string[] names=null;

			if (polygonSource == PolygonSourceEnum.Arrays)
			{
				names = new string[] {"SeriesIndex"};
			}
			else if (polygonSource == PolygonSourceEnum.DataSeries)
			{
				names = new string[] {"X","Y","PointData","PolygonCoords","Length"};
			}
			return names;

		}



		#endregion
	
	}
}
