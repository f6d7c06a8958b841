/*
 * Base for conflicts: subclasses return the affected quadrilaterals; Type defaults to the runtime
 * class name, and Desc defaults to Type.
 */
using GrapeCity.Documents.Common;
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Recognition.Core.Conflicts
{
  internal abstract class ConflictBase
  {
    public abstract IList<Quadrilateral> GetArea();

    public virtual string Type => GetType().Name;
    public virtual string Desc => Type;
  }
}
