using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using C1.Data;
using C1.Data.SchemaObjects;

namespace Examples
{
    // The schema designer's data library in a program of its own: a small SQLite database
    // (Mono.Data.Sqlite), a schema with a custom connection naming that provider's types, one table
    // whose fields are read from the database and a data set definition, saved as the designer
    // saves it and loaded back. The program then fills a data set, edits a row and writes it back:
    // the data set checks its licence when it is created, and the refusal ends the example there.
    public static class DataLibrary
    {
        const string Provider = "Mono.Data.Sqlite";

        public static void Run(string[] args)
        {
            string dir = Path.Combine(Path.GetTempPath(), "DataLibraryExample");
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "orders.db");
            string connectionString = "Data Source=" + db + ";Version=3";
            File.Delete(db);
            CreateDatabase(connectionString);
            Console.WriteLine("DataLibrary: database " + db + " with table Orders, 2 rows");

            // The designer's way: a custom connection added to the schema, its provider set in the
            // property grid, a table on it whose fields are retrieved, a data set definition.
            var schema = new Schema();
            var connection = new C1CustomConnection(schema) { Name = "Connection", ConnectionString = connectionString };
            CustomProviderInfo provider = connection.CustomProviderInfo;
            provider.AssemblyName = Provider;
            provider.ConnectionTypeName = Provider + ".SqliteConnection";
            provider.CommandTypeName = Provider + ".SqliteCommand";
            provider.ParameterTypeName = Provider + ".SqliteParameter";
            provider.DataAdapterTypeName = Provider + ".SqliteDataAdapter";
            var table = new DbTable(schema) { Name = "Orders", Connection = connection, DbTableName = "Orders" };
            table.RetrieveFields();
            var def = new DataSetDef(schema) { Name = "OrdersSet" };
            new TableView(def, table) { Name = "Orders" };
            string path = Path.Combine(dir, "Orders.xml");
            schema.Save(path);
            Console.WriteLine("DataLibrary: schema saved to " + path);

            // A program loads the saved schema.
            Schema loaded = Schema.Load(path);
            var loadedTable = (DbTable)loaded.Tables["Orders"];
            var loadedConnection = (C1CustomConnection)loadedTable.Connection;
            Console.WriteLine("DataLibrary: loaded connection " + loadedConnection.Name + " (" + loadedConnection.ConnectionType + ", "
                + loadedConnection.CustomProviderInfo.ConnectionTypeName + "), table " + loadedTable.Name + " fields "
                + string.Join(", ", FieldNames(loadedTable)) + ", data set " + loaded.DataSetDefs[0].Name);
            loadedTable.RetrieveFields();
            Console.WriteLine("DataLibrary: fields retrieved again through the loaded connection: " + string.Join(", ", FieldNames(loadedTable)));

            C1DataSet dataSet;
            try
            {
                dataSet = new C1DataSet();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("DataLibrary: data set refused by the licence check: " + e.Message);
                return;
            }
            var schemaDef = new C1SchemaDef();
            schemaDef.SetSchema(loaded);
            dataSet.SchemaDef = schemaDef;
            dataSet.DataSetDef = "OrdersSet";
            dataSet.Fill();
            C1DataRow row = dataSet.TableViews["Orders"].Rows[0];
            row["Customer"] = "Edited";
            dataSet.Update();
            Console.WriteLine("DataLibrary: filled, row 1 edited and written back");
        }

        static string[] FieldNames(Table table)
        {
            var names = new string[table.Fields.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = table.Fields[i].Name;
            return names;
        }

        // Mono.Data.Sqlite comes from Mono's GAC, loaded by its name.
        static void CreateDatabase(string connectionString)
        {
            Assembly sqlite = Assembly.Load(Provider + ", Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            using (var conn = (IDbConnection)Activator.CreateInstance(sqlite.GetType(Provider + ".SqliteConnection"), connectionString))
            {
                conn.Open();
                IDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "CREATE TABLE Orders (Id INTEGER PRIMARY KEY, Customer TEXT, Amount REAL)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO Orders (Id, Customer, Amount) VALUES (@id, @customer, @amount)";
                foreach (object[] values in new[] { new object[] { 1, "Ann", 10.5 }, new object[] { 2, "Bob", 20.0 } })
                {
                    cmd.Parameters.Clear();
                    AddParameter(cmd, "@id", values[0]);
                    AddParameter(cmd, "@customer", values[1]);
                    AddParameter(cmd, "@amount", values[2]);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        static void AddParameter(IDbCommand cmd, string name, object value)
        {
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value;
            cmd.Parameters.Add(p);
        }
    }
}
