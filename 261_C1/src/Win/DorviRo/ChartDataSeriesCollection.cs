using System;
using System.Linq.Expressions;
using System.Linq;
using System.Collections;

namespace C1.Win.DorviRo
{
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using C1.Win.DorviRoBase;
	using C1.Util.Localization;
	
	/// <summary>
	/// The ChartDataSeriesCollection type is a strongly typed collection of Series objects. Use it to gain access to
	/// existing Series within the chart, and to create and add new Series objects to the chart.
	/// </summary>
    [Editor(typeof(ChartDataSeriesCollectionEditor), typeof(UITypeEditor))]
    public class ChartDataSeriesCollection : CollectionBase
	{
		#region Fields
		/// <summary>
		/// This stays null after the parameterless constructor. Add, Insert and ApplyColorMode
		/// dereference it without a check, so they need a parent set first.
		/// </summary>
		ChartData _chartSeries = null;
		bool _inEditor = false;
		const int colorOffset = 16;
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor initializes the collection object.
		/// </summary>
		public ChartDataSeriesCollection()
		{
			_chartSeries = null;
		}
		/// <summary>
		/// This constructor initializes the collection object for the specified properties modified in the editor.
		/// </summary>
		/// <param name="parent">The ChartData object in this chart</param>
		public ChartDataSeriesCollection(ChartData parent)
		{
			_chartSeries = parent;
		}
        #endregion

		internal void NotifyParentChanged()
		{
			if(_chartSeries != null)
				_chartSeries.NotifyChanges();
        }

        #region Public properties

        /// <summary>
        /// Gets and sets the inCollectionEditor.
        /// </summary>
        internal bool _inCollectionEditor
		{
			get
			{
				return _inEditor;
			}
			set
			{
				_inEditor = value;
			}
		}

		internal ChartData _parent
		{
			get
			{
				return _chartSeries;
			}
			set
			{
				_chartSeries = value;
			}
		}

		/// <summary>
		/// Gets or sets the series at the specified index within the <see cref="ChartDataSeriesCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index within the collection.</param>
		/// <returns>self object within the collection at the specified index.</returns>
		[RefreshProperties(RefreshProperties.Repaint), C1Description("Gets the specified ChartDataSeries from the collection by numeric index")]
		public ChartDataSeries this[int index]
		{
			get
			{
				return (ChartDataSeries)InnerList[index];
			}
		}

        #endregion

        #region Series Coloring Functions
        internal static Color GetPaletteColor(int i)
		{
            // Shifts the index by 16, wraps it into 1..140 for any i of -16 or more, and counts
            // that far past KnownColor.Transparent. For example, i = 0 gives (0 + 16) % 140 + 1 =
            // 17, and i = 130 gives 146 % 140 + 1 = 7.
            i = (i + colorOffset) % 140 + 1;
            return Color.FromKnownColor((KnownColor)(i + (int)(KnownColor.Transparent)));
			
		}
		#endregion
		
		#region Remove
        /// <summary>
		/// Removes the ChartDataSeries with the specified value.
		/// </summary>
		/// <param name="s">A Series.  The same value, obtained from the <see cref="ChartDataSeriesCollection"/> by ordinary reference.</param>
		public void Remove(ChartDataSeries s)
		{
			// Going through List runs OnRemoveComplete, which releases the label style and
			// notifies the chart.
			this.List.Remove(s);
		}

		/// <summary>
		/// Removes all ChartDataSeries from the ChartDataSeriesCollection.
		/// </summary>
		public void RemoveAll()
		{
			// Styles must be released while the series are still in the list, because
			// ClearChartDataSeriesStyle walks the current items.
			if( !this._inCollectionEditor )
			{
				// Remove all the styles from the label
				// so none get disposes when they are still used 
				this.ClearChartDataSeriesStyle();
			}

			if( this._chartSeries != null && this._chartSeries._chart != null && this._chartSeries._chart.chartLegend != null)
				this._chartSeries._chart.chartLegend.Reset();

			// RemoveRange on InnerList runs no OnClear or OnRemoveComplete, so the release and
			// legend reset above must come first.
			InnerList.RemoveRange(0,this.Count);
			NotifyParentChanged();
		}
		#endregion
		#region Group Operators
		internal void InvalidateChartGroups()
		{
			if(_chartSeries!=null)
				_chartSeries._chart.ChartGroups.OnCollectionChanged();
		}

