/*
 * Wraps a System.Drawing.Color as one RTF color-table entry, kept in the inherited tagValue. Read
 * and Write both handle the components strictly in red, green, blue order, so the RGB values read
 * back as written. HasSemicolon makes the enclosing container end each entry with ';'.
 */
using System.Drawing;

namespace C1.C1Rtf.Objects
{
	internal class RtfColor : RtfElement
	{
		#region ** public contructor

		public RtfColor(Color clr)
			: base((object)clr)
		{
		}

		internal RtfColor(RtfReader br)
		{
			this.Read(br);
		}

		#endregion

		#region ** property

		public Color Color
		{
			get
			{
				return (Color)tagValue;
			}
		}

		protected internal override bool HasSemicolon
		{
			get
			{
				return true;
			}
			// The setter does nothing, so every color entry is always followed by ';' when
			// RtfContainer.Write emits it.
			set
			{
			}
		}

		#endregion

		/// <summary>
		/// Each token must be a numeric control with the exact name for its position:
		/// \red255\green0\blue0 gives opaque red, while \green0\red255 is rejected by ValidateRtf.
		/// Color.FromArgb throws if a component lies outside 0 to 255.
		/// </summary>
		public override void Read(RtfReader br)
		{
			// Red
			RtfToken obj = br.ReadToken();
			RtfDocument.ValidateRtf(obj is RtfNumericControl && obj.Name == "red");
			int r = (int)obj.Value;

			// Green
			obj = br.ReadToken();
			RtfDocument.ValidateRtf(obj is RtfNumericControl && obj.Name == "green");
			int g = (int)obj.Value;

			// Blue
			obj = br.ReadToken();
			RtfDocument.ValidateRtf(obj is RtfNumericControl && obj.Name == "blue");
			int b = (int)obj.Value;

			// Set member
			tagValue = Color.FromArgb(r, g, b);
		}

		public override void Write(RtfWriter bw)
		{
			Color clr = this.Color;
			new RtfNumericControl("red", (int)clr.R).Write(bw);
			new RtfNumericControl("green", (int)clr.G).Write(bw);
			new RtfNumericControl("blue", (int)clr.B).Write(bw);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#region ** cast operator

		public static implicit operator Color(RtfColor color)
		{
			return color.Color;
		}

		#endregion
	}
}
