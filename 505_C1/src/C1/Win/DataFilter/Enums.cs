namespace C1.Win.DataFilter
{
	#region GlyphSize
	/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/GlyphSize/*' />
	public enum GlyphSize
	{
		/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/GlyphSize.Small/*' />
		Small,
		/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/GlyphSize.Medium/*' />
		Medium,
		/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/GlyphSize.Large/*' />
		Large,
	}
	#endregion GlyphSize

	#region CaptionGlyphType
	/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/CaptionGlyphType/*' />
	public enum CaptionGlyphType
	{
		/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/CaptionGlyphType.Default/*' />
		Default,
		/// <include file='..\..\Doc\C1.Win.DataFilter.xml' path='XmlDocs/CaptionGlyphType.Arrow/*' />
		Arrow,
	}
	#endregion CaptionGlyphType
}
