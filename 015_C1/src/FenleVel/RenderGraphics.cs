using System;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.Util.Win;
using System.Windows.Forms;
using C1.FenleVel.Util;
using C1.FenleVel.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Reflection;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a vector graphics object.
	/// </summary>
	/// <remarks>
	/// <para>This class allows you to draw directly on the document surface. Later on,
	/// a GDI-driver application or resolution-independent application (such as
	/// a printer or a screen) are able to replay the graphical instructions and draw them on
	/// the corresponding surface.</para>
	/// </remarks>
	public class RenderGraphics : RenderObject
	{
		/// <summary>
		/// The metafile holds the recorded content. While _graphics is open it is still being
		/// written, so readers must close _graphics first.
		/// </summary>
		private Metafile _metafile;
		private Graphics _graphics;
		internal const EmfType c_DefEmfType = EmfType.EmfPlusOnly;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderGraphics"/> class.
		/// </summary>
		public RenderGraphics()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderGraphics"/> class.
		/// </summary>
		/// <param name="document">The document.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderGraphics(C1PrintDocument document)
			: base(document)
		{
			// A graphics object created without a document keeps the default EMF type.
			if (document != null)
				_emfType = document.EmfType;
		}

		//------------------------------------------------------------
		[XmlElement("Content")]
		[C1TypeSerialization(C1TypeSerializationEnum.None), C1C1dOnlySerializable]
		private C1DImageData Content
		{
			get
			{
				// The recording Graphics has to be disposed before the metafile is read, or the
				// last drawing calls are not committed. Any later drawing starts a new metafile
				// that replays this one.
				DestroyGraphics();
				return new C1DImageData(_metafile);
			}
			set
			{
				// If the stored image is not a Metafile, the content becomes null.
				_metafile = value.Image as Metafile;
			}
		}

		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeContent()
		{
			// An open Graphics counts as content even before the metafile is read, because reading
			// it finalizes the recording.
			return _graphics != null || _metafile != null;
		}
		//------------------------------------------------------------
		[XmlElement("OpenXmlContent")]
		[C1OpenXmlSerialization(true, "/images")]
		[C1OpenXmlOnlySerializable]
		private Metafile _openXmlContent
		{
			get
			{
				return Metafile;
			}
			set
			{
				_metafile = value;
			}
		}

		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeOpenXmlContent()
		{
			return _graphics != null || _metafile != null;
		}

		//----------------------------------------------------------------------

		private Graphics CreateGraphics()
		{
			// The earlier content is kept so it can be replayed into the new metafile, which lets
			// drawing continue after the graphics was closed.
			Metafile prev = _metafile;
			if (ReferenceGraphics == null)
			{
				Graphics g;
				IntPtr dc;
                // Without a reference graphics, a cloned measurement context supplies the device
                // the metafile is made for. Both the clone and its DC are released below.
                C1PrintDocument.CloneMeasurementGraphics(out g, out dc);
                try
                {
                    IntPtr hDC = g.GetHdc();
                    try
                    {
                        _metafile = new Metafile(hDC, _emfType);
                    }
                    finally
                    {
                        // The HDC must be released before g is disposed, which the nested finally
                        // blocks guarantee.
                        g.ReleaseHdc(hDC);
                    }
                }
                finally
                {
                    g.Dispose();
                    if (dc != IntPtr.Zero)
                        Win32.DeleteDC(dc);
                }
			}
			else
			{
				IntPtr dc = ReferenceGraphics.GetHdc();
				try
				{
					_metafile = new Metafile(dc, _emfType);
				}
				finally
				{
					ReferenceGraphics.ReleaseHdc(dc);
				}
			}
			// From here on _metafile is the new, open recording.
			_graphics = Graphics.FromImage(_metafile);

			// force antialias
			_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			if (prev != null)
			{
                // Replaying the previous content at the origin keeps earlier drawing under any new
                // drawing. The old metafile is then disposed because its content now lives in the
                // new one.
                _graphics.DrawImageUnscaled(prev, 0, 0);
				prev.Dispose();
			}
			return _graphics;
		}

		private void DestroyGraphics()
		{
			if (_graphics != null)
			{
				_graphics.Dispose();
				_graphics = null;
			}
		}

		/// <summary>
		/// The attribute is left out of the XML when it equals the EmfPlusOnly default.
		/// </summary>
		[XmlAttribute("EmfType"), DefaultValue(RenderGraphics.c_DefEmfType)]
		private EmfType _emfType = RenderGraphics.c_DefEmfType;

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren,
			bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderGraphics gSource = source as RenderGraphics;
			if (gSource != null)
			{
				_emfType = gSource._emfType;
				// An empty source clears this object, so old content never survives a copy.
				if (gSource._graphics == null && gSource._metafile == null)
				{
					Clear();
				}
				else
				{
					DestroyGraphics();
					if (_metafile != null)
                        _metafile.Dispose();
					// Cloning here relies on the source metafile existing. The source's open
					// Graphics is closed first, so its pending drawing is in the copy.
					_metafile = (Metafile)gSource.Metafile.Clone();
				}
			}
		}

		//----------------------------------------------------------------------
		// public members

		/// <summary>
		/// Clears the object content.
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

		/// <summary>
		/// Sets or gets the EMF type for the graphic contents.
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
				// The new type only affects metafiles created afterwards. Recreating the graphics
				// replays the current content into a metafile of the new type.
				if (_graphics != null)
				{
					// destroy/create to apply new Metafile settings
					DestroyGraphics();
					CreateGraphics();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="System.Drawing.Graphics"/> object of this instance.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				// The first access creates the metafile. Any access after the graphics was closed
				// reopens it and carries the earlier content over.
				if (_graphics == null)
					_graphics = CreateGraphics();
				return _graphics;
			}
		}

		/// <summary>
		/// Gets the reference <see cref="System.Drawing.Graphics"/> object.
		/// </summary>
		/// <remarks>
		/// <para>This graphics is used to determine the EMF device context,
		/// which has to match the context for rendering. </para>
		/// </remarks>
		public Graphics ReferenceGraphics
		{
			get
			{
				if (Document != null)
					return Document.CreationGraphics;
				return null;
			}
		}

		//----------------------------------------------------------------------
		// overrides

		internal override RenderFragment InternalBuildFragment()
		{
			// Closing the graphics before layout makes the fragment see a finished metafile.
			DestroyGraphics();
			RenderFragment frag = new RenderGraphicsFragment(this);
			BuildMainFragmentProcessChildren(frag);
			return frag;
		}

		//----------------------------------------------------------------------
		// internals

		internal Metafile Metafile
		{
			get
			{
				// Reading this property ends recording, so the next Graphics access starts a new
				// metafile that copies this one.
				DestroyGraphics();
				return _metafile;
			}
		}
	}
}
