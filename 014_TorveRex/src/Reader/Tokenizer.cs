// Written for this build from its caller, CidTypes' CMapParser (an embedded or ToUnicode CMap program): the lexer of a
// PostScript-like program, which stood in no part. Its values are those of 424's PdfParser, which reads them: a hex or
// literal string its bytes, a number its text, a name its text with '/', an array a List, a dictionary a Dictionary,
// an operator its word.
using System.IO;

internal class Tokenizer
{
    readonly C1.TorveRex.Reader.PdfParser _parser = new C1.TorveRex.Reader.PdfParser();

    public Tokenizer(Stream stream)
    {
        MemoryStream data = new MemoryStream();
        stream.CopyTo(data);
        _parser.Open(data.ToArray());
    }

    /// <summary>
    /// The next value, or null at the end of the program (the keyword null is given as the word "null").
    /// </summary>
    public object m()
    {
        int at = _parser.Position;
        string token = _parser.GetToken();
        if (token == null)
            return null;
        if (token == "null")
            return token;
        _parser.Position = at;
        return _parser.GetObject();
    }
}
