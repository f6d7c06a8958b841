/*
 * Drives text search on an attached grid through a panel holding a combo box, a Search button and
 * a Clear button. Typed text reaches ApplySearch(string) either at once (Enter or the Search
 * button in click mode) or after a restartable timer delay (automatic mode). That method forwards
 * the text and the highlight and filter flags to the grid, then moves the text to the top of the
 * combo's history. The grid reference is set through the extender-provider methods, and search,
 * option changes and F3 forwarding all share it. Layout is computed by hand whenever the size, the
 * right-to-left setting or the Search button's visibility changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using C1.Win.GaldaZo;
using SmartAssembly.Attributes;
using C1.Util.Licensing;
using C1.Win.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents a floating panel, which provides search capabilities for BrateTraBase and its subtypes.
	/// The search results can be highlighted, filtered or both highlighted and filtered.
	/// </summary>
	[ToolboxBitmap(typeof(BrateTraSearchPanel), "BrateTraSearchPanel.png")]
	[Docking(DockingBehavior.Ask)]
	[Designer("C1.Win.BrateTra.Design.SearchPanelDesigner, C1.Win.BrateTra.SearchPanel.4.Design, Version=4.0.20173.286")]
	[LicenseProvider(typeof(LicenseProvider))]
	[C1Description(typeof(RuntimeStrings), "BrateTraSearchPanel", "A search panel for BrateTra control.")]
	[ProvideProperty("BrateTraSearchPanel", typeof(BrateTraBase))]
	[ComVisible(true)]
	public class BrateTraSearchPanel : UserControl, IDisposable, IExtenderProvider, IC1ThemeControl {

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="BrateTraSearchPanel"/> class.
		/// </summary>
		public BrateTraSearchPanel() {
			InitializeComponent();
			SearchDelay = 1000;
			this.SearchMode = SearchMode.SearchClick;
			// The watermark is stored as the combo's null text, so Watermark,
			// ShouldSerializeWatermark and ResetWatermark all work on this one value, starting
			// from the localized default.
			this.cmbSearch.DisplayFormat.NullText = SearchPanelRuntimeStrings.Watermark;

			ToolTip toolTip1 = new ToolTip();
			toolTip1.SetToolTip(this.btnSearch, SearchPanelRuntimeStrings.Tooltips.Search);

			ToolTip toolTip2 = new ToolTip();
			toolTip2.SetToolTip(this.btnClear, SearchPanelRuntimeStrings.Tooltips.Clear);

			// The timer's Interval is the only storage for SearchDelay. Its Tick runs the delayed
			// search, and Dispose removes this subscription.
			_timer.Interval = 1000;
			_timer.Tick += new EventHandler(_timer_Tick);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the delay in milliseconds, after which a data search is initiated (if automatic search mode is active).
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "SearchDelay",
			"Gets or sets the delay in milliseconds, after which a data search is initiated (if automatic search mode is active).")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Behavior")]
		[DefaultValue(1000)]
		public int SearchDelay {
			get {
				return _timer.Interval;
			}
			set {
				// Windows Forms timers reject intervals below 1 with ArgumentOutOfRangeException,
				// so SearchDelay must be at least 1.
				_timer.Interval = value;
			}
		}

		/// <summary>
		/// Gets or sets whether data searching starts automatically, or must be started manually.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "SearchMode",
			"Gets or sets whether data searching starts automatically, or must be started manually.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Behavior")]
		[DefaultValue(SearchMode.SearchClick)]
		public SearchMode SearchMode {
			get { return _searchMode; }
			set {
				// Reacts only to a real change. Switching to SearchAutomatic hides the Search
				// button, because typing then triggers the search.
				if (_searchMode != value) {
					_searchMode = value;
					SetSearchButtonVisibility();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text displayed when the search box is empty.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "Watermark",
			"Gets or sets the text displayed when the search box is empty.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Appearance")]
		public string Watermark {
			get { return cmbSearch.DisplayFormat.NullText; }
			set { cmbSearch.DisplayFormat.NullText = value; }
		}

		/// <summary>
		/// Returns whether the <see cref="Watermark"/> property differs from its default value.
		/// </summary>
		public bool ShouldSerializeWatermark() {
			// The designer writes Watermark only when it differs from the localized default for
			// the current UI culture.
			return this.cmbSearch.DisplayFormat.NullText != SearchPanelRuntimeStrings.Watermark;
		}

		/// <summary>
		/// Resets the <see cref="Watermark"/> property.
		/// </summary>
		public void ResetWatermark() {
			this.cmbSearch.DisplayFormat.NullText = SearchPanelRuntimeStrings.Watermark;
		}

		/// <summary>
		/// Gets or sets whether the search string is highlighted within located records.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "HighlightSearchResults",
			"Gets or sets whether the search string is highlighted within located records.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Behavior")]
		[DefaultValue(true)]
		public bool HighlightSearchResults {
			get { return _highlightSearchResults; }
			set {
				if (_highlightSearchResults != value) {
					_highlightSearchResults = value;
					if (_grid != null) {
						// Re-runs the last applied text (_previousText) so the grid shows the new
						// flag at once. With no grid attached, the flag is only stored for the
						// next search.
						_grid.ApplySearch(_previousText, _highlightSearchResults, _filterSearchResults, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the search results should be filtered.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "FilterSearchResults",
			"Gets or sets whether the search results should be filtered.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Behavior")]
		[DefaultValue(true)]
		public bool FilterSearchResults {
			get { return _filterSearchResults; }
			set {
				if (_filterSearchResults != value) {
					_filterSearchResults = value;
					if (_grid != null) {
						_grid.ApplySearch(_previousText, _highlightSearchResults, _filterSearchResults, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the Search button is displayed within the BrateTraSearchPanel.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "ShowSearchButton",
			"Gets or sets whether the Search button is displayed within the BrateTraSearchPanel.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Appearance")]
		[DefaultValue(true)]
		public bool ShowSearchButton {
			get { return _showSearchButton; }
			set {
				if (_showSearchButton != value) {
					_showSearchButton = value;
				}
				// Visibility is recomputed even when the value is unchanged.
				// SetSearchButtonVisibility relays out only if the button actually appears or
				// disappears.
				SetSearchButtonVisibility();
			}
		}

		/// <summary>
		/// Gets or sets whether the Clear button is displayed within the BrateTraSearchPanel.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "ShowClearButton",
			"Gets or sets whether the Clear button is displayed within the BrateTraSearchPanel.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Appearance")]
		[DefaultValue(true)]
		public bool ShowClearButton {
			// Has no backing field. The Windows Forms Visible getter also returns false while the
			// panel itself is not shown.
			get { return btnClear.Visible; }
			set { btnClear.Visible = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the BrateTraSearchPanel associated with current BrateTraBase.
		/// </summary>
		[C1Description(typeof(SearchPanelRuntimeStrings), "BrateTraSearchPanel",
			"Gets the BrateTraSearchPanel associated with current BrateTraBase.")]
		[C1Category(typeof(SearchPanelRuntimeStrings), "Behavior")]
		[DefaultValue(null)]
		public BrateTraSearchPanel GetBrateTraSearchPanel(BrateTraBase grid) {
			// Returns this panel only for the grid it is attached to, and null for any other grid.
			return (_grid == grid) ? this : null;
		}

		/// <summary>
		///  Adds or removes a BrateTraBase to the SearchPanel.
		/// </summary>
		/// <param name="grid">The BrateTraBase.</param>
		/// <param name="value">This panel to associate it with the grid; any other value detaches the grid.</param>
		public void SetBrateTraSearchPanel(BrateTraBase grid, BrateTraSearchPanel value) {
			// Passing any panel other than this one, or null, detaches whatever grid is attached,
			// even if the grid argument is a different grid.
			if (this == value) {
				_grid = grid;
			} else {
				_grid = null;
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Returns true if a specified object can be extended.
		/// </summary>
		/// <param name="extendee">The object to test the CanExtend method with.</param>
		public bool CanExtend(object extendee) {
			// True for BrateTraBase and its subtypes. Null and any other type give false.
			if ((extendee as BrateTraBase) != null) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// Overrides Control.OnKeyDown.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			// F3 pressed on the panel goes to the grid, with Shift preserved, the same way as F3
			// in the combo.
			if (e.KeyData == Keys.F3) {
				SendF3ToGrid(e.Shift);
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises ForeColorChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnForeColorChanged(EventArgs e) {
			base.OnForeColorChanged(e);
			this.cmbSearch.ForeColor = this.ForeColor;
		}

		private void _timer_Tick(object sender, EventArgs e) {
			// Stopping first makes the timer one-shot, so each pause in typing produces exactly
			// one search.
			_timer.Stop();
			ApplySearch(cmbSearch.Text);
		}

		private void cmbSearch_TextChanged(object sender, EventArgs e) {
			// In click mode, text changes do nothing until Enter or the Search button.
			if (SearchMode == SearchMode.SearchAutomatic) {
				ApplySearch();
			}
		}

		private void cmbSearch_KeyDown(object sender, KeyEventArgs e) {
			// Enter searches only in click mode, since automatic mode has already scheduled a
			// search from TextChanged. Escape selects the whole text so the next keystroke
			// replaces it.
			if (e.KeyCode == Keys.Enter && SearchMode == SearchMode.SearchClick) {
				ApplySearch();
			}
			if (e.KeyCode == Keys.Escape) {
				this.cmbSearch.SelectAll();
			}
			if (e.KeyData == Keys.F3) {
				SendF3ToGrid(e.Shift);
			}
		}

		private void btnSearch_Click(object sender, EventArgs e) {
			ApplySearch();
		}

		private void btnClear_Click(object sender, EventArgs e) {
			ClearSearch();
		}

		private void SearchPanel_SizeChanged(object sender, EventArgs e) {
			RearrangeLayout();
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ShowAboutBox() {
			ProviderInfo.ShowAboutBox(this);
		}
		#endregion

		#region Helpers
		/// <summary>
		/// In automatic mode, each call restarts the countdown, so the search fires SearchDelay ms
		/// after the last change. For example, with a delay of 1000 and edits at 0, 300 and 600 ms,
		/// the search runs at 1600 ms. Otherwise any pending tick is cancelled and the search runs
		/// now.
		/// </summary>
		private void ApplySearch() {
			if (this.SearchMode == SearchMode.SearchAutomatic) {
				_timer.Stop();
				_timer.Start();
			} else {
				_timer.Stop();
				ApplySearch(cmbSearch.Text);
			}
		}

		private void ApplySearch(string search) {
			// The guard avoids assigning the same text and raising TextChanged needlessly.
			// ClearSearch relies on this assignment to empty the box.
			if (cmbSearch.Text != search) {
				cmbSearch.Text = search;
			}
			// Skips the grid when none is attached, when the text equals the last applied text (a
			// repeated Enter does nothing), or when it equals the watermark. An empty string still
			// reaches the grid when the previous search was not empty, which clears the search
			// there.
			if (_grid != null && _previousText != search && Watermark != search) {
				_grid.ApplySearch(search, _highlightSearchResults, _filterSearchResults, false);
				if (!String.IsNullOrEmpty(search)) {
					// Keeps the history free of duplicates with the newest entry first. For
					// example, items [b, a] become [a, b] after searching a. Empty searches are
					// never added.
					int indexToRemove = cmbSearch.Items.IndexOf(search);
					if (indexToRemove != -1) {
						cmbSearch.Items.RemoveAt(indexToRemove);
					}
					cmbSearch.Items.Insert(0, search);

					cmbSearch.Modified = false;
					cmbSearch.SelectedIndex = 0;
				}
				// Recorded only after the grid call, so with no grid attached nothing is
				// remembered and a later attach searches the same text again.
				_previousText = search;
			}
		}

		private void ClearSearch() {
			ApplySearch(string.Empty);
		}

		private void SetSearchButtonVisibility() {
			bool buttonVisibility = btnSearch.Visible;
			// The button shows only when ShowSearchButton is true and the mode is not automatic.
			btnSearch.Visible = _showSearchButton && !(this.SearchMode == SearchMode.SearchAutomatic);
			if (buttonVisibility != btnSearch.Visible) {
				RearrangeLayout();
			}
		}

		/// <summary>
		/// Left to right, the order is combo, Search, Clear. With a 490-pixel panel, the combo is
		/// 490-64=426 wide, Search sits at 3+426+6=435 and Clear at 435+23+6=464, matching the
		/// designer. With Search hidden, the combo grows by one gap plus one button to 455, and
		/// Clear takes Search's position of 464.
		/// </summary>
		private void RearrangeLayout() {
			int cmbWidth = 0;
			int clearXPos;

			if (!IsRightToLeft(this)) {
				cmbSearch.Location = new Point(c_leftControlX, c_comboboxY);
				if (btnSearch.Visible)
					cmbWidth = this.Width - c_comboboxOffset;
				else
					cmbWidth = this.Width - c_comboboxOffset + c_offsetBetweenControls + btnSearch.Size.Width;

				cmbSearch.Size = new Size(cmbWidth, c_cmbHeight);
				btnSearch.Location = new Point(cmbSearch.Location.X + cmbSearch.Size.Width + c_offsetBetweenControls, c_buttonY);

				clearXPos = 0;
				if (btnSearch.Visible)
					clearXPos = btnSearch.Location.X + btnSearch.Size.Width + c_offsetBetweenControls;
				else
					clearXPos = btnSearch.Location.X;
				btnClear.Location = new Point(clearXPos, c_buttonY);
			} else {
				// In right-to-left layout the order is mirrored. Clear is at 3 and Search at
				// 3+23+6=32. The combo starts at 61 (width 426) when Search is visible, or at 32
				// (width 455) when it is hidden.
				btnClear.Location = new Point(c_leftControlX, c_buttonY);
				btnSearch.Location = new Point(btnClear.Location.X + btnClear.Size.Width + c_offsetBetweenControls, c_buttonY);

				int searchClear_XPos = 0;
				if (btnSearch.Visible) {
					searchClear_XPos = btnSearch.Location.X + btnSearch.Size.Width + c_offsetBetweenControls;
					cmbWidth = this.Width - c_comboboxOffset;
				} else {
					searchClear_XPos = btnSearch.Location.X;
					cmbWidth = this.Width - c_comboboxOffset + c_offsetBetweenControls + btnSearch.Size.Width;
				}

				cmbSearch.Location = new Point(searchClear_XPos, c_comboboxY);
				cmbSearch.Size = new Size(cmbWidth, c_cmbHeight);
			}
		}

		/// <summary>
		/// Walks up the parents while the setting is Inherit. A top-level control still set to
		/// Inherit counts as left-to-right.
		/// </summary>
		private bool IsRightToLeft(Control c) {
			if (c.RightToLeft == RightToLeft.Inherit) {
				if (c.Parent == null) {
					return false;
				} else {
					return IsRightToLeft(c.Parent);
				}
			}
			return c.RightToLeft == RightToLeft.Yes;
		}

		private void SendF3ToGrid(bool shiftPressed) {
			if (_grid != null) {
				string key = "{F3}";
				if (shiftPressed) {
					key = "+" + key;
				}

				// SendKeys sends keys to whichever control has focus, so the grid is focused first
				// to make it receive the keystroke. The "+" prefix is SendKeys notation for Shift.
				_grid.Focus();
				SendKeys.Send(key);
			}
		}
		#endregion

		#region Fields

		/// <summary>
		/// The attached grid. While it is null, searches and option changes only update the panel's
		/// own state.
		/// </summary>
		private BrateTraBase _grid;
		private System.ComponentModel.IContainer components = null;
		private C1Button btnSearch;
		private C1Button btnClear;
		private C1ComboBox cmbSearch;
		/// <summary>
		/// Layout metrics in pixels, used only by RearrangeLayout. They reproduce the designer
		/// positions for the default 490-pixel width.
		/// </summary>
		int c_leftControlX = 3;
		int c_comboboxY = 15;
		int c_cmbHeight = 18;
		int c_comboboxOffset = 64;
		int c_offsetBetweenControls = 6;
		int c_buttonY = 12;
		private bool _showSearchButton = true;
		private SearchMode _searchMode = SearchMode.SearchClick;
		private bool _highlightSearchResults = true;
		private bool _filterSearchResults = true;
		private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Starts empty, so an empty first search, such as an early Clear, does not call the grid.
		/// </summary>
		private string _previousText = string.Empty;
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases the timer and the resources used by the panel.
		/// </summary>
		public new void Dispose() {
			// Unhooking and disposing the timer stops a pending tick from searching after the
			// panel is gone.
			_timer.Tick -= new EventHandler(_timer_Tick);
			_timer.Dispose();

			base.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region IThemeable Members

		/// <summary>
		/// Processes change of theme.
		/// </summary>
		/// <param name="theme">New theme.</param>
		public void ThemeChanged(object theme) {
			// Each child control is themed on its own, so a new child control must be added here
			// too.
			this.cmbSearch.ThemeChanged(theme);
			this.btnSearch.ThemeChanged(theme);
			this.btnClear.ThemeChanged(theme);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// RightToLeftChanged is routed to the SizeChanged handler, so flipping direction also
		/// reruns RearrangeLayout.
		/// </summary>
		private void InitializeComponent() {
			this.btnClear = new C1.Win.GaldaZo.C1Button();
			this.cmbSearch = new C1.Win.GaldaZo.C1ComboBox();
			this.btnSearch = new C1.Win.GaldaZo.C1Button();
			((System.ComponentModel.ISupportInitialize)(this.btnClear)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSearch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSearch)).BeginInit();
			this.SuspendLayout();
			// 
			// btnClear
			// 
			this.btnClear.Image = global::C1.Win.BrateTra.Properties.Resources.clear;
			this.btnClear.Location = new System.Drawing.Point(464, 12);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(23, 23);
			this.btnClear.TabIndex = 5;
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// cmbSearch
			// 
			this.cmbSearch.AllowSpinLoop = false;
			this.cmbSearch.DisplayFormat.EmptyAsNull = true;
			this.cmbSearch.DisplayFormat.Inherit = ((C1.Win.GaldaZo.FormatInfoInheritFlags)(334));
			this.cmbSearch.DisplayFormat.TrimEnd = false;
			this.cmbSearch.EditFormat.Inherit = ((C1.Win.GaldaZo.FormatInfoInheritFlags)(350));
			this.cmbSearch.EditFormat.TrimEnd = false;
			this.cmbSearch.GapHeight = 0;
			this.cmbSearch.ImagePadding = new System.Windows.Forms.Padding(0);
			this.cmbSearch.ItemsDisplayMember = "";
			this.cmbSearch.ItemsValueMember = "";
			this.cmbSearch.Location = new System.Drawing.Point(3, 15);
			this.cmbSearch.Name = "cmbSearch";
			this.cmbSearch.Size = new System.Drawing.Size(426, 18);
			this.cmbSearch.TabIndex = 6;
			this.cmbSearch.Tag = null;
			this.cmbSearch.TextChanged += new System.EventHandler(this.cmbSearch_TextChanged);
			this.cmbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSearch_KeyDown);
			// 
			// btnSearch
			// 
			this.btnSearch.Image = global::C1.Win.BrateTra.Properties.Resources.search;
			this.btnSearch.Location = new System.Drawing.Point(435, 12);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(23, 23);
			this.btnSearch.TabIndex = 4;
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// BrateTraSearchPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbSearch);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSearch);
			this.Name = "BrateTraSearchPanel";
			this.Size = new System.Drawing.Size(490, 49);
			this.RightToLeftChanged += new System.EventHandler(this.SearchPanel_SizeChanged);
			this.SizeChanged += new System.EventHandler(this.SearchPanel_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.btnClear)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSearch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSearch)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
