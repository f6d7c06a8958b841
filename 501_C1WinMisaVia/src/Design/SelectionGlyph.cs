/*
 * Marks the selected area on the designer adorner but draws nothing and claims no cursor. Bounds
 * takes the floatie service's selected rectangle and shifts it into adorner coordinates.
 */
using System.Drawing;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design
{
	class SelectionGlyph : Glyph
	{
		private IFloatieService _floatieService;

		public SelectionGlyph(IFloatieService floatieService)
			: base(null)
		{
			_floatieService = floatieService;
		}

		public override Rectangle Bounds
		{
			get
			{
				Rectangle r = _floatieService.SelectedBounds;
				r.Offset(_floatieService.LocationToAdorner);
				return r;
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
		}

		public override Cursor GetHitTest(Point p)
		{
			return null;
		}
	}
}
