using C1.Xaml.Extended;
using Xunit;

public class C1ExtendedTests
{
    // The hex colour parser: six digits take the given alpha, eight digits bring their own.
    [Fact]
    public void HexColorParsesWithAndWithoutAlpha()
    {
        var c = WebColor.ToColor("#00FF7F");
        Assert.Equal((255, 0, 255, 127), (c.A, c.R, c.G, c.B));
        var d = WebColor.ToColor("80FF0000", 10);
        Assert.Equal((128, 255, 0, 0), (d.A, d.R, d.G, d.B));
    }

    // A wrong length or a non-hex digit gives the empty colour instead of throwing.
    [Fact]
    public void HexColorRefusesBadText()
    {
        Assert.Equal(default(Windows.UI.Color), WebColor.ToColor("#FFF"));
        Assert.Equal(default(Windows.UI.Color), WebColor.ToColor("GG0000"));
    }

    // The recent-colour queue drops the oldest at capacity and moves a re-used colour to the end.
    [Fact]
    public void RecentQueueEvictsAndRefreshes()
    {
        var q = new FixedQueue<string>(2);
        q.Enqueue("red");
        q.Enqueue("green");
        q.ForceEnqueue("red");
        q.Enqueue("blue");
        Assert.Equal(new[] { "red", "blue" }, q.ToList());
    }
}
