/*
 * Plain data holders for visual effects: the base carries a kind tag, color, bounds and optional
 * clip region, and the colored-path variant adds a path and a fill flag.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Util.VisualEffects {
	#region VisualEffectBase abstract class
	internal abstract class VisualEffectBase {
		#region Fields
		public EffectKind Kind = EffectKind.None;
		public Color Color = Color.Empty;
		public RectangleF Bounds = RectangleF.Empty;
		public Region ClipRegion = null;
		#endregion
	}
	#endregion

	internal class ColoredPathEffect : VisualEffectBase {

		#region Fields
		public GraphicsPath Path = null;
		public bool IsFilled = false;
		#endregion
		#region ctors
		/// <summary>
		/// Both constructors set Kind to ColoredPath; this one leaves Path null.
		/// </summary>
		public ColoredPathEffect(Color color) {
			base.Kind = EffectKind.ColoredPath;
			base.Color = color;
		}
		public ColoredPathEffect(Color color, GraphicsPath path) {
			base.Kind = EffectKind.ColoredPath;
			base.Color = color;
			this.Path = path;
		}
		#endregion
	}
}
