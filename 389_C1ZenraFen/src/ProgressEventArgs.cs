// Arguments of the progress events of the book and of its binary reader and writer. Written from
// their callers (C1XLBook.OnProgress, C1XLBook.Biff_Progress, XLSheet): no part declared them.
using System;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Represents the method that handles the <see cref="C1XLBook.Progress"/> event.
    /// </summary>
    public delegate void XLProgressEventHandler(object sender, XLProgressEventArgs e);

#if !WINDOWS_UWP // the UWP workbook's is 466_C1XamlExcel/src/XLProgressEventArgs.cs
    /// <summary>
    /// Provides data for the <see cref="C1XLBook.Progress"/> event.
    /// </summary>
    public class XLProgressEventArgs : EventArgs
    {
        float _percent;

        /// <summary>
        /// Initializes a new instance of the <see cref="XLProgressEventArgs"/> class.
        /// </summary>
        /// <param name="percent">The part of the work done, in percent.</param>
        public XLProgressEventArgs(float percent)
        {
            _percent = percent;
        }

        /// <summary>
        /// Gets the part of the work done, in percent.
        /// </summary>
        public float Percent
        {
            get { return _percent; }
        }
    }

#endif
    /// <summary>
    /// Position of a binary reader or writer in its stream, and the stream's length (-1 when unknown).
    /// </summary>
    internal class BiffProgressEventArgs : EventArgs
    {
        internal readonly long Position;
        internal readonly long FileLength;

        internal BiffProgressEventArgs(long position, long fileLength)
        {
            Position = position;
            FileLength = fileLength;
        }
    }
}
