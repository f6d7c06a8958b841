/*
 * Provides design-time support for a schema definition component. It adds designer verbs that
 * launch an external schema designer process over a remoting session, keep logic components in
 * step with the schema's tables and dataset definitions, and restore defaults. While the designer
 * runs, a 200 ms timer polls the session. On a save, it writes the returned schema XML back into
 * the component, refreshes data adapters, regenerates the data objects library and fixes the
 * project reference. On close, it stops the session. The m_SchemaUp field is the shared state:
 * non-null means a designer session is open, and StartDesigner refuses to open a second one.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Reflection;
using Microsoft.Win32;
using System.Data;
using System.Globalization;
using System.Resources;

using EnvDTE;
using VSLangProj;
using VSLangProj80;


using SCHEMAS = C1.Data.SchemaObjects;

namespace C1.Data.Design
{
	/// <summary>
	/// Designer for C1SchemaDef.
	/// </summary>
	public class SchemaDefDesigner : SchemaComponentDesigner
	{
		/// <summary>
		/// Created lazily on the first Verbs read and then reused, so IndexOf can tell whether the
		/// same verb instance is already in the collection.
		/// </summary>
		DesignerVerb _designerVerb, _updateDSVerb, _restoreDefaultsVerb;
		/// <summary>
		/// Polls the remoting session; set to null once the session reports it has closed, which
		/// stops the polling loop.
		/// </summary>
		Timer _updatingSchemaTimer;
		/// <summary>
		/// Remoting session with the external designer process; non-null exactly while a designer
		/// is open, which is what IsDesignerRunning reports.
		/// </summary>
		RemotingSession m_SchemaUp;

		internal SchemaDefDesigner()
			: base()
		{
		}

		#region Verbs

		internal void OnRemotingVerbInvoked(object sender, EventArgs e)
		{
			// Pending edits are flushed first so the schema XML handed to the designer is current;
			// nothing starts if no designer directory is found.
			FlushPendingChanges();
			string designerPath = ClrServices.GetDesignerDirectory();
			if (designerPath != null)
				StartDesigner(designerPath);
		}

		internal void OnSyncComponentsInvoked(object sender, EventArgs e)
		{
			// With no loaded schema nothing is synced; a schema reference component gets a report
			// instead.
			SCHEMAS.Schema schema = SchemaBase.Schema;
			if (schema == null)
			{
				C1SchemaRef schemaRef = Component as C1SchemaRef;
				if (schemaRef != null)
					DesignTimeHelper.ReportDefNotOpen(schemaRef);
				return;
			}
			FlushPendingChanges();

			IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			DesignerTransaction transaction = host.CreateTransaction();
			ArrayList usedTables = new ArrayList(schema.Tables.Count);
			ArrayList usedDataSetDefs = new ArrayList(schema.DataSetDefs.Count);
			ArrayList obsoleteLogics = new ArrayList();
			// All creations and deletions run in one designer transaction, so they form a single
			// undoable change.
			ComponentCollection components = SchemaBase.Container.Components;

			foreach (IComponent component in components)
			{
				BaseLogic logic = component as BaseLogic;
				// Logic components bound to a different schema def are left alone; those with no
				// schema at all are treated as obsolete.
				if (logic == null || logic.Schema == null || logic.Schema != SchemaDef)
				{
					if (logic != null && logic.Schema == null)
						obsoleteLogics.Add(logic);
					continue;
				}

				// A logic counts as used only if its Table or DataSetDef name matches an item in
				// the schema; any other logic type, or an unmatched name, leaves found false and
				// the component is destroyed.
				bool found = false;
				if (logic is C1TableLogic)
				{
					string tableName = ((C1TableLogic)logic).Table;
					foreach (SCHEMAS.Table table in schema.Tables)
					{
						if (table.Name == tableName)
						{
							usedTables.Add(table);
							found = true;
							break;
						}
					}
				}
				else if (logic is C1DataSetLogic)
				{
					string dataSetDefName = ((C1DataSetLogic)logic).DataSetDef;
					foreach (SCHEMAS.Diagram dataSetDef in schema.DataSetDefs)
					{
						if (dataSetDef.Name == dataSetDefName)
						{
							usedDataSetDefs.Add(dataSetDef);
							found = true;
							break;
						}
					}
				}
				if (!found)
					obsoleteLogics.Add(logic);
			}

			// Obsolete components are destroyed before any new ones are created.
			for (int i = 0; i < obsoleteLogics.Count; i++)
				host.DestroyComponent((IComponent)obsoleteLogics[i]);

			// Example: with tables Orders and Customers and one table logic bound to Orders, only
			// Customers gets a new C1TableLogic.
			foreach (SCHEMAS.Table table in schema.Tables)
			{
				bool used = false;
				for (int i = 0; i < usedTables.Count; i++)
				{
					if (table == usedTables[i])
					{
						used = true;
						break;
					}
				}
				if (!used)
				{
					// The name is made unique against the container's components, and properties
					// are set through property descriptors so the designer host sees the changes.
					C1TableLogic tableLogic = (C1TableLogic)host.CreateComponent(typeof(C1TableLogic), DesignTimeHelper.GetUniqueTableLogicName(table.Name, components));
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(tableLogic);
					props["SchemaComponent"].SetValue(tableLogic, SchemaBase);
					props["Table"].SetValue(tableLogic, table.Name);
				}
			}

			foreach (SCHEMAS.Diagram dataSetDef in schema.DataSetDefs)
			{
				bool used = false;
				for (int i = 0; i < usedDataSetDefs.Count; i++)
				{
					if (dataSetDef == usedDataSetDefs[i])
					{
						used = true;
						break;
					}
				}
				if (!used)
				{
					C1DataSetLogic dataSetLogic = (C1DataSetLogic)host.CreateComponent(typeof(C1DataSetLogic), DesignTimeHelper.GetUniqueDataSetLogicName(dataSetDef.Name, components));
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(dataSetLogic);
					props["SchemaComponent"].SetValue(dataSetLogic, SchemaBase);
					props["DataSetDef"].SetValue(dataSetLogic, dataSetDef.Name);
				}
			}

			transaction.Commit();
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Verb order is enforced on every read. Example: if the base has one verb, the
				// designer verb is appended at 1, sync at 2, business logic at 3, then restore
				// defaults. If the base has four verbs, the first three are inserted at 1, 2 and 3
				// and restore defaults goes last.
				DesignerVerbCollection verbs = base.Verbs;
				if (_designerVerb == null)
					_designerVerb = new DesignerVerb(DesignStrings.SchemaDesignerVerb, new EventHandler(OnRemotingVerbInvoked));
				if (BusinessLogicVerb == null)
					BusinessLogicVerb = new DesignerVerb(DesignStrings.DefineBusinessLogicVerb, new EventHandler(OnBusinessLogicVerbInvoked));
				if (_updateDSVerb == null)
					_updateDSVerb = new DesignerVerb(DesignStrings.SyncComponentsVerb, new EventHandler(OnSyncComponentsInvoked));
				if (_restoreDefaultsVerb == null)
					_restoreDefaultsVerb = new DesignerVerb(DesignStrings.RestoreDefaultsVerb, new EventHandler(OnRestoreDefaultsVerbInvoked));

				// The IndexOf checks keep a verb from being added twice when the collection
				// already holds it.
				if (verbs.IndexOf(_designerVerb) == -1)
				{
					if (verbs.Count > 1)
						verbs.Insert(1, _designerVerb);
					else
						verbs.Add(_designerVerb);
				}
				if (verbs.IndexOf(_updateDSVerb) == -1)
				{
					if (verbs.Count > 2)
						verbs.Insert(2, _updateDSVerb);
					else
						verbs.Add(_updateDSVerb);
				}
				if (verbs.IndexOf(BusinessLogicVerb) == -1)
				{
					if (verbs.Count > 3)
						verbs.Insert(3, BusinessLogicVerb);
					else
						verbs.Add(BusinessLogicVerb);
				}
				if (verbs.IndexOf(_restoreDefaultsVerb) == -1)
					verbs.Add(_restoreDefaultsVerb);
				return verbs;
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Stopping the session on dispose ends the link to the designer process if it is
				// still open.
				if (m_SchemaUp != null)
					m_SchemaUp.Stop();
				m_SchemaUp = null;
			}
			base.Dispose(disposing);
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			C1SchemaDef schemaDef = SchemaDef;
			if (schemaDef == null)
				return;
			// New schema definitions default to creating the data objects assembly and adding a
			// reference to it.
			schemaDef.DataObjectsAssemblyFlags = DataObjectsAssemblyFlags.Create | DataObjectsAssemblyFlags.AddReference;
		}

		#region Other methods

		private void StartDesigner(string designerPath)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Only one designer session may exist at a time.
			if (m_SchemaUp != null)
				throw new Exception(DesignStrings.DesignerStartError);
			m_SchemaUp = new RemotingSession();
			try
			{
				DataLibraryOptions options = new DataLibraryOptions(Component);
				string dllPath = DataObjectsDllFullPathName;
				bool dllExists = File.Exists(dllPath);
				// Outside a data library project, the library is not regenerated on save.
				if (!InDataLibrary)
					options.RecreateOnSave = false;
				options.FullPathName = dllPath;
				// An existing library supplies its version to the options, so regeneration can
				// keep it.
				if (dllExists)
					options.LoadVersionFromFile(dllPath);

				// The designer gets the site name, the current schema XML and the options XML. A
				// failed start is turned into an exception, which the catch below turns into a
				// stopped session and a wrapped error.
				if (!m_SchemaUp.Start(SchemaDef.Site.Name, SchemaDef.SchemaXml, options.Xml))
					throw new Exception(DesignStrings.DesignerStartError);
				// Waiting is the idle state; the timer only acts on Saved, SavedAndClosed and
				// Closed.
				m_SchemaUp.SetState(RemotingSession.RemotingState.Waiting);

				string runtimeVersion = ClrServices.NewestRuntimeVersion;
				// When the newest runtime is neither of the two listed versions and more than one
				// runtime is installed, a config file pinning the designer to the listed runtime
				// is written beside it. This happens only if the file is absent, and write errors
				// are ignored.
				if (runtimeVersion != "1.0.3705" && runtimeVersion != "1.1.4322" && ClrServices.InstalledRuntimesCount > 1)
				{
					FileInfo configFile = new FileInfo(designerPath + DesignStrings.DesignerConfigFileName);
					if (!configFile.Exists)
					{
						try
						{
							StreamWriter writer = configFile.CreateText();
							writer.WriteLine("<?xml version =\"1.0\"?>");
							writer.WriteLine("<configuration>");
							writer.WriteLine("<startup>");
							writer.WriteLine("<supportedRuntime version=\"v2.0.50727\" />");
							writer.WriteLine("</startup>");
							writer.WriteLine("</configuration>");
							writer.Flush();
							writer.Close();
						}
						catch
						{
						}
					}
				}
				// The designer receives the session URL as its argument after the word "remoting".
				System.Diagnostics.Process.Start(designerPath + DesignStrings.DesignerExeFileName, "remoting " + m_SchemaUp.GetUrl());
			}
			catch (Exception ex)
			{
				m_SchemaUp.Stop();
				m_SchemaUp = null;
				throw new Exception(DesignStrings.DesignerStartFailed + ex.Message);
			}
			Cursor.Current = Cursors.Default;

			// Polling starts only after the designer process was launched successfully.
			_updatingSchemaTimer = new Timer();
			_updatingSchemaTimer.Interval = 200;
			_updatingSchemaTimer.Tick += new EventHandler(UpdatingSchemaTimer_Tick);
			_updatingSchemaTimer.Enabled = true;
		}

		void UpdatingSchemaTimer_Tick(object sender, EventArgs e)
		{
			// The timer stays off while a tick is handled, because the message boxes below pump
			// messages and could otherwise let another tick re-enter.
			_updatingSchemaTimer.Enabled = false;
			string optionsXml = "";
			if (m_SchemaUp != null)
			{
				RemotingSession.RemotingState state = m_SchemaUp.GetState();
				// After applying a save, the state goes back to Waiting so the same save is not
				// applied twice. SavedAndClosed passes through both this branch and the close
				// branch.
				if (state == RemotingSession.RemotingState.Saved || state == RemotingSession.RemotingState.SavedAndClosed)
				{
					string schemaXml = m_SchemaUp.GetSchemaXml(ref optionsXml);
					// An empty result is reported and leaves the component's schema unchanged.
					if (schemaXml == null || schemaXml.Length == 0)
						MessageBox.Show(DesignStrings.EmptySchemaReturned, DesignStrings.MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					else
					{
						try
						{
							UpdateSchema(schemaXml, optionsXml);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, DesignStrings.MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
					m_SchemaUp.SetState(RemotingSession.RemotingState.Waiting);
				}
				// On close, the timer is dropped and the session stopped; the null timer keeps the
				// final re-enable below from running.
				if (state == RemotingSession.RemotingState.Closed || state == RemotingSession.RemotingState.SavedAndClosed)
				{
					_updatingSchemaTimer.Tick -= new EventHandler(UpdatingSchemaTimer_Tick);
					_updatingSchemaTimer = null;
					m_SchemaUp.Stop();
					m_SchemaUp = null;
				}
			}
			if (_updatingSchemaTimer != null)
				_updatingSchemaTimer.Enabled = true;
		}

		private void UpdateSchema(string schemaXml, string optionsXml)
		{
			if (schemaXml == null)
				schemaXml = "";
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// OnComponentChanging and OnComponentChanged bracket the SchemaXml assignment so
				// the designer host records the edit for undo and serialization.
				DesignTimeHelper.IncLastSchemaChangeTimestamp();
				IComponentChangeService changeService = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				changeService.OnComponentChanging(Component, null);
				SchemaDef.SchemaXml = schemaXml;
				DesignTimeHelper.RefreshSchema(SchemaDef);
				changeService.OnComponentChanged(Component, null, null, null);

				// Each table logic whose adapter is a sited component with a select command gets
				// its command text and type copied from the matching DbTable; tables that are not
				// DbTable are skipped.
				foreach (Component defComponent in DesignTimeHelper.DefComponents(SchemaDef))
				{
					C1TableLogic tableLogic = defComponent as C1TableLogic;
					if (tableLogic != null && tableLogic.Table.Length != 0 && tableLogic.DataAdapter is Component)
					{
						IDbDataAdapter adapter = tableLogic.DataAdapter;
						if (adapter != null && ((Component)adapter).Site != null && adapter.SelectCommand != null)
						{
							SCHEMAS.Schema schema = SchemaDef.Schema;
							SCHEMAS.DbTable dbTable = schema.Tables[tableLogic.Table] as SCHEMAS.DbTable;
							if (dbTable != null)
							{
								adapter.SelectCommand.CommandText = dbTable.SelectCommandText;
								// Only the StoredProcedure value maps to
								// CommandType.StoredProcedure; every other value becomes Text.
								adapter.SelectCommand.CommandType = dbTable.SelectCommandType == CommandTypeEnum.StoredProcedure ? CommandType.StoredProcedure : CommandType.Text;
							}
						}
					}
				}
				DesignTimeHelper.UpdateAdapterTableMappings(SchemaDef);

				// These start empty so the error message below can still format them if path
				// resolution fails.
				string assemblyName = "";
				string directory = "";
				string fileName = "";
				try
				{
					// Only assemblyName is kept from path resolution; directory and fileName are
					// then overwritten from the options' FullPathName.
					ResolveDataObjectsPath(ref directory, ref fileName, ref assemblyName);
					DataLibraryOptions options = new DataLibraryOptions();
					options.Xml = optionsXml;
					SchemaDef.DataLibraryOptions = options;
					directory = Path.GetDirectoryName(options.FullPathName);
					fileName = Path.GetFileName(options.FullPathName);
					// The library is generated only when the options name a directory and
					// RecreateOnSave is set.
					if (directory != null && directory.Length != 0 && options.RecreateOnSave)
					{
						DataLibraryGenerator generator = new DataLibraryGenerator(SchemaDef.Schema, SchemaDef, assemblyName, directory, fileName, options);
						string runtimeVersion = generator.Generate();
						Project project = ThisProject;
						if (project != null)
						{
							// A library generated for v4.0 is converted only when the project
							// targets 2.0, 3.0 or 3.5. Example: a moniker ending in "Version=v3.5"
							// gives index+9 pointing at "3.5", so conversion runs.
							if (runtimeVersion.Contains("v4.0"))
							{
								foreach (Property property in project.Properties)
								{
									if (property.Name == "TargetFrameworkMoniker")
									{
										string targetVersion = property.Value.ToString();
										int index = targetVersion.IndexOf("Version=v");
										if (index < 0)
											break;
										targetVersion = targetVersion.Substring(index + 9, 3);
										if (targetVersion != "2.0" && targetVersion != "3.0" && targetVersion != "3.5")
											break;
										ConvertToFramework20(Path.GetFullPath(Path.Combine(directory, fileName)));
										break;
									}
								}
							}

							// The first reference with the assembly's name (case-insensitive) is
							// kept if its path matches. Otherwise it is removed and a new one is
							// added from the options path with SpecificVersion off.
							bool referenced = false;
							Reference3 staleReference = null;
							VSProject2 vsProject = (VSProject2)project.Object;
							References references = vsProject.References;
							foreach (Reference3 reference in references)
							{
								if (string.Compare(reference.Name, assemblyName, StringComparison.OrdinalIgnoreCase) == 0)
								{
									if (string.Compare(reference.Path, options.FullPathName, StringComparison.OrdinalIgnoreCase) == 0)
									{
										referenced = true;
										break;
									}
									staleReference = reference;
									break;
								}
							}
							if (staleReference != null)
								staleReference.Remove();
							if (!referenced)
							{
								Reference3 newReference = (Reference3)references.Add(options.FullPathName);
								newReference.SpecificVersion = false;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Library errors are only shown; the schema change made above stays applied.
					MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, DesignStrings.DataLibraryCreateError, fileName, directory, ex.Message),
						DesignStrings.MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			finally
			{
				// The finally block restores the cursor whether or not the update threw.
				Cursor.Current = Cursors.Default;
			}
		}

		#region Static dll utils
		
		/// <summary>
		/// Tool paths are computed once per process and cached, even when the file found is
		/// missing.
		/// </summary>
		static string s_pathToILAsm, s_pathToILDasm;

		// rewrites the assembly references of a 4.0 library to 2.0
		private static void ConvertToFramework20(string dllPath)
		{
			// Silently does nothing if the library or either tool is missing. Otherwise it
			// disassembles to an .il file beside the library, swaps ".ver 4:0:0:0" for ".ver
			// 2:0:0:0", reassembles and deletes the .il.
			string ildasmPath = PathToILDasm;
			string ilasmPath = PathToILAsm;
			if (!File.Exists(dllPath) || !File.Exists(ildasmPath) || !File.Exists(ilasmPath))
				return;

			// Assumes a four-character extension; for example "C:\x\Lib.dll" gives "C:\x\Lib.il".
			// Paths containing spaces are quoted for the command line.
			string ilPath = dllPath.Substring(0, dllPath.Length - 4) + ".il";
			string dllArg = dllPath;
			string ilArg = ilPath;
			if (dllPath.IndexOf(' ') >= 0)
			{
				dllArg = "\"" + dllPath + "\"";
				ilArg = "\"" + ilPath + "\"";
			}
			try
			{
				// WaitForExit ensures the IL file is complete before it is read. ilasm /dll by
				// default writes a .dll named after the .il file, which is the original library
				// path.
				System.Diagnostics.Process process = System.Diagnostics.Process.Start(ildasmPath, "/UTF8 /FORWARD /ALL " + dllArg + " /out=" + ilArg);
				process.WaitForExit();
				process.Close();
				string il = File.ReadAllText(ilPath, Encoding.UTF8);
				il = il.Replace(".ver 4:0:0:0", ".ver 2:0:0:0");
				File.WriteAllText(ilPath, il, Encoding.UTF8);
				process = System.Diagnostics.Process.Start(ilasmPath, "/dll " + ilArg);
				process.WaitForExit();
				process.Close();
				File.Delete(ilPath);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private static string PathToILAsm
		{
			get
			{
				if (s_pathToILAsm == null)
				{
					// Starts from the folder holding the core library's module, swaps the
					// "v4.0.30319" folder name for "v2.0.50727", and falls back to the Framework64
					// folder if ilasm is not found there.
					string PathToFramework = Path.GetDirectoryName( typeof(object).Module.FullyQualifiedName );
					PathToFramework = PathToFramework.Replace("v4.0.30319", "v2.0.50727");
					s_pathToILAsm = Path.Combine( PathToFramework, "ilasm.exe" );
					if ( !File.Exists(s_pathToILAsm) )
						s_pathToILAsm = s_pathToILAsm.Replace("\\Framework\\", "\\Framework64\\");
				}
				return s_pathToILAsm;
			}
		}

		private static string PathToILDasm
		{
			get
			{
				if  (s_pathToILDasm == null)
				{
					// The first registry key is tried, then the general SDK key. If both are
					// absent, PathToSdk is empty and the result is a relative path that the
					// File.Exists check in ConvertToFramework20 rejects unless such a file exists.
					string PathToSdk = GetRegistryValue("SOFTWARE\\Microsoft\\Microsoft SDKs\\Windows\\v7.0A", "InstallationFolder");
					if (PathToSdk.Length == 0)
						PathToSdk = GetRegistryValue("SOFTWARE\\Microsoft\\Microsoft SDKs\\Windows", "CurrentInstallFolder");

					// Falls back to the x64 bin folder when ildasm is not in Bin.
					s_pathToILDasm = Path.Combine( PathToSdk, "Bin\\ildasm.exe" );
					if ( !File.Exists(s_pathToILDasm) )
						s_pathToILDasm = Path.Combine( PathToSdk, "Bin\\x64\\ildasm.exe" );
				}
				return s_pathToILDasm;
				
			}
		}

		private static string GetRegistryValue(string keyName, string valueName)
		{
			// Reads from HKEY_LOCAL_MACHINE and returns an empty string when either the key or the
			// value is missing.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName);
			if (key == null)
				return String.Empty;
			object val = key.GetValue(valueName);
			key.Close();
			if (val == null)
				return String.Empty;
			else 
				return val.ToString();
		}

		#endregion
		
		#region Some other methods & properties

		internal string ResolveDataObjectsPath(ref string directory, ref string fileName, ref string assemblyName)
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			string rootClassName = host.RootComponentClassName;
			// Example: a root class "MyApp.Data.Form1" gives assemblyName "MyApp.Data" plus the
			// suffix. A one-part name like "Form1" makes the loop run zero times, leaving only the
			// suffix.
			string[] parts = rootClassName.Split(new char[] { '.' });
			assemblyName = String.Empty;
			for (int i = 0; i < parts.Length - 1; i++)
				assemblyName = assemblyName + (i > 0 ? "." : "") + parts[i];
			assemblyName = assemblyName + DesignStrings.DataObjectsAssemblySuffix;
			fileName = assemblyName + DesignStrings.DllExtension;

			Project project = ThisProject;
			directory = String.Empty;
			if (project != null)
			{
				directory = Path.GetDirectoryName(project.FullName);
				if (directory == null)
					directory = String.Empty;
			}
			// Without a project directory, only the bare file name is returned; otherwise the path
			// is under the project's obj folder.
			if (directory.Length == 0)
				return fileName;
			directory = directory + "\\obj\\";
			return directory + fileName;
		}
		
		internal C1SchemaDef SchemaDef
		{
			// The direct cast throws if the designed component is not a C1SchemaDef.
			get { return (C1SchemaDef)Component; }
		}

		internal bool IsDesignerRunning
		{
			get { return m_SchemaUp != null; }
		}
		
		string DataObjectsDllFullPathName
		{
			get
			{
				// The ref outputs are discarded; only the full path is kept.
				string directory = "", fileName = "", assemblyName = "";
				return ResolveDataObjectsPath(ref directory, ref fileName, ref assemblyName);
			}
		}

		private Project ThisProject
		{
			get
			{
				// Returns null when there is no designer host or no ProjectItem service.
				IDesignerHost iHost = (IDesignerHost)(GetService(typeof(IDesignerHost)));
				if (iHost == null)
					return null;
				ProjectItem item = (ProjectItem)iHost.GetService(typeof(ProjectItem));
				if (item == null)
					return null;
				return item.ContainingProject;
			}
		}
		
        bool InDataLibrary
		{
			get
			{
				// DTE property collections are 1-based. A missing SubType or OutputType property
				// does not fail its check, so the result is false only when a found value differs:
				// a SubType other than "Component", or an OutputType other than 2.
				IDesignerHost iHost = (IDesignerHost)(GetService(typeof(IDesignerHost)));
				if (iHost == null)
					return false;
				ProjectItem item = (ProjectItem)iHost.GetService(typeof(ProjectItem));
				if (item == null)
					return false;
				Properties itemProps = item.Properties;
				// SubType = Component in item properties
				for (int i = 1; i <= itemProps.Count; i++)
				{
					Property itemProp = itemProps.Item(i);
					if (itemProp.Name == "SubType")
					{
						if ((string)itemProp.Value != "Component")
							return false;
						else
							break;
					}
				}
				// OutputType = Library in Project.Properties
				Project project = item.ContainingProject;
				if (project == null)
					return false;
				Properties proProps = project.Properties;
				for (int i = 1; i <= proProps.Count; i++)
				{
					Property proProp = proProps.Item(i);
					if (proProp.Name == "OutputType")
					{
						if (((int)proProp.Value) != 2)
							return false;
						else
							break;
					}
				}
				return true;
			}
		}
		#endregion

		#endregion
	}
}
