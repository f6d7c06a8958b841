using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;



using System.Xml.Serialization;
using C1.Util.Localization;


namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGroup : INotifyChanges
	{
		internal Chart3DGroup()
		{
		}
		/// <summary>
		/// The owner is set before EnsureChildren runs, because that method reads owner.Chart.
		/// </summary>
		internal Chart3DGroup(Chart3DGroups groups, string name)
		{
			owner = groups;
			this.name = name;
			EnsureChildren();
		}
        /// <summary>
        /// Creates any missing style objects, then re-points all of them at this group and at the
        /// current chartData. It runs again whenever Groups is set, so replaced children and data
        /// are rewired each time.
        /// </summary>
        internal void EnsureChildren()
        {
            if (surface == null)
                surface = new Chart3DSurface();
            if (bar == null)
                bar = new Chart3DBar(this, chartData);
            if (elevation == null)
                elevation = new Chart3DElevation(this);
            if (contour == null)
                contour = new Chart3DContour(this, chartData);
            // update static of style
            surface.OwnerGroup = this;           // reference to that GROUP Surface belongs to
            bar.OwnerGroup = this;           // reference to that GROUP Bar belongs to
            bar.DataSource = chartData;             // copy reference from DATA style used for shading
            elevation.Owner = this;        // reference to that GROUP Elevation belongs to
            contour.Group = this;           // reference to that GROUP Contour belongs to
            contour.Data = chartData;             // copy reference from DATA style used for shading 
            // Throws if owner is null, so this must only be called once a Chart3DGroups owner is
            // present.
            chartData.ChartControl = owner.Chart;   // copy reference to control
            // Data is refreshed only when a set already exists, which keeps an empty group quiet.
            if (chartData.Set != null)     // execute if Set of data has been already specified
                chartData.NotifyChanges();
        }

		internal Chart3DGroups Groups
		{
			get{ return owner; }
			// Reassigning the owner rewires the children to it.
			set{ owner = value; EnsureChildren(); }
		}

		Chart3DGroups owner = null;	

#region Internal Chart Type Style
		Chart3DSurface surface;
		Chart3DBar bar;
		Chart3DElevation elevation;
		Chart3DContour contour;
#endregion

		// Name -----------------------------------------------------------------------
		string name = "";

		// ChartType -------------------------------------------------------------
		Chart3DTypeEnum chartType = Chart3DTypeEnum.Surface;

		Chart3DData chartData = new Chart3DData();

		/// <summary>
		/// Gets or sets the Surface object.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Localization("Gets the surface object")]
		public Chart3DSurface Surface 
		{
			get { return surface; }
			set { surface = value; }
		}

		/// <summary>
		/// Determines whether the <see cref="Surface"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeSurface()
		{
			return !surface.IsDefault();
		}
		/// <summary>
		/// Gets or sets the Bar object.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Localization("Gets the bar object")]
   		public Chart3DBar Bar
   		{
   			get{ return bar; }
   			set{ bar = value; }
   		}

		/// <summary>
		/// Determines whether the <see cref="Bar"/> property should be serialized.
		/// </summary>
   		public bool ShouldSerializeBar()
   		{
            return !bar.IsDefault();
   		}

		/// <summary>
		/// Gets or sets the Elevation object
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Localization("Gets the elevation object")]
   		public Chart3DElevation Elevation
   		{
   			get{ return elevation; }
   			set{ elevation = value; }
   		}

		/// <summary>
		/// Determines whether the <see cref="Elevation"/> property should be serialized.
		/// </summary>
   		public bool ShouldSerializeElevation()
   		{
            return !elevation.IsDefault();
   		}

		/// <summary>
		/// Gets or sets the Contour object.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Localization("Gets the contour object")]
   		public Chart3DContour Contour
   		{
   			get{ return contour; }
   			set{ contour = value; }
   		}

		/// <summary>
		/// Determines whether the <see cref="Contour"/> property should be serialized.
		/// </summary>
   		public bool ShouldSerializeContour()
   		{
            return !contour.IsDefault();
   		}
		/// <summary>
		/// Gets or sets the type of chart.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(Chart3DTypeEnum.Surface)]
		[Localization("Gets or sets type of chart")]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DTypeEnum ChartType 
		{
			get { return chartType; }
			set 
			{
				// Nothing happens when the value is unchanged, so the axes are not rebuilt
				// needlessly.
				if ( chartType != value )
				{
					chartType = value;
					RefreshAxes();
					// Contoured or zoned charts redraw through the contour object, presumably so
					// contour data is refreshed as well; otherwise the owner's plain redraw is
					// used.
					if (contour != null)
						if (contour.IsContoured || contour.IsZoned)
							contour.NotifyChanges();
						else
							NotifyChanges();
					else
						NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Refreshes the data set first, then rebinds all three axes to the new type and marks the
		/// view matrix for recalculation.
		/// </summary>
		internal void RefreshAxes()
		{
			if(chartData != null)
				if(chartData.Set != null)
					chartData.Set.Refresh();
			if( owner != null )
			{
				owner.Chart.ChartArea.AxisX.RefreshValuesBinding();
				owner.Chart.ChartArea.AxisY.RefreshValuesBinding();
				owner.Chart.ChartArea.AxisZ.RefreshValuesBinding();
                owner.Chart.ChartArea.View.RecalcMatrix = true;  // recalculate bmodule matrix as Base class for type change
			}
		}
		/// <summary>
		/// Every link in the chain may be null while the chart is still being built.
		/// </summary>
		internal void ResetView()
		{
            if (owner != null && owner.Chart != null && owner.Chart.ChartArea != null && owner.Chart.ChartArea.View != null)
                owner.Chart.ChartArea.View.RecalcMatrix = true;  // recalculate bmodule matrix as Base class for type change
		}

		/// <summary>
		/// Gets the data for plotting.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Localization("Gets the chart data object")]
		public Chart3DData ChartData 
		{
			get{ return chartData; }
			// Existing children keep the old data reference until EnsureChildren runs again.
			set{ chartData = value; }
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if(owner != null)
				owner.NotifyChanges();
		}

		public override string ToString()
		{
			return "Chart3DGroup";
		}
	}
}
