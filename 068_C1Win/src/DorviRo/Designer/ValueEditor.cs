using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	// Written from its callers (the wizard's axis and style colour buttons, the fill, line and symbol editors'
	// colour buttons): a drop-down button that shows a colour and picks another in the colour picker (the 3D
	// chart's ColorPickerForm, built in 234_C1). The callers name the colour Color, Color1 and a().
	internal class ValueEditor : DropDownButton
	{
		private Color _color = Color.Red;

		/// <summary>Gets or sets the colour shown.</summary>
		public Color Color
		{
			get { return _color; }
			set { _color = value; Invalidate(); }
		}

		/// <summary>The colour, under the name the line and symbol editors use.</summary>
		public Color Color1
		{
			get { return Color; }
			set { Color = value; }
		}

		/// <summary>Gets the colour (the wizard's name).</summary>
		internal Color a()
		{
			return Color;
		}

		/// <summary>Sets the colour (the wizard's name).</summary>
		internal void a(Color value)
		{
			Color = value;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// the sample: 30 pixels wide, left of the drop-down arrow
			Rectangle r = new Rectangle(ClientRectangle.Right - 53, ClientRectangle.Top + 5, 30, ClientRectangle.Height - 10);
			using (Brush b = new SolidBrush(_color))
				e.Graphics.FillRectangle(b, r);
		}

		protected override void OnClick(EventArgs e)
		{
			isOpen = true;
			C1.Win.VeldeRix.Designer.ColorPickerForm frm = new C1.Win.VeldeRix.Designer.ColorPickerForm(this);
			frm.SetSelectedColor(_color);
			frm.ShowPicker();
			Color = frm.SelectedColor();
			base.OnClick(e);
			isOpen = false;
		}
	}
}
