/*
 * Button that shows the chosen font's name and point size and opens the standard font dialog on
 * click; Click is raised only when the dialog returns OK.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DorviRo.Designer
{
    /// <summary>
    /// Display a <see cref="FontButton"/> control.
    /// Use with <see cref="FontCell"/>.
    /// </summary>
    internal class FontButton : Button
    {
		private Font _font;

		public Font Value
		{
			get { return _font; }
			set 
			{
				_font = value;
				if (_font != null)
				{
					// Two lines, e.g. Arial at 10 points shows "Arial" and "10pt"; the button's
					// own font takes the chosen family and style but keeps its current size. A
					// null value leaves text and font unchanged.
					Text = string.Format("{0}\n{1}pt", _font.Name, _font.SizeInPoints);
					Font = new Font(_font.FontFamily, Font.Size, _font.Style, Font.Unit);
				}
			}
		}

		protected override void OnClick(EventArgs e)
		{
			FontDialog fd = new FontDialog();
			fd.Font = _font;
			if (fd.ShowDialog() != DialogResult.OK)
				return;
			Value = fd.Font;
			base.OnClick(e);
		}
    }
}
