/*
 * Edits a connection string at design time. EditValue first finds the underlying
 * C1ExpressConnection from the edited instance: a connection, a standalone table, or an object
 * whose InternalExpressConnection property is read by reflection. If the EnvDTE assembly is
 * loaded, it hands editing to the editor declared on the owned connection component's
 * ConnectionString property. Otherwise it shows the inherited drop-down with an extra
 * new-connection entry. Choosing that entry makes OnSelectItem open the OLE DB data link dialog,
 * seeded from the current string, and the filtered result becomes the new value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Reflection;
using System.Drawing.Design;

using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Express;
using C1.Data.Design;

using Interop.Msdasc;

namespace C1.Data.Express.Designers
{
	#region ** ComponentPropertyContext
	/// <summary>
	/// Wraps an existing context but reports a different component as Instance and that component's
	/// named property as PropertyDescriptor. The container, change notifications and services still
	/// come from the wrapped context.
	/// </summary>
	internal class ComponentPropertyContext: ITypeDescriptorContext
	{
		private ITypeDescriptorContext _context;
		private IComponent _comp;
		private PropertyDescriptor _pd;

		internal ComponentPropertyContext(ITypeDescriptorContext context, IComponent comp, string pdName)
		{
			_context = context;
			_comp = comp;
			// The property lookup ignores case; if no property matches, _pd stays null.
			_pd = TypeDescriptor.GetProperties(_comp).Find(pdName, true);
		}
		
		IContainer ITypeDescriptorContext.Container
		{
			get { return _context.Container; }
		}

		object ITypeDescriptorContext.Instance
		{
			get { return _comp; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			_context.OnComponentChanged();
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			return _context.OnComponentChanging();
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return _context.GetService(serviceType);
		}
	}

	#endregion //** ComponentPropertyContext

	//---------------------------------------------------------
	#region ** C1ExpressConnectionStringEditor
	public class C1ExpressConnectionStringEditor : C1ExpressDropDownEditor 
	{
		/// <summary>
		/// Set by the last EditValue that reached the drop-down. OnSelectItem reads its
		/// ConnectionType, so it must be set before a selection is handled.
		/// </summary>
		C1ExpressConnection _xConnnection = null;
		IUIService _service = null;
		/// <summary>
		/// True while the data link dialog is open. During that time EditValue returns the value
		/// unchanged, and OnSelectItem shows a message instead of opening a second dialog.
		/// </summary>
		bool _bDialogIsShown = false;
		/// <summary>
		/// Marks the EnvDTE scan as done, so CheckAssembly runs it at most once per editor
		/// instance, while _bEnvDte keeps the result.
		/// </summary>
		bool _bInCheckAssembly = false;
		bool _bEnvDte = false;

		void CheckAssembly()
		{
			if (_bInCheckAssembly)
			{
				return;
			}

			// Looks through the assemblies loaded in the current application domain for one named
			// EnvDTE, compared case-insensitively with the invariant culture.
			Assembly[] assemblies = System.Threading.Thread.GetDomain().GetAssemblies();
			Assembly assembly = null;
			for (int i = 0; i < assemblies.Length; i++)
			{
				string name = assemblies[i].GetName().Name;
				if (string.Compare(name, "EnvDTE", true, CultureInfo.InvariantCulture) == 0)
				{
					assembly = assemblies[i];
					break;
				}
			}
			if (assembly != null)
			{
				_bEnvDte = true;
			}
			_bInCheckAssembly = true;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (_bDialogIsShown)
			{
				return value;
			}

			this.CheckAssembly();

			//get the underlying Connection instance
			object instance = context.Instance;
			// A table with no ConnectionComponent uses its own ExpressConnection. A table that
			// shares a connection component returns the value untouched. Any other instance is
			// matched by type name and read through reflection.
			C1ExpressConnection conn = instance as C1ExpressConnection;
			C1ExpressTable table = instance as C1ExpressTable;
			if(conn == null)
			{
				if (table == null)
				{
					if (instance.GetType().Name == "C1WebExpressConnection")
					{
						conn = instance.GetType().GetProperty("InternalExpressConnection").GetValue(instance, null) as C1ExpressConnection;
					}
				}
				else
				{
					if (table.ConnectionComponent == null)
					{
						//standalone case
						conn = table.ExpressConnection;
					}
					else
					{
						//connection shared between tables
						return value;
					}
				}
			}

			if (!DropDownAvailable(context, provider))
			{
				return value;
			}

			_xConnnection = conn;
			
			_service = (IUIService)provider.GetService(typeof (IUIService));

			// The delegated editor gets a context that points at the owned connection component,
			// so it edits that component's ConnectionString property and not the Express object.
			IComponent ownComp = C1ExpressDesignTimeHelper.OwnDBConnection(conn);
			ComponentPropertyContext newContext = new ComponentPropertyContext(context, ownComp, DesignStrings.ConnectionString);
			PropertyInfo pi = ownComp.GetType().GetProperty(DesignStrings.ConnectionString);
			if(pi != null && _bEnvDte)
			{
				object[] atts = pi.GetCustomAttributes(typeof(EditorAttribute), true);
				if (atts != null && atts.Length > 0)
				{
					EditorAttribute ea = atts[0] as EditorAttribute;
					if (ea != null)
					{
						UITypeEditor editor = null; 
						// With throwOnError false, a type that cannot be loaded yields null, and
						// the code falls through to the drop-down.
						Type editorType = Type.GetType(ea.EditorTypeName, false);
						editor = editorType == null ? null : Activator.CreateInstance(editorType) as UITypeEditor;
						if (editor != null)
						{
							return editor.EditValue(newContext, provider, value);
						}
					}
				}
			}

			this.FillListControl();
			// The null value marks the new-connection entry, which OnSelectItem recognizes as
			// selection == null.
			this.AddListItem(null, DesignStrings.strNewConnection);
			return DisplayValue(value);
		}

		protected internal override void OnSelectItem(object selection, ref object value)
		{
			ConnectionTypeEnum type = _xConnnection.ConnectionType;
			// The dialog opens only for a null selection on a type other than Mssqlce or C1Xml;
			// every other selection goes to the base handling.
			if (type != ConnectionTypeEnum.Mssqlce && type != ConnectionTypeEnum.C1Xml && selection == null)
			{
				if (_bDialogIsShown)
				{
					_service.ShowMessage(DesignStrings.NonExclusiveAccess, DesignStrings.strError, MessageBoxButtons.OK);
					return;
				}

				object conn_obj = null;
				object objLink = new DataLinksClass(); 
				IDataSourceLocator datasourceLocator = objLink as IDataSourceLocator;

				try
				{
					_bDialogIsShown = true;

					conn_obj = new ConnectionClass();
					IConnection conn = (IConnection)conn_obj;

					// A non-empty current string is prepared for editing. An empty one is replaced
					// by a default provider string: Odbc and Oledb get the Oracle provider, Mssql
					// gets SQL Server, and every other type gets Jet.
					string cs = (string)_selectedValue;
					if (cs.Length > 0)
					{
						conn.ConnectionString = SchemaObjects.Connection.InitConnectionStringBeforeEditing(cs, _xConnnection.ConnectionType);
					}
					else
					{
						if (type == ConnectionTypeEnum.Odbc || type == ConnectionTypeEnum.Oledb)
						{
							conn.ConnectionString = CommonConst.strOracleProvider;
						}
						else if (type == ConnectionTypeEnum.Mssql)
						{
							conn.ConnectionString = CommonConst.strSqlServerProvider;
						}
						else
						{
							conn.ConnectionString = CommonConst.strJetProvider;
						}
					}

					try
					{
						// If the dialog fails with the seeded string, the string is cleared and
						// the dialog is opened again on an empty connection.
						datasourceLocator.PromptEdit(ref conn_obj);
					}
					catch
					{
						conn.ConnectionString = "";
						datasourceLocator.PromptEdit(ref conn_obj);
					}

					if (conn.ConnectionString != null)
					{
						// filter out some additional info
						value = SchemaObjects.Connection.FilterConnectionString(conn.ConnectionString, _xConnnection.ConnectionType);
					}
				}
				finally
				{
					// Cleared in finally, so an exception from the dialog does not leave the
					// editor refusing later edits.
					_bDialogIsShown = false;
				}
			}
			else
			{
				base.OnSelectItem(selection, ref value);
			}
		}
	}
	#endregion //** C1ExpressConnectionStringEditor
}
