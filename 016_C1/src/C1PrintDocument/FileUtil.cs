using System;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.C1PrintDocument.Util;
using System.Windows.Forms;
using C1.C1PrintDocument.DocEngine;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.DocEngine.Render;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win32;
using System.IO;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Class containing static functions used for file operations.
	/// It can be used to print xxx files and to make a document
	/// from a text file.
	/// <seealso cref="MakeDocEngineFromFile(string,bool)"/>
	/// </summary>
	public class FileUtil
	{
		#region static methods
		/// <summary>
		/// Open a Windows printer setup dialog, and print a specified xxx-file.
		/// This function doesn't support displaying a print-preview.
		/// </summary>
		/// <param name="path"> Path of a xxx-file </param>
		/// <returns> True if printing was executed. </returns>
		/// <exception cref="ArgumentNullException">Thrown when path is null.</exception>
		public static bool PrintFile(string path)
		{
			PrintDocument doc = null;
			PrintDialog pdlg = null;

			// Passing true makes sure the document is rendered, since its page count is needed
			// below.
			C1DocEngine docEngine = MakeDocEngineFromFile(path, true);
			if(docEngine == null)
			{
				return false;
			}

			doc = new PrintDocument();
			pdlg = new PrintDialog();
			pdlg.Document = doc;
			pdlg.AllowSomePages = true;
			pdlg.AllowSelection = false;
			pdlg.PrinterSettings.MinimumPage = 1;
			// The selectable range is limited to the rendered page count, so rendering must happen
			// before the dialog opens.
			pdlg.PrinterSettings.MaximumPage = docEngine.RenderTree.Pages.Count;
			pdlg.PrinterSettings.FromPage = 1;
			pdlg.PrinterSettings.ToPage = docEngine.RenderTree.Pages.Count;

			if(pdlg.ShowDialog() != DialogResult.OK)
			{
				return false;
			}

			try
			{
				PrintHelper ph = new PrintHelper(docEngine);

				// The dialog wrote the chosen printer into doc, so its settings are handed on
				// rather than new ones being built.
				ph.DefaultPageSettings = doc.DefaultPageSettings;
				ph.PrinterSettings = doc.PrinterSettings;
				// The range is read from the dialog's settings after OK, so it reflects the user's
				// page choice.
				ph.PageRange = new PrintPageRange(doc.PrinterSettings);

				ph.Print();

				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
				return false;
			}
			finally
			{
				if(doc != null)
				{
					doc.Dispose();
				}
                if(pdlg != null)
				{
					pdlg.Dispose();
				}
			}
		}

		/// <summary>
		/// Print a specified xxx-file.
		/// This function doesn't support displaying a print-preview.
		/// </summary>
		/// <param name="path"> Path of a xxx-file </param>
		/// <param name="printerSettings">
		/// Printer settings specifying printer
		/// </param>
		/// <param name="pageSettings">
		/// Page settings(paper size, paper-bin, and margins, etc)
		/// </param>
		/// <returns> True if printing was executed. </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown when path or printerSettings or pageSettings is null.
		/// </exception>
		public static bool PrintFile(string path, PrinterSettings printerSettings,
			System.Drawing.Printing.PageSettings pageSettings)
		{
			C1DocEngine docEngine = MakeDocEngineFromFile(path, true);
			if(docEngine == null)
			{
				return false;
			}

			try
			{
				PrintHelper ph = new PrintHelper(docEngine);

				ph.DefaultPageSettings = pageSettings;
				ph.PrinterSettings = printerSettings;
				ph.PageRange = new PrintPageRange(printerSettings);
				// Caller settings carry no page count, so the upper bound is set from the rendered
				// document.
				ph.PageRange.MaxPage = docEngine.RenderTree.Pages.Count;

				ph.Print();

				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
				return false;
			}
		}

		/// <summary>
		/// Make a text document tree from an xxx-file.
		/// </summary>
		/// <param name="path">Path of an xxx-file</param>
		/// <param name="render">
		/// Specify whether to render the document after building it.
		/// </param>
		/// <returns>A text document tree.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static C1DocEngine MakeDocEngineFromFile(string path, bool render)
		{
			DrawelRoot root = MakeSourceTreeFromFile(path);
			// Returns null only if the source tree could not be built; no engine is created in
			// that case.
			if(root == null)
			{
				return null;
			}

			C1DocEngine docEngine = new C1DocEngine();
			docEngine.SourceTree = root;
			// Without rendering, RenderTree pages are not produced; callers then render before
			// using pages.
			if(render)
			{
				docEngine.Render();
			}

			return docEngine;
		}

		/// <summary>
		/// Make a text document tree from an xxx-file.
		/// </summary>
		/// <param name="path">Path of an xxx-file</param>
		/// <returns>A text document tree.</returns>
		/// <exception cref="ArgumentNullException">Thrown when the path is null.</exception>
		/// <exception cref="System.IO.FileNotFoundException">Exception if file does not exist</exception>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static DrawelRoot MakeSourceTreeFromFile(string path)
		{
			DrawelRoot root = new DrawelRoot();

			DrawelArea area = new DrawelArea();
			area.Width = new RelLength(100, Names.RefSource.parent, Names.RefDim.width);
			root.AppendChild(area);

			// Byte order marks are detected, so the encoding follows the file. An empty file
			// yields an area with no lines.
			using(StreamReader s = new StreamReader(path, true))
			{
				string line;
				while((line = s.ReadLine()) != null)
				{
					// Each text line becomes its own markup element at the full width of the area,
					// and the lines keep file order.
					DrawelMarkup markup = new DrawelMarkup();
					markup.Width = new RelLength(100, Names.RefSource.parent, Names.RefDim.width);
					markup.Text = line;
					area.AppendChild(markup);
				}
			}

			return root;
		}

		/// <summary>
		/// Make a System.Drawing.Imaging.Metafile from a specified page element.
		/// </summary>
		/// <param name="renderPage">A reandering tree page element.</param>
		/// <param name="refGraphics">Reference Graphics to decide target Dpi.</param>
		/// <param name="fill">Fill Brush</param>
		/// <param name="drawMode">Drawing mode(Ex. ShowControls, HideControl and so on)</param>
		/// <param name="referencePrinterName">Reference Printer to decide target Dpi.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static Metafile MakePageMetafile(Page renderPage,
            Graphics refGraphics, Brush fill,
            DocumentDrawMode drawMode, string referencePrinterName)
		{
			System.Drawing.Printing.PageSettings ps = renderPage.PageSettings;

			PaperSize paperSize = ps.PaperSize;
			float width = paperSize.Width;
			float height = paperSize.Height;

			// PaperSize is always given in portrait, so landscape pages swap width and height
			// before any sizing.
			if(ps.Landscape)
			{
				float tmp = width;
				width = height;
				height = tmp;
			}

			NativeMethods.EnsureUnmanagedCodePermission();
			IntPtr dc = IntPtr.Zero;
			bool isPrinterDC = false;

			try
			{
				if(refGraphics == null)
				{
					// A printer information context is tried only for a non-empty name. If it
					// fails, dc stays zero and the screen DC is used instead.
					if(referencePrinterName != null && referencePrinterName.Length > 0)
					{
						dc = GraphicsUtil.CreatePrinterIC(referencePrinterName);
					}
					// This flag records which kind of handle was obtained, so the finally block
					// can free it with the matching call. A printer IC must be deleted, while a
					// screen DC must be released.
					isPrinterDC = dc != IntPtr.Zero;
					if(!isPrinterDC)
					{
						dc = NativeMethods.GetDC(IntPtr.Zero);
					}
				}
				else
				{
					dc = refGraphics.GetHdc();
				}

				int dpiX = NativeMethods.GetDeviceCaps(dc, NativeMethods.LOGPIXELSX);
				int dpiY = NativeMethods.GetDeviceCaps(dc, NativeMethods.LOGPIXELSY);
					
				// Paper sizes are in hundredths of an inch, so the frame is scaled to device
				// pixels. For example, 850 x 1100 at 96 dpi gives 816 x 1056 pixels.
				RectangleF destFrame= new RectangleF(0, 0,
					width * dpiX / 100f, height * dpiY / 100f);

				// The metafile records against the reference DC, so its resolution follows the
				// screen, the printer or the given Graphics.
				Metafile ret = new Metafile(dc, destFrame,
					MetafileFrameUnit.Pixel, C1PrintDocument.EmfType);

				using(Graphics graph = Graphics.FromImage(ret))
				{
					// The metafile info takes millimetres: hundredths of an inch divided by 100,
					// times 25.4. For example, 850 becomes 215.9 mm.
					C1MetafileInfo info = new C1MetafileInfo(
						width / 100f * 25.4f,
						height / 100f * 25.4f,
						graph.DpiX, graph.DpiY);
					info.WriteToMetafile(graph);
					// Without a brush the page background stays transparent in the metafile.
					if(fill != null)
					{
						graph.FillRectangle(fill, destFrame);
					}
					renderPage.Draw(graph, true, drawMode);
				}

				return ret;
			}
			finally
			{
				// Each handle is freed the way it was acquired. A handle taken from refGraphics
				// must go back through ReleaseHdc, or that Graphics stays locked.
				if(refGraphics == null)
				{
					if(isPrinterDC)
					{
						NativeMethods.DeleteDC(dc);
					}
					else
					{
						NativeMethods.ReleaseDC(IntPtr.Zero, dc);
					}
				}
				else
				{
					refGraphics.ReleaseHdc(dc);
				}
			}
		}

		/// <summary>
		/// Make a System.Drawing.Imaging.Metafile from a specified page element.
		/// </summary>
		/// <param name="renderPage">A reandering tree page element.</param>
		/// <param name="refGraphics">Reference Graphics to decide target Dpi.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static Metafile MakePageMetafile(Page renderPage, Graphics refGraphics)
		{
			// These overloads default to no fill and ShowControls mode. A null Graphics and
			// printer name fall back to the screen DC.
			return MakePageMetafile(renderPage, refGraphics, null,
				DocumentDrawMode.ShowControls, null);
		}

		/// <summary>
		/// Make a System.Drawing.Imaging.Metafile from a specified page element.
		/// </summary>
		/// <param name="renderPage">A reandering tree page element.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static Metafile MakePageMetafile(Page renderPage)
		{
			return MakePageMetafile(renderPage, null, null,
				DocumentDrawMode.ShowControls, null);
		}

		/// <summary>
		/// Make a System.Drawing.Imaging.Metafile from a specified page element.
		/// </summary>
		/// <param name="renderPage">A reandering tree page element.</param>
		/// <param name="referencePrinterName">Reference Printer to decide target Dpi.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public static Metafile MakePageMetafile(Page renderPage, string referencePrinterName)
		{
			return MakePageMetafile(renderPage, null, null,
				DocumentDrawMode.ShowControls, referencePrinterName);
		}
		#endregion
	}
}
