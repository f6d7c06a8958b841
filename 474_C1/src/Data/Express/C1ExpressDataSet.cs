/*
 * Adapts the generic data set and schema definition classes to an express connection. Both
 * subclasses find that connection through their owner, either directly or through an owning
 * C1ExpressTable. ExpressSchemaDef turns each update, row-update and SQL-generation hook into a
 * call to the connection's matching Raise method, passing the ref arguments through so that
 * handler changes flow back to the caller. ExpressDataSet takes its schema from the connection and
 * rebuilds its structure from it.
 */
using System;
using System.ComponentModel;
using C1.Data.Express;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data.Express
{
	#region Schema objects emulation
	internal class ExpressDataSet : C1DataSet
	{
		internal ExpressDataSet(IComponent c, string name):base(c,name)
		{
		}
		protected void RefreshSchema()
		{
			// This is captured before SetSchema runs, so it records whether a schema definition
			// component was attached before this refresh. The order is: set the schema, rebuild
			// the structure, then ask the connection to refresh the data set, but only on that
			// first assignment.
			bool IsSchemaAssign = (this.SchemaDefComp == null);
			base.SetSchema(GetExpressConnection().Schema);
			base.RefreshStructure();
			if (IsSchemaAssign)
				GetExpressConnection().RefreshDataSet();
		}
		/// <summary>
		/// Returns the owner when it is a C1ExpressConnection, otherwise the ExpressConnection of
		/// an owning C1ExpressTable, and null for any other owner or none.
		/// </summary>
		internal C1ExpressConnection GetExpressConnection()
		{
			C1ExpressConnection expConn=this.Owner as C1ExpressConnection;
			if (expConn!=null)
				return expConn;
			C1ExpressTable expTable=this.Owner as C1ExpressTable;
			if (expTable!=null)
				return expTable.ExpressConnection;
			return null;
		}
		
		internal bool IsAppInfoEnabled()
		{
			return this.WAppInfoEnabled;
		}
		internal void SetAppInfoEnabled(bool value)
		{
			this.WAppInfoEnabled=value;
		}
	}
	#endregion

	#region SchemaDef emulation
	internal class ExpressSchemaDef : C1SchemaDef
	{
		internal ExpressSchemaDef(IComponent c, string name):base(c,name)
		{
		}
		protected internal override DataSetEventStatusEnum OnBeforeUpdate(string connName,
			DiagramSession diagSes, ref Exception internalException)
		{
			// The hooks here use the result of GetExpressConnection without a null check, so they
			// need an owner that is a connection or a table.
			return this.GetExpressConnection().RaiseBeforeUpdate(ref internalException);
		}
		protected internal override DataSetEventStatusEnum OnAfterUpdate(string connName,
			DiagramSession diagSes, DataSetEventStatusEnum previousEventResult, Exception e)
		{
			return this.GetExpressConnection().RaiseAfterUpdate(previousEventResult, e);
		}
		protected internal override RowEventStatusEnum OnBeforeUpdateRow(DiagramSession diagSes, string Command, 
			C1DataRow Row, RowEventStatusEnum DataSetResult, 
			ref Exception internalException, ref SqlResultStatusEnum sqlResultStatus,
			ref object result, ref object insertedId, ref object updatedId, ref object deletedId)
		{
			return this.GetExpressConnection().RaiseBeforeUpdateRow(diagSes, Row, DataSetResult,
				ref internalException, ref sqlResultStatus, ref result, ref insertedId, ref updatedId, ref deletedId);
		}
		protected internal override RowEventStatusEnum OnAfterUpdateRow(DiagramSession diagSes, string Command, 
			C1DataRow Row, RowEventStatusEnum DataSetResult, 
			ref Exception internalException, ref SqlResultStatusEnum sqlResultStatus,
			object result, object insertedId, object updatedId, object deletedId)
		{
			return this.GetExpressConnection().RaiseAfterUpdateRow(diagSes, Row, DataSetResult,
				ref internalException, ref sqlResultStatus, result, insertedId, updatedId, deletedId);
		}
		
		protected internal override DataSetEventStatusEnum OnBeforeGenerateSql(TableView node, 
			FilterConditions filterConditions, DataSetEventStatusEnum eventstatus, 
			ref object sqlInfo, ref string sql)
		{
			return this.GetExpressConnection().RaiseBeforeGenerateSql(node, filterConditions, eventstatus,
				ref sqlInfo, ref sql);
		}
				
		protected internal override DataSetEventStatusEnum OnAfterGenerateSql(TableView node, 
			FilterConditions filterConditions, DataSetEventStatusEnum eventstatus,
			ref object sqlInfo, ref string sql, string selWhat, 
			string where, string group, string order)
		{
			// The after-generation hook is routed to RaiseGenerateSql together with the separate
			// select list, where, group and order parts. sql and sqlInfo stay ref so handlers can
			// replace them.
			return this.GetExpressConnection().RaiseGenerateSql(node, filterConditions, eventstatus,
				ref sqlInfo, ref sql, selWhat, where, group, order);
		}
		internal C1ExpressConnection GetExpressConnection()
		{
			C1ExpressConnection expConn=this.Owner as C1ExpressConnection;
			if (expConn!=null)
				return expConn;
			C1ExpressTable expTable=this.Owner as C1ExpressTable;
			if (expTable!=null)
				return expTable.ExpressConnection;
			return null;
		}
		public override DiagramSessionPools ObjectPool
		{
			get
			{
				// A pool set on the connection wins. The setter only writes the base value, which
				// the getter returns only while the connection has no pool.
				if (GetExpressConnection().ObjectPool!=null)
					return GetExpressConnection().ObjectPool;
				return base.ObjectPool;
			}
			set{base.ObjectPool=value;}
		}
	}
	#endregion

}
