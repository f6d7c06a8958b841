/*
 * Holds the ChartDataSeries of one ChartData and sets up each series as it joins: owner, label,
 * symbol shape and palette colors. Add and Insert work on InnerList directly, so they call
 * AddSeries and notify the owner themselves. Changes made through the IList interface reach
 * AddSeries and the notifications through the CollectionBase hooks instead. Removal and clearing
 * release each series' label style, refresh group labels and notify the owning ChartData, which
 * redraws the chart. The nested Editor gives the designer a series editor that can undo the edit
 * by restoring serialized copies of the series.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using C1.Win.DorviRoBase;
using Drawing2D = System.Drawing.Drawing2D;
using C1.Util.Localization;
using System.Drawing.Design;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// Summary description for ChartDataSeriesCollection.
	/// </summary>
	[Editor(typeof(ChartDataSeriesCollection.Editor), typeof(UITypeEditor))]
	public class ChartDataSeriesCollection : CollectionBase
	{
		#region private collection methods

		/// <summary>
		/// Offset added to the palette index so neighboring series get colors that are far apart in
		/// the known-color list.
		/// </summary>
		const int colorSpacer = 16; //Spacing between neighbor series
		private ChartData m_parent = null;

		public ChartDataSeriesCollection()
		{
			m_parent = null;
		}

		public ChartDataSeriesCollection(ChartData parent)
		{
			m_parent = parent;
		}

		internal ChartData _parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		/// <summary>
		/// Does nothing when the collection has no owner; otherwise the owner raises DataChanged
		/// and marks the chart for redraw.
		/// </summary>
		internal void NotifyParentChanged()
		{
			if (m_parent != null)
				m_parent.NotifyChanges ();
		}

		/// <summary>
		/// Gets the specified ChartDataSeries from the collection by numeric index
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets the specified ChartDataSeries from the collection by numeric index")]
		public ChartDataSeries this[int index] 
		{
			get { return (ChartDataSeries)InnerList[index];}
		}

		/// <summary>
		/// Internal method.  Used to generate a default series color based on an increasing numeric value
		/// </summary>
		internal static System.Drawing.Color GetPaletteColor(int Value)
		{
			System.Drawing.Color retColor = Color.Black;
			// For a non-negative input this maps into 1 to 140, and the known color used is that
			// plus 27. For example, 0 becomes 17, which picks known color 44.
			Value = (Value + colorSpacer) % 140 + 1; 

			retColor = Color.FromKnownColor((KnownColor)(Value + 27));
			return retColor;
		}

		/// <summary>
		/// Removes a ChartDataSeries from the collection.
		/// </summary>
		/// <param name="s">The ChartDataSeries to be removed</param>
		public void Remove(ChartDataSeries s)
		{
			// Goes through List, so OnRemoveComplete releases the series' label style and notifies
			// the owner.
			List.Remove(s);
		}

		/// <summary>
		/// Remove all of the ChartDataSeries from the collection.
		/// </summary>
		public void RemoveAll()
		{
			// InnerList.RemoveRange bypasses the CollectionBase hooks, so label styles are
			// released and the owner is notified here instead.
			ResetMarkClearText ();
			InnerList.RemoveRange (0, Count);
			NotifyParentChanged();
		}

		#endregion

		#region private methods

		internal void RefreshChartGroups()
		{
			if (m_parent != null)
			{
				// Assumes the owner is attached to a chart; group labels are renumbered after a
				// series label or count changes.
				m_parent._chart.ChartGroups.ResetGroupLabels();
			}
		}

		/// <summary>
		/// Prepares a series before it joins the collection. The starting index is the chart's
		/// group count. It sets an owner if missing, gives an empty label the next group number,
		/// and picks a symbol shape from 1 to 15 if none is set. For example, 3 groups give shape
		/// 4. Colors the caller has already set are kept.
		/// </summary>
		private void AddSeries(ChartDataSeries Series)
		{
			int serStart = m_parent.GetChartLevelCount();
			if (Series._parent == null)
			{
				Series._parent = m_parent;
			}

			if (Series.Label.Length == 0)
			{
				Series.label = m_parent._chart.ChartGroups.GetNextGroupNumber();
			}
			else
			{
				RefreshChartGroups ();
			}

			if (!Series.SymbolStyle.shapeSet)
			{
				Series.SymbolStyle.shape = (SymbolShapeEnum)((serStart % 15) + 1);
				Series.SymbolStyle.shapeSet = true;
			}


			// Both colors must be set for the palette step to be skipped.
			bool ChartLineColor = Series.LineStyle.colorSet && Series.SymbolStyle.colorSet;
			if (!ChartLineColor)
			{
				System.Drawing.Color SeriesBackColor = _parent._chart._chartarea.GetStyle().Style.BackColor;
				System.Drawing.Color ChartBackColor = ((baseChart)_parent._chart)._style.Style.BackColor;

				while(!ChartLineColor)
				{
					if (!Series.LineStyle.colorSet)
					{
						// The line color is taken 7 palette steps after the symbol color. For
						// example, with start 0 the symbol color comes from 0 and the line color
						// from 7.
						Series.LineStyle.color = GetPaletteColor(serStart + 7);
						Series.LineStyle.colorSet = true;
					}

					if (!Series.SymbolStyle.colorSet)
					{
						Series.SymbolStyle.color = GetPaletteColor(serStart);
						Series.SymbolStyle.colorSet = true;
					}


					bool sameAsSeries = !Series.LineStyle.colorSet &&  (Series.LineStyle.Color.Equals(SeriesBackColor) || Series.LineStyle.Color.Equals(ChartBackColor));

					bool sameAsChart =  !Series.SymbolStyle.colorSet && (Series.SymbolStyle.Color.Equals(SeriesBackColor) || Series.SymbolStyle.Color.Equals(ChartBackColor));

					if (sameAsSeries || sameAsChart )
					{
						serStart = m_parent.GetChartLevelCount();
					}
					else
					{
						ChartLineColor = true;
						Series.LineStyle.colorSet = true;
						Series.SymbolStyle.colorSet = true;
					}
				}
			}

			// Label styling is applied after the defaults above are in place.
			Series.ApplyLabelStyle();
			return;
		}

		/// <summary>
		/// Add to the collection.
		/// </summary>
		public int Add(ChartDataSeries Series)
		{
			// Series are prepared before they are stored, so the notification sees them already
			// set up.
			AddSeries (Series);
			int ret = InnerList.Add (Series);
			NotifyParentChanged();

			return ret;
		}

		/// <summary>
		/// Insert into the collection.
		/// </summary>
		public void Insert(int index, ChartDataSeries Series)
		{
			AddSeries (Series);
			InnerList.Insert(index, Series);
			NotifyParentChanged();
		}

		/// <summary>
		/// Create a new ChartDataSeries and add it to the collection.
		/// </summary>
		public ChartDataSeries AddNewSeries()
		{
			ChartDataSeries newSer = new ChartDataSeries();
			Add(newSer);
			return newSer;
		}

		/// <summary>
		/// Create a new ChartDataSeries and insert it into the collection.
		/// </summary>
		public ChartDataSeries InsertNewSeries(int index)
		{
			ChartDataSeries newSer = new ChartDataSeries();
			Insert(index, newSer);
			return newSer;
		}

		/// <summary>
		/// Our custom OnInsert
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// Covers inserts made through IList, which skip the Add and Insert methods above.
			AddSeries((ChartDataSeries)value);
			base.OnInsert(index, value);
		}

		/// <summary>
		/// Our custom OnRemoveComplete
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			
			ChartDataSeries cds = value as ChartDataSeries;
			// The removed series' label style is released so it no longer stays tied to the chart.
			baseChartStyle style = cds.dataLabel._label.m_ChartStyle;
			if (style != null)
			{
				style.ReleaseStyle ();
				style = null;
			}
			RefreshChartGroups ();
			NotifyParentChanged ();
		}

		internal string[] GetSeriesLabels()
		{
			int Length = Count;
			// Labels come back in collection order, one per series, including excluded ones.
			string[] retLabels = (System.String[])Array.CreateInstance(typeof(System.String), Length);

			for (int Index = 0; Index < Length; Index++)
			{
				retLabels[Index] = this[Index].Label;
			}
			return retLabels;
		}

		/// <summary>
		/// Retreive the index of a particular ChartDataSeries in the current collection.
		/// </summary>
		public int IndexOf (ChartDataSeries ser)
		{
			return InnerList.IndexOf(ser);
		}

		/// <summary>
		/// Local property to return the number of Series which are not excluded.  This is used for bar charts.
		/// </summary>
		internal int CountNonExcluded
		{
			// Counts series whose Display is not Exclude, including hidden ones.
			get
			{
				int NonExcluded = 0;

				foreach( ChartDataSeries sr in this)
				{
					if (sr.Display != SeriesDisplayEnum.Exclude)
						NonExcluded++;
				}
				return NonExcluded;
			}
		}

		/// <summary>
		/// Our custom OnClearComplete
		/// </summary>
		protected override void OnClearComplete () 
		{
			base.OnClearComplete ();
			RefreshChartGroups ();
			NotifyParentChanged();
		}

		protected override void OnClear()
		{
			// Label styles are released while the series are still in the list, before the base
			// class empties it.
			ResetMarkClearText ();
			base.OnClear ();
		}

		private void ResetMarkClearText ()
		{
			for( int i=0, count = Count; i<count; i++)
			{
				baseChartStyle style = this[i].dataLabel._label.m_ChartStyle;
				if (style != null)
				{
					style.ReleaseStyle ();
					style = null;
				}
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			NotifyParentChanged();
		}

		#endregion

		/// <summary>
		/// Summary description for Editor.
		/// </summary>
		public class Editor : c1CollectionEditor
		{
			/// <summary>
			/// The collection being edited and one serialized copy per series, taken when editing
			/// starts; Cancel rebuilds the collection from these copies.
			/// </summary>
			private ChartDataSeriesCollection m_collection;
			private string[] m_storedProps;

			protected override void OnEditObjectChanged(object value)
			{
				if (value != null && value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection sc = (ChartDataSeriesCollection)value;
					// Notifies the owner after any edit, so the chart redraws with the edited
					// series.
					sc.NotifyParentChanged ();
				}
			}

			protected override object CreateInstance(Type type)
			{
				if (type.Equals(typeof(ChartDataSeries)) && m_value != null)
				{
					ChartDataSeriesCollection sc = (ChartDataSeriesCollection)m_value;

					// The new series is created through AddNewSeries, so it gets default styling
					// and is already in the collection when the editor receives it.
					ChartDataSeries ser = sc.AddNewSeries();
					if(Environment.Version.Major >= 2)
						ser.Label = "";
					return ser;
				}

				return base.CreateInstance (type);
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				// The stored copies are cleared on each edit. An empty array, not null, means a
				// collection with no series was captured.
				m_storedProps = null;
				if (value is ChartDataSeriesCollection)
				{
					m_collection = 
						(ChartDataSeriesCollection)value;
					m_storedProps = new string[0];

					if (m_collection.Count > 0)
					{
						m_storedProps =
							new string[m_collection.Count];

						for (int i=0; i<m_collection.Count; i++)
						{
							m_storedProps[i] =
								m_collection[i].SerializeData();
						}
					}
				}
				return base.EditValue (context, provider, value);
			}

			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				// Rebuilds the collection from the stored copies, so series added or changed
				// during the edit are dropped; the copies are then discarded so a second cancel
				// does nothing.
				if (m_value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection sc =
						(ChartDataSeriesCollection)m_value;

					if(m_storedProps != null)
					{
						sc.Clear ();
						for (int i=0; i<m_storedProps.Length; i++)
						{
							ChartDataSeries ser = new ChartDataSeries();
							ser.DeserializeData(m_storedProps[i]);
							sc.Add (ser);
						}
						m_storedProps = null;
					}
				}
			}

			protected override bool CanRemoveInstance(object inst)
			{
				// VS 2002 does not remove objects from the collection that we remove 
				// using a temporary collection, so do this manually.
				if(Environment.Version.Major < 2)
				{
					if(m_collection != null && inst is ChartDataSeries)
					{
						m_collection.Remove((ChartDataSeries)inst); 
					}
				}
				
				// Removal is always allowed.
				return true;
			}

			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance (inst);
			}
		}
	}
}
