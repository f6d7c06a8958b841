// Stand-in for the JPEG 2000 library CSJ2K (served by no registry): the one member that 175_C1's UWP viewer calls
// (PdfImageDecoder.GetImageJPG2000, an image's /JPXDecode filter), J2kImage.FromBytes; the decoding is the package
// Sdcb.SimdCodecs.Jpeg2000's, a JPEG
// 2000 Part 1 decoder (codestream and JP2), on the UWP target (net10.0-windows); net48 builds J2kImage.OpenJpeg.cs
// instead, over OpenJPEG.net (PdfPig.Filters.Jpx.OpenJpeg). It gives the caller's layout: one byte array a row, three bytes a pixel
// for one component (grey repeated) or three, four for four components.
using System;
using System.Threading;
using Sdcb.SimdCodecs.Jpeg2000;

namespace CSJ2K
{
    public static class J2kImage
    {
        /// <summary>The image's rows, or null when the data is no JPEG 2000 codestream or JP2 file.</summary>
        public static byte[][] FromBytes(byte[] data, out int nComp)
        {
            nComp = 0;
            if (data == null || !(Jpeg2000Decoder.IsCodestream(data) || Jpeg2000Decoder.IsJp2(data)))
                return null;
            Jpeg2000Image image = Jpeg2000Decoder.Decode(data, CancellationToken.None);
            nComp = image.Components;
            byte[] samples = image.To8Bit();
            int stride = nComp == 1 || nComp == 3 ? 3 : 4;
            var rows = new byte[image.Height][];
            for (int y = 0; y < image.Height; y++)
            {
                var row = new byte[image.Width * stride];
                for (int x = 0; x < image.Width; x++)
                {
                    int src = (y * image.Width + x) * nComp;
                    for (int c = 0; c < stride; c++)
                        row[x * stride + c] = samples[src + (nComp == 1 ? 0 : Math.Min(c, nComp - 1))];
                }
                rows[y] = row;
            }
            return rows;
        }
    }
}
