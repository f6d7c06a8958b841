/*
 * Turns a Style into inline CSS text by rendering it on a throwaway tag. The writer records each
 * style attribute as "name:value;".
 */
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.Util
{
	class StyleCapturingWriter : HtmlTextWriter
	{
		/// <summary>
		/// Accumulates across every tag this writer renders and is never reset by rendering.
		/// </summary>
		private string value = string.Empty;
		internal StyleCapturingWriter(TextWriter writer)
			: base(writer)
		{
		}

		internal StyleCapturingWriter()
			: base(new System.IO.StringWriter())
		{
		}

		protected override bool OnStyleAttributeRender(string name, string value, HtmlTextWriterStyle key)
		{
			// Records the pair and still returns the base decision, so rendering itself is
			// unchanged.
			this.value += name + ":" + value + ";";
			return base.OnStyleAttributeRender(name, value, key);
		}
		public string StyleText
		{
			get { return value; }
			set { this.value = value; }
		}
	}

	/// <summary>
	/// Returns string representations of style based on the presence of various control elements
	/// </summary>
	public class StyleTranslator
	{
		public static string ToHTML(Style style)
		{
			StyleCapturingWriter writer = new StyleCapturingWriter();
			style.AddAttributesToRender(writer);
			// The style attributes are only written, and recorded, when a tag is opened; the
			// markup goes to the writer's StringWriter and is discarded.
			writer.RenderBeginTag("fake");
			writer.RenderEndTag();

			return writer.StyleText;
		}
	}
}
