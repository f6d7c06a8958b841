/*
 * Holds the design-time options for building a library from a schema, plus a key/value table of
 * version attributes. The options are recreate-on-save, a strong-name key file, delay signing and
 * whether to embed version information. All of it converts to and from one XML string rooted at
 * C1DATADESIGN. SaveToString and LoadFromString are the single path for every persistence route:
 * binary serialization and the type converter pass false and carry only the OPTIONS attributes,
 * while the Xml property passes true and also carries the library path and the VERSIONINFO
 * attributes. The version table is filled from a file's version resource, from XML or from an
 * edited DataTable, and IncrementBuildNumber bumps its file version.
 */
namespace C1.Data.Design
{
	using System;
	using Microsoft.Win32;
	using System.Data;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using System.Collections;
	using System.Xml;
	using C1.Data.SchemaObjects;
	using C1.Data;

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverter(typeof(DataLibraryOptionsConverter))]
	public class DataLibraryOptions : ISerializable
    {
        #region Ctor
		public DataLibraryOptions()
		{
		}

		/// <summary>
		/// A component that is not a C1SchemaDef leaves every option at its field default.
		/// </summary>
		public DataLibraryOptions(IComponent c)
		{
			C1SchemaDef sc = c as C1SchemaDef;

			if (sc == null) return;
			LoadFromString(sc.SerializedDesignTimeOptionsXML, false);
		}

		/// <summary>
		/// Serialization constructor: the whole state comes back from the single "Data" string
		/// written by GetObjectData, so only the options part survives this route.
		/// </summary>
		protected DataLibraryOptions(SerializationInfo si, StreamingContext context)
		{
			string value = (string) si.GetValue("Data", typeof(string));
			LoadFromString(value, false);
        }
        #endregion

		#region ISerializable implementation

		void ISerializable.GetObjectData(SerializationInfo si, StreamingContext context)
		{
			si.AddValue("Data", SaveToString(false), typeof(string));
		}
		#endregion


        #region Version info
		public void LoadVersionFromFile(string path)
		{
			// Look if we can get some version informatin from the dll
			// If any information is available we copy that information to our version table
			FileVersionInfo fversioninfo = FileVersionInfo.GetVersionInfo(path);

			// Fills the table only if at least one of the checked fields is non-empty; a file
			// without a version resource leaves IncludeVersion and the table unchanged.
			// FileVersionInfo.GetVersionInfo throws FileNotFoundException when the path does not
			// exist.
			if ((fversioninfo.ProductName != null && fversioninfo.ProductName.Length > 0) ||
				(fversioninfo.ProductVersion != null && fversioninfo.ProductVersion.Length > 0) ||
				(fversioninfo.CompanyName != null && fversioninfo.CompanyName.Length > 0) ||
				(fversioninfo.LegalCopyright != null && fversioninfo.LegalCopyright.Length > 0) ||
				(fversioninfo.LegalTrademarks != null && fversioninfo.LegalTrademarks.Length > 0)||
				(fversioninfo.FileVersion != null && fversioninfo.FileVersion.Length > 0)||
				(fversioninfo.FileDescription != null && fversioninfo.FileDescription.Length > 0))
			{
				this.IncludeVersion = true;
				// Replaces all earlier entries; the Description key takes the file's Comments, not
				// FileDescription, which only takes part in the check above.
				versionInfo.Clear();
				versionInfo.Add("AssemblyVersion", fversioninfo.ProductVersion);
				versionInfo.Add("AssemblyFileVersion", fversioninfo.FileVersion);
				versionInfo.Add("CompanyName", fversioninfo.CompanyName);
				versionInfo.Add("LegalTrademark", fversioninfo.LegalTrademarks);
				versionInfo.Add("LegalCopyright", fversioninfo.LegalCopyright);
				versionInfo.Add("ProductName", fversioninfo.ProductName);
				versionInfo.Add("Description", fversioninfo.Comments);
			}
		}

		internal void IncrementBuildNumber()
		{
			// Runs only when both flags are set.
			if (AutoincrementBuild && IncludeVersion)
			{
				System.Version version = new System.Version(versionInfo["AssemblyFileVersion"].ToString());
				int rev = version.Revision;
				rev++;
				System.Version newVersion = new System.Version(version.Major,
					version.Minor,
					version.Build,
					rev);
					
				versionInfo["AssemblyFileVersion"] = newVersion.ToString();
			}
		}
		#endregion

        #region Version info handling
        public string SaveToString(bool saveAllInformation)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement extensions = doc.CreateElement("C1DATADESIGN");
			doc.AppendChild(extensions);

			// Add the options
			XmlElement element = null;

			element = doc.CreateElement("OPTIONS");
			extensions.AppendChild(element);

			XmlAttribute proAttrib = doc.CreateAttribute("INCLUDEVERSION");
			element.Attributes.Append(proAttrib);
			// bool.ToString writes "True" or "False", which Boolean.Parse in LoadFromString reads
			// back.
			proAttrib.Value = this.IncludeVersion.ToString();

			proAttrib = doc.CreateAttribute("RECREATEDODLL");
			element.Attributes.Append(proAttrib);
			proAttrib.Value = this.recreateOnSave.ToString();

			proAttrib = doc.CreateAttribute("SNKFILE");
			element.Attributes.Append(proAttrib);
			proAttrib.Value = this.snkFile;

			proAttrib = doc.CreateAttribute("DELAYSIGNING");
			element.Attributes.Append(proAttrib);
			proAttrib.Value = this.delaySigning.ToString();

			// Version info
			XmlElement vi = null;

			// VERSIONINFO is appended whenever everything is saved, and stays empty when
			// IncludeVersion is false.
			if (saveAllInformation)
			{
				// Version info present, we need to save that as well
				vi = doc.CreateElement("VERSIONINFO");
				extensions.AppendChild(vi);

				// The library path goes on the OPTIONS element, not on VERSIONINFO, and
				// LoadFromString reads it from there.
				proAttrib = doc.CreateAttribute("DODLLPATH");
				element.Attributes.Append(proAttrib);
				proAttrib.Value = this.fullPathName; 

				if (IncludeVersion)
				{
					// Write all dll attributes.
					IDictionaryEnumerator el = versionInfo.GetEnumerator();
					while (el.MoveNext())
					{    
						// Each table key becomes an attribute name, so keys must be valid XML
						// names; the standard version keys are.
						proAttrib = doc.CreateAttribute(el.Key.ToString());
						vi.Attributes.Append(proAttrib);
						proAttrib.Value = el.Value.ToString();
					}
				}
			}

			return doc.OuterXml;
		}

		public void LoadFromString(string value, bool loadAllInformation)
		{
			// Null or empty input leaves the current state unchanged.
			if (value == null || value.Length == 0) return;

			XmlDocument doc = new XmlDocument();
			// With no resolver, external entities or DTDs referenced by the string are not
			// fetched.
			doc.XmlResolver = null;
			doc.LoadXml(value);

			XmlElement root = doc["C1DATADESIGN"];
			
			//Load the options
			XmlElement opt = root["OPTIONS"];
			// All four OPTIONS attributes must be present; a missing one yields a null attribute
			// and reading its Value throws.
			this.IncludeVersion = Boolean.Parse(opt.Attributes["INCLUDEVERSION"].Value);
			this.RecreateOnSave = Boolean.Parse(opt.Attributes["RECREATEDODLL"].Value);
			this.DelaySigning = Boolean.Parse(opt.Attributes["DELAYSIGNING"].Value);
			this.SnkFile = opt.Attributes["SNKFILE"].Value;
			if (loadAllInformation)
			{
				this.FullPathName = opt.Attributes["DODLLPATH"].Value; 

				if (this.IncludeVersion)
				{
					if (root.GetElementsByTagName("VERSIONINFO").Count > 0)
					{
						XmlElement vi = root["VERSIONINFO"];
						// Load all entries
						try
						{
							XmlAttributeCollection l = vi.Attributes;
							for (int i = 0; i < l.Count; i++)
							{
								// The table is not cleared first, so a key already present makes
								// Hashtable.Add throw; the empty catch ends the loop there and
								// keeps the entries added so far.
								versionInfo.Add(l[i].Name, l[i].Value);
							}
						}
						catch
                {}
            }
            }
            }
		}
        #endregion

        #region Public Properties
		public System.Version Version
		{
			get
			{
				// A missing or blank AssemblyVersion gives 0.0; a malformed one makes the Version
				// constructor throw.
				if (versionInfo.Contains("AssemblyVersion"))
				{
					string tmp = versionInfo["AssemblyVersion"].ToString().Trim();
					if (tmp.Length > 0) return new System.Version(tmp);
				}
				return new System.Version();
			}
		}

		public bool RecreateOnSave
		{
			get
			{
				return recreateOnSave;
			}
			set
			{
				recreateOnSave = value;
			}
		}

		public bool IncludeVersion
		{
			get
			{
				return includeVersion;
			}
			set
			{
				includeVersion = value;
			}
		}

		public bool AutoincrementBuild
		{
			get
			{
				return buildNo;
			}
			set
			{
				buildNo = value;
			}
		}

		public string FullPathName
		{
			get
			{
				return fullPathName;
			}
			set
			{
				fullPathName = value;
			}
		}

		public string SnkFile
		{
			get
			{
				return snkFile;
			}
			set
			{
				snkFile=value;
			}
		}

		public bool DelaySigning
		{
			get
			{
				return delaySigning;
			}
			set
			{
				delaySigning=value;
			}
		}

		public Hashtable VersionInfo
		{
			get
			{
				return versionInfo;
			}
		}

		public System.Data.DataTable VersionInfoTable
		{
			get
			{
				// Check to see that the attributes has a value set. If we can't find a value for a key we add it with
				// an empty string as value.
                for (int i = 0; i < versionKeys.Length; i++)
				{
                    if (!versionInfo.Contains(versionKeys[i]))
					{
                        versionInfo.Add(versionKeys[i], "");
					}
				}

				// Set default values for those that needs them
				if (this.versionInfo["AssemblyFileVersion"].ToString().Length == 0)
				{
					this.versionInfo["AssemblyFileVersion"] = "1.0.0.0";
				}
				if (this.versionInfo["AssemblyVersion"].ToString().Length == 0)
				{
					this.versionInfo["AssemblyVersion"] = "1.0.0.0";
				}

				// Create the return table
				System.Data.DataTable table = new System.Data.DataTable("VersionInfoTable");
				table.Columns.Add("Key");
				table.Columns.Add("Value");
				// Keys come from a hashtable, so they are unique and the primary key cannot be
				// violated.
				table.PrimaryKey = new System.Data.DataColumn[] { table.Columns["Key"] };

				// Iterate over all entries in our hashtable and add the table with theme
				IDictionaryEnumerator ie = versionInfo.GetEnumerator();
				while (ie.MoveNext())
				{   
					table.Rows.Add(new object[] { ie.Key, ie.Value });
				}

				return table;
			}
			set
			{
				// Clear out all values and write the new
				this.versionInfo.Clear();
				// The setter clears first; a duplicate Key among the rows makes Add throw partway,
				// leaving only the rows before it.
				for (int i = 0; i < value.Rows.Count; i++)
				{
					this.versionInfo.Add(value.Rows[i]["Key"],value.Rows[i]["Value"]);
				}
			}
		}

		public string Xml
		{
			get
			{
				return SaveToString(true);
			}
			set
			{
				LoadFromString(value, true);
			}
		}
       
        private string fullPathName = "";
		private bool recreateOnSave = true;
		private string snkFile = "";
		private bool delaySigning = false;
		private bool includeVersion = false;
		/// <summary>
		/// Backs AutoincrementBuild.
		/// </summary>
		private bool buildNo = false;
		private Hashtable versionInfo = new Hashtable();
		/// <summary>
		/// The standard version attribute names that VersionInfoTable guarantees to exist.
		/// </summary>
		private static string[] versionKeys = new string[] {"ProductName", "AssemblyVersion", "AssemblyFileVersion", "CompanyName", "LegalCopyright",
														 "LegalTrademark", "Description"};        
        #endregion
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ToolboxItem(false)]
	public class DataLibraryOptionsConverter : Xml2ObjectConverter
	{

		protected internal override string FromObjectToString(object value)
		{
			// The converter carries only the options, not the library path or the version table.
			DataLibraryOptions dlo = value as DataLibraryOptions;

			return dlo.SaveToString(false);
		}

		protected internal override object FromStringToObject(string str)
		{
			DataLibraryOptions dlo = new DataLibraryOptions();

            dlo.LoadFromString(str, false);		
			return dlo;
		}

		protected internal override Type ObjectType 
		{ get { return typeof(DataLibraryOptions); } }


	}
}
