namespace C1.Win.NormeRel.UICustomization
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Media tag attribute names.
	/// </summary>
	internal static class MediaTagNames
	{
		/// <summary>
		/// Play attribute
		/// </summary>
		public const string Play = "play";
		/// <summary>
		/// Loop attribute
		/// </summary>
		public const string Loop = "loop";
		/// <summary>
		/// Movie attribute
		/// </summary>
		public const string Movie = "movie";
	}

	/// <summary>
	/// HTML attribute names.
	/// </summary>
	internal static class HtmlAttributeNames
	{
		/// <summary>
		/// Align attribute
		/// </summary>
		public const string Align = "align";
		/// <summary>
		/// VAlign attribute.
		/// </summary>
		public const string VAlign = "valign";
		/// <summary>
		/// Width attribute.
		/// </summary>
		public const string Width = "width";
		/// <summary>
		/// Height attribute.
		/// </summary>
		public const string Height = "height";
		/// <summary>
		/// Cellpadding attribute.
		/// </summary>
		public const string CellPadding = "cellpadding";
		/// <summary>
		/// Cellspacing attribute.
		/// </summary>
		public const string CellSpacing = "cellspacing";
		/// <summary>
		/// Border attribute.
		/// </summary>
		public const string Border = "border";
		/// <summary>
		/// RowSpan attribute.
		/// </summary>
		public const string RowSpan = "rowspan";
		/// <summary>
		/// ColSpan attribute.
		/// </summary>
		public const string ColSpan = "colspan";
		/// <summary>
		/// Summary attribute.
		/// </summary>
		public const string Summary = "summary";
		/// <summary>
		/// Source attribute.
		/// </summary>
		public const string Src = "src";
		/// <summary>
		/// Alt attribute.
		/// </summary>
		public const string Alt = "alt";
		/// <summary>
		/// Span attribute
		/// </summary>
		public const string Span = "span";
		/// <summary>
		/// Href attribute
		/// </summary>
		public const string Href = "href";
		/// <summary>
		/// Title attribute
		/// </summary>
		public const string Title = "title";
		/// <summary>
		/// Accesskey attribute
		/// </summary>
		public const string AccessKey = "accesskey";
		/// <summary>
		/// Tabindex attribute
		/// </summary>
		public const string TabIndex = "tabindex";
		/// <summary>
		/// Name attribute
		/// </summary>
		public const string Name = "name";
		/// <summary>
		/// Rel attribute
		/// </summary>
		public const string Rel = "rel";
		/// <summary>
		/// Target attribute
		/// </summary>
		public const string Target = "target";
		/// <summary>
		/// Value attribute
		/// </summary>
		public const string Value = "value";
		/// <summary>
		/// Type attribute
		/// </summary>
		public const string Type = "type";
		/// <summary>
		/// Play attribute
		/// </summary>
		public const string PlayAttribute = "play";
		/// <summary>
		/// Loop attribute
		/// </summary>
		public const string LoopAttribute = "loop";
		/// <summary>
		/// Classid attribute
		/// </summary>
		public const string ClassId = "classid";
		/// <summary>
		/// Pluginspage attribute
		/// </summary>
		public const string PluginsPage = "pluginspage";
		/// <summary>
		/// Codebase attribute
		/// </summary>
		public const string CodeBase = "codebase";
	}
}
