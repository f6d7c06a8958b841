using C1.Xaml.Gauge;
using Xunit;

public class C1GaugeTests
{
    // The gauge's scale: the values its marks and labels repeat at, from a range and an interval (a partial last
    // step is dropped), and which values lie in a range in either bound order.
    [Fact]
    public void MarksRepeatAlongTheScale()
    {
        Assert.Equal(new[] { 0, 2.5, 5, 7.5, 10 }, DecoratorUtils.GenerateValues(0, 10, 2.5));
        Assert.Equal(new[] { 0.0, 3, 6, 9 }, DecoratorUtils.GenerateValues(0, 10, 3));
        Assert.True(5.0.IsInRange(10, 0));
        Assert.False(11.0.IsInRange(0, 10));
    }

    // A zero interval gives a single mark at the start; a reversed range or a negative interval gives none.
    [Fact]
    public void DegenerateScalesGiveOneOrNoMark()
    {
        Assert.Equal(new[] { 4.0 }, DecoratorUtils.GenerateValues(4, 8, 0));
        Assert.Empty(DecoratorUtils.GenerateValues(10, 0, 1));
        Assert.Empty(DecoratorUtils.GenerateValues(0, 10, -1));
    }
}
