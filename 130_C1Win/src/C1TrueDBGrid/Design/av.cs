/*
 * Declares two marker attributes, PropBagAttribute and LayoutAttribute, that carry no data and
 * take no arguments.
 */
namespace C1.Win.C1TrueDBGrid.Design
{
	using System;

  // attributes for C1TrueDbPropertyBag
  #region --- BagAttribute
  public class PropBagAttribute : System.Attribute
	{
    public PropBagAttribute()
		{
		}
	}
  #endregion
  #region --- LayouttAttribute
  public class LayoutAttribute : System.Attribute
  {
    public LayoutAttribute()
		{
		}
  }
  #endregion
}
