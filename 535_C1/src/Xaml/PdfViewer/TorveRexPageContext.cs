using System;
using Foundation = Windows.Foundation;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.PdfViewer
{
	/// <summary>
	/// Wrapper class around <see cref="PdfPage"/> and <see cref="PdfPageElement"/>.
	/// </summary>
	public class TorveRexPageContext
	{
		private PdfPage _page;
		private PdfPageLoader _loader;
		internal PdfPageElement _pageElement;
		/// <summary>
		/// Exactly one of _systemPage and _page is set, depending on the constructor used; the
		/// other stays null.
		/// </summary>
		private SystemPdfPage _systemPage;

		/// <summary>
		/// Event to be called after a <see cref="PdfPageElement"/> has been initialized.
		/// </summary>
		internal Action<PdfPageElement> AfterPdfPageElementInit { get; set; }

		/// <summary>
		/// Constructor for wrapper around <see cref="SystemPdfPage"/> and <see cref="PdfPageElement"/>.
		/// </summary>
		/// <param name="page">The system page.</param>
		/// <param name="loader">The loader.</param>
		internal TorveRexPageContext(SystemPdfPage page, PdfPageLoader loader)
		{
			_systemPage = page;
			_loader = loader;
			_pageElement = null;
		}

		/// <summary>
		/// Constructor for wrapper around <see cref="PdfPage"/> and <see cref="PdfPageElement"/>.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="loader">The loader.</param>
		internal TorveRexPageContext(PdfPage page, PdfPageLoader loader)
		{
			_page = page;
			_loader = loader;
			_pageElement = null;
		}

		/// <summary>
		/// The width of the page.
		/// </summary>
		public double Width
		{
			get
			{
				if (_systemPage != null)
				{
					return _systemPage.PageSize.Width;
				}
				// PageRectangle is scaled by PlatformIndependent.DPI, while the system page size
				// is used as is.
				return _page.PageRectangle.Width * PlatformIndependent.DPI;
			}
		}

		/// <summary>
		/// The height of the page.
		/// </summary>
		public double Height
		{
			get
			{
				if (_systemPage != null)
				{
					return _systemPage.PageSize.Height;
				}
				return _page.PageRectangle.Height * PlatformIndependent.DPI;
			}
		}

		/// <summary>
		/// Wether the page is loaded or not.
		/// </summary>
		public bool IsPageLoaded
		{
			get
			{
				return _pageElement != null;
			}
		}

		/// <summary>
		/// Gets the page element.
		/// </summary>
		public Windows.UI.Xaml.FrameworkElement Page
		{
			get
			{
				// A system page element is created without being added to the loader or reported
				// to AfterPdfPageElementInit.
				if (_systemPage != null && _pageElement == null)
				{
					_pageElement = new PdfPageElement(_systemPage);
				}
				if (_pageElement == null)
				{
					_pageElement = new PdfPageElement(_page);
					// The element is handed to the loader before the host is notified, so the
					// callback sees an element the loader already holds.
					_loader.Add(_pageElement);
					if (AfterPdfPageElementInit != null)
					{
						AfterPdfPageElementInit(_pageElement);
					}
				}
				return _pageElement;
			}
		}

		/// <summary>
		/// Closes the context.
		/// </summary>
		/// <remarks>
		/// If the page is located somewhere else and not owned by the <see cref="PdfViewer" /> this has to be called at the end to release the resources.
		/// </remarks>
		public void Close()
		{
			// Close can be called repeatedly; reading Page afterwards builds a new element, and
			// for a PdfPage it is added to the loader again.
			if (_pageElement != null)
			{
				_pageElement.Close();
				_pageElement = null;
			}
		}
	}
}
