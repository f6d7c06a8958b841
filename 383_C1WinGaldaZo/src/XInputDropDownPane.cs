/*
 * Lays out a drop-down's items in a column between an up arrow and a down arrow, and scrolls the
 * column when it is taller than the host control's maximum height. Layout measures the children,
 * decides whether the arrows are needed, sizes the scroll panel to fit, and then measures again.
 * Each arrow click moves the scroll position by one item height. ScrollIntoView shifts the scroll
 * position just enough to show a given element. Theming and disposal walk the item column and cast
 * every child to XInputElement, so only such elements may be added there.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZo
{
    internal abstract class XInputDropDownPane : BasePanel
    {
        #region Constructor
        private IDropDownController _ownerDropDown;
        internal XInputDropDownPane(IDropDownController ownerDropDown)
        {
            _ownerDropDown = ownerDropDown;

            AutoWidth = true;

            _arrowDown = new DownArrowElement();
            _arrowDown.Click += new EventHandler(_arrowDown_Click);

            _arrowUp = new UpArrowElement();
            _arrowUp.Click += new EventHandler(_arrowUp_Click);

            _items = new ColumnPanel();
            _items.Style = new Style();
            _items.Style.HorizontalAlignment = Alignment.Spread;

            _scrollPanel = new ScrollablePanel();
            _scrollPanel.AutoHeight = true;
            _scrollPanel.ContentElement = _items;

            Children.Add(_arrowUp);
            Children.Add(_scrollPanel);
            Children.Add(_arrowDown);
        }

        internal void SetOwnerDropDown(IDropDownController ownerDropDown)
        {
            _ownerDropDown = ownerDropDown;
        }

        /// <summary>
        /// Disposes every item, then detaches the arrow click handlers.
        /// </summary>
        internal virtual void Dispose()
        {
            ElementList items = GetElements();
            for (int i = 0; i < items.Count; i++)
                ((XInputElement)items[i]).Dispose();

            if (_arrowUp != null)
                _arrowUp.Click -= new EventHandler(_arrowUp_Click);

            if (_arrowDown != null)
                _arrowDown.Click -= new EventHandler(_arrowDown_Click);
        }

        internal IDropDownController OwnerDropDown
        {
            get { return _ownerDropDown; }
        }

        internal virtual ElementList GetElements()
        {
            return _items.Children;
        }
        #endregion

        #region Theme

        internal virtual void ApplyTheme(InputTheme theme)
        {
            Style.Padding = new Thickness(theme.PopupPadding.Left, theme.PopupPadding.Top,
                theme.PopupPadding.Right, theme.PopupPadding.Bottom);

            ElementList items = GetElements();
            for (int i = 0; i < items.Count; i++)
                ((XInputElement)items[i]).ApplyTheme(theme);

            _arrowUp.ApplyTheme(theme);
            _arrowDown.ApplyTheme(theme);
        }
        #endregion

        /// <summary>
        /// The pane is enabled only while it is enabled itself and its owning drop-down, if there
        /// is one, is enabled as well.
        /// </summary>
        public override bool IsEnabled
        {
            get { return Enabled && (_ownerDropDown == null || _ownerDropDown.IsEnabled); }
        }

        #region Items & Scrolling
        private ColumnPanel _items;
        private ScrollablePanel _scrollPanel;

        internal class UpArrowElement : ArrowElement
        {
            public override void ApplyTheme(InputTheme theme)
            {
                Style = theme[MenuStyles.ArrowUp];
                base.ApplyTheme(theme);
            }
        }

        internal class DownArrowElement : ArrowElement
        {
            public override void ApplyTheme(InputTheme theme)
            {
                Style = theme[MenuStyles.ArrowDown];
                base.ApplyTheme(theme);
            }
        }

        internal abstract class ArrowElement : ButtonElement
        {
            public ArrowElement()
            {
                Style = new Style();
                Style.HorizontalAlignment = Alignment.Center;
                Style.VerticalAlignment = Alignment.Center;

                Visible = false;
            }

            public virtual void ApplyTheme(InputTheme theme)
            {
                // Arrow height is the back image height (0 without an image) plus the vertical
                // padding and margins.
                Height = (Style.BackImage != null ? Style.BackImage.Height : 0)
                    + Style.Padding.Height + Style.Margins.Height;
            }
        }

        private ArrowElement _arrowUp;
        private ArrowElement _arrowDown;

        /// <summary>
        /// The host control's maximum height; 0 means no limit, in which case Layout never scrolls.
        /// </summary>
        public int MaxHeight
        {
            get { return HostControl.MaximumSize.Height; }
        }

        /// <summary>
        /// Stacks the children top to bottom from the content origin; hidden arrows take no space.
        /// </summary>
        protected override void LayoutChildren(System.Drawing.Graphics g)
        {
            Rectangle contentBounds = ContentBounds;
            Point pos = contentBounds.Location;

            if (_arrowUp.Visible)
            {
                _arrowUp.Location = pos;
                pos.Y += _arrowUp.Height;
            }

            _scrollPanel.Location = pos;
            pos.Y += _scrollPanel.Height;

            if (_arrowDown.Visible)
                _arrowDown.Location = pos;
        }

        protected override void AlignChildren(Graphics g)
        {
            if (!HasChildren)
                return;

            Rectangle contentBounds = ContentBounds;
            for (int i = 0; i < Children.Count; i++)
                AlignHorizontally(contentBounds, Alignment.Center, i, 1);
        }

        public void ScrollIntoView(Element e)
        {
            if (e != null)
            {
                Rectangle r = e.GetBounds(this);
                ScrollIntoView(r);
            }
        }

        /// <summary>
        /// The visible area starts below the up arrow and ends above the down arrow, shifted by the
        /// content's scroll origin. The offset first moves the rectangle up if it runs past the
        /// bottom, then down if its top is hidden, so the top wins when the rectangle is taller
        /// than the area. Example: an area bottom of 200 and a rectangle bottom of 230 give an
        /// offset of -30, which added to a scroll position of -10 becomes -40.
        /// </summary>
        private void ScrollIntoView(Rectangle r)
        {
            Element items = _scrollPanel.ContentElement;
            Point pos = items != null ? items.GetScrollOrigin() : Point.Empty;
            pos.Y += _arrowUp.Height;

            Rectangle bounds = ContentBounds;
            if (pos != Point.Empty)
                bounds = new Rectangle(pos.X, pos.Y, bounds.Width - pos.X, bounds.Height - pos.Y - _arrowDown.Height);


            Point offset = Point.Empty;

            if (r.Bottom > bounds.Bottom)
                offset.Y = bounds.Bottom - r.Bottom;

            if (r.Top + offset.Y < bounds.Top)
                offset.Y = bounds.Top - r.Top;

            if (!RightToLeft)
            {
                if (r.Right > bounds.Right)
                    offset.X = bounds.Right - r.Right;

                if (r.Left + offset.X < bounds.Left)
                    offset.X = bounds.Left - r.Left;
            }
            else
            {
                // In right-to-left mode the horizontal offset is computed with the opposite sign.
                if (r.Left < bounds.Left)
                    offset.X = r.Left - bounds.Left;
                if ((r.Right - offset.X) > bounds.Right)
                    offset.X = r.Right - bounds.Right;
            }

            if (offset != Point.Empty)
            {
                offset.Offset(_scrollPanel.ScrollPosition);
                _scrollPanel.ScrollPosition = offset;
            }
        }
        #endregion

        #region Layout

        /// <summary>
        /// Children are laid out twice: once to measure the item column, and again after arrow
        /// visibility and the scroll panel height are set. Example: MaxHeight 300, arrows 10 high
        /// each and a child spacing of 2 give a scroll panel height of 300 - 10 - 10 - 4 = 276.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                foreach (Element element in Children)
                {
                    if (element.Visible)
                        element.Layout(g);
                }

                if (_items.Height > MaxHeight && MaxHeight > 0)
                {
                    _scrollPanel.Height = MaxHeight - _arrowDown.Height - _arrowUp.Height - Style.ChildSpacing.Height * 2;

                    _arrowUp.Visible = true;
                    _arrowDown.Visible = true;

                    // The scroll position runs from 0 down to the scroll panel height minus the
                    // item height. With items 500 high in a 276 panel it spans 0 to -224: the up
                    // arrow is enabled below 0, and the down arrow above -224.
                    _arrowUp.Enabled = _scrollPanel.ScrollPosition.Y < 0;
                    _arrowDown.Enabled = _scrollPanel.ScrollPosition.Y > _scrollPanel.Height - _items.Height;

                    _arrowUp.Width = _scrollPanel.Width;
                    _arrowDown.Width = _scrollPanel.Width;
                }
                else
                {
                    // The content fits, so the panel sizes to the items and both arrows are
                    // hidden.
                    _scrollPanel.AutoHeight = true;
                    _arrowDown.Visible = false;
                    _arrowUp.Visible = false;
                }

                foreach (Element element in Children)
                {
                    if (element.Visible)
                        element.Layout(g);
                }

                base.Layout(g);
            }
        }
        #endregion

        #region	 Scrolling

        /// <summary>
        /// Each click moves by the first item's height, whichever item sits at the edge. Up raises
        /// the position toward 0, and down lowers it.
        /// </summary>
        private void _arrowUp_Click(object sender, EventArgs e)
        {
            if (_items.HasChildren)
                _scrollPanel.ScrollPosition = new Point(0, _scrollPanel.ScrollPosition.Y + _items.Children[0].Height);
        }

        private void _arrowDown_Click(object sender, EventArgs e)
        {
            if (_items.HasChildren)
                _scrollPanel.ScrollPosition = new Point(0, _scrollPanel.ScrollPosition.Y - _items.Children[0].Height);
        }

        #endregion
    }
}
