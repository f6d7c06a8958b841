// Written from its callers: the data provider choice, the recordset interface a data source accepts, the small
// table the calculated fields are stored in, and the XML wrappers a report definition is read through; no file of
// this part declares them. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
#if WINFORMS
using System.Xml;
#else
using Windows.Data.Xml.Dom;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>The kind of data link a data source uses.</summary>
    public enum DataProvider
    {
        /// <summary>Chosen from the connection string.</summary>
        Auto,
        /// <summary>An object the program hands in (a list or a recordset).</summary>
        ExternalObject,
        /// <summary>An SQLite database.</summary>
        SQLite,
    }

    /// <summary>
    /// A forward and backward recordset a data source can read its records from: a cursor, bookmarks to come back
    /// to a record, and the names, types and values of the fields.
    /// </summary>
    public interface IBraneLiaRecordset
    {
        /// <summary>The names of the fields.</summary>
        string[] GetFieldNames();
        /// <summary>The types of the fields.</summary>
        Type[] GetFieldTypes();
        /// <summary>The value of a field of the current record.</summary>
        object GetFieldValue(int fieldIndex);
        /// <summary>Whether the cursor is before the first record.</summary>
        bool BOF();
        /// <summary>Whether the cursor is after the last record.</summary>
        bool EOF();
        /// <summary>Moves to the first record.</summary>
        void MoveFirst();
        /// <summary>Moves to the last record.</summary>
        void MoveLast();
        /// <summary>Moves to the previous record.</summary>
        void MovePrevious();
        /// <summary>Moves to the next record.</summary>
        void MoveNext();
        /// <summary>A bookmark of the current record.</summary>
        int GetBookmark();
        /// <summary>Moves to a bookmarked record.</summary>
        void SetBookmark(int bookmark);
        /// <summary>The number of records.</summary>
        int Count { get; }
    }

#if !WINFORMS // Windows Forms reads definitions through the library's wrappers (C1.Win.BeldaTor.Serialization)
    /// <summary>A node of an XML report definition.</summary>
    internal abstract class XmlNodeWrapperBase
    {
        /// <summary>The XML element the document library's serializer reads.</summary>
        public abstract XmlElement Element { get; }
        public abstract string Name { get; }
        public abstract string GetInnerText();
        public abstract XmlNodeWrapperBase GetParent();
        public abstract XmlNodeWrapperBase GetFirstChild();
        public abstract IEnumerable<XmlNodeWrapperBase> GetChildren();

        public static implicit operator XmlElement(XmlNodeWrapperBase node)
        {
            return node == null ? null : node.Element;
        }
    }

    /// <summary>An XML document holding one or more report definitions.</summary>
    internal abstract class XmlDocumentWrapperBase
    {
        public abstract XmlNodeWrapperBase Root { get; }
        /// <summary>The elements with a tag name, in document order.</summary>
        public abstract IList<XmlNodeWrapperBase> GetElementsByTagName(string name);
    }

    /// <summary>An XML document read with the XML DOM the document library's serializer reads (Windows.Data.Xml.Dom).</summary>
    internal class XDocumentWrapper : XmlDocumentWrapperBase
    {
        private readonly XmlDocument _doc;

        private XDocumentWrapper(XmlDocument doc)
        {
            _doc = doc;
        }

        public static XDocumentWrapper FromStream(Stream stream)
        {
            using (var reader = new StreamReader(stream))
                return FromString(reader.ReadToEnd());
        }

        public static XDocumentWrapper FromString(string s)
        {
            var doc = new XmlDocument();
            doc.LoadXml(s);
            return new XDocumentWrapper(doc);
        }

        public static XDocumentWrapper FromFile(string fileName)
        {
            return FromString(File.ReadAllText(fileName));
        }

        public override XmlNodeWrapperBase Root
        {
            get { return Wrap(_doc.DocumentElement); }
        }

        public override IList<XmlNodeWrapperBase> GetElementsByTagName(string name)
        {
            var result = new List<XmlNodeWrapperBase>();
            foreach (IXmlNode n in _doc.GetElementsByTagName(name))
                if (n is XmlElement e)
                    result.Add(Wrap(e));
            return result;
        }

        internal static XmlNodeWrapperBase Wrap(XmlElement e)
        {
            return e == null ? null : new Node(e);
        }

        private class Node : XmlNodeWrapperBase
        {
            private readonly XmlElement _e;

            public Node(XmlElement e)
            {
                _e = e;
            }

            public override XmlElement Element { get { return _e; } }

            public override string Name { get { return _e.TagName; } }

            public override string GetInnerText()
            {
                return _e.InnerText;
            }

            public override XmlNodeWrapperBase GetParent()
            {
                return Wrap(_e.ParentNode as XmlElement);
            }

            public override XmlNodeWrapperBase GetFirstChild()
            {
                for (IXmlNode n = _e.FirstChild; n != null; n = n.NextSibling)
                    if (n is XmlElement e)
                        return Wrap(e);
                return null;
            }

            public override IEnumerable<XmlNodeWrapperBase> GetChildren()
            {
                for (IXmlNode n = _e.FirstChild; n != null; n = n.NextSibling)
                    if (n is XmlElement e)
                        yield return Wrap(e);
            }
        }
    }
#endif
}

