using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.DorviRo
{
	// Editor to edit the TrendLinesCollection at design mode.
	internal class TrendLinesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor 
	{
		public TrendLinesCollectionEditor(System.Type type) : base(type)
		{
		}

		// Override this method to create the instance of specified type.
		override protected object CreateInstance(Type itemType) 
		{
			// Check if we can create an instance of this type at design time.
			if (itemType.Equals(typeof(C1.Win.DorviRo.TrendLine)) && m_value is C1.Win.DorviRo.TrendLinesCollection)
			{
				// The new trend line is added to the edited collection here, so it is already a
				// member before the editor places it.
				C1.Win.DorviRo.TrendLinesCollection coll = (C1.Win.DorviRo.TrendLinesCollection)m_value;
				// AddNewTrendLine also applies the default colour after the line has joined the
				// collection.
				C1.Win.DorviRo.TrendLine trendLine = (C1.Win.DorviRo.TrendLine)(((C1.Win.DorviRo.TrendLinesCollection)m_value).AddNewTrendLine());
				return trendLine;
			}
			else
				return base.CreateInstance(itemType);
		}

		/// <summary>
		/// The items are saved before the base editor runs, so that Cancel can restore them.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, Object value )
		{
			SaveItems(value);
			object rt = base.EditValue(context, provider, value);
			return rt;
		}

		/// <summary>
		/// Any change in the editor marks the chart dirty and repaints it, so edits show up at
		/// once.
		/// </summary>
		protected override void OnEditObjectChanged(object editObject)
		{
			// Objects other than a trend-line collection are ignored.
			if(editObject != null && editObject is C1.Win.DorviRo.TrendLinesCollection)
			{
				C1.Win.DorviRo.TrendLinesCollection trendLines = (C1.Win.DorviRo.TrendLinesCollection)editObject;
				trendLines.RefreshChart();
			}
		}
		
		/// <summary>
		/// Removal is always allowed. On runtimes whose major version is below 2, the item is also
		/// taken out of the collection here.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			if(Environment.Version.Major < 2)
			{
				if (m_value is C1.Win.DorviRo.TrendLinesCollection && value is C1.Win.DorviRo.TrendLine)
				{
					C1.Win.DorviRo.TrendLinesCollection coll = (C1.Win.DorviRo.TrendLinesCollection)m_value;
					coll.Remove((C1.Win.DorviRo.TrendLine)value);
				}
			}
			return true;
		}
		
		// On OK is by default done in base class. On Cancel has to be done here coz this
		// class maintains its own info too.
		protected override void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			// Restores the items saved in EditValue.
			RestoreItems(m_value);
		}
	}

	/// <summary>
	/// This attribute makes the property grid open TrendLinesCollectionEditor for this collection.
	/// </summary>
	[System.ComponentModel.EditorAttribute(typeof(C1.Win.DorviRo.TrendLinesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class TrendLinesCollection : System.Collections.CollectionBase
	{
		// Start: Defined for advanced trend line
		/// <summary>
		/// Chart data of the owner chart
		/// </summary>
		private C1.Win.DorviRo.ChartData chartData;

		/// <summary>
		/// Gets or sets the ChartData of the owner chart.
		/// </summary>
		internal C1.Win.DorviRo.ChartData ChartData
		{
			get
			{
				return chartData;
			}
			set
			{
				chartData = value;
			}
		}
		//End:Defined for advanced trend line

		/// <summary>
		/// Default contructor
		/// </summary>
		internal TrendLinesCollection()
		{
		}

		/// <summary>
		/// Read-only indexer. An index outside 0..Count-1 throws from the underlying list.
		/// </summary>
		public C1.Win.DorviRo.TrendLine this[int i]
		{
			get
			{
				return (TrendLine)base.List[i];
			}
		}

		/// <summary>
		/// Stacked groups get no trend lines. Every visible line is drawn, whatever its series
		/// index or PlotOverData setting.
		/// </summary>
		internal void Draw(System.Drawing.Graphics graphics, ChartGroup group)
		{
			if (group.Stacked) 
			{
				return;
			}
			foreach (C1.Win.DorviRo.TrendLine trendLine in this)
			{
				if (trendLine.Visible)
					trendLine.Draw(graphics, group);
			}
		}

		/// <summary>
		/// Draws only the visible lines whose PlotOverData matches the requested pass and whose
		/// SeriesIndex is not negative. Calling it once with false and once with true puts each
		/// line either under or over the data.
		/// </summary>
		internal void DrawFiltered(System.Drawing.Graphics graphics, C1.Win.DorviRo.ChartGroup group, bool plotOverData)
		{
			if (group.Stacked) 
			{
				return;
			}
			foreach (C1.Win.DorviRo.TrendLine trendLine in this)
			{
				if (trendLine.SeriesIndex>=0 && trendLine.PlotOverData==plotOverData && trendLine.Visible)
					trendLine.Draw(graphics, group);
			}
		}

		// Start: Defined for advanced trend line
		/// <summary>
		/// Create a new instance of trend line and add it to the trendlines collection.
		/// Call a non-public initializer function that sets this trend line to its default state.
		/// </summary>
		/// <returns></returns>
		public C1.Win.DorviRo.TrendLine AddNewTrendLine()
		{
			TrendLine l = new TrendLine();
			// The line is added before ApplyDefaultColor runs, and adding it sets its TrendLines
			// back-reference and refreshes the chart.
			base.List.Add(l);
			l.ApplyDefaultColor();
			return l;
		}
		//End:Defined for advanced trend line

		/// <summary>
		/// Adds another trend line object to collection.
		/// </summary>
		/// <param name="tl"></param>
		/// <returns></returns>
		public int Add(C1.Win.DorviRo.TrendLine tl)
		{
			return base.List.Add(tl);
		}

		/// <summary>
		/// Inserts another Trend line object into collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tl"></param>
		public void Insert(int index, C1.Win.DorviRo.TrendLine tl)
		{
			base.List.Insert(index, tl);
		}

		/// <summary>
		/// Removes specified Trend line object from collection.
		/// </summary>
		/// <param name="tl"></param>
		public void Remove(C1.Win.DorviRo.TrendLine tl)
		{
			base.List.Remove(tl);
		}

		/// <summary>
		/// Checks whether collection contains specified Trend line.
		/// </summary>
		/// <param name="tl"></param>
		/// <returns></returns>
		public bool Contains(C1.Win.DorviRo.TrendLine tl)
		{
			return base.List.Contains(tl);
		}

		/// <summary>
		/// Copies colletion items to array
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(TrendLine[] array, int index)
		{
			((ICollection)base.List).CopyTo(array, index);
		}

		/// <summary>
		/// Returns index of specific Trend line object.
		/// </summary>
		/// <param name="tl"></param>
		/// <returns></returns>
		public int IndexOf(C1.Win.DorviRo.TrendLine tl)
		{
			return base.List.IndexOf(tl);
		}

		/// <summary>
		/// Every inserted trend line gets its owner set here, whether it comes through Add, Insert
		/// or AddNewTrendLine. Values that are not trend lines pass through unchanged.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if (value is C1.Win.DorviRo.TrendLine)
			{
				C1.Win.DorviRo.TrendLine tl = (C1.Win.DorviRo.TrendLine) value;
				tl.TrendLines = this;
			}
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			// Each insert, remove, clear or set refreshes the chart, so adding n lines repaints n
			// times.
			RefreshChart();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			RefreshChart();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			RefreshChart();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			RefreshChart();
		}

		/// <summary>
		/// Does nothing until ChartData and its chart are assigned, for example while the
		/// collection is still being built.
		/// </summary>
		internal void RefreshChart() // mark changed
		{
			if (chartData != null && chartData._chart != null)
			{
				((C1.Win.DorviRoBase.baseChart)chartData._chart).Dirty = true;
				chartData._chart.Invalidate();
			}
			
		}

		// Start: Defined for advanced trend line

		/// <summary>
		/// Resets the regression of each of its trend lines.
		/// </summary>
		internal void Reset()
		{
			// Only the regressions are reset, and no chart refresh is triggered from here.
			foreach (C1.Win.DorviRo.TrendLine tl in this)
			{
				tl.ResetRegression();
			}
		}
		//End:Defined for advanced trend line
	}

}
