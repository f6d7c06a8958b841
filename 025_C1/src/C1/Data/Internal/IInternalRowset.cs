/*
 * Exposes a rowset's backing DataTable and the rowset that owns that storage.
 */
using System.Data;

namespace C1.Data.InternalImpl
{
    public interface IInternalRowset
    {
        DataTable Storage {get;}

        IInternalRowset StorageRowset {get;}
    }
}
