using System;
using System.Reflection;
using Xunit;

// the Crystal print engine's picture: the header-less bitmap it hands out gets a BMP file header in front
public class OblaRex330Tests
{
    // a palettized picture: the file header's pixel data offset points past the colour table
    [Fact]
    public void PalettizedPictureDataStartsAfterTheColourTable()
    {
        var data = new byte[14 + 40 + 2 * 4 + 4];
        BitConverter.GetBytes(40).CopyTo(data, 14);           // header size
        BitConverter.GetBytes(2).CopyTo(data, 18);            // width
        BitConverter.GetBytes(1).CopyTo(data, 22);            // height
        BitConverter.GetBytes((short)1).CopyTo(data, 26);     // planes
        BitConverter.GetBytes((short)8).CopyTo(data, 28);     // 8 bits a pixel
        BitConverter.GetBytes(2).CopyTo(data, 46);            // two colours used

        Type.GetType("PrintEngine, C1.Win.OblaRex").GetMethod("MakeMemoryBitMap", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { data });

        Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(data, 0, 2));
        Assert.Equal(14 + 40 + 2 * 4, BitConverter.ToInt32(data, 10));
    }
}
