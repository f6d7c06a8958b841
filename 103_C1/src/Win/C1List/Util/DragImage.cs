/*
 * Draws a bitmap straight onto the screen device context, first copying the screen pixels it will
 * cover into an off-screen bitmap so they can be put back. The constructor gets the device
 * contexts, saves the background, sets up opacity and draws the image. Moving restores the old
 * background, saves the pixels at the new place and draws again. EndDrag restores the screen,
 * releases every GDI handle and disposes the bitmap, after which the instance cannot be used. By
 * default the image is centred on _location.
 */
using System; 
using System.Drawing;
using System.Drawing.Imaging;
using C1.Util;

namespace C1.Win.C1List.Util
{
	internal class DragImage
	{

		internal Point _location;

		protected Bitmap _origBmp;
		private IntPtr _hdcScreen, _hdcMem, _hbmpBack, _hbmpPrev;
		private Graphics _graphicsScreen;
		
		private ImageAttributes _imageAtt;

		private bool _hidden = false;

		//---------------------------------------------------------------------
		// Creation & destruction routines
		//---------------------------------------------------------------------

		public DragImage
			(System.Drawing.Bitmap bmp, Point location)
		{
			_origBmp = bmp;
			_location = location;

			//Get device contexts (screen hdc for writing on screen)
			_hdcScreen = C1.Util.Win32.GetDC(new IntPtr(0));
			_graphicsScreen = System.Drawing.Graphics.FromHdc(_hdcScreen);

			_createBackgroundBMP();
			_saveBackground();
			// Must run before the first draw, because _displayBMP uses the attributes set here; an
			// override that sets nothing leaves them null.
			setTransparency();
			_displayBMP();
		}

		public void Hide()
		{
			if(!_hidden) 
			{
				_hidden = true;
				// Puts back the saved pixels; calling it again while already hidden does nothing.
				_displayBackground();
			}
		}
		public void Show()
		{
			_hidden = false;
			_saveBackground();
			_displayBMP();
		}

		public void Drag(Point location)
		{
			// Skips the redraw only when the image is visible and has not moved. A hidden image is
			// always redrawn here, which also shows it again.
			if(!_hidden && location.Equals(_location)) return;

			if(!_hidden)
			{
				_displayBackground();
			}
			_location = location;
			_saveBackground();
			_displayBMP();
		}

		public void EndDrag(Point p)
		{
			// The screen is restored before the memory DC and its bitmap are released.
			_displayBackground();
			
			//Restore previously selected object before releasing the GDI resources
			C1.Util.Win32.SelectObject(_hdcMem, _hbmpPrev);

			C1.Util.Win32.DeleteObject(_hbmpBack);
			C1.Util.Win32.DeleteDC(_hdcMem);
			_graphicsScreen.Dispose();
			C1.Util.Win32.ReleaseDC(new IntPtr(0),_hdcScreen);

			_origBmp.Dispose();
		}
		public void EndDrag()
		{
			EndDrag(_location);
		}

		internal bool Contains(Point pt)
		{
			Rectangle dragBounds = new Rectangle(xPos(),yPos(),Width,Height);
			return dragBounds.Contains(pt);
		}

		internal virtual int xPos()
		{
			// Integer division centres the image. For example, with width 31 and location X 100,
			// the left edge is 100 - 15 = 85.
			return _location.X - (int)(_origBmp.Width / 2);
		}
		internal virtual int yPos()
		{
			return _location.Y - (int)(_origBmp.Height / 2);
		}

		internal int Width
		{
			get { return _origBmp.Width; }
		}
		internal int Height
		{
			get { return _origBmp.Height; }
		}

		internal bool isHidden
		{
			get {return _hidden; }
		}

		//---------------------------------------------------------------------
		// Private Stuff
		//---------------------------------------------------------------------

		private void _createBackgroundBMP ()
		{
			_hdcMem = C1.Util.Win32.CreateCompatibleDC(_hdcScreen);
			_hbmpBack = C1.Util.Win32.CreateCompatibleBitmap(_hdcScreen,_origBmp.Width,_origBmp.Height);
			// The object that was selected before is kept, so EndDrag can select it back before
			// deleting the background bitmap.
			_hbmpPrev = C1.Util.Win32.SelectObject(_hdcMem,_hbmpBack);
		}

		private void _saveBackground() 
		{
			int x = xPos();
			int y = yPos();
			// Copies the screen area under the image into the memory bitmap, using the same size
			// and position that _displayBackground writes back.
			C1.Util.Win32.BitBlt (_hdcMem, 0, 0, _origBmp.Width, _origBmp.Height, _hdcScreen, x, y, (int) C1.Util.Win32.RasterOp.SRCCOPY); 
		}

		private void _displayBackground() 
		{
			int x = xPos();
			int y = yPos();
			C1.Util.Win32.BitBlt(_hdcScreen,x,y,_origBmp.Width,_origBmp.Height,_hdcMem,0,0,(int) C1.Util.Win32.RasterOp.SRCCOPY); 
		}

		private void _displayBMP() 
		{
			// Drawing always marks the image visible, whichever path called it.
			_hidden = false;
			int x = xPos();
			int y = yPos();
			_graphicsScreen.DrawImage
				(
				_origBmp, 
				new Rectangle(x, y, _origBmp.Width, _origBmp.Height), 
				0,0,_origBmp.Width,_origBmp.Height,
				GraphicsUnit.Pixel,
				_imageAtt);
		}

		/// <summary>
		/// This matrix keeps red, green and blue unchanged and scales alpha by 0.8.
		/// </summary>
		internal virtual void setTransparency() 
		{
			// draw the image with 80% opacity
			float[][] matrixArray = {
										new float[] {1,0,0,0,0},
										new float[] {0,1,0,0,0},
										new float[] {0,0,1,0,0},
										new float[] {0,0,0,.8f,0},
										new float[] {0,0,0,0,1}
									};

			ColorMatrix transMatrix = new ColorMatrix(matrixArray);
			_imageAtt = new ImageAttributes();
			_imageAtt.SetColorMatrix(transMatrix,ColorMatrixFlag.Default,ColorAdjustType.Bitmap);
		}

	}
}
