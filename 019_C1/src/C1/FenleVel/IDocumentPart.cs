/*
 * Contract for placing render fragments within a document part. It covers the current page and
 * column, automatic child positions, accepting fragments, page actions, and page lookup by number
 * or index.
 */
namespace C1.FenleVel
{
	internal interface IDocumentPart
	{
		PageAreaBase CurrentColumn { get; }
		ResolvedPage CurrentPage { get; }

		ResolvingStack ResolvingStack { get; set; }

		/// <summary>
		/// pageArea, x and y are in-out; the out flags report a new page area or a changed width.
		/// </summary>
		void GetChildAutoPos(RenderFragment rf, ref PageAreaBase pageArea, ref double x, ref double y, out bool newPageAreaStarted, out bool curPageAreaWidthChanged);
		void AcceptFragment(RenderFragment rf);
		
		// return new PageArea if page break action resulted in new column advanced
		void DoPageActions(PageActions pageActions, PageAreaBase curPageArea, out PageAreaBase pageArea, out bool curPageAreaSizeChanged);
		
		PageArea GetPagePart(ResolvedPage resolvedPage);

		ResolvedPage GetPageByPageNo(int pageNo);
		ResolvedPage GetPageByPageIndex(int pageIndex);

	}
}
