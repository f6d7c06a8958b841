// In no part: a data set's query over an XML file (a data source whose provider is XmlFile), written from its
// caller, 015's DataSetHandler: the file the connection string names is read (its schema and rows), and the table
// the command text names is taken (the file's first table where it names none). An error is the document's data
// binding warning (Query is partial in Ex's DataSchema.cs).
using System;

namespace C1.FenleVel.DataBinding
{
    public partial class Query
    {
        /// <summary>The table of the XML file, or null (a warning of <paramref name="owner"/>'s document) where the
        /// file cannot be read or holds no such table.</summary>
        internal System.Data.DataTable LoadXmlTable(IDataBindingOwner owner)
        {
            string fileName = _dataSource != null ? _dataSource.ConnectionProperties.ConnectString : null;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    throw new ArgumentException(Localization.Strings.DataHandlerDataSetSimple.Errors.DataSourceNotDefined);
                System.Data.DataSet data = DatabindingUtils.ReadXmlDataSet(fileName);
                System.Data.DataTable table = string.IsNullOrEmpty(_commandText)
                    ? (data.Tables.Count > 0 ? data.Tables[0] : null)
                    : data.Tables[_commandText.Trim()];
                if (table == null)
                    throw new ArgumentException(string.Format("The XML file {0} has no table {1}.", fileName, _commandText));
                data.Tables.Remove(table);
                return table;
            }
            catch (Exception e)
            {
                owner.GetDocument().AddWarning(GenerateErrorEnum.DataBinding, owner.GetDocumentLocation(),
                    string.Format(Localization.Strings.DataHandlerDataSet.Errors.FillDataTable, _commandText, e.Message));
                return null;
            }
        }
    }
}
