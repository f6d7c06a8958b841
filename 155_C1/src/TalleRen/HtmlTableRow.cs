/*
 * Models an HTML tr element whose attributes are read and written through the inherited Attributes
 * collection. Rendering writes the begin tag, each cell of Cells in list order, then the end tag
 * followed by a line break.
 */
namespace C1.TalleRen
{
	internal class HtmlTableRow : HtmlContainerControl
	{
		public HtmlTableRow() : base("tr")
		{
			Cells = new System.Collections.Generic.List<HtmlTableCell>();
		}

		public string Align
		{
			get
			{
				// Each attribute property returns an empty string instead of null when the
				// attribute is unset. Setters pass values through MapStringAttributeToString.
				string s = Attributes["align"];
				if (s == null) return string.Empty;
				return s;
			}
			set { Attributes["align"] = HtmlControl.MapStringAttributeToString(value); }
		}

		public System.Collections.Generic.List<HtmlTableCell> Cells { get; internal set; }

		public string BgColor
		{
			get
			{
				string s = Attributes["bgcolor"];
				if (s == null) return string.Empty;
				return s;
			}
			set { Attributes["bgcolor"] = HtmlControl.MapStringAttributeToString(value); }
		}

		public string BorderColor
		{
			get
			{
				string s = Attributes["bordercolor"];
				if (s == null) return string.Empty;
				return s;
			}
			set { Attributes["bordercolor"] = HtmlControl.MapStringAttributeToString(value); }
		}

		public string Height
		{
			get
			{
				string s = Attributes["height"];
				if (s == null) return string.Empty;
				return s;
			}
			set { Attributes["height"] = HtmlControl.MapStringAttributeToString(value); }
		}

		public string VAlign
		{
			get
			{
				string s = Attributes["valign"];
				if (s == null) return string.Empty;
				return s;
			}
			set { Attributes["valign"] = HtmlControl.MapStringAttributeToString(value); }
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// always start rendering at the beginning of a line
			writer.WriteLine();
			// Cells render in list order, and an empty list yields an empty row.
			for (int i = 0; i < Cells.Count; i++)
			{
				Cells[i].RenderControl(writer);
			}
		}

		/// <summary>
		/// The line break after the end tag keeps the next row or tag off this line.
		/// </summary>
		protected override void RenderEndTag(HtmlTextWriter writer)
		{
			base.RenderEndTag(writer);
			writer.WriteLine();
		}
	}
}
