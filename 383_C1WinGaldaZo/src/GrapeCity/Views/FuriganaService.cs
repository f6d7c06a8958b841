/*
 * Keeps a furigana string in step with the text of an editor control. CreateService accepts only
 * supported control types and attaches an IFuriganaSource built for the type. The source watches
 * the control's keyboard, mouse, text and IME composition events, diffs the text against a
 * snapshot with TextChangedTracker, and raises TextSourceChanged with the changed range. The
 * service then rebuilds its FuriganaSegments list by cutting out the replaced range and inserting
 * segments for the new text. Those segments come from the IME's result when it matches, or are
 * generated by FuriganaHelper otherwise, and FuriganaChanged is raised. StartEditing,
 * UpdateImeDevice and EndEditing attach and detach the Ime that the source reads.
 */
using System.Windows.Forms;
using Platform=C1.Win.GaldaZo.GrapeCity.Platform;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Text;

using C1.Win.CalviNix;
using C1.Win.GaldaZo.GrapeCity.Framework.Input;

using System.Drawing.Design;

namespace C1.Win.GaldaZo.GrapeCity.Views
{
	#region FuriganaService

	/// <summary>
	/// UpdateChangedSegments treats the concatenated segment texts as the control's text and uses
	/// their running length as character positions.
	/// </summary>
	internal class FuriganaService : IDisposable
	{
		#region Fields

		private IFuriganaSource _furiganaSource;
		private FuriganaSegments _furiganaSegments;

		private System.Windows.Forms.Control _targetControl;

		/// <summary>
		/// Affects only how Furigana converts the stored readings, not the segments themselves.
		/// </summary>
		private Editors.KanaMode _kanaMode = Editors.KanaMode.Hiragana;
		#endregion

		#region Initialization
		private FuriganaService()
		{
			_furiganaSegments = new FuriganaSegments();
		}
		#endregion

		#region IFuriganaSource

		/// <summary>
		/// Switching sources moves the TextSourceChanged subscription. The handler is attached
		/// before Initiate, so the text already in the control is reported through it and fills the
		/// empty segment list.
		/// </summary>
		private IFuriganaSource FuriganaSource
		{
			get
			{
				return _furiganaSource;
			}

			set
			{
				if (value != _furiganaSource)
				{
					if (_furiganaSource != null)
					{
						_furiganaSource.TextSourceChanged -= new EventHandler<TextSourceChangedEventArgs>(FuriganaSource_TextSourceChanged);
					}

					_furiganaSource = value;

					if (_furiganaSource != null)
					{
						_furiganaSource.TextSourceChanged += new EventHandler<TextSourceChangedEventArgs>(FuriganaSource_TextSourceChanged);

						_furiganaSource.Initiate();
					}
				}
			}
		}
		#endregion

		#region Text Properties

		public FuriganaSegments FuriganaSegments
		{
			get
			{
				return _furiganaSegments;
			}
		}

		public string Furigana
		{
			get
			{
				// Readings are stored once and converted on each read, so changing KanaMode does
				// not require rebuilding the segments.
				return FuriganaHelper.ConvertString(_furiganaSegments.Furigana, _kanaMode);
			}
		}

		#endregion

		#region KanaMode 3.0J

		public Editors.KanaMode KanaMode
		{
			get
			{
				return _kanaMode;
			}
			set
			{
				// FuriganaChanged is raised even when the value is unchanged.
				_kanaMode = value;
				OnFuriganaChanged(EventArgs.Empty);
			}
		}
		#endregion KanaMode

		#region TargetControl
		internal System.Windows.Forms.Control TargetControl
		{
			get
			{
				return _targetControl;
			}
		}
		#endregion

