/*
 * Lists an icon set as a row of buttons, one per existing entry. After them come preset buttons
 * for the 16, 20 and 32 pixel sizes not already present, and a final preset button built without a
 * size. Clicking any button opens IconPickerDialog; an accepted icon is added to the parent's
 * Icons, replacing the entry that was clicked. Remove requests delete entries from that same
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;

internal class IconListPanel : FlowPanel
{
	#region fields

	private IconSetView _parent;

	#endregion fields

	#region Constructor

	internal IconListPanel(IconSetView parent)
	{
		_parent = parent;
		this.Orientation = Orientation.Horizontal;
	}

	#endregion Constructor

	#region internal - ui interface

	internal void Populate(IEnumerable<IconEntry> icons)
	{
		// Initial icon items
		this.Children.Clear();
		foreach (IconEntry icon in icons)
		{
			RemoveButton ib = new RemoveButton(icon);
			ib.Click += new EventHandler(OnIconClicked);
			ib.RemoveRequested += new EventHandler(OnIconRemoved);
			this.Children.Add(ib);
		}

		// initial default items
		Size small  = new Size(16, 16);
		Size medium = new Size(20, 20);
		Size large  = new Size(32, 32);

		// Sizes compare exactly, so an existing 16x16 icon suppresses only the small preset, while
		// an 18x18 icon suppresses none of them.
		if (!icons.Any(x => x.Icon.Size == small))
		{
			PresetSizeButton ie = new PresetSizeButton(small);
			ie.Click += new EventHandler(OnIconsClicked);
			this.Children.Add(ie);
		}

		if (!icons.Any(x => x.Icon.Size == medium))
		{
			PresetSizeButton ie = new PresetSizeButton(medium);
			ie.Click += new EventHandler(OnIconsClicked);
			this.Children.Add(ie);
		}

		if (!icons.Any(x => x.Icon.Size == large))
		{
			PresetSizeButton ie = new PresetSizeButton(large);
			ie.Click += new EventHandler(OnIconsClicked);
			this.Children.Add(ie);
		}

		PresetSizeButton el = new PresetSizeButton();
		el.Click += new EventHandler(OnIconsClicked);
		this.Children.Add(el);
	}
	#endregion internal - ui interface

	#region delegate event handler
	private void OnIconRemoved(object sender, EventArgs e)
	{
		RemoveButton iconEle = sender as RemoveButton;
		_parent.Icons.Remove(iconEle.ButtonIcon);
	}

	private void OnIconClicked(object sender, EventArgs e)
	{
		IconEntry icon = (sender as RemoveButton).ButtonIcon;

		ShowIconLibrary(icon.Icon.Size, icon);
	}

	private void OnIconsClicked(object sender, EventArgs e)
	{
		var control = sender as PresetSizeButton;

		ShowIconLibrary(control.ButtonIcon);
	}

	private void ShowIconLibrary(Size size, IconEntry oldIcon = null)
	{
		// The dialog receives a clone of the clicked icon, not the listed instance. On OK the
		// original entry is removed and a new IconEntry wraps the result.
		C1Icon oldDupIcon = oldIcon?.Icon;
		Form owner = this.HostControl.FindForm();
		ComponentImageForm callerForm = owner as ComponentImageForm;

		IconPickerDialog dlg = new IconPickerDialog(owner, _parent.Icons, size, IconCloner.CloneIcon(oldDupIcon), _parent.ServiceProvider);

		// some tems may need to be done before showDialog.
		callerForm?.PreDialog();

		if (dlg.ShowDialog() == DialogResult.OK)
		{
			C1Icon newIcon = dlg.SelectedIcon;

			// A null selection leaves the list unchanged even after OK.
			if (newIcon != null)
			{
				if (oldIcon != null)
					_parent.Icons.Remove(oldIcon);

				_parent.Icons.Add(new IconEntry(newIcon));
			}
		}

		// some tems may need to be done after showDialog.
		callerForm?.AfterDialog();

		dlg.Dispose();
	}
	#endregion delegate event handler
} // class IconListPanel