		internal void ApplyColorMode(bool bStaggered)
		{
			_chartSeries.GetChartSize();
			foreach (ChartDataSeries pds in this.InnerList )
			{
				if(bStaggered)
				{							
					// Staggered mode puts the stored defaults back as the current colours.
					pds.LineStyle.ColorValue = pds.LineStyle.ColorDefault;
					pds.SymbolStyle.ColorValue = pds.SymbolStyle.BordColorDefault;
					pds.SymbolStyle.FillColorValue = pds.SymbolStyle.FillColorDefault;
				}
				else
				{
					// Clearing the flags and the fill default makes GenerateSeriesColors rebuild
					// the defaults under -1.
					pds.LineStyle.ColorSet = pds.SymbolStyle.FillColorSet = false;
					pds.SymbolStyle.FillColorDefault = Color.Empty;
					GenerateSeriesColors(pds, -1);
				}
			}
			NotifyParentChanged();
		}
        private void GenerateSeriesColors(ChartDataSeries pds, int colorIndex)
        {
            ColorGeneration cg = _parent._chart.ColorGeneration;

            if(cg == ColorGeneration.Custom)
            {
                // A colorIndex of -1 comes from ApplyColorMode. The series' current colours become
                // its defaults and both Set flags are raised, so the palette steps below leave
                // them as they are.
                if( colorIndex == -1)
                {
                    pds.LineStyle.ColorDefault = pds.LineStyle.ColorValue;
                    pds.SymbolStyle.BordColorDefault = pds.SymbolStyle.ColorValue ;
                    pds.SymbolStyle.FillColorDefault = pds.SymbolStyle.FillColorValue;
                    pds.LineStyle.ColorSet = pds.SymbolStyle.FillColorSet = true;
                }
                Color background = _parent._chart._chartarea.GetPlotArea().Style.BackColor;
                Color paintingarea = _parent._chart.chartLegend.Style.BackColor;


                bool bG = false;
                while(!bG)
                {
                    if (!pds.LineStyle.ColorSet) 
                    {
                        pds.LineStyle.ColorDefault = GetPaletteColor(colorIndex+7);
                        pds.LineStyle.ColorValue = pds.LineStyle.ColorDefault;
                        pds.LineStyle.ColorSet = true;
                    }

                    if (!pds.SymbolStyle.FillColorSet) 
                    {
                        pds.SymbolStyle.BordColorDefault = GetPaletteColor(colorIndex);
                        pds.SymbolStyle.ColorValue = pds.SymbolStyle.BordColorDefault;
                        pds.SymbolStyle.FillColorSet = true;
                    }

                    bool b1 = !pds.LineStyle.ColorSet ? (pds.LineStyle.Color.Equals(background) || pds.LineStyle.Color.Equals(paintingarea)) : false; 
                    bool b2 = !pds.SymbolStyle.FillColorSet ? (pds.SymbolStyle.Color.Equals(background) || pds.SymbolStyle.Color.Equals(paintingarea)) : false;
                    if (b1 | b2)
                        colorIndex = _chartSeries.GetChartSize();
                    else
                    {
                        bG = true;
                        pds.LineStyle.ColorSet = true;
                        pds.SymbolStyle.FillColorSet = true;
                    }
                }
                return;
            }

            // Line colour and symbol border share a single palette colour.
            pds.SymbolStyle.BordColorDefault = pds.LineStyle.ColorDefault = ColorPalette.GetPalette(cg).NextColor();

            // A new series takes the palette colour as its current colour. Under -1 the current
            // colours are kept, and only a non-empty fill gets a default 15% darker than the
            // border.
            if( colorIndex != -1 )
				pds.SymbolStyle.ColorValue = pds.LineStyle.ColorValue = pds.LineStyle.ColorDefault;
			else if( pds.SymbolStyle.FillColorValue != Color.Empty )
				pds.SymbolStyle.FillColorDefault = ControlPaint.Dark(pds.SymbolStyle.BordColorDefault, 0.15f);
			
			// Raising both flags stops SetSeriesStyle from generating colours again when the
			// series is added later.
			pds.LineStyle.ColorSet = pds.SymbolStyle.FillColorSet = true;
        }

		private void SetSeriesStyle(ChartDataSeries pds)
		{
			int cnt = _chartSeries.GetChartSize();

			if (pds._parent == null)
				pds._parent = _chartSeries;

			// An empty label takes the next default label from ChartGroups.
			if(pds.Label.Length == 0 )
				pds.labelText = _chartSeries._chart.ChartGroups.GetNextDefaultLabel();
			else
				InvalidateChartGroups();

			// New Symbol
			if(!pds.SymbolStyle.ShapeSet)
			{
				// Shapes cycle through values 1..15 by cnt. For example, cnt 16 gives 16 % 15 + 1
				// = 2.
				pds.SymbolStyle.ShapeValue = (SymbolShapeEnum)(cnt % 15 + 1);
				pds.SymbolStyle.ShapeSet = true;
			}

			// Colours are generated only when the line or fill flag is still unset.
			if(!(pds.LineStyle.ColorSet && pds.SymbolStyle.FillColorSet))
				GenerateSeriesColors(pds, cnt);

			pds.ApplyLabelStyle();
		}
		#endregion
		
