/*
 * Keeps a list of text segments with readings that mirrors one supported text control, and exposes
 * their display text converted by ImeConversion.ConvertKana in the chosen kana mode. Create picks
 * a change source for the control type. Each change the source reports is spliced into the list at
 * its start and length, using the editor's candidates when they match and otherwise readings
 * derived from the new text. AttachIme, UpdateIme and DetachIme pass the Ime through to the
 * source, and KanaTextChanged is raised after every splice and every kana mode assignment.
 */
using System.Windows.Forms;
using C1.Win.GaldaZo.GrapeCity.Editors;
using C1.Win.GaldaZo.GrapeCity.Framework.Input;


internal class ImeTextTracker : System.IDisposable {

	private IImeHandler item;
	private TextSegments furiganaText;
	private System.Windows.Forms.Control ctrl;

	/// <summary>
	/// The constructor is private, so instances come only from Create, which sets the control and
	/// the source.
	/// </summary>
	private ImeTextTracker() {
		furiganaText = new TextSegments();
	}

	#region properties

	private IImeHandler Item {
		get { return item; }
		// A new source gets the change handler and then CancelComposition, which reports its
		// non-empty text as one insertion at index 0 and so seeds the segment list.
		set {
			if (value != item) {
				if (item != null)
					item.ImeCompositionChanged -= item_TextSourceChanged;
				item = value;
				if (item != null) {
					item.ImeCompositionChanged += item_TextSourceChanged;
					item.CancelComposition();
				}
			}
		}
	}

	public TextSegments Segments {
		get { return furiganaText; }
	}

	public string KanaText {
        get { return ImeConversion.ConvertKana(furiganaText.DisplayText, KanaInputMode); }
    }

	public KanaMode KanaInputMode {
		get { return furiganaMode; }
		// KanaTextChanged is raised on every assignment, even when the mode is unchanged.
		set {
			furiganaMode = value;
			OnKanaTextChanged(System.EventArgs.Empty);
		}
	}

	internal System.Windows.Forms.Control HostControl => ctrl;
	#endregion properties

	#region static functions

