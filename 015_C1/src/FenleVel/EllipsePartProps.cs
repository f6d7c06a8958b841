using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Holds  drawing info about ellipse part.
	/// </summary>
	/// <remarks>
	/// <para>
	/// In addition to the properties of <see cref="RectangleProps"/>,
	/// this class holds the StartAngle and SweepAngle properties.
	/// </para>
	/// </remarks>
	public class EllipsePartProps : RectangleProps
	{
		#region fields
		/// <summary>
		/// The defaults, start 0 and sweep 360, describe a full ellipse.
		/// </summary>
		[DefaultValue(0)]
		[XmlAttribute("StartAngle")]
		private float _startAngle;

		[DefaultValue(360)]
		[XmlAttribute("SweepAngle")]
		private float _sweepAngle = 360f;

		#endregion

		#region ** constructors
		public EllipsePartProps()
		{
		}
		#endregion

		#region overridss
		public override void AssignFrom(ShapeProps source)
		{
			// The base copies the rectangle properties. The angles are copied only when the source
			// is also an ellipse part; otherwise they keep their current values.
			base.AssignFrom(source);
			EllipsePartProps sourceEPP = source as EllipsePartProps;
			if (sourceEPP != null)
			{
				_startAngle = sourceEPP._startAngle;
				_sweepAngle = sourceEPP._sweepAngle;
			}
		}

		#endregion

		#region object model
		/// <summary>
		/// Starting angle of ellipse part.
		/// </summary>
		public float StartAngle
		{
			get { return _startAngle; }
			// No range is enforced, so any float is stored as given.
			set { _startAngle = value; }
		}

		/// <summary>
		/// Sweep angle of ellipse part.
		/// </summary>
		public float SweepAngle
		{
			get { return _sweepAngle; }
			set { _sweepAngle = value; }
		}
		#endregion
	}
}
