// DatabindingUtils' readers of XML data files, in no part: a report's data source over an XML file (017's
// DataSource) and its data links (155's DataLink) read the file's schema, or its schema and data, into an ADO.NET
// set of tables. Written from them.
namespace C1.FenleVel.DataBinding
{
    internal static partial class DatabindingUtils
    {
        /// <summary>The tables the XML file describes (its schema only: inline or inferred from its elements).</summary>
        public static System.Data.DataSet ReadXmlSchema(string fileName)
        {
            var dataSet = new System.Data.DataSet();
            dataSet.ReadXmlSchema(fileName);
            return dataSet;
        }

        /// <summary>The tables of the XML file with their rows.</summary>
        public static System.Data.DataSet ReadXmlDataSet(string fileName)
        {
            var dataSet = new System.Data.DataSet();
            dataSet.ReadXml(fileName);
            return dataSet;
        }
    }
}
