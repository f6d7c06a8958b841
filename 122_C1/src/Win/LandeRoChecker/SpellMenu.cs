using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using  C1.Win.Localization;

namespace C1.Win.LandeRoChecker
{
    /// <summary>
    /// SpellMenu is instance ContextMenu
    /// It is constructed based on the errors and the error index, 
    /// SpellMonitor uses the context menu when the mouse is right mouse down on a spell error
    /// </summary>
    internal class SpellMenu : System.Windows.Forms.ContextMenuStrip
    {
        private System.Windows.Forms.ContextMenuStrip _originContextMenu;
        private List<ToolStripItem> _itemCache = new List<ToolStripItem>();
        private SpellMonitor _monitor;
        private CharRange _targetError;
        /// <summary>
        /// index must be a valid position in errors.
        /// </summary>
        public SpellMenu(SpellMonitor owner, CharRangeList errors, int index)
        {
            _monitor = owner;
            // While this menu is open, the items of the original menu are moved into it and are
            // returned on close, because a ToolStripItem belongs to only one strip.
            _originContextMenu = owner.Editor.Control.ContextMenuStrip; // cache the original context menu
            _targetError = errors[index];
            if (_targetError.Duplicate)
            {
                // DE31889
                Items.Add("Delete repeated word", null, new EventHandler(_mnDelete_Click)).Name = "_mnDelete";
            }
            else if (owner.SpellChecker.Options.ShowSuggestionsInContextMenu)
            {
                int maxCount = owner.SpellChecker.Options.MaxSuggestionsInContextMenu;
                string word = _targetError.Text;
                SuggestionList suggestions = new SuggestionList();
                owner.SpellChecker.GetCustomSuggestions(word, suggestions, maxCount);

                // invoke the event, and let the user edit the suggestion list himself, DE30540
                SuggestionsEventArgs args = new SuggestionsEventArgs(word, suggestions);
                // The handler may add to or remove from the list, so the maximum is enforced again
                // afterwards. For example, with a maximum of 6 and 9 suggestions, RemoveRange(6,
                // 3) leaves 6.
                owner.SpellChecker.OnShowSuggestions(args);

                // DE30540, check restriction of max counts again
                if (suggestions.Count > maxCount)
                    suggestions.RemoveRange(maxCount, suggestions.Count - maxCount);

                if (suggestions.Count == 0)
                {
                    // if no suggestions, show "no suggestions" as disabled
                    ToolStripItem noSuggestionsItem = Items.Add("(no spelling suggestions)");
                    noSuggestionsItem.Name = "_mnNoSuggestions";
                    noSuggestionsItem.Enabled = false;
                }
                else
                {
                    Font boldFont = new Font(this.Font, FontStyle.Bold);
                    foreach (string suggestion in suggestions)
                    {
                        // add suggestions first
                        Items.Add(suggestion, null, _suggestion_Click).Font = boldFont;
                    }
                }
            }

            // The separator is added only when something sits above it.
            if (Items.Count > 0)
                Items.Add("-");
            if (!_targetError.Duplicate)
            {
                // Ignore All, Add
                Items.Add("Ignore All", null, _mnIgnoreAll_Click).Name = "_mnIgnoreAll";
                if (_monitor.SpellChecker.UserDictionary.Enabled)
					Items.Add("Add to Dictionary", null, _mnAdd_Click).Name = "_mnAdd";
            }

            Items.Add("Spell", owner.SpellChecker.GetSpellIcon(), _mnSpell_Click).Name = "_mnSpell";
            if (_originContextMenu != null)
            {
                Items.Add("-");
                // add original context menu after a separator line
                _itemCache.Clear();
                // Items are copied to a list first, because adding them to this menu removes them
                // from the original collection while it is being enumerated.
                foreach (ToolStripItem item in _originContextMenu.Items)
                {
                    _itemCache.Add(item);
                }

                Items.AddRange(_itemCache.ToArray());
            }
        }



        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            // The borrowed items go back to the original menu before it is reattached to the
            // editor.
            if (_originContextMenu != null)
                _originContextMenu.Items.AddRange(_itemCache.ToArray());
            _itemCache.Clear();

            // restore the editor's original context menu
            _monitor.Editor.Control.ContextMenuStrip = _originContextMenu;
            base.OnClosed(e);
        }

        // ignore clicks on separators
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            // Separators are ignored so that they raise no click.
            if (e.ClickedItem is ToolStripSeparator)
                return;
            base.OnItemClicked(e);
        }

        // remove repeated word
        private void _mnDelete_Click(object sender, EventArgs e)
        {
            ISpellCheckableEditor editor = _monitor.Editor;
            // This deletes the repeated word together with the whitespace on one side of it.
            CharRange areaToRemove = CharRange.ExpandOverWhitespace(editor.Text, _targetError);
            editor.Select(areaToRemove.Start, areaToRemove.Text.Length);
            editor.SelectedText = string.Empty;
        }

        private void _suggestion_Click(object sender, EventArgs e)
        {
            ISpellCheckableEditor editor = _monitor.Editor;
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            editor.Select(_targetError.Start, _targetError.Text.Length);
            editor.SelectedText = item.Text;
        }
        private void _mnIgnoreAll_Click(object sender, EventArgs e)
        {
            _monitor.SpellChecker.IgnoreList.Add(_targetError.Text);
        }
        private void _mnAdd_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = this.Cursor;

            try
            {
                // The wait cursor is shown during the add, and finally restores the cursor even if
                // the add throws.
                this.Cursor = Cursors.WaitCursor;

                // add into the local dictionary only
                _monitor.SpellChecker.UserDictionary.AddWord(_targetError.Text);
            }
            finally
            {
                this.Cursor = oldCursor;
            }
        }
        private void _mnSpell_Click(object sender, EventArgs e)
        {
            _monitor.SpellChecker.CheckControl(_monitor.Editor, true);
        }

        // taks care of the sub-items on the context menu ownd by the editor
        private void _subItem_Click(object sender, EventArgs e)
        {
            (((sender as ToolStripMenuItem).Tag) as ToolStripMenuItem).PerformClick();
        }

        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            base.OnOpening(e);
        }
    }
}
