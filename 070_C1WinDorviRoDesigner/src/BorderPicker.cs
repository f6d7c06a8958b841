/*
 * Holds a copy of one border's color, style, thickness, four corner roundings and editing limits,
 * and edits them through a BorderPickerForm dialog opened on click. Assign Style first to load the
 * values and limits. Each click then shows the dialog and reads its values back. UpdateStyle
 * finally copies the edited values onto a target Style.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.DorviRoBase;

using C1.Util.Styles;
using C1.Util.Styles.Borders;
using C1.Win.DorviRo;

using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class BorderPicker : DropDownButton
	{
		System.Drawing.Color _clr;
		BorderStyleEnum _bs;
		int _w;
		/// <summary>
		/// Corner roundings in the order left-top, right-top, right-bottom, left-bottom, matching
		/// the dialog's R0 to R3.
		/// </summary>
		int _r0, _r1, _r2, _r3;
	
		public Style Style
		{
			// Write-only: it loads the border values and limits, and the caption shows the style
			// name.
			set	
			{ 
				_clr = value.Border.Color;
				_bs = value.Border.BorderStyle;
				_w = value.Border.Thickness;
				_r0 = value.Border.Rounding.LeftTop;
				_r1 = value.Border.Rounding.RightTop;
				_r2 = value.Border.Rounding.RightBottom;
				_r3 = value.Border.Rounding.LeftBottom;
				_wMax = value.Border._thicknessMax;
				_rMax = value.Border._roundingMax;

				Text = C1.Util.Localization.LocalizationManager.GetString("Border: ") + _bs.ToString();
			}
		}

		/// <summary>
		/// Each property is assigned only when it differs, so unchanged border values are left
		/// untouched.
		/// </summary>
		public void UpdateStyle(Style s)
		{
			if(s.Border.Color != _clr)
				s.Border.Color = _clr;
			if(s.Border.BorderStyle != _bs)
				s.Border.BorderStyle = _bs;
			if(s.Border.Thickness != _w)
				s.Border.Thickness = _w;
			if(s.Border.Rounding.LeftTop != _r0)
				s.Border.Rounding.LeftTop = _r0;
			if(s.Border.Rounding.RightTop != _r1)
				s.Border.Rounding.RightTop = _r1;
			if(s.Border.Rounding.RightBottom != _r2)
				s.Border.Rounding.RightBottom = _r2;
			if(s.Border.Rounding.LeftBottom != _r3)
				s.Border.Rounding.LeftBottom = _r3;
		}

		#region Construction
		public BorderPicker(): base()
		{
		}
		#endregion Construction

		#region Event handlers
		/// <summary>
		/// A value of -1 means no limit: setLimits ignores anything not above zero, so the dialog
		/// keeps its own spinner maximums.
		/// </summary>
		int _wMax = -1;
		int _rMax = -1;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		protected override void OnClick(EventArgs e)
		{
			// Stays true for the whole modal dialog and is cleared only after the base click
			// handling.
			_isDialog = true;

			BorderPickerForm f = new BorderPickerForm(this);
			f.setLimits(_wMax, _rMax);
			f.Color = _clr;
			f.BorderStyle = _bs;
			f.Thickness = _w;
			f.R0 = _r0;
			f.R1 = _r1;
			f.R2 = _r2;
			f.R3 = _r3;
			f.ShowDialog();
			// Values are read back whatever result the dialog returned.
			_clr = f.Color;
			_bs = f.BorderStyle;
			_r0 = f.R0;
			_r1 = f.R1;
			_r2 = f.R2;
			_r3 = f.R3;
			_w = f.Thickness;
			Text = C1.Util.Localization.LocalizationManager.GetString("Border: ") + _bs.ToString();

			base.OnClick (e);
			_isDialog = false;
		}
		#endregion Event handlers

	}
}
