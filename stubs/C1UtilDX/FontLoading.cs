// Stand-in for the parts of C1.Util.DX that hand in-memory fonts to DirectWrite (which no part holds, and which runs
// on Windows alone): the callback base, the unmanaged data stream and pointer, and DirectWrite's custom font loader
// interfaces with the font collection, family, font and file they create. Only the members that the document
// library's font cache and loader (572's Imaging/Windows) and its memory block (Util/MemBlock.cs) call. The data stream and pointer hold real unmanaged
// memory; what DirectWrite itself creates (collections, files, faces) throws PlatformNotSupportedException.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace C1.Util.DX
{
    /// <summary>The base of an object that DirectWrite calls back: disposed once, through Dispose(bool).</summary>
    public abstract class CallbackBase : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed) return;
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>A pointer to unmanaged memory and its size.</summary>
    public struct DataPointer
    {
        public DataPointer(IntPtr pointer, int size)
        {
            Pointer = pointer;
            Size = size;
        }

        public IntPtr Pointer;
        public int Size;
    }

    /// <summary>A stream over a block of unmanaged memory, allocated by the stream or given by its caller.</summary>
    public class DataStream : Stream
    {
        IntPtr _buffer;
        readonly long _size;
        readonly bool _canRead, _canWrite, _owned;
        long _position;

        public DataStream(int sizeInBytes, bool canRead, bool canWrite)
        {
            _buffer = Marshal.AllocHGlobal(sizeInBytes);
            _size = sizeInBytes;
            _canRead = canRead;
            _canWrite = canWrite;
            _owned = true;
        }

        public DataStream(IntPtr userBuffer, long sizeInBytes, bool canRead, bool canWrite)
        {
            _buffer = userBuffer;
            _size = sizeInBytes;
            _canRead = canRead;
            _canWrite = canWrite;
        }

        public override bool CanRead => _canRead;
        public override bool CanWrite => _canWrite;
        public override bool CanSeek => true;
        public override long Length => _size;
        public long RemainingLength => _size - _position;
        public IntPtr PositionPointer => _buffer + (int)_position;

        public override long Position
        {
            get => _position;
            set
            {
                if (value < 0 || value > _size) throw new ArgumentOutOfRangeException(nameof(value));
                _position = value;
            }
        }

        public void Write<T>(T value) where T : struct
        {
            int size = Marshal.SizeOf<T>();
            CheckWrite(size);
            Marshal.StructureToPtr(value, PositionPointer, false);
            _position += size;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            CheckWrite(count);
            Marshal.Copy(buffer, offset, PositionPointer, count);
            _position += count;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!_canRead) throw new NotSupportedException();
            count = (int)Math.Min(count, RemainingLength);
            Marshal.Copy(PositionPointer, buffer, offset, count);
            _position += count;
            return count;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            Position = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? _position + offset : _size + offset;
            return _position;
        }

        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Flush() { }

        void CheckWrite(int count)
        {
            if (!_canWrite) throw new NotSupportedException();
            if (count > RemainingLength) throw new EndOfStreamException();
        }

        protected override void Dispose(bool disposing)
        {
            if (_owned && _buffer != IntPtr.Zero)
                Marshal.FreeHGlobal(_buffer);
            _buffer = IntPtr.Zero;
            base.Dispose(disposing);
        }
    }

    public static class DXUtil
    {
        /// <summary>Disposes an object and clears the reference to it.</summary>
        public static void Dispose<T>(ref T value) where T : class, IDisposable
        {
            value?.Dispose();
            value = null;
        }

        /// <summary>Frees the native shadows (COM callables) of disposed callback objects; this stand-in makes no shadows, so
        /// there is none to free.</summary>
        public static void FreeDisposedShadowPointers() { }

        /// <summary>Reads a value from unmanaged memory.</summary>
        public static T Read<T>(IntPtr source) where T : struct => Marshal.PtrToStructure<T>(source);

        /// <summary>Reads count values from unmanaged memory into an array, from its index offset on.</summary>
        public static void Read<T>(IntPtr source, T[] data, int offset, int count) where T : struct
        {
            int size = Marshal.SizeOf<T>();
            for (int i = 0; i < count; i++)
                data[offset + i] = Marshal.PtrToStructure<T>(source + i * size);
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    /// <summary>A font file's data, read by DirectWrite in fragments.</summary>
    public interface FontFileStream : IDisposable
    {
        void ReadFileFragment(out IntPtr fragmentStart, long fileOffset, long fragmentSize, out IntPtr fragmentContext);
        void ReleaseFileFragment(IntPtr fragmentContext);
        long GetFileSize();
        long GetLastWriteTime();
    }

    /// <summary>Lists the font files of a custom collection.</summary>
    public interface FontFileEnumerator : IDisposable
    {
        bool MoveNext();
        FontFile CurrentFontFile { get; }
    }

    /// <summary>Makes a font file's stream from its key.</summary>
    public interface FontFileLoader : IDisposable
    {
        FontFileStream CreateStreamFromKey(DataPointer fontFileReferenceKey);
    }

    /// <summary>Makes the enumerator of a custom collection's files from its key.</summary>
    public interface FontCollectionLoader : IDisposable
    {
        FontFileEnumerator CreateEnumeratorFromKey(Factory factory, DataPointer collectionKey);
    }

    /// <summary>A font file that DirectWrite reads through a loader (a COM object on Windows).</summary>
    public class FontFile : IDisposable
    {
        public static FontFile Create(Factory factory, IntPtr referenceKey, int referenceKeySize, FontFileLoader loader)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }

        public void AddReference() { }
        public void Dispose() { }
    }

    /// <summary>A collection of fonts (a COM object on Windows).</summary>
    public partial class FontCollection : IDisposable
    {
        public static FontCollection Create(Factory factory, FontCollectionLoader collectionLoader, DataStream collectionKey)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }

        public FontFamily GetFontFamily(int index) => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        public void Dispose() { }
    }

    /// <summary>A font family of a collection (a COM object on Windows).</summary>
    public class FontFamily : IDisposable
    {
        public Font GetFont(int index) => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        public void Dispose() { }
    }

    /// <summary>A font of a family (a COM object on Windows).</summary>
    public partial class Font : IDisposable
    {
        public FontFace CreateFontFace() => throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        public void Dispose() { }
    }

#if !NETFRAMEWORK
    // (net48 leaves it out: its callers are the UWP font cache's, and there 443's C1DXGraphics, naming both Direct2D and
    // DirectWrite, takes Factory1 as Direct2D's)
    /// <summary>The DirectWrite factory of version 1, as the font cache creates it.</summary>
    public class Factory1 : Factory
    {
        public static new Factory1 Create(FactoryType factoryType)
        {
            throw new PlatformNotSupportedException("DirectWrite is a part of Windows.");
        }
    }
#endif
}
