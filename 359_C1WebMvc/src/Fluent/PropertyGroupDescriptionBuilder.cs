namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for PropertyGroupDescription.
  /// </summary>
  public class PropertyGroupDescriptionBuilder
		: GroupDescriptionBuilder<PropertyGroupDescription,PropertyGroupDescriptionBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the PropertyGroupDescriptionBuilder class.
		/// </summary>
    /// <param name="obj">Underlying PropertyGroupDescription object.</param>
    public PropertyGroupDescriptionBuilder(PropertyGroupDescription obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "PropertyGroupDescription.PropertyName"/> and returns self instance.
    /// </summary>
    public PropertyGroupDescriptionBuilder PropertyName(string value)
    {
      // The property name is not checked against the item type here.
      Object.PropertyName = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "PropertyGroupDescription.ClientConverter"/> and returns self instance.
    /// </summary>
    public PropertyGroupDescriptionBuilder ClientConverter(string value)
    {
      // The client converter is a string naming client code.
      Object.ClientConverter = value;
      return this;
    }
  }
}
