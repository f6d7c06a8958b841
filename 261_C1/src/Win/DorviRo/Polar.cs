using System.ComponentModel;
#if !NETCOMPACTFRAMEWORK && !WINCE
using System.ComponentModel.Design.Serialization;
#endif
using System.Xml.Schema;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Format for Polar charts.
	/// </summary>
	[TypeConverter(typeof(Polar.TypeConverter))]
    public class Polar : Circular
    {
        private bool _piRatio = true;

        #region constructors

        /// <summary>
        /// Constructs a Polar and initializes the values.
		/// </summary>
        internal Polar() { }

        /// <summary>
        /// Constructs a Polar and initializes the values.
        /// </summary>
        /// <param name="group">ChartGroup that holds this data.</param>
        internal Polar(ChartGroup group) : base(group) { }

		/// <summary>
		/// Determines whether the ChartType specified is ChartType.Polar.
		/// </summary>
        /// <param name="ct">ChartType to be tested.</param>
        /// <returns><c>True</c> if the ChartType is ChartType.Polar.</returns>
		internal override bool isChartType(Chart2DTypeEnum ct)
        {
            return ct == Chart2DTypeEnum.Polar;
        }
		#endregion constructors

		#region Public properties

		/// <summary>
		/// Gets or sets whether polar charts measured in radians should be annotated with Pi rations.
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets whether polar charts measured in radians should be annotated with Pi rations.")]
		public bool PiRatioAnnotations
		{
			get { return _piRatio; }
			set
			{
				_piRatio = value;
				NotifyChanges();
			}
		}
		#endregion Public properties

        #region state functions
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && _piRatio == true;
            }
        }
        #endregion

        #region type converter

        /// <summary>
        /// The TypeConverter object for the Polar class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				object o1 = CreateContextObject(obj, typeof(Polar));
				return base.ObjFromString(o1, str);
			}
		}

		#endregion
	}
}
