/*
 * Helpers for drag feedback and bookkeeping in the grid. Dragger is a borderless, semi-transparent
 * topmost form that carries a bitmap under the mouse. DragImage draws a bitmap centred on a point
 * inside a parent control by invalidating the old and new areas and drawing when its OnPaint is
 * called; ColumnIndicator aligns that image's top edge to the point instead. MergedRangeDictionary
 * stores values in rows of lists addressed by Point keys, and
 * ListSortDescriptionCollectionConverter turns sort descriptions into a comma-separated clause.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using C1.Util;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>
	/// Summary description for Dragger.
	/// </summary>

	class Dragger : Form 
	{
		private const int SWP_NOZORDER = 0x0004;

		public Dragger()
		{
			Visible = false;
			Size = Size.Empty;
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Normal;
			ShowInTaskbar = false;


			// Focus is read before the handle is created and the window is positioned, then
			// restored afterwards, so creating this form returns focus to whatever had it.
			IntPtr lastFocus = Win32.GetFocus();
			try
			{
				Win32.SetWindowPos(Handle,Win32.HWND_TOPMOST,0,0,0,0,
					Win32.SWP_NOACTIVATE | Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | SWP_NOZORDER);
			}
			catch(Exception)
			{
				// When you are not an administrator on an NT+ machine, the p/invoke call will fail
				// with a permissions exception.
			}
			// The whole form is drawn at 80% opacity.
			Opacity = 0.8;
			if( lastFocus != IntPtr.Zero) 
				Win32.SetFocus(lastFocus);
		}

		public void BeginDrag(Bitmap bmp)
		{
			// The form takes the bitmap's size and is shown centred on the cursor, with SWP_NOSIZE
			// keeping that size. For example, a 40x20 bitmap with the mouse at (100,50) is placed
			// at (80,40).
			Size = bmp.Size;
			BackgroundImage = bmp;

			Point t = Control.MousePosition;
			Win32.SetWindowPos(Handle, Win32.HWND_TOPMOST, t.X-Size.Width/2, t.Y-Size.Height/2, 0, 0,
				Win32.SWP_SHOWWINDOW | Win32.SWP_NOACTIVATE | Win32.SWP_NOSIZE);

			// Mouse capture keeps move and button-up messages coming to this form during the drag,
			// so OnMouseMove and OnMouseUp below drive it.
			Capture = true;
		}
		public void EndDrag()
		{
			Visible = false;
			Capture = false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point sp = Control.MousePosition;
			// Recentres the form on the current screen cursor position, using the same half-size
			// offsets as BeginDrag.
			Location = new Point(sp.X-Size.Width/2, sp.Y-Size.Height/2);
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// Releasing the button hides the form and ends capture.
			EndDrag ();
		}

	}

	



	/// <summary>
	/// Values live in a list of rows, each row itself an ArrayList of cells. A Point key uses Y as
	/// the row index and X as the cell index within that row.
	/// </summary>
	class MergedRangeDictionary : ArrayList, IDictionary 
	{
		#region IDictionary Members

		object IDictionary.this[object key] 
		{
			get 
			{
				// The key must be a boxed Point, otherwise the unboxing cast throws. Out-of-range
				// or negative positions read as null rather than throwing.
				Point location = (Point)key;
				if(location.Y >= this.Count || location.Y <0 )
					return null;

				ArrayList columns = this[location.Y] as ArrayList;
				if(columns == null || location.X >= columns.Count || location.X < 0 )
					return null;

				return columns[location.X];
			}

			set 
			{
				Point location = (Point)key;
				// Negative positions are ignored silently. Otherwise missing rows are appended
				// empty and missing cells are padded with null; setting (2,1) on an empty instance
				// creates rows 0 and 1 and cells 0 through 2 of row 1.
				if(location.X < 0 || location.Y<0)
					return;
				while(location.Y >= this.Count)
				{	Add(new ArrayList());}
				ArrayList columns = (ArrayList)this[location.Y];
				while(location.X >= columns.Count)
					columns.Add(null);
				columns[location.X] = value;
			}
		}

		void IDictionary.Add(object key, object value) 
		{
			((IDictionary)this)[key] = value;
		}

		bool IDictionary.Contains(object key) 
		{
			// Presence means a non-null stored value, so a cell set to null or left as padding
			// counts as absent.
			return ((IDictionary)this)[key] != null;
		}

		void IDictionary.Clear() 
		{
			// Clears all rows through ArrayList.Clear.
			this.Clear ();
		}

		void IDictionary.Remove(object key) 
		{
			// Removal, key or value listing and dictionary enumeration all throw
			// NotSupportedException.
			throw new NotSupportedException();
		}

		bool IDictionary.IsFixedSize 
		{
			get { return false; }
		}

		bool IDictionary.IsReadOnly 
		{
			get { return false; }
		}

		ICollection IDictionary.Keys 
		{
			get { throw new NotSupportedException(); }
		}

		ICollection IDictionary.Values 
		{
			get { throw new NotSupportedException(); }
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() 
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	/// <summary>
	/// This utility class converts an array of ListSortDescriptor objects to a string clause representation.
	/// </summary>
	internal static class ListSortDescriptionCollectionConverter
	{
		/// <summary>
		/// This public function converts an entire collection of ListSortDescriptor objects into an equivalent string clause.
		/// </summary>
		/// <param name="collection">the ListSortDescriptorCollection object to convert.</param>
		/// <returns>a string representation of this object.</returns>
		public static string ToString(ListSortDescriptionCollection collection)
		{
			// Descriptions are joined in collection order with ", ", and an empty collection
			// yields an empty string. For example, Name ascending then Age descending gives "Name,
			// Age Desc".
			string clause = "";
			foreach(ListSortDescription lsd in collection)
			{
				if(clause != "")
					clause += ", ";

				clause += ToString(lsd);
			}
			return clause;
		}

		/// <summary>
		/// This public function converts an individual ListSortDescriptor object to a string clause.
		/// </summary>
		/// <param name="listSort"> the ListSortDescriptor object to convert.</param>
		/// <returns>a string representation of this object.</returns>
		public static string ToString(ListSortDescription listSort)
		{
			string singleClause = listSort.PropertyDescriptor.Name;

			// Ascending adds no suffix; only descending appends " Desc".
			if(listSort.SortDirection == ListSortDirection.Descending)
				singleClause += " Desc";

			return singleClause;
		}
	}

	class DragImage : IDisposable
	{
		/// <summary>
		/// Centre point of the image in parent coordinates; xPos and yPos derive the drawn
		/// rectangle's top-left corner from it.
		/// </summary>
		internal Point m_location;

		IntPtr m_hdcMem;
		IntPtr m_hbmBack;
		IntPtr m_hbmPrev;
		Graphics m_screen;
		protected Bitmap m_bmp;
		System.Drawing.Imaging.ImageAttributes m_imageAtt;
		bool m_hidden;
		int m_height;
		int m_width;
		protected IntPtr m_hdc = IntPtr.Zero; 
		#region constructor and destructor
		Control _parent;
		public DragImage(Bitmap bmp, Point p, Control parent)
		{
			_parent = parent;
			m_bmp = bmp;
			m_height = bmp.Height;
			m_width = bmp.Width;
			m_location = p;
			// Starts hidden, so nothing is drawn until a Drag call moves the image to a different
			// point.
			m_hidden = true;
			setTransparency();
		}
		#region IDisposable Members

		bool disposed;
		public void Dispose()
		{
			Dispose(true);
		}
		public virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				// Disposing releases the bitmap passed to the constructor, so the caller must not
				// keep using that bitmap afterwards.
				if (disposing && m_bmp != null)
				{
					m_bmp.Dispose();
				}

				disposed = true;
			}
		}

		#endregion
		#endregion

		#region main operations

		public void Drag(Point p)
		{
			// Moving to the same point does nothing, so repeated events at one position cause no
			// repaint. Otherwise the old and new areas are both invalidated, so the parent erases
			// the old image and paints the new one.
			if(p.X == m_location.X && p.Y == m_location.Y)
				return;

			Invalidate();
			m_location = p;
			Invalidate();
			m_hidden = false;
		}

		public void EndDrag(Point p)
		{
			// will need to paint over the old position
			if(!m_hidden)
				Invalidate();

			// The location is reset to Point.Empty and the image hidden, so later OnPaint calls
			// draw nothing until the next Drag.
			m_location = Point.Empty;
			m_hidden = true;
		}
		public void EndDrag()
		{
			EndDrag(m_location);
		}


		void Invalidate()
		{
			// Passing false invalidates only the parent's own surface within the image rectangle,
			// not its child controls.
			if(_parent != null)
				_parent.Invalidate(new Rectangle(xPos(), yPos(), Width, Height),false);
		}

		public void OnPaint(PaintEventArgs e)
		{
			// Drawing happens only when the owner calls this method from its paint code; the
			// bitmap is drawn at its top-left position using the transparency attributes.
			if(!m_hidden)
			{
				int x = xPos();
				int y = yPos();
				e.Graphics.DrawImage( m_bmp, new Rectangle(x, y, m_bmp.Width, m_bmp.Height), 0, 0,
					m_bmp.Width, m_bmp.Height, GraphicsUnit.Pixel, m_imageAtt);
			}
		}

		#endregion

		#region helper operations
		// overridden by ColumnIndicator
		internal virtual void setTransparency()
		{
			// This is an identity matrix except that alpha is scaled by 0.8, so a fully opaque
			// pixel (alpha 255) is drawn with alpha 204.
			System.Drawing.Imaging.ColorMatrix clrMatrix =
				new System.Drawing.Imaging.ColorMatrix(new float[][]
										 {new float[] {1, 0, 0, 0, 0},
										  new float[] {0, 1, 0, 0, 0},
										  new float[] {0, 0, 1, 0, 0},
										  new float[] {0, 0, 0, .8f, 0},
										  new float[] {0, 0, 0, 0, 1}});


			m_imageAtt = new System.Drawing.Imaging.ImageAttributes();
			m_imageAtt.SetColorMatrix(clrMatrix,
				System.Drawing.Imaging.ColorMatrixFlag.Default,
				System.Drawing.Imaging.ColorAdjustType.Bitmap);
		}

		internal virtual int xPos() 
		{
			// Centres the image horizontally, so a 40-pixel-wide image at X=100 starts at X=80.
			return m_location.X-m_width/2;
		}

		internal virtual int yPos()
		{
			return m_location.Y-m_height/2;
		}

		void _saveBackground()
		{
			int x = xPos();
			int y = yPos();
			Win32.BitBlt(m_hdcMem, 0, 0, m_bmp.Width, m_bmp.Height, m_hdc,x, y,Win32.SRCCOPY);
		}

		void _createBackgroundBMP()
		{
			m_hdcMem = Win32.CreateCompatibleDC(m_hdc);
			m_hbmBack =  Win32.CreateCompatibleBitmap(m_hdc, m_bmp.Width, m_bmp.Height	);
			m_hbmPrev =  Win32.SelectObject(m_hdcMem, m_hbmBack);
		}

		void _displayBackground()
		{
			int x = xPos();
			int y = yPos();
			Win32.BitBlt(m_hdc , x  , y, m_bmp.Width, m_bmp.Height, m_hdcMem, 0, 0, Win32.SRCCOPY);
		}


		void _displayBMP()
		{
			m_hidden = false;
			int x = xPos();
			int y = yPos();

			m_screen.DrawImage( m_bmp, new Rectangle(x, y, m_bmp.Width, m_bmp.Height), 0, 0, m_bmp.Width,
				m_bmp.Height, GraphicsUnit.Pixel, m_imageAtt);

		}

		internal bool Contains(Point pt)
		{
			Rectangle r;
			// Hit testing uses the same rectangle that painting and invalidation use.
			r = new Rectangle(xPos(), yPos(), Width, Height);
			return r.Contains(pt);
		}
		#endregion

		#region props
		internal int Width
		{
			get{return m_bmp.Width;}
		}

		internal int Height
		{
			get{return m_bmp.Height;}
		}
		internal Size Size
		{
			get{return new Size(Width,Height);}
		}

		internal bool isHidden
		{
			get{return m_hidden;}
		}
		#endregion
	}

	class ColumnIndicator : DragImage
	{
		#region constructor
		public ColumnIndicator(Bitmap bmp, Point p, Control parent) 
			: base(bmp, p, parent)
		{
		}
		#endregion

		#region overridden methods
		/// <summary>
		/// Leaves the image attributes unset, so the indicator is drawn without the 80% alpha
		/// scaling.
		/// </summary>
		internal override void setTransparency()
		{
		}
		internal override int yPos()
		{
			// The indicator's top edge sits at the point rather than being centred vertically, so
			// a 10x20 image at (100,50) covers (95,50) to (105,70).
			Point pt = this.m_location;
			return pt.Y;
		}
		#endregion

		#region helpers
		/// <summary>
		/// use to check if new position will differ from the old one
		/// </summary>
		/// <param name="pt">position to check</param>
		/// <returns>true if new position is different than the old one</returns>
		internal bool WillMove(Point pt)
		{
			// Returns true for any point other than the stored location, the same test Drag uses
			// to skip work.
			if(!pt.Equals(m_location))
				return true;
			else return false;
		}

		internal bool InterSects(DragImage d)
		{
			// Each rectangle uses its own object's virtual xPos and yPos, so a ColumnIndicator is
			// compared by its top-aligned area and a plain DragImage by its centred one.
			Rectangle r1 = new Rectangle(xPos() , yPos(), Width, Height);
			Rectangle r2 = new Rectangle(d.xPos() , d.yPos(), d.Width, d.Height);

			return r1.IntersectsWith(r2);

		}
		#endregion
	}
}
