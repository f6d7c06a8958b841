using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using C1.Silverlight.FlexGridExcel;

namespace C1.Silverlight.FlexGridExcel
{
    /// <summary>
    /// Provides a .NET type that represents the WorksheetCell element. 
    /// </summary>
    public class XLCell
    {
        /// <summary>
        /// Initializes a new instance of the XLCell class.
        /// </summary>
        /// <param name="rowIndex">The index of the row that contains the cell.</param>
        /// <param name="cellIndex">The index of the cell within a given row.</param>
        public XLCell(int rowIndex, int cellIndex)
        {
            // New cells carry an A1-style reference such as "B3".
            Element = new XElement(XLWorkbook.SheetNS + XLConstants.CELL);
            Element.SetAttributeValue(XLConstants.REFERENCE, GetCellReference(rowIndex, cellIndex));
        }

        /// <summary>
        /// Initializes a new instance of the XLCell class.
        /// </summary>
        /// <param name="element">The XElement that specifies the cell element.</param>
        public XLCell(XElement element)
        {
            // A null element is replaced with an empty cell element, so Element is never null.
            Element = element ?? new XElement(XLWorkbook.SheetNS + XLConstants.CELL);
        }

        /// <summary>
        /// The XElement that specifies the Cell.
        /// </summary>
        public XElement Element { get; private set; }

        /// <summary>
        /// The Value of the Cell.
        /// </summary>
        public object Value
        {
            get { return Element.Value; }
            set
            {
                //  clear value and descendants
                Element.SetAttributeValue(XLConstants.DATA_TYPE, null);
                // Any earlier value, inline string or type is cleared first so the cell never
                // holds two values.
                Element.DescendantNodes().Remove();
                //  set new value and descendants
                if (value != null)
                {
                    if (value is string)
                    {
                        // Strings are written inline instead of into the shared string table.
                        Element.SetAttributeValue(XLConstants.DATA_TYPE, XLConstants.INLINE_STRING);
                        Element.Add(new XElement(XLWorkbook.SheetNS + XLConstants.RICH_TEXT_INLINE, new XElement(XLWorkbook.SheetNS + XLConstants.TEXT, value)));
                    }
                    else if (value is bool)
                    {
                        Element.SetAttributeValue(XLConstants.DATA_TYPE, XLConstants.BOOLEAN);
                        Element.Add(new XElement(XLWorkbook.SheetNS + XLConstants.CELL_VALUE, (bool)value ? "1" : "0"));
                    }
                    else if (value.GetType().IsNumeric())
                    {
                        Element.SetAttributeValue(XLConstants.DATA_TYPE, XLConstants.NUMBER);
                        Element.Add(new XElement(XLWorkbook.SheetNS + XLConstants.CELL_VALUE, value));
                    }
                    else if (value is byte[])
                    {
                        //  binary values are not written
                    }
                    else
                    {
                        //  convert unknown type to string
                        Element.SetAttributeValue(XLConstants.DATA_TYPE, XLConstants.INLINE_STRING);
                        Element.Add(new XElement(XLWorkbook.SheetNS + XLConstants.RICH_TEXT_INLINE, new XElement(XLWorkbook.SheetNS + XLConstants.TEXT, value.ToString())));
                    }
                }
            }
        }

        /// <summary>
        /// A Boolean that indicates whether the Cell contains a shared String.
        /// </summary>
        public bool IsSharedString 
        {
            // Only a type attribute of "s" counts; inline strings return false.
            get { return Element.Attribute(XLConstants.DATA_TYPE) != null && Element.Attribute(XLConstants.DATA_TYPE).Value.Equals(XLConstants.SHARED_STRING); }
        }

        /// <summary>
        /// A non-negative integer that indicates the zero-based index of the Style associated with the Cell. 
        /// </summary>
        public int? Style
        {
            get 
            {
                if (Element.Attribute(XLConstants.STYLE) != null)
                {
                    // Attribute values are parsed with the invariant culture so that reading them
                    // does not depend on the user's locale.
                    return int.Parse(Element.Attribute(XLConstants.STYLE).Value, CultureInfo.InvariantCulture);
                }
                return null;
            }
            set { Element.SetAttributeValue(XLConstants.STYLE, value); }
        }

        /// <summary>
        /// colIndex is zero-based: 0 is A, 25 is Z, 26 is AA. The row number is appended as given.
        /// </summary>
        private string GetCellReference(int rowIndex, int colIndex)
        {
            //  convert column index into A,B,...,Z,AA,AB,...,AZ,BA,BB,...,BZ
            StringBuilder sb = new StringBuilder();
            int i = colIndex;
            while (true)
            {
                // 65 is 'A'; each pass emits the lowest letter.
                char ch = (char)((i % 26) + 65);
                sb.Insert(0, ch);
                i /= 26;
                if (i == 0)
                {
                    break;
                }
                // The decrement makes it bijective base 26; for 26: 26%26=0 gives A, 26/26=1,
                // minus 1 is 0, which gives A, so "AA".
                i--;
            }
            //  convert row index into integer
            sb.Append(rowIndex);
            return sb.ToString();
        }
    }
}
