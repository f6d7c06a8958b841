/*
 * Draws a bitmap on a parent control as a translucent drag ghost centred on a point. The owner
 * moves it with MoveTo and removes it with Hide or HideCurrent. Those calls only invalidate the
 * parent's old and new rectangles, so the parent's paint handler must call Paint to draw it.
 * Subclasses change where it is anchored through GetLeft and GetTop, and how it is drawn through
 * InitializeAttributes, which the constructor calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace App.Drag
{
	//---------------------------------------------------------------------
	// DragImage

	internal class DragImage : IDisposable
	{
		public DragImage(Bitmap bitmap, Point pt, Control parent)
		{
			parentControlRef = parent;
			this.Image = bitmap;
			this.height = bitmap.Height;
			this.width = bitmap.Width;
			Location = pt;
			// Starts hidden, so Paint draws nothing until the first MoveTo.
			this.hidden = true;
			this.InitializeAttributes();
		}

		//
		// Methods
		//
		public void Dispose()
		{
			this.Dispose2( true );
		}

		public virtual void Dispose2(bool disposing)
		{
			// The flag makes repeated calls do nothing; the bitmap is disposed only when disposing
			// is true.
			if (!this.disposed)
			{
				if (disposing && Image != null)
					Image.Dispose();
				this.disposed = true;
			}
		}

		public void MoveTo(Point point)
		{
			if(point.X == Location.X && point.Y == Location.Y)
				return;
			
			// The old rectangle must be invalidated before Location changes, because GetLeft and
			// GetTop are computed from Location.
			this.InvalidateParent();// redraw old location
			Location = point;
			this.InvalidateParent();// redraw new location
			hidden = false;
		}

		public void Hide(Point point)
		{
			if(!hidden)
			{
				this.InvalidateParent();// redraw the rectangle where the image is 
			}
			// After this reset, a MoveTo to (0,0) returns early and leaves the image hidden.
			Location = Point.Empty;
			hidden = true;
		}
		public void HideCurrent()
		{
			this.Hide(Location);
		}

		void InvalidateParent()
		{
			if (parentControlRef != null)
				parentControlRef.Invalidate(new Rectangle(GetLeft(), GetTop(), GetWidth(), GetHeight()), false);
		}

		public void Paint(PaintEventArgs args)
		{
			if (!this.hidden)
			{
				int left = this.GetLeft();
				int top = this.GetTop();
				args.Graphics.DrawImage(this.Image, new Rectangle( left, top, this.Image.Width, this.Image.Height ), 0, 0, this.Image.Width, this.Image.Height, GraphicsUnit.Pixel, this.imgattr );
			}
		}

		void InitializeColorMatrix()
		{
			ColorMatrix colorMatrix = new ColorMatrix();

			colorMatrix.Matrix00 = 1.0f;
			colorMatrix.Matrix11 = 1.0f;
			colorMatrix.Matrix22 = 1.0f;
			// Keeps the colours as they are and scales alpha to 80%, so a pixel with alpha 255 is
			// drawn with alpha 204.
			colorMatrix.Matrix33 = 0.8f;
			colorMatrix.Matrix44 = 1.0f;

			this.imgattr = new ImageAttributes();
			this.imgattr.SetColorMatrix( colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap );
		}

		internal bool Contains(Point point)
		{
			Rectangle ghost_rect = new Rectangle(GetLeft(), GetTop(), GetWidth(), GetHeight());
			return ghost_rect.Contains(point);
		}

		//
		// Properties
		//
		internal int GetWidth()
		{
			return Image.Width;
		}

		internal int GetHeight()
		{
			return Image.Height;
		}
		internal Size GetSize()
		{
			return new Size(GetWidth(),GetHeight());
		}
		internal bool IsVisible()
		{
			return hidden;
		}

		// Virtual functions
		internal virtual void InitializeAttributes()
		{
			InitializeColorMatrix();
		}

		// returns left position of the image
		internal virtual int GetLeft()
		{
			// Centres horizontally on Location, so a 40-pixel-wide image at X 100 starts at 80.
			return Location.X - width / 2;
		}

		// returns top position of the image
		internal virtual int GetTop()
		{
			return Location.Y - height / 2;
		}

		internal Point Location;
		protected Bitmap Image;			// drag image
		private ImageAttributes imgattr;// some attributes aka opacity
		private bool hidden;			// is the image hidden
		private int height;				// image height
		private int width;				// image width
		private bool disposed;
		private Control parentControlRef;
	}

}