		#region Static supported filters & methods
		/// <summary>
		/// The standard TextBox and RichTextBox match by assignability, so their subclasses are
		/// accepted. The other editors match by exact full type name, so their subclasses are not.
		/// </summary>
		public static bool IsSupportedType(Type type)
		{
			if (typeof(TextBox).IsAssignableFrom(type) || typeof(RichTextBox).IsAssignableFrom(type)
				|| type.FullName == "GrapeCity.Win.Editors.GcTextBox"
				|| type.FullName == "GrapeCity.Win.Editors.GcRichTextBox"
				|| type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
				|| type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
				|| type.FullName == "FarPoint.Win.Spread.CellType.RichTextEditor"
				|| type.FullName == "GrapeCity.Win.MultiRow.InputMan.GcTextBoxEditingControl")
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns null for a null or unsupported control. A supported control for which
		/// CreateFuriganaSource yields null still gets a service, whose editing methods then do
		/// nothing and whose segments stay empty.
		/// </summary>
		public static FuriganaService CreateService(Control target)
		{
			if (target == null || !IsSupportedType(target.GetType()))
			{
				return null;
			}
			// The initializer sets _targetControl before FuriganaSource, whose setter calls
			// Initiate and may already raise events for the control's current text.
			return new FuriganaService() { _targetControl = target, FuriganaSource = CreateFuriganaSource(target) };
		}

		private static IFuriganaSource CreateFuriganaSource(Control target)
		{
			Type type = target.GetType();
			if (typeof(TextBox).IsAssignableFrom(type))
			{
				return new TextBoxFuriganaSource(target as TextBox);
			}
			else if (typeof(RichTextBox).IsAssignableFrom(type))
			{
				return new RichTextBoxFuriganaSource(target as RichTextBox);
			}
			else if (type.FullName == "GrapeCity.Win.Editors.GcTextBox"
				|| type.FullName == "GrapeCity.Win.Editors.GcRichTextBox"
				|| type.FullName == "GrapeCity.Win.Spread.InputMan.CellType.GcTextBoxEditingControl"
				|| type.FullName == "GrapeCity.Win.MultiRow.InputMan.GcTextBoxEditingControl")
			{
				// The constructor throws when the control lacks public int SelectionStart and
				// SelectionLength properties, and that case yields no source.
				try
				{
					return new GcTextBoxEditingControlFuriganaSource(target);
				}
				catch (Exception)
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Public members

		public void StartEditing(Ime ime)
		{
			if (FuriganaSource != null)
			{
				FuriganaSource.StartEditing(ime);
			}
		}

		public void EndEditing()
		{
			if (FuriganaSource != null)
			{
				FuriganaSource.EndEditing();
			}
		}

		public void UpdateImeDevice(Ime ime)
		{
			if (FuriganaSource != null)
			{
				FuriganaSource.UpdateImeDevice(ime);
			}
		}
		#endregion

		#region Handlers

		private void FuriganaSource_TextSourceChanged(object sender, TextSourceChangedEventArgs e)
		{
			UpdateChangedText(e.ChangedPosition, e.ChangedOffset, e.ChangedNewText);
		}
		#endregion

		#region Furigana text maintenance
		/// <summary>
		/// Empty new text means a pure removal: the old range is cut and nothing is inserted.
		/// Otherwise the source's IME segments are used when it has them for exactly the inserted
		/// text, and FuriganaHelper generates segments when it does not. FuriganaChanged is raised
		/// in both cases.
		/// </summary>
		private void UpdateChangedText(int changedPosition, int changedOffset, string changedNewText)
		{
			if (String.IsNullOrEmpty(changedNewText)) // delete action
			{
				UpdateChangedSegments(changedPosition, changedOffset, null);
				OnFuriganaChanged(EventArgs.Empty);
				return;
			}

			#region Update from IME
			FuriganaSegments preferredFuriganaSegments = FuriganaSource.PreferredFuriganaSegments;
			if (preferredFuriganaSegments != null)
			{
				UpdateChangedSegments(changedPosition, changedOffset, preferredFuriganaSegments);
			}
			#endregion

			#region Auto generate furigana
			else
			{
				FuriganaSegments segments = new FuriganaSegments();

				StringBuilder sb = new StringBuilder();
				// Punctuation splits the text. Each punctuation character becomes its own segment
				// whose reading is the character itself, and each run between them is segmented by
				// FuriganaHelper. Example: "ab,c" gives the segments for "ab", then ",", then
				// those for "c".
				foreach (char c in changedNewText)
				{
					if (Char.IsPunctuation(c))
					{
						if (sb.Length > 0)
						{
							segments.AddRange(FuriganaHelper.GetPreferredFuriganaSegments(sb.ToString()));
						}
						segments.Add(new FuriganaSegment(c.ToString(), c.ToString())); // Punctuation - segment

						sb = new StringBuilder();
					}
					else
					{
						sb.Append(c);
					}
				}
				if (sb.Length > 0)
				{
					FuriganaSegments collectedSegments = FuriganaHelper.GetPreferredFuriganaSegments(sb.ToString());

					if (collectedSegments != null)
					{ 
						segments.AddRange(collectedSegments); 
					}
				}

				UpdateChangedSegments(changedPosition, changedOffset, segments);
			}
			#endregion

			OnFuriganaChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Builds a new list rather than editing in place; the removed range is [changedPosition,
		/// changedPosition + changedOffset) of the previous text. Segments wholly before or after
		/// it are kept. A segment overlapping it keeps its outside parts, re-split by
		/// FuriganaHelper with the old furigana and FromIme flag. Example: "AB", "CD", "EF" with
		/// position 3 and offset 2 keep "AB", prefix "C" and suffix "F", and the new segments go in
		/// after "C".
		/// </summary>
		private void UpdateChangedSegments(int changedPosition, int changedOffset, FuriganaSegments changedNewSegments)
		{
			FuriganaSegments newFuriganaSegments = new FuriganaSegments();

			int segmentsIndex = 0;
			foreach (FuriganaSegment segment in _furiganaSegments)
			{
				int nextSegmentsIndex = segmentsIndex + segment.Text.Length;

				if (nextSegmentsIndex <= changedPosition)
				{
					newFuriganaSegments.Add(segment);
					segmentsIndex = nextSegmentsIndex;
					continue;
				}
				if (segmentsIndex >= changedPosition + changedOffset)
				{
					newFuriganaSegments.Add(segment);
					segmentsIndex = nextSegmentsIndex;
					continue;
				}

				// The prefix length is changedPosition - segmentsIndex. When the helper returns
				// null, nothing of that part is kept.
				if (segmentsIndex < changedPosition)
				{
					FuriganaSegments prefixSegments = FuriganaHelper.GetPrefixPreferredFuriganaSegments(segment.Text.Substring(0, changedPosition - segmentsIndex), segment.Furigana);
					if (prefixSegments != null)
					{
						foreach (FuriganaSegment prefixSegment in prefixSegments)
						{
							newFuriganaSegments.Add(new FuriganaSegment(prefixSegment.Text, prefixSegment.PreferredFurigana, segment.FromIme));
						}
					}
				}

				// The suffix starts at changedPosition + changedOffset - segmentsIndex within the
				// segment text, which is 1 for "EF" in the example.
				if (nextSegmentsIndex > changedPosition + changedOffset)
				{
					FuriganaSegments suffixSegments = FuriganaHelper.GetSuffixPreferredFuriganaSegments(segment.Text.Substring(changedPosition + changedOffset - segmentsIndex), segment.Furigana);
					if (suffixSegments != null)
					{
						foreach (FuriganaSegment suffixSegment in suffixSegments)
						{
							newFuriganaSegments.Add(new FuriganaSegment(suffixSegment.Text, suffixSegment.PreferredFurigana, segment.FromIme));
						}
					}
				}

				segmentsIndex = nextSegmentsIndex;
			}

			if (changedNewSegments != null)
			{
				// Otherwise the new segments go right after the first segment whose cumulative end
				// reaches changedPosition, which is where the kept prefix ends.
				if (changedPosition == 0)
				{
					newFuriganaSegments.InsertRange(0, changedNewSegments);
				}
				else
				{
					segmentsIndex = 0;
					for (int i = 0; i < newFuriganaSegments.Count; i++)
					{
						segmentsIndex += newFuriganaSegments[i].Text.Length;
						if (segmentsIndex >= changedPosition)
						{
							newFuriganaSegments.InsertRange(i + 1, changedNewSegments);
							break;
						}
					}
				}
			}

			_furiganaSegments = newFuriganaSegments;
		}
		#endregion

		#region Events

		public event EventHandler FuriganaChanged;
		protected virtual void OnFuriganaChanged(EventArgs args)
		{
			if (FuriganaChanged != null)
			{
				FuriganaChanged(this, args);
			}
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Disposing the service disposes its source. The base source removes its control handlers
		/// in its own Dispose.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			if (_furiganaSource != null)
			{
				_furiganaSource.Dispose();
			}
		}
		#endregion
	}
	#endregion

	#region FuriganaSource

	#region BaseFuriganaSource
	// Base class for IFuriganaSource
	internal class BaseFuriganaSource : IFuriganaSource, IDisposable
	{
		/// <summary>
		/// Snapshot of the control's text and selection that Update compares against. It is retaken
		/// after each reported change, so every change is measured from the text as last reported.
		/// </summary>
		protected TextChangedTracker _textChangedTracker;

		protected Control _hostControl;
		private Ime _ime;

		/// <summary>
		/// True while a composition is in progress in the focused control. Text changes still
		/// update the tracker but are not reported until KeyUp, the next composition change or a
		/// qualifying close of the composition window.
		/// </summary>
		private bool _ignoreTextChanged;
		/// <summary>
		/// IME sentence captured at the last composition change, tried first by
		/// PreferredFuriganaSegments. It is cleared whenever the IME is attached, detached,
		/// activated or deactivated, so a stale sentence is not reused.
		/// </summary>
		private SentenceDescriptor _lastImeSentenceDescriptor;

		/// <summary>
		/// WireEvents is virtual and is called here, so an override runs before the subclass
		/// constructor body and cannot rely on the subclass's fields.
		/// </summary>
		protected BaseFuriganaSource(Control control)
		{
			_hostControl = control;

			WireEvents();
		}

		/// <summary>
		/// Each assignment moves the four IME handlers from the old object to the new one, so
		/// setting the same IME again still leaves one subscription.
		/// </summary>
		private Ime Ime
		{
			get
			{
				return _ime;
			}
			set
			{
				if (_ime != null)
				{
					_ime.CompositionWindow.CompositionChanged -= CompositionWindow_CompositionChanged;
					_ime.CompositionWindow.Closed -= CompositionWindow_Closed;
					_ime.Activated -= _ime_Activated;
					_ime.Deactivated -= _ime_Deactivated;
				}

				_ime = value;

				if (_ime != null)
				{
					_ime.CompositionWindow.CompositionChanged += CompositionWindow_CompositionChanged;
					_ime.CompositionWindow.Closed += CompositionWindow_Closed;
					_ime.Activated += _ime_Activated;
					_ime.Deactivated += _ime_Deactivated;
				}
			}
		}

		protected virtual string Text
		{
			get
			{
				return _hostControl.Text;
			}
		}

		/// <summary>
		/// The base has no selection, so every concrete source must override both properties, which
		/// StartTrackTextChanged and TrackTextChanged read.
		/// </summary>
		protected virtual int SelectionStart
		{
			get { throw new NotSupportedException(); }
		}

		protected virtual int SelectionLength
		{
			get { throw new NotSupportedException(); }
		}

		#region IFuriganaSource Members

		public string TextSource
		{
			get
			{
				return _hostControl.Text;
			}
		}

		public Control Target
		{
			get
			{
				return _hostControl;
			}
		}

		/// <summary>
		/// Returns IME segments only while the control has focus and only when their joined text
		/// equals the text just inserted. The stored sentence is tried before asking the IME for
		/// its current one, and null tells the service to generate furigana itself.
		/// </summary>
		public FuriganaSegments PreferredFuriganaSegments
		{
			get
			{
				if (_hostControl.Focused)
				{
					string compositionText = _textChangedTracker.ChangedNewText;

					SentenceDescriptor imeSentenceDescriptor = _lastImeSentenceDescriptor;
					if (imeSentenceDescriptor != null)
					{
						FuriganaSegments imeSegments = FuriganaHelper.GetImePreferredFuriganaSegments(imeSentenceDescriptor);
						if (imeSegments != null
							&& imeSegments.Count > 0
							&& imeSegments.Text == compositionText)
						{
							return imeSegments;
						}
					}

					imeSentenceDescriptor = null;
					SentenceDescriptor imeCurrentSentenceDescriptor = FuriganaHelper.GetImeCurrentSentenceDescriptor(Ime);
					if (imeCurrentSentenceDescriptor != null)
					{
						FuriganaSegments imeSegments = FuriganaHelper.GetImePreferredFuriganaSegments(imeCurrentSentenceDescriptor);
						if (imeSegments != null
							&& imeSegments.Count > 0
							&& imeSegments.Text == compositionText)
						{
							return imeSegments;
						}
					}
				}
				return null;
			}
		}

		public event EventHandler<TextSourceChangedEventArgs> TextSourceChanged;
		protected virtual void OnTextSourceChanged(TextSourceChangedEventArgs args)
		{
			if (TextSourceChanged != null)
			{
				TextSourceChanged(this, args);
			}
		}

		public void StartEditing(Ime ime)
		{
			Ime = ime;
			_lastImeSentenceDescriptor = null;
		}

		public void EndEditing()
		{
			Ime = null;
			_lastImeSentenceDescriptor = null;
		}

		public void UpdateImeDevice(Ime imeDevice)
		{
			Ime = imeDevice;
		}

		/// <summary>
		/// With existing text, the tracker starts from an empty snapshot, so the first
		/// ProcessTextChanged reports the whole text as inserted at position 0. The snapshot is
		/// then retaken from the current text.
		/// </summary>
		public void Initiate()
		{
			if (!String.IsNullOrEmpty(this.Text))
			{
				_textChangedTracker = new TextChangedTracker(String.Empty, 0, 0);

				_textChangedTracker.Update(this.Text, this.Text.Length, 0);
				ProcessTextChanged();
			}

			StartTrackTextChanged();
		}
		#endregion

		#region Ime Handlers
		protected void _ime_Deactivated(object sender, EventArgs e)
		{
			_lastImeSentenceDescriptor = null;
		}

		protected void _ime_Activated(object sender, EventArgs e)
		{
			_lastImeSentenceDescriptor = null;
		}

		/// <summary>
		/// Outside a composition, a mouse press retakes the snapshot so the selection used for the
		/// next diff is current; KeyDown below does the same.
		/// </summary>
		protected void _hostControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (Ime == null)
			{
				return;
			}

			if (!Ime.IsEditing)
			{
				StartTrackTextChanged();
			}
		}

		protected void _hostControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (Ime == null)
			{
				return;
			}

			if (!Ime.IsEditing)
			{
				StartTrackTextChanged();
			}
		}

		protected void _hostControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (_ignoreTextChanged)
			{
				_ignoreTextChanged = false;

				ProcessTextChanged();
			}
		}

		/// <summary>
		/// The tracker is always updated, but the change is reported only when no composition is
		/// pending.
		/// </summary>
		protected virtual void _hostControl_TextChanged(object sender, EventArgs e)
		{
			TrackTextChanged();
			if (!_ignoreTextChanged)
			{
				ProcessTextChanged();
			}
		}
		#endregion

		#region Ime.CompositionWindow Handlers
		/// <summary>
		/// First flushes a change held back by the previous composition step. Then, if the control
		/// is focused, it starts a new held-back change from a fresh snapshot and records the IME's
		/// current sentence.
		/// </summary>
		protected void CompositionWindow_CompositionChanged(object sender, Ime.ImeCompositionChangedEventArgs e)
		{
			_lastImeSentenceDescriptor = null;

			if (_ignoreTextChanged)
			{
				_ignoreTextChanged = false;

				ProcessTextChanged();
			}

			if (_hostControl.Focused)
			{
				_ignoreTextChanged = true;
				StartTrackTextChanged();

				_lastImeSentenceDescriptor = FuriganaHelper.GetImeCurrentSentenceDescriptor(Ime);
			}
		}

		/// <summary>
		/// The held-back change is flushed here only when GetShouldProcessCompositionWindowClose
		/// agrees. With a window handle the flush is queued through BeginInvoke, so it runs on the
		/// control's thread after this notification returns. Without a handle it runs immediately.
		/// </summary>
		private void CompositionWindow_Closed(object sender, EventArgs e)
		{
			if (GetShouldProcessCompositionWindowClose())
			{
				if (Target.IsHandleCreated)
				{
					Target.BeginInvoke(new System.Action<object>((o) =>
					{
						if (_ignoreTextChanged)
						{
							_ignoreTextChanged = false;

							ProcessTextChanged();
						}
					}), new object[] { null });
				}
				else
				{
					if (_ignoreTextChanged)
					{
						_ignoreTextChanged = false;
						ProcessTextChanged();
					}
				}
			}
		}

		/// <summary>
		/// The first ImmGetDescription call, with no buffer, returns the length of the current
		/// thread's keyboard layout description, and one extra character is allowed for the
		/// terminator. The result is true only when that description contains a fixed marker
		/// string, compared case-insensitively.
		/// </summary>
		private bool GetShouldProcessCompositionWindowClose()
		{
			IntPtr currentLayout = Platform.UnsafeNativeMethods.GetKeyboardLayout(0);

			int descriptionLength = Platform.UnsafeNativeMethods.ImmGetDescription(currentLayout, IntPtr.Zero, 0);

			if (descriptionLength > 0)
			{
				descriptionLength = descriptionLength + 1;

				StringBuilder sb = new StringBuilder(descriptionLength);
				Platform.UnsafeNativeMethods.ImmGetDescription(currentLayout, sb, descriptionLength);

				string text = sb.ToString();
				if (!String.IsNullOrEmpty(text) && text.IndexOf("ATOK", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Track text changed
		protected virtual void StartTrackTextChanged()
		{
			_textChangedTracker = new TextChangedTracker(Text, SelectionStart, SelectionLength);
		}

		protected virtual void TrackTextChanged()
		{
			_textChangedTracker.Update(Text, SelectionStart, SelectionLength);
		}

		/// <summary>
		/// Raises TextSourceChanged only when the tracker saw a difference, then retakes the
		/// snapshot so the same change is not reported twice.
		/// </summary>
		protected void ProcessTextChanged()
		{
			if (_textChangedTracker.IsChanged)
			{
				TextSourceChangedEventArgs args = new TextSourceChangedEventArgs();

				args.OldTextSource = _textChangedTracker.OldText;
				args.NewTextSource = _textChangedTracker.NewText;

				args.ChangedPosition = _textChangedTracker.ChangedPosition;
				args.ChangedOffset = _textChangedTracker.ChangedOffset;
				args.ChangedOldText = _textChangedTracker.ChangedOldText;
				args.ChangedNewText = _textChangedTracker.ChangedNewText;

				OnTextSourceChanged(args);

				StartTrackTextChanged();
			}
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			UnwireEvents();
		}
		#endregion

		#region Event Handles
		protected virtual void WireEvents()
		{
			_hostControl.TextChanged += _hostControl_TextChanged;
			_hostControl.KeyUp += _hostControl_KeyUp;
			_hostControl.KeyDown += _hostControl_KeyDown;
			_hostControl.MouseDown += _hostControl_MouseDown;
		}

		protected virtual void UnwireEvents()
		{
			_hostControl.TextChanged -= _hostControl_TextChanged;
			_hostControl.KeyUp -= _hostControl_KeyUp;
			_hostControl.KeyDown -= _hostControl_KeyDown;
			_hostControl.MouseDown -= _hostControl_MouseDown;
		}
		#endregion
	}
	#endregion

	#region TextBoxFuriganaSource
	internal class TextBoxFuriganaSource : BaseFuriganaSource
	{
		private TextBox _textbox;

		public TextBoxFuriganaSource(TextBox hostControl)
			: base(hostControl)
		{
			_textbox = hostControl;
		}

		/// <summary>
		/// Falls back to Target while the field is still null, because the base constructor wires
		/// events before this constructor stores the field.
		/// </summary>
		private TextBox TextBox
		{
			get
			{
				if (_textbox == null)
				{
					_textbox = Target as TextBox;
				}
				return _textbox;
			}
		}

		protected override int SelectionStart
		{
			get
			{
				return TextBox.SelectionStart;
			}
		}

		protected override int SelectionLength
		{
			get
			{
				return TextBox.SelectionLength;
			}
		}
	}
	#endregion

	#region GcTextBoxEditingControlFuriganaSource
	internal class GcTextBoxEditingControlFuriganaSource : BaseFuriganaSource
	{
		private Control _textbox;
		System.Reflection.PropertyInfo _selectionStartPropertyInfo;
		System.Reflection.PropertyInfo _selectionLengthPropertyInfo;

		/// <summary>
		/// Looks up public instance SelectionStart and SelectionLength by reflection once and
		/// throws unless both exist with type int. CreateFuriganaSource turns that exception into
		/// no source.
		/// </summary>
		public GcTextBoxEditingControlFuriganaSource(Control hostControl)
			: base(hostControl)
		{
			Type targetType = hostControl.GetType();
			_textbox = hostControl;

			System.Reflection.PropertyInfo startPropertyInfo = targetType.GetProperty("SelectionStart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty);
			if (startPropertyInfo != null && startPropertyInfo.PropertyType == typeof(int))
				_selectionStartPropertyInfo = startPropertyInfo;
			else
				throw new Exception("Can not get right property info from type.");

			System.Reflection.PropertyInfo lengthPropertyInfo = targetType.GetProperty("SelectionLength", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty);
			if (lengthPropertyInfo != null && lengthPropertyInfo.PropertyType == typeof(int))
				_selectionLengthPropertyInfo = lengthPropertyInfo;
			else
				throw new Exception("Can not get right property info from type.");
		}

		/// <summary>
		/// Any reflection failure reads as 0 rather than letting the exception reach the event
		/// handlers; SelectionLength below does the same.
		/// </summary>
		protected override int SelectionStart
		{
			get
			{
				try
				{
					if (_selectionStartPropertyInfo != null && _textbox != null)
						return (int)_selectionStartPropertyInfo.GetValue(_textbox, null);
					return 0;
				}
				catch (Exception)
				{
					return 0;
				}
			}
		}

		protected override int SelectionLength
		{
			get
			{
				try
				{
					if (_selectionLengthPropertyInfo != null && _textbox != null)
						return (int)_selectionLengthPropertyInfo.GetValue(_textbox, null);
					return 0;
				}
				catch (Exception)
				{
					return 0;
				}
			}
		}
	}
	#endregion
	#endregion
}
