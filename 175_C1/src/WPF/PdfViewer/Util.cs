/*
 * Stream copy extensions that read from the source in buffer-sized chunks until Read returns 0.
 */
using C1.WPF.PdfViewer;
using System.IO;

namespace C1.WPF.PdfViewer
{
    internal static partial class Util
    {
        #region Stream

        public static void CopyTo(this Stream source, Stream destination)
        {
            CopyTo(source, destination, 52428800);
        }

        public static void CopyTo(this Stream source, Stream destination, int bufferSize)
        {
            // The whole buffer is allocated up front, at the full given size, on every call.
            byte[] buffer = new byte[bufferSize];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        #endregion
    }
}
