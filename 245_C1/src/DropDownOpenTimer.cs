/*
 * Delays opening an item's drop-down. SetPendingItem holds the item while a WinForms timer runs,
 * and on each tick the item is taken and its drop-down opened if the item, its host control and
 * the drop-down state still allow it. TakePendingItem is used both by the tick and by
 * SetPendingItem(null); it stops the timer and, when an item was pending, closes the popups
 * stacked above the one holding it.
 */
using System;
using System.Windows.Forms;
using C1.Win.GaldaZo;

internal class DropDownOpenTimer : IDisposable
{
	private DropDownItemElementBase _pendingItem;
	private bool _isPending;
	private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

	public DropDownOpenTimer()
	{
		_timer.Tick += new EventHandler(OnTimerTick);
	}

	public void SetPendingItem(DropDownItemElementBase item)
	{
		if (item == null)
		{
			TakePendingItem();
			return;
		}

		// Passing the same item again leaves the running timer alone, so repeated hover over one
		// item does not restart the delay.
		if (_pendingItem != item)
		{
			StartTimer(item);
		}
		_isPending = true;
	}

	private void StartTimer(DropDownItemElementBase item)
	{
		StopTimer();
		if (item != null)
		{
			_pendingItem = item;
			// Uses the system menu delay with a 100 ms floor: a delay of 400 gives 400, and 0
			// gives 100.
			_timer.Interval = Math.Max(100, SystemInformation.MenuShowDelay);
			_timer.Enabled = true;
		}
	}

	private void StopTimer()
	{
		_timer.Enabled = false;
		_pendingItem = null;
	}

	private DropDownItemElementBase TakePendingItem()
	{
		DropDownItemElementBase item = _pendingItem;
		StopTimer();
		if (_isPending)
		{
			_isPending = false;
			DropDownItemElement2 dropDownItem = item as DropDownItemElement2;
			if (item != null)
			{
				if (dropDownItem == null || !dropDownItem.DroppedDown)
				{
					// close the popups opened above the one holding the item
					DropDownForm2 ownerPopup = item.AttachedPopup;
					// Closes the active popup repeatedly until the item's own popup is active or
					// no popup is active.
					while (true)
					{
						DropDownForm2 popup = DropDownForm2.ActivePopup;
						if (popup == null || popup == ownerPopup)
						{
							break;
						}
						popup.CloseSelf();
					}
				}
			}
		}
		return item;
	}

	private void OnTimerTick(object sender, EventArgs e)
	{
		DropDownItemElementBase item = TakePendingItem();
		if (item != null && item.IsVisible && item.Enabled)
		{
			Control host = item.HostControl;
			if (host != null && !host.IsDisposed && host.Visible)
			{
				DropDownItemElement2 dropDownItem = item as DropDownItemElement2;
				if (dropDownItem != null && !dropDownItem.DroppedDown)
				{
					dropDownItem.ClickDropDown();
				}
			}
		}
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			_timer.Tick -= new EventHandler(OnTimerTick);
			_timer.Dispose();
			_timer = null;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
