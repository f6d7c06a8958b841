/*
 * Models one toolbar button with text, a tooltip, an optional drop arrow, an optional context
 * menu, and an image list where the selected index picks the image shown. Draw records the
 * rectangle it is given, and later hit tests and HandleClick rely on it. HandleClick redraws the
 * button pressed, raises the click handlers, then opens the menu below the button or at a set
 * location.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase.Designer
{
    class ToolbarButton
    {
        const int BorderSize = 2;
        const int DropDownButtonWidth = 12;

        string text = "";
        Rectangle m_rect = Rectangle.Empty;
        Size m_imageSize = Size.Empty;
        Size m_customImageSize = Size.Empty;
        bool hasDropDown = false;
        ContextMenu contextMenu = null;
        Image[] images = null;
        int selIndex = 0;
        bool m_visible = true;

        public bool IsVisible()
        {
            return m_visible;
        }

        public void SetVisible(bool value)
        {
            m_visible = value;
        }

        public Image[] GetImages()
        {
            return images;
        }

        public void SetImages(Image[] value)
        {
            if (images != value)
            {
                images = value;
            }
        }

        public Size GetCustomImageSize()
        {
            return m_customImageSize;
        }

        public void SetCustomImageSize(Size value)
        {
            m_customImageSize = value;
        }

        /// <summary>
        /// Returns null when there are no images or the selected index is out of range, since
        /// SetImageIndex accepts any value.
        /// </summary>
        Image Image
        {
            get
            {
                if (images != null && selIndex >= 0 && selIndex < images.Length)
                    return images[selIndex];

                return null;
            }
        }

        public int GetImageIndex()
        {
            return selIndex;
        }

        public void SetImageIndex(int value)
        {
            selIndex = value;
        }

        internal Size GetImageSize()
        {
            return m_imageSize;
        }

        /// <summary>
        /// A hidden button reports empty bounds, so strip hit tests skip it.
        /// </summary>
        internal Rectangle GetVisibleBounds()
        {
            if (m_visible)
                return m_rect;

            return Rectangle.Empty;
        }

        /// <summary>
        /// When empty, the menu opens at the bottom-left of the last drawn rectangle instead.
        /// </summary>
        Point m_location = Point.Empty;
        internal Point GetMenuLocation()
        {
            return m_location;
        }

        internal void SetMenuLocation(Point value)
        {
            m_location = value;
        }

        EventHandler m_click;

        public void AddClickHandler(EventHandler handler)
        {
            m_click += handler;
        }

        public void RemoveClickHandler(EventHandler handler)
        {
            m_click -= handler;
        }

        /// <summary>
        /// The steps run in a fixed order: pressed redraw, then click handlers, then the menu. With
        /// a non-Control sender the handlers still run, but the redraw and the menu are skipped.
        /// </summary>
        internal void HandleClick(object sender, EventArgs e)
        {
            Control ctl = sender as Control;
            if (ctl != null)
            {
                Graphics g = ctl.CreateGraphics();
                Draw(g, Control.DefaultFont, m_rect, ButtonState.Flat | ButtonState.Pushed);
                g.Dispose();
            }

            if (m_click != null)
                m_click(this, e);

            if (contextMenu != null && ctl != null)
            {
                ImageContextMenu dlg = contextMenu as ImageContextMenu;
                // The point is in the control's client coordinates. An ImageContextMenu is opened
                // through ShowAt so that it records this point.
                Point ptDropDown = (m_location.IsEmpty ? new Point(m_rect.Left, m_rect.Bottom) : m_location);
                if (dlg != null)
                    dlg.ShowAt(ctl, ptDropDown);
                else contextMenu.Show(ctl, ptDropDown);
            }
        }

        string tooltip = "";
        public ToolbarButton(string text)
        {
            this.text = text;
        }

        public ToolbarButton(string text, bool dropDown)
        {
            this.text = text;
            hasDropDown = dropDown;
        }

        public ToolbarButton(Image[] imgs, bool dropDown)
        {
            images = imgs;
            hasDropDown = dropDown;
        }

        public string GetText()
        {
            return text;
        }

        public void SetText(string value)
        {
            text = value;
        }

        public string GetTipText()
        {
            return tooltip;
        }

        public void SetTipText(string value)
        {
            tooltip = value;
        }

        public bool HasDropArrow()
        {
            return hasDropDown;
        }

        public void SetHasDropArrow(bool value)
        {
            hasDropDown = value;
        }

        public ContextMenu GetMenu()
        {
            return contextMenu;
        }

        public void SetMenu(ContextMenu value)
        {
            contextMenu = value;
        }

        /// <summary>
        /// The rectangle is stored before the size check, so a degenerate rectangle still replaces
        /// the hit area and then matches no point.
        /// </summary>
        internal void Draw(Graphics g, Font font, Rectangle rect, ButtonState state)
        {
            m_rect = rect;

            if (rect.Width <= 0 || rect.Height <= 0)
                return;

            ControlPaint.DrawButton(g, rect, state);

            Rectangle rcText = rect;
            if (Image != null)
            {
                Size size = (m_customImageSize.IsEmpty) ? Image.Size : m_customImageSize;
                int dy = 0;
                // Centers the image vertically only when the height exceeds the image plus both
                // borders. For example, height 24 and image height 16 give 24 > 20, so dy = (24 -
                // 16) / 2 - 2 = 2 and the image top is at rect.Y + 4.
                if (rect.Height > size.Height + BorderSize * 2)
                {
                    dy = (rect.Height - size.Height) / 2 - BorderSize;
                }
                g.DrawImage(Image, rect.X + BorderSize, rect.Y + BorderSize + dy, size.Width, size.Height);

                // The text area starts after the image and its two borders.
                rcText.X += size.Width + BorderSize * 2;
                rcText.Width -= size.Width + BorderSize * 2;
            }

            if (hasDropDown)
            {
                // The drop arrow takes the rightmost 12 px of the button, and the text area
                // shrinks by the same amount.
                rcText.Width -= DropDownButtonWidth;

                ControlPaint.DrawComboButton(g, (int)(rect.Right - DropDownButtonWidth), rect.Y, DropDownButtonWidth, rect.Height, state);
            }

            if (text.Length > 0)
            {
                // The text "<" or ">" is drawn only when there is no image.
                if ((text != "<" && text != ">") || Image == null)
                {
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    g.DrawString(text, font, SystemBrushes.ControlText, rcText, format);
                    format.Dispose();
                }
            }
        }
    }
}
