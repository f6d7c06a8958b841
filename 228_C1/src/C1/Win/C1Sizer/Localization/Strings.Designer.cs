namespace C1.Win.C1Sizer.Localization
{

  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  public static class Strings {

    static System.Resources.ResourceManager resourceMan;

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager {
      get {
        return resourceMan;
      }
      set {
        resourceMan = value;
      }
    }

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    public static global::System.Globalization.CultureInfo UICulture {
      get {
        return global::System.Globalization.CultureInfo.CurrentUICulture;
      }
    }

    /// <summary>
    ///   Looks up a localized string similar to Column.
    /// </summary>
    public static string Column {
      get {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column");
      }
    }

    /// <summary>
    ///   Looks up a localized string similar to Row.
    /// </summary>
    public static string Row {
      get {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row");
      }
    }

    /// <summary>
    ///   Looks up a localized string similar to Cannot insert Band at specified index..
    /// </summary>
    public static string CannotInsertBand {
      get {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot insert Band at specified index.");
      }
    }

    /// <summary>
    ///   Looks up a localized string similar to Cannot remove Band at specified index..
    /// </summary>
    public static string CannotRemoveBand {
      get {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot remove Band at specified index.");
      }
    }
  }
}
