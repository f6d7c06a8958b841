/*
 * A category list bound to an owning CategoryCollection, built from that owner or copied from
 * another list; Owner casts the base owner back.
 */
namespace C1.MisaVia
{
  /// <summary>
  /// Represents a collection of Categories for appointments.
  /// </summary>
  public class CategoryList : BaseList<Category>
  {
    #region ** constructor

    internal CategoryList(CategoryCollection owner)
      : base(owner)
    {
    }

    internal CategoryList(CategoryList list)
      : base(list)
    {
    }

    #endregion

    #region ** data

    internal CategoryCollection Owner
    {
      get
      {
        return (CategoryCollection)base.Owner;
      }
    }
    #endregion
  }
}
