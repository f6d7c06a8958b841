// Namespaces that the library's files name in their usings and that hold nothing here: the types the files use
// from them stand in the namespaces where the rest of the library has them. Declared so the usings resolve.
namespace GrapeCity.Documents.Pdf.Articles { }
namespace GrapeCity.Documents.Pdf.FontEmbedding.TrueType { }
namespace GrapeCity.Documents.Pdf.FontEmbedding.OpenType { }
namespace GrapeCity.Documents.Pdf.FontEmbedding.Type1 { }
namespace GrapeCity.Documents.Platform { }
namespace GrapeCity.Documents.Pdf.Utilities { }
namespace GrapeCity.Documents.Pdf.Graphics.Colors { }
namespace GrapeCity.Documents.Pdf.Internal { }
namespace GrapeCity.Documents.Drawing.Internal { }
namespace GrapeCity.Documents.Pdf.Operators { }
namespace GrapeCity.Documents.Pdf.Primitives { }
namespace GrapeCity.Documents.Pdf.Text.Truetype { }
namespace GrapeCity.Documents.Pdf.Fonts { }
namespace GrapeCity.Documents.Pdf.Filter { }
namespace GrapeCity.Documents.Pdf.Encryption { }
namespace GrapeCity.Documents.Pdf.Presentation { }
namespace GrapeCity.Documents.Pdf.Utils { }
namespace GrapeCity.Documents.Pdf.Core { }
namespace GrapeCity.Documents.Pdf.Resources { }
namespace GrapeCity.Documents.Pdf.Operations { }
namespace GrapeCity.Documents.Pdf.Parsing { }
