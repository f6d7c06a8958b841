using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;
using C1.Util;

/// <summary>
/// Base for page sections that lay out one optional render object per page; it acts as its own
/// layout host, container and name lookup, and exposes at most one object.
/// </summary>
internal abstract class PageSectionBase : IRenderObjectContainer, ILayoutHost, IRenderObjectLookup
{
	private C1PrintDocument _document;

	private RenderFragmentStack _layoutState;

	private ResolvedPage _resolvedPage;

	public abstract PageArea GetPageArea(C1Page page);

	public abstract RenderObject SectionObject { get; }

	public PageSectionBase(C1PrintDocument document)
	{
		_document = document;
	}

	/// <summary>
	/// Clears per-page layout state so the next page starts fresh; both fields must be reset
	/// together or a stale page could be reused.
	/// </summary>
	protected internal virtual void ResetState()
	{
		_layoutState = null;
		_resolvedPage = null;
	}

	/// <summary>
	/// By default no coordinate is resolved here, so the layout engine keeps its own origin;
	/// overlays override this.
	/// </summary>
	protected virtual void ResolveAreaOrigin(RenderFragment fragment, ref PageAreaBase pageArea, ref double x, ref double y, out bool xResolved, out bool yResolved)
	{
		xResolved = false;
		yResolved = false;
	}

	protected virtual ResolvedPage GetResolvedPage()
	{
		return _resolvedPage;
	}

	protected virtual PageAreaBase GetSectionArea()
	{
		return _resolvedPage;
	}

	/// <summary>
	/// Places a fragment and, recursively, its children at absolute positions. Only a root fragment
	/// gets its bounds set and is added to the page; child positions are computed from the parent
	/// origin plus the child's own bounds and offset, e.g. parent at x 10 with a child at left 5
	/// and offset 2 gives 17.
	/// </summary>
	internal void PlaceFragment(RenderFragment fragment, PageAreaBase pageArea, double x, double y, double width, double height)
	{
		FragmentResolvedInfo info = fragment.RenderObject.ResolvedInfo;
		fragment.RenderObject.Fragments.Add(fragment);
		fragment.PageArea = pageArea;
		if (fragment.Parent == null)
		{
			fragment.Bounds = new RectangleD(x, y, width, height);
			fragment.PageArea.Page.Fragments.Add(fragment);
		}
		// Resolved info is recorded for every fragment, root or child, so lookups by object can
		// find its page area and corners.
		info.SetLeftTop(pageArea, x, y);
		info.SetRightBottom(pageArea, x + width, y + height);
		if (fragment.HasChildren)
		{
			double offsetX = fragment.ChildOffsetX;
			double offsetY = fragment.ChildOffsetY;
			foreach (RenderFragment child in fragment.Children)
			{
				PlaceFragment(child, pageArea, x + child.Bounds.Left + offsetX, y + child.Bounds.Top + offsetY, child.Bounds.Width, child.Bounds.Height);
			}
		}
		// Must follow the child loop so a fragment is finished only after its whole subtree has
		// been placed.
		fragment.ResolvingFinished();
	}

	internal void LayoutFragmentInSection(RenderFragment fragment)
	{
		FragmentResolvedInfo info = fragment.RenderObject.ResolvedInfo;
		// Offsets are zeroed first so placement uses only the coordinates resolved into the
		// object's info.
		fragment.SetOffset(0.0, 0.0);
		PlaceFragment(fragment, info.LeftTopPageArea, info.Left, info.Top, info.Width, info.Height);
		fragment.RenderObject.ResolvingFinished();
	}

	/// <summary>
	/// Lays out a copy of the section object rather than the shared one, so each page gets
	/// independent fragments. Returns null when the current page layout defines no such section.
	/// </summary>
	internal RenderFragment CreateFragment()
	{
		RenderObject sectionObject = SectionObject;
		if (sectionObject == null)
		{
			return null;
		}
		RenderObject copy = sectionObject.Clone();
		copy.PrepareLayout();
		// The copy is detached from its layout owner after preparation.
		copy.LayoutOwner = null;
		return copy.MainFragment;
	}

	public C1PrintDocument Document
	{
		get
		{
			return _document;
		}
	}

	public ResolvedPage ResolvedPage
	{
		get
		{
			return _resolvedPage;
		}
		set
		{
			_resolvedPage = value;
		}
	}

	RenderFragmentStack ILayoutHost.CurrentLayoutState
	{
		get
		{
			return _layoutState;
		}
		set
		{
			_layoutState = value;
		}
	}

