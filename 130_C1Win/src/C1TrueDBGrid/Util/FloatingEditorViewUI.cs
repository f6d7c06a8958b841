/*
 * Provides helpers for dragging and scrolling in the grid. DragImageForm is a borderless,
 * semi-transparent window that follows the mouse while it holds capture, and it hides itself on
 * mouse-up. DragPreview instead draws straight onto the screen device context. Before each draw it
 * saves the pixels under the image into a memory bitmap and copies them back before moving, so a
 * drag leaves no trail. RowDragPreview anchors its top edge at the origin instead of centring it
 * vertically. PointGrid stores values in a jagged list keyed by Point. SBar wraps a ScrollBar,
 * forwards its properties and passes mouse-enter events on to the owning view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.Win.C1TrueDBGrid.Util
{
	internal class DragImageForm : Form
	{
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOMOVE = 0x0002;
		private const int SWP_NOZORDER = 0x0004;
		private const int SWP_NOACTIVATE = 0x0010;
		private const int SWP_SHOWWINDOW = 0x0040;

		public DragImageForm()
		{
			Visible = false;
			Size = Size.Empty;
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Normal;
			ShowInTaskbar = false;

			// The screen DC is taken and then released after setup. The Handle access inside the
			// try forces the window handle to be created before Opacity is set.
			IntPtr hdc = C1.Util.NativeDrawing.GetDC();
			try 
			{
				C1.Util.NativeDrawing.SetWindowPos(this.Handle, C1.Util.NativeDrawing.HWND_TOP, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
			} 
			catch (Exception)
			{
			}
			Opacity = 0.8;
			if (hdc != IntPtr.Zero)
			{
				C1.Util.NativeDrawing.ReleaseDC(hdc);
			}
		}

		/// <summary>
		/// Centres the window on the cursor and shows it without activating it. Capture then routes
		/// the following mouse moves and the mouse-up to this form.
		/// </summary>
		public void ShowImage(System.Drawing.Bitmap image)
		{	
			
			Size = image.Size;
			BackgroundImage = image; 
			Point point = Control.MousePosition; 
			C1.Util.NativeDrawing.SetWindowPos(this.Handle, C1.Util.NativeDrawing.HWND_TOP, point.X - Size.Width / 2, point.Y - Size.Height / 2, 0, 0, 
				SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOACTIVATE);
			Capture = true;
		}

		public new void Hide()
		{
			Visible = false;
			Capture = false;
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Screen coordinates from MousePosition are used instead of e.Location, so the window
			// keeps centring on the real cursor as it moves.
			Point point = Control.MousePosition;
			Location = new Point(point.X - Size.Width / 2, point.Y - Size.Height / 2);
			base.OnMouseMove(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Hide();
		}
	}

	/// <summary>
	/// Row Y of the outer list holds an ArrayList of cells indexed by X. Reads outside the stored
	/// range return null instead of throwing.
	/// </summary>
	internal class PointGrid : ArrayList, IDictionary
	{
		object IDictionary.this[object key]
		{
			get
			{
				Point p = (Point)key;
				if (p.Y >= this.Count || p.Y < 0)
					return null;

				ArrayList al = this[p.Y] as ArrayList;
				if ((al == null) ||
					(p.X >= al.Count) ||
					(p.X < 0))
					return null;

				return al[p.X];
			}
			set
			{
				// Negative keys are ignored. Otherwise missing rows are added as empty lists and
				// missing cells as nulls, so setting (3,2) on an empty grid creates 3 rows and 4
				// cells in row 2.
				Point p = (Point)key;
				if ((p.X < 0) || (p.Y < 0))
					return;

				while (p.Y >= Count)
					this.Add(new ArrayList());

				ArrayList al = (ArrayList)this[p.Y];

				while (p.X >= al.Count)
					al.Add(null);

				al[p.X] = value;
			}
		}
		void IDictionary.Add(object key, object value) 
		{
			((IDictionary)this)[key] = value;
		}

		bool IDictionary.Contains(object key) 
		{
			// A cell that was explicitly set to null counts as absent.
			return ((IDictionary)this)[key] != null;
		}

		void IDictionary.Clear() 
		{
			this.Clear();
		}

		void IDictionary.Remove(object key) 
		{
			throw new NotSupportedException();
		}

		bool IDictionary.IsFixedSize 
		{
			get
			{
				return false;
			}
		}

		bool IDictionary.IsReadOnly 
		{
			get
			{
				return false;
			}
		}

		ICollection IDictionary.Keys 
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		ICollection IDictionary.Values 
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		IDictionaryEnumerator IDictionary.GetEnumerator() 
		{
			throw new NotSupportedException();
		}
		
	}

	internal class DragPreview : IDisposable
	{
		private const int SRCCOPY = 0x00CC0020;

		// Methods used to manipulate the display surface 

		// Used during drag operations.
		internal Point Origin;
		/// <summary>
		/// desktopDstHdc is the screen DC. desktopSrcHdc is a memory DC that holds the saved
		/// background in desktopHBitmap, and desktopHBitmapOld is kept so it can be selected back
		/// before deletion.
		/// </summary>
		IntPtr desktopDstHdc;                   // handle to a destination device context
		IntPtr desktopSrcHdc;                   // handle to a source device context
		IntPtr desktopHBitmapOld;               // handle to a bitmap
		IntPtr desktopHBitmap;                  // handle to a bitmap.

		Graphics MemGraphics = null;


		protected Bitmap Image = null;

		System.Drawing.Imaging.ImageAttributes imageAttributes;

		int m_Height;							// the real height of draggedimage
		int m_Width;							// the real width of draggedimage

		bool isHidden = false;
		bool isDisposed = false;

		/// <summary>
		/// Takes ownership of bmp, which is disposed with this object. It saves the screen under
		/// the image at p but does not draw the image yet; the first MoveTo does that.
		/// </summary>
		public DragPreview(Bitmap bmp, Point p)
		{
			Image = bmp;
			m_Height = Image.Height;
			m_Width = Image.Width;
			Origin = p;

			desktopDstHdc = C1.Util.NativeDrawing.GetDC(new System.IntPtr(0));
			MemGraphics = System.Drawing.Graphics.FromHdc(desktopDstHdc);

			CreateDragDropBitmap();
			CaptureScreen();

			InitializeColorMatrix();
		}
		public void Dispose()
		{
			Dispose(true);
		}
		/// <summary>
		/// Restores the old bitmap into the memory DC before deleting its own bitmap and DC, then
		/// releases the screen DC.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				if (disposing)
				{
					C1.Util.NativeDrawing.SelectObject(desktopSrcHdc, desktopHBitmapOld);
					C1.Util.NativeDrawing.DeleteObject(desktopHBitmap);
					C1.Util.NativeDrawing.DeleteDC(desktopSrcHdc);
					C1.Util.NativeDrawing.ReleaseDC(new System.IntPtr(0), desktopDstHdc);
					if (Image != null)
					{
						Image.Dispose();
					}
				}
				isDisposed = true;
			}
		}

		/// <summary>
		/// Order matters here. The old background is restored before Origin changes, because
		/// ResetScreen uses the current position. Only then is the new area captured and the image
		/// drawn over it.
		/// </summary>
		public void MoveTo(Point np)
		{
			if (np.X == Origin.X && np.Y == Origin.Y ) 
				return; 

			if (!isHidden) ResetScreen();

			Origin = np;
			CaptureScreen();
			ShowDraggedImage();
			isHidden = false;
		}
		/// <summary>
		/// Restores the background if the image is showing. Origin then becomes (0,0), so the next
		/// MoveTo recaptures from scratch.
		/// </summary>
		public void Conceal(Point offset)
		{
			if (!isHidden) ResetScreen();
			Origin = Point.Empty;
			isHidden = true;
		}
		public void Hide()
		{
			Conceal(Origin);
		}

		internal virtual void InitializeColorMatrix()
		{
			// Create a color matrix object 
			float[][] matrixItems ={ 	
							new float[] {1, 0, 0, 0, 0},
							new float[] {0, 1, 0, 0, 0},
							new float[] {0, 0, 1, 0, 0},
							new float[] {0, 0, 0, 0.8f, 0},
							new float[] {0, 0, 0, 0, 1} };

			ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

			// Create an ImageAttributes object and set its color matrix.
			imageAttributes = new System.Drawing.Imaging.ImageAttributes();
			imageAttributes.SetColorMatrix(colorMatrix,
				ColorMatrixFlag.Default,
				ColorAdjustType.Bitmap);

		}

		/// <summary>
		/// For example, origin (100,50) and a 80x20 image put the image's top-left at (60,40).
		/// </summary>
		internal virtual int GetLeft() { return Origin.X - m_Width / 2; } // screen position, adjusted for centering
		internal virtual int GetTop() { return Origin.Y - m_Height / 2; } // screen position, adjusted for centering
		internal bool Contains(Point p)
		{
			Rectangle rc = new Rectangle(GetLeft(), GetTop(), ImageWidth, ImageHeight);
			return rc.Contains(p);
		}
		internal  int ImageWidth
		{
			get
			{
				return Image.Width;
			}
		}
		internal  int ImageHeight 
		{
			get
			{
				return Image.Height;
			}
		}
		internal  bool IsHidden 
		{
			get
			{
				return isHidden;
			}
		}
		// record a screen area's content into the bitmap we'll be working with
		private void CaptureScreen()
		{
			int x = GetLeft();
			int y = GetTop();
			C1.Util.NativeDrawing.BitBlt(desktopSrcHdc, 0, 0, Image.Width, Image.Height, desktopDstHdc,
				x, y, SRCCOPY);
		}

		// initial creation of bitmap
		private void CreateDragDropBitmap()
		{
			// Create a memory DC compatible with the display
			desktopSrcHdc = C1.Util.NativeDrawing.CreateCompatibleDC(desktopDstHdc);
			// Create a bitmap compatible with the display
			desktopHBitmap = C1.Util.NativeDrawing.CreateCompatibleBitmap(desktopDstHdc, m_Width, m_Height);
			// Select the bitmaps into the compatible DC.
			desktopHBitmapOld = C1.Util.NativeDrawing.SelectObject(desktopSrcHdc, desktopHBitmap);
		}


		// place our drag/drop bitmap onto the
		// actual display surface

		private void ShowDraggedImage()
		{
			isHidden = false;
			int x = GetLeft();
			int y = GetTop();

			MemGraphics.DrawImage( Image,
				new Rectangle(x, y, Image.Width, Image.Height),
				0,
				0,
				Image.Width,
				Image.Height,GraphicsUnit.Pixel, imageAttributes );
		}

		// restore previous screen content
		private void ResetScreen()
		{
			int x = GetLeft();
			int y = GetTop();
			C1.Util.NativeDrawing.BitBlt(desktopDstHdc, x, y, Image.Width,
				Image.Height, desktopSrcHdc, 0, 0, SRCCOPY);
		}
	}

	internal class RowDragPreview : DragPreview
	{
		public RowDragPreview(Bitmap bmp, Point p) : base(bmp, p)
		{
		}

		/// <summary>
		/// No colour matrix is set up, so row previews are drawn without the 0.8 alpha scaling.
		/// </summary>
		internal override void InitializeColorMatrix()
		{
		}

		/// <summary>
		/// Only the horizontal position stays centred. With origin (100,50) and a 80x20 image, the
		/// top-left is (60,50).
		/// </summary>
		internal override int GetTop()
		{
			return Origin.Y;
		}

		internal bool DiffersFrom(Point p)
		{
			return !p.Equals(Origin);
		}
		/// <summary>
		/// Uses each preview's own GetLeft and GetTop, so the result accounts for the differing
		/// vertical anchoring of the two classes.
		/// </summary>
		internal bool Overlaps(DragPreview other)
		{
			Rectangle rc = new Rectangle(GetLeft(), GetTop(), ImageWidth, ImageHeight);
			Rectangle orc = new Rectangle(other.GetLeft(), other.GetTop(), other.ImageWidth, other.ImageHeight);
			return rc.IntersectsWith(orc);
		}
	}
	/// <summary>
	/// The wrapped ScrollBar is owned by this object: Dispose unhooks both handlers and disposes
	/// the control. The unhooking works with new delegate instances because delegates compare equal
	/// by target and method.
	/// </summary>
	public class SBar : IDisposable
	{

		internal ScrollBar ScrollBarControl = null;
		internal C1.Win.C1TrueDBGrid.BaseGrid.View Owner = null;

		private ScrollBarStyleEnum _C1ScrollBar = ScrollBarStyleEnum.Automatic;
		private bool IsDisposed = false;

		private bool isVisible = false;

		public SBar(C1.Win.C1TrueDBGrid.BaseGrid.View owner, ScrollBar sbar)
		{
			Owner = owner; ScrollBarControl = sbar;
			ScrollBarControl.Scroll += new ScrollEventHandler(OnScroll);
			ScrollBarControl.MouseEnter += new EventHandler(OnDrawScrollBtns);
		}

		void IDisposable.Dispose()
		{
			Dispose(true);
		}
		public virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					ScrollBarControl.Scroll -= new ScrollEventHandler(OnScroll);
					ScrollBarControl.MouseEnter -= new EventHandler(OnDrawScrollBtns);
					ScrollBarControl.Dispose();
				}
				IsDisposed = true;
			}
		}
		/// <summary>
		/// Empty hook; derived bars override it to react to scrolling.
		/// </summary>
		protected virtual void OnScroll(object sender, ScrollEventArgs e)
		{
		}
		private void OnDrawScrollBtns(object sender, EventArgs e)
		{
			// Hovering the bar makes the view draw its scroll buttons and then refresh.
			if (Owner != null)
			{
				Owner.DrawScrollBtns();
				Owner.RefreshIt();
			}
		}
		public ScrollBarStyleEnum Style
		{
			get
			{
				return _C1ScrollBar;
			}
			set
			{
				_C1ScrollBar = value;
				// Owner is used without a null check here, so the style can only be set once a
				// view is attached.
				Owner.SetScrollBarRects();
			}
		}
		[Browsable(false)]
		public bool Visible
		{
			// In WinForms a child's Visible reads false while its parent is hidden, so isVisible
			// keeps the value last requested, which IsVisibleSet exposes.
			get
			{
				return ScrollBarControl.Visible;
			}
			set
			{
				ScrollBarControl.Visible = value;
				isVisible = value;
			}
		}


		protected internal virtual int Value
		{
			get
			{
				return ScrollBarControl.Value;
			}
			set
			{
				ScrollBarControl.Value = value;
			}
		}

		internal ScrollBar ScrollBarHandle
		{
			get
			{
				return ScrollBarControl;
			}
		}

		internal bool IsVisibleSet
		{
			get
			{
				return isVisible;
			}
			set
			{
				isVisible = value;
			}
		}
		internal Point Location
		{
			get
			{
				return ScrollBarControl.Location;
			}
			set
			{
				ScrollBarControl.Location = value;
			}
		}
		internal int Maximum
		{
			get
			{
				return ScrollBarControl.Maximum;
			}
			set
			{
				ScrollBarControl.Maximum = value;
			}
		}
		internal int Minimum
		{
			get
			{
				return ScrollBarControl.Minimum;
			}
			set
			{
				ScrollBarControl.Minimum = value;
			}
		}
		internal int LargeChange
		{
			get
			{
				return ScrollBarControl.LargeChange;
			}
			set
			{
				ScrollBarControl.LargeChange = value;
			}
		}
		internal int SmallChange
		{
			get
			{
				return ScrollBarControl.SmallChange;
			}
			set
			{
				ScrollBarControl.SmallChange = value;
			}
		}
	}
}
