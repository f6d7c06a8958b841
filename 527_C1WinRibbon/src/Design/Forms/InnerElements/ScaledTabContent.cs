/*
 * Fills the icon panel with clickable buttons built from subclass icons at 16, 20 and 32 pixels,
 * grouped by size in that order.
 */
using System.Drawing;
using C1.Framework;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal abstract class ScaledTabContent : TabContent
    {
	/// <summary>
	/// Called once per size; each returned icon becomes one button.
	/// </summary>
	protected abstract List<C1Icon> InitializeIcons(Size defaultSize);

	internal ScaledTabContent(TabItem owner) : base(owner)
	{
	}

	protected override void InitilizePanels()
	{
	    Size gridSize = new Size { Height = 38, Width = 38 };
	    var sizes = (new List<int> { 16, 20, 32 }).Select(x => new Size { Height = x, Width = x }).ToList();

	    var destIcons = new List<IconButtonElement>();

	    sizes.ForEach(x =>
	    {
		var elements = InitializeIcons(x).Select(y => new IconButtonElement(y));
		destIcons.AddRange(elements);
	    });

	    destIcons.ToList().ForEach(x =>
	    {
		// Every button gets the same 38-pixel cell, larger than the biggest icon.
		x.Size = gridSize;
		x.Click += new System.EventHandler(this.Icon_Click);
	    });

	    IconsPanel.AddIcons(destIcons.ToArray());
	}
    }
}
