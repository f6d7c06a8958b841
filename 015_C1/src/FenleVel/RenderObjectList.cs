using System.Collections.Generic;

namespace C1.FenleVel
{
    /// <summary>
    /// Collection of <see cref="RenderObject" /> items.
    /// </summary>
    public class RenderObjectList : List<RenderObject>
    {
    }
}
