namespace C1.UWP.Grid
{
    /// <summary>
    /// Represents an animation used to show and hide content on the scrolling area during <see cref="BrateTra"/> updates.
    /// </summary>
    public class GridUpdateAnimation : C1.UWP.Core.C1Animation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridUpdateAnimation"/> class.
        /// </summary>
        public GridUpdateAnimation()
            : base()
        {
        }
    }
}