	void ILayoutHost.ResolveAreaOrigin(RenderFragment fragment, ref PageAreaBase pageArea, ref double x, ref double y, out bool xResolved, out bool yResolved)
	{
		ResolveAreaOrigin(fragment, ref pageArea, ref x, ref y, out xResolved, out yResolved);
	}

	void ILayoutHost.ResolveFragment(RenderFragment fragment)
	{
		LayoutFragmentInSection(fragment);
	}

	/// <summary>
	/// Sections cannot move content to another page, so a layout change request is reported as a
	/// document error and left not done.
	/// </summary>
	void ILayoutHost.HandleLayoutChange(LayoutRequest request, PageAreaBase pageArea, out PageAreaBase newPageArea, out bool done)
	{
		newPageArea = null;
		done = false;
		Document.AddWarning(GenerateErrorEnum.LayoutChange, null, Strings.DocumentTitle.Errors.DoLayoutChange);
	}

	PageArea ILayoutHost.GetPageArea(ResolvedPage page)
	{
		return GetPageArea(page.Page);
	}

	/// <summary>
	/// Sections occupy a single page, so there is never a next or previous page to flow into.
	/// </summary>
	ResolvedPage ILayoutHost.GetNextResolvedPage(int index)
	{
		return null;
	}

	ResolvedPage ILayoutHost.GetPreviousResolvedPage(int index)
	{
		return null;
	}

	ResolvedPage ILayoutHost.SectionPage
	{
		get
		{
			return GetResolvedPage();
		}
	}

	PageAreaBase ILayoutHost.SectionArea
	{
		get
		{
			return GetSectionArea();
		}
	}

	IDocumentPart IRenderObjectContainer.DocumentPart
	{
		get
		{
			return null;
		}
	}

	RenderObject IRenderObjectContainer.RenderObject
	{
		get
		{
			return null;
		}
	}

	int IRenderObjectContainer.RenderObjectCount
	{
		get
		{
			if (SectionObject == null)
			{
				return 0;
			}
			return 1;
		}
	}

	RenderObject IRenderObjectContainer.this[int index]
	{
		get
		{
			if (index != 0)
			{
				return null;
			}
			return SectionObject;
		}
	}

	int IRenderObjectContainer.IndexOfRenderObject(RenderObject renderObject)
	{
		// Identity comparison, so only the exact section object instance has index zero.
		if ((object)SectionObject != (object)renderObject)
		{
			return -1;
		}
		return 0;
	}

	void IRenderObjectContainer.CheckRenderObjectName(RenderObject renderObject, string name)
	{
	}

	IRenderObjectLookup IRenderObjectLookup.ParentLink
	{
		get
		{
			return null;
		}
	}

	IRenderObjectLookup IRenderObjectLookup.ChildLink
	{
		get
		{
			return null;
		}
	}

	IRenderObjectLookup IRenderObjectLookup.SiblingLink
	{
		get
		{
			return null;
		}
	}

	IRenderObjectLookup IRenderObjectLookup.FindByName(string text)
	{
		RenderObject sectionObject = SectionObject;
		if (sectionObject == null)
		{
			return null;
		}
		// Name matching ignores case.
		if (string.Compare(sectionObject.Name, text, ignoreCase: true) != 0)
		{
			return null;
		}
		return sectionObject.MainFragment;
	}

	IRenderObjectLookup IRenderObjectLookup.FindById(int id)
	{
		RenderObject sectionObject = SectionObject;
		if (sectionObject == null)
		{
			return null;
		}
		if (sectionObject.Id != id)
		{
			return null;
		}
		return sectionObject.MainFragment;
	}
}

internal abstract class HeaderFooterSectionBase : PageSectionBase
{
	public HeaderFooterSectionBase(C1PrintDocument document)
		: base(document)
	{
	}
}

internal class HeaderSection : HeaderFooterSectionBase
{
	public HeaderSection(C1PrintDocument document)
		: base(document)
	{
	}

	/// <summary>
	/// Requires ResolvedPage to be set before layout; a null page throws here.
	/// </summary>
	protected override PageAreaBase GetSectionArea()
	{
		return ResolvedPage.Header;
	}

	public override PageArea GetPageArea(C1Page page)
	{
		return page.ResolvedPage.Header;
	}

	public override RenderObject SectionObject
	{
		get
		{
			if (Document.CurrentPageLayout != null)
			{
				return Document.CurrentPageLayout.PageHeader;
			}
			return null;
		}
	}
}

internal class FooterSection : HeaderFooterSectionBase
{
	public FooterSection(C1PrintDocument document)
		: base(document)
	{
	}

