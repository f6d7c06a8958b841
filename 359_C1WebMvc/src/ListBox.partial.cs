/*
 * Holds the ListBox constructor hook and the lazy accessors for CheckedIndexes and CheckedValues.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    // ListBox partial implementation.
    partial class ListBox<T>
    {
        #region ctor
        private void CustomInitialize()
        {
            // Runs at the end of Initialize, after the default values have been assigned.
            DisableServerRead();
        }
        #endregion ctor

        #region Methods

        #region CheckedIndexes
        private IList<int> _GetCheckedIndexes()
        {
            // If the field is null, whether never set or set to null, the getter creates an empty
            // list, stores it and returns it.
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
            return _checkedValues ?? (_checkedValues = new List<object>());
        }

        private void _SetCheckedValues(IEnumerable<object> value)
        {
            // The caller's instance is stored as given.
            _checkedValues = value;
        }
        #endregion CheckedValues
        #endregion Methods
    }
}
