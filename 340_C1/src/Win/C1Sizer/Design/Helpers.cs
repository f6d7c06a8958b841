/*
 * Marker models one blend point. Its Position and Factor are clamped to [0,1] and rounded to two
 * decimals, and its methods map them to client pixels and back. The bitmaps are loaded lazily into
 * static fields and shared, and the size of Position.bmp sets MarkerWidth and MarkerHeight for all
 * layout math. ResourceLoader finds an embedded resource by name suffix, makes red pixels
 * transparent, and throws ArgumentException when no resource matches.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace C1.Win.C1Sizer.Design
{
	// slider for the BlendEditor
	internal class Marker : IComparable
	{
		float _position, _factor;
		bool _selected;

		private static Bitmap _imgPosition, _imgSelected, _imgFactor;
		private static Pen _pen;

		public Marker(float position, float factor)
		{
			this.Position = position;
			this.Factor = factor;
		}

		// IComparable implementation
		int IComparable.CompareTo(object o)
		{
			// Gives -1, 0 or 1 so List.Sort orders markers by Position; the cast throws if the
			// other object isn't a Marker.
			return Math.Sign(this.Position - ((Marker)o).Position);
		}

		// properties
		public float Position
		{
			get { return _position; }
			// Clamps and then rounds, so 1.234 becomes 1 and 0.456 becomes 0.46.
			set { _position = (float)Math.Round(Math.Max(0, Math.Min(1, value)), 2); }
		}
		public float Factor
		{
			get { return _factor; }
			set { _factor = (float)Math.Round(Math.Max(0, Math.Min(1, value)), 2); }
		}
		public bool Selected
		{
			get { return _selected; }
			set { _selected = value; }
		}

		// drawing
		public void Draw(Graphics g, Rectangle r)
		{
			float xCenter = this.GetClientX(r);
			// The top of the bottom strip is where the position handle is drawn and where the
			// dotted line starts.
			float yCenter = r.Bottom - Marker.MarkerHeight;

			// draw position line
			g.DrawLine(MarkerPen, xCenter, yCenter, xCenter, 0);

			// draw factor marker
			int yFactor = this.GetClientY(r) - ImgFactor.Height / 2;
			g.DrawImage(ImgFactor, xCenter - ImgFactor.Width / 2, yFactor);

			// draw position marker
			g.DrawImage(Selected ? ImgSelected : ImgPosition, xCenter - MarkerWidth / 2, yCenter);
		}
		public bool HitTestX(int x, Rectangle r)
		{
			int sx = GetClientX(r);
			return Math.Abs(x - sx) <= Marker.MarkerWidth / 2;
		}

		// map positions
		public int GetClientX(Rectangle r)
		{
			float width = r.Width - Marker.MarkerWidth;
			// Same mapping for a width of 210 and a marker width of 10: a position of 0.5 gives
			// 200*0.5+5 = 105.
			return (int)(width * this.Position + Marker.MarkerWidth / 2);
		}
		public int GetClientY(Rectangle r)
		{
			float height = r.Height - Marker.MarkerHeight;
			// A factor of 1 maps to the top (y=0), and a factor of 0 maps to the top of the handle
			// strip.
			return (int)(height * (1 - this.Factor));
		}
		public void SetClientX(Rectangle r, int x)
		{
			float width = r.Width - Marker.MarkerWidth;
			this.Position = (float)(x - Marker.MarkerWidth / 2) / width;
		}
		public void SetClientY(Rectangle r, int y)
		{
			float height = r.Height - Marker.MarkerHeight;
			// height is a float, so the division isn't truncated; the Factor setter clamps values
			// below the strip to 0.
			this.Factor = 1 - y / height;
		}

		// constants
		public static int MarkerWidth
		{
			get { return ImgPosition.Width; }
		}
		public static int MarkerHeight
		{
			get { return ImgPosition.Height; }
		}

		// shared resources
		static Pen MarkerPen
		{
			get
			{
				if (_pen == null)
				{
					_pen = new Pen(Color.Black);
					_pen.DashStyle = DashStyle.Dot;
				}
				return _pen;
			}
		}
		static Bitmap ImgPosition
		{
			get
			{
				if (_imgPosition == null)
				{
					_imgPosition = ResourceLoader.GetBitmap("Position.bmp");
				}
				return _imgPosition;
			}
		}
		static Bitmap ImgSelected
		{
			get
			{
				if (_imgSelected == null)
				{
					_imgSelected = ResourceLoader.GetBitmap("PositionSelected.bmp");
				}
				return _imgSelected;
			}
		}
		static Bitmap ImgFactor
		{
			get
			{
				if (_imgFactor == null)
				{
					_imgFactor = ResourceLoader.GetBitmap("Factor.bmp");
				}
				return _imgFactor;
			}
		}
	}

	// load embedded resources
	static class ResourceLoader
	{
		static internal Bitmap GetBitmap(string name)
		{
			Assembly a = Assembly.GetExecutingAssembly();
			foreach (string res in a.GetManifestResourceNames())
			{
				// Matching is case-insensitive on the name's end, and the first matching resource
				// is used.
				if (res.EndsWith(name, StringComparison.OrdinalIgnoreCase))
				{
					var bmp = (Bitmap)Image.FromStream(a.GetManifestResourceStream(res));
					bmp.MakeTransparent(Color.Red);
					return bmp;
				}
			}

			// not found... oops
			throw new ArgumentException(string.Format("Bitmap resource not found: '{0}'.", name));
		}
	}
}
