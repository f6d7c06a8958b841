using System;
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
	/// Format for Gantt charts.
	/// </summary>
	[TypeConverter(typeof(Gantt.TypeConverter))]
    public class Gantt : c1SpecialData
    {
        // member variables
        private int _width = 50;
        private AxisLabelsSourceEnum _labelSource = AxisLabelsSourceEnum.SeriesLabels;
        private bool _showSymbols;

		/// <summary>
		/// Constructs a Gantt and initializes the values.
		/// </summary>
		internal Gantt()
		{
		}

		/// <summary>
		/// Constructs a Gantt and initializes the values.
		/// </summary>
		/// <param name="group">ChartGroup that holds this data.</param>
		internal Gantt(ChartGroup group) : base(group)
		{
		}

		/// <summary>
		/// Determines whether the ChartType specified is ChartType.Gantt.
		/// </summary>
		/// <param name="ct">ChartType to be tested.</param>
        /// <returns><c>True</c> if the ChartType is ChartType.Gantt.</returns>
		internal override bool isChartType(Chart2DTypeEnum ct)
        {
            return ct == Chart2DTypeEnum.Gantt;
        }

		#region Properites

		/// <summary>
		/// Gets or sets the percentage that each bar occupies.
		/// </summary>
		[C1Description("Gets or sets the percentage that each bar occupies.")]
		[RefreshProperties(RefreshProperties.Repaint), DefaultValue(50)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (ClampAndAssign(ref _width, value, 0, 100))
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the source of x-axis labels for a Gantt chart.
		/// </summary>
        [C1Description("Gets or sets the source of x-axis labels for a Gantt chart.")]
        [DefaultValue(AxisLabelsSourceEnum.SeriesLabels), RefreshProperties(RefreshProperties.Repaint)]
		public AxisLabelsSourceEnum AxisLabelsSource
		{
			get { return _labelSource; }
			set
			{
				if (value!=_labelSource)
				{
					_labelSource = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the symbols are shown in a Gantt chart.
		/// </summary>
        [C1Description("Gets or sets whether the symbols are shown in a Gantt chart.")]
        [DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
		public bool ShowSymbols
		{
			get { return _showSymbols; }
			set
			{
				if (value!=_showSymbols)
				{
					_showSymbols = value;
					NotifyChanges();
				}
			}
		}

		#endregion Properties

        internal override bool IsDefault
        {
            get
            {
                return _width == 50 && _labelSource == AxisLabelsSourceEnum.SeriesLabels && _showSymbols == false;
            }
        }

		#region Type Converter class

        /// <summary>
        /// The TypeConverter object for the Gantt class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{

			protected override object ObjFromString(object obj, string str)
			{
				object o1 = CreateContextObject(obj, typeof(Gantt));
				return base.ObjFromString(o1, str);
			}

		}
		#endregion 
	}
}
