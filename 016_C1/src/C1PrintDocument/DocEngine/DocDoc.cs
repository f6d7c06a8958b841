/*
 * Splits a drawel source tree into pages by walking it with a tree iterator. Its enter, resolve
 * and leave callbacks are static and reach this PageLayout through a shared TraverseContext.
 * Entering a node records page settings, a pending page number base and the header and footer
 * frames. Resolving a node lays out its lengths against the current PageInfo and calls AddPage
 * when a new page is needed; AddPage sizes the page, lays out the innermost header and footer, and
 * replays the drawels left in the previous page's joo stack. BeginTraverse must run once before
 * Advance or RunToEnd, and PageAdded fires for each finished page.
 */
using System;
using System.Collections;
namespace C1.C1PrintDocument.DocEngine
{
	//---------------------------------------------------------------
	internal class PageLayout
	{
		//------------------------------------------------------
		private bool started = false;
		private C1.C1PrintDocument.DocEngine.Src.DrawelRoot sourceRoot = null;
		private C1.Util.IOnLongOpInProgressProvider longOpProvider = null;
		/// <summary>
		/// Starts as the root and is replaced by the last entered DrawelPageSetting that has page
		/// settings; AddPage reads it to get the page size and PageSettings.
		/// </summary>
		private C1.C1PrintDocument.DocEngine.Src.DrawelPageSetting pageSetting = null;
		private C1.Util.C1TreeNode.NodeProcParams traverseParams = null;
		private TraverseContext context = null;
		private C1.C1PrintDocument.DocEngine.Src.PageInfos pageInfos = new C1.C1PrintDocument.DocEngine.Src.PageInfos();
		/// <summary>
		/// int.MinValue means no base is pending; EnterNode sets it and AddPage applies it to the
		/// next page, then resets it.
		/// </summary>
		private int pageNoBase = int.MinValue;
		/// <summary>
		/// Mirrors the path from the root to the node being visited: EnterNode pushes every drawel
		/// and LeaveNode pops it.
		/// </summary>
		private C1.Util.C1Stack drawelStack = new C1.Util.C1Stack();
		/// <summary>
		/// Header and footer stacks hold only PageFrames that actually have a header or footer, so
		/// Peek yields the innermost one that applies.
		/// </summary>
		private C1.Util.C1Stack headerStack = new C1.Util.C1Stack();
		private C1.Util.C1Stack footerStack = new C1.Util.C1Stack();
		/// <summary>
		/// Set by AddPage for every page after the first and cleared by Advance, so Advance can
		/// stop after one page.
		/// </summary>
		private bool pageBreak = false;
		private C1.Util.C1TreeNode.TraverseIterator iterator = null;

		//------------------------------------------------------
		public PageLayout(C1.C1PrintDocument.DocEngine.Src.DrawelRoot sourceTreeRoot, C1.Util.IOnLongOpInProgressProvider longOpInProgressProvider)
		{
			sourceRoot = sourceTreeRoot;
			longOpProvider = longOpInProgressProvider;
			// The root doubles as the default page setting until a nested DrawelPageSetting
			// overrides it.
			pageSetting = sourceRoot;
			context = new TraverseContext(this);
			// Binds the static callbacks to this instance's context, so the same parameters drive
			// both the main walk and the header, footer and replay walks in AddPage.
			traverseParams = new C1.Util.C1TreeNode.NodeProcParams(enterProc, resolveProc, leaveProc, context);
		}
		public PageLayout(C1.C1PrintDocument.DocEngine.Src.DrawelRoot sourceTreeRoot)
			: this(sourceTreeRoot, null)
		{
		}

		//------------------------------------------------------
		public C1.C1PrintDocument.DocEngine.Src.PageInfos GetPageInfos()
		{
			// BeginTraverse throws if a walk was already started, so this works only on a fresh
			// instance.
			BeginTraverse();
			RunToEnd();
			return pageInfos;
		}

