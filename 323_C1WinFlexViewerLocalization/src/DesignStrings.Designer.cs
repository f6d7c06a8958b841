namespace C1.Win.FlexViewer.Localization
{
  /// <summary>
  /// Contains design time <see cref="System.Resources.ResourceManager"/> for retrieving localized strings. (Internal)
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal static class DesignStrings
  {
    static System.Resources.ResourceManager _rm;
    static System.Globalization.CultureInfo _ci;

    /// <summary>
    /// Gets or sets the current <see cref="System.Resources.ResourceManager"/> of the <see cref="DesignStrings"/>.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager
    {
      get { return _rm; }
      set { _rm = value; }
    }

    /// <summary>
    /// Gets the current <see cref="System.Globalization.CultureInfo"/> for ui resources.
    /// </summary>
    public static System.Globalization.CultureInfo UICulture
    {
      get
      {
        if (_ci == null)
        {
          _ci = System.Globalization.CultureInfo.CurrentUICulture;
        }
        return _ci;
      }
    }

    /// <summary>
    /// About C1FlexViewer
    /// </summary>
    public static string AboutC1FlexViewer
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "About C1FlexViewer");
      }
    }

    /// <summary>
    /// Localize...
    /// </summary>
    public static string Localize
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Localize...");
      }
    }

    /// <summary>
    /// (none)
    /// </summary>
    public static string None
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "(none)");
      }
    }

    /// <summary>
    /// (unknown)
    /// </summary>
    public static string Unknown
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "(unknown)");
      }
    }
  }
}
