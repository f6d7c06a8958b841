/*
 * Reads the local machine registry to report installed .NET runtimes and to locate the designer
 * executable. NewestRuntimeVersion scans the framework policy key and, as a side effect, counts
 * the version subkeys in the static _runtimeCount. InstalledRuntimesCount relies on that by
 * calling the getter first. FindDesignerInstallFolder gathers registered assembly folders and
 * returns the first one holding a designer executable whose version equals this assembly's. It
 * caches that folder for later calls.
 */
using System;
using System.IO;
using System.Reflection;

namespace C1.Data.Design
{
	/// <summary>
	/// Provides services to choose compatible .NET framework versions
	/// </summary>
	public class ClrServices
	{
		#region Fields, properties

		/// <summary>
		/// Reset and refilled on every read of NewestRuntimeVersion, so it is only meaningful after
		/// that getter has run.
		/// </summary>
		private static int _runtimeCount = 0 ;
		private static string _designerPath = null ;

		/// <summary>
		/// Gets the version of newest installed .NET framework.
		/// </summary>
		public static string NewestRuntimeVersion
		{
			get
			{
				_runtimeCount = 0 ;

				// Kept when no policy subkey parses above 1.0. For example, a machine listing only
				// v1.0 returns this default.
				string runtime = "1.0.3705";
				Microsoft.Win32.RegistryKey policies = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
					"SOFTWARE\\Microsoft\\.NETFramework\\policy", false);
				string[] versions = policies.GetSubKeyNames() ;
				
				double curVersion = 1 ;
				string versionLowLevel = "1.0" ;

				for(int i = 0 ;i < versions.Length ;++i)
				{
					string sVersion = versions[i] ;

					// Only subkeys starting with v or V count. The rest of the name must parse as
					// a double or the catch skips it, so 'v2.0' gives 2.0.
					if(versions[i][0]=='v' || versions[i][0]=='V')
					{
						sVersion = versions[i].Substring(1) ;

						try
						{
							double nVersion = double.Parse(sVersion, 
								System.Globalization.CultureInfo.InvariantCulture);
							++_runtimeCount ;
							if(nVersion>curVersion)
							{
								curVersion = nVersion ;
								versionLowLevel = sVersion ;

								// Value names under the newest version are parsed as integers, and
								// the largest is joined to the version text. With values 40 and 55
								// under v2.0, the result is '2.0.55'.
								int curRuntimeVersion = 0 ;
								Microsoft.Win32.RegistryKey key = policies.OpenSubKey(versions[i], false) ;
								string[] runtimeVersions = key.GetValueNames() ;
								for(int j = 0 ;j < runtimeVersions.Length ;++j)
								{
									try
									{
										int nRuntimeVersion = int.Parse(runtimeVersions[j], 
											System.Globalization.CultureInfo.InvariantCulture) ;
										if(nRuntimeVersion>curRuntimeVersion)
										{
											curRuntimeVersion = nRuntimeVersion ;
											runtime = versionLowLevel + "." + runtimeVersions[j] ;
										}
									}
									catch
									{
									}
								}
								key.Close() ;
							}
						}
						catch
						{
						}
					}
				}
				policies.Close() ;

				return runtime ;
			}
		}

		/// <summary>
		/// Gets the count of installed .NET framework versions
		/// </summary>
		public static int InstalledRuntimesCount
		{
			get
			{
				string newVersion = NewestRuntimeVersion ;
				return _runtimeCount ;
			}
		}

		/// <summary>
		/// Gets the path of the designer .EXE file that is compatible with version of designer .DLL file.
		/// </summary>
		/// <returns>Path (without EXE file name)</returns>
		internal static string FindDesignerInstallFolder()
		{
			// Only a found path is cached. While nothing matches, each call scans the registry
			// again.
			if(_designerPath==null)
			{
				// get all registered assembly folder paths:
				System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
				try
				{
					string assembliesKey = "SOFTWARE\\Microsoft\\.NETFramework";
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
						assembliesKey, false) ;
					string[] subKeys = key.GetSubKeyNames();
					key.Close() ;
					for(int i = 0 ; i < subKeys.Length ; ++i)
					{
						string sKey = subKeys[i] ;
						// Accepts names such as 'v4.0': a lowercase v, then a digit from 1 to 9,
						// then at least one more character.
						if(sKey.Length>2 && sKey[0]=='v' && sKey[1] > '0' && sKey[1] <= '9')
						{
							string targetKey = assembliesKey + "\\" + sKey + "\\AssemblyFoldersEx" ;
							key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(targetKey, false) ;
							if(key!=null)
							{
								string[] subKeys2 = key.GetSubKeyNames() ;
								key.Close() ;
								for(int j = 0 ; j < subKeys2.Length ;++j)
								{
									string sKey2 = subKeys2[j] ;
									if(sKey2.StartsWith("C1"))
									{
										list.Add(targetKey + "\\" + sKey2) ;
									}
								}
							}
						}
					}
				}
				catch
				{
				}

				Version designerAssemblyVersion = 
					System.Reflection.Assembly.GetExecutingAssembly().GetName().Version ;

				for(int i = 0 ; i < list.Count ; ++i)
				{
					try
					{
						Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(list[i], false);
						// The key's default value holds the folder. A trailing backslash is added
						// when missing, before the executable name is appended.
						string sPath = rkey.GetValue(null) as string ;
						rkey.Close() ;
						if(sPath!=null && sPath.Length>0)
						{
							if(sPath[sPath.Length-1]!='\\')
								sPath += "\\" ;

							string licPath = sPath + DesignStrings.DesignerExeName ;
							if(File.Exists(licPath))
							{
								Version v = AssemblyName.GetAssemblyName(licPath).Version ;
								// All four version parts must equal the executing assembly's. The
								// first registered folder that matches wins and ends the loop.
								if(v.Revision == designerAssemblyVersion.Revision &&
									v.Build == designerAssemblyVersion.Build &&
									v.Minor == designerAssemblyVersion.Minor &&
									v.Major == designerAssemblyVersion.Major)
								{
									_designerPath = sPath ;
									break ;
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			return _designerPath ;
		}

		#endregion
	}
}