		//------------------------------------------------------
		public C1.C1PrintDocument.DocEngine.Src.DrawelRoot SourceRoot
		{
			get { return sourceRoot; }
		}
		public C1.C1PrintDocument.DocEngine.Src.PageInfos PageInfos
		{
			get { return pageInfos; }
		}
		internal TraverseContext Context
		{
			get { return context; }
		}
		internal C1.Util.C1Stack DrawelStack
		{
			get { return drawelStack; }
		}
		internal C1.Util.C1Stack HeaderStack
		{
			get { return headerStack; }
		}
		internal C1.Util.C1Stack FooterStack
		{
			get { return footerStack; }
		}

		#region traverser
		public class PageAddedEventArgs : System.EventArgs
		{
			public C1.C1PrintDocument.DocEngine.Src.PageInfo Info;
		}
		public delegate void PageAddedHandler(object sender, PageAddedEventArgs e);

		//------------------------------------------------------
		private static C1.Util.NodeProc prepareProc = new C1.Util.NodeProc(PrepareNode);
		private static C1.Util.NodeProc enterProc = new C1.Util.NodeProc(EnterNode);
		private static C1.Util.NodeProc resolveProc = new C1.Util.NodeProc(ResolveNode);
		private static C1.Util.NodeProc leaveProc = new C1.Util.NodeProc(LeaveNode);
		
		//---------------------------------------------
		public event PageLayout.PageAddedHandler PageAdded
		{
			// Synchronized locks the instance, so adding and removing handlers from several
			// threads cannot lose updates.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { pageAddedHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { pageAddedHandler -= value; }
		}
		//------------------------------------------------------
		private PageLayout.PageAddedHandler pageAddedHandler;

		//---------------------------------------------
		public void BeginTraverse()
		{
			// A layout can be walked only once; a second call throws InvalidOperationException.
			if (started)
				throw new System.InvalidOperationException();
			started = true;

			iterator = new C1.Util.C1TreeNode.TraverseIterator(sourceRoot, traverseParams);
			iterator.Begin();
		}
		public void Advance()
		{
			if (!iterator.Started)
				iterator.Begin();
			else
			{
				// The flag is cleared before stepping so a break left over from an earlier step
				// cannot end this one at once, and cleared after so the next call starts clean.
				pageBreak = false;
				while (!iterator.Done && !pageBreak)
					iterator.Next();
				pageBreak = false;
			}
		}
		public void RunToEnd()
		{
			if (!iterator.Started)
				iterator.Begin();
			while (!iterator.Done)
				iterator.Next();
			iterator = null;

			// ResolveNode reports a page only when the next one begins, so the last page is
			// reported here.
			if (GetCurrPageInfo() != null)
				OnPageAdded(GetCurrPageInfo());
		}

		//------------------------------------------------------
		private C1.C1PrintDocument.DocEngine.Src.PageInfo GetCurrPageInfo()
		{
			return pageInfos.GetCurrPageInfo();
		}

		//------------------------------------------------------
		private static void EnterNode(C1.Util.ITreeNode node, object arg)
		{
			// Every node in the tree is assumed to be a Drawel; any other node type makes the cast
			// throw.
			C1.C1PrintDocument.DocEngine.Src.Drawel drw = (C1.C1PrintDocument.DocEngine.Src.Drawel)node;
			PageLayout doc = ((TraverseContext)arg).Owner;

			if (drw is C1.C1PrintDocument.DocEngine.Src.DrawelPageSetting)
			{
				C1.C1PrintDocument.DocEngine.Src.DrawelPageSetting ps = (C1.C1PrintDocument.DocEngine.Src.DrawelPageSetting)drw;
				if (ps.HasPageSettings)
					doc.pageSetting = ps;
				if (ps.PageNoBase != int.MinValue)
					doc.pageNoBase = ps.PageNoBase;
			}
			// Pushed for every node, unlike the header and footer stacks below; LeaveNode's
			// unconditional Pop relies on this.
			doc.DrawelStack.Push(drw);
			//-------------
			if (drw is C1.C1PrintDocument.DocEngine.Src.PageFrame)
			{
				C1.C1PrintDocument.DocEngine.Src.PageFrame mvdrw = (C1.C1PrintDocument.DocEngine.Src.PageFrame)drw;
				if (mvdrw.PageHeader != null)
					doc.HeaderStack.Push(mvdrw);
				if (mvdrw.PageFooter != null)
					doc.FooterStack.Push(mvdrw);
			}
		}

