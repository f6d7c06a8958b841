/*
 * A render object whose content is drawn through a GDI+ Graphics that records into a metafile. The
 * Graphics property creates that Graphics lazily over a new metafile built on a device context.
 * DestroyGraphics disposes it, which completes the recording, and it runs before the metafile is
 * serialized, exposed as Content or cloned. A later Graphics access starts a new metafile and
 * draws the earlier one into it, so drawing can resume after any of these steps. EmfType selects
 * the metafile format and is taken from the document when there is one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderGraphics : RenderObject
    {
        #region Constructors

        internal const EmfType c_DefEmfType = EmfType.EmfPlusOnly;

        /// <summary>
        /// These flags are shifted from c_flgRenderObjectLast so they share one flags word with the
        /// base class's flags through GetFlag and SetFlag. c_flgMaxRenderGraphics is the bit after
        /// these two.
        /// </summary>
        internal const int c_flgUseClassicDrawMethod = c_flgRenderObjectLast << 0;           // Whether use classic draw method when rendering
        internal const int c_flgGraphicsSizeEqualToObjectSize = c_flgRenderObjectLast << 1;
        internal const int c_flgMaxRenderGraphics = c_flgRenderObjectLast << 2;

        public RenderGraphics()
            : this(null)
        {
        }

        [XmlAttribute("EmfType")]
        [DefaultValue(EmfType.EmfPlusOnly)]
        private EmfType _emfType = EmfType.EmfPlusOnly;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderGraphics(C1PrintDocument document)
            : base(document)
        {
            // With a document, the format follows the document's EmfType; without one, the field
            // initializer's EmfPlusOnly stays.
            if (document != null)
                _emfType = document.EmfType;
        }

        #endregion

        #region Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

        private const int c_pidEmfType = 1001;
        private const int c_pidMetafile = 1002;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteEnumProp(c_pidEmfType, (long) _emfType, 4L);
            // Disposing the Graphics ends recording, so the metafile written next holds everything
            // drawn so far. The next Graphics access builds a fresh metafile that replays this
            // one.
            DestroyGraphics();
            // Nothing is written when there is no metafile, so an object that was never drawn
            // stores only its base properties and format.
            writer.WriteImagePropIfNotNull(c_pidMetafile, _metafile);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidEmfType: _emfType = (EmfType) reader.ReadEnum(); break;
                case c_pidMetafile: _metafile = (Metafile) reader.ReadImage(); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        protected bool ShouldSerializeContent()
        {
            return _graphics != null || _metafile != null;
        }

        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        [C1C1dOnlySerializable]
        [XmlElement("Content")]
        private C1DImageData Content
        {
            get
            {
                // This is the same finishing step as in NS_Serialize, so the wrapped metafile
                // holds all drawing done so far.
                DestroyGraphics();
                return new C1DImageData(_metafile);
            }
            set
            {
                // An image that is not a metafile yields null through the as cast, which leaves
                // the object with no content.
                _metafile = value.Image as Metafile;
            }
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        protected bool ShouldSerializeOpenXmlContent()
        {
            return _graphics != null || _metafile != null;
        }

        #endregion

        #region Object model

        /// <summary>
        /// When GraphicsSizeEqualToObjectSize is set and both the actual width and height are
        /// absolute lengths, the metafile frame is that size converted to pixels at dcDpi.
        /// Otherwise the frame comes from the device context alone. The new metafile replaces
        /// _metafile and is also returned.
        /// </summary>
        private Metafile CreateMetafile(IntPtr dc, float dcDpi)
        {
            Unit width = ActualWidth;
            LengthAbs width2 = width.AsUnit as LengthAbs;
            LengthAbs height = ActualHeight.AsUnit as LengthAbs;
            if (this.GraphicsSizeEqualToObjectSize && width2 != null && height != null)
            {
                var dstRect = new RectangleF();
                dstRect.X = 0f;
                dstRect.Y = 0f;
                dstRect.Width = (float) Utils.ConvertUnits(width2.Value, width2.Units, UnitTypeEnum.Pixel, 0f, dcDpi);
                dstRect.Height = (float) Utils.ConvertUnits(height.Value, height.Units, UnitTypeEnum.Pixel, 0f, dcDpi);
                _metafile = new Metafile(dc, dstRect, MetafileFrameUnit.Pixel, _emfType);
            }
            else
            {
                _metafile = new Metafile(dc, _emfType);
            }
            return _metafile;
        }

        private Metafile _metafile;
        private Graphics _graphics;

        private Graphics CreateGraphics()
        {
            // The current metafile is kept so its recording can be copied into the new one below.
            Metafile temp = _metafile;
            // The device context comes from the document's creation graphics when there is a
            // document, and otherwise from a cloned measurement graphics at the measurement dpi.
            // Each HDC is released in finally, so the source Graphics is usable again even if
            // metafile creation throws.
            if (this.ReferenceGraphics == null)
            {
                if (this.Document == null)
                {
                    using (var g = C1PrintDocument.CloneMeasurementGraphics())
                    {
                        IntPtr dc = g.Graphics.GetHdc();
                        try
                        {
                            CreateMetafile(dc, C1PrintDocument.MeasurementDpi);
                        }
                        finally
                        {
                            g.Graphics.ReleaseHdc(dc);
                        }
                    }
                }
                else
                {
                    IntPtr dc = Document.CreationGraphics.GetHdc();
                    try
                    {
                        CreateMetafile(dc, Document.CreationDpi);
                    }
                    finally
                    {
                        Document.CreationGraphics.ReleaseHdc(dc);
                    }
                }
            }
            else
            {
                float dpiX = this.ReferenceGraphics.DpiX;
                IntPtr dc = this.ReferenceGraphics.GetHdc();
                try
                {
                    CreateMetafile(dc, dpiX);
                }
                finally
                {
                    this.ReferenceGraphics.ReleaseHdc(dc);
                }
            }
            // Text drawn into the new recording is antialiased.
            _graphics = Graphics.FromImage(_metafile);
            _graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // Replaying the old recording at the origin carries earlier drawing forward. The old
            // metafile is then disposed, because only the new one is kept.
            if (temp != null)
            {
                _graphics.DrawImageUnscaled(temp, 0, 0);
                temp.Dispose();
            }
            return _graphics;
        }

        /// <summary>
        /// Disposing finishes the metafile's recording; _metafile itself is kept.
        /// </summary>
        private void DestroyGraphics()
        {
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
        }

        public bool UseClassicDrawMethod
        {
            get
            {
                return GetFlag(c_flgUseClassicDrawMethod);
            }
            set
            {
                SetFlag(c_flgUseClassicDrawMethod, value);
            }
        }

        public bool GraphicsSizeEqualToObjectSize
        {
            get
            {
                return GetFlag(c_flgGraphicsSizeEqualToObjectSize);
            }
            set
            {
                SetFlag(c_flgGraphicsSizeEqualToObjectSize, value);
            }
        }

        public EmfType EmfType
        {
            get
            {
                return _emfType;
            }
            // Changing the format while drawing is live rebuilds the Graphics, and the rebuild
            // copies what was drawn into a metafile of the new format. Without a live Graphics
            // only the field changes, and the next Graphics access uses it.
            set
            {
                _emfType = value;
                if (_graphics != null)
                {
                    DestroyGraphics();
                    CreateGraphics();
                }
            }
        }

        /// <summary>
        /// Reading this property is what starts a recording. Any read after DestroyGraphics or
        /// Clear starts a new metafile.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                if (_graphics == null)
                    _graphics = CreateGraphics();
                return _graphics;
            }
        }

        public Graphics ReferenceGraphics
        {
            get
            {
                if (this.Document != null)
                    return this.Document.CreationGraphics;
                else
                    return null;
            }
        }

        /// <summary>
        /// Drops both the Graphics and the recording, so the next Graphics access starts blank with
        /// nothing to replay.
        /// </summary>
        public void Clear()
        {
            DestroyGraphics();
            if (_metafile != null)
            {
                _metafile.Dispose();
                _metafile = null;
            }
        }

        #endregion

        #region Overridden methods

        protected override RenderObject CreateSame()
        {
            return new RenderGraphics(this.Document);
        }

        /// <summary>
        /// After base copying, the format is copied. An empty source clears this object. Otherwise
        /// this object's own drawing is discarded, and the source's recording is finished and
        /// cloned, so the two objects never share one metafile.
        /// </summary>
        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            RenderGraphics source2 = source as RenderGraphics;
            if (source2 != null)
            {
                _emfType = source2._emfType;
                if (source2._graphics == null && source2._metafile == null)
                {
                    Clear();
                }
                else
                {
                    DestroyGraphics();
                    if (_metafile != null)
                        _metafile.Dispose();
                    source2.DestroyGraphics();
                    _metafile = (Metafile) source2._metafile.Clone();
                }
            }
        }

        #endregion
    }
}
