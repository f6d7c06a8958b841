using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Size=System.Drawing.Size;

#region ** class ChartGroups

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The ChartGroups class wraps the ChartGroupsCollection object and exposes some utility methods.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class ChartGroups
	{
		#region **fields

		private DorviRo _parent;
		internal ChartGroupsCollection groups;
		private bool _reversed;
		private int _seriesId = -1;

		#endregion
		
		#region **ctor
		
		/// <summary>
		/// Without a chart, InvalidateChart does nothing until _chart is set.
		/// </summary>
		public ChartGroups()
		{
			groups = new ChartGroupsCollection(this);
		}
		public ChartGroups(DorviRo chart)
		{
			_parent = chart;
			groups = new ChartGroupsCollection(this);
		}
		internal DorviRo _chart
		{
			get { return _parent;	}
			set { _parent = value; }
		}
		#endregion

		#region **private methods
		/// <summary>
		/// Invalidates the hosting object
		/// </summary>
		internal void InvalidateChart()
		{
			if (_parent!=null)
				_parent.Invalidate();
		}
		internal void UpdateForegroundGroup()
		{
			// Index 0 is the foreground group by position, so after MoveGroup this reloads
			// whichever group is first.
			this[0].ReloadConnectedDC();
		}
        internal void ResetSeriesIndex()
        {
            // Makes the next GenerateSeriesName scan again from "series 0".
            _seriesId = -1;
        }
		#endregion

		#region **internal methods

		/// <summary>
		/// Gets the cached data of every chart group as an array, one entry per group.
		/// </summary>
		/// <returns>array of cached group data</returns>
		internal object GetChartData() 
		{
			// Entries follow the current group order. SetChartData restores them by index, so
			// moving a group in between gives each group the other's state.
			object[] ret = new object[this.groups.Count];
			for(int i=0;i<this.groups.Count;i++) 
			{
				ret[i] = this.groups[i].ChartData.GetSeriesState();
			}
			return ret;
		}

		/// <summary>
		/// Sets the cached data of every chart group from an array, one entry per group.
		/// </summary>
		/// <param name="cachedData">array of data that is getting loaded to chart</param>
		internal void SetChartData(object cachedData) 
		{
			// The argument must be an object[] with no more entries than there are groups. Groups
			// beyond its length keep their current data.
			object[] dataCache = cachedData as object[];
			for(int i=0;i<dataCache.Length;i++) 
			{
				this.groups[i].ChartData.SetSeriesState(dataCache[i]);
			}
		}

		/// <summary>
		/// Gets a series label of the form "series N" that no series of the groups uses yet.
		/// </summary>
		/// <returns>the unused series label</returns>
		internal string GenerateSeriesName()
		{
			string result = "series 0";
			if(groups!=null)
			{
				ArrayList hashCodeList = new ArrayList();

				foreach(ChartGroup group in groups)
				{
					if(group.ChartData!=null && group.ChartData.SeriesList!=null)
					{
						foreach(ChartDataSeries series in group.ChartData.SeriesList)
						{
							// Labels are compared by hash code, so a label that merely shares a
							// hash also makes a candidate count as taken; a name already in use is
							// never returned.
							if(series.Label!=null)
								hashCodeList.Add(series.Label.GetHashCode());
						}
					}
				}
				// The first call, or the first after ResetSeriesIndex, scans upward from 0. With
				// labels "series 0" and "series 1" it returns "series 2" and remembers 2.
				if(_seriesId == -1)
				{
					int i = 0;
					while(true)
					{
						result = "series " + i;
						if(!hashCodeList.Contains(result.GetHashCode()))
						{
							_seriesId = i;
							break;
						}
						i++;
					}
				}
				else
				{
					// Later calls continue from the remembered number, so freed lower numbers are
					// not reused. After "series 2", the next call gives "series 3" even if "series
					// 2" was never added.
					do 
					{
						_seriesId += 1;
						result = "series " + _seriesId;
					}while(hashCodeList.Contains(result.GetHashCode()));
				}
			}
			return result;
		}

		internal int GetSeriesCount()
		{
			int result = 0;
			if(groups!=null)
			{
				foreach(ChartGroup group in groups)
				{
					if(group.ChartData!=null && group.ChartData.SeriesList!=null)
					result+= group.ChartData.SeriesList.Count;
				}
			}
			return result;
		}
		#endregion

		#region ** public properties

		/// <summary>
		/// Gets the ChartGroupCollection object.
		/// </summary>
		[
		System.ComponentModel.RefreshProperties(RefreshProperties.All),
		C1.Util.Localization.C1Description("Gets the ChartGroupsCollection object")
		]
		public ChartGroupsCollection ChartGroupsCollection
		{
			get
			{
				return groups;
			}
		}
		/// <summary>
		/// Gets the specified ChartGroup by numeric index.
		/// </summary>
		[ 
		System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.C1Description("Gets the specified ChartGroup by numeric index")
		]
		public ChartGroup this[int index]
		{
			get
			{
				return groups[index]; 
			}
		}
		/// <summary>
		/// Gets the number of ChartGroups.
		/// </summary>
		[
		System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.C1Description("Gets the number of ChartGroups")
		]
		public int Count
		{
			get
			{
				return groups.Count; 
			}
		}
		/// <summary>
		/// Gets the foreground ChartGroup.
		/// </summary>
		[
		System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.C1Description("Gets the foreground ChartGroup")
		]
		public ChartGroup Group0
		{
			get
			{
				return groups[0];
			}
		}
		/// <summary>
		/// Gets the background ChartGroup.
		/// </summary>
		[
		System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.C1Description("Gets the background ChartGroup")
		]
		public ChartGroup Group1
		{
			get
			{
				return groups[1];
			}
		}
		/// <summary>
		/// Gets or sets whether the order in which the ChartGroups are normally 
		/// drawn is reversed.
		/// </summary>
		[
		System.ComponentModel.DefaultValue(false),
		System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.C1Description("Gets or sets whether the order in which the ChartGroups are normally drawn is reversed.")
		]
		public bool ReversedDraw
		{
			get { return _reversed;	}
			set
			{
				// Repaints the chart so the new draw order takes effect.
				_reversed = value;
				InvalidateChart();
			}
		}

		#endregion
		
		#region **internal properties

		internal bool HasChartType(Chart2DTypeEnum val)
		{
			bool ret = false;
			foreach(ChartGroup g in groups)
				if(g.ChartType==val)
				{
					ret = true;
					break;
				}
			return ret;
		}
		internal void ClearPlotCache()
		{
			foreach(ChartGroup group in groups)
				group._plotCache = null;
		}
		internal bool Is3DPlot
		{
			get
			{
				return (groups[0].Is3DPlot|| groups[1].Is3DPlot);
			}
		}
		internal bool IsPie
		{
			get
			{
				return (groups[0].ChartType == Chart2DTypeEnum.Pie  || 
					groups[1].ChartType == Chart2DTypeEnum.Pie);
			}			
		}
		#endregion
	}

	/// <summary>
	/// Implements read-only non-public collection to serialize the chart groups. For internal use only.
	/// </summary>
	class ChartGroupsCollectionForSerialization : System.Collections.CollectionBase
	{
		internal ChartGroupsCollectionForSerialization()
		{
		}
		internal ChartGroupsCollectionForSerialization(ChartGroupsCollection col)
		{
			// Copies the group references in their current order. Later moves are not reflected in
			// this copy.
			foreach (ChartGroup group in col)
			{
				InnerList.Add(group);
			}
		}
        /// <summary>
        /// Gets the <see cref="C1.Win.DorviRo.ChartGroup"/> at the specified position.
        /// </summary>
        /// <value>The ChartGroup.</value>
        /// <param name="index">The position of the item to return.</param>
		public ChartGroup this[int index]
		{
			get	{ return (ChartGroup)InnerList[index];}
		}
	}
	

	#endregion

	#region ** class ChartGroupsCollection

	/// <summary>
	/// Implements a chart groups collection.
	/// </summary>
	[System.ComponentModel.Editor(typeof(C1.Win.DorviRo.ChartGroupsCollectionEditor), typeof(UITypeEditor))]
	public class ChartGroupsCollection : System.Collections.ReadOnlyCollectionBase
	{
		#region **fields

		/// <summary>
		/// Gets the parent object of type ChartGroups.
		/// </summary>
		internal ChartGroups parentGroups=null;

		#endregion

		#region **private methods

		private void _Initialize(ChartGroups parent)
		{
			parentGroups = parent;
			// The collection always holds exactly two groups. Group0, Group1, Is3DPlot and IsPie
			// index 0 and 1 directly and rely on this.
			InnerList.AddRange(new ChartGroup[]{ new ChartGroup(parentGroups, "Group1"), new ChartGroup(parentGroups, "Group2") });
			InnerList.TrimToSize();
		}

		#endregion
		
		#region **internal methods

		/// <summary>
		/// Gets a serializable copy of the chart groups collection.
		/// </summary>
		/// <returns></returns>
		internal ChartGroupsCollectionForSerialization ToSerializable()
		{
			return new ChartGroupsCollectionForSerialization(this);
		}

		internal int IndexOfGroup(object group)
		{
			return InnerList.IndexOf(group);
		}
		internal void MoveGroup(object group, int index)
		{
			// The index is clamped before the group is removed, so Count - 1 still means the last
			// position after it is reinserted. With two groups, an index of 5 becomes 1 and the
			// group ends up last.
			if (index < 0)
			{
				index = 0;
			}
			else if (index >= this.Count)
			{
				index = this.Count - 1;
			}
			object oSeries = group;
			// The group must already be in the list. Otherwise Remove does nothing and Insert adds
			// it, which grows the collection.
			this.InnerList.Remove(group);
			this.InnerList.Insert(index, oSeries);
			oSeries = null;
			this.parentGroups.InvalidateChart();
		}
		#endregion
	
		#region ** public methods
		
		public ChartGroupsCollection(ChartGroups parent)
		{
			_Initialize(parent);
		}

		#endregion

		#region ** public properties

		[
		System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
		C1.Util.Localization.C1Description("Gets the specified ChartGroup by numeric index")
		] 
		public ChartGroup this[int index]
		{
			get	{ return (ChartGroup)InnerList[index];}
		}
		#endregion
	}

	#endregion

	#region ** helper classes

	internal class ModifierTypeConverter : EnumConverter 
	{
		// Methods
		public ModifierTypeConverter() : base(typeof(Keys))
		{
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Limits the offered values to no modifier or a single modifier key.
			return new TypeConverter.StandardValuesCollection(new object[] { 
				Keys.None, 
				Keys.Alt, 
				Keys.Control, 
				Keys.Shift
			});
		}
	}
	
	#endregion
}
