/*
 * Re-runs one ConstraintValidator for a row during a field change. FieldChangeAction adds one for
 * each validator as an already queued and prepared child in phase ResizeMode.Option1.
 */
namespace C1.Data
{
    internal class DependentAction : RowItemAction
    {
        private ConstraintValidator validator;

        internal DependentAction(DataItem item, ConstraintValidator validator, ResizeMode phase) : base(item, phase)
        {
            this.validator = validator;
        }

        /// <summary>
        /// Returns null, so ChainAction adds no follow-on actions.
        /// </summary>
        internal override RowAction CreateAction(RowsetBase rowset, DataItem item, int column, ResizeMode phase)
        {
            return null;
        }

        /// <summary>
        /// Validates only in phase ResizeMode.Option1 and only for a row that is still attached,
        /// passing its row number.
        /// </summary>
        internal override void Apply()
        {
            ResizeMode current = phase;
            if (current != ResizeMode.Option1)
            {
                return;
            }
            if (!item.Detached)
            {
                validator.Validate(item.RowNo);
            }
        }
    }
}
