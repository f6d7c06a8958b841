/*
 * Defines the shape styles held by EffectCollection. They share a kind tag, fill colour, bounds
 * and an optional clip region. Each derived constructor sets the kind and copies its arguments
 * into public fields.
 */
namespace Ui.Util.VisualEffects {
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal abstract class ShapeStyleBase {
		public EffectKind Kind;

		public Color FillColor = Color.Empty;

		public RectangleF Bounds = RectangleF.Empty;

		public Region ClipRegion;

		/// <summary>
		/// Clears the field before disposing the region, so repeated calls do nothing.
		/// </summary>
		public void ReleaseRegion() {
			if (this.ClipRegion != null) {
				Region region = this.ClipRegion;
				this.ClipRegion = null;
				region.Dispose();
			}
		}
	}

	internal class ColorEffect : ShapeStyleBase {
		public RectangleF ClipBounds = System.Drawing.RectangleF.Empty;

		public ColorEffect(Color color, RectangleF clipBounds) : base() {
			Kind = EffectKind.Color;
			FillColor = color;
			ClipBounds = clipBounds;
		}
	}

	internal class BorderEffect : ShapeStyleBase {
		public RectangleF Area = RectangleF.Empty;

		public float FirstValue;

		public float SecondValue;

		public BorderEffect() : base() {
		}

		public BorderEffect(Color color, RectangleF area, float firstValue, float secondValue) : base() {
			Kind = EffectKind.Border;
			FillColor = color;
			Area = area;
			FirstValue = firstValue;
			SecondValue = secondValue;
		}
	}

	internal class ClipEffect : BorderEffect {
		public RectangleF Source = RectangleF.Empty;

		/// <summary>
		/// Calls the parameterless base constructor, which sets nothing, so every value, including
		/// the kind, is assigned here.
		/// </summary>
		public ClipEffect(Color color, RectangleF area, RectangleF source, float firstValue, float secondValue) : base() {
			Kind = EffectKind.Clip;
			FillColor = color;
			Area = area;
			Source = source;
			FirstValue = firstValue;
			SecondValue = secondValue;
		}
	}

	internal class PathEffect : EffectShape {
		public PathEffect(Color color) : base(color) {
			Kind = EffectKind.Path;
		}

		public PathEffect(Color color, GraphicsPath path) : base(color, path) {
			Kind = EffectKind.Path;
		}
	}
}
