/*
 * Holds the MultiSelectListBox constructor hook and lazy backing accessors for the checked indexes
 * and values.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    public partial class MultiSelectListBox<T>
    {
        #region ctor

        private void CustomInitialize()
        {
            // Called from Initialize, after the default values have been assigned.
            DisableServerRead();
        }
        #endregion ctor

        #region Methods

        #region CheckedIndexes
        private IList<int> _GetCheckedIndexes()
        {
            return _checkedIndexes ?? (_checkedIndexes = new List<int>());
        }

        private void _SetCheckedIndexes(IList<int> value)
        {
            _checkedIndexes = value;
        }
        #endregion CheckedIndexes

        #region CheckedValues
        private IEnumerable<object> _GetCheckedValues()
        {
            // A null field is replaced by a new empty list on the first read, so the getter never
            // returns null.
            return _checkedValues ?? (_checkedValues = new List<object>());
        }

        private void _SetCheckedValues(IEnumerable<object> value)
        {
            _checkedValues = value;
        }
        #endregion CheckedValues
        #endregion Methods
    }
}
