namespace C1.Win.C1Sizer.Localization
{

  /// <summary>
  /// Localizable strings for C1.Win.C1Sizer.Design.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static class DesignStrings
  {
    /// <summary>
    /// Stays null until a caller assigns it; the getter never creates a default instance.
    /// </summary>
    static System.Resources.ResourceManager resourceMan;
    static System.Globalization.CultureInfo resourceCulture;

    /// <summary>
    /// Gets an instance of the <see cref="System.Resources.ResourceManager"/> class
    /// used by this class.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager
    {
      get
      {
        return resourceMan;
      }
      set
      {
        resourceMan = value;
      }
    }

    /// <summary>
    /// Gets or sets a value that overrides the Culture of the current thread's CurrentUICulture property for all
    /// resource lookups using this strongly typed resource class.
    /// </summary>
    public static System.Globalization.CultureInfo UICulture
    {
      get
      {
        // The culture is chosen once, on first read, and cached; later changes to the thread's
        // CurrentUICulture are not picked up.
        if (resourceCulture == null)
        {
          resourceCulture = System.Globalization.CultureInfo.CurrentUICulture;
          // Any culture outside Japanese, Korean, Chinese or English falls back to the invariant
          // culture.
          if (!resourceCulture.Name.StartsWith("ja") &&
            !resourceCulture.Name.StartsWith("ko") &&
            !resourceCulture.Name.StartsWith("zh") &&
            !resourceCulture.Name.StartsWith("en"))
          {
            // The check is a plain prefix test on the culture name, so "en-US", "zh-Hant" and
            // "ko-KR" all pass unchanged.
            resourceCulture = System.Globalization.CultureInfo.InvariantCulture;
          }
        }
        return resourceCulture;
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Add controls to the panel, then right-click the panel and select Auto Grid to create and activate the grid layout.
    /// </summary>
    public static string DesignTimeMessage
    {
      get
      {
        // GetCurrentMethod passes this property's getter, whose name keys the lookup; the literal
        // is the text used when no localized entry is found. Renaming the property changes the
        // key.
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Add controls to the panel, then right-click the panel and select Auto Grid to create and activate the grid layout.");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Are you sure you want to clear the whole grid?.
    /// </summary>
    public static string ConfirmClearGrid
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Are you sure you want to clear the whole grid?");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to About {0}.
    /// </summary>
    public static string AboutSizer
    {
      get
      {
        // The result is a format string; {0} receives the component's type name in the designers.
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Auto Grid.
    /// </summary>
    public static string AutoGrid
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Auto Grid");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Clear Grid.
    /// </summary>
    public static string ClearGrid
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear Grid");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Edit Grid....
    /// </summary>
    public static string EditGrid
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Grid...");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Edit Gradient....
    /// </summary>
    public static string EditGradient
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Gradient...");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Splitter.
    /// </summary>
    public static string Splitter
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Splitter");
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Fixed Size.
    /// </summary>
    public static string FixedSize
    {
      get
      {
        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Fixed Size");
      }
    }

    /// <summary>
    /// Strings in editors.
    /// </summary>
    public static class BlendErrors
    {

      /// <summary>
      /// Looks up a localized string similar to Invalid Blend string: format is &apos;p1,f1;p2,f2;...&apos; where p are positions and f are factors between 0 and 1.
      /// </summary>
      public static string BadFormat
      {
        get
        {
          // The format describes semicolon-separated pairs, position then factor, each between 0
          // and 1.
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid Blend string: format is 'p1,f1;p2,f2;...' where p are positions and f are factors between 0 and 1.");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Invalid Blend string: can&apos;t parse float values.
      /// </summary>
      public static string CannotParseFloats
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid Blend string: can't parse float values.");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Invalid Blend string: first position must be 0, last must be 1.
      /// </summary>
      public static string BadPosition
      {
        get
        {
          // A valid blend starts at position 0 and ends at position 1.
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid Blend string: first position must be 0, last must be 1.");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Invalid Blend string: positions and factors must be between 0 and 1.
      /// </summary>
      public static string BadPositionOrFactor
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid Blend string: positions and factors must be between 0 and 1.");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Invalid Blend string: positions are not strictly ascending.
      /// </summary>
      public static string NonAscendingPositions
      {
        get
        {
          // Positions must strictly increase; two equal positions are rejected.
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid Blend string: positions are not strictly ascending.");
        }
      }
    }

    /// <summary>
    /// Strings in editors.
    /// </summary>
    public static class GridEditor
    {

      /// <summary>
      /// Looks up a localized string similar to Insert.
      /// </summary>
      public static string Insert
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Insert");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Delete.
      /// </summary>
      public static string Delete
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Delete");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Even.
      /// </summary>
      public static string Even
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Even");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Clear.
      /// </summary>
      public static string Clear
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Auto.
      /// </summary>
      public static string Auto
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Auto");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Add.
      /// </summary>
      public static string Add
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Add");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Insert a new band at the selection.
      /// </summary>
      public static string ToolTip_btnInsert
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Insert a new band at the selection");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Delete the selected bands.
      /// </summary>
      public static string ToolTip_btnDelete
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Delete the selected bands");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Make all bands the same size.
      /// </summary>
      public static string ToolTip_btnEven
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Make all bands the same size");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Remove all bands.
      /// </summary>
      public static string ToolTip_btnClear
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Remove all bands");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Create bands based on child controls.
      /// </summary>
      public static string ToolTip_btnAuto
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Create bands based on child controls");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Add a new band to the collection.
      /// </summary>
      public static string ToolTip_btnAdd
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Add a new band to the collection");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to OK.
      /// </summary>
      public static string OK
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "OK");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Rows.
      /// </summary>
      public static string Rows
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Rows");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to Columns.
      /// </summary>
      public static string Columns
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Columns");
        }
      }

      /// <summary>
      /// Looks up a localized string similar to C1Sizer Grid Editor.
      /// </summary>
      public static string Caption
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1Sizer Grid Editor");
        }
      }
    }

    /// <summary>
    /// Strings in editors.
    /// </summary>
    public static class StyleEditor
    {

      /// <summary>
      /// Looks up a localized string similar to Double-click to add a marker, drag markers to modify the Blend..
      /// </summary>
      public static string ToolTip_blendPanel
      {
        get
        {
          return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Double-click to add a marker, drag markers to modify the Blend.");
        }
      }
    }
  }
}
