using System;
using System.Windows.Controls;
using System.Reflection;

namespace C1.WPF.SpellChecker
{
	// Represents a generic spell checkable control.
	internal class SpellCheckableWrapper
		: ISpellCheckableEditor
	{
		private Control _control;
		private PropertyInfo _piText;
		private PropertyInfo _piSelectionStart;
		private PropertyInfo _piSelectionLength;
		private PropertyInfo _piSelectedText;
		private MethodInfo _miSelect;
		private MethodInfo _miHasMoreText;
		private MethodInfo _miBeginSpell;
		private MethodInfo _miEndSpell;
		private PropertyInfo _piHideSelection;
		private bool _hideSelection;

		// Create a wrapper instance if the control satisfies all conditions.
		public static SpellCheckableWrapper CreateWrapper(Control control)
		{
			// GetProperty and GetMethod throw AmbiguousMatchException if the control has more than
			// one member with one of these names.
			Type cType = control.GetType();
			PropertyInfo piText = cType.GetProperty("Text");
			PropertyInfo piSelectionStart = cType.GetProperty("SelectionStart");
			PropertyInfo piSelectionLength = cType.GetProperty("SelectionLength");
			PropertyInfo piSelectedText = cType.GetProperty("SelectedText");
			// Look up the overload by its exact parameter types so a Select method with another
			// signature is not matched.
			MethodInfo miSelect = cType.GetMethod("Select", new Type[] { typeof(int), typeof(int) });
			MethodInfo miHasMoreText = cType.GetMethod("HasMoreText");
			MethodInfo miBeginSpell = cType.GetMethod("BeginSpell");
			MethodInfo miEndSpell = cType.GetMethod("EndSpell");
			PropertyInfo piHideSelection = cType.GetProperty("HideSelection");

			// Only Text, SelectionStart, SelectionLength, SelectedText and a Select(int, int)
			// overload are required. HasMoreText, BeginSpell, EndSpell and HideSelection may be
			// missing, and their members then fall back to defaults.
			if (piText != null && piSelectionStart != null && piSelectionLength != null && piSelectedText != null && miSelect != null)
			{
				return new SpellCheckableWrapper(
					control, 
					piText, piSelectionStart, piSelectionLength, piSelectedText, miSelect,
					miHasMoreText, miBeginSpell, miEndSpell, piHideSelection);
			}
			// A null result means the control cannot be spell checked through this wrapper.
			return null;
		}

		// Constructor.
		private SpellCheckableWrapper(Control control, PropertyInfo piText, PropertyInfo piSelectionStart
			, PropertyInfo piSelectionLength, PropertyInfo piSelectedText, MethodInfo miSelect, MethodInfo miHasMoreText
			, MethodInfo miBeginSpell, MethodInfo miEndSpell, PropertyInfo piHideSelection)
		{
			_control = control;
			_piText = piText;
			_piSelectionStart = piSelectionStart;
			_piSelectionLength = piSelectionLength;
			_piSelectedText = piSelectedText;
			_miSelect = miSelect;
			_miHasMoreText = miHasMoreText;
			_miBeginSpell = miBeginSpell;
			_miEndSpell = miEndSpell;
			_piHideSelection = piHideSelection;
		}
				
		// Get or set the current text.
		public string Text
		{
			get
			{
				return (string)_piText.GetValue(_control, null);
			}
			set
			{
				_piText.SetValue(_control, value, null);
			}
		}

		// Get or set the current text selection start position.
		public int SelectionStart
		{
			get
			{
				return (int)_piSelectionStart.GetValue(_control, null);
			}
			set
			{
				_piSelectionStart.SetValue(_control, value, null);
			}
		}

		// Get or set the current text selection length.
		public int SelectionLength
		{
			get
			{
				return (int)_piSelectionLength.GetValue(_control, null);
			}
			set
			{
				_piSelectionLength.SetValue(_control, value, null);

			}
		}

		// Select the text range of the specified start and length.
		public void Select(int start, int length)
		{
			_miSelect.Invoke(_control, new object[] { start, length });
		}

		// Get or set the current text selection content.
		public string SelectedText
		{
			get
			{
				return (string)_piSelectedText.GetValue(_control, null);
			}
			set
			{
				_piSelectedText.SetValue(_control, value, null);
			}
		}

		// Get the spell checkable control instance.
		public Control Control
		{
			get { return _control; }
		}

		// Return true if there is more text for checking.
		public bool HasMoreText()
		{
			if (_miHasMoreText != null)
			{
				// The method is invoked with no arguments and its result is cast to bool. It must
				// return bool, or the cast throws.
				return (bool)_miHasMoreText.Invoke(_control, null);
			}
			// When the control has no HasMoreText method, its text is treated as a single block to
			// check.
			return false;
		}

		// Call begin spell or hide the text selection.
		public void BeginSpell()
		{
			if (_miBeginSpell != null)
			{
				_miBeginSpell.Invoke(_control, null);
			}
			else if (_piHideSelection != null)
			{
				// Remember the control's own HideSelection value so EndSpell can put it back.
				// Setting it to false keeps the highlighted word visible while the dialog has
				// focus. This runs only when the control has no BeginSpell method.
				_hideSelection = (bool)_piHideSelection.GetValue(_control, null);
				_piHideSelection.SetValue(_control, false, null);
			}
		}

		// Call end spell or restore the HideSelection property.
		public void EndSpell()
		{
			if (_miEndSpell != null)
			{
				_miEndSpell.Invoke(_control, null);
			}
			else if (_piHideSelection != null)
			{
				// Restores the value saved by BeginSpell. If BeginSpell was never called, this
				// writes false, the field's default.
				_piHideSelection.SetValue(_control, _hideSelection, null);
			}
		}
	}
}
