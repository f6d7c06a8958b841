/*
 * Holds a Style's border settings (color, style, thickness and four corner roundings) in private
 * fields and lets a designer edit them through a modal BorderPickerForm. ReadFromStyle fills the
 * fields from a Style, a click copies them into the form and reads them back once the dialog
 * closes, and WriteToStyle pushes them onto a Style. The button text always names the current
 * border style.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo.Designer
{
	internal class BorderPickerEditor : DropDownButton 
	{
		#region fields

		Color _color;
		BorderStyleEnum _borderStyle;

		int _thickness;
		/// <summary>
		/// Corner roundings in the order left-top, right-top, right-bottom, left-bottom, matching
		/// R0 to R3 on the form.
		/// </summary>
		int _r0, _r1, _r2, _r3;

		#endregion

		public void ReadFromStyle(Style value)
		{
			_color = value.Border.Color;
			_borderStyle = value.Border.BorderStyle;

			_thickness = value.Border.Thickness;
			_r0 = value.Border.Rounding.LeftTop;
			_r1 = value.Border.Rounding.RightTop;
			_r2 = value.Border.Rounding.RightBottom;
			_r3 = value.Border.Rounding.LeftBottom;

			Text = C1.Util.Localization.LocalizationManager.GetString("Border: ") + _borderStyle.ToString();
		}

		public void WriteToStyle(Style value)
		{
			// Each property is assigned only when it differs, so values already equal on the style
			// are not set again.
			if (value.Border.Color != _color)
				value.Border.Color = _color;
			if (value.Border.BorderStyle != _borderStyle)
				value.Border.BorderStyle = _borderStyle;

			if (value.Border.Thickness != _thickness)
				value.Border.Thickness = _thickness;
			if (value.Border.Rounding.LeftTop != _r0)
				value.Border.Rounding.LeftTop = _r0;
			if (value.Border.Rounding.RightTop != _r1)
				value.Border.Rounding.RightTop = _r1;
			if (value.Border.Rounding.RightBottom != _r2)
				value.Border.Rounding.RightBottom = _r2;
			if (value.Border.Rounding.LeftBottom != _r3)
				value.Border.Rounding.LeftBottom = _r3;
		}

		public BorderPickerEditor() : base()
		{}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Rectangle rect = new Rectangle(this.ClientRectangle.Right-51,
				this.ClientRectangle.Top + 5, 30, this.ClientRectangle.Height - 10);
		}

		protected override void OnClick(System.EventArgs e)
		{
			// isOpen stays true through the modal dialog and base.OnClick, and is cleared only at
			// the end.
			isOpen = true;

			BorderPickerForm form = new BorderPickerForm(this);
			form.Color = _color;
			form.BorderStyle = _borderStyle;

			form.Thickness = _thickness;
			form.R0 = _r0;
			form.R1 = _r1;
			form.R2 = _r2;
			form.R3 = _r3;

			form.ShowDialog();

			// Read back only after form.ShowDialog() returns, so these fields hold whatever the form ends
			// with.
			_color = form.Color;
			_borderStyle = form.BorderStyle;

			_r0 = form.R0;
			_r1 = form.R1;
			_r2 = form.R2;
			_r3 = form.R3;
			_thickness = form.Thickness;

			Text = C1.Util.Localization.LocalizationManager.GetString("Border: ") + _borderStyle.ToString();

			base.OnClick(e);

			isOpen = false;
		}

	}
}
