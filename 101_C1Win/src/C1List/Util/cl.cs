using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;

using C1.Win.C1List.Styles;
using C1.Util.BaseControls;
using C1.Win.C1List;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// This class implements a simple popup type window to display tooltip information for the grid control.
	/// </summary> 

	internal class CellToolTip : C1.Util.BaseControls.PopupToolWindow
	{	
		#region variables

		private Style2 ozDrawStyle = null;
		#endregion

		#region constructors 
		internal CellToolTip() : base()
		{
			this.BackColor = System.Drawing.SystemColors.Info;			
			// Double buffering prevents flicker when the tip text is redrawn.
			this.SetStyle(ControlStyles.DoubleBuffer, true);			
			// Not selectable, so showing the tip does not take focus away from the list.
			this.SetStyle(ControlStyles.Selectable, false);			
		}
		#endregion

		#region public

		// public
		internal void ShowAt(string strTip, Point location, Style2 style, SizeF a_uiPreferredCellSize)
		{
			ShowTextAt(strTip,location,style,a_uiPreferredCellSize,0,false);
		}
		/// <summary>
		/// Sizes the window to the measured text and then shows nothing by itself. The caller must
		/// make it visible. The Graphics created here is never disposed.
		/// </summary>
		internal void ShowTextAt(string strTip, Point location, Style2 style, SizeF a_uiPreferredCellSize,int minWidth,bool clipText)
		{
			System.Drawing.SizeF szPreferedSize;
			System.Drawing.Size changedSize;

			ozDrawStyle = style;


			System.Drawing.Graphics g = CreateGraphics();
			szPreferedSize = style.MeasureText(g,strTip,a_uiPreferredCellSize);

			// Adds two pixels of width to the measured size before rounding up. For example, 57.3
			// becomes 59.3, which rounds up to 60.
			szPreferedSize.Width = szPreferedSize.Width + 2;
			changedSize = System.Drawing.Size.Ceiling(szPreferedSize);
			// minWidth of zero or less means no minimum. clipText is not used.
			if (minWidth > 0 && changedSize.Width < minWidth)
				changedSize.Width = minWidth;

			this.SetBounds(location.X,location.Y,changedSize.Width,changedSize.Height);

			this.Text = strTip;
		}
		#endregion		

		#region protected

		protected override void OnPaint(PaintEventArgs pevent)
		{
			if (ozDrawStyle != null)
				ozDrawStyle.DrawText(pevent.Graphics,this.ClientRectangle,this.Text);
		}
		#endregion	

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (!this.DesignMode) 
				{	
					cp.Style = WS_POPUP | WS_BORDER;	
					cp.ExStyle = WS_EX_TOOLWINDOW |	WS_EX_TOPMOST;				
				}
				return cp;
			}
		}		 
	}
	
	/// <summary>
	/// Represents the class which stores any drag and drop image
	/// and its state.
	/// </summary>
	internal class DragImageOverlay 
	{
		#region variables

		/// <summary>
		/// Raster operation code for a straight copy in BitBlt.
		/// </summary>
		private const int SRCCOPY = 0x00CC0020;

		internal System.Drawing.Point location;

		// data
		protected System.Drawing.Bitmap image;
		// we hold these values as an optimization, so we don't need to constantly
		// recreate them.
		private IntPtr hScrDC;
		private IntPtr hBmpDC;
		private IntPtr hBmp;
		private IntPtr hOldBmp;
		private System.Drawing.Graphics bmpGraphics;
		private System.Drawing.Imaging.ImageAttributes imgAttributes;

		// write a flag so we know if it's erased
		private bool bErased = false;
		#endregion

		#region constructors 
		/// <summary>
		/// Draws directly on the screen DC. Before each draw, the screen pixels under the image are
		/// copied into a memory bitmap so that erasing can blit them back. Release must be called
		/// to free the GDI handles.
		/// </summary>
		public DragImageOverlay(System.Drawing.Bitmap bmp, System.Drawing.Point location)
		{
			// store the image and location
			image = bmp;
			this.location = location;
			
			// create DCs and GDI+ wrappers
			hScrDC = C1.Util.NativeMethods.GetDC(new IntPtr(0));
			bmpGraphics = System.Drawing.Graphics.FromHdc(hScrDC);
			CreateDCs();
			// The background must be saved before the first draw, or erasing would restore the
			// drag image itself.
			SaveBitmapExtents();
			// Called from the constructor as a virtual method, so an override runs before the
			// subclass constructor body.
			InitializeColorMatrix();
			// draw ourselves
			DrawDrag();
		}
		#endregion
		/* public methods */
		#region public methods 
		/// <summary>
		/// Erase any current drag image
		/// </summary>
		public void Hide()
		{
			// Guards against erasing twice. A second erase would do no harm by itself, but it
			// would be redundant work.
			if(!bErased)
			{
				bErased = true;
				EraseDrag();
			}
		}

		/// <summary>
		/// Draw the drag image
		/// </summary>
		public void Show()
		{
			bErased = false;
			// The screen may have changed while the image was hidden, so the background is
			// captured again before drawing.
			SaveBitmapExtents();
			DrawDrag();
		}
		/// <summary>
		/// Move the image (by drawing at the new location)
		/// </summary>
		/// <param name="pt">new location</param>
		public void MoveTo(System.Drawing.Point pt)
		{
			// don't move if the same location.  
			if(!bErased && pt.Equals(location)) 
				return;

			// if its been drawn, erase first
			if(!bErased)
				EraseDrag();

			location = pt;

			// update the bitmap background, then draw the new image
			SaveBitmapExtents();
			// Order matters: erase at the old spot, move, save the new background, then draw.
			// Saving after drawing would capture the image itself.
			DrawDrag();
		}

		/// <summary>
		/// Cleanup.
		/// </summary>
		/// <param name="pt">point at which to stop image update</param>
		public void ReleaseResources(System.Drawing.Point pt)
		{
			// restore the background
			EraseDrag();

			// cleanup
			C1.Util.NativeMethods.SelectObject(hBmpDC,hOldBmp);
			C1.Util.NativeMethods.DeleteObject(hBmp);
			C1.Util.NativeMethods.DeleteDC(hBmpDC);
			bmpGraphics.Dispose();
			C1.Util.NativeMethods.ReleaseDC(new IntPtr(0),hScrDC);
			// Disposes the caller's bitmap, so the overlay owns the image passed in.
			image.Dispose();				
				
		}
		public void Release()
		{
			ReleaseResources(location);
		}
		#endregion

		#region internal methods 
		/// <summary>
		/// HitTest - does this point lie within the drag image
		/// </summary>
		/// <param name="pt">Point to test</param>
		/// <returns>true if it hits the image, else false</returns>
		internal bool ContainsPoint(System.Drawing.Point pt)
		{
			// create a rectangle based on our extents
			System.Drawing.Rectangle r = new System.Drawing.Rectangle(GetLeft(),
				GetTop(),
				ImageWidth,
				ImageHeight);
			// test
			return r.Contains(pt);

		}

		/// <summary>
		/// Descendents over-ride this to do custom image adjustment.
		/// </summary>
		internal virtual int GetLeft() 
		{ 
			// By default the image is centred on location. For example, a 40x20 image at (100,50)
			// spans from (80,40).
			return location.X - (image.Width/2);
		}
		/// <summary>
		/// Descendents over-ride this to do custom image adjustment.
		/// </summary>
		internal virtual int GetTop()
		{
			return location.Y - (image.Height/2);
		}
		/// <summary>
		/// Descendents over-ride this to do custom image adjustment.
		/// </summary>
		internal virtual void InitializeColorMatrix()
		{
			// An identity color matrix except that alpha is scaled by 0.8, which draws the image
			// at 80% opacity.
			Single[][] ptsArray ={new Single[] {1, 0, 0, 0, 0},
									 new Single[] {0, 1, 0, 0, 0},
									 new Single[] {0, 0, 1, 0, 0},
									 new Single[] {0, 0, 0, 0.8f, 0},
									 new Single[] {0, 0, 0, 0, 1}};
			System.Drawing.Imaging.ColorMatrix clrMatrix = new System.Drawing.Imaging.ColorMatrix(ptsArray);
			imgAttributes = new System.Drawing.Imaging.ImageAttributes();
			imgAttributes.SetColorMatrix(clrMatrix, 
				System.Drawing.Imaging.ColorMatrixFlag.Default, 
				System.Drawing.Imaging.ColorAdjustType.Bitmap);
		}
		#endregion

		#region properties 
		internal int ImageWidth{ get{ return image.Width; } }
		internal int ImageHeight{ get{ return image.Height; } }
		/// <summary>
		/// Returns the erased flag, which is true after Hide, despite the name.
		/// </summary>
		internal bool IsBackgroundSaved{ get{ return bErased; } }
		#endregion
		#region private methods 
		private void CreateDCs()
		{
			// create the bitmap DC
			hBmpDC = C1.Util.NativeMethods.CreateCompatibleDC(hScrDC);
			
			// then create a bitmap of the image's size
			hBmp = C1.Util.NativeMethods.CreateCompatibleBitmap(hScrDC,image.Width,image.Height);

			// The previous bitmap is kept so that it can be put back before cleanup.
			hOldBmp = C1.Util.NativeMethods.SelectObject(hBmpDC,hBmp);
		}

		private void SaveBitmapExtents()
		{
			int xx = GetLeft();
			int yy = GetTop();

			// and blit the one to the other
			C1.Util.NativeMethods.BitBlt(hBmpDC,
				0,			// dest X
				0,			// dest Y
				image.Width,	// width
				image.Height,// height
				hScrDC,		// Source DC
				xx,			// source X
				yy,			// source Y
				SRCCOPY);
		}

		private void DrawDrag()
		{
			bErased = false;
			int xx = GetLeft();
			int yy = GetTop();

			// draw the image with the color matrix applied
			bmpGraphics.DrawImage(image,
				new System.Drawing.Rectangle(xx, yy, image.Width, image.Height),
				0,
				0,
				image.Width,
				image.Height,
				System.Drawing.GraphicsUnit.Pixel,
				imgAttributes);
		}

		private void EraseDrag()
		{
			int xx = GetLeft();
			int yy = GetTop();

			// and blit the one to the other
			C1.Util.NativeMethods.BitBlt(hScrDC,
				xx,	// Dest X
				yy,	// Dest Y
				image.Width,	// One-to-one width
				image.Height,// One-to-one height
				hBmpDC,		// Source DC
				0,
				0,
				SRCCOPY);
		}
		#endregion
	}

	/// <summary>
	/// this class draws its bitmap without blending
	/// </summary>
	internal class PlainDragImageOverlay : DragImageOverlay
	{
		#region constructors
		public PlainDragImageOverlay(System.Drawing.Bitmap bmp, System.Drawing.Point location)
			: base(bmp, location)
		{
		}
		#endregion
		#region internal
		/// <summary>
		/// Leaves imgAttributes null, so DrawImage draws the bitmap without any alpha change.
		/// </summary>
		internal override void InitializeColorMatrix()
		{
		}
		internal override int GetTop()
		{
			// Keeps horizontal centring but puts the top edge at location.Y.
			return location.Y;
		}
		#endregion

	}
}