		//------------------------------------------------------
		private static void ResolveNode(C1.Util.ITreeNode node, object arg)
		{
			C1.C1PrintDocument.DocEngine.Src.Drawel drw = (C1.C1PrintDocument.DocEngine.Src.Drawel)node;
			TraverseContext igrp = (TraverseContext)arg;

			// Loops until the drawel's lengths settle on a page. With no pages yet, pg is null, so
			// the first pass forces a page. After that, each extra pass forces another page, and a
			// pass after the first that still reports changed info throws.
			for (int newPageCount = 0; true; newPageCount++)
			{
				C1.C1PrintDocument.DocEngine.Src.PageInfo pg = igrp.Owner.GetCurrPageInfo();

				// The page counts as body only when there is none yet, or its part is Body and joq
				// is false; AddPage keeps joq true while it lays out headers and footers.
				bool pageIsBody =
					pg == null ||
					pg.CurrPagePart == C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Body &&
					!pg.joq;

				bool newPage =
					pageIsBody &&
					(newPageCount > 0 || igrp.Owner.PageInfos.Count == 0);

				bool isNewPage = drw is C1.C1PrintDocument.DocEngine.Src.DrawelNewPage;
				//------------------------------------
				if (pageIsBody && !newPage)
				{
					// An explicit page break only starts a page when MatchesPage accepts the
					// current page.
					if (isNewPage)
						newPage = ((C1.C1PrintDocument.DocEngine.Src.DrawelNewPage)drw).MatchesPage(pg);
				}

				//------------------------------------
				if (newPage)
				{
					if (pg != null)
						igrp.Owner.OnPageAdded(pg);

					igrp.Owner.AddPage(drw);
					//
					if (!(node is C1.C1PrintDocument.DocEngine.Src.DrawelRoot))
					{
						C1.Util.C1TreeNodePath path = new C1.Util.C1TreeNodePath(node.Parent);
						path.TraversePathDown(resolveProc, igrp);
					}
					//
					pg = igrp.Owner.GetCurrPageInfo();
				}

				//------------------------------------
				if (isNewPage)
					return;

				bool infoChanged;
				bool unchanged = drw.ResolveLengths(pg, out infoChanged);
				// Header and footer content is resolved once, and here no further page is ever
				// added.
				if (!pageIsBody)
					return;

				if (unchanged)
				{
					// Settled lengths finish the node unless it is a leaf still not fully
					// resolved; in that case the loop goes on to another page.
					if (!drw.IsLeaf || drw.IsFullyResolved)
					{
						break;
					}
					else
					{
						// A repeating leaf that is not fully resolved returns here instead of
						// forcing another page.
						if (drw.Repeat != C1.C1PrintDocument.DocEngine.Src.RepeatType.None)
							return;
					}
				}

				// Once the drawel has been moved to a fresh page, it must stop changing; otherwise
				// layout gives up with CannotResolveDrawelException.
				if (infoChanged && newPageCount > 0)
					throw new C1.C1PrintDocument.DocEngine.CannotResolveDrawelException(drw);
			}
		}

		//------------------------------------------------------
		private static void LeaveNode(C1.Util.ITreeNode node, object arg)
		{
			C1.C1PrintDocument.DocEngine.Src.Drawel drw = (C1.C1PrintDocument.DocEngine.Src.Drawel)node;
			drw.ResolveComplete = true;

			PageLayout doc = ((TraverseContext)arg).Owner;

			// Only frames with a header or footer were pushed, so each stack is popped only when
			// its top is this drawel.
			if (doc.FooterStack.Count > 0 && doc.FooterStack.Peek() == drw)
				doc.FooterStack.Pop();
			if (doc.HeaderStack.Count > 0 && doc.HeaderStack.Peek() == drw)
				doc.HeaderStack.Pop();
			doc.DrawelStack.Pop();
		}

