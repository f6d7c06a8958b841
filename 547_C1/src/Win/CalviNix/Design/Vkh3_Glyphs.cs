/*
 * Defines design-time glyphs for the links and pages of a C1TopicBar, each with a single area
 * mapped into adorner-window coordinates. Bounds and floatie position are both shifted by the
 * bar's AutoScrollPosition and come back empty when the item lies outside the client rectangle, so
 * scrolled-away items show no glyph or popup. Each glyph builds a popup floatie whose buttons
 * either open a properties form as a drop-down or select the item on the bar and call a verb on
 * the C1TopicBarDesigner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design.ComponentModel.Design;
using C1.Util.Design.Floaties;
using C1.Util.Design.Glyphs;
using Size = System.Drawing.Size;
using C1.Utility;

namespace C1.Win.CalviNix.Design
{
    internal class TopicLinkGlyph : CustomizableAreaGlyph
	{
		private C1TopicBar _topicBar;
		private C1TopicLink _link;
		public TopicLinkGlyph(IFloatieService floatieService, GlyphManager manager, C1TopicLink link)
			: base(floatieService, manager)
		{
			// _topicBar is null if the service's control is not a C1TopicBar; only the appearance
			// form gets this field, while other members go through _link.TopicBar.
			_topicBar = floatieService.Control as C1TopicBar;
			_link = link;
		}

		public C1TopicLink TopicLink
		{
            get
            {
                return _link;

            }
		}

		protected override Rectangle[] GetAreas()
		{
			// The one area equals Bounds, so an empty Bounds gives one empty area.
			return new Rectangle[] { Bounds };
		}

		public override Rectangle Bounds
		{			
			get
			{
				Rectangle rect = _link.Bounds;
                // Links of a collapsed or hidden page get no glyph, checked before any scroll
                // adjustment.
                if (_link.TopicPage.Collapsed || !_link.TopicPage.IsPageVisible)
                {
                    return Rectangle.Empty;
                }
				
				// AutoScrollPosition.Y is zero or negative, so adding it moves the rectangle up by
				// the scrolled distance; e.g. a link at Y=300 with scroll -120 lands at 180.
				rect.Y += _link.TopicBar.AutoScrollPosition.Y;
				// for right to left bars with vertical scrollbar, we need to shift the glyph as well.
				if (_link.TopicBar.RightToLeft == RightToLeft.Yes && _link.TopicBar.VerticalScroll.Visible)
				{
					rect.Offset(SystemInformation.VerticalScrollBarWidth, 0);
				}

				if (!_link.TopicBar.ClientRectangle.IntersectsWith(rect))
				{
                    return Rectangle.Empty;
				}
                return ControlToAdornerWindow(rect);
			}
		}
		protected override Point FloatiePosition
		{
			get
			{
				// Unlike Bounds, this applies no collapse check and no right-to-left offset.
				var linkRect = _link.Bounds;
				linkRect.Y += _link.TopicBar.AutoScrollPosition.Y;
                if (!_link.TopicBar.ClientRectangle.IntersectsWith(linkRect))
                {
                    return Point.Empty;
                }
				
				// The floatie opens just below the link: its top plus its height, converted to
				// screen coordinates.
				linkRect.Y += linkRect.Height;
				return _link.TopicBar.PointToScreen(linkRect.Location);
			}
		}

		protected override PopupFloatie MakeFloatie()
		{
			var floatie = new PopupFloatie(this);
			var editPropBtn = new ToolStripButton(ImageStore.AppearanceProp);
			editPropBtn.Click += new EventHandler(btnSelectedAppearance_Click);
			editPropBtn.ToolTipText = Localization.DesignStrings.EditTopicLinkAppearanceTip;
			floatie.Items.Add(editPropBtn);

			var removeBtn = new ToolStripButton();
			removeBtn.Image = ImageStore.Delete;
			removeBtn.Click += new EventHandler(OnDeleteLinkItemClick);
			removeBtn.ToolTipText = Localization.DesignStrings.DeleteTopicLinkTip;
			floatie.Items.Add(removeBtn);

			return floatie;
		}
        
		private void OnDeleteLinkItemClick(object sender, EventArgs e)
		{
			// The link is made the bar's selection and the floatie is hidden before the designer's
			// remove-link verb runs.
			_link.TopicBar.Selected = _link;
			Floatie.Hide();
			((C1TopicBarDesigner)Designer).OnVerbRemoveLink(this, EventArgs.Empty);			
		}

		private void btnSelectedAppearance_Click(Object sender, EventArgs e)
		{
			// The properties form opens as a drop-down tied to the clicked toolstrip item of this
			// floatie.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new TopicLinkPropsForm(_topicBar, _link));
        }
	}
    internal class TopicPageGlyph : CustomizableAreaGlyph
    {
        private C1TopicPage _page;
        public TopicPageGlyph(IFloatieService floatieService, GlyphManager manager, C1TopicPage page)
            : base(floatieService, manager)
        {
            _page = page;
        }

        internal C1TopicBar TopicBar
        {
            get { return _page.TopicBar; }
        }

        protected override Rectangle[] GetAreas()
        {
            return new Rectangle[] { Bounds };
        }

        public C1TopicPage TopicPage
        {
            get
            {
                return _page;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Rectangle rect = _page.Bounds;
                // Unlike links, pages have no collapse or visibility check; only the scroll shift
                // and right-to-left offset apply.
                rect.Y += _page.TopicBar.AutoScrollPosition.Y;
                // for right to left bars with vertical scrollbar, we need to shift the glyph as well.
                if (_page.TopicBar.RightToLeft == RightToLeft.Yes && _page.TopicBar.VerticalScroll.Visible)
                {
                    rect.Offset(SystemInformation.VerticalScrollBarWidth, 0);
                }

                if (!_page.TopicBar.ClientRectangle.IntersectsWith(rect))
                {
                    return Rectangle.Empty;
                }
                return ControlToAdornerWindow(rect);
            }
        }
        protected override Point FloatiePosition
        {
            get
            {
                var pageRect = _page.Bounds;
                pageRect.Y += _page.TopicBar.AutoScrollPosition.Y;
                if (!_page.TopicBar.ClientRectangle.IntersectsWith(pageRect))
                {
                    return Point.Empty;
                }

                // put the opener in center
                pageRect.Y += _page.CaptionBounds.Height / 2;
                // X moves right by the caption width less 72, Y down by half the caption height;
                // e.g. a caption 200 wide and 24 high puts the floatie at X+128, Y+12.
                pageRect.X += (_page.CaptionBounds.Width - 72);
                return _page.TopicBar.PointToScreen(pageRect.Location);
            }
        }
        public override bool OnMouseMove(MouseButtons button, Point mouseLoc)
        {
            // Mouse moves are converted to bar coordinates and passed to CheckMouseMove; the
            // method returns false in every case.
            Point pt = AdornerWindowToControl(mouseLoc);
            _page.TopicBar.CheckMouseMove(pt.X, pt.Y);
            return false;
        }
        
        protected override PopupFloatie MakeFloatie()
        {
            var floatie = new PopupFloatie(this);
            var addLinkBtn = new ToolStripButton();
            addLinkBtn.Image = ImageStore.NewLink;
            addLinkBtn.Click += new EventHandler(OnAppendLinkItemClick);
            addLinkBtn.ToolTipText = Localization.DesignStrings.AddTopicLink;
            floatie.Items.Add(addLinkBtn);

            var editPropBtn = new ToolStripButton(ImageStore.AppearanceProp);
            editPropBtn.Click += new EventHandler(btnSelectedAppearance_Click);
            editPropBtn.ToolTipText = Localization.DesignStrings.EditTopicPageAppearanceTip;
            floatie.Items.Add(editPropBtn);

            var removeBtn = new ToolStripButton();
            removeBtn.Image = ImageStore.Delete;
            removeBtn.Click += new EventHandler(OnDeletePageItemClick);
            removeBtn.ToolTipText = Localization.DesignStrings.DeleteTopicPageTip;
            floatie.Items.Add(removeBtn);

            return floatie;
        }

        private void OnAppendLinkItemClick(object sender, EventArgs e)
        {
            // The page becomes the selection before the add-link verb runs; unlike delete, the
            // floatie is not hidden here.
            _page.TopicBar.Selected = _page;
            ((C1TopicBarDesigner)Designer).OnVerbAddLink(this, EventArgs.Empty);
        }

        private void OnDeletePageItemClick(object sender, EventArgs e)
        {
            // The floatie is hidden first, then the page is selected and the remove-page verb is
            // called.
            Floatie.Hide();
            _page.TopicBar.Selected = _page;
            ((C1TopicBarDesigner)Designer).OnVerbRemovePage(this, EventArgs.Empty);
        }

        private void btnSelectedAppearance_Click(Object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new TopicPagePropsForm(_page.TopicBar, _page));
        }
    }
}
