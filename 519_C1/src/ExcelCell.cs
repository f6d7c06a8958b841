/*
 * Holds one positioned cell: its text, value, float geometry, colours, fill, borders, margins,
 * alignment, font and stacking order. Value and Text interact, because each Value assignment keeps
 * the prior value and clearing Text restores it. DisplayText formats the value for display, while
 * IsPlain and MatchesFormat compare styling. AdjustOrder moves the cell above or below the other
 * cells of its owning grid. CellComparer reads Top, Height, Order, Fill and Left to sort cells.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.FenleVel;
using ZenraFen;
// the newer Excel book's names for the alignment enums 389 builds as ...Enum
using XLAlignHorz = C1.ZenraFen.XLAlignHorzEnum;
using XLAlignVert = C1.ZenraFen.XLAlignVertEnum;

internal class ExcelCell
{
	private string text;

	private float left;

	private float top;

	private float width;

	private float height;

	/// <summary>
	/// Stacking rank. CellComparer compares it for cells whose spans touch, and AdjustOrder sets it
	/// just past the other cells' highest or lowest rank.
	/// </summary>
	private int order;

	private BorderStyle2 border;

	private FillMode fill;

	private FillPattern pattern;

	private float rotation;

	private System.Drawing.Color backColor;

	private System.Drawing.Color foreColor;

	private System.Drawing.Color borderColor;

	private BorderSet borders;

	private float marginLeft;

	private float marginTop;

	private float marginRight;

	private float marginBottom;

	private bool wrap;

	private bool locked;

	private string numberFormat;

	private string comment;

	private float indent;

	private Font font;

	private int row;

	private int column;

	private XLAlignHorz horizontalAlignment;

	private XLAlignVert verticalAlignment;

	private object cellValue;

	/// <summary>
	/// The value replaced by the latest Value assignment. Text restores it when the text is
	/// cleared, then forgets it.
	/// </summary>
	private object previousValue;

	/// <summary>
	/// Owning grid whose cells AdjustOrder scans. It may be null, in which case the order is left
	/// alone.
	/// </summary>
	private CellGrid grid;

	private object tag;

	/// <summary>
	/// Returns an empty string for a null value or for any type other than string or double.
	/// Strings have every CRLF turned into LF. Doubles use the currency format when Text contains a
	/// dollar sign and fixed-point otherwise, both in the current culture, so 3.5 with Text "x"
	/// becomes "3.50" under an English culture.
	/// </summary>
	public string DisplayText
	{
		get
		{
			string result = "";
			if (cellValue == null)
			{
				return result;
			}
			if (cellValue is string)
			{
				result = cellValue.ToString();
				// The loop body is empty because the replacement happens in the iterator clause,
				// which repeats until no CRLF is left.
				for (; result.IndexOf("\r\n") > -1; result = result.Replace("\r\n", "\n"))
				{
				}
			}
			else if (cellValue is double)
			{
				if (Text.IndexOf("$") > -1)
				{
					result = ((double)cellValue).ToString("c");
				}
				else
				{
					result = ((double)cellValue).ToString("f");
				}
			}
			return result;
		}
	}

	public string Text
	{
		get
		{
			if (text != null)
			{
				return text;
			}
			return "";
		}
		// Only a real change is handled. Clearing to null or empty undoes the last Value
		// assignment when one was recorded. For example, Value = 1, then Value = 2, then Text
		// changed from "a" to "" puts 1 back.
		set
		{
			if (text != value)
			{
				if (value == null || value.Length == 0)
				{
					if (previousValue != null)
					{
						cellValue = previousValue;
						previousValue = null;
					}
				}
				text = value;
			}
		}
	}

	public float Left
	{
		get
		{
			return left;
		}
		set
		{
			left = value;
		}
	}

	public float Top
	{
		get
		{
			return top;
		}
		set
		{
			top = value;
		}
	}

	/// <summary>
	/// Right and Bottom are computed on each read, so they follow later changes to position or
	/// size.
	/// </summary>
	public float Right => left + width;

	public float Bottom => top + height;

	public float Width
	{
		get
		{
			return width;
		}
		set
		{
			// Negative widths are clamped, so Width = -5 stores 0 and Right then equals Left;
			// Height behaves the same way.
			width = Math.Max(0f, value);
		}
	}

	public float Height
	{
		get
		{
			return height;
		}
		set
		{
			height = Math.Max(0f, value);
		}
	}

	public BorderStyle2 Border
	{
		get
		{
			return border;
		}
		set
		{
			border = value;
		}
	}

	public int Order
	{
		get
		{
			return order;
		}
		set
		{
			order = value;
		}
	}

	public FillMode Fill
	{
		get
		{
			return fill;
		}
		set
		{
			fill = value;
		}
	}

	public System.Drawing.Color BackColor
	{
		get
		{
			return backColor;
		}
		set
		{
			backColor = value;
		}
	}

	[DefaultValue(typeof(System.Drawing.Color), "Black")]
	public System.Drawing.Color ForeColor
	{
		get
		{
			return foreColor;
		}
		set
		{
			if (foreColor != value)
			{
				foreColor = value;
			}
		}
	}

	public FillPattern Pattern
	{
		get
		{
			return pattern;
		}
		set
		{
			pattern = value;
		}
	}

	public float Rotation
	{
		get
		{
			return rotation;
		}
		set
		{
			rotation = value;
		}
	}

	public System.Drawing.Color BorderColor
	{
		get
		{
			return borderColor;
		}
		set
		{
			borderColor = value;
		}
	}

	public BorderSet Borders
	{
		get
		{
			return borders;
		}
		set
		{
			borders = value;
		}
	}

	public float MarginLeft
	{
		get
		{
			return marginLeft;
		}
		set
		{
			marginLeft = value;
		}
	}

	public float MarginTop
	{
		get
		{
			return marginTop;
		}
		set
		{
			marginTop = value;
		}
	}

	public float MarginRight
	{
		get
		{
			return marginRight;
		}
		set
		{
			marginRight = value;
		}
	}

	public float MarginBottom
	{
		get
		{
			return marginBottom;
		}
		set
		{
			marginBottom = value;
		}
	}

	public bool Wrap
	{
		get
		{
			return wrap;
		}
		set
		{
			wrap = value;
		}
	}

	public bool Locked
	{
		get
		{
			return locked;
		}
		set
		{
			locked = value;
		}
	}

	public float Indent
	{
		get
		{
			// Indent reads as 0 whenever the cell has no value, whatever was stored.
			if (Value == null)
			{
				return 0f;
			}
			return indent;
		}
		set
		{
			indent = value;
		}
	}

	public string NumberFormat
	{
		get
		{
			return numberFormat;
		}
		set
		{
			numberFormat = value;
		}
	}

	public string Comment
	{
		get
		{
			return comment;
		}
		set
		{
			comment = value;
		}
	}

	public Font CellFont
	{
		get
		{
			return font;
		}
		set
		{
			font = value;
		}
	}

	public object Value
	{
		get
		{
			return cellValue;
		}
		set
		{
			// Keeps the replaced value so that a later clearing of Text can restore it; each
			// assignment overwrites the value saved before.
			previousValue = cellValue;
			cellValue = value;
		}
	}

	public object Tag
	{
		get
		{
			return tag;
		}
		set
		{
			tag = value;
		}
	}

	public int Row
	{
		get
		{
			return row;
		}
		set
		{
			row = value;
		}
	}

	public int Column
	{
		get
		{
			return column;
		}
		set
		{
			column = value;
		}
	}

	public XLAlignHorz HorizontalAlignment
	{
		get
		{
			return horizontalAlignment;
		}
		set
		{
			horizontalAlignment = value;
		}
	}

	public XLAlignVert VerticalAlignment
	{
		get
		{
			return verticalAlignment;
		}
		set
		{
			verticalAlignment = value;
		}
	}

	public bool IsPlain
	{
		get
		{
			// True only for a valueless cell with black text, white background, black border and
			// fill and pattern at their b members, which are the values Reset assigns.
			if (cellValue == null && C1.FenleVel.Utils.IsColorBlack(foreColor) && C1.FenleVel.Utils.IsColorWhite(backColor) && C1.FenleVel.Utils.IsColorBlack(borderColor) && fill == FillMode.b)
			{
				return pattern == FillPattern.b;
			}
			return false;
		}
	}

	/// <summary>
	/// New cells start with transparent colours, wrap and locked turned on, and row and column both
	/// at -1.
	/// </summary>
	internal ExcelCell(CellGrid grid)
	{
		this.grid = grid;
		foreColor = System.Drawing.Color.Transparent;
		backColor = System.Drawing.Color.Transparent;
		borderColor = System.Drawing.Color.Transparent;
		fill = FillMode.b;
		pattern = FillPattern.b;
		border = BorderStyle2.a;
		horizontalAlignment = (XLAlignHorz)255;
		verticalAlignment = (XLAlignVert)255;
		wrap = true;
		locked = true;
		row = (column = -1);
	}

	/// <summary>
	/// Moves the cell one past the extreme order found among the other cells of the grid. With
	/// others at 2, 5 and 7 and this cell at 4, toFront gives 8 and otherwise 1. The cell's own
	/// order seeds min and max, so a cell with no others just moves by one.
	/// </summary>
	public void AdjustOrder(bool toFront)
	{
		if (grid == null)
		{
			return;
		}
		int min;
		int max;
		min = (max = order);
		foreach (ExcelCell item in (System.Collections.IEnumerable)grid.p_e)
		{
			if (!item.Equals(this))
			{
				if (item.order < min)
				{
					min = item.order;
				}
				if (item.order > max)
				{
					max = item.order;
				}
			}
		}
		order = (toFront ? (max + 1) : (min - 1));
	}

	public void Reset()
	{
		cellValue = null;
		foreColor = System.Drawing.Color.Black;
		backColor = System.Drawing.Color.White;
		borderColor = System.Drawing.Color.Black;
		fill = FillMode.b;
		pattern = FillPattern.b;
	}

	/// <summary>
	/// Compares value types rather than values, together with text, font, colours, fill, pattern,
	/// number format and border style. Geometry, margins, alignment, wrap and order are not
	/// compared, and the font is checked only when this cell has one.
	/// </summary>
	public bool MatchesFormat(ExcelCell other)
	{
		if (cellValue == null && other.Value != null)
		{
			return false;
		}
		if (cellValue != null)
		{
			if (other.Value == null)
			{
				return false;
			}
			if (cellValue.GetType() != other.Value.GetType())
			{
				return false;
			}
		}
		// Other.Text never returns null, so null text is compared as empty text.
		if (text == null && other.Text.Length != 0)
		{
			return false;
		}
		if (text != null)
		{
			if (other.Text == null)
			{
				return false;
			}
			if (!text.Equals(other.Text))
			{
				return false;
			}
		}
		if (font != null)
		{
			if (other.CellFont == null)
			{
				return false;
			}
			if (!font.Equals(other.CellFont))
			{
				return false;
			}
		}
		if (foreColor != other.ForeColor)
		{
			return false;
		}
		if (backColor != other.BackColor)
		{
			return false;
		}
		if (borderColor != other.BorderColor)
		{
			return false;
		}
		if (fill != other.Fill)
		{
			return false;
		}
		if (pattern != other.Pattern)
		{
			return false;
		}
		// String != compares contents, so equal formats held in distinct string instances match,
		// and two nulls match.
		if (numberFormat != other.NumberFormat)
		{
			return false;
		}
		if (border != other.Border)
		{
			return false;
		}
		return true;
	}

	public override string ToString()
	{
		// Numbers are formatted with the current culture, so the decimal separator varies with the
		// locale.
		return base.ToString() + string.Format(System.Globalization.CultureInfo.CurrentCulture, " ['{0}' at {1},{2},{3},{4}]", Text, Left, Top, Width, Height);
	}

	internal void Measure(float maxWidth, float maxHeight)
	{
		MeasureCore(maxWidth, maxHeight, false);
	}

	private float MeasureCore(float maxWidth, float maxHeight, bool apply)
	{
		return 0f;
	}
}
