// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel), which Excel itself serves to an add-in and no
// registry ships: the application's cursor and status bar, and a workbook whose data model holds tables that the
// model's ADO connection evaluates (ADODB.RecordsetClass in Recordset.cs reads them). 030's office.cs declares the
// data model interfaces the add-in embedded; this file adds Application and Workbook and implements them.
// Called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        XlMousePointer Cursor { get; set; }
        bool DisplayStatusBar { get; set; }
        /// <summary>The status bar's text, or false for Excel's own.</summary>
        object StatusBar { get; set; }
    }

    public interface Workbook
    {
        Model Model { get; }
    }

    /// <summary>The Excel application as the add-in sees it.</summary>
    public class ApplicationStandIn : Application
    {
        public ApplicationStandIn()
        {
            Cursor = XlMousePointer.xlDefault;
            StatusBar = false;
        }

        public XlMousePointer Cursor { get; set; }
        public bool DisplayStatusBar { get; set; }
        public object StatusBar { get; set; }
    }

    /// <summary>A workbook whose data model holds the tables added to it.</summary>
    public class WorkbookStandIn : Workbook
    {
        readonly DataModelStandIn _model = new DataModelStandIn();

        public Model Model
        {
            get { return _model; }
        }

        /// <summary>Adds a table to the workbook's data model.</summary>
        public void AddModelTable(System.Data.DataTable table)
        {
            _model.Tables.Add(table);
        }
    }

    class DataModelStandIn : Model, ModelTables, WorkbookConnection, ModelConnection, ADODB.IEvaluator
    {
        internal readonly List<System.Data.DataTable> Tables = new List<System.Data.DataTable>();

        public ModelTables ModelTables
        {
            get { return this; }
        }

        public WorkbookConnection DataModelConnection
        {
            get { return this; }
        }

        /// <summary>The tables are in memory: there is nothing to load.</summary>
        public void Initialize()
        {
        }

        int ModelTables.Count
        {
            get { return Tables.Count; }
        }

        IEnumerator ModelTables.GetEnumerator()
        {
            return Tables.Select(t => (ModelTable)new TableStandIn(t.TableName)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((ModelTables)this).GetEnumerator();
        }

        ModelConnection WorkbookConnection.ModelConnection
        {
            get { return this; }
        }

        object ModelConnection.ADOConnection
        {
            get { return this; }
        }

        void ADODB.IEvaluator.Evaluate(string table, out string[] names, out Type[] types, out IList<object[]> rows)
        {
            var t = Tables.FirstOrDefault(x => x.TableName == table);
            if (t == null)
                throw new System.Runtime.InteropServices.COMException("Query (1, 10) Cannot find table '" + table + "'.");
            var cols = t.Columns.Cast<System.Data.DataColumn>().ToArray();
            names = cols.Select(c => c.ColumnName).ToArray();
            types = cols.Select(c => c.DataType).ToArray();
            rows = t.Rows.Cast<System.Data.DataRow>().Select(r => r.ItemArray).ToList();
        }

        class TableStandIn : ModelTable
        {
            public TableStandIn(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }
    }
}
