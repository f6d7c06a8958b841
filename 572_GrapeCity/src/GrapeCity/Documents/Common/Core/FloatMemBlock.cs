// Written from its callers (Common/FloatMemBlock.cs: Dispose, the finalizer and EnsureHasLength, which allocates
// anew after it): the block's release, which the first commit's other half of the class held.
using System.Runtime.InteropServices;

namespace GrapeCity.Documents.Common
{
    public partial class FloatMemBlock
    {
        /// <summary>
        /// Frees the block's memory; the block is then empty until EnsureHasLength allocates again.
        /// </summary>
        unsafe void Discard()
        {
            if (_dataPtr != null)
            {
                Marshal.FreeHGlobal((System.IntPtr)_dataPtr);
                _dataPtr = null;
            }
            _length = 0;
        }
    }
}
