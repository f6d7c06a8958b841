/*
 * Identifies itself as the classic look-and-feel and visual style, and keeps a lightened color
 * that is refreshed whenever the base updates.
 */
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.CalviNix
{
	internal class ClassicTheme : LookAndFeelBase
	{
		private Color lightColor = Color.Empty;
		public ClassicTheme(IStyledControl control) : base(control)
		{
		}
		public override LookAndFeelEnum GetLookAndFeel()
		{
			return LookAndFeelEnum.Classic;
		}
		public override VisualStyle GetVisualStyle()
		{
			return VisualStyle.Classic;
		}
		protected override void UpdateLightColor()
		{
			base.UpdateLightColor();
			// Runs after the base update, caching a lighter shade of the color ce() returns.
			this.lightColor = ControlPaint.Light(this.ce());
		}
		public Color GetLightColor()
		{
			// Returns Color.Empty until UpdateLightColor has run.
			return this.lightColor;
		}
	}
}
