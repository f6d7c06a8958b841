#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{

	internal abstract class OutlinesBuilder
	{
		public ReportOutline RootOutline;
		public ReportOutline CurrentOutline;

		public OutlinesBuilder()
		{
			RootOutline = new ReportOutline();
			CurrentOutline = RootOutline;
		}

		protected abstract void InitializeReportOutline(ReportOutline reportOutline, C1LinkTargetBase linkTarget);

		protected abstract string GetBookmark();

		/// <summary>
		/// Reuses the render object's bookmark, so every link to it targets the same anchor. A new
		/// one is assigned only the first time.
		/// </summary>
		private string GetBrickBookmark(BrickBase brick)
		{
			if (brick.RenderObject.Bookmark != null)
			{
				return brick.RenderObject.Bookmark;
			}
			string bookmark = GetBookmark();
			brick.RenderObject.Bookmark = bookmark;
			return bookmark;
		}

		/// <summary>
		/// Only top-level subreport outlines are reattached under parent. Deeper ones keep their
		/// links. Initialization runs parent before children, so a parent's node exists when
		/// children attach to it.
		/// </summary>
		private void AddSubreportOutlines(ReportOutline parent, ReportOutlines outlines, bool updateParent)
		{
			foreach (ReportOutline outline in outlines)
			{
				if (updateParent)
				{
					outline.Parent = parent;
					parent.Children.Add(outline);
				}

				InitializeReportOutline(outline, outline.LinkTarget);
				if (outline.Children.Count > 0)
				{
					AddSubreportOutlines(outline, outline.Children, false);
				}
			}
		}

		private void BuildOutlines(BrickBase brick)
		{
			if (brick.Outline != null)
				PushOutline(brick.Outline, new C1LinkTarget(null, GetBrickBookmark(brick)));
			// A subreport's bricks are not walked, because its own builder already collected their
			// outlines. The builder is cleared afterwards, so a second visit would dereference
			// null.
			if (brick is SubreportBrick sb)
			{
				AddSubreportOutlines(CurrentOutline, sb.OutlinesBuilder.RootOutline.Children, true);
				sb.OutlinesBuilder = null;
			}
			else
			{
				if (brick.HasChildren)
				{
					foreach (BrickBase child in brick.Children)
					{
						BuildOutlines(child);
					}
				}
			}
			// Pops only when this brick pushed, keeping the Previous chain balanced.
			if (brick.Outline != null)
				PopOutline();
		}

		/// <summary>
		/// Searches root, then its children newest first, then its ancestors. The topmost outline
		/// is never compared and is returned when no name matches.
		/// </summary>
		protected ReportOutline FindParentOutlineFor(ReportOutline root, string parentName)
		{
			if (root.Info != null && root.Info.Name == parentName)
			{
				return root;
			}

			for (int i = root.Children.Count - 1; i >= 0; i--)
			{
				if (root.Children[i].Info.Name == parentName)
				{
					return root.Children[i];
				}
			}

			ReportOutline parent = root;
			while (parent.Parent != null)
			{
				if (parent.Info.Name == parentName)
				{
					return parent;
				}
				parent = parent.Parent;
			}
			return parent;
		}

		public void PushOutline(OutlineInfo outline, C1LinkTargetBase linkTarget)
		{
			ReportOutline parent;
			if (!string.IsNullOrEmpty(outline.ParentName))
			{
				parent = FindParentOutlineFor(CurrentOutline, outline.ParentName);
			}
			else
			{
				parent = CurrentOutline;
			}

			var newOutline = new ReportOutline();
			newOutline.Info = outline;
			newOutline.Parent = parent;
			parent.Children.Add(newOutline);

			InitializeReportOutline(newOutline, linkTarget);

			// The new outline becomes current even when attached under a named parent, so
			// PopOutline returns to the prior current one rather than to Parent.
			newOutline.Previous = CurrentOutline;
			CurrentOutline = newOutline;
		}

		public void PopOutline()
		{
			CurrentOutline = CurrentOutline.Previous;
		}

		/// <summary>
		/// Outlines pushed without a link target take this brick's bookmark. The walk goes from the
		/// current outline upward until one already has a target, and all share one target.
		/// </summary>
		public void AddBrickOutlines(BrickBase brick)
		{
			if (CurrentOutline != RootOutline)
			{
				C1LinkTargetBase linkTarget = null;
				ReportOutline outline = CurrentOutline;
				while (outline != null && outline.LinkTarget == null)
				{
					if (linkTarget == null)
					{
						linkTarget = new C1LinkTarget(null, GetBrickBookmark(brick));
					}
					outline.LinkTarget = linkTarget;
					if (outline.Node != null)
					{
						outline.Node.LinkTarget = linkTarget;
					}
					outline = outline.Parent;
				}
			}
			BuildOutlines(brick);
		}
	}

	internal class ReportOutlinesBuilder : OutlinesBuilder
	{
		public BraneLia Owner;

		protected override string GetBookmark()
		{
			return Owner.GetNextAutoBookmarkId();
		}

		/// <summary>
		/// A labelled outline gets its own node, under the parent's node or at the document's top
		/// level. An unlabelled one reuses its parent's node, so its children attach there.
		/// </summary>
		protected override void InitializeReportOutline(ReportOutline reportOutline, C1LinkTargetBase linkTarget)
		{
			OutlineNode node = null;
			if (reportOutline.Info.Label != null)
			{
				node = new OutlineNode();
				node.Caption = reportOutline.Info.Label;
				reportOutline.LinkTarget = linkTarget;
				node.LinkTarget = linkTarget;
			}

			if (node != null)
			{
				reportOutline.Node = node;
				if (reportOutline.Parent.Node == null)
				{
					Owner.RenderDocument.Outlines.Add(node);
				}
				else
				{
					reportOutline.Parent.Node.Children.Add(node);
				}
			}
			else
				reportOutline.Node = reportOutline.Parent.Node;
		}
	}

	internal class SubreportOutlinesBuilder : OutlinesBuilder
	{
		public BraneLia MasterReport;

		public SubreportOutlinesBuilder(BraneLia masterReport)
		{
			MasterReport = masterReport;
		}

		protected override string GetBookmark()
		{
			return MasterReport.GetNextAutoBookmarkId();
		}

		/// <summary>
		/// No nodes are created here. They are built when the master builder adopts these outlines.
		/// </summary>
		protected override void InitializeReportOutline(ReportOutline reportOutline, C1LinkTargetBase linkTarget)
		{
			reportOutline.LinkTarget = linkTarget;
		}
	}
}
