using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    /// <summary>
    /// Describes a change in the items of a virtualizing panel.
    /// </summary>
    public class C1ItemsChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the C1ItemsChangedEventArgs class.
        /// </summary>
        public C1ItemsChangedEventArgs()
        {
        }

        /// <summary>
        /// Gets the action that occurred on the items collection.
        /// </summary>
        public int Action { get; internal set; }

        /// <summary>
        /// Gets the number of items involved in the change.
        /// </summary>
        public int ItemCount { get; internal set; }

        /// <summary>
        /// Gets the number of containers involved in the change.
        /// </summary>
        public int ItemUICount { get; internal set; }

        /// <summary>
        /// Gets the position in the generator before the change.
        /// </summary>
        public GeneratorPosition OldPosition { get; internal set; }

        /// <summary>
        /// Gets the position in the generator where the change occurred.
        /// </summary>
        public GeneratorPosition Position { get; internal set; }
    }
}
