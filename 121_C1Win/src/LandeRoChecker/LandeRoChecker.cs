/*
 * Provides a Windows Forms component that spell-checks text, either on demand through a modal
 * dialog or continuously through monitors attached to controls as a designer extender property.
 * Text flows through CheckText, which splits it into words with the built-in CharRange parser or a
 * custom ISpellParser and passes each word to CheckWord. CheckWord accepts a word if any of a
 * chain of dictionaries, the ignore list, the length limit or the IgnoreOptions rules accepts it.
 * CheckControl wraps text boxes, rich editors and browser documents in editor adapters and hands
 * the error list to a dialog. The Monitors map holds one ISpellMonitor per control, and EndInit or
 * a new custom dictionary or parser restarts every monitor.
 */
namespace C1.Win.LandeRoChecker
{
	using System;
	using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;
    using Interfaces;
    using System.Drawing;
    using C1.Win.Localization;

    [ProvideProperty("SpellChecking", typeof(Control))]
    [Designer(typeof(Design.LandeRoCheckerDesigner))]
    [ToolboxBitmap(typeof(LandeRoChecker), "LandeRoChecker.png")]
    [LicenseProvider(typeof(LicenseProvider))] 
    public class LandeRoChecker : Component, IExtenderProvider, ISupportInitialize
    {
        /// <summary>
        /// Default for MaxWordLength; it is also the designer default value, so only other values
        /// are serialized.
        /// </summary>
        private const int DefaultMaxWordLength = 65;

        private SpellDictionary _dictionary;
        private UserDictionary _userDic;
        
        private ISpellDictionary _customDictionary;
        private ISpellParser _customParser;

        /// <summary>
        /// One monitor per watched control, keyed by the control itself. Whether a key is present
        /// is exactly what the GetActiveSpellChecking overloads report.
        /// </summary>
        private Dictionary<Control, ISpellMonitor> _Monitors = new Dictionary<Control, ISpellMonitor>();

        private SpellOptions _options;
        private WordList _ignoreWords;
        private WordDictionary _autoReplaceDict;

        /// <summary>
        /// Characters that make IsIgnoredWord treat a word as URL-like; filled once in Init.
        /// </summary>
        private char[] _urlChars;
        
        /// <summary>
        /// Words longer than this pass CheckWord without a lookup; zero or a negative value turns
        /// the limit off.
        /// </summary>
        private int _maxWordLength;

        private Image _toolboxIcon;
        private SuggestionGenerator _suggest;
        /// <summary>
        /// True between BeginInit and EndInit; while set, Enabled returns false, so CheckText
        /// reports no errors.
        /// </summary>
        private bool _isInitializing;

        public LandeRoChecker()
        {
            // License validation runs before Init, so a failing validation stops construction
            // before any helper objects exist.
            C1.Util.Licensing.LicenseValidator.ValidateRuntimeRestrictions(typeof(LandeRoChecker), this);
            Init();
        }

        public LandeRoChecker(IContainer container)
        {
            C1.Util.Licensing.LicenseValidator.ValidateRuntimeRestrictions(typeof(LandeRoChecker), this);
            Init();
            // The component is added to the container only after Init has built all its helper
            // objects.
            container.Add(this);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LandeRoChecker(string info)
        {
            // Unlike the public constructors, this one also passes the calling assembly and the
            // info string to the validator.
            C1.Util.Licensing.LicenseValidator.ValidateRuntimeRestrictions(typeof(LandeRoChecker), this, Assembly.GetCallingAssembly(), info);
            Init();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        { 
            C1.Util.Licensing.LicenseValidator.ShowAboutBox(this); 
        }

        #region implementation

        /// <summary>
        /// Each monitor is stopped before it is disposed. Afterwards _Monitors is null, so any
        /// later call that reads Monitors (attach, detach, RefreshMonitors) throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Control ctrl in Monitors.Keys)
                {
                    ISpellMonitor monitor = Monitors[ctrl];
                    // must call this, so control listeners are removed!
                    monitor.Stop();
                    monitor.Dispose();
                }
                _Monitors.Clear();
                _Monitors = null;
            }

            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
            _isInitializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _isInitializing = false;
            // Raises DictionaryChanged and fully restarts every monitor attached while
            // initializing, now that Enabled can return true.
            RefreshMonitors(true);
        }

