/*
 * Holds one shared, writable static string key, null until something assigns it.
 */
namespace C1.Web.Mvc.Finance
{
    public static class LicenseManager
    {
        public static string Key;
    }
}
