/*
 * Routes the mouse events that the behavior service delivers for the grid's glyph back to that
 * TDBGridGlyph. It then returns the base behavior's default result.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design.Behavior;

	internal class TDBGridBehavior : Behavior
	{
		private TDBGridGlyph _glyph;
		internal TDBGridBehavior(TDBGridGlyph glyph) 
		{
			_glyph = glyph;
		}

		public override bool OnMouseLeave(Glyph g)
		{
			_glyph.OnMouseLeave();
			return base.OnMouseLeave(g);
		}

		public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc) 
		{
			_glyph.OnMouseMove(button, mouseLoc);
			return base.OnMouseMove(g, button, mouseLoc);
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc) 
		{
			_glyph.OnMouseDown(button, mouseLoc);
			return base.OnMouseDown(g, button, mouseLoc);
		}
	}
}
