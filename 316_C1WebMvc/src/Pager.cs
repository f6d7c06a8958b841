namespace C1.Web.Mvc
{
    /// <summary>
    /// Pager settings. Owner names the control being paged.
    /// </summary>
    public class Pager : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pager"/> class.
        /// </summary>
        public Pager()
        {
            // Initialize is empty. No defaults are set beyond those of Control.
            this.Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the owner of the pager.
        /// </summary>
        public string Owner { get; set; }
    }
}
