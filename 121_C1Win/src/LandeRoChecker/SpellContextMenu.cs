/*
 * Builds the right-click menu for a flagged word in a monitored editor. A repeated word gets a
 * delete command. A misspelled word gets up to the configured number of suggestions, followed by
 * Ignore All, optionally Add to Dictionary, and Spell. The editor's own context menu items are
 * moved into this menu while it is open. OnClosed hands them back and restores the editor's
 * ContextMenuStrip.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.LandeRoChecker
{
	internal class SpellContextMenu : ContextMenuStrip
	{
        private ContextMenuStrip m_orgMenu;
        private SpellMonitor m_monitor;
        private CharRange m_range;
		private List<ToolStripItem> m_replaceItems = new List<ToolStripItem>();

        public SpellContextMenu(SpellMonitor monitor, CharRangeList ranges, int spellRangeIndex)
        {
			m_monitor = monitor;
			m_orgMenu = monitor.Editor.Control.ContextMenuStrip;
			// The range is captured once; every command later selects text by its stored Start and
			// length.
			m_range = ranges[spellRangeIndex];
			LandeRoChecker checker = monitor.SpellChecker;

			ToolStripItem item;

			if (m_range.Duplicate)
			{
				item = this.Items.Add("Delete repeated word", null, OnContextDelete);
				item.Name = "_mnDelete";
			}
			else
			{
				if (checker.Options.ShowSuggestionsInContextMenu)
				{
					int maxSuggestions = checker.Options.MaxSuggestionsInContextMenu;
					string aWord = m_range.Text;
					SuggestionList suggestions = new SuggestionList();
					checker.CollectSuggestions(aWord, suggestions, maxSuggestions);

					SuggestionsEventArgs e = new SuggestionsEventArgs(aWord, suggestions);
					// The list goes to OnShowSuggestions before it is trimmed, so anything added
					// there still obeys the maximum.
					checker.OnShowSuggestions(e);
					if (suggestions.Count > maxSuggestions)
						suggestions.RemoveRange(maxSuggestions, suggestions.Count - maxSuggestions);
					if (suggestions.Count == 0)
					{
						item = this.Items.Add("(no spelling suggestions)");
						item.Name = "_mnNoSuggestions";
						item.Enabled = false;
					}
					else
					{
						// One bold font is shared by all suggestion items.
						Font replaceFont = new Font(this.Font, FontStyle.Bold);
						foreach (string suggestion in suggestions)
						{
							item = this.Items.Add(suggestion, null, OnContextChangeWord);
							item.Font = replaceFont;
						}
					}
				}
			}

            // A separator is added only if something precedes it, so the menu never starts with
            // one.
            if (this.Items.Count > 0)
                this.Items.Add("-");

			if (!m_range.Duplicate)
			{
				// ignore
				item = this.Items.Add("Ignore All", null, OnContextIgnore);
				item.Name = "_mnIgnoreAll";

				if (m_monitor.SpellChecker.UserDictionary.Enabled)
				{
					// add
					item = this.Items.Add("Add to Dictionary", null, OnContextAdd);
					item.Name = "_mnAdd";
				}
			}

			// spell
			item = this.Items.Add("Spell", m_monitor.SpellChecker.GetToolboxImage(), OnContextSpell);
			item.Name = "_mnSpell";

            if (m_orgMenu != null)
			{
				this.Items.Add("-");
				m_replaceItems.Clear();
				// A ToolStripItem has only one owner, so adding these items here takes them out of
				// the original menu. They are copied to a list first so that collection is not
				// changed while it is being enumerated, and the list remembers them for OnClosed.
				foreach (ToolStripItem replace in m_orgMenu.Items)
					m_replaceItems.Add(replace);
				this.Items.AddRange(m_replaceItems.ToArray());
			}
        }

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			if (m_orgMenu != null)
            {
				// Moves the borrowed items back and reinstates the original menu before the base
				// close logic runs.
				m_orgMenu.Items.AddRange(m_replaceItems.ToArray());
            }
            m_replaceItems.Clear();
            m_monitor.Editor.Control.ContextMenuStrip = m_orgMenu;
			base.OnClosed(e);
		}

		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			// Separator clicks stop here and never reach the base handler.
			if (e.ClickedItem is ToolStripSeparator)
				return;
			base.OnItemClicked(e);
		}

		private void OnContextDelete(object sender, EventArgs e)
		{
			ISpellCheckableEditor editor = m_monitor.Editor;
			// Widens the range over neighbouring spaces or tabs so the deletion does not leave a
			// double gap. For "the the cat", the second "the" plus its trailing space is removed,
			// giving "the cat".
			CharRange range = CharRange.ExpandOverWhitespace(editor.Text, m_range);
			editor.Select(range.Start, range.Text.Length);
			editor.SelectedText = string.Empty;
		}

		private void OnContextChangeWord(object sender, EventArgs e)
		{
			ISpellCheckableEditor editor = m_monitor.Editor;
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			editor.Select(m_range.Start, m_range.Text.Length);
			// Replaces the selected word with the clicked suggestion's text.
			editor.SelectedText = menuItem.Text;
		}

		private void OnContextIgnore(object sender, EventArgs e)
		{
			m_monitor.SpellChecker.IgnoreList.Add(m_range.Text);
		}

		private void OnContextAdd(object sender, EventArgs e)
		{
			Cursor originalCursor = Cursor;
			try
			{
				// Shows a wait cursor while the word is added, because adding also writes the
				// dictionary file.
				Cursor = Cursors.WaitCursor;
				m_monitor.SpellChecker.UserDictionary.AddWord(m_range.Text);
			}
			finally
			{
				Cursor = originalCursor;
			}
		}

		private void OnContextSpell(object sender, EventArgs e)
		{
			m_monitor.SpellChecker.CheckControl(m_monitor.Editor, true);
		}

        private void OnReplaceItemClicked(object sender, EventArgs e)
		{
            ToolStripMenuItem itm = sender as ToolStripMenuItem;
			ToolStripMenuItem originalItem = itm.Tag as ToolStripMenuItem;
			originalItem.PerformClick();
        }

		protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
		{
			base.OnOpening(e);
		}
	}
}
