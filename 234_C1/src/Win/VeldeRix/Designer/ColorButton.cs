/*
 * Swatch control that paints its colour as a 30-pixel bar near its right edge and, when clicked,
 * opens a ColorPickerForm seeded with that colour, waits for it to close and takes the picked
 * colour back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.VeldeRix.Designer
{
	internal class ColorButton : SwatchBase
	{
		private SolidBrush _brush;

		public ColorButton()
		{
			_brush = new SolidBrush(_color);
		}

		Color _color = Color.Red;

		public Color SwatchColor()
		{
			return _color;
		}

		public void SetSwatchColor(Color value)
		{
			_color = value;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle rc = new Rectangle(ClientRectangle.Right - 53, ClientRectangle.Top + 5, 30, ClientRectangle.Height - 10);
			if (_brush != null)
			{
				// The cached brush is recoloured only when the colour has changed since the last
				// paint.
				if (_brush.Color != _color)
					_brush.Color = _color;
				e.Graphics.FillRectangle(_brush, rc);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			jh = true;
			ColorPickerForm frm = new ColorPickerForm(this);
			frm.SetSelectedColor(SwatchColor());
			// ShowPicker returns only after the form hides when the picker is modal, which is its
			// default.
			frm.ShowPicker();
			SetSwatchColor(frm.SelectedColor());
			base.OnClick(e);
			jh = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}
			base.Dispose(disposing);
		}

	}
}
