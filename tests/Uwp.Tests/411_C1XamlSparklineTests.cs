using System;
using System.Collections;
using C1.UWP.Sparkline.Common;
using C1.Xaml.Sparkline;
using Xunit;

public class C1XamlSparklineTests
{
    // The sparkline's layout (what its views draw): the data as numbers, the axis limits and each point's height.
    [Fact]
    public void ValuesScaleIntoTheHeight()
    {
        IList data = new object[] { 2.0, null, -2.0, 6.0 };
        var values = SparklineViewInfo.GetValues(data, EmptyValueStyle.Gaps);
        Assert.Equal(new double?[] { 2.0, null, -2.0, 6.0 }, values);
        double min = SparklineViewInfo.GetLimit(SparklineAxisMinMax.Individual, false, values, 0, 0);
        double max = SparklineViewInfo.GetLimit(SparklineAxisMinMax.Individual, true, values, 0, 0);
        Assert.Equal(-2.0, min);
        Assert.Equal(6.0, max);
        Assert.Equal(0, SparklineViewInfo.GetY(6.0, min, max, 80));
        Assert.Equal(80, SparklineViewInfo.GetY(-2.0, min, max, 80));
        Assert.Equal(40, SparklineViewInfo.GetY(2.0, min, max, 80));
        Assert.Equal(3, SparklineViewInfo.IndexOfExtreme(values, true));
        Assert.Equal(2, SparklineViewInfo.IndexOfExtreme(values, false));
    }

    // Empty values read as zero when asked; the group's and the manual limits replace the data's; a flat range sits
    // in the middle.
    [Fact]
    public void EmptyValuesAndAxisLimits()
    {
        var values = SparklineViewInfo.GetValues(new object[] { 1.0, "x" }, EmptyValueStyle.Zero);
        Assert.Equal(new double?[] { 1.0, 0.0 }, values);
        Assert.Equal(9.0, SparklineViewInfo.GetLimit(SparklineAxisMinMax.Group, true, values, 9.0, 5.0));
        Assert.Equal(5.0, SparklineViewInfo.GetLimit(SparklineAxisMinMax.Custom, true, values, 9.0, 5.0));
        Assert.Equal(25, SparklineViewInfo.GetY(3.0, 3.0, 3.0, 50));
    }

    // On a date axis the points stand by their dates; without dates for every point, by their index.
    [Fact]
    public void PointsStandByDateOrIndex()
    {
        var d = new DateTime(2020, 1, 1);
        Assert.Equal(new[] { 0.0, 0.25, 1.0 }, SparklineViewInfo.GetPlaces(3, new object[] { d, d.AddDays(1), d.AddDays(4) }));
        Assert.Equal(new[] { 0.0, 0.5, 1.0 }, SparklineViewInfo.GetPlaces(3, new object[] { d, "x", d }));
        Assert.Equal(new[] { 0.5 }, SparklineViewInfo.GetPlaces(1, null));
    }
}
