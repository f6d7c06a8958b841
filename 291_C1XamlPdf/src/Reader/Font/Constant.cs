namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Container class that has constant declaration for font parsing.
	/// </summary>
	internal class Constant
	{
		//Required tags and CodePoints (CP)
		public const string HEAD = "head";
		/// <summary>
		/// Tags are the exact four-character table names, case included. The CFF tag keeps its
		/// trailing space, so trimming it would stop matches.
		/// </summary>
		public const string CMAP = "cmap";
		public const string HHEA = "hhea";
		public const string HMTX = "hmtx";
		public const string MAXP = "maxp";
		public const string NAME = "name";
		public const string POST = "post";

		//outline data for TrueType-based OpenType fonts
		public const string GLYF = "glyf";
		public const string LOCA = "loca";

		//outline data for Post_Script-based OpenType fonts
		public const string CFF  = "CFF ";	//Compact Font Format Table (CFF) in version 1.0 all codes are one byte wide (CFF 1.0 can have at most 65535 glyphs)
		//CFF2 / PostScript outlines - in the latest versions of the CFF Table the codes are Int32
		//VORG - The Vertical Origin (VORG) table is recommended for CFF fonts containing glyphs with vertical metrics.

		//Version
		public const string VERSIONONEZERO   = "1.0";
		/// <summary>
		/// Versions are kept as text, so they compare as strings, not as numbers.
		/// </summary>
		public const string VERSIONTWOZERO = "2.0";
		public const string VERSIONTWOFIVE = "2.5";//(Deprecated; not recommended for use in new fonts)
		public const string VERSIONTHREEZERO = "3.0";
	}
}
