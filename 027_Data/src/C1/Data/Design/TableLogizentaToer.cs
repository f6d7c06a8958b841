/*
 * Builds a data adapter for a table logic component or an express table at design time and keeps
 * it in step with the schema table. DataAdapterConfigurator, created in the designer's Initialize,
 * subscribes to the component change service. Its ConfigureDataAdapter, run from the designer
 * verb, creates an adapter, a select command and a connection as designer components from the
 * schema table's connection settings, then copies the final command text and type back into the
 * schema table and updates table mappings. Later edits to the adapter's select command text or
 * type are mirrored into the schema table, and are rejected while the schema designer is running.
 * Dispose detaches the handlers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Windows.Forms;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Express;

namespace C1.Data.Design
{
	internal class DataAdapterConfigurator
	{
		private IComponent _component;
		private ComponentDesigner _designer;
		private IComponentChangeService _changeServ;

		internal DataAdapterConfigurator(IComponent component, ComponentDesigner designer)
		{
			_component = component;
			_designer = designer;
			// The constructor needs the component to be sited already, since the change service
			// comes from its Site.
			_changeServ = (IComponentChangeService)_component.Site.GetService(typeof(IComponentChangeService));
			if (_changeServ != null)
			{
				_changeServ.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
				_changeServ.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}
		}

		/// <summary>
		/// Called from the designer's Dispose so the change service stops raising events into this
		/// configurator.
		/// </summary>
		internal void DetachHandlers()
		{
			if (_changeServ != null)
			{
				_changeServ.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
				_changeServ.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
			}
		}

		internal void ConfigureDataAdapter()
		{
			IDbDataAdapter da = DataAdapter;
			// Only an adapter already sited on the design surface triggers the replace prompt; any
			// answer but Yes leaves everything unchanged.
			if (da != null && da is Component && ((Component)da).Site != null) // avoid messagebox when undo
			{
				if (MessageBox.Show(DesignStrings.ReplaceDataAdapter, ContextCaption,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2) != DialogResult.Yes)
					return;
			}

			DbTable table = DbTable;
			// Adapters are only built for SQL-based tables; the error text differs for table logic
			// and express components.
			if (table == null || table.DataMode != DataModeEnum.SqlBased)
			{
				if (_component is C1TableLogic)
					throw new C1DataException(DesignStrings.NeedSchemaTablePropertySet);
				throw new C1DataException(DesignStrings.NeedTableNamePropertySet);
			}

			IDesignerHost host = _component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

			// OleDbDataAdapter is used only when the table has no connection; with a connection
			// its declared adapter type is required.
			Type adapterType = typeof(OleDbDataAdapter);
			if (table != null && table.Connection != null)
			{
				adapterType = table.Connection.DataAdapterType;
				if (adapterType == null)
					throw new C1DataException(DesignStrings.DataAdapterTypeNotDefinedForConnectionType + table.Connection.ConnectionTypeName);
			}

			// Created through the designer host, so the adapter becomes a sited component that
			// GetDesigner can find below.
			da = (IDbDataAdapter)host.CreateComponent(adapterType);

			if (table != null && table.Connection != null)
			{
				// setup command
				string selectCommandText = table.SelectCommandText;
				CommandType selectCommandType = (table.SelectCommandType == CommandTypeEnum.StoredProcedure) ? CommandType.StoredProcedure : CommandType.Text;
				if (selectCommandText.Length > 0)
				{
					if (da.SelectCommand == null)
					{
						// A new select command is hidden from the design surface by setting
						// CommandDesignTimeVisible, where the command type has that property.
						da.SelectCommand = (IDbCommand)host.CreateComponent(table.Connection.CommandCompType);
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(da.SelectCommand);
						PropertyDescriptor prop = properties.Find("CommandDesignTimeVisible", true);
						if (prop != null)
							prop.SetValue(da.SelectCommand, false);

						// The suggested name is checked through EventsManager with
						// ComponentChanged as the listener; if setting the site name then fails,
						// the error is swallowed and the host's default name stays.
						EventsManager em = new EventsManager();
						em.AddListener(new DataEventHandler(ComponentChanged));
						string newName = table.Connection.NewSelectCommandName;
						ArrayList names = new ArrayList();
						names.Add(newName);
						newName = em.Name(newName, true, names, _component);
						em.RemoveListener(new DataEventHandler(ComponentChanged));
						try
						{
							((IComponent)da.SelectCommand).Site.Name = newName;
						}
						catch
						{
						}
					}

					System.Data.IDbConnection selectConnection = null;
					Type connCompType = table.Connection.ConnectionCompType;
					// look for existing connection to data source
					foreach (IComponent comp in _component.Site.Container.Components)
					{
						if (comp.GetType() == connCompType)
						{
							IDbConnection conn = comp as IDbConnection;
							if (conn.ConnectionString == table.Connection.ConnectionString)
							{
								selectConnection = conn;
								break;
							}
						}
					}
					// ..we need new connection
					if (selectConnection == null)
						selectConnection = (IDbConnection)host.CreateComponent(connCompType);

					// assign command properties
					selectConnection.ConnectionString = table.Connection.ConnectionString;
					da.SelectCommand.CommandType = selectCommandType;
					da.SelectCommand.CommandText = selectCommandText;
					da.SelectCommand.Connection = selectConnection;
				}
			}

			// set data adapter property
			if (_component is C1TableLogic)
				((C1TableLogic)_component).DataAdapter = da;
			else
				((C1ExpressTable)_component).DataAdapter = da;

			// autocreate sql  commands
			IDesigner dsgr = host.GetDesigner((IComponent)da);
			// Runs the adapter designer's own verb whose text starts with Configure Data Adapter,
			// compared case-insensitively, so the adapter can generate its commands; without such
			// a verb this step does nothing.
			foreach (DesignerVerb vrb in dsgr.Verbs)
			{
				if (vrb.Text.ToUpper(CultureInfo.InvariantCulture).StartsWith("CONFIGURE DATA ADAPTER"))
				{
					vrb.Invoke();
					break;
				}
			}

			// update schema (if table is available)
			if (table != null && da.SelectCommand != null)
			{
				// The first test reads (adapter is not a stored procedure) != (table is not a
				// stored procedure), true when only one side is a stored procedure; e.g. adapter
				// Text and table StoredProcedure give true != false, so the table is updated.
				if (da.SelectCommand.CommandType != CommandType.StoredProcedure != (table.SelectCommandType != CommandTypeEnum.StoredProcedure) ||
					da.SelectCommand.CommandText != table.SelectCommandText)
				{
					table.SelectCommandType = (da.SelectCommand.CommandType == CommandType.StoredProcedure) ?
						CommandTypeEnum.StoredProcedure : CommandTypeEnum.Text;
					table.SelectCommandText = da.SelectCommand.CommandText;
					if (C1SchemaDef != null)
						C1SchemaDef.DirtySchemaXml = true;
				}
			}

			// create datasetmapping
			if (_component is C1TableLogic)
			{
				if (C1SchemaDef != null)
					DesignTimeHelper.UpdateAdapterTableMappings(C1SchemaDef);
			}
			else
			{
				if (table != null)
					DesignTimeHelper.UpdateAdapterTableMappings(da, table);
			}
		}

		private void ComponentChanged(object sender, DataEventArgs e)
		{
			// Handled becomes true when the proposed name is free in the container or already
			// belongs to the component being named.
			IComponent testedComp = (IComponent)e.Component;
			ISite site = testedComp.Site;
			IComponent foundComp = site.Container.Components[e.Name];
			e.Handled = (foundComp == null || foundComp == testedComp);
		}

        /// <summary>
        /// Throwing from ComponentChanging rejects a pending edit of CommandText or CommandType on
        /// this logic's select command while the schema definition's designer is running; other
        /// members and other components pass through.
        /// </summary>
        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            C1TableLogic tableLogic = _component as C1TableLogic;
            if (tableLogic == null)
                return;

            if (tableLogic.DataAdapter == null || e.Component == null || e.Component != tableLogic.DataAdapter.SelectCommand)
                return;

            C1SchemaDef schemaDef = ((BaseLogic)tableLogic).Schema;
            if (schemaDef == null)
                return;

            if (e.Member == null)
                return;

            if (e.Member.Name == "CommandText" || e.Member.Name == "CommandType")
            {
                IDesignerHost host = (IDesignerHost)_component.Site.GetService(typeof(IDesignerHost));
                SchemaDefDesigner schemaDefDesigner = host.GetDesigner(schemaDef) as SchemaDefDesigner;
                if (schemaDefDesigner != null && schemaDefDesigner.IsDesignerRunning)
                    throw new C1DataException(DesignStrings.CannotChangeSchemaProperties);
            }
        }

        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
            // Express tables that are not SQL based have no select command text to mirror, so
            // their changes are ignored.
            if (_component is C1.Data.Express.C1ExpressTable && !C1.Data.Express.Designers.C1ExpressDesignTimeHelper.IsSqlBased((C1.Data.Express.C1ExpressTable)_component))
                return;
            
            if (DataAdapter == null || e.Component == null || e.Component != DataAdapter.SelectCommand)
				return;
			
			// Text and type changes count only when both values exist and their strings differ;
			// e.g. setting CommandText from "SELECT * FROM A" to the same string is ignored.
			if (e.Member == null ||
                ((e.Member.Name == "CommandText" || e.Member.Name == "CommandType") && (e.NewValue == null || e.OldValue == null || e.NewValue.ToString() == e.OldValue.ToString())))
				return;
			
			DbTable table = DbTable;
			C1SchemaDef schemaDef = C1SchemaDef;
            
            if (table == null)
                return;

            if (e.Member.Name == "CommandText" && (e.NewValue is string))
            {
				table.SelectCommandText = (string)e.NewValue;
                if (schemaDef != null)
					schemaDef.DirtySchemaXml = true;
			}
            else if (e.Member.Name == "CommandType" && (e.NewValue is CommandType))
            {
				// Any CommandType other than StoredProcedure, such as TableDirect, is stored as
				// Text.
				table.SelectCommandType = ((CommandType)e.NewValue == CommandType.StoredProcedure) ?
					CommandTypeEnum.StoredProcedure : CommandTypeEnum.Text;
                if (schemaDef != null)
					schemaDef.DirtySchemaXml = true;
			}
		}

		private IDbDataAdapter DataAdapter
		{
			get
			{
				C1TableLogic c1Targ = _component as C1TableLogic;
				if (c1Targ != null)
					return c1Targ.DataAdapter;
				
				C1ExpressTable c1ExTarg = _component as C1ExpressTable;
				if (c1ExTarg != null)
					return c1ExTarg.DataAdapter;

				return null;
			}
		}

		private string ContextCaption
		{
			get
			{
				if (_component is C1ExpressTable)
					return DesignStrings.AutocreateDataAdapterCaptionC1Express;
				return DesignStrings.AutocreateDataAdapterCaption;
			}
		}

		/// <summary>
		/// Null for express tables; any other component is cast to C1TableLogic.
		/// </summary>
		private C1SchemaDef C1SchemaDef
		{
			get
			{
				if (_component is C1ExpressTable)
					return null;
				return ((C1TableLogic)_component).Schema;
			}
		}

		/// <summary>
		/// Express tables reach their DbTable through their TableView; table logic looks the table
		/// up by its Table name in the loaded schema. Null when a link is missing or the table is
		/// not a DbTable.
		/// </summary>
		private DbTable DbTable
		{
			get
			{
				if (_component is C1ExpressTable)
				{
					C1.Data.Express.C1ExpressTable c1ExTarg = (C1.Data.Express.C1ExpressTable)_component;
					TableView tv = c1ExTarg.TableView;
					if (tv == null)
						return null;
					return tv.Table as DbTable;
				}

				if (C1SchemaDef == null)
					return null;
				Schema schema = C1SchemaDef.Schema;
				if (schema == null)
					return null;
                return schema.Tables[((C1TableLogic)_component).Table] as DbTable;
			}
		}
	}

	public class C1TableLogizentaToer : C1DataComponentDesigner
	{
		private DataAdapterConfigurator _manager;

		public C1TableLogizentaToer()
		{ }

        private DesignerVerb _vrb;
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection coll = base.Verbs;
                if (_vrb == null)
                    _vrb = new DesignerVerb(DesignStrings.AutocreateDataAdapterVerb, new EventHandler(OnAutocreateDataAdapter));
                if (coll.IndexOf(_vrb) == -1)
                    coll.Add(_vrb);
                return coll;
            }
        }

		private void OnAutocreateDataAdapter(object sender, EventArgs e)
		{
			// Exceptions from ConfigureDataAdapter, such as a missing or non-SQL schema table,
			// reach the verb's caller.
			_manager.ConfigureDataAdapter();
		}

		//---------------------------------------------
		//		ComponentDesigner overrides
		//---------------------------------------------

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Created after base initialization, since the configurator's constructor reads the
			// component's Site.
			_manager = new DataAdapterConfigurator(component, this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _manager != null)
			{
				// Handlers are detached before the configurator is released, so the change service
				// no longer calls into it.
				_manager.DetachHandlers();
				_manager = null;
			}
			base.Dispose(disposing);
		}
	}
}
