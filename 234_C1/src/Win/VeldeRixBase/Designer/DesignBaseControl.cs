/*
 * Lays out, paints and hit-tests small button toolbars for a designer surface, and draws
 * rectangles framed with eight resize handles. ButtonStrip owns a collection of ButtonItem objects
 * and drives them in a fixed order. Measure asks each visible item for its size, which the item
 * keeps as PreferredSize. PaintItems places the items from those sizes, and each item records the
 * rectangle it was painted in. HandleClick and GetToolTipAt test points against the recorded
 * rectangles, so clicks and tooltips only find items after at least one paint. ResizeHandles is
 * separate: it holds one rectangle and outlines it with handles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase.Designer
{
	/// <summary>
	/// This class defines a rectangle which is drawn with resize handles
	/// on its corners and in the middle of its edges.
	/// </summary>
	internal class ResizeHandles
	{
		/// <summary>
		/// The rectangle that Bounds exposes, that ContainsPoint tests and that Draw outlines with
		/// handles.
		/// </summary>
		private Rectangle m_movingRect = Rectangle.Empty;
		/// <summary>
		/// Read only through ContentBounds; no member of this class assigns it, so it keeps its
		/// Rectangle.Empty value.
		/// </summary>
		private Rectangle m_handleRect = Rectangle.Empty;

		public ResizeHandles()
		{
		}

		public Rectangle ContentBounds
		{
			get { return m_handleRect; }
		}

		public Rectangle Bounds
		{
			get { return m_movingRect; }
			set { m_movingRect = value; }
		}

		/// <summary>
		/// Rectangle.Contains counts the left and top edges as inside but the right and bottom
		/// edges as outside.
		/// </summary>
		public bool ContainsPoint(Point aPoint)
		{
			return m_movingRect.Contains(aPoint);
		}

		/// <summary>
		/// Each handle is a 4x4 square centred on a corner or edge midpoint, placed by offsetting 2
		/// pixels up and left. It is filled white before it is outlined, so it covers the frame
		/// line beneath it. For aRect (10,10,100,50) the top-left handle starts at (8,8), the
		/// midpoints are x=60 and y=35, and the mid-left handle starts at (8,33).
		/// </summary>
		static public void DrawHandles(Graphics graphics, Rectangle aRect)
		{
			if (aRect.IsEmpty)
			{
				return;
			}

			// SystemPens hands out shared system pens, so this pen is used without being disposed.
			Pen aPen = SystemPens.ControlText;
			graphics.DrawRectangle(aPen, aRect);

			// paint the top-left resize handle
			graphics.FillRectangle(Brushes.White, aRect.Left - 2, aRect.Top - 2, 4, 4);
			graphics.DrawRectangle(aPen, aRect.Left - 2, aRect.Top - 2, 4, 4);

			// paint the bottom-left resize handle
			graphics.FillRectangle(Brushes.White, aRect.Left - 2, aRect.Bottom - 2, 4, 4);
			graphics.DrawRectangle(aPen, aRect.Left - 2, aRect.Bottom - 2, 4, 4);

			// paint the bottom-right resize handle
			graphics.FillRectangle(Brushes.White, aRect.Right - 2, aRect.Bottom - 2, 4, 4);
			graphics.DrawRectangle(aPen, aRect.Right - 2, aRect.Bottom - 2, 4, 4);

			// paint the top-right resize handle
			graphics.FillRectangle(Brushes.White, aRect.Right - 2, aRect.Top - 2, 4, 4);
			graphics.DrawRectangle(aPen, aRect.Right - 2, aRect.Top - 2, 4, 4);

			// Integer division rounds the midpoint down, so a width of 101 puts the centre handles
			// at X+50.
			int midHorizonal = aRect.X + (aRect.Width / 2);
			int midVertical = aRect.Y + (aRect.Height / 2);

			// paint the mid-left resize handle
			graphics.FillRectangle(Brushes.White, aRect.Left - 2, midVertical - 2, 4, 4);
			graphics.DrawRectangle(aPen, aRect.Left - 2, midVertical - 2, 4, 4);

			// paint the top-center resize handle
			graphics.FillRectangle(Brushes.White, midHorizonal - 2, aRect.Top - 2, 4, 4);
			graphics.DrawRectangle(aPen, midHorizonal - 2, aRect.Top - 2, 4, 4);

			// paint the mid-right resize handle
			graphics.FillRectangle(Brushes.White, aRect.Right - 2, midVertical - 2, 4, 4);
			graphics.DrawRectangle(aPen, aRect.Right - 2, midVertical - 2, 4, 4);

			// paint the bottom-center resize handle
			graphics.FillRectangle(Brushes.White, midHorizonal - 2, aRect.Bottom - 2, 4, 4);
			graphics.DrawRectangle(aPen, midHorizonal - 2, aRect.Bottom - 2, 4, 4);
		}

		public void Draw(Graphics graphics, string nodeName)
		{
			DrawHandles(graphics, m_movingRect);
		}
	}

	/// <summary>
	/// One button of a ButtonStrip. It can show text, an image picked from an array by ImageIndex,
	/// or both, plus an optional drop-down arrow. A click runs the registered handlers and then
	/// opens an attached menu.
	/// </summary>
	internal class ButtonItem
	{
		private Size m_itemSize = Size.Empty;
		private Rectangle m_rectItem = Rectangle.Empty;

		/// <summary>
		/// Backs Visible. When false, VisibleBounds is empty, so hit tests skip the item, and
		/// ButtonStrip neither measures nor paints it.
		/// </summary>
		private bool m_bEnabled = true;
		private bool m_bIsCombo = false;

		private string m_toolTip = "";
		private string m_text = "";

		private Size m_imageSize = Size.Empty;
		private Image[] m_bitmaps = null;
		/// <summary>
		/// An index into m_bitmaps. A value out of range gives no current image rather than an
		/// exception.
		/// </summary>
		private int m_selectImage = 0;
		private Point m_loc = Point.Empty;

		private EventHandler m_clickHandler;
		private ContextMenuStrip m_cms;
		private ContextMenu m_cm;

		public ButtonItem(string text) : this(text, false) 
		{}
		public ButtonItem(string text, bool isCombo) 
		{
			m_text = text;
			m_bIsCombo = isCombo;
		}
		public ButtonItem(Image[] bitmaps, bool isCombo)
		{
			m_bitmaps = bitmaps;
			m_bIsCombo = isCombo;
		}

		public bool Visible
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}
		private Image CurrentImage
		{
			get 
			{	
				// Null when there is no array or the index is out of range, for example -1 or
				// Length.
				if (m_bitmaps != null && m_selectImage >= 0 && m_selectImage < m_bitmaps.Length)
				{
					return m_bitmaps[m_selectImage];
				}

				return null;
			}
		}
		public int ImageIndex
		{
			get { return m_selectImage; }
			set {m_selectImage = value;}
		}
		public Image[] Images
		{
			get { return m_bitmaps; }
			set 
			{
				if (m_bitmaps != value)
				{
					m_bitmaps = value;
				}
			}
		}
		public Size ImageSize
		{
			get { return m_imageSize; }
			set { m_imageSize = value; }
		}
		internal Size PreferredSize 
		{
			get { return m_itemSize; }
		}
		/// <summary>
		/// Returns the rectangle last passed to DrawItem, so it is Empty until the item has been
		/// painted.
		/// </summary>
		internal Rectangle VisibleBounds
		{
			get 
			{
				if (m_bEnabled)
				{
					return m_rectItem;
				}
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// When left empty, HandleClick opens the menu at the bottom-left corner of the item's
		/// painted rectangle.
		/// </summary>
		internal Point DropDownLocation
		{
			get { return m_loc; }
			set { m_loc = value;}
		}

		public void AddClickHandler(EventHandler clickHandler)
		{
			m_clickHandler += clickHandler;
		}

		public void RemoveClickHandler(EventHandler clickHandler)
		{
			m_clickHandler -= clickHandler;
		}

		/// <summary>
		/// Repaints the item as pushed on the sender's surface before the handlers run. If both
		/// menus are set, only ContextMenu is shown.
		/// </summary>
		internal void HandleClick(object sender, EventArgs ev)
		{
			Control control = sender as Control;
			if (control != null)
			{
				Graphics g = control.CreateGraphics();
				DrawItem(g, Control.DefaultFont, this.m_rectItem, ButtonState.Flat | ButtonState.Pushed);
				g.Dispose();
			}

			if (m_clickHandler != null)
			{
				m_clickHandler(this, ev);
			}

			if (m_cm != null)
			{
				if (control != null)
				{
					ImageContextMenu temp = m_cm as ImageContextMenu;
					// An ImageContextMenu is opened through its ShowAt method; any other
					// ContextMenu is opened with Show.
					Point pt = m_loc.IsEmpty ? new Point(m_rectItem.Left, m_rectItem.Bottom) :m_loc;
					if (temp != null)
					{
						temp.ShowAt(control, pt);
					}
					else
					{
						m_cm.Show(control, pt);
					}
				}
			}
			else if(m_cms != null)
			{
				m_cms.Show(control, new Point(m_rectItem.Left, m_rectItem.Bottom));
			}
		}
	
		public bool HasDropDown 
		{ 
			get { return m_bIsCombo; }
			set { m_bIsCombo = value;}
		}

		public string ToolTipText 
		{ 
			get { return m_toolTip; }
			set { m_toolTip = value; }
		}

		// text support
		public string Text
		{
			get { return m_text; }
			set {m_text = value;}
		}

		public ContextMenuStrip ContextMenuStrip
		{
			get { return m_cms; }
			set { m_cms = value; }
		}

		public ContextMenu ContextMenu
		{
			get { return m_cm; }
			set { m_cm = value; }
		}

		/// <summary>
		/// Measured text gets 4 pixels of padding on each axis. The image adds its width plus 4,
		/// and the height becomes the larger of the text and image heights plus 4. A drop-down adds
		/// 12. Example: text 30x13 gives 34x17; a 16x16 image makes it 54x20; a combo makes it
		/// 66x20. The result is stored for PreferredSize.
		/// </summary>
		internal Size MeasureItem(Graphics g, Font font)
		{
			Size aSize = Size.Empty;
			
			// do the font part
			if (m_text.Length > 0)
			{
				 // The texts ">" and "<" paired with an image are shown as the image alone, so
				 // their text takes no space.
				 if (( m_text == ">" || m_text == "<")
					 && this.CurrentImage != null )
				 {
					 // have bitmap, no text
				 }
				 else
				 {
					 aSize = g.MeasureString(m_text, font).ToSize();
					 aSize.Width += 4;
					 aSize.Height += 4;
				 }
			}

			// do image
			if (this.CurrentImage != null)
			{
				// A non-empty ImageSize overrides the bitmap's own size here and in DrawItem.
				Size bitmapSize = m_imageSize.IsEmpty ? this.CurrentImage.Size : m_imageSize;
				aSize.Width += bitmapSize.Width + 4;
				if (bitmapSize.Height + 4 > aSize.Height)
				{
					aSize.Height = bitmapSize.Height + 4;
				}
			}
			
			if (m_bIsCombo)
			{
				m_itemSize = new Size(aSize.Width + 12, aSize.Height);
			}
			else
			{
				m_itemSize = new Size(aSize.Width, aSize.Height);
			}
			return m_itemSize;
		}

		/// <summary>
		/// Returns a copy of the image with black remapped to the system ControlText colour.
		/// Whatever colour is at pixel (3,1) becomes transparent through a colour key. Saving the
		/// image as a BMP to memory and reloading it gives a fresh Bitmap whose pixels can be read.
		/// </summary>
		private Image Colorize(Image image)
		{
			ColorMap map = new ColorMap();

			// The New System.Drawing classes will convert the read bitmap to 32 bitpmaps when in high color mode
			// but the black will not map correctly because the conversion from 8 bit with a transparent color into 32.
			// So if I specifically map the Black->SystemColors.ControlText I ensure the conversion works.
			map.OldColor = Color.FromArgb(Color.Black.ToArgb());
			map.NewColor = Color.FromArgb(SystemColors.ControlText.ToArgb());
			// When ControlText is already black, the image is returned unchanged.
			if (!map.OldColor.Equals(map.NewColor))
			{
				using ( MemoryStream ms = new MemoryStream() ) 
				{
					image.Save(ms, ImageFormat.Bmp);
					image = new Bitmap(ms);
					Rectangle aRect = new Rectangle(new Point(0), image.Size);
					Bitmap aBitmap = new Bitmap(aRect.Width, aRect.Height);
					Graphics g = Graphics.FromImage(aBitmap);
					// The image must be at least 4 pixels wide and 2 high, or GetPixel throws
					// ArgumentOutOfRangeException.
					Color aColor = (image as Bitmap).GetPixel(3, 1);
					//ok I need to make sure the new color doesn't map to a color in the bitmap

					if (map.NewColor == Color.FromArgb(aColor.ToArgb()))
					{
						// XOR with 0x010101 flips the low bit of each RGB channel, so the remap
						// target differs slightly from the colour made transparent.
						map.NewColor = Color.FromArgb(aColor.ToArgb() ^ 0x010101);
					}

					ImageAttributes attr = new ImageAttributes();
					attr.SetRemapTable(new ColorMap[] { map });
					attr.SetColorKey(aColor, aColor);
					g.DrawImage(image, aRect, aRect.X, aRect.Y, aRect.Width, aRect.Height, GraphicsUnit.Pixel, attr);
					g.Dispose();
					ms.Close();
					image = aBitmap;
				}
			}
			return image;
		}

		/// <summary>
		/// Records aRect before anything else, even an empty one, so VisibleBounds follows the
		/// latest layout. The image sits 2 pixels in from the left, and the text is centred in the
		/// space left after the image and the arrow.
		/// </summary>
		internal void DrawItem(Graphics g, Font ft, Rectangle aRect, ButtonState state)
		{
			m_rectItem = aRect;
			if (aRect.Width <= 0 || aRect.Height <= 0)
			{
				return;
			}

			//paint the rect
			ControlPaint.DrawButton(g, aRect, state);

			Rectangle imgRect = aRect;

			Image bitmap = this.CurrentImage;
			if (bitmap != null)
			{
				Size bitmapSize = m_imageSize.IsEmpty ? bitmap.Size : m_imageSize;
				int d = 0;
				if (aRect.Height > bitmapSize.Height + 4)
				{
					// Example: height 24 and image 16 gives 24 > 20, so d = (24-16)/2 - 2 = 2 and
					// the image is drawn at Y+4, centred. If the height is no more than image+4, d
					// stays 0 and the image sits at Y+2.
					d = (aRect.Height - bitmapSize.Height) / 2 - 2;
				}

				// Arrow buttons are recoloured whenever ControlText is not black, and Colorize
				// builds a new bitmap on every paint.
				if ((m_text == ">" || m_text == "<"))
				{
					// then we are colorable
					if (SystemColors.ControlText.ToArgb() != Color.Black.ToArgb())
					{
						bitmap = this.Colorize(this.CurrentImage);
					}
				}

				g.DrawImage(bitmap, aRect.X + 2, aRect.Y + 2 + d, bitmapSize.Width, bitmapSize.Height);
				imgRect.X += bitmapSize.Width + 4;
				imgRect.Width -= bitmapSize.Width + 4;
			}

			if (m_bIsCombo)
			{
				// Takes the 12 pixels for the arrow from the right edge, matching the 12 that
				// MeasureItem added.
				imgRect.Width -= 12;
				ControlPaint.DrawComboButton(g, aRect.Right - 12, aRect.Y, 12, aRect.Height, state);
			}

			if (m_text.Length > 0)
			{
				if ((m_text == ">" || m_text == "<")
					&& this.CurrentImage != null)
				{
					// then we are just a bitmap
				}
				else
				{
					StringFormat drawFormat = new StringFormat();
					drawFormat.Alignment = StringAlignment.Center;
					drawFormat.LineAlignment = StringAlignment.Center;
					g.DrawString(m_text, ft, SystemBrushes.ControlText, imgRect, drawFormat);
					drawFormat.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Lays out ButtonItems as a row, or as a column when IsVertical is set, inside a popup frame
	/// at Location, and routes clicks and tooltip lookups to the items.
	/// </summary>
	internal class ButtonStrip
	{
		private const int imageSpaceAroundLeft = 2;
		private const int imageSpaceBetweenItems = 2;
		private Control m_owner;

		private bool m_bIsVertical = false;
		/// <summary>
		/// Raised at the start of every PaintItems, before the frame or any item is drawn.
		/// </summary>
		private EventHandler m_DrawofChildren;

		public void AddRepaintingHandler(EventHandler DrawofChildren)
		{
			m_DrawofChildren += DrawofChildren;
		}

		public void RemoveRepaintingHandler(EventHandler DrawofChildren)
		{
			m_DrawofChildren -= DrawofChildren;
		}

		private Point m_startPoint = Point.Empty;
		private Size m_itemSize = Size.Empty;
		private ButtonItemCollection m_items = new ButtonItemCollection();

		public ButtonStrip(Control ctrl)
		{
			m_owner = ctrl;
		}

		public bool IsVertical
		{
			get { return m_bIsVertical; }
			set { m_bIsVertical = value; }
		}

		public Point Location
		{
			get { return m_startPoint; }
			set { m_startPoint = value;}
		}
		
		private Font ft
		{
			get { return Control.DefaultFont; }
		}

		public ButtonItemCollection Items
		{
			get { return m_items; }
		}
		/// <summary>
		/// Recalculate the extents of the control
		/// </summary>
		public void Measure(Graphics g)
		{
			// Sizes add up along the layout axis with a 2-pixel gap after each item, and the
			// largest size is taken on the other axis. Horizontal example with items 40x20 and
			// 30x18: w = 42+32 = 74 and h = 20, stored as 76x24.
			int w = 0;
			int h = 0;
			for (int i = 0; i < m_items.Count; i++)
			{
				ButtonItem aPopupItem = m_items[i];
				if (aPopupItem.Visible)
				{
					Size itemSize = aPopupItem.MeasureItem(g, this.ft);
					if (m_bIsVertical)
					{
						h = h + itemSize.Height + imageSpaceBetweenItems;
						if (itemSize.Width > w) { w = itemSize.Width; }
					}
					else
					{
						w = w + itemSize.Width + imageSpaceBetweenItems;
						if (itemSize.Height > h) { h = itemSize.Height; }
					}
				}
			}
			m_itemSize = new Size(w + imageSpaceBetweenItems, h + 4);
		}

		public void PaintAtMouse(Graphics g, Control parent)
		{
			// Control.MousePosition is in screen coordinates, so it is converted to the parent's
			// client coordinates before the bounds check. Nothing is painted while the mouse is
			// outside the parent.
			Point pt = Control.MousePosition;
			pt = parent.PointToClient(pt);
			if (!parent.ClientRectangle.Contains(pt))
			{
				return;
			}
			this.PaintItems(g, pt);
		}

		public void PaintItems(Graphics g, Point pt)
		{
			if (m_DrawofChildren != null)
			{
				m_DrawofChildren(this, EventArgs.Empty);
			}

			// fill the popup rect
			C1.Win.DorviRoBase.ChartDrawing.FillRectangleButton(g, SystemBrushes.Control, SystemPens.ControlText, this.Bounds, 2);

			// The size across the layout axis comes from the measured strip size minus the insets
			// on both sides. The size along the axis comes from each item's PreferredSize, so
			// Measure must run first.
			int w = m_itemSize.Width - 2 * imageSpaceAroundLeft;
			int h = m_itemSize.Height - 2 * imageSpaceAroundLeft;
			int l = m_startPoint.X + imageSpaceAroundLeft;
			int t = m_startPoint.Y + imageSpaceAroundLeft;
			for (int i = 0; i < m_items.Count; i++)
			{
				ButtonItem aPopupItem = m_items[i];
				if (aPopupItem.Visible)
				{
					Rectangle aRect = (m_bIsVertical) ? new Rectangle(l, t, w, aPopupItem.PreferredSize.Height) : new Rectangle(l, t, aPopupItem.PreferredSize.Width, h);
					ButtonState state = ButtonState.Flat;
					// The item under pt is drawn Checked, which gives the hover highlight.
					if (aRect.Contains(pt))
					{
						state |= ButtonState.Checked;
					}

					aPopupItem.DrawItem(g, this.ft, aRect, state);

					if (m_bIsVertical)
					{
						t = aRect.Bottom + imageSpaceBetweenItems;
					}
					else
					{
						l = aRect.Right + imageSpaceBetweenItems;
					}
				}
			}
		}

		/// <summary>
		/// Only the first item whose last painted bounds contain the point gets the click, and the
		/// owner control is passed as the sender.
		/// </summary>
		public void HandleClick(Point ptMouse)
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				ButtonItem aPopupItem = m_items[i];
				if (aPopupItem.VisibleBounds.Contains(ptMouse))
				{
					aPopupItem.HandleClick(m_owner, EventArgs.Empty);
					break;
				}
			}
		}

		public Rectangle Bounds
		{
			get { return new Rectangle(m_startPoint, m_itemSize); }
		}

		public string GetToolTipAt(int x, int y)
		{
			string toolTip = "";
			for (int i = 0; i < m_items.Count; i++)
			{
				ButtonItem aPopupItem = m_items[i];
				if (aPopupItem.VisibleBounds.Contains(x, y))
				{
					return aPopupItem.ToolTipText;
				}
			}
			// Empty when no visible item contains the point.
			return toolTip;
		}

		/// <summary>
		/// A typed front for CollectionBase: Add, IndexOf and the indexer pass ButtonItem values to
		/// and from its untyped List.
		/// </summary>
		public class ButtonItemCollection : System.Collections.CollectionBase
		{
			
			public virtual int Add(ButtonItem anItem)
			{
				return List.Add(anItem);
			}

			public virtual int IndexOf(ButtonItem anItem)
			{
				return List.IndexOf(anItem);
			}

			public virtual ButtonItem this[int index]
			{
				get { return (ButtonItem)List[index]; }
				set { List[index] = value; }
			}
		}
	}
}
