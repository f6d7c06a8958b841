/*
 * Builds a context menu whose owner-drawn items show images in columns of four, with a BarBreak
 * item starting each new column. GetItemIndex maps a menu item back to its image by discounting
 * the break items before it, and MeasureItem and DrawItem use it for lookup. DrawItem records the
 * largest item bounds seen since the last popup, which GetPreferredSize uses to size the whole
 * grid. ShowAt remembers the drop-down point for GetMenuLocation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase.Designer
{
    class ImageContextMenu : ContextMenu
    {
        const int ItemCountPerColumn = 4;

        /// <summary>
        /// Converts a menu position into an image index. For six images the items are i0, i1, i2,
        /// i3, break, i4, i5, so i4 sits at position 5 with one break before it and maps to 4. An
        /// item not in the menu gives -1.
        /// </summary>
        public int GetItemIndex(MenuItem item)
        {
            int idx = MenuItems.IndexOf(item);

            for (int i = (int)idx, j = 0; j < i; j++)
            {
                if (MenuItems[j].BarBreak)
                    idx--;
            }

            return idx;
        }

        Image[] images = null;
        public Image[] GetImages()
        {
            return images;
        }

        /// <summary>
        /// The menu is rebuilt only when a different array reference is passed. Because images
        /// starts null, a constructor given null builds nothing.
        /// </summary>
        public void SetImages(Image[] value)
        {
            if (images != value)
            {
                images = value;

                AdaptMenuItems();
            }
        }

        Size m_imageSize = Size.Empty;
        public Size GetImageSize()
        {
            return m_imageSize;
        }

        public void SetImageSize(Size value)
        {
            m_imageSize = value;
        }

        /// <summary>
        /// Subscribes the current click and select handlers to every image item. Both constructors
        /// therefore assign them before calling SetImages.
        /// </summary>
        void AdaptMenuItems()
        {
            MenuItems.Clear();

            for (int i = 0; i < images.Length; i++)
            {
                MenuItem item = new MenuItem();
                item.OwnerDraw = true;
                item.MeasureItem += new MeasureItemEventHandler(this.MeasureItem);
                item.DrawItem += new DrawItemEventHandler(this.DrawItem);
                item.Click += click;
                item.Select += select;

                MenuItems.Add(item);

                // Adds a break after every fourth image except the last one. With eight images,
                // only one break is added, after index 3.
                if (i != images.Length - 1 && (i % ItemCountPerColumn) == ItemCountPerColumn - 1)
                {
                    item = new MenuItem();
                    item.OwnerDraw = true;
                    item.BarBreak = true;
                    MenuItems.Add(item);
                }
            }
        }

        public ImageContextMenu(Image[] imgs, EventHandler click)
        {
            this.click = click;
            SetImages(imgs);
        }

        public ImageContextMenu(Image[] imgs, EventHandler click, EventHandler select)
        {
            this.click = click;
            this.select = select;

            SetImages(imgs);
        }

        void MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (!item.BarBreak)
            {
                Image image = images[GetItemIndex(item)];

                // A non-empty custom size overrides each image's own size.
                Size size = m_imageSize.IsEmpty ? image.Size : m_imageSize;
                e.ItemHeight = size.Height;
                e.ItemWidth = size.Width;
            }
            else
            {
                e.ItemHeight = 0;
                e.ItemWidth = 0;
            }
        }

        Size m_itemsize = Size.Empty;
        /// <summary>
        /// Uses item sizes recorded by DrawItem, which are zero until the menu has drawn after a
        /// popup. For six images, the column count is 6 / 4 + 1 = 2, giving a width of (w + 3) * 2
        /// and a height of (h + 2) * 4 + 2.
        /// </summary>
        internal Size GetPreferredSize()
        {
            int row = images.Length / ItemCountPerColumn + 1;
            if(row < 2)
                row = 2;
            return new Size(((m_itemsize.Width) + 3) * row, (m_itemsize.Height + 2) * Math.Min(images.Length, ItemCountPerColumn) + 2);
        }

        Point m_point = Point.Empty;
        internal Point GetMenuLocation()
        {
            return m_point;
        }

        public void ShowAt(Control ctl, Point ptDropDown)
        {
            m_point = ptDropDown;

            Show(ctl, ptDropDown);
        }

        /// <summary>
        /// Resets the recorded size so each popup measures its items again.
        /// </summary>
        protected override void OnPopup(EventArgs e)
        {
            m_itemsize = Size.Empty;
            base.OnPopup(e);
        }

        void DrawItem(object sender, DrawItemEventArgs e)
        {
            // Grows the recorded size to the largest bounds seen, including those of break items.
            if (e.Bounds.Width > m_itemsize.Width)
                m_itemsize.Width = e.Bounds.Width;
            if (e.Bounds.Height > m_itemsize.Height)
                m_itemsize.Height = e.Bounds.Height;

            MenuItem item = sender as MenuItem;
            if (!item.BarBreak)
            {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                Rectangle rcBorder = e.Bounds;

                rcBorder.Inflate(-2, -2);

                Image image = images[GetItemIndex(item)];

                Size size = m_imageSize.IsEmpty ? image.Size : m_imageSize;
                // Centers the image horizontally and aligns it to the top of the item.
                int dx = (e.Bounds.Width - size.Width) / 2;
                e.Graphics.DrawImage(image, e.Bounds.X + dx, e.Bounds.Y, size.Width, size.Height);

                // The selected item gets a 2 px highlight border inset 2 px from its bounds.
                if ((e.State & DrawItemState.Selected) > 0)
                {
                    Pen pen = new Pen(SystemColors.Highlight, 2);
                    ChartPainter.DrawButton(e.Graphics, null, pen, rcBorder, 2);
                    pen.Dispose();
                }
            }
        }

        EventHandler click = null;
        EventHandler select = null;
    }
}
