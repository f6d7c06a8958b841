using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a series style for waterfall chart.
	/// </summary>
	public class WaterfallStyles
	{
		/// <summary>
		/// Each style is created on first read, so the getters never return null and edits made
		/// through them are kept.
		/// </summary>
		private SVGStyle _start;
		private SVGStyle _total;
		private SVGStyle _intermediateTotal;
		private SVGStyle _falling;
		private SVGStyle _rising;
		private SVGStyle _connectorLines;

		private SVGStyle _GetStart()
		{
			return _start ?? (_start = new SVGStyle());
		}

		/// <summary>
		/// Assigning null is allowed; the next read of Start then creates a new empty style.
		/// </summary>
		private void _SetStart(SVGStyle value)
		{
			_start = value;
		}

		private SVGStyle _GetTotal()
		{
			return _total ?? (_total = new SVGStyle());
		}

		/// <summary>
		/// Assigning null is allowed; the next read of Total then creates a new empty style.
		/// </summary>
		private void _SetTotal(SVGStyle value)
		{
			_total = value;
		}

		private SVGStyle _GetIntermediateTotal()
		{
			return _intermediateTotal ?? (_intermediateTotal = new SVGStyle());
		}

		/// <summary>
		/// Assigning null is allowed; the next read then creates a new empty style.
		/// </summary>
		private void _SetIntermediateTotal(SVGStyle value)
		{
			_intermediateTotal = value;
		}

		private SVGStyle _GetFalling()
		{
			return _falling ?? (_falling = new SVGStyle());
		}

		/// <summary>
		/// Assigning null is allowed; the next read of Falling then creates a new empty style.
		/// </summary>
		private void _SetFalling(SVGStyle value)
		{
			_falling = value;
		}

		private SVGStyle _GetRising()
		{
			return _rising ?? (_rising = new SVGStyle());
		}

		/// <summary>
		/// Assigning null is allowed; the next read of Rising then creates a new empty style.
		/// </summary>
		private void _SetRising(SVGStyle value)
		{
			_rising = value;
		}

		private SVGStyle _GetConnectorLines()
		{
			return _connectorLines ?? (_connectorLines = new SVGStyle());
		}

		/// <summary>
		/// Assigning null is allowed; the next read of ConnectorLines then creates a new empty
		/// style.
		/// </summary>
		private void _SetConnectorLines(SVGStyle value)
		{
			_connectorLines = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WaterfallStyles"/> class.
		/// </summary>
		public WaterfallStyles()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the starting point of waterfall series.
		/// </summary>
		[C1Description("WaterfallStyles_Start")]
		public SVGStyle Start
		{
			get
			{
				return _GetStart();
			}
			set
			{
				_SetStart(value);
			}
		}

		/// <summary>
		/// Gets or sets the total style of waterfall series.
		/// </summary>
		[C1Description("WaterfallStyles_Total")]
		public SVGStyle Total
		{
			get
			{
				return _GetTotal();
			}
			set
			{
				_SetTotal(value);
			}
		}

		/// <summary>
		/// Gets or sets the intermediate total style of waterfall series.
		/// </summary>
		[C1Description("WaterfallStyles_IntermediateTotal")]
		public SVGStyle IntermediateTotal
		{
			get
			{
				return _GetIntermediateTotal();
			}
			set
			{
				_SetIntermediateTotal(value);
			}
		}

		/// <summary>
		/// Gets or sets the falling droups style of waterfall series.
		/// </summary>
		[C1Description("WaterfallStyles_Falling")]
		public SVGStyle Falling
		{
			get
			{
				return _GetFalling();
			}
			set
			{
				_SetFalling(value);
			}
		}

		/// <summary>
		/// Gets or sets the rising droups style of waterfall series.
		/// </summary>
		[C1Description("WaterfallStyles_Rising")]
		public SVGStyle Rising
		{
			get
			{
				return _GetRising();
			}
			set
			{
				_SetRising(value);
			}
		}

		/// <summary>
		/// Gets or sets the connector lines style of waterfall series.
		/// </summary>
		[C1Description("WaterfallStyles_ConnectorLines")]
		public SVGStyle ConnectorLines
		{
			get
			{
				return _GetConnectorLines();
			}
			set
			{
				_SetConnectorLines(value);
			}
		}
	}
}
