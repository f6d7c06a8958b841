using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents a ChartDataPointValues element in the RDL schema.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartDataPointValues : Scripting.IScriptHostOwner
	{
		/// <summary>
		/// Every value starts null, meaning not specified, and the Get methods then return the 0
		/// default.
		/// </summary>
		[XmlElement("X")]
		RdlObject _x;
		[XmlElement("Y")]
		RdlFloat _y;
		[XmlElement("Size")]
		RdlFloat _size;
		[XmlElement("High")]
		RdlFloat _high;
		[XmlElement("Low")]
		RdlFloat _low;
		[XmlElement("Start")]
		RdlFloat _start;
		[XmlElement("End")]
		RdlFloat _end;
		[XmlElement("Mean")]
		RdlFloat _mean;
		[XmlElement("Median")]
		RdlFloat _median;
		/// <summary>
		/// Stays null until the script engine calls SetHost; the Get methods hand it to the engine
		/// as it is.
		/// </summary>
		Scripting.ChartDataPointValuesHostBase _host;

		/// <summary>
		/// Initializes a new <see cref="ChartDataPointValues">ChartDataPointValues</see> instance.
		/// </summary>
		public ChartDataPointValues()
		{
		}

		/// <summary>
		/// True as soon as any one value is set, so the element is written even when only X or only
		/// Median is present; with all nine null it is omitted.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return _x != null
				|| _y != null
				|| _size != null
				|| _high != null
				|| _low != null
				|| _start != null
				|| _end != null
				|| _mean != null
				|| _median != null;
		}

		#region ** script helper

		/// <summary>
		/// X goes through GetDateTimeOrDouble, unlike the other values, so an X expression may
		/// yield a date as well as a number; Y through Median are read as floats.
		/// </summary>
		internal double GetX(Scripting.IScriptContext context)
		{
			// An unset value or one that evaluates to nothing falls back to 0, so a missing value
			// and a real zero cannot be told apart from the result.
			return RdlReportScriptEngine.GetDateTimeOrDouble(this, _x, context, _host, ChartDataPointValuesHostBase.c_X, 0);
		}
		internal double GetY(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _y, context, _host, ChartDataPointValuesHostBase.c_Y, 0);
		}
		internal double GetSize(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _size, context, _host, ChartDataPointValuesHostBase.c_Size, 0);
		}
		internal double GetHigh(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _high, context, _host, ChartDataPointValuesHostBase.c_High, 0);
		}
		internal double GetLow(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _low, context, _host, ChartDataPointValuesHostBase.c_Low, 0);
		}
		internal double GetStart(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _start, context, _host, ChartDataPointValuesHostBase.c_Start, 0);
		}
		internal double GetEnd(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _end, context, _host, ChartDataPointValuesHostBase.c_End, 0);
		}
		internal double GetMean(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _mean, context, _host, ChartDataPointValuesHostBase.c_Mean, 0);
		}
		internal double GetMedian(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this, _median, context, _host, ChartDataPointValuesHostBase.c_Median, 0);
		}
		#endregion

		#region **copy

		/// <summary>
		/// Copies the contents of another <see cref="ChartDataPointValues"/> object into this one.
		/// </summary>
		/// <param name="source">The <see cref="ChartDataPointValues"/> object from which to copy content.</param>
		public void AssignFrom(ChartDataPointValues source)
		{
			// Copies references, not clones, so this instance and the source share the same value
			// objects after the call.
			_x = source._x;
			_y = source._y;
			_size = source._size;
			_high = source._high;
			_low = source._low;
			_start = source._start;
			_end = source._end;
			_mean = source._mean;
			_median = source._median;
		}
		#endregion

		#region object model

		/// <summary>
		/// The X value for data points.
		/// </summary>
		public RdlObject X { get { return _x; } set { _x = value; } }
		/// <summary>
		/// The Y value for data points.
		/// </summary>
		public RdlFloat Y { get { return _y; } set { _y = value; } }
		/// <summary>
		/// The size for bubble charts.
		/// </summary>
		public RdlFloat Size { get { return _size; } set { _size = value; } }
		/// <summary>
		/// The high value for stock/candle-stick charts.
		/// </summary>
		public RdlFloat High { get { return _high; } set { _high = value; } }
		/// <summary>
		/// The low value for stock/candle-stick charts.
		/// </summary>
		public RdlFloat Low { get { return _low; } set { _low = value; } }
		/// <summary>
		/// The start value for stock/candle-stick charts.
		/// </summary>
		public RdlFloat Start { get { return _start; } set { _start = value; } }
		/// <summary>
		/// The end value for stock/candle-stick charts.
		/// </summary>
		public RdlFloat End { get { return _end; } set { _end = value; } }
		/// <summary>
		/// The mean value for some charts.
		/// </summary>
		public RdlFloat Mean { get { return _mean; } set { _mean = value; } }
		/// <summary>
		/// The median value for some charts.
		/// </summary>
		public RdlFloat Median { get { return _median; } set { _median = value; } }
		#endregion

		#region ** IScriptHostOwner

		Type Scripting.IScriptHostOwner.HostType
		{
			get { return typeof(Scripting.ChartDataPointValuesHostBase); }
		}
		void Scripting.IScriptHostOwner.SetHost(Scripting.ExpressionHostBase host)
		{
			// The cast throws if the script engine passes a host of any type other than the one
			// HostType reports.
			_host = (Scripting.ChartDataPointValuesHostBase)host;
		}

		/// <summary>
		/// Returns null rather than an empty list: a ChartDataPointValues owns no nested script
		/// host owners.
		/// </summary>
		IEnumerable<Scripting.IScriptHostOwner> Scripting.IScriptHostOwner.GetChildren()
		{
			return null;
		}
		#endregion
	}
}
