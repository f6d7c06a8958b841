namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a collection of <see cref="ChecklistItem"/> objects.
    /// </summary>
    public class ChecklistItemsCollection : ObservableCollectionBase<ChecklistItem>
    {
        /// <summary>
        /// Overloaded. Determines whether a value is in the collection.
        /// </summary>
        /// <param name="value">The value being searched for.</param>
        /// <returns>
        /// true if value is found in the collection; otherwise, false.
        /// </returns>
        public bool Contains(object value)
        {
            // Matching uses the stored value's Equals, so boxed 1 as int does not match 1 as long.
            // Two nulls do match.
            for (int i = Count - 1; i >= 0; i--)
            {
                var item = this[i];
                var itemVal = item.Value;
                if ((itemVal != null && itemVal.Equals(value)) || itemVal == value)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
