/*
 * Glyph for a C1OutPage title whose only hit rectangle is the page's TitleRect mapped to adorner
 * coordinates. Its origin sits below the title, a left mouse-up goes to the host as a
 * C1OutBarDesigner, and its popup floatie has one button that opens an OutPagePropsForm for the
 * page.
 */
namespace C1.Win.CalviNix.Design
{
    using C1.Util.Design.Floaties;
    using System.Drawing;
    using System.Windows.Forms;

    internal class OutPageGlyph : ToolGlyph
    {
        private C1OutPage _outpage;

        public OutPageGlyph(DesignHost host, GlyphContext context, C1OutPage outpage)
            : base(host, context)
        {
            _outpage = outpage;
        }

        /// <summary>
        /// Built from Bounds, so each UpdateRects call picks up title moves.
        /// </summary>
        protected override Rectangle[] ComputeRects()
        {
            return new Rectangle[] { Bounds };
        }

        public override Rectangle Bounds
        {
            get
            {
                return ControlToAdorner(_outpage.TitleRect);
            }
        }

        /// <summary>
        /// Moves the origin below the title; for example, a 20-pixel-high title shifts it down by
        /// 20.
        /// </summary>
        protected override Point GetOrigin()
        {
            Point point = base.GetOrigin();
            point.Offset(0, _outpage.TitleRect.Height);
            return point;
        }

        /// <summary>
        /// The host must be a C1OutBarDesigner, or the cast throws on a left release.
        /// </summary>
        public override bool OnMouseUp(MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                ((C1OutBarDesigner)GetHost()).OnBarMouseUpLeft(_outpage);
            }
            return base.OnMouseUp(button);
        }

        protected override PopupFloatie CreatePopup()
        {
            PopupFloatie floatie = new PopupFloatie(this);
            ToolStripButton editBtn = new ToolStripButton(CommandImages.OutPage);
            editBtn.Click += new System.EventHandler(this.OnEditBtn_Click);
            editBtn.ToolTipText = CommandStrings.Design.EditOutPagePropsTip;
            floatie.Items.Add(editBtn);
            return floatie;
        }

        private void OnEditBtn_Click(object sender, System.EventArgs e)
        {
            GetContext().ShowForm(this, Floatie, sender as ToolStripItem, new OutPagePropsForm(_outpage));
        }
    }
}
