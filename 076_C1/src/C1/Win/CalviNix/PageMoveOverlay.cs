/*
 * Temporary control that draws the animation while a page moves between two indexes. The
 * constructor removes the moving page from the bar and hosts it itself, at its top when moving
 * down or its bottom when moving up. It covers the span of pages from firstPage to lastPage plus
 * one caption and sits in the bar's parent. OnPaint redraws each visible page in that span,
 * stacked from startClipHeight, and then draws one scroll button chosen by direction.
 */
namespace C1.Win.CalviNix {
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	internal class PageMoveOverlay: System.Windows.Forms.Control {

		private C1OutBar bar = null;
		private C1OutPage movingPage = null;
		private int firstPage = 0;		// 要动画的起始页
		private int lastPage = 0;		// 要动画的最後一页
		private int startClipHeight = 0;		// 起始时clip区域的高度
		private bool movingDown = false;	// true: 下移动画   false: 上移动画
		private Rectangle scrollButtonRect;

		public PageMoveOverlay(C1OutBar owner, int oldIndex, int newIndex) {
			bar = owner;
			// 转移动画界面到顶层
			movingPage = bar.Pages[oldIndex];
			// Layout is suspended on both bar and parent so the removal and reparenting cause no
			// layout pass until both ResumeLayout(false) calls at the end.
			bar.SuspendLayout();
			bar.Parent.SuspendLayout();
			bar.Controls.Remove(movingPage);
			// 
			int top = 0, height=0; 
			startClipHeight = 0;
			if ( newIndex > oldIndex ) {	// 下移
				movingDown = true;
				firstPage = bar.T7(oldIndex+1);	// 本页的子页不用动画
				lastPage = newIndex;
				top = bar.Pages[oldIndex].fxs.Top;
				// Span height runs from the top of firstPage to the bottom of the destination
				// page.
				height = bar.Pages[newIndex].fxr.Bottom - bar.Pages[firstPage].fxr.Top;
				startClipHeight = movingPage.fxs.Bottom-movingPage.fxs.Top;
			}
			else {	// 上移
				firstPage = bar.T7(newIndex+1);	// 本页的子页不用动画
				lastPage = oldIndex;
				top = bar.Pages[firstPage].fxr.Top;
				height = bar.Pages[oldIndex].fxr.Bottom - bar.Pages[firstPage].fxr.Top;
				startClipHeight = 0;
			}
			if ( movingDown ) {	// 下移
				scrollButtonRect = bar.fxn;
				scrollButtonRect.Y = startClipHeight;	// 起始区域应该是向下移动的区域
			}
			else {	// 上移
				scrollButtonRect = bar.fxm;
				scrollButtonRect.Y = height-bar.Pages[lastPage].fxv;
			}

			// The extra fxs height makes room for the moving page's own caption.
			Bounds = new Rectangle(bar.Left, bar.Top+top, bar.Width, height+movingPage.fxs.Height);	//	加上一个标题

			BackColor = bar.BackColor;

			Controls.Add(movingPage);
			movingPage.Top = (newIndex > oldIndex ) ? 0 : height;	// 下移则在顶端,上移则在下面
			Parent = bar.Parent;
			Visible = true;
			bar.Parent.ResumeLayout(false);
			bar.ResumeLayout(false);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);

			int top = startClipHeight;
			for(int i=firstPage; i<=lastPage; i++) {
				C1OutPage p = bar.Pages[i];
				if ( p.PageVisible ) {	// 不可见的不参与动画
					Rectangle rc = p.fxr;
					rc.Y = top;
					if ( rc.Y == scrollButtonRect.Y ) {	// 命中区域，避免CheckBox的切边现象
						// Leaves a square of side rc.Height free on the right; with Width 200 and
						// rc.Height 20 the caption is drawn 180 wide.
						rc.Width = Width-rc.Height;
					}
					else {
						rc.Width = Width;
					}
					// Advances by fxv rather than the rectangle height, so each page is placed by
					// that value.
					top += p.fxv;
					bar.SW(p, e.Graphics, rc);
				}
			}
			if ( !bar.ShowScrollButtons ) 
				return;
			if ( movingDown ) {	// 下移
				bar.SY(e, scrollButtonRect, false, false);
			}
			else {
				bar.SX(e, scrollButtonRect, false, false);
			}
		}
	}
}
