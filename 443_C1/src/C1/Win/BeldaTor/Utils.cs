// Written from its callers (ZeroPoint, CopyStream, IsDXAvailable: RasterImageFilter; GetStringEmbeddedResource,
// GetImageEmbeddedResource: HtmlFilter; LabeledValues.IndexOfValue, C1XmlWriter.WriteImage; GetFlag, SetFlag, IsNull: Parameter; Swap: the written C1PageSettings and
// 371's Layout): the document library's helper class, of which only the members that its callers use. The comparison
// is the library's own (446_C1XamlDocument's Utils states it).
namespace C1.Win.BeldaTor
{
	internal static partial class Utils
	{
		/// <summary>Two nulls are equal; a null and a value are not; two values compare by Equals.</summary>
		public static bool AreObjectsEqual(object v1, object v2)
		{
			if (v1 == null && v2 == null)
				return true;
			if (v1 != null && v2 != null)
				return v1.Equals(v2);
			return false;
		}
	
		/// <summary>Whether any bit of <paramref name="flagMask"/> is set in <paramref name="flags"/>.</summary>
		public static bool GetFlag(int flags, int flagMask)
		{
			return (flags & flagMask) != 0;
		}

		/// <summary>Sets or clears the bits of <paramref name="flagMask"/> in <paramref name="flags"/>.</summary>
		public static void SetFlag(ref int flags, int flagMask, bool value)
		{
			if (value)
				flags |= flagMask;
			else
				flags &= ~flagMask;
		}

		/// <summary>Whether a value is missing: null or a database null.</summary>
		public static bool IsNull(object v)
		{
			return v == null || v is System.DBNull;
		}

		/// <summary>Exchanges two values.</summary>
		public static void Swap<T>(ref T a, ref T b)
		{
			T t = a;
			a = b;
			b = t;
		}

		/// <summary>
		/// Saves <paramref name="image"/> to <paramref name="stream"/> in <paramref name="format"/>, or as PNG when the
		/// image's own format has no encoder (an image made in memory); returns the format written, or null when the
		/// image cannot be saved.
		/// </summary>
		public static System.Drawing.Imaging.ImageFormat WriteImageToStream(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format, System.IO.Stream stream)
		{
			var fmt = format;
			if (fmt == null || fmt.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
				fmt = System.Drawing.Imaging.ImageFormat.Png;
			try
			{
				image.Save(stream, fmt);
				return fmt;
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				return null;
			}
		}

		/// <summary>The origin, where the export filters draw a page.</summary>
		public static readonly C1.Win.Interop.Point ZeroPoint = new C1.Win.Interop.Point(0.0, 0.0);

		/// <summary>Copies what is left of <paramref name="src"/> to <paramref name="dst"/>.</summary>
		public static void CopyStream(System.IO.Stream src, System.IO.Stream dst)
		{
			var buffer = new byte[81920];
			int n;
			while ((n = src.Read(buffer, 0, buffer.Length)) > 0)
				dst.Write(buffer, 0, n);
		}

		/// <summary>The text of a resource embedded in this assembly under its file name (UTF-8).</summary>
		public static string GetStringEmbeddedResource(string name)
		{
			using (var s = OpenEmbeddedResource(name))
			using (var r = new System.IO.StreamReader(s, System.Text.Encoding.UTF8))
				return r.ReadToEnd();
		}

		/// <summary>The image of a resource embedded in this assembly under its file name.</summary>
		public static System.Drawing.Image GetImageEmbeddedResource(string name)
		{
			// Image.FromStream needs its stream for the image's life: the bytes are copied to a stream the image keeps
			var ms = new System.IO.MemoryStream();
			using (var s = OpenEmbeddedResource(name))
				CopyStream(s, ms);
			ms.Position = 0;
			return System.Drawing.Image.FromStream(ms);
		}

		static System.IO.Stream OpenEmbeddedResource(string name)
		{
			var s = typeof(Utils).Assembly.GetManifestResourceStream(name);
			if (s == null)
				throw new System.ArgumentException("No resource named " + name + " is embedded.", nameof(name));
			return s;
		}

		/// <summary>
		/// Whether Direct2D can draw the export: only in a build with the DX interop (C1_DX, C1.Util.DX, in no net48
		/// part); otherwise the filters draw through GDI+.
		/// </summary>
		public static bool IsDXAvailable()
		{
#if C1_DX
			return true;
#else
			return false;
#endif
		}
	}
}
