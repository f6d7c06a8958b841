/*
 * Declares an attribute allowed on any target that carries a description. Description returns the
 * text given to the constructor. The two-argument constructor passes a null type.
 */
namespace C1.BarCode
{
  using System;

  [AttributeUsage(AttributeTargets.All)]
  class C1DescriptionAttribute : Attribute
  {
    Type _stringsType;
    string _key;
    string _description;

    public C1DescriptionAttribute(string key, string description)
        : this(null, key, description)
    {
    }
    public C1DescriptionAttribute(Type stringsType, string key, string description)
    {
      _stringsType = stringsType;
      _key = key;
      _description = description;
    }
    public string Description
    {
      get
      {
        return _description;
      }
    }
  }
}
