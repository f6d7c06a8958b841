using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using C1.Win.C1Ribbon.Localization;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Win.C1SuperTooltip;
using System.Globalization;
using C1.Framework;
using System.Collections.Generic;
#if !AS3SWF && !WPFSWF
using System.Windows.Forms.VisualStyles;
#endif

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Utility functions.
	/// </summary>
	internal static class Util
	{
		private static Version _os;
		private static float _scaleFactor = 1;
		private static DpiMode _dpiMode;
		private static TypeConverter _tc;
		private static TypeConverter _tf;
		private static List<string> _displayOrder;
		private static IDictionary _keyNames; // string -> Keys

		internal static readonly int FrameBorderWidth;
		internal static readonly bool NewBorderMode;

		static Util()
		{
			IntPtr dc = NativeMethods.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			int dpiX = NativeMethods.GetDeviceCaps(dc, 88);
			int dpiY = NativeMethods.GetDeviceCaps(dc, 90);
			NativeMethods.DeleteDC(dc);

			float dpi = (dpiX + dpiY) / 192f;
			if (dpi < 1.125f) // 96 - 108
				_dpiMode = DpiMode.Default;
			else if (dpi < 1.375f) // 109 - 132
				_dpiMode = DpiMode.Dpi120;
			else if (dpi < 1.625f) // 133 -  156
				_dpiMode = DpiMode.Dpi144;
			else if (dpi < 1.875f) // 157 -  180
				_dpiMode = DpiMode.Dpi168;
			else if (dpi < 2.25f) // 181 - 216
				_dpiMode = DpiMode.Dpi192;
			else if (dpi < 2.75f) // 217 - 264
				_dpiMode = DpiMode.Dpi240;
			else // > 265 - ...
				_dpiMode = DpiMode.HighDpi;
			_scaleFactor = dpi;

			if (_dpiMode != DpiMode.Default)
			{
				Win32.MINIMIZEDMETRICS metrics = new Win32.MINIMIZEDMETRICS();
				metrics.cbSize = Marshal.SizeOf(typeof(Win32.MINIMIZEDMETRICS));
				if (NativeMethods.SystemParametersInfo(SPIF.SPI_GETMINIMIZEDMETRICS, metrics.cbSize, ref metrics, SPIF.None))
				{
					if (metrics.iWidth == 154)
					{
						metrics.iWidth = Scale(154);
						NativeMethods.SystemParametersInfo(SPIF.SPI_SETMINIMIZEDMETRICS, metrics.cbSize, ref metrics, SPIF.None);
					}
				}
			}

			int vBorderWidth = NativeMethods.GetSystemMetrics(SM.SM_CXPADDEDBORDER);
			int sizingBorderWidth = NativeMethods.GetSystemMetrics(SM.SM_CXSIZEFRAME);
			FrameBorderWidth = vBorderWidth + sizingBorderWidth;
			NewBorderMode = vBorderWidth > 0;

			var ver = new Win32.RTL_OSVERSIONINFOW { dwOSVersionInfoSize = 276 };
			if (NativeMethods.RtlGetVersion(ref ver) == 0)
			{
				_os = new Version(ver.dwMajorVersion, ver.dwMinorVersion, ver.dwBuildNumber, 0);
			}
			else
			{
				_os = Environment.OSVersion.Version;
			}
			_tc = TypeDescriptor.GetConverter(typeof(Color));
			_tf = TypeDescriptor.GetConverter(typeof(Font));
			_keyNames = new Hashtable(34);
			_displayOrder = new List<string>(34);
			AddKey("Enter", Keys.Return);
			AddKey("F12", Keys.F12);
			AddKey("F11", Keys.F11);
			AddKey("F10", Keys.F10);
			AddKey("End", Keys.End);
			AddKey("Ctrl", Keys.Control);
			AddKey("F8", Keys.F8);
			AddKey("F9", Keys.F9);
			AddKey("Alt", Keys.Alt);
			AddKey("F4", Keys.F4);
			AddKey("F5", Keys.F5);
			AddKey("F6", Keys.F6);
			AddKey("F7", Keys.F7);
			AddKey("F1", Keys.F1);
			AddKey("F2", Keys.F2);
			AddKey("F3", Keys.F3);
			AddKey("PgDn", Keys.Next);
			AddKey("Ins", Keys.Insert);
			AddKey("Home", Keys.Home);
			AddKey("Del", Keys.Delete);
			AddKey("Shift", Keys.Shift);
			AddKey("PgUp", Keys.Prior);
			AddKey("Back", Keys.Back);
			AddKey("0", Keys.D0);
			AddKey("1", Keys.D1);
			AddKey("2", Keys.D2);
			AddKey("3", Keys.D3);
			AddKey("4", Keys.D4);
			AddKey("5", Keys.D5);
			AddKey("6", Keys.D6);
			AddKey("7", Keys.D7);
			AddKey("8", Keys.D8);
			AddKey("9", Keys.D9);
		}

		private static void AddKey(string key, Keys value)
		{
			_keyNames[key] = value;
			_displayOrder.Add(key);
		}

		internal static DpiMode DpiMode
		{
			get { return _dpiMode; }
		}

		internal static int Unscale(int n)
		{
			return (int)(n / _scaleFactor + (n > 0 ? 0.4995f : -0.4995f));
		}

		internal static int Scale(int n)
		{
			return (int)(_scaleFactor * n + (n > 0 ? 0.4995f : -0.4995f));
		}

		internal static int Scale(float n)
		{
			return (int)(_scaleFactor * n + (n > 0 ? 0.4995f : -0.4995f));
		}

		internal static Size SizeScale(Size size)
		{
			return new Size(Scale(size.Width), Scale(size.Height));
		}

		internal static Size SizeScale(Size size, int delta)
		{
			delta = Scale(delta) * 2;
			return new Size(Scale(size.Width) + delta, Scale(size.Height) + delta);
		}

		internal static Size SizeScale(int width, int height)
		{
			return new Size(Scale(width), Scale(height));
		}

		internal static Thickness ThickScale(int width)
		{
			return new Thickness(Scale(width));
		}

		internal static Thickness ThickScale(int leftRight, int topBottom)
		{
			return new Thickness(Scale(leftRight), Scale(topBottom));
		}

		internal static Thickness ThickScale(int left, int top, int right, int bottom)
		{
			return new Thickness(Scale(left), Scale(top), Scale(right), Scale(bottom));
		}

		internal static Thickness ThickScale(float left, float top, float right, float bottom)
		{
			return new Thickness(Scale(left), Scale(top), Scale(right), Scale(bottom));
		}

		internal static Rectangle RectScale(int left, int top, int width, int height)
		{
			return new Rectangle(Scale(left), Scale(top), Scale(width), Scale(height));
		}

		internal static bool IsWinXPOrBetter
		{
			get
			{
				return _os.Major > 5 || (_os.Major == 5 && _os.Minor >= 1 && _os.MajorRevision >= 1);
			}
		}

		internal static bool IsVistaOrBetter
		{
			get
			{
				return _os.Major >= 6;
			}
		}

		internal static bool IsWindows7OrBetter
		{
			get
			{
				return _os.Major > 6 || (_os.Major == 6 && _os.Minor >= 1);
			}
		}

		internal static bool IsWindows8OrBetter
		{
			get
			{
				return _os.Major > 6 || (_os.Major == 6 && _os.Minor >= 2);
			}
		}

		internal static bool IsWindows1803OrBetter
		{
			get
			{
				return (_os.Major == 10 && (_os.Build >= 17134 || _os.Minor > 0)) || _os.Major > 10;
			}
		}

		internal static string FormatColor(Color color)
		{
			return _tc.ConvertToString(null, CultureInfo.InvariantCulture, color);
		}

		internal static Color ParseColor(string s)
		{
			return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
		}

		internal static string FormatFont(Font font)
		{
			return _tf.ConvertToString(null, CultureInfo.InvariantCulture, font);
		}

		internal static Font ParseFont(string s)
		{
			return (Font)_tf.ConvertFromString(null, CultureInfo.InvariantCulture, s);
		}

		internal static string FormatGlyph(Image glyph)
		{
			var ms = new System.IO.MemoryStream();
			var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Serialize(ms, glyph);
			return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
		}

		internal static Image ParseGlyph(string s)
		{
			var ms = new System.IO.MemoryStream(Convert.FromBase64String(s));
			var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Binder = new GlyphBinder();
			return bf.Deserialize(ms) as Image;
		}

		// Restricts glyph deserialization to image types.
		private sealed class GlyphBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Bitmap).FullName)
					return typeof(Bitmap);
				if (typeName == typeof(System.Drawing.Imaging.Metafile).FullName)
					return typeof(System.Drawing.Imaging.Metafile);
				throw new System.Runtime.Serialization.SerializationException("Glyph type is not allowed.");
			}
		}

		// Disambiguates C1 string representation for Keys.Control/Keys.Shift/Keys.Alt.
		internal static string FormatKeys(Keys keys)
		{
			StringBuilder sb = new StringBuilder(32);
			Keys modifiers = keys & Keys.Modifiers;
			bool gap = false;
			List<string> keyNames = _displayOrder;
			for (int i = 0; i < keyNames.Count; i++)
			{
				string key = keyNames[i];
				if (((Keys)_keyNames[key] & modifiers) != 0)
				{
					if (gap)
						sb.Append('+');
					sb.Append(key);
					gap = true;
				}
			}
			if (gap)
				sb.Append('+');
			Keys keyCode = keys & Keys.KeyCode;
			bool found = false;
			for (int i = 0; i < keyNames.Count; i++)
			{
				string key = keyNames[i];
				if (((Keys)_keyNames[key]).Equals(keyCode))
				{
					sb.Append(key);
					found = true;
					break;
				}
			}
			if (!found && Enum.IsDefined(typeof(Keys), (int)keyCode))
				sb.Append(keyCode.ToString());
			return sb.ToString();
		}

		internal static Keys ParseKeys(string text)
		{
			if (text.Length == 0)
				return Keys.None;
			string[] chunks = text.Split('+');
			Keys keys = Keys.None;
			bool hasKeyCode = false;
			for (int i = 0; i < chunks.Length; i++)
			{
				string chunk = chunks[i].Trim();
				object k = _keyNames[chunk];
				if (k == null)
					k = Enum.Parse(typeof(Keys), chunk);
				if (k == null)
					throw new FormatException("Key name is not valid.");
				Keys x = (Keys)k;
				if (((Keys)k & Keys.KeyCode) != 0)
				{
					if (hasKeyCode)
						throw new FormatException("Key combination is not valid.");
					hasKeyCode = true;
				}
				keys |= x;
			}
			return keys;
		}

		internal static Color MakeOpaque(Color color)
		{
			if (color.A < 255)
				color = Color.FromArgb(255, color);
			return color;
		}

		internal static DateTime TimeAsDateTime
		{
			get
			{
				TimeSpan td = DateTime.Now.TimeOfDay;
				td = new TimeSpan(td.Hours, td.Minutes, td.Seconds); // ticks are dropped by design
				return GetMinDate().Add(td);
			}
		}

		internal static DateTime GetMinDate()
		{
			return CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
		}

		internal static bool ShouldSerializeObject(object obj)
		{
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj))
			{
				if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden &&
					pd.ShouldSerializeValue(obj))
				{
					return true;
				}
			}
			return false;
		}

		// Draws stretched3h or tiling3h.
		internal static void TileStretchImage(Graphics g, Image image, int left, int top, int width, int height)
		{
			int ix = image.Width;
			int iy = image.Height;

			if (iy == height)
			{
				if (ix != width)
				{
					TileStretchImageH(g, image, left, top, width, height);
				}
				else
					g.DrawImage(image, left, top);
				return;
			}

			if (ix == width)
			{
				TileStretchImageV(g, image, left, top, width, height);
				return;
			}

			int ix2 = Math.Min(ix/3, width/3);	// border patch size
			int iy2 = Math.Min(iy/3, height/3);
			int ix2x2 = ix2 + ix2;
			int iy2x2 = iy2 + iy2;
			Rectangle dr = new Rectangle(left + ix2, top + iy2, width - ix2x2, height - iy2x2);
			
			// Stretch center part first (most time consuming painting operation).
			g.DrawImage(image, dr, ix2, iy2, ix - ix2x2, iy - iy2x2, GraphicsUnit.Pixel);

			// In extreme man would get negative width/height here. This case is rare enough to be ignored.
			if (ix2 > 0 && iy2 > 0)
			{
				// Draw outer parts of left and right border.
				dr.X = left;
				dr.Width = ix2;
				g.DrawImage(image, dr, 0, iy2, ix2, iy - iy2x2, GraphicsUnit.Pixel);
				dr.X = left + width - ix2;
				g.DrawImage(image, dr, ix - ix2, iy2, ix2, iy - iy2x2, GraphicsUnit.Pixel);

				// Draw outer parts of top and bottom border.
				dr.X = left + ix2;
				dr.Width = width - ix2x2;
				dr.Y = top;
				dr.Height = iy2;
				g.DrawImage(image, dr, ix2, 0, ix - ix2x2, iy2, GraphicsUnit.Pixel);
				dr.Y = top + height - iy2;
				g.DrawImage(image, dr, ix2, iy - iy2, ix - ix2x2, iy2, GraphicsUnit.Pixel);

				// Draw outer parts of corners.
				dr.X = left;
				dr.Width = ix2;
				g.DrawImage(image, dr, 0, iy - iy2, ix2, iy2, GraphicsUnit.Pixel);
				dr.X = left + width - ix2;
				g.DrawImage(image, dr, ix - ix2, iy - iy2, ix2, iy2, GraphicsUnit.Pixel);

				dr.Y = top;
				g.DrawImage(image, dr, ix - ix2, 0, ix2, iy2, GraphicsUnit.Pixel);
				dr.X = left;
				g.DrawImage(image, dr, 0, 0, ix2, iy2, GraphicsUnit.Pixel);
			}
			else if (ix2 > 0)
			{
				// Draw ice left and right border.
				dr.X = left;
				dr.Width = ix2;
				g.DrawImage(image, dr, 0, 0, ix2, iy, GraphicsUnit.Pixel);
				dr.X = left + width - ix2;
				g.DrawImage(image, dr, ix - ix2, 0, ix2, iy, GraphicsUnit.Pixel);
			}
			else if (iy2 > 0)
			{
				// Draw ice top and bottom border.
				dr.Y = top;
				dr.Height = iy2;
				g.DrawImage(image, dr, 0, 0, ix, iy2, GraphicsUnit.Pixel);
				dr.Y = top + height - iy2;
				g.DrawImage(image, dr, 0, iy - iy2, ix, iy2, GraphicsUnit.Pixel);
			}
		}

		internal static void TileStretchImageH(Graphics g, Image image, int left, int top, int width, int height)
		{
			int ix = image.Width;
			int iy = image.Height;
			int ix2 = Math.Min(ix/3, width/3);	// border patch size
			Rectangle dr = new Rectangle(left + ix2, top, width - ix2 - ix2, height);
			g.DrawImage(image, dr, ix2, 0, ix - ix2 - ix2, iy, GraphicsUnit.Pixel);
			if (ix2 > 0)
			{
				dr.X = left;
				dr.Width = ix2;
				g.DrawImage(image, dr, 0, 0, ix2, iy, GraphicsUnit.Pixel);
				dr.X = left + width - ix2;
				g.DrawImage(image, dr, ix - ix2, 0, ix2, iy, GraphicsUnit.Pixel);
			}
		}

		internal static void TileStretchImageV(Graphics g, Image image, int left, int top, int width, int height)
		{
			int ix = image.Width;
			int iy = image.Height;
			int iy2 = Math.Min(iy/3, height/3);
			Rectangle dr = new Rectangle(left, top + iy2, width, height - iy2 - iy2);
			g.DrawImage(image, dr, 0, iy2, ix, iy - iy2 - iy2, GraphicsUnit.Pixel);
			if (iy2 > 0)
			{
				dr.Y = top;
				dr.Height = iy2;
				g.DrawImage(image, dr, 0, 0, ix, iy2, GraphicsUnit.Pixel);
				dr.Y = top + height - iy2;
				g.DrawImage(image, dr, 0, iy - iy2, ix, iy2, GraphicsUnit.Pixel);
			}
		}

		internal static Image ExtractImageH(Image batchImage, int index, int count)
		{
			Bitmap image = null;
			if (batchImage != null && index < count)
			{
				int h = batchImage.Height;
				int w = batchImage.Width / count;
				image = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				Graphics graphics = Graphics.FromImage(image);
				graphics.DrawImage(batchImage, new Rectangle(0, 0, w, h), index * w, 0, w, h, GraphicsUnit.Pixel);
				graphics.Dispose();
			}
			return image;
		}

		internal static Image ExtractImageV(Image batchImage, int index, int count)
		{
			Bitmap image = null;
			if (batchImage != null && index < count)
			{
				int h = batchImage.Height / count;
				int w = batchImage.Width;
				image = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				Graphics graphics = Graphics.FromImage(image);
				graphics.DrawImage(batchImage, new Rectangle(0, 0, w, h), 0, index * h, w, h, GraphicsUnit.Pixel);
				graphics.Dispose();
			}
			return image;
		}

		internal static Image ExtractImageHV(Image batchImage, int xIndex, int xCount, int yIndex, int yCount)
		{
			Bitmap image = null;
			if (batchImage != null && xIndex < xCount && yIndex < yCount)
			{
				int w = batchImage.Width / xCount;
				int h = batchImage.Height / yCount;
				image = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				Graphics graphics = Graphics.FromImage(image);
				graphics.DrawImage(batchImage, new Rectangle(0, 0, w, h), xIndex * w, yIndex * h, w, h, GraphicsUnit.Pixel);
				graphics.Dispose();
			}
			return image;
		}

		internal static string GetUniqueName(IContainer container, string proposedName)
		{
			if (proposedName == null)
				return null;
			StringBuilder sb = new StringBuilder(proposedName.Length);
			for (int i = 0; i < proposedName.Length; i++)
			{
				char c = proposedName[i];
				if (!Char.IsWhiteSpace(c))
					sb.Append(c);
			}
			if (sb.Length == 0)
				return null;
			proposedName = sb.ToString();

			string name = proposedName;
			int n = 0;
			bool found;
			do
			{
				found = false;
				foreach (IComponent component in container.Components)
				{
					if (String.Compare(component.Site.Name, name, true) == 0)
					{
						n++;
						name = proposedName + n;
						found = true;
						break;
					}
				}
			} while (found);
			return name;
		}

		private static string BadCharAtStart = "!%),.:;>?]}¢¨°·ˇˉ―‖’”„‟†‡›∶、。〃〆〈《「『〕〗〞︵︹︽︿﹃﹘﹚﹜！＂％＇），．：；？］｀｜｝～·–— ’”•‥„‧╴"	// zh-CN
																															+ " 、。〆〈《「『〕〞︰︱︲︳︵︷︹︻︽︿﹁﹃﹏﹐﹑﹒\uFE53﹔﹕﹖﹘﹚﹜！），．：；？］｜｝､｝〕〉》」』】〙〗〟’”｠»ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々〻‐゠–〜 ?!‼⁇⁈⁉・、。°’”℃〆〈《「『〕！％），．：；？］｝";	// ja-JP
		private static string BadCharAtEnd = "";

		private static bool CanBreak(char c, char next)
		{
			return BadCharAtEnd.IndexOf(c) < 0 && BadCharAtStart.IndexOf(next) < 0;
		}

		private static bool IsCJK(char c)
		{
			if (c < 0x1100)
				return false;
			if (c >= 0x1100 && c <= 0x11FF)		// Hangul Jamo		
				return true;
			if (c >= 0x2E80 && c <= 0xD7AF)		// CJK radicals, compatibility, ideographs, Yi, syllables
				return true;
			if (c >= 0xF900 && c <= 0xFAFF)		// CJK compatibility ideographs
				return true;
			if (c >= 0xFE30 && c <= 0xFE4F)		// CJK compatibility forms
				return true;
			if (c >= 0xFF00 && c <= 0xFFEF)		// Hangul half-width, full-width forms
				return true;

			return false;
		}

		internal static void WrapText(Graphics g, string s, TextElement text1, TextElement text2)
		{
			Style style1 = text1.Style;		// left/top
			Style style2 = text2.Style;		// right/bottom
			bool hasSpaces = s.IndexOf(' ') >= 0;
			if (style1 == null || style2 == null || s.Length < 2)
			{
				text1.Text = s;
				text2.Text = String.Empty;
				return;
			}

			int minWidth = int.MaxValue;
			int breakIndex = -1;
			bool skipPrevChar = false;

			char prev = s[0];
			bool prevCJK = !hasSpaces && IsCJK(prev);

			for (int i = 1; i < s.Length; i++)
			{
				char next = s[i];
				bool nextCJK = !hasSpaces && IsCJK(next);
				if (prev == ' ' || prev == '-' || ((prevCJK || nextCJK) && CanBreak(prev, next)))
				{
					int width = Math.Max(
						text1.Measure(style1, g, s.Substring(0, (prev == ' ') ? i - 1 : i)).Width,
						text2.Measure(style2, g, s.Substring(i)).Width);

					if (width < minWidth)
					{
						skipPrevChar = (prev == ' ');
						minWidth = width;
						breakIndex = i;
					}
				}
				prev = next;
				prevCJK = nextCJK;
			}

			if (breakIndex >= 0)
			{
				text1.Text = s.Substring(0, skipPrevChar ? breakIndex - 1 : breakIndex);
				text2.Text = s.Substring(breakIndex);
				return;
			}

			if (prev == ' ')
				s = s.Substring(0, s.Length - 1);

			text1.Text = s;
			text2.Text = String.Empty;
		}

		internal static string RemoveHotKeyPrefix(string text)
		{
			if (text == null)
				return String.Empty;
			int startIndex = 0;
			for (; ; )
			{
				int n = text.IndexOf('&', startIndex);
				if (n < 0)
					break;
				text = text.Substring(0, n) + text.Substring(n + 1);
				startIndex = n + 1;
			}
			return text;
		}

		internal static string EscapeAmpersands(string text)
		{
			if (text == null || text.Length == 0)
				return String.Empty;
			int startIndex = 0;
			for (; ; )
			{
				int n = text.IndexOf('&', startIndex);
				if (n < 0)
					break;
				text = text.Substring(0, n) + "&&" + text.Substring(n + 1);
				startIndex = n + 2;
			}
			return text;
		}

		internal static bool IsMouseInWindow(IntPtr controlHandle)
		{
			IntPtr window = NativeMethods.WindowFromPoint(new Win32.POINT(Control.MousePosition));
			while (window != IntPtr.Zero && window != controlHandle)
				window = NativeMethods.GetParent(window);
			return window != IntPtr.Zero;
		}

		internal static bool RestoreFocus(IRibbonControl rc)
		{
			Control prevFocus = rc.PreviousFocus;
			if (prevFocus != null)
			{
				rc.PreviousFocus = null;
				if (!prevFocus.IsDisposed && prevFocus.Visible && prevFocus.Enabled)
				{
					prevFocus.Focus();
					return true;
				}
			}
			return false;
		}

		internal static Control GetFocusedControl(ContainerControl parent)
		{
			Control activeControl = parent.ActiveControl;
			ContainerControl container = activeControl as ContainerControl;
			if (container != null)
				return GetFocusedControl(container);
			return activeControl ?? parent;
		}

		internal static bool IsMouseDownInControl(Control control)
		{
			bool mouseDown = false;
			if (Control.MouseButtons == MouseButtons.Left && control.Visible)
			{
				Point pt = control.PointToClient(Control.MousePosition);
				if (pt.X >= 0 && pt.Y >= 0 && pt.X <= control.Width && pt.Y <= control.Height)
				{
					mouseDown = true;
				}
			}
			return mouseDown;
		}

		internal static bool IsAppActive(IntPtr thisWnd)
		{
			bool isAppActive = true;
			int thisPid = 0; // check window does not belong to the same process as our app
			NativeMethods.GetWindowThreadProcessId(thisWnd, ref thisPid);
			IntPtr foregroundWnd = NativeMethods.GetForegroundWindow();
			if (foregroundWnd != IntPtr.Zero)
			{
				int foregroundPid = 0;
				NativeMethods.GetWindowThreadProcessId(foregroundWnd, ref foregroundPid);
				if (foregroundPid != thisPid)
					isAppActive = false;
			}
			return isAppActive;
		}

		internal static bool IsFormMaximized(Form form)
		{
			if (!form.IsHandleCreated)
				return form.WindowState == FormWindowState.Maximized;
			Win32.WINDOWINFO pwi = Win32.WINDOWINFO.CreateInitialized();
			NativeMethods.GetWindowInfo(form.Handle, ref pwi);
			if ((pwi.dwStyle & Win32.WS_MAXIMIZE) == Win32.WS_MAXIMIZE)
				return true;
			return false;
		}
		internal static bool IsFormMinimized(Form form)
		{
			if (!form.IsHandleCreated)
				return form.WindowState == FormWindowState.Minimized;
			Win32.WINDOWINFO pwi = Win32.WINDOWINFO.CreateInitialized();
			NativeMethods.GetWindowInfo(form.Handle, ref pwi);
			if ((pwi.dwStyle & Win32.WS_MINIMIZE) == Win32.WS_MINIMIZE)
				return true;
			return false;
		}

		internal static void BringFormsToFront(Form[] forms)
		{
			// Reference: https://msdn.microsoft.com/en-us/library/windows/desktop/ms632711(v=vs.85).aspx
			IntPtr hWnd = IntPtr.Zero, hWndTmp;
			for (int t = 0; t < forms.Length; t++)
			{
				var tmp = forms[t];
				if (tmp.Visible)
				{
					hWnd = tmp.Handle;
					break;
				}
			}
				
			if (hWnd != IntPtr.Zero)
			{
				List<Form> ztop = new List<Form>();
				hWnd = NativeMethods.GetWindow(hWnd, 0);
				while (hWnd != IntPtr.Zero)
				{
					for (int t = 0; t < forms.Length; t++)
					{
						var tmp = forms[t];
						if (tmp.IsHandleCreated && tmp.Handle == hWnd)
						{
							ztop.Add(tmp);
							break;
						}
					}
					hWndTmp = NativeMethods.GetWindow(hWnd, 0x02); // GW_HWNDNEXT
					hWnd = hWndTmp;
				}

				for (int i = ztop.Count - 1; i >= 0; i--)
				{
					var tmp = ztop[i];
					NativeMethods.SetWindowPos(tmp.Handle, tmp.TopMost ? new IntPtr(-1) : IntPtr.Zero, 0, 0, 0, 0, Win32.SWP_NOOWNERZORDER | Win32.SWP_NOMOVE | Win32.SWP_NOSIZE | Win32.SWP_NOACTIVATE);
				}
			}
		}

		internal static void HideTooltip(Control host, C1SuperTooltipBase tt)
		{
			if (tt != null && tt.TrackingMode)
			{
				tt.Hide();
				// restore focus in tooltip's form
				var form = host.FindForm();
				if (form != null)
				{
					if (form != Form.ActiveForm)
						NativeMethods.SendMessage(form.Handle, 0x86 /*WM_NCACTIVATE*/, new IntPtr(1), IntPtr.Zero);
					if (form.CanFocus)
						form.Focus();

					if (form.AllowTransparency)
					{
						form.Invalidate();
					}
				}
			}
		}

		internal static void ExtendGlassFromTop(Form form, int topMargin)
		{
			Win32.MARGINS mg = new Win32.MARGINS(0, 0, topMargin, 0);
			NativeMethods.DwmExtendFrameIntoClientArea(form.Handle, ref mg);
		}

		internal static int GetGlassButtonHeight(Form form)
		{
			return Scale(27);
		}

		internal static int GetGlassButtonAreaWidth(Form form)
		{
			if (!form.IsHandleCreated)
				return 69;
			var rect = new Win32.RECT();
			NativeMethods.DwmGetWindowAttribute(form.Handle, 5, ref rect, Marshal.SizeOf(rect) /*DWMWA_CAPTION_BUTTON_BOUNDS*/);
			var r = rect.ToRectangle();
			int wProb1 = r.Width;
			float dpiRatio = 1;

			if (_dpiMode == DpiMode.Default)
			{
				NativeMethods.DwmGetWindowAttribute(form.Handle, 9 /*DWMWA_EXTENDED_FRAME_BOUNDS*/, ref rect, Marshal.SizeOf(rect));

				int width = form.Width;
				if (width > 0)
				{
					dpiRatio = (float)rect.Width / width;
					if (dpiRatio < (1.125))
						dpiRatio = 1;
					else if (dpiRatio < (1.375))
						dpiRatio = 1.25F;
					else if (dpiRatio < (1.75))
						dpiRatio = 1.5F;
					else if (dpiRatio < (2.25))
						dpiRatio = 2;
					else if (dpiRatio < (2.75))
						dpiRatio = 2.5F;
				}
			}
			return (int)(wProb1 / dpiRatio + 0.5f);
		}

		internal static void DrawGlowingCaption(Graphics graphics, string text, Font font, Rectangle bounds, int alignFormat, Color color, bool hasGlowing, bool rtl)
		{
			// Create a memory DC so we can work off screen.
			Rectangle clipRect = Rectangle.Truncate(graphics.ClipBounds);
			clipRect.Intersect(bounds);

			IntPtr hdc = graphics.GetHdc();
			IntPtr memDC = NativeMethods.CreateCompatibleDC(hdc);
			Win32.BITMAPINFO bmpInfo = new Win32.BITMAPINFO();
			bmpInfo.bmiHeader.biSize = Marshal.SizeOf(bmpInfo.bmiHeader);
			bmpInfo.bmiHeader.biWidth = bounds.Width;
			bmpInfo.bmiHeader.biHeight = -bounds.Height; // top-down
			bmpInfo.bmiHeader.biPlanes = 1;
			bmpInfo.bmiHeader.biBitCount = 32;
			bmpInfo.bmiHeader.biCompression = Win32.BI_RGB;
			IntPtr memBitmap = NativeMethods.CreateDIBSection(hdc, ref bmpInfo, 0 /*DIB_RGB_COLORS*/, IntPtr.Zero, IntPtr.Zero, 0);
			IntPtr oldBitmap = NativeMethods.SelectObject(memDC, memBitmap);
			NativeMethods.BitBlt(memDC, 0, 0, bounds.Width, bounds.Height, hdc, bounds.Left, bounds.Top, 0x40CC0020 /*SRCCOPY | CAPTUREBLT*/);

			IntPtr hFont = font.ToHfont();
			IntPtr oldFont = NativeMethods.SelectObject(memDC, hFont);

			const int DT_VCENTER = 0x00000004;
			const int DT_SINGLELINE = 0x00000020;
			const int DT_NOCLIP = 0x00000100;
			const int DT_NOPREFIX = 0x00000800;
			const int DT_END_ELLIPSIS = 0x00008000;
			const string szID_WINDOW = "WINDOW";
			const int WP_CAPTION = 1;
			const int CS_ACTIVE = 1;

			VisualStyleRenderer vsr = new VisualStyleRenderer(szID_WINDOW, WP_CAPTION, CS_ACTIVE);

			int uFormat = (int)DT_VCENTER | DT_NOPREFIX | DT_SINGLELINE | DT_NOCLIP | DT_END_ELLIPSIS;
			uFormat |= alignFormat;
			if (rtl)
			{
				uFormat |= Win32.DT_RTLREADING;
			}
			int DTT_COMPOSITED = (1 << 13);
			int DTT_GLOWSIZE = (1 << 11);
			int DTT_TEXTCOLOR = (1 << 0);

			Win32.RECT rt = new Win32.RECT(0, 0, bounds.Width, bounds.Height);
			Win32.DTTOPTS dttopts = new Win32.DTTOPTS();
			dttopts.dwSize = Marshal.SizeOf(typeof(Win32.DTTOPTS));
			dttopts.dwFlags = DTT_COMPOSITED | DTT_TEXTCOLOR;
			dttopts.crText = ColorTranslator.ToWin32(color);
			if (hasGlowing)
			{
				dttopts.dwFlags |= DTT_GLOWSIZE;
				dttopts.iGlowSize = 10;
			}

			NativeMethods.DrawThemeTextEx(vsr.Handle, memDC, 0, 1, text, -1, uFormat, ref rt, ref dttopts);

			// Blit text to the screen

			NativeMethods.BitBlt(hdc, clipRect.X, clipRect.Y, clipRect.Width, clipRect.Height, memDC, clipRect.X - bounds.X, clipRect.Y - bounds.Y,
							0x40CC0020 /*SRCCOPY | CAPTUREBLT*/);


			// Do cleanup
			NativeMethods.SelectObject(memDC, oldBitmap);
			NativeMethods.SelectObject(memDC, oldFont);
			NativeMethods.DeleteObject(memBitmap);
			NativeMethods.DeleteObject(hFont);
			NativeMethods.DeleteDC(memDC);
			graphics.ReleaseHdc(hdc);
		}

		internal static void ConstraintGE(string propertyName, int value, int minValue)
		{
			throw new ArgumentException(string.Format(Strings.MiscStrings.MustBeGreaterOrEqual, value, propertyName, minValue), propertyName);
		}

		internal static void ConstraintGE(string propertyName, decimal value, decimal minValue)
		{
			throw new ArgumentException(string.Format(Strings.MiscStrings.MustBeGreaterOrEqual, value, propertyName, minValue), propertyName);
		}

		internal static void ConstraintLE(string propertyName, int value, int maxValue)
		{
			throw new ArgumentException(string.Format(Strings.MiscStrings.MustBeLessOrEqual, value, propertyName, maxValue), propertyName);
		}

		internal static void ConstraintLE(string propertyName, decimal value, decimal maxValue)
		{
			throw new ArgumentException(string.Format(Strings.MiscStrings.MustBeLessOrEqual, value, propertyName, maxValue), propertyName);
		}

		internal static void ConstraintPositive(string propertyName)
		{
			throw new ArgumentException(string.Format(Strings.MiscStrings.ValueMustBePositive, propertyName), propertyName);
		}

	}
}
