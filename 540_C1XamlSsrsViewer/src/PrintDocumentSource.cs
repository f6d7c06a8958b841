/*
 * Lets the print system preview and print the viewer's PDF print document through the renderer.
 * GetPreviewPageCollection builds a DXGI preview target from the given package pointer and returns
 * this object as the page collection. Paginate then reports the job page count and, for a page
 * range, keeps the page mapping. MakePage draws single preview pages only after a successful
 * Paginate. MakeDocument renders the final output through a print control. It prints either every
 * PDF page or the 1-based pages of the viewer's valid PageRange.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Windows.Data.Pdf;
using Windows.Graphics.Printing;
using C1.Util.DX;
using C1.Util.DX.DXGI;

namespace C1.Xaml.SsrsViewer
{
	internal class PrintDocumentSource : IPrintDocumentSource, IPrintDocumentPageSource, IPrintPreviewPageCollection
	{
		Renderer _renderer;
		PrintPreviewDxgiPackageTarget _dxgiPreviewTarget;
		/// <summary>
		/// Holds the 1-based page numbers of the page range in job order. It is null when all pages
		/// print or no valid range exists.
		/// </summary>
		List<uint> _mappingList;
		/// <summary>
		/// Set only by Paginate after a page count is reported with a preview target. MakePage
		/// draws nothing until it is true.
		/// </summary>
		bool _paginateCalled;

		internal PrintDocumentSource(Renderer renderer)
		{
			_renderer = renderer;
		}

		internal void ClearPreviewTarget()
		{
			DXUtil.Dispose(ref _dxgiPreviewTarget);
			_paginateCalled = false;
		}

		internal PrintPreviewDxgiPackageTarget DxgiPackageTarget
		{
			get { return _dxgiPreviewTarget; }
		}

		void IPrintDocumentPageSource.GetPreviewPageCollection(IntPtr docPackageTargetPtr, out IPrintPreviewPageCollection docPageCollection)
		{
			Marshal.AddRef(docPackageTargetPtr);
			// Disposes any earlier preview target and resets pagination, so MakePage waits for a
			// new Paginate call.
			ClearPreviewTarget();

			var pdt = new PrintDocumentPackageTarget(docPackageTargetPtr);
			_dxgiPreviewTarget = PrintPreviewDxgiPackageTarget.Create(pdt);
			pdt.Dispose();

			docPageCollection = this;
		}

		void IPrintDocumentPageSource.MakeDocument(object printTaskOptions, IntPtr docPackageTargetPtr)
		{
			PrintTaskOptions pto = (PrintTaskOptions)printTaskOptions;
			// The first description is used only to set the raster DPI, which takes the smaller of
			// the X and Y resolutions.
			PrintPageDescription pageDes = pto.GetPageDescription(0); // standard page description resolution

			var printControlProperties = new C1.Util.DX.Direct2D.PrintControlProperties()
			{
				FontSubset = C1.Util.DX.Direct2D.PrintFontSubsetMode.Default,
				RasterDPI = Math.Min(pageDes.DpiX, pageDes.DpiY),
				ColorSpace = C1.Util.DX.Direct2D.ColorSpace.Srgb
			};

			C1SsrsViewer viewer = _renderer.Viewer;
			// Without a PDF print document, nothing is rendered and no print control is created.
			if (viewer.PdfPrintDoc == null)
				return;

			var dc = C1.Util.DX.Direct2D.DeviceContext1.Create(_renderer.Device, C1.Util.DX.Direct2D.DeviceContextOptions.None);
			_renderer.CreatePrintControl(docPackageTargetPtr, printControlProperties);

			if (viewer.PrintAllPages)
			{
				var pageCount = viewer.PdfPrintDoc.PageCount;
				for (uint i = 0; i < pageCount; i++)
				{
					// The description is requested with the 1-based number while GetPage takes the
					// 0-based index. For example, i = 0 uses description 1 and PDF page 0.
					pageDes = pto.GetPageDescription(i + 1); // get correct page description
					var succeed = _renderer.PrintPage(dc, viewer.PdfPrintDoc.GetPage(i), pageDes);
					// After a failed page, device resources are recreated and the remaining pages
					// are skipped. The print control is still closed below.
					if (!succeed)
					{
						_renderer.CreateDeviceResources();
						break;
					}
				}
			}
			else if (viewer.PageRange != null && viewer.PageRange.IsValid)
			{
				foreach (uint pageIndex in viewer.PageRange.PageMapping)
				{
					pageDes = pto.GetPageDescription(pageIndex); // get correct page description
					// Range entries are 1-based, so entry 3 prints PDF page index 2.
					var succeed = _renderer.PrintPage(dc, viewer.PdfPrintDoc.GetPage(pageIndex - 1), pageDes);
					if (!succeed)
					{
						_renderer.CreateDeviceResources();
						break;
					}
				}
			}

			// free resources
			_renderer.ClosePrintControl();
			dc.Dispose();
			DXUtil.FreeDisposedShadowPointers();
		}

		void IPrintPreviewPageCollection.Paginate(uint currentJobPage, object printTaskOptions)
		{
			_paginateCalled = false;
			_mappingList = null;
			if (_dxgiPreviewTarget != null)
			{
				if (_renderer.Viewer.PdfPrintDoc == null)
				{
					// With no PDF, the count is zero and _paginateCalled stays false.
					_dxgiPreviewTarget.SetJobPageCount(PageCountType.FinalPageCount, 0);
					return;
				}

				C1SsrsViewer viewer = _renderer.Viewer;
				PdfDocument pdfViewPageSource = viewer.PdfPrintDoc;
				// If neither all pages nor a valid range applies, no count is reported.
				// _paginateCalled still becomes true, but MakePage finds no page to draw.
				if (viewer.PrintAllPages)
					_dxgiPreviewTarget.SetJobPageCount(PageCountType.FinalPageCount, pdfViewPageSource.PageCount);
				else if (viewer.PageRange != null && viewer.PageRange.IsValid)
				{
					_mappingList = viewer.PageRange.PageMapping.ToList();
					_dxgiPreviewTarget.SetJobPageCount(PageCountType.FinalPageCount, (uint)_mappingList.Count);
				}

				_paginateCalled = true;
			}
		}

		void IPrintPreviewPageCollection.MakePage(uint desiredJobPage, float width, float height)
		{
			if (_paginateCalled && width > 0 && height > 0)
			{
				// A request for uint.MaxValue is drawn as job page 1.
				if (desiredJobPage == uint.MaxValue)
					desiredJobPage = 1;

				PdfPage pdfPage = null;

				C1SsrsViewer viewer = _renderer.Viewer;
				// desiredJobPage is 1-based. With mapping [5, 7], job page 2 reads entry 7 and
				// draws PDF index 6.
				if (viewer.PrintAllPages)
					pdfPage = viewer.PdfPrintDoc.GetPage(desiredJobPage - 1);
				else if (_mappingList != null)
					pdfPage = viewer.PdfPrintDoc.GetPage(_mappingList[(int)desiredJobPage - 1] - 1);

				if (pdfPage != null)
					_renderer.DrawPreviewSurface(pdfPage, desiredJobPage, _dxgiPreviewTarget, width, height);

				DXUtil.FreeDisposedShadowPointers();
			}
		}
	}
}
