using System.Linq.Expressions;

namespace C1.CollectionView
{
    /// <summary>
    /// Describes the way a <see cref="ICollectionView{T}"/> will group its data.
    /// </summary>
    public class GroupDescription
    {
        /// <summary>
        /// Initializes a new instance of GroupDescription class.
        /// </summary>
        /// <param name="groupPath">The field with the values to group by.</param>
        public GroupDescription(string groupPath)
        {
            // The path is not checked here; an invalid path only surfaces when the view groups by
            // it.
            GroupPath = groupPath;
        }

        /// <summary>
        /// Gets the field with the values to group by.
        /// </summary>
        public string GroupPath { get; private set; }
    }
}
