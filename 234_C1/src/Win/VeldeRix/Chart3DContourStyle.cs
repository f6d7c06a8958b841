/*
 * Describes one contour zone: a fill color plus a line style for its outline. The fill brush and
 * pen are created lazily from the fill color, updated in place when it changes, and released by
 * Dispose. Changing the fill color or replacing the line style raises Changed.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContourStyle:IDisposable,ICloneable
	{
		protected internal event EventHandler Changed;

		private void OnChanged(EventArgs e)
		{
			if(Changed!=null)
				Changed(this,e);
		}

		Color	_fillColor;
		SolidBrush solidBrush;
		Pen pen;

		Chart3DLineStyle lineStyle = new Chart3DLineStyle();

		public Chart3DContourStyle()
		{
			// Fill color stays Color.Empty, and thickness keeps whatever Chart3DLineStyle sets by
			// default.
			lineStyle.Color = Color.Black;
			lineStyle.Pattern = LinePatternEnum.Solid;
		}

		public Chart3DContourStyle(Color fillColor, Color lineColor, float width, LinePatternEnum pattern)
		{
			_fillColor = fillColor;
			lineStyle.Color = lineColor;
			lineStyle.Thickness = width;
			lineStyle.Pattern = pattern;
		}

		/// <summary>
		/// Gets or set zone fill color
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or set zone fill color")]
		public Color FillColor
		{
			get{return _fillColor;}
			set
			{
				// An equal color skips both the brush/pen update and the Changed event.
				if(_fillColor != value)
				{
					_fillColor = value;
					if(solidBrush!=null)
						solidBrush.Color = _fillColor;
					if(pen!=null)
						pen.Color = _fillColor;
					InvalidateStyle();
				}
			}
		}

		/// <summary>
		/// Gets or set line style for drawing contours
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or set line style for drawing contours")]
		public Chart3DLineStyle LineStyle
		{
			get{return lineStyle;}
			set
			{
				lineStyle = value;
				InvalidateStyle();
			}
		}
		
		private void InvalidateStyle()
		{
			OnChanged(EventArgs.Empty);
		}

		internal bool isLineDefault
		{
			get
			{
				// The line counts as default only with zero thickness, black color and a solid
				// pattern.
				if(LineStyle.Thickness == 0 && LineStyle.Color.Equals(Color.Black)&& LineStyle.Pattern == LinePatternEnum.Solid)
					return true;
				return false;
			}
		}

		public override string ToString()
		{
			return "Chart3DContourStyle";
		}

		internal SolidBrush FillBrush
		{
			get
			{
				if(solidBrush==null)
					solidBrush = new SolidBrush(_fillColor);
				return solidBrush;
			}
		}

		internal Pen FillPen
		{
			get
			{
				if(pen==null)
					pen = new Pen(_fillColor, 0);
				return pen;
			}
		}

		public void Dispose()
		{
			// Dispose nulls the cached objects, so a later FillBrush or FillPen call creates new
			// ones.
			if(solidBrush!=null)
			{
				solidBrush.Dispose();
				solidBrush = null;
			}
			if(pen!=null)
			{
				pen.Dispose();
				pen = null;
			}
		}

		object System.ICloneable.Clone()
		{
			// The clone gets the fill color and the three line values, but not the Changed
			// subscribers or the cached brush and pen.
			return new Chart3DContourStyle(this.FillColor, this.LineStyle.Color, this.LineStyle.Thickness, this.LineStyle.Pattern);
		}

	}
}
