namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// UPC-E1 builder. All of its options come from UpcBaseBuilder.
    /// </summary>
    public class UpcE1Builder : UpcBaseBuilder<UpcE1, UpcE1Builder>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="UpcE1Builder" />.
        /// </summary>
        /// <param name="component">The <see cref="UpcE1" /> object you want to build.</param>
        public UpcE1Builder(UpcE1 component) : base(component)
        {
        }
    }
}
