namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a grid tile of <see cref="AutoLayout"/>.
    /// </summary>
    public class AutoGridTile : GridTile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGridTile"/> class. 
        /// </summary>
        public AutoGridTile()
        {
            // Initialize sets nothing, so every property keeps the value GridTile gives it.
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {

        }
    }
}
