// The editor's standard item dialogs, written from their callers (CustomDialogs creates them when no custom dialog
// is given; XHTMLItemBase binds an item to one and shows it; FindReplaceSupport drives the find and replace dialog).
// No part holds them: each is a plain dialog that edits the bound item's properties in a property grid and accepts
// them with OK; the find and replace dialog sets the search options of the support object and runs its find,
// replace and replace-all commands.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.UICustomization;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>A modal dialog editing one item's properties; Show tells whether the user accepted them.</summary>
	internal class ItemEditorForm<T> : Form where T : XHTMLItemBase
	{
		private readonly PropertyGrid _grid = new PropertyGrid();
		private readonly Button _ok = new Button();
		private readonly Button _cancel = new Button();
		private T _item;

		public ItemEditorForm(string caption)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 320);
			_grid.SetBounds(8, 8, 344, 264);
			_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_grid.ToolbarVisible = false;
			_grid.HelpVisible = false;
			_ok.SetBounds(196, 284, 75, 25);
			_ok.Text = "OK";
			_ok.DialogResult = DialogResult.OK;
			_ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancel.SetBounds(277, 284, 75, 25);
			_cancel.Text = "Cancel";
			_cancel.DialogResult = DialogResult.Cancel;
			_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { _grid, _ok, _cancel });
			AcceptButton = _ok;
			CancelButton = _cancel;
		}

		/// <summary>The item the dialog edits.</summary>
		public T Item
		{
			get { return _item; }
		}

		public void BindData(T item)
		{
			_item = item;
			_grid.SelectedObject = item;
		}

		public bool Show(IWin32Window owner)
		{
			return ShowDialog(owner) == DialogResult.OK;
		}
	}

	internal class BookmarkEditorForm : ItemEditorForm<XHTMLBookmarkItem>, IBookmarkItemDialog
	{
		public BookmarkEditorForm() : base(StringResources.sBookmarkProperties) { }
	}

	internal class HyperlinkEditorForm : ItemEditorForm<XHTMLHyperlinkItem>, IHyperlinkItemDialog
	{
		public HyperlinkEditorForm() : base(StringResources.sHyperlink) { }
	}

	internal class ImageEditorForm : ItemEditorForm<XHTMLImageItem>, IImageItemDialog
	{
		public ImageEditorForm() : base(StringResources.sPictureProperties) { }
	}

	internal class ObjectEditorForm : ItemEditorForm<XHTMLFlashMovieItem>, IFlashMovieItemDialog
	{
		public ObjectEditorForm() : base(StringResources.sFlashMovieProperties) { }
	}

	internal class TableEditorForm : ItemEditorForm<XHTMLTableItem>, ITableItemDialog
	{
		public TableEditorForm() : base(Strings.TableContextMenu.TableProperties) { }
	}

	internal class RowEditorForm : ItemEditorForm<XHTMLRowItem>, IRowItemDialog
	{
		public RowEditorForm() : base(StringResources.sRowProperties) { }
	}

	internal class ColumnEditorForm : ItemEditorForm<XHTMLColumnItem>, IColumnItemDialog
	{
		public ColumnEditorForm() : base(StringResources.sColumnProperties) { }
	}

	internal class CellEditorForm : ItemEditorForm<XHTMLCellItem>, ICellItemDialog
	{
		public CellEditorForm() : base(StringResources.sCellProperties) { }
	}

	/// <summary>
	/// The modeless find and replace dialog: its fields are the support object's search options, its buttons the
	/// support object's commands; started as the find dialog, the replace fields are hidden.
	/// </summary>
	internal class FindReplaceForm : Form, IFindReplaceDialog
	{
		private readonly TextBox _find = new TextBox();
		private readonly TextBox _replace = new TextBox();
		private readonly Label _replaceLabel = new Label();
		private readonly CheckBox _matchCase = new CheckBox();
		private readonly CheckBox _wholeWord = new CheckBox();
		private readonly CheckBox _searchUp = new CheckBox();
		private readonly Button _findNext = new Button();
		private readonly Button _replaceButton = new Button();
		private readonly Button _replaceAll = new Button();
		private readonly Button _close = new Button();
		private FindReplaceSupport _support;

		public FindReplaceForm()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 150);
			Label findLabel = new Label();
			findLabel.SetBounds(8, 12, 90, 20);
			findLabel.Text = "Find what:";
			_find.SetBounds(100, 10, 220, 20);
			_replaceLabel.SetBounds(8, 40, 90, 20);
			_replaceLabel.Text = "Replace with:";
			_replace.SetBounds(100, 38, 220, 20);
			_matchCase.SetBounds(8, 70, 150, 20);
			_matchCase.Text = "Match case";
			_wholeWord.SetBounds(8, 92, 150, 20);
			_wholeWord.Text = "Match whole word";
			_searchUp.SetBounds(8, 114, 150, 20);
			_searchUp.Text = "Search up";
			_findNext.SetBounds(330, 8, 82, 24);
			_findNext.Text = "Find Next";
			_replaceButton.SetBounds(330, 36, 82, 24);
			_replaceButton.Text = "Replace";
			_replaceAll.SetBounds(330, 64, 82, 24);
			_replaceAll.Text = "Replace All";
			_close.SetBounds(330, 118, 82, 24);
			_close.Text = "Close";
			_findNext.Click += delegate { Apply(); _support.FindNext(); };
			_replaceButton.Click += delegate { Apply(); _support.Replace(); };
			_replaceAll.Click += delegate { Apply(); _support.ReplaceAll(); };
			_close.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { findLabel, _find, _replaceLabel, _replace, _matchCase, _wholeWord, _searchUp,
				_findNext, _replaceButton, _replaceAll, _close });
			AcceptButton = _findNext;
			CancelButton = _close;
		}

		/// <summary>Hands the dialog's fields to the support object before a command runs.</summary>
		private void Apply()
		{
			_support.SearchPattern = _find.Text;
			_support.ReplacePattern = _replace.Text;
			_support.MatchCase = _matchCase.Checked;
			_support.MatchWholeWord = _wholeWord.Checked;
			_support.SearchUp = _searchUp.Checked;
		}

		public void BindData(FindReplaceSupport support)
		{
			_support = support;
			_find.Text = support.SearchPattern;
			_replace.Text = support.ReplacePattern;
			_matchCase.Checked = support.MatchCase;
			_wholeWord.Checked = support.MatchWholeWord;
			_searchUp.Checked = support.SearchUp;
		}

		public void Show(IWin32Window owner, bool startWithFindDialog)
		{
			_replace.Visible = _replaceLabel.Visible = _replaceButton.Visible = _replaceAll.Visible = !startWithFindDialog;
			Text = startWithFindDialog ? "Find" : "Replace";
			if (!Visible)
				Show(owner);
			Activate();
		}
	}
}
