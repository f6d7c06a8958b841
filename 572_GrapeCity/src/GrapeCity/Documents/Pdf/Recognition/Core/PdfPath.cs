/*
 * Pairs a content-stream path with its matrix, operator name and operator index.
 */
using System.Numerics;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
  class PdfPath
  {
    public ContentStreamProcessor.Path Path;
    public Matrix3x2 Matrix;
    public string OperatorName;
    public int OperatorIndex;
  }
}
