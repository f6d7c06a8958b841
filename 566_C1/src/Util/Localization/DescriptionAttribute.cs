using System;
using C1.MisaVia;

namespace C1.Util.Localization
{
  /// <summary>
  /// When applied to a property, it specifies the description of the property.
  /// </summary>
  [AttributeUsageAttribute(AttributeTargets.All)]
  internal class DescriptionAttribute : Attribute
  {
    private string description;

    /// <summary>
    /// Creates an wnew instance of the <b>DescriptionAttribute</b>
    /// with default value if not specified.
    /// </summary>
    public DescriptionAttribute()
      : this(string.Empty)
    {
    }
    /// <summary>
    /// Creates an wnew instance of the <b>DescriptionAttribute</b>
    /// with description specified.
    /// </summary>
    public DescriptionAttribute(string description)
    {
      this.description = description;
    }

    /// <summary>
    /// Two descriptions are equal when their Description strings match, so a C1DescriptionAttribute
    /// is compared by its localized text and reading it here triggers the lookup.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == (object)this)
        return true;
      DescriptionAttribute descriptionAttribute = obj as DescriptionAttribute;
      return descriptionAttribute != null && descriptionAttribute.Description == Description;
    }

    protected string DescriptionValue
    {
      get
      {
        return description;
      }
      set
      {
        description = value;
      }
    }

    /// <summary>
    /// Gets the description.
    /// </summary>
    public virtual string Description
    {
      get
      {
        return DescriptionValue;
      }
    }

    /// <summary>
    /// Hashes the same Description that Equals compares, keeping equal attributes in the same
    /// bucket.
    /// </summary>
    public override int GetHashCode()
    {
      return Description.GetHashCode();
    }

    public static readonly DescriptionAttribute Default = new DescriptionAttribute();
  }

  /// <summary>
  /// This description attribute calls in localizer to get a 
  /// resource based on a specified key.
  /// </summary>
  [AttributeUsageAttribute(AttributeTargets.All)]
  internal class C1DescriptionAttribute : DescriptionAttribute
  {
    string _key;
    /// <summary>
    /// Creates an new instance of the <see cref="C1DescriptionAttribute"/> with the key
    /// to use for resource lookup.
    /// </summary>
    public C1DescriptionAttribute(string key)
    {
      _key = key;
      // The key doubles as the description, so an unmatched key is shown as is.
      DescriptionValue = key;
    }

		public C1DescriptionAttribute(string key, string description) {
			this._key = key;
			this.DescriptionValue = description;
		}

	/// <summary>
	/// Gets the description. If a resource is specified, it will be localized
	/// the first time Description is called.
	/// </summary>
    public override string Description
    {
      get
      {
        // Localization runs once: the key is cleared even when the lookup finds nothing, and later
        // reads return the stored value without consulting the localizer again.
        if (_key != null)
        {
          // A null result means no entry, which leaves the current description in place.
          string description = C1Localizer.GetStringDescription(_key);
          if (description != null)
          {
            DescriptionValue = description;
          }
          _key = null;
        }
        return base.Description;
      }
    }
  }

}
