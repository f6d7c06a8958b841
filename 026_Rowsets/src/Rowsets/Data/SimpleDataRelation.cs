/*
 * ADO.NET DataRelation that also keeps the SimpleRelation schema object it was built for, returned
 * by GetSchemaRelation; columns and constraints are handled by the base.
 */
using System.Data;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	#region SimpleDataRelation class
	internal class SimpleDataRelation:DataRelation
	{
		private SimpleRelation m_owner = null;

		internal SimpleDataRelation(SimpleRelation owner, string name, DataColumn[] pColumns, DataColumn[] cColumns, bool createConstraints) : base(name, pColumns, cColumns, createConstraints)
		{
			m_owner = owner;	
		}

		internal SimpleRelation GetSchemaRelation()
		{
			return m_owner;
		}
	}
	#endregion SimpleDataRelation class
}
