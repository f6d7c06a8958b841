/*
 * Holds an XML font element and reads or writes its bold flag as the presence of a b child
 * element. Equality looks only at that flag.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace C1.Silverlight.FlexGridExcel
{
    public class XLFont
    {
        public XLFont()
        {
            Element = new XElement("font");
        }
        public XLFont(XElement element)
        {
            Element = element ?? new XElement("font");
        }

        // expose the underlying element so users can change as needed
        public XElement Element { get; private set; }

        // properties of objects carry no state, just access the underlying element
        public bool Bold
        {
            get { return Element.Descendants(XLWorkbook.SheetNS + "b").FirstOrDefault() != null; }
            // Setting true adds a b element only when none exists, so repeated sets do not stack
            // elements; setting false removes the first one found.
            set
            {
                var desc = Element.Descendants(XLWorkbook.SheetNS + "b").FirstOrDefault();
                if (value)
                {
                    if (desc == null)
                    {
                        Element.Add(new XElement(XLWorkbook.SheetNS + "b"));
                    }
                }
                else if (desc != null)
                {
                    desc.Remove();
                }
            }
        }

        // structural equality
        public override bool Equals(object obj)
        {
            // Two fonts with the same Bold value are equal even if their other child elements
            // differ.
            var other = obj as XLFont;
            if (other != null)
            {
                return this.Bold.Equals(other.Bold);
            }
            return false;
        }
    }
}
