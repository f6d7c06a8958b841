/*
 * Watches one control's text, selection, keys and mouse, plus the events of an attached Ime, and
 * turns each text change into a CompositionEventArgs that gives the old and new text and the
 * changed span. A TextDiffTracker snapshot is retaken on key or mouse down while the editor is not
 * composing, on each composition change, and after each notification. NotifyTextChanged raises
 * ImeCompositionChanged only when the tracker found a difference. While a composition is active,
 * text changes are held back and reported on key up, on the next composition change, or when the
 * composition window closes for one specific editor. The Ime is passed in through
 * BeginComposition, UpdateComposition and EndComposition.
 */
using System;
using System.Text;
using System.Windows.Forms;
using C1.Win.GaldaZo.GrapeCity.Framework.Input;

abstract class ControlTextSource : IImeHandler, IDisposable {
	/// <summary>
	/// Subscribe runs from the base constructor, before a subclass constructor body has set that
	/// subclass's own fields.
	/// </summary>
	protected ControlTextSource(Control ctrl) {
		control = ctrl;
		Subscribe();
	}

	#region properties

	private Ime Ime {
		get { return ime; }
		// Moves all four handlers from the old Ime to the new one, so reassigning the same
		// instance leaves it with exactly one set of handlers.
		set {
			if (ime != null) {
				ime.CompositionWindow.CompositionChanged -= OnCompositionChanged;
				ime.CompositionWindow.Closed -= CompositionWindow_Closed;
				ime.Activated -= OnActivated;
				ime.Deactivated -= OnDeactivated;
			}
			ime = value;
			if (ime != null) {
				ime.CompositionWindow.CompositionChanged += OnCompositionChanged;
				ime.CompositionWindow.Closed += CompositionWindow_Closed;
				ime.Activated += OnActivated;
				ime.Deactivated += OnDeactivated;
			}
		}
	}

	protected virtual string Text {
		get { return control.Text; }
	}

	protected abstract int SelectionStart {
		get;
	}

	protected abstract int SelectionLength {
		get;
	}

	public string ImeText {
		get { return control.Text; }
	}


	public Control OwnerControl {
		get { return control; }
	}

	/// <summary>
	/// Returns segments only while the control has focus, and only when their combined text equals
	/// the tracker's new changed span. The composition cached at the last composition change is
	/// tried first, then a fresh result built from the Ime; otherwise the result is null.
	/// </summary>
	public TextSegments ImeCandidates {
		get {
			if (control.Focused) {
				string str = this.tracker.NewChangedText;
				ImeComposition composition = this.cache;

				TextSegments ret = null;
				if (composition != null) {
					ret = ImeConversion.ExpandSegments(composition);
					if (ret != null && ret.Count > 0 && ret.Text == str)
						return ret;
				}

				ImeComposition current = ImeConversion.BuildImeResult(Ime);
				if (current != null) {
					ret = ImeConversion.ExpandSegments(current);
					if (ret != null && ret.Count > 0 && ret.Text == str)
						return ret;
				}
			}
			return null;
		}
	}
	#endregion properties

	#region events
	public event EventHandler<CompositionEventArgs> ImeCompositionChanged;
	protected virtual void RaiseTextSourceChanged(CompositionEventArgs e) {
		if (ImeCompositionChanged != null)
			ImeCompositionChanged(this, e);
	}
	#endregion events

	#region functions

	/// <summary>
	/// Dropping the cache makes candidates come from the newly attached Ime.
	/// </summary>
	public void BeginComposition(Ime ime) {
		Ime = ime;
		cache = null;
	}

	public void EndComposition() {
		Ime = null;
		cache = null;
	}

	public void UpdateComposition(Ime ime) {
		Ime = ime;
	}

	/// <summary>
	/// For non-empty text, a tracker starting from empty text is moved to the full text. The
	/// notification then reports the whole text as inserted at index 0 (Input empty, StartIndex 0,
	/// Length 0, Candidate the full text), and a fresh snapshot follows.
	/// </summary>
	public void CancelComposition() {
		if (!string.IsNullOrEmpty(Text)) {
			this.tracker = new TextDiffTracker(string.Empty, 0, 0);
			this.tracker.SetText(Text, Text.Length, 0);
			NotifyTextChanged();
		}
		CaptureState();
	}

	protected void OnActivated(object sender, EventArgs e) {
		cache = null;
	}

	protected void OnDeactivated(object sender, EventArgs e) {
		cache = null;
	}

