/// <summary>
/// Fixed web addresses for help, pricing, online licensing and the sales FAQ.
/// </summary>
static class ProductLinks
{
    ///<summary>
    ///Determines the URL for getting started topic.
    ///</summary>
    public static string GetStartedUrl
    {
        get
        {
            return "https://developer.example/product/get-started/";
        }
    }

    ///<summary>
    ///Determines the URL for the getting started guide.
    ///</summary>
    public static string GetStartedGuideUrl
    {
        // Returns the same address as GetStartedUrl, but is kept as its own property.
        get
        {
            return "https://developer.example/product/get-started/";
        }
    }

    ///<summary>
    ///Determines the URL to purchase the product.
    ///</summary>
    public static string PricingUrl
    {
        get
        {
            return "http://developer.example/product/pricing";
        }
    }

    ///<summary>
    ///Determines the URL to create online-license.
    ///</summary>
    public static string OnlineLicenseUrl
    {
        get
        {
            return "http://developer.example/product/docs/license/online-license/overview.html";
        }
    }

    ///<summary>
    ///Determines the URL to the sales FAQ.
    ///</summary>
    public static string FaqUrl 
    { 
        get 
        {
            return "https://developer.example/sales/product-faq/";
        } 
    }
}
