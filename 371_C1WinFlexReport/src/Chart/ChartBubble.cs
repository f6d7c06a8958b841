using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a bubble chart.
	/// </summary>
	public class ChartBubble : ChartObject
	{
		/// <summary>
		/// These strings are the saved keys and the change-notification names, and MinimumSize uses
		/// the same constant for both, so changing its text breaks loading of values already saved.
		/// </summary>
		private const string c_EncodingMethod = "EncodingMethod";
		private const string c_MaximumSize = "MaximumSize";
		private const string c_MinimumSizze = "MinimumSize";

		/// <summary>
		/// These defaults must stay in step with the DefaultValue attributes, IsDefault and the
		/// writer default arguments; for example, a MaximumSize of 20 is never written out.
		/// </summary>
		private const ChartBubbleMethod c_DefEncodingMethod = ChartBubbleMethod.Diameter;
		private const float c_DefMaximumSize = 20;
		private const float c_DefMinimumSize = 5;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private ChartBubbleMethod _encodingMethod = c_DefEncodingMethod;
		private Chart2DGroup _group;
		private float _maximumSize = c_DefMaximumSize;
		private float _minimumSize = c_DefMinimumSize;

		internal ChartBubble(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		#region public properties

		/// <summary>
		/// Method used for calculating bubble size in a bubble chart.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartBubble.EncodingMethod", "Method used for calculating bubble size in a bubble chart.")]
		[DefaultValue(c_DefEncodingMethod)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartBubbleMethod EncodingMethod
		{
			get
			{
				return _encodingMethod;
			}
			set
			{
				if (_encodingMethod == value)
				{
					return;
				}
				_encodingMethod = value;
				OnPropertyChanged(c_EncodingMethod);
			}
		}

		/// <summary>
		/// The maximum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartBubble.MaximumSize", "The maximum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.")]
		[DefaultValue(c_DefMaximumSize)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float MaximumSize
		{
			get
			{
				return _maximumSize;
			}
			set
			{
				// The float comparison is exact, so any bit-level difference in the value raises a
				// change notification.
				if (_maximumSize == value)
				{
					return;
				}
				_maximumSize = value;
				OnPropertyChanged(c_MaximumSize);
			}
		}

		/// <summary>
		/// The minimum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartBubble.MinimumSize", "The minimum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.")]
		[DefaultValue(c_DefMinimumSize)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float MinimumSize
		{
			get
			{
				return _minimumSize;
			}
			set
			{
				// No check ties MinimumSize to MaximumSize, so a minimum larger than the maximum
				// is accepted here as it stands.
				if (_minimumSize == value)
				{
					return;
				}
				_minimumSize = value;
				OnPropertyChanged(c_MinimumSizze);
			}
		}

		#endregion

		/// <summary>
		/// This is true only when the base state and all three bubble fields are at their defaults;
		/// any new field has to be included here.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _encodingMethod == c_DefEncodingMethod
					&& _maximumSize == c_DefMaximumSize
					&& _minimumSize == c_DefMinimumSize;
			}
		}

		/// <summary>
		/// Copies the member values from an existing ChartBubble.
		/// </summary>
		/// <param name="source">The ChartBubble to copy member values from.</param>
		public override void AssignFrom(ChartObject source)
		{
			// When the source is not a ChartBubble, only the base state is copied and the bubble
			// fields are left unchanged.
			base.AssignFrom(source);
			var m = source as ChartBubble;
			if (m == null)
			{
				return;
			}
			// The fields are assigned directly, so copying raises no change notifications.
			_encodingMethod = m._encodingMethod;
			_maximumSize = m._maximumSize;
			_minimumSize = m._minimumSize;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region PropsTable

		private class PropsTable : C1PropsTable<ChartBubble>
		{
			public PropsTable()
				: base()
			{
				// The enum is written only when it differs from Diameter, and on reading, the
				// saved key must match the constant for the value to be restored.
				RegisterProp(c_EncodingMethod,
					(w, o) => w.WriteEnum(c_EncodingMethod, o._encodingMethod, c_DefEncodingMethod),
					(r, o) => o._encodingMethod = r.ReadEnum<ChartBubbleMethod>());

				RegisterProp(c_MaximumSize,
					(w, o) => w.WriteFloat(c_MaximumSize, o._maximumSize, c_DefMaximumSize),
					(r, o) => o._maximumSize = r.ReadFloat());

				RegisterProp(c_MinimumSizze,
					(w, o) => w.WriteFloat(c_MinimumSizze, o._minimumSize, c_DefMinimumSize),
					(r, o) => o._minimumSize = r.ReadFloat());
			}
		}

		#endregion
	}
}
