/*
 * Supplies code-page encodings whose unencodable characters go to FallbackBuffer instead of the
 * encoding's default replacement.
 */
using System.Text;
using FallbackBuffer = C1.Win.Xhtml.NumberEntityEncoderFallbackBuffer;

#region Encoding exceptions handler
/// <summary>
/// Перекодировщик текста с защитой сохранности кривых символов
/// </summary>
internal sealed class CodePageEncodings : EncoderFallback
{
    internal static Encoding GetEncodingWithFallback(int codePage)
    {
        // Encoding.GetEncoding returns a read-only instance, and setting EncoderFallback on it
        // would throw, so the clone carries the fallback.
        Encoding enc = Encoding.GetEncoding(codePage).Clone() as Encoding;
        enc.EncoderFallback = new CodePageEncodings();
        return enc;
    }

    public override EncoderFallbackBuffer CreateFallbackBuffer()
    {
        return new FallbackBuffer();
    }

    public override int MaxCharCount
    {
        get { return L_MaxChar; }
    }

    private const int L_MaxChar = 8;
}
#endregion
