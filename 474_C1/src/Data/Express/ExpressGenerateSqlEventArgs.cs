/*
 * Carries the table view, filter conditions, status and SQL text of a generate-SQL event for
 * express tables. The longer constructor also holds the select list, where, group and order
 * fragments, matching what ExpressSchemaDef's after-generation hook passes on.
 */
using System.Data.SqlClient;
using System.ComponentModel;
using C1.Data.Express.InternalImpl;
using C1.Data.Express;
using C1.Data.SchemaObjects;

namespace C1.Data.Express
{
	/// <summary>
	/// Provides data for the ExpressGenerateSql event.
	/// </summary>
	public class ExpressGenerateSqlEventArgs  : GenerateSqlEventArgs 
	{
		internal ExpressGenerateSqlEventArgs(TableView	 node, FilterConditions filterConditions, 
			DataSetEventStatusEnum eventstatus, object sqlInfo, string sql):
			base(node, filterConditions, eventstatus, sqlInfo, sql)
		{
		}
		internal ExpressGenerateSqlEventArgs(TableView	node, FilterConditions filterConditions, 
			DataSetEventStatusEnum eventstatus, object sqlInfo, string sql,
			string selWhat, string where, string group, string order):
			base(node, filterConditions, eventstatus, sqlInfo, sql, selWhat, where, group, order)
		{
		}
		/// <summary>
		/// Read-only. Retrieves table name.
		/// </summary>
		public string TableName
		{
			// Reads the name straight from TableView, so a table view must be set.
			get{return this.TableView.Name;}
		}
		/// <summary>
		/// Inherited from base class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override TableView TableView
		{
			get{return base.TableView;}
		}
	}
}
