/*
 * Shows a translucent copy of a bitmap straight on the screen as a drag ghost, with no window of
 * its own. Before each draw, the screen pixels under the image are copied into an off-screen
 * bitmap, and hiding or moving the ghost copies them back, so each draw must be undone before the
 * next. ColumnIndicator keeps that cycle but anchors its top edge at the location and skips the
 * translucency. EndDrag must be the last call, since it frees the device contexts and the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.C1List.Util
{
	internal class ColumnIndicator : DragImage
	{
		public ColumnIndicator(System.Drawing.Bitmap bmp, System.Drawing.Point location)
			: base(bmp, location)
		{
		}

		/// <summary>
		/// Leaves _ia null, so drawTranparent paints the indicator without the alpha matrix.
		/// </summary>
		internal override void setTransparency()
		{
		}

		/// <summary>
		/// X stays centred by the base xPos; only Y changes, so a location Y of 40 puts the top
		/// edge at 40 instead of 40 minus half the height.
		/// </summary>
		internal override int yPos()
		{
			Point pt = _location;
			return pt.Y;
		}
	}

	internal class DragImage
	{
		private const uint SRCCOPY = 0x00CC0020;

		public DragImage(System.Drawing.Bitmap bmp, System.Drawing.Point location)
		{
			_origBmp = bmp;
			_location = location;

			// The order matters: the memory bitmap must exist before backupBackgound copies into
			// it, and the virtual setTransparency runs here, before any derived constructor body.
			_hdc_Screen = C1.Util.Win.Win32.GetDC(new IntPtr(0));
			_graphicsScreen = Graphics.FromHdc(_hdc_Screen);
			createCompatibleDC();

			backupBackgound();
			setTransparency();
			drawTranparent();
		}

		// Hides the ghost cursor.
		public void Hide()
		{
			if (_fHidden == false)
			{
				_fHidden = true;
				restoreBackground();
			}
		}

		public void Show()
		{
			_fHidden = false;
			backupBackgound();
			drawTranparent();
		}

		// Moves the ghost cursor.
		public void Drag(System.Drawing.Point location )
		{
			// When hidden, the screen already shows the background, so the old rectangle is not
			// restored; the new draw also makes the ghost visible again.
			if (_fHidden == false && location.Equals(_location))
				return;

			if (_fHidden == false)
				restoreBackground();

			_location = location;
			backupBackgound();
			drawTranparent();
		}

		public void EndDrag(System.Drawing.Point p)
		{
			restoreBackground();

			// Clean-up!
			C1.Util.Win.Win32.SelectObject(_hdc_Mem, _hdc_OldBmp); // (Restore the old bmp)
			C1.Util.Win.Win32.DeleteObject(_hbmpBackup); // (delete backup buffer)
			C1.Util.Win.Win32.DeleteDC(_hdc_Mem); // (Delete memory DC

			_graphicsScreen.Dispose();
			C1.Util.Win.Win32.ReleaseDC(new IntPtr(0), _hdc_Screen);
			_origBmp.Dispose();
		}

	   // Overload. Ends the drag at the current position
		public void EndDrag()
		{
			EndDrag(_location);
		}

		internal bool Contains(System.Drawing.Point pt)
		{
			Rectangle r = new Rectangle(xPos(), yPos(), Width, Height);

			return r.Contains(pt);
		}

		private void createCompatibleDC()
		{
			_hdc_Mem    = C1.Util.Win.Win32.CreateCompatibleDC(_hdc_Screen);
			_hbmpBackup = C1.Util.Win.Win32.CreateCompatibleBitmap(_hdc_Screen, _origBmp.Width, _origBmp.Height);
			_hdc_OldBmp = C1.Util.Win.Win32.SelectObject(_hdc_Mem, _hbmpBackup);
		}

		private void backupBackgound()
		{
			int xCoord = xPos();
			int yCoord = yPos();

			C1.Util.Win.Win32.BitBlt(_hdc_Mem, 0, 0, _origBmp.Width, _origBmp.Height, _hdc_Screen, xCoord, yCoord, SRCCOPY);
		}

		private void restoreBackground()
		{
			int screen_x = xPos();
			int screen_y = yPos();
			C1.Util.Win.Win32.BitBlt(_hdc_Screen, screen_x, screen_y, _origBmp.Width, _origBmp.Height, _hdc_Mem, 0, 0, SRCCOPY);
		}

		private void drawTranparent()
		{
			_fHidden = false;

			int screen_x = xPos();
			int screen_y = yPos();

			_graphicsScreen.DrawImage(_origBmp,
				new Rectangle(screen_x, screen_y, _origBmp.Width, _origBmp.Height),
				0, 0, _origBmp.Width, _origBmp.Height,
				GraphicsUnit.Pixel,
				_ia);
		}

		internal virtual void setTransparency()
		{
			// Only the alpha row is scaled, so every pixel keeps its color at 80% of its opacity.
			ColorMatrix cm = new ColorMatrix(new float[][]
				{new float[]{1, 0, 0, 0, 0},
				 new float[]{0, 1, 0, 0, 0},
				 new float[]{0, 0, 1, 0, 0},
				 new float[]{0, 0, 0, (float)0.8, 0},
				 new float[]{0, 0, 0, 0, 1}});

			_ia = new ImageAttributes();
			_ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
		}

		internal virtual int xPos()
		{
			// Centres the image on _location: a 32-pixel-wide image at X 100 starts at 84.
			return (_location.X - _origBmp.Width/2);
		}

		internal virtual int yPos()
		{
			return (_location.Y - _origBmp.Height/2);
		}

		internal int Width
		{
			get { return _origBmp.Width;}
		}

		internal int Height
		{
			get { return _origBmp.Height;}
		}
		
		internal bool isHidden
		{
			get { return _fHidden;}
		}

		internal Point     _location;
		private IntPtr       _hdc_Screen;
		private IntPtr       _hdc_Mem;
		private IntPtr       _hbmpBackup;
		private IntPtr       _hdc_OldBmp;
		private Graphics     _graphicsScreen;
		protected Bitmap    _origBmp;
		private ImageAttributes _ia;
		private bool _fHidden;
	}
}
