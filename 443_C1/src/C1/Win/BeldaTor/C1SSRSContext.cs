/*
 * Wraps a session report location as a source context whose equality and hash code follow that
 * location alone, so contexts built from equal locations compare equal, and two contexts with null
 * locations also compare equal and hash to 0.
 */
using System;

namespace C1.Win.BeldaTor
{
  internal class C1SSRSContext: BeldaTorSourceContext
  {
    public readonly SSRSSessionReportLocation Location;

    //------------------------------------------------------------------------
    public C1SSRSContext(SSRSSessionReportLocation location)
    {
      Location = location;
    }

    //------------------------------------------------------------------------
    public override int GetHashCode()
    {
      if(Location != null)
        return Location.GetHashCode();
      return 0;
    }

    //------------------------------------------------------------------------
    public override bool Equals(object obj)
    {
      C1SSRSContext o = obj as C1SSRSContext;
      if(o == null)
        return false;
      return object.Equals(Location, o.Location);
    }
  }
}
