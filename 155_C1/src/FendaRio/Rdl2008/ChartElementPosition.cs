using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents the ChartElementPosition type as defined in ReportItems/Chart/ChartLegends/ChartLegend/Position and ReportItems/Chart/ChartTitles/ChartTitle/Position elements of RDL schema.
	/// Provides access to relative position of a chart element (title or legend). All the elements are percentages of the entire size of the chart.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartElementPosition : IScriptHostOwner
	{
		#region Constants

		/// <summary>
		/// Left and Top default to zero; Width and Height have no default and may stay null.
		/// </summary>
		private static readonly RdlFloat c_DefTop = RdlFloat.Zero;
		private static readonly RdlFloat c_DefLeft = RdlFloat.Zero;

		#endregion

		#region Fields

		[XmlElement("Width")]
		private RdlFloat _width;
		[XmlElement("Height")]
		private RdlFloat _height;

		[XmlElement("Left")]
		private RdlFloat _left = c_DefLeft;
		[XmlElement("Top")]
		private RdlFloat _top = c_DefTop;

		private ChartElementPositionHostBase _host;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartElementPosition"/> class.
		/// </summary>
		public ChartElementPosition()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartElementPosition"/> class using four relative coordinates.
		/// </summary>
		/// <param name="left">Left coordinate.</param>
		/// <param name="top">Top coordinate.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public ChartElementPosition(RdlFloat left, RdlFloat top, RdlFloat width, RdlFloat height)
		{
			_left = left == null ? c_DefLeft : left;
			_top = top == null ? c_DefTop :  top;
			// Width and Height keep null as given, which the getters read as "extend to the far
			// edge".
			_width = width;
			_height = height;
		}

		#region Element enablers

		// ReportItems/Chart/ChartLegends/ChartLegend/Position

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeTop()
		{
			// Only Top and Left have enablers here; Width and Height have none in this class.
			return _top != c_DefTop;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLeft()
		{
			return _left != c_DefLeft;
		}

		#endregion

		#region Getters

		// ReportItems/Chart/ChartLegends/ChartLegend/Position

		internal double GetLeft(IScriptContext context)
		{
			const int item = 0;
			return RdlReportScriptEngine.GetFloat(this, _left, context, _host, item, c_DefLeft);
		}

		internal double GetTop(IScriptContext context)
		{
			const int item = 1;
			return RdlReportScriptEngine.GetFloat(this, _top, context, _host, item, c_DefTop);
		}

		internal double GetWidth(IScriptContext context)
		{
			const int item = 2;
			double result;
			// When Width is unset or cannot be evaluated, the element fills the rest of the chart:
			// with Left 25, the width is 100 - 25 = 75 percent.
			if (_width == null || !RdlReportScriptEngine.GetFloat(this, _width, context, _host, item, out result))
				result = 100 - GetLeft(context);

			return result;
		}

		internal double GetHeight(IScriptContext context)
		{
			const int item = 3;
			double result;
			// Same fallback vertically: with Top 10 and no Height, the height is 90 percent.
			if (_height == null || !RdlReportScriptEngine.GetFloat(this, _height, context, _host, item, out result))
				result = 100 - GetTop(context);

			return result;
		}

		#endregion

		/// <summary>
		/// Mirrors src into dst: a null src clears dst, and a null dst gets a new instance first so
		/// the caller's reference is filled in.
		/// </summary>
		internal static void Assign(ChartElementPosition src, ref ChartElementPosition dst)
		{
			if (src != null)
			{
				if (dst == null)
					dst = new ChartElementPosition();
				dst.AssignFrom(src);
			}
			else
				dst = null;
		}

		/// <summary>
		/// Assigns settings inherited from <see cref="ChartElementPosition"/>.
		/// </summary>
		/// <param name="source">An instance of the <see cref="ChartElementPosition"/> class.</param>
		public void AssignFrom(ChartElementPosition source)
		{
			_top = source._top;
			_left = source._left;
			// Null Width and Height are copied as null, keeping the fallback to the remaining
			// size.
			_width = source._width;
			_height = source._height;
		}

		#region Public properties

		/// <summary>
		/// Represents the Top property as defined in ReportItems/Chart/ChartLegends/ChartLegend/Position/Top element of RDL schema.
		/// </summary>
		public RdlFloat Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value == null ? c_DefTop : value;
			}
		}

        /// <summary>
		/// Represents the Left property as defined in ReportItems/Chart/ChartLegends/ChartLegend/Position/Left element of RDL schema.
        /// </summary>
		public RdlFloat Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value == null ? c_DefLeft : value;
			}
		}

		/// <summary>
		/// Represents the Width property as defined in ReportItems/Chart/ChartLegends/ChartLegend/Position/Width element of RDL schema.
		/// </summary>
		public RdlFloat Width
		{
			get
			{
				return _width;
			}
			set
			{
				// Null is kept here rather than replaced by a default, because null selects the
				// computed remaining size.
				_width = value;
			}
		}

		/// <summary>
		/// Represents the Height property as defined in ReportItems/Chart/ChartLegends/ChartLegend/Position/Height element of RDL schema.
		/// </summary>
		public RdlFloat Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		#endregion

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartElementPositionHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartElementPositionHostBase)host;
		}

		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}
	}
}
