/*
 * Label that paints its text on one line inside a sunken border, cutting overlong text with an
 * ellipsis instead of wrapping.
 */
using System.Windows.Forms;
using System.Drawing;


namespace C1.Win.C1PrintPreview
{
	internal class EllipsisLabel : System.Windows.Forms.Label
	{
		private StringFormat stringFormat = new StringFormat();

		public EllipsisLabel()
		{
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;		
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Clears the invalidated area itself, because this override never calls the base
			// painting.
			e.Graphics.FillRectangle(SystemBrushes.Control, e.ClipRectangle);

			ControlPaint.DrawBorder3D(e.Graphics,0,0,base.Width,base.Height,Border3DStyle.SunkenOuter);

			// A one-pixel inset keeps the text off the border.
			RectangleF layoutRect = new RectangleF(base.ClientRectangle.X + 1, base.ClientRectangle.Y + 1, 
				base.ClientRectangle.Width - 2, base.ClientRectangle.Height - 2);

			e.Graphics.DrawString(Text,this.Font,SystemBrushes.ControlText,layoutRect, stringFormat);
		}
	}
}
