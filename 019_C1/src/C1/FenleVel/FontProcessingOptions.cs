/*
 * Holds four font settings for a document: font handling, the fallback font name, a flags word and
 * the glyph build mode. The constructor fills them from overridable defaults. It reads and writes
 * them through the native serializer. The defaults come from virtual properties, so a subclass
 * that overrides them changes what Reset restores and what ShouldSerialize and the per-property
 * ShouldSerialize methods treat as default. The native stream tags each value with a fixed index
 * from 1 to 4.
 */
using C1.FenleVel.NativeSerialization;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.FenleVel
{
	public class FontProcessingOptions : IC1NativeSerializable
	{
		internal const FontHandling FontHandlingDefault = FontHandling.None;
		internal const string FallbackFontNameDefault = "Arial Unicode MS";
		/// <summary>
		/// OldAlgorithmBit marks the bit in _rawFlags that stores UseOldSubstitutionAlgorithm. The
		/// whole flags word is serialized and copied as one value.
		/// </summary>
		internal const int OldAlgorithmBit = 1;
		internal const bool UseOldAlgorithmDefault = false;
		internal const EmbeddedFontsGlyphsBuildMode GlyphsBuildModeDefault = EmbeddedFontsGlyphsBuildMode.UsedChars;

		private FontHandling _fontsHandling;
		private string _substitutionFallbackFontName;
		private int _rawFlags;
		private EmbeddedFontsGlyphsBuildMode _EmbeddedFontsGlyphsBuildMode;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int OldAlgorithmMask = 1;
		/// <summary>
		/// These indices tag each field in the native stream. Changing them would make existing
		/// streams load into the wrong fields.
		/// </summary>
		private const int _propIndex_FontHandling = 1;
		private const int _propIndex_SubstitutionFallbackFontName = 2;
		private const int _propIndex_RawFlags = 3;
		private const int _propIndex_EmbeddedFontsGlyphsBuildMode = 4;
		
		public FontProcessingOptions()
		{
			// Reset calls the virtual Default properties from the constructor, so a subclass
			// override runs before the subclass's own constructor body. Such overrides must not
			// rely on fields that body sets.
			Reset();
		}

		internal virtual bool ShouldSerialize()
		{
			// True when any of the four stored values differs from its default. The name uses
			// string value equality, and the flags word is compared whole against
			// DefaultOptionBits.
			return _rawFlags != DefaultOptionBits
				|| _fontsHandling != DefaultFontHandling
				|| _substitutionFallbackFontName != DefaultFallbackFontName
				|| _EmbeddedFontsGlyphsBuildMode != DefaultGlyphsBuildMode;
		}
		internal virtual void NS_Serialize(NativeWriter w)
		{
			// All four fields are written every time, whether or not they hold defaults. The enums
			// go through int into the long field form.
			w.WriteLongField(_propIndex_FontHandling, (int)_fontsHandling);
			w.WriteStringField(_propIndex_SubstitutionFallbackFontName, _substitutionFallbackFontName);
			w.WriteInt32Field(_propIndex_RawFlags, _rawFlags);
			w.WriteLongField(_propIndex_EmbeddedFontsGlyphsBuildMode, (int)_EmbeddedFontsGlyphsBuildMode);
		}
		/// <summary>
		/// Each loop pass reads one property, and a false flag from the reader ends the list.
		/// </summary>
		internal virtual void NS_Deserialize(NativeReader r)
		{
			while (r.ReadBoolean()) NS_DeserializeProp(r);
		}
		internal virtual void NS_DeserializeProp(NativeReader r)
		{
			switch (r.FormatVersion)
			{
				case _propIndex_FontHandling:
					_fontsHandling = (FontHandling)(int)r.ReadLongValue();
					break;
				case _propIndex_SubstitutionFallbackFontName:
					_substitutionFallbackFontName = r.ReadString();
					break;
				case _propIndex_RawFlags:
					_rawFlags = r.ReadInt32();
					break;
				case _propIndex_EmbeddedFontsGlyphsBuildMode:
					_EmbeddedFontsGlyphsBuildMode = (EmbeddedFontsGlyphsBuildMode)(int)r.ReadLongValue();
					break;
			}
		}

		internal bool ShouldSerializeFontHandling()
		{
			return _fontsHandling != DefaultFontHandling;
		}

		internal void ResetFontHandling()
		{
			_fontsHandling = DefaultFontHandling;
		}

		internal bool ShouldSerializeSubstitutionFallbackFontName()
		{
			return _substitutionFallbackFontName != DefaultFallbackFontName;
		}

		internal void ResetSubstitutionFallbackFontName()
		{
			_substitutionFallbackFontName = DefaultFallbackFontName;
		}

		internal bool ShouldSerializeUseOldSubstitutionAlgorithm()
		{
			return UseOldSubstitutionAlgorithm != DefaultUseOldAlgorithm;
		}

		internal void ResetUseOldSubstitutionAlgorithm()
		{
			UseOldSubstitutionAlgorithm = DefaultUseOldAlgorithm;
		}

		internal bool ShouldSerializeEmbeddedFontsGlyphsBuildMode()
		{
			return _EmbeddedFontsGlyphsBuildMode != DefaultGlyphsBuildMode;
		}

		internal void ResetEmbeddedFontsGlyphsBuildMode()
		{
			_EmbeddedFontsGlyphsBuildMode = DefaultGlyphsBuildMode;
		}
		
		internal virtual FontHandling DefaultFontHandling { get { return FontHandling.None; } }
		internal virtual string DefaultFallbackFontName { get { return FallbackFontNameDefault; } }
		internal virtual bool DefaultUseOldAlgorithm { get { return UseOldAlgorithmDefault; } }
		internal virtual EmbeddedFontsGlyphsBuildMode DefaultGlyphsBuildMode { get { return EmbeddedFontsGlyphsBuildMode.UsedChars; } }
		/// <summary>
		/// Builds the default flags word from DefaultUseOldAlgorithm. It gives 0 when that is false
		/// and 1 when it is true, and 1 is the OldAlgorithmBit value.
		/// </summary>
		internal int DefaultOptionBits { get { return DefaultUseOldAlgorithm ? 1 : 0; } }

		public void AssignFrom(FontProcessingOptions source)
		{
			// Copies the whole flags word, so every bit moves together with the old-algorithm
			// setting. A null source throws NullReferenceException.
			_fontsHandling = source._fontsHandling;
			_substitutionFallbackFontName = source._substitutionFallbackFontName;
			_rawFlags = source._rawFlags;
			_EmbeddedFontsGlyphsBuildMode = source._EmbeddedFontsGlyphsBuildMode;
		}

		public void Reset()
		{
			_fontsHandling = DefaultFontHandling;
			_substitutionFallbackFontName = DefaultFallbackFontName;
			_rawFlags = DefaultOptionBits;
			_EmbeddedFontsGlyphsBuildMode = DefaultGlyphsBuildMode;
		}

		[XmlAttribute("FontHandling")]
		[C1.FenleVel.Localization.C1Description("FontProcessingOptions.FontHandling", "Indicates how font embedding and substitution are handled by the current C1PrintDocument or TalleRen.")]
		public FontHandling FontHandling
		{
			get { return _fontsHandling; }
			set { _fontsHandling = value; }
		}
		
		[XmlAttribute("SubstitutionFallbackFontName")]
		[C1.FenleVel.Localization.C1Description("FontProcessingOptions.SubstitutionFallbackFontName", "Specifies the name of a font used when a document or report cannot find a suitable font to display a text.")]
		public string SubstitutionFallbackFontName
		{
			get { return _substitutionFallbackFontName; }
			set { _substitutionFallbackFontName = value; }
		}

		[XmlAttribute("UseOldSubstitutionAlgorithm")]
		[C1.FenleVel.Localization.C1Description("FontProcessingOptions.UseOldSubstitutionAlgorithm", "Specifies whether to use the old (prior to 2013v1 release) algorithm of font substitution.")]
		[System.ComponentModel.Browsable(false)]
		[Obsolete]
		public bool UseOldSubstitutionAlgorithm
		{
			// The flag has no field of its own and lives in _rawFlags at OldAlgorithmBit, so it is
			// saved as part of the RawFlags value.
			get { return Utils.ad(_rawFlags, OldAlgorithmBit); }
			set { Utils.ae(ref _rawFlags, OldAlgorithmBit, value); }
		}

		[XmlAttribute("EmbeddedFontsGlyphsBuildMode")]
		[C1.FenleVel.Localization.C1Description("FontProcessingOptions.EmbeddedFontsGlyphsBuildMode", "Specifies method used to build glyphs of EmbeddedFont")]
		public EmbeddedFontsGlyphsBuildMode EmbeddedFontsGlyphsBuildMode
		{
			get { return _EmbeddedFontsGlyphsBuildMode; }
			set { _EmbeddedFontsGlyphsBuildMode = value; }
		}

		#region ** IC1Serializable
		/// <summary>
		/// The explicit interface methods forward to the internal virtual methods, so a subclass
		/// extends serialization by overriding those.
		/// </summary>
		void IC1NativeSerializable.Serialize(NativeWriter w) { NS_Serialize(w); }
		void IC1NativeSerializable.Deserialize(NativeReader r) { NS_Deserialize(r); }
		#endregion ** IC1Serializable
	}
}
