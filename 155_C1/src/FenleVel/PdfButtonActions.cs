// Written from 155's PdfExportUtils (AddPushButtonActions): an input control's action handler as the action of a PDF
// push button (014's PdfPushButton.Action), an extension over the handlers (019's ActionHandlerBase, 519's handlers),
// which do not name the PDF writer. A link goes to a page (a page jump, relative to the current page and bounded by
// the page count; the exporter bounds it again by the pages written) or opens its URL or file; the viewer's commands
// are the named menu actions (print, save, open, page setup, back and forward, the page view); reflowing the
// document has no PDF counterpart.
using System;
using C1.TorveRex;

namespace C1.FenleVel
{
    internal static class PdfButtonActions
    {
        /// <summary>The push-button action of the handler (null: none), with the current page number (from 1).</summary>
        internal static PdfPushButton.Action ToPdfAction(this ActionHandlerBase handler, int currentPageNo, int pageCount)
        {
            if (handler is ActionHandlerLink)
                return LinkAction(((ActionHandlerLink)handler).LinkTarget, currentPageNo, pageCount);
            if (handler is ActionHandlerPrint)
                return Named("Print");
            if (handler is ActionHandlerFileSave)
                return Named("SaveAs");
            if (handler is ActionHandlerFileOpen)
                return Named("Open");
            if (handler is ActionHandlerPageSetup)
                return Named("PageSetup");
            if (handler is ActionHandlerHistoryPrev)
                return Named("GoBack");
            if (handler is ActionHandlerHistoryNext)
                return Named("GoForward");
            if (handler is ActionHandlerPageView)
            {
                ActionHandlerPageView view = (ActionHandlerPageView)handler;
                if (view.Facing)
                    return Named(view.Continuous ? "TwoColumns" : "TwoPages");
                return Named(view.Continuous ? "OneColumn" : "SinglePage");
            }
            return null;
        }

        private static PdfPushButton.Action Named(string menuItem)
        {
            return new PdfPushButton.Action(ButtonAction.CallMenu, menuItem);
        }

        private static PdfPushButton.Action LinkAction(C1LinkTarget target, int currentPageNo, int pageCount)
        {
            if (target == null)
                return null;
            C1LinkTargetPage page = target as C1LinkTargetPage;
            if (page != null)
            {
                int pageNo;
                switch (page.PageJumpType)
                {
                    case PageJumpTypeEnum.First: pageNo = 1; break;
                    case PageJumpTypeEnum.Last: pageNo = pageCount; break;
                    case PageJumpTypeEnum.Next: pageNo = (int)Math.Min((long)currentPageNo + page.PageNo, pageCount); break;
                    case PageJumpTypeEnum.Previous: pageNo = Math.Max(currentPageNo - page.PageNo, 1); break;
                    default: pageNo = page.PageNo; break;
                }
                return new PdfPushButton.Action(ButtonAction.GotoPage, pageNo.ToString());
            }
            string url = target.PdfURL == null ? string.Empty : target.PdfURL.Trim();
            if (url.Length == 0 || url.StartsWith("#"))
                return null;
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && !uri.IsFile)
                return new PdfPushButton.Action(ButtonAction.OpenUrl, url);
            return new PdfPushButton.Action(ButtonAction.OpenFile, uri != null && uri.IsFile ? uri.LocalPath : url);
        }
    }
}
