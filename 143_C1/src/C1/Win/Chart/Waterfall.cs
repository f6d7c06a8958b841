using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DorviRo;

namespace C1.Win.Chart
{
	/// <summary>
	/// Waterfall
	/// </summary>
	public class Waterfall : Series, DorviRo.IWaterfall
	{
		/// <summary>
		/// Every style change below repaints the series. The styles are created once and are never
		/// replaced, so the handlers stay attached.
		/// </summary>
		private bool _connectorLines;
		private bool _relativeData;
		private bool _showIntermediateTotal;
		private bool _showTotal;
		private double? _start;
		private IList<string> _intermediateTotalLabels ;
		private IList<int> _intermediateTotalPositions;
		private string _startLabel = "Start";
		private string _totalLabel = "Total";

		private ChartStyle _startStyle;
		private ChartStyle _totalStyle;
		private ChartStyle _risingStyle;
		private ChartStyle _fallingStyle;
		private ChartStyle _intermediateTotalStyle;
		private ChartStyle _connectorLineStyle;

		private DorviRo.WaterfallHelper _helper;
		/// <summary>
		/// Initializes a new instance of the <see cref="Waterfall"/> class.
		/// </summary>
		public Waterfall()
		{
			_helper = new DorviRo.WaterfallHelper(this);

			_startStyle = new ChartStyle();
			_startStyle.PropertyChanged += (s, e) =>
			{
				this.Invalidate();
			};

			_totalStyle = new ChartStyle();
			_totalStyle.PropertyChanged += (s, e) =>
				{
					this.Invalidate();
				};

			_risingStyle = new ChartStyle();
			_risingStyle.PropertyChanged += (s, e) =>
			{
				this.Invalidate();
			};

			_fallingStyle = new ChartStyle();
			_fallingStyle.PropertyChanged += (s, e) =>
			{
				this.Invalidate();
			};

			_intermediateTotalStyle = new ChartStyle();
			_intermediateTotalStyle.PropertyChanged += (s, e) =>
				{
					this.Invalidate();
				};

			_connectorLineStyle = new ChartStyle();
			_connectorLineStyle.PropertyChanged += (s, e) =>
				{
					this.Invalidate();
				};
		}