	/// <summary>
	/// TextBox and RichTextBox are accepted along with their subclasses. The other editors are
	/// accepted only by exact full type name, so subclasses of those are rejected.
	/// </summary>
	public static bool IsSupportedTextBox( System.Type type ) {
		if (
			typeof(System.Windows.Forms.TextBox).IsAssignableFrom( type) ||
			typeof(System.Windows.Forms.RichTextBox).IsAssignableFrom( type)||
			type.FullName == "GrapeCity.Win.Editors.GcTextBox" ||
			type.FullName == "GrapeCity.Win.Editors.GcRichTextBox" ||
			type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl" ||
			type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl" ||
			type.FullName == "FarPoint.Win.Spread.CellType.RichTextEditor" || 
			type.FullName == "GrapeCity.Win.MultiRow.InputMan.GcTextBoxEditingControl"
			) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null or unsupported control gives null. A supported control whose source cannot be built
	/// still gives a tracker with no source, and then AttachIme, UpdateIme and DetachIme do
	/// nothing.
	/// </summary>
	public static ImeTextTracker Create( System.Windows.Forms.Control ctrl ) {
		if (ctrl == null || !IsSupportedTextBox(ctrl.GetType()))
			return null;
		ImeTextTracker source = new ImeTextTracker();
		source.ctrl = ctrl;
		source.Item = GetItem(ctrl);
		return source;
	}

	private static IImeHandler GetItem( System.Windows.Forms.Control ctrl ) {
		System.Type type = ctrl.GetType();
		if (typeof(System.Windows.Forms.TextBox).IsAssignableFrom( type)) {
			return new TextBoxSource( ctrl as System.Windows.Forms.TextBox);
		}
		if (typeof(System.Windows.Forms.RichTextBox).IsAssignableFrom( type)) {
			return new RichTextBoxSource( ctrl as System.Windows.Forms.RichTextBox);
		}
		if (
			type.FullName == "GrapeCity.Win.Editors.GcTextBox"
			|| type.FullName == "GrapeCity.Win.Editors.GcRichTextBox"
			|| type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
			|| type.FullName == "GrapeCity.Win.MultiRow.InputMan.GcTextBoxEditingControl") {
			// ReflectedTextSource throws when the control lacks public int SelectionStart or
			// SelectionLength properties; that failure becomes a null source.
			try {
				return new ReflectedTextSource( ctrl);
			} catch (System.Exception ) {
				return null;
			}
		}
		return null;
	}
	#endregion static functions

	#region functions

	public void AttachIme(Ime ime) {
		if (Item != null)
			Item.BeginComposition(ime);
	}

	public void DetachIme() {
		if (Item != null)
			Item.EndComposition();
	}

	public void UpdateIme(Ime ime) {
		if (Item != null)
			Item.UpdateComposition(ime);
	}
	#endregion functions

	/// <summary>
	/// Disposing the source removes its handlers from the control.
	/// </summary>
	public void Dispose() {
		System.GC.SuppressFinalize(this);
		if (item != null)
			item.Dispose();
	}

	#region Events
	/// <summary>
	/// Only the start, the length of the replaced old span and the new text of the change are used.
	/// </summary>
	void item_TextSourceChanged(object sender, CompositionEventArgs e) {
		SetFurigana(e.StartIndex, e.Length, e.Candidate);
	}

	/// <summary>
	/// An empty new span only removes the replaced range. Otherwise the editor's candidates are
	/// used; if there are none, the text is split at each punctuation character, each run in
	/// between gets readings from GetReadingSegments, and each mark becomes its own segment read as
	/// itself. Example: "ab,cd" gives readings for "ab", then ",", then readings for "cd".
	/// </summary>
	private void SetFurigana(int start, int length, string text) {
		if (string.IsNullOrEmpty(text)) {
			SetFurigana(start, length, (TextSegments)null);
			OnKanaTextChanged(System.EventArgs.Empty);
			return;
		}
		TextSegments fText;
		var measured = Item.ImeCandidates;
		if (measured != null) {
			fText = measured;
		} else {
			fText = new TextSegments();
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			foreach (char c in text) {
				if (char.IsPunctuation(c)) {
					if (buffer.Length > 0) {
						var converted = ImeConversion.GetReadingSegments(buffer.ToString());
						if (converted != null)
							fText.AddRange(converted);
					}
					fText.Add(new TextSegment(c.ToString(), c.ToString()));
					buffer = new System.Text.StringBuilder();
				} else {
					buffer.Append(c);
				}
			}
			if (buffer.Length > 0) {
				var convertedBuffer = ImeConversion.GetReadingSegments(buffer.ToString());
				if (convertedBuffer != null)
					fText.AddRange(convertedBuffer);
			}
		}
		SetFurigana(start, length, fText);
		OnKanaTextChanged(System.EventArgs.Empty);
	}

	/// <summary>
	/// Segments wholly before start or wholly at or after start+length are kept. A segment cut by
	/// the range keeps its outside part, re-read by prefix or suffix and carrying its IsDirect
	/// flag. Example: segments "ab" and "cd" with start 1 and length 2 pass "a" to
	/// GetSegmentsByPrefix and "d" to GetSegmentsBySuffix.
	/// </summary>
	private void SetFurigana(int start, int length, TextSegments newItems) {
		var nextText = new TextSegments();
		int index = 0;
		foreach (var item in furiganaText) {
			int nextIndex = index + item.Text.Length;
			if (nextIndex <= start) {
				nextText.Add(item);
				index = nextIndex;
				continue;
			} else if (index >= start + length) {
				nextText.Add(item);
				index = nextIndex;
				continue;
			}
			if (index < start) {
				var tmp = ImeConversion.GetSegmentsByPrefix(item.Text.Substring(0, start - index), item.DisplayText);
				if (tmp != null) {
					foreach (var i in tmp) {
						nextText.Add(new TextSegment(i.Text, i.Reading, item.IsDirect));
					}
				}
			}

			if (nextIndex > start + length) {
				var tmp = ImeConversion.GetSegmentsBySuffix(item.Text.Substring(start + length - index), item.DisplayText);
				if (tmp != null) {
					foreach (var i in tmp) {
						nextText.Add(new TextSegment(i.Text, i.Reading, item.IsDirect));
					}
				}
			}
			index = nextIndex;
		}
		// 入力文章挿入
		if (newItems != null) {
			// At start 0 the new segments go first; otherwise they go after the first kept segment
			// whose running text length reaches start.
			if (start == 0) {
				nextText.InsertRange(0, newItems);
			} else {
				index = 0;
				for (int i = 0; i < nextText.Count; i++) {
					index += nextText[i].Text.Length;
					if (index >= start) {
						nextText.InsertRange(i + 1, newItems);
						break;
					}
				}
			}
		}
		furiganaText = nextText;
	}

	/// <summary>
	/// The mode is Hiragana until KanaInputMode is set.
	/// </summary>
	private KanaMode furiganaMode = KanaMode.Hiragana;

	/// <summary>
	/// Occurs when the content of text or selection is changed.
	/// </summary>
	public event System.EventHandler KanaTextChanged;

	/// <summary>
	/// Raises the <see cref="KanaTextChanged"/> event.
	/// </summary>
	/// <param name="e"></param>
	protected virtual void OnKanaTextChanged(System.EventArgs e) {
		if (KanaTextChanged != null)
            KanaTextChanged(this, e);
	}
	#endregion Events
}
