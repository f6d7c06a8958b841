/*
 * Drives the floatie over a ribbon group's content area and inserts a new item near the spot where
 * the floatie opened. GetFloatiePosition stores the screen cursor in _position, and AppendItem
 * later maps that point into content-area coordinates to choose the index, so GetFloatiePosition
 * must run first. The floatie applies only to the hovered, selected group, with the cursor in the
 * content area and not on a glyph or the group button.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon.Design
{
    internal class GroupFloatieOwner : GroupBaseFloatieOwner
    {
        private Point _position;

        internal GroupFloatieOwner(RibbonGroup group)
            : base(group)
        {
        }

        internal override bool IsCursorInsideElement()
        {
            var rg = _group.XRibbonGroup;

            return _sh.Hovering == _group
                   && _sh.IsSelected(_group)
                   && !_sh.IsCursorInSomeGlyph()
                   && (_sh.TestForGroupButton(rg) as XRibbonGroupButton) == null
                   && _sh.IsCursorInElement(rg.ContentArea);
        }

        internal override Point GetFloatiePosition()
        {
            this._position = Cursor.Position;
            return new Point(_position.X, _position.Y);
        }

        internal override bool AppendItem(RibbonItem item)
        {
            var pt = _sh.XView.PointToClient(_position);
            var rc = _group.XRibbonGroup.ContentArea.GetBounds(_sh.XView.Element);
            int x = pt.X - rc.X, y = pt.Y - rc.Y;
            var items = _group.Items;

            int idx = -1;
            for (int i = 0; i < items.Count; i++)
            {
                var rcit = items[i].XRibbonElement.Bounds;
                // idx ends as the last item starting at or left of x with the point right of or
                // below it. Example: items spanning X 0–40 and 40–80, Bottom 20, point (50,10):
                // item 0 matches, item 1 fails both tests, so idx=0 and the insert goes to 1.
                if (rcit.X <= x && (x > rcit.Right || y > rcit.Bottom))
                    idx = i;
            }

            // In simplified mode with hidden items, a next item reaching past the content width
            // and past x counts as hidden, so idx steps back one; idx >= 0 keeps it from dropping
            // below -1.
            if (_group.XRibbonGroup.IsSimplifiedWithHiddenItems && items.Count > idx + 1)
            {
                // check if the next item is not visible
                var item1 = items[idx + 1];
                var rcit = item1.XRibbonElement.Bounds;
                if (idx >= 0 && rcit.Right > rc.Width && rcit.Right > x)
                    idx--;
            }

            return InsertItem(idx + 1, item);
        }

        private bool InsertItem(int index, RibbonItem item)
        {
            item.InitializeNew(_group.Items);
            if (!_sh.Changing(_group, _pd)) return false;
            _group.Items.Insert(index, item);
            _sh.Changed(_group, _pd);
            return true;
        }
    }
}
