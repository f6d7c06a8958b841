/*
 * Exposes a rowset's backing DataTable and a further rowset, StorageRowset, of the same interface.
 */
using System.Data;

namespace C1.Data.InternalImpl
{
	#region ** IInternalRowset
    public interface IInternalRowset
    {
        DataTable Storage { get; }
        IInternalRowset StorageRowset { get; }
    }
    #endregion


}
