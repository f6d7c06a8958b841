using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// An animation function used to apply styles to named control parts during grid updates.
    /// </summary>
    public class GridUpdateAnimation : C1Animation
    {
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="GridUpdateAnimation"/> class.
        /// </summary>
        public GridUpdateAnimation()
        {
        }
        #endregion
    }
}
