/*
 * Keeps the options of a radar chart owned by a Chart2DGroup: the start angle, whether that angle
 * is in degrees, whether the chart is filled, and whether gridlines are flat. Setters store a
 * changed value and raise OnPropertyChanged with its name, and skip unchanged values. IsDefault
 * compares every field with its constant, and AssignFrom copies the fields from another
 * ChartRadar. A static PropsTable maps each name to a writer and a reader.
 */
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a radar chart.
	/// </summary>
	public class ChartRadar : ChartObject
	{
		private const string c_Degrees = "Degrees";
		private const string c_Start = "Start";
		private const string c_Filled = "Filled";
		private const string c_FlatGridLines = "FlatGridLines";

		/// <summary>
		/// Since Degrees defaults to true, the default Start of 0 is read as 0 degrees.
		/// </summary>
		private const bool c_DefDegrees = true;
		private const double c_DefStart = 0;
		private const bool c_DefFilled = false;
		private const bool c_DefFlatGridLines = false;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private bool _degrees = c_DefDegrees;
		private double _start = c_DefStart;
		private bool _filled = c_DefFilled;
		private bool _flatGridLines = c_DefFlatGridLines;

		/// <summary>
		/// Assigned only in the constructor and exposed read-only through Group.
		/// </summary>
		private Chart2DGroup _group;

		internal ChartRadar(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		#region public properties

		/// <summary>
		/// Specifies whether the Start value is specified in degrees or radians.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRadar.Degrees", "Specifies whether the Start value is specified in degrees or radians.")]
		[DefaultValue(c_DefDegrees)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Degrees
		{
			get
			{
				return _degrees;
			}
			set
			{
				if (_degrees == value)
				{
					return;
				}
				// Only the flag changes; _start keeps its number. A Start of 90 read as 90 degrees
				// therefore becomes 90 radians when Degrees is set to false, with no conversion.
				_degrees = value;
				OnPropertyChanged(c_Degrees);
			}
		}

		/// <summary>
		/// The starting angle, measured counter-clockwise from the 12 o'clock position.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRadar.Start", "The starting angle, measured counter-clockwise from the 12 o'clock position.")]
		[DefaultValue(c_DefStart)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Start
		{
			get
			{
				return _start;
			}
			set
			{
				// This is exact equality on a double. Assigning 0.5 when the value is already 0.5
				// raises nothing, while any different value, however close, raises the
				// notification.
				if (_start == value)
				{
					return;
				}
				_start = value;
				OnPropertyChanged(c_Start);
			}
		}

		/// <summary>
		/// Specifies whether Radar charts should be filled.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRadar.Filled", "Specifies whether Radar charts should be filled.")]
		[DefaultValue(c_DefFilled)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Filled
		{
			get
			{
				return _filled;
			}
			set
			{
				if (_filled == value)
				{
					return;
				}
				_filled = value;
				OnPropertyChanged(c_Filled);
			}
		}

		/// <summary>
		/// Specifies whether Radar charts should use flat Y coordinate gridlines.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRadar.FlatGridLines", "Specifies whether Radar charts should use flat Y coordinate gridlines.")]
		[DefaultValue(c_DefFlatGridLines)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FlatGridLines
		{
			get
			{
				return _flatGridLines;
			}
			set
			{
				if (_flatGridLines == value)
				{
					return;
				}
				_flatGridLines = value;
				OnPropertyChanged(c_FlatGridLines);
			}
		}

		#endregion

		internal override bool IsDefault
		{
			get
			{
				// A nonzero Start, or any flag that differs from its constant, makes this false;
				// every field must match for the result to be true.
				return base.IsDefault
					&& _degrees == c_DefDegrees
					&& _start == c_DefStart
					&& _filled == c_DefFilled
					&& _flatGridLines == c_DefFlatGridLines;
			}
		}

		/// <summary>
		/// Copies the member values from an existing ChartRadar.
		/// </summary>
		/// <param name="source">The ChartRadar to copy member values from.</param>
		public override void AssignFrom(ChartObject source)
		{
			// A source that is not a ChartRadar gets only its base values copied; the four radar
			// fields stay as they were.
			base.AssignFrom(source);
			var m = source as ChartRadar;
			if (m == null)
			{
				return;
			}
			// Fields are assigned directly, so no change notifications fire during the copy.
			_degrees = m._degrees;
			_start = m._start;
			_filled = m._filled;
			_flatGridLines = m._flatGridLines;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region PropsTable

		private class PropsTable : C1PropsTable<ChartRadar>
		{
			public PropsTable()
				: base()
			{
				RegisterProp(c_Degrees,
					(w, o) => w.WriteBool(c_Degrees, o._degrees, c_DefDegrees),
					(r, o) => o._degrees = r.ReadBool());

				// Start is the only double among these options, so it uses WriteDouble and
				// ReadDouble, while the other three entries use the bool pair.
				RegisterProp(c_Start,
					(w, o) => w.WriteDouble(c_Start, o._start, c_DefStart),
					(r, o) => o._start = r.ReadDouble());

				RegisterProp(c_Filled,
					(w, o) => w.WriteBool(c_Filled, o._filled, c_DefFilled),
					(r, o) => o._filled = r.ReadBool());

				RegisterProp(c_FlatGridLines,
					(w, o) => w.WriteBool(c_FlatGridLines, o._flatGridLines, c_DefFlatGridLines),
					(r, o) => o._flatGridLines = r.ReadBool());
			}
		}

		#endregion
	}
}
