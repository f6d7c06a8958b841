/*
 * Keeps the standard ImageButton postback and validation behaviour, but first puts C1Link in front
 * of any CssClass. For a CommandArgument of first, prev, next or last, in any case, it also adds
 * the matching pager class before the base attributes are written.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1GridView.Controls
{
	class C1ImageButtonValidationOnPostback : System.Web.UI.WebControls.ImageButton
	{
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// add styles
			var cssClasses = new System.Collections.Generic.List<string>();
			cssClasses.Add("C1Link");
			switch (this.CommandArgument.ToLower())
			{
				case "first":
					cssClasses.Add("C1FirstButton");
					break;
				case "prev":
					cssClasses.Add("C1PreviousButton");
					break;
				case "next":
					cssClasses.Add("C1NextButton");
					break;
				case "last":
					cssClasses.Add("C1LastButton");
					break;
			}
			if (!String.IsNullOrEmpty(this.CssClass))
			{
				cssClasses.Add(this.CssClass);
			}
			this.CssClass = string.Join(" ", cssClasses.ToArray());

			base.AddAttributesToRender(writer);
		}
	}
}
