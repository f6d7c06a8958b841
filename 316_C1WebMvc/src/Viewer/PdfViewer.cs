using System.Web;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Viewer
{
    /// <summary>
    /// Provides users with the PDF document viewer.
    /// </summary>
    public class PdfViewer : ViewerBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfViewer"/> class.
        /// </summary>
        public PdfViewer()
        {
            // Every setting comes from ViewerBase; this viewer adds no members of its own.
            Initialize();
        }
        private void Initialize()
        {


        }
    }
}