	protected override PageAreaBase GetSectionArea()
	{
		return ResolvedPage.Footer;
	}

	public override PageArea GetPageArea(C1Page page)
	{
		return page.ResolvedPage.Footer;
	}

	public override RenderObject SectionObject
	{
		get
		{
			if (Document.CurrentPageLayout != null)
			{
				return Document.CurrentPageLayout.PageFooter;
			}
			return null;
		}
	}
}

internal abstract class PageOverlayBase : PageSectionBase
{
	public PageOverlayBase(C1PrintDocument document)
		: base(document)
	{
	}

	/// <summary>
	/// Overlays and watermarks always anchor to the whole resolved page's top-left, not to a header
	/// or footer area, while still leaving both coordinates unresolved.
	/// </summary>
	protected override void ResolveAreaOrigin(RenderFragment fragment, ref PageAreaBase pageArea, ref double x, ref double y, out bool xResolved, out bool yResolved)
	{
		pageArea = ResolvedPage;
		x = pageArea.Bounds.X;
		y = pageArea.Bounds.Y;
		xResolved = false;
		yResolved = false;
	}
}

internal class WatermarkSection : PageOverlayBase
{
	public WatermarkSection(C1PrintDocument document)
		: base(document)
	{
	}

	public override PageArea GetPageArea(C1Page page)
	{
		return page.ResolvedPage;
	}

	public override RenderObject SectionObject
	{
		get
		{
			if (Document.CurrentPageLayout != null)
			{
				return Document.CurrentPageLayout.Watermark;
			}
			return null;
		}
	}
}

internal class OverlaySection : PageOverlayBase
{
	public OverlaySection(C1PrintDocument document)
		: base(document)
	{
	}

	public override PageArea GetPageArea(C1Page page)
	{
		return page.ResolvedPage;
	}

	public override RenderObject SectionObject
	{
		get
		{
			if (Document.CurrentPageLayout != null)
			{
				return Document.CurrentPageLayout.Overlay;
			}
			return null;
		}
	}
}

namespace C1.FenleVel
{
#if !PRINT_CORE // the shorter copy: 017's EmbeddedFont.cs builds EmbeddedFont
	[C1ClassSerialization(true)]
	public class EmbeddedFont : IC1NativeSerializable, IC1SerializableObject
	{
		internal const byte BoldFlag = 1;

		internal const byte ItalicFlag = 2;

		internal const byte CanEmbedFlag = 4;

		internal const byte MustObfuscateFlag = 8;

		internal const byte CanSubsetFlag = 16;

		internal const byte MustRestrictFlag = 32;

		internal const byte ShouldObfuscateFlag = 64;

		[XmlAttribute("FontName")]
		private string _fontName;

		[XmlAttribute("CharSet")]
		private byte _charSet;

		/// <summary>
		/// Bit set combining the style and licensing flags below; bit values must stay stable
		/// because they are serialized.
		/// </summary>
		[XmlAttribute("Flags")]
		[DefaultValue(0)]
		private byte _flags;

		private byte[] _fontData;

		/// <summary>
		/// Process-wide cache of families loaded from font data, keyed by name and data length,
		/// shared by all instances under a type lock.
		/// </summary>
		private static Dictionary<string, FontFamily> _fontFamilies;

		/// <summary>
		/// Collections backing the cached families; they are kept alive for the life of the process.
		/// </summary>
		private static List<PrivateFontCollection> _fontCollections = new List<PrivateFontCollection>();

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int SerializationVersion = 1;

		private const int PI_FontName = 1;

		private const int PI_CharSet = 2;

		private const int PI_Flags = 3;

		private const int PI_CodeRanges = 4;

		private const int PI_FontData = 5;

		[XmlElement("Ranges")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private CodeRanges _codeRanges = new CodeRanges();

		static EmbeddedFont()
		{
			_fontFamilies = new Dictionary<string, FontFamily>();
		}

		internal EmbeddedFont()
		{
		}

		internal EmbeddedFont(FontSubSet subSet)
		{
			// Subset-built fonts always get charset 1, unlike the public constructor, which takes
			// the font's own GDI charset.
			_charSet = 1;
			AssignFromSubSet(subSet);
		}

		public EmbeddedFont(Font font)
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}
			FontSubSet fontSubSet = FontSubSet.GetFontSubSet(font.OriginalFontName, font.Bold, font.Italic);
			if (fontSubSet.IsInvalid)
			{
				throw new ArgumentException(string.Format("Can not read data for font [{0}].", font.Name), "font");
			}
			if (!fontSubSet.CanEmbed)
			{
				throw new ArgumentException(string.Format("Font [{0}] can not be embedded.", font.Name), "font");
			}
			_charSet = font.GdiCharSet;
			AssignFromSubSet(fontSubSet);
		}

