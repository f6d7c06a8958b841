using System;
using System.Collections;
using C1.C1DataExtender;
using System.Data;
using C1.C1DataExtender.SchemaExtender.Design;
using System.Security;
using System.Security.Permissions;

namespace C1.C1DataExtender.SchemaExtender
{
	/// <summary>
	/// 	<para>Represents a collection of <see cref="SchemaTable">SchemaTable</see> objects contained in <see cref="DataSetExtender">DataSetExtender</see> class.</para>
	/// </summary>
    /// <seealso cref="C1.C1DataExtender.SchemaExtender.DataSetExtender">DataSetExtender Class</seealso>
    /// <seealso cref="SchemaExtender.DataSetExtender.Tables">DataSetExtender.Tables Property</seealso>
	/// <remarks>
	/// 	<para>The <see cref="SchemaTable">SchemaTable</see> object contains information about data extention specific to a <see cref="DataTable">DataTable</see> object.</para>
	/// </remarks>
	public class C1SchemaTableCollection : CollectionBase
	{
        #region Properties

	    #region Read-Only Properties

        #region Public Section

		/// <summary>
		///		<para>Gets the information object about <see cref="DataTable">DataTable</see> object with the specified index.</para>
		/// </summary>
		/// <value>
		///		<para><see cref="DataTableExtender">DataTableExtender</see> object that contains information about <see cref="DataTable">DataTable</see> object with the specified index.</para>
		/// </value>
        /// <remarks>
        /// The <see cref="SchemaTable">SchemaTable</see> object contains information about data extension settings specific to a <see cref="DataTable">DataTable</see> object. 
        /// To get full data extension information about a <see cref="DataSet"/> object, use a <see cref="DataSetExtender">DataSetExtender</see> component that contains a collection of <see cref="DataTableExtender">DataTableExtender</see> objects. 
        /// Each <see cref="DataTableExtender">DataTableExtender</see> object contains a collection of <see cref="DataColumnExtender">DataColumnExtender</see> objects. 
        /// Every <see cref="DataColumnExtender">DataColumnExtender</see> object contains information about data extension settings specific to a <see cref="DataColumn">DataColumn</see> object. 
        /// </remarks>
		public DataTableExtender this[int index]
        {
			get
			{
				// An index outside the list throws ArgumentOutOfRangeException.
				return (DataTableExtender)InnerList[index];
            }
		}

		/// <summary>
		///		<para>Gets the information object about <see cref="DataTable">DataTable</see> object with the specified name.</para>
		///		<para>In Visual Basic, this member is the indexer for the <strong>
		///				<see cref="SchemaTable">SchemaTable</see>
		///			</strong> object.</para>
		/// </summary>
		/// <param name="tableName"> <para>A string expression that contains the name of <see cref="DataTable">DataTable</see> whose information is returned.</para> </param>
		/// <value>
		///		<para><see cref="DataTableExtender">DataTableExtender</see> object that contains information about <see cref="DataTable">DataTable</see> object with the specified name.</para>
		/// </value>
        /// <remarks>
        /// The <see cref="SchemaTable">SchemaTable</see> object contains information about data extension settings specific to a <see cref="DataTable">DataTable</see> object. 
        /// To get full data extension information about a <see cref="DataSet"/> object, use a <see cref="DataSetExtender">DataSetExtender</see> component that contains a collection of <see cref="DataTableExtender">DataTableExtender</see> objects. 
        /// Each <see cref="DataTableExtender">DataTableExtender</see> object contains a collection of <see cref="DataColumnExtender">DataColumnExtender</see> objects. 
        /// Every <see cref="DataColumnExtender">DataColumnExtender</see> object contains information about data extension settings specific to a <see cref="DataColumn">DataColumn</see> object. 
        /// </remarks>
		public DataTableExtender this[string tableName]
        {
            get
            {
                DataTableExtender ext = null;
                // Linear search. Names compare case-insensitively in the current culture and the
                // first match wins, so "orders" finds the extender named "Orders". Returns null
                // when nothing matches.
                foreach (DataTableExtender sch in this)
                {
                    if (String.Compare(sch.DataTableName, tableName, true) == 0)
                    {
                        ext = sch;
                        break;
                    }
                }
                return ext;
            }
        }
        #endregion

