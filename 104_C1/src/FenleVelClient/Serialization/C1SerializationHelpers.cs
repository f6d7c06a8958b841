using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace C1.FenleVelClient.Serialization
{
	// Written from their callers (109's C1Serialization.cs, the XML forms of brushes, images and icons): the
	// text forms of arrays, rectangles and points, and the compression of the images' bytes. Values are
	// written with the invariant culture, separated by commas (colours as their ARGB numbers), so that each
	// String* method reads back what the matching *ToString wrote.

	/// <summary>How hard Util.Compress compresses.</summary>
	internal enum Compression
	{
		Maximum,
	}

	internal static class Util
	{
		private static readonly char[] s_separators = new char[] { ',', ';', ' ' };

		private static string[] Split(string s)
		{
			return s == null ? new string[0] : s.Split(s_separators, StringSplitOptions.RemoveEmptyEntries);
		}

		public static string FloatsToString(float[] values)
		{
			if (values == null)
				return null;
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
			return string.Join(",", parts);
		}

		public static float[] StringToFloats(string s)
		{
			if (s == null)
				return null;
			string[] parts = Split(s);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			return values;
		}

		public static string ColorsToString(Color[] colors)
		{
			if (colors == null)
				return null;
			string[] parts = new string[colors.Length];
			for (int i = 0; i < colors.Length; i++)
				parts[i] = colors[i].ToArgb().ToString(CultureInfo.InvariantCulture);
			return string.Join(",", parts);
		}

		public static Color[] StringToColors(string s)
		{
			if (s == null)
				return null;
			string[] parts = Split(s);
			Color[] colors = new Color[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				colors[i] = Color.FromArgb(int.Parse(parts[i], CultureInfo.InvariantCulture));
			return colors;
		}

		public static string RectToString(RectangleF r)
		{
			return FloatsToString(new float[] { r.X, r.Y, r.Width, r.Height });
		}

		public static RectangleF StringToRect(string s)
		{
			float[] v = StringToFloats(s);
			return v == null || v.Length < 4 ? RectangleF.Empty : new RectangleF(v[0], v[1], v[2], v[3]);
		}

		public static string PointFToString(PointF p)
		{
			return FloatsToString(new float[] { p.X, p.Y });
		}

		public static PointF StringToPointF(string s)
		{
			float[] v = StringToFloats(s);
			return v == null || v.Length < 2 ? PointF.Empty : new PointF(v[0], v[1]);
		}

		/// <summary>The stream's bytes (from its start) deflated.</summary>
		public static MemoryStream Compress(Stream source, Compression compression)
		{
			MemoryStream result = new MemoryStream();
			source.Seek(0, SeekOrigin.Begin);
			using (DeflateStream deflate = new DeflateStream(result, CompressionLevel.Optimal, true))
				source.CopyTo(deflate);
			return result;
		}

		/// <summary>What Compress wrote, inflated into a stream positioned at its start.</summary>
		public static Stream Decompress(Stream compressed)
		{
			MemoryStream result = new MemoryStream();
			using (DeflateStream inflate = new DeflateStream(compressed, CompressionMode.Decompress, true))
				inflate.CopyTo(result);
			result.Seek(0, SeekOrigin.Begin);
			return result;
		}
	}

	/// <summary>The drawing helpers that the XML forms call, handed on to the engine's GraphicsUtils.</summary>
	internal static class GraphicsUtil
	{
		public static bool HasInterpolationColors(LinearGradientBrush brush)
		{
			return GraphicsUtils.IsLinearGradientBrushHasInterpolationColors(brush);
		}

		public static MemoryStream ToMemoryStream(Image image, ImageFormat format)
		{
			return GraphicsUtils.SaveImageToStream(image, format);
		}
	}
}
