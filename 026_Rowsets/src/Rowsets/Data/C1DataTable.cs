using System;
using System.Data;
using System.ComponentModel;
using System.Collections;

#if WEBFORMS
using System.Web.UI;
#else
using System.Windows.Forms;
#endif


using Interop = System.Runtime.InteropServices;

using C1.Util;

namespace C1.Data
{
    /// <summary>
	/// Represents a collection of data records (rows) arranged in columns (fields).
	/// </summary>
    public class C1DataTable : System.ComponentModel.IListSource
    {
        /// <summary>
        /// Initializes a new instance of the C1DataTable class.
        /// </summary>
        /// <param name="dataRowset">The rowset that provdes the function of the data table.</param>
        internal C1DataTable(RowsetBase dataRowset)
        {
            mRowset = dataRowset; 
            mRows = new C1DataRowCollection(dataRowset);
            mFields = new DataFieldCollection(dataRowset);
            
        }
        
        #region IListSource

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ContainsListCollection
        {
            get {return false;}
        }
    	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.IList GetList()
        {
            return mRowset.GetItems();
        }

        #endregion
        
        #region Add - Copy
        /// <summary>
        /// Adds a new row to the data table.
        /// </summary>
        /// <returns>The newly added row.</returns>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.AddNew", "Adds a new row to the data table.")]
        public C1DataRow AddNew()
        {
			return mRowset.GetNewItem().UserRowObj;
        }
        #endregion
        
        #region Refresh - GetErrors - Compute - AcceptChanges - RejectChanges

        /// <summary>
        /// Refreshes field values in all data table rows and notifies data bound controls that the rows have changed.
        /// </summary>
		[C1.Util.Localization.LocalizedDescription("C1DataTable.Refresh", "Refreshes field values in all data table rows and notifies data bound controls that the rows have changed.")]
		public void Refresh()
        {
            mRowset.EndCurrentEdit();
            
        }

        /// <summary>
        /// Gets an array of C1DataRow objects that contain errors.
        /// </summary>
        /// <returns>The array of C1DataRow objects containing errors.</returns>
		[C1.Util.Localization.LocalizedDescription("C1DataTable.GetErrors", "Gets an array of C1DataRow objects that contain errors.")]
		public C1DataRow[] GetErrors()
        {
            ArrayList duis = mRowset.GetRowErrors();
			if (duis == null)
			{
				return new C1DataRow[0];
			}
			
            C1DataRow[] rows = new C1DataRow[duis.Count];

            for (int i=0; i < duis.Count; i++)
            {
                rows[i] = ((DataItem) (duis[i])).UserRowObj;
            }
			
            return rows;
        }

        /// <summary>
        /// Computes an aggregation expression on the rows that satisfy a filter condition.
        /// </summary>
        /// <param name="expression">The expression computing the rows, such as "SUM(Column1)".</param>
        /// <param name="type">The CLR type of the expression values.</param>
        /// <param name="filter">The criteria to apply the filter, such as "(Column2 > 30)".</param>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.Compute", "Computes an aggregation expression on the rows that satisfy a filter condition.")]
        public object Compute(string expression, Type type, string filter)
        {
            TypedExpression funct = new TypedExpression(expression, type);

            CompiledExpression ee = new CompiledExpression(funct, mRowset);
            ee.Compile();

            CompiledExpression se = null;

            if (!DbValueHelper.IsNullOrEmptyValue(filter))
            {
                TypedExpression filterFunct = new TypedExpression(filter, typeof(bool));
                se = new CompiledExpression(filterFunct, mRowset);
                se.Compile();
            }

            object val = ee.EvaluateWith(se);
            return val;
        }