		//------------------------------------------------------
		private static void PrepareNode(C1.Util.ITreeNode node, object arg)
		{
			((C1.C1PrintDocument.DocEngine.Src.DrawelBase)node).PrepareForRepeat((C1.C1PrintDocument.DocEngine.Src.PageInfo)arg);
		}
		
		//------------------------------------------------------
		private void OnPageAdded(C1.C1PrintDocument.DocEngine.Src.PageInfo pageInfo)
		{
			if (pageAddedHandler != null)
			{
				PageLayout.PageAddedEventArgs args = new PageLayout.PageAddedEventArgs();
				args.Info = pageInfo;
				pageAddedHandler(this, args);
			}
		}
		#endregion
		#region 設定

		//---------------------------------------------
		private void AddPage(C1.C1PrintDocument.DocEngine.Src.Drawel drw)
		{
			// Called only from ResolveNode, and only when the current part is Body.
			System.Drawing.Printing.PageSettings ps = null;
			C1.C1PrintDocument.DocEngine.Src.DrawelBase pageDrawel = pageSetting.GetPageSizeDrawel(out ps);

			//残っているスタックを保存
			C1.Util.C1Stack origHeight = pageInfos.IsEmpty ? null : pageInfos.GetCurrPageInfo().joo;
			C1.C1PrintDocument.DocEngine.Src.PageInfo pg = pageInfos.AddPageInfo(pageDrawel, ps, longOpProvider);
			// While joq is true, ResolveNode calls made during this method see the page as not
			// body, so header, footer and replay layout cannot start yet another page.
			pg.joq = true;	//:あなたはNewPage後のPageInfoなの
			if (pageNoBase != int.MinValue)
			{
				pg.PageNo = pageNoBase;
				pg.ResetPageNumber = true;
				pageNoBase = int.MinValue;
			}
			
			C1.C1PrintDocument.DocEngine.Src.RelLength len;
			len = pageDrawel.GetLength(C1.C1PrintDocument.DocEngine.Src.DrawelBase.LengthTypeEnum.X);
			// A missing X or Y means 0; Width and Height are read with no such fallback.
			pg.CurrPageX = len == null ? 0 : len.ToLpix(pageDrawel.GetLengthUnits());
			len = pageDrawel.GetLength(C1.C1PrintDocument.DocEngine.Src.DrawelBase.LengthTypeEnum.Y);
			pg.CurrPageY = len == null ? 0 : len.ToLpix(pageDrawel.GetLengthUnits());
			pg.CurrPageWidth  = pageDrawel.GetLength(C1.C1PrintDocument.DocEngine.Src.DrawelBase.LengthTypeEnum.Width).ToLpix(pageDrawel.GetLengthUnits());
			pg.CurrPageHeight = pageDrawel.GetLength(C1.C1PrintDocument.DocEngine.Src.DrawelBase.LengthTypeEnum.Height).ToLpix(pageDrawel.GetLengthUnits());

			bool pageHeadFootAdded = false;

			// Lays out the innermost header with the part set to Head, then shifts the body below
			// it. For example, with a page height of 1000 and a header height of 100, CurrPageY
			// grows by 100 and CurrPageHeight becomes 900.
			if (HeaderStack.Count > 0)
			{
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Head;
				C1.C1PrintDocument.DocEngine.Src.PageFrame mvdrw = (C1.C1PrintDocument.DocEngine.Src.PageFrame)HeaderStack.Peek();
				C1.C1PrintDocument.DocEngine.Src.DrawelBase head = mvdrw.PageHeader;
				
				// prepareProc runs first over the whole subtree, then the full enter, resolve and
				// leave walk.
				head.TraverseSubTree(prepareProc, pg);
				head.TraverseSubTree(traverseParams);
				pg.PageHeaderHeight = head.fas(pg, C1.C1PrintDocument.DocEngine.Src.DrawelBase.LengthTypeEnum.Height);
				pg.CurrPageY += pg.PageHeaderHeight;
				pg.CurrPageHeight -= pg.PageHeaderHeight;
				pg.PageHeader = head;
				pg.PageHeaderPath = mvdrw.MakeIndexPath();
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Body;
				pageHeadFootAdded = true;
			}

			if (FooterStack.Count > 0)
			{
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Foot;
				C1.C1PrintDocument.DocEngine.Src.PageFrame mvdrw = (C1.C1PrintDocument.DocEngine.Src.PageFrame)FooterStack.Peek();
				C1.C1PrintDocument.DocEngine.Src.DrawelBase foot = mvdrw.PageFooter;

				foot.TraverseSubTree(prepareProc, pg);
				foot.TraverseSubTree(traverseParams);
				// The footer height is taken off the body height, which already excludes the
				// header; fav receives that reduced height.
				pg.PageFooterHeight = foot.fas(pg, C1.C1PrintDocument.DocEngine.Src.DrawelBase.LengthTypeEnum.Height);
				pg.CurrPageHeight -= pg.PageFooterHeight;
				foot.fav(pg, 0, pg.CurrPageHeight);
				pg.PageFooter = foot;
				pg.PageFooterPath = mvdrw.MakeIndexPath();
				pg.CurrPagePart = C1.C1PrintDocument.DocEngine.Src.PageInfo.PagePart.Body;
				pageHeadFootAdded = true;
			}

			// Replaces the page size drawel with an area at 0,0 whose height drops both parts. For
			// example, a height of 1000 with header 100 and footer 50 gives 850.
			if (pageHeadFootAdded)
			{
				C1.C1PrintDocument.DocEngine.Src.DrawelArea ar = new C1.C1PrintDocument.DocEngine.Src.DrawelArea();
				ar.X = (C1.C1PrintDocument.DocEngine.Src.RelLength)0f;
				ar.Y = (C1.C1PrintDocument.DocEngine.Src.RelLength)0f;
				ar.Width = new C1.C1PrintDocument.DocEngine.Src.RelLength(
					pg.PageSizeDrawel.Width.ToLpix(C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.twips));
				ar.Height = new C1.C1PrintDocument.DocEngine.Src.RelLength(
					pg.PageSizeDrawel.Height.ToLpix(C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.twips) - pg.PageHeaderHeight - pg.PageFooterHeight);
				pg.PageSizeDrawel = ar;
			}
			
			//残っているスタックを処理
			if (origHeight != null && !origHeight.IsEmpty)
			{
				foreach (C1.C1PrintDocument.DocEngine.Src.DrawelBase reHeight in (System.Collections.ArrayList)origHeight)
				{
					C1.Util.C1TreeNodePath path = new C1.Util.C1TreeNodePath(reHeight.Parent);
					path.TraversePathDown(resolveProc, Context);
					reHeight.TraverseSubTree(prepareProc, pg);
					reHeight.TraverseSubTree(traverseParams);
				}
				((System.Collections.ArrayList)origHeight).Clear();
			}

			// The first page sets no break, so Advance does not stop when layout has only just
			// begun.
			pageBreak = ((System.Collections.ArrayList)pageInfos).Count > 1;
			pg.joq = false;
		}
		#endregion
	}

	/// <summary>
	/// Holds the owning PageLayout, so the static node callbacks can reach its stacks and pages.
	/// </summary>
	internal class TraverseContext
	{
		public TraverseContext(PageLayout master)
		{
			owner = master;
		}
		
		//----------------------------------------------------
		private PageLayout owner = null;

		public PageLayout Owner
		{
			get { return owner; }
		}
	}
}
