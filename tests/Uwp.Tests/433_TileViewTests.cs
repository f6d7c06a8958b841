using C1.WPF;
using Xunit;

public class TileViewTests
{
    // The tile view's order (the panel places rank r at the tile of index IndexFromRank(r)): tiles added or removed
    // as the view's items change, and a dragged tile moved to another tile's place.
    [Fact]
    public void TilesKeepTheirOrderAndMoveWhenDragged()
    {
        var ranking = new Ranking();
        ranking.OnReset(3);
        ranking.OnAdded(1, 1, 4);              // as C1TileView calls it when an item is inserted at 1
        Assert.Equal(new[] { 0, 1, 2, 3 }, Order(ranking));
        ranking.VirtualMove(3, 0);             // the panel drops the dragged tile 3 on tile 0's place
        Assert.Equal(new[] { 3, 0, 1, 2 }, Order(ranking));
        Assert.Equal(0, ranking.RankFromIndex(3));
        ranking.OnRemoved(0, 1);               // item 0 removed: later indexes shift down
        Assert.Equal(new[] { 2, 0, 1 }, Order(ranking));
    }

    static int[] Order(Ranking ranking)
    {
        var order = new int[ranking.Count];
        for (int r = 0; r < order.Length; r++)
        {
            order[r] = ranking.IndexFromRank(r);
        }
        return order;
    }
}
