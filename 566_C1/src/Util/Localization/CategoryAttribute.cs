using System;
using C1.MisaVia;

namespace C1.Util.Localization
{
#region CategoryAttribute, localizable.
/// <summary>
/// Specifies the name of the category in which to group the
/// property or event.
/// </summary>
[AttributeUsageAttribute(AttributeTargets.All )]
internal class CategoryAttribute : Attribute
{
  private string categoryValue;

  /// <summary>
  /// Initializes a new instance of the <see cref="CategoryAttribute"/> class
  /// using the category name "Default".
  /// </summary>
  public CategoryAttribute() : this("Default")
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="CategoryAttribute"/> class
  /// using category name given.
  /// </summary>
  public CategoryAttribute(string category)
  {
    categoryValue = category;
  }

  /// <summary>
  /// Retrieves the localized string.
  /// </summary>
  /// <param name="value">String to look up.</param>
  /// <returns>Localized string.</returns>
  protected virtual string GetLocalizedString(string value)
  {
    // Returns the name unchanged; derived attributes override this to supply a localized name.
    return value;
  }
}
#endregion

#region C1 Category Localizable
/// <summary>
/// Extends the CategoryAttribute class to use the localized string from the C1Resources.
/// </summary>
[AttributeUsageAttribute(AttributeTargets.All )]
internal class C1CategoryAttribute : CategoryAttribute
{
  private string _value;
  /// <summary>
  /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class
  /// using category name given.
  /// </summary>
  public C1CategoryAttribute(string name)
    : base(name)
  {
  }

  protected override string GetLocalizedString(string value)
  {
    // Falls through in order: a set _value, then the category table, then the name itself. For
    // example, a name missing from the table comes back unchanged, so a non-null name never yields
    // null.
    return _value ?? C1.Util.Localization.C1Localizer.GetStringCategory(value) ?? value;
  }
}
#endregion
}
