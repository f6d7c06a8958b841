/*
 * Draws a tooltip-style text box on the designer adorner just below the selected area. The floatie
 * service supplies the placement and decides whether the box shows at all. The box size is
 * measured on the first paint after each Text change and cached until Text changes again.
 */
using System.Drawing;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design
{
	class StatusGlyph : Glyph
	{
		private IFloatieService _floatieService;
		private Rectangle _rect;
		private string _text = string.Empty;
		private bool _needMeasure = true;

		public StatusGlyph(IFloatieService floatieService)
			: base(null)
		{
			_floatieService = floatieService;
		}

		public override void Paint(PaintEventArgs pe)
		{
			// Nothing is drawn while the selection is outside its owner, the UI is disabled, or
			// the text is empty.
			if (!_floatieService.InsideOwner || !_floatieService.EnableUI || string.IsNullOrEmpty(Text))
				return;

			Graphics g = pe.Graphics;
			if (_needMeasure)
			{
				SizeF s = g.MeasureString(_text, Font);
				s.Width += 2;
				s.Height += 2;
				// Example: text measuring 50×14 gives a 52×16 box at x 10 and y
				// SelectedBounds.Height + 10, which is then shifted by LocationToAdorner.
				_rect = new Rectangle(
					10,
					_floatieService.SelectedBounds.Height + 10,
					(int)s.Width, (int)s.Height);
				_rect.Offset(_floatieService.LocationToAdorner);
				_needMeasure = false;
			}
			g.FillRectangle(SystemBrushes.Info, _rect);
			g.DrawRectangle(SystemPens.InfoText, _rect);
			g.DrawString(_text, Font, SystemBrushes.ControlText, _rect);
		}

		public override Cursor GetHitTest(Point p)
		{
			return null;
		}

		internal string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_needMeasure = true;
					this._text = value;
				}
			}
		}

		private static System.Drawing.Font Font
		{
			get
			{
				return System.Windows.Forms.Control.DefaultFont;
			}
		}
	}
}
