/*
 * Abstract base for single-source tables such as DbTable; it adds no members and only forwards
 * constructors.
 */
using C1.Data;

namespace C1.Data.SchemaObjects
{
  public abstract class SimpleTable : Table {
    protected SimpleTable( Schema schema, C1DataRow userObjPrototype ) : base( schema, userObjPrototype ) {
    }

    protected SimpleTable( Schema schema ) : base( schema ) {
    }

    protected SimpleTable() {
    }
  }
}
