/*
 * Holds floats in unmanaged memory from Marshal.AllocHGlobal, four bytes each, read and written
 * through an indexer with no bounds check and exposed by address through Ptr. Dispose and the
 * finalizer both call Discard, and Dispose then suppresses finalization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace GrapeCity.Documents.Common
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class FloatMemBlock : IDisposable
    {
        unsafe float* _dataPtr;
        int _length;

        public unsafe FloatMemBlock(int length)
        {
            _dataPtr = (float*)(void*)Marshal.AllocHGlobal(length * 4);
            _length = length;
        }

        public unsafe float this[int index]
        {
            get { return _dataPtr[index]; }
            set { _dataPtr[index] = value; }
        }

        public unsafe IntPtr Ptr { get { return new IntPtr(_dataPtr); } }

        public void Dispose()
        {
            Discard();
            GC.SuppressFinalize(this);
        }

        ~FloatMemBlock()
        {
            Discard();
        }

        /// <summary>
        /// Grows to at least double the current length, e.g. 100 asked for 150 becomes 200; old
        /// contents are not copied and Ptr may change.
        /// </summary>
        public unsafe void EnsureHasLength(int length)
        {
            if (_length < length)
            {
                Discard();
                length = Math.Max(length, _length * 2);
                _dataPtr = (float*)(void*)Marshal.AllocHGlobal(length * 4);
                _length = length;
            }
        }
    }
}
