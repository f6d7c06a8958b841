using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
#if !NETCOMPACTFRAMEWORK && !WINCE
using System.ComponentModel.Design.Serialization;
#endif
using System.Xml.Schema;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Format for Bar charts.
	/// </summary>
	[TypeConverter(typeof(Bar.TypeConverter))]
    public class Bar : c1SpecialData
    {
        #region private member variables

        internal int ClusterWidthValue = 50;
        internal int ClusterOverlapValue = 0;
        private bool _multiRow = false;
        private bool _barLines = false;
        private bool _mixedStacking = false;
        private Color _barLineColor = Color.Empty;
        private int _barLineThickness = 1;
        internal BarAppearanceEnum AppearanceValue = BarAppearanceEnum.Default;
        #endregion

        #region constructors

		/// <summary>
		/// Constructs a Bar and initializes the values.
		/// </summary>
        internal Bar() { }

		/// <summary>
		/// Constructs a Bar and initializes the values.
		/// </summary>
		/// <param name="group">ChartGroup that holds this data.</param>
		internal Bar(ChartGroup group) : base(group) { }
		#endregion constructors

		#region public properites

		/// <summary>
		/// Determines whether the ChartType specified is ChartType.Bar.
		/// </summary>
		/// <param name="ct">ChartType to be tested.</param>
        /// <returns><c>True</c> if the ChartType is ChartType.Bar.</returns>
		internal override bool isChartType(Chart2DTypeEnum ct)
		{
			return ct == Chart2DTypeEnum.Bar;
		}

		/// <summary>
		/// Gets or sets the percentage that bar elements in the same cluster overlap.
		/// </summary>
		[DefaultValue(0), C1Description("Gets or sets the percentage that bar elements in the same cluster overlap")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ClusterOverlap
		{
			get { return ClusterOverlapValue; }
			set
			{
				if (ClampAndAssign(ref ClusterOverlapValue, value, -100, 100))
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the percentage that each bar cluster occupies.  The percentage applies to the closest clusters.
		/// </summary>
		[C1Description("Gets or sets the percentage that each bar cluster occupies.  The percentage applies to the closest clusters")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(50)]
		public int ClusterWidth
		{
			get { return ClusterWidthValue; }
			set
			{
				if (ClampAndAssign(ref ClusterWidthValue, value, 0, 100))
					NotifyChanges();
			}
        }

        #endregion public properites

        #region state functions
        internal override bool IsDefault
        {
            get
            {
                return ClusterWidthValue == 50 && ClusterOverlapValue == 0 && AppearanceValue == BarAppearanceEnum.Default &&
                    _multiRow == false && _barLines == false && _mixedStacking == false;
            }
        }
        #endregion

        #region Serialization stuff

        /// <summary>
        /// Gets or sets the appearance of a bar chart.
        /// </summary>
        [DefaultValue(BarAppearanceEnum.Default)]
        [C1Description("Gets or sets the appearance of a bar chart.")]
        public BarAppearanceEnum Appearance
        {
            get { return AppearanceValue; }
            set
            {
                if (AppearanceValue != value)
                {
                    AppearanceValue = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the 3D bar chart is plotted using multiple rows.
        /// </summary>
        [DefaultValue(false)]
		[C1Description("Gets or sets whether the 3D bar chart is plotted using multiple rows.")]
		public bool MultiRow
		{
			get { return _multiRow; }
			set
			{
				if (_multiRow != value)
				{
					_multiRow = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next.
		/// </summary>
		[C1Description("Gets or sets whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next."), DefaultValue(false)]
		public bool BarLines
		{
			get { return _barLines; }
			set
			{
				if (_barLines != value)
				{
					_barLines = value;
					NotifyChanges();
				}
			}
        }
        /// <summary>
        /// Gets or sets the Color used for rendering BarLines indicated by the BarLines property.
        /// </summary>
        [C1Description("Gets or sets the Color used for rendering BarLines indicated by the BarLines property."), DefaultValue(typeof(System.Drawing.Color), "")]
        public Color BarLineColor
        {
            get { return _barLineColor; }
            set
            {
                if (_barLineColor != value)
                {
                    _barLineColor = value;
                    NotifyChanges();
                }
            }

        }
        /// <summary>
        /// Gets or sets the thickness in pixels for rendering BarLines indicated by the BarLines property.
        /// </summary>
        [C1Description("Gets or sets the thickness in pixels for rendering BarLines indicated by the BarLines property."), DefaultValue(1)]
        public int BarLineThickness
        {
            get { return _barLineThickness; }
            set
            {
                if (_barLineThickness != value)
                {
                    _barLineThickness = value;
                    NotifyChanges();
                }
            }

        }

        /// <summary>
        /// Gets or sets whether bar charts with mixed positive and negative values
        /// display both stacks at each point.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Gets or sets whether bar charts with mixed positive and negative values " +
            "display both stacks at each point.  Always True for 3D bars.")]
        public bool MixedStacking
		{
			get { return _mixedStacking; }
			set
			{
				if (_mixedStacking != value)
				{
					_mixedStacking = value;
					NotifyChanges();
				}
			}
		}
        #endregion

#region Type Converter class

		/// <summary>
		/// The TypeConverter object for the Bar class.
		/// </summary>
        [ EditorBrowsable(EditorBrowsableState.Never) ]
		public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				object o1 = CreateContextObject(obj, typeof(Bar));
				return base.ObjFromString(o1, str);
			}

		}
#endregion		
	}
}
