/*
 * Wraps a GalleryPanel of RadioIconElement items and shows only those that match a width filter
 * and an optional key filter. Derived classes fill the panel in InitializeItems, which the
 * constructor calls. Clicking an item sends a clone of its icon to the owning IconKindPage.
 * SetKeyFilter, SetWidthFilter and the ImageSize setter each store their value and rerun
 * ApplyFilter, which sets Visible on every item and lays out the panel again.
 */
using C1.Win.Ribbon;
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal abstract class GalleryBase : IDisposable
{
	public void Dispose()
	{
		IEnumerable<RadioIconElement> array = Panel.Items;
		if (array != null)
		{
			foreach (RadioIconElement item in array)
			{
				item.Dispose();
			}
		}
		Style style = Panel.Style;
		if (style != null)
		{
			style.Dispose();
		}
	}

	internal GalleryBase(IconKindPage owner)
	{
		this.owner = owner;
		// This virtual call runs from the base constructor, so an override executes before the
		// derived class's constructor body has set its own fields.
		this.InitializeItems();
	}

	protected IconKindPage Owner
	{
		get
		{
			return this.owner;
		}
	}

	public GalleryPanel Panel
	{
		get
		{
			return this.panel;
		}
	}

	protected virtual void InitializeItems()
	{
	}

	internal IEnumerable<string> GetVisibleKeys()
	{
		return from x in this.Panel.Items
		where x.Visible
		select x.Icon.Key;
	}

	protected void OnItemClick(object sender, EventArgs e)
	{
		RadioIconElement item = sender as RadioIconElement;
		if (item != null)
		{
			this.Owner.NotifyIconSelected(IconCloner.CloneIcon(item.Icon));
		}
	}

	internal void SetKeyFilter(IEnumerable<string> keys)
	{
		this.keyFilter = keys;
		this.ApplyFilter();
	}

	internal void SetWidthFilter(int width)
	{
		this.widthFilter = width;
		this.ApplyFilter();
	}

	private void ApplyFilter()
	{
		if (this.Panel.Items == null)
		{
			return;
		}
		// The width is matched first: with FilterWidth 32, only icons 32 pixels wide remain before
		// the keys are checked.
		List<RadioIconElement> visibleIcons = (from x in this.Panel.Items
		where x.Icon.Size.Width == this.FilterWidth
		select x).ToList<RadioIconElement>();
		// An empty key list turns key filtering off, so every item of the right width stays
		// visible.
		if (this.keyFilter.Count<string>() > 0)
		{
			visibleIcons = (from x in visibleIcons
			where this.keyFilter.Contains(x.Icon.Key)
			select x).ToList<RadioIconElement>();
		}
		foreach (RadioIconElement item in this.Panel.Items)
		{
			item.Visible = visibleIcons.Contains(item);
		}
		this.Panel.LayoutGrid();
	}

	private int FilterWidth
	{
		get
		{
			if (this.widthFilter != 0)
			{
				return this.widthFilter;
			}
			// A width filter of zero falls back to the height of ImageSize.
			return this.ImageSize.Height;
		}
	}

	internal Size ImageSize
	{
		get
		{
			return this.imageSize;
		}
		set
		{
			if (this.imageSize != value)
			{
				this.imageSize = value;
				this.SetWidthFilter(value.Width);
			}
		}
	}

	private IEnumerable<string> keyFilter = new List<string>();

	private readonly IconKindPage owner;

	private int widthFilter;

	private Size imageSize = RibbonConst.Ribbon_SmallImageSize;

	private readonly GalleryPanel panel = new GalleryPanel();
}
