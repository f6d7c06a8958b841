/*
 * Holds the outline settings of a gauge element, reads and writes them as one XML element, and
 * turns them into a GDI+ Pen for drawing. Each setter change asks the owning element to redraw; a
 * border made with the parameterless constructor has no owner, so its setters notify no one.
 * CreatePen looks for a named common border first in the gauge and then in the container, and
 * otherwise uses the border's own settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace C1.Shared.Design.C1Gauge {
	internal class C1GaugeBorder {
		private IGaugeElementOwner _owner;
		private double _thickness = 0.1d;
		private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;
		private Color _color = Color.Empty;
		private string _commonBorderName = string.Empty;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeBorder() {
		}

		internal C1GaugeBorder(IGaugeElementOwner owner) {
			_owner = owner;
		}

		/// <summary>
		/// Missing attributes restore defaults: an empty name, Solid style, 0.1 thickness and an
		/// empty color.
		/// </summary>
		internal void Load(XmlNode node) {
			CommonBorderName = XmlUtil.Read(node, "commonBorderName", string.Empty);

			string tmp = XmlUtil.Read(node, "lineStyle", string.Empty);
			if (tmp.Length > 0) {
				LineStyle = (C1GaugeBorderStyle) Enum.Parse(typeof(C1GaugeBorderStyle), tmp);
			} else {
				LineStyle = C1GaugeBorderStyle.Solid;
			}
			Thickness = XmlUtil.Read(node, "thickness", 0.1d);
			tmp = XmlUtil.Read(node, "color", string.Empty);
			if (tmp.Length > 0) {
				Color = GaugeUtil.ParseColor(tmp);
			} else {
				ResetColor();
			}
		}

		internal void Save(XmlWriter writer, string elementName) {
			writer.WriteStartElement(elementName);
			XmlUtil.Write(writer, "commonBorderName", CommonBorderName, string.Empty);
			if (LineStyle != C1GaugeBorderStyle.Solid) {
				writer.WriteAttributeString("lineStyle", LineStyle.ToString());
			}
			XmlUtil.Write(writer, "thickness", Thickness, 0.1d);
			if (ShouldSerializeColor()) {
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the values without a redraw and keeps this border's own owner.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeBorder border) {
			_commonBorderName = border._commonBorderName;
			_lineStyle = border._lineStyle;
			_thickness = border._thickness;
			_color = border._color;
		}

		[Browsable(false), DefaultValue("")]
		public string CommonBorderName {
			get { return _commonBorderName; }
			set {
				// null is stored as an empty string, which means no common border.
				if (value == null) {
					value = string.Empty;
				}
				if (_commonBorderName != value) {
					_commonBorderName = value;
					Redraw();
				}
			}
		}
		
		[DefaultValue(C1GaugeBorderStyle.Solid)]
		public C1GaugeBorderStyle LineStyle {
			get { return _lineStyle; }
			set {
				if (_lineStyle != value) {
					_lineStyle = value;
					Redraw();
				}
			}
		}
		
		[DefaultValue(0.1d)]
		public double Thickness {
			get { return _thickness; }
			set {
				// Zero is ignored; a negative value is kept and means a fixed width in pixels, see
				// CreatePen.
				if (_thickness != value && value != 0) {
					_thickness = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Color.Empty means the container's ForeColor is used when the pen is made.
		/// </summary>
		public Color Color {
			get { return _color; }
			set {
				if (_color != value) {
					_color = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeColor() {
			return Color != Color.Empty;
		}

		protected void ResetColor() {
			Color = Color.Empty;
		}

		internal IGaugeElementOwner OwnerInner {
			get { return _owner; }
		}

		private void Redraw() {
			if (_owner != null) {
				_owner.Redraw(true);
			}
		}

		/// <summary>
		/// Returns null for style None, so callers must check for null before drawing.
		/// </summary>
		internal Pen CreatePen(double k) {
			CommonBorder commonBorder = null;
			string name = CommonBorderName;
			if (name.Length > 0) {
				C1GaugeBase gauge = _owner.Gauge;
				if (gauge != null) {
					commonBorder = gauge.CommonBorders[name];
				}
				// The container's shared borders are used when there is no gauge or the gauge has
				// no border by that name.
				if (commonBorder == null) {
					commonBorder = _owner.GaugeContainer.CommonBorders[name];
				}
			}
			double thickness;
			C1GaugeBorderStyle borderStyle;
			Color color;
			// A common border that is found supplies thickness, style and color together.
			if (commonBorder != null) {
				thickness = commonBorder.Thickness;
				borderStyle = commonBorder.LineStyle;
				color = commonBorder.Color;
			} else {
				thickness = Thickness;
				borderStyle = LineStyle;
				color = Color;
			}

			if (borderStyle == C1GaugeBorderStyle.None) {
				return null;
			}
			if (color.IsEmpty) {
				color = _owner.GaugeContainer.ForeColor;
			}

			// A negative thickness is an absolute width: -2 gives 2 whatever k is, while 0.1 with
			// k 20 gives 2.
			if (thickness < 0) {
				thickness = -thickness;
			} else {
				thickness *= k;
			}
			Pen pen = new Pen(color, (float) thickness);

			// Solid, and any style not listed here, keeps the pen's default solid dash.
			switch (borderStyle) {
				case C1GaugeBorderStyle.Dash:
					pen.DashStyle = DashStyle.Dash;
					break;
				case C1GaugeBorderStyle.Dot:
					pen.DashStyle = DashStyle.Dot;
					break;
				case C1GaugeBorderStyle.DashDot:
					pen.DashStyle = DashStyle.DashDot;
					break;
				case C1GaugeBorderStyle.DashDotDot:
					pen.DashStyle = DashStyle.DashDotDot;
					break;
			}
			pen.LineJoin = LineJoin.Round;
			pen.StartCap = LineCap.Round;
			pen.EndCap = LineCap.Round;
			return pen;
		}
	}
}
