// Written from its callers (the group panel's model, drag helper and GroupUpdatedEventArgs): a group of the grid's
// rows, by the values of one column, in a sort direction.
namespace C1.Win.BrateTra
{
    using System.ComponentModel;

    /// <summary>
    /// Describes how the grid's rows are grouped: by the values of the column <see cref="PropertyName"/> names,
    /// sorted in <see cref="SortDirection"/>.
    /// </summary>
    public class GroupDescription
    {
        public GroupDescription(string propertyName)
            : this(propertyName, ListSortDirection.Ascending)
        {
        }

        public GroupDescription(string propertyName, ListSortDirection sortDirection)
        {
            PropertyName = propertyName;
            SortDirection = sortDirection;
        }

        /// <summary>The name of the column whose values group the rows.</summary>
        public string PropertyName { get; private set; }

        /// <summary>The order of the groups.</summary>
        public ListSortDirection SortDirection { get; set; }

        public override string ToString()
        {
            return PropertyName;
        }
    }
}
