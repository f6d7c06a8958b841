using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a wrapper around native C1GaugeShape, for data storage and interaction with design-time UI.
	/// </summary>
	public class CommonShape : CommonItem
	{
		#region Fields

		/// <summary>
		/// The angle properties accept only values strictly between -90 and 90. Exactly -90 or 90
		/// is rejected without any error.
		/// </summary>
		double _startAngle;
		double _startRadius;
		/// <summary>
		/// The width fields start at 5.0, matching the DefaultValue attributes and the defaults
		/// that Load and Save use.
		/// </summary>
		double _startWidth = 5.0;
		double _endAngle;
		double _endRadius;
		double _endWidth = 5.0;
		double _startSwellAngle;
		double _startSwellLength;
		double _startSwellWidth;
		double _endSwellAngle;
		double _endSwellLength;
		double _endSwellWidth;

		bool _scaleStartRadius = true;
		bool _scaleEndRadius = true;

		#endregion

		#region Properties 

		/// <summary>
		/// Gets or sets a value indicating whether the value of the StartRadius property should be scaled.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Shape")]
		[C1Description("CommonShape.ScaleStartRadius", "Indicates whether the value of the StartRadius property should be scaled.")]
		public bool ScaleStartRadius
		{
			get { return _scaleStartRadius; }
			set { _scaleStartRadius = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the value of the EndRadius property should be scaled.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Shape")]
		[C1Description("CommonShape.ScaleEndRadius", "Indicates whether the value of the EndRadius property should be scaled.")]
		public bool ScaleEndRadius
		{
			get { return _scaleEndRadius; }
			set { _scaleEndRadius = value; }
		}

		/// <summary>
		/// Gets or sets the angle of the start cap.
		/// </summary>
		/// <remarks>
		/// Must be between -90 and 90.
		/// </remarks>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.StartAngle", "Specifies the angle of the start cap (between -90 and 90).")]
		public double StartAngle
		{
			get { return _startAngle; }
			set
			{
				// Values outside the range are ignored and the old value stays. NaN also fails
				// both comparisons, so it is ignored as well.
				if (_startAngle != value && value > -90 && value < 90)
				{
					_startAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets a radius of the start cap as a logical length.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.StartRadius", "Specifies the logical radius of the start cap.")]
		public double StartRadius
		{
			get { return _startRadius; }
			set
			{
				// NaN is rejected here, but any other value is accepted, including a negative one.
				if ((_startRadius != value) && (!double.IsNaN(value)))
				{
					_startRadius = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the start cap as a logical length.
		/// </summary>
		[DefaultValue(5.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.StartWidth", "Specifies the logical width of the start cap.")]
		public double StartWidth
		{
			get { return _startWidth; }
			set
			{
				// Negative widths are ignored. NaN also fails the >= test, so it is ignored too.
				if (_startWidth != value && value >= 0)
				{
					_startWidth = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle of the end cap.
		/// </summary>
		/// <remarks>
		/// Must be between -90 and 90.
		/// </remarks>
		[C1Description("CommonShape.EndAngle", "Specifies the angle of the end cap (between -90 and 90).")]
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		public double EndAngle
		{
			get { return _endAngle; }
			set
			{
				if (_endAngle != value && value > -90 && value < 90)
				{
					_endAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius of the end cap as a logical length.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.EndRadius", "Specifies the logical radius of the end cap.")]
		public double EndRadius
		{
			get { return _endRadius; }
			set
			{
				if ((_endRadius != value) && (!double.IsNaN(value)))
				{
					_endRadius = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the end cap as a logical length.
		/// </summary>
		[DefaultValue(5.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.EndWidth", "Specifies the logical width of the end cap.")]
		public double EndWidth
		{
			get { return _endWidth; }
			set
			{ 
				if (_endWidth!=value && value >= 0)
				{
					_endWidth = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle of the swell on the start cap.
		/// </summary>
		/// <remarks>
		/// Must be between -90 and 90.
		/// </remarks>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.StartSwellAngle", "Specifies the angle of the swell on the start cap (between -90 and 90).")]
		public double StartSwellAngle
		{
			get { return _startSwellAngle; }
			set
			{
				if (_startSwellAngle != value && value > -90 && value < 90)
				{
					_startSwellAngle = value;
					NotifyOwner();
				}
			}
		}		

		/// <summary>
		/// Gets or sets the angle of the swell on the end cap.
		/// </summary>
		/// <remarks>
		/// Must be between -90 and 90.
		/// </remarks>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.EndSwellAngle", "Specifies the angle of the swell on the end cap (between -90 and 90).")]
		public double EndSwellAngle
		{
			get { return _endSwellAngle; }
			set
			{
				if (_endSwellAngle != value && value > -90 && value < 90)
				{
					_endSwellAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of the swell on the start cap.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.StartSwellLength", "Specifies the logical length of the swell on the start cap.")]
		public double StartSwellLength
		{
			get { return _startSwellLength; }
			set
			{
				// Negative lengths and NaN are ignored and the previous value is kept. The same
				// rule applies to the other swell length and width setters.
				if (_startSwellLength != value && value >= 0)
				{
					_startSwellLength = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of the swell on the end cap.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.EndSwellLength", "Specifies the logical length of the swell on the end cap.")]
		public double EndSwellLength
		{
			get { return _endSwellLength; }
			set
			{
				if (_endSwellLength != value && value >= 0)
				{
					_endSwellLength = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the swell on the start cap as a logical length.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.StartSwellWidth", "Specifies the logical width of the swell on the start cap.")]
		public double StartSwellWidth
		{
			get { return _startSwellWidth; }
			set
			{
				if (_startSwellWidth != value && value >= 0)
				{
					_startSwellWidth = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the swell on the end cap as a logical length.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Shape")]
		[C1Description("CommonShape.EndSwellWidth", "Specifies the logical width of the swell on the end cap.")]
		public double EndSwellWidth
		{
			get { return _endSwellWidth; }
			set
			{
				if (_endSwellWidth != value && value >= 0)
				{
					_endSwellWidth = value;
					NotifyOwner();
				}
			}
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Each value goes through its property setter, so an out-of-range value in the XML leaves
		/// the current value in place instead of the default. For example, startAngle="90" keeps
		/// the existing angle.
		/// </summary>
		internal override void Load(XmlNode node)
		{
			Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
			ScaleStartRadius = GaugeXmlHelper.ReadBoolAttribute(node, "scaleStartRadius", true);
			ScaleEndRadius = GaugeXmlHelper.ReadBoolAttribute(node, "scaleEndRadius", true);
			StartAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "startAngle", 0d);
			StartRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "startRadius", 0d);
			StartWidth = GaugeXmlHelper.ReadDoubleAttribute(node, "startWidth", 5d);
			EndAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "endAngle", 0d);
			EndRadius = GaugeXmlHelper.ReadDoubleAttribute(node, "endRadius", 0d);
			EndWidth = GaugeXmlHelper.ReadDoubleAttribute(node, "endWidth", 5d);
			StartSwellAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "startSwellAngle", 0d);
			StartSwellLength = GaugeXmlHelper.ReadDoubleAttribute(node, "startSwellLength", 0d);
			StartSwellWidth = GaugeXmlHelper.ReadDoubleAttribute(node, "startSwellWidth", 0d);
			EndSwellAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "endSwellAngle", 0d);
			EndSwellLength = GaugeXmlHelper.ReadDoubleAttribute(node, "endSwellLength", 0d);
			EndSwellWidth = GaugeXmlHelper.ReadDoubleAttribute(node, "endSwellWidth", 0d);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonShape");

			GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
			GaugeXmlHelper.WriteBoolAttribute(writer, "scaleStartRadius", ScaleStartRadius, true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "scaleEndRadius", ScaleEndRadius, true);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startAngle", StartAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startRadius", StartRadius, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startWidth", StartWidth, 5d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endAngle", EndAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endRadius", EndRadius, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endWidth", EndWidth, 5d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startSwellAngle", StartSwellAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startSwellLength", StartSwellLength, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startSwellWidth", StartSwellWidth, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endSwellAngle", EndSwellAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endSwellLength", EndSwellLength, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endSwellWidth", EndSwellWidth, 0d);

			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonShape();
		}

		/// <summary>
		/// The fields are copied directly, without the range checks and without NotifyOwner calls.
		/// The caller must refresh the owner after the copy. Name is not copied.
		/// </summary>
		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonShape cs = (CommonShape)cbi;
			_scaleStartRadius = cs._scaleStartRadius;
			_scaleEndRadius = cs._scaleEndRadius;
			_startAngle = cs._startAngle;
			_startRadius = cs._startRadius;
			_startWidth = cs._startWidth;
			_endAngle = cs._endAngle;
			_endRadius = cs._endRadius;
			_endWidth = cs._endWidth;
			_startSwellAngle = cs._startSwellAngle;
			_startSwellLength = cs._startSwellLength;
			_startSwellWidth = cs._startSwellWidth;
			_endSwellAngle = cs._endSwellAngle;
			_endSwellLength = cs._endSwellLength;
			_endSwellWidth = cs._endSwellWidth;
		}

		#endregion
	}
}
