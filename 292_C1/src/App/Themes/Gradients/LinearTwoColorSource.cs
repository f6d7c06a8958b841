/*
 * Describes a two-color linear gradient as a start color, end color, optional Blend, plus the
 * Angle and GammaCorrection it inherits, and turns them into a LinearGradientBrush over a given
 * rectangle. SaveState and LoadState go through the same field order, so a loaded instance matches
 * the saved one only if both sides keep that order.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using App.Themes.Gradients.Serialization;

namespace App.Themes.Gradients
{
	internal class LinearTwoColorSource : GradientSource
	{
        private static readonly Color kRgb_Linear_Start = Color.Transparent;
        private static readonly Color kRgb_Linear_End = Color.Transparent;
        private Color color = kRgb_Linear_Start;
        private Color colorEnd = kRgb_Linear_End;
        private Blend blend = null;

		protected override void SaveState(ValueStream writer)
		{
			base.SaveState(writer);
			// Write order is base state, start color, end color, blend; LoadState reads them back
			// in exactly this order.
			writer.Write(AngleConverter.ToStored(this.color));
			writer.Write(AngleConverter.ToStored(this.colorEnd));
			writer.Write(AngleConverter.ToStored(this.blend));
		}

		protected override bool LoadState(ValueStream reader)
		{
			if (!base.LoadState(reader))
				return false;
			// Any missing or unreadable value stops loading with false, and fields read before the
			// failure keep their new values.
			if (!reader.HasMore() || !AngleConverter.TryRead(reader.Read(), out this.color))
				return false;
			if (!reader.HasMore() || !AngleConverter.TryRead(reader.Read(), out this.colorEnd))
				return false;
			if (!reader.HasMore() || !AngleConverter.TryRead(reader.Read(), out this.blend))
				return false;
					
			return true;
		}

		public override void CopyFrom(BrushSource rhs)
		{
			base.CopyFrom(rhs);
			// Base settings are always copied; the colors and blend are only taken from another
			// LinearTwoColorSource.
			LinearTwoColorSource linearGradient = rhs as LinearTwoColorSource;
			if (null != linearGradient) 
			{
				this.color = linearGradient.color;
				this.colorEnd = linearGradient.colorEnd;
				this.blend = linearGradient.blend;
			}
		}

		public override Brush CreateBrush(Rectangle modelizationSurface)
		{
			// A rectangle with zero width or height yields no brush, so callers must handle null.
			if (modelizationSurface.Width == 0 || modelizationSurface.Height == 0)
				return null;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(modelizationSurface, this.color, this.colorEnd, this.Angle);
			linearGradientBrush.GammaCorrection = this.GammaCorrection;
			// Without a Blend the brush keeps its default even falloff from start to end color.
			if (null != this.blend)
				linearGradientBrush.Blend = this.blend;
			return linearGradientBrush;
		}

		public override int ComputeHash()
		{
			// Angle is truncated to int, so 45.2 and 45.7 give the same hash, though Equals still
			// tells them apart.
			return (int)this.Angle ^ (this.GammaCorrection ? 1 : 0) ^ this.color.GetHashCode() ^ this.colorEnd.GetHashCode() ^ (this.blend == null ? 0 : this.blend.GetHashCode());
		}

		public override bool Equals(object o)
		{
			LinearTwoColorSource linearGradient = o as LinearTwoColorSource;
			// Colors are compared by ARGB value, so a named color equals a color built from the
			// same ARGB numbers.
			if (null != linearGradient)
				return this.GammaCorrection == linearGradient.GammaCorrection && this.Angle == linearGradient.Angle && this.color.ToArgb() == linearGradient.color.ToArgb() && this.colorEnd.ToArgb() == linearGradient.colorEnd.ToArgb() && AngleConverter.AreEqual(this.blend, linearGradient.blend);
			return false;
		}

		public Color StartColor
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

		public Color EndColor
		{
			get
			{
				return this.colorEnd;
			}
			set
			{
				this.colorEnd = value;
			}
		}

		public Blend Blend
		{
			get
			{
				return this.blend;
			}
			set
			{
				this.blend = value;
			}
		}
	}
}
