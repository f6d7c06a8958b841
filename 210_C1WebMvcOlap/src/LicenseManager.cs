using C1.Web.Mvc;
using C1.Web.Mvc.Olap;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Fluent;
using dp = C1.Web.Mvc.Olap;
#if ASPNETCORE
using System.ComponentModel;
#endif
using System.Resources;

namespace C1.Web.Mvc.Olap
{
    /// <summary>
    /// LicenseManager class is intended to set the license key.
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// Set or get license key of the product. This license key is specified in code for future use.
        /// </summary>
        public static string Key;
    }
}
