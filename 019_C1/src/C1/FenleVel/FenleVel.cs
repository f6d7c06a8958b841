/*
 * Defines three kinds of document content: drawn graphics, images and index entries.
 * RenderGraphics records drawing into a metafile that is created on first access to its Graphics
 * property. Serializing it, taking a snapshot or making a fragment disposes the open Graphics
 * first, so the recorded drawing is completed in the metafile. When drawing resumes, a new
 * metafile is created and the previous one is replayed into it. RenderImage keeps its picture in a
 * dictionary image link and can fill that link with a screenshot of a control. IndexEntry objects
 * form a tree through owning IndexEntryCollection instances, and level and RenderIndex are found
 * by walking those owners upward.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection.Emit;
using System.Xml.Schema;
using System.Security.Permissions;

using C1.TalleRen;
using C1.FenleVel.Serialization;

#pragma warning disable 1591

namespace C1.FenleVel
{
	/// <summary>
	/// Render object whose content is a metafile recorded through a GDI+ Graphics. Whether a
	/// recording is open is shown by _graphics being non-null; _metafile holds the current,
	/// possibly still open, recording.
	/// </summary>
	public class RenderGraphics : RenderObject
	{
		/// <summary>
		/// Used as the baseline by NS_Serialize, which writes the EMF type only when it differs
		/// from this value.
		/// </summary>
		internal const EmfType DefaultEmfType = EmfType.EmfPlusOnly;
		/// <summary>
		/// Bit passed to the base GetFlag/SetFlag calls that back UseClassicDrawMethod.
		/// </summary>
		internal const int ClassicDrawFlag = 0x10;
		/// <summary>
		/// Bit that backs GraphicsSizeEqualToObjectSize, which CreateMetafile reads to decide
		/// whether to give the metafile an explicit pixel frame.
		/// </summary>
		internal const int SecondaryFlag = 0x20;
		internal const int TertiaryFlag = 0x40;

		private Metafile _metafile;
		private Graphics _graphics;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int EmfTypeId = 1001;
		/// <summary>
		/// Member ids written by NS_Serialize and matched again by NS_DeserializeProp.
		/// </summary>
		private const int MEMBER_EMFTYPE = 1001;
		private const int MEMBER_METAFILE = 1002;

		public RenderGraphics() : this(null)
		{
		}

		[XmlAttribute("EmfType")]
		[DefaultValue(EmfType.EmfPlusOnly)]
		private EmfType _emfType = EmfType.EmfPlusOnly;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderGraphics(C1PrintDocument document) : base(document)
		{
			if (document != null)
				_emfType = document.EmfType;
		}

		internal override void NS_Serialize(NativeWriter ctx)
		{
			base.NS_Serialize(ctx);

			// The EMF type is written only when it differs from DefaultEmfType. SerializeState
			// then closes any open recording, so the metafile written next holds all of the
			// drawing.
			ctx.WriteLongIfChanged(MEMBER_EMFTYPE, (int)_emfType, (int)DefaultEmfType);
			SerializeState();
			ctx.WriteImageIfPresent(MEMBER_METAFILE, _metafile);
		}

		internal override void NS_DeserializeProp(NativeReader ctx)
		{
			// Compares the reader's FormatVersion value against the member ids from NS_Serialize.
			// A value that matches neither id is handed to the base class.
			switch (ctx.FormatVersion)
			{
				case MEMBER_EMFTYPE:
					_emfType = (EmfType)(int)ctx.ReadLongValue();
					break;
				case MEMBER_METAFILE:
					// The "as" cast leaves _metafile null if the stored image is not a Metafile.
					_metafile = ctx.ReadImage() as Metafile;
					break;
				default:
					base.NS_DeserializeProp(ctx);
					break;
			}
		}

		protected bool ShouldSerializeContent()
		{
			// Content is worth serializing when either a recording is open or a finished metafile
			// exists.
			return _graphics != null || _metafile != null;
		}

		[XmlElement("Content")]
		[C1C1dOnlySerializable]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DImageData Content
		{
			get
			{
				// Closes the open recording before the metafile is wrapped, so the serialized
				// image is complete. Drawing afterwards through Graphics starts a new metafile.
				SerializeState();
				return new C1DImageData(_metafile);
			}
			set
			{
				// A non-Metafile image assigned here clears the content, because of the "as" cast.
				_metafile = value.Image as Metafile;
			}
		}

		protected bool ShouldSerializeOpenXmlContent()
		{
			return _graphics != null || _metafile != null;
		}

		[XmlElement("OpenXmlContent")]
		[C1OpenXmlOnlySerializable]
		[C1OpenXmlSerialization(true, "/images")]
		private Metafile _openXmlContent
		{
			get
			{
				// MetafileSnapshot closes the open recording before returning the metafile.
				return MetafileSnapshot;
			}
			set
			{
				_metafile = value;
			}
		}

		/// <summary>
		/// Creates a new metafile on the given device context, replaces _metafile with it and
		/// returns it. The caller owns the previous metafile.
		/// </summary>
		private Metafile CreateMetafile(IntPtr hdc, float dpi)
		{
			LengthAbs l1 = Width.AsUnit as LengthAbs;
			LengthAbs l2 = Height.AsUnit as LengthAbs;
			// A pixel frame is used only when the flag is set and both Width and Height are
			// absolute lengths. Otherwise the metafile is created without a frame rectangle.
			if (GraphicsSizeEqualToObjectSize && l1 != null && l2 != null)
			{
				RectangleF rc = new RectangleF();
				rc.X = 0;
				rc.Y = 0;
				// Converts the object's absolute width and height to pixels at the dpi of the
				// reference device.
				rc.Width = (float)Utils.ConvertUnits(l1.Value, l1.Units, UnitTypeEnum.Pixel, 0, dpi);
				rc.Height = (float)Utils.ConvertUnits(l2.Value, l2.Units, UnitTypeEnum.Pixel, 0, dpi);
				_metafile = new Metafile(hdc, rc, MetafileFrameUnit.Pixel, _emfType);
			}
			else
				_metafile = new Metafile(hdc, _emfType);
			return _metafile;
		}

		/// <summary>
		/// Opens a new recording and returns it. Any existing metafile is replayed into the new one
		/// and then disposed, so earlier drawing survives after SerializeState or a change of
		/// EmfType.
		/// </summary>
		private Graphics CreateGraphics()
		{
			Metafile prev = _metafile;

			// ReferenceGraphics is non-null only through a document. Without a document, a
			// temporary dummy Graphics at MeasurementDpi supplies the device context.
			if (ReferenceGraphics == null)
			{
				if (Document == null)
				{
					using (GraphicsHolder gh = C1PrintDocument.GetDummyGraphics())
					{
						// The HDC is released in finally because the Graphics cannot be used while
						// its device context is held. The metafile only needs the handle while it
						// is being constructed.
						IntPtr hdc = gh.Graphics.GetHdc();
						try
						{
							CreateMetafile(hdc, C1PrintDocument.MeasurementDpi);
						}
						finally
						{
							gh.Graphics.ReleaseHdc(hdc);
						}
					}
				}
				else
				{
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
				// The reference device's horizontal dpi is used for both dimensions when computing
				// the pixel frame.
				float dpi = ReferenceGraphics.DpiX;
				IntPtr hdc = ReferenceGraphics.GetHdc();
				try
				{
					CreateMetafile(hdc, dpi);
				}
				finally
				{
					ReferenceGraphics.ReleaseHdc(hdc);
				}
			}
			_graphics = Graphics.FromImage(_metafile);
			// Text drawn into the recording is anti-aliased.
			_graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			if (prev != null)
			{
				// Replays the old recording at the origin without scaling, then disposes it. From
				// here on, _metafile is the only live metafile.
				_graphics.DrawImageUnscaled(prev, 0, 0);
				prev.Dispose();
			}
			return _graphics;
		}

		/// <summary>
		/// Disposes the open Graphics so its drawing is completed in _metafile, and marks the
		/// recording as closed. Calling it when nothing is open does nothing.
		/// </summary>
		private void SerializeState()
		{
			if (_graphics != null)
			{
				_graphics.Dispose();
				_graphics = null;
			}
		}

		protected override RenderObject CreateSame()
		{
			return new RenderGraphics(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding,
			bool assignChildren, bool assignAnchors, bool assignHyperlink,
			bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors,
				assignHyperlink, assignName, assignStyle);

			// Copies content only from another RenderGraphics. The EMF type is copied first so
			// that later recordings use the source's type.
			RenderGraphics g = source as RenderGraphics;
			if (g != null)
			{
				_emfType = g._emfType;
				if (g._graphics == null && g._metafile == null)
				{
					// An empty source leaves this object empty as well, disposing its own
					// metafile.
					Clear();
				}
				else
				{
					// This object's own recording is closed and its metafile disposed before a
					// clone of the source's metafile replaces it. Reading the snapshot also
					// disposes the source's open Graphics, so code holding source.Graphics must
					// fetch it again.
					SerializeState();
					if (_metafile != null)
						_metafile.Dispose();
					_metafile = (Metafile)g.MetafileSnapshot.Clone();
				}
			}
		}

		/// <summary>
		/// Drops both the open recording and the metafile. The next access to Graphics starts from
		/// an empty metafile.
		/// </summary>
		public void Clear()
		{
			SerializeState();
			if (_metafile != null)
			{
				_metafile.Dispose();
				_metafile = null;
			}
		}

		public bool UseClassicDrawMethod
		{
			get { return GetFlag(ClassicDrawFlag); }
			set { SetFlag(ClassicDrawFlag, value); }
		}

		public bool GraphicsSizeEqualToObjectSize
		{
			get { return GetFlag(SecondaryFlag); }
			set { SetFlag(SecondaryFlag, value); }
		}

		public EmfType EmfType
		{
			get { return _emfType; }
			// If a recording is open, it is closed and reopened so the new type applies at once,
			// and earlier drawing is replayed into the new metafile. If nothing is open, the type
			// applies only to the next recording.
			set
			{
				_emfType = value;
				if (_graphics != null)
				{
					SerializeState();
					CreateGraphics();
				}
			}
		}

		/// <summary>
		/// Creates a recording on first use and returns the same Graphics until something calls
		/// SerializeState. After that, the next access returns a new Graphics.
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

		/// <summary>
		/// The document's creation Graphics. It is null when the object has no document, and
		/// CreateGraphics then falls back to a dummy device.
		/// </summary>
		public Graphics ReferenceGraphics
		{
			get
			{
				if (Document != null)
					return Document.CreationGraphics;
				return null;
			}
		}

		internal override RenderFragment CreateFragment()
		{
			// The recording is closed before the fragment is built, so the fragment sees a
			// finished metafile.
			SerializeState();
			RenderFragment rf = new RenderGraphicsFragment(this);
			SetFragmentProperties(rf);
			return rf;
		}

		/// <summary>
		/// The current metafile with any open recording closed first. It is null if nothing has
		/// been drawn.
		/// </summary>
		internal Metafile MetafileSnapshot
		{
			get
			{
				SerializeState();
				return _metafile;
			}
		}
	}

	/// <summary>
	/// Render object that shows an image held by a dictionary image link. The image is set
	/// directly, referenced by name, or captured from a control.
	/// </summary>
	public class RenderImage : RenderObject, IDictionaryItemLinkOwner
	{
		internal const int ClassicDrawFlag = 0x10;
		internal const int SecondaryFlag = 0x20;

		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[XmlElement("Image")]
		private DictionaryImageLink _imageLink;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int ImageLinkId = 1001;
		private const int MEMBER_IMAGELINK = 1001;

		/// <summary>
		/// Source for a screenshot taken only while the image link holds no data.
		/// </summary>
		private Control _control;

		public RenderImage() : this(null)
		{
		}

		public RenderImage(Image image) : this(null, image)
		{
		}

		public RenderImage(string imageName) : this(null, imageName)
		{
		}

		public RenderImage(Image image, Style style) : this(null, image, style)
		{
		}

		public RenderImage(string imageName, Style style) : this(null, imageName, style)
		{
		}

		public RenderImage(Image image, ImageAlign imageAlign) : this(null, image, imageAlign)
		{
		}

		public RenderImage(string imageName, ImageAlign imageAlign) : this(null, imageName, imageAlign)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document) : base(document)
		{
			_imageLink = new DictionaryImageLink(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document, Image image) : this(document)
		{
			if (image != null)
				Image = image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document, string imageName) : this(document)
		{
			if (imageName != null)
				ImageName = imageName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document, Image image, Style style) : this(document, image)
		{
			// Only the non-inherited properties of the given style are copied into this object's
			// own Style.
			if (style != null)
				this.Style.AssignNonInheritedFrom(style);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document, string imageName, Style style) : this(document, imageName)
		{
			if (style != null)
				this.Style.AssignNonInheritedFrom(style);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document, Image image, ImageAlign imageAlign) : this(document, image)
		{
			this.Style.ImageAlign = imageAlign;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document, string imageName, ImageAlign imageAlign) : this(document, imageName)
		{
			this.Style.ImageAlign = imageAlign;
		}

		internal override void NS_Serialize(NativeWriter ctx)
		{
			base.NS_Serialize(ctx);

			// The link is written only when it reports that it has something to serialize.
			if (_imageLink.ShouldSerialize())
				ctx.WriteObjectValueField(MEMBER_IMAGELINK, _imageLink, false, false);
		}

		internal override void NS_DeserializeProp(NativeReader ctx)
		{
			if (ctx.FormatVersion == MEMBER_IMAGELINK)
				ctx.ReadObjectWithContext(_imageLink, null, null);
			else
				base.NS_DeserializeProp(ctx);
		}

		/// <summary>
		/// Fills the link from the control on demand. Nothing happens if the link already has data,
		/// if no control is set, or if the screenshot returns null. The screenshot uses the dpi
		/// from this object's style.
		/// </summary>
		private void EnsureImageLink()
		{
			if (_imageLink.HasData)
				return;

			if (_control != null)
			{
				Image image = GraphicsUtils.Screenshot(_control, IntPtr.Zero, Style.GetDpi(this), true, true);
				if (image != null)
				{
					_imageLink.Image = image;
				}
			}
		}

		protected override RenderObject CreateSame()
		{
			return new RenderImage(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding,
			bool assignChildren, bool assignAnchors, bool assignHyperlink,
			bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors,
				assignHyperlink, assignName, assignStyle);

			RenderImage ri = source as RenderImage;
			if (ri != null)
			{
				// The control reference is shared, not copied, and the link copies its data
				// through its own AssignFrom.
				_control = ri._control;
				_imageLink.AssignFrom(ri._imageLink);
			}
		}

		public bool UseClassicDrawMethod
		{
			get { return GetFlag(ClassicDrawFlag); }
			set { SetFlag(ClassicDrawFlag, value); }
		}

		public Image Image
		{
			get
			{
				// Reading Image can trigger a screenshot of Control when no image or name is set.
				EnsureImageLink();
				return _imageLink.Image;
			}
			set
			{
				_imageLink.Image = value;
			}
		}

		public string ImageName
		{
			get
			{
				// A name set here refers to an item that the link resolves through the owner's
				// Dictionary.
				return _imageLink.ItemName;
			}
			set
			{
				_imageLink.ItemName = value;
			}
		}

		/// <summary>
		/// The dictionary the link uses to resolve ImageName. It is null when the object has no
		/// document.
		/// </summary>
		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get
			{
				if (Document != null)
					return Document.Dictionary;
				else
					return null;
			}
		}

		internal override RenderFragment CreateFragment()
		{
			// Captures the control before the fragment is built, so the fragment has image data to
			// draw.
			EnsureImageLink();
			RenderFragment rf = new RenderImageFragment(this);
			SetFragmentProperties(rf);
			return rf;
		}

		internal DictionaryImageLink.LinkedImageData GetImageData()
		{
			return _imageLink.GetImageLinkData();
		}

		internal bool HasImageData
		{
			get
			{
				return _imageLink.HasData;
			}
		}

		public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				// Setting a control does not replace existing image data. The screenshot is taken
				// only while the link is empty.
				_control = value;
			}
		}
	}

	/// <summary>
	/// One place an index entry points to, with bold and italic stored as bits in a single byte.
	/// </summary>
	[C1ClassSerialization(true)]
	public class IndexEntryOccurrence : ICloneable,
			C1.FenleVel.NativeSerialization.IC1NativeSerializable
	{
		/// <summary>
		/// Bit values within _flags. For example, bold and italic together store 3.
		/// </summary>
		internal const byte BoldFlag = 1;
		internal const byte ItalicFlag = 2;
		internal const bool DefaultBold = false;
		internal const bool DefaultItalic = false;

		[XmlElement("Target")]
		private C1LinkTarget _target;
		private byte _flags;

		internal IndexEntryOccurrence() : this(null, false, false)
		{
		}

		public IndexEntryOccurrence(C1LinkTarget target) : this(target, false, false)
		{
		}

		public IndexEntryOccurrence(C1LinkTarget target, bool bold, bool italic)
		{
			_target = target;
			Utils.SetFlag(ref _flags, BoldFlag, bold);
			Utils.SetFlag(ref _flags, ItalicFlag, italic);
		}

		internal virtual void NS_Serialize(NativeWriter ctx)
		{
			// Writes the target, then the flag byte. NS_Deserialize reads them back in the same
			// order and then expects a terminator.
			ctx.WriteObjectValue(_target, false, true);
			ctx.WriteByte(_flags);
		}

		internal virtual void NS_Deserialize(NativeReader ctx)
		{
			_target = (C1LinkTarget)ctx.ReadObjectWithContext(_target, null, null);
			_flags = ctx.ReadByte();
			ctx.ReadTerminator();
		}

		[XmlAttribute("Bold")]
		[DefaultValue(DefaultBold)]
		private bool SerializeBold
		{
			get { return Utils.GetFlag(_flags, BoldFlag); }
			set { Utils.SetFlag(ref _flags, BoldFlag, value); }
		}

		[XmlAttribute("Italic")]
		[DefaultValue(DefaultItalic)]
		private bool SerializeItalic
		{
			get { return Utils.GetFlag(_flags, ItalicFlag); }
			set { Utils.SetFlag(ref _flags, ItalicFlag, value); }
		}

		/// <summary>
		/// Shallow copy that shares the same target object.
		/// </summary>
		public IndexEntryOccurrence Clone()
		{
			return new IndexEntryOccurrence()
			{
				_flags = this._flags,
				_target = this._target
			};
		}

		public C1LinkTarget Target
		{
			get { return _target; }
		}

		public bool Bold
		{
			get { return Utils.GetFlag(_flags, BoldFlag); }
		}

		public bool Italic
		{
			get { return Utils.GetFlag(_flags, ItalicFlag); }
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#region IC1NativeSerializable Members

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter ctx)
		{
			NS_Serialize(ctx);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader ctx)
		{
			NS_Deserialize(ctx);
		}

		#endregion
	}

	/// <summary>
	/// Node of an index tree with a caption, occurrences, child entries, see-also entries and two
	/// optional styles. Every list and style stays null until its accessor or deserialization
	/// creates it.
	/// </summary>
	[C1ClassSerialization(true)]
	public class IndexEntry : IOwnedCollectionItem, ICollectionOwner, IStyleOwner,
			ICloneable,
			C1.FenleVel.NativeSerialization.IC1NativeSerializable
	{
		[C1ParentReference]
		private IndexEntryCollection _owner;
		[XmlAttribute("Caption")]
		private string _caption;
		[XmlElement("Targets")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private List<IndexEntryOccurrence> _occurrences;
		[XmlElement("Children")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private IndexEntryCollection _children;
		[XmlElement("SeeAlso")]
		[C1CollectionSerialization(true, false)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private List<IndexEntry> _seeAlso;
		[XmlElement("Style")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Style _style;
		[XmlElement("SeeAlsoStyle")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Style _seeAlsoStyle;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int CaptionTag = 1;
		private const int MEMBER_CAPTION = 1;
		private const int MEMBER_TARGETS = 2;
		private const int MEMBER_CHILDREN = 3;
		private const int MEMBER_SEEALSO = 4;
		private const int MEMBER_STYLE = 5;
		private const int MEMBER_SEEALSOSTYLE = 6;

		public IndexEntry()
		{
		}

		public IndexEntry(string caption)
		{
			_caption = caption;
		}

		public IndexEntry(string caption, params IndexEntryOccurrence[] occurrences)
		{
			_caption = caption;
			// A null or empty array leaves _occurrences null, so HasOccurrences stays false.
			if (occurrences != null && occurrences.Length > 0)
			{
				_occurrences = new List<IndexEntryOccurrence>();
				_occurrences.AddRange(occurrences);
			}
		}

		public IndexEntry(string caption, params C1LinkTarget[] targets)
		{
			_caption = caption;
			if (targets != null && targets.Length > 0)
			{
				_occurrences = new List<IndexEntryOccurrence>();
				foreach (C1LinkTarget t in targets)
					_occurrences.Add(new IndexEntryOccurrence(t));
			}
		}

		internal virtual void NS_Serialize(NativeWriter ctx)
		{
			// Children are written as an owned collection, while see-also entries use an inline
			// list serializer. Null lists and styles are handed to the writer as they are.
			ctx.WriteStringIfNotEmpty(MEMBER_CAPTION, _caption);
			ctx.WriteObjectListField(MEMBER_TARGETS, _occurrences,
				ListSerializer.Instance, false);
			ctx.WriteObjectListField(MEMBER_CHILDREN, _children, OwnedCollectionSerializer.Instance, false);
			ctx.WriteObjectListField(MEMBER_SEEALSO, _seeAlso,
				InlineListSerializer.Instance, false);
			ctx.WriteStyleIfSerializable(MEMBER_STYLE, _style);
			ctx.WriteStyleIfSerializable(MEMBER_SEEALSOSTYLE, _seeAlsoStyle);
		}

		internal virtual void NS_Deserialize(NativeReader ctx)
		{
			// The owner is taken from the reader's context before any property is read. Properties
			// are then read while the reader returns true before each one.
			_owner = (IndexEntryCollection)ctx.OwnerInfo.Owner;
			while (ctx.ReadBoolean())
				NS_DeserializeProp(ctx);
		}

		internal virtual void NS_DeserializeProp(NativeReader ctx)
		{
			// Member ids follow the MEMBER_ constants. A value that matches none of them is
			// ignored, since there is no default branch.
			switch (ctx.FormatVersion)
			{
				case MEMBER_CAPTION:
					_caption = ctx.ReadString();
					break;
				case MEMBER_TARGETS:
					_occurrences = (List<IndexEntryOccurrence>)ctx.ReadObjectWithContext(_occurrences,
						ListSerializer.Instance, typeof(List<IndexEntryOccurrence>));
					break;
				case MEMBER_CHILDREN:
					_children = (IndexEntryCollection)ctx.ReadObjectWithContext(_children,
						OwnedCollectionSerializer.Instance, typeof(IndexEntryCollection));
					break;
				case MEMBER_SEEALSO:
					_seeAlso = (List<IndexEntry>)ctx.ReadObjectWithContext(_seeAlso,
						InlineListSerializer.Instance, typeof(List<IndexEntry>));
					break;
				case MEMBER_STYLE:
					_style = ctx.ReadStyle(_style);
					break;
				case MEMBER_SEEALSOSTYLE:
					_seeAlsoStyle = ctx.ReadStyle(_seeAlsoStyle);
					break;
			}
		}

		/// <summary>
		/// Walks up the chain of owning collections until a RenderIndex is found, counting one
		/// level for each intermediate parent entry. A top-level entry gives level 0, and its child
		/// gives 1. A detached entry, or a chain ending at any other owner, gives level -1 and
		/// null.
		/// </summary>
		internal void FindRenderIndex(out RenderIndex ri, out int level)
		{
			level = 0;
			ri = null;
			IndexEntryCollection co = _owner;
			while (true)
			{
				if (co == null || co.Owner == null)
				{
					level = -1;
					ri = null;
					break;
				}
				ri = co.Owner as RenderIndex;
				if (ri != null)
					break;
				IndexEntry ie = co.Owner as IndexEntry;
				if (ie == null)
				{
					level = -1;
					ri = null;
					break;
				}
				co = ie._owner;
				++level;
			}
		}

		public IndexEntry Clone()
		{
			IndexEntry ieOut = new IndexEntry();
			ieOut.AssignFrom(this);
			return ieOut;
		}

		public void AssignFrom(IndexEntry source)
		{
			// Makes a deep copy: children, see-also entries and occurrences are cloned. The
			// see-also list therefore holds copies, not the original entries. A null source member
			// sets the matching member here to null instead of an empty list.
			this._caption = source._caption;
			if (source._style != null)
				this.Style.AssignNonInheritedFrom(source.Style);
			else
				this._style = null;
			if (source._seeAlsoStyle != null)
				this.SeeAlsoStyle.AssignNonInheritedFrom(source.SeeAlsoStyle);
			else
				this._seeAlsoStyle = null;
			if (source._children != null)
			{
				// Existing children are cleared first, so copying into an existing entry replaces
				// its children rather than adding to them.
				this.Children.Clear();
				foreach (IndexEntry ieChild in source.Children)
					this.Children.Add(ieChild.Clone());
			}
			else
				this._children = null;
			if (source._seeAlso != null)
			{
				this.SeeAlso.Clear();
				foreach (IndexEntry ieChild in source.SeeAlso)
					this.SeeAlso.Add(ieChild.Clone());
			}
			else
				this._seeAlso = null;
			if (source._occurrences != null)
			{
				this.Occurrences.Clear();
				foreach (IndexEntryOccurrence ieoSource in source.Occurrences)
					this.Occurrences.Add(ieoSource.Clone());
			}
			else
				this._occurrences = null;
		}

		public string Caption
		{
			// A null caption is read as an empty string.
			get { return _caption == null ? string.Empty : _caption; }
			set { _caption = value; }
		}

		public List<IndexEntryOccurrence> Occurrences
		{
			// Creates an empty list on first read. Use HasOccurrences to test without allocating
			// one.
			get
			{
				if (_occurrences == null)
					_occurrences = new List<IndexEntryOccurrence>();
				return _occurrences;
			}
		}

		public bool HasOccurrences
		{
			get { return _occurrences != null && _occurrences.Count > 0; }
		}

		public IndexEntryCollection Children
		{
			get
			{
				// The new collection is owned by this entry, which lets FindRenderIndex climb from
				// children to their parent.
				if (_children == null)
					_children = new IndexEntryCollection(this);
				return _children;
			}
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		public List<IndexEntry> SeeAlso
		{
			get
			{
				if (_seeAlso == null)
					_seeAlso = new List<IndexEntry>();
				return _seeAlso;
			}
		}

		public bool HasSeeAlso
		{
			get { return _seeAlso != null && _seeAlso.Count > 0; }
		}

		public Style Style
		{
			get
			{
				// A default style owned by this entry is created on first access. The
				// IStyleOwner.HasStyle member shows whether one exists yet.
				if (_style == null)
					_style = Style.CreateDefaultStyle(this);
				return _style;
			}
		}

		public Style SeeAlsoStyle
		{
			get
			{
				if (_seeAlsoStyle == null)
					_seeAlsoStyle = Style.CreateDefaultStyle(this);
				return _seeAlsoStyle;
			}
		}

		public int Level
		{
			get
			{
				// Each read of Level, RenderIndex or Document walks the owner chain again.
				int ret;
				RenderIndex ri;
				FindRenderIndex(out ri, out ret);
				return ret;
			}
		}

		public RenderIndex RenderIndex
		{
			get
			{
				int ret;
				RenderIndex ri;
				FindRenderIndex(out ri, out ret);
				return ri;
			}
		}

		public C1PrintDocument Document
		{
			get
			{
				RenderIndex ri = RenderIndex;
				if (ri != null)
					return ri.Document;
				return null;
			}
		}

		#region IOwnedCollectionItem Members
		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (IndexEntryCollection)value;
			}
		}
		#endregion

		#region ICollectionOwner Members
		void ICollectionOwner.OnClear(object sender)
		{
		}
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}
		void ICollectionOwner.OnInsert(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnInsertComplete(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnRemove(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion

		#region IStyleOwner Members
		object IStyleOwner.GetProp(int prid, C1.FenleVel.Scripting.IScriptContext context)
		{
			// An entry supplies no property values of its own and has no ambient parent, so these
			// members return null.
			return null;
		}
		object IStyleOwner.GetAmbientPropValue(int prid, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}
		object IStyleOwner.GetNonAmbientPropValue(int prid, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}
		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				return null;
			}
		}
		bool IStyleOwner.HasStyle
		{
			get { return _style != null; }
		}
		Style IStyleOwner.Style
		{
			get { return Style; }
		}
		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				// Dictionary and embedded fonts come from the document of the owning RenderIndex.
				// They are null while the entry is detached.
				C1PrintDocument doc = Document;
				return doc != null ? doc.Dictionary : null;
			}
		}
		EmbeddedFontCollection IStyleOwner.EmbeddedFonts
		{
			get
			{
				C1PrintDocument doc = Document;
				return doc != null ? doc.EmbeddedFonts : null;
			}
		}
		#endregion

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		#region IC1NativeSerializable Members
		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter ctx)
		{
			NS_Serialize(ctx);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader ctx)
		{
			NS_Deserialize(ctx);
		}
		#endregion

		/// <summary>
		/// Sets the shared flag on both styles, if they exist, and recurses into children. See-also
		/// entries are not visited.
		/// </summary>
		internal void PropagateStyleState(bool setSharedFlag)
		{
			if (_style != null)
				_style.SetSharedFlag(setSharedFlag);
			if (_seeAlsoStyle != null)
				_seeAlsoStyle.SetSharedFlag(setSharedFlag);
			if (HasChildren)
			{
				foreach (IndexEntry ie in Children)
					ie.PropagateStyleState(setSharedFlag);
			}
		}

		/// <summary>
		/// Applies the RenderIndex's style resolution to this entry's styles against the matching
		/// styles of relativeTo, and does nothing while detached. Reading relativeTo.Style or
		/// SeeAlsoStyle creates default styles on relativeTo if it had none.
		/// </summary>
		internal void ResolveStyles(IndexEntry relativeTo)
		{
			RenderIndex ri = RenderIndex;
			if (ri != null)
			{
				if (_style != null)
					ri.ResolveStyleProperties(_style, relativeTo.Style);
				if (_seeAlsoStyle != null)
					ri.ResolveStyleProperties(_seeAlsoStyle, relativeTo.SeeAlsoStyle);
				// Children are paired by position, and only when both entries have the same
				// non-zero number of children. Otherwise the subtrees are left alone.
				if (HasChildren && relativeTo.HasChildren && Children.Count == relativeTo.Children.Count)
				{
					for (int i = 0; i < Children.Count; ++i)
						Children[i].ResolveStyles(relativeTo.Children[i]);
				}
			}
		}
	}

	/// <summary>
	/// Typed collection of index entries. Each entry inserted or set in it passes through
	/// RenderIndex.EnsureParentReference once the base handling is done.
	/// </summary>
	public class IndexEntryCollection : OwnedCollection
	{

		internal IndexEntryCollection()
		{
		}

		internal IndexEntryCollection(ICollectionOwner owner) : base(owner)
		{
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			// Runs after the base class has stored the new entry, so the entry is already in place
			// when RenderIndex is called.
			RenderIndex.EnsureParentReference((IndexEntry)newValue);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			RenderIndex.EnsureParentReference((IndexEntry)value);
		}

		protected internal override Type GetItemType()
		{
			return typeof(IndexEntry);
		}

		public int Add(IndexEntry item)
		{
			return AddInt(item);
		}

		public void Remove(IndexEntry item)
		{
			RemoveInt(item);
		}

		public void Insert(int index, IndexEntry item)
		{
			InsertInt(index, item);
		}

		public IndexEntry this[int index]
		{
			get { return (IndexEntry)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}

	/// <summary>
	/// Per-level styles of a RenderIndex. Reading an index beyond the current count creates the
	/// missing styles.
	/// </summary>
	public class IndexEntryStyles : OwnedCollection
	{
		internal IndexEntryStyles()
		{
		}

		internal IndexEntryStyles(ICollectionOwner owner) : base(owner)
		{
		}

		internal Style FetchStyle(int index)
		{
			// Unlike the indexer, this does not grow the collection.
			return (Style)GetByIndex(index);
		}
		
		public RenderIndex Owner
		{
			// Assumes the collection is owned by a RenderIndex; the cast fails for any other
			// owner.
			get { return (RenderIndex)base.Owner; }
		}

		public Style this[int index]
		{
			get
			{
				// Adds default styles whose ambient parent is the owner's Style until index is
				// within range. For example, with Count 1, reading index 3 adds three styles and
				// returns the last one.
				while (index >= Count)
				{
					Style newStyle = Style.CreateDefaultStyle(Owner);
					newStyle.AmbientParent = Owner.Style;
					AddInt(newStyle);
				}
				return (Style)InnerList[index];
			}
		}
	}
}
