/*
 * Wraps a PDF annotation object and exposes its rectangle, text contents and name. Parse chooses
 * the concrete subclass from /Subtype through a static registry of factories, and each subclass
 * constructor reads its own entries after the base constructor has read the shared ones.
 */
using System.Collections.Generic;
using System.Text;
using Windows.Foundation;

namespace C1.Xaml.Pdf.Reader
{
    internal abstract class PdfAnnotationBase : PdfObjectWrapper
    {
        private static readonly Dictionary<string, CreateAnnotationDelegate> s_AnnotationTypes;

        private delegate PdfAnnotationBase CreateAnnotationDelegate(PdfObject pdfObject);

        static PdfAnnotationBase()
        {
            s_AnnotationTypes = new Dictionary<string, CreateAnnotationDelegate>();
            // Only Link is registered, so every other subtype makes Parse return null.
            s_AnnotationTypes.Add("Link", po => new PdfLink(po));
        }

        /// <summary>
        /// PdfObject is assigned before the reads below, because they all go through it.
        /// </summary>
        public PdfAnnotationBase(PdfObject pdfObject)
        {
            this.PdfObject = pdfObject;

            Rect rect;
            PdfObject.TryGetRect("/Rect", out rect);
            _rect = rect;

            _contents = PdfObject.GetString("/Contents");
            _name = PdfObject.GetString("/NM");
        }

        /// <summary>
        /// The subtype has its leading '/' removed, so "/Link" becomes "Link". A missing or empty
        /// subtype returns null.
        /// </summary>
        public static PdfAnnotationBase Parse(PdfObject pdfObject)
        {
            var subtype = pdfObject.GetString("/Subtype");
            if (string.IsNullOrEmpty(subtype))
                return null;
            CreateAnnotationDelegate creator;
            if (!s_AnnotationTypes.TryGetValue(subtype.Substring(1), out creator))
                return null;
            return creator.Invoke(pdfObject);
        }

        private Rect _rect;

        private string _contents;

        private string _name;

        /// <summary>
        /// The location of the annotation expressed in pdf units relatively to the page's default user space (User Space Units = Pdf Size Units)
        /// </summary>
        public Rect Rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        /// <summary>
        /// Contents of the annotation
        /// </summary>
        public string Contents
        {
            get { return _contents; }
            set { _contents = value; }
        }

        /// <summary>
        /// Name of the annotation
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    internal class PdfAnnotations : List<PdfAnnotationBase>
    {
    }
}
