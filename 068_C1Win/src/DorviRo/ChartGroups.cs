/*
 * Wraps a ChartGroupsCollection, created in each constructor, and exposes indexed access, the
 * group count and shortcuts to positions 0 and 1, passing redraw requests to the owning chart when
 * one is set. It also gathers data across every group's series to count them and to produce
 * default "series N" names. NextSeriesName scans existing labels only while _seriesID is -1, which
 * is its initial value and the value ResetSeriesIndex restores. After that, it just increments.
 * Group0, Group1, Is3DPlot and IsPie read positions 0 and 1 directly, so the collection must hold
 * at least two groups.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.Collections;

    /// <summary>
	/// An object of type ChartGroups combines a primary and a secondary ChartGroup to form a larger
	/// logical grouping that holds the chart data.
	/// </summary>
    [System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class ChartGroups
	{
		/// <summary>
		/// Stays null after the default constructor until the _chart setter assigns it, which is
		/// why InvalidateChart checks it first.
		/// </summary>
		private DorviRo			_chartOwner = null;
		internal ChartGroupsCollection Groups = null;
        /// <summary>
        /// A value of -1 tells NextSeriesName to rescan the existing labels. Any other value is the
        /// last index it handed out.
        /// </summary>
        private int _seriesID = -1;
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public ChartGroups()
		{
			Groups = new ChartGroupsCollection(this);
		}

		/// <summary>
		/// Constructor that accepts a DorviRo object
		/// </summary>
		/// <param name="chart">DorviRo object</param>
		public ChartGroups(DorviRo chart)
		{
			_chartOwner = chart;
			Groups = new ChartGroupsCollection(this);
		}

        internal DorviRo _chart
        {
            get { return _chartOwner; }
            set { _chartOwner = value; }
        }
        
		internal void InvalidateChart()
		{
			if(_chartOwner!=null)
			{
				_chartOwner.Invalidate();
			}
		}

        internal void ResetGroup0()
        {
            // Goes through the indexer, so this needs at least one group in the collection.
            this[0]._activate();
        }

        internal void ResetSeriesIndex()
        {
            _seriesID = -1;
        }

        internal string NextSeriesName()
        {
            // This default is returned unchanged, and _seriesID is left alone, when Groups is
            // null.
            string str = "series 0";
            if (Groups != null)
            {
                if (_seriesID == -1)
                {
                    // Holds hash codes of the labels rather than the strings, so a name counts as
                    // taken when its hash matches any label's hash.
                    ArrayList arr = new ArrayList();
                    foreach (ChartGroup group in Groups)
                    {
                        if (group.ChartData != null && group.ChartData.SeriesList != null)
                        {
                            foreach (ChartDataSeries series in group.ChartData.SeriesList)
                            {
                                if (series.Label != null) arr.Add(series.Label.GetHashCode());
                            }
                        }
                    }
                    // Has no upper bound. It stops at the first i whose name is not taken, which
                    // exists because the set of labels is finite. For example, with labels "series
                    // 0" and "series 2", i=0 is taken and i=1 is free, so it returns "series 1"
                    // and sets _seriesID to 1.
                    for (int i = 0; true; i++)
                    {
                        str = "series " + i.ToString();
                        // ArrayList.Contains compares the boxed ints with Equals, so it matches on
                        // value.
                        if (!arr.Contains(str.GetHashCode()))
                        {
                            _seriesID = i;
                            break;
                        }
                    }
                }
                else
                {
                    // Increments without checking existing labels. Continuing the example, the
                    // next call returns "series 2".
                    _seriesID++;
                    str = "series " + _seriesID.ToString();
                }
            }
            return str;
        }

        internal int TotalSeriesCount()
        {
            int count = 0;
            if (Groups != null)
            {
                foreach (ChartGroup group in Groups)
                {
                    if (group.ChartData != null && group.ChartData.SeriesList != null)
                    {
                        // Groups whose ChartData or SeriesList is null add nothing, so the total
                        // is 0 when no group has data.
                        count += group.ChartData.SeriesList.Count;
                    }
                }
            }
            return count;
        }

		/// <summary>
		/// The ChartGroupsCollection
		/// </summary>
		[C1.Util.Localization.Localized("Gets the ChartGroupsCollection object")]
		[System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All)]
		public ChartGroupsCollection ChartGroupsCollection
		{
			get
			{
				return Groups;
			}
        
		}
		/// <summary>
		/// Get the specified ChartGroup by its numeric index
		/// </summary>
        /// <param name="index">index into ChartGroups</param>
        /// <returns>ChartGroup</returns>
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
        [C1.Util.Localization.Localized("Gets the specified ChartGroup by numeric index")]
        public ChartGroup this[int index]
		{
			get
			{
				return Groups[index];
			}
		}

		/// <summary>
		/// Gets the number of ChartGroups.
		/// </summary>
        [C1.Util.Localization.Localized("Gets the number of ChartGroups")]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
		public int Count
		{
			get
			{
				return Groups.Count;
			}
		}			

		/// <summary>
		/// The foreground ChartGroup.
		/// </summary>
        [C1.Util.Localization.Localized("Gets the foreground ChartGroup")]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
		public ChartGroup Group0
        {
            get { return Groups[0]; }
        }
        
		/// <summary>
		/// The background ChartGroup.
		/// </summary>
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
        [C1.Util.Localization.Localized("Gets the background ChartGroup")]
        public ChartGroup Group1
        {
            get { return Groups[1]; }
        }

		/// <summary>
		/// Determines whether or not the chart contains at least one ChartGroup with the specified ChartType
		/// </summary>
		/// <param name="t">A valid ChartType</param>
		/// <returns>True if at least one ChartGroup has the specified ChartType</returns>
		internal bool HasChartType(Chart2DTypeEnum t)
		{
            // Stays false when the collection is empty. The loop stops at the first group of type
            // t.
            bool result = false;
            foreach (ChartGroup cg in Groups)
            {
                if (cg.ChartType == t)
                {
                    result = true;
                    break;
                }
            }
            return result;
		}

        internal void ClearPlotCaches()
        {
            foreach (ChartGroup group in Groups)
            {
                group._plotCache = null;
            }
        }

        internal bool Is3DPlot
        {
            get
            {
                // True if either of the first two groups is 3D. Any groups after index 1 are not
                // consulted.
                return Groups[0].Is3DPlot || Groups[1].Is3DPlot;
            }
        }
        
        internal bool IsPie
        {
            get
            {
                return Groups[0].ChartType == Chart2DTypeEnum.Pie || Groups[1].ChartType == Chart2DTypeEnum.Pie;
            }
        }
    }
}
