#region ** imports

using System;

#endregion

namespace C1.MisaVia
{
  /// <summary>
  /// A contact that can be keyed either by an int index or by a Guid id.
  /// </summary>
  public class Contact : BaseObject
  {
    #region ** constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Contact"/> class.
    /// </summary>
    /// <param name="key">Primary key value int.</param>
    public Contact(int key) : this() 
    {
      // Only the int key is set; the Guid id is left as the base object assigns it.
      SetIndex(key);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Contact"/> class.
    /// </summary>
    /// <param name="key">Primary key value <see cref="Guid"/>.</param>
    public Contact(Guid key) : this() 
    {
      SetId(key);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Contact"/> class.
    /// </summary>
    public Contact() 
    {
    }
    #endregion
  }
}
