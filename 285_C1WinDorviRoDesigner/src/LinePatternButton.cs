using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Display a <see cref="LinePatternButton"/> control.
	/// Use with <see cref="LinePatternCell"/>.
	/// </summary>
	internal class LinePatternButton : LineButton
	{
		private static string _sNoLine;
		private static string _sLine;

		/// <summary>
		/// Create a new instance of a <see cref="LinePatternButton"/>.
		/// </summary>
		public LinePatternButton()
		{
			// The localized strings are static, so they are loaded once and shared by every
			// instance.
			if (_sNoLine == null)
			{
				_sNoLine = C1.Util.Localization.LocalizationManager.GetString("No line");
				_sLine = C1.Util.Localization.LocalizationManager.GetString("Line");
			}
			this.Items = Enum.GetValues(typeof(LinePatternEnum));
			_lb.SelectedIndex = 0;
		}

        /// <summary>
        /// Override to define pen.
        /// </summary>
		protected override Pen CreatePen(Color clr, int index)
		{
			LinePatternEnum lineType = LinePatternEnum.None;
			// called by drawing code to color chip on current item
			if (index == -1)
			{
				if (_value != null)
					lineType = (LinePatternEnum)_value;
			}
				// called by drawing code to color chip on a list item
			else
			{
				lineType = (LinePatternEnum)_lb.Items[index];
			}
			if (lineType != LinePatternEnum.None)
			{
				Pen pen = new Pen(clr, 2);
				// The enum value is cast straight to DashStyle, so its non-None values must match
				// DashStyle numbers.
				pen.DashStyle = (DashStyle)lineType;
				return pen;
			}
			return null;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// The caption text follows the list selection, not the stored value.
			if (_lb.SelectedItem != null)
			{
				if ((LinePatternEnum)_lb.SelectedItem == LinePatternEnum.None)
				{
					Text = _sNoLine;
				}
				else
				{
					Text = _sLine;
				}
			}
			base.OnPaint(e);
		}
	}
}
