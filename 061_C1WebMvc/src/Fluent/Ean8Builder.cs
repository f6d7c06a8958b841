using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains methods for configuating the <see cref="Ean8"/> extender.
    /// </summary>
#if ASPNETCORE
    public class Ean8Builder : C1.Web.Mvc.Fluent.EanBaseBuilder<Ean8, Ean8Builder>
#else
    public class Ean8Builder : C1.Web.Mvc.Fluent.EanBaseBuilder<Ean8, Ean8Builder>
#endif
    {
        /// <summary>
        /// Lets you create <see cref="Ean8Builder"/> instance.
        /// </summary>
        /// <param name="component">The <see cref="Ean8"/> to configurate.</param>
        public Ean8Builder(Ean8 component)
            : base(component)
        {
        }
    }
}
