using System.Collections.Generic;

namespace C1.FenleVel
{
  /// <summary>
  /// Represents strongly typed list of RenderObjects.
  /// </summary>
  public class RenderObjectList : List<RenderObject>
  {
  }
}
