using System.Globalization;
using System.Xml.Linq;

namespace C1.Silverlight.FlexGridExcel
{
    /// <summary>
    /// Wraps an xf cell-format element for the styles part.
    /// </summary>
    public class XLCellFormat
    {
        /// <summary>
        /// Initializes a new instance of the CellFormat class.
        /// </summary>
        public XLCellFormat()
        {
            Element = new XElement(XLWorkbook.SheetNS + XLConstants.CELL_FORMAT);
        }

        /// <summary>
        /// Initializes a new instance of the CellFormat class.
        /// </summary>
        public XLCellFormat(XElement element)
        {
            // A null element is replaced with an empty xf element, so Element is never null.
            Element = element ?? new XElement(XLWorkbook.SheetNS + XLConstants.CELL_FORMAT);
        }

        /// <summary>
        /// The XElement that specifies the CellFormat.
        /// </summary>
        public XElement Element { get; private set; }

        /// <summary>
        /// A non-negative integer that identifies the number format for this CellFormat.
        /// </summary>
        public int? NumberFormatId
        {
            get
            {
                if (Element.Attribute(XLConstants.NUMBER_FORMAT_ID) != null)
                {
                    return int.Parse(Element.Attribute(XLConstants.NUMBER_FORMAT_ID).Value, CultureInfo.InvariantCulture);
                }
                return null;
            }
            set { Element.SetAttributeValue(XLConstants.NUMBER_FORMAT_ID, value); }
        }

        /// <summary>
        /// A non-negative integer that indicates the index of the most recently added Font in the Fonts collection.
        /// </summary>
        public int FontId
        {
            get
            {
                if (Element.Attribute(XLConstants.FONT_ID) != null)
                {
                    return int.Parse(Element.Attribute(XLConstants.FONT_ID).Value, CultureInfo.InvariantCulture);
                }
                // -1 means no fontId attribute, which keeps it apart from font index 0.
                return -1;
            }
            set { Element.SetAttributeValue(XLConstants.FONT_ID, value); }
        }

        /// <summary>
        /// Get or set whether the NumberFormatId is applied to a cell.
        /// </summary>
        public bool ApplyNumberFormat
        {
            get
            {
                // Only the literal "1" reads as true; "true" or a missing attribute reads as
                // false.
                return Element.Attribute(XLConstants.APPLY_NUMBER_FORMAT) != null && Element.Attribute(XLConstants.APPLY_NUMBER_FORMAT).Value.Equals("1");
            }
            set { Element.SetAttributeValue(XLConstants.APPLY_NUMBER_FORMAT, value ? "1" : "0"); }
        }

        /// <summary>
        /// Get or set whether the FontId is applied to a cell.
        /// </summary>
        public bool ApplyFont
        {
            get
            {
                return Element.Attribute(XLConstants.APPLY_FONT) != null && Element.Attribute(XLConstants.APPLY_FONT).Value.Equals("1");
            }
            set { Element.SetAttributeValue(XLConstants.APPLY_FONT, value ? "1" : "0"); }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object, 
        /// otherwise it returns false.</returns>
        public override bool Equals(object obj)
        {
            var cellFormat = obj as XLCellFormat;
            // Two formats match on the two apply flags, FontId and NumberFormatId; other
            // attributes are ignored. GetHashCode is not overridden to match.
            if (cellFormat != null)
                return (ApplyFont.Equals(cellFormat.ApplyFont)) && (ApplyNumberFormat.Equals(cellFormat.ApplyNumberFormat) && (FontId.Equals(cellFormat.FontId) && (NumberFormatId.Equals(cellFormat.NumberFormatId))));
            return false;
        }
    }
}
