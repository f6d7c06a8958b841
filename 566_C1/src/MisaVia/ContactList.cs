/*
 * A contact list bound to an owning ContactCollection, built from that owner or copied from
 * another list; Owner casts the base owner back.
 */
namespace C1.MisaVia
{
  /// <summary>
  /// Represents a collection of contacts.
  /// </summary>
  public class ContactList : BaseList<Contact>
  {
    #region ** constructor

    internal ContactList(ContactCollection owner)
      : base(owner)
    {
    }

    internal ContactList(ContactList list)
      : base(list)
    {
    }

    #endregion

    #region ** data

    internal ContactCollection Owner
    {
      get
      {
        return (ContactCollection)base.Owner;
      }
    }

    #endregion
  }
}
