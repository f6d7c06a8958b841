/*
 * Gives a ribbon group a design-time floatie and uses it to place new items. GetFloatiePosition
 * saves the cursor's screen point when the floatie is positioned. AppendItem later turns that
 * point into an insertion index among the group's items, so it depends on GetFloatiePosition
 * having run first. The insertion is bracketed by the designer's Changing/Changed notifications.
 */
using C1.Util.Design.Floaties;

using XRibbonGroup = C1.Framework.RibbonGroup;

namespace C1.Win.Ribbon.Design
{
    internal class GroupFloatieOwner : GroupBaseFloatieOwner
    {
        /// <summary>
        /// Cursor screen point saved by GetFloatiePosition and read back by AppendItem.
        /// </summary>
        private System.Drawing.Point _position;

        internal GroupFloatieOwner(RibbonGroup group) : base(group)
        {
        }

        internal override bool IsCursorInsideElement()
        {
            XRibbonGroup xg = _group.XRibbonGroup;
            // True only when the group is both hovered and selected, the cursor is on neither a
            // glyph nor the group button, and it lies inside the content area.
            return _sh.Hovering == _group &&
                _sh.IsSelected(_group) &&
                !_sh.IsCursorInSomeGlyph() && (_sh.TestForGroupButton(xg) is XRibbonGroupButton) == false &&
                _sh.IsCursorInElement(xg.ContentArea);
        }

        internal override System.Drawing.Point GetFloatiePosition()
        {
            _position = System.Windows.Forms.Cursor.Position;
            return new System.Drawing.Point(_position.X, _position.Y);
        }

        internal override bool AppendItem(RibbonItem item)
        {
            System.Drawing.Point clientPoint = _sh.XView.PointToClient(_position);
            System.Drawing.Rectangle rc = _group.XRibbonGroup.ContentArea.GetBounds(_sh.XView.Element);
            int hitX = clientPoint.X - rc.X;
            int hitY = clientPoint.Y - rc.Y;

            RibbonItemCollection coll = _group.Items;
            int index = -1;
            for (int i = 0; i < coll.Count; i++)
            {
                System.Drawing.Rectangle r = coll[i].XRibbonElement.Bounds;
                // Keeps the last item whose left edge is at or left of the hit and which ends left
                // of it or above it. For example, with hitX=50 and hitY=10, bounds X=0, Right=40
                // match, but X=45, Right=80, Bottom=30 do not.
                if (r.X <= hitX && (r.Right < hitX || r.Bottom < hitY))
                    index = i;
            }

            if (_group.XRibbonGroup.IsSimplifiedWithHiddenItems)
            {
                if (coll.Count > index + 1)
                {
                    System.Drawing.Rectangle rRight = coll[index + 1].XRibbonElement.Bounds;
                    if (index >= 0 && rRight.Right > rc.Width && rRight.Right > hitX) //item was hit via its incomplete image
                        index--;
                }
            }

            // The new item goes after the last matching item, or first when index stayed -1.
            return InsertItem(index + 1, item);
        }

        private bool InsertItem(int index, RibbonItem item)
        {
            item.InitializeNew(_group.Items);
            if (!_sh.Changing(_group, _pd))
                return false;

            _group.Items.Insert(index, item);
            _sh.Changed(_group, _pd);

            return true;
        }
    }
}