		#region Add AddNewSeries Insert InsertNewSeries
        /// <summary>
        /// Adds a ChartDataSeries to the ChartDataSeriesCollection.
        /// </summary>
        /// <param name="Series">A Series.</param>
        /// <returns>The position into which the new series was inserted.</returns>
        public int Add(ChartDataSeries Series)
		{
			SetSeriesStyle(Series);
			// InnerList skips the CollectionBase OnInsert hooks, so the style is applied and the
			// parent notified here.
			int i = InnerList.Add(Series);
			NotifyParentChanged();
			return i;
		}

        
        /// <summary>
        /// Inserts a ChartDataSeries into the ChartDataSeriesCollection at the specified index.
        /// The series that were at that index and higher are moved up by one index.
        /// </summary>
        /// <param name="index">The zero-based index at which Series should be inserted.</param>
        /// <param name="Series">A Series.</param>
        public void Insert(int index, ChartDataSeries Series)
		{
			SetSeriesStyle(Series);
			// InnerList skips OnInsert and OnInsertComplete, so the style is applied just before.
			InnerList.Insert(index, Series);
			NotifyParentChanged();
		}
        
        /// <summary>
        /// Adds a ChartDataSeries to the ChartDataSeriesCollection.
        /// </summary>
        /// <returns>The new object.</returns>
        public ChartDataSeries AddNewSeries()
		{
			ChartDataSeries theSeries = new ChartDataSeries();
			this.Add(theSeries);
			return theSeries;
		}

        
        /// <summary>
        /// Inserts a ChartDataSeries into the ChartDataSeriesCollection at the specified index.
        /// The series that were at that index and higher are moved up by one index.
        /// </summary>
        /// <param name="index">The zero-based index at which Series should be inserted.</param>
        /// <returns>A Series object.</returns>
        public ChartDataSeries InsertNewSeries(int index)
		{
			ChartDataSeries theSeries = new ChartDataSeries();
			this.Insert(index, theSeries);
			return theSeries;
		}
        #endregion

        #region B  - Functions - ( Adding , Inserting , Removing an Item )

        /// <summary>
        /// Reached through IList access, such as the collection editor, where Add and Insert are
        /// bypassed.
        /// </summary>
        protected override void OnInsert(int index, object value)
		{
			SetSeriesStyle((ChartDataSeries)value);	
			base.OnInsert(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			// Remove the styles from the label
            // so they do not get disposed when they are still used 
            if (!_inCollectionEditor)
            {
                // Styles are released only after the removal has completed.
                baseChartStyle bS = (value as ChartDataSeries).DataLabelStore._label.m_ChartStyle;
                if (bS != null)
                    bS.ResetStyleOwner();
            }
            InvalidateChartGroups();
            NotifyParentChanged();
		}

        /// <summary>
        /// Returns an array of series labels.
        /// </summary>
		internal string[] GetLabels()
		{    
			int n = Count;
			// With Count 0 this returns an empty array.
			string[] series = (string[])Array.CreateInstance( typeof (string), n);
			
			for( int i=0; i<n; i++ )
				series[i] = this[i].Label;
			
			return series;
		}

		public int IndexOf( ChartDataSeries ser )
		{
			return InnerList.IndexOf(ser);
		}

		internal int CountNonExcluded
		{
			get
			{
				int c = 0;

				// Every series counts unless its Display is Exclude.
				foreach( ChartDataSeries s in this )
					if( s.Display != SeriesDisplayEnum.Exclude )
						c++;

				return c;
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			InvalidateChartGroups();
			NotifyParentChanged();
		}
		/// <summary>
		/// OnClear runs before the items are removed, so their label styles can still be reached.
		/// </summary>
		protected override void OnClear()
		{
			if( !this._inCollectionEditor )
			{
				// Remove all the styles from the label
				// so none get disposed when they are still used 
				this.ClearChartDataSeriesStyle();
			}
			base.OnClear();
		}

		private void ClearChartDataSeriesStyle()
		{
			// In the collection editor, label styles keep their owner.
			if( this._inCollectionEditor )
				return;
			int n = Count;
			for(int i=0; i<n; i++)
			{
				baseChartStyle bS = this[i].DataLabelStore._label.m_ChartStyle;
				if (bS != null)
					bS.ResetStyleOwner();
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			NotifyParentChanged();
		}

		#endregion
    }
    
}
