/*
 * Render object whose content is a drawing recorded into a Metafile. The Graphics property lazily
 * creates a metafile against a reference device context and returns a Graphics that records into
 * it. Every reader of the content first releases that Graphics, which ends the recording; this
 * covers serialization, MetafileImage, the Content property, cloning and fragment creation. The
 * next Graphics access then opens a fresh metafile and replays the old content into it, so drawing
 * accumulates across releases. Callers draw through Graphics and only read the content afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
	// A repr of a RenderGraphics object.
	public class RenderGraphics : RenderObject
	{
		#region Fields (4)

		/// <summary>
		/// Used unless the constructor receives a document, in which case the document's EmfType
		/// replaces it.
		/// </summary>
		internal const EmfType DefaultEmfType = EmfType.EmfPlusOnly;

		/// <summary>
		/// Bit in the base class flag set, read and written through GetFlag/SetFlag; backs
		/// UseClassicDrawMethod.
		/// </summary>
		internal const int ClassicDrawFlag = 1 << 4;

		internal const int Flag32 = 1 << 5;

		/// <summary>
		/// Bit in the base flag set that backs GraphicsSizeEqualToObjectSize.
		/// </summary>
		internal const int Flag64 = 1 << 6;

		/// <summary>
		/// The metafile content; while _graphics is non-null it is still being recorded into.
		/// </summary>
		private Metafile _content;

		[XmlElement("Content")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DImageData Content
		{
			get
			{
				// Releasing first ends any open recording, so the wrapped metafile is complete.
				_ReleaseGraphics();
				return new C1DImageData(_content);
			}
			set
			{
				// A non-metafile image becomes null through the as cast.
				_content = value.Image as Metafile;
			}
		}

		[XmlElement("OpenXmlContent")]
		[C1OpenXmlOnlySerializable]
		[C1OpenXmlSerialization(true, "/images")]
		private Metafile _openXmlContent
		{
			// Goes through MetafileImage, so an open surface is released before export.
			get { return MetafileImage; }
			set {
				_content = value;
			}
		}

		/// <summary>
		/// The open recording surface for _content; null when no recording is in progress.
		/// </summary>
		private Graphics _graphics;

		[XmlAttribute("EmfType")]
		[DefaultValue(DefaultEmfType)]
		private EmfType _emfType = DefaultEmfType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int EmfTypeSerialId = 1001;

		/// <summary>
		/// Native serialization property ids; this one equals EmfTypeSerialId.
		/// </summary>
		private const int NP1EmfType = 1001;

		private const int NP2Content = 1002;
		#endregion Fields

		#region Constructors (2)

		public RenderGraphics()
			: this(null)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderGraphics(C1PrintDocument document)
			: base(document)
		{
			if (document != null)
			{
				_emfType = document.EmfType;
			}
		}

		internal override void NS_Serialize(NativeWriter context)
		{
			base.NS_Serialize(context);
			// The enum is written as an int; on load it is read as a 64-bit value and cast back
			// through int.
			context.Write(NP1EmfType, (int)_emfType, 4);
			// Ends any open recording so the written metafile holds everything drawn so far.
			_ReleaseGraphics();
			context.WriteObjectAsOle(NP2Content, _content);
		}

		internal override void NS_DeserializeProp(NativeReader context)
		{
			switch (context.ElementID)
			{
				case NP1EmfType:
					_emfType = (EmfType)(int)context.ReadInt64();
					break;
				case NP2Content:
					_content = (Metafile)context.ReadObjectFromOle();
					break;
				default:
					base.NS_DeserializeProp(context);
					break;
			}
		}

		#endregion Constructors

		#region Serialization

		protected bool ShouldSerializeContent()
		{
			// An open surface counts as content, because reading Content releases it into
			// _content.
			return _graphics != null || _content != null;
		}

		protected bool ShouldSerializeOpenXmlContent()
		{
			return _graphics != null || _content != null;
		}
		#endregion Serialization

		#region Private methods (2)

		/// <summary>
		/// Replaces _content with a new metafile on the given device context. The caller keeps the
		/// previous metafile, which is not disposed here.
		/// </summary>
		private Metafile _CreateContent(IntPtr hdc, float dpi)
		{
			const MetafileFrameUnit frameUnit = MetafileFrameUnit.Pixel;

			LengthAbs wL = Width.AsUnit as LengthAbs;
			LengthAbs hL = Height.AsUnit as LengthAbs;

			// A fixed frame is used only when the flag is set and both Width and Height are
			// absolute lengths; they are converted to pixels at the given dpi, so 1 inch at 96 dpi
			// gives 96 pixels. Otherwise the metafile has no frame rectangle.
			if (GraphicsSizeEqualToObjectSize && wL != null && hL != null)
			{
				var rect = new RectangleF();
				rect.X = 0;
				rect.Y = 0;
				rect.Width = (float)Utils.ConvertUnits(wL.Value, wL.Units, UnitTypeEnum.Pixel, 0, dpi);
				rect.Height = (float)Utils.ConvertUnits(hL.Value, hL.Units, UnitTypeEnum.Pixel, 0, dpi);

				_content = new Metafile(hdc, rect, frameUnit, _emfType);
			}
			else
			{
				_content = new Metafile(hdc, _emfType);
			}

			return _content;
		}

		// Release the current graphics.
		private void _ReleaseGraphics()
		{
			// Disposing the Graphics ends recording into the metafile, so _content can then be
			// read, cloned or written.
			if (_graphics != null)
			{
				_graphics.Dispose();
				_graphics = null;
			}
		}
		#endregion Private methods

		#region Constructors / Overrides

		protected override RenderObject CreateSame()
		{
			return new RenderGraphics(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren,
			bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			var src = source as RenderGraphics;
			if (src != null)
			{
				_emfType = src._emfType;
				// A source that has neither a surface nor content copies as empty; otherwise the
				// source's surface is closed and its finished metafile is cloned.
				if (src._graphics == null && src._content == null)
				{
					Clear();
				}
				else
				{
					// This object's own surface and metafile are discarded before the clone
					// replaces them.
					_ReleaseGraphics();
					if (_content != null)
					{
						_content.Dispose();
					}
					// Reading src.MetafileImage also closes the source's open surface.
					_content = (Metafile)src.MetafileImage.Clone();
				}
			}
		}

		#endregion Constructors / Overrides

		#region Public Methods (2)

		/// <summary>
		/// Drops both the surface and the metafile; a later Graphics access starts from an empty
		/// metafile.
		/// </summary>
		public void Clear()
		{
			_ReleaseGraphics();
			if (_content != null)
			{
				_content.Dispose();
				_content = null;
			}
		}

		#endregion Public Methods

		#region Public Properties

		public bool UseClassicDrawMethod
		{
			get { return GetFlag(ClassicDrawFlag); }
			set { SetFlag(ClassicDrawFlag, value); }
		}

		/// <summary>
		/// If true, the drawing surface is created with the object's width and height.
		/// </summary>
		public bool GraphicsSizeEqualToObjectSize
		{
			get
			{
				return GetFlag(Flag64);
			}

			set
			{
				SetFlag(Flag64, value);
			}
		}

		public EmfType EmfType
		{
			get
			{
				return _emfType;
			}
			set
			{
				_emfType = value;
				// An open recording is rebuilt in the new type: the release finishes the current
				// content, and the recreate replays that content into a new metafile. The method
				// sets _graphics itself, so its return value is not needed.
				if (_graphics != null)
				{
					_ReleaseGraphics();
					CreateGraphicsFromCreationGraphics();
				}
			}
		}

		/// <summary>
		/// The graphics object onto which this render object will render its content.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				// Created lazily; the Graphics stays open until something reads the content.
				if (_graphics == null)
				{
					_graphics = CreateGraphicsFromCreationGraphics();
				}
				return _graphics;
			}
		}

		public Graphics ReferenceGraphics
		{
			get
			{
				// Null when the object is not attached to a document.
				if (Document != null)
				{
					return Document.CreationGraphics;
				}
				return null;
			}
		}

		#endregion // Public properties

		#region Internal aspect

		internal Metafile MetafileImage
		{
			get
			{
				// Ends the open recording so the returned metafile is complete.
				_ReleaseGraphics();
				return _content;
			}
		}

		#endregion

		internal override RenderFragment CreateFragment()
		{
			// The fragment is built from finished content, so the recording is closed first.
			_ReleaseGraphics();
			RenderFragment frag = new RenderGraphicsFragment(this);
			InitFragment(frag);
			return frag;
		}

		private Graphics CreateGraphicsFromCreationGraphics()
		{
			// Held because _CreateContent overwrites _content; it is replayed into the new
			// metafile and then disposed.
			Metafile mf = _content;

			if (ReferenceGraphics == null)
			{
				IntPtr hdc;
				if (Document == null)
				{
					// Without a document, a pooled reference Graphics and the standard measurement
					// dpi are used. The device context is released in finally before the holder is
					// disposed.
					using (var holder = C1PrintDocument.GetReferenceGraphicsPool())
					{
						hdc = holder.Graphics.GetHdc();
						try
						{
							_CreateContent(hdc, C1PrintDocument.MeasurementDpi);
						}
						finally
						{
							holder.Graphics.ReleaseHdc(hdc);
						}
					}
				}
				else
				{
					hdc = Document.CreationGraphics.GetHdc();
					try
					{
						_CreateContent(hdc, Document.CreationDpi);
					}
					finally
					{
						Document.CreationGraphics.ReleaseHdc(hdc);
					}
				}
			}
			else
			{
				// The dpi is read before GetHdc, because the Graphics should not be used while its
				// device context is held.
				float dpiX = ReferenceGraphics.DpiX;
				var hdc = ReferenceGraphics.GetHdc();
				try
				{
					_CreateContent(hdc, dpiX);
				}
				finally
				{
					ReferenceGraphics.ReleaseHdc(hdc);
				}
			}

			// Created only after the device context has been released in the finally blocks above.
			_graphics = Graphics.FromImage(_content);
			_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			if (mf != null)
			{
				// Replays the previous content at the origin into the new metafile, so earlier
				// drawing is kept.
				_graphics.DrawImageUnscaled(mf, 0, 0);
				mf.Dispose();
			}
			return _graphics;
		}
	}
}
