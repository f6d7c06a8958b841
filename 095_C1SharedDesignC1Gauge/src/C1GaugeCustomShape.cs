/*
 * Holds the geometry of a custom gauge shape (full widths, corner angles, corner radii and an
 * optional swell step at each of its two ends), reads and writes it as XML, and turns it into a
 * GDI+ GraphicsPath. Property setters validate input, switch the owner into custom-shape mode
 * through EnsureCustomShape and ask the owner to redraw, while the ShouldSerialize/Reset pairs
 * serve the designer. LoadPredefinedShape and the MaxWidth setter rewrite the fields as a whole
 * while keeping the overall width. CreatePath uses either these values or a named shared shape
 * rescaled to this shape's width, computes each rounded corner, and traces the outline
 * symmetrically about x = 0.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
	internal class C1GaugeCustomShape
	{
		/// <summary>
		/// Owner that is switched into custom-shape mode, asked to redraw, and queried for the
		/// gauge, the container and the flip flag. It is null after the parameterless constructor,
		/// and EnsureCustomShape and Redraw then do nothing.
		/// </summary>
		private ICustomShapeOwner _owner;

		/// <summary>
		/// Start and end geometry. Widths are full widths (CreatePath halves them per side) and
		/// default to 5. Angles are in degrees, and the setters keep them strictly between -90 and
		/// 90.
		/// </summary>
		private double _startAngle;
		private double _startRadius;
		private double _startWidth = 5;

		private double _endAngle;
		private double _endRadius;
		private double _endWidth = 5;

		/// <summary>
		/// Swell values describe a step at each end. The width is added on each side of the half
		/// width, the length runs along the axis and the angle slants the step. A zero width means
		/// there is no swell.
		/// </summary>
		private double _startSwellAngle;
		private double _startSwellLength;
		private double _startSwellWidth;

		private double _endSwellAngle;
		private double _endSwellLength;
		private double _endSwellWidth;

		/// <summary>
		/// Empty means the shape's own values are drawn; otherwise CreatePath looks up a shared
		/// shape by this name.
		/// </summary>
		private string _commonShapeName = string.Empty;
		/// <summary>
		/// When true, ScaleDimensions and CustomShapeData.Scale scale the matching radius along
		/// with the widths.
		/// </summary>
		private bool _scaleStartRadius = true;
		private bool _scaleEndRadius = true;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeCustomShape()
		{
		}

		internal C1GaugeCustomShape(ICustomShapeOwner owner)
		{
			_owner = owner;
		}

		#region Persistence

		/// <summary>
		/// Reads every value through its property setter. The first assignment runs
		/// EnsureCustomShape, which may reset all fields before anything is stored, so no loaded
		/// value is wiped. Out-of-range values, such as an angle of 90, are dropped and the
		/// previous value stays. Each accepted change triggers a redraw.
		/// </summary>
		internal void Load(XmlNode node)
		{
			CommonShapeName = XmlUtil.Read(node, "commonShapeName", string.Empty);
			ScaleStartRadius = XmlUtil.Read(node, "scaleStartRadius", true);
			ScaleEndRadius = XmlUtil.Read(node, "scaleEndRadius", true);

			StartAngle = XmlUtil.Read(node, "startAngle", 0.0);
			StartRadius = XmlUtil.Read(node, "startRadius", 0.0);
			StartWidth = XmlUtil.Read(node, "startWidth", 5.0);

			EndAngle = XmlUtil.Read(node, "endAngle", 0.0);
			EndRadius = XmlUtil.Read(node, "endRadius", 0.0);
			EndWidth = XmlUtil.Read(node, "endWidth", 5.0);

			StartSwellAngle = XmlUtil.Read(node, "startSwellAngle", 0.0);
			StartSwellLength = XmlUtil.Read(node, "startSwellLength", 0.0);
			StartSwellWidth = XmlUtil.Read(node, "startSwellWidth", 0.0);

			EndSwellAngle = XmlUtil.Read(node, "endSwellAngle", 0.0);
			EndSwellLength = XmlUtil.Read(node, "endSwellLength", 0.0);
			EndSwellWidth = XmlUtil.Read(node, "endSwellWidth", 0.0);
		}

		/// <summary>
		/// Writes one element holding all values. Each value is passed with the same default that
		/// Load falls back to, so both lists and their defaults must stay in step.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			XmlUtil.Write(writer, "commonShapeName", CommonShapeName, string.Empty);
			XmlUtil.Write(writer, "scaleStartRadius", ScaleStartRadius, true);
			XmlUtil.Write(writer, "scaleEndRadius", ScaleEndRadius, true);

			XmlUtil.Write(writer, "startAngle", StartAngle, 0.0);
			XmlUtil.Write(writer, "startRadius", StartRadius, 0.0);
			XmlUtil.Write(writer, "startWidth", StartWidth, 5.0);

			XmlUtil.Write(writer, "endAngle", EndAngle, 0.0);
			XmlUtil.Write(writer, "endRadius", EndRadius, 0.0);
			XmlUtil.Write(writer, "endWidth", EndWidth, 5.0);

			XmlUtil.Write(writer, "startSwellAngle", StartSwellAngle, 0.0);
			XmlUtil.Write(writer, "startSwellLength", StartSwellLength, 0.0);
			XmlUtil.Write(writer, "startSwellWidth", StartSwellWidth, 0.0);

			XmlUtil.Write(writer, "endSwellAngle", EndSwellAngle, 0.0);
			XmlUtil.Write(writer, "endSwellLength", EndSwellLength, 0.0);
			XmlUtil.Write(writer, "endSwellWidth", EndSwellWidth, 0.0);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies raw fields and bypasses the setters, so no range checks, no EnsureCustomShape and
		/// no redraw happen here; the owner is not copied.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeCustomShape cs)
		{
			_commonShapeName = cs._commonShapeName;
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

		#endregion Persistence
 		
		#region Private utilities

		/// <summary>
		/// Larger of the two full widths. Setting it rescales the whole shape: with widths 4 and 2,
		/// setting 8 gives k = 2, so the widths become 8 and 4, and swell lengths, swell widths and
		/// (per the Scale flags) radii double. Negative values are ignored. If the old or new
		/// maximum is 0 no ratio exists, so both widths take the new value. Unlike the other
		/// setters it does not call EnsureCustomShape.
		/// </summary>
		internal double MaxWidth
		{
			get
			{
				return Math.Max(_startWidth, _endWidth);
			}

			set
			{
				double maxWidth = MaxWidth;
				
				if (maxWidth != value && value >= 0)
				{
					if (maxWidth == 0 || value == 0)
					{
						_startWidth = value;
						_endWidth = value;
					}
					else
						ScaleDimensions(value / maxWidth);

					Redraw();
				}
			}
		}

		[Browsable(false), DefaultValue("")]
		public string CommonShapeName
		{
			get
			{
				return _commonShapeName;
			}

			set
			{
				EnsureCustomShape();

				// Null is stored as empty, so CreatePath can test Length directly.
				if (value == null)
					value = string.Empty;

				if (_commonShapeName != value)
				{
					_commonShapeName = value;
					Redraw();
				}
			}
		}

		public bool ScaleStartRadius
		{
			get
			{
				return _scaleStartRadius;
			}

			set
			{
				// No redraw here, because the flag only affects later rescaling and not the
				// current outline.
				EnsureCustomShape();

				_scaleStartRadius = value;
			}
		}

		/// <summary>
		/// Designer serialization hook paired with ResetScaleStartRadius. It returns true only for
		/// an owner in custom-shape mode whose value differs from the default, true.
		/// </summary>
		protected bool ShouldSerializeScaleStartRadius()
		{
			return _owner.IsCustomShape && !ScaleStartRadius;
		}

		protected void ResetScaleStartRadius()
		{
			ScaleStartRadius = true;
		}

		public bool ScaleEndRadius
		{
			get
			{
				return _scaleEndRadius;
			}

			set
			{
				EnsureCustomShape();

				_scaleEndRadius = value;
			}
		}

		protected bool ShouldSerializeScaleEndRadius()
		{
			return _owner.IsCustomShape && !ScaleEndRadius;
		}

		protected void ResetScaleEndRadius()
		{
			ScaleEndRadius = true;
		}

		public double StartAngle
		{
			get
			{
				return _startAngle;
			}

			set
			{
				EnsureCustomShape();

				// Angles of ±90 or beyond are silently rejected, since CreatePath takes their
				// tangent. An unchanged value skips the redraw.
				if (_startAngle != value && value > -90 && value < 90)
				{
					_startAngle = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeStartAngle()
		{
			return _owner.IsCustomShape && StartAngle != 0;
		}

		protected void ResetStartAngle()
		{
			StartAngle = 0;
		}

		public double StartRadius
		{
			get
			{
				return _startRadius;
			}

			set
			{
				EnsureCustomShape();

				// Negative radii are accepted. With a zero angle, CreatePath treats a negative
				// radius at least as large as the half width as a circular cap across the whole
				// end.
				if (_startRadius != value && !double.IsNaN(value))
				{
					_startRadius = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeStartRadius()
		{
			return _owner.IsCustomShape && StartRadius != 0;
		}

		protected void ResetStartRadius()
		{
			StartRadius = 0;
		}

		public double StartWidth
		{
			get
			{
				return _startWidth;
			}

			set
			{
				EnsureCustomShape();

				// Widths only need to be non-negative. A zero width collapses that end to a point,
				// and CreatePath then drops its radius.
				if (_startWidth != value && value >= 0)
				{
					_startWidth = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeStartWidth()
		{
			// The default of 5 matches the field initializer, ResetShape and the XML default.
			return _owner.IsCustomShape && StartWidth != 5;
		}

		protected void ResetStartWidth()
		{
			StartWidth = 5;
		}

		public double EndAngle
		{
			get
			{
				return _endAngle;
			}

			set
			{
				EnsureCustomShape();

				if (_endAngle != value && value > -90 && value < 90)
				{
					_endAngle = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeEndAngle()
		{
			return _owner.IsCustomShape && EndAngle != 0;
		}

		protected void ResetEndAngle()
		{
			EndAngle = 0;
		}

		public double EndRadius
		{
			get
			{
				return _endRadius;
			}

			set
			{
				EnsureCustomShape();

				if (_endRadius != value && !double.IsNaN(value))
				{
					_endRadius = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeEndRadius()
		{
			return _owner.IsCustomShape && EndRadius != 0;
		}

		protected void ResetEndRadius()
		{
			EndRadius = 0;
		}

		public double EndWidth
		{
			get
			{
				return _endWidth;
			}

			set
			{
				EnsureCustomShape();

				if (_endWidth != value && value >= 0)
				{
					_endWidth = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeEndWidth()
		{
			return _owner.IsCustomShape && EndWidth != 5;
		}

		protected void ResetEndWidth()
		{
			EndWidth = 5;
		}

		public double StartSwellAngle
		{
			get
			{
				return _startSwellAngle;
			}

			set
			{
				EnsureCustomShape();

				// Same open range of -90 to 90 as the corner angles, for the same tangent reason.
				if (_startSwellAngle != value && value > -90 && value < 90)
				{
					_startSwellAngle = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeStartSwellAngle()
		{
			return _owner.IsCustomShape && StartSwellAngle != 0;
		}

		protected void ResetStartSwellAngle()
		{
			StartSwellAngle = 0;
		}

		public double EndSwellAngle
		{
			get
			{
				return _endSwellAngle;
			}

			set
			{
				EnsureCustomShape();

				if (_endSwellAngle != value && value > -90 && value < 90)
				{
					_endSwellAngle = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeEndSwellAngle()
		{
			return _owner.IsCustomShape && EndSwellAngle != 0;
		}

		protected void ResetEndSwellAngle()
		{
			EndSwellAngle = 0;
		}

		public double StartSwellLength
		{
			get
			{
				return _startSwellLength;
			}

			set
			{
				EnsureCustomShape();

				// Swell lengths only need to be non-negative. CreatePath later caps them to the
				// length that is left.
				if (_startSwellLength != value && value >= 0)
				{
					_startSwellLength = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeStartSwellLength()
		{
			return _owner.IsCustomShape && StartSwellLength != 0;
		}

		protected void ResetStartSwellLength()
		{
			StartSwellLength = 0;
		}

		public double EndSwellLength
		{
			get
			{
				return _endSwellLength;
			}

			set
			{
				EnsureCustomShape();

				if (_endSwellLength != value && value >= 0)
				{
					_endSwellLength = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeEndSwellLength()
		{
			return _owner.IsCustomShape && EndSwellLength != 0;
		}

		protected void ResetEndSwellLength()
		{
			EndSwellLength = 0;
		}

		public double StartSwellWidth
		{
			get
			{
				return _startSwellWidth;
			}

			set
			{
				EnsureCustomShape();

				if (_startSwellWidth != value && value >= 0)
				{
					_startSwellWidth = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeStartSwellWidth()
		{
			return _owner.IsCustomShape && StartSwellWidth != 0;
		}

		protected void ResetStartSwellWidth()
		{
			StartSwellWidth = 0;
		}

		public double EndSwellWidth
		{
			get
			{
				return _endSwellWidth;
			}

			set
			{
				EnsureCustomShape();

				if (_endSwellWidth != value && value >= 0)
				{
					_endSwellWidth = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeEndSwellWidth()
		{
			return _owner.IsCustomShape && EndSwellWidth != 0;
		}

		protected void ResetEndSwellWidth()
		{
			EndSwellWidth = 0;
		}

		internal IGaugeElementOwner OwnerInner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Called at the top of every setter except MaxWidth. The first change made while the owner
		/// is not in custom-shape mode turns that mode on and calls ResetShape, before the caller
		/// stores its value.
		/// </summary>
		internal void EnsureCustomShape()
		{
			if (_owner != null && !_owner.IsCustomShape)
			{
				_owner.IsCustomShape = true;
				ResetShape();
			}
		}

		private void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		/// <summary>
		/// Restores every field to its default only while there is no container or the container is
		/// initializing. Once a container exists and is not initializing, the current values are
		/// kept, so custom mode starts from the existing geometry.
		/// </summary>
		internal void ResetShape()
		{
			GaugeContainer container = _owner.GaugeContainer;

			if (container == null || container.Initializing)
			{
				_scaleStartRadius = true;
				_scaleEndRadius = true;
				_startAngle = 0;
				_startRadius = 0;
				_startWidth = 5;
				_endAngle = 0;
				_endRadius = 0;
				_endWidth = 5;
				_startSwellAngle = 0;
				_startSwellLength = 0;
				_startSwellWidth = 0;
				_endSwellAngle = 0;
				_endSwellLength = 0;
				_endSwellWidth = 0;
				_commonShapeName = string.Empty;
			}
		}

		/// <summary>
		/// Replaces the geometry with a preset but keeps the current overall width. The old
		/// MaxWidth is captured, all fields are zeroed, the preset sets its values, and the result
		/// is scaled back. Example: an old maximum of 10 with Arrow1 (widths 4, end swell width 2)
		/// gives k = 2.5, so the widths become 10 and the swell width 5, with angles unchanged.
		/// With an old maximum of 0 the preset sizes stay. This method neither redraws nor calls
		/// EnsureCustomShape.
		/// </summary>
		internal void LoadPredefinedShape(C1GaugePointerShape pointerShape)
		{
			double maxWidth = MaxWidth;

			_startAngle = 0;
			_startRadius = 0;
			_startWidth = 0;

			_endAngle = 0;
			_endRadius = 0;
			_endWidth = 0;

			_commonShapeName = string.Empty;
			_scaleStartRadius = true;
			_scaleEndRadius = true;

			_startSwellAngle = 0;
			_startSwellLength = 0;
			_startSwellWidth = 0;

			_endSwellAngle = 0;
			_endSwellLength = 0;
			_endSwellWidth = 0;

			// Preset widths are full widths. A preset that sets only the start width tapers to a
			// point at the end.
			switch (pointerShape)
			{
				case C1GaugePointerShape.Arrow1:
					_startWidth = 4;
					_endAngle = 70;
					_endWidth = 4;
					_endSwellWidth = 2;
					break;

				case C1GaugePointerShape.Arrow2:
					_startWidth = 4;
					_endAngle = 70;
					_endRadius = 4;
					_endWidth = 4;
					_endSwellAngle = -45;
					_endSwellWidth = 2;
					break;

				case C1GaugePointerShape.Arrow3:
					_startAngle = -55;
					_startSwellAngle = -60;
					_startSwellLength = 10;
					_startSwellWidth = 3;
					_startWidth = 4;

					_endAngle = 70;
					_endSwellAngle = 60;
					_endSwellLength = 5;
					_endSwellWidth = 3;
					_endWidth = 4;
					break;
				
				case C1GaugePointerShape.Rectangle:
					_startWidth = 6;
					_endWidth = 6;
					break;
				
				case C1GaugePointerShape.Round:
					_startRadius = 3;
					_startWidth = 6;
					_endRadius = 3;
					_endWidth = 6;
					break;

				case C1GaugePointerShape.Thumb:
					_startRadius = 2;
					_startWidth = 9;
					_endAngle = 60;
					_endWidth = 9;
					break;

				case C1GaugePointerShape.Triangle:
					_startWidth = 12;
					break;
			}

			if (maxWidth > 0 && maxWidth != MaxWidth)
				ScaleDimensions(maxWidth / MaxWidth);
		}

		/// <summary>
		/// Same procedure for mark shapes, with their own smaller set of presets.
		/// </summary>
		internal void LoadPredefinedShape(C1GaugeMarkShape pointerShape)
		{
			double maxWidth = MaxWidth;

			_startAngle = 0;
			_startRadius = 0;
			_startWidth = 0;

			_endAngle = 0;
			_endRadius = 0;
			_endWidth = 0;

			_commonShapeName = string.Empty;
			_scaleStartRadius = true;
			_scaleEndRadius = true;

			_startSwellAngle = 0;
			_startSwellLength = 0;
			_startSwellWidth = 0;

			_endSwellAngle = 0;
			_endSwellLength = 0;
			_endSwellWidth = 0;

			switch (pointerShape)
			{
				case C1GaugeMarkShape.Rectangle:
					_startWidth = 5;
					_endWidth = 5;
					break;

				case C1GaugeMarkShape.Round:
					_startRadius = 2.5;
					_startWidth = 5;
					_endRadius = 2.5;
					_endWidth = 5;
					break;

				case C1GaugeMarkShape.Triangle:
					_startWidth = 5;
					break;
			}

			if (maxWidth > 0 && maxWidth != MaxWidth)
				ScaleDimensions(maxWidth / MaxWidth);
		}

		/// <summary>
		/// Multiplies every length-like value by k and leaves angles untouched; radii follow the
		/// Scale flags. Rounding to 12 decimals trims floating-point residue left by ratios, so
		/// results still compare equal to round defaults such as 5.
		/// </summary>
		private void ScaleDimensions(double k)
		{
			const int digits = 12;

			_startWidth = Math.Round(_startWidth * k, digits);
			_startSwellLength = Math.Round(_startSwellLength * k, digits);
			_startSwellWidth = Math.Round(_startSwellWidth * k, digits);
			
			if (ScaleStartRadius)
				_startRadius = Math.Round(_startRadius * k, digits);

			_endWidth = Math.Round(_endWidth * k, digits);
			_endSwellLength = Math.Round(_endSwellLength * k, digits);
			_endSwellWidth = Math.Round(_endSwellWidth * k, digits);
			
			if (ScaleEndRadius)
				_endRadius = Math.Round(_endRadius * k, digits);
		}

		/// <summary>
		/// Builds the outline along the negative y axis. The start edge lies at y = -offset, the
		/// end edge at y = -offset - length, and the shape is symmetric about x = 0. k scales
		/// stored units into path units, and rect receives the bounding box. End corners are
		/// computed on the left and start corners on the right, then mirrored as the path is
		/// traced.
		/// </summary>
		internal GraphicsPath CreatePath(RectangleD rect, double offset, double length, double k)
		{
			CommonShape commonShape = null;
			string commonShapeName = CommonShapeName;
			CustomShapeData data;

			// A named shape is looked up first in the owning gauge, then in the container. A name
			// found in neither falls back to this shape's own values.
			if (commonShapeName.Length > 0)
			{
				C1GaugeBase gauge = _owner.Gauge;

				if (gauge != null)
					commonShape = gauge.CommonShapes[commonShapeName];

				if (commonShape == null)
					commonShape = _owner.GaugeContainer.CommonShapes[commonShapeName];
			}

			data = new CustomShapeData();

			if (commonShape != null)
			{
				data.StartWidth = commonShape.StartWidth;
				data.EndWidth = commonShape.EndWidth;

				data.StartAngle = commonShape.StartAngle;
				data.EndAngle = commonShape.EndAngle;

				data.StartRadius = commonShape.StartRadius;
				data.EndRadius = commonShape.EndRadius;

				data.StartSwellAngle = commonShape.StartSwellAngle;
				data.EndSwellAngle = commonShape.EndSwellAngle;

				data.StartSwellWidth = commonShape.StartSwellWidth;
				data.EndSwellWidth = commonShape.EndSwellWidth;

				data.StartSwellLength = commonShape.StartSwellLength;
				data.EndSwellLength = commonShape.EndSwellLength;

				// Rescales the shared shape so that its larger width equals this shape's MaxWidth,
				// letting one shared outline be drawn at several sizes.
				data.Scale(MaxWidth, commonShape);
			}
			else
			{
				data.StartWidth = StartWidth;
				data.EndWidth = EndWidth;

				data.StartAngle = StartAngle;
				data.EndAngle = EndAngle;

				data.StartRadius = StartRadius;
				data.EndRadius = EndRadius;

				data.StartSwellAngle = StartSwellAngle;
				data.EndSwellAngle = EndSwellAngle;

				data.StartSwellWidth = StartSwellWidth;
				data.EndSwellWidth = EndSwellWidth;

				data.StartSwellLength = StartSwellLength;
				data.EndSwellLength = EndSwellLength;
			}
			
			// Widths are halved into distances from the axis to one side. Swell widths are not
			// halved and are added on top below, so startWidth becomes the outer half width.
			// Example: StartWidth 4, StartSwellWidth 1 and k = 2 give 4 + 2 = 6.
			double startWidth = data.StartWidth * k * 0.5;
			double endWidth = data.EndWidth * k * 0.5;

			double startAngle = data.StartAngle * (Math.PI / 180);
			double endAngle = data.EndAngle * (Math.PI / 180);

			double startRadius = data.StartRadius * k;
			double endRadius = data.EndRadius * k;

			double startSwellAngle = data.StartSwellAngle * (Math.PI / 180);
			double endSwellAngle = data.EndSwellAngle * (Math.PI / 180);

			double startSwellWidth = data.StartSwellWidth * k;
			double endSwellWidth = data.EndSwellWidth * k;

			double startSwellLength = data.StartSwellLength * k;
			double endSwellLength = data.EndSwellLength * k;

			startWidth += startSwellWidth;
			endWidth += endSwellWidth;

			// Flipping swaps every start value with its end value, reversing the shape along its
			// length.
			if (_owner.FlipShape)
			{
				GaugeUtil.Swap(ref startWidth, ref endWidth);
				GaugeUtil.Swap(ref startAngle, ref endAngle);
				GaugeUtil.Swap(ref startRadius, ref endRadius);
				GaugeUtil.Swap(ref startSwellAngle, ref endSwellAngle);
				GaugeUtil.Swap(ref startSwellWidth, ref endSwellWidth);
				GaugeUtil.Swap(ref startSwellLength, ref endSwellLength);
			}

			// A swell can be at most the whole outer half width.
			if (endSwellWidth > endWidth)
				endSwellWidth = endWidth;

			if (startSwellWidth > startWidth)
				startSwellWidth = startWidth;

			if (endSwellWidth == 0)
				endSwellLength = 0;
			else if (endSwellLength == 0 && endSwellAngle >= endAngle)
			{
				// Skip contracting swell because "swell length" grows infinitely or equals to 0 at bigger angle
				endWidth -= endSwellWidth;
				endSwellWidth = 0;
				endSwellAngle = 0;
			}

			if (startSwellWidth == 0)
				startSwellLength = 0;
			else if (startSwellLength == 0 && startSwellAngle >= startAngle)
			{
				// Skip contracting swell because "swell length" grows infinitely or equals to 0 at bigger angle
				startWidth -= startSwellWidth;
				startSwellWidth = 0;
				startSwellAngle = 0;
			}

			// An end of zero width is a point, so there is no corner left to round.
			if (endWidth == 0)
				endRadius = 0;

			if (startWidth == 0)
				startRadius = 0;

			// startX is the larger half width and is used for the bounding box.
			double startX = startWidth < endWidth ? endWidth : startWidth;
			double startY = -length - offset;
			double endY = -offset;

			// startPoint and endPoint are the left corners of the start and end edges. bottomPoint
			// and topPoint are where those edges meet the axis, and they keep their positions when
			// the corners move below.
			var startPoint = new PointD(-startWidth, endY);
			var endPoint = new PointD(-endWidth, startY);

			var bottomPoint = new PointD(0, endPoint.Y);
			var topPoint = new PointD(0, startPoint.Y);

			// --- Correct points and length for straight angle elements:
			if (endAngle == 0 && endRadius < 0 && -endRadius >= endWidth)
			{
				// Circular cap: d is the sagitta of a chord of half width w on radius r, r -
				// sqrt(r² - w²). For r = 5 and w = 3, d = 5 - 4 = 1, so the length grows by 1 and
				// the end corner moves outward by 1.
				double d = -endRadius - Math.Sqrt(endRadius * endRadius - endWidth * endWidth);
				length += d;
				endPoint.Y -= d;
				startY -= d;
			}
			else if (endAngle < 0)
			{
				// A negative angle moves the corner outward by |tan(angle)·w| while the axis point
				// stays, which slants the edge. For -45° and w = 2 the length grows by 2.
				double d = Math.Abs(Math.Tan(endAngle) * endWidth);
				length += d;
				endPoint.Y -= d;
				startY -= d;
			}

			if (startAngle == 0 && startRadius < 0 && -startRadius >= startWidth)
			{
				// Same two corrections for the start edge, moving its corner toward positive y.
				double d = -startRadius - Math.Sqrt(startRadius * startRadius - startWidth * startWidth);
				length += d;
				startPoint.Y += d;
				endY += d;
			}
			else if (startAngle < 0)
			{
				double d = Math.Abs(Math.Tan(startAngle) * startWidth);
				length += d;
				startPoint.Y += d;
				endY += d;
			}

			// A positive swell angle adds the step's axial extent, tan(angle) × swell width, to
			// the available length.
			if (endSwellAngle > 0 && endSwellWidth > 0)
				length += Math.Tan(endSwellAngle) * endSwellWidth;

			if (startSwellAngle > 0 && startSwellWidth > 0)
				length += Math.Tan(startSwellAngle) * startSwellWidth;

			// The bounding box is taken here, after the outward corrections and before positive
			// angles pull the corners inward.
			rect.X = -startX;
			rect.Width = startX + startX;
			rect.Y = startY;
			rect.Height = endY - startY;
			
			// A positive angle moves the corner inward by w·tan(angle), capped at the remaining
			// length. When capped, the angle is recomputed so the edge still ends at the corner.
			// Example: w = 4 at 70° needs about 11; with length 8 the move is capped at 8 and the
			// angle becomes atan(2), about 63.4°.
			if (endAngle > 0)
			{
				double d = endWidth * Math.Tan(endAngle);
				if (d > length)
				{
					d = length;
					endAngle = Math.Atan(d / endWidth);
				}
				length -= d;
				endPoint.Y += d;
			}

			if (startAngle > 0)
			{
				double d = startWidth * Math.Tan(startAngle);
				if (d > length)
				{
					d = length;
					startAngle = Math.Atan(d / startWidth);
				}
				length -= d;
				startPoint.Y -= d;
			}

			// Negative swell angles also use up length, with the same cap and angle recomputation.
			if (endSwellAngle < 0 && endSwellWidth > 0)
			{
				double d = -endSwellWidth * Math.Tan(endSwellAngle);
				if (d > length)
				{
					d = length;
					endSwellAngle = -Math.Atan(d / endSwellWidth);
				}
				length -= d;
			}

			if (startSwellAngle < 0 && startSwellWidth > 0)
			{
				double d = -startSwellWidth * Math.Tan(startSwellAngle);
				if (d > length)
				{
					d = length;
					startSwellAngle = -Math.Atan(d / startSwellWidth);
				}
				length -= d;
			}

			// The end swell gets its length first, and the start swell gets only what is left
			// after it.
			if (endSwellLength > length)
				endSwellLength = length;

			length -= endSwellLength;

			if (startSwellLength > length)
				startSwellLength = length;

			// Working copies of each corner. e1/s1 are the outer corners, later moved to a fillet
			// tangent point on the side. e2/s2 become the tangent point on the edge. e3/s3 lie on
			// the outer side at the swell length from the corner. e4/s4 are where the swell step
			// meets the unswelled width.
			var e1 = new PointD(endPoint.X, endPoint.Y);
			var e2 = new PointD(endPoint.X, endPoint.Y);
			var e3 = new PointD(endPoint.X, endPoint.Y);
			var e4 = new PointD(endPoint.X, endPoint.Y);

			var s1 = new PointD(startPoint.X, startPoint.Y);
			var s2 = new PointD(startPoint.X, startPoint.Y);
			var s3 = new PointD(startPoint.X, startPoint.Y);
			var s4 = new PointD(startPoint.X, startPoint.Y);

			if (endSwellWidth > 0)
			{
				e3.Y += endSwellLength;
				e4.X += endSwellWidth;
				e4.Y = e3.Y - endSwellWidth * Math.Tan(endSwellAngle);
			}

			if (startSwellWidth > 0)
			{
				s3.Y -= startSwellLength;
				s4.X += startSwellWidth;
				s4.Y = s3.Y + startSwellWidth * Math.Tan(startSwellAngle);
			}

			// -- Calculate the side angle at the bottom end:
			double endSideAngle;

			// endSideAngle is the direction, in radians, of the side arriving at the end corner.
			// With no swell it runs from the start side (π/2 when both half widths match). With a
			// zero swell length it follows the swell step. Otherwise it runs straight along the
			// axis.
			if (endSwellWidth == 0)
			{
				length = endPoint.DistanceFrom(s4);

				endSideAngle = (Math.PI / 2) - Math.Asin((endPoint.X - s4.X) / length);
			}
			else if (endSwellLength == 0)
			{
				length = e3.DistanceFrom(e4);
				endSideAngle = endSwellAngle + Math.PI;
			}
			else
			{
				length = endSwellLength;
				endSideAngle = Math.PI / 2;
			}

			bool endCorrected = false;

			var endRadiusCenter = new PointD();
			// angle is the turn between that side and the end edge; the cases below choose how the
			// corner is rounded.
			double angle = Math.Abs(endSideAngle - endAngle);

			// I. -- Simplest case: radius makes circle
			if (endRadius < 0 && -endRadius >= endWidth && endAngle == 0)
			{
				// The radius is made positive and the half sweep is asin(w/r) in degrees. The arc
				// spans twice that and is centred on the axis, so it replaces the whole end edge.
				endRadius = -endRadius;
				endSideAngle = Math.Asin(endWidth / endRadius) * (180 / Math.PI);
				endAngle = endSideAngle * -2;
				endSideAngle = endSideAngle + 90;

				endRadiusCenter.X = 0;
				endRadiusCenter.Y = endPoint.Y - Math.Sqrt(endRadius * endRadius - endWidth * endWidth);

				endCorrected = true;
			}
			else if (length < 1e-11 || angle == 0 || angle >= Math.PI)
				endRadius = 0;
			else if (endRadius > 0)
			{
				// Fillet geometry: an arc of radius r tangent to two lines meeting at a turn θ
				// touches each line at r·tan(θ/2) from the corner, and angle is reused to hold
				// that tangent length. For θ = 90° and r = 3 it is 3. maxRadius is the room along
				// the end edge up to the axis.
				double d = Math.Tan(angle * 0.5);
				double maxRadius = bottomPoint.DistanceFrom(endPoint);

				angle = d * endRadius;
				// With a flat end and a radius too large for the half width, one arc is fitted
				// across the whole end. width is how far back along the side it starts; if that
				// fits the side, the straight end segment and the second arc are skipped.
				if (endAngle == 0 && angle > maxRadius)
				{
					double a = Math.Sin(endSideAngle) * endRadius - Math.Cos(endSideAngle) * endWidth;
					double width = a - Math.Sqrt(a * a - endWidth * endWidth);

					if (width <= length)
					{
						e1.X -= Math.Cos(endSideAngle) * width;
						width = width * Math.Sin(endSideAngle);
						e1.Y += width;

						endSideAngle = Math.Acos((endRadius - width) / endRadius) * (180 / Math.PI);
						endAngle = endSideAngle + endSideAngle;
						endSideAngle = 270 - endSideAngle;
						endRadiusCenter.X = 0;
						endRadiusCenter.Y = endPoint.Y + endRadius;

						endCorrected = true;
					}
				}

				if (!endCorrected)
				{
					// Otherwise the tangent length is capped by both the side length and the room
					// to the axis, and the radius is shrunk to match: r = t / tan(θ/2).
					if (length < maxRadius)
						maxRadius = length;

					if (angle > maxRadius)
					{
						angle = maxRadius;
						endRadius = angle / d;
					}

					// e1 moves back along the side and e2 inward along the end edge, to the two
					// tangent points.
					e1.X -= angle * Math.Cos(endSideAngle);
					e1.Y += angle * Math.Sin(endSideAngle);

					e2.X += angle * Math.Cos(endAngle);
					e2.Y -= angle * Math.Sin(endAngle);

					// The centre lies perpendicular to the side at e1, at distance r. The sign of
					// d chooses which side of that line the centre lies on.
					d = endSideAngle - endAngle;
					if (d > 0)
					{
						endRadiusCenter.X = e1.X + endRadius * Math.Cos((Math.PI / 2) - endSideAngle);
						endRadiusCenter.Y = e1.Y + endRadius * Math.Sin((Math.PI / 2) - endSideAngle);
					}
					else
					{
						endRadiusCenter.X = e1.X - endRadius * Math.Cos((Math.PI / 2) - endSideAngle);
						endRadiusCenter.Y = e1.Y - endRadius * Math.Sin((Math.PI / 2) - endSideAngle);
					}

					// Converted to the degree start and sweep angles that GraphicsPath.AddArc
					// expects. A negative sweep needs the start angle turned by 180°.
					endAngle = d * (180 / Math.PI);
					endSideAngle = 270 - endSideAngle * (180 / Math.PI);

					if (d < 0)
						endSideAngle -= 180;
				}
			}
			
			// Same side-angle computation for the start corner, reusing startSwellAngle to hold
			// it. The side now arrives from the end corner's tangent point e1 or the swell point
			// e4.
			if (startSwellWidth == 0)
			{
				if (endSwellWidth == 0)
				{
					length = startPoint.DistanceFrom(e1);

					startSwellAngle = (Math.PI / 2) - Math.Asin((startPoint.X - e1.X) / length);
				}
				else
				{
					length = startPoint.DistanceFrom(e4);

					startSwellAngle = (Math.PI / 2) - Math.Asin((startPoint.X - e4.X) / length);
				}
			}
			else if (startSwellLength == 0)
			{
				length = s3.DistanceFrom(s4);
				startSwellAngle = startSwellAngle + Math.PI;
			}
			else
			{
				length = startSwellLength;
				startSwellAngle = Math.PI / 2;
			}

			// Mirror the start working points to the right side, where the start corners are
			// rounded.
			s1.X = -s1.X;
			s2.X = -s2.X;
			s3.X = -s3.X;
			s4.X = -s4.X;

			var startRadiusCenter = new PointD();
			
			// --- Calculate the radius of the top end:
			bool startCorrected = false;
			// Same rounding cases as the end corner, with signs mirrored for the right-hand start
			// edge.
			angle = Math.Abs(startSwellAngle - startAngle);

			// I. -- Simplest case: radius makes circle
			if (startRadius < 0 && -startRadius >= startWidth && startAngle == 0)
			{
				startRadius = -startRadius;
				startSwellAngle = Math.Asin(startWidth / startRadius) * (180 / Math.PI);
				startAngle = startSwellAngle * -2;
				startSwellAngle = startSwellAngle + 270;

				startRadiusCenter.X = 0;
				startRadiusCenter.Y = Math.Sqrt(startRadius * startRadius - startWidth * startWidth) + startPoint.Y;

				startCorrected = true;
			}
			else if (length < 1e-11 || angle == 0 || angle >= Math.PI)
				startRadius = 0;
			else if (startRadius > 0)
			{
				double d = Math.Tan(angle * 0.5);
				double maxRadius = topPoint.DistanceFrom(startPoint);

				angle = d * startRadius;
				if (startAngle == 0 && angle > maxRadius)
				{
					double a = Math.Sin(startSwellAngle) * startRadius - Math.Cos(startSwellAngle) * startWidth;
					double width = a - Math.Sqrt(a * a - startWidth * startWidth);

					if (width <= length)
					{
						s1.X += width * Math.Cos(startSwellAngle);
						width = width * Math.Sin(startSwellAngle);
						s1.Y -= width;

						startSwellAngle = Math.Acos((startRadius - width) / startRadius) * (180 / Math.PI);
						startAngle = startSwellAngle + startSwellAngle;
						startSwellAngle = 90 - startSwellAngle;

						startRadiusCenter.X = 0;
						startRadiusCenter.Y = startPoint.Y - startRadius;

						startCorrected = true;
					}
				}

				if (!startCorrected)
				{
					if (length < maxRadius)
						maxRadius = length;

					if (angle > maxRadius)
					{
						angle = maxRadius;
						startRadius = angle / d;
					}

					s1.X += angle * Math.Cos(startSwellAngle);
					s1.Y -= angle * Math.Sin(startSwellAngle);

					s2.X -= angle * Math.Cos(startAngle);
					s2.Y += angle * Math.Sin(startAngle);

					d = startSwellAngle - startAngle;
					if (d > 0)
					{
						startRadiusCenter.X = s1.X - startRadius * Math.Cos((Math.PI / 2) - startSwellAngle);
						startRadiusCenter.Y = s1.Y - startRadius * Math.Sin((Math.PI / 2) - startSwellAngle);
					}
					else
					{
						startRadiusCenter.X = s1.X + startRadius * Math.Cos((Math.PI / 2) - startSwellAngle);
						startRadiusCenter.Y = s1.Y + startRadius * Math.Sin((Math.PI / 2) - startSwellAngle);
					}

					startAngle = d * (180 / Math.PI);
					startSwellAngle = 90 - startSwellAngle * (180 / Math.PI);

					if (d < 0)
						startSwellAngle += 180;
				}
			}

			// Tracing order: the left side from start to end, the end edge with its two arcs, back
			// up the right side, the start edge with its arcs, and finally the left start swell.
			// Points are mirrored in place after their left-hand use.
			var result = new GraphicsPath();

			// --- Create actual shape:
			if (startSwellWidth == 0)
				startPoint = new PointD(-s1.X, s1.Y);
			else
				startPoint = new PointD(-s4.X, s4.Y);

			// Left side: a straight line, a line plus the swell step, or a line, the step and the
			// straight swell run. e4 and e3 are mirrored afterwards for the right side.
			if (endSwellWidth == 0)
			{
				result.AddLine(startPoint.ToPointF(), e1.ToPointF());
			}
			else if (endSwellLength == 0)
			{
				result.AddLine(startPoint.ToPointF(), e4.ToPointF());
				result.AddLine(e4.ToPointF(), e1.ToPointF());
				e4.X = -e4.X;
			}
			else
			{
				result.AddLine(startPoint.ToPointF(), e4.ToPointF());
				result.AddLine(e4.ToPointF(), e3.ToPointF());
				result.AddLine(e3.ToPointF(), e1.ToPointF());
				e4.X = -e4.X;
				e3.X = -e3.X;
			}

			// bottom edge:
			if (endWidth > 0)
			{
				// bottom-left radius:
				if (endRadius > 0)
					result.AddArc((float)(endRadiusCenter.X - endRadius), (float)(endRadiusCenter.Y - endRadius), (float)(endRadius + endRadius), (float)(endRadius + endRadius), (float)endSideAngle, (float)endAngle);

				// bottom side:
				if (!endCorrected)
				{
					// Flat part of the end edge up to the axis point, then its mirror image.
					result.AddLine(e2.ToPointF(), bottomPoint.ToPointF());
					e2.X = -e2.X;
					result.AddLine(bottomPoint.ToPointF(), e2.ToPointF());

					// bottom-right radius:
					if (endRadius > 0)
					{
						// Right-hand arc: the centre is mirrored, and the start angle is reflected
						// across the y axis as 180 - start - sweep while the sweep is kept.
						endRadiusCenter.X = -endRadiusCenter.X;
						endSideAngle = 180 - endSideAngle - endAngle;
						result.AddArc((float)(endRadiusCenter.X - endRadius), (float)(endRadiusCenter.Y - endRadius), (float)(endRadius + endRadius), (float)(endRadius + endRadius), (float)endSideAngle, (float)endAngle);
					}
				}

				e1.X = -e1.X;
			}

			// Switch to the right-hand start corner for the right side's last line.
			startPoint.X = -startPoint.X;

			// right side:
			if (endSwellWidth == 0)
				result.AddLine(e1.ToPointF(), startPoint.ToPointF());
			else if (endSwellLength == 0)
			{
				result.AddLine(e1.ToPointF(), e4.ToPointF());
				result.AddLine(e4.ToPointF(), startPoint.ToPointF());
			}
			else
			{
				result.AddLine(e1.ToPointF(), e3.ToPointF());
				result.AddLine(e3.ToPointF(), e4.ToPointF());
				result.AddLine(e4.ToPointF(), startPoint.ToPointF());
			}

			// top edge:
			if (startSwellWidth > 0)
			{
				if (startSwellLength == 0)
				{
					result.AddLine(s4.ToPointF(), s1.ToPointF());
					s4.X = -s4.X;
				}
				else
				{
					result.AddLine(s4.ToPointF(), s3.ToPointF());
					result.AddLine(s3.ToPointF(), s1.ToPointF());
					s4.X = -s4.X;
					s3.X = -s3.X;
				}
			}

			// top-right radius:
			if (startWidth > 0)
			{
				if (startRadius > 0)
				{
					result.AddArc((float)(startRadiusCenter.X - startRadius), (float)(startRadiusCenter.Y - startRadius), (float)(startRadius + startRadius), (float)(startRadius + startRadius), (float)startSwellAngle, (float)startAngle);
				}

				// top side:
				if (!startCorrected)
				{
					// Flat part of the start edge through the axis point, then its mirror on the
					// left, followed by the mirrored left arc.
					result.AddLine(s2.ToPointF(), topPoint.ToPointF());
					s2.X = -s2.X;
					result.AddLine(topPoint.ToPointF(), s2.ToPointF());

					// top-left radius:
					if (startRadius > 0)
					{
						startRadiusCenter.X = -startRadiusCenter.X;
						startSwellAngle = 180 - startSwellAngle - startAngle;
						result.AddArc((float)(startRadiusCenter.X - startRadius), (float)(startRadiusCenter.Y - startRadius), (float)(startRadius + startRadius), (float)(startRadius + startRadius), (float)startSwellAngle, (float)startAngle);
					}
				}

				s1.X = -s1.X;
			}

			// left side:
			if (startSwellWidth > 0)
			{
				if (startSwellLength == 0)
					result.AddLine(s1.ToPointF(), s4.ToPointF());
				else
				{
					result.AddLine(s1.ToPointF(), s3.ToPointF());
					result.AddLine(s3.ToPointF(), s4.ToPointF());
				}
			}

			return result;
		}

		#endregion Private utilities
 
		/// <summary>
		/// Value copy of the geometry used only inside CreatePath, so a shared shape can be
		/// rescaled without changing the shared shape itself.
		/// </summary>
		private struct CustomShapeData
		{
			internal double StartWidth;
			internal double EndWidth;

			internal double StartAngle;
			internal double EndAngle;

			internal double StartRadius;
			internal double EndRadius;

			internal double StartSwellAngle;
			internal double EndSwellAngle;

			internal double StartSwellWidth;
			internal double EndSwellWidth;

			internal double StartSwellLength;
			internal double EndSwellLength;

			#region Private utilities

			/// <summary>
			/// Same proportional rule as ScaleDimensions, but without rounding and using the shared
			/// shape's radius flags. Example: shared widths 10 and 6 scaled to a maxWidth of 5 give
			/// k = 0.5, so the widths become 5 and 3. If either maximum is 0, both widths are set
			/// to maxWidth.
			/// </summary>
			internal void Scale(double maxWidth, CommonShape commonShape)
			{
				double width = Math.Max(StartWidth, EndWidth);
		
				if (width != maxWidth)
				{
					if (width == 0 || maxWidth == 0)
					{
						StartWidth = maxWidth;
						EndWidth = maxWidth;
					}
					else
					{
						double k = maxWidth / width;
	
						StartWidth = StartWidth * k;
						StartSwellLength = StartSwellLength * k;
						StartSwellWidth = StartSwellWidth * k;
			
						if (commonShape.ScaleStartRadius)
							StartRadius = StartRadius * k;
	
						EndWidth = EndWidth * k;
						EndSwellLength = EndSwellLength * k;
						EndSwellWidth = EndSwellWidth * k;
			
						if (commonShape.ScaleEndRadius)
							EndRadius = EndRadius * k;
					}
				}
			}
			#endregion Private utilities
		}
	}
}
