using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace C1.Design.Util
{
	internal class ToolStripFontComboBox : ToolStripControlHost
	{
		FontComboBox _combo;
		public ToolStripFontComboBox()
			: base(new FontComboBox() )
		{
			_combo = Control as FontComboBox;
		}

		public FontComboBox ComboBox
		{
			get { return _combo; }
		}

	}

	internal class FontComboBox : ComboBox
	{
		Bitmap _ttimg;

		//maximum width of all items in drop down.
		int _maxwid;

		//width of _ttimg + spacer
		int _imgWidth;

		public FontComboBox ()
		:base()
		{

			MaxDropDownItems = 20;
			IntegralHeight = false;
			Sorted= false;
			DropDownStyle = ComboBoxStyle.DropDownList;
			// Owner-drawn variable mode is what makes OnMeasureItem run per item, so each font can
			// get its own height.
			DrawMode = DrawMode.OwnerDrawVariable;

			//show installed fonts.
			if (!DesignMode)
			{
				Items.Clear();
				
				foreach (FontFamily family in FontFamily.Families)
				{
					// Only families with a Regular style are listed, because drawing creates each
					// font with the default Regular style.
					if (family.IsStyleAvailable (FontStyle.Regular))
					{
						Items.Add (family.Name);
					}
				}
			}

			if (Items.Count > 0)
			{
				SelectedIndex = 0;
			}

			//get the image to be displayed next to TrueType fonts.
			_ttimg = getTrueTypeImage();
			// Blue pixels in the icon become transparent, so the icon must not use blue for
			// visible parts.
			_ttimg.MakeTransparent (Color.Blue);
			// The icon width plus a quarter of it as a gap; for a 16-pixel icon that is 16 + 4 =
			// 20.
			_imgWidth = _ttimg.Width + (_ttimg.Width/4);
		}

		//get the image of the true type font (kind of like earring "TT" with a blue circle around it).
		private Bitmap getTrueTypeImage()
		{
			Stream st = new MemoryStream (Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQBAMAAADt3eJSAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAADBQTFRFAAAAgAAAAIAAgIAAAACAgACAAICAwMDAgICA/wAAAP8A//8AAAD//wD/AP//////TxMmSQAAAEFJREFUGNNjOAMFDAjG8fLy8howo6b8OIRxpvwMlFHAwMDAA1JcwMNwAMIAiqMyykGmARHQHAaYyRgMoDnIlkIBACSnUhNGh1mXAAAAAElFTkSuQmCC"));
			Bitmap bmp = new Bitmap (st);
			return bmp;
		}


		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			if (e.Index > -1)
			{
				int wid = 0;
				string s = Items[e.Index].ToString();
				// Measuring needs a Graphics for this control, since no Graphics is passed in.
				using (Graphics g = this.CreateGraphics())
				using (Font f = new Font (s, 10f))
				{
					e.ItemHeight = (int) g.MeasureString (s, f).Height;
					wid = (int) g.MeasureString (s, f).Width;
				}
				//add the image size, since some fonts may have the image beside it.
				wid += _imgWidth;

				// _maxwid only grows; it holds the widest item measured so far and sizes the
				// drop-down.
				if ( wid > _maxwid)
				{
					_maxwid = wid;
				}

				//limit the height to 20
				if (e.ItemHeight > 20) e.ItemHeight = 20;
			}
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index > -1)
			{
				Font font;
				int imgOfset = _imgWidth;

				//no image and the control's own font in the edit portion
                if ((e.State & DrawItemState.ComboBoxEdit) != 0) imgOfset = 0;
				string s = Items[e.Index].ToString();
				
				if (imgOfset == 0)
				{
					font = this.Font;
				}
				else
				{
					font = new Font (s, 10f);
				}
                SolidBrush backBrush = null;
                SolidBrush fontBrush = null;
                if ((e.State & DrawItemState.Focus) == 0)
                {
                    backBrush = new SolidBrush(SystemColors.Window);
                    fontBrush = new SolidBrush(SystemColors.WindowText);
                }
                else {
                    backBrush = new SolidBrush(SystemColors.Highlight);
                    fontBrush = new SolidBrush(SystemColors.HighlightText);
                }
                e.Graphics.FillRectangle(backBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                // Text starts after the icon slot, which is reserved even in rows where the icon
                // is drawn.
                e.Graphics.DrawString(s, font, fontBrush, e.Bounds.X + imgOfset, e.Bounds.Y);
                backBrush.Dispose();
                fontBrush.Dispose();

				if (imgOfset != 0)
				{
					e.Graphics.DrawImage (_ttimg, new Point (e.Bounds.X, e.Bounds.Y));
					font.Dispose();
				}
			}
			base.OnDrawItem(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			// The width is set before the list opens; base.OnDropDown is not called, so the
			// DropDown event is not raised.
			DropDownWidth = _maxwid + 5;
		}
	}
}