        /// <summary>
        /// Commits all the changes made to the table since it was filled with data or the last time AcceptChanges or RejectChanges was called.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.AcceptChanges", "Commits all the changes made to the table since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
        public void AcceptChanges()
        {
            if (this.mRowset is ComplexEntityRowset || this.mRowset is ComplexDiagramEntityRowset)
                throw new InvalidDataOperationException(ResourceStrings.RejectChangesSimpleOnlyMessage);
            foreach (RowBinding os in mRowset.GetLinks())
            {
                if (os is ParentRelationBinding)
                    throw new InvalidDataOperationException(ResourceStrings.AcceptChangesIndividualTableMessage);
            }
            if (this.mRowset is SimpleDiagramEntityRowset)
                ((SimpleDiagramEntityRowset)this.mRowset).SimpleEntityRef.Target().AcceptChanges(true);
            else
                mRowset.AcceptChanges(true);
            mRowset.EndCurrentEdit();
            C1DataSet session = this.DataSet;
            session.SchemaDefComp.NotifyBeforeRowChange(session.DiagramSession, session.DataSetDef, this, null, null); 
        }

        
        /// <summary>
        /// Rolls back all changes made to the table since it was filled with data or the last time AcceptChanges or RejectChanges was called.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.RejectChanges", "Rolls back all changes made to the table since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
        public void RejectChanges()
        {
            if (this.mRowset is ComplexEntityRowset || this.mRowset is ComplexDiagramEntityRowset)
                throw new InvalidDataOperationException(ResourceStrings.RejectChangesSimpleOnlyMessage);
            foreach (RowBinding os in mRowset.GetLinks())
            {
                if (os is ParentRelationBinding)
                    throw new InvalidDataOperationException(ResourceStrings.RejectChangesIndividualTableMessage);
            }

            if (this.mRowset is SimpleDiagramEntityRowset)
                ((SimpleDiagramEntityRowset)this.mRowset).SimpleEntityRef.Target().RejectChanges(true);
            else
                mRowset.RejectChanges(true);
            mRowset.EndCurrentEdit();
            C1DataSet session = this.DataSet;
            session.SchemaDefComp.NotifyRowChange(session.DiagramSession, session.DataSetDef, this, null, null); 
        }        
        #endregion
        
        
        

        /// <summary>
        /// Adds a data table source to the list of sources that store this data table object.
        /// </summary>
        /// <param name="ds">The C1DataTableSource object that stores this data table object.</param>
        internal void AddDataTableSource(BaseDataTableSource ds)
        {
            if (mDataTableSources.IndexOf(ds) == -1)
                mDataTableSources.Add(ds);
        }

        /// <summary>
        /// Removes a data table source from the list of sources that store this data table object.
        /// </summary>
        /// <param name="ds">The C1DataTableSource object that stores this data table object.</param>
        internal void RemoveDataTableSource(BaseDataTableSource ds)
        {
            if (mDataTableSources.IndexOf(ds) != -1)
                mDataTableSources.Remove(ds);
        }

        /// <summary>
        /// Called before a new row is added.
        /// </summary>
        internal void NotifySources()
        {
            foreach (BaseDataTableSource ds in mDataTableSources)
            {
                ds.RaiseBeforeAddNew(this);
            }
            if (mRowsetDef != null)
                mRowsetDef.OnPreAddNew(this);
        }
		
        #region Public Properties

        /// <summary>
        /// Gets the data set this data table belongs to.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.DataSet", "Gets the data set this data table belongs to.")]
        public C1DataSet DataSet
        {
            get
            {
                return this.mRowset.GetSession().DataSet;
            }
        }


        /// <summary>
        /// Gets a Table or TableView schema object representing the schema of this data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.SchemaTable", "Gets a Table or TableView schema object representing the schema of this data table.")]
        public C1.Data.SchemaObjects.BaseTable SchemaTable
        {
            get
            {
                return this.mRowset.GetTable();
            }
        }

        /// <summary>
        /// Gets the name of the data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.Name", "Gets the name of the data table.")]
        public string Name
        {
			get {return mRowset.GetTable().Name;}
        }
		
        /// <summary>
        /// Gets the collection of rows belonging to this data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.Rows", "Gets the collection of rows belonging to this data table.")]
        public C1DataRowCollection Rows
        {
            get
            {
                return mRows;
            }
        }

        /// <summary>
        /// Returns the collection of fields in the data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.Fields", "Returns the collection of fields in the data table.")]
        public DataFieldCollection Fields
        {
            get
            {
                return mFields;
            }
        }

        /// <summary>
        /// Gets a collection of custom user information associated with the data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.ExtendedProperties", "Gets a collection of custom user information associated with the data table.")]
        public PropertyCollection ExtendedProperties
        {
            get
            {
                return mExtendedProperties;
            }
        }

        /// <summary>
        /// Determines the locale information used in string comparisons within the data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.Locale", "Determines the locale information used in string comparisons within the data table.")]
        public System.Globalization.CultureInfo Locale
        {
			get {return mRowset.GetCulture();}
            set {mRowset.SetCulture(value);}
        }

        /// <summary>
        /// Determines whether string comparisons within the data table are case-sensitive.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.CaseSensitive", "Determines whether string comparisons within the data table are case-sensitive.")]
        public bool CaseSensitive
        {
            get{return mRowset.IsCaseSensitive();}
            set{mRowset.SetCaseSensitive(value);}
        }

        /// <summary>
        /// Resets CaseSensitive property to its default value.
        /// </summary>
        public void ResetCaseSensitive()
        {
            mRowset.ResetCaseSensitive();
        }

