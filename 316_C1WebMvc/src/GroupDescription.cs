namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines how items in a collection view are grouped in the view.
    /// </summary>
    public abstract class GroupDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupDescription"/> class.
        /// </summary>
        protected GroupDescription()
        {
        }
    }
}
