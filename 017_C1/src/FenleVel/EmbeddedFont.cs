using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Runtime.InteropServices;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Security.Permissions;
	using C1.FenleVel.Serialization;
	using C1.Util.Win;

	/// <summary>
	/// One font face in one style, with the code ranges to keep and, once loaded, the font bytes.
	/// Installing into GDI is shared across instances and reference-counted.
	/// </summary>
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public partial class EmbeddedFont : C1.FenleVel.Serialization.IC1SerializableObject, IDisposable
	{
		/// <summary>
		/// Font should be bolded for optimal display.
		/// </summary>
		internal const byte c_flgBold									= 0x01;
		/// <summary>
		/// Font should be italicized for optimal display.
		/// </summary>
		internal const byte c_flgItalic									= 0x02;
		/// <summary>
		/// The font can be embedded for previewing or printing on the machine of the user viewing or printing the document.
		/// Corresponds to an fsType value of zero.
		/// </summary>
		internal const byte c_flgCanEmbed								= 0x04;
		/// <summary>
		/// The font must be converted to a non-embeddable font prior to embedding.
		/// Corresponds to an fsType value of bit zero set to 1, but not bits 1 or 2.
		/// </summary>
		internal const byte c_flgMustObfuscate							= 0x08;
		/// <summary>
		/// The font can be subset prior to embedding.
		/// Corresponds to an fsType value of bit 8 set to 1.
		/// </summary>
		internal const byte c_flgCanSubset								= 0x10;
		/// <summary>
		/// Notification only. The app must not allow the embedding of the font in the document file.
		/// It should inform the user that the embedded font cannot be used, and ask the user if the document can be opened without it.
		/// If the user wishes to view or print the document, the application should use a non-embeddable font instance.
		/// Corresponds to an fsType value of bit 1 set to 1.
		/// </summary>
		internal const byte c_flgMustRestrict							= 0x20;
		/// <summary>
		/// Informes application that the font should be changed to a non-embeddable font instance before embedding.
		/// Corresponds to an fsType value of bit 0 set to 1, but not bits 1 or 2.
		/// </summary>
		internal const byte c_flgShouldObfuscate							= 0x40;

		/// <summary>
		/// The field names and XmlAttribute/XmlElement names form the saved layout and must stay
		/// stable for existing documents to load.
		/// </summary>
		[XmlAttribute("FontName")]
		private string _fontName;
		[XmlAttribute("CharSet")]
		private byte _charSet;
		[XmlAttribute("Flags")]
		[DefaultValue(0)]
		private byte _flags;
		[XmlElement("Ranges")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
		private ArrayList _codeRanges = new ArrayList();
		private byte[] _fontData;

		/// <summary>
		/// A single process-wide pool, so two documents carrying the same font share one installed
		/// copy.
		/// </summary>
		private static GdiPrivateFontCollection s_GdiFontCollection = new GdiPrivateFontCollection();
		/// <summary>
		/// Non-public FontFamily constructor taking a native GDI+ family handle; GetFontFamily uses
		/// it to wrap a cloned handle.
		/// </summary>
		private static ConstructorInfo s_FontFamilyConstructorInfo = typeof(FontFamily).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(IntPtr) }, null);
		private IntPtr _gdipFontCollection;


		internal EmbeddedFont()
		{

		}

		/// <summary>
		/// Bold and Italic must be set before CreateC1FontSubSet, which reads them to pick weight
		/// and slant; the values the font actually has then replace them.
		/// </summary>
		internal EmbeddedFont(string fontName, byte charSet, bool bold, bool italic)
		{
			_fontName = fontName;
			_charSet = charSet;
			Bold = bold;
			Italic = italic;
			// Calculate other flags:
			C1FontSubSet c1FontSubSet = CreateC1FontSubSet();
			CanEmbed = c1FontSubSet.CanEmbed;
			MustObfuscate = c1FontSubSet.MustObfuscate;
			CanSubset = c1FontSubSet.CanSubset;
			MustRestrict = c1FontSubSet.MustRestrict;
			ShouldObfuscate = c1FontSubSet.ShouldObfuscate;
			Bold = c1FontSubSet.IsBold;
			Italic = c1FontSubSet.IsItalic;
		}

		public EmbeddedFont(Font font)
		{
			_fontName = font.Name;
			_charSet = font.GdiCharSet;
			C1FontSubSet c1FontSubSet = new C1FontSubSet(font);
			Bold = c1FontSubSet.IsBold;
			Italic = c1FontSubSet.IsItalic;
			CanEmbed = c1FontSubSet.CanEmbed;
			MustObfuscate = c1FontSubSet.MustObfuscate;
			CanSubset = c1FontSubSet.CanSubset;
			MustRestrict = c1FontSubSet.MustRestrict;
			ShouldObfuscate = c1FontSubSet.ShouldObfuscate;
		}

		internal byte[] GetFontData()
		{
			// With no loaded bytes the subset is built from the installed system font each time;
			// the result is not cached in _fontData.
			if (_fontData == null || _fontData.Length == 0)
			{
				C1FontSubSet c1FontSubSet = CreateC1FontSubSet();
				if (_codeRanges.Count > 0)
				{
					foreach (C1FontSubSet.CodeRange codeRange in _codeRanges)
					{
						c1FontSubSet.AddCodeRange(codeRange);
					}
				}
				else
				{
					// No ranges recorded means the whole 0x0000..0xFFFF code space is kept.
					c1FontSubSet.AddCodeRange(new C1FontSubSet.CodeRange((ushort)0x0000, (ushort)0xFFFF));
				}
				byte[] data = c1FontSubSet.OutputBuffer;
				c1FontSubSet = null;
				return data;
			}
			return _fontData;
		}

		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[XmlElement("FontData")]
		private string SerializeFontData
		{
			// Calls GetFontData, so saving a document that was built in memory produces the subset
			// here.
			get { return System.Convert.ToBase64String(GetFontData()); }
			set { _fontData = System.Convert.FromBase64String(value); }
		}

		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "embeddedfonts")]
		private EmbeddedFontData OpenXmlFontData
		{
			get
			{
				return new EmbeddedFontData(GetFontData());
			}
			set
			{
				_fontData = value.Data;
			}
		}

		private C1FontSubSet CreateC1FontSubSet()
		{
			Win32.LOGFONT lc = new Win32.LOGFONT();
			lc.lfCharSet = _charSet;
			lc.lfFaceName = _fontName;
			// Negative lfHeight asks for a character height, not a cell height; only the face and
			// style matter for the subset.
			lc.lfHeight = -19;
			lc.lfWeight = Bold ? 700 : 400; //FONT_WEIGHT_NORMAL (400), FONT_WEIGHT_BOLD = (700)
			lc.lfItalic = Italic ? (byte)1 : (byte)0;
			IntPtr hFont = Win32.CreateFontIndirect(lc);
			try
			{
				return new C1FontSubSet((IntPtr)hFont);
			}
			finally
			{
				// The subset is built while the handle is alive, and the handle is freed even if
				// construction throws.
				Win32.DeleteObject(hFont);
			}
		}

		private void Error(string function, int errorCode)
		{
			throw new Exception(string.Format("{0} fails, error code: [{1}].", function, errorCode));
		}

		#region Code ranges

		#region class UshortList

		/// <summary>
		/// Represents list of ushorts
		/// </summary>
		private class UshortList : C1.FenleVel.Util.FastList
		{
			/// <summary>
			/// Each constructor keeps the values sorted and drops duplicates by binary search, e.g.
			/// "abca" gives 'a','b','c'.
			/// </summary>
			public UshortList(string s)
			{
				for (int i = 0; i < s.Length; i++)
				{
					ushort obj = (ushort)s[i];
					int index;
					if (!FindObjectIndex(obj, out index))
					{
						InnerList.Insert(index, obj);
					}
				}
			}

			public UshortList(ushort[] s)
			{
				for (int i = 0; i < s.Length; i++)
				{
					ushort obj = s[i];
					int index;
					if (!FindObjectIndex(obj, out index))
					{
						InnerList.Insert(index, obj);
					}
				}
			}

			public UshortList(UnicodeRangeEnum[] s)
			{
				for (int i = 0; i < s.Length; i++)
				{
					ushort obj = (ushort)s[i];
					int index;
					if (!FindObjectIndex(obj, out index))
					{
						InnerList.Insert(index, obj);
					}
				}
			}

			public ushort this[int index]
			{
				get { return (ushort)InnerList[index]; }
			}

			public int Count
			{
				get { return InnerList.Count; }
			}
		}
		#endregion

		/// <summary>
		/// Recalculates overlapping code ranges.
		/// </summary>
		private void PackCodeRanges()
		{
			// Pack:
			for (int i = 0; i < _codeRanges.Count; i++)
			{
				C1FontSubSet.CodeRange cr1 = (C1FontSubSet.CodeRange)_codeRanges[i];
				// j is advanced only when nothing is merged, since RemoveAt shifts the next item
				// into slot j.
				for (int j = i + 1; j < _codeRanges.Count; )
				{
					C1FontSubSet.CodeRange cr2 = (C1FontSubSet.CodeRange)_codeRanges[j];
					// Ranges that overlap or touch merge: [1,3] and [4,6] become [1,6]. cr1 is
					// changed in place, which assumes CodeRange is a reference type.
					if (cr1.First <= cr2.Last + 1 && cr2.First <= cr1.Last + 1)
					{
						cr1.First = Math.Min(cr1.First, cr2.First);
						cr1.Last = Math.Max(cr1.Last, cr2.Last);
						_codeRanges.RemoveAt(j);
					}
					else
					{
						j++;
					}
				}
			}
		}

		/// <summary>
		/// Adds single code value.
		/// </summary>
		/// <param name="code">Glyph code to be added.</param>
		private void AddGlyph(ushort code)
		{
			foreach (C1FontSubSet.CodeRange cr in _codeRanges)
			{
				// Code range contains this glyph:
				if (cr.First <= code && cr.Last >= code)
				{
					return;
				}
				// Extends an adjacent range by one instead of adding a new single-code range;
				// PackCodeRanges later joins ranges that now touch.
				if (code == cr.First - 1)
				{
					cr.First = code;
					return;
				}
				if (code == cr.Last + 1)
				{
					cr.Last = code;
					return;
				}
			}
			_codeRanges.Add(new C1FontSubSet.CodeRange(code, code));
		}

		/// <summary>
		/// Adds code range.
		/// </summary>
		/// <param name="first">Glyph to begin the range.</param>
		/// <param name="last">Glyph to end the range.</param>
		private void AddGlyphRange(ushort first, ushort last)
		{
			_codeRanges.Add(new C1FontSubSet.CodeRange(first, last));
		}

		private UnicodeRangeEnum GetUnicodeRangeForGlyph(ushort glyphCode)
		{
			foreach (UnicodeRange range in UnicodeRange.s_table)
			{
				if (glyphCode >= range.First && glyphCode <= range.Last)
				{
					return (UnicodeRangeEnum)range.Number;
				}
			}
			// Codes in no table entry fall back to Latin1Supplement.
			return UnicodeRangeEnum.Latin1Supplement;
		}

		/// <summary>
		/// Call this method to specify which glyphs will be included in EmbeddedFont.
		/// </summary>
		/// <param name="text">Text to be included in EmbeddedFont.</param>
		/// <param name="includeUnicodeRanges">If true the text will be reduced to the unicode ranges, each char belongs to.</param>
		public void AddGlyphs(string text, bool includeUnicodeRanges)
		{
			UshortList ushorts = new UshortList(text);

			if (includeUnicodeRanges)
			{
				// reduce text to array of UnicodeRanges.
				UnicodeRangeEnum[] ranges = new UnicodeRangeEnum[ushorts.Count];
				for (int i = 0; i < ranges.Length; i++)
				{
					ranges[i] = GetUnicodeRangeForGlyph(ushorts[i]);
				}
				// Rebuilding the list from range numbers removes duplicates, so each Unicode block
				// is added once.
				ushorts = new UshortList(ranges);
				// add full range to the code ranges 
				for (int i = 0; i < ushorts.Count; i++)
				{
					UnicodeRange range = UnicodeRange.GetRangeByNumber((byte)ushorts[i]);
					AddGlyphRange(range.First, range.Last);
				}
			}
			else
			{
				for (int i = 0; i < ushorts.Count; i++)
				{
					AddGlyph(ushorts[i]);
				}
			}

			// Keeps the saved range list compact after each call.
			PackCodeRanges();
		}

		/// <summary>
		/// Call this method to specify which glyphs will be included in the embedded font.
		/// </summary>
		/// <param name="text">Text to add.</param>
		public void AddGlyphs(string text)
		{
			AddGlyphs(text, false); // defaut: without unicode ranges 
		}

		/// <summary>
		/// Call this method to specify which glyphs will be included in the embedded font.
		/// </summary>
		/// <param name="first">Glyph to begin the range.</param>
		/// <param name="last">Glyph to end the range.</param>
		public void AddGlyphs(int first, int last)
		{
			// Each bound must fit in a ushort and first must not exceed last.
			if (first < 0 || first > ushort.MaxValue ||
				last < 0 || last > ushort.MaxValue ||
				first > last)
			{
				throw new ArgumentException();
			}
			AddGlyphRange((ushort)first, (ushort)last);
			PackCodeRanges();
		}

		/// <summary>
		/// Call this method to specify which glyphs will be included in the embedded font.
		/// </summary>
		public void AddGlyphs(UnicodeRangeEnum unicodeRange)
		{
			UnicodeRange range = GetRangeByEnum(unicodeRange);
			AddGlyphRange(range.First, range.Last);
			PackCodeRanges();
		}

		/// <summary>
		/// The enum's values are not the numbers of the UnicodeRange table (Cyrillic is 9 there 8,
		/// Bopomofo 151 there 92), so the block is found by its name, compared without spaces,
		/// hyphens and case; three names differ from the table's.
		/// </summary>
		private static UnicodeRange GetRangeByEnum(UnicodeRangeEnum unicodeRange)
		{
			switch (unicodeRange)
			{
				case UnicodeRangeEnum.ChineseJapaneseAndKoreanSymbolsAndPunctuation:
					return UnicodeRange.GetRangeByCode(0x3000);
				case UnicodeRangeEnum.Hangul:
					return UnicodeRange.GetRangeByCode(0xAC00);	// "Hangul Syllables"
				case UnicodeRangeEnum.Yi:
					return UnicodeRange.GetRangeByCode(0xA000);	// "Yi Syllables"
			}
			string name = unicodeRange.ToString();
			foreach (UnicodeRange range in UnicodeRange.s_table)
			{
				if (string.Compare(range.Name.Replace(" ", "").Replace("-", ""), name, StringComparison.OrdinalIgnoreCase) == 0)
					return range;
			}
			throw new ArgumentException();
		}

		#endregion

		#region Private font strorage

		#region class GdiPrivateFont

		/// <summary>
		/// Represents a FontFamily object constructed directly from font memory buffer.
		/// </summary>
		private class GdiPrivateFont : IDisposable
		{
			/// <summary>
			/// Font Family Name
			/// </summary>
			public string FontName;
			/// <summary>
			/// Windows GDI font resource handle (bigger or equal to 0x80000)
			/// </summary>
			public IntPtr FontHandle;
			/// <summary>
			/// Font file name when installing font into the older version of Windows.
			/// </summary>
			public string FontFileName;
			/// <summary>
			/// Reference count
			/// </summary>
			public int RefCount;
			/// <summary>
			/// Font Data buffer
			/// </summary>
			public byte[] FontData;

			public void Dispose()
			{
				// Covers both install paths: a memory resource on NT and a temporary font file on
				// older systems.
				if (FontHandle != IntPtr.Zero)
				{
					Win32.RemoveFontMemResourceEx(FontHandle);
					FontHandle = IntPtr.Zero;
				}
				if (FontFileName != null)
				{
					Win32.RemoveFontResource(FontFileName);
					// The temporary file is deleted only after RemoveFontResource releases it.
					System.IO.File.Delete(FontFileName);
					FontFileName = null;
				}
				FontName = null;
			}
		}
		#endregion
		#region class GdiPrivateFontCollection

		/// <summary>
		/// Provides a (Singleton) set of GdiPrivateFonts, installed from the EmbeddedFont class instances.
		/// </summary>
		private class GdiPrivateFontCollection : CollectionBase
		{
			private int IndexOf(string fontName)
			{
				int i = 0;
				for (i = 0; i < Count && this[i].FontName != fontName; i++)
				{
				}
				if (i >= Count)
				{
					i = -1;
				}
				return i;
			}

			public GdiPrivateFont InstallFont(EmbeddedFont embeddedFont)
			{
				lock (this)
				{
					// Check font face name in the pool:
					GdiPrivateFont gdiPrivateFont = this[embeddedFont.FontName];
					if (gdiPrivateFont == null)
					{
						// Check for the system installed font with the same name, system fonts are not replaced:
						InstalledFontCollection col = new InstalledFontCollection();
						try
						{
							foreach (System.Drawing.FontFamily fontFamily in col.Families)
							{
								// A system font with the same name wins: nothing is installed and
								// null is returned, leaving no reference to release.
								if (fontFamily.Name == embeddedFont.FontName)
								{
									// Duplicate font name, nothing is installed:
									return null;
								}
							}
						}
						finally
						{
							col.Dispose();
						}
						// No installed font with the same name:
						IntPtr fontHandle = IntPtr.Zero;
						// Install font in system:
						string fileName = null;
						// Platforms before Win32NT cannot add fonts from memory, so the bytes are
						// written to a temporary file.
						if (Environment.OSVersion.Platform < PlatformID.Win32NT) // Windows 95/98/ME
						{
							fileName = System.IO.Path.GetTempFileName();
							System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
							try
							{
								fs.Write(embeddedFont._fontData, 0, embeddedFont._fontData.Length);
							}
							finally
							{
								fs.Close();
							}
							Win32.AddFontResource(fileName);
						}
						else // Windows NT based systems
						{
							int pcFonts = 0;
							unsafe
							{
								fixed (byte* force = embeddedFont._fontData)
								{
									// Uses the bytes only while they are pinned by fixed.
									fontHandle = Win32.AddFontMemResourceEx((IntPtr)force, embeddedFont._fontData.Length, IntPtr.Zero, ref pcFonts);
								}
							}
							if (fontHandle == IntPtr.Zero)
							{
								throw new Exception("AddFontMemResourceEx fails.");
							}
						}
						gdiPrivateFont = new GdiPrivateFont();
						gdiPrivateFont.FontData = embeddedFont._fontData;
						gdiPrivateFont.FontName = embeddedFont.FontName;
						gdiPrivateFont.FontHandle = fontHandle;
						gdiPrivateFont.FontFileName = fileName;
						gdiPrivateFont.RefCount = 1;
						InnerList.Add(gdiPrivateFont);
					}
					else
					{
						// Check if this is same data:
						if (gdiPrivateFont.FontData.Length == embeddedFont._fontData.Length)
						{
							int i;
							for (i = 0; i < gdiPrivateFont.FontData.Length && gdiPrivateFont.FontData[i] == embeddedFont._fontData[i]; i++)
							{
							}
							// Same data, return same instance:
							if (i >= gdiPrivateFont.FontData.Length)
							{
								gdiPrivateFont.RefCount++;
								return gdiPrivateFont;
							}
						}
						// Different data for font with same name, warn the user:
						C1.FenleVel.Forms.WarningForm.ShowWarning(string.Format(
							Strings.EmbeddedFont.Errors.DuplicateFontNameWarning,
							embeddedFont.FontName), "Software\\VelteNor\\C1PrintDocument\\DisableDuplicateFontWarning");
						gdiPrivateFont.RefCount++;
					}
					// A differing-data match returns the existing entry and also increases
					// RefCount.
					return gdiPrivateFont;
				}
			}

			public void UninstallFont(EmbeddedFont embeddedFont)
			{
				lock (this)
				{
					GdiPrivateFont fontFamily = this[embeddedFont.FontName];
					if (fontFamily == null)
					{
						return;
					}
					// The GDI resource is removed only when the last user releases it.
					if (--fontFamily.RefCount == 0)
					{
						fontFamily.Dispose();
						InnerList.Remove(fontFamily);
					}
				}
			}
			/// <summary>
			/// Gets GdiPrivateFont object by index.
			/// </summary>
			public GdiPrivateFont this[int index]
			{
				get { return ((GdiPrivateFont)(InnerList[index])); }
			}
			/// <summary>
			/// Gets GdiPrivateFont by font face name.
			/// </summary>
			public GdiPrivateFont this[string fontName]
			{
				get
				{
					int index = IndexOf(fontName);
					if (index != -1)
					{
						return this[index];
					}
					return null;
				}
			}
		}
		#endregion

		#endregion

		#region EmbeddedFont properties

		public string FontName
		{
			get { return (_fontName != null) ? _fontName : string.Empty; }
		}

		public byte CharSet
		{
			get { return _charSet; }
		}

		public bool Bold
		{
			// All flag properties read and write bits of _flags, so they are saved through the
			// single Flags attribute.
			get { return Utils.GetFlag(_flags, c_flgBold); }
			internal set { Utils.SetFlag(ref _flags, c_flgBold, value); }
		}

		public bool Italic
		{
			get { return Utils.GetFlag(_flags, c_flgItalic); }
			internal set { Utils.SetFlag(ref _flags, c_flgItalic, value); }
		}

		public bool CanEmbed
		{
			get { return Utils.GetFlag(_flags, c_flgCanEmbed); }
			private set { Utils.SetFlag(ref _flags, c_flgCanEmbed, value); }
		}

		public bool MustObfuscate
		{
			get { return Utils.GetFlag(_flags, c_flgMustObfuscate); }
			private set { Utils.SetFlag(ref _flags, c_flgMustObfuscate, value); }
		}

		public bool CanSubset
		{
			get { return Utils.GetFlag(_flags, c_flgCanSubset); }
			private set { Utils.SetFlag(ref _flags, c_flgCanSubset, value); }
		}

		public bool MustRestrict
		{
			get { return Utils.GetFlag(_flags, c_flgMustRestrict); }
			private set { Utils.SetFlag(ref _flags, c_flgMustRestrict, value); }
		}

		public bool ShouldObfuscate
		{
			get { return Utils.GetFlag(_flags, c_flgShouldObfuscate); }
			private set { Utils.SetFlag(ref _flags, c_flgShouldObfuscate, value); }
		}

		#endregion

		/// <summary>
		/// The finalizer shares Dispose, which releases both the pooled GDI font and the private
		/// GDI+ collection.
		/// </summary>
		~EmbeddedFont()
		{
			Dispose();
		}

		public void Dispose()
		{
			s_GdiFontCollection.UninstallFont(this);
			if (_gdipFontCollection != IntPtr.Zero)
			{
				Win32.Gdip.GdipDeletePrivateFontCollection(out _gdipFontCollection);
				_gdipFontCollection = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
		}

		public unsafe FontFamily GetFontFamily()
		{
			string ffName = this._fontName;
			// Without embedded bytes, the family is resolved by name from installed fonts.
			if (_fontData == null || _fontData.Length == 0)
			{
				// Return system standart font:
				return new FontFamily(ffName);
			}
			// Use a GDI+ private font collection:
			int status;
			// The private collection is created once per instance and reused; Initialized reports
			// it.
			if (_gdipFontCollection == IntPtr.Zero)
			{
				status = Win32.Gdip.GdipNewPrivateFontCollection(out _gdipFontCollection);
				if (0 != status)
				{
					Error("GdipNewPrivateFontCollection", status);
				}
				fixed (byte* force = _fontData)
				{
					status = Win32.Gdip.GdipPrivateAddMemoryFont(new HandleRef(this, _gdipFontCollection), new HandleRef(null, (IntPtr)force), _fontData.Length);
					if (0 != status)
					{
						Error("GdipPrivateAddMemoryFont", status);
					}
				}
			}
			int pcFamilies;
			status = Win32.Gdip.GdipGetFontCollectionFamilyCount(new HandleRef(this, _gdipFontCollection), out pcFamilies);
			if (0 != status)
			{
				Error("GdipGetFontCollectionFamilyCount", status);
			}
			IntPtr[] gpfamilies = new IntPtr[pcFamilies];
			status = Win32.Gdip.GdipGetFontCollectionFamilyList(new HandleRef(this, _gdipFontCollection), pcFamilies, gpfamilies, out pcFamilies);
			if (0 != status)
			{
				Error("GdipGetFontCollectionFamilyList", status);
			}
			IntPtr cloneFontFamily;
			// Only the first family is used; the embedded data holds one face. The clone keeps the
			// family valid apart from the collection.
			status = Win32.Gdip.GdipCloneFontFamily(new HandleRef(null, gpfamilies[0]), out cloneFontFamily);
			if (0 != status)
			{
				Error("GdipCloneFontFamily", status);
			}
			ConstructorInfo ctor = s_FontFamilyConstructorInfo; 
			return (FontFamily)ctor.Invoke(new object[] { cloneFontFamily });
		}

		#region IC1SerializableObject Members

		void C1.FenleVel.Serialization.IC1SerializableObject.SetParent(object parent)
		{
		}

		void C1.FenleVel.Serialization.IC1SerializableObject.AfterDeserialization(SerializerBase serializer)
		{
			// Loaded fonts are installed into GDI as soon as deserialization finishes.
			s_GdiFontCollection.InstallFont(this);
		}

		string C1.FenleVel.Serialization.IC1SerializableObject.Text
		{
			get { return null; }
			set { }
		}
		#endregion

		public bool Initialized
		{
			get { return _gdipFontCollection != IntPtr.Zero; }
		}
	}

	/// <summary>
	/// Utility class for serialization purposes.
	/// </summary>
	internal class EmbeddedFontData
	{
		public byte[] Data;

		public EmbeddedFontData(byte[] data)
		{
			this.Data = data;
		}
	}
}
