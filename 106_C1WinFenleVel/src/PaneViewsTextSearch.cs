// Written from its callers: the preview's text search panel, which stands in no part. Callers:
// C1PrintPreviewControl.generated.cs (DesiredVisible, Dock, Location, Name, PreviewPane, TabIndex; its
// TextSearchPanelVisible maps to DesiredVisible), 106's FenleVelPane.cs (the Find command: DesiredVisible = true,
// SearchTextBox.Focus()), 378's FenleVelToolsIntegrator.cs (UsePanelForSearch, DesiredVisible, DesiredVisibleChanged,
// VisibleChanged, Visible, Parent, Dock), 418's PartDesigners (the child controls its glyphs edit in place:
// SearchButton, HideButton, FindWhatLabel, MatchCaseCheckBox, MatchWordCheckBox, SearchUpCheckBox,
// SearchResultsListView's two columns, and the properties they write: SearchButtonText, HideButtonText, FindWhatText,
// MatchCaseText, MatchWordText, SearchUpText, TextCaptionText, PageCaptionText) and 112's TextSearchPanelStrings (the
// same text properties). A UserControl that finds text in the pane's pages through the pane's TextSearchAll/TextSearch
// (106's PreviewSelection over TextSearchUtil): it lists every instance with its page and reports their count;
// choosing one selects it in the pane.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// A panel that searches the text of the attached <see cref="FenleVelPane"/>'s document.
    /// </summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.FenleVel.Design.FenleVelTextSearchPanelDesigner, C1.Win.TalleRen.4.Design")]
    public class FenleVelTextSearchPanel : UserControl
    {
        private FenleVelPane _pane;
        private bool _desiredVisible = true;
        private bool _usePanelForSearch = true;
        private C1TextFragment[] _found;
        private EventHandler _desiredVisibleChanged;

        private readonly Label _findWhatLabel = new Label();
        private readonly TextBox _searchTextBox = new TextBox();
        private readonly CheckBox _matchCaseCheckBox = new CheckBox();
        private readonly CheckBox _matchWordCheckBox = new CheckBox();
        private readonly CheckBox _searchUpCheckBox = new CheckBox();
        private readonly Button _searchButton = new Button();
        private readonly Button _hideButton = new Button();
        private readonly Label _resultLabel = new Label();
        private readonly ListView _resultsListView = new ListView();
        private readonly ColumnHeader _textColumn = new ColumnHeader();
        private readonly ColumnHeader _pageColumn = new ColumnHeader();

        public FenleVelTextSearchPanel()
        {
            SuspendLayout();
            Size = new Size(200, 400);
            Padding = new Padding(4);

            _findWhatLabel.Text = Strings.TextSearchPanel.FindWhat;
            _findWhatLabel.AutoSize = true;
            _findWhatLabel.Location = new Point(4, 6);

            _searchTextBox.Location = new Point(4, 24);
            _searchTextBox.Width = 192;
            _searchTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            _searchTextBox.KeyDown += _searchTextBox_KeyDown;

            _initCheckBox(_matchCaseCheckBox, Strings.TextSearchPanel.MatchCase, 50);
            _initCheckBox(_matchWordCheckBox, Strings.TextSearchPanel.MatchWord, 72);
            _initCheckBox(_searchUpCheckBox, Strings.TextSearchPanel.SearchUp, 94);

            _searchButton.Text = Strings.TextSearchPanel.SearchButton;
            _searchButton.Location = new Point(4, 120);
            _searchButton.Click += _searchButton_Click;
            _hideButton.Text = Strings.TextSearchPanel.HideButton;
            _hideButton.Location = new Point(84, 120);
            _hideButton.Click += _hideButton_Click;

            _resultLabel.AutoSize = true;
            _resultLabel.Location = new Point(4, 150);

            _textColumn.Text = Strings.TextSearchPanel.TextCaption;
            _textColumn.Width = 140;
            _pageColumn.Text = Strings.TextSearchPanel.PageCaption;
            _pageColumn.Width = 48;
            _resultsListView.View = View.Details;
            _resultsListView.FullRowSelect = true;
            _resultsListView.HideSelection = false;
            _resultsListView.MultiSelect = false;
            _resultsListView.Columns.AddRange(new ColumnHeader[] { _textColumn, _pageColumn });
            _resultsListView.Location = new Point(4, 170);
            _resultsListView.Size = new Size(192, 226);
            _resultsListView.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            _resultsListView.SelectedIndexChanged += _resultsListView_SelectedIndexChanged;

            Controls.AddRange(new Control[] { _findWhatLabel, _searchTextBox, _matchCaseCheckBox, _matchWordCheckBox,
                _searchUpCheckBox, _searchButton, _hideButton, _resultLabel, _resultsListView });
            ResumeLayout(false);
        }

        private static void _initCheckBox(CheckBox box, string text, int y)
        {
            box.Text = text;
            box.AutoSize = true;
            box.Location = new Point(4, y);
        }

        /// <summary>The pane whose document is searched.</summary>
        [DefaultValue(null)]
        public FenleVelPane PreviewPane
        {
            get { return _pane; }
            set
            {
                if (_pane == value)
                    return;
                _pane = value;
                _clearResults();
            }
        }

        /// <summary>
        /// Whether the panel is asked to be shown; the preview's tools integrator shows or hides it (and its splitter)
        /// on DesiredVisibleChanged.
        /// </summary>
        [DefaultValue(true)]
        public bool DesiredVisible
        {
            get { return _desiredVisible; }
            set
            {
                if (_desiredVisible == value)
                    return;
                _desiredVisible = value;
                OnDesiredVisibleChanged(EventArgs.Empty);
            }
        }

        /// <summary>Raised when <see cref="DesiredVisible"/> changes.</summary>
        public event EventHandler DesiredVisibleChanged
        {
            add { _desiredVisibleChanged += value; }
            remove { _desiredVisibleChanged -= value; }
        }

        protected virtual void OnDesiredVisibleChanged(EventArgs e)
        {
            if (_desiredVisibleChanged != null)
                _desiredVisibleChanged(this, e);
        }

        /// <summary>
        /// Whether the panel lists every instance found (true), or its Search button finds the next instance only,
        /// as the tool bar's search does (false).
        /// </summary>
        [DefaultValue(true)]
        public bool UsePanelForSearch
        {
            get { return _usePanelForSearch; }
            set
            {
                _usePanelForSearch = value;
                _clearResults();
            }
        }

        #region the child controls and their texts
        [Browsable(false)]
        public TextBox SearchTextBox { get { return _searchTextBox; } }
        [Browsable(false)]
        public Button SearchButton { get { return _searchButton; } }
        [Browsable(false)]
        public Button HideButton { get { return _hideButton; } }
        [Browsable(false)]
        public Label FindWhatLabel { get { return _findWhatLabel; } }
        [Browsable(false)]
        public CheckBox MatchCaseCheckBox { get { return _matchCaseCheckBox; } }
        [Browsable(false)]
        public CheckBox MatchWordCheckBox { get { return _matchWordCheckBox; } }
        [Browsable(false)]
        public CheckBox SearchUpCheckBox { get { return _searchUpCheckBox; } }
        [Browsable(false)]
        public ListView SearchResultsListView { get { return _resultsListView; } }

        public string SearchButtonText { get { return _searchButton.Text; } set { _searchButton.Text = value; } }
        public string HideButtonText { get { return _hideButton.Text; } set { _hideButton.Text = value; } }
        public string FindWhatText { get { return _findWhatLabel.Text; } set { _findWhatLabel.Text = value; } }
        public string MatchCaseText { get { return _matchCaseCheckBox.Text; } set { _matchCaseCheckBox.Text = value; } }
        public string MatchWordText { get { return _matchWordCheckBox.Text; } set { _matchWordCheckBox.Text = value; } }
        public string SearchUpText { get { return _searchUpCheckBox.Text; } set { _searchUpCheckBox.Text = value; } }
        public string TextCaptionText { get { return _textColumn.Text; } set { _textColumn.Text = value; } }
        public string PageCaptionText { get { return _pageColumn.Text; } set { _pageColumn.Text = value; } }
        #endregion

        /// <summary>The text shown under the buttons: how many instances the last search found.</summary>
        internal string ResultText
        {
            get { return _resultLabel.Text; }
        }

        /// <summary>
        /// Searches the pane's document for the box's text with the panel's options. Listing (UsePanelForSearch):
        /// every instance is listed and the first one selected in the pane; else the next instance is selected.
        /// Returns the number of instances found (0 or 1 when finding the next one).
        /// </summary>
        internal int Search()
        {
            if (_pane == null || _searchTextBox.Text.Length == 0)
                return 0;
            C1TextSearchArgs args = new C1TextSearchArgs();
            args.Text = _searchTextBox.Text;
            args.IgnoreCase = !_matchCaseCheckBox.Checked;
            args.WholeWord = _matchWordCheckBox.Checked;
            args.Forward = !_searchUpCheckBox.Checked;
            if (!_usePanelForSearch)
            {
                bool found = _pane.TextSearch(args);
                _report(found ? 1 : 0);
                return found ? 1 : 0;
            }

            _clearResults();
            _found = _pane.TextSearchAll(args) ?? new C1TextFragment[0];
            _resultsListView.BeginUpdate();
            try
            {
                foreach (C1TextFragment frag in _found)
                {
                    ListViewItem item = new ListViewItem((frag.Prefix ?? string.Empty) + frag.Text + (frag.Suffix ?? string.Empty));
                    item.SubItems.Add((frag.PageIdx + 1).ToString());
                    item.Tag = frag;
                    _resultsListView.Items.Add(item);
                }
            }
            finally
            {
                _resultsListView.EndUpdate();
            }
            _report(_found.Length);
            if (_found.Length > 0)
                _resultsListView.Items[0].Selected = true;
            return _found.Length;
        }

        private void _report(int count)
        {
            string text = count > 0 ? string.Format(Strings.TextSearch.InstancesFoundFmt, count) : Strings.TextSearch.NoInstancesFound;
            _resultLabel.Text = text;
            if (_pane != null)
                _pane.StatusText = text;
        }

        private void _clearResults()
        {
            _found = null;
            _resultsListView.Items.Clear();
            _resultLabel.Text = string.Empty;
        }

        private void _resultsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_pane == null || _resultsListView.SelectedItems.Count == 0)
                return;
            C1TextFragment frag = _resultsListView.SelectedItems[0].Tag as C1TextFragment;
            if (frag == null)
                return;
            _pane.SelectTextFragment(frag);
            _pane.GoToSelection();
        }

        private void _searchButton_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void _hideButton_Click(object sender, EventArgs e)
        {
            DesiredVisible = false;
        }

        private void _searchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Search();
                e.Handled = e.SuppressKeyPress = true;
            }
        }
    }
}
