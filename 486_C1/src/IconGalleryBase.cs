/*
 * Fills the gallery with icons from CreateIcons at 16, 20 and 32 pixels. Each icon is wrapped in a
 * 38-by-38 RadioIconElement whose click goes to OnItemClick, and all of them are handed to the
 * panel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using C1.Framework;

internal abstract class IconGalleryBase : GalleryBase
{
	internal IconGalleryBase(IconKindPage owner) : base(owner)
	{
	}

	protected override void InitializeItems()
	{
		// This matches the 38-pixel grid cells in GalleryPanel.
		Size gridSize = new System.Drawing.Size(){Height = 38, Width = 38};
		List<Size> list = (from x in new List<int>
		{
			16,
			20,
			32
		}
		select new Size
		{
			Height = x,
			Width = x
		}).ToList<Size>();
		List<RadioIconElement> destIcons = new List<RadioIconElement>();
		list.ForEach(delegate(Size x)
		{
			IEnumerable<RadioIconElement> collection = from y in this.CreateIcons(x)
			select new RadioIconElement(y);
			destIcons.AddRange(collection);
		});
		destIcons.ToList<RadioIconElement>().ForEach(delegate(RadioIconElement x)
		{
			x.Size = gridSize;
			x.Click += this.OnItemClick;
		});
		// Icons of all three sizes are loaded at once, and the base width filter then shows only
		// one size.
		base.Panel.SetItems(destIcons.ToArray());
	}

	protected abstract List<C1Icon> CreateIcons(Size size);
}
