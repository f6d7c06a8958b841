/*
 * Base for actions bound to one DataItem or, through the second constructor, to a whole rowset
 * with no item; both constructors take the session from the rowset.
 */
namespace C1.Data
{
    internal abstract class RowItemAction : RowAction
    {
        #region Fields, Properties, Constructors
        protected DataItem item;

        internal RowItemAction(DataItem item, ResizeMode phase) : base(item.Rowset.GetSession(), item.Rowset, phase)
        {
            this.item = item;
        }

        internal RowItemAction(RowsetBase rowset, ResizeMode phase) : base(rowset.GetSession(), rowset, phase)
        {
        }
        #endregion

        #region Ops
        /// <summary>
        /// Actions on a detached row are skipped when ShouldSkip returns true, which is the
        /// default; subclasses may override it to run anyway. Rowset-level actions with no item are
        /// never skipped here.
        /// </summary>
        internal override void Evaluate()
        {
            if (item != null && item.Detached && ShouldSkip())
            {
                return;
            }
            base.Evaluate();
        }
        #endregion

        #region Accessors for Properties
        internal DataItem Item()
        {
            return item;
        }
        #endregion

        #region Extenders
        internal virtual bool ShouldSkip()
        {
            return true;
        }
        #endregion
    }
}
