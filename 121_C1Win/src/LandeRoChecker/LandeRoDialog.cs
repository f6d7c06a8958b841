using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// The spelling dialog LandeRoChecker.CheckControl shows: it walks the errors found in an editor,
	/// selects each, offers the checker's suggestions, and ignores, changes or adds the word.
	/// </summary>
	/// <remarks>Written for 121_C1Win from its callers (LandeRoChecker.CheckControl and ISpellDialog);
	/// its controls are named as the localization resource (LandeRoDialog.Localize.xml) would name them.</remarks>
	public class LandeRoDialog : Form, ISpellDialog
	{
		private LandeRoChecker _spell;
		private ISpellCheckableEditor _editor;
		private CharRangeList _errors;
		private int _index;
		private int _errorCount;
		// the changes made in the editor (where, by how many characters), and the errors changed
		private readonly System.Collections.Generic.List<EditorChange> _changes = new System.Collections.Generic.List<EditorChange>();
		private readonly System.Collections.Generic.HashSet<int> _changed = new System.Collections.Generic.HashSet<int>();

		private readonly Label _lblNotInDictionary = new Label { Name = "_lblNotInDictionary", Text = "Not in dictionary:", Location = new Point(8, 8), AutoSize = true };
		private readonly TextBox _txtError = new TextBox { Name = "_txtError", ReadOnly = true, Location = new Point(8, 26), Width = 220 };
		private readonly Label _lblChangeTo = new Label { Name = "_lblChangeTo", Text = "Change to:", Location = new Point(8, 54), AutoSize = true };
		private readonly TextBox _txtChange = new TextBox { Name = "_txtChange", Location = new Point(8, 72), Width = 220 };
		private readonly Label _lblSuggestions = new Label { Name = "_lblSuggestions", Text = "Suggestions:", Location = new Point(8, 100), AutoSize = true };
		private readonly ListBox _lstSuggestions = new ListBox { Name = "_lstSuggestions", Location = new Point(8, 118), Size = new Size(220, 110) };
		private readonly Button _btnIgnore = new Button { Name = "_btnIgnore", Text = "&Ignore" };
		private readonly Button _btnIgnoreAll = new Button { Name = "_btnIgnoreAll", Text = "I&gnore All" };
		private readonly Button _btnAdd = new Button { Name = "_btnAdd", Text = "&Add" };
		private readonly Button _btnChange = new Button { Name = "_btnChange", Text = "&Change" };
		private readonly Button _btnChangeAll = new Button { Name = "_btnChangeAll", Text = "Change A&ll" };
		private readonly Button _btnCancel = new Button { Name = "_btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

		public LandeRoDialog()
		{
			Name = "LandeRoDialog";
			Text = "Spelling";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(340, 240);
			Controls.AddRange(new Control[] { _lblNotInDictionary, _txtError, _lblChangeTo, _txtChange, _lblSuggestions, _lstSuggestions });
			int y = 26;
			foreach (Button b in new[] { _btnIgnore, _btnIgnoreAll, _btnAdd, _btnChange, _btnChangeAll, _btnCancel })
			{
				b.SetBounds(240, y, 90, 26);
				Controls.Add(b);
				y += 34;
			}
			CancelButton = _btnCancel;
			_lstSuggestions.SelectedIndexChanged += (s, e) =>
			{
				if (_lstSuggestions.SelectedItem != null)
					_txtChange.Text = (string)_lstSuggestions.SelectedItem;
			};
			_btnIgnore.Click += (s, e) => Next();
			_btnIgnoreAll.Click += (s, e) => { _spell.IgnoreList.Add(Current.Text); Next(); };
			_btnAdd.Click += (s, e) => { _spell.UserDictionary.AddWord(Current.Text); Next(); };
			_btnChange.Click += (s, e) => { Change(_index, _txtChange.Text); Next(); };
			_btnChangeAll.Click += (s, e) => ChangeAll();
		}

		/// <summary>Takes the checker, the editor and the errors found in it, and shows the first error.</summary>
		public void Initialize(LandeRoChecker spell, ISpellCheckableEditor editor, CharRangeList errors)
		{
			_spell = spell;
			_editor = editor;
			_errors = errors;
			_index = -1;
			_errorCount = 0;
			_changes.Clear();
			_changed.Clear();
			Next();
		}

		/// <summary>The number of errors the dialog has gone through.</summary>
		public int ErrorCount
		{
			get { return _errorCount; }
		}

		private CharRange Current
		{
			get { return _errors[_index]; }
		}

		/// <summary>
		/// Moves to the next error that is still one (a word ignored or added meanwhile is passed), or
		/// closes the dialog when none is left.
		/// </summary>
		private void Next()
		{
			while (++_index < _errors.Count)
			{
				CharRange error = _errors[_index];
				if (!_changed.Contains(_index) && (error.Duplicate || !_spell.CheckWord(error.Text)))
				{
					Show(error);
					return;
				}
			}
			DialogResult = DialogResult.OK;
			if (Visible)
				Close();
		}

		private void Show(CharRange error)
		{
			_errorCount++;
			_editor.Select(Position(error), error.Length);
			_txtError.Text = error.Text;
			_lstSuggestions.Items.Clear();
			if (error.Duplicate)
			{
				_lblNotInDictionary.Text = "Repeated word:";
				_txtChange.Text = string.Empty;
				return;
			}
			_lblNotInDictionary.Text = "Not in dictionary:";
			string[] suggestions = _spell.GetSuggestions(error.Text);
			_lstSuggestions.Items.AddRange(suggestions);
			_txtChange.Text = suggestions.Length > 0 ? suggestions[0] : error.Text;
		}

		/// <summary>Where an error stands in the editor now, after the changes made before it.</summary>
		private int Position(CharRange error)
		{
			int position = error.Start;
			foreach (EditorChange change in _changes)
			{
				if (change.Start < error.Start)
					position += change.Delta;
			}
			return position;
		}

		/// <summary>Replaces the error at index in the editor with the text.</summary>
		private void Change(int index, string text)
		{
			CharRange error = _errors[index];
			_editor.Select(Position(error), error.Length);
			_editor.SelectedText = text;
			_changes.Add(new EditorChange(error.Start, text.Length - error.Length));
			_changed.Add(index);
		}

		/// <summary>Replaces this error and every later one of the same word.</summary>
		private void ChangeAll()
		{
			string word = Current.Text;
			string text = _txtChange.Text;
			for (int i = _index; i < _errors.Count; i++)
			{
				if (_errors[i].Text == word && !_errors[i].Duplicate)
					Change(i, text);
			}
			Next();
		}

		private struct EditorChange
		{
			public readonly int Start;
			public readonly int Delta;

			public EditorChange(int start, int delta)
			{
				Start = start;
				Delta = delta;
			}
		}
	}
}
