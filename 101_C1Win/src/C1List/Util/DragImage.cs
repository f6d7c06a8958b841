/*
 * Moves a semi-transparent bitmap over the screen device context. Before drawing, it saves the
 * pixels underneath into an off-screen bitmap, and it restores them before each move. The
 * constructor takes the screen DC, selects a background bitmap into a memory DC, saves the
 * background and draws. Drag, Hide and Show keep the saved copy and the visible image in step.
 * EndDrag restores the background and releases every GDI handle, so it must be the last call.
 */
namespace C1.Win.C1List.Util {
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;

	internal class DragImage {
		internal Point m_location;
		private IntPtr m_hdc;
		private IntPtr m_hdcMem;
		private IntPtr m_hbmBack;
		private IntPtr m_hbmPrev;
		private bool m_hidden = false;
		private System.Drawing.Graphics m_screen;
		protected Bitmap m_bmp;
		private ImageAttributes m_imageAtt;
		private int m_height;
		private int m_width;

		// m_bmp has image of control you're dragging.
		// m_hbmBack stores a copy of the background under the drag image.
		// m_location is current position of drag image to screen
	
		public DragImage(Bitmap bmp, Point p){
			m_bmp = bmp;
			m_height = bmp.Height;
			m_width = bmp.Width;
			m_location = p;

			m_hdc = C1.Util.Win32.GetDC(new IntPtr(0));
			m_screen = Graphics.FromHdc(m_hdc);
			
			// The memory DC and bitmap must exist before the background is copied into them, and
			// the attributes must be set before the first draw.
			_createBackgroundBMP();
			_saveBackground();
			setTransparency();
			_displayBMP();

			
		}

		public void Drag(Point p){
			// A visible image at the same point is left alone. When hidden, the background is
			// already restored, so it is not painted back again.
			if ( !m_hidden && p.X == m_location.X && p.Y == m_location.Y) return;
			if (!m_hidden) _displayBackground();
			m_location = p;
			_saveBackground();
			_displayBMP();
		}

		public void Hide() {
			if (!m_hidden){
				m_hidden = true;
				_displayBackground();
			}
		}
		public void Show() {
			m_hidden = false;
			// The screen may have changed while hidden, so the background is saved again before
			// drawing.
			_saveBackground();
			_displayBMP();
		}

		public void EndDrag(Point p){
			
			_displayBackground();
			// The original bitmap is reselected so the background bitmap can be deleted; then both
			// DCs are freed.
			C1.Util.Win32.SelectObject(m_hdcMem, m_hbmPrev);

			C1.Util.Win32.DeleteObject(m_hbmBack);
			C1.Util.Win32.DeleteDC(m_hdcMem);
			m_screen.Dispose();

			C1.Util.Win32.ReleaseDC(new IntPtr(0), m_hdc);
			m_bmp.Dispose();
			
		}
		public void EndDrag(){ EndDrag(m_location); }

		internal virtual void setTransparency() {
			
			float[][] arrColorMatrix={

									 new float[] { 1, 0, 0, 0, 0 },
									 new float[] { 0, 1, 0, 0, 0 },
									 new float[] { 0, 0, 1, 0, 0 },
									 new float[] { 0, 0, 0, 0.8f, 0 },
									 new float[] { 0, 0, 0, 0, 1 }};
			
			ColorMatrix clrMatrix = new ColorMatrix(arrColorMatrix);
			
			//adjust alpha
			m_imageAtt = new ImageAttributes();
			m_imageAtt.SetColorMatrix( clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

		}

		internal virtual int xPos() {
			// Centres the image on m_location; a 40-wide bitmap at X 100 starts at 80.
			return (m_location.X-m_width/2);
		}

		internal virtual int yPos() {
			return (m_location.Y-m_height/2);
		}



		/// <summary>
		/// Make a copy of the background for later restoration.
		/// </summary>
		private void _saveBackground(){
			int x = xPos();
			int y = yPos();

			C1.Util.Win32.BitBlt(m_hdcMem, 0, 0, m_bmp.Width, m_bmp.Height, m_hdc, x, y, C1.Util.Win32.RasterOp.SRCCOPY);
		}

		/// <summary>
		/// Create a bitmap to store background under the drag image
		/// </summary>
		private void _createBackgroundBMP(){
			m_hdcMem = C1.Util.Win32.CreateCompatibleDC(m_hdc);
			m_hbmBack = C1.Util.Win32.CreateCompatibleBitmap(m_hdc, m_bmp.Width, m_bmp.Height);
			m_hbmPrev = C1.Util.Win32.SelectObject(m_hdcMem, m_hbmBack);
		}


		/// <summary>
		/// Display the previously stored background in its place
		/// </summary>
		private void _displayBackground() {
			int x = xPos();
			int y = yPos();

			C1.Util.Win32.BitBlt(m_hdc, x, y, m_bmp.Width, m_bmp.Height, m_hdcMem, 0, 0, C1.Util.Win32.RasterOp.SRCCOPY);
		}


		/// <summary>
		/// Displays the drag image on screen
		/// </summary>
		private void _displayBMP(){
			
			m_hidden = false;
			int x = xPos();
			int y = yPos();
			m_screen.DrawImage(m_bmp, 
								new Rectangle(x, y, m_bmp.Width, m_bmp.Height), 
								0, 0, 
								m_bmp.Width, m_bmp.Height,
								GraphicsUnit.Pixel, m_imageAtt);
		}

		internal bool Contains(Point pt){
			Rectangle r = new Rectangle(xPos(), yPos(), Width, Height);
			return r.Contains(pt);
		}

		internal int Width { get {
			return m_bmp.Width;
		}	}

		internal int Height { get {
			return m_bmp.Height;
		}	}

		internal bool isHidden { get {
			return m_hidden;
		}	}


	}
}
