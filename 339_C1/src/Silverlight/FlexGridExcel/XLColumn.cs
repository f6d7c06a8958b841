using System;
using System.Globalization;
using System.Xml.Linq;

namespace C1.Silverlight.FlexGridExcel
{
  /// <summary>
  /// Provides a .NET type that represents the WorksheetColumn element. 
  /// </summary>
  public class XLColumn
  {
      /// <summary>
      /// A null element gives an empty col element with no min or max.
      /// </summary>
      public XLColumn(XElement element)
      {
          Element = element ?? new XElement(XLWorkbook.SheetNS + XLConstants.COLUMN);
      }

      /// <summary>
      /// Initializes a new instance of the Column class.
      /// </summary>
      /// <param name="index">Index of the WorkSheet column.</param>
      public XLColumn(int index)
      {
          Element = new XElement(XLWorkbook.SheetNS + XLConstants.COLUMN);
          // min and max are equal, so the element covers just this single column.
          Element.SetAttributeValue(XLConstants.MIN, index);
          Element.SetAttributeValue(XLConstants.MAX, index);
      }

      /// <summary>
      /// The XElement that specifies the Worksheet column.
      /// </summary>
      public XElement Element { get; private set; }

      /// <summary>
      /// A Style index of the Workbook.
      /// </summary>
      public int? Style
      {
          get
          {
              if (Element.Attribute(XLConstants.STYLE) != null)
              {
                  return int.Parse(Element.Attribute(XLConstants.STYLE).Value, CultureInfo.InvariantCulture);
              }
              return null;
          }
          set { Element.SetAttributeValue(XLConstants.STYLE, value); }
      }

      /// <summary>
      /// The column width.
      /// </summary>
      public double? Width
      {
        get 
        {
          if (Element.Attribute(XLConstants.WIDTH) != null)
          {
              double width = double.Parse(Element.Attribute(XLConstants.WIDTH).Value, CultureInfo.InvariantCulture);
              // The getter returns pixels, not the stored character width.
              return CharacterWidthToPixels(width);
          }
          return null;
        }
        set 
        { 
          if (value.HasValue)
          {
              double width = PixelsToCharacterWidth(value.Value);
              Element.SetAttributeValue(XLConstants.WIDTH, width);
              // bestFit and customWidth are written along with width and cleared with it.
              Element.SetAttributeValue(XLConstants.BEST_FIT, 1);
              Element.SetAttributeValue(XLConstants.CUSTOM_WIDTH, 1);
          }
          else
          {
              Element.SetAttributeValue(XLConstants.WIDTH, null);
              Element.SetAttributeValue(XLConstants.BEST_FIT, null);
              Element.SetAttributeValue(XLConstants.CUSTOM_WIDTH, null);
          }
        }
      }

      /// <summary>
      /// Converts Column width in pixels to column width in characters.
      /// </summary>
      /// <param name="pixels">Column width in pixels.</param>
      /// <returns>The approximate column width in character count.</returns>
      private double PixelsToCharacterWidth(double pixels)
      {
          const int DEFAULT_DIGIT_WIDTH_IN_PIXEL = 7;

          // This drops 5 pixels of padding and rounds to two decimals; for example, 75 px gives
          // 70/7 = 10.00 characters.
          var width = (Math.Floor((pixels - 5) / DEFAULT_DIGIT_WIDTH_IN_PIXEL * 100 + 0.5) / 100);

          // The result is rounded up to whole characters, so a round trip can widen the column: 76
          // px gives 10.14, then 11 characters, then 77 px.
          return Math.Ceiling(width);
      }

      /// <summary>
      /// Converts Column width in characters to column width in pixels.
      /// </summary>
      /// <param name="width">Column width in character count.</param>
      /// <returns>The approximate column width in pixels.</returns>
      private double CharacterWidthToPixels(double width)
      {
          const int DEFAULT_DIGIT_WIDTH_IN_PIXEL = 7;

          // 128/7 is integer division and gives 18; for example, 10 characters gives
          // floor((2560+18)/256*7) = 70 px.
          return Math.Floor(((256 * width + Math.Floor((double)(128 / DEFAULT_DIGIT_WIDTH_IN_PIXEL))) / 256) * DEFAULT_DIGIT_WIDTH_IN_PIXEL);
      }
  }

}
