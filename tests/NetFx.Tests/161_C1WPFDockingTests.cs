using C1.WPF.Docking;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.Docking on Mono: its controls need PresentationFramework, which Mono lacks. The layout tree that
    // C1DockControlPanel builds from the docked panes (a SeqNode for panes side by side along the axis, a ParNode for
    // panes across it, a LeafNode a pane) and walks down to size and place them is plain logic and runs here.
    // (A leaf here is a plain Node: the panel's LeafNode holds its tab control, whose type Mono cannot load.)
    public class C1WPFDockingTests
    {
        class Leaf : Node
        {
        }

        static Node Pane(double length, double splitter, bool fill)
        {
            return new Leaf { IsFill = fill, TabControlCount = 1, DesiredSplitterLength = splitter, DesiredLength = length };
        }

        [Fact]
        public void FillPaneTakesWhatTheDockedPaneLeaves()
        {
            // a 200 wide pane docked at the left (5 of it the splitter) beside the document pane that fills
            var left = Pane(200, 5, false);
            var document = Pane(0, 0, true);
            var row = new SeqNode(left, document);

            Node.WalkDown(row, 800);

            Assert.Equal(200, (double)left.ActualLength);
            Assert.Equal(600, (double)document.ActualLength);
            Assert.Equal(0, (double)left.MarginLo);
            Assert.Equal(200, (double)document.MarginLo);
            // the splitter may move the docked pane's edge over the whole document pane, and back to its splitter
            Assert.Equal(600, (double)left.MaxGrowthHi);
            Assert.Equal(195, (double)document.MaxGrowthLo);

            // too little room: the fill pane shrinks to nothing, the docked pane keeps the rest
            Node.WalkDown(row, 150);
            Assert.Equal(0, (double)document.ActualLength);
            Assert.Equal(150, (double)left.ActualLength);
        }

        [Fact]
        public void PanesAlikeShareTheRoomByTheirLengthsAndPanesAcrossSpanIt()
        {
            var a = Pane(100, 0, false);
            var b = Pane(250, 0, false);
            var row = new SeqNode(a, b);
            Assert.Equal(350, (double)row.DesiredLength);

            // 701 split 100:250, the first pane rounded down to a whole pixel and the rest to the second
            Node.WalkDown(row, 701);
            Assert.Equal(200, (double)a.ActualLength);
            Assert.Equal(501, (double)b.ActualLength);

            // no desired lengths: the room is shared by the count of tab controls
            var c = Pane(0, 0, false);
            var d = Pane(0, 0, false);
            Node.WalkDown(new SeqNode(c, d), 301);
            Assert.Equal(150, (double)c.ActualLength);
            Assert.Equal(151, (double)d.ActualLength);

            // across the axis both panes take the whole length at the same place; the pair wants the larger one
            var top = Pane(120, 0, false);
            var bottom = Pane(80, 0, false);
            var column = new ParNode(top, bottom);
            Assert.Equal(120, (double)column.DesiredLength);
            Node.WalkDown(column, 400);
            Assert.Equal(400, (double)top.ActualLength);
            Assert.Equal(400, (double)bottom.ActualLength);
            Assert.Equal((double)top.MarginLo, (double)bottom.MarginLo);
        }
    }
}
