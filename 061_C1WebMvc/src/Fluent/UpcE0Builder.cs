namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// UPC-E0 builder. All of its options come from UpcBaseBuilder.
    /// </summary>
    public class UpcE0Builder : UpcBaseBuilder<UpcE0, UpcE0Builder>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="UpcE0Builder" />.
        /// </summary>
        /// <param name="component">The <see cref="UpcE0" /> object you want to build.</param>
        public UpcE0Builder(UpcE0 component) : base(component)
        {
        }
    }
}
