using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;              // Metafile interface
using System.Drawing.Design;
using System.Drawing.Printing;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Holds object to draw an arbitrary content using 
	/// System.Drawing.Graphics only.
	/// </summary>
	[DoNotObfuscate]
	internal class RenderGraphics : RenderObject
	{
		// constants to store in the flags
		internal const EmfType c_DefEmfType = EmfType.EmfPlusOnly;

        /// <summary>
        /// Flag bits share one flags field with the base class, so values must not overlap bits
        /// used there.
        /// </summary>
        internal const int c_flgUseClassicDrawMethod = 0x0010;
        internal const int c_flgGraphicsSizeEqualToObjectSize = 0x0020;
        internal const int c_flgMaxRenderGraphics = 0x0040;

		// fields
        /// <summary>
        /// Store a Content in Metafile format
        /// </summary>
        private Metafile _cont;
        /// <summary>
        /// The graphics to draw the content.
        /// </summary>
        private Graphics _gr;

		// serializable properties
        /// <summary>
        /// List of serializable properties ids.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;
		/// <summary>
		/// Property ids start at 1001 so they do not collide with ids written by the base class.
		/// </summary>
		private const int c_pidEmfType = c_pidFirst;
		private const int c_pidContent = c_pidFirst + 1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RenderGraphics() : this((C1PrintDocument)null)
        {
        }
        /// <summary>
        /// Type of Metafile for Content.
        /// </summary>
        /// <remarks>It's assigned from document or 
        /// assigned directly while deserialization.
        /// </remarks>
        [XmlAttribute("EmfType")]
        [DefaultValue(EmfType.EmfPlusOnly)]
        private EmfType _emfType = EmfType.EmfPlusOnly;
        /// <summary>
		/// Initializes a new instance of the RenderGraphics.
        /// </summary>
        /// <param name="document">Pointer to a C1PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderGraphics(C1PrintDocument document) : base(document)
		{
            if (document != null)
                _emfType = document.EmfType;
		}

        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Written only when it differs from the default EmfPlusOnly.
            writer.WriteEnumProp(c_pidEmfType, (long)_emfType, (long)c_DefEmfType);
            // The metafile must be finished before it is written, or the recorded drawing would be
            // missing.
            Render();
            writer.WriteImagePropIfNotNull(c_pidContent, _cont);
        }

        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidEmfType:
                    _emfType = (EmfType)reader.ReadEnum();
                    break;
                case c_pidContent:
                    // A stored image that is not a Metafile makes this cast throw.
                    _cont = (Metafile)reader.ReadImage();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        [DoNotObfuscate]
        protected bool ShouldSerializeContent()
        {
            // Content is serialized if drawing has started or a finished metafile exists.
            return _gr != null || _cont != null;
        }
        [XmlElement("Content")]
		[Serialization.C1C1dOnlySerializable]
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        private Serialization.C1DImageData Content
        {
            get
            {
                Render();
                return new Serialization.C1DImageData(_cont);
            }
            set
            {
                // A non-metafile image becomes null here, leaving the object empty.
                _cont = value.Image as Metafile;
            }
        }
        [DoNotObfuscate]
        protected bool ShouldSerializeOpenXmlContent()
        {
            return _gr != null || _cont != null;
        }
        /// <summary>
        /// Creates a Metafile accroding to the flags.
        /// </summary>
        /// <param name="hdc">Handle to a device context.</param>
		/// <param name="dpi">Dpi for the device context.</param>
        /// <returns>Metafile.</returns>
		/// <seealso cref="GraphicsSizeEqualToObjectSize"/>
        private Metafile CreateMetafile(IntPtr hdc, float dpi)
        {
            // Only absolute lengths can be turned into a pixel frame here; relative or computed
            // sizes give null and fall back to an unframed metafile.
            LengthAbs keyWidth = ActualWidth.AsUnit as LengthAbs;
            LengthAbs keyHeight = ActualHeight.AsUnit as LengthAbs;
            if (GraphicsSizeEqualToObjectSize && keyWidth != null && keyHeight != null)
            {
                RectangleF frameRect = new RectangleF();
                frameRect.X = 0;
                frameRect.Y = 0;
                frameRect.Width = (float)Utils.ConvertUnits(keyWidth.Value, keyWidth.Units, UnitTypeEnum.Pixel, 0, dpi);
                frameRect.Height = (float)Utils.ConvertUnits(keyHeight.Value, keyHeight.Units, UnitTypeEnum.Pixel, 0, dpi);
                // Frame is in pixels at the given dpi, so 2 inches at 96 dpi gives a
                // 192-pixel-wide frame; without the flag or absolute sizes the metafile frame is
                // left to the device context.
                _cont = new Metafile(hdc, frameRect, MetafileFrameUnit.Pixel, _emfType);
            }
            else
            {
                _cont = new Metafile(hdc, _emfType);
            }
            return _cont;
        }

        /// <summary>
        /// Creates a Graphics to draw using given hdc and prepare a Metafile.
        /// </summary>
        /// <returns>A Graphics.</returns>
        private Graphics CreateGraphics()
        {
            // Keep the previous metafile so its drawing can be replayed into the new one and then
            // disposed.
            Metafile cont = _cont;
            if (this.ReferenceGraphics == null)
            {
                // attention: object can be out of document so we don't necessarily have a document
                if (this.Document == null)
                {
					// With no document, a cloned measurement graphics supplies the device context
					// and is disposed after use.
					using (GraphicsHolder holder = C1PrintDocument.CloneMeasurementGraphics())
					{
						IntPtr hdc = holder.Graphics.GetHdc();
						try
						{
							// The hdc must be released in every case, otherwise the Graphics it
							// came from stays locked and further drawing on it throws.
							CreateMetafile(hdc, C1PrintDocument.MeasurementDpi);
						}
						finally
						{
							holder.Graphics.ReleaseHdc(hdc);
						}
					}
                }
                else
                {
                    // always use CreationGraphics, because DrawingGraphics could generate another
                    // ActualWidth and Height for content if it was split.
                    IntPtr hdc = Document.CreationGraphics.GetHdc();
                    try
                    {
                        CreateMetafile(hdc, Document.CreationDpi);
                    }
                    finally
                    {
                        Document.CreationGraphics.ReleaseHdc(hdc);
                    }
                }
            }
            else
            {
                // Dpi is read before GetHdc because Graphics members cannot be used while its hdc
                // is held.
                float dpi = this.ReferenceGraphics.DpiX;
                IntPtr hdc = this.ReferenceGraphics.GetHdc();
                try
                {
                    CreateMetafile(hdc, dpi);
                }
                finally
                {
                    this.ReferenceGraphics.ReleaseHdc(hdc);
                }
            }
            // Drawing goes into the new metafile; anything drawn before is copied in at the origin
            // so a rebuild keeps existing content.
            _gr = Graphics.FromImage(_cont);
            _gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            if (cont != null)
            {
                _gr.DrawImageUnscaled(cont, 0, 0);
                // The old metafile is no longer referenced after the copy.
                cont.Dispose();
            }
            return _gr;
        }

        /// <summary>
        /// Disposes Graphics to draw a Metafile.
        /// </summary>
        private void Render()
        {
            // prepare the final Metafile
            if (_gr != null)
            {
                // Disposing the recording Graphics finishes the metafile; until then _cont is
                // incomplete, so every reader of _cont calls this first.
                _gr.Dispose();
                _gr = null;
            }
        }

        #region Full-weight object implementation

        /// <summary>
        /// Creates RenderGraphics object of the same type (RenderGraphics.CreateSame).
        /// </summary>
        protected override RenderObject CreateSame()
        {
            return new RenderGraphics(Document);
        }
        /// <summary>
        /// Assigns the object from source.
        /// </summary>
        /// <param name="source">The source objects to assign from.</param>
        /// <param name="assignDataBinding">Copy all kind of data binding.</param>
        /// <param name="assignChildren">Copy all children along the properties.</param>
        /// <param name="assignAnchors">Copy all anchors along the properties.</param>
        /// <param name="assignHyperlink">Copy Hyperlink value.</param>
        /// <param name="assignName">Copy Name value.</param>
        /// <param name="assignStyle">Copy Style value.</param>
        public override void AssignFrom(RenderObject source, 
			bool assignDataBinding, 
			bool assignChildren, 
			bool assignAnchors, 
			bool assignHyperlink,
            bool assignName, 
			bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            // assignment
            RenderGraphics rg = source as RenderGraphics;
            if (null != rg)
            {
                _emfType = rg._emfType;
                // An untouched source makes this object equal to a new one.
                if (rg._gr == null && rg._cont == null)
                {
                    Clear();
                }
                else
                {
                    // Finish any pending drawing of our own before discarding our metafile.
                    Render(); 
                    if (_cont != null) _cont.Dispose();
                    // Finishes the source's pending Graphics first, so drawing still open on the
                    // source is included in the copy.
                    rg.Render();
                    _cont = (Metafile)rg._cont.Clone();
                }
            }
        }

        /// <summary>
        /// Clears object content.
        /// </summary>
        /// <remarks>
        /// If the object was not rendered is does not have meaningfull content
        /// so it's equal to new object.</remarks>
        public void Clear()
        {
            // The recording Graphics must be closed before the metafile it draws into is disposed.
            Render();
            if (_cont != null)
            {
                _cont.Dispose();
                _cont = null;
            }
        }
        #endregion
        #region full-weight flags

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

        #endregion

        #region Public members

        /// <summary>
        /// Type of Metafile for Content.
        /// </summary>
        public EmfType EmfType
        {
            get
            {
                return _emfType;
            }
            set
            {
                _emfType = value;
				// An open drawing session is rebuilt so the new metafile type takes effect;
				// earlier drawing is replayed into it by CreateGraphics.
				if (_gr != null)
				{
					Render();
					CreateGraphics();
				}
            }
        }

        /// <summary>
        /// If Graphics object not exists create
        /// new Graphics we can use to draw metafile.
        /// </summary>
        /// <returns>Graphics preset to compliance 
        /// with calculated actualsize.</returns>
        public Graphics Graphics
        {
            get
            {
                // Lazily starts recording; repeated gets return the same Graphics until Render
                // closes it.
                if (_gr == null)
                {
                    _gr = CreateGraphics();
                }
                return _gr;
            }
        }
        /// <summary>
        /// To create a Metafile we need some Graphics to use Device Context.
        /// We are trying to use the document's creation Graphics.
        /// </summary>
        public Graphics ReferenceGraphics
        {
            get
            {
                // attention: object can be out of document so we don't necessarily have a document
                if (this.Document != null)
                {
                    // Null when the object is outside a document, which makes CreateGraphics fall
                    // back to measurement graphics.
                    return this.Document.CreationGraphics;
                }
                return null;
            }
        }
        #endregion
	} // RenderGraphics class
} // C1.FenleVelClient
