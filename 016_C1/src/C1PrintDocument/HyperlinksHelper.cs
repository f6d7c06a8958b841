using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;

using C1.Win32;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Writes hyperlinks and anchors to a <see cref="Metafile"/>.
	/// </summary>
	public class HyperlinksHelper
	{
		/// <summary>
		/// dpiX and dpiY go unused; the rectangle is written as given, in device units.
		/// </summary>
		private static byte[] PrepareStartHyperlinkData(C1Hyperlink hyperlink, Rectangle linkMetafileRect, float dpiX, float dpiY)
		{
			// Serializes a fresh copy built from only these five properties, so the record never
			// holds any other state of the caller's hyperlink.
			C1Hyperlink lk = new C1Hyperlink(hyperlink.LinkTarget, hyperlink.StatusText, hyperlink.UserData,
				hyperlink.VisitedAttrs, hyperlink.HighlightedAttrs);
			C1.Util.Xml.Serialization.Serializer serializer = new C1.Util.Xml.Serialization.Serializer() ;
			string s = serializer.Serialize(lk, (System.Reflection.MemberInfo)null, (XmlSerializerNamespaces)null) ;
			lk = null;
			byte[] buf = Encoding.Unicode.GetBytes(s);

			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			// Record layout: 32-bit tag, then Left, Top, Right, Bottom as four int32 values, then
			// a uint32 character count, then the UTF-16 text. The count is in characters, not
			// bytes, so a reader must double it to find the payload length.
			bw.Write(0x88880002);
			bw.Write(linkMetafileRect.Left);
			bw.Write(linkMetafileRect.Top);
			bw.Write(linkMetafileRect.Right);
			bw.Write(linkMetafileRect.Bottom);
			// s.Length counts UTF-16 code units, so it always equals buf.Length / 2 here.
			bw.Write((uint)s.Length);
			bw.Write(buf);
			bw.Flush();
			return ms.ToArray();
		}

		private static byte[] PrepareEndHyperlinkData()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			// The end record is just the 4-byte tag with no payload; a reader pairs it with the
			// most recent start record.
			bw.Write((uint)0x88880003);
			bw.Flush();
			return ms.ToArray();
		}

		/// <summary>
		/// Each value is set to something different and then set back, so the device context sees a
		/// real change. The goal is that the current color, background and font state get written
		/// out again after a comment record.
		/// </summary>
		private static void BugFix(IntPtr hdc)
		{
			// Re-apply the current text color, background color,
			// background mode and font to the device context.
			int value = NativeMethods.GetTextColor(hdc);
			NativeMethods.SetTextColor(hdc, ~value);
			NativeMethods.SetTextColor(hdc, value);
			value = NativeMethods.GetBkColor(hdc);
			NativeMethods.SetBkColor(hdc, ~value);
			NativeMethods.SetBkColor(hdc, value);

			value = NativeMethods.GetBkMode(hdc);
			// Background mode 2 is swapped for 1 and every other mode for 2. That way the
			// temporary value always differs from the current one before it is restored.
			if (value == 2)
				NativeMethods.SetBkMode(hdc, 1);
			else
				NativeMethods.SetBkMode(hdc, 2);
			NativeMethods.SetBkMode(hdc, value);

			// select the current font again
			NativeMethods.SelectObject(hdc, NativeMethods.GetCurrentObject(hdc, 6));
		}

		/// <summary>
		/// Starts writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <remarks>
		/// Call <see cref="EndWriteHyperlinkToMetafile(Graphics)"/> to end writing
		/// the hyperlink data.
		/// </remarks>
		/// <param name="graphics">Graphics object to draw on.</param>
		/// <param name="hyperlink">Hyperlink object.</param>
		public static void BeginWriteHyperlinkToMetafile(Graphics graphics,
			C1Hyperlink hyperlink)
		{
			BeginWriteHyperlinkToMetafile(graphics, hyperlink, Rectangle.Empty);
		}

		/// <summary>
		/// Starts writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <remarks>
		/// Call <see cref="EndWriteHyperlinkToMetafile(Graphics)"/> to end writing
		/// the hyperlink data.
		/// </remarks>
		/// <param name="graphics">Graphics object to draw on.</param>
		/// <param name="hyperlink">Hyperlink object.</param>
		/// <param name="hyperlinkGraphicsRect">Link rectangle in graphics units.</param>
		/// <exception cref="Exception">If the page unit of the graphics is not supported.</exception>
		public static void BeginWriteHyperlinkToMetafile(Graphics graphics,
			C1Hyperlink hyperlink, RectangleF hyperlinkGraphicsRect)
		{
			Rectangle hyperlinkMetafileRect = ConvertGraphicsRectToMetafileRect(hyperlinkGraphicsRect,
				graphics.DpiX, graphics.DpiY, graphics.PageUnit);
			BeginWriteHyperlinkToMetafile(graphics, hyperlink, hyperlinkMetafileRect);
		}

		/// <summary>
		/// Starts writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <param name="graphics">Graphics object to draw on.</param>
		/// <param name="hyperlink">Hyperlink object.</param>
		/// <param name="hyperlinkMetafileRect">Link rectangle.</param>
		public static void BeginWriteHyperlinkToMetafile(Graphics graphics,
			C1Hyperlink hyperlink, Rectangle hyperlinkMetafileRect)
		{
			// The device context stays held by GDI+ until ReleaseHdc. If an exception is thrown
			// between these calls, the Graphics is left unusable.
			IntPtr hdc = graphics.GetHdc();
			BeginWriteHyperlinkToMetafile(hdc, hyperlink, hyperlinkMetafileRect);
			// BugFix runs twice on this path, once inside the IntPtr overload and once here.
			BugFix(hdc);
			graphics.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Starts writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <param name="hdc">Device context.</param>
		/// <param name="hyperlink">Hyperlink object.</param>
		public static void BeginWriteHyperlinkToMetafile(IntPtr hdc,
			C1Hyperlink hyperlink)
		{
			BeginWriteHyperlinkToMetafile(hdc, hyperlink, Rectangle.Empty);
		}


		/// <summary>
		/// Starts writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <remarks>
		/// Call <see cref="EndWriteHyperlinkToMetafile(IntPtr)"/> to end writing
		/// the hyperlink data.
		/// </remarks>
		/// <param name="hdc">Device context.</param>
		/// <param name="hyperlink">Hyperlink object.</param>
		/// <param name="hyperlinkMetafileRect">Link rectangle in metafile units
		/// (see <see cref="Graphics.PageUnit"/>).</param>
		public static void BeginWriteHyperlinkToMetafile(IntPtr hdc,
			C1Hyperlink hyperlink, Rectangle hyperlinkMetafileRect)
		{
			byte[] buf = PrepareStartHyperlinkData(hyperlink, hyperlinkMetafileRect,
				NativeMethods.GetDeviceCaps(hdc, NativeMethods.LOGPIXELSX),
				NativeMethods.GetDeviceCaps(hdc, NativeMethods.LOGPIXELSY));
			unsafe
			{
				// &buf[0] needs a non-empty array. All three builders always return at least the
				// 4-byte tag, so this holds.
				fixed (byte* pinnedBuf = &buf[0])
				{
					NativeMethods.GdiComment(hdc, (uint)buf.Length, (IntPtr)pinnedBuf);
				}
			}
			BugFix(hdc);
		}

		/// <summary>
		/// Ends writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <param name="graphics">Graphics object to write the hyperlink on.</param>
		public static void EndWriteHyperlinkToMetafile(Graphics graphics)
		{
			IntPtr hdc = graphics.GetHdc();
			EndWriteHyperlinkToMetafile(hdc);
			BugFix(hdc);
			graphics.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Ends writing a metafile hyperlink to a <see cref="Metafile"/> object.
		/// </summary>
		/// <param name="hdc">Device context.</param>
		public static void EndWriteHyperlinkToMetafile(IntPtr hdc)
		{
			byte[] buf = PrepareEndHyperlinkData();
			unsafe
			{
				fixed (byte* pinnedBuf = &buf[0])
				{
					NativeMethods.GdiComment(hdc, (uint)buf.Length, (IntPtr)pinnedBuf);
				}
			}
			BugFix(hdc);
		}






		private static byte[] PrepareAnchorData(string anchorName, Rectangle hyperlinkMetafileRect)
		{
			string anchorStr = "%PDFName|" + anchorName ;
			byte[] buf = Encoding.Unicode.GetBytes(anchorStr);

			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
			// Anchor records have the same layout as a hyperlink start record, but with their own
			// tag and a "%PDFName|" prefixed name in place of serialized link data.
			bw.Write(0x88880001);
			bw.Write(hyperlinkMetafileRect.Left);
			bw.Write(hyperlinkMetafileRect.Top);
			bw.Write(hyperlinkMetafileRect.Right);
			bw.Write(hyperlinkMetafileRect.Bottom);
			// Character count of the prefixed name, not its byte length.
			bw.Write((uint)anchorStr.Length);
			bw.Write(buf);
			bw.Flush();
			return ms.ToArray();
		}

		/// <summary>
		/// Writes an anchor reference to the metafile so hyperlinks can
		/// jump to it.
		/// </summary>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="anchorName">Anchor name.</param>
		/// <param name="anchorGraphicsRect">Anchor rectangle.</param>
		/// <exception cref="Exception">If the page unit of the graphics is not supported.</exception>
		public static void WriteAnchorToMetafile(Graphics graphics,
			string anchorName, RectangleF anchorGraphicsRect)
		{
			Rectangle anchorMetafileRect = ConvertGraphicsRectToMetafileRect(anchorGraphicsRect,
				graphics.DpiX, graphics.DpiY, graphics.PageUnit);
			WriteAnchorToMetafile(graphics, anchorName, anchorMetafileRect);
		}

		/// <summary>
		/// Writes an anchor reference to the metafile so hyperlinks can
		/// jump to it.
		/// </summary>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="anchorName">Anchor name.</param>
		public static void WriteAnchorToMetafile(Graphics graphics,
			string anchorName)
		{
			WriteAnchorToMetafile(graphics, anchorName, Rectangle.Empty);
		}

		/// <summary>
		/// Draws an anchor reference to the metafile so hyperlinks can
		/// jump to it.
		/// </summary>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="anchorName">Anchor name.</param>
		/// <param name="anchorMetafileRect">Anchor rectangle.</param>
		public static void WriteAnchorToMetafile(Graphics graphics,
			string anchorName, Rectangle anchorMetafileRect)
		{
			// Unlike the hyperlink paths, anchor writing does not call BugFix after the comment.
			IntPtr hdc = graphics.GetHdc();
			WriteAnchorToMetafile(hdc, anchorName, anchorMetafileRect);
			graphics.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Draws an anchor reference to the metafile so hyperlinks can
		/// jump to it.
		/// </summary>
		/// <param name="hdc">Device context.</param>
		/// <param name="anchorName">Anchor name.</param>
		public static void WriteAnchorToMetafile(IntPtr hdc,
			string anchorName)
		{
			WriteAnchorToMetafile(hdc, anchorName, Rectangle.Empty);
		}

		/// <summary>
		/// Draws an anchor reference to the metafile so hyperlinks can
		/// jump to it.
		/// </summary>
		/// <param name="hdc">Device context.</param>
		/// <param name="anchorName">Anchor name.</param>
		/// <param name="anchorMetafileRect">Anchor rectangle.</param>
		public static void WriteAnchorToMetafile(IntPtr hdc,
			string anchorName, Rectangle anchorMetafileRect)
		{
			byte[] buf = PrepareAnchorData(anchorName, anchorMetafileRect);
			unsafe
			{
				fixed (byte* pinnedBuf = &buf[0])
				{
					NativeMethods.GdiComment(hdc, (uint)buf.Length, (IntPtr)pinnedBuf);
				}
			}
		}







		/// <summary>
		/// Width and Height are converted as lengths, not as right and bottom edges. The resulting
		/// Rectangle therefore keeps X+Width as Right.
		/// </summary>
		private static Rectangle ConvertGraphicsRectToMetafileRect(RectangleF graphicsRect,
			float dpiX, float dpiY, GraphicsUnit graphicsUnit)
		{
			return new Rectangle(
				ConvertGraphicsValueToMetafileValue(graphicsRect.X, dpiX, graphicsUnit),
				ConvertGraphicsValueToMetafileValue(graphicsRect.Y, dpiY, graphicsUnit),
				ConvertGraphicsValueToMetafileValue(graphicsRect.Width, dpiX, graphicsUnit),
				ConvertGraphicsValueToMetafileValue(graphicsRect.Height, dpiY, graphicsUnit));
		}

		/// <summary>
		/// Truncates toward zero. For example, 10 mm at 96 dpi gives 10*96/25.4 = 37.79, which
		/// becomes 37 device units. Throws for World, the only GraphicsUnit not handled.
		/// </summary>
		private static int ConvertGraphicsValueToMetafileValue(float value, float dpi,
			GraphicsUnit graphicsUnit)
		{
			switch(graphicsUnit)
			{
				case GraphicsUnit.Display:				// 75 dpi
					return (int)(value * dpi / 75);
				case GraphicsUnit.Document:				// 300 dpi
					return (int)(value * dpi / 300);
				case GraphicsUnit.Inch:
					return (int)(value * dpi );
				case GraphicsUnit.Millimeter:
					return (int)(value * dpi / 25.4f);
				case GraphicsUnit.Pixel:
					// Pixel values are only truncated, never scaled by dpi.
					return (int)value;
				case GraphicsUnit.Point:
					return (int)(value * dpi / 72);
				default:
					throw new Exception("Can not draw hyperlink on this Graphics.");
			}
		}

		/// <summary>
		/// The inverse of ConvertGraphicsValueToMetafileValue, but without rounding. For example,
		/// 37 units at 96 dpi in Millimeter gives 9.79, not 10.
		/// </summary>
		private static float ConvertMetafileValueToGraphicsValue(int value, float dpi,
			GraphicsUnit graphicsUnit)
		{
			switch(graphicsUnit)
			{
				case GraphicsUnit.Display:				// 75 dpi
					return value / dpi * 75;
				case GraphicsUnit.Document:				// 300 dpi
					return value / dpi * 300;
				case GraphicsUnit.Inch:
					return value / dpi ;
				case GraphicsUnit.Millimeter:
					return value / dpi * 25.4F;
				case GraphicsUnit.Pixel:
					return value ;
				case GraphicsUnit.Point:
					return value / dpi * 72 ;
				default:
					throw new Exception("Can not draw hyperlink on this Graphics.");
			}
		}






		/// <summary>
		/// Draws hyperlink text to a graphics object using GDI.
		/// </summary>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="text">String to print.</param>
		/// <param name="font">Text font.</param>
		/// <param name="textColor">Text color.</param>
		/// <param name="x">x coordinate.</param>
		/// <param name="y">y coordinate.</param>
		/// <param name="hyperlink">Hyperlink properties.</param>
		/// <returns>SizeF of the text.</returns>
		/// <exception cref="Exception">If the page unit of the graphics is not supported.</exception>
		public static unsafe SizeF DrawHyperlinkText(Graphics graphics,
			string text, Font font, Color textColor, float x, float y, C1Hyperlink hyperlink)
		{
			// Coordinates are converted before GetHdc, because GDI calls on the raw device context
			// ignore the Graphics page unit and transform.
			int hlpX = ConvertGraphicsValueToMetafileValue(x, graphics.DpiX, graphics.PageUnit);
			int hlpY = ConvertGraphicsValueToMetafileValue(y, graphics.DpiY, graphics.PageUnit);
			
			LOGFONT logFont = new LOGFONT();
			// ToLogFont uses the Graphics so the LOGFONT height matches its scaling. It must be
			// called before GetHdc, while the Graphics is still usable.
			font.ToLogFont(logFont, graphics);

			IntPtr dc = graphics.GetHdc();
			IntPtr hFont = NativeMethods.CreateFontIndirect(logFont);
            IntPtr oldFontHandle = NativeMethods.SelectObject(dc, hFont);
			int oldColor = NativeMethods.GetTextColor(dc);
			NativeMethods.SetTextColor(dc, ColorTranslator.ToWin32(textColor));

			// Start hyperlink data
			BeginWriteHyperlinkToMetafile(dc, hyperlink);
			// draw string
			NativeMethods.ExtTextOut(dc, hlpX, hlpY, 0, null, text, text.Length, null);
			// End hyperlink data
			EndWriteHyperlinkToMetafile(dc);
			// measure string
			Size size = Size.Empty;
			// Measured after the link records with the same font still selected, so the size
			// matches what was drawn. The result is in device units and is converted back below.
			NativeMethods.GetTextExtentPoint32(dc, text, text.Length, ref size);

			// Restore order is the reverse of setup. The old font must be selected back before
			// DeleteObject, because a font still selected into a device context cannot be deleted.
			NativeMethods.SetTextColor(dc, oldColor);
			NativeMethods.SelectObject(dc, oldFontHandle);
			NativeMethods.DeleteObject(hFont);
			graphics.ReleaseHdc(dc);
			return new SizeF(ConvertMetafileValueToGraphicsValue(size.Width, graphics.DpiX, graphics.PageUnit),
				ConvertMetafileValueToGraphicsValue(size.Height, graphics.DpiY, graphics.PageUnit));
		}

		/// <summary>
		/// Draws hyperlink text to a graphics object using GDI.
		/// </summary>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="text">String to print.</param>
		/// <param name="font">Text font.</param>
		/// <param name="textColor">Text color.</param>
		/// <param name="x">x coordinate.</param>
		/// <param name="y">y coordinate (incremented by text Height if <c>incY</c> is true).</param>
		/// <param name="hyperlink">Hyperlink properties.</param>
		/// <param name="incY">Indicates whether to increment the <c>y</c> value after the text drawing.</param>
		/// <returns>SizeF of the text.</returns>
		public static SizeF DrawHyperlinkText(Graphics graphics,
			string text, Font font, Color textColor, float x, ref float y, C1Hyperlink hyperlink, bool incY)
		{
			SizeF textSize = DrawHyperlinkText(graphics, text, font, textColor, x, y, hyperlink);
			if (incY)
			{
				// Advances the caller's y only when incY is true. The size is returned either way.
				y += textSize.Height;
			}
			return textSize;
		}

		/// <summary>
		/// Measures text on a graphics object using GDI.
		/// </summary>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="text">String to measure.</param>
		/// <param name="font">Text font.</param>
		/// <returns>SizeF of the text.</returns>
		public static SizeF CalcHyperlinkText(Graphics graphics, string text, Font font)
		{
			LOGFONT logFont = new LOGFONT();
			font.ToLogFont(logFont, graphics);
            
			IntPtr dc = graphics.GetHdc();
			IntPtr hFont = NativeMethods.CreateFontIndirect(logFont);
			IntPtr oldFontHandle = NativeMethods.SelectObject(dc, hFont);
			Size size = Size.Empty;
			NativeMethods.GetTextExtentPoint32(dc, text, text.Length, ref size);

			NativeMethods.SelectObject(dc, oldFontHandle);
			NativeMethods.DeleteObject(hFont);
			graphics.ReleaseHdc(dc);
			return new SizeF(ConvertMetafileValueToGraphicsValue(size.Width, graphics.DpiX, graphics.PageUnit),
				ConvertMetafileValueToGraphicsValue(size.Height, graphics.DpiY, graphics.PageUnit));
		}
		
		#region C1PrintDocument Specific Methods
		
		/// <summary>
		/// Writes a C1PrintDocument specific metafile info.
		/// </summary>
		/// <param name="g">Graphics to write the file.</param>
		/// <param name="widthMm">Width in millimimeter.</param>
		/// <param name="heightMm">Height in millimimeter.</param>
		/// <param name="dpiX">Logical DPI in X axis used in widthMm.</param>
		/// <param name="dpiY">Logical DPI in Y axis used in heightMm.</param>
		public static void WriteMetafileInfo(Graphics g, float widthMm, float heightMm, float dpiX, float dpiY) {
			// Page size and dpi are passed through unchanged; the record format belongs to
			// C1MetafileInfo.
			C1.C1PrintDocument.Util.C1MetafileInfo info = 
				new C1.C1PrintDocument.Util.C1MetafileInfo(widthMm, heightMm, dpiX, dpiY);
			info.WriteToMetafile(g);
		}

		/// <summary>
		/// Writes a C1PrintDocument specific metafile info.
		/// </summary>
		/// <param name="hdc">Handle to a device context to write the file.</param>
		/// <param name="widthMm">Width in millimimeter.</param>
		/// <param name="heightMm">Height in millimimeter.</param>
		/// <param name="dpiX">Logical DPI in X axis used in widthMm.</param>
		/// <param name="dpiY">Logical DPI in Y axis used in heightMm.</param>
		public static void WriteMetafileInfo(IntPtr hdc, float widthMm, float heightMm, float dpiX, float dpiY) {
			C1.C1PrintDocument.Util.C1MetafileInfo info = 
				new C1.C1PrintDocument.Util.C1MetafileInfo(widthMm, heightMm, dpiX, dpiY);
			info.WriteToMetafile(hdc);
		}
		
		#endregion
	}
}
