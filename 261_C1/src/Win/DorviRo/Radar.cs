using System.ComponentModel;
#if !NETCOMPACTFRAMEWORK && !WINCE
using System.ComponentModel.Design.Serialization;
#endif
using System.Xml.Schema;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Format for Radar charts.
	/// </summary>
	[TypeConverter(typeof(Radar.TypeConverter))]
	public class Radar : Circular
    {
        private bool _filled = false;
        private bool _flatGrid = false;

        #region constructors

        /// <summary>
        /// Constructs a Radar and initializes the values.
		/// </summary>
        internal Radar() { }

        /// <summary>
        /// Constructs a Radar and initializes the values.
        /// </summary>
        /// <param name="group">ChartGroup that holds this data.</param>
        internal Radar(ChartGroup group) : base(group) { }

		/// <summary>
		/// Determines whether the ChartType specified is ChartType.Radar.
		/// </summary>
        /// <param name="ct">ChartType to be tested.</param>
        /// <returns><c>True</c> if the ChartType is ChartType.Radar.</returns>
		internal override bool isChartType(Chart2DTypeEnum ct)
        {
            return ct == Chart2DTypeEnum.Radar;
        }
		#endregion constructors

        #region Public properties

        /// <summary>
        /// Gets or sets whether Radar charts should be filled.
        /// </summary>
		[C1Description("Gets or sets whether Radar charts should be filled.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Filled
        {
            get { return _filled; }
            set
            {
                _filled = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets whether Radar charts should use flat Y coordinate gridlines.
        /// By default, Y coordinate gridlines are circular.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets whether Radar charts should use flat Y coordinate gridlines. "+
            "By default, Y coordinate gridlines are circular.")]
		public bool FlatGridLines
        {
            get { return _flatGrid; }
            set
            {
                _flatGrid = value;
                NotifyChanges();
            }
		}
		#endregion Public properties

        #region state functions
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && _filled == false && _flatGrid == false;
            }
        }
        #endregion

        #region type converter

        /// <summary>
        /// The TypeConverter object for the Radar class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				object o1 = CreateContextObject(obj, typeof(Radar));
				return base.ObjFromString(o1, str);
			}
		}

        #endregion
    }
}
