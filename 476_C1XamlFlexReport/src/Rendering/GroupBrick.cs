/*
 * Stacks a group's section bricks vertically inside one render area, with vertical splitting set
 * to keep-together. Create links each section to the group as parent, render child and fragment
 * child, assigns Y positions top to bottom and sizes the group to their summed height. SetWidth
 * later passes the group's client width down to the sections.
 */
using System.Collections.Generic;
using Windows.Foundation;
using C1.Xaml.Document;

namespace C1.Xaml.FlexReport.Rendering
{
    using FSplitPosition = FieldBrickBase.FieldSplitPositionBase;

    internal class GroupBrick : StackPanelBrick, ISubreportChildBrick
    {
        private BrickCollection<SectionBrick> _sectionBricks;

        private GroupBrick(FieldBase field)
            : base(field)
        {
        }

        protected override StackPanelBrick CreateInstance()
        {
            // The copy starts with an empty collection, which StackPanelBrick fills by moving
            // children during a split.
            return new GroupBrick(Field) { _sectionBricks = new BrickCollection<SectionBrick>() };
        }

        public override IList<BrickBase> Children
        {
            get { return _sectionBricks; }
        }

        public override bool HasChildren
        {
            get { return _sectionBricks != null && _sectionBricks.Count > 0; }
        }

        public static GroupBrick Create(BrickCollection<SectionBrick> sectionBricks)
        {
            GroupBrick result = new GroupBrick(null);
            result._sectionBricks = sectionBricks;
            result.RenderObject = new RenderArea();
            result.RenderFragment = new RenderAreaFragment(result.RenderObject);
            result.SplitVertBehavior = SplitBehavior.KeepTogether;
            double top = 0;
            foreach (SectionBrick sectionBrick in sectionBricks)
            {
                sectionBrick.Parent = result;
                result.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
                result.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
                // Sections stack with no gap, e.g. heights 20 and 30 give Y 0 and 20 and a total
                // height of 50.
                sectionBrick.Y = top;
                top += sectionBrick.Height;
            }
            // Width stays 0 until SetWidth is called.
            result.Bounds = new Rect(0, 0, 0, top);
            return result;
        }

        // ISubreportChildBrick
        void ISubreportChildBrick.SetWidth(double width)
        {
            Width = width;
            double clientWidth = ClientWidth;
            foreach (ISubreportChildBrick brick in _sectionBricks)
            {
                // Sections get the client width, so the group's own offsets are excluded.
                brick.SetWidth(clientWidth);
            }
        }
    }
}
