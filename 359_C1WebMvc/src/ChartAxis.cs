using System;
using System.ComponentModel;

using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Localization;


namespace C1.Web.Mvc
{
	/// <summary>
	/// Specifies an axis on a <see cref="FlexChartCore{T}"/> object.
	/// </summary>
	/// <typeparam name="T">The type of the wrapped object.</typeparam>
	public class ChartAxis<T> : IItemsSourceContainer<T>
	{
		#region Fields

		/// <summary>
		/// Held only once read or assigned; the getter creates it lazily and only when an owner
		/// chart exists.
		/// </summary>
		IItemsSource<T> _itemsSource;
		/// <summary>
		/// The owner supplies the HTML helper for any data source created for this axis; null on an
		/// axis built with the public constructor.
		/// </summary>
		internal FlexChartCore<T> _owner;
		/// <summary>
		/// Stays null until LogBase is set; IsDefault treats any value here as a non-default axis.
		/// </summary>
		internal double? _logBase;

		/// <summary>
		/// Reuses an existing source of the requested type, or creates one through the owner's
		/// helper (null helper when there is no owner).
		/// </summary>
		internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<T>
		{
			return BaseCollectionViewService<T>.GetDataSource<TDataSource>(this, _owner == null ? null : _owner.Helper);
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Creates new instance of <b>ChartAxis</b> class.
		/// </summary>
		public ChartAxis()
		{
			// Labels and LabelPadding must be set here because the DefaultValue attributes on them
			// do not assign anything.
			this.Initialize();
			this.AxisLine = true;
		}

		/// <summary>
		/// The owner chart uses this constructor for its X and Y axes; the orientation chosen here
		/// decides which values count as defaults when serializing.
		/// </summary>
		internal ChartAxis(FlexChartCore<T> owner, bool isX)
			: this()
		{
			this._owner = owner;
			this._isHorizontal = isX;

			// These settings must stay in step with IsDefault and the _ShouldSerialize helpers,
			// which take these values as each orientation's defaults.
			if (isX)
			{
				this.Position = Chart.Position.Bottom;
				this.MajorTickMarks = AxisTickMark.Outside;
			}
			else
			{
				this.AxisLine = false;
				this.Position = Chart.Position.Left;
				this.MajorGrid = true;
			}
		}

		/// <summary>
		/// Defaults to horizontal, so an axis from the public constructor is judged against the
		/// X-axis defaults.
		/// </summary>
		internal bool _isHorizontal = true;

		#endregion

		#region Helper
		/// <summary>
		/// Sends Position only when it differs from the orientation's default: Bottom for X, Left
		/// for Y.
		/// </summary>
		bool _ShouldSerializePosition()
		{
			return (this._isHorizontal && this.Position != Chart.Position.Bottom) ||
				(!this._isHorizontal && this.Position != Chart.Position.Left);
		}

		/// <summary>
		/// The defaults are opposite: an X axis shows its line and a Y axis hides it, so only the
		/// opposite value is sent.
		/// </summary>
		bool _ShouldSerializeAxisLine()
		{
			return (this._isHorizontal && !this.AxisLine) ||
				(!this._isHorizontal && this.AxisLine);
		}

		/// <summary>
		/// Y axes show major grid lines by default and X axes do not; only a departure from that is
		/// sent.
		/// </summary>
		bool _ShouldSerializeMajorGrid()
		{
			return (this._isHorizontal && this.MajorGrid) ||
				(!this._isHorizontal && !this.MajorGrid);
		}

		/// <summary>
		/// Default tick marks are Outside for X and None for Y.
		/// </summary>
		bool _ShouldSerializeMajorTickMarks()
		{
			return (this._isHorizontal && this.MajorTickMarks != AxisTickMark.Outside) ||
				(!this._isHorizontal && this.MajorTickMarks != AxisTickMark.None);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Without an owner there is no helper to build a service, so the assigned value (null until
		/// one is assigned) is returned and nothing is created.
		/// </summary>
		IItemsSource<T> _GetItemsSource()
		{
			if (this._owner == null) return this._itemsSource;
			// Creates the service once and caches it, so later reads return the same instance.
			return this._itemsSource ?? (this._itemsSource = new CollectionViewService<T>(this._owner.Helper, null));
		}

		void _SetItemsSource(IItemsSource<T> value)
		{
			this._itemsSource = value;
		}

		/// <summary>
		/// An empty created source is not sent; it needs a read URL or a source collection to count
		/// as set.
		/// </summary>
		bool _ShouldSerializeItemsSource()
		{
			return this.ItemsSource != null &&
				(!string.IsNullOrEmpty(this.ItemsSource.ReadActionUrl) || this.ItemsSource.SourceCollection != null);
		}

		double? _GetLogBase()
		{
			return this._logBase;
		}

		/// <summary>
		/// A log base must be positive and not 1, since log(1) is 0 and would make
		/// Math.log(v)/Math.log(1) divide by zero. Null passes and clears the log scale.
		/// </summary>
		void _SetLogBase(double? value)
		{
			if (value <= 0 || value == 1)
			{
				throw new ArgumentOutOfRangeException("value", Resources.ChartAxisInvalidLogBase);
			}
			this._logBase = value;
		}

        /// <summary>
        /// True only when every setting matches the defaults for the given orientation; the chart
        /// sends an axis only when this is false.
        /// </summary>
        internal bool IsDefault(bool isHorizontal)
        {
			if (isHorizontal)
			{
				if (Position == Position.Bottom && MajorGrid == false && MinorGrid == false && MajorTickMarks == AxisTickMark.Outside && AxisLine == true)
				{
						// Joining the strings lets one IsNullOrEmpty call check that all six are
						// null or empty; C# treats null as empty when concatenating.
						if (MinorTickMarks == 0 && Min == null && Max == null && Reversed == false && MajorUnit == 0 &&
							MinorUnit == 0 && string.IsNullOrEmpty(this.Name + this.Title + this.Format + this.ItemFormatter +
							this.OnClientRangeChanged + this.Binding) && this.Labels == true)
						{
							if (this.LabelAngle == null && this.Origin == null && OverlappingLabels == 0 && _logBase == null &&
								this.PlotAreaIndex == null && !_ShouldSerializeItemsSource() && this.LabelPadding == 2 && string.IsNullOrEmpty(this.LabelAlign))
							{
								return true;
							}
						}
					}
			}
			else
			{
				// Y-axis defaults: Left, major grid on, no major ticks (0), no axis line; the rest
				// repeats the X-axis checks.
				if (Position == Position.Left && MajorGrid == true && MinorGrid == false && MajorTickMarks == 0 && AxisLine == false)
				{
					if (MinorTickMarks == 0 && Min == null && Max == null && Reversed == false && MajorUnit == 0 &&
						MinorUnit == 0 && string.IsNullOrEmpty(this.Name + this.Title + this.Format + this.ItemFormatter +
						this.OnClientRangeChanged + this.Binding) && this.Labels == true)
					{
						if (this.LabelAngle == null && this.Origin == null && OverlappingLabels == 0 && _logBase == null &&
							this.PlotAreaIndex == null && !_ShouldSerializeItemsSource() && this.LabelPadding == 2 && string.IsNullOrEmpty(this.LabelAlign))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

		#region initialize
		/// <summary>
		/// Sets the values that match the DefaultValue attributes on Labels and LabelPadding.
		/// </summary>
		void Initialize()
		{
			this.Labels = true;
			this.LabelPadding = 2;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the axis minimum.
		/// </summary>
		public object Min
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the axis maximum.
		/// </summary>
		public object Max
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value indicates whether to reverse axis or not.
		/// </summary>
		public bool Reversed
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets where to draw the axis and tick marks.
		/// <para>For an x-axis this value may be <see cref="Position.Bottom"/> (default), <see cref="Position.Top"/>, <see cref="Position.None"/>.</para>
		/// <para>For a y-axis this value may be <see cref="Position.Left"/> (default), <see cref="Position.Right"/>, <see cref="Position.None"/>.</para>
		/// </summary>
		public C1.Web.Mvc.Chart.Position Position
		{
			get;
			set;
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePosition()
		{
			return _ShouldSerializePosition();
		}

		/// <summary>
		/// Gets or sets the space between each major tick. <para><b>Specify 0 for auto.</b></para>
		/// </summary>
		public double MajorUnit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the space between each minor tick. <para><b>Specify 0 for auto.</b></para>
		/// </summary>
		public double MinorUnit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the unique name of the axis.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the title of the axis.
		/// </summary>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the format pattern of axis labels.
		/// </summary>
		/// <remarks>
		/// See <a href="http://msdn.microsoft.com/library/8kb3ddd4.aspx">
		/// Formatting Types</a> on MSDN for more information about format pattern.
		/// </remarks>
		public string Format
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value indicates whether the major grid lines should be shown.
		/// </summary>
		public bool MajorGrid
		{
			get;
			set;
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMajorGrid()
		{
			return _ShouldSerializeMajorGrid();
		}

		/// <summary>
		/// Gets or sets the value indicates how the axis tick marks are displayed.
		/// </summary>
		public AxisTickMark MajorTickMarks
		{
			get;
			set;
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMajorTickMarks()
		{
			return _ShouldSerializeMajorTickMarks();
		}

		/// <summary>
		/// Gets or sets the value indicates whether the minor grid lines should be shown.
		/// </summary>
		public bool MinorGrid
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value indicates how the axis minor tick marks are displayed.
		/// </summary>
		public AxisTickMark MinorTickMarks
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value indicates whether to show the axis line.
		/// </summary>
		public bool AxisLine
		{
			get;
			set;
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisLine()
		{
			return _ShouldSerializeAxisLine();
		}

		/// <summary>
		/// Gets or sets the value indicates whether the labels should be shown.
		/// </summary>
		[DefaultValue(true)]
		public bool Labels
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the angle, in degrees, to rotate tick labels. Can take values between -90 and 90.
		/// Value is set to 0 if no angle is specified.
		/// </summary>
		public int? LabelAngle
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value indicates where axis lines cross the other axis.
		/// </summary>
		public double? Origin
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value that indicates the axis overlapping labels hiding strategy.
		/// </summary>
		public AxisOverlappingLabels OverlappingLabels
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the function to customize or localize axis labels. Similar to the ItemFormatter property on <see cref="FlexChart{T}" />.
		/// <para>Ex.<code >@(Html.C1().FlexChart&lt;SalesData&gt;()</code></para>
		/// <code>
		/// .Bind(Model)
		/// .AxisX(axis =&gt; axis.ItemFormatter("axisFormaterFunction"))
		/// .Series(s =&gt; s.Add(new Chart.ChartSeries&lt;SalesData&gt;() {Binding = "Sales", Name = "Sales"}))
		/// .Series(s =&gt; s.Add(new Chart.ChartSeries&lt;SalesData&gt;() {Binding = "Expenses", Name = "Expenses"})))
		/// </code>
		/// </summary>
		[JsonConverter(typeof(FunctionConverter))]
		public string ItemFormatter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the client event handler called after the range is changed.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments: function onRangeChanged(sender, z){ }
		/// </summary>
		public string OnClientRangeChanged
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the <see cref="IItemsSource{T}" /> that contains the data.
		/// </summary>
		[JsonConverter(typeof(ServiceConverter))]
		public IItemsSource<T> ItemsSource
		{
			get
			{
				return this._GetItemsSource();
			}
			set
			{
				this._SetItemsSource(value);
			}
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsSource()
		{
			return this._ShouldSerializeItemsSource();
		}


		/// <summary>
		/// Gets or sets a prefix of IItemsSource properyties on the client.
		/// </summary>
		public string Binding
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the base of the logarithm to use with log scale values.
		/// <para>Specify nil to choose Math.log(value) / Math.log(logBase) over Math.log10(value).</para>
		/// </summary>
		public double? LogBase
		{
			// Reads return the stored value directly; only the setter checks the range.
			get { return this._GetLogBase(); }
			set { this._SetLogBase(value); }
		}

		/// <summary>
		/// Gets or sets the alignment of the axis labels. Values are the same as <see cref="FlexChart{T}.LabelAlign"/>.
		/// </summary>
		public string LabelAlign
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the index of the PlotArea object this axis is associated with.
		/// </summary>
		[Json("_plotAreaIndex")]
		public int? PlotAreaIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the distance in pixels between axis labels and axis.
		/// </summary>
		[DefaultValue(2)]
		public int LabelPadding
		{
			get;
			set;
		}

		#endregion
	}
}
