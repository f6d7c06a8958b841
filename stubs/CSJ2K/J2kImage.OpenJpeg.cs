// Stand-in for the JPEG 2000 library CSJ2K (served by no registry), net48 build: J2kImage.FromBytes as J2kImage.cs
// gives it on the UWP target, here over OpenJPEG.net, the managed OpenJPEG port that the package
// PdfPig.Filters.Jpx.OpenJpeg ships (its public namespace OpenJpeg; Sdcb.SimdCodecs.Jpeg2000 serves net10.0 alone).
// The caller on this target is 014_TorveRex's PdfImageDecoder (DrawJPXDecode, an image's /JPXDecode filter). The
// layout is J2kImage.cs's: one byte array a row, three bytes a pixel for one component (grey repeated) or three, four
// for four components; each sample scaled to 8 bits, a subsampled component read at its own grid.
using System;
using System.IO;
using OpenJpeg;
using OpenJpeg.Internal;

namespace CSJ2K
{
    public static class J2kImage
    {
        /// <summary>The image's rows, or null when the data is no JPEG 2000 codestream or JP2 file.</summary>
        public static byte[][] FromBytes(byte[] data, out int nComp)
        {
            nComp = 0;
            CodecFormat format = GetFormat(data);
            if (format == CodecFormat.Unknown)
                return null;
            var info = new CompressionInfo(true, format);
            CIO input = info.OpenCIO(new MemoryStream(data, false), true);
            JPXImage image;
            if (!info.SetupDecoder(input, new DecompressionParameters()) || !info.ReadHeader(out image)
                || !info.Decode(image) || !info.EndDecompress())
                throw new InvalidDataException("The JPEG 2000 data does not decode.");
            if (image.IsIndexed)
                image.ApplyIndex();
            if (image.ColorSpace == COLOR_SPACE.sYCC)
                image.SyccToRGB(info);
            else if (image.ColorSpace == COLOR_SPACE.eYCC)
                image.ESyccToRGB(info);

            ImageComp[] components = image.Components;
            nComp = components.Length;
            int width = image.Width, height = image.Height;
            int stride = nComp == 1 || nComp == 3 ? 3 : 4;
            var rows = new byte[height][];
            for (int y = 0; y < height; y++)
            {
                var row = new byte[width * stride];
                for (int x = 0; x < width; x++)
                {
                    for (int c = 0; c < stride; c++)
                        row[x * stride + c] = Sample(components[nComp == 1 ? 0 : Math.Min(c, nComp - 1)], x, y, width, height);
                }
                rows[y] = row;
            }
            return rows;
        }

        // a codestream starts with SOC and SIZ (FF 4F FF 51); a JP2 file with its 12-byte signature box
        static CodecFormat GetFormat(byte[] data)
        {
            if (data == null || data.Length < 12)
                return CodecFormat.Unknown;
            if (data[0] == 0xFF && data[1] == 0x4F && data[2] == 0xFF && data[3] == 0x51)
                return CodecFormat.Jpeg2K;
            byte[] signature = { 0, 0, 0, 0x0C, 0x6A, 0x50, 0x20, 0x20, 0x0D, 0x0A, 0x87, 0x0A };
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                    return CodecFormat.Unknown;
            }
            return CodecFormat.Jpeg2P;
        }

        // the component's sample under the image's pixel (x, y), as an unsigned 8-bit value
        static byte Sample(ImageComp component, int x, int y, int width, int height)
        {
            int cx = Math.Min(component.Width - 1, (int)((long)x * component.Width / width));
            int cy = Math.Min(component.Height - 1, (int)((long)y * component.Height / height));
            int value = component.Data[cy * component.Width + cx];
            int prec = component.Prec;
            if (component.Signed)
                value += 1 << (prec - 1);
            if (prec > 8)
                value >>= prec - 8;
            else if (prec < 8)
                value = value * 255 / ((1 << prec) - 1);
            return (byte)Math.Max(0, Math.Min(255, value));
        }
    }
}
