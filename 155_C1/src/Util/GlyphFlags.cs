using System;

namespace C1.Util
{ 
	/// <summary>Info on location of glyphs and how they are to be displayed.</summary>
	[Flags]
	public enum GlyphFlags
		{
			/// <summary>No flags.</summary>
			None = 0,
			/// <summary>Character cells at start of glyph in cluster map.</summary>
			ClusterStart                     = 1,
			/// <summary>Start of uniform run of glyphs.
			/// Only valid on first glyph in GlyphPlan and is used for both Shaping/Placement.</summary>
			RunStart                         = 2,
			/// <summary>First glyph in a set of glyphs used with GSUB.</summary>
			GSubRunStart                  = 4,
			/// <summary>First glyph in a set of glyphs used with GPOS.</summary>
			GPosRunStart                  = 8,
			/// <summary>If a GPOS operation then break out of context.</summary>
			BreakGPosContext              = 16,
			/// <summary>Glyph is a vertical line and should be rotated by 90 degrees.</summary>
			Vertical            = 32,
			/// <summary>Rotate glyph by 90 degrees.</summary>
			Sideways = 64,
			/// <summary>The font resource wants to disable any Kerning of the glyph.</summary>
			NoKerning = 128,
			/// <summary>No joining character.</summary>
			XN = 0,
			/// <summary>Character is right joining (isol or final) eg. dalath.</summary>
			XR = 256,
			/// <summary>Character is left joining (init or medi) eg. beh.</summary>
			XL = 512,
			/// <summary>dual joining character eg. yeah.</summary>
			XM = 768,
			/// <summary>Arrabic joining mask (XR | XL | XN | XM).</summary>
			ArabicJoiningMask = 768,
			/// <summary>PutInline object here.</summary>
			IsInlineObject                 = 1024,
			/// <summary>Input was a tab.</summary>
			IsTab           = 2048,
			/// <summary>Use Roman baseline for alignment.</summary>
			RomanBaseline       = 0,
            /// <summary>Use Ideographic baseline for alignment.</summary>
            IdeographicBaseline           = 4096,
			/// <summary>Use Math baseline for alignment.</summary>
			MathBaseline          = 8192,
			/// <summary>Use a Hagning baseline for alignment.</summary>
			HangingBaseline      = 12288,
			/// <summary>Baseline mask of all 4 baseline definitions.</summary>
			BaselineMask = 12288,
			/// <summary>Unresolved glyph (ligature or combining mark).</summary>
			OtherClass          = 0,
			/// <summary>Glyph is base.</summary>
			BaseClass          = 16384,
			/// <summary>
			/// Glyph is a ligature; this is the class value 32768 inside ClassMask.
			/// </summary>
			LigatureClass      = 32768,
			/// <summary>Glyph is mark and forms ligature with both preceding and succeeding glyphs.</summary>
			MarkClass           = 49152,
			/// <summary>clear bits indicate class type.</summary>
			ClassMask           = 49152,
			/// <summary>Set when glyph doesn't advance in placement direction.</summary>
			NoAdvance = 65536,
			/// <summary>Tab for which a positioning shift is being requested.</summary>
			TabWithAlignment = 131072,
		}
}
