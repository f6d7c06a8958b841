using System;
using System.Collections.Generic;
using System.Linq;
using C1.BarCode;
using Windows.Foundation;
using Windows.UI;
using Xunit;

public class C1BarCodeTests
{
    // An engine writes its bars and label characters into the render buffer: a 9/3 pattern alternates black and
    // white bars across calls, guard bars close the pending label as a caption before them and mark where the next
    // caption starts after them, and the end of the rendering flushes the last label.
    [Fact]
    public void RenderBufferCollectsBarsAndCaptionsInOrder()
    {
        var buffer = new RenderBuffer();
        buffer.AppendLabel('1');
        buffer.GuardBar(true);
        Assert.True(buffer.AppendPattern93("12"));
        Assert.True(buffer.AppendPattern93("3"));
        buffer.GuardBar(false);
        buffer.AppendLabel('2');
        buffer.AppendChecksumLabel('7');
        buffer.RenderComplete();

        var items = buffer.Items.ToList();
        Assert.Equal("1", Assert.IsType<RenderBuffer.CaptionItem>(items[0]).Caption);
        var bars = items.Skip(1).Take(3).Cast<RenderBuffer.BarItem>().ToList();
        Assert.Equal(new[] { true, false, true }, bars.Select(b => b.Black));
        Assert.All(bars, b => Assert.True(b.IsGuardbar));
        Assert.Equal(new float[] { 10, 20, 30 }, bars.Select(b => b.GetWidth(new float[] { 10, 20, 30, 40 })));
        Assert.IsType<RenderBuffer.CaptionStartItem>(items[4]);
        Assert.Equal("27", Assert.IsType<RenderBuffer.CaptionItem>(items[5]).Caption);
        Assert.Equal(6, items.Count);
    }

    // A pattern with a character outside its alphabet is refused whole: nothing of it reaches the buffer.
    [Fact]
    public void RejectedPatternLeavesBufferUnchanged()
    {
        var buffer = new RenderBuffer();
        Assert.False(buffer.AppendPattern505("0129"));
        Assert.False(buffer.AppendPatternS4("0124*"));
        Assert.Empty(buffer.Items);
    }

    // A trailing '*' marks the last bar of a postal pattern as the narrower stop bar.
    [Fact]
    public void StopBarTakesOneWidth()
    {
        var buffer = new RenderBuffer();
        Assert.True(buffer.AppendPatternS2("10*"));
        var widths = new float[] { 2, 3 };
        Assert.Equal(new float[] { 5, 2 }, buffer.Items.Select(i => i.GetWidth(widths)));
        Assert.Equal(new[] { true, false }, buffer.Items.Cast<RenderBuffer.BarItemS2>().Select(b => b.Tall));
    }

    // Leaving out the label keeps the check digits in the caption; each option drops only its own characters.
    [Fact]
    public void OmitLabelKeepsChecksumCharacters()
    {
        var buffer = new RenderBuffer();
        var omit = new RenderBufferOmitLabel(buffer, OmitLabelOptions.OmitLabel);
        omit.AppendLabel('4');
        omit.AppendChecksumLabel('9');
        buffer.RenderComplete();
        Assert.Equal("9", Assert.IsType<RenderBuffer.CaptionItem>(Assert.Single(omit.Items)).Caption);

        var both = new RenderBufferOmitLabel(new RenderBuffer(), OmitLabelOptions.OmitLabel | OmitLabelOptions.OmitCheckSumLabel);
        both.AppendLabel('4');
        both.AppendChecksumLabel('9');
        Assert.Empty(both.Items);
    }

    // The scaling device lets an engine work in scaled units: drawing coordinates are divided by the scale,
    // measurements multiplied; a zero horizontal scale leaves the bars' x unscaled instead of dividing by zero.
    [Fact]
    public void ScalingDeviceDividesDrawingAndMultipliesMeasures()
    {
        var device = new RecordingDevice();
        var scaled = new ScalingDrawingDevice(device, 2, 4);
        scaled.FillRectangle(new Rect(10, 8, 6, 4));
        Assert.Equal(new Rect(5, 2, 3, 1), device.Rects.Single());
        Assert.Equal(new Size(20, 40), scaled.MeasureString("x"));

        new ScalingDrawingDevice(device, 0, 1).FillRectangle(new Rect(10, 8, 6, 4));
        Assert.Equal(new Rect(10, 8, 6, 4), device.Rects.Last());
    }

    // The measurer passes measuring on and draws nothing; without a device it is refused at once.
    [Fact]
    public void IsolateMeasurerMeasuresWithoutDrawing()
    {
        var device = new RecordingDevice();
        var measurer = new IsolateMeasurer(device);
        measurer.FillRectangle(new Rect(0, 0, 1, 1));
        Assert.Empty(device.Rects);
        Assert.Equal(new Size(10, 10), measurer.MeasureString("x"));
        Assert.Throws<ArgumentNullException>(() => new IsolateMeasurer(null));
    }

    // The encoders' big numbers: a zero product or an exact difference is a plain zero, equal to Integer(0).
    [Fact]
    public void ZeroResultsEqualZero()
    {
        var product = new Integer(0) * new Integer(-3);
        Assert.Equal("0", product.ToString());
        Assert.True(product == new Integer(0));
        Assert.True(new Integer(12345) + new Integer(-12345) == new Integer(0));
    }

    // Quotient times divisor plus remainder gives back the dividend: the remainder takes the dividend's sign.
    [Fact]
    public void RemainderTakesTheDividendsSign()
    {
        Assert.Equal("-3", (new Integer(-7) / new Integer(2)).ToString());
        Assert.Equal("-1", (new Integer(-7) % new Integer(2)).ToString());
        Assert.Equal("1", (new Integer(7) % new Integer(-2)).ToString());
        Assert.Equal("0", (new Integer(6) % new Integer(-3)).ToString());
    }

    // The GS1 check digit weighs each digit by its place, leading zeros included: GTIN 0123456789012 takes 8, 0001234567890 takes 5.
    [Fact]
    public void CheckDigitKeepsWeightsAfterLeadingZeros()
    {
        Assert.Equal('8', RssExpandedOptions.GetCheckDigit("0123456789012"));
        Assert.Equal('5', RssExpandedOptions.GetCheckDigit("0001234567890"));
    }

    private sealed class RecordingDevice : IDrawingDevice
    {
        public readonly List<Rect> Rects = new List<Rect>();
        public Size MeasureString(string text) => new Size(10, 10);
        public void FillRectangle(Rect bounds) => Rects.Add(bounds);
        public void DrawString(string text, Point point) { }
        public void FillPolygon(Point[] bounds) { }
        public void DrawEllipse(Point center, double rx, double ry, double width) { }
        public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke) { }
    }
}
