#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System;
    using System.ComponentModel;
    using System.IO;
#if !WINFORMS
    using Windows.Storage;
#else
    // on Windows Forms a report's base folder is a path
    using StorageFolder = System.String;
#endif

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ResourceNameParser : IDisposable
    {
        protected ResourceNameParser()
        {
        }

        public abstract Stream Stream { get; }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Tries the location as a file first, then as an absolute URL; returns null when neither
        /// opens. The caller owns and disposes the result.
        /// </summary>
        public static ResourceNameParser Open(string location, StorageFolder basePath)
        {
            if (string.IsNullOrEmpty(location))
                return null;

            var fnp = FileNameParser.Open(location, basePath);
            if (fnp != null)
                return fnp;

            var unp = UrlParser.Open(location);
            if (unp != null)
                return unp;

            return null;
        }
    }
}
