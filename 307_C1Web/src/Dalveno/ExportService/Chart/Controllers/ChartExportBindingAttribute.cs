namespace C1.Web.Dalveno.ExportService.Chart.Controllers
{
    using C1.Web.Dalveno.ExportService.ParameterBindings;
    using System.Web.Http;
    using System.Web.Http.Controllers;
    using Models;

    /// <summary>
    /// Class designed to keep ChartExportBinding attribute.
    /// </summary>
    internal class ChartExportBindingAttribute : ParameterBindingAttribute
    {
        #region Methods (Attribute)

        /// <summary>Method to convert data from the binary representation.</summary>
        /// <param name="parameter">HttpParameterDescriptor parameter.</param>
        /// <returns>HttpParameterBinding.</returns>
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            // The Post parameter is read through ExportBinding for ChartSource instead of the
            // default body binding, so the request is built into that model.
            return new ExportBinding<ChartSource>(parameter);
        }

        #endregion Methods (Attribute)
    }
}
