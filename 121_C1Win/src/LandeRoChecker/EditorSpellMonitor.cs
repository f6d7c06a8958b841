/*
 * Links one HtmlSpellEditor to the LandeRoChecker so spelling is checked as the user types. The
 * constructor subscribes to the editor's content, context menu, key press and document-ready
 * events and to the checker's DictionaryChanged event. It also registers a callback that the
 * editor calls for each word. Dispose removes the same handlers and disposes the editor. Word
 * results are cached in two lists, which a dictionary change empties before a full recheck. When
 * Options.ActiveSpellingEnabled is off, rechecks, the spelling menu and auto-replace are skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

#pragma warning disable 1591


namespace C1.Win.LandeRoChecker
{
	internal class EditorSpellMonitor : NativeWindow, ISpellMonitor
	{
		#region Fields

		HtmlSpellEditor _Monitor;

		LandeRoChecker _SpellChecker;

		/// <summary>
		/// Set by Esc; the next key press clears it instead of running auto-replace.
		/// </summary>
		bool _RefreshCheck;

		/// <summary>
		/// Words the checker accepted and rejected; they are compared exactly, so each case variant
		/// is checked and cached on its own.
		/// </summary>
		List<string> _CheckWords = new List<string>();
		List<string> _UncheckWords = new List<string>();

		#endregion Fields

		#region Methods

		public EditorSpellMonitor(LandeRoChecker spellChecker, HtmlSpellEditor monitor)
			: base()
		{
			_SpellChecker = spellChecker;

			_Monitor = monitor;
			_Monitor.AddContentChanged(new EventHandler(OnTextChanged));
			_Monitor.AddContextMenuRequested(new ContextMenuHandler2(OnContextMenuClick));
			_Monitor.AddKeyPressed(new KeyPressEventHandler(OnKeyPress));
			_Monitor.AddDocumentReady(new EventHandler(OnDocumentReady));

			_SpellChecker.DictionaryChanged += new EventHandler(OnDictionaryChanged);
			// The editor calls this for each word during a check; see OnGetLinguisticRange.
			_Monitor.SetSpellCallback(new ContextMenuHandler(OnGetLinguisticRange));
		}

		void OnDictionaryChanged()
		{
			// Cached answers may differ under the new dictionary, so both lists are emptied before
			// CheckControl rechecks.
			_CheckWords.Clear();
			_UncheckWords.Clear();
		}

		void OnDictionaryChanged(object sender, EventArgs e)
		{
			this.OnDictionaryChanged();
			this.CheckControl();
		}

		public void Dispose()
		{
			// Each new delegate wraps the same method on this instance, so it compares equal to
			// the one added in the constructor.
			_Monitor.RemoveContentChanged(new EventHandler(OnTextChanged));
			_Monitor.RemoveContextMenuRequested(new ContextMenuHandler2(OnContextMenuClick));
			_Monitor.RemoveKeyPressed(new KeyPressEventHandler(OnKeyPress));
			_Monitor.RemoveDocumentReady(new EventHandler(OnDocumentReady));

			_SpellChecker.DictionaryChanged -= new EventHandler(OnDictionaryChanged);

			_Monitor.Dispose();

			_Monitor = null;
			_SpellChecker = null;
		}

		#region Public Methods

		public ISpellCheckableEditor GetEditor()
		{
			return _Monitor;
		}

		public LandeRoChecker GetSpellChecker()
		{
			return _SpellChecker;
		}

		public bool IsActive()
		{
			// Always true, so the IsActive test in OnContextMenuClick never blocks.
			return true;
		}

		public Interfaces.IHTMLDocument2 GetDocument()
		{
			return _Monitor.GetDocument();
		}

		public void HandleSpellingChanged(bool localizing)
		{
			this.CheckControl();
		}

		public void RefreshSpelling()
		{
			// Only removes highlights; nothing is rechecked.
			_Monitor.ClearHighlights();
		}

		public void ClearMarks()
		{
			// Only focuses the editor.
			_Monitor.FocusEditor();
		}

		public void ApplySuggestion(SpellTarget target)
		{
			_Monitor.QueueCorrection(target);
		}

		#endregion Public Methods

		private void OnTextChanged(object sender, EventArgs e)
		{
			this.CheckText();
		}

		private void OnDocumentReady(object sender, EventArgs e)
		{
			this.CheckControl();
		}

		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			// Key 27 is Esc. Trace: Esc followed by a comma sets the flag, so the comma takes the
			// else branch, clears the flag and skips auto-replace; a second comma runs
			// auto-replace. Letters and digits also clear the flag.
			if (e.KeyChar == (char)27)
			{
				_RefreshCheck = true;
			}
			else if (!_RefreshCheck && 
                !char.IsLetterOrDigit(e.KeyChar) && 
                _SpellChecker.AutoReplaceList.Count > 0 &&
                _SpellChecker.Options.ActiveSpellingEnabled)
			{
				this.OnAutoReplace(e.KeyChar);
			}
			else
				_RefreshCheck = false;
		}

		private void CheckText()
		{
			if (_SpellChecker.Options.ActiveSpellingEnabled)
			{
                _Monitor.SetHighlightColor(_SpellChecker.Options.UnderlineColor);
                // Rechecks from the selection; CheckControl does the full pass over the document.
                _Monitor.RecheckFromSelection();
			}
		}

		private void CheckControl()
		{
			// Highlights are cleared even when active spelling is off, which leaves the document
			// unmarked.
			this.RefreshSpelling();
			if (_SpellChecker.Options.ActiveSpellingEnabled)
			{
                // Each flag is true when its bit is set in Options.Ignore.
                _Monitor.SetIgnoreUrls(!((_SpellChecker.Options.Ignore & IgnoreOptions.Urls) == 0));
                _Monitor.SetIgnoreMarkup(!((_SpellChecker.Options.Ignore & IgnoreOptions.HtmlTags) == 0));                
                _Monitor.SetHighlightColor(_SpellChecker.Options.UnderlineColor);
                _Monitor.RecheckDocument();
			}
		}

		private void OnGetLinguisticRange(object sender, WordCheckEventArgs e)
		{
			// The event's word starts out accepted, and only a rejected word sets it to false.
			// Each distinct word goes to CheckWord once, and later answers come from the caches
			// until the dictionary changes.
			if (_UncheckWords.Contains(e.GetWord()))
			{
				e.SetAccepted(false);
				return;
			}
			else if (_CheckWords.Contains(e.GetWord()))
				return;
			else if (_SpellChecker.CheckWord(e.GetWord()))
				_CheckWords.Add(e.GetWord());
			else
			{
				_UncheckWords.Add(e.GetWord());
				e.SetAccepted(false);
			}
		}

		/// <summary>
		/// Shows context menu.
		/// </summary>
		/// <param name="cms">A ContextMenuStrip that contains popup information</param>
		/// <remarks>Do nothing if cms is of specific class</remarks>
		void ShowContextMenu(ContextMenuStrip cms)
		{
            // Only this exact editor menu type is handled; any other menu is left alone here.
            if (cms.GetType().FullName == "C1.Win.XhtmlEditor.EditorContextMenuStrip")
			{
                // The editor's own context menu can only be suppressed by cancelling its opening.
                cms.Opening += new System.ComponentModel.CancelEventHandler(this.OnOpening);
                cms.Show();
                // The handler is removed right away, so later normal openings of that menu are not
                // cancelled.
                cms.Opening -= new System.ComponentModel.CancelEventHandler(this.OnOpening);
            }
		}

        void OnOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }

        void OnContextMenuClick(object sender, ContextMenuRequestEventArgs e)
        {
            if (!_SpellChecker.Options.ActiveSpellingEnabled)
				return;

            // A SpellContextMenu2 already on the control means one is open; its OnClosed puts the
            // saved menu back.
            if (this.IsActive() && !(_Monitor.GetControl().ContextMenuStrip is SpellContextMenu2))
            {
                if (_Monitor.GetControl().ContextMenuStrip != null)
                {
                    this.ShowContextMenu(_Monitor.GetControl().ContextMenuStrip);
                }

                // Created before the assignment below, so its constructor saves the control's
                // previous menu.
                ContextMenuStrip contextMenu = new SpellContextMenu2(this, e.GetTarget());

                string cultureString = _SpellChecker.Options.DialogCultureString;
                // Localization is skipped for an empty culture string or en.
                if (!string.IsNullOrEmpty(cultureString) && cultureString != "en")
                {
                    C1.Util.Localization.XmlLocalizer.LocalizeToolStripItems(contextMenu.Items,
                        "LandeRoMenu.Localize.xml", cultureString);
                }

                _Monitor.GetControl().ContextMenuStrip = contextMenu;
                contextMenu.Show(e.GetX(), e.GetY());

                // Handlers are told about the menu after it has been shown.
                _SpellChecker.OnContextMenuCreated(new ContextMenuEventArgs(contextMenu));
            }
        }

		void OnAutoReplace(char ch)
		{
			string origText;
			string replText;
			AutoReplaceEventArgs args;

			foreach (string text in _SpellChecker.AutoReplaceList.Keys)
			{
				// Reads one more character than the key to see what comes before it. Example: for
				// key teh, " teh" matches because the extra character is a space, "steh" does not
				// because s is a letter, and a three-character result equal to teh also matches.
				origText = _Monitor.GetTextBeforeCaret(text.Length + 1);
				if ((origText.Length == text.Length && origText == text) ||
					(origText.Length == text.Length + 1 && origText.Substring(1) == text && !char.IsLetterOrDigit(origText[0])))
				{
					replText = _SpellChecker.AutoReplaceList[text];
					args = new AutoReplaceEventArgs(_Monitor.GetControl(), origText, replText, -1);

					// Handlers may cancel or change args.Replace; a cancel, or a replacement equal
					// to the text read, leaves the document unchanged.
					_SpellChecker.OnAutoReplace(args);
					if (args.Cancel || args.Replace == origText)
						break;

					// Replaces only the key's length before the caret, so the character before it
					// stays; the loop stops at the first key that matches.
					_Monitor.ReplaceTextBeforeCaret(text.Length, args.Replace);
					break;
				}
			}
		}

		#region ISpellMonitor Members

		void ISpellMonitor.Start(bool localizing)
		{
			// Starting runs a full check through CheckControl.
			this.HandleSpellingChanged(localizing);
		}

		void ISpellMonitor.Stop()
		{
			// Stopping only clears highlights.
			this.RefreshSpelling();
		}

		#endregion ISpellMonitor Members
		#endregion Methods
	}
}
