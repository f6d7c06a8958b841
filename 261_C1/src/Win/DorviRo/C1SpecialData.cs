using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Format for Pie charts.
	/// </summary>
	[TypeConverter(typeof(Pie.TypeConverter))]
	public class Pie : c1SpecialData
    {
        // MEMBER VARIABLES
        internal int StartAngleValue;
        internal int OtherOffsetValue;
        internal int InnerRadiusValue;
        internal bool ClockwiseValue;

		/// <summary>
		/// Constructs a seriesformat and initializes the values.
		/// </summary>
		public Pie()
		{
		}

		/// <summary>
		/// Constructs a seriesformat and initializes the values.
		/// </summary>
		/// <param name="group">ChartGroup that holds this data.</param>
		internal Pie(ChartGroup group) : base(group)
		{
		}

		internal override bool isChartType(Chart2DTypeEnum ct)
		{
			return ct == Chart2DTypeEnum.Pie;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the starting angle of the first Pie slice.  The angle is measured in degrees.
		/// </summary>
        [C1Description("Gets or sets the starting angle of the first Pie slice.  The angle is measured in degrees.")]
        [RefreshProperties(RefreshProperties.Repaint)]
		public int Start
		{
			get { return StartAngleValue; }
			set {
				if (ClampAndAssign(ref StartAngleValue, value, 0, value % 360))
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the offset value used to vary diameter of the pie within the charting area.
		/// </summary>
        [C1Description("Gets or sets the offset value used to vary diameter of the pie within the charting area.")]
        [RefreshProperties(RefreshProperties.Repaint)]
		public int OtherOffset
		{
			get { return OtherOffsetValue; }
			set {
				if (ClampAndAssign(ref OtherOffsetValue, value, 0, 100))
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the inner radius used for doughnut charts.
		/// </summary>
        [C1Description("Gets or sets the inner radius used for doughnut charts.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int InnerRadius
		{
			get { return InnerRadiusValue; }
			set {
				if (ClampAndAssign(ref InnerRadiusValue, value, 0, 90))
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether each series is drawn in the clockwise or counter-clockwise direction.
		/// </summary>
        [C1Description("Gets or sets whether each series is drawn in the clockwise or counter-clockwise direction.")]
        [RefreshProperties(RefreshProperties.Repaint)]
		public bool Clockwise
		{
			get { return ClockwiseValue; }
			set {
				ClockwiseValue = value;
				NotifyChanges();
			}
		}

		#endregion Properties

        internal override bool IsDefault
        {
            get
            {
                // Mirrors the field initial values: all zero and counter-clockwise. Update this
                // when a default changes.
                return StartAngleValue == 0 && OtherOffsetValue == 0 && InnerRadiusValue == 0 && ClockwiseValue == false;
            }
        }

		#region Type Converter class

        /// <summary>
        /// Type converter for the Pie object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				// Gets a Pie from the designer context when there is one, or builds a new one
				// through its nonpublic constructor, then fills it from the text.
				object o1 = CreateContextObject(obj, typeof(Pie));
				return base.ObjFromString(o1, str);
			}
		}

		#endregion 
	}
}
