/*
 * Two types live here. C1ExpressDesignTimeHelper is a set of static pass-throughs that let
 * designer code reach internal members of express tables, connections and relations. C1ExpressView
 * is a data view bound to a C1ExpressTable, which fills in its DataSet and TableViewName. At
 * design time the table is resolved by site name through designer services, as either "Component"
 * or "Form.Component". At run time it is found by its full component name in
 * C1ExpressTable.ActiveTables. Views bound in design mode are kept in a static list guarded by
 * lock(typeof(C1ExpressTable)), and ISupportInitialize holds off binding until EndInit.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data;
using C1.Util;
using C1.Util.Localization;

using C1DescriptionAttribute = C1.Util.Localization.LocalizedDescriptionAttribute;
using C1CategoryAttribute = C1.Util.Localization.LocalizedCategoryAttribute;
namespace C1.Data.Express.Designers
{
	#region ** ExpressTable designer helper class

	/// <summary>
	/// Helper class that call non-public methods on ExpressTable, so designers can call it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class C1ExpressDesignTimeHelper
	{
		/// <summary>
		/// The private constructor means the type exposes static members only.
		/// </summary>
		private C1ExpressDesignTimeHelper()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsComposite(C1ExpressTable expressTable)
		{
			return expressTable.IsComposite;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsSqlBased(C1ExpressTable expressTable)
		{
			return expressTable.IsSqlBased;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Schema Schema(C1ExpressTable expressTable)
		{
			return expressTable.Schema;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Schema Schema(C1ExpressConnection connection)
		{
			return connection.Schema;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string InternalConnectionString(C1ExpressTable expressTable)
		{
			return expressTable.InternalConnectionString;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetCompositeTable(C1ExpressTable expressTable, CompositeTable ct)
		{
			expressTable.BindCompositeTable(ct);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshExpressFields(C1ExpressTable expressTable)
		{
			expressTable.RefreshFields();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshDataSet(C1ExpressConnection connection)
		{
			connection.RefreshDataSet();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ArrayList ExpressTablesArray(C1ExpressConnection expressConnection)
		{
			return expressConnection.ExpressTablesArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshSchemaRelationName(C1ExpressRelation expressRelation)
		{
			expressRelation.UpdateGeneratedName();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ParentTableName(C1ExpressRelation expressRelation)
		{
			return expressRelation.ParentTableName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ChildTableName(C1ExpressRelation expressRelation)
		{
			return expressRelation.ChildTableName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1ExpressRelation NewC1ExpressRelation(C1ExpressConnection conn, string schemaRelName, string parentName, string childName)
		{
			return new C1ExpressRelation(conn, schemaRelName, parentName, childName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetNewlyAdded(C1ExpressRelation expressRelation, bool value)
		{
			expressRelation.NewlyAdded = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void Swap(C1ExpressRelationCollection relations, int idx1, int idx2)
		{
			relations.SwapItems(idx1, idx2);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IComponent OwnDBConnection(C1ExpressConnection expressConnection)
		{
			return expressConnection.OwnDBConnection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string SaveExpressSchemaToString(Schema schema)
		{
			return C1ExpressConnection.SerializeSchema(schema);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Schema LoadSchemaFromString(C1ExpressConnection expressConnection, string schemaXml)
		{
			return expressConnection.ParseSchema(schemaXml);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void AttachToSchema(C1ExpressConnection expressConnection, Schema schema)
		{
			expressConnection.ReplaceSchema(schema);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void ResetTableNameTo(C1ExpressTable table, string schemaTableName, string tableViewName)
		{
			table.SetSchemaTableAndEntity(schemaTableName, tableViewName);
		}
	}

	#endregion
}

namespace C1.Data.Express
{
    /// <summary>
    /// Visualize records from a <see cref="C1ExpressTable"/> component in grids and other data-bound controls.
    /// </summary>
    [ToolboxBitmap(typeof(C1ExpressView), "C1ExpressView.png"), LicenseProvider()]
	[Designer("C1.Data.Design.BaseFormAwareDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
    public class C1ExpressView : C1DataView, System.ComponentModel.ISupportInitialize
	{
        #region ** constructor

		public C1ExpressView()
		{
			C1.Util.Licensing.LicenseDisplay.Validate(typeof(C1ExpressView), this);
		}

		#endregion
		
        #region ** members
        /// <summary>
        /// This list is shared by all instances and holds the views bound to an express table in
        /// design mode. Every read and write goes through lock(typeof(C1ExpressTable)), so any new
        /// access should take the same lock.
        /// </summary>
        internal static System.Collections.ArrayList DesignTimeViews;

		/// <summary>
		/// _et is the bound table. _expressTableName is the name set in the designer, either
		/// "table1" or "Form1.table1". _fullTableName is the qualified name used at run time to
		/// search ActiveTables. _initializing is true between BeginInit and EndInit.
		/// </summary>
		private C1ExpressTable _et;
		private string _expressTableName = "";
		private bool _initializing;
		private string _fullTableName = "";
        #endregion

		#region ** ComponentDesigner related public members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ShowAboutBox()
		{
			C1.Util.Licensing.LicenseDisplay.ShowAboutBox(this);
		}
		#endregion
		
        #region ** Disposable pattern

        /// <summary>
        /// Removes this view from the shared DesignTimeViews list under the same lock, so the
        /// static list stops holding it. This happens only when disposing in design mode.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				lock (typeof(C1ExpressTable))
				{
                    if (DesignMode && DesignTimeViews != null && DesignTimeViews.Contains(this))
                    {
                        DesignTimeViews.Remove(this);
                    }
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region ** C1DataView methods
		/// <summary>
		/// Resolves the express table before the base refresh, so DataSet and TableViewName are
		/// current when the view is rebuilt.
		/// </summary>
		protected internal override void RefreshView(bool recreate, bool fromMethodCall)
		{
			GetExpressTable();
			base.RefreshView (recreate, fromMethodCall);
		}
		#endregion

		#region ** ISupportInitialize implementation

		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			BeginInitImpl();
		}

		/// <summary>
		/// The flag is cleared before binding. A table assigned during initialization was only
		/// stored in _et, and GetExpressTable now pushes its DataSet and TableViewName onto the
		/// view before EndInitImpl runs.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			GetExpressTable();
			EndInitImpl();
		}

		#endregion

		#region ** internal methods

        /// <summary>
        /// Binds the view to et, or clears it when et is null, which sets DataSet to null and
        /// TableViewName to "". In design mode a non-null table also adds this view to
        /// DesignTimeViews once. Clearing the table does not remove the view from that list.
        /// </summary>
        internal void RefreshExpressTable(C1ExpressTable et)
		{
			_et = et;
			
			DataSet		= et == null ? null : et.DataSet;
			TableViewName	= et == null ? "" : et.TableViewName;
			
			if (et != null && DesignMode)
			{
			    lock (typeof(C1ExpressTable))
			    {
			        if (DesignTimeViews == null)
			        {
			            DesignTimeViews = new ArrayList();
			        }
			        if (!DesignTimeViews.Contains(this))
			        {
			            DesignTimeViews.Add(this);
			        }
			    }
			}
		}

		/// <summary>
		/// When a table is bound, update errors go to its RaiseUpdateError, and that result is
		/// returned instead of the base implementation's.
		/// </summary>
		protected internal override bool OnUpdateError (System.Exception ex)
		{
			if (_et != null)
			{
				return _et.RaiseUpdateError(ex);
			}
			return base.OnUpdateError (ex);
		}
		#endregion

		#region ** protected methods
		/// <summary>
		/// These three flags report the schema and the source name as fixed except in design mode,
		/// and the connection as always fixed.
		/// </summary>
		protected bool IsFixedSchema
		{
			get { return !DesignMode; }
		}

		protected bool IsFixedSourceName
		{
			get { return !DesignMode; }
		}

		protected bool IsFixedConnection
		{
			get { return true; }
		}
		#endregion

		#region ** private methods
		
		/// <summary>
		/// At run time, when no table is bound yet but a full name was recorded, ActiveTables is
		/// searched from the end, so the last-added table whose FullName matches wins. Design mode
		/// skips the search, since AttemptFindExpressTable resolves by site name there.
		/// RefreshExpressTable runs in every case, outside the lock.
		/// </summary>
		private void GetExpressTable()
		{
		    lock (typeof(C1ExpressTable))
			{
                if (!DesignMode && C1ExpressTable.ActiveTables != null &&
                    _fullTableName.Length > 0 && _et == null)
				{
                    for (int i = C1ExpressTable.ActiveTables.Count - 1; i >= 0; i --)
                    {
                        C1ExpressTable expressTable = 
                            C1ExpressTable.ActiveTables[i] as C1ExpressTable;
                        if (expressTable.FullName == _fullTableName)
                        {
                            _et = expressTable;
                            break;
                        }
                    }
				}
			}
		    RefreshExpressTable(_et);
		}

		/// <summary>
		/// Resolves _expressTableName at design time. A name like "table1" is looked up in this
		/// designer's own container. "Form2.table1" is split into form Form2 and component table1,
		/// and each open designer is checked for a container whose first sited Form is named Form2.
		/// Only the first two segments count, so "a.b.c" looks for form a and component b. If
		/// nothing matches, et stays null and the view is unbound.
		/// </summary>
		private void AttemptFindExpressTable()
		{
            C1ExpressTable et = null;

			string[] splitFullComponentName = _expressTableName.Split ('.');
			string formName = splitFullComponentName.Length < 2 ? "" : splitFullComponentName[0];
			string componentName = splitFullComponentName.Length < 2 ? _expressTableName : splitFullComponentName[1];
            
			if (formName.Length == 0)
			{
				// Search the current container
				IDesignerHost host = Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                // This path needs a site that supplies an IDesignerHost.
                IContainer container = host.Container;
				if (container != null)
				{
					for(int i=0;i<container.Components.Count;i++) 
					{
						IComponent comp = container.Components[i];
						if(comp is C1ExpressTable && comp.Site != null && comp.Site.Name == componentName)
						{
							et = (C1ExpressTable)comp;
							break;
						}
					}
				}
			}
			else
			{
				// Iterate through all the design helpers to find the specified form
				IDesignerEventService dSvc = Site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
				if(dSvc != null)
				{
					foreach(IDesignerHost host in dSvc.Designers)
					{
					    IContainer container = host.Container;
					    if (container != null)
					    {
						    string rootName = "";
						    for(int i=0;i<container.Components.Count;i++) 
						    {
							    IComponent comp = container.Components[i];
							    // A container's form name is the site name of the first Form
							    // component found in it.
							    if(comp is Form && comp.Site != null)
							    {
								    rootName = comp.Site.Name;
								    break;
							    }
						    }
						    if(rootName == formName)
						    {
                                // Get the referenced C1ExpressTable
							    for(int i=0;i<container.Components.Count;i++) 
							    {
								    IComponent comp = container.Components[i];
								    if(comp is C1ExpressTable && comp.Site != null && comp.Site.Name == componentName)
								    {
                                        et = (C1ExpressTable)comp;
                                        break;
								    }
							    }
                                // The search stops at the first designer whose form name matches,
                                // whether or not the table was found in it.
                                break;
						    }
					    }
					}
				}
			}
			// Refresh the mebers
			RefreshExpressTable(et);
		}
		#endregion

		#region ** public properties
		/// <summary>
		/// Gets or sets the source C1ExpressTable component.
		/// </summary>
		[C1Description("C1ExpressView.ExpressTable", "Gets or sets the source C1ExpressTable component.")]
		[C1CategoryAttribute("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ExpressTable ExpressTable
		{
			get { return _et; }
			// In design mode the assignment goes through ExpressTableName, so the binding is
			// resolved by site name. At run time the table's FullComponentName is stored, and the
			// short name is the text after the last dot, so "Form1.table1" gives "table1".
			// Assigning null at run time leaves the current binding in place.
			set
			{
				if (DesignMode)
				{
                    if (value == null)
                    {
                        ExpressTableName = "";
                    }
                    else if (Site != null)
                    {
                        ExpressTableName = value.Site.Name;
                    }
                }
                else
				{
					if(value != null)
					{
                        _fullTableName = value.FullComponentName;
                        int pos = _fullTableName.LastIndexOf('.');
                        if (pos >= 0)
                        {
                            _expressTableName = _fullTableName.Substring(pos + 1);
                        }
                        else
                        {
                            _expressTableName = _fullTableName;
                        }

                        // During initialization the table is only stored, and EndInit does the
                        // binding.
                        if (!_initializing)
                        {
                            RefreshExpressTable(value);
                        }
                        else
                        {
                            _et = value;
                        }
                    }
				}
			}
		}

		/// <summary>
		/// [deprecated], use ExpressTable instead.
		/// </summary>
		[DefaultValue(null)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1ExpressTable ExpressTableComponent
		{
			get
			{
				// Returns null when the stored name points to another form, because it contains a
				// dot. Only same-form tables are exposed through this property.
				if (_expressTableName.IndexOf(".") != -1)
				{
					return null;
				}
				return ExpressTable;
			}
			set { ExpressTable = value; }
		}

		/// <summary>
		/// Gets or sets the source C1ExpressTable component name, including components residing in other forms.
		/// </summary>
		[Editor("C1.Data.Express.Designers.FullTableNameEditor, C1.Data.Design.2",
			 typeof(UITypeEditor))]
		[DefaultValue(typeof(string), "")]
		[C1Description("C1ExpressView.ExpressTableName", "Gets or sets the source C1ExpressTable component name, including components residing in other forms.")]
		[C1CategoryAttribute("Data")]
		public string ExpressTableName
		{
			get
			{
				if (DesignMode)
				{
					// At design time, a cross-form name is refreshed from the bound table's
					// current FullComponentName, so a rename shows up. The new value is kept only
					// if it still contains a dot.
					if (_et != null && _et.Site != null && _expressTableName.IndexOf(".") != -1)
					{
						string name = _et.FullComponentName;
						if(name.IndexOf(".") != -1)
							_expressTableName = name;
					}
				}
				return _expressTableName;
			}
			set
			{
				// The name is stored in every mode, but the lookup runs only in design mode with a
				// site. An empty name unbinds the view.
				_expressTableName = value;
				if (DesignMode)
				{
					if (Site != null)
					{
						if (_expressTableName.Length == 0)
						{
							RefreshExpressTable(null);
						}
						else
						{
							AttemptFindExpressTable();
						}
					}
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FullTableName
		{
			get
			{
				// At run time, or with no site, this returns the stored full name. At design time
				// it builds one: a cross-form name is returned as it is. Otherwise the first Form
				// in this designer's container is prefixed, so "table1" on Form1 gives
				// "Form1.table1". With no form found, the bare name is returned.
				if (!DesignMode || Site == null)
				{
					return _fullTableName;
				}
				else
				{
					if (_expressTableName.IndexOf(".") != -1)
					{
						return _expressTableName;
					}
					// get the name of the form holding this view
                    string rootName = "";
                    System.ComponentModel.Design.IDesignerHost host = Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
                    if (host != null)
                    {
                        IContainer container = host.Container;
                        if (container != null)
                        {
                            for (int i = 0; i < container.Components.Count; i++)
                            {
                                IComponent comp = container.Components[i];
                                if (comp is Form && comp.Site != null)
                                {
                                    rootName = comp.Site.Name;
                                    break;
                                }
                            }
                        }
                    }
                    string retStr = _expressTableName;
                    if (rootName.Length != 0)
                    {
                        retStr = rootName + "." + retStr;
                    }
                    return retStr;
				}
			}
			// The setter only stores the run-time lookup name. GetExpressTable resolves the
			// binding later, and only while _et is still null.
			set { _fullTableName = value; }
		}
        #endregion

        #region ** overridable properties

		/// <summary>
		/// Gets the <see cref="C1DataSet"/> associated with this view.
		/// </summary>
        /// <remarks>
		/// The view must be bound to a data set (or to another view bound to a data set)
		/// to access the data in a database.
        /// </remarks>
        [Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override C1.Data.C1DataSet DataSet { get { return base.DataSet; }
			set {
				base.DataSet = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the source Data Set table or
		/// view that contains the data for this view.
		/// </summary>
        /// <remarks>
        /// The table name must be valid for the DataSet associated with this view.
        /// The table can be a table, a view, or a calculated table.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string TableViewName
		{
			get { return base.TableViewName; }
			set { base.TableViewName = value; }
		}

		/// <summary>
		/// Deprecated. Use TableView instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string TableName
		{
			get { return base.TableName; }
			set { base.TableName = value; }
		}

		/// <summary>
		/// Gets the <see cref="TableView"/> associated with this view.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override C1.Data.SchemaObjects.TableView TableView
		{
			get { return base.TableView; }
		}

		/// <summary>
		/// Deprecated. Use TableView instead.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override C1.Data.SchemaObjects.Table Table
		{
			get { return base.Table; }
		}

		protected internal override bool UpdatingLeavingRow
		{
			// True only when a table is bound and its UpdateLeavingRow is set.
			get { return _et != null && _et.UpdateLeavingRow; }
		}

		#endregion
    }
}
