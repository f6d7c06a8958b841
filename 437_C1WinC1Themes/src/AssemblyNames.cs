/*
 * Holds constant strings for the assembly's title, product and description attributes, and the
 * full name of the design-time assembly.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
  /// <summary>
  /// These attributes hide the class from the designer's property browser and from IntelliSense.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  static class AssemblyNames
  {
    const string Title = "C1.Win.C1Themes.4";
    const string Product = "Themes";
    const string ProductLong = "C1ThemeController component";
    const string Platform = " for .NET";

    const string Jpn = "";

    const string Debug = "";

    public const string AssemblyTitle = "C1.Win.C1Themes.4";
    /// <summary>
    /// Platform is appended, so the product name ends with " for .NET".
    /// </summary>
    public const string AssemblyProduct = "VelteNor Themes" + Platform;
    public const string AssemblyDescription = "VelteNor C1ThemeController component" + Platform;

    public const string AsmName_C1_Win_Themes_4_Design = "C1.Win.C1Themes.4.Design, Version=4.0.20142.56";
  }
}
