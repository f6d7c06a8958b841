/*
 * Holds a selection rectangle and draws it with eight 4x4 handles at its corners and edge
 * midpoints. HitTest and GetHitRect work on a second rectangle, m_crect, which is separate from
 * the one set by SetSelectionRect and drawn by Draw.
 */
using System;
using System.Drawing;

namespace C1.Win.DorviRoBase.Designer
{
    class ResizeHandles
    {
        Rectangle m_defaultRect = Rectangle.Empty, m_crect = Rectangle.Empty;

        public ResizeHandles()
        {
        }

        public Rectangle GetHitRect()
        {
            return m_crect;
        }

        public Rectangle GetSelectionRect()
        {
            return m_defaultRect;
        }

        public void SetSelectionRect(Rectangle value)
        {
            m_defaultRect = value;
        }

        public bool HitTest(Point pt)
        {
            return m_crect.Contains(pt);
        }

        /// <summary>
        /// An empty rectangle draws nothing. Each handle is a white square outlined in the
        /// control-text pen and centered on its point, spanning 2 px either side.
        /// </summary>
        public static void DrawSelection(Graphics g, Rectangle rect)
        {
            if (!rect.IsEmpty)
            {
                Pen pn = SystemPens.ControlText;
                g.DrawRectangle(pn, rect);

                g.FillRectangle(Brushes.White, rect.Left - 2, rect.Top - 2, 4, 4);
                g.DrawRectangle(pn, rect.Left - 2, rect.Top - 2, 4, 4);
                g.FillRectangle(Brushes.White, rect.Left - 2, rect.Bottom - 2, 4, 4);
                g.DrawRectangle(pn, rect.Left - 2, rect.Bottom - 2, 4, 4);
                g.FillRectangle(Brushes.White, rect.Right - 2, rect.Bottom - 2, 4, 4);
                g.DrawRectangle(pn, rect.Right - 2, rect.Bottom - 2, 4, 4);
                g.FillRectangle(Brushes.White, rect.Right - 2, rect.Top - 2, 4, 4);
                g.DrawRectangle(pn, rect.Right - 2, rect.Top - 2, 4, 4);

                // Midpoints use integer division, so X = 10 with Width = 21 gives x = 20.
                int x = rect.X + rect.Width / 2;
                int y = rect.Y + rect.Height / 2;

                g.FillRectangle(Brushes.White, rect.Left - 2, y - 2, 4, 4);
                g.DrawRectangle(pn, rect.Left - 2, y - 2, 4, 4);
                g.FillRectangle(Brushes.White, x - 2, rect.Top - 2, 4, 4);
                g.DrawRectangle(pn, x - 2, rect.Top - 2, 4, 4);
                g.FillRectangle(Brushes.White, rect.Right - 2, y - 2, 4, 4);
                g.DrawRectangle(pn, rect.Right - 2, y - 2, 4, 4);
                g.FillRectangle(Brushes.White, x - 2, rect.Bottom - 2, 4, 4);
                g.DrawRectangle(pn, x - 2, rect.Bottom - 2, 4, 4);
            }
        }
        /// <summary>
        /// Draws only the stored selection rectangle.
        /// </summary>
        public void Draw(Graphics g, string tooltip)
        {
            DrawSelection(g, m_defaultRect);
        }
    }
}
