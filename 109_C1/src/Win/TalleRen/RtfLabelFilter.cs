using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Renders fields as text boxes, to generate labels in other programs.
	/// </summary>
	public class RtfLabelFilter : RtfFilter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RtfLabelFilter"/> class,
		/// specifying file where to save the report.
		/// </summary>
		/// <param name="stream">Stream to write report.</param>
		public RtfLabelFilter(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RtfLabelFilter"/> class,
		/// specifying file where to save the report.
		/// </summary>
		/// <param name="fileName">Name of the file in which to save the report.</param>
		public RtfLabelFilter(string fileName) : base(fileName)
		{
		}

		/// <summary>
		/// Renders a field or a picture.
		/// </summary>
		/// <param name="field">Field to render.</param>
		/// <param name="rc">Rectangle for field position on the page.</param>
		/// <param name="text">Text of the field (if any).</param>
		/// <param name="img">Picture to render in the field (if any).</param>
		override public void RenderField(Field field, Rectangle rc, string text, System.Drawing.Image img)
		{
			// The writer is null when no output is open; nothing is written then, not even the
			// shape group.
			StreamWriter sw = StreamWriter;
			if (sw == null) return;

			if (img != null)
			{
				if (EmbedPictures)
				{
					int wid = rc.Width, hgt = rc.Height;
					if (field.PictureAlign != PictureAlignEnum.Stretch)
					{
						// Non-stretched pictures keep their natural size in twips: a 300 px image
						// at 150 dpi gives 300/150*1440 = 2880.
						wid = (int)(img.Width/img.HorizontalResolution*1440);
						hgt = (int)(img.Height/img.VerticalResolution*1440);
					}
					text = RichTextHelper.RtfPicture(field, img, wid, hgt, RtfTarget);
				}
			}
			else if (!field.RTF)
			{
				// Plain text is escaped so braces and backslashes in field values cannot break the
				// RTF group structure.
				text = RichTextHelper.Encode(text);
				text = text.Replace("\n", "\\line ");
			}

			// images are absolutely positioned
			rc.X -= MarginLeft;
			// Shape coordinates are relative to the page margins, so both margins are subtracted
			// before writing.
			rc.Y -= MarginTop;
			sw.WriteLine("{{\\shp\\shpleft{0}\\shptop{1}\\shpright{2}\\shpbottom{3}", 
				rc.Left, rc.Top, rc.Left+rc.Width, rc.Top+rc.Height);

			// properties using the RTF shape extensions
			sw.WriteLine("{{\\sp{{\\sn dxTextLeft}}{{\\sv {0}}}}}", field.MarginLeft);
			// Field margins go out unchanged as the text box insets.
			sw.WriteLine("{{\\sp{{\\sn dyTextTop}}{{\\sv {0}}}}}", field.MarginTop);
			sw.WriteLine("{{\\sp{{\\sn dxTextRight}}{{\\sv {0}}}}}", field.MarginRight);
			sw.WriteLine("{{\\sp{{\\sn dyTextBottom}}{{\\sv {0}}}}}", field.MarginBottom);
			if (field.BackColor != Color.Transparent)
			{
				// ColorTranslator.ToWin32 gives the 0x00BBGGRR integer that RTF shape colour
				// properties expect.
				sw.WriteLine("{{\\sp{{\\sn fFilled}}{{\\sv 1}}}}{{\\sp{{\\sn fillColor}}{{\\sv {0}}}}}"
					, ColorTranslator.ToWin32(field.BackColor));
			}
			else sw.WriteLine("{\\sp{\\sn fFilled}{\\sv 0}}");
			if (field.BorderStyle != BorderStyleEnum.Transparent)
			{
				sw.WriteLine("{\\sp{\\sn fLine}{\\sv 1}}");
				sw.WriteLine("{{\\sp{{\\sn lineColor}}{{\\sv {0}}}}}"
					, ColorTranslator.ToWin32(field.BorderColor));
				// LineWidth is in twips; /20 gives points, *12700 gives EMUs, so 20 twips becomes
				// 12700.
				sw.WriteLine("{{\\sp{{\\sn lineWidth}}{{\\sv {0}}}}}"
					, field.LineWidth/20d*12700d);
			}
			else sw.WriteLine("{\\sp{\\sn fLine}{\\sv 0}}");

			// build font
			string font = GetRTFFont(field);
			
			// handle align 
			string fontAlign = "\\ql ";
            // Left alignment is the default; every Left* value and any unlisted value keep "\\ql
            // ".
            switch (field.Align)
			{
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
				case FieldAlignEnum.CenterTop:
					fontAlign = "\\qc ";
					break;
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
				case FieldAlignEnum.RightTop:
					fontAlign = "\\qr ";
					break;
				case FieldAlignEnum.JustBottom:
				case FieldAlignEnum.JustMiddle:
				case FieldAlignEnum.JustTop:
					fontAlign = "\\qj ";
					break;
			}

			// write text and close text box
			sw.Write("{\\shptxt\\pard\\plain");
			sw.Write(font);
			sw.Write(fontAlign);
			sw.Write(text);
			// Closes the shptxt group and the shp group opened above, so every call must write
			// both opening braces first.
			sw.WriteLine("}}");
		}
	}
}
