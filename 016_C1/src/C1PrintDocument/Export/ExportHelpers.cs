// What the print document's metafile exporters (Export/Exporter.cs, MetafileExporter.cs, EmfExporter.cs) stand on:
// the provider registry ExportProviders, the print controller that records a PrintDocument's pages as metafiles, the
// metafile info reader, and the image helpers (ImageUtils, the rest of GraphicsUtil). No part declares them: written
// from those callers. Writing and reading EMF files needs gdi32 (GetEnhMetaFileBits) and GDI+'s metafile comments and
// enumeration, which Mono lacks: the exports run on Windows.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// The export formats built, one provider each.
	/// </summary>
	public static class ExportProviders
	{
		private static readonly ProviderList available = new ProviderList(new IExportProvider[] { new EmfExportProvider(), new HtmlExportProvider(), new C1dExportProvider(), new MetafilesToC1dExportProvider(), new RtfExportProvider(), new XlsExportProvider() });

		public static ProviderList AvailableProviders
		{
			get { return available; }
		}

		public class ProviderList : IEnumerable, IExportProviders
		{
			private readonly IExportProvider[] providers;

			internal ProviderList(IExportProvider[] providers)
			{
				this.providers = providers;
			}

			/// <summary>
			/// The provider of the given class, or null.
			/// </summary>
			public IExportProvider this[Type providerType]
			{
				get
				{
					foreach (IExportProvider p in providers)
						if (p.GetType() == providerType)
							return p;
					return null;
				}
			}

			public IEnumerator GetEnumerator()
			{
				return providers.GetEnumerator();
			}
		}
	}

	/// <summary>
	/// Prints a PrintDocument into metafiles, one a page, added to a list.
	/// </summary>
	internal class PrintDocumentPrintController : PrintController
	{
		private readonly ArrayList pages;
		private readonly bool antiAlias;
		private Metafile current = null;
		private Graphics graphics = null;

		public PrintDocumentPrintController(ArrayList pages, bool antiAlias)
		{
			this.pages = pages;
			this.antiAlias = antiAlias;
		}

		public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
		{
			Rectangle b = e.PageBounds;
			using (Bitmap reference = new Bitmap(1, 1))
			using (Graphics rg = Graphics.FromImage(reference))
			{
				IntPtr dc = rg.GetHdc();
				try
				{
					// the page in hundredths of an inch, the frame in documents units (1/300 inch)
					current = new Metafile(dc, new RectangleF(0, 0, b.Width * 3f, b.Height * 3f), MetafileFrameUnit.Document, C1PrintDocument.EmfType);
				}
				finally
				{
					rg.ReleaseHdc(dc);
				}
			}
			graphics = Graphics.FromImage(current);
			graphics.PageUnit = GraphicsUnit.Display;
			if (antiAlias)
			{
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			return graphics;
		}

		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
		{
			graphics.Dispose();
			graphics = null;
			pages.Add(current);
			current = null;
		}
	}
}

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Reads the page info that C1MetafileInfo wrote into a metafile's comment.
	/// </summary>
	public class C1MetafileInfoReader : IDisposable
	{
		private readonly Bitmap bitmap = new Bitmap(1, 1);
		private string tag = null;

		public C1MetafileInfo ReadMetafileInfo(Metafile metafile)
		{
			tag = null;
			using (Graphics g = Graphics.FromImage(bitmap))
				g.EnumerateMetafile(metafile, new PointF(0, 0), new Graphics.EnumerateMetafileProc(OnRecord));
			return tag == null ? null : C1MetafileInfo.FromTag(tag);
		}

		private bool OnRecord(EmfPlusRecordType type, int flags, int dataSize, IntPtr data, PlayRecordCallback callback)
		{
			if ((type == EmfPlusRecordType.EmfGdiComment || type == EmfPlusRecordType.Comment) && data != IntPtr.Zero && dataSize > 0)
			{
				byte[] bytes = new byte[dataSize];
				Marshal.Copy(data, bytes, 0, dataSize);
				string text = Encoding.UTF8.GetString(bytes);
				int i = text.IndexOf("<C1MetafileInfo");
				if (i >= 0)
				{
					tag = text.Substring(i);
					return false;
				}
			}
			return true;
		}

		public void Dispose()
		{
			bitmap.Dispose();
		}
	}

	internal static class ImageUtils
	{
		/// <summary>
		/// The image's size in millimetres, from its size in pixels and its resolution.
		/// </summary>
		public static SizeF GetImageSizeMm(Image image)
		{
			return new SizeF(image.Width / image.HorizontalResolution * 25.4f, image.Height / image.VerticalResolution * 25.4f);
		}

		/// <summary>
		/// Writes the metafile's EMF records into the file.
		/// </summary>
		public static void WriteMetafileToFile(Metafile metafile, string fileName)
		{
			IntPtr hemf = metafile.GetHenhmetafile();
			uint size = C1.Win32.NativeMethods.GetEnhMetaFileBits(hemf, 0, null);
			byte[] bits = new byte[size];
			C1.Win32.NativeMethods.GetEnhMetaFileBits(hemf, size, bits);
			File.WriteAllBytes(fileName, bits);
		}

		/// <summary>
		/// The metafile's EMF records (the preview's saved page streams, BackStorage.cs).
		/// </summary>
		public static byte[] WriteMetafileToMemory(Metafile metafile)
		{
			IntPtr hemf = metafile.GetHenhmetafile();
			uint size = C1.Win32.NativeMethods.GetEnhMetaFileBits(hemf, 0, null);
			byte[] bits = new byte[size];
			C1.Win32.NativeMethods.GetEnhMetaFileBits(hemf, size, bits);
			return bits;
		}

		/// <summary>
		/// A metafile of the EMF records that WriteMetafileToMemory gave.
		/// </summary>
		public static Metafile ReadMetafileFromMemory(byte[] bits)
		{
			return new Metafile(new MemoryStream(bits));
		}
	}
}
