/*
 * Reads the tables of an Excel workbook's data model and exports a user-chosen subset into a
 * DataEngine workspace folder. The static ExportToDataEngine drives the flow: GetModelTables lists
 * each table with its column names, a DataSelectorForm shows them, and the instance
 * ExportToDataEngine streams each checked table through an ADODBReader into Connector.GetTable and
 * saves the workspace. Both steps query the model with a DAX EVALUATE over the model's ADO
 * connection. _model is set by GetModelTables and read by the export, so both must run on the same
 * instance in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ADODB;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using C1.DataEngine.ExcelAddIn.Properties;

namespace C1.DataEngine.ExcelAddIn
{
    [ComVisible(true)]
    public class DataModel: StandardOleMarshalObject, IDataModel
    {
        /// <summary>
        /// Set by GetModelTables; the export uses its ADO connection.
        /// </summary>
        Model _model;

        #region get tables
        /// <summary>
        /// Initialize is called before ModelTables is read; throws when there is no workbook or the
        /// model has no tables.
        /// </summary>
        Model GetModel(Workbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException(Resources.sNoWorkbook);
            }
            var m = workbook.Model;
            m.Initialize();
            if (m.ModelTables.Count == 0)
            {
                throw new ArgumentException(Resources.sNoDataTables);
            }
            return m;
        }

        public IDataTable[] GetModelTables(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            var app = Globals.DataEngineAddIn.Application;
            // Saved so the finally block can restore the user's status bar setting.
            var st = app.DisplayStatusBar;
            try
            {
                app.Cursor = XlMousePointer.xlWait;
                app.DisplayStatusBar = true;
                app.StatusBar = Resources.sGettingTables;
                _model = GetModel(workbook);
                var tables = new List<IDataTable>();
                foreach (ModelTable t in _model.ModelTables)
                {
                    var rs = new Recordset();
                    try
                    {
                        var ccols = new List<IDataColumn>();
                        // Quotes the table name for DAX by doubling single quotes, so O'Brien
                        // becomes EVALUATE 'O''Brien'.
                        var sql = string.Format("EVALUATE '{0}'", t.Name.Replace("'", "''"));
                        rs.Open(sql, _model.DataModelConnection.ModelConnection.ADOConnection, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockReadOnly);
                        foreach (ADODB.Field f in rs.Fields)
                        {
                            // Only the field names are read; the recordset is closed in finally
                            // before the next table, even if the query fails.
                            ccols.Add(new DataColumn(f.Name));
                        }
                        tables.Add(new DataTable(t.Name, ccols.ToArray()));
                    }
                    finally
                    {
                        rs.Close();
                    }
                }
                return tables.ToArray();
            }
            finally
            {
                app.Cursor = XlMousePointer.xlDefault;
                // Setting StatusBar to false returns the status bar text to Excel.
                app.StatusBar = false;
                app.DisplayStatusBar = st;
            }
        }
        #endregion

        #region export
        public void ExportToDataEngine(IDataTable[] tables, string folder)
        {
            var app = Globals.DataEngineAddIn.Application;
            var st = app.DisplayStatusBar;
            Workspace workspace = null;
            try
            {
                app.Cursor = XlMousePointer.xlWait;
                app.DisplayStatusBar = true;
                app.StatusBar = Resources.sExporting;

                // make sure wh export to the right folder
                workspace = new Workspace();
                workspace.Init(folder);
                foreach (DataTable table in tables)
                {
                    // Unchecked tables are skipped; the reader built from the table also drops
                    // unchecked columns and applies aliases.
                    if (table.Checked)
                    {
                        var rs = new ADODB.Recordset();
                        try
                        {
                            var sql = string.Format("EVALUATE '{0}'", table.Name.Replace("'", "''"));
                            rs.Open(sql, _model.DataModelConnection.ModelConnection.ADOConnection, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockReadOnly);
                            var reader = new ADODBReader(rs, table);
                            Connector.GetTable(workspace, reader, table.Alias);
                        }
                        finally
                        {
                            rs.Close();
                        }
                    }
                }
                // Runs only after every checked table has been read; the finally block disposes
                // the workspace whether or not export succeeded.
                workspace.Save();
            }
            finally
            {
                if (workspace != null)
                {
                    workspace.Dispose();
                }
                app.Cursor = XlMousePointer.xlDefault;
                app.StatusBar = false;
                app.DisplayStatusBar = st;
            }
        }

        /// <summary>
        /// Returns false without exporting when the dialog is cancelled; the same table objects go
        /// to the form and to the export, so any Checked or Alias values set on them during the
        /// dialog are what the export uses.
        /// </summary>
        public static bool ExportToDataEngine(Workbook workbook, string folder)
        {
            var dm = new DataModel();
            var tables = dm.GetModelTables(workbook);
            var df = new DataSelectorForm { Tables = tables };
            if (df.ShowDialog() == DialogResult.Cancel)
            {
                return false;
            }
            dm.ExportToDataEngine(tables, folder);
            return true;
        }
        #endregion
    }    
}
