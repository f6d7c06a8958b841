namespace C1.Framework.Html
{
	/// <summary>
	/// Refuses every nested block tag, not only another p.
	/// </summary>
	internal class HtmlParagraph : HtmlDiv
	{
		// do not allow nested P elements
		// (otherwise, a P nested inside another P would SPLIT the outer P)
		public override bool CanNestDiv(string nestedDivTag)
		{
			return false;
		}

		// the P tag
		public override string Tag
		{
			get { return "p"; }
		}
	}
}
