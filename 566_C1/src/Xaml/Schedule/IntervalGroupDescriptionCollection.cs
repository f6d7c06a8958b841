using System.Collections.ObjectModel;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the list of scheduler's <see cref="VisualIntervalGroupDescription"/>'s.
    /// </summary>
    /// <remarks>
    /// The items of this collection can be changed from outside this type.
    /// If the collection contains several items then the grouping will be performed by several descriptions belonging to this collection.
    /// </remarks>
    public class IntervalGroupDescriptionCollection : ObservableCollection<VisualIntervalGroupDescription>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="IntervalGroupDescriptionCollection"/> class.
        /// </summary>
        public IntervalGroupDescriptionCollection()
            : base()
        {
        }
    }
}
