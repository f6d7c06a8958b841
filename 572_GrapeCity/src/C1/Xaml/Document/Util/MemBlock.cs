using System;
using System.Linq;
using System.Runtime.InteropServices;
using C1.Util.DX;
using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Owns one unmanaged block sized Length items of ItemSize bytes each; callers must Dispose it,
    /// because no finalizer frees the memory.
    /// </summary>
    internal class MemBlock : IDisposable
    {
        /// <summary>
        /// Item size.
        /// </summary>
        public int ItemSize;

        /// <summary>
        /// Gets or sets pointer to memory.
        /// </summary>
        public IntPtr Ptr;
        
        /// <summary>
        /// Gets or sets length of memory.
        /// </summary>
        public int Length;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemBlock"/> class.
        /// </summary>
        /// <param name="length">Memory length</param>
        /// <param name="itemSize">item size</param>
        public MemBlock(int length, int itemSize)
        {
            ItemSize = itemSize;
            // The byte count is length times itemSize in int arithmetic, so large values can
            // overflow before the allocation happens.
            Ptr = Marshal.AllocHGlobal(length * itemSize);
            Length = length;
        }

        /// <summary>
        /// dispose.
        /// </summary>
        public void Dispose()
        {
            if (Ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(Ptr);
                Ptr = IntPtr.Zero;
            }
        }
               
        /// <summary>
        /// The block only grows: a smaller request leaves both Length and the memory unchanged, so
        /// Length is a capacity rather than a count of valid items.
        /// </summary>
        public void CheckLength(int length)
        {
            if (Length >= length)
            {
                return;
            }

            Length = length;
            // ReAllocHGlobal may move the block, so any IntPtr taken earlier through the implicit
            // conversion or + must not be used after this call.
            Ptr = Marshal.ReAllocHGlobal(Ptr, new IntPtr(Length * ItemSize));
        }

        public T[] ToArray<T>()
            where T : struct
        {
            var result = new T[Length];
            // Copies all Length items, including items never written since the block was allocated
            // or grown.
            DXUtil.Read(Ptr, result, 0, Length);
            return result;
        }

        /// <summary>
        /// Gets pointer to memory from <see cref="MemBlock"/>.
        /// </summary>
        /// <param name="v">Source <see cref="MemBlock"/>.</param>
        public static implicit operator IntPtr(MemBlock v)
        {
            return v.Ptr;
        }

        /// <summary>
        /// Gets pointer to sub memory from the specified <see cref="MemBlock"/>.
        /// </summary>
        /// <param name="v1">Source <see cref="MemBlock"/>.</param>
        /// <param name="v2">Start of sub memory.</param>
        public static IntPtr operator +(MemBlock v1, int v2)
        {
            // The offset is counted in items, not bytes; with ItemSize 4, block + 3 points 12
            // bytes past Ptr.
            return IntPtr.Add(v1.Ptr, v2 * v1.ItemSize);
        }
    }
}
