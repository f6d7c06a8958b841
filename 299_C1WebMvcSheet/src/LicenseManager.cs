namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Allows specifying the license key for applications that use the product components.
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// The license key for this deployment.
        /// </summary>
        public static string Key;
    }
}
