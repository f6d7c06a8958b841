/*
 * Decides whether a ribbon group's caption floatie applies under the cursor and where it opens,
 * and appends new items to the end of the group. Hit testing and positioning both use the group
 * button when TestForGroupButton returns an XRibbonGroupButton, and the group's LabelArea
 * otherwise, so the floatie opens just below the element the cursor was tested against.
 */
using System.Drawing;

namespace C1.Win.Ribbon.Design
{
    internal class GroupCaptionFloatieOwner : GroupBaseFloatieOwner
    {
        internal GroupCaptionFloatieOwner(RibbonGroup group)
            : base(group)
        {
        }

        internal override bool IsCursorInsideElement()
        {
            if (!_sh.IsSelected(_group) || _sh.IsCursorInSomeGlyph())
                return false;

            var rg = _group.XRibbonGroup;
            var but = _sh.TestForGroupButton(rg) as XRibbonGroupButton;
            return _sh.IsCursorInElement(but != null ? but : (C1.Framework.Element)rg.LabelArea);
        }

        internal override Point GetFloatiePosition()
        {
            var rg = _group.XRibbonGroup;
            var but = _sh.TestForGroupButton(rg) as XRibbonGroupButton;
            var rc = _sh.XView.GetBounds(but != null ? but : (C1.Framework.Element)rg.LabelArea);
            return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
        }

        internal override bool AppendItem(RibbonItem item)
        {
            // InitializeNew runs before Changing, so a refused change returns false with the item
            // already initialized.
            item.InitializeNew(_group.Items);
            if (!_sh.Changing(_group, _pd)) return false;
            _group.Items.Add(item);
            _sh.Changed(_group, _pd);
            return true;
        }
    }
}
