/*
 * Walks a collection key made of 4-byte entries. Each entry becomes a DirectWrite font file whose
 * reference key is those 4 bytes and whose loader is the one given, so the loader can later map
 * the key back to a stream.
 */
using C1.Util.DX;
using C1.Util.DX.DirectWrite;

namespace GrapeCity.Documents.Imaging.Windows
{
    internal class FontFileEnumerator : CallbackBase, C1.Util.DX.DirectWrite.FontFileEnumerator
    {
        Factory _factory;
        FontFileLoader _loader;
        DataStream _keyStream;
        FontFile _currentFontFile;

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

        bool C1.Util.DX.DirectWrite.FontFileEnumerator.MoveNext()
        {
            // Each step consumes exactly 4 bytes; a 4-byte key yields one file, and the next
            // MoveNext returns false.
            var ret = _keyStream.RemainingLength != 0;
            if (ret)
            {
                _currentFontFile?.Dispose();
                _currentFontFile = FontFile.Create(_factory, _keyStream.PositionPointer, 4, _loader);
                _keyStream.Position += 4;
            }
            return ret;
        }

        FontFile C1.Util.DX.DirectWrite.FontFileEnumerator.CurrentFontFile
        {
            get
            {
                // The caller receives its own reference, so releasing it leaves the file held here
                // intact until the next move or Dispose.
                _currentFontFile.AddReference();
                return _currentFontFile;
            }
        }
    }

}
