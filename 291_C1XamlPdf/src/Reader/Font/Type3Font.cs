namespace C1.Xaml.Pdf.Reader.Font
{
  /// <summary>
  /// Class represents 8-bit based single byte font describing glyph shape in pdf path drawing operations.
  /// </summary>
  internal class Type3Font : SimpleFont
  {
    public Windows.Foundation.Rect FontBBox;

    /// <summary>
    /// Creates new instance of the Type3Font class using PdfObject and its subobjects 
    /// to read Type3 font parameters.
    /// </summary>
    public Type3Font(PdfObject pdfObject) : base(pdfObject)
    {
      // A missing or unreadable /FontBBox gives a default Rect of zero size at the origin. This
      // field is separate from the descriptor's FontBBox.
      if (!pdfObject.TryGetRect("/FontBBox", out FontBBox))
        FontBBox = new Windows.Foundation.Rect();
    }
  }
}
