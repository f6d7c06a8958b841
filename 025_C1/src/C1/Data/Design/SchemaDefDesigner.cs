/*
 * Designer for C1SchemaDef components with verbs to edit the schema in an external process and to
 * bring the logic components in line with the schema. Editing starts the process, hands it the
 * schema XML through an OptionsConnector and polls the shared result every 200 ms; applied or
 * completed XML is written back into the component and passed to SchemaGenerator. Updating marks
 * every logic stale, refreshes or creates one per table and data set definition, then destroys
 * those still unmarked.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

using Microsoft.Win32;

using C1.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.Design
{
	/// <summary>
	/// An ComponentDesigner object is an optional custom designer class that is associated
	/// with a component through the DesignerAttribute.
	/// </summary>
    public class SchemaDefDesigner : SchemaComponentDesigner
	{
		private DesignerVerb m_editSchemaVerb = null;
		private DesignerVerb m_updateDesignerVerb = null;
		private System.Windows.Forms.Timer m_optionsTimer = null;
		private OptionsConnector m_optionsConnector = null;
		internal SchemaDefDesigner() 
		{
		}

		#region verb event handlers
		internal void OnShowEditorVerb(object sender, System.EventArgs e) {
			CloseBusinessLogicForm();

			// The folder is the default value of the key at ESchemaDesigner.RegistryPath under
			// HKEY_LOCAL_MACHINE with one trailing backslash removed and one added, e.g. dir\ and
			// dir both give dir\; with no key or no string value the path is a lone backslash.
			string schemaExePath = "";
			RegistryKey key = Registry.LocalMachine.OpenSubKey(ESchemaDesigner.RegistryPath, false);
			if (key != null) {
				object value = key.GetValue(null);
				if (value != null && value is string) {
					schemaExePath = (string)value;
					if (schemaExePath.Length > 0 && schemaExePath[schemaExePath.Length-1] == '\\') {
						schemaExePath = schemaExePath.Substring(0, schemaExePath.Length-1);
					}
				}
			}
			schemaExePath += "\\";
			ShowSchemaDesigner(schemaExePath);
		}
		internal void OnUpdateDesignTimeVerb(object sender, System.EventArgs e) {
			// With no loaded schema, a C1SchemaRef component is only asked to UpdateRedirect and
			// nothing else changes.
			Schema schema = this.SchemaDefinition.Schema;
			if (schema == null) {
				C1SchemaRef schemaProvider = this.Component as C1SchemaRef;
				if (schemaProvider != null) {
					schemaProvider.UpdateRedirect();
				}
				return;
			}
			CloseBusinessLogicForm();
			// Every logic starts unmarked; the two passes below mark those that still have a table
			// or data set definition, and the cleanup loop destroys the rest.
			foreach (System.ComponentModel.Component c in this.SchemaDefinition.Logics) {
				BaseLogic l = c as BaseLogic;
				if (l != null) {
					l.ExistsInSchema = false;
				}
			}

			ArrayList newComponents = new ArrayList();
			
			foreach(Table entity in schema.Tables) {
				bool found = false;
				foreach (System.ComponentModel.Component c in this.SchemaDefinition.Logics) {
					C1TableLogic l = c as C1TableLogic;
					// Matching is by name, so a renamed table gets a new logic through the host
					// and its old logic is destroyed below.
					if (l != null && l.Table == entity.Name) {
						l.UpdateFromLatestSchemaDefinition();
						l.ExistsInSchema = true;
						found = true;
						break;
					}
				}
				if (!found) {
					IDesignerHost host = this.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
					C1TableLogic newLogic = (C1TableLogic)host.CreateComponent(typeof(C1TableLogic));
					newComponents.Add(newLogic);
					newLogic.SchemaComponent = SchemaDefinition;
					newLogic.Table = entity.Name;
					newLogic.UpdateFromLatestSchemaDefinition();
					newLogic.ExistsInSchema = true;
				}
			}
			foreach(Diagram schemaDef in schema.DataSetDefs) {
				bool found = false;
				foreach (System.ComponentModel.Component c in this.SchemaDefinition.Logics) {
					C1DataSetLogic l = c as C1DataSetLogic;
					if (l != null && l.DataSetDef == schemaDef.Name) {
						l.UpdateFromLatestSchemaDefinition();
						l.ExistsInSchema = true;
						found = true;
						break;
					}
				}
				if (!found) {
					IDesignerHost host = this.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
					C1DataSetLogic newLogic = (C1DataSetLogic)host.CreateComponent(typeof(C1DataSetLogic));
					newComponents.Add(newLogic);
					newLogic.SchemaComponent = SchemaDefinition;
					newLogic.DataSetDef = schemaDef.Name;
					newLogic.UpdateFromLatestSchemaDefinition();
					newLogic.ExistsInSchema = true;
				}
			}
			// SetDests runs only on logics created in this call, after both passes have created
			// all of them.
			foreach(BaseLogic logic in newComponents) {
				logic.SetDests(this.SchemaDefComponent);
			}
			// Destroying changes the container, so each scan uses a copy and restarts after one
			// removal until a full pass removes nothing; logics with no schema, or of this schema
			// but unmarked, are removed after SetDests(null).
			bool need = true;
			while (need) {
				need = false;
				ArrayList components = new ArrayList(this.SchemaDefinition.Container.Components);
				foreach(System.ComponentModel.IComponent component in components) {
					BaseLogic logic = component as BaseLogic;
					if (logic != null && (logic.Schema == null || (logic.Schema == this.SchemaDefComponent && logic.ExistsInSchema == false))) {
						IDesignerHost host = this.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

						logic.SetDests(null);
						host.DestroyComponent(component);
						need = true;
						break;
					}
				}
			}
		}
		#endregion
		#region implementation
		public override DesignerVerbCollection Verbs {
			get {
				DesignerVerbCollection verbs = base.Verbs;
				// The business logic verb is the same field the base getter adds, so it appears
				// once; the order becomes About, Business Logic Events, Edit Schema, then Update.
				if (m_editSchemaVerb == null) {
					m_editSchemaVerb = new DesignerVerb(Strings.DesignerVerb_EditSchema, new EventHandler(OnShowEditorVerb));
				}
				if (m_businessLogicVerb == null) {
					m_businessLogicVerb = new DesignerVerb(Strings.DesignerVerb_BusinessLogicEvents, new EventHandler(OnShowBusinessLogicVerb));
				}
				if (m_updateDesignerVerb == null) {
					m_updateDesignerVerb = new DesignerVerb(Strings.DesignerVerb_UpdateDesignTimeClasses, new EventHandler(OnUpdateDesignTimeVerb));
				}
				if (verbs.IndexOf(m_editSchemaVerb) == -1) {
					verbs.Add(m_editSchemaVerb);
				}
				if (verbs.IndexOf(m_businessLogicVerb) == -1) {
					verbs.Add(m_businessLogicVerb);
				}
				if (verbs.IndexOf(m_updateDesignerVerb) == -1) {
					verbs.Add(m_updateDesignerVerb);
				}
				return verbs;
			}
		}
		#endregion
		#region connect/disconnect to/from the Options Application
		protected override void Dispose (bool disposing) { 
			if (disposing) {
				if (m_optionsConnector != null) {
					m_optionsConnector.Disconnect();
				}
				m_optionsConnector = null;
			}
			base.Dispose (disposing);
		}
		private void ShowSchemaDesigner(string exePath) {
			Cursor.Current = Cursors.WaitCursor;
			// An existing connector means an editing session is already open, and only one is
			// allowed per designer.
			if (m_optionsConnector != null) {
				throw new Exception(Strings.ErrorMessage_OptionsAlreadyShowing);
			}
			
			m_optionsConnector = new OptionsConnector();

			try {
				// Connect gets the site name and current schema XML; a false result goes through
				// the same catch as any launch failure.
				if (m_optionsConnector.Connect(this.SchemaDefComponent.Site.Name, this.SchemaDefComponent.SchemaXML) == false) {
					throw new Exception(Strings.ErrorMessage_OptionsAlreadyShowing);
				}

				// The shared result is reset to Pending before the process starts, so the first
				// ticks never see a stale Applied or Completed.
				OptionsConnector.SetOptionsResult(OptionsConnector.Result.Pending);
				System.Diagnostics.Process.Start(exePath + ESchemaDesigner.ExeFileName, "remoting");
			}
			catch (System.Exception ex) {
				m_optionsConnector.Disconnect();
				m_optionsConnector = null;
				throw new Exception(Strings.ErrorMessage_ERR_LaunchingSchemaDesigner + ex.Message);
			}
			Cursor.Current = Cursors.Default;

			m_optionsTimer = new System.Windows.Forms.Timer();
			m_optionsTimer.Interval = 200;
			m_optionsTimer.Tick += new EventHandler(OnOptionsTimerTick);
			m_optionsTimer.Enabled = true;
		}

		private void OnOptionsTimerTick(object sender, System.EventArgs e) {
						
			// Stopped while a tick is handled, since a message box shown below would otherwise let
			// further ticks run inside this one.
			m_optionsTimer.Enabled = false;
			
			if (m_optionsConnector != null) {
				OptionsConnector.Result result = OptionsConnector.GetOptionsResult();
				string schemaXML;
				switch(result) {
					// After applying, the result returns to Pending so the same Applied result is
					// not applied twice; an empty XML string is reported instead.
					case OptionsConnector.Result.Applied:
					case OptionsConnector.Result.Completed:
						schemaXML = OptionsConnector.GetSchemaXML();
						if (schemaXML == "") {
							MessageBox.Show("Error. Schema was not saved in the component", "C1DataObjects Schema Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else {
							try {
								SetXMLFromOptions(schemaXML);
							}
							catch (System.Exception ex) {
								MessageBox.Show(ex.Message, "C1DataObjects Schema Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						OptionsConnector.SetOptionsResult(OptionsConnector.Result.Pending);
						break;
				}
				// Completed and Cancelled end the session and drop timer and connector; Applied
				// keeps polling, as the timer is re-enabled below.
				switch(result) {
					case OptionsConnector.Result.Cancelled:
					case OptionsConnector.Result.Completed:
						m_optionsTimer.Tick -= new EventHandler(OnOptionsTimerTick);
						m_optionsTimer = null;
						m_optionsConnector.Disconnect();
						m_optionsConnector = null;
						break;
				}
			}
			if (m_optionsTimer != null) {
				m_optionsTimer.Enabled = true;
			}
		}
		#endregion

		private void SetXMLFromOptions(string optionsXML) {
			if (optionsXML == null) {
				optionsXML = "";
			}
			Cursor.Current = Cursors.WaitCursor;
			try {
				// nGlobal is advanced on each schema change, wrapping to 0 instead of overflowing
				// at long.MaxValue.
				if (C1DataSet.nGlobal >= long.MaxValue) {
					C1DataSet.nGlobal = 0;
				}
				else {
					C1DataSet.nGlobal++;
				}
				// Bracketing the change with OnComponentChanging and OnComponentChanged makes the
				// designer host record that the component changed.
				IComponentChangeService changeService = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				changeService.OnComponentChanging(Component, null);
				this.SchemaDefComponent.SchemaXML = optionsXML;
				this.SchemaDefComponent.CreateSchemaFromXML();
				changeService.OnComponentChanged(Component, null, null, null);
				ITypeResolutionService service = Component.Site.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				string filePath;
				// The namespace is the root class name minus its last part, e.g. A.B.Form1 gives
				// A.B, then Strings.FileExtension_Assembly is appended; a name with no dot gives
				// just the extension.
				string rootComponentClassName = host.RootComponentClassName;
				string[] nameParts = rootComponentClassName.Split('.');
				string rootComponentNamespace = "";
				for (int i=0; i<nameParts.Length-1; i++) {
					rootComponentNamespace = rootComponentNamespace + ((i>0) ? "." : "") + nameParts[i];
				}
				rootComponentNamespace += Strings.FileExtension_Assembly;

				filePath = "";
				AssemblyName name = new AssemblyName();
				name.Name = rootComponentNamespace;

				// The assembly path is looked up only when ESchemaDesigner.ContainerFormType
				// resolves; otherwise filePath stays empty and nothing is generated.
				Type type = service.GetType(ESchemaDesigner.ContainerFormType, false);
				if (type != null) {
					filePath = service.GetPathOfAssembly(name);
				}

				if (filePath != "") {
					try {
						// Uses the assembly's folder, or its parent when that parent is named obj
						// in any case, e.g. ...\obj\Debug becomes ...\obj; errors are ignored and
						// filePath keeps its last value.
						filePath = System.IO.Path.GetDirectoryName(filePath);	//does not include last backslash

						if (System.IO.Directory.Exists(filePath)) {
							System.IO.DirectoryInfo dirInfo = System.IO.Directory.GetParent(filePath);
							if (String.Compare(dirInfo.Name, "obj", true) == 0) {
								filePath = dirInfo.FullName;
							}
						}
					}
					catch {}
				}

				string codeBase = rootComponentNamespace + Strings.FileExtension_CodeBase;
				// SchemaGenerator gets the new schema, the namespace, the folder and a file name
				// of the namespace plus Strings.FileExtension_CodeBase.
				if (filePath != "") {
					SchemaGenerator generator = new SchemaGenerator(this.SchemaDefComponent.Schema, rootComponentNamespace, 
						filePath, codeBase);
					generator.Generate();
					name.CodeBase = "file://" + System.IO.Path.Combine(filePath, codeBase);
				}
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
		}

		internal C1SchemaDef SchemaDefComponent {
			get {
				return (C1SchemaDef)Component;
			}
		}
    }
}
