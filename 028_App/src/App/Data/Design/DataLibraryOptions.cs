/*
 * Holds the design-time options for building a data objects library and moves them to and from one
 * XML string. The options are whether to include a version resource, a key file, delay signing,
 * the RecreateOnSave flag, an output path and the version values. SaveToString and LoadFromString
 * are the single format. The type converter, ISerializable and the C1SchemaDef constructor all use
 * the short form; the Xml property uses the full form, which adds the output path and version
 * attributes. Version values live in a Hashtable keyed by attribute name, which VersionInfoTable
 * exposes as an editable two-column DataTable.
 */
using System;
using System.Collections;
using C1.Data.SchemaObjects;
using System.Xml;
using System.Data;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Data.Design
{
    #region DataLibraryOptionsConverter
    [
	  ToolboxItem(false),
	  Browsable(false)
    ]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataLibraryOptionsConverter : C1.Data.SchemaObjects.Xml2ObjectConverter
    {
        /// <summary>
        /// Uses the short form, so the output path and version values are not part of the converted
        /// string.
        /// </summary>
        protected internal override string FromObjectToString(object value)
        {
            DataLibraryOptions opt = value as DataLibraryOptions;
            return opt.SaveToString(false);
        }

        /// <summary>
        /// A fresh instance reads only the four OPTIONS attributes. AutoincrementBuild is never
        /// written by SaveToString, so it comes back false, and VersionInfo comes back empty.
        /// </summary>
        protected internal override object FromStringToObject(string str)
        {
            DataLibraryOptions options = new DataLibraryOptions();
            options.LoadFromString(str, false);
            return options;
        }

        protected internal override Type ObjectType
        {
            get
            {
                return typeof(DataLibraryOptions);
            }
        }
    }
    #endregion

    #region DataLibraryOptions
    [
    EditorBrowsable(EditorBrowsableState.Never),
    Serializable,
    TypeConverter(typeof(DataLibraryOptionsConverter))
    ]
    public class DataLibraryOptions : ISerializable
    {
        #region Fields

        /// <summary>
        /// VersionInfoTable adds these keys with an empty value when they are absent. They are the
        /// same seven keys that LoadVersionFromFile writes.
        /// </summary>
        private static string[] _notModified = new string[]
            {"ProductName", "AssemblyVersion", "AssemblyFileVersion", "CompanyName", "LegalCopyright", "LegalTrademark",
             "Description"};

        private bool _autoIncrementBuild;
        private bool _includeVersion;
        private bool _delaySigning = false;
        private bool _recreateOnSave = true;
        private string _fullPathName = "";
        private string _snkFile = "";

        /// <summary>
        /// SaveToString uses the keys directly as XML attribute names, so each key must be a valid
        /// XML name or CreateAttribute throws.
        /// </summary>
        private Hashtable _versionInfo = new Hashtable();
        #endregion

        #region Constructors
        public DataLibraryOptions()
        {
        }

        /// <summary>
        /// Reads the short form from a C1SchemaDef's SerializedDesignTimeOptionsXML. Any other
        /// component, or null, leaves the defaults in place.
        /// </summary>
        public DataLibraryOptions(IComponent c)
        {
            C1SchemaDef schema = c as C1SchemaDef;
            if (schema == null)
                return;
            LoadFromString(schema.SerializedDesignTimeOptionsXML, false);
        }
        /// <summary>
        /// Counterpart of GetObjectData: the whole state travels as one short-form string stored
        /// under the name "Data".
        /// </summary>
        protected DataLibraryOptions(SerializationInfo si, StreamingContext context)
        {
            string xml = (string)si.GetValue("Data", typeof(string));
            LoadFromString(xml, false);
        }
        #endregion

        #region public
        #region methods
        void ISerializable.GetObjectData(SerializationInfo si, StreamingContext context)
        {
            si.AddValue("Data", SaveToString(false), typeof(string));
        }

        /// <summary>
        /// Only when at least one of the seven checked fields is non-empty does it clear the
        /// version table, refill it and turn IncludeVersion on; otherwise nothing changes.
        /// ProductVersion is stored as AssemblyVersion, and Description takes Comments, while
        /// FileDescription is only checked. FileVersionInfo.GetVersionInfo throws
        /// FileNotFoundException for a missing file.
        /// </summary>
        public void LoadVersionFromFile(string path)
        {
            FileVersionInfo fi = FileVersionInfo.GetVersionInfo(path);
            if ((fi.ProductName != null && fi.ProductName.Length > 0)
                || (fi.ProductVersion != null && fi.ProductVersion.Length > 0)
                || (fi.CompanyName != null && fi.CompanyName.Length > 0)
                || (fi.LegalCopyright != null && fi.LegalCopyright.Length > 0)
                || (fi.LegalTrademarks != null && fi.LegalTrademarks.Length > 0)
                || (fi.FileVersion != null && fi.FileVersion.Length > 0)
                || (fi.FileDescription != null && fi.FileDescription.Length > 0))
            {
                IncludeVersion = true;
                _versionInfo.Clear();
                _versionInfo.Add("AssemblyVersion", fi.ProductVersion);
                _versionInfo.Add("AssemblyFileVersion", fi.FileVersion);
                _versionInfo.Add("CompanyName", fi.CompanyName);
                _versionInfo.Add("LegalTrademark", fi.LegalTrademarks);
                _versionInfo.Add("LegalCopyright", fi.LegalCopyright);
                _versionInfo.Add("ProductName", fi.ProductName);
                _versionInfo.Add("Description", fi.Comments);
            }
        }

        internal void IncrementAssemblyRevision()
        {
            if (AutoincrementBuild && _includeVersion && _versionInfo["AssemblyFileVersion"] != null)
            {
                Version v = new Version(_versionInfo["AssemblyFileVersion"].ToString());
                int Revision = v.Revision;
                Revision++;
                Version vv = new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Revision);
                _versionInfo["AssemblyFileVersion"] = vv.ToString();
            }
        }
        /// <summary>
        /// Builds a C1DATADESIGN root with an OPTIONS element. Booleans are written by
        /// bool.ToString ("True" or "False"), which bool.Parse reads back in LoadFromString. With
        /// saveAllInformation, DODLLPATH is added to OPTIONS and an empty VERSIONINFO element is
        /// always added. That element gets one attribute per table entry only when IncludeVersion
        /// is on.
        /// </summary>
        public string SaveToString(bool saveAllInformation)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("C1DATADESIGN");
            document.AppendChild(root);
            XmlElement options = null;
            XmlElement version = null;
            options = document.CreateElement("OPTIONS");
            root.AppendChild(options);
            XmlAttribute atr = document.CreateAttribute("INCLUDEVERSION");
            options.Attributes.Append(atr);
            atr.Value = _includeVersion.ToString();

            atr = document.CreateAttribute("RECREATEDODLL");
            options.Attributes.Append(atr);
            atr.Value = _recreateOnSave.ToString();

            atr = document.CreateAttribute("SNKFILE");
            options.Attributes.Append(atr);
            atr.Value = _snkFile;

            atr = document.CreateAttribute("DELAYSIGNING");
            options.Attributes.Append(atr);
            atr.Value = _delaySigning.ToString();

            if (saveAllInformation)
            {
                version = document.CreateElement("VERSIONINFO");
                root.AppendChild(version);

                atr = document.CreateAttribute("DODLLPATH");
                options.Attributes.Append(atr);
                atr.Value = _fullPathName;

                if (_includeVersion)
                {
                    IDictionaryEnumerator idic = _versionInfo.GetEnumerator();
                    while (idic.MoveNext())
                    {
                        atr = document.CreateAttribute(idic.Key.ToString());
                        version.Attributes.Append(atr);
                        atr.Value = idic.Value.ToString();
                    }
                }
            }
            return document.OuterXml;
        }

        /// <summary>
        /// Null or empty input leaves the object unchanged. Otherwise all four OPTIONS attributes
        /// are required: a missing one makes .Value throw NullReferenceException, and a value that
        /// is not a bool makes bool.Parse throw FormatException.
        /// </summary>
        public void LoadFromString(string value, bool loadAllInformation)
        {
            if (value == null || value.Length == 0)
                return;
            XmlDocument document = new XmlDocument();
            document.LoadXml(value);
            XmlElement root = document["C1DATADESIGN"];
            XmlElement options = root["OPTIONS"];
            IncludeVersion = bool.Parse(options.Attributes["INCLUDEVERSION"].Value);
            RecreateOnSave = bool.Parse(options.Attributes["RECREATEDODLL"].Value);
            DelaySigning = bool.Parse(options.Attributes["DELAYSIGNING"].Value);
            SnkFile = options.Attributes["SNKFILE"].Value;

            if (loadAllInformation)
            {
                // In the full form DODLLPATH is required as well, and version attributes are read
                // only when INCLUDEVERSION was True.
                FullPathName = options.Attributes["DODLLPATH"].Value;
                if (_includeVersion && root.GetElementsByTagName("VERSIONINFO").Count > 0)
                {
                    XmlElement version = root["VERSIONINFO"];
                    // Entries are added to the existing table without clearing it. Hashtable.Add
                    // throws on a key already present, and the empty catch swallows that, so
                    // entries read before the failure stay and the rest are dropped.
                    try
                    {
                        XmlAttributeCollection xac = version.Attributes;
                        for (int i = 0; i < xac.Count; i++)
                        {
                            _versionInfo.Add(xac[i].Name, xac[i].Value);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Returns the parsed AssemblyVersion, or new Version() (0.0) when the key is missing or
        /// blank. A non-empty string that is not a version throws.
        /// </summary>
        public Version Version
        {
            get
            {
                if (_versionInfo.Contains("AssemblyVersion"))
                {
                    string assVer = _versionInfo["AssemblyVersion"].ToString().Trim();
                    if (assVer.Length > 0)
                        return new Version(assVer);
                }
                return new Version();
            }
        }
        public bool RecreateOnSave
        {
            get { return _recreateOnSave; }
            set { _recreateOnSave = value; }
        }
        public bool IncludeVersion
        {
            get { return _includeVersion; }
            set { _includeVersion = value; }
        }
        public bool AutoincrementBuild
        {
            get { return _autoIncrementBuild; }
            set { _autoIncrementBuild = value; }
        }
        public string FullPathName
        {
            get { return _fullPathName; }
            set { _fullPathName = value; }
        }
        public string SnkFile
        {
            get { return _snkFile; }
            set { _snkFile = value; }
        }

        public bool DelaySigning
        {
            get { return _delaySigning; }
            set { _delaySigning = value; }
        }

        public Hashtable VersionInfo
        {
            get { return _versionInfo; }
        }

        public DataTable VersionInfoTable
        {
            get
            {
                for (int i = 0; i < _notModified.Length; i++)
                {
                    if (!_versionInfo.Contains(_notModified[i]))
                        _versionInfo.Add(_notModified[i], "");
                }
                if (_versionInfo["AssemblyFileVersion"].ToString().Length == 0)
                    _versionInfo["AssemblyFileVersion"] = "1.0.0.0";
                if (_versionInfo["AssemblyVersion"].ToString().Length == 0)
                    _versionInfo["AssemblyVersion"] = "1.0.0.0";
                DataTable dt = new DataTable("VersionInfoTable");
                DataColumn dc1 = dt.Columns.Add("Key");
                DataColumn dc2 = dt.Columns.Add("Value");
                // Key is the primary key, so a duplicate would make Rows.Add throw; the
                // Hashtable's unique keys rule that out.
                dt.PrimaryKey = new DataColumn[] {dt.Columns["Key"]};
                IDictionaryEnumerator idic = _versionInfo.GetEnumerator();
                while (idic.MoveNext())
                {
                    dt.Rows.Add(new object[] {idic.Key, idic.Value});
                }
                return dt;
            }
            // Replaces the whole table. A duplicate Key among the rows makes Hashtable.Add throw
            // after the Clear, leaving only the rows added before it.
            set
            {
                _versionInfo.Clear();
                for (int i = 0; i < value.Rows.Count; i++)
                {
                    _versionInfo.Add(value.Rows[i]["Key"], value.Rows[i]["Value"]);
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Full form in both directions. Loading adds version entries to the current table rather
        /// than replacing it.
        /// </summary>
        public string Xml
        {
            get { return SaveToString(true); }
            set { LoadFromString(value, true); }
        }

        /// <summary>
        /// Prepares the data objects library to be generated again on save: a new build when the
        /// build number is incremented automatically.
        /// </summary>
        internal void RecreateGenerator()
        {
            // IncrementAssemblyRevision checks AutoincrementBuild again, together with
            // IncludeVersion and a stored file version, so the revision rises only when all three
            // hold.
            if (AutoincrementBuild)
                IncrementAssemblyRevision();
        }
    }
    #endregion
}
