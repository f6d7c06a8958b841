/*
 * Floatie glyph tied to one topic link of a topic bar. Its hot spot is the link's scrolled bounds,
 * and it is empty while the link's page is collapsed, hidden or scrolled out of view. Its popup
 * anchors just below the link. The popup has two buttons: edit passes a TopicLinkPropsForm to the
 * glyph context, and delete selects the link and calls the designer's remove-link verb.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design.Floaties;

namespace C1.Win.CalviNix.Design
{
	internal class TopicLinkFloatie : ToolGlyph
	{
		private C1TopicBar topicBar;

		private C1TopicLink topicLink;

		public TopicLinkFloatie(DesignHost host, GlyphContext context, C1TopicLink link) : base(host, context)
		{
			// This field comes from the host's control and is used only for the edit form; the
			// other members reach the bar through topicLink.TopicBar.
			topicBar = host.Control as C1TopicBar;
			topicLink = link;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public C1TopicLink GetTopicLink()
		{
			return topicLink;
		}

		protected override System.Drawing.Rectangle[] ComputeRects()
		{
			return new System.Drawing.Rectangle[] {Bounds};
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				System.Drawing.Rectangle bounds = topicLink.Bounds;
				// Links on collapsed or hidden pages get an empty rectangle, so no hot spot is
				// shown.
				if (topicLink.TopicPage.Collapsed || topicLink.TopicPage.IsPageVisible == false) {
					return System.Drawing.Rectangle.Empty;
				}
				// AutoScrollPosition.Y is zero or negative, so a link at Y=300 in a bar scrolled
				// down by 120 is placed at 180.
				bounds.Y = bounds.Y + topicLink.TopicBar.AutoScrollPosition.Y;
				if (topicLink.TopicBar.RightToLeft == System.Windows.Forms.RightToLeft.Yes && topicLink.TopicBar.VerticalScroll.Visible) {
					// In right-to-left layout with a visible vertical scroll bar, the rectangle is
					// shifted right by the scroll bar width.
					bounds.Offset(System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, 0);
				}
				// A link scrolled fully outside the client area yields an empty rectangle.
				if (!topicLink.TopicBar.ClientRectangle.IntersectsWith(bounds)) {
					return System.Drawing.Rectangle.Empty;
				}

				return this.ControlToAdorner(bounds);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		protected override System.Drawing.Point GetScreenAnchor()
		{
			// Applies the same scroll adjustment as Bounds but skips the page-state and
			// right-to-left checks.
			System.Drawing.Rectangle bounds = topicLink.Bounds;
			bounds.Y = bounds.Y + topicLink.TopicBar.AutoScrollPosition.Y;
			if (!topicLink.TopicBar.ClientRectangle.IntersectsWith(bounds)) {
				return Point.Empty;
			}

			// Moves the anchor to the link's bottom-left corner, so the popup opens just under the
			// link.
			bounds.Y += bounds.Height;
			return topicLink.TopicBar.PointToScreen(bounds.Location);
		}

		protected override PopupFloatie CreatePopup()
		{
			PopupFloatie popup = new PopupFloatie(this);
			ToolStripButton editButton = new ToolStripButton(CommandImages.h);
			editButton.Click += this.OnEditClick;
			editButton.ToolTipText = CommandStrings.Design.EditTopicLinkAppearanceTip;
			popup.Items.Add(editButton);
			ToolStripButton deleteButton = new ToolStripButton();
			deleteButton.Image = CommandImages.o;
			deleteButton.Click += this.OnDeleteClick;
			deleteButton.ToolTipText = CommandStrings.Design.DeleteTopicLinkTip;
			popup.Items.Add(deleteButton);
			return popup;
		}

		private void OnDeleteClick(object sender, System.EventArgs e)
		{
			// The cast below assumes the host is a C1TopicBarDesigner.
			topicLink.TopicBar.Selected = topicLink;
			this.x().Hide();
			((C1TopicBarDesigner) this.GetHost()).OnVerbRemoveLink(this, System.EventArgs.Empty);
		}

		private void OnEditClick(object sender, System.EventArgs e)
		{
			this.GetContext().a(this, this.x(), sender as ToolStripItem, new TopicLinkPropsForm(topicBar, topicLink));
		}
	}
}
