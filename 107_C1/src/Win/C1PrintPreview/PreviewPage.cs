// A page of the preview pane (C1.Win.C1PrintPreview.PreviewPage). No part declares it: written from its callers, the
// page hyperlinks of ClassPage.cs (a page's HyperlinkCollection is built from the page's metafile, each link knowing its
// page), the saved page streams of BackStorage.cs (a page's image, whether it has hyperlink information, its
// hyperlinks) and the page event args (PageAddedArgs, PageChangedArgs, PageInsertedArgs), which hand a page over.
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// A previewed page: its image (a metafile as the document's pages are drawn into, or a bitmap) and the hyperlinks
	/// that the metafile's comments mark on it.
	/// </summary>
	public class PreviewPage
	{
		private Image _pageImage;
		private HyperlinkCollection _hyperlinks;
		private bool _hyperlinksRead;

		/// <summary>A page of the image; the hyperlinks of a metafile are read from it when first asked for.</summary>
		public PreviewPage(Image pageImage)
		{
			_pageImage = pageImage;
		}

		/// <summary>A page of the image with the hyperlinks read before (a saved page read back).</summary>
		internal PreviewPage(Image pageImage, HyperlinkCollection hyperlinks)
		{
			_pageImage = pageImage;
			_hyperlinks = hyperlinks;
			_hyperlinksRead = true;
			if (hyperlinks != null)
			{
				hyperlinks.Page = this;
				for (int i = 0; i < hyperlinks.Count; i++)
					hyperlinks[i].Collection = hyperlinks;
			}
		}

		/// <summary>The page's image.</summary>
		public Image PageImage
		{
			get { return _pageImage; }
		}

		/// <summary>
		/// The hyperlinks on the page: of a metafile page, those its link comments mark (read once); a bitmap has none
		/// (null).
		/// </summary>
		internal HyperlinkCollection PageHyperlinks
		{
			get
			{
				if (!_hyperlinksRead)
				{
					_hyperlinksRead = true;
					Metafile mf = _pageImage as Metafile;
					if (mf != null)
						_hyperlinks = new HyperlinkCollection(this, mf);
				}
				return _hyperlinks;
			}
		}

		/// <summary>True when the page has at least one hyperlink.</summary>
		public bool HasHyperlinksInfo
		{
			get
			{
				HyperlinkCollection links = PageHyperlinks;
				return links != null && links.Count > 0;
			}
		}
	}
}
