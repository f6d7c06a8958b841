/*
 * Caches one DirectWrite font face per font, keyed by the font's InnerID, so each font is subset
 * and loaded into the factory only once. On its first miss, GetFontFace creates the font writer
 * and the custom loader. It then writes a subset of the font to bytes and hands them to the
 * loader, which returns the face that is stored here. Lifetime is shared through AddRef and
 * Release: the last Release disposes the faces, the loader and, when this cache created it, the
 * factory.
 */
using C1.Util.DX.DirectWrite;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Text;
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.Imaging.Windows
{
    internal class FontCache : IDisposable
    {
        private RefCounter _refCounter;
        private Factory1 _dwFactory;
        /// <summary>
        /// True only when the parameterless constructor created the factory; a factory passed in
        /// belongs to the caller and is not disposed here.
        /// </summary>
        private bool _ownFactory;

        private Dictionary<int, FontFace> _fontDict;
        private FontLoader _fontLoader;
        private FontWriter _fontWriter;

        public FontCache()
        {
            _dwFactory = Factory1.Create(FactoryType.Isolated);
            _ownFactory = true;
            Init();
        }

        public FontCache(Factory1 dwFactory)
        {
            _dwFactory = dwFactory ?? throw new ArgumentNullException(nameof(dwFactory));
            Init();
        }

        void Init()
        {
            _fontDict = new Dictionary<int, FontFace>();
            _refCounter = new RefCounter();
        }

        internal void AddRef()
        {
            _refCounter.AddRef();
        }

        internal void Release()
        {
            if (_refCounter.Release())
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null check makes a second Dispose a no-op, because the factory is set to null at
            // the end; the finalizer path releases nothing.
            if (disposing && _dwFactory != null)
            {
                C1.Util.DX.DXUtil.Dispose(ref _fontLoader);
                foreach (var item in _fontDict)
                {
                    item.Value.Dispose();
                }
                _fontDict.Clear();

                if (_ownFactory)
                {
                    _dwFactory.Dispose();
                }
                _dwFactory = null;
            }
        }

        ~FontCache()
        {
            Dispose(false);
        }

        public Factory1 DWFactory
        {
            get
            {
                return _dwFactory;
            }
        }

        public FontFace GetFontFace(GrapeCity.Documents.Text.Font font)
        {
            // A hit returns the cached face, and a miss loads and stores one, so later calls with
            // the same InnerID get the same instance.
            if (!_fontDict.TryGetValue(font.InnerID, out FontFace fontFace))
            {
                if (_fontLoader == null)
                {
                    _fontLoader = new FontLoader(_dwFactory);
                    _fontWriter = new FontWriter();
                }
                byte[] fontBytes = _fontWriter.GlyphsToArray(
                    font,
                    null,
                    FontSubsetFlags.MinimalSubset | FontSubsetFlags.CmapName |
                    FontSubsetFlags.BitmapGlyphs | FontSubsetFlags.DeviceMetrics | FontSubsetFlags.Svg
                    );
                fontFace = _fontLoader.LoadFontFace(fontBytes);
                _fontDict.Add(font.InnerID, fontFace);
            }
            return fontFace;
        }

        /// <summary>
        /// Disposes the faces but keeps the loader and its streams, which stay until Dispose.
        /// </summary>
        public void Clear()
        {
            foreach (var item in _fontDict)
            {
                item.Value.Dispose();
            }
            _fontDict.Clear();
        }
    }

}