		/// <summary>
		/// Gets or sets the connect line is shown in every waterfall item, if true. The connector lines are not rendered if RelativeData is true.
		/// </summary>
		public bool ConnectorLines
		{
			get
			{
				return _connectorLines;
			}
			set
			{
				if (_connectorLines != value)
				{
					_connectorLines = value;

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets an array of strings that contains the label for the intermediate totals.
		/// </summary>
		public IList<string> IntermediateTotalLabels
		{
			get { return _intermediateTotalLabels; }
			set
			{
				if (_intermediateTotalLabels != value)
				{
					_intermediateTotalLabels = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets an array of int that contains the XValues for the intermediate totals.
		/// </summary>
		public IList<int> IntermediateTotalPositions
		{
			get
			{
				return _intermediateTotalPositions;
			}
			set
			{
				if ( _intermediateTotalPositions != value)
				{
					 _intermediateTotalPositions = value;
					 Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates whether the bar length is proportionate to the actual value, if true.
		/// </summary>
		public bool RelativeData
		{
			get { return _relativeData; }
			set
			{
				if (_relativeData != value)
				{
					_relativeData = value;

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates whether to use intermediate total column.
		/// </summary>
		public bool ShowIntermediateTotal
		{
			get
			{
				return _showIntermediateTotal;
			}
			set
			{
				if (_showIntermediateTotal != value)
				{
					_showIntermediateTotal = value;

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates whether to use a column shown the total.
		/// </summary>
		public bool ShowTotal
		{
			get
			{
				return _showTotal;
			}
			set
			{
				if (_showTotal != value)
				{
					_showTotal = value;

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the initial value (Y value of the ﬁrst bar).
		/// </summary>
		public double? Start
		{
			get { return _start; }
			set
			{
				if (_start != value)
				{
					_start = value;

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the label for the initial value.
		/// </summary>
		public string StartLabel
		{
			get
			{
				return _startLabel;
			}
			set
			{
				if (_startLabel != value)
				{
					_startLabel = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the label for the total value.
		/// </summary>
		public string TotalLabel
		{
			get
			{
				return _totalLabel;
			}
			set
			{
				if (_totalLabel != value)
				{
					_totalLabel = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="ChartStyle"/> used to draw the start value.
		/// </summary>
		public ChartStyle StartStyle
		{
			get { return _startStyle; }
		}

		/// <summary>
		/// Gets the rendering style of the total value column.
		/// </summary>
		public ChartStyle TotalStyle
		{
			get
			{
				return _totalStyle;
			}
		}

		/// <summary>
		/// Gets the rendering style of the rising rectangle.
		/// </summary>
		public ChartStyle RisingStyle
		{
			get { return _risingStyle; }
		}

		/// <summary>
		/// Gets the rendering style of the falling rectangle.
		/// </summary>
		public ChartStyle FallingStyle
		{
			get { return _fallingStyle; }
		}

		/// <summary>
		/// Gets the rendering style of the total value of a point
		/// </summary>
		public ChartStyle IntermediateTotalStyle
		{
			get
			{
				return _intermediateTotalStyle;
			}
		}

		/// <summary>
		/// Gets the style used to draw the connection line.
		/// </summary>
		public ChartStyle ConnectorLineStyle
		{
			get { return _connectorLineStyle; }
		}

		/// <inheritdoc />
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override double[] GetValues(int dim)
		{
			// Raw values go through the helper, which turns them into the running-total bars the
			// series actually plots.
			var values = base.GetValues(dim);

			return _helper.GetValues(values, dim);
		}

		#region ISeries
		ChartType? DorviRo.ISeries.ChartType
		{
			get
			{
				return DorviRo.ChartType.Column;
			}
			// The chart type is always Column, and assignments are ignored.
			set
			{
				//Skip. 
			}
		}

		int DorviRo.ISeries.GetLegendItemLength()
		{
			return _helper.GetLegendItemsCount();
		}

		string DorviRo.ISeries.GetLegendItemName(int index)
		{
			return _helper.GetLegendItemName(index);
		}

		_Style DorviRo.ISeries.GetLegendItemStyle(int index)
		{
			return _helper.GetLegendStyles(index);
		}
		#endregion

		#region IWaterfall

		void DorviRo.IWaterfall.UpdateXItems(List<object> items)
		{
			_helper.UpdateXItems(items);
		}

		double[] DorviRo.IWaterfall.GetYValues()
		{
			return _helper.GetYValues();
		}

		bool DorviRo.IWaterfall.IsIntermediateTotal(int index)
		{
			return _helper.IsIntermediateTotal(index);
		}
		#endregion

		#region IStyleProvider
		protected override _Style GetStyle(string name = null)
		{
			// A named style is used only when it has a fill or stroke set. Otherwise null is
			// returned so the default look applies. The names must match the keys passed to
			// SetStyle.
			if (name == "Start")
			{
				if (!this.IsCustomStyle(this.StartStyle))
					return null;
				return this.StartStyle.ToStyle();
			}
			else if (name == "Total")
			{
				if (!this.IsCustomStyle(this.TotalStyle))
					return null;
				return this.TotalStyle.ToStyle();
			}
			else if (name == "IntermediateTotal")
			{
				if (!this.IsCustomStyle(this.IntermediateTotalStyle))
					return null;
				return this.IntermediateTotalStyle.ToStyle();
			}
			else if (name == "Rising")
			{
				if (!this.IsCustomStyle(this.RisingStyle))
					return null;
				return this.RisingStyle.ToStyle();
			}
			else if (name == "Falling")
			{
				if (!this.IsCustomStyle(this.FallingStyle))
					return null;
				return this.FallingStyle.ToStyle();
			}
			else if (name == "ConnectorLine")
			{
				if (!this.IsCustomStyle(this.ConnectorLineStyle))
					return null;
				return this.ConnectorLineStyle.ToStyle();
			}

			return base.GetStyle(name);
		}

		private bool IsCustomStyle(ChartStyle style)
		{
			return style != null && (style.Fill != null || style.Stroke != null);
		}

		protected override void SetStyle(_Style style, string name)
		{
			if (name == "Start")
			{
				this.StartStyle.FromStyle(style);
				return;
			}
			else if (name == "Total")
			{
				this.TotalStyle.FromStyle(style);
				return;
			}
			else if (name == "IntermediateTotal")
			{
				this.IntermediateTotalStyle.FromStyle(style);
				return;
			}
			else if (name == "Rising")
			{
				this.RisingStyle.FromStyle(style);
				return;
			}
			else if (name == "Falling")
			{
				this.FallingStyle.FromStyle(style);
				return;
			}
			else if (name == "ConnectorLine")
			{
				this.ConnectorLineStyle.FromStyle(style);
				return;
			}

			base.SetStyle(style, name);
		}
		#endregion

		object IWaterfall.IntermediateTotalLabels
		{
			get
			{
				return _intermediateTotalLabels;
			}
			// This setter skips Invalidate. A value that is not an IList<string> is stored as
			// null.
			set
			{
				_intermediateTotalLabels = value as IList<string>;
			}
		}
	}
}
