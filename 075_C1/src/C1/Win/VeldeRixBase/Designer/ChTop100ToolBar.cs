/*
 * Draws a small custom toolbar onto an owner control's surface and sends clicks to its buttons.
 * ChToolBar holds an ordered collection of ChToolBarButton objects. AutoPosition measures each
 * visible button to size the bar, and Render then lays the buttons out in a row or column from
 * Location, highlighting the one under the mouse. Each button keeps the rectangle it was last
 * drawn in, so Click and GetStatus hit-test against the previous paint. AutoPosition must run
 * before Render, and Render before Click or GetStatus, for sizes and rectangles to be current.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace C1.Win.DorviRoBase.Designer
{
	/// <summary>
	/// A toolbar item with optional text, an optional image picked from an array by index, and an
	/// optional drop-down arrow; it caches its measured size and last drawn bounds.
	/// </summary>
	class ChToolBarButton
	{
		string _text = "";
		bool _dropDown = false;
		Rectangle _rect = Rectangle.Empty;
		Size _sz = Size.Empty;
		ContextMenu _menu;
		Image[] _imgs;
		const int Img_Gap = 2;
		const int DropDown_Width = 12;
		/// <summary>
		/// Out-of-range values are tolerated and simply yield no image.
		/// </summary>
		int _imgIndex;
		ContextMenuStrip _menuStrip = null;
		Size _img_sz = Size.Empty;
		bool _visible = true;
		string _statusText = "";
		/// <summary>
		/// While empty, a ContextMenu opens at the button's bottom-left corner instead.
		/// </summary>
		Point _menuPoint = Point.Empty;

		public ChToolBarButton(string text)
		{
			_text = text;
		}

		public ChToolBarButton(string text, bool dropDown)
		{
			_text = text;
			_dropDown = dropDown;
		}

		public ChToolBarButton(Image[] imgs, bool dropDown)
		{
			_imgs = imgs;
			_dropDown = dropDown;
		}

		public bool Visible
		{ get { return _visible; } set { _visible = value; } }

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public string StatusText
		{
			get { return _statusText; }
			set { _statusText = value; }
		}

		public bool DropDown
		{
			get { return _dropDown; }
			set { _dropDown = value; }
		}

		Image Image
		{
			get
			{
				if (_imgs != null && _imgIndex >= 0 && _imgIndex < _imgs.Length)
				{
					return _imgs[_imgIndex];
				}
				return null;
			}
		}

		public int ImageIndex
		{
			get { return _imgIndex; }
			set { _imgIndex = value; }
		}

		public Image[] Images
		{
			get
			{
				return _imgs;
			}
			set
			{
				if (_imgs != value)
				{
					_imgs = value;
				}
			}
		}

		public ContextMenuStrip ContextMenuStrip
		{
			get { return _menuStrip; }
			set { _menuStrip = value; }
		}

		public ContextMenu ContextMenu
		{
			get { return _menu; }
			set { _menu = value; }
		}

		public Size ImageSize
		{ get { return _img_sz; } set { _img_sz = value; } }

		/// <summary>
		/// Text gets 4 px padding each way, but "&lt;" or "&gt;" is not measured when an image
		/// exists, since the image stands in for it. An image adds its width + 4 and raises the
		/// height to at least its height + 4, and a drop-down adds 12. Example: text 40x13 gives
		/// 44x17, a 16x16 image makes it 64x20, and a drop-down makes it 76x20. The result is
		/// cached for the Size property.
		/// </summary>
		internal Size Measure(Graphics g, Font f)
		{
			Size sz = Size.Empty;
			if (_text.Length > 0)
			{
				if ((_text != ">" && _text != "<") || Image == null)
				{
					sz = g.MeasureString(_text, f).ToSize();
					sz.Width += 4;
					sz.Height += 4;
				}
			}
			if (Image != null)
			{
				Size imgSize = _img_sz.IsEmpty ? Image.Size : _img_sz;
				sz.Width += imgSize.Width + 4;
				if (imgSize.Height + 4 > sz.Height)
				{
					sz.Height = imgSize.Height + 4;
				}
			}
			if (_dropDown)
			{
				_sz = new Size(sz.Width + DropDown_Width, sz.Height);
			}
			else
			{
				_sz = new Size(sz.Width, sz.Height);
			}
			return _sz;
		}

		internal Size Size
		{
			get { return _sz; }
		}

		/// <summary>
		/// Round-trips the image through a BMP stream, then redraws it onto a new bitmap with black
		/// mapped to the control-text color. The pixel at (3,1) is treated as the background and
		/// made transparent. If the target color equals that background, the low bit of each RGB
		/// channel is flipped so the recolored pixels are not keyed out as well.
		/// </summary>
		private Image RemapImageColor(Image img)
		{
			ColorMap cm = new ColorMap();
			cm.OldColor = System.Drawing.Color.FromArgb(System.Drawing.Color.Black.ToArgb());
			cm.NewColor = System.Drawing.Color.FromArgb(SystemColors.ControlText.ToArgb());

			// Rebuilding both colors with FromArgb drops named-color identity, so equality
			// compares ARGB values only.
			if (cm.OldColor != cm.NewColor)
			{
				using (MemoryStream mem = new MemoryStream())
				{
					img.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
					img = new Bitmap(mem);

					Rectangle rect = new Rectangle(new Point(0), img.Size);
					Bitmap bmp = new Bitmap(rect.Width, rect.Height);
					Graphics g = Graphics.FromImage(bmp);

					System.Drawing.Color background = ((Bitmap)img).GetPixel(3, 1);
					if (cm.NewColor == System.Drawing.Color.FromArgb(background.ToArgb()))
					{
						cm.NewColor = System.Drawing.Color.FromArgb(background.ToArgb() ^ 0x00010101);
					}

					ImageAttributes imgAtrib = new ImageAttributes();
					imgAtrib.SetRemapTable(new ColorMap[] { cm });
					imgAtrib.SetColorKey(background, background);

					g.DrawImage(img, rect, rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel, imgAtrib);

					g.Dispose();
					mem.Close();

					img = bmp;
				}
			}
			return img;
		}

		/// <summary>
		/// The bounds are stored before the size check, so even a degenerate rectangle replaces the
		/// old hit-test area. The frame is drawn first, then the image at the left, vertically
		/// centered, then the text centered in whatever width the image and drop-down arrow leave.
		/// </summary>
		internal void Render(Graphics g, Font f, Rectangle r, ButtonState bs)
		{
			_rect = r;
			if (r.Width <= 0 || r.Height <= 0)
			{
				return;
			}
			ControlPaint.DrawButton(g, r, bs);
			Rectangle rText = r;
			Image img = Image;
			if (img != null)
			{
				Size imgSize = _img_sz.IsEmpty ? img.Size : _img_sz;

				int ig = 0;
				if (r.Height > imgSize.Height + 4)
				{
					// Example: a 24 px tall button with a 16 px image gives (24-16)/2-2 = 2,
					// placing the image top at r.Y+4 so it is centered.
					ig = (r.Height - imgSize.Height) / 2 - Img_Gap;
				}
				if (_text == ">" || _text == "<")
				{
					// The remap only changes black pixels, so it is skipped when the control-text
					// color is already black.
					if (SystemColors.ControlText.ToArgb() != System.Drawing.Color.Black.ToArgb())
					{
						img = RemapImageColor(Image);
					}
				}
				g.DrawImage(img, r.X + Img_Gap, r.Y + Img_Gap + ig, imgSize.Width, imgSize.Height);
				rText.X += imgSize.Width + 4;
				rText.Width -= imgSize.Width + 4;
			}

			if (_dropDown)
			{
				rText.Width -= DropDown_Width;
				ControlPaint.DrawComboButton(g, r.Right - DropDown_Width, r.Y, DropDown_Width, r.Height, bs);
			}
			if (_text.Length > 0)
			{
				if ((_text != ">" && _text != "<") || Image == null)
				{
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(_text, f, SystemBrushes.ControlText, rText, sf);
					sf.Dispose();
				}
			}
		}

		/// <summary>
		/// The pushed state is repainted on the sender before Click is raised, and a menu is shown
		/// only afterwards. A ContextMenu takes precedence over a ContextMenuStrip when both are
		/// set.
		/// </summary>
		internal void OnClick(object sender, EventArgs e)
		{
			Control ctrl = sender as Control;
			if (ctrl != null)
			{
				Graphics g = ctrl.CreateGraphics();
				Render(g, Control.DefaultFont, _rect, ButtonState.Flat | ButtonState.Pushed);
				g.Dispose();
			}
			if (Click != null)
			{
				Click(this, e);
			}
			if (_menu != null)
			{
				if (ctrl != null)
				{
					// ImageContextMenu.Show hides rather than overrides the base method, so the
					// cast is needed for its version, which records the position, to run.
					ImageContextMenu icm = _menu as ImageContextMenu;
					Point pos = _menuPoint.IsEmpty ? new Point(_rect.Left, _rect.Bottom) : _menuPoint;
					if (icm != null)
					{
						icm.Show(ctrl, pos);
					}
					else
					{
						_menu.Show(ctrl, pos);
					}
				}
			}
			else
				if (_menuStrip != null)
				{
					// Unlike the ContextMenu branch, this ignores MenuPoint.
					_menuStrip.Show(ctrl, new Point(_rect.Left, _rect.Bottom));
				}
		}

		internal Rectangle Rectangle
		{
			// Hidden buttons are not re-rendered and keep a stale rectangle, so returning Empty
			// keeps them out of hit-tests.
			get { return _visible ? _rect : Rectangle.Empty; }
		}

		internal Point MenuPoint
		{ get { return _menuPoint; } set { _menuPoint = value; } }

		public event EventHandler Click;
	}

	class ChToolBar
	{
		#region ** ToolBarButtonCollection
		/// <summary>
		/// Typed wrapper over CollectionBase; insertion order is the layout order.
		/// </summary>
		public class ToolBarButtonCollection : System.Collections.CollectionBase
		{
			public virtual int Add(ChToolBarButton btn)
			{
				return (List.Add(btn));
			}
			public virtual int IndexOf(ChToolBarButton btn)
			{
				return List.IndexOf(btn);
			}
			public virtual ChToolBarButton this[int i]
			{
				get { return (ChToolBarButton)List[i]; }
				set { List[i] = value; }
			}
		}
		#endregion ** ToolBarButtonCollection

		const int HorzGap = 2;
		const int VertGap = 2;

		Point _loc = Point.Empty;
		Size _sz = Size.Empty;

		ToolBarButtonCollection _buttons = new ToolBarButtonCollection();
		Control _owner;
		bool _isVertical;

		public event EventHandler BeforePaint;

		public ChToolBar(Control owner)
		{
			_owner = owner;
		}

		public bool IsVertical
		{ get { return _isVertical; } set { _isVertical = value; } }

		public Point Location
		{ get { return _loc; } set { _loc = value; } }

		Font Font
		{
			get
			{
				return Control.DefaultFont;
			}
		}

		public ToolBarButtonCollection Buttons
		{
			get
			{
				return _buttons;
			}
		}

		/// <summary>
		/// Example, horizontal with buttons 30x20 and 40x24: width 32+42=74 and height 24, giving a
		/// final size of 76x28. Vertically, heights and gaps add up and the widest button sets the
		/// width.
		/// </summary>
		public void AutoPosition(Graphics g)
		{
			int width = 0;
			int height = 0;

			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton pb = _buttons[i];
				if (!pb.Visible)
				{
					continue;
				}
				Size sz = pb.Measure(g, Font);
				if (_isVertical)
				{
					height += sz.Height + VertGap;
					if (sz.Width > width)
					{
						width = sz.Width;
					}
				}
				else
				{
					width += sz.Width + HorzGap;
					if (sz.Height > height)
					{
						height = sz.Height;
					}
				}
			}
			// Render subtracts 4 from each dimension, which in horizontal mode recovers the
			// tallest button height as the shared button height.
			_sz = new Size(width + HorzGap, height + VertGap * 2);
		}

		public void Render(Graphics g, Control ctrl)
		{
			// Painting happens only while the cursor is inside ctrl's client area; otherwise
			// nothing is drawn.
			Point mp = Control.MousePosition;
			mp = ctrl.PointToClient(mp);
			if (!ctrl.ClientRectangle.Contains(mp))
			{
				return;
			}
			Render(g, mp);
		}

		public void Render(Graphics g, Point mp)
		{
			// Fires before any drawing, so button changes made by handlers take effect in this
			// pass.
			if (BeforePaint != null)
			{
				BeforePaint(this, EventArgs.Empty);
			}
			C1.Win.DorviRoBase.baseChartUtils.DrawRoundRectangle(g, SystemBrushes.Control, SystemPens.ControlText, Rectangle, 2);

			int w = _sz.Width - 4;
			int h = _sz.Height - 4;

			int x = _loc.X + HorzGap;
			// HorzGap also supplies the vertical offset; both gaps equal 2.
			int y = _loc.Y + HorzGap;
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton pb = _buttons[i];
				if (!pb.Visible)
				{
					continue;
				}
				// Uses each button's size from its last Measure, which AutoPosition supplies.
				Rectangle r = _isVertical ? new Rectangle(x, y, w, pb.Size.Height) : new Rectangle(x, y, pb.Size.Width, h);
				ButtonState bs = ButtonState.Flat;
				if (r.Contains(mp))
				{
					bs |= ButtonState.Checked;
				}
				pb.Render(g, Font, r, bs);
				if (_isVertical)
				{
					y = r.Bottom + VertGap;
				}
				else
				{
					x = r.Right + HorzGap;
				}
			}
		}

		/// <summary>
		/// Only the first hit button in collection order is clicked, and the owner is passed as
		/// sender so the pushed state is drawn on it.
		/// </summary>
		public void Click(Point pt)
		{
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton pb = _buttons[i];
				if (pb.Rectangle.Contains(pt))
				{
					pb.OnClick(_owner, EventArgs.Empty);
					break;
				}
			}
		}

		public Rectangle Rectangle
		{
			get { return new Rectangle(_loc, _sz); }
		}

		/// <summary>
		/// Returns an empty string when no button contains the point.
		/// </summary>
		public string GetStatus(int x, int y)
		{
			string msg = "";
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton pb = _buttons[i];
				if (pb.Rectangle.Contains(x, y))
				{
					return pb.StatusText;
				}
			}
			return msg;
		}
	}
}
