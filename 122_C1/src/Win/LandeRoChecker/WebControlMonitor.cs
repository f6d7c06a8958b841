/*
 * Connects spell checking to a web browser control and the HTML documents it shows.
 * SpellBrowserMonitor registers itself for browser events through a COM connection point. After
 * each navigation or document completion it gathers the top document and the documents of nested
 * frames, disposes the monitors of documents that are gone, and creates a SpellHtmlDocumentMonitor
 * for each new one. Each document monitor answers the wrapper's word checks through the spell
 * checker, caching results until the dictionaries change, and handles auto-replace on key presses.
 * On a marked error it shows a SpellWebMenu and puts the control's own menu back when that menu
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Collections.Generic;

using C1.Win.LandeRoChecker.Interfaces;
using VARIANT_BOOL = System.Boolean;

namespace C1.Win.LandeRoChecker
{
	/// <exclude/>
	internal class CheckWordEventArgs : EventArgs
	{
		private string _word;
		private bool _isCorrect;
		public CheckWordEventArgs(string word)
		{
			this._word = word;
			// A word counts as correct unless a CheckWord handler sets IsCorrect to false, as
			// m_wrapper_CheckWord does for misspelled words.
			this._isCorrect = true;
		}

		public string Word
		{
			get { return _word; }
		}

		public bool IsCorrect
		{
			get { return _isCorrect; }
			set { _isCorrect = value; }
		}
	}

	/// <exclude/>
	internal class ErrorContextMenuArgs:EventArgs
	{
		private SpellTarget _desc;
		private int _X;
		private int _Y;
		/// <summary>
		/// X and Y are passed unchanged to menu.Show by m_editor_ErrorContextMenu, so they must be
		/// in the coordinates that call expects.
		/// </summary>
		public ErrorContextMenuArgs(SpellTarget error, int x, int y)
		{
			this._desc = error;
			this._X = x;
			this._Y = y;
		}

		public SpellTarget Error
		{
			get { return _desc; }
		}

		public int X
		{
			get { return _X; }
		}

		public int Y
		{
			get { return _Y; }
		}
	}


	internal class SpellBrowserMonitor: NativeWindow, ISpellMonitor, DWebBrowserEvents2
	{
		private LandeRoChecker _spell;
		private Control _ownerControl;
		/// <summary>
		/// Cookie returned by Advise in InitializeConnection; FinalizeConnection needs it for
		/// Unadvise.
		/// </summary>
		private int cookieNumber;
		private List<SpellHtmlDocumentMonitor> _docs = new List<SpellHtmlDocumentMonitor>();
		private IWebBrowser2 m_browser;
		private IConnectionPoint m_connectionPoint;
		/// <summary>
		/// Working list filled by CollectDocuments; OnNavigateComplete2 removes from it each
		/// document that already has a monitor, leaving only the documents that need a new one.
		/// </summary>
		private List<IHTMLDocument2> documents = new List<IHTMLDocument2>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SpellBrowserMonitor"/> class.
		/// </summary>
		/// <param name="spell">The spell checker which to create the monitor for.</param>
		/// <param name="control">The owner control of an browser.</param>
		/// <param name="browser">The browser control itself.</param>
		public SpellBrowserMonitor(LandeRoChecker spell, Control control, IWebBrowser2 browser)
		{
			_spell = spell;
			_ownerControl = control;
			m_browser = browser;
			// Covers a document that finished loading before events were connected; this overload
			// does nothing unless ReadyState is Complete.
			OnNavigateComplete2(browser);
			InitializeConnection();
		}

		/// <summary>
		/// Releases all resources used by the <see cref="SpellBrowserMonitor"/>.
		/// </summary>
		public void Dispose()
		{
			// Document monitors and wrappers are released before Unadvise, and Unadvise stops
			// further browser events from reaching this object.
			Clear();
			DisposeDocuments();
			FinalizeConnection();
			if (documents != null)
			{
				documents.Clear();
				documents = null;
			}
		}

		#region Browser event handling
		private void InitializeConnection()
		{
			// The identifier selects which connection point FindConnectionPoint returns; Advise
			// then registers this object, which implements DWebBrowserEvents2, as the event sink.
			Guid iid = new Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D");
			IConnectionPointContainer cpc = m_browser as IConnectionPointContainer;
			cpc.FindConnectionPoint(ref iid, out m_connectionPoint);
			m_connectionPoint.Advise(this, out cookieNumber);
		}

		private void FinalizeConnection()
		{
			m_connectionPoint.Unadvise(cookieNumber);
		}

		void DWebBrowserEvents2.BeforeNavigate2(
			[In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
			[In] ref object URL,
			[In] ref object Flags,
			[In] ref object TargetFrameName,
			[In] ref object PostData,
			[In] ref object Headers,
			[In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{ }

		void DWebBrowserEvents2.NavigateComplete2(
			[In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
			[In] ref object URL)
		{
			// pDisp is the browser object that navigated, which may be a frame, but collection
			// always starts again from m_browser's document.
			OnNavigateComplete2((IWebBrowser2)pDisp);
		}

		void DWebBrowserEvents2.DownloadComplete([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL)
		{
		}

		void DWebBrowserEvents2.DocumentComplete(
			[In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
			[In] ref object URL)
		{
			// Passing false skips the ReadyState check and keeps the current documents list
			// instead of clearing it before collecting.
			OnNavigateComplete2((IWebBrowser2)pDisp, false);
		}

		void DWebBrowserEvents2.NavigateError(
			[In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
			[In] ref object URL,
			[In] ref object Frame,
			[In] ref object StatusCode,
			[In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
		{ }
		#endregion

		#region CheckAll
		public void CheckAll(bool spellChecking)
		{
		}

		/// <summary>
		/// Start and Stop map directly onto CheckAll and Clear.
		/// </summary>
		void ISpellMonitor.Start(bool spellChecking) { CheckAll(spellChecking); }

		void ISpellMonitor.Stop() { Clear(); }
		#endregion

		#region Clear
		public void Clear()
		{
		}
		#endregion

		#region Documents managment / DisposeDocuments / MonitorDocument
		private void OnNavigateComplete2(IWebBrowser2 browser)
		{
			if (browser.ReadyState != ReadyState.Complete) return;
			OnNavigateComplete2(browser, true);
		}

		/// <summary>
		/// Example: _docs monitors A and B and collection finds B and C. A's monitor is disposed
		/// and removed, B is dropped from documents and keeps its monitor, and C gets a new monitor
		/// that checks it at once.
		/// </summary>
		private void OnNavigateComplete2(IWebBrowser2 browser, bool load)
		{
			CollectDocuments(load);
			//Collect previously initialized documents which are not in use any more
			// and then dispose only those which are not in use
			int i = 0;
			// i advances only when nothing is removed, because RemoveAt shifts the next monitor
			// into slot i.
			while (i < _docs.Count)
			{
				SpellHtmlDocumentMonitor monitor = _docs[i];
				if (!documents.Contains(monitor.Document))
				{
					monitor.Dispose();
					_docs.RemoveAt(i);
				}
				else
				{
					documents.Remove(monitor.Document);
					i++;
				}
			}
			//enumerating new but uninitialized documents
			foreach (IHTMLDocument2 doc in documents)
			{
				bool wrapperCreated;
				// The wrapper is looked up by owner control and document, so an existing wrapper
				// is reused; wrapperCreated is not used.
				WebDocumentWrapper wrapper = WebDocumentWrapper.GetOrCreateWrapper(_ownerControl, doc, out wrapperCreated);
				SpellHtmlDocumentMonitor newMonitor = new SpellHtmlDocumentMonitor(_spell, wrapper);
				// CheckAll runs Validate, which clears old marks and enumerates all words when
				// active spelling is enabled.
				newMonitor.CheckAll(true);
				_docs.Add(newMonitor);
			}
		}

		private void DisposeDocuments()
		{
			foreach (SpellHtmlDocumentMonitor monitor in _docs)
			{
				monitor.Clear();
				monitor.Dispose();
			}
			_docs.Clear();
			_docs = null;
			// Drops the wrappers that GetOrCreateWrapper registered for this owner control.
			WebDocumentWrapper.RemoveWrappers(_ownerControl);
		}

		private void MonitorDocument(IHTMLDocument2 doc)
		{
			// A document with no body, or whose body tag is not "body", is not added, but its
			// embedded frames are still searched below.
			if (!documents.Contains(doc) && doc.body != null && doc.body.tagName.ToLower() == "body")
				documents.Add(doc);
			// Find all child IFRAMES:
			IOleContainer olecontainer = doc as IOleContainer;
			IEnumUnknown enumunknown = null;
			// Embedded objects are listed one at a time; each one that is an IWebBrowser2 with an
			// IHTMLDocument2 is searched recursively, so frames at any depth are gathered.
			olecontainer.EnumObjects(OleConstants.Embeddings, out enumunknown);
			Marshal.ReleaseComObject(olecontainer);
			object next;
			uint fetched = 0;
			do
			{
				enumunknown.RemoteNext(1, out next, out fetched);
				if (fetched > 0 && next != null)
				{
					IWebBrowser2 subbrowser = next as IWebBrowser2;
					IHTMLDocument2 subdoc = null;
					// An exception for one child is swallowed, so enumeration goes on with the
					// next embedded object.
					try
					{
						// This might fail due to cross-domain restrictions
						if (subbrowser != null && subbrowser.Document != null)
						{
							subdoc = subbrowser.Document as IHTMLDocument2;
						}
						if (subdoc != null)
							// Recursively call to monitor all child iframes, etc:
							MonitorDocument(subdoc);
					}
					catch { }
				}
			}
			while (fetched > 0);
		}

		private void CollectDocuments(bool refreshAll)
		{
			// With refreshAll false the previous entries stay, and MonitorDocument's Contains
			// check keeps each document from being listed twice.
			if (refreshAll)
				documents.Clear();
			if (m_browser != null && m_browser.Document != null)
				MonitorDocument(m_browser.Document as IHTMLDocument2);
		}
		#endregion
	}

	/// <summary>
	/// Per-document monitor; it owns its WebDocumentWrapper, subscribes to the wrapper's events and
	/// the checker's DictionaryChanged, and disposes the wrapper on Dispose.
	/// </summary>
	internal class SpellHtmlDocumentMonitor: NativeWindow, ISpellMonitor
	{
		private WebDocumentWrapper m_wrapper;
		private LandeRoChecker m_spell;
		/// <summary>
		/// Set by ESC; the next key press then skips auto-replace and clears the flag.
		/// </summary>
		private bool m_escapePressed;
		/// <summary>
		/// Words already judged correct; together with m_badWordList it spares repeat calls to
		/// CheckWord and is cleared only when a dictionary changes.
		/// </summary>
		private List<string> m_knownWords = new List<string>();
		private List<string> m_badWordList = new List<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SpellHtmlDocumentMonitor"/> class.
		/// </summary>
		/// <param name="spell">The spell checker which to create the monitor for.</param>
		/// <param name="wrapper">The wrapper.</param>
		public SpellHtmlDocumentMonitor(LandeRoChecker spell, WebDocumentWrapper wrapper)
		{
			m_spell = spell;
			this.m_wrapper = wrapper;
			this.m_wrapper.TextChanged += new EventHandler(m_editor_TextChanged);
			this.m_wrapper.ErrorContextMenu += new ErrorMouseDownEventHandler(m_editor_ErrorContextMenu);
			this.m_wrapper.KeyPress += new KeyPressEventHandler(m_editor_KeyPress);
			this.m_wrapper.DocumentReady += new EventHandler(OnDocumentReady);
			m_spell.DictionaryChanged += new EventHandler(m_spell_DictionaryChanged);
			// The wrapper calls this handler to ask whether each word it enumerates is correct.
			this.m_wrapper.SetCheckWordHandler(new CheckWordEventHandler(m_wrapper_CheckWord));
		}

		/// <summary>
		/// Releases all resources used by the <see cref="SpellHtmlDocumentMonitor"/>.
		/// </summary>
		public void Dispose()
		{
			// Removing with new delegate instances works because delegates compare equal by target
			// and method.
			this.m_wrapper.TextChanged -= new EventHandler(m_editor_TextChanged);
			this.m_wrapper.ErrorContextMenu -= new ErrorMouseDownEventHandler(m_editor_ErrorContextMenu);
			this.m_wrapper.KeyPress -= new KeyPressEventHandler(m_editor_KeyPress);
			this.m_wrapper.DocumentReady -= new EventHandler(OnDocumentReady);
			m_wrapper.SetCheckWordHandler(null);
			m_spell.DictionaryChanged -= new EventHandler(m_spell_DictionaryChanged);

			// After this the monitor holds no wrapper or checker, so no other member may be
			// called.
			m_wrapper.Dispose();
			m_wrapper = null;
			m_spell = null;
		}

		/// <summary>
		/// Gets the spell checkable editor associated with a monitor instance.
		/// </summary>
		public ISpellCheckableEditor Editor
		{
			get { return m_wrapper; }
		}

		/// <summary>
		/// Gets the spell checker which owns the monitor.
		/// </summary>
		public LandeRoChecker SpellChecker
		{
			get { return m_spell; }
		}

		/// <summary>
		/// Gets a flag indicating whether monitoring spell context menu is enabled.
		/// </summary>
		public bool SpellContextMenu
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the MSHTML document of an IHTMLDocument2 type
		/// representing the document this class is associated with.
		/// </summary>
		public IHTMLDocument2 Document
		{
			get { return m_wrapper.Document; }
		}
		#region Validating words

		/// <exclude/>
		public void CheckAll(bool spellChecking)
		{
			Validate();
		}

		void ISpellMonitor.Start(bool spellChecking) { CheckAll(spellChecking); }

		void ISpellMonitor.Stop() { Clear(); }
		#endregion

		#region Clear
		/// <exclude/>
		public void Clear()
		{
			m_wrapper.Clear();
		}


		#endregion

		#region cursor position navigation
		/// <exclude/>
		public void RestoreCaret()
		{
			m_wrapper.RestoreCaret();
		}
		#endregion

		#region LandeRo public methods
		public void Ignore(SpellTarget error)
		{
			m_wrapper.Ignore(error);
		}

		#endregion

		#region Event Handlers

		private void ResetCurrentWords()
		{
			m_knownWords.Clear();
			m_badWordList.Clear();
		}

		private void m_spell_DictionaryChanged(object sender, EventArgs e)
		{
			// Cached decisions may differ under the new dictionary, so both lists are cleared
			// before revalidating.
			ResetCurrentWords();
			Validate();
		}

		private void m_editor_TextChanged(object sender, EventArgs e)
		{
			OnWebTextChanged();
		}

		private void OnDocumentReady(object sender, EventArgs e)
		{
			Validate();
		}

		private void m_editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)27) // ESC
			{
				m_escapePressed = true;
				return;
			}
			// Example: typing "teh" and then a space sends the space to HandleAutoReplace. After
			// ESC the next key, letter or not, only resets the flag, so one auto-replace is
			// skipped.
			if (!m_escapePressed && !char.IsLetterOrDigit(e.KeyChar) && m_spell.AutoReplaceList.Count > 0 && m_spell.Options.ActiveSpellingEnabled)
				HandleAutoReplace(e.KeyChar);
			else
				m_escapePressed = false;
		}

		private void OnWebTextChanged()
		{
			if (this.m_spell.Options.ActiveSpellingEnabled)
			{
				m_wrapper.SetUnderlineColor(m_spell.Options.UnderlineColor);
				// Unlike Validate, only the words around the caret are checked again.
				this.m_wrapper.EnumerateWordsAtCaret();
			}
		}
		#endregion

		#region private methods

		private void Validate()
		{
			// Old marks are cleared first; ignore options and underline color are pushed before
			// enumeration so they apply to this pass.
			Clear();
			if (this.m_spell.Options.ActiveSpellingEnabled)
			{
				m_wrapper.SetIgnoreUrls((m_spell.Options.Ignore & IgnoreOptions.Urls) != 0);
				m_wrapper.SetIgnoreHtmlTags((m_spell.Options.Ignore & IgnoreOptions.HtmlTags) != 0);
				m_wrapper.SetUnderlineColor(m_spell.Options.UnderlineColor);
				m_wrapper.EnumerateAllWords();
			}
		}

		private void m_wrapper_CheckWord(object sender, CheckWordEventArgs e)
		{
			// Bad words are checked first, then known words, and only unseen words reach
			// CheckWord; each new result is cached in one of the two lists.
			if (m_badWordList.Contains(e.Word))
			{
				e.IsCorrect = false;
				return;
			}
			if (m_knownWords.Contains(e.Word))
				return;

			bool check = this.m_spell.CheckWord(e.Word);
			if (check)
			{
				m_knownWords.Add(e.Word);
			}
			else
			{
				m_badWordList.Add(e.Word);
				e.IsCorrect = false;
			}
		}

		private void AssignMenu(ContextMenuStrip menu)
		{
			if (menu.GetType().FullName == "C1.Win.XhtmlEditor.EditorContextMenuStrip")
			{
				// Show raises Opening; handlers registered before Menu_Opening still run, while
				// Menu_Opening cancels the display so the menu does not appear.
				menu.Opening += new CancelEventHandler(Menu_Opening);
				menu.Show();
				menu.Opening -= new CancelEventHandler(Menu_Opening);
			}
		}

		void Menu_Opening(object sender, CancelEventArgs e)
		{
			e.Cancel = true;
		}

		private void m_editor_ErrorContextMenu( object sender, ErrorContextMenuArgs e )
		{
			if(!this.m_spell.Options.ActiveSpellingEnabled)
				return;

			if ( this.SpellContextMenu )
			{
				// No new menu is built while a SpellWebMenu is still assigned; OnClosed puts the
				// previous menu back.
				if (!( m_wrapper.Control.ContextMenuStrip is SpellWebMenu ))
				{
					if (m_wrapper.Control.ContextMenuStrip != null)
					{
						AssignMenu(m_wrapper.Control.ContextMenuStrip);
					}

					// The constructor reads the control's current menu as the one to restore, so
					// it must run before the next assignment replaces it.
					SpellWebMenu menu = new SpellWebMenu(this, e.Error);
					string s = m_spell.Options.DialogCultureString;
					// Menu items are localized only for a non-empty culture other than "en".
					if (!string.IsNullOrEmpty(s) && s != "en")
						C1.Util.Localization.XmlLocalizer.LocalizeToolStripItems(menu.Items, "LandeRoMenu.Localize.xml", s);
					m_wrapper.Control.ContextMenuStrip = menu;
					menu.Show(e.X, e.Y);
					m_spell.OnContextMenuCreated(new ContextMenuEventArgs(menu));
				}
			}
		}

		/// <summary>
		/// Example for autoWord "teh": GetLastChars(4) returning " teh" matches because the leading
		/// space is not a letter or digit; "ateh" does not match; a text of just "teh" matches
		/// through the first test. Only the first matching entry is handled.
		/// </summary>
		private void HandleAutoReplace(char typedChar)
		{
			foreach (string autoWord in m_spell.AutoReplaceList.Keys)
			{
				string textEnding = m_wrapper.GetLastChars(autoWord.Length + 1);

				bool checkBoundaries = false;
				if (textEnding.Length == autoWord.Length && textEnding == autoWord)
					checkBoundaries = true;
				else if (textEnding.Length == autoWord.Length + 1 && textEnding.Substring(1) == autoWord && !char.IsLetterOrDigit(textEnding[0]))
					checkBoundaries = true;

				if (checkBoundaries)
				{
					string with = m_spell.AutoReplaceList[autoWord];
					AutoReplaceEventArgs e = new AutoReplaceEventArgs(m_wrapper.Control, textEnding, with, -1);

					m_spell.OnAutoReplace(e);
					if (e.Cancel)
						break;

					// A handler that leaves Replace equal to the matched text makes this a no-op.
					if (e.Replace == textEnding)
						return;

					// Only autoWord.Length characters are replaced, so a leading separator in
					// textEnding stays in place.
					m_wrapper.ReplaceLastChars(autoWord.Length, e.Replace);
					break;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// webbrowser context menu.
	/// </summary>
	internal class SpellWebMenu : ContextMenuStrip
	{
		private ContextMenuStrip _orginalMenu;
		private SpellHtmlDocumentMonitor _spellWebMonitor;
		private SpellTarget _webError;

		public SpellWebMenu(SpellHtmlDocumentMonitor owner, SpellTarget error)
		{
			_spellWebMonitor = owner;
			_orginalMenu = owner.Editor.Control.ContextMenuStrip;
			_webError = error;
			// For a read-only error the delete, suggestion and Spell items are left out, but the
			// Ignore items are still offered.
			if (!error.ReadOnly)
			{
				if (_webError.Duplicate)
				{
					Items.Add("Delete repeated word", null, new System.EventHandler(On_DeleteDuplicateClick)).Name = "_mnDelete";
				}
				else if (owner.SpellChecker.Options.ShowSuggestionsInContextMenu)
				{
					int limit = owner.SpellChecker.Options.MaxSuggestionsInContextMenu;
					SuggestionList list = new SuggestionList();

					string word = _webError.Text;
					owner.SpellChecker.CollectSuggestions(word, list, limit);

					SuggestionsEventArgs args = new SuggestionsEventArgs(word, list);
					owner.SpellChecker.OnShowSuggestions(args);

					// The trim comes after OnShowSuggestions, so entries beyond limit are dropped
					// then; with limit 5 and 8 entries the last 3 go.
					if (list.Count > limit)
						list.RemoveRange(limit, list.Count - limit);

					if (list.Count == 0)
					{
						ToolStripItem item = Items.Add("(no spelling suggestions)");
						item.Name = "_mnNoSuggestions";
						item.Enabled = false;
					}
					else
					{
						Font suggestionsFont = new Font(this.Font, FontStyle.Bold);
						foreach (string item in list)
							Items.Add(item, null, new EventHandler(On_WordClick)).Font = suggestionsFont;
					}
				}
				// A separator is added only when items precede it.
				if (this.Items.Count > 0)
					this.Items.Add("-");
			}

			if (!_webError.Duplicate)
			{
				Items.Add("Ignore", null, new System.EventHandler(On_IgnoreClick)).Name = "_mnIgnore";
				Items.Add("Ignore All", null, new System.EventHandler(On_IgnoreAllClick)).Name = "_mnIgnoreAll";
				if (_spellWebMonitor.SpellChecker.UserDictionary.Enabled)
					Items.Add("Add to Dictionary", null, new System.EventHandler(On_AddToDictionaryClick)).Name = "_mnAdd";
			}

			if (!error.ReadOnly)
				Items.Add("Spell", owner.SpellChecker.GetToolboxImage(), new System.EventHandler(On_SpellOnly)).Name = "_mnSpell";

			// Items of the original menu follow a separator; menu items are cloned with a click
			// handler that forwards to the source item.
			if (_orginalMenu != null)
			{
				Show_OrginalMenu();
				Items.Add("-");

				foreach (ToolStripItem item in _orginalMenu.Items)
				{
					if (!Show_WorthSpellMenuItem(item, _orginalMenu.GetType()))
						continue;


					if (item is ToolStripMenuItem)
					{
						ToolStripMenuItem clone = CloneMenuItem((ToolStripMenuItem)item);
						clone.Click += new EventHandler(On_RealMenuItemClick);
						Items.Add(clone);
					}
					else if (item is ToolStripSeparator)
						Items.Add("-");
				}
			}
		}

		/// <summary>
		/// Copies each readable, writable, non-indexed public instance property except Owner,
		/// Visible and the image ones; a property whose copy throws is skipped. Tag is overwritten
		/// last with the source item so On_RealMenuItemClick can forward the click.
		/// </summary>
		internal static ToolStripMenuItem CloneMenuItem(ToolStripMenuItem mi)
		{
			ToolStripMenuItem ret = new ToolStripMenuItem(mi.Text, mi.Image);
			foreach (PropertyInfo p in typeof(ToolStripMenuItem).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
				{
					if (p.Name == "Owner" || p.Name == "Visible" || p.Name == "Image" || p.Name == "ImageIndex" || p.Name == "ImageKey")
						continue;
					try
					{
						p.SetValue(ret, p.GetValue(mi, null), null);
					}
					catch { }
				}
			}
			ret.Tag = mi;
			return ret;
		}

		private void Show_OrginalMenu()
		{
			// Only for menu types in the C1.Win namespace; Tag holds "LandeRoChecker" just while
			// Show runs and is then restored.
			if (!Show_WorthSpellMenu(_orginalMenu.GetType())) return;
			object tag = _orginalMenu.Tag;
			_orginalMenu.Tag = "LandeRoChecker";
			_orginalMenu.Show();
			_orginalMenu.Tag = tag;
		}

		private bool Show_WorthSpellMenuItem(ToolStripItem item, Type orginalMenuType)
		{
			// Example: in a C1.Win menu an item with Tag false is left out, while Tag true or a
			// non-bool Tag keeps it; in any other menu all items are kept.
			return !(item.Tag is bool) || (bool)item.Tag || !Show_WorthSpellMenu(orginalMenuType);
		}

		private bool Show_WorthSpellMenu(Type orginalMenu)
		{
			return orginalMenu.FullName.StartsWith("C1.Win.");
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
		}

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			// Restores the menu captured in the constructor so the control's own menu returns
			// after this one closes.
			_spellWebMonitor.Editor.Control.ContextMenuStrip = _orginalMenu;
			base.OnClosed(e);
		}

		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			// Separator clicks are ignored instead of being passed to base handling.
			if (e.ClickedItem is ToolStripSeparator)
				return;
			base.OnItemClicked(e);
		}

		private void On_DeleteDuplicateClick(object sender, EventArgs a)
		{
			_webError.DeleteDuplicate();
			_spellWebMonitor.RestoreCaret();
		}

		private void On_WordClick(object sender, EventArgs a)
		{
			ToolStripMenuItem source = sender as ToolStripMenuItem;
			_webError.Correct(source.Text);
		}

		private void On_IgnoreClick(object sender, EventArgs a)
		{
			_spellWebMonitor.Ignore(_webError);
		}

		private void On_IgnoreAllClick(object sender, EventArgs a)
		{
			_spellWebMonitor.SpellChecker.IgnoreList.Add(_webError.Text);
		}

		private void On_AddToDictionaryClick(object sender, EventArgs a)
		{
			_spellWebMonitor.SpellChecker.UserDictionary.AddWord(_webError.Text);
		}

		private void On_SpellOnly(object sender, EventArgs a)
		{
			// The error is selected first so the full check of the editor starts there; the caret
			// is restored afterwards.
			_webError.Select();
			_spellWebMonitor.SpellChecker.CheckControl(_spellWebMonitor.Editor, true);
			_spellWebMonitor.RestoreCaret();
		}

		private void On_RealMenuItemClick(object sender, EventArgs a)
		{
			// Tag holds the source item set by CloneMenuItem, so PerformClick runs that item's own
			// handlers.
			ToolStripMenuItem mi = sender as ToolStripMenuItem;
			(mi.Tag as ToolStripMenuItem).PerformClick();
		}
	}
}