#if WINFORMS
namespace C1.Win.FlexReport.DataAccessEngine
#else
namespace C1.Xaml.FlexReport.DataAccessEngine
#endif
{
    /// <summary>
    /// A small in-memory table: typed columns and rows of values, each value converted to its column's type with
    /// the table's culture. The report keeps its calculated fields' values in it, one row a record.
    /// </summary>
    internal class DataTable
    {
        private readonly DataColumnCollection _columns;
        private int _count;

        public DataTable()
        {
            _columns = new DataColumnCollection(this);
        }

        /// <summary>The culture values are converted with.</summary>
        public CultureInfo Culture { get; set; }

        public DataColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>The number of rows.</summary>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>Adds a row of default values.</summary>
        public void Add()
        {
            foreach (var c in _columns)
                c.AddRow();
            _count++;
        }

        /// <summary>Gets or sets a value by row and column.</summary>
        public object this[int row, int column]
        {
            get { return _columns[column][row]; }
            set { _columns[column].SetValue(row, value); }
        }
    }

    /// <summary>The columns of a <see cref="DataTable"/>.</summary>
    internal class DataColumnCollection : List<DataColumn>
    {
        private readonly DataTable _table;

        public DataColumnCollection(DataTable table)
        {
            _table = table;
        }

        public DataColumn Add(string name, Type type)
        {
            var c = new DataColumn(_table, name, type);
            for (int i = 0; i < _table.Count; i++)
                c.AddRow();
            Add(c);
            return c;
        }
    }

    /// <summary>A typed column of a <see cref="DataTable"/>.</summary>
    internal class DataColumn
    {
        private readonly DataTable _table;
        private readonly List<object> _values = new List<object>();

        public DataColumn(DataTable table, string name, Type type)
        {
            _table = table;
            ColumnName = name;
            DataType = type ?? typeof(object);
        }

        public string ColumnName { get; }
        public Type DataType { get; }

        public object this[int row]
        {
            get { return _values[row]; }
        }

        internal void AddRow()
        {
            _values.Add(DataType.IsValueType && Nullable.GetUnderlyingType(DataType) == null ? Activator.CreateInstance(DataType) : null);
        }

        internal void SetValue(int row, object value)
        {
            if (value != null && value != DBNull.Value && !DataType.IsInstanceOfType(value) && DataType != typeof(object))
            {
                Type t = Nullable.GetUnderlyingType(DataType) ?? DataType;
                value = t.IsEnum ? Enum.ToObject(t, value) : Convert.ChangeType(value, t, _table.Culture ?? CultureInfo.CurrentCulture);
            }
            _values[row] = value;
        }
    }
}

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>A context a program hands in to resolve names in report scripts before the report's own.</summary>
    public interface IReportScriptContext
    {
        /// <summary>Whether the context defines the name.</summary>
        bool IsNameDefined(string name);
        /// <summary>The value of a name.</summary>
        object GetObjectByName(string name);
    }
}

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    /// <summary>Creates an aggregate (Sum, Avg, ...) bound to a script context.</summary>
    internal delegate ScriptAggregate CreateScriptAggregate(ReportScriptContextBase scriptContext);
}

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
#if WINFORMS
    using C1.Win.BeldaTor;
    using C1.Win.BeldaTor.Serialization;
#else
    using C1.Xaml.Document;
    using C1.Xaml.Document.Serialization;
#endif

    /// <summary>
    /// The saved properties of a document parameter (its name, type, prompt, flags and value), which the report
    /// parameter's table extends; the document project builds a parameter class without a property table.
    /// </summary>
    internal class ParameterPropsTable<T> : C1PropsTable<T> where T : Parameter, IC1Serializable
    {
        public ParameterPropsTable()
        {
            RegisterProp("Name", (w, o) => w.WriteIfNotNullOrEmpty("Name", o.Name), (r, o) => o.Name = r.ReadString());
            RegisterProp("DataType", (w, o) => w.WriteEnum("DataType", o.DataType), (r, o) => o.DataType = r.ReadEnum<ParameterType>());
            RegisterProp("Prompt", (w, o) => w.WriteIfNotNullOrEmpty("Prompt", o.Prompt), (r, o) => o.Prompt = r.ReadString());
            RegisterProp("Hidden", (w, o) => w.WriteBool("Hidden", o.Hidden, false), (r, o) => o.Hidden = r.ReadBool());
            RegisterProp("Nullable", (w, o) => w.WriteBool("Nullable", o.Nullable, false), (r, o) => o.Nullable = r.ReadBool());
            RegisterProp("AllowBlank", (w, o) => w.WriteBool("AllowBlank", o.AllowBlank, false), (r, o) => o.AllowBlank = r.ReadBool());
            RegisterProp("MultiValue", (w, o) => w.WriteBool("MultiValue", o.MultiValue, false), (r, o) => o.MultiValue = r.ReadBool());
            RegisterProp("Value", (w, o) => { if (o.Value != null) w.WriteObject("Value", o.Value, false, true, false); }, (r, o) => o.Value = r.ReadObject(null));
        }
    }
}

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System.Reflection;

    /// <summary>
    /// A recordset class that an external assembly provides: the data source's record source names the class (and
    /// its parameters after a ';'), the connection string names the assembly.
    /// </summary>
    public interface IBraneLiaExternalRecordset
    {
        /// <summary>Gets or sets the parameters given after the class name.</summary>
        string Params { get; set; }
        /// <summary>The recordset the report reads.</summary>
        IBraneLiaRecordset GetRecordset();
    }

    public partial class ExternalObjectLink
    {
        /// <summary>
        /// The assembly the connection string names (its name, or a file name whose name without extension is the
        /// assembly's); null when it does not load.
        /// </summary>
        private static Assembly GetExternalAssembly(string connectionString, BraneLia report)
        {
            if (string.IsNullOrEmpty(connectionString))
                return null;
            string name = connectionString.Trim();
            if (name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                name = System.IO.Path.GetFileNameWithoutExtension(name);
            try
            {
                return Assembly.Load(new AssemblyName(name));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
