namespace C1.Web.Mvc
{
    /// <summary>
    /// Abstract base for non-visual service components. It adds no settings of its own.
    /// </summary>
    public abstract class Service : Component
    {
        private void Initialize()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        protected Service()
            : base()
        {
        }
    }
}
