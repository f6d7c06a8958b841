/*
 * Locates the BDP provider and common assemblies through the registry, a shared-assemblies folder
 * under Program Files, or the assemblies already loaded. It caches the provider types and
 * reflection handles in static fields that the rest of the code reads through the exposed
 * properties, which stay null until Init succeeds. InternalInit adds the bin root used to find the
 * provider list file and the saved connections file. GetConnections deserializes the saved file
 * once into a shared collection, which the NewConnectionString, RemoveConnectionString and
 * SaveConnections methods then edit and write back, all by reflection, since the provider types
 * are only reached by name.
 */
using System; 
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.Data.SchemaObjects;
using Microsoft.Win32;
using System.IO;

namespace C1.Data
{
	/// <summary>
	///	BdpServices class loads the Borland ADO.NET Data Provider assemblies and manages their connection strings.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class BdpServices
	{
		/// <summary>
		/// Whether this is non-null is all that Initialized reports, so Init does its lookup work
		/// only until the provider assembly is set.
		/// </summary>
		private static Assembly bdpProvider; 
		private static Assembly bdpCommon;
		private static ConstructorInfo bdpConnectionConstructor;
		private static ConstructorInfo bdpDataParameterConstructor;
		private static Type bdpConnectionType;
		private static Type bdpCommandType;
		private static Type bdpTypeType;
		private static Type bdpDataAdapterType;
		private static PropertyInfo param_BdpType;
		private static Type parameterType;
		private static Type connectionStringType;
		/// <summary>
		/// Parallel to providers by index: bdpConnNodeTypes[i] is the connection string type for
		/// providers[i]. Each GetProviders call refills both together.
		/// </summary>
		private static Type[] bdpConnNodeTypes;
		private static string[] providers;
		/// <summary>
		/// Folder the provider and common packages are loaded from when they are not already in the
		/// domain, stored without a trailing backslash.
		/// </summary>
		private static string bdpRoot = "";
		/// <summary>
		/// Install root read from the RootDir registry value. Files are looked up in its Bin
		/// subfolder, or by bare name in the working directory when it stays empty.
		/// </summary>
		private static string bdpBinRoot = "";
		/// <summary>
		/// Deserialized connection string collection, handled only as an IList. It is null until
		/// GetConnections first runs, and every method that adds, removes or saves entries shares
		/// it.
		/// </summary>
		private static object cs;

        public BdpServices()
        {
        }

		/// <summary>
		/// Runs Init, then fills bdpBinRoot from the first of the 3.0, 2.0 and 1.0 registry keys
		/// that exists. An empty result leaves it empty, so the lookup is repeated on the next
		/// call.
		/// </summary>
		internal static void InternalInit()
		{
			Init();

			if(bdpBinRoot == "")
			{
				// otherwise check in the registry
				string path = "";
				RegistryKey key = Registry.LocalMachine.OpenSubKey(Strings.BorlandRegPath + "3.0", false);
				if(key == null)
				{
				key = Registry.LocalMachine.OpenSubKey(Strings.BorlandRegPath + "2.0", false);
				}
				if(key == null)
				{ 
					key = Registry.LocalMachine.OpenSubKey(Strings.BorlandRegPath + "1.0", false);
				}
				if(key != null)
				{
					object value = key.GetValue("RootDir");
					if(value != null && value is string)
					{
						path = (string)value;
						// Trims one trailing backslash, so a RootDir of "X\" becomes "X" and
						// appending "\Bin\" later gives "X\Bin\" rather than a doubled separator.
						if(path.Length > 0 && path[path.Length -1] == '\\')
							path = path.Substring(0, path.Length - 1);
					}
				}
				bdpBinRoot = path;
			}
		}

		/// <summary>
		/// Resolves both assemblies and the provider types. Throws DbAccessException if the
		/// provider assembly, the common assembly, or the connection, command or type-enum types
		/// can't be found.
		/// </summary>
		public static void Init()
		{
			if(Initialized)
				return;

			// obtain root path if BDP for the future use

			// checking in the registry (two different locations)
			string path = "";
			// The default value of this key is taken as the package folder. The versioned
			// shared-assembly folders are probed, newest first, only when the key is missing.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(Strings.BdpRegPath, false); 
			if(key != null)
			{
				object value = key.GetValue(null);
				if(value != null && value is string)
				{
					path = (string)value;
					if(path.Length > 0 && path[path.Length - 1] == '\\')
						path = path.Substring(0, path.Length - 1);
				}
			}
			else
			{
				String progFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
				String dpath = Path.Combine(progFiles, "Common Files\\Borland Shared\\BDS\\Shared Assemblies");
				String dirpath = Path.Combine(dpath, "3.0");
				String filepath = Path.Combine(dirpath, Strings.BdpPackage);
				FileInfo fdp = new FileInfo(filepath);
				if(fdp.Exists)
					path = dirpath;
				else
				{
					dirpath = Path.Combine(dpath, "2.0");
					filepath = Path.Combine(dirpath, Strings.BdpPackage);
					fdp = new FileInfo(filepath);
					if(fdp.Exists)
						path = dirpath;
					else
					{
						dirpath = Path.Combine(dpath, "1.0");
						filepath = Path.Combine(dirpath, Strings.BdpPackage);
						fdp = new FileInfo(filepath);
						if(fdp.Exists)
							path = dirpath;
					}
				}
			}
			bdpRoot = path;

			// checking in current domain
			Assembly[] allAssemblies = System.Threading.Thread.GetDomain().GetAssemblies();
			int i;
			for(i = 0; i < allAssemblies.Length; i++)
			{
				if(string.Compare(allAssemblies[i].GetName().Name, Strings.BdpProvider, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					bdpProvider = allAssemblies[i];
				if(string.Compare(allAssemblies[i].GetName().Name, Strings.BdpCommon, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					bdpCommon = allAssemblies[i];
			}

			// otherwise load from the root path
			if(bdpProvider == null)
			{
				// Any load failure is swallowed here, so the null check below reports it as
				// DbAccessException.
				try
				{
					bdpProvider = Assembly.LoadFrom(bdpRoot + "\\" + Strings.BdpPackage);
				}
				catch
				{
				}
			}

			if (bdpProvider == null)
				throw new DbAccessException(Strings.ProviderLoadException);

			// The common assembly is tried next through the provider's own reference list, loading
			// by the exact referenced assembly name, before falling back to a file beside the
			// provider package.
			AssemblyName[] refAssemblies = bdpProvider.GetReferencedAssemblies();
			if(bdpCommon == null)
			{
				for(i = 0; i < refAssemblies.Length; i++)
				{
					if(string.Compare(refAssemblies[i].Name, Strings.BdpCommon, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						bdpCommon = Assembly.Load(refAssemblies[i]);
						break;
					}
				}
			}

			// last try to load by path
			if(bdpCommon == null)
			{
				try
				{
					bdpCommon = Assembly.LoadFrom(bdpRoot + "\\" + Strings.BdpCommonPackage);
				}
				catch
				{
				}
			}

			if(bdpCommon == null)
				throw new DbAccessException(Strings.ProviderLoadException);
			
			// Types are looked up with throwOnError false; only the connection, command and
			// type-enum types are checked below.
			bdpConnectionType = bdpProvider.GetType("Borland.Data.Provider.BdpConnection", false);
			bdpCommandType = bdpProvider.GetType("Borland.Data.Provider.BdpCommand", false);
			bdpTypeType = bdpCommon.GetType("Borland.Data.Common.BdpType", false);
			bdpDataAdapterType = bdpProvider.GetType("Borland.Data.Provider.BdpDataAdapter", false);	
			parameterType = bdpCommon.GetType("Borland.Data.Common.BdpParameter", false);
			if(bdpConnectionType == null || bdpCommandType == null || bdpTypeType == null)
				throw new DbAccessException(Strings.ProviderLoadException);
			bdpConnectionConstructor = bdpConnectionType.GetConstructor(Type.EmptyTypes);

			bdpDataParameterConstructor = parameterType.GetConstructor(Type.EmptyTypes);
			Type bdpParameterType = bdpCommon.GetType("Borland.Data.Common.BdpParameter", false);
			// Reflection handle for the parameter's BdpType property, which SetNativeDBType uses
			// to assign provider-specific types.
			param_BdpType = bdpParameterType.GetProperty("BdpType");
			
			connectionStringType = bdpCommon.GetType("Borland.Data.Common.BdpConnectionString");
		}
		
		/// <summary>
		/// Wraps a raw connection string in the provider's connection string object under a fixed
		/// placeholder name. Returns null until Init has found that type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object CreateConnectionString(string connString)
		{
			if(connectionStringType != null)
			{
				return Activator.CreateInstance(connectionStringType, new object[] {"dummyName", connString});
			}
			return null;
		}
		
		/// <summary>
		/// Creates an empty connection string object of the type registered for providerName,
		/// falling back to the base type when the name is not listed. providers must already be
		/// filled by GetConnections or Providers, and adding to the collection needs GetConnections
		/// to have loaded it.
		/// </summary>
		public static object NewConnectionString(string name, string providerName, bool addToCollection)
		{
			Type t = null;
			for(int i = 0; i < providers.Length; i++)
			{
				if(providers[i] == providerName)
				{
					t = bdpConnNodeTypes[i];
					break;
				}
			}
			if(t == null)
				t = connectionStringType;
			object csobj = Activator.CreateInstance(t);
			SetConnStrProperty(csobj, "Name", name);
			if(addToCollection)
			{
				System.Collections.IList list = cs as System.Collections.IList;
				list.Add(csobj);
			}
			return csobj;
		}

		/// <summary>
		/// Builds a base-type entry named "Custom" that holds the given raw string. The parameter
		/// shadows the static field, hence the qualified BdpServices.cs below.
		/// </summary>
		public static object NewConnectionString(string cs, bool addToCollection)
		{
			object csobj = Activator.CreateInstance(connectionStringType);
			SetConnStrProperty(csobj, "Name", "Custom");
			SetConnStrProperty(csobj, "ConnectionString", cs);
			if(addToCollection)
			{
				System.Collections.IList list = BdpServices.cs as System.Collections.IList;
				list.Add(csobj);
			}
			return csobj;
		}

		/// <summary>
		/// Removes the object from the shared collection, which GetConnections must have loaded
		/// first.
		/// </summary>
		public static void RemoveConnectionString(object csObj)
		{
			System.Collections.IList list = cs as System.Collections.IList;
			list.Remove(csObj);
		}

		/// <summary>
		/// The property is looked up on the base connection string type, not on the object's
		/// runtime type, and its value is cast to string.
		/// </summary>
		public static string GetConnStrProperty(object connStringObj, string propName)
		{
			PropertyInfo pinfo = connectionStringType.GetProperty(propName);
			return (string)pinfo.GetValue(connStringObj, null);
		}

		public static void SetConnStrProperty(object connStringObj, string propName, object value)
		{
			PropertyInfo pinfo = connectionStringType.GetProperty(propName);
			pinfo.SetValue(connStringObj, value, null);
		}
		
		/// <summary>
		/// Reads the provider list XML: each child of the root element gives a provider name and a
		/// connection string type name, resolved with Type.GetType with errors thrown and case
		/// ignored. A missing file yields two empty arrays.
		/// </summary>
		private static string[] GetProviders(out Type[] connNodeTypes)
		{
			InternalInit();
			string cshcFileName = "";
			if(bdpBinRoot != "")
				cshcFileName = bdpBinRoot + "\\Bin\\";
			cshcFileName += Strings.BdpCshcFile;
			XmlDocument doc = new XmlDocument();
			// With no XmlResolver, external DTDs or entities referenced by the file are not
			// fetched.
			doc.XmlResolver = null;
			string[] providers = new string[0];
			Type[] nodeTypes = new Type[0];
			if(File.Exists(cshcFileName))
			{
				doc.Load(cshcFileName);
				providers = new string[doc.DocumentElement.ChildNodes.Count];
				nodeTypes = new Type[providers.Length];
				System.Collections.IEnumerator i = doc.DocumentElement.ChildNodes.GetEnumerator();
				int k = 0;
				// A failure on any node ends the loop silently. Entries from that node on stay
				// null, but the arrays keep their full length.
				try
				{
					while(i.MoveNext())
					{
						XmlNode node = (XmlNode)i.Current;
						providers[k] = node.Attributes["name"].Value;
						nodeTypes[k] = Type.GetType(node.Attributes["connectionStringType"].Value, true, true);
						k++;
					}
				}
				catch {}
			}
			connNodeTypes = nodeTypes;
			return providers;
		}

		/// <summary>
		/// Returns entries keyed by Name, keeping those whose Provider equals providerName; a null
		/// or empty providerName matches every entry. Hashtable.Add throws if two kept entries
		/// share a name.
		/// </summary>
		public static System.Collections.Hashtable GetConnections(string providerName)
		{
			InternalInit();
			System.Collections.Hashtable ht = new System.Collections.Hashtable();
			// The file is read only once; later calls reuse cs, so entries added or removed in
			// memory are seen without reloading.
			if(cs == null)
			{
				string conFileName = bdpBinRoot;
				if(conFileName != "")
					conFileName += "\\Bin\\";
				conFileName += Strings.BdpConnectionFile;
				Type BdpCSCollectionType = ProviderAssembly.GetType("Borland.Data.Design.BdpConnectionStringCollection", false);
				providers = GetProviders(out bdpConnNodeTypes);
				// Provider-specific connection string types are passed as extra types so the
				// serializer can read elements of those derived types.
				XmlSerializer xs = new XmlSerializer(BdpCSCollectionType, bdpConnNodeTypes);
				TextReader tr = new StreamReader(conFileName);
				// finally closes the reader even if deserialization throws; cs then stays null and
				// the next call tries again.
				try
				{
					cs = xs.Deserialize(tr);
				}
				finally
				{
					tr.Close();
				}
			}
			System.Collections.IList connStrList = cs as System.Collections.IList;
			for(int i = 0; i < connStrList.Count; i++)
			{
				object item = connStrList[i];
				Type csType = item.GetType();
				PropertyInfo pinfo_provider = csType.GetProperty("Provider");
				PropertyInfo pinfo_name = csType.GetProperty("Name");
				string prName = (string)pinfo_provider.GetValue(item, null);
				string name = (string)pinfo_name.GetValue(item, null);
				if(providerName == "" || providerName == null || prName == providerName)
				{
					ht.Add(name, item);
				}
			}
			return ht;
		}

		/// <summary>
		/// Rereads the provider list so the serializer gets the same extra types used for loading,
		/// then writes the whole shared collection, replacing the file's content.
		/// </summary>
		public static void SaveConnections(string fileName)
		{
			Type BdpCSCollectionType = ProviderAssembly.GetType("Borland.Data.Design.BdpConnectionStringCollection", false);			
			providers = GetProviders(out bdpConnNodeTypes);

			XmlSerializer xs = new XmlSerializer(BdpCSCollectionType, bdpConnNodeTypes);

			TextWriter tw = new StreamWriter(fileName);
			xs.Serialize(tw, cs);
			tw.Close();
		}
		
		/// <summary>
		/// Writes to the same Bin path that GetConnections reads from.
		/// </summary>
		public static void SaveConnections()
		{
			InternalInit();
			string conFileName = bdpBinRoot;
			if(conFileName != "")
				conFileName += "\\Bin\\";
			conFileName += Strings.BdpConnectionFile;
			SaveConnections(conFileName);
		}

		public enum BdpParamType
		{
			ParamUNKNOWN,
			ParamIN,
			ParamOUT,
			ParamINOUT,
			ParamRET
		}

		/// <summary>
		/// Maps 1, 2 and 3 to IN, OUT and INOUT. Any other value, such as 0 or 4, gives
		/// ParamUNKNOWN, so ParamRET never comes from here.
		/// </summary>
		public static BdpParamType ParamTypeFromInt16(short value)
		{
			if(value == 1)
				return BdpParamType.ParamIN;
			else if(value == 2)
				return BdpParamType.ParamOUT;
			else if(value == 3)
				return BdpParamType.ParamINOUT;
			else return BdpParamType.ParamUNKNOWN;
		}

		#region Exposing members
		
		public static Type BdpConnectionType{get{return bdpConnectionType;}}
		public static Type BdpCommandType{get{return bdpCommandType;}}
		public static Type BdpDataAdapterType{get{return bdpDataAdapterType;}}
		public static Assembly CommonAssembly{get{return bdpCommon;}}
		public static Assembly ProviderAssembly{get{return bdpProvider;}}
		public static ConstructorInfo ConnectionConstructor{get{return bdpConnectionConstructor;}}
		public static ConstructorInfo DataParameterConstructor{get{return bdpDataParameterConstructor;}}
		/// <summary>
		/// Depends only on the provider assembly being loaded, not on the types resolved later in
		/// Init.
		/// </summary>
		public static bool Initialized{get{return bdpProvider != null;}}
		public static Type BdpTypeType{get{return bdpTypeType;}}
		public static Type BdpConnectionStringType{get{return connectionStringType;}}
		public static PropertyInfo Param_BdpType{get{return param_BdpType;}}
		/// <summary>
		/// Each get rereads the provider file and refreshes both shared arrays, which
		/// NewConnectionString then uses.
		/// </summary>
		public static string[] Providers{get{providers = GetProviders(out bdpConnNodeTypes); return providers;}}

		#endregion
	}
}
