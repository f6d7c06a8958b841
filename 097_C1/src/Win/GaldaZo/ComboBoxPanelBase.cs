/*
 * Stacks combo box items vertically inside a panel and sizes the panel to fit them. Measure has to
 * run first. It lays out every child, gives each one the shared ItemWidth or takes the widest
 * child's width, applies MinItemHeight, and sets the flag that LayoutChildren checks.
 * LayoutChildren then places the visible children from top to bottom, aligned left or, in
 * right-to-left mode, to the right edge. HeightToContent then fits the panel's height to the
 * lowest visible child. Clear empties the children and resets the flag, so layout is skipped until
 * Measure runs again.
 */
using System;
using C1.Framework;
using System.Drawing;

namespace C1.Win.GaldaZo
{
	internal class ComboBoxPanelBase : StackPanel
	{
		public ComboBoxPanelBase(Style style)
			: base(style, false)
		{
			this.IsMeasureValid = false;
        }

		public ComboBoxPanelBase()
			: this(null)
		{
            this.IsMeasureValid = false;
		}

		#region Properties

        public int           ItemWidth       { get; set; }
        public int           MinItemHeight   { get; set; }
        public ComboItemMode ItemMode        { get; set; }

		#endregion

        protected override void LayoutChildren(Graphics g)
		{
			// Until Measure has run, the children have no settled sizes, so no child is
			// positioned.
			if (!this.IsMeasureValid) return;

			Rectangle contentBounds = this.ContentBounds;
			if (contentBounds.Height <= 0 ||
				contentBounds.Width <= 0)
				return;

			var point = contentBounds.Location;
			var size = contentBounds.Size;
			ElementList children = this.Children;
			int childrenCount = children.Count;
			if (childrenCount == 0)
			{
				SizeToContent(g, false, size);
				return;
			}
			int spacing = this.RenderStyle.ChildSpacing.Height;
			if (this.RightToLeft == false)
			{
				for (int i = 0; i < childrenCount; i++)
				{
					Element element = children[i];
					if (!element.Visible) continue;

					if (element.IsDirty)
						element.Layout(g);
					element.Location = point;
					// Each following child starts below the previous one plus the style's vertical
					// child spacing.
					point.Y += element.Height +
					  spacing;
				}
			}
			else
			{
				// Each child's right edge sits on the content's right edge: with content at X 10,
				// width 100 and a child 40 wide, x is 70.
				point.X += contentBounds.Width;
				int minX = point.X;
				for (int i = 0; i < childrenCount; i++)
				{
					Element element = children[i];
					if (!element.Visible) continue;

					if (element.IsDirty)
						element.Layout(g);
					int x = point.X -
							element.Width;
					element.Location = new Point(x, point.Y);
					if (x < minX) minX = x;
					point.Y += element.Height +
					  spacing;
				}
			}
			HeightToContent(g, false, size);
		}

        protected void HeightToContent(Graphics g, bool updateChildren, Size size)
		{
            // The passed content width is kept, and only the height follows the visible items.
            Size contentSize = new Size(size.Width, 0);
			if (this.Children != null)
			{
				bool hasVisibleElement = false;
				foreach (Element e in this.Children)
				{
					if (e.Visible)
					{
						Rectangle r = e.Bounds;
						contentSize.Height = Math.Max(contentSize.Height, r.Bottom);
						hasVisibleElement = true;
					}
				}
				if (hasVisibleElement)
				{
					Rectangle contentBounds = this.ContentBounds;
					contentSize.Height -= contentBounds.Y;
				}
                if (contentSize.Height != this.ContentBounds.Height)
                    this.Height = -1;
			}
            contentSize = this.RenderStyle.Inflate(contentSize);
			this.SetSizeToContent(contentSize.Width, contentSize.Height, updateChildren);
		}
        private bool IsMeasureValid { get; set; }

        /// <summary>
        /// Setting Width to -1 and clearing the flag make sizing start over, and a missing Style is
        /// replaced because Measure calls Style.Inflate.
        /// </summary>
        internal void Clear()
        {
            this.Children.Clear();
            this.IsMeasureValid = false;
            this.Width = -1;
            if (this.Style == null)
                this.Style = new Style();
        }

        internal Size Measure(Graphics g)
        {
            var contentBounds = ContentBounds;
            Point point = contentBounds.Location;
            var resSize = Size.Empty;
            var children = this.Children;
            var count = children.Count;
            if (count == 0)
            {
                // With no items, the panel still reports the configured item width and minimum
                // height, inflated by the style.
                return this.Style.Inflate(new Size(ItemWidth,MinItemHeight));
            }
            var spacing = this.RenderStyle.ChildSpacing.Height;
            // A positive ItemWidth forces every item to that width before layout. Otherwise each
            // item keeps its natural width and the widest item sets the result.
            if (ItemWidth > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var el = children[i];
                    el.Width = ItemWidth;
                    el.Layout(g);
                    CheckMinHeight(el);
                    point.Y += el.Height + spacing;
                }
                resSize.Width = ItemWidth;
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    var el = children[i];
                    el.Layout(g);
                    el.Width = el.Width;
                    CheckMinHeight(el);
                    point.Y += el.Height + spacing;
                    if (el.Width > resSize.Width)
                        resSize.Width = el.Width;
                }
            }
            // The loop adds spacing after every item, so one spacing is removed at the end: two
            // 20-high items with spacing 4 from top 0 leave point.Y at 48, giving a height of 44.
            resSize.Height = point.Y - spacing - contentBounds.Y;
            IsMeasureValid = true;
            return this.Style.Inflate(resSize);
        }

        private void CheckMinHeight(Element item)
        {
            // The minimum height applies only outside Html mode and only to items without an
            // image. In that mode the cast requires every child to be a ComboHtmlItem.
            if (item.Height < MinItemHeight && ItemMode != ComboItemMode.Html && ((ComboHtmlItem)item).Image == null)
                item.Height = MinItemHeight;
        }
	}
}
