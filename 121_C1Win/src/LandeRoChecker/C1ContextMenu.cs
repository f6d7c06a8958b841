/*
 * Builds the spelling context menu for the word under the mouse, and presents all documents of a
 * web browser as one spell-checkable editor. SpellContextMenu2 adds suggestion, ignore, dictionary
 * and Spell items. It then appends copies of the editor control's own ContextMenuStrip, which it
 * saves on construction and puts back when it closes. Each copy sends its click to the original
 * item kept in its Tag. HtmlSpellCheckableEditor collects body documents from the browser and its
 * nested embeddings. It passes spell-checking calls to one per-document editor at a time, creating
 * that editor on first use and moving to the next document in HasMoreText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Resources;
using System.Runtime.InteropServices;

#pragma warning disable 1591


namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// EditorSpellMonitor creates this menu for one right-click and sets it as the control's
	/// ContextMenuStrip while it is shown.
	/// </summary>
	internal class SpellContextMenu2 : ContextMenuStrip
	{
		#region Fields
		
		/// <summary>
		/// The control's menu from before this one replaced it; its items are copied to the end of
		/// this menu, and OnClosed restores it.
		/// </summary>
		ContextMenuStrip _Saved;
        EditorSpellMonitor _Monitor;
        /// <summary>
        /// The word or repeated word that every click handler below acts on.
        /// </summary>
        SpellTarget _WordUnderMouse;

		#endregion Fields

		#region Methods
		
		public SpellContextMenu2(EditorSpellMonitor monitor, SpellTarget range)
			: base()
		{
			_Monitor = monitor;
			// Read here, before EditorSpellMonitor assigns this menu to the control, so it holds
			// the previous menu and not this one.
			_Saved = monitor.GetEditor().Control.ContextMenuStrip;
            _WordUnderMouse = range;

			ToolStripItem ti;
			if (!string.IsNullOrEmpty(range.Text))
			{
				// A repeated word gets only the delete item; the suggestion branch is skipped, and
				// so are the ignore and dictionary items further down.
				if (_WordUnderMouse.Duplicate)
				{
					ti = this.Items.Add("Delete repeated word", null, 
						new EventHandler(this.OnDeleteRepeatedClick));
					ti.Name = "_mnDelete";
				}
				else if (monitor.GetSpellChecker().Options.ShowSuggestionsInContextMenu)
				{
					int max = monitor.GetSpellChecker().Options.MaxSuggestionsInContextMenu;
					SuggestionList sl = new SuggestionList();

					string wordUnderMouse = _WordUnderMouse.Text;
					monitor.GetSpellChecker().CollectSuggestions(wordUnderMouse, sl, max);

					SuggestionsEventArgs args = new SuggestionsEventArgs(wordUnderMouse, sl);
					// Handlers of this event get the same list and may add or remove entries, so
					// the count is checked again below; with max 5 and 7 entries left,
					// RemoveRange(5, 2) drops the last two.
					monitor.GetSpellChecker().OnShowSuggestions(args);

					if (sl.Count > max)
					{
						sl.RemoveRange(max, sl.Count - max);
					}

					if (sl.Count == 0)
					{
						// Added disabled, so it shows as information and cannot be clicked.
						ti = this.Items.Add("(no spelling suggestions)");
						ti.Name = "_mnNoSuggestions";
						ti.Enabled = false;
					}
					else
					{
						// One bold font is shared by every suggestion item.
						Font font = new Font(this.Font, FontStyle.Bold);
						foreach (string s in sl)
						{
							// Suggestion items get no Name; OnSuggestionClick reads the
							// replacement from the clicked item's Text.
							ti = this.Items.Add(s, null, new EventHandler(OnSuggestionClick));
							ti.Font = font;
						}
					}
				}
				
				// The menu starts empty, so any item here came from the block above; the separator
				// is added only when that block produced an item.
				if (this.Items.Count > 0)
				{
					this.Items.Add("-");
				}
			}

			if (! _WordUnderMouse.Duplicate)
			{
				ti = this.Items.Add("Ignore", null, 
					new EventHandler(this.OnIgnoreClick));
				ti.Name = "_mnIgnore";

				ti = this.Items.Add("Ignore All", null, 
					new EventHandler(this.OnIgnoreAllClick));
				ti.Name = "_mnIgnoreAll";

				// Add to Dictionary appears only while the user dictionary is enabled.
				if (_Monitor.GetSpellChecker().UserDictionary.Enabled)
				{
					ti = this.Items.Add("Add to Dictionary", null, 
						new EventHandler(this.OnAddClick));
					ti.Name = "_mnAdd";
				}
			}

			// Spell needs a word, so it is left out when the text is empty; repeated words still
			// get it.
			if (!string.IsNullOrEmpty(range.Text))
			{
				ti = this.Items.Add("Spell", _Monitor.GetSpellChecker().GetToolboxImage(), 
					new EventHandler(this.OnSpellClick));
				ti.Name = "_mnSpell";
			}

			// Without a previous menu, nothing more is appended.
			if (_Saved != null)
			{
				// for security reasons, we need to call 'Show' method to initialize internals
				this.InvokeShow();

				this.Items.Add("-");
				foreach(ToolStripItem item in _Saved.Items)
				{
					// Items tagged false in a C1.Win menu are left out; see FilterNativeItem.
					if (this.FilterNativeItem(item, this._Saved.GetType()))
					{
						ToolStripMenuItem mi = item as ToolStripMenuItem;
						// Only menu items and separators carry over; other item types are dropped.
						// Copies are added in place of the originals, and each copy's click goes
						// back to its original through OnItemSurrogateClick.
						if (mi != null)
						{
							ToolStripMenuItem smi = CloneMenuItem(mi);

							smi.Click += new EventHandler(this.OnItemSurrogateClick);

							this.Items.Add(smi);
						} 
						else if (item is ToolStripSeparator)
							this.Items.Add("-");
					}
				}
			}
		}

		/// <summary>
		/// Internal helper function for creating a visual proxy for normally immutable 
		/// <see cref="ToolStripMenuItem"/> instances.
		/// </summary>
		/// <param name="item">Original menu item.</param>
		/// <returns>Item proxy.</returns>
		internal static ToolStripMenuItem CloneMenuItem(ToolStripMenuItem item)
		{
			// Text and Image are set through the constructor because Image, ImageIndex and
			// ImageKey are left out of the copy below.
			ToolStripMenuItem mi = new ToolStripMenuItem(item.Text, item.Image);

			// copy everything
			PropertyInfo[] pis = typeof(ToolStripMenuItem).GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo pi in pis)
			{
				// Only plain read-write properties are copied, and Owner and Visible are skipped;
				// when a setter throws, the copy keeps its own value for that property.
				if (pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0
					&& pi.Name != "Owner" && pi.Name != "Visible"
					&& pi.Name != "Image" && pi.Name != "ImageIndex" && pi.Name != "ImageKey")
				{
					try 
					{
						pi.SetValue(mi, pi.GetValue(item, null), null);
					}
					catch // to avoid some exceptions from dummy values
					{}
				}
			}

			// Set after the loop, which also copied the original's Tag, so Tag ends up pointing at
			// the original item that OnItemSurrogateClick needs.
			mi.Tag = item;
			return mi;
		}

		/// <summary>
		/// Internal helper function for ensuring that a ContextMenuStrip is fully 
		/// and properly initialized. This is requires to correct proxying the native menu 
		/// items.
		/// </summary>
		private void InvokeShow()
		{
			// Only menus of C1.Win types are shown here; other menus are used as they are.
			if (this.FilterNativeItem(_Saved.GetType()))
			{
				// temporary change for internal control state
				object tag = this._Saved.Tag;
				this._Saved.Tag = "LandeRoChecker";

				this._Saved.Show();

				// restore original values
				this._Saved.Tag = tag;
			}
		}

		/// <summary>
		/// Internal helper function for filtering C1-own menu items (this menu should not 
		/// be proxied).
		/// </summary>
		/// <param name="item">Menu item.</param>
		/// <param name="type">Menu type.</param>
		/// <returns>False if item is tagged false in a C1-owned menu, true otherwise.</returns>
		private bool FilterNativeItem(ToolStripItem item, Type type)
		{
			// Example: an item whose Tag is false is dropped from a C1.Win menu but kept in a menu
			// of any other type.
			return !(item.Tag is bool) || (bool)item.Tag || (! FilterNativeItem(type));
		}

		/// <summary>
		/// Internal helper function for detecting C1-own menus.
		/// </summary>
		/// <param name="type">Menu type.</param>
		/// <returns>True if menu is C1-owned, false otherwise.</returns>
		private bool FilterNativeItem(Type type)
		{
			// This class's own namespace, C1.Win.LandeRoChecker, also matches this prefix.
			return type.FullName.StartsWith("C1.Win.");
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
		}

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			// Puts back the menu saved in the constructor, so the next right-click no longer finds
			// a SpellContextMenu2 on the control and can build a new one.
			this._Monitor.GetEditor().Control.ContextMenuStrip = this._Saved;
			base.OnClosed(e);
		}

		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			// Clicks on separators are swallowed and do not raise ItemClicked.
			if (e.ClickedItem is ToolStripSeparator)
				return;
			base.OnItemClicked (e);
		}

		#region Event Handlings

		private void OnDeleteRepeatedClick(object sender, EventArgs e)
		{
			// Removes the repeated word, then calls ClearMarks, which in EditorSpellMonitor only
			// focuses the editor.
			_WordUnderMouse.DeleteDuplicate();
			this._Monitor.ClearMarks();
		}
		
		private void OnIgnoreClick(object sender, EventArgs e)
		{
			// Passes the target to the monitor, which queues it through QueueCorrection; neither
			// the dictionary nor the ignore list changes.
			_Monitor.ApplySuggestion(_WordUnderMouse);
		}

		private void OnSuggestionClick(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			// The clicked item's text is the chosen suggestion.
			_WordUnderMouse.Correct(menuItem.Text);
		}

		private void OnIgnoreAllClick(object sender, EventArgs e)
		{
			_Monitor.GetSpellChecker().IgnoreList.Add(_WordUnderMouse.Text);
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			_Monitor.GetSpellChecker().UserDictionary.AddWord(_WordUnderMouse.Text);
		}

		private void OnSpellClick(object sender, EventArgs e)
		{
			_WordUnderMouse.Select();
			// Selects the word, runs CheckControl over the whole editor, then gives focus back
			// through ClearMarks.
			_Monitor.GetSpellChecker().CheckControl(_Monitor.GetEditor(), true);
			_Monitor.ClearMarks();
		}

		private void OnItemSurrogateClick(object sender, EventArgs e)
		{
			ToolStripMenuItem smi = sender as ToolStripMenuItem;
			ToolStripMenuItem mi = smi.Tag as ToolStripMenuItem;
			// CloneMenuItem set Tag to the original item, so PerformClick runs the original's
			// Click handlers.
			mi.PerformClick();
		}

		#endregion Event Handlings

		#endregion Methods
	}

    /// <summary>
    /// Checks the body documents of a browser one after another; spell-checking calls go to
    /// Current, the editor for the document at _CurrentDocumentIndex.
    /// </summary>
    internal class HtmlSpellCheckableEditor : ISpellCheckableEditorEx, IDisposable
    {
        #region Fields
        Control _Parent;
        Interfaces.IWebBrowser2 _WebBrowser;
        /// <summary>
        /// Index into _Documents of the document being checked; once it reaches the count, every
        /// accessor returns defaults.
        /// </summary>
        int _CurrentDocumentIndex;
        /// <summary>
        /// Per-document editor; Current creates it on first use and HasMoreText releases it.
        /// </summary>
        ISpellCheckableEditor _CurrentEditor;
		/// <summary>
		/// Out value from HtmlSpellEditor.FindOrCreate; when it is true, HasMoreText disposes the
		/// editor it is leaving.
		/// </summary>
		bool _Disposeable;
		List<Interfaces.IHTMLDocument2> _Documents = new List<Interfaces.IHTMLDocument2>();
        #endregion Fields

        #region Methods
        public HtmlSpellCheckableEditor(Control parent, Interfaces.IWebBrowser2 webBrowser)
        {
            _Parent = parent;
            _WebBrowser = webBrowser;
            // Documents are collected here, so the list matches the browser's frames at
            // construction time.
            this.InitializeComponent();
        }

        public void Dispose()
        {
            if (_Documents != null)
            {
                _Documents.Clear();
                _Documents = null;
            }
            _WebBrowser = null;
            _CurrentEditor = null;
            _Parent = null;
        }

        #region ISpellCheckableEditor implementation
        Control ISpellCheckableEditor.Control
        {
            get { return _Parent; }
        }

        bool ISpellCheckableEditor.HideSelection
        {
            get
            {
                // Past the last document, getters return false, empty text or 0, and setters do
                // nothing.
                if (!this.NoMoreDocuments())
                    return this.Current.HideSelection;
                else
                    return false;
            }
            // Assignments are ignored.
            set
            {
            }
        }

        string ISpellCheckableEditor.SelectedText
        {
            get
            {

                if (!this.NoMoreDocuments())
                    return this.Current.SelectedText;
                else
                    return string.Empty;
            }
            set
            {

                if (!this.NoMoreDocuments())
                    this.Current.SelectedText = value;
            }
        }

        int ISpellCheckableEditor.SelectionLength
        {
            get
            {

                if (!this.NoMoreDocuments())
                    return this.Current.SelectionLength;
                else
                    return 0;
            }
            set
            {

                if (!this.NoMoreDocuments())
                    this.Current.SelectionLength = value;
            }
        }

        int ISpellCheckableEditor.SelectionStart
        {
            get
            {

                if (!this.NoMoreDocuments())
                    return this.Current.SelectionStart;
                else
                    return 0;
            }
            set
            {

                if (!this.NoMoreDocuments())
                    this.Current.SelectionStart = value;
            }
        }

        string ISpellCheckableEditor.Text
        {
            get
            {

                if (!this.NoMoreDocuments())
                    return this.Current.Text;
                else
                    return string.Empty;
            }
            set
            {

                if (!this.NoMoreDocuments())
                    this.Current.Text = value;
            }
        }

        /// <summary>
        /// Nothing is set up here; each per-document editor gets BeginSpell when Current creates it
        /// and EndSpell in HasMoreText.
        /// </summary>
        public void BeginSpell()
        {
		}

        public void EndSpell()
        {
        }

        bool ISpellCheckableEditor.HasMoreText()
        {
            // With no editor created since the last move, the current document was never read, so
            // the method returns false without moving on.
            if (_CurrentEditor == null)
                return false;

            // Spell checking process for current monitor should be completed before destroying the class object
            if (!this.NoMoreDocuments())
                this.Current.EndSpell();

            // Example: with two documents and index 0, this call moves to 1 and returns true; the
            // next call moves to 2 and returns false.
            _CurrentDocumentIndex++;
            
            if (_Disposeable)
                ((IDisposable)_CurrentEditor).Dispose();

            // Cleared so that the next access to Current creates the editor for the new index.
            _CurrentEditor = null;

            return (this._CurrentDocumentIndex < _Documents.Count);
        }

        void ISpellCheckableEditor.Select(int start, int length)
        {
            if (!this.NoMoreDocuments())
                this.Current.Select(start, length);
        }
        #endregion ISpellCheckableEditor implementation

        void ISpellCheckableEditorEx.IgnoreCurrentError()
        {
            // Goes through Current, which creates the editor for the current document if needed;
            // an editor without the extended interface ignores the call.
            if (this.Current is ISpellCheckableEditorEx)
                ((ISpellCheckableEditorEx)this.Current).IgnoreCurrentError();
        }

        bool ISpellCheckableEditorEx.IsCurrentErrorIgnored()
        {
            // Returns false for an editor without the extended interface.
            return this.Current is ISpellCheckableEditorEx && 
                ((ISpellCheckableEditorEx)this.Current).IsCurrentErrorIgnored();
        }

        bool NoMoreDocuments()
        {
            // Also true when no documents were found.
            return _Documents.Count <= this._CurrentDocumentIndex;
        }

        ISpellCheckableEditor Current
        {
            get
            {
                if (_CurrentEditor == null)
                {
                    // FindOrCreate gets the document at the current index, and BeginSpell runs
                    // once for each editor created.
                    _CurrentEditor = HtmlSpellEditor.FindOrCreate(_Parent, this._Documents[this._CurrentDocumentIndex], out _Disposeable);
                    _CurrentEditor.BeginSpell();
                }
                return this._CurrentEditor;
            }
        }

		/// <summary>
		/// Depth first: a document is added before the frames embedded in it, so a page comes
		/// before its child frames in _Documents.
		/// </summary>
		void GoDeep(Interfaces.IHTMLDocument2 document)
		{
			// Documents already in the list are skipped; a document without a body element tagged
			// body, compared in lower case, is not added but is still searched for embeddings.
			if (!_Documents.Contains(document) && document.body != null && document.body.tagName.ToLower() == "body")
				_Documents.Add(document);

			Interfaces.IOleContainer container = document as Interfaces.IOleContainer;
			Interfaces.IEnumUnknown enumerator = null;
			// The container is released once the enumerator is obtained; only the enumerator is
			// used after this.
			container.EnumObjects(Interfaces.OleConstants.Embeddings, out enumerator);
			Marshal.ReleaseComObject(container);

			uint fetched;
			object pUnk;
			fetched = 0;
			do
			{
				// Objects are fetched one at a time until fetched comes back 0.
				enumerator.RemoteNext(1, out pUnk, out fetched);
				if (fetched > 0 && pUnk != null)
				{
					Interfaces.IWebBrowser2 webBrowser = null;
					webBrowser = pUnk as Interfaces.IWebBrowser2;

					Interfaces.IHTMLDocument2 doc2 = null;
					try
					{
						// Only embeddings that are browsers with a document are followed; any
						// whose document throws while it is read is skipped by the catch.
						if (webBrowser != null && webBrowser.Document != null)
						{
							doc2 = webBrowser.Document as Interfaces.IHTMLDocument2;
						}
						if (doc2 != null)
						{
							GoDeep(doc2);
						}
					}
					catch // The document can be uninitialized
					{
                    }
				}
			}
			while (fetched > 0);
		}

        /// <summary>
        /// Rebuilds the list from the browser's top document; with no document it stays empty, so
        /// HasMoreText returns false and accessors return defaults.
        /// </summary>
        private void InitializeComponent()
        {
            _Documents.Clear();
            if (_WebBrowser.Document == null)
                return;

            GoDeep(_WebBrowser.Document as Interfaces.IHTMLDocument2);
        }
        #endregion Methods
    }

}
