/*
 * Builds three-dimensional edges from single-colour BorderInfo bands, each covering two sides.
 * SunkenBevel paints dark on right and bottom at the edge and light on left and top inside, and
 * RaisedBevel swaps the two colours. A full border nests one bevel at the edge and the opposite
 * bevel inside it. Each part is created and owned here, so disposing releases it.
 */
using System.Drawing;

#region SunkenBevel
internal class SunkenBevel : CompositeBorder
{
	internal SunkenBevel()
	{
		this.Inner = new BorderInfo(SystemColors.ControlDark, 0, 1, 0, 1);
		this.InnerOwned = true;
		this.Outer = new BorderInfo(SystemColors.ControlLightLight, 1, 0, 1, 0);
		this.OuterOwned = true;
	}

	/// <summary>
	/// sides sets the left and right thickness and deep sets the top and bottom, so the bevel's
	/// margins are sides on left and right and deep on top and bottom.
	/// </summary>
	internal SunkenBevel(int deep, int sides)
	{
		this.Inner = new BorderInfo(SystemColors.ControlDark, 0, sides, 0, deep);
		this.InnerOwned = true;
		this.Outer = new BorderInfo(SystemColors.ControlLightLight, sides, 0, deep, 0);
		this.OuterOwned = true;
	}
}
#endregion

#region RaisedBevel
internal class RaisedBevel : CompositeBorder
{
	internal RaisedBevel()
	{
		this.Inner = new BorderInfo(SystemColors.ControlLightLight, 0, 1, 0, 1);
		this.InnerOwned = true;
		this.Outer = new BorderInfo(SystemColors.ControlDark, 1, 0, 1, 0);
		this.OuterOwned = true;
	}

	internal RaisedBevel(int deep, int sides)
	{
		this.Inner = new BorderInfo(SystemColors.ControlLightLight, 0, sides, 0, deep);
		this.InnerOwned = true;
		this.Outer = new BorderInfo(SystemColors.ControlDark, sides, 0, deep, 0);
		this.OuterOwned = true;
	}
}
#endregion

#region RaisedBorder
internal class RaisedBorder : CompositeBorder
{
	internal RaisedBorder()
	{
		this.Inner = new RaisedBevel();
		this.InnerOwned = true;
		this.Outer = new SunkenBevel();
		this.OuterOwned = true;
	}

	/// <summary>
	/// The margins add up: with deep 2 and sides 1, each bevel is (1,1,2,2), so the border is 2
	/// wide on left and right and 4 on top and bottom.
	/// </summary>
	internal RaisedBorder(int deep, int sides)
	{
		this.Inner = new RaisedBevel(deep, sides);
		this.InnerOwned = true;
		this.Outer = new SunkenBevel(deep, sides);
		this.OuterOwned = true;
	}
}
#endregion

#region SunkenBorder
internal class SunkenBorder : CompositeBorder
{
	internal SunkenBorder()
	{
		this.Inner = new SunkenBevel();
		this.InnerOwned = true;
		this.Outer = new RaisedBevel();
		this.OuterOwned = true;
	}

	internal SunkenBorder(int deep, int sides)
	{
		this.Inner = new SunkenBevel(deep, sides);
		this.InnerOwned = true;
		this.Outer = new RaisedBevel(deep, sides);
		this.OuterOwned = true;
	}
}
#endregion
