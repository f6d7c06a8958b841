/*
 * Holds the three parts of a select query for generic column, table and join types: the selected
 * columns, the tables with their joins, and a where condition. The select and from clauses are
 * created with the object. The where clause comes from the subclass through CreateWhereClause,
 * which the constructor calls. All three fields are readonly, so Reset empties them in place
 * instead of replacing them.
 */
namespace C1.C1DataExtender.SqlDOM
{
    internal abstract class SqlSelectBase<TColumnRef, TTableRef, TJoinRef> : EomBase
        where TColumnRef : ExpressionBase
        where TTableRef : ITableSource
        where TJoinRef : RelationBase
    {
        #region Field List
        readonly EomExpressionBase _whereClause;
        readonly SelectClause<TColumnRef> _selectClause = new SelectClause<TColumnRef>();
        readonly FromClause<TTableRef, TJoinRef> _fromClause = new FromClause<TTableRef, TJoinRef>();
        #endregion

        /// <summary>
        /// CreateWhereClause runs before any subclass constructor body, so an override must not
        /// depend on state that the subclass constructor sets.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal SqlSelectBase()
        {
            // Whereclause should have been created when the object was created
            // so it should be impossible to have a null whereclause reference.
            _whereClause = CreateWhereClause();
        }
        #region Method(s) Public
        public abstract bool IsSupported();
        public abstract bool IsReadOnly();
        #endregion
        #region Method(s) Protected
        protected abstract EomExpressionBase CreateWhereClause();
        #endregion
        #region Property(s) Public
        public SelectClause<TColumnRef> SelectClause
        {
            get
            {
                return _selectClause;
            }
        }

        public FromClause<TTableRef, TJoinRef> FromClause
        {
            get
            {
                return _fromClause;
            }
        }

        public EomExpressionBase WhereClause
        {
            get
            {
                return _whereClause;
            }
        }
        #endregion
        /// <summary>
        /// Clearing in place keeps any clause reference a caller obtained through the properties
        /// pointing at the live query.
        /// </summary>
        public virtual void Reset()
        {
            SelectClause.ClearColumns();
            FromClause.ClearTablesAndJoins();
            WhereClause.Reset();
        }
    }
}
