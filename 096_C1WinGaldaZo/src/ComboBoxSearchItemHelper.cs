/*
 * Implements type-to-search for a C1ComboBox. Each key press becomes one character, and characters
 * typed within 800 ms of each other are joined into a prefix that is matched against item text,
 * ignoring case. The timer only measures the pause between keys: its Tick stops it, and GetItem
 * reads Enabled to decide whether to extend the prefix or start a new one.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    internal class ComboBoxSearchItemHelper : IDisposable
    {
        Timer searchTimer;
        C1ComboBox pcb;
        string searchItemString;

        internal ComboBoxSearchItemHelper(C1ComboBox comboBox)
        {
            this.pcb = comboBox;
            searchTimer = new Timer();
            // Milliseconds allowed between keys before the next key starts a new prefix.
            searchTimer.Interval = 800;

            searchTimer.Tick += new EventHandler(SearchTimer_Stop);
        }

        private void SearchTimer_Stop(object sender, EventArgs e)
        {
            searchTimer.Stop();
        }

        internal string GetKeyString(Keys key)
        {
            KeysConverter keyConv = new KeysConverter();
            string keyStr = keyConv.ConvertToString(key);
            // With NumLock on, a keypad key that converts as "NumPad5" becomes "5", so it searches
            // like the matching top-row digit.
            if (Control.IsKeyLocked(Keys.NumLock))
            {
                keyStr = keyConv.ConvertToString(key).Replace("NumPad", "");
            }
            return keyStr;
        }

        internal object GetItem(Keys key)
        {
            string keyStr = this.GetKeyString(key);
            // Keys whose converted name is longer than one character, such as Enter or F1, never
            // take part in the search.
            if (keyStr.Length > 1)
            {
                return null;
            }
            if (searchTimer.Enabled)
            {
                this.searchItemString += keyStr;
                // Stopping here and starting again below restarts the 800 ms interval from this
                // key.
                searchTimer.Stop();
            }
            else
            {
                this.searchItemString = keyStr;
            }
            searchTimer.Start();

            return this.GetItemByPrefix(searchItemString);
        }

        internal object GetItemByPrefix(string prefix)
        {
            object searchItem = null;
            for (int i = 0; i < pcb.Items.Count; i++)
            {
                object item = pcb.Items[i];
                // converting to string
                object o = pcb.GetText(item);
                if (o != null && o.ToString().StartsWith(prefix, true, pcb.CultureInfo))
                {
                    // A prefix of several characters returns the first match in list order. A
                    // single character cycles: the first match after the selection wins, otherwise
                    // the first match before it, and the selected item itself is never returned.
                    // For Apple, Avocado, Banana with Avocado selected, "a" gives Apple.
                    if (prefix.Length > 1)
                    {
                        return item;
                    }
                    else if (i > pcb.SelectedIndex)
                    {
                        return item;
                    }
                    else if (searchItem == null && i < pcb.SelectedIndex)
                    {
                        searchItem = item;
                    }
                }
            }
            return searchItem;
        }

        public void Dispose()
        {
            this.pcb = null;
            searchTimer.Tick -= new EventHandler(SearchTimer_Stop);
            searchTimer.Dispose();
            searchTimer = null;
        }
    }
}
