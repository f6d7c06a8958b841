using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents grid update animation
    /// </summary>
    public class GridUpdateAnimation : C1Animation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridUpdateAnimation"/> class
        /// </summary>
        public GridUpdateAnimation()
            : base()
        {
        }
    }

}
