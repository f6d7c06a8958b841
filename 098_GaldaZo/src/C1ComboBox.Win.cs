/*
 * Implements type-ahead search over a C1ComboBox's items. Keystrokes that arrive within 800 ms of
 * each other build one search string, and a longer pause starts a new one. The timer does nothing
 * but stop itself, so its Enabled flag shows whether the typing window is still open.
 */
using System;
using System.ComponentModel.Design;
using System.Resources;

using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal class TypeAheadSearch : IDisposable
{
	private System.Windows.Forms.Timer _tmr;
	private C1ComboBox _comboBox;
	private string _search;

	internal TypeAheadSearch(C1ComboBox comboBox)
	{
		_comboBox = comboBox;
		_tmr = new System.Windows.Forms.Timer();
		_tmr.Interval = 800;
		_tmr.Tick += new EventHandler(tmrSearch_Tick);
	}

	private void tmrSearch_Tick(object sender, EventArgs e)
	{
		_tmr.Stop();
	}

	internal string GetKeyText(Keys key)
	{
		KeysConverter converter = new KeysConverter();
		string keyString = converter.ConvertToString(key);
		// Make sure we are supporting NumLock mode
		if(Control.IsKeyLocked(Keys.NumLock))
		{
			keyString = converter.ConvertToString(key).Replace("NumPad", "");
		}
		return keyString;
	}

	internal object SearchByKey(Keys key)
	{
		string keyString = GetKeyText(key);

		// Key names longer than one character, such as "Enter", return null and leave the search
		// string and timer unchanged.
		if(keyString.Length > 1)
		{
			// Non symbol characters
			return null;
		}
		if(_tmr.Enabled)
		{
			_search += keyString;
			_tmr.Stop();
		}
		else
		{
			_search = keyString;
		}
		_tmr.Start();
		return FindItemByPrefix(_search);
	}

	internal object FindItemByPrefix(string searchString)
	{
		object matchingItem = null;
		for(int i = 0; i < _comboBox.Items.Count; i++)
		{
			object c1Item = _comboBox.Items.GetBoundItem(i);
			object text = _comboBox.GetText(c1Item);
			object nativeItem = _comboBox.Items[i];
			// Matching ignores case and uses the combo box's culture. A single key cycles: the
			// first match after SelectedIndex wins, otherwise the first match before it, and the
			// selected item itself is never returned. A search string longer than one character
			// returns the first match in list order.
			if(text != null && text.ToString().StartsWith(searchString, true, _comboBox.CultureInfo))
			{
				if(searchString.Length > 1)
				{
					// There was more than 1 key pressed, select item that starts with search string
					return nativeItem;
				}
				else
					if(i > _comboBox.SelectedIndex)
					{
						//return first item that occours after SelectedIndex
						return nativeItem;
					}
				if(matchingItem == null)
				{
					if(i < _comboBox.SelectedIndex)
					{
						// First match if no items after selected index were matched
						matchingItem = nativeItem;
					}
				}
			}
		}
		return matchingItem;
	}

	public void Dispose()
	{
		_comboBox = null;
		_tmr.Tick -= new EventHandler(tmrSearch_Tick);
		_tmr.Dispose();
		_tmr = null;
	}
}
