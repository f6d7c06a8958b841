// Written for the Open XML writer that the UWP workbook shares with 389_C1ZenraFen (009's OpenXmlWriter): a
// picture's file format as the workbook's ImageFormat (System.Drawing's Image.RawFormat in the Windows Forms build),
// and back to the C1Bitmap container format that C1Bitmap.Save writes; Image.FromStream for the reader.
using System.IO;
using C1.Xaml.Imaging;

namespace C1.Xaml.Excel
{
    internal static class BitmapFormat
    {
        extension(C1Bitmap)
        {
            /// <summary>A picture read from an image file (System.Drawing's Image.FromStream).</summary>
            public static C1Bitmap FromStream(Stream stream)
            {
                return new C1Bitmap(stream);
            }
        }

        extension(C1Bitmap bmp)
        {
            /// <summary>The format of the file the picture was loaded from (PNG for pixels made in code).</summary>
            public ImageFormat RawFormat
            {
                get
                {
                    switch (bmp.ContainerFormat)
                    {
                        case ContainerFormat.Png: return ImageFormat.Png;
                        case ContainerFormat.Jpeg: return ImageFormat.Jpeg;
                        case ContainerFormat.Gif: return ImageFormat.Gif;
                        case ContainerFormat.Bmp: return ImageFormat.Bmp;
                        default: return ImageFormat.Unknown;
                    }
                }
            }

            /// <summary>The container format of a workbook picture format (PNG for an unknown one).</summary>
            public ContainerFormat ToContainerFormat(ImageFormat format)
            {
                switch (format)
                {
                    case ImageFormat.Jpeg: return ContainerFormat.Jpeg;
                    case ImageFormat.Gif: return ContainerFormat.Gif;
                    case ImageFormat.Bmp: return ContainerFormat.Bmp;
                    default: return ContainerFormat.Png;
                }
            }
        }
    }
}