        bool IExtenderProvider.CanExtend(object extendee)
        {
            // Only text boxes and custom rich editors get the SpellChecking property in the
            // designer.
            return extendee is TextBoxBase || extendee is ISpellCheckableRichEditor;
        }

        private void Init()
        {
            if (_urlChars == null)
            {
                // Assigned only when still null, so Init keeps an existing array.
                _urlChars = ":\\/.?=@".ToCharArray();
            }
            _ignoreWords = new WordList(this);
            _autoReplaceDict = new WordDictionary();
            _options = new SpellOptions(this);
            _suggest = new SuggestionGenerator(this);
            _maxWordLength = DefaultMaxWordLength;

            _dictionary = new SpellDictionary(this);
            _userDic = new UserDictionary(this);
        }

        /// <summary>
        /// RichTextBox and its subclasses get the rich-text wrapper; any other TextBoxBase gets the
        /// plain one.
        /// </summary>
        private ISpellCheckableRichEditor CreateEditor(TextBoxBase control)
        {
            if (!(control is RichTextBox))
            {
                return new TextBoxBaseSpellWrapper(control);
            }
            return new RichTextBoxSpellWrapper(control);
        }


        #region ** Underlying data types

        [Browsable(false)]
        [C1Description(typeof(Strings), "LandeRoChecker.Enabled", "Gets a value that indicates whether the main spelling dictionary has been loaded.")]
        public bool Enabled
        {
            // In design mode or during initialization this returns false without touching the
            // dictionary; otherwise it returns EnsureLoaded's result.
            get { return ((!_isInitializing) && (!DesignMode)) ? _dictionary.EnsureLoaded() : false; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description(typeof(Strings), "LandeRoChecker.Options", "Gets a SpellOptions object that specifies spell-checking options.")]
        public SpellOptions Options
        {
            get { return _options; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description(typeof(Strings), "LandeRoChecker.MainDictionary", "Gets the main dictionary used for spell-checking.")]
        public SpellDictionary MainDictionary 
        {
            get { return _dictionary; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description(typeof(Strings), "LandeRoChecker.UserDictionary", "Gets the user dictionary used for spell-checking.")]
        public UserDictionary UserDictionary
        {
            get { return _userDic; }
        }

        [C1Description(typeof(Strings), "LandeRoChecker.CustomDictionary", "Gets or sets a custom spell-checking dictionary.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ISpellDictionary CustomDictionary
        {
            get { return _customDictionary; }
            set
            {
                // The comparison is by reference, so assigning the same instance does nothing. A
                // new value restarts all monitors, so attached controls are checked again with it.
                if (_customDictionary != value)
                {
                    _customDictionary = value;
                    RefreshMonitors(true);
                }
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        [C1Description(typeof(Strings), "LandeRoChecker.CustomParser", "Gets or sets a custom spell-checking parser.")]
        public ISpellParser CustomParser
        {
            get { return _customParser; }
            set
            {
                // Same pattern as CustomDictionary: only a different parser instance restarts the
                // monitors.
                if (_customParser != value)
                {
                    _customParser = value;
                    RefreshMonitors(true);
                }
            }
        }
     
        [C1Description(typeof(Strings), "LandeRoChecker.IgnoreList", "Gets the list of words to ignore during spell-checking.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WordList IgnoreList
        {
            get { return _ignoreWords; }
        }

        [C1Description(typeof(Strings), "LandeRoChecker.AutoReplaceList", "Gets the dictionary of automatic replacements used during spell-checking.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WordDictionary AutoReplaceList
        {
            get { return _autoReplaceDict; }
        }

        [C1Description(typeof(Strings), "LandeRoChecker.MaxWordLength", "Gets or sets the maximum length of words that are spell-checked.")]
        [DefaultValue(DefaultMaxWordLength)]
        public int MaxWordLength
        {
            get { return _maxWordLength; }
            // The setter does not restart monitors; the new limit applies only to later CheckWord
            // calls.
            set { _maxWordLength = value; }
        }

        #endregion

        #region ** Checking :: main entry points

        public CharRangeList CheckText(string text)
        {
            return CheckText(text, 0, text.Length);
        }
        public CharRangeList CheckText(string text, int start)
        {
            // last becomes start plus text.Length, which lies past the end of the text when start
            // is above zero; the loop still ends when the parser returns no more words.
            return CheckText(text, start, text.Length);
        }

        /// <summary>
        /// Returns the ranges of misspelled and duplicated words. When Enabled is false the list
        /// comes back empty.
        /// </summary>
        public CharRangeList CheckText(string text, int start, int length)
        {
            
            CharRangeList errors = new CharRangeList();

            int sstart = start;
            // Parsing always begins at position zero, not at the caller's start, so the word just
            // before start is passed to the parser as prev. Words that end before sstart are
            // parsed but not reported.
            start = 0;

            if (Enabled)
            {
                string prev = null;
                // The end bound is counted from the caller's start. The two-argument overload
                // passes text.Length, so it scans to the end of the text.
                int last = sstart + length;
                while (start < last)
                {
                    CharRange cr = (_customParser != null) ?
                       _customParser.GetNextWord(text, start, Options.Ignore, prev) :
                       CharRange.GetNextWord(text, start, Options.Ignore, prev);

                    // A null range means the parser found no more words; a word that begins at or
                    // past last also ends the scan.
                    if (cr == null || cr.Start >= last)
                    {
                        break;
                    }

                    // Words ending before the requested start and words matched by
                    // WordExclusionRules are skipped but still become prev.
                    if (cr.End >= sstart && !WordExclusionRules.IsMatch(cr.Text))
                    {
                        // A range the parser flagged as a duplicate is reported without any
                        // dictionary lookup.
                        if (cr.Duplicate)
                        {
                            errors.Add(cr);
                        }
                        else if (!CheckWord(cr.Text))
                        {
                            bool lookBack = false;
                            // pos is the index just past the word, used to peek at the following
                            // character.
                            int pos = cr.Start + cr.Text.Length;
                            // Abbreviation case: if "etc" fails but is followed by a period and
                            // "etc." passes CheckWord, the word is not an error.
                            if (pos < text.Length && text[pos] == '.' && CheckWord(cr.Text + '.'))
                            {
                                lookBack = true;
                            }
                            if (!lookBack && cr.Text == "i" && pos < text.Length) // try to ignore ie's and ii's
                            {
                                if (text[pos] == '.' || text[pos] == ')')
                                    lookBack = true;
                            }
                            if (!lookBack)
                            {
                                errors.Add(cr);
                            }
                        }
                    }

                    // Advance past the word and remember it so the parser can compare the next
                    // word with it.
                    start = cr.Start + cr.Text.Length;
                    prev = cr.Text;
                }
            }

            return errors;
        }
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first that accepts: empty after
        /// filtering, too long, main dictionary, user dictionary, custom dictionary, ignore list,
        /// then the IgnoreOptions rules. Only a word that fails all of them returns false.
        /// </summary>
        public virtual bool CheckWord(string word)
        {
            bool ok = false;

            // The custom parser may change or empty the word before any lookup; an empty result
            // counts as correct.
            if (_customParser != null)
                word = _customParser.FilterWord(word);

            if (string.IsNullOrEmpty(word))
            {
                ok = true;
            }
            else if (MaxWordLength > 0 && word.Length > MaxWordLength)
            {
                ok = true;
            }
            else if (_dictionary.Contains(word))
                ok = true;
            else if (_userDic.Contains(word))
                ok = true;
            else if (_customDictionary != null && _customDictionary.Contains(word))
                ok = true;
            else if (_ignoreWords.Contains(word))
                ok = true;
            else if (IsIgnoredWord(word))
                ok = true;

            return ok;
        }

        #endregion

        #region ** Suggestions
        public string[] GetSuggestions(string word)
        {
            // Defaults to at most 15 suggestions.
            return GetSuggestions(word, 15);
        }
        public string[] GetSuggestions(string word, int maxCount)
        {
            // Passing null lets the generator return a new array; CollectSuggestions instead
            // appends into the caller's list.
            return _suggest.GetSuggestions(word, maxCount, null);
        }
        internal void CollectSuggestions(string word, List<string> suggestions, int maxCount)
        {
            _suggest.GetSuggestions(word, maxCount, suggestions);
        }
        #endregion

        #region ** Checking :: core-task
        public int CheckControl(ISpellCheckableEditor editor)
        {
            return CheckControl(editor, false, null);
        }
        public int CheckControl(ISpellCheckableEditor editor, bool fromCursor)
        {
            return CheckControl(editor, fromCursor, null);
        }
        public int CheckControl(ISpellCheckableEditor editor, bool fromCursor, ISpellDialog dlg)
        {
            // With fromCursor the first pass starts at the selection start; otherwise at the
            // beginning of the text.
            int start = fromCursor ? editor.SelectionStart : 0;
            CharRangeList errors = CheckText(editor.Text, start);
            // When nothing is found, the editor is asked for more text and its whole Text is
            // checked from zero, repeating until errors appear or HasMoreText returns false.
            while (errors.Count == 0 && editor.HasMoreText())
            {
                errors = CheckText(editor.Text);
            }

            if (errors.Count == 0)
            {
                // Returns 0 without showing any dialog.
                return 0; // nothing wrong!
            }

            bool ownDialog = false;
            // A dialog created here is owned and disposed in the finally block; a caller-supplied
            // dialog is left for the caller to dispose.
            if (dlg == null)
            {
                dlg = new LandeRoDialog();
                ownDialog = true;
            }

            // localize spelling dialog
            LandeRoDialog sp = dlg as LandeRoDialog;
            // Only the built-in dialog is localized, and only when a culture other than empty or
            // "en" is set.
            if (sp != null)
            {
                string loc = Options.DialogCultureString;
                if (!string.IsNullOrEmpty(loc) && loc != "en")
                {
                    C1.Util.Localization.XmlLocalizer.LocalizeForm((Form)dlg, "LandeRoDialog.Localize.xml", loc);
                }
            }

            int errorCount = 0;
            
            // The editor's HideSelection is saved here and restored in the finally block.
            bool? blink = editor.HideSelection;
            // Controls whose type name starts with C1.Win.GaldaZoPanel are not given focus here.
            // All other controls are focused before the dialog opens.
            if (!editor.Control.GetType().FullName.StartsWith("C1.Win.GaldaZoPanel"))
                editor.Control.Focus();
            // Keeps the highlighted error visible while the modal dialog has focus.
            editor.HideSelection = false;
            // BeginSpell is always paired with EndSpell by the finally block, even if the dialog
            // throws.
            editor.BeginSpell();

            try
            {
                dlg.Initialize(this, editor, errors);
                // The dialog is cast to Form, so any ISpellDialog passed in must be a Form; it is
                // shown modally with the edited control as owner.
                DialogResult res = ((Form)dlg).ShowDialog(editor.Control);
                // The result is -1 when the dialog is cancelled, otherwise the dialog's own
                // ErrorCount; together with the early return, 0 means nothing was wrong.
                errorCount = (res == DialogResult.Cancel) ? -1 : dlg.ErrorCount;
            }
            finally
            {
                editor.EndSpell();
                editor.HideSelection = blink.Value;
                    if (dlg != null)
                    {
                        if (ownDialog)
                            ((Form)dlg).Dispose();
                    }
            }
            
            return errorCount;
        }

        public int CheckControl(TextBoxBase editor)
        {
            return CheckControl(editor, false, null);
        }
        public int CheckControl(TextBoxBase editor, bool fromCursor)
        {
            return CheckControl(editor, fromCursor, null);
        }
        public int CheckControl(TextBoxBase editor, bool fromCursor, ISpellDialog dlg)
        {
            // A new wrapper is created for every call and is not kept.
            ISpellCheckableEditor e = CreateEditor(editor);
            return CheckControl(e, fromCursor, dlg);
        }

        public int CheckControl(WebBrowser browser)
        {
            // The browser's ActiveXInstance is the document host handed to the object-based
            // overload.
            return CheckControl(browser, browser.ActiveXInstance);
        }

        public int CheckControl(WebBrowser browser, bool fromCursor)
        {
            return CheckControl(browser, browser.ActiveXInstance, fromCursor);
        }

        public int CheckControl(WebBrowser browser, bool fromCursor, ISpellDialog dlg)
        {
            return CheckControl(browser, browser.ActiveXInstance, fromCursor, dlg);
        }

        public int CheckControl(Control control, object browser)
        {
            return CheckControl(control, browser, false, null);
        }

        public int CheckControl(Control control, object browser, bool fromCursor)
        {
            return CheckControl(control, browser, fromCursor, null);
        }

        public int CheckControl(Control control, object browser, bool fromCursor, ISpellDialog dlg)
        {
            // If browser is not an IWebBrowser2, the cast yields null and that null is passed to
            // the editor.
            HtmlSpellCheckableEditor e = new HtmlSpellCheckableEditor(control, browser as IWebBrowser2);
            return CheckControl(e, fromCursor, dlg);
        }

        #endregion

        #region ** Attached property: SpellChecking

        /// <summary>
        /// Shared by the attach and detach methods, RefreshMonitors, StopMonitors and Dispose.
        /// </summary>
        internal Dictionary<Control, ISpellMonitor> Monitors
        {
            get { return _Monitors; }
        }

        public bool GetActiveSpellChecking(TextBoxBase textBox)
        {
            return Monitors.ContainsKey(textBox);
        }
        public void SetActiveSpellChecking(TextBoxBase textBox, bool spellChecking)
        {
            // Nothing happens when the requested state already holds, so enabling twice never
            // creates a second monitor for a control.
            if (GetActiveSpellChecking(textBox) != spellChecking)
            {
                if (spellChecking)
                {
                    ISpellCheckableRichEditor editor = CreateEditor(textBox);
                    ISpellMonitor monitor = new SpellMonitor(this, editor);
                    Monitors[textBox] = monitor;
                    // A new monitor starts with a full start right after it is stored in the map.
                    monitor.Start(true);
                }
                else
                {
                    ISpellMonitor monitor = Monitors[textBox];
                    // Stop comes before Dispose so the monitor removes its control listeners, then
                    // the key is dropped.
                    monitor.Stop();
                    monitor.Dispose();
                    Monitors.Remove(textBox);
                }
            }
        }

        public bool GetActiveSpellChecking(ISpellCheckableRichEditor editor)
        {
            return Monitors.ContainsKey(editor.Control);
        }

        public void SetActiveSpellChecking(ISpellCheckableRichEditor editor, bool spellChecking)
        {
            if (GetActiveSpellChecking(editor) != spellChecking)
            {
                if (spellChecking)
                {
                    // The caller's editor is used directly; the key is editor.Control, so
                    // GetActiveSpellChecking(Control) also sees it.
                    ISpellMonitor monitor = new SpellMonitor(this, editor);
                    Monitors[editor.Control] = monitor;
                    monitor.Start(true);
                }
                else
                {
                    ISpellMonitor monitor = Monitors[editor.Control];
                    monitor.Stop();
                    monitor.Dispose();
                    Monitors.Remove(editor.Control);
                }
            }
        }

        public void SetActiveSpellChecking(WebBrowser browser, bool spellChecking)
        {
            SetActiveSpellChecking(browser, browser.ActiveXInstance, spellChecking);
        }

        public void SetActiveSpellChecking(Control control, object activeXBrowser, bool spellChecking)
        {
            if (GetActiveSpellChecking(control) != spellChecking)
            {
                if (spellChecking)
                {
                    IWebBrowser2 web = activeXBrowser as IWebBrowser2;
                    // ActiveXInstance is null before the browser has a document, which makes this
                    // throw.
                    if (web == null) 
                        throw new NullReferenceException("IWebBrowser2 is null. Please check that the Document or DocumentText property on the WebBrowser control has been initialized.");

                    ISpellMonitor monitor = new WebBrowserEventSink(this, control, web);
                    if (Monitors.ContainsKey(control))
                    {
                        ISpellMonitor previousMonitor = Monitors[control];
                        if (previousMonitor != null)
                        {
                            previousMonitor.Stop();
                            previousMonitor.Dispose();
                        }
                    }
                    Monitors[control] = monitor;
                    monitor.Start(true);
                }
                else
                {
                    // Detaching tolerates a null monitor entry and also clears HtmlSpellEditor's
                    // state for the control.
                    ISpellMonitor monitor = Monitors[control];
                    if (monitor != null)
                    {
                        monitor.Stop();
                        monitor.Dispose();
                    }
                    Monitors.Remove(control);

                    HtmlSpellEditor.RemoveForControl(control);

                }
            }
        }

        public bool GetActiveSpellChecking(Control control)
        {
            return Monitors.ContainsKey(control);
        }

        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetSpellChecking(Control control)
        {
            return GetActiveSpellChecking(control);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSpellChecking(Control control, bool spellChecking)
        {
            // Only TextBoxBase and WebBrowser controls are routed; any other control type is left
            // unchanged.
            if (control is TextBoxBase)
            {
                SetActiveSpellChecking((TextBoxBase)control, spellChecking);
            }
            else if (control is WebBrowser)
            {
                SetActiveSpellChecking((WebBrowser)control, spellChecking);
            }
        }

        #endregion
      
        #region ** Private Methods
        /// <summary>
        /// DictionaryChanged is raised first, then every attached monitor is started again with the
        /// given fullStart flag.
        /// </summary>
        internal void RefreshMonitors(bool fullStart)
        {
            OnDictionaryChanged(EventArgs.Empty);
            foreach (ISpellMonitor monitor in Monitors.Values)
            {
                monitor.Start(fullStart);
            }
        }

        /// <summary>
        /// Monitors are stopped but stay in the map, so RefreshMonitors can start them again.
        /// </summary>
        internal void StopMonitors()
        {
            foreach (ISpellMonitor monitor in Monitors.Values)
            {
                monitor.Stop();
            }
        }

        /// <summary>
        /// The image is loaded once and cached. All resource names are scanned and the last one
        /// ending in the file name wins; if none matches, null is returned and the search repeats
        /// on the next call.
        /// </summary>
        internal Image GetToolboxImage()
        {
            if (_toolboxIcon == null)
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                foreach (string resource in asm.GetManifestResourceNames())
                {
                    if (resource.EndsWith("LandeRoChecker.png"))
                    {
                        _toolboxIcon = Image.FromStream(asm.GetManifestResourceStream(resource));
                    }
                }
            }
            return _toolboxIcon;
        } 
        #endregion

        /// <summary>
        /// Expects a non-empty word. Applies the IgnoreOptions rules in order, and the first rule
        /// that matches ignores the word.
        /// </summary>
        internal bool IsIgnoredWord(string word)
        {
            IgnoreOptions options = Options.Ignore;
            
            // With HtmlTags set, any word starting with '<' is ignored.
            if (((options & IgnoreOptions.HtmlTags) == IgnoreOptions.HtmlTags)
                && (word[0] == '<'))
            {
                return true; // ignore for HTML
            }

            int index;
            if ((options & IgnoreOptions.Urls) != 0)
            {
                // A URL character counts only before the last position: "a.b" has '.' at index 1,
                // below 2, and is ignored; "end." has it at index 3, the last index, and is not.
                index = word.IndexOfAny(_urlChars);
                if ((index > -1) && (index < (word.Length - 1)))
                {
                    return true; // ignore URLs
                }
            }

            int cNumbers = 0;
            int cUpper = 0;
            int cLower = 0;
            int cNonLetters = 0;
            int length = word.Length;
            // Each character lands in at most one counter; letters that are neither upper- nor
            // lowercase land in none.
            for (int i = 0; i < length; i++)
            {
                if (char.IsDigit(word, i))
                {
                    cNumbers++;
                }
                else if (char.IsUpper(word, i))
                {
                    cUpper++;
                }
                else if (char.IsLower(word, i))
                {
                    cLower++;
                }
                else if (char.IsLetter(word, i) == false)
                {
                    cNonLetters++;
                }
            }

            // This rule applies whatever the options: "42" has two digits and length 2, so it is
            // ignored.
            if ((cNumbers + cNonLetters) == length)
            {
                return true; // ignore X3, X#, etc.
            }

            if ((options & IgnoreOptions.Numbers) != 0)
            {
                // With Numbers set, one digit is enough, so "abc1" is ignored.
                if (cNumbers > 0)
                {
                    return true; // ignore X3, etc.
                }
            }

            if ((options & IgnoreOptions.UpperCase) != 0)
            {
                // With UpperCase set, "ABC" counts three uppercase letters equal to its length and
                // is ignored.
                if ((cUpper + cNonLetters) == length)
                {
                    return true; // ignore THX, X#, etc.
                }
            }

            if ((options & IgnoreOptions.MixedCase) != 0)
            {
                // With MixedCase set, "aBc" is ignored because it starts lowercase, and "ABc"
                // because it has two capitals; "Abc" has a single leading capital and is still
                // checked.
                if ((cUpper > 0) && (cLower > 0))
                {
                    if ((char.IsLower(word, 0) || (cUpper > 1)))
                    {
                        // ignore XlKal, XKal, JuNk
                        return true; 
                    }
                }
            }

            return false;
        }
#endregion

        #region ** Events
        /// <summary>
        /// Occurs when a spelling error is found by the <see cref="LandeRoChecker"/>.
        /// </summary>
        [C1Description(typeof(Strings), "LandeRoChecker.BadWordFound", "Occurs when a spelling error is found by the LandeRoChecker.")]
        public event BadWordEventHandler BadWordFound;
        /// <summary>
        /// Raises the <see cref="BadWordFound"/> event.
        /// </summary>
        /// <param name="e">A <see cref="BadWordEventArgs"/> that contains the event data.</param>
        public virtual void OnBadWordFound(BadWordEventArgs e)
        {
            // Public and virtual, so derived classes can override it and outside callers can raise
            // it.
            if (BadWordFound != null)
                BadWordFound(this, e);
        }


        /// <summary>
        /// Occurs before the <see cref="LandeRoChecker"/> automatically modifies the control's text.
        /// </summary>
        [C1Description(typeof(Strings), "LandeRoChecker.AutoReplace", "Occurs before the LandeRoChecker automatically modifies the control's text.")]
        public event AutoReplaceEventHandler AutoReplace;
        /// <summary>
        /// Raises the <see cref="AutoReplace"/> event.
        /// </summary>
        /// <param name="e">A <see cref="AutoReplaceEventArgs"/> that contains the event data.</param>
        public virtual void OnAutoReplace(AutoReplaceEventArgs e)
        {
            if (AutoReplace != null)
                AutoReplace(this, e);
        }
        

        /// <summary>
        /// Occurs when a context menu is created containing the spelling suggestions and commands.
        /// </summary>
        [C1Description(typeof(Strings), "LandeRoChecker.ContextMenuCreated", "Occurs when a context menu is created containing the spelling suggestions and commands.")]
        public event ContextMenuEventHandler ContextMenuCreated;
        /// <summary>
        /// Raises the <see cref="ContextMenuCreated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ContextMenuEventArgs"/> that contains the event data.</param>
        public virtual void OnContextMenuCreated(ContextMenuEventArgs e)
        {
            if (ContextMenuCreated != null)
                ContextMenuCreated(this, e);
        }

        /// <summary>
        /// Occurs when any of the spell dictionaries changes.
        /// </summary>
        [C1Description(typeof(Strings), "LandeRoChecker.DictionaryChanged", "Occurs when any of the spell dictionaries changes.")]
        public event EventHandler DictionaryChanged;
        /// <summary>
        /// Raises the <see cref="DictionaryChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDictionaryChanged(EventArgs e)
        {
            // RefreshMonitors raises this before it restarts the monitors.
            if (DictionaryChanged != null)
                DictionaryChanged(this, e);
        }

        /// <summary>
        /// Occurs when suggestions is about to show in the spell dialog or in the spell context menu.
        /// </summary>
        [C1Description(typeof(Strings), "LandeRoChecker.ShowSuggestions", "Occurs when suggestions is about to show in the spell dialog or in the spell context menu.")]
        public event SuggestionsEventHandler ShowSuggestions;
        protected internal void OnShowSuggestions(SuggestionsEventArgs e)
        {
            // Callable from derived classes and from other code in this assembly.
            if (ShowSuggestions != null)
                ShowSuggestions(this, e);
        }
    #endregion
    }
}
