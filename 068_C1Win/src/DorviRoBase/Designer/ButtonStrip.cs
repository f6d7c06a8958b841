/*
 * Lays out and paints a row or column of ToolbarButtons on a host control, starting 2 px inside
 * the strip's origin. Each button stores the rectangle it was last drawn in. ClickAt and
 * GetToolTipAt hit-test those stored rectangles, so they only find buttons after a Paint pass has
 * placed them. Paint handlers run at the start of each paint, before layout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase.Designer
{
    class ButtonStrip
    {
        const int OffsetH = 2;
        const int OffsetV = 2;

        Point m_location = Point.Empty;
        Size m_size = Size.Empty;
        ButtonCollection m_buttons = new ButtonCollection();
        bool vertical = false;
        Control ctl;

        /// <summary>
        /// Handlers run before any drawing, so button changes they make take effect in the same
        /// pass.
        /// </summary>
        EventHandler m_paint;

        public void AddPaintHandler(EventHandler handler)
        {
            m_paint += handler;
        }

        public void RemovePaintHandler(EventHandler handler)
        {
            m_paint -= handler;
        }

        public ButtonStrip(Control ctl)
        {
            this.ctl = ctl;
        }

        public bool IsVertical()
        {
            return vertical;
        }

        public void SetVertical(bool value)
        {
            vertical = value;
        }

        public Point GetOrigin()
        {
            return m_location;
        }

        public void SetOrigin(Point value)
        {
            m_location = value;
        }

        Font Font
        {
            get
            {
                return Control.DefaultFont;
            }
        }

        public ButtonCollection GetItems()
        {
            return m_buttons;
        }

        /// <summary>
        /// Paints nothing at all when the mouse is outside the given control's client area.
        /// </summary>
        public void PaintAtCursor(Graphics g, Control ctl)
        {
            Point pt = Control.MousePosition;
            pt = ctl.PointToClient(pt);
            if (!ctl.ClientRectangle.Contains(pt))
                return;

            Paint(g, pt);
        }

        public void Paint(Graphics g, Point pt)
        {
            if (m_paint != null)
                m_paint(this, EventArgs.Empty);

            ChartPainter.DrawButton(g, SystemBrushes.Control, SystemPens.ControlText, GetBounds(), OffsetH);

            // The cross-axis size is the strip size minus a 2 px inset on each side, shared by all
            // buttons. The size along the axis comes from each button's image size.
            int cx = m_size.Width - 4;
            int cy = m_size.Height - 4;

            int x = m_location.X + 2;
            int y = m_location.Y + 2;

            for (int i = 0; i < m_buttons.Count; i++)
            {
                ToolbarButton btn = m_buttons.GetItem(i);
                // Hidden buttons take no space; the next visible button moves up into their slot.
                if (btn.IsVisible())
                {
                    Rectangle rcImage = vertical ? new Rectangle(x, y, cx, btn.GetImageSize().Height) : 
                        new Rectangle(x, y, btn.GetImageSize().Width, cy);

                    ButtonState state = ButtonState.Flat;
                    // The button under the point is drawn with the Checked state as a hover
                    // highlight.
                    if (rcImage.Contains(pt))
                        state |= ButtonState.Checked;

                    btn.Draw(g, Font, rcImage, state);

                    // The next button starts after a gap of OffsetH. For example, horizontally x =
                    // 12 with width 20 gives Right = 32, so the next x is 34.
                    if (vertical)
                        y = rcImage.Bottom + OffsetH;
                    else x = rcImage.Right + OffsetH;
                }
            }
        }

        /// <summary>
        /// Only the first matching button is clicked. The strip's control is passed as sender,
        /// which HandleClick needs to draw the pressed state and open a menu.
        /// </summary>
        public void ClickAt(Point pt)
        {
            for (int i = 0; i < m_buttons.Count; i++)
            {
                ToolbarButton btn = m_buttons.GetItem(i);
                if (btn.GetVisibleBounds().Contains(pt))
                {
                    btn.HandleClick(ctl, EventArgs.Empty);
                    return;
                }
            }
        }

        public Rectangle GetBounds()
        {
            return new Rectangle(m_location, m_size);
        }

        /// <summary>
        /// Hidden buttons report empty bounds and never match. The result is an empty string when
        /// no button contains the point.
        /// </summary>
        public string GetToolTipAt(int x, int y)
        {
            string tip = "";

            for (int i = 0; i < m_buttons.Count; i++)
            {
                ToolbarButton btn = m_buttons.GetItem(i);
                if (btn.GetVisibleBounds().Contains(x, y))
                {
                    return btn.GetTipText();
                }
            }

            return tip;
        }

        /// <summary>
        /// Typed wrapper over CollectionBase; GetItem casts the stored object back to
        /// ToolbarButton.
        /// </summary>
        public class ButtonCollection : CollectionBase
        {
            public virtual int Add(ToolbarButton value)
            {
                return base.List.Add(value);
            }

            public virtual int IndexOf(ToolbarButton value)
            {
                return base.List.IndexOf(value);
            }

            public virtual ToolbarButton GetItem(int index)
            {
                return (ToolbarButton)base.List[index];
            }

            public virtual void SetItem(int index, ToolbarButton value)
            {
                base.List[index] = value;
            }
        }
    }
}
