namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// Key is a static field, so one value is shared by every grid in the process.
    /// </summary>
    public static class LicenseManager
    {
        public static string Key;
    }
}
