/*
 * Turns laid-out PageInfos into a render tree. SetSource stores the source root and starts a new
 * Render.Root. RenderPage creates one Render.Page per PageInfo, then walks the header, the footer
 * and the whole source tree with CreateRenderDrawel. For each source drawel laid out on that page,
 * CreateRenderDrawel adds a render drawel of the matching kind. Drawels that depend on the total
 * page count are pushed on the page's jop stack, so UpdateTextPageNumbers can rewrite them once
 * the total is known. TakeRoot hands the finished root over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace C1.C1PrintDocument.DocEngine
{
	//---------------------------------------------------------------
	internal class RenderEngine
	{
		#region 設定
		//---------------------------------------------
		public void SetSource(C1.C1PrintDocument.DocEngine.Src.DrawelRoot sourceTreeRoot)
		{
			// Must be called before RenderPage; each call discards any root not yet taken.
			sourceRoot = sourceTreeRoot;
			renderRoot = new C1.C1PrintDocument.DocEngine.Render.Root();
		}
		//---------------------------------------------
		public C1.C1PrintDocument.DocEngine.Render.Root TakeRoot()
		{
			C1.C1PrintDocument.DocEngine.Render.Root ret = renderRoot;
			// The engine drops its reference, so a second TakeRoot returns null until SetSource
			// runs again.
			renderRoot = null;
			return ret;
		}
		#endregion
		#region 描画
		//---------------------------------------------
		public void RenderPages(System.Collections.IEnumerable pageInfos)
		{
			foreach (C1.C1PrintDocument.DocEngine.Src.PageInfo pg in pageInfos)
			{
				RenderPage(pg);
			}
		}

		//---------------------------------------------
		public C1.C1PrintDocument.DocEngine.Render.Page RenderPage(C1.C1PrintDocument.DocEngine.Src.PageInfo pg)
		{
			System.Drawing.Printing.PageSettings ps = pg.PageSettings;
			// The page gets its own copy of the PageSettings instead of sharing the layout's
			// object.
			C1.C1PrintDocument.DocEngine.Render.Page retPage = new C1.C1PrintDocument.DocEngine.Render.Page(pg.PageId, ps.Clone() as System.Drawing.Printing.PageSettings);
			retPage.CustomPageNo = pg.PageNo;
			retPage.epz = pg.ResetPageNumber;

			renderRoot.Pages.Add(retPage);
			pg.RenderPage = retPage;

			// CurrPagePart is set for each walk and reset to Body afterwards, because
			// CreateRenderDrawel copies it into SrcPagePart.
			pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Body;

			if (pg.PageHeader != null)
			{
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Head;
				pg.PageHeader.TraverseSubTree(renderNodeProc, pg);
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Body;
			}

			if (pg.PageFooter != null)
			{
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Foot;
				pg.PageFooter.TraverseSubTree(renderNodeProc, pg);
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Body;
			}

			// The whole source tree is walked for every page; drawels with no sized layout for
			// this page id are skipped in CreateRenderDrawel.
			sourceRoot.TraverseSubTree(renderNodeProc, pg);

			return retPage;
		}

		private static C1.Util.NodeProc renderNodeProc = new C1.Util.NodeProc(CreateRenderDrawel);
		private C1.C1PrintDocument.DocEngine.Src.DrawelRoot sourceRoot = null;
		private C1.C1PrintDocument.DocEngine.Render.Root renderRoot = null;

		//---------------------------------------------
		public static void CreateRenderDrawel(C1.Util.ITreeNode node, object arg)
		{
			C1.C1PrintDocument.DocEngine.Src.Drawel drw = (C1.C1PrintDocument.DocEngine.Src.Drawel)node;
			C1.C1PrintDocument.DocEngine.Src.PageInfo pg = (C1.C1PrintDocument.DocEngine.Src.PageInfo)arg;
			C1.C1PrintDocument.DocEngine.Src.PageLayout page = drw.faq(pg.PageId);

			// A drawel with no layout on this page, or one without a size, produces nothing.
			if (page == null || !page.HasSize)
				return;
			if (pg.OnLongOpInProgressProvider != null)
				pg.OnLongOpInProgressProvider.OnLongOpInProgress();

			C1.C1PrintDocument.DocEngine.Render.Drawel rdrw = null;

			if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelText)
			{
				C1.C1PrintDocument.DocEngine.Src.DrawelText srctxt = (C1.C1PrintDocument.DocEngine.Src.DrawelText)drw;
				C1.C1PrintDocument.DocEngine.Render.TextDrawel rtext = new C1.C1PrintDocument.DocEngine.Render.TextDrawel();
				rdrw = rtext;

				bool keepTxt;
				// The page number is also passed as the total at this point. On page 3, a text
				// holding both tags first shows 3 for each, and keepTxt queues it so
				// UpdateTextPageNumbers can later put in the real total.
				rtext.Text = ReplacePageTags(
					srctxt.FetchText(pg.PageId),
					srctxt.TagPageNo,
					srctxt.TagTotalPages,
					pg.PageNo,
					pg.PageNo,
					out keepTxt);
				if (keepTxt) pg.jop.Push(rdrw);
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelMarkup)
			{
				rdrw = new C1.C1PrintDocument.DocEngine.Render.MarkupDrawel();
				if (((C1.C1PrintDocument.DocEngine.Src.DrawelMarkup)drw).GetDependsOnTotalPages())
					pg.jop.Push(rdrw);
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelImage)
			{
				C1.C1PrintDocument.DocEngine.Render.ImageDrawel rimg = new C1.C1PrintDocument.DocEngine.Render.ImageDrawel();
				rdrw = rimg;
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelShape)
			{
				C1.C1PrintDocument.DocEngine.Render.ShapeDrawel rshape = new C1.C1PrintDocument.DocEngine.Render.ShapeDrawel();
				rdrw = rshape;
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelArea)
			{
				rdrw = new C1.C1PrintDocument.DocEngine.Render.Drawel();
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelOwnerDraw)
			{
				rdrw = new C1.C1PrintDocument.DocEngine.Render.OwnerDrawDrawel();
				if (((C1.C1PrintDocument.DocEngine.Src.DrawelOwnerDraw)drw).DependsOnTotalPages)
					pg.jop.Push(rdrw);
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelRichText)
			{
				rdrw = new C1.C1PrintDocument.DocEngine.Render.RichTextDrawel();
			}
			else if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelInput)
			{
				rdrw = new C1.C1PrintDocument.DocEngine.Render.InputDrawel();
			}
			else
				return;

			rdrw.Source = drw;
			// The position is absolute on the page and the size comes from this page's layout; epm
			// runs only after RectAll is set.
			rdrw.RectAll = new System.Drawing.RectangleF(
				drw.CalcAbsX(pg), 
				drw.CalcAbsY(pg), 
				page.Width, 
				page.Height);
			rdrw.epm();
			//---------------------------------
			rdrw.Rotation = drw.Rotation;
			rdrw.SrcPagePart = pg.CurrPagePart;
			// SrcRootPath is filled only for header and footer parts and stays unset for body
			// drawels.
			if (rdrw.SrcPagePart == C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Head)
				rdrw.SrcRootPath = pg.PageHeaderPath;
			else if (rdrw.SrcPagePart == C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Foot)
				rdrw.SrcRootPath = pg.PageFooterPath;

			C1.C1PrintDocument.DocEngine.Render.Layer rlayer = pg.ProvideRenderLayer(drw.Layer);
			rlayer.Drawels.Add(rdrw);

			// With a border layer shift, a plain copy takes over the border widths on the shifted
			// layer. The content drawel's widths are replaced with empty sides, so the borders
			// exist only on the copy.
			if (drw.BorderLayerShift != 0)
			{
				C1.C1PrintDocument.DocEngine.Render.Drawel rborder = new C1.C1PrintDocument.DocEngine.Render.Drawel();
				rborder.BorderWidths = rdrw.BorderWidths; rdrw.BorderWidths = new C1.C1PrintDocument.Util.C1DSides();
				rborder.Source = drw;
				rborder.RectAll = rdrw.RectAll;
				rborder.RectBorder = rdrw.RectBorder;
				rborder.RectPadding = rdrw.RectPadding;
				rborder.RectContent = rdrw.RectContent;
				rborder.Rotation = rdrw.Rotation;
				rborder.SrcPagePart = rdrw.SrcPagePart;
				rborder.SrcRootPath = rdrw.SrcRootPath;
				C1.C1PrintDocument.DocEngine.Render.Layer rborderLayer = pg.ProvideRenderLayer(drw.Layer + drw.BorderLayerShift);
				rborderLayer.Drawels.Add(rborder);
			}
		}

		//---------------------------------------------
		//	 @t			: 置き換え対象が入った文字列
		//	 @tagPageNo	: @tNのrelTag
		//	 @tagTotalPages	: @tTのrelTag
		//	return	: 置き換えた文字列
		private static string ReplacePageTags(string t, string tagPageNo, string tagTotalPages, int page, int totalPages, out bool keepText)
		{
			// Null or empty tags are skipped. The page number is replaced first, and keepText is
			// true only when the total-pages tag occurs in the text.
			keepText = false;

			if (tagPageNo != null && tagPageNo.Length > 0)
				t = t.Replace(tagPageNo, page.ToString());

			if (tagTotalPages != null && tagTotalPages.Length > 0)
			{
				if (t.IndexOf(tagTotalPages) >= 0)
				{
					keepText = true;
					t = t.Replace(tagTotalPages, totalPages.ToString());
				}
			}

			return t;
		}
		#endregion
		#region 後から描画
		//-----------------------------------------------
		public static bool UpdateTextPageNumbers(C1.Util.C1Stack stackDsp, int totalPages)
		{
			// Returns false for a null or empty stack; otherwise it returns true, even when
			// nothing was a text drawel.
			if (stackDsp == null || stackDsp.IsEmpty)
				return false;

			// Only TextDrawels whose source is a DrawelText are rewritten; markup and owner-draw
			// entries on the same stack are left as they are.
			foreach (C1.C1PrintDocument.DocEngine.Render.Drawel rdrw_ in (System.Collections.ArrayList)stackDsp)
			{
				C1.C1PrintDocument.DocEngine.Render.TextDrawel rtext = rdrw_ as C1.C1PrintDocument.DocEngine.Render.TextDrawel;
				if (rtext != null)
				{
					C1.C1PrintDocument.DocEngine.Src.DrawelText srctxt = rdrw_.Source as C1.C1PrintDocument.DocEngine.Src.DrawelText;
					if (srctxt != null)
					{
						bool keepTxt;
						// The original text is fetched again so the tags are present for the
						// second replacement, now with the real total.
						rtext.Text = ReplacePageTags(
							srctxt.FetchText(rtext.Page.PageId),
							srctxt.TagPageNo,
							srctxt.TagTotalPages,
							rtext.Page.PageNo,
							totalPages,
							out keepTxt);
					}
				}
			}
			return true;
		}
		#endregion
	}
}
