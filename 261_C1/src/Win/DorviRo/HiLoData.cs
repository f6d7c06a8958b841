using System.Drawing.Design;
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
	/// Format for Hi-Lo data.
	/// </summary>
	[TypeConverter(typeof(HiLoData.TypeConverter))]
    public class HiLoData : c1SpecialData
    {
        private bool _fullWidth = false;
        private bool _open = true;
        private bool _close = true;
        private bool _fillTransparent = true;
        private bool _fillFalling = true;

        #region constructors

        /// <summary>
        /// Constructs a HiLoData and initializes the values.
		/// </summary>
		internal HiLoData(){}

        /// <summary>
		/// Constructs a HiLoData and initializes the values.
		/// </summary>
		/// <param name="group">ChartGroup that holds this data.</param>
		internal HiLoData(ChartGroup group) : base(group){}

		/// <summary>
		/// Determines whether the ChartType specified is ChartType.HiLoOpenClose or 
        /// ChartType.Candle.
		/// </summary>
        /// <param name="ct">ChartType to be tested.</param>
        /// <returns><c>True</c> if the ChartType is ChartType.HiLoOpenClose or
        /// ChartType.Candle.</returns>
		internal override bool isChartType(Chart2DTypeEnum ct)
        {
            return ct == Chart2DTypeEnum.HiLoOpenClose || ct == Chart2DTypeEnum.Candle;
        }
		#endregion constructors

#region public properites

        /// <summary>
        /// Gets or sets whether the opening value is shown in a Hi-Lo-Open-Close chart
		/// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets whether the opening value is shown in a Hi-Lo-Open-Close chart")]
        public bool ShowOpen
        {
            get { return _open; }
            set
            {
                _open = value;
                NotifyChanges();
            }

        }

		/// <summary>
		/// Gets or sets whether the closing value is shown in a Hi-Lo-Open-Close chart
		/// </summary>
		[C1Description("Gets or sets whether the closing value is shown in a Hi-Lo-Open-Close chart")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool ShowClose
		{
			get { return _close; }
			set
			{
				_close = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets whether the opening and closing values of a Hi-Lo-Open-Close
        /// chart are represented by a horizontal line on both sides of the Hi-Lo bar
        /// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets whether the opening and closing values of a Hi-Lo-Open-Close " +
            "chart are represented by a horizontal line on both sides of the Hi-Lo bar")]
		public bool FullWidth
        {
            get { return _fullWidth; }
            set
            {
                _fullWidth = value;
                NotifyChanges();
            }
        }

		/// <summary>
		/// Gets or sets whether open candles are transparent (true) or filled with the series symbol color (false).
		/// </summary>
		[C1Description("Gets or sets whether open candles are transparent (true) or filled with the series symbol color (false).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FillTransparent
		{
			get { return _fillTransparent; }
			set
			{
				_fillTransparent = value;
				NotifyChanges();
			}
        }

        /// <summary>
        /// Gets or sets whether filled candles represent falling values (true) or rising values (false)
        /// </summary>
		[C1Description("Gets or sets whether filled candles represent falling values (true) or rising values (false)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool FillFalling
        {
            get { return _fillFalling; }
            set
            {
                _fillFalling = value;
                NotifyChanges();
            }
        }
		#endregion public properites

        #region state functions
        internal override bool IsDefault
        {
            get
            {
                return _open == true && _close == true && _fullWidth == false && _fillTransparent == true && _fillFalling == true;
            }
        }
        #endregion

        #region Serialization

        /// <summary>
        /// The TypeConverter object for the HiLoData class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				object o1 = CreateContextObject(obj, typeof(HiLoData));
				return base.ObjFromString(o1, str);
			}
		}
		#endregion 
	}
}
