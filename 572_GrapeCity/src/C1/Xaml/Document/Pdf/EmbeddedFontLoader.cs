/*
 * Lets DirectWrite load fonts from byte arrays held in memory instead of from files. AddFontData
 * copies each font into a FontFileStream and gives it an int index as a 4-byte key. It then builds
 * a single-font collection from that key, and on the first call it registers the loader with the
 * factory as both collection loader and file loader. DirectWrite then calls
 * CreateEnumeratorFromKey, whose enumerator turns the key into a FontFile reference, and
 * CreateStreamFromKey, which reads the index back to pick the stream. The loader keeps every
 * stream, key, enumerator and collection it creates and releases them together in Dispose.
 */
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using System;
using System.Collections.Generic;
using DW = C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document.Pdf
{
    partial class PdfRenderer
    {
        public class EmbeddedFontLoader : CallbackBase, FontCollectionLoader, FontFileLoader
        {
            /// <summary>
            /// Serves one font's bytes to DirectWrite from a DataStream that the constructor fills
            /// once with a copy of the array.
            /// </summary>
            private class FontFileStream : CallbackBase, DW.FontFileStream
            {
                private DataStream _stream;
                public FontFileStream(byte[] data)
                {
                    _stream = new DataStream(data.Length, true, true);
                    _stream.Write(data, 0, data.Length);
                }

                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                        _stream.Dispose();
                    base.Dispose(disposing);
                }

                void DW.FontFileStream.ReadFileFragment(out IntPtr fragmentStart, long fileOffset, long fragmentSize, out IntPtr fragmentContext)
                {
                    // The lock keeps setting Position and then reading PositionPointer together as
                    // one step on shared stream state. Fragments are pointers straight into the
                    // buffer, so no context is handed out and ReleaseFileFragment has nothing to
                    // free.
                    lock (this)
                    {
                        fragmentContext = IntPtr.Zero;
                        _stream.Position = fileOffset;
                        fragmentStart = _stream.PositionPointer;
                    }
                }

                void DW.FontFileStream.ReleaseFileFragment(IntPtr fragmentContext)
                {
                }

                long DW.FontFileStream.GetFileSize()
                {
                    return _stream.Length;
                }

                long DW.FontFileStream.GetLastWriteTime()
                {
                    return 0;
                }
            }

            /// <summary>
            /// Yields the font files of one collection by reading its key 4 bytes at a time; each
            /// 4-byte slice becomes the reference key of a FontFile bound to the given loader.
            /// </summary>
            private class FontFileEnumerator : CallbackBase, DW.FontFileEnumerator
            {
                private Factory _factory;
                private FontFileLoader _loader;
                private DataStream _keyStream;
                private FontFile _currentFontFile;

                public FontFileEnumerator(Factory factory, FontFileLoader loader, DataPointer key)
                {
                    _factory = factory;
                    _loader = loader;
                    _keyStream = new DataStream(key.Pointer, key.Size, true, false);
                }

                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        DXUtil.Dispose(ref _currentFontFile);
                        _keyStream.Dispose();
                    }
                    base.Dispose(disposing);
                }

                bool DW.FontFileEnumerator.MoveNext()
                {
                    // Keys from AddFontData hold exactly 4 bytes, so a collection yields one file.
                    // For key 2, the first call creates the FontFile and moves to position 4; the
                    // second call finds no bytes left and returns false. Any previous FontFile is
                    // disposed before it is replaced.
                    bool has_current = (_keyStream.RemainingLength != 0);
                    if (has_current)
                    {
                        if (_currentFontFile != null)
                            _currentFontFile.Dispose();
                        _currentFontFile = FontFile.Create(_factory, _keyStream.PositionPointer, 4, _loader);
                        _keyStream.Position += 4;
                    }
                    return has_current;
                }

                FontFile DW.FontFileEnumerator.CurrentFontFile
                {
                    get 
                    {
                        // Valid only after MoveNext has returned true; the caller gets its own
                        // reference, while the enumerator keeps the one it releases in Dispose.
                        _currentFontFile.AddReference();
                        return _currentFontFile;
                    }
                }
            }

            private Factory _factory;
            private List<FontFileStream> _fontStreams = new List<FontFileStream>();
            private List<FontFileEnumerator> _enumerators = new List<FontFileEnumerator>();
            private List<DataStream> _keyStreams = new List<DataStream>();
            List<FontCollection> _fontCollections = new List<FontCollection>();

            public EmbeddedFontLoader(Factory factory)
            {
                _factory = factory;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Nothing is registered or created before the first AddFontData call, so an
                    // unused loader skips this cleanup; unregistering is skipped once the
                    // factory's native object is gone.
                    if (_keyStreams.Count > 0)
                    {
                        if (_factory.NativePointer != IntPtr.Zero)
                        {
                            _factory.UnregisterFontCollectionLoader(this);
                            _factory.UnregisterFontFileLoader(this);
                        }
                        foreach (var e in _enumerators)
                            e.Dispose();
                        _enumerators.Clear();
                        foreach (var e in _fontCollections)
                            e.Dispose();
                        _fontCollections.Clear();
                        foreach (var s in _keyStreams)
                            s.Dispose();
                        _keyStreams.Clear();
                        foreach (var e in _fontStreams)
                            e.Dispose();
                        _fontStreams.Clear();
                    }
                }
                base.Dispose(disposing);
            }

            public FontFamily AddFontData(byte[] data)
            {
                // The position in _fontStreams doubles as the key, so font n is found again when
                // CreateStreamFromKey reads n back from the key.
                var id = _fontStreams.Count;
                _fontStreams.Add(new FontFileStream(data));
                var key = new DataStream(4, true, true);
                key.Write(id);
                key.Position = 0;
                // Registration happens once, on the first font, before FontCollection.Create,
                // which needs this loader known to the factory.
                if (id == 0)
                {
                    _factory.RegisterFontFileLoader(this);
                    _factory.RegisterFontCollectionLoader(this);
                }
                var fc = FontCollection.Create(_factory, this, key);

                // Key and collection are kept until Dispose. The result is the collection's first
                // family, or null when it can't be read.
                _keyStreams.Add(key);
                _fontCollections.Add(fc);
                FontFamily ff;
                if (fc.GetFontFamily(0, out ff) != HResult.Ok)
                    return null;
                return ff;
            }

            DW.FontFileEnumerator FontCollectionLoader.CreateEnumeratorFromKey(Factory factory, DataPointer collectionKey)
            {
                var fe = new FontFileEnumerator(factory, this, collectionKey);
                _enumerators.Add(fe);
                return fe;
            }

            DW.FontFileStream FontFileLoader.CreateStreamFromKey(DataPointer fontFileReferenceKey)
            {
                // Reads the int index written by AddFontData; an index outside the list throws.
                return _fontStreams[DXUtil.Read<int>(fontFileReferenceKey.Pointer)];
            }
        }
    }
}
