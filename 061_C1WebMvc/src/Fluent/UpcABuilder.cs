namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// UPC-A builder. All of its options come from UpcBaseBuilder.
    /// </summary>
    public class UpcABuilder : UpcBaseBuilder<UpcA, UpcABuilder>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="UpcABuilder" />.
        /// </summary>
        /// <param name="component">The <see cref="UpcA" /> object you want to build.</param>
        public UpcABuilder(UpcA component) : base(component)
        {
        }
    }
}
