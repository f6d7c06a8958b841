using System;
using System.Web;
using System.Web.UI;

namespace C1.Web.C1WebReport
{
	using System.Collections;

	/// <summary>
	/// Used in server controls to writer <![CDATA[<IMG SRC="... />]]> elements that will
	/// be automatically preloaded by browers taht support this feature (mostly IE).
	/// </summary>
	internal class PreloadImageWriter
	{
#region private
		readonly IC1ImagesPreloader owner; 
		/// <summary>
		/// Keeps track of preloaded images per rendered page.
		/// </summary>
		System.Collections.ArrayList _preloaded = new ArrayList();
#endregion
		
		/// <summary>
		/// Creates a preloader instance.
		/// </summary>
		/// <param name="owner"></param>
		public PreloadImageWriter(IC1ImagesPreloader owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Writes the elements
		/// </summary>
		/// <param name="writer">HtmlTextWriter</param>
		public void RenderPreloadImages(System.Web.UI.HtmlTextWriter writer)
		{
			// div wrapper.
			writer.Write("<div style=\"position:absolute;visibility:hidden;left:0px;top:0px;\">");

			// enum and snippet.
            if (this.owner.PreloadImages)
            {
                IEnumerator enumerator = this.owner.GetImageEnumerator();
                while (enumerator.MoveNext())
                {
                    string src = (string)enumerator.Current;
                    if (!String.IsNullOrEmpty(src) && !_preloaded.Contains(src))
                    {
                        _preloaded.Add(src);
                        writer.Write("<img width=\"0\" height=\"0\" alt=\"\" src=\"" + src + "\"/>\n");
                    }
                }
            }

			writer.Write("</div>");
		}
	}
}
