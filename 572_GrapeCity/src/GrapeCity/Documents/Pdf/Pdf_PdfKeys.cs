// The PDF names (dictionary keys and values) the resource parsers compare with. Written from their callers
// (ResourceParsers).
namespace GrapeCity.Documents.Pdf
{
    internal static class PdfKeys
    {
        public const string Type = "Type";
        public const string Subtype = "Subtype";
        public const string S = "S";
        public const string CS = "CS";
        public const string Transparency = "Transparency";
        public const string Alpha = "Alpha";
        public const string XObject = "XObject";
        public const string Image = "Image";
        public const string Form = "Form";
        public const string Font = "Font";
        public const string Shading = "Shading";
        public const string Pattern = "Pattern";
        public const string Properties = "Properties";
        public const string ProcSet = "ProcSet";
        public const string ExtGState = "ExtGState";
        public const string ColorSpace = "ColorSpace";
        public const string OCG = "OCG";
        public const string OCMD = "OCMD";
    }
}
