/*
 * Finds a combo box item from typed keys. Each key becomes one character, and keys pressed within
 * 800 ms of each other build up a prefix that is matched case-insensitively against each item's
 * text. The timer only marks whether that typing window is still open: GetItem restarts it on
 * every accepted key and the Tick handler just stops it, so the first key after a pause starts a
 * new prefix.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class ComboBoxSearchItemHelper: IDisposable
	{
		#region Fields
		private Timer _updatePrefixTimer;
		private C1ComboBox _comboBox;
		private string _prefix;

		#endregion

		internal ComboBoxSearchItemHelper(C1ComboBox comboBox)
		{
			this._comboBox = comboBox;
			this._updatePrefixTimer = new Timer();
			this._updatePrefixTimer.Interval = 800;
			this._updatePrefixTimer.Tick += new EventHandler(this._updatePrefixTimer_Tick);
		}

		private void _updatePrefixTimer_Tick(object sender, EventArgs e)
		{
			this._updatePrefixTimer.Stop();
		}

		internal string GetKeyString(Keys key)
		{
			KeysConverter converter = new KeysConverter();
			string keyString = converter.ConvertToString(key);
			// With NumLock on, a key named like NumPad5 becomes "5", so it counts as a single
			// character.
			if (Control.IsKeyLocked(Keys.NumLock))
			{
				keyString = converter.ConvertToString(key).Replace("NumPad", "");
			}
			return keyString;
		}

		internal object GetItem(Keys key)
		{
			string keyString = this.GetKeyString(key);
			// Longer names, such as Enter or F1, are not text, so the method returns null and
			// leaves both the prefix and the timer as they were.
			if (keyString.Length > 1)
			{
				return null;
			}

			if (this._updatePrefixTimer.Enabled == true)
			{
				this._prefix += keyString;
				this._updatePrefixTimer.Stop();
			}
			else
			{
				this._prefix = keyString;
			}
			this._updatePrefixTimer.Start();
			return this.GetItemByPrefix(this._prefix);
		}

		internal object GetItemByPrefix(string prefix)
		{
			object found = null;

			for (int i = 0; i < this._comboBox.Items.Count; i++)
			{
				object bo = this._comboBox.Items.GetBoundItem(i);
				object itemText = this._comboBox.GetText(bo);
                object cboItem = this._comboBox.Items[i];
				if (itemText != null && itemText.ToString().StartsWith(prefix, true, this._comboBox.CultureInfo))
				{
                    // Only using first letter, they expect to get next item
					if(prefix.Length > 1)
                    {
                        // A prefix of two or more characters returns the first match from the top;
                        // for example, typing A then V quickly finds Avocado.
                        return cboItem;
                    }
					else
					{
						// Example with Apple, Avocado, Banana and Apple selected: A returns
						// Avocado. With Avocado selected, no later item matches, so the earlier
						// Apple is kept and returned.
						if (i > this._comboBox.SelectedIndex)
						{
							return cboItem;
						}
						if (null == found && i < this._comboBox.SelectedIndex)
						{
							found = cboItem;
						}
					}
				}
			}

			return found;
		}

		#region IDisposable Members

		public void Dispose()
		{
			this._comboBox = null;
			// Unhooking the handler before disposing leaves the timer holding no reference back to
			// this helper.
			this._updatePrefixTimer.Tick -= new EventHandler(this._updatePrefixTimer_Tick);
			this._updatePrefixTimer.Dispose();
			this._updatePrefixTimer = null;
		}

		#endregion
	}
}
