// The layout's record of one page (C1.C1PrintDocument.DocEngine.Src.PageInfo). No part declares it: written from its
// callers - the page layout (DocEngine/DocDoc.cs) fills the page's areas, header and footer, the render engine
// (DocEngine/RenderEngine.cs) reads them and keeps the render page and the drawels whose text waits for the page count
// (jop, read back as DrawelsMoved by DocEngine/DocumentRenderer.cs), Src/PageInfos.cs numbers the pages.
using System.Drawing.Printing;
using C1.Util;

namespace C1.C1PrintDocument.DocEngine.Src
{
	public class PageInfo
	{
		public enum PagePart
		{
			Body,
			Head,
			Foot
		}

		private readonly int pageId;

		public PageInfo(int pageId)
		{
			this.pageId = pageId;
		}

		public int PageId { get { return pageId; } }
		public int PageNo;
		/// <summary>The page starts its numbering again (a new section).</summary>
		public bool ResetPageNumber;
		public PageSettings PageSettings;
		public DrawelBase PageSizeDrawel;
		public IOnLongOpInProgressProvider OnLongOpInProgressProvider;
		public Render.Page RenderPage;
		public PagePart CurrPagePart = PagePart.Body;

		/// <summary>The page area (in lpix) that the body is laid out in; the header and footer take theirs off.</summary>
		public float CurrPageX;
		public float CurrPageY;
		public float CurrPageWidth;
		public float CurrPageHeight;

		public DrawelBase PageHeader;
		public DrawelBase PageFooter;
		public float PageHeaderHeight;
		public float PageFooterHeight;
		public int[] PageHeaderPath;
		public int[] PageFooterPath;

		// rendered drawels whose text is rewritten once the page count is known
		public readonly C1Stack jop = new C1Stack();
		// the page is being opened (its header and footer laid out)
		public bool joq;
		// drawels laid out again at the top of the next page
		public readonly C1Stack joo = new C1Stack();

		public C1Stack DrawelsMoved
		{
			get { return jop; }
		}

		public Render.Layer ProvideRenderLayer(int layer)
		{
			return RenderPage.ProvideLayer(layer);
		}
	}
}
