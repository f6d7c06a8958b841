namespace C1.MisaVia
{
  /// <summary>
  /// Holds all contacts, which ContactList instances use as their owner.
  /// </summary>
  public class ContactCollection : BaseCollection<Contact>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ContactCollection"/> class.
    /// </summary>
    public ContactCollection()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContactCollection"/> class.
    /// </summary>
    /// <param name="owner">Owner collection.</param>
    internal ContactCollection(object owner)
      : base(owner)
    {
    }
  }
}
