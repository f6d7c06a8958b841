using System.IO;
using C1.Xaml.Imaging;
using Xunit;

public class C1XamlImagingTests
{
    // A 2x2 animated GIF: red, green / blue, white, then a second frame that draws white at (1,1) over the first,
    // playing once (written for this test: LZW codes of 3 bits with a clear code before every pair of pixels).
    static readonly byte[] Gif =
    {
        0x47, 0x49, 0x46, 0x38, 0x39, 0x61, 0x02, 0x00, 0x02, 0x00, 0x81, 0x00, 0x00, 0xFF, 0x00, 0x00, 0x00, 0xFF,
        0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x21, 0xFF, 0x0B, 0x4E, 0x45, 0x54, 0x53, 0x43, 0x41, 0x50, 0x45,
        0x32, 0x2E, 0x30, 0x03, 0x01, 0x01, 0x00, 0x00, 0x21, 0xF9, 0x04, 0x04, 0x0A, 0x00, 0x00, 0x00, 0x2C, 0x00,
        0x00, 0x00, 0x00, 0x02, 0x00, 0x02, 0x00, 0x00, 0x02, 0x03, 0x44, 0xA8, 0x15, 0x00, 0x21, 0xF9, 0x04, 0x04,
        0x14, 0x00, 0x00, 0x00, 0x2C, 0x01, 0x00, 0x01, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x02, 0x02, 0x5C, 0x01,
        0x00, 0x3B,
    };

    static byte[] Pixel(C1Bitmap bmp, int x, int y)
    {
        var data = bmp.GetImageData();
        int p = bmp.GetPixelIndex(x, y);
        return new[] { data[p], data[p + 1], data[p + 2], data[p + 3] };
    }

    // The GIF codec (what C1GifImage loads through): the LZW data becomes RGBA pixels through the colour table; the
    // frames keep their place, delay and disposal, and the file's loop count.
    [Fact]
    public void GifDecodesFramesAndPixels()
    {
        var bmp = new C1Bitmap(new MemoryStream(Gif));
        Assert.Equal(2, bmp.Width);
        Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(bmp, 0, 0));
        Assert.Equal(new byte[] { 0, 255, 0, 255 }, Pixel(bmp, 1, 0));
        Assert.Equal(new byte[] { 0, 0, 255, 255 }, Pixel(bmp, 0, 1));
        Assert.Equal(2, bmp.Frames.Count);
        Assert.Equal(1, bmp.Frames.LoopCount);
        var second = bmp.Frames[1];
        Assert.Equal(new[] { 1, 1, 1 }, new[] { second.Left, second.Top, second.Width });
        Assert.Equal(200, second.Delay.TotalMilliseconds);
        Assert.Equal(FrameDisposal.DoNotDispose, second.Disposal);
    }

    // Playing: each frame is drawn over what the last one left, and the animation ends after its loops.
    [Fact]
    public void FramesPlayOverEachOther()
    {
        var bmp = new C1Bitmap(new MemoryStream(Gif));
        bmp.GetImageData()[0] = 7;                 // whatever was shown is replaced by the first frame
        Assert.True(bmp.Frames.ShowNext());
        Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(bmp, 0, 0));
        Assert.True(bmp.Frames.ShowNext());
        Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(bmp, 1, 1));
        Assert.Equal(new byte[] { 0, 0, 255, 255 }, Pixel(bmp, 0, 1));
        Assert.False(bmp.Frames.ShowNext());
    }

    // An image whose source is set back to none is emptied (a null stream was read before, in an async void, which
    // ended the program).
    [Fact]
    public void ClearingTheUriSourceEmptiesTheImage()
    {
        var gif = new C1GifImage(new System.Uri("ms-appx:///Images/none.gif"));
        gif.UriSource = null;
        Assert.Null(gif.UriSource);
        Assert.Equal(0, gif.FrameCount);
    }

    // What is no GIF is refused: a stream of another format, and a GIF with a broken signature.
    [Fact]
    public void OtherDataIsRefused()
    {
        Assert.Throws<System.NotSupportedException>(() => new C1Bitmap(new MemoryStream(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 })));
        var broken = (byte[])Gif.Clone();
        broken[1] = (byte)'X';
        Assert.Throws<System.BadImageFormatException>(() => GifCodec.Decode(new MemoryStream(broken)));
    }
}
