/*
 * Acts as both the collection loader and the file loader for in-memory fonts. LoadFontFace stores
 * the bytes as a stream at the next list index, writes that index as a 4-byte key and asks the
 * factory for a collection. The factory then calls CreateEnumeratorFromKey, the enumerator turns
 * the key into a font file, and CreateStreamFromKey reads the index back to pick the stream. Every
 * object created along the way is held in lists until Dispose.
 */
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.Imaging.Windows
{
    internal class FontLoader : CallbackBase, FontCollectionLoader, FontFileLoader
    {
        Factory _factory;
        List<FontFileStream> _fontStreams = new List<FontFileStream>();
        List<FontFileEnumerator> _enumerators = new List<FontFileEnumerator>();
        List<DataStream> _keyStreams = new List<DataStream>();
        List<FontCollection> _fontCollections = new List<FontCollection>();

        public FontLoader(Factory factory)
        {
            _factory = factory;
        }

        public FontFace LoadFontFace(byte[] fontData)
        {
            // The count before adding is the new stream's index; for example, the third font
            // loaded gets index 2 and key bytes holding 2.
            int index = _fontStreams.Count;
            _fontStreams.Add(new FontFileStream(fontData));

            DataStream keyStream = new DataStream(4, true, true);
            keyStream.Write(index);
            keyStream.Position = 0;

            // Registration happens once, on the first load, and must come before
            // FontCollection.Create, which calls back into this loader.
            if (index == 0)
            {
                _factory.RegisterFontFileLoader(this);
                _factory.RegisterFontCollectionLoader(this);
            }

            var fontCollection = FontCollection.Create(_factory, this, keyStream);

            _keyStreams.Add(keyStream);
            _fontCollections.Add(fontCollection);

            // Only the first font of the first family is used, so each byte array is treated as a
            // single font.
            FontFace fontFace = null;
            using (var fontFamily = fontCollection.GetFontFamily(0))
            {
                using (var font = fontFamily.GetFont(0))
                {
                    fontFace = font.CreateFontFace();
                }
            }
            return fontFace;
        }

        protected override void Dispose(bool disposing)
        {
            // With no key streams, nothing was loaded or registered, so there is nothing to undo.
            if (disposing && _keyStreams.Count > 0)
            {
                // Unregistering is skipped when the factory's native object is already gone.
                if (_factory.NativePointer != IntPtr.Zero)
                {
                    _factory.UnregisterFontCollectionLoader(this);
                    _factory.UnregisterFontFileLoader(this);
                }

                foreach (var item in _enumerators)
                {
                    item.Dispose();
                }
                _enumerators.Clear();

                foreach (var item in _fontCollections)
                {
                    item.Dispose();
                }
                _fontCollections.Clear();

                foreach (var item in _keyStreams)
                {
                    item.Dispose();
                }
                _keyStreams.Clear();

                foreach (var item in _fontStreams)
                {
                    item.Dispose();
                }
                _fontStreams.Clear();
            }

            base.Dispose(disposing);
        }

        C1.Util.DX.DirectWrite.FontFileEnumerator FontCollectionLoader.CreateEnumeratorFromKey(Factory factory, DataPointer collectionKey)
        {
            FontFileEnumerator fontFileEnumerator = new FontFileEnumerator(factory, this, collectionKey);
            _enumerators.Add(fontFileEnumerator);
            return fontFileEnumerator;
        }

        C1.Util.DX.DirectWrite.FontFileStream FontFileLoader.CreateStreamFromKey(DataPointer fontFileReferenceKey)
        {
            return _fontStreams[DXUtil.Read<int>(fontFileReferenceKey.Pointer)];
        }
    }

}
