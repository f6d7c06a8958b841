/*
 * Lays out the visible gallery items in a fixed grid of 20 columns with 38-pixel cells inside a
 * scrollable panel. The panel is sized to the width left in its grandparent after the parent's
 * first two children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using C1.Framework;

internal class GalleryPanel : BasePanel
{
	public GalleryPanel()
	{
		this.grid = new GridPanel();
		this.grid.Style = new Style
		{
			BackColor = Color.WhiteSmoke
		};
		ScrollBarPanel v = new ScrollBarPanel();
		v.ContentElement = this.grid;
		this.Children.Add(v);
	}

	public void SetItems(RadioIconElement[] icons)
	{
		this.items = icons;
		this.LayoutGrid();
	}

	public void LayoutGrid()
	{
		// Each row's cell elements are detached before the rows are dropped, so the rebuilt grid
		// starts empty.
		foreach (object obj in this.grid.Rows)
		{
			Element row = (Element)obj;
			((ArrayList)row.Children).Clear();
		}
		this.grid.Rows.Clear();
		this.grid.Columns.Clear();
		int num = 20;
		List<RadioIconElement> list = (from x in this.Items
		where x.Visible
		select x).ToList<RadioIconElement>();
		// An extra row is always added: 45 visible items give 45/20+1 = 3 rows, and 40 items also
		// give 3 rows, with the last one empty.
		int num2 = list.Count / num + 1;
		for (int i = 0; i < num; i++)
		{
			this.grid.Columns.Add(new GridColumn
			{
				Width = 38
			});
		}
		for (int j = 0; j < num2; j++)
		{
			this.grid.Rows.Add(new GridRow
			{
				Height = 38
			});
		}
		for (int k = 0; k < num2; k++)
		{
			for (int l = 0; l < num; l++)
			{
				// Cells fill row by row, and cells whose index l + k*20 is past the visible count
				// stay empty.
				if (l + k * num < list.Count)
				{
					this.grid[k, l].Element = list[l + k * num];
				}
			}
		}
	}

	public IEnumerable<RadioIconElement> Items
	{
		get
		{
			return this.items;
		}
	}

	public override void Layout(Graphics graphics)
	{
		// Skips the work unless the panel is marked dirty, and clears the flag after its children
		// are laid out.
		if (!base.IsDirty)
		{
			return;
		}
		base.SizeToParent();
		this.LayoutChildren(graphics);
		base.SetDirty(false);
	}

	protected override void LayoutChildren(Graphics graphics)
	{
		int num = base.Parent.Parent.Width - base.Parent.Children[0].Width - base.Parent.Children[1].Width;
		Element element = this.Children[0];
		element.Size = new Size(num, this.Height);
		element.Layout(graphics);
	}

	private GridPanel grid;

	private RadioIconElement[] items;
}
