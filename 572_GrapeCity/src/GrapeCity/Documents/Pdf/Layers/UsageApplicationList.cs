/*
 * Holds usage applications and finds one by category, matched as a set through
 * UsageApplication.AreCategoriesSame; IndexByCategory gives the first match or -1, and
 * FindByCategory gives that entry or null.
 */
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Layers
{
internal class UsageApplicationList : List<UsageApplication>
{
  public int IndexByCategory(params string[] category)
  {
    for (var i = 0; i < this.Count; i++)
    {
      if (UsageApplication.AreCategoriesSame(this[i].Category, category))
        return i;
    }
    return -1;
  }
  public UsageApplication FindByCategory(params string[] category)
  {
    var i = IndexByCategory(category);
    if (i >= 0)
      return this[i];
    return null;
  }
}
}
