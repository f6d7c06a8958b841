namespace C1.Win.BarCode
{
  using System.Globalization;
  using System.Reflection;
  using System.Resources;

  static class Strings
  {
    private static ResourceManager s_ResourceManager;

    public static ResourceManager ResourceManager
    {
      get
      {
        if(s_ResourceManager == null)
        {
          s_ResourceManager = new ResourceManager("C1.Web.Api.BarCode.Encoder.XBarcode.Resources.Resources", typeof(Strings).Assembly);
        }
        return s_ResourceManager;
      }
      set
      {
        s_ResourceManager = value;
      }
    }

    public static CultureInfo UICulture
    {
      get
      {
        return System.Globalization.CultureInfo.CurrentUICulture;
      }
    }

    public static string GetCustomString(string code, string defaultValue)
    {
      string result = ResourceManager.GetString(code, UICulture);
      if(string.IsNullOrEmpty(result))
      {
        return defaultValue;
      }
      return result;
    }

    public static class Errors
    {
      public static string BarNarrowMustBePositive
      {
        get
        {
          return Strings.GetCustomString("BarNarrowMustBePositive", "BarNarrow must be > 0.");
        }
      }

      public static string BarWideMustBePositive
      {
        get
        {
          return Strings.GetCustomString("BarWideMustBePositive", "BarWide must be > 0.");
        }
      }

      public static string BarHeightMustBePositive
      {
        get
        {
          return Strings.GetCustomString("BarHeightMustBePositive", "BarHeight must be > 0.");
        }
      }

      public static string InvalidSymbolSize
      {
        get
        {
          return Strings.GetCustomString("InvalidSymbolSize", "Invalid symbol size (should be between 2 and 10).");
        }
      }
      public static string GetError(string code, string defaultValue)
      {
        return Strings.GetCustomString(code, defaultValue);
      }
    }
  }
}
