using System.ComponentModel;
#if !AVOID_DESIGN_STUFF
using C1.Win.Localization;
#endif
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Represents gantt chart related settings.
  /// </summary>
	public class ChartGantt: ChartObject
	{
		private const string 
			c_AxisLabelsSource	= "AxisLabelsSource",
			c_ShowSymbols		= "ShowSymbols",
			c_Width				= "Width";

		private static readonly ChartAxisLabelsSource 
			c_DefAxisLabelsSource = ChartAxisLabelsSource.XValues;
		private const bool 
			c_DefShowSymbols = false;
		private const int 
			c_DefWidth = 50;


		private ChartAxisLabelsSource	_axisLabelsSource	= ChartAxisLabelsSource.XValues;
		private bool					_showSymbols		= false;
		private int						_width				= 50;
		private Chart2DGroup			_group = null;

		internal ChartGantt(Chart2DGroup group)
		{
			_group = group;
		}

		#region Public members
		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		/// <summary>
		/// Specifies the source of x-axis labels for a Gantt chart.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartGantt.AxisLabelsSource", "The source of x-axis labels for a Gantt chart.")]
		[DefaultValue(ChartAxisLabelsSource.XValues)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartAxisLabelsSource AxisLabelsSource
		{
			get { return _axisLabelsSource; }
			set
			{
				if (_axisLabelsSource == value)
					return;
				_axisLabelsSource = value;
				OnPropertyChanged(c_AxisLabelsSource);
			}
		}

		/// <summary>
		/// Specifies whether symbols are shown in a Gantt chart.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartGantt.ShowSymbols", "Specifies whether symbols are shown in a Gantt chart.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowSymbols
		{
			get { return _showSymbols; }
			set
			{
				if (_showSymbols == value)
					return;
				_showSymbols = value;
				OnPropertyChanged(c_ShowSymbols);
			}
		}

		/// <summary>
		/// Specifies the percentage that each bar in a Gantt chart occupies.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartGantt.Width", "The percentage that each bar occupies.")]
		[DefaultValue(50)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (_width == value)
					return;
				_width = value;
				OnPropertyChanged(c_Width);
			}
		}
		#endregion

		#region Implementation
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _axisLabelsSource == ChartAxisLabelsSource.XValues
					&& _showSymbols == false
					&& _width == c_DefWidth;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartGantt g = source as ChartGantt;
			if (g == null)
				return;

			_axisLabelsSource = g._axisLabelsSource;
			_showSymbols = g._showSymbols;
			_width = g._width;
		}
		#endregion

		#region Serialization
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartGantt>
		{
			public PropsTable()
			{
				RegisterProp(
					c_AxisLabelsSource,
					(w, o) => { w.WriteEnum(c_AxisLabelsSource, o._axisLabelsSource, c_DefAxisLabelsSource); },
					(r, o) => { o._axisLabelsSource = r.ReadEnum<ChartAxisLabelsSource>(); }
				);

				RegisterProp(
					c_ShowSymbols,
					(w, o) => { w.WriteBool(c_ShowSymbols, o._showSymbols, c_DefShowSymbols); },
					(r, o) => { o._showSymbols = r.ReadBool(); }
				);

				RegisterProp(
					c_Width,
					(w, o) => { w.WriteInt(c_Width, o._width, c_DefWidth); },
					(r, o) => { o._width = r.ReadInt(); }
				);
			}
		}
		#endregion
	}
}
