/*
 * Measures and draws one-dimensional barcodes from the element string a subclass returns from
 * GetText. Even positions are bars ('n' narrow, 'w' wide) and odd positions are spaces ('s'
 * narrow, 'd' wide), as ToBarPattern builds them. Subclasses supply heights and wide widths.
 * TryMeasure and TryDraw share GetTotalWidth and GetRotation, so the size reported for a rotated
 * barcode is the box TryDraw fills. A nonzero BarScale is used as a rotation angle in degrees.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Text;


internal abstract class LinearBarcode : DigitChecks
{
	#region ** fields
	/// <summary>
	/// Typographic layout without wrapping, shared by all instances for measuring and drawing
	/// labels.
	/// </summary>
	protected static readonly StringFormat TextFormat;
	#endregion

	static LinearBarcode()
	{
		TextFormat = new StringFormat(StringFormat.GenericTypographic);
		TextFormat.FormatFlags |= StringFormatFlags.NoWrap;
	}

	#region ** constructor
	public LinearBarcode(BarcodeRenderer renderer)
		: base(renderer)
	{
	}
	#endregion

	#region ** public methods
	public override bool TryMeasure(out SizeF size)
	{
		size = SizeF.Empty;
		string text = GetText();
		if (text == null)
		{
			return false;
		}
		size = GetTotalWidth(text);
		if (base.BarScale != 0f)
		{
			float angle;
			float sin;
			float cos;
			this.GetRotation(out angle, out sin, out cos);
			// Bounding box of the rotated rectangle: at 90 degrees width and height swap; at 45
			// each becomes (w + h) × 0.707.
			size = new SizeF(size.Width * cos + size.Height * sin, size.Width * sin + size.Height * cos);
		}
		return true;
	}

	public override bool TryDraw(Graphics graphics, float x, float y)
	{
		string text = GetText();
		if (text == null)
		{
			return false;
		}
		SizeF totalWidth = GetTotalWidth(text);
		System.Drawing.Drawing2D.GraphicsState graphicsState = graphics.Save();
		// Document units are 1/300 inch; Restore in finally puts back the unit, transform and clip
		// changed here.
		graphics.PageUnit = GraphicsUnit.Document;
		System.Drawing.Drawing2D.Matrix matrix2 = null;
		bool result;
		try
		{
			if (base.BarScale != 0f)
			{
				matrix2 = new System.Drawing.Drawing2D.Matrix();
				float angle;
				float sin;
				float cos;
				this.GetRotation(out angle, out sin, out cos);
				// Each quadrant gets its own translation so the rotated rectangle's bounding box
				// starts at (x, y); x and y then reset because the matrix already holds them.
				if ((double)angle <= 90.0)
				{
					matrix2.Translate(x + totalWidth.Height * sin, y);
				}
				else if ((double)angle <= 180.0)
				{
					matrix2.Translate(x + totalWidth.Width * cos + totalWidth.Height * sin, y + totalWidth.Height * cos);
				}
				else if ((double)angle <= 270.0)
				{
					matrix2.Translate(x + totalWidth.Width * cos, y + totalWidth.Width * sin + totalWidth.Height * cos);
				}
				else
				{
					matrix2.Translate(x, y + totalWidth.Width * sin);
				}
				matrix2.Rotate(angle);
				graphics.Transform = matrix2;
				x = 0f;
				y = 0f;
			}
			using (Brush brush = new SolidBrush(base.BackColor))
			{
				graphics.FillRectangle(brush, x, y, totalWidth.Width, totalWidth.Height);
			}
			using (Brush brush2 = new SolidBrush(base.ForeColor))
			{
				// The label goes first because DrawText removes its rectangle from the clip,
				// keeping the bars off the text.
				if (this.ShowLabel)
				{
					this.DrawLabel(graphics, brush2, x, y, totalWidth, text);
				}
				foreach (char c in text)
				{
					this.DrawChar(graphics, brush2, c, ref x, y);
				}
			}
			result = true;
		}
		finally
		{
			if (matrix2 != null)
			{
				matrix2.Dispose();
			}
			graphics.Restore(graphicsState);
		}
		return result;
	}

	/// <summary>
	/// Gets barcode descriptor
	/// </summary>
	public new SpacingSettings Layout
	{
		get
		{
			return (SpacingSettings)base.Layout;
		}
	}
	#endregion

	#region ** protected methods
	protected abstract string GetText();

	protected abstract float GetCharHeight(char symbol);

	/// <summary>
	/// Only narrow letters have a base width; wide letters throw unless a subclass such as
	/// RatioBarcode handles them.
	/// </summary>
	protected virtual float GetCharWidth(char symbol)
	{
		if (symbol != 'N' && symbol != 'n' && symbol != 's')
		{
			throw new ArgumentException();
		}
		return this.Layout.Spacing;
	}

	protected virtual void DrawChar(Graphics graphics, Brush brush, char symbol, ref float pos, float yPos)
	{
		float width = this.GetCharWidth(symbol);
		float height = this.GetCharHeight(symbol);
		// Only bars are filled; spaces just advance pos, and the caller's x follows through ref.
		if (symbol == 'n' || symbol == 'w')
		{
			graphics.FillRectangle(brush, pos, yPos, width, height);
		}
		pos += width;
	}

	/// <summary>
	/// Centres the text and aligns it to the bottom when it fits, otherwise starts at x or y. For
	/// width 400 and a 100-wide text with offset 12, X is x + 144.
	/// </summary>
	protected void DrawText(Graphics graphics, Brush brush, string text, float x, float y, float width, float height, float offset)
	{
		SizeF sizeF = graphics.MeasureString(text, this.LabelFont, PointF.Empty, TextFormat);
		sizeF.Width += offset;
		RectangleF empty = RectangleF.Empty;
		if (width < sizeF.Width)
		{
			empty.X = x;
			empty.Width = width;
		}
		else
		{
			empty.X = x + (width - sizeF.Width) / 2f;
			empty.Width = sizeF.Width;
		}
		if (height < sizeF.Height)
		{
			empty.Y = y;
			empty.Height = height;
		}
		else
		{
			empty.Y = y + height - sizeF.Height;
			empty.Height = sizeF.Height;
		}

		graphics.DrawString(text, this.LabelFont, brush, empty.X, empty.Y, TextFormat);
		graphics.ExcludeClip(new Rectangle((int)empty.X, (int)empty.Y, (int)empty.Width + 2, (int)empty.Height + 2));
	}

	/// <summary>
	/// Draw predefined text
	/// </summary>
	protected virtual void DrawLabel(Graphics graphics, Brush brush, float x, float y, SizeF size, string encodedString)
	{
		// Draws the raw Text, not the element string passed in.
		this.DrawText(graphics, brush, base.Text, x, y, size.Width, size.Height, 12f);
	}

	private SizeF GetTotalWidth(string text)
	{
		SizeF result = SizeF.Empty;
		foreach (char symbol in text)
		{
			result.Width += this.GetCharWidth(symbol);
			result.Height = Math.Max(result.Height, this.GetCharHeight(symbol));
		}
		return result;
	}

	private void GetRotation(out float angle, out float sin, out float cos)
	{
		angle = LinearBarcode.NormalizeAngle(base.BarScale);
		float radians = (float)(3.1415926535897931 * angle / 180.0);
		sin = (float)Math.Abs(Math.Sin((double)radians));
		cos = (float)Math.Abs(Math.Cos((double)radians));
	}

	private static float NormalizeAngle(float angle)
	{
		// Returns 360 minus the angle reduced to one turn, so 90 becomes 270 and -90 becomes 90.
		float reduced = angle % 360f;
		if (reduced < 0f)
		{
			reduced = angle + 360f;
		}
		return 360f - reduced;
	}

	/// <summary>
	/// For "nwn" gives "ndn"; any letter other than 'n' counts as wide.
	/// </summary>
	protected string ToBarPattern(string pattern)
	{
		StringBuilder stringBuilder = new StringBuilder(pattern.Length);
		for (int i = 0; i < pattern.Length; i++)
		{
			if (pattern[i] == 'n')
			{
				stringBuilder.Append((i % 2 == 0) ? 'n' : 's');
			}
			else
			{
				stringBuilder.Append((i % 2 == 0) ? 'w' : 'd');
			}
		}
		return stringBuilder.ToString();
	}
	#endregion

	#region ** overrides
	protected internal override BarcodeModel CreateLayout()
	{
		return new SpacingSettings();
	}
	#endregion
}
