using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Web.Caching;
using C1.C1Preserver;

namespace C1.Data.InternalImpl
{
	/// <summary>
	///  <para>DataSetChanges indicates additions, updates, and deletions that will be performed on the table
	///  attached to the target datasource when the Update() function is called.</para>
	/// </summary>
	public class DataSetChanges
	{
		/// <summary>
		/// Holds the adds and updates dataset as passed in; the class never copies or checks it, so
		/// null is kept as null.
		/// </summary>
		private DataSet entityAddsAndUpdatesDs;
		private DataSet entityDeletesDs;
		/// <summary>
		/// Maps a diagram entity name to an ArrayList of DiagramEntityRow; stays null until the
		/// first row is tracked, so readers of DiagEntityAdds must allow null.
		/// </summary>
		private ListDictionary diagEntityAdds;
		/// <summary>
		///  The constructor method of DataSetChanges class.
		/// </summary>
		/// <param name="addsAndUpdates">A dataset that contains adds and updates pending on the table
		///  attached to the target datasource.</param>
		/// <param name="deletes">A dataset that contains deletes pending on the table attached to the 
		///  target datasource.</param>
		public DataSetChanges(DataSet addsAndUpdates, DataSet deletes)
		{
			entityAddsAndUpdatesDs = addsAndUpdates;
			entityDeletesDs = deletes;
		}

		/// <summary>
		/// Appends one row under the entity name, creating the dictionary and the per-name list on
		/// first use; repeated calls with equal keys add duplicate rows rather than merging.
		/// </summary>
		internal void AddDiagramEntityRowForChangeTracking(string diagEntityName, object[] mainEntityPrimaryKeys, ListDictionary calcFieldValues)
		{
			if (diagEntityAdds == null)
				diagEntityAdds = new ListDictionary();

			DiagramEntityRow entityRow = new DiagramEntityRow();
			entityRow.MainEntityKeys = mainEntityPrimaryKeys;
			entityRow.CalcFieldValues = calcFieldValues;

			// ListDictionary returns null for a missing key, which is the signal to create the
			// list.
			IList diagEntityArrayList = (IList) diagEntityAdds[diagEntityName];

			if (diagEntityArrayList == null)
			{
				diagEntityArrayList = new ArrayList();
				diagEntityAdds.Add(diagEntityName, diagEntityArrayList);
			}

			diagEntityArrayList.Add(entityRow);
		}
        
		/// <summary>
		///  Gets a dataset, which has all the adds and updates, pending on the table attached to the
		///  target datasource.
		/// </summary>
		public DataSet EntityAddsAndUpdates
		{
			get {return entityAddsAndUpdatesDs;}
		}
		/// <summary>
		///  Gets a dataset, which has all the deletes, pending on the table attached to the 
		///  target datasource.
		/// </summary>
		public DataSet EntityDeletes
		{
			get {return entityDeletesDs;}
		}
		/// <summary>
		///  Gets-sets a list of adds, pending on the diagram entities, attached to the target diagram
		///  or a data source.
		/// </summary>
		public ListDictionary DiagEntityAdds
		{
			get {return diagEntityAdds;}
			set {diagEntityAdds = value;}
		}		

		/// <summary>
		///  DiagramEntityRow of DataSetChanges.
		///  Holds the primary key values of the main entity and the calculated field values
		///  of an added diagram entity row.
		/// </summary>
		public class DiagramEntityRow
		{
			/// <summary>
			/// This class's constructor.
			/// </summary>
			public DiagramEntityRow()
			{
				;
			}

			/// <summary>
			///  This class's field that caches primary key values of the associated main entity. 
			/// </summary>
			public Object[] MainEntityKeys;
			/// <summary>
			///  This class's field that caches calculated field values of the associated diagram entity.
			/// </summary>
			public ListDictionary CalcFieldValues;
		}
	}
}
