/// <summary>
/// Supplies fixed web addresses for getting-started, pricing, online-license and FAQ pages as
/// read-only static properties, each getter returning a constant string with no shared state.
/// </summary>
internal static class ProductLinks
{
    public static string GetStartedUrl
    {
        get { return "https://developer.vendor.example/get-started/"; }
    }

    /// <summary>
    /// Returns the same address as GetStartedUrl.
    /// </summary>
    public static string GetStartedPageUrl
    {
        get { return "https://developer.vendor.example/get-started/"; }
    }

    public static string PricingUrl
    {
        get { return "http://developer.vendor.example/pricing"; }
    }

    public static string OnlineLicenseUrl
    {
        get { return "http://developer.vendor.example/docs/license/online-license/overview.html"; }
    }

    public static string FaqUrl
    {
        get { return "https://developer.vendor.example/sales/faq/"; }
    }
}
