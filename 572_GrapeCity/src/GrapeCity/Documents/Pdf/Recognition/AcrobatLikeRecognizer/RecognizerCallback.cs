/*
 * Delegate that tells a listener which Stage a Recognizer has reached.
 */
namespace GrapeCity.Documents.Pdf.Recognition.AcrobatLikeRecognizer
{
    internal delegate void RecognizerCallback(Recognizer sender, Stage stage);
}
