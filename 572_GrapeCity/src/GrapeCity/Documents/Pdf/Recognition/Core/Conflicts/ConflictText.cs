/*
 * Abstract base for text conflicts; it adds nothing to ConflictBase.
 */
using static GrapeCity.Documents.Pdf.Text.Font;

namespace GrapeCity.Documents.Pdf.Recognition.Core.Conflicts
{
  internal abstract class ConflictText : ConflictBase
  {
  }
}
