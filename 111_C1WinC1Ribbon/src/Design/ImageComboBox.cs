/*
 * Owner-draws a drop-down list that shows one image value: the image goes in a framed square and
 * the name of its runtime type is drawn beside it. The item height follows the small or large
 * image mode. The getter and setter pairs for DropDownStyle and ItemHeight report the current
 * style and height, and their setters discard the value they are given.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using C1.Win.C1Ribbon;

namespace C1.Win.C1Ribbon.Design
{
	internal class ImageComboBox : C1.Util.Design.UITypeEditorControl
	{
		/// <summary>
		/// Shared by every instance and built once in the static constructor, it centres the
		/// caption vertically within the text rectangle.
		/// </summary>
		private static readonly StringFormat _strFormat;
		bool _large = false;

		public ImageComboBox()
			: base(new ImageEditor(), true)
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			ItemHeight = RibbonMetrics.Scale(22);

		}

		static ImageComboBox()
		{
			_strFormat = new StringFormat();
			_strFormat.LineAlignment = StringAlignment.Center;
		}

		public ComboBoxStyle GetDropDownStyle()
		{
			return ComboBoxStyle.DropDownList;
		}

		public void SetDropDownStyle(ComboBoxStyle value)
		{
		}

		public Image GetImage()
		{
			return Value is Image ? ( Image )Value : null;
		}

		public void SetImage(Image value)
		{
			Value = value;
		}

		public bool GetUseLargeImage()
		{
			return _large;
		}

		public void SetUseLargeImage(bool value)
		{
			if (value != _large)
			{
				_large = value;
				// 38 is a 32-pixel image with a 3-pixel margin above and below (3+32+3), and 22 is
				// 3+16+3, so an item just fits its image before scaling.
				ItemHeight = RibbonMetrics.Scale( ( value ? 38 : 22 ) );
			}
		}

		public int GetItemHeight()
		{
			return ItemHeight;
		}

		public void SetItemHeight(int value)
		{
		}
		
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Image img = GetImage();
			// The caption is the image's type name, for example "Bitmap"; it is empty when no
			// image is set.
			string caption = img == null ? string.Empty : img.GetType().Name;

			int rectDelta = RibbonMetrics.Scale( 2 );
			int borderDelta = RibbonMetrics.Scale( 3 );
			int textSpacing = RibbonMetrics.Scale( 5 );
			int offset = RibbonMetrics.Scale( 8 );
			int imgSize = RibbonMetrics.Scale( 16 );
			int imgSizeLarge = RibbonMetrics.Scale( 32 );
			Rectangle imageRect = _large ?
				new Rectangle( e.Bounds.X + borderDelta, e.Bounds.Y + borderDelta, imgSizeLarge, imgSizeLarge ) :
				new Rectangle( e.Bounds.X + borderDelta, e.Bounds.Y + borderDelta, imgSize, imgSize );
			Rectangle textRect = new Rectangle(
				imageRect.Right + textSpacing, e.Bounds.Y, e.Bounds.Width - imageRect.Width - offset, e.Bounds.Height );


			Graphics g = e.Graphics;
			using (SolidBrush backgroundBrush = new SolidBrush(e.BackColor))
			using (SolidBrush foreBrush = new SolidBrush( e.ForeColor ))
			using (Pen imgPen = new Pen( e.ForeColor ))
			{
				// draw background
				g.FillRectangle( backgroundBrush, e.Bounds );
				// draw image
				if (img != null)
					g.DrawImage( img, imageRect );
				// The frame is drawn even without an image; at scale 1 a small image at
				// (3,3,16,16) gets a frame at (1,1) sized 19×19.
				g.DrawRectangle( imgPen, imageRect.X - rectDelta, imageRect.Y - rectDelta, imageRect.Width + borderDelta, imageRect.Height + borderDelta );
				g.DrawString( caption, Font, foreBrush, textRect, _strFormat );
			}
		}
	}
}