        #endregion

        #endregion

        #region Methods

        #region Public Section

		/// <summary>
		///		<para>Adds a <see cref="SchemaTable">SchemaTable</see> object to the collection.</para>
		/// </summary>
		/// <param name="schemaTable"> <para>The <see cref="SchemaTable">SchemaTable</see> object that represents the schema table to add to the collection.</para> </param>
		/// <returns>
		///		<para>An return value of Integer that represents the index of the added <see cref="SchemaTable">SchemaTable</see> object within the <see cref="C1SchemaTableCollection">C1SchemaTableCollection</see> collection.</para>
		/// </returns>
        /// <remarks>
        /// The <see cref="SchemaTable">SchemaTable</see> object contains information about data extension settings specific to a <see cref="DataTable">DataTable</see> object. 
        /// To get full data extension information about a <see cref="DataSet"/> object, use a <see cref="DataSetExtender">DataSetExtender</see> component that contains a collection of <see cref="DataTableExtender">DataTableExtender</see> objects. 
        /// Each <see cref="DataTableExtender">DataTableExtender</see> object contains a collection of <see cref="DataColumnExtender">DataColumnExtender</see> objects. 
        /// Every <see cref="DataColumnExtender">DataColumnExtender</see> object contains information about data extension settings specific to a <see cref="DataColumn">DataColumn</see> object. 
        /// </remarks>
		public int Add(DataTableExtender schemaTable)
        {
            // Goes through List, so OnValidate and OnInsertComplete run and the new item is
            // attached to the owner.
            return List.Add(schemaTable);
        }
        #endregion

        #region Implemetation

        internal DataSetExtender DataSchema
        {
            get
            {
                return _owner;
            }
        }
        #endregion

        #endregion

        #region Internals
        internal C1SchemaTableCollection(DataSetExtender owner)
        {
            // The owner is fixed for the lifetime of the collection, and inserted items are
            // attached to it.
            if (owner == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                this._owner = owner;
            }
        }

        #endregion
        #region Protected Section

		/// <summary>
		///		<para>Prevents replacing items of the <see cref="C1SchemaTableCollection">C1SchemaTableCollection</see>.</para>
		/// </summary>
		/// <param name="index"> <para>The zero-based index of the element to replace.</para> </param>
		/// <param name="oldValue"> <para>The value to replace.</para> </param>
		/// <param name="newValue"> <para>The new value.</para> </param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // Replacing an item by index is refused, so adding and removing stay the only ways to
            // change the list, and both keep the owner links in step.
            throw new InvalidOperationException();
        }

        protected override void OnValidate(object value)
        {
            // The base check rejects null before the type check below; anything other than a
            // DataTableExtender throws.
            base.OnValidate(value);
            if (!(value is DataTableExtender))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Changes DataSetExtender for added SchemaTable.
        /// </summary>
        /// <param name="index">Index of inserted item.</param>
        /// <param name="value">Inserted value.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            // Runs after the item is in the list, so every stored extender refers back to this
            // collection's owner.
            base.OnInsertComplete(index, value);
            ((DataTableExtender)value).SetDataSchema(DataSchema);
        }

        /// <summary>
        /// Reverts DataSetExtender, so SchemaTable doesn't contain link on the collection any longer.
        /// </summary>
        /// <param name="index">Index of removed item.</param>
        /// <param name="value">Removed value.</param>
        protected override void OnRemove(int index, object value)
        {
            // Runs before the item leaves the list; the extender is detached so it no longer
            // refers to the owner.
            base.OnRemove(index, value);
            ((DataTableExtender)value).SetDataSchema(null);
        }

        /// <summary>
        /// Removes DataSetExtender for each SchemaTable in collection.
        /// </summary>
        protected override void OnClear()
        {
            // Runs before the inner list is emptied, so the items can still be enumerated here and
            // each one is detached.
            base.OnClear();
            foreach (DataTableExtender tableInfo in this.InnerList)
            {
                tableInfo.SetDataSchema(null);
            }
        }

        #endregion

        #region Fields
        private readonly DataSetExtender _owner;
        #endregion
	}
}