        /// <summary>
        /// Determines the type of string comparison within the data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.SortComparisonMode", "Determines the type of string comparison within the data table.")]
        public SortComparisonMode SortComparisonMode
        {
            get
            {
                return mRowset.GetSortMode();
            }
            set
            {
                mRowset.SetSortMode(value);
            }
        }

        /// <summary>
        /// Resets the SortComparisonMode property to its default value.
        /// </summary>
        public void ResetSortComparisonMode()
        {
            mRowset.ResetSortMode();
        }

        /// <summary>
        /// Gets a value indicating whether there are errors in any of the rows of this data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.HasErrors", "Gets a value indicating whether there are errors in any of the rows of this data table.")]
        public bool HasErrors
        {
			get 
			{
				return (mRowset.GetRowErrors()!=null && mRowset.GetRowErrors().Count>0);
			}
        }

        /// <summary>
        /// Gets an array of fields that function as primary key of this data table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.PrimaryKey", "Gets an array of fields that function as primary key of this data table.")]
        public DataField[] PrimaryKey
        {
            get
            {
                EntityItem[] fs = mRowset.GetColumns();
                
                if (fs == null)
                {
                    return new DataField[0];
                }
                
                DataField[] r = new DataField[fs.Length];
                
                for (int i=0; i < fs.Length; i++)
                {
                    EntityItem f = fs[i];
                    r[i] = f.PublicField;
                }
                return r;
            }
        }

        /// <summary>
        /// Gets the ADO.NET DataTable storing data rows for a simple table.
        /// </summary>
        [C1.Util.Localization.LocalizedDescription("C1DataTable.StorageDataTable", "Gets the ADO.NET DataTable storing data rows for a simple table.")]
        public System.Data.DataTable StorageDataTable
        {
            get
            {
                if (!(mRowset.GetTable() is C1.Data.SchemaObjects.SimpleTable))
                    return null;

                return mRowset.GetStorage();
            }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the internal rowset that stores data rows.
        /// </summary>
        internal RowsetBase InternalRowset
        {
            get
            {
                return mRowset;
            }

        }

        /// <summary>
        /// Gets the method for allowing attaching events to this data table.
        /// </summary>
        internal BaseLogic RowsetDef
        {
            get
            {
                return mRowsetDef;
            }
            set
            {
                mRowsetDef = value;
            }
        }

        /// <summary>
        /// Gets the list of data table sources that stores this data table object.
        /// </summary>
        internal ArrayList DataTableSources
        {
            get
            {
                return mDataTableSources;
            }

        }

        /// <summary>
        /// Infrastructure
        /// </summary>
        internal int InternalFetchIndex
        {
			get { return mFetchIndex; }
			set { mFetchIndex = value; }
		}

        /// <summary>
        /// Gets or sets the fetch order of the table view rowset.
        /// </summary>
		[C1.Util.Localization.LocalizedDescription("C1DataTable.FetchIndex", "Gets or sets the fetch order of the table view rowset.")]
		public int FetchIndex
        {
			get { return mFetchIndex; }
			set 
            {
				if (value<0)
					return;
				if (value>this.InternalRowset.GetSession().DataSet.TableViews.Count-1)
					return;
				if (this.InternalRowset is ComplexEntityRowset || this.InternalRowset is SimpleEntityRowset)
				{
					return;
				}
				C1DataSet ds = this.InternalRowset.GetSession().DataSet;
				ArrayList acceptedList= new ArrayList();
				int tempFetchIndex=-1;
				while (acceptedList.Count < ds.TableViews.Count)
				{
					tempFetchIndex++;
					for (int j=0; j< ds.TableViews.Count;j++)
					{
						if (ds.TableViews[j].InternalFetchIndex == tempFetchIndex)
						{
							acceptedList.Add(ds.TableViews[j]);
							break;
						}
					}
				}
				C1DataTable dt = acceptedList[value] as C1DataTable;
				dt.InternalFetchIndex = mFetchIndex;
				mFetchIndex = value; 
			}
        }

        #endregion

        #region Private Members
        
        // The extended properties collection.
        private PropertyCollection	mExtendedProperties		= new PropertyCollection();
	
        // The underlying rowset providing the functionality of this data table.
        private RowsetBase mRowset;

        // The rows of data in the data table.
        private C1DataRowCollection mRows;

        // The fields of data in the data table.
        private DataFieldCollection mFields;

        private BaseLogic mRowsetDef = null;

        private ArrayList mDataTableSources = new ArrayList();

        private int mFetchIndex = -1;
        #endregion        

        /// <summary>
        /// The current row of the table changed: its data sources show it again.
        /// </summary>
        internal void FireCurrentItemChanged()
        {
            foreach (BaseDataTableSource ds in mDataTableSources)
            {
                ds.Refresh();
            }
        }
    }
}
