/*
 * Result list that joins data-reader, list and binding-view interfaces with a 64-bit size, record
 * access by long index, and a settable view limit.
 */
namespace C1.DataEngine
{
    using System.Collections;
    using System.ComponentModel;
    using System.Data;

    public interface IDataList: IDataReader, IList, ITypedList, IBindingList, IBindingListView
    {
        long Size { get; }
        IDataRecord GetItem(long index);
        int ViewLimit { get; set; }
    }
}
