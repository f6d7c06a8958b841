// Written from its callers (296_C1WinBrateTra's BaseFilter and ColumnFilter, 354_BrateTra's ColumnFilterManager):
// the column filter interface of the newer version, which adds the filter's own XML definition to IC1ColumnFilter.
using System.Xml;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// A column filter that writes and reads its own definition as XML.
    /// </summary>
    public interface IC1ColumnFilter2 : IC1ColumnFilter
    {
        /// <summary>
        /// Reads the filter's definition from the element the reader is positioned on.
        /// </summary>
        void ReadXmlDefinition(XmlReader xr);
        /// <summary>
        /// Writes the filter's definition into the element the writer has open.
        /// </summary>
        void WriteXmlDefinition(XmlWriter xw);
    }
}
