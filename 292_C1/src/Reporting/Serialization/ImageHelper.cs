/*
 * Converts GDI+ images to and from byte arrays and streams for serialization, keeping metafiles in
 * their native WMF or EMF form through native calls, and caches screen DPI values. The static
 * constructor reads DPI once and binds reflection handles to a private ImageFormat method and a
 * private LinearGradientBrush field, and RefreshDpiSettings rereads DPI later. EncodeImageToStream
 * tries metafile bytes first, then the requested encoder, then PNG. SaveImageToStream and
 * SaveImageToBytes go through EncodeImageToStream, while WriteMetafile and WriteMetafileToFile go
 * through MetafileToBytes. LoadMetafile and LoadImage do the reverse and return null when decoding
 * fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using NativePrinterApi = global::a.c.c.NativePrinterApi;

namespace Reporting.Serialization
{
	internal class ImageHelper
	{
		/// <summary>
		/// Device-capability indices for GetDeviceCaps in ReadDpiSettings; the SIZE values report
		/// the screen size in millimetres and the RES values report it in pixels.
		/// </summary>
		private const int HORZSIZE = 4;
		private const int VERTSIZE = 6;
		private const int HORZRES = 8;
		private const int VERTRES = 10;
		private const int DESKTOPVERTRES = 117;
		private const int DESKTOPHORZRES = 118;
		/// <summary>
		/// Assigned as the first header field that MetafileToBytes writes before WMF bits.
		/// </summary>
		private const uint PlaceableMetafileKey = 0x9AC6CDD7;

		/// <summary>
		/// Filled by the static constructor and overwritten only by RefreshDpiSettings; the six
		/// public properties just return them.
		/// </summary>
		private static float _hardwareDpiX;
		private static float _hardwareDpiY;
		private static float _logicalDpiX;
		private static float _logicalDpiY;
		private static float _scaledDpiX;
		private static float _scaledDpiY;
		private static MethodInfo _findEncoderMethod;
		private static FieldInfo _interpolationColorsWasSetField;

		static ImageHelper()
		{
			ReadDpiSettings(out _logicalDpiX, out _logicalDpiY, out _hardwareDpiX, out _hardwareDpiY, out _scaledDpiX, out _scaledDpiY);
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			// If GetMethod finds nothing this stays null, FindEncoder then returns null for every
			// format, and non-metafile output always falls back to PNG.
			_findEncoderMethod = typeof(ImageFormat).GetMethod("FindEncoder", flags, null, new Type[0], null);
			_interpolationColorsWasSetField = typeof(LinearGradientBrush).GetField("interpolationColorsWasSet", flags);
		}

		/// <summary>
		/// Measures the angle of (dx, dy) from the dy axis as acos of dy over the vector length,
		/// giving 0 to pi, and mirrors it into pi to 2 pi when x is negative; e.g. dx 1, dy 0 gives
		/// pi/2, or 3pi/2 when x &lt; 0, while dx and dy both 0 divide 0 by 0 and yield NaN.
		/// </summary>
		internal static double ComputeAngleRadians(double x, double dx, double dy, double unused1, double unused2)
		{
			double angle = Math.Acos(dy / Math.Sqrt(dx * dx + dy * dy));
			if (x < 0d)
				angle = 2 * Math.PI - angle;
			return angle;
		}

		/// <summary>
		/// Color is a struct, so returning it hands back a copy of the value.
		/// </summary>
		internal static Color CopyColor(Color color)
		{
			return color;
		}

		internal static bool GetInterpolationColorsWasSet(LinearGradientBrush brush)
		{
			// Reads the private field through the handle bound in the static constructor and
			// unboxes it to bool.
			return (bool)_interpolationColorsWasSetField.GetValue(brush);
		}

		public static Metafile LoadMetafile(byte[] data)
		{
			// Tries the native enhanced-metafile call first; the true argument makes the Metafile
			// delete that handle when it is disposed.
			IntPtr handle = NativePrinterApi.SetEnhMetaFileBits((uint)data.Length, data);
			if (handle != IntPtr.Zero)
				return new Metafile(handle, true);

			// Fallback for data the native call rejects; on success the stream is left open
			// because the Metafile reads from it.
			MemoryStream stream = new MemoryStream();
			stream.Write(data, 0, data.Length);
			stream.Seek(0L, SeekOrigin.Begin);
			try
			{
				return new Metafile(stream);
			}
			catch
			{
				return null;
			}
		}

		public static byte[] MetafileToBytes(Metafile metafile)
		{
			// Works on a clone because GetHenhmetafile leaves the Metafile it is called on
			// unusable, and the caller's image must stay valid.
			using (Metafile copy = (Metafile)metafile.Clone())
			{
				MetafileHeader metafileHeader = copy.GetMetafileHeader();
				if (metafileHeader.IsWmf())
				{
					// Size and resolution are read before GetHenhmetafile, which invalidates copy.
					int width = copy.Width;
					int height = copy.Height;
					float resolution = copy.VerticalResolution;
					IntPtr handle = copy.GetHenhmetafile();
					// A first call with no buffer returns the size needed; zero means the bits
					// cannot be fetched, so null is returned.
					uint size = NativePrinterApi.GetMetaFileBitsEx(handle, 0u, IntPtr.Zero);
					if (size == 0u)
						return null;

					NativePrinterApi.WmfPlaceableHeader header = default(NativePrinterApi.WmfPlaceableHeader);
					header.a = PlaceableMetafileKey;
					header.b = 0;
					header.c = 0;
					header.d = 0;
					header.e = (short)width;
					header.f = (short)height;
					header.g = (ushort)resolution;
					header.h = 0u;
					header.i = 0;

					// checksum: XOR of all preceding 16-bit words
					header.i ^= (ushort)(header.a & 0xFFFF);
					header.i ^= (ushort)((header.a & 0xFFFF0000) >> 16);
					header.i ^= header.b;
					header.i ^= (ushort)header.c;
					header.i ^= (ushort)header.d;
					header.i ^= (ushort)header.e;
					header.i ^= (ushort)header.f;
					header.i ^= header.g;
					header.i ^= (ushort)(header.h & 0xFFFF);
					header.i ^= (ushort)((header.h & 0xFFFF0000) >> 16);

					byte[] bits = new byte[(int)size];
					NativePrinterApi.GetMetaFileBitsEx(handle, size, bits);
					NativePrinterApi.DeleteMetaFile(handle);

					// BinaryWriter writes the header fields in order as little-endian values,
					// followed directly by the metafile bits.
					using (MemoryStream stream = new MemoryStream())
					using (BinaryWriter writer = new BinaryWriter(stream))
					{
						writer.Write(header.a);
						writer.Write(header.b);
						writer.Write(header.c);
						writer.Write(header.d);
						writer.Write(header.e);
						writer.Write(header.f);
						writer.Write(header.g);
						writer.Write(header.h);
						writer.Write(header.i);
						writer.Write(bits, 0, bits.Length);
						return stream.ToArray();
					}
				}

				// EMF and EMF+ bits get no extra header and are returned as fetched.
				if (metafileHeader.IsEmfOrEmfPlus())
				{
					IntPtr handle = copy.GetHenhmetafile();
					uint size = NativePrinterApi.GetEnhMetaFileBits(handle, 0u, IntPtr.Zero);
					if (size == 0u)
						return null;
					byte[] bits = new byte[(int)size];
					NativePrinterApi.GetEnhMetaFileBits(handle, size, bits);
					NativePrinterApi.DeleteEnhMetaFile(handle);
					return bits;
				}

				// Any other metafile type gives null, which WriteMetafile reports as false.
				return null;
			}
		}

		public static bool WriteMetafile(Metafile metafile, Stream stream)
		{
			byte[] bytes = MetafileToBytes(metafile);
			if (bytes == null)
				return false;
			// Writes at the stream's current position; the stream is neither flushed nor closed
			// here.
			stream.Write(bytes, 0, bytes.Length);
			return true;
		}

		public static bool WriteMetafileToFile(Metafile metafile, string fileName)
		{
			// FileMode.Create truncates an existing file, and the file is created even when
			// nothing is written to it.
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
			{
				return WriteMetafile(metafile, stream);
			}
		}

		public static MemoryStream SaveImageToStream(Image image, ImageFormat format)
		{
			return EncodeImageToStream(image, format, true);
		}

		public static MemoryStream EncodeImageToStream(Image image, ImageFormat format, bool keepMetafile)
		{
			MemoryStream stream = new MemoryStream();
			try
			{
				// Metafile bytes are tried only when requested; if MetafileToBytes gives null, the
				// encoder path below runs instead.
				bool saved = keepMetafile && image is Metafile;
				if (saved)
					saved = WriteMetafile((Metafile)image, stream);

				if (!saved)
				{
					// Formats with no GDI+ encoder are written as PNG instead.
					if (FindEncoder(format) == null)
					{
						image.Save(stream, ImageFormat.Png);
					}
					else
					{
						try
						{
							image.Save(stream, format);
						}
						catch
						{
							// A failed PNG save has no further fallback and returns null; any
							// other format is retried as PNG.
							if (format.Guid == ImageFormat.Png.Guid)
								return null;
							image.Save(stream, ImageFormat.Png);
						}
					}
				}

				// An empty result counts as failure. The returned stream sits at its end, so a
				// reader must seek to 0 first; SaveImageToBytes avoids this by using ToArray.
				if (stream.Length > 0L)
					return stream;
				stream.Close();
				return null;
			}
			catch
			{
				return null;
			}
		}

		public static byte[] SaveImageToBytes(Image image, ImageFormat format, bool keepMetafile)
		{
			MemoryStream stream = null;
			try
			{
				stream = EncodeImageToStream(image, format, keepMetafile);
				return stream == null ? null : stream.ToArray();
			}
			finally
			{
				// The stream is disposed whether or not ToArray succeeds.
				if (stream != null)
					stream.Dispose();
			}
		}

		public static Image LoadImage(byte[] data)
		{
			// Null or empty data returns null before GDI+ is involved.
			if (data == null || data.Length == 0)
				return null;

			MemoryStream stream = new MemoryStream();
			stream.Write(data, 0, data.Length);
			stream.Seek(0L, SeekOrigin.Begin);
			try
			{
				// The stream stays open on success because Image.FromStream needs it for the
				// image's lifetime; it is disposed only when decoding fails.
				return Image.FromStream(stream);
			}
			catch
			{
				stream.Dispose();
				return null;
			}
		}

		public static ImageCodecInfo FindEncoder(ImageFormat format)
		{
			try
			{
				if (_findEncoderMethod == null)
					return null;
				// Invokes the private ImageFormat method on format; any exception, or a result
				// that is not an ImageCodecInfo, gives null.
				return _findEncoderMethod.Invoke(format, null) as ImageCodecInfo;
			}
			catch
			{
				return null;
			}
		}

		public static void ReadDpiSettings(out float logicalDpiX, out float logicalDpiY, out float hardwareDpiX, out float hardwareDpiY, out float scaledDpiX, out float scaledDpiY)
		{
			try
			{
				// A Graphics for the zero window handle measures the screen.
				using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
				{
					logicalDpiX = graphics.DpiX;
					logicalDpiY = graphics.DpiY;
					IntPtr hdc = graphics.GetHdc();
					int horzRes = NativePrinterApi.GetDeviceCaps(hdc, HORZRES);
					int vertRes = NativePrinterApi.GetDeviceCaps(hdc, VERTRES);
					int desktopHorzRes = NativePrinterApi.GetDeviceCaps(hdc, DESKTOPHORZRES);
					int desktopVertRes = NativePrinterApi.GetDeviceCaps(hdc, DESKTOPVERTRES);
					// HORZSIZE is in millimetres, so pixels times 25.4 divided by it gives
					// physical dots per inch; e.g. 1920 pixels over 508 mm gives 96.
					hardwareDpiX = (float)(horzRes * 25.4 / NativePrinterApi.GetDeviceCaps(hdc, HORZSIZE));
					hardwareDpiY = (float)(vertRes * 25.4 / NativePrinterApi.GetDeviceCaps(hdc, VERTSIZE));
					// Scales logical DPI by desktop resolution over reported resolution and
					// rounds; e.g. logical 96 with 2880 desktop pixels over 1920 reported gives
					// 144.
					scaledDpiX = (float)Math.Round((double)(logicalDpiX * desktopHorzRes / horzRes));
					scaledDpiY = (float)Math.Round((double)(logicalDpiY * desktopVertRes / vertRes));
					graphics.ReleaseHdc(hdc);
				}
			}
			catch
			{
				// If anything above throws, all six values fall back to the resolution of a new
				// 1x1 bitmap.
				using (Bitmap bitmap = new Bitmap(1, 1))
				{
					logicalDpiX = bitmap.HorizontalResolution;
					logicalDpiY = bitmap.VerticalResolution;
				}
				hardwareDpiX = logicalDpiX;
				hardwareDpiY = logicalDpiY;
				scaledDpiX = logicalDpiX;
				scaledDpiY = logicalDpiY;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshDpiSettings()
		{
			// Overwrites all six cached values with a fresh reading.
			ReadDpiSettings(out _logicalDpiX, out _logicalDpiY, out _hardwareDpiX, out _hardwareDpiY, out _scaledDpiX, out _scaledDpiY);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IntPtr CreateFontHandle(Font font)
		{
			// A throwaway 1x1 bitmap supplies a Graphics for ToLogFont, and the font handle
			// outlives it.
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				return CreateFontHandleFor(font, graphics);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IntPtr CreateFontHandleFor(Font font, Graphics graphics)
		{
			NativePrinterApi.LogFont logFont = new NativePrinterApi.LogFont();
			font.ToLogFont(logFont, graphics);
			// The handle from CreateFontIndirect is not released here, so the caller keeps it.
			return NativePrinterApi.CreateFontIndirect(logFont);
		}

		public static float HardwareDpiX
		{
			get { return _hardwareDpiX; }
		}

		public static float HardwareDpiY
		{
			get { return _hardwareDpiY; }
		}

		public static float LogicalDpiX
		{
			get { return _logicalDpiX; }
		}

		public static float LogicalDpiY
		{
			get { return _logicalDpiY; }
		}

		public static float ScaledDpiX
		{
			get { return _scaledDpiX; }
		}

		public static float ScaledDpiY
		{
			get { return _scaledDpiY; }
		}
	}
}
