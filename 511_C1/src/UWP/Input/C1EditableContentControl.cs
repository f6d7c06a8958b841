/*
 * Shows a value through a ContentPresenter when idle and edits it through a separate edit control
 * while IsInEditMode is true. Pointer and key presses turn edit mode on when IsEditable is true.
 * The mode-change callback raises EditStarted, or on leaving raises EditCompleted or EditCanceled
 * depending on IsDirty, and then UpdateVisualState swaps which part is visible. Content and
 * ActualContent mirror each other, with FrameworkElement values replaced by their DataContext.
 * Enabled and pointer-over changes drive the CommonStates visual states through
 * ChangeVisualStateCommon.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using C1.Core;
using C1.UWP.Core;
namespace C1.UWP.Input
{

	[TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	public class C1EditableContentControl : ContentControl
	{

		internal TypeConverter ContentConverter;
		
		/// <summary>
		/// Gates the IsMouseOverChanged event: the property callback raises the event only while
		/// this is true.
		/// </summary>
		private bool _throwIsMouseOverChanged;

		/// <summary>
		/// When true, UpdateVisualState shows the edit control even outside edit mode.
		/// </summary>
		internal bool IsDropDownOpen;

		/// <summary>
		/// Backing store for ActualContent; it holds a FrameworkElement's DataContext rather than
		/// the element itself.
		/// </summary>
		private object _actualContent;

		/// <summary>
		/// When true, changes to ActualContent are not copied back into Content.
		/// </summary>
		internal bool SeparateActualContent;

		/// <summary>
		/// The checks run in sequence, so the last state applied wins. An enabled control goes to
		/// PointerOver and then to Normal unless IsMouseOver or ForceMouseOver is true. A disabled
		/// control goes only to Disabled.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (base.IsEnabled)
			{
				ControlEx.GoToState(this, "PointerOver", useTransitions);
			}
			if (!base.IsEnabled)
			{
				ControlEx.GoToState(this, "Disabled", useTransitions);
			}
			if (base.IsEnabled && !IsMouseOver && !ForceMouseOver)
			{
				ControlEx.GoToState(this, "Normal", useTransitions);
			}
		}

		public bool IsEditable
		{
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		public static readonly DependencyProperty IsEditableProperty =
			DependencyProperty.Register("IsEditable", typeof(bool), typeof(C1EditableContentControl), new PropertyMetadata(true, OnIsEditablePropertyChanged));

		/// <summary>
		/// The cast passes the old value on to the virtual OnIsEditableChanged hook.
		/// </summary>
		private static void OnIsEditablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1EditableContentControl c1EditableContentControl = d as C1EditableContentControl;
			var oldValue = (bool)e.OldValue;
			c1EditableContentControl.OnIsEditableChanged(oldValue);
		}


		public bool IsInEditMode
		{
			get { return (bool)GetValue(IsInEditModeProperty); }
			set { SetValue(IsInEditModeProperty, value); }
		}

		public static readonly DependencyProperty IsInEditModeProperty =
			DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(C1EditableContentControl), new PropertyMetadata(false, OnIsInEditModePropertyChanged));

		private static void OnIsInEditModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1EditableContentControl = d as C1EditableContentControl;
			var oldValue = (bool)e.OldValue;
			c1EditableContentControl.OnIsInEditModeChanged(oldValue);
		}



		/// <summary>
		/// Template part that does the editing; UpdateVisualState does nothing until both it and
		/// ContentControl are set.
		/// </summary>
		protected Control EditControl
		{
			get { return (Control)GetValue(EditControlProperty); }
			set { SetValue(EditControlProperty, value); }
		}

		protected static readonly DependencyProperty EditControlProperty =
			DependencyProperty.Register("EditControl", typeof(Control), typeof(C1EditableContentControl), null);




		/// <summary>
		/// Presenter that displays ActualContent when not editing; assigning it copies
		/// ContentTemplate onto it.
		/// </summary>
		public ContentPresenter ContentControl
		{
			get { return (ContentPresenter)GetValue(ContentControlProperty); }
			set { SetValue(ContentControlProperty, value); }
		}

		public static readonly DependencyProperty ContentControlProperty =
			DependencyProperty.Register("ContentControl", typeof(ContentPresenter), typeof(C1EditableContentControl), new PropertyMetadata(null, OnContentControlPropertyChanged));

		private static void OnContentControlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1EditableContentControl c1EditableContentControl = d as C1EditableContentControl;
			ContentPresenter old = (ContentPresenter)e.OldValue;
			c1EditableContentControl.OnContentControlChanged(old);
		}

		public bool IsMouseOver
		{
			get { return (bool)GetValue(IsMouseOverProperty); }
			internal set { SetValue(IsMouseOverProperty, value); }
		}

		/// <summary>
		/// Default metadata is false, so reading before any set returns false.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty =
			DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1EditableContentControl), new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

		/// <summary>
		/// Disabling clears IsMouseOver, whose own callback already refreshes the states. The
		/// explicit call covers re-enabling, where IsMouseOver does not change.
		/// </summary>
		private void OnIsEnabledChangedForMouseOver(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!base.IsEnabled)
			{
				IsMouseOver = false;
			}
			ChangeVisualStateCommon(true);
		}

		public event EventHandler<C1.UWP.Core.PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1EditableContentControl = d as C1EditableContentControl;
			if (c1EditableContentControl.IsMouseOverChanged!=null && c1EditableContentControl._throwIsMouseOverChanged) c1EditableContentControl.IsMouseOverChanged(c1EditableContentControl, new C1.UWP.Core.PropertyChangedEventArgs<bool>(){OldValue = (bool) e.OldValue, NewValue = (bool) e.NewValue});
			c1EditableContentControl.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// While true, the control stays in PointerOver even when the pointer is elsewhere, because
		/// ChangeVisualStateCommon skips Normal.
		/// </summary>
		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}

		internal static readonly DependencyProperty ForceMouseOverProperty =
			DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1EditableContentControl), new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1EditableContentControl;

			control.ChangeVisualStateCommon(true);
		}


		public Style ValidationDecoratorStyle
		{
			get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
			set { SetValue(ValidationDecoratorStyleProperty, value); }
		}

		public static readonly DependencyProperty ValidationDecoratorStyleProperty =
			DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1EditableContentControl), null);

		protected override void OnApplyTemplate()
		{
			string msg = string.Empty;

			base.OnApplyTemplate();

			if (!string.IsNullOrEmpty(msg))
			{
				if (Template == null) return;
				if (!PlatformIndependent.IsInDesignMode(this)) throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1EditableContentControl.\nDetails: {0}", msg));
			}
			else
			{
				// Applies the current CommonStates state without transitions, so the freshly
				// templated control starts in its current state.
				ChangeVisualStateCommon(false);
			}
		}


		internal object ActualContent
		{
			get { return _actualContent; }
			// Example: setting a TextBlock whose DataContext is X stores X, raises
			// OnActualContentChanged(old, X), then sets Content to X. The resulting
			// OnContentChanged sees ActualContent equal to X and stops, so Content ends up holding
			// the data rather than the element.
			set
			{
				if (value!=null && value is FrameworkElement)
				{
					value = (value as FrameworkElement).DataContext;
				}
				// This is a reference comparison on object, so equal but distinct boxed values
				// count as a change.
				if (value != _actualContent)
				{
					var old = _actualContent;
					_actualContent = value;

					OnActualContentChanged(old, _actualContent);

					if (!SeparateActualContent)
					{
						Content = _actualContent;
					}
				}
			}
		}

		/// <summary>
		/// Hook for subclasses, called after the field is updated and before Content is
		/// synchronized.
		/// </summary>
		internal virtual void OnActualContentChanged(object old, object new_)
		{
		}

		/// <summary>
		/// Sealed so every Content change flows into ActualContent; the inequality check ends the
		/// round trip with the ActualContent setter.
		/// </summary>
		protected sealed override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);

			if (ActualContent != newContent)
			{
				ActualContent = newContent;
			}
		}

		/// <summary>
		/// Any change of IsEditable while editing ends edit mode, which in turn raises
		/// EditCompleted or EditCanceled.
		/// </summary>
		protected virtual void OnIsEditableChanged(bool oldValue)
		{
			if (IsInEditMode)
			{
				IsInEditMode = false;
			}
		}

		/// <summary>
		/// IsDirty is read before it is reset, so the outcome reflects edits made during the
		/// session. With the base IsDirty, which returns false, leaving edit mode raises
		/// EditCanceled.
		/// </summary>
		protected virtual void OnIsInEditModeChanged(bool oldValue)
		{
			if (!IsInEditMode)
			{
				if (IsDirty)
				{
					OnEditCompleted();
				}
				else
				{
					OnEditCanceled();
				}
			}
			else
			{
				OnEditStarted();
			}

			IsDirty = false; // when changing mode, reset dirty flag anyway

			UpdateVisualState();
		}

		private void OnContentControlChanged(ContentPresenter oldValue)
		{
			// Copies the template only when both the presenter and ContentTemplate exist, then
			// links the two ContentTemplate properties through Bind.
			if (ContentControl != null && ContentTemplate != null)
			{
				ContentControl.ContentTemplate = ContentTemplate;
				this.Bind(ContentTemplateProperty, ContentControl, "ContentTemplate");
			}
		}

		public event EventHandler EditCompleted;
		protected virtual void OnEditCompleted()
		{
			if (EditCompleted != null)
			{
				EditCompleted(this, new EventArgs());
			}
		}

		public event EventHandler EditCanceled;
		protected virtual void OnEditCanceled()
		{
			if (EditCanceled != null)
			{
				EditCanceled(this, new EventArgs());
			}
		}

		public event EventHandler EditStarted;
		protected virtual void OnEditStarted()
		{
			if (EditStarted != null)
			{
				EditStarted(this, new EventArgs());
			}
		}

		/// <summary>
		/// The base version reports no pending changes and ignores writes; an override decides
		/// between EditCompleted and EditCanceled.
		/// </summary>
		public virtual bool IsDirty
		{
			get { return false; }
			set { }
		}


		private void C1EditableContentControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			UpdateVisualState();
		}

		/// <summary>
		/// Leaving the edit control ends editing and makes this control a tab stop again.
		/// </summary>
		private void EditControl_LostFocus(object sender, RoutedEventArgs e)
		{

			IsInEditMode = false;
			IsTabStop = true;
		}

		/// <summary>
		/// Enters edit mode, focuses the edit control and marks the press handled. Presses while
		/// already editing, or when not editable, are left unhandled.
		/// </summary>
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			if (!IsInEditMode && IsEditable)
			{
				IsInEditMode = true;
				ViewEx.Focus(EditControl);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Unlike a pointer press, entering edit mode from the keyboard does not move focus to the
		/// edit control.
		/// </summary>
		private void OnKeyDown(object sender, KeyRoutedEventArgs e)
		{
			if (!IsInEditMode && IsEditable && ShouldEnterEditModeOnKeyDown(e.Key))
			{
				IsInEditMode = true;
			}
		}

		/// <summary>
		/// The default accepts every key; an override can filter which keys start editing.
		/// </summary>
		protected virtual bool ShouldEnterEditModeOnKeyDown(VirtualKey key)
		{
			return true;
		}

		/// <summary>
		/// Swaps visibility between the two parts. In edit mode or with the drop-down open, the
		/// edit control becomes opaque and interactive while the presenter is collapsed and
		/// emptied. Otherwise the edit control stays in layout at float.Epsilon opacity, out of tab
		/// order and hit testing, and the presenter shows ActualContent.
		/// </summary>
		protected internal void UpdateVisualState()
		{
			if (EditControl == null || ContentControl == null)
			{
				return;
			}

			if (IsInEditMode || IsDropDownOpen)
			{
				EditControl.Opacity = 1;
				EditControl.IsTabStop = true;
				EditControl.IsHitTestVisible = true;
				ContentControl.Visibility = Visibility.Collapsed;
				ContentControl.Content = null;
			}
			else
			{
				EditControl.Opacity = float.Epsilon;
				EditControl.IsTabStop = false;
				EditControl.IsHitTestVisible = false;
				ContentControl.Visibility = Visibility.Visible;
				ContentControl.Content = ActualContent;
			}

			// Sets the cursor for the whole window, not just this control: an I-beam when
			// editable, an arrow otherwise.
			Window.Current.CoreWindow.PointerCursor = IsEditable ? new CoreCursor(CoreCursorType.IBeam, 2) : new CoreCursor(CoreCursorType.Arrow, 2);
		}
	}
}
