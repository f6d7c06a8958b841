// copies of System.Web.UI classes
namespace C1.TalleRen
{
	/// <summary>
	/// Writes the begin tag, then the children, then the end tag. The base RenderChildren writes
	/// nothing, so subclasses override it to emit content.
	/// </summary>
	internal abstract class HtmlContainerControl : HtmlControl {
		public HtmlContainerControl(string tag) : base(tag) {
		}

		/// <summary>
		/// Defaults to a span tag.
		/// </summary>
		protected HtmlContainerControl() : this("span") {
		}

		public string InnerHtml {
			get;
			set;
		}

		public string InnerText {
			get;
			set;
		}

		public virtual void RenderControl(HtmlTextWriter writer) {
			RenderBeginTag(writer);
			RenderChildren(writer);
			RenderEndTag(writer);
		}

		protected virtual void RenderChildren(HtmlTextWriter writer) {
		}
	}
}
