/*
 * Holds the four-character OpenType table tags used to find table records, plus version strings
 * for the post table.
 */
namespace C1.Font {
	internal class Constant {
			public const string HEAD = "head";
			public const string CMAP = "cmap";
			public const string HHEA = "hhea";
			public const string HMTX = "hmtx";
			public const string MAXP = "maxp";
			public const string NAME = "name";
			public const string POST = "post";
			public const string GLYF = "glyf";
			public const string LOCA = "loca";
			/// <summary>
			/// Table tags are exactly four characters, so this tag keeps its trailing space to
			/// match.
			/// </summary>
			public const string CFF = "CFF ";
			// Post
			public const string VERSIONONEZERO = "1.0";
			public const string VERSIONTWOZERO = "2.0";
			public const string VERSIONTWOFIVE = "2.5";
			public const string VERSIONTHREEZERO = "3.0";
		}
}
