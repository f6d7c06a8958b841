/*
 * Holds a single fill color, saves and loads it as one stored value, and builds a SolidBrush from
 * it. A fresh instance starts as Transparent, which yields no brush until a color is set.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using App.Themes.Gradients.Serialization;

namespace App.Themes.Gradients
{
	internal class SolidColorSource : BrushSource
	{
        private static readonly Color SolidColor_defaultColor = Color.Transparent;
		private Color color = SolidColor_defaultColor;

		
		public SolidColorSource()
		{
		}
		
		public SolidColorSource(Color color)
		{
			this.color = color;
		}

		protected override void SaveState(ValueStream writer)
		{
			writer.Write(AngleConverter.ToStored(this.color));
		}

		protected override bool LoadState(ValueStream reader)
		{
			if (!reader.HasMore() || !AngleConverter.TryRead(reader.Read(), out this.color))
				return false;
			return true;
		}

		public override void CopyFrom(BrushSource rhs)
		{
			// Copying from any other BrushSource type leaves the current color unchanged.
			SolidColorSource solidColor = rhs as SolidColorSource;
			if (null != solidColor)
			{
				this.color = solidColor.color;
			}
		}

		public override Brush CreateBrush(Rectangle modelizationSurface)
		{
			// Returns null for an empty or Transparent color; == on Color also compares how it was
			// made, so a zero-alpha color built from ARGB values still gets a brush.
			if (this.color.IsEmpty || this.color == Color.Transparent)
				return null;
			return new SolidBrush(this.SolidColor);
		}

		public override bool IsGradient()
		{
			return false;
		}

		public override int ComputeHash()
		{
			return this.color.GetHashCode();
		}

		public override bool Equals(object o)
		{
			SolidColorSource solidColor = o as SolidColorSource;
			if (solidColor != null)
				return this.color.ToArgb() == solidColor.color.ToArgb();
			return false;
		}

		public Color SolidColor
		{
			get
			{	
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}
	}
}
