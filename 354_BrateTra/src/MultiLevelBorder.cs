using System;
using System.Drawing;

#region MultiLevelBorder
internal class MultiLevelBorder : CompositeBorder
{
	protected MultiLevelBorder()
	{
	}
	/// <summary>
	/// Instantiate an array of cellbrushes using unique color.
	/// </summary>
	internal MultiLevelBorder(Color borderBrushColor, int levels, int deep, int sides)
	{
		this.InitLevels(borderBrushColor, levels, deep, sides);
	}
	internal MultiLevelBorder(Color borderBrushColor, int levels, int deep)
	{
		this.InitLevels(borderBrushColor, levels, deep, deep);
	}
	/// <summary>
	/// Instantiate an array of cellbrushes using a list of margins alternating colors and spaces.
	/// <param name="array">the margin list.</param>
	/// </summary>
	internal MultiLevelBorder(Color borderBrushColor, int[] array)
	{
		// The layout is line, gap, line, gap, and so on. For example, {1,2,1} gives a 1-pixel
		// line, a 2-pixel gap and a 1-pixel line.
		if (array.Length < 3)
		{
			throw new ArgumentException("BorderMulti needs an array with at least three values.");
		}
		this.Inner = new BorderInfo(borderBrushColor, array[0]);
		this.InnerOwned = true;
		// Entries are consumed in gap/line pairs, so a trailing gap with no line after it is
		// ignored: {1,2,1,3} draws the same as {1,2,1}.
		for (int i = 1; i < array.Length - 1; i += 2)
		{
			this.AppendBorder(new MarginSpacer(array[i]));
			this.AppendBorder(new BorderInfo(borderBrushColor, array[i + 1]));
		}
	}
	/// <summary>
	/// Draws `levels` lines of width deep separated by gaps of width sides. For example, levels 3
	/// gives line, gap, line, gap, line.
	/// </summary>
	protected void InitLevels(Color borderBrushColor, int levels, int deep, int sides)
	{
		if (levels < 2)
		{
			throw new ArgumentException("BorderMulti needs at least two levels");
		}
		this.Inner = new BorderInfo(borderBrushColor, deep);
		this.InnerOwned = true;
		// Each pass adds one gap and one line, so after the first line, levels−1 more lines are
		// added.
		for (; levels > 1; levels--)
		{
			this.AppendBorder(new MarginSpacer(sides));
			this.AppendBorder(new BorderInfo(borderBrushColor, deep));
		}
	}
}
#endregion

#region TwoLevelBorder
internal class TwoLevelBorder : MultiLevelBorder
{
	/// <summary>
	/// Instantiate a border of two levels of the same color, separated by a space.
	/// </summary>
	internal TwoLevelBorder(Color borderBrushColor, int deep)
	{
		this.InitLevels(borderBrushColor, 2, deep, deep);
	}

	internal TwoLevelBorder(Color borderBrushColor, int deep, int sides)
	{
		this.InitLevels(borderBrushColor, 2, deep, sides);
	}
}
#endregion