		internal virtual void NS_Serialize(NativeWriter writer)
		{
			writer.Write(1, _fontName);
			writer.Write(2, _charSet);
			writer.Write(3, _flags, 0);
			writer.Write(4, _codeRanges, PlainListSerializer.Instance, false);
			// Written from BuildFontData, so serialization may generate the font bytes on demand
			// rather than use stored data.
			writer.Write(5, BuildFontData());
		}

		internal virtual void NS_Deserialize(NativeReader reader)
		{
			while (reader.Read())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(NativeReader reader)
		{
			switch (reader.CurrentAnchor)
			{
			case 1:
				_fontName = reader.ReadString();
				break;
			case 2:
				_charSet = reader.ReadByte();
				break;
			case 3:
				_flags = reader.ReadByte();
				break;
			case 4:
				reader.ReadObject(_codeRanges, PlainListSerializer.Instance, null);
				break;
			case 5:
				_fontData = reader.ReadBytes();
				break;
			}
		}

		/// <summary>
		/// Returns stored data when present; otherwise builds it from the installed font, limited
		/// to the collected code ranges, or the full range when none were added. Returns null when
		/// the font cannot be read or embedded.
		/// </summary>
		internal byte[] BuildFontData()
		{
			byte[] data2;
			if (_fontData == null || _fontData.Length == 0)
			{
				FontSubSet fontSubSet = FontSubSet.GetFontSubSet(_fontName, Bold, Italic);
				if (!fontSubSet.CanEmbed || fontSubSet.IsInvalid)
				{
					return null;
				}
				FontBuilder fontBuilder = new FontBuilder();
				if (((List<CodeRange>)_codeRanges).Count > 0)
				{
					data2 = fontBuilder.GetFontData(fontSubSet, _codeRanges, withHeader: true);
				}
				else
				{
					data2 = fontBuilder.GetFontData(fontSubSet, FontBuilder.FullCodeRange, withHeader: true);
				}
			}
			else
			{
				data2 = _fontData;
			}
			return data2;
		}

		[XmlElement("FontData")]
		[C1C1dOnlySerializable]
		private string SerializeFontData
		{
			get
			{
				byte[] array = BuildFontData();
				if (array != null && array.Length != 0)
				{
					return Convert.ToBase64String(array);
				}
				return null;
			}
			set
			{
				_fontData = Convert.FromBase64String(value);
			}
		}

		[C1OpenXmlSerialization(true, "embeddedfonts")]
		[C1OpenXmlOnlySerializable]
		private C1.FenleVel.Serialization.Serializer.EmbeddedFontPayload OpenXmlFontData
		{
			get
			{
				return new C1.FenleVel.Serialization.Serializer.EmbeddedFontPayload(BuildFontData());
			}
			set
			{
				_fontData = value.Data;
			}
		}

		private void AssignFromSubSet(FontSubSet data)
		{
			_fontName = data.FontFamilyName;
			Bold = data.CoreFontBold;
			Italic = data.CoreFontItalic;
			CanEmbed = data.CanEmbed;
			MustObfuscate = data.MustObfuscate;
			CanSubset = data.CanSubset;
			MustRestrict = data.MustRestrict;
			// Always set, whatever the source font reports.
			ShouldObfuscate = true;
		}

		internal void AddCodeRange(CodeRangeInfo range)
		{
			_codeRanges.Add((char)range.Start, (char)range.End);
		}

		public void AddGlyphs(string text, bool includeUnicodeRanges)
		{
			if (includeUnicodeRanges)
			{
				for (int i = 0; i < text.Length; i++)
				{
					CodeRangeInfo range = global::CodeRangeInfo.FromChar(text[i]);
					_codeRanges.Add((char)range.Start, (char)range.End);
				}
				return;
			}
			for (int j = 0; j < text.Length; j++)
			{
				_codeRanges.Add(text[j]);
			}
		}

		public void AddGlyphs(string text)
		{
			AddGlyphs(text, includeUnicodeRanges: false);
		}

		/// <summary>
		/// Both ends must lie in 0 through 65535 and be ordered, since they are narrowed to char;
		/// for example 65 and 90 add one range.
		/// </summary>
		public void AddGlyphs(int first, int last)
		{
			if (first < 0 || first > 65535 || last < 0 || last > 65535 || first > last)
			{
				throw new ArgumentException();
			}
			_codeRanges.Add((char)first, (char)last);
		}

		public void AddGlyphs(UnicodeRangeEnum unicodeRange)
		{
			CodeRangeInfo range = global::CodeRangeInfo.FromUnicodeRange(unicodeRange);
			_codeRanges.Add((char)range.Start, (char)range.End);
		}

		[CLSCompliant(false)]
		public void AddGlyphs(CodeRanges codeRanges)
		{
			_codeRanges.Add((IEnumerable<CodeRange>)codeRanges);
		}

		/// <summary>
		/// Without font data the family is looked up by name among installed fonts. Otherwise the
		/// data is loaded into a private collection once per name and length and cached.
		/// </summary>
		public unsafe FontFamily GetFontFamily()
		{
			if (_fontData == null || _fontData.Length == 0)
			{
				return new FontFamily(_fontName);
			}
			string key = string.Format("{0}_{1}", _fontName, _fontData.Length);
			lock (typeof(EmbeddedFont))
			{
				// The lock is released before loading, so two threads may load the same key and
				// the second Add would throw on the duplicate key.
				if (_fontFamilies.ContainsKey(key))
				{
					return _fontFamilies[key];
				}
			}
			PrivateFontCollection privateFontCollection = new PrivateFontCollection();
			{
				// The buffer is pinned only for the AddMemoryFont call.
				fixed (byte* ptr = _fontData)
				{
					privateFontCollection.AddMemoryFont(new IntPtr(ptr), _fontData.Length);
				}
				FontFamily fontFamily = privateFontCollection.Families[0];
				lock (typeof(EmbeddedFont))
				{
					_fontFamilies.Add(key, fontFamily);
					_fontCollections.Add(privateFontCollection);
				}
				return fontFamily;
			}
		}

		public string FontName
		{
			get
			{
				if (_fontName != null)
				{
					return _fontName;
				}
				return string.Empty;
			}
		}

		public byte CharSet => _charSet;

		public bool Bold
		{
			get
			{
				return Utils.HasByteFlag(_flags, 1);
			}
			internal set
			{
				Utils.SetByteFlag(ref _flags, 1, value);
			}
		}

		public bool Italic
		{
			get
			{
				return Utils.HasByteFlag(_flags, 2);
			}
			internal set
			{
				Utils.SetByteFlag(ref _flags, 2, value);
			}
		}

		public FontStyle Style
		{
			get
			{
				FontStyle result = FontStyle.Regular;
				if (Bold)
				{
					result |= FontStyle.Bold;
				}
				if (Italic)
				{
					result |= FontStyle.Italic;
				}
				return result;
			}
		}

		public bool CanEmbed
		{
			get
			{
				return Utils.HasByteFlag(_flags, 4);
			}
			private set
			{
				Utils.SetByteFlag(ref _flags, 4, value);
			}
		}

		public bool MustObfuscate
		{
			get
			{
				return Utils.HasByteFlag(_flags, 8);
			}
			private set
			{
				Utils.SetByteFlag(ref _flags, 8, value);
			}
		}

		public bool CanSubset
		{
			get
			{
				return Utils.HasByteFlag(_flags, 16);
			}
			private set
			{
				Utils.SetByteFlag(ref _flags, 16, value);
			}
		}

		public bool MustRestrict
		{
			get
			{
				return Utils.HasByteFlag(_flags, 32);
			}
			private set
			{
				Utils.SetByteFlag(ref _flags, 32, value);
			}
		}

		public bool ShouldObfuscate
		{
			get
			{
				return Utils.HasByteFlag(_flags, 64);
			}
			private set
			{
				Utils.SetByteFlag(ref _flags, 64, value);
			}
		}

		public byte[] FontData => _fontData;

		/// <summary>
		/// Reports whether any embedded font has been loaded in the process, not whether this
		/// instance has.
		/// </summary>
		public bool Initialized => _fontFamilies.Count > 0;

		[CLSCompliant(false)]
		public CodeRanges CodeRanges => _codeRanges;

		void IC1SerializableObject.SetParent(object parent)
		{
		}

		void IC1SerializableObject.AfterDeserialization(SerializerBase serializer)
		{
			SerializationPostProcessor.Process(this);
		}

		string IC1SerializableObject.Text
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		void IC1NativeSerializable.Serialize(NativeWriter writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(NativeReader reader)
		{
			NS_Deserialize(reader);
		}
	}
#endif
}
