using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Recognition
{
    /// <summary>
    /// Specifies recognition algorithms.
    /// </summary>
    /// <seealso cref="RecognitionParams"/>
    /// <seealso cref="IAcrobatLikeRecognitionOptions"/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum RecognitionAlgorithm
    {
        /// <summary>
        /// Recognition algorithm similar to that in Adobe Acrobat.
        /// </summary>
        AcrobatLike
    }
}