	/// <summary>
	/// Before a key or mouse action starts new input, the snapshot is retaken, but only when an Ime
	/// is attached and not editing, so an ongoing composition keeps its starting point.
	/// </summary>
	protected void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		if (Ime == null) return;
		if (!Ime.IsEditing)
			CaptureState();
	}

	protected void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		if (Ime == null) return;
		if (!Ime.IsEditing)
			CaptureState();
	}

	protected void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
		if (isComposition) {
			isComposition = false;
			NotifyTextChanged();
		}
	}

	/// <summary>
	/// The new text is always folded into the tracker, but it is reported at once only outside a
	/// composition.
	/// </summary>
	protected virtual void OnTextChanged(object sender, EventArgs e) {
		UpdateState();
		if (!isComposition)
			NotifyTextChanged();
	}

	/// <summary>
	/// Any change pending from an earlier composition step is flushed first, because CaptureState
	/// replaces the tracker and would discard that difference. After that, a focused control is
	/// marked as composing and the editor's composition is cached for ImeCandidates.
	/// </summary>
	protected void OnCompositionChanged(object sender, Ime.ImeCompositionChangedEventArgs e) {
		cache = null;
		if (isComposition) {
			isComposition = false;
			NotifyTextChanged();
		}
		if (control.Focused) {
			isComposition = true;
			CaptureState();
			cache = ImeConversion.BuildImeResult(Ime);
		}
	}

    /// <summary>
    /// The flush runs only when the editor-name check below matches. When the control has a handle,
    /// the flush is posted with BeginInvoke, so it runs on the control's thread after the current
    /// handler returns.
    /// </summary>
    private void CompositionWindow_Closed(object sender, EventArgs e) {
        if (IsATOK())
        {
            if (OwnerControl.IsHandleCreated)
            {
                this.OwnerControl.BeginInvoke((Action<object>)
                delegate (object o)
                {
                    if (this.isComposition)
                    {
                        this.isComposition = false;
                        NotifyTextChanged();
                    }
                },
                    new object[1]);
                return;
            }

            if (isComposition)
            {
                isComposition = false;
                NotifyTextChanged();
            }
        }
    }

    /// <summary>
    /// First asks for the file name length with no buffer, then reads the name into a buffer one
    /// character longer for the terminator. A zero length returns false; otherwise the match is a
    /// case-insensitive substring search.
    /// </summary>
    private bool IsATOK()
    {
        // The editor file name is looked up from the current keyboard layout handle.
        var hkl = InputLanguage.CurrentInputLanguage.Handle;
        var length = ImeNativeMethods.ImmGetIMEFileName(hkl, IntPtr.Zero, 0);
        if (length > 0)
        {
            length++;
            StringBuilder sb = new StringBuilder(length);
            ImeNativeMethods.ImmGetIMEFileName(hkl, sb, length);
            string moduleName = sb.ToString();
            if (!string.IsNullOrEmpty(moduleName) && moduleName.IndexOf("ATOK", StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
        }
        return false;
    }

	protected virtual void CaptureState() {
		this.tracker = new TextDiffTracker(Text, SelectionStart, SelectionLength);
	}

	/// <summary>
	/// A baseline is created if none exists, so a change seen without one records no difference
	/// instead of failing on a null tracker.
	/// </summary>
	protected virtual void UpdateState() {
		if (this.tracker == null)
			CaptureState();
		this.tracker.SetText(Text, SelectionStart, SelectionLength);
	}

	/// <summary>
	/// After raising the event, tracking restarts from the current text, so each change is reported
	/// once.
	/// </summary>
	protected void NotifyTextChanged() {
		if (tracker.HasChange) {
			CompositionEventArgs e = new CompositionEventArgs();
			e.Input = tracker.OldText;
			e.Output = tracker.NewText;
			e.StartIndex = tracker.CommonPrefixLength;
			e.Length = tracker.ChangeLength;
			e.Reading = tracker.OldChangedText;
			e.Candidate = tracker.NewChangedText;
			RaiseTextSourceChanged(e);
			CaptureState();
		}
	}

	// virtual functions
	protected virtual void Subscribe() {
		control.TextChanged += OnTextChanged;
		control.KeyUp += OnKeyUp;
		control.KeyDown += OnKeyDown;
		control.MouseDown += OnMouseDown;
	}

	/// <summary>
	/// Dispose calls only this method, so any handler an override adds in Subscribe must also be
	/// removed here.
	/// </summary>
	protected virtual void Unsubscribe() {
		control.TextChanged -= OnTextChanged;
		control.KeyUp -= OnKeyUp;
		control.KeyDown -= OnKeyDown;
		control.MouseDown -= OnMouseDown;
	}
	#endregion functions

	#region data members

	/// <summary>
	/// IME の変換情報
	/// </summary>
	ImeComposition cache = null;

	/// <summary>
	/// テキストの変更を追跡する。
	/// </summary>
	protected TextDiffTracker tracker = null;

	/// <summary>
	/// 編集中に true となる。
	/// </summary>
	bool isComposition = false;

	/// <summary>
	/// 日本語入力メソッドの状態を得るために使う。
	/// </summary>
	Ime ime = null;

	protected Control control;
	#endregion data members

	#region IDisposable Members

	/// <summary>
	/// Only the control handlers are removed here; an attached Ime keeps its handlers until
	/// EndComposition.
	/// </summary>
	public void Dispose() {
		System.GC.SuppressFinalize(this);
		Unsubscribe();
	}
	#endregion
}
