/*
 * Adapts any WinForms control for use as a grid cell editor. The constructor uses reflection to
 * look up eight optional hook methods with fixed names and signatures, first on the control's type
 * and then on its IC1EmbeddedEditor interface. Each public NormeRel method invokes its hook when
 * one was found. If there is no hook, or the hook throws, it falls back to built-in behaviour for
 * a plain Control, TextBox, ComboBox or DateTimePicker. Selection and text members forward
 * straight to the control, and typed characters are delivered as window messages to the handle
 * that FindProperHandle picks. A null control fails at the constructor's first lookup.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Util;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid
{
	// wraps a control used as a cell editor; optional hooks come from its own methods or IC1EmbeddedEditor
	internal class C1EmbeddedEditor
	{
		/// <summary>
		/// Windows message ids that KeyPress and SendImeChar send to the editor's window.
		/// </summary>
		private const int WM_CHAR = 0x0102;
		private const int WM_IME_CHAR = 0x0286;

		Control _editor;
		/// <summary>
		/// Read from the ArrowProcessing attribute in NormeRelInitialize, and passed only to the
		/// TextBox overload of GridEditor.NormeRelKeyDownFinishEdit.
		/// </summary>
		bool _isFloating = false;

		/// <summary>
		/// Parameter type lists for the reflection lookups; a hook is found only if its parameters
		/// match the list given for it.
		/// </summary>
		private static Type[] _argsNull = new Type[]{};
		private static Type[] _argsInit = new Type[]{typeof(object), typeof(IDictionary)};
		private static Type[] _argsUpdate = new Type[]{typeof(Rectangle)};
		private static Type[] _argsKeyDown = new Type[]{typeof(KeyEventArgs)};
		private static Type[] _argsFormat = new Type[]{typeof(Object), typeof(String)};
		private static Type[] _argsSet = new Type[]{typeof(Object)};

		/// <summary>
		/// Each hook stays null when the control offers no matching method, and callers then use
		/// their built-in fallback.
		/// </summary>
		private MethodInfo _InitializeEditor;
		private MethodInfo _GetEditorValue;
		private MethodInfo _SetEditorValue;
		private MethodInfo _GetEditorStyle;
		private MethodInfo _EditorValueIsValid;
		private MethodInfo _UpdateEditorBounds;
		private MethodInfo _KeyDownFinishEdit;
		private MethodInfo _Format;


		internal C1EmbeddedEditor(Control editor)
		{
			_editor = editor;

			_InitializeEditor = GetMethodInfo("NormeRelInitialize", typeof(void), _argsInit);
			_GetEditorValue = GetMethodInfo("NormeRelGetValue", typeof(object), _argsNull);
			_SetEditorValue = GetMethodInfo("NormeRelSetValue", typeof(void), _argsSet);
			_GetEditorStyle = GetMethodInfo("NormeRelGetStyle", typeof(UITypeEditorEditStyle), _argsNull);
			_EditorValueIsValid = GetMethodInfo("NormeRelValueIsValid", typeof(bool), _argsNull);
			_UpdateEditorBounds = GetMethodInfo("NormeRelUpdateBounds", typeof(void), _argsUpdate);
			_KeyDownFinishEdit = GetMethodInfo("NormeRelKeyDownFinishEdit", typeof(bool), _argsKeyDown);
			_Format = GetMethodInfo("NormeRelFormat", typeof(string), _argsFormat);
		}

		/// <summary>
		/// The ArrowProcessing value, when present, must be a bool, or the cast throws before any
		/// hook runs; a missing key gives false. If the hook runs, _C1TextBoxSetValues follows it.
		/// An exception in either one drops through to a plain Text assignment, where null becomes
		/// an empty string.
		/// </summary>
		public void NormeRelInitialize(Object value, IDictionary attributes)
		{
			_isFloating = (bool)GetAttribute(attributes, "ArrowProcessing", false);
			if (_InitializeEditor != null) 
			{
				try 
				{
					object[] args = new object[]{value, attributes} ;
					_InitializeEditor.Invoke(_editor, args );
					_C1TextBoxSetValues(value);
					return;
				} 
				catch (Exception)
				{
				}
			}
			_editor.Text = (value == null) ? string.Empty : value.ToString();
		}

		/// <summary>
		/// For controls that have a TextDetached property: detaches text, clears the value via
		/// NormeRelSetValue(null), sets Text, reattaches, then assigns Value if the control has
		/// that property. This leaves both Text and Value showing the initial cell value. Controls
		/// without TextDetached are left as the hook set them.
		/// </summary>
		private void _C1TextBoxSetValues(object value) 
		{
			PropertyInfo textpi = _editor.GetType().GetProperty("TextDetached");
			if (textpi != null)
			{
				textpi.SetValue(_editor, true, null);
				NormeRelSetValue(null);

				_editor.Text = (value == null) ? string.Empty : value.ToString();
			
				textpi.SetValue(_editor, false, null);
				PropertyInfo valuepi = _editor.GetType().GetProperty("Value");
				if (valuepi != null)
					valuepi.SetValue(_editor, value, null);

				textpi.SetValue(_editor, false, null);
			}
		}
		
		public object NormeRelGetValue()
		{
			if (_GetEditorValue != null) 
			{
				try  
				{
					// Invoke with null arguments calls the parameterless hook; a throwing hook
					// falls back to the control's Text.
					return _GetEditorValue.Invoke(_editor, null);
				}
				catch 
				{
				}
			}
			return _editor.Text;
		}

		public void NormeRelSetValue(Object value)
		{
			if (_SetEditorValue != null) 
			{
				try 
				{
					object[] args = new object[]{value} ;
					_SetEditorValue.Invoke(_editor, args ) ;
					return;
				} 
				catch 
				{
				}
			}
			_editor.Text = (value == null) ? string.Empty : value.ToString();
		}
		
		/// <summary>
		/// Unlike NormeRelGetStyle, when there is no hook or the hook fails, ComboBox,
		/// DateTimePicker and any UpDownBase report DropDown; every other control reports None.
		/// </summary>
		public UITypeEditorEditStyle GetEditorStyle() 
		{
			if (_GetEditorStyle != null) 
			{
				try 
				{
					return (UITypeEditorEditStyle)_GetEditorStyle.Invoke(_editor, null);
				}
				catch 
				{
				}
			}
			if (_editor is ComboBox || _editor is DateTimePicker || _editor is UpDownBase)
				return UITypeEditorEditStyle.DropDown;
			return UITypeEditorEditStyle.None;
		}

		/// <summary>
		/// A missing or throwing hook counts as valid.
		/// </summary>
		public bool NormeRelValueIsValid() 
		{
			if (_EditorValueIsValid != null) 
			{
				try 
				{
					return (bool)_EditorValueIsValid.Invoke(_editor, null);
				}
				catch 
				{
				}
			}
			return true;
		}

		public void NormeRelUpdateBounds(Rectangle rc)
		{
			if (_UpdateEditorBounds != null) 
			{
				try 
				{
					object[] args = new object[]{rc} ;
					_UpdateEditorBounds.Invoke(_editor, args ) ;
					return;
				} 
				catch 
				{
				}
			}
			// Without a working hook the control is simply moved and sized to the cell rectangle.
			_editor.Bounds = rc;
		}

		public bool NormeRelKeyDownFinishEdit(KeyEventArgs e) 
		{
			if (_KeyDownFinishEdit != null) 
			{
				try 
				{
					object[] args = new object[]{e} ;
					return (bool)_KeyDownFinishEdit.Invoke(_editor, args);
				}
				catch 
				{
				}
			}
			// Built-in fallbacks are tried in the order TextBox, ComboBox, DateTimePicker; only
			// the TextBox version receives _isFloating.
			if (_editor is TextBox)
				return GridEditor.NormeRelKeyDownFinishEdit(_editor as TextBox, e, _isFloating);
			if (_editor is ComboBox)
				return GridEditor.NormeRelKeyDownFinishEdit(_editor as ComboBox, e);
			if (_editor is DateTimePicker)
				return GridEditor.NormeRelKeyDownFinishEdit(_editor as DateTimePicker, e);

			// Any other control ends the edit on Tab, Return, PageUp or PageDown. Escape also ends
			// it and is marked handled, and every other key keeps editing.
			switch (e.KeyCode) 
			{
				case Keys.Tab:
				case Keys.Return:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
				case Keys.Escape:
					e.Handled = true;
					return true;
				default:
					return false;
			}
		}

		public string NormeRelFormat(Object value, string mask)
		{
			if (_Format != null) 
			{
				try 
				{
					object[] args = new object[]{value, mask} ;
					return (string)_Format.Invoke(_editor, args);
				}
				catch 
				{
				}
			}
			return (value == null) ? string.Empty : value.ToString();
		}

		/// <summary>
		/// Uses the same hook as GetEditorStyle but without the built-in drop-down fallback, so a
		/// ComboBox with no hook reports None here.
		/// </summary>
		public UITypeEditorEditStyle NormeRelGetStyle() 
		{
			if (_GetEditorStyle != null) 
			{
				try 
				{
					return (UITypeEditorEditStyle)_GetEditorStyle.Invoke(_editor, null);
				}
				catch 
				{
				}
			}
			return UITypeEditorEditStyle.None;
		}



		/// <summary>
		/// Only TextBoxBase and ComboBox carry a selection; other controls read as empty and ignore
		/// writes. The getter swallows exceptions, but the setter does not.
		/// </summary>
		public string SelectedText
		{
			get 
			{
				try  
				{
					if (_editor is TextBoxBase)
						return (_editor as TextBoxBase).SelectedText;
					if (_editor is ComboBox)
						return (_editor as ComboBox).SelectedText;
				} 
				catch {}
				return string.Empty;
			}
			set 
			{
				if (_editor is TextBoxBase)
					(_editor as TextBoxBase).SelectedText = value;
				if (_editor is ComboBox)
					(_editor as ComboBox).SelectedText = value;
			}
		}

		public void SelectAll()
		{
			if (_editor is TextBoxBase)
				(_editor as TextBoxBase).SelectAll();
			else if (_editor is ComboBox)
				(_editor as ComboBox).SelectAll();
			else 
			{
				// Any other control is asked, by reflection, for a public parameterless SelectAll;
				// if it has none, nothing happens.
				MethodInfo mi = _editor.GetType().GetMethod("SelectAll");
				if (mi != null && mi.IsPublic && mi.GetParameters().Length == 0)
					mi.Invoke(_editor, null);
			}
		}
		
		/// <summary>
		/// Controls without a selection read 0 and ignore writes, as do SelectionStart below.
		/// </summary>
		public int SelectionLength
		{
			get 
			{
				if (_editor is TextBoxBase)
					return (_editor as TextBoxBase).SelectionLength;
				if (_editor is ComboBox)
					return (_editor as ComboBox).SelectionLength;
				return 0;
			}
			set 
			{
				if (_editor is TextBoxBase)
					(_editor as TextBoxBase).SelectionLength = value;
				if (_editor is ComboBox)
					(_editor as ComboBox).SelectionLength = value;
			}
		}

		public int SelectionStart
		{
			get 
			{
				if (_editor is TextBoxBase)
					return (_editor as TextBoxBase).SelectionStart;
				if (_editor is ComboBox)
					return (_editor as ComboBox).SelectionStart;
				return 0;
			}
			set 
			{
				if (_editor is TextBoxBase)
					(_editor as TextBoxBase).SelectionStart = value;
				if (_editor is ComboBox)
					(_editor as ComboBox).SelectionStart = value;
			}
		}

		public string Text
		{
			get 
			{
				return _editor.Text;
			}
			set 
			{
				_editor.Text = value;
			}
		}

		public void Show () 
		{
			_editor.Show();
		}

		public void Hide () 
		{
			_editor.Hide();
		}

		public void Focus () 
		{
			_editor.Focus();
		}

		public bool Focused
		{
			get 
			{
				return _editor.Focused;
			}
		}

		public bool Visible 
		{
			get 
			{
				return _editor.Visible;
			}
		}

		public Control control 
		{
			get 
			{
				return _editor;
			}
		}

		/// <summary>
		/// Chooses the window that receives synthesized characters: the last child control that has
		/// a handle, is visible and focused, and shows the same text as the editor. Failing that,
		/// it uses the editor's own handle if created. The finally block applies this fallback even
		/// when enumerating the children throws. False means neither handle exists, and then no
		/// message is sent.
		/// </summary>
		bool FindProperHandle(Control editor, out IntPtr handle)
		{
			bool returnIt = false;
			handle = IntPtr.Zero;

			try
			{
				foreach (Control c in editor.Controls)
				{
					if (c.IsHandleCreated && c.Visible && c.Focused && c.Text == editor.Text) 
					{
						returnIt = true;
						handle = c.Handle;
					}
				}
			} 
			catch {}
			finally
			{
				if (!returnIt && editor.IsHandleCreated)
				{
					returnIt = true;
					handle = editor.Handle;
				}
			}

				
			return returnIt;
		}

		public void KeyPress(char key)
		{
			IntPtr handle;
			// The character code becomes the wParam of WM_CHAR, so a key typed over the grid
			// arrives in the editor as if it had been typed there.
			if (FindProperHandle(_editor, out handle))
				Win32.SendMessage(handle, WM_CHAR, new IntPtr(key), IntPtr.Zero);
		}

		public void SendImeChar(IntPtr wParam, IntPtr lParam)
		{
			IntPtr handle;
			if (FindProperHandle(_editor, out handle))
				Win32.SendMessage(handle, WM_IME_CHAR, wParam, lParam);
		}

		public IntPtr SendMessage (int wMsg, IntPtr wParam, IntPtr lParam) 
		{
			// These read _editor.Handle directly, which in WinForms creates the handle if it does
			// not exist yet, whereas KeyPress and SendImeChar skip sending in that case.
			return Win32.SendMessage( _editor.Handle, wMsg, wParam, lParam);
		}

		public IntPtr PostMessage (int wMsg, IntPtr wParam, IntPtr lParam) 
		{
			return Win32.PostMessage( _editor.Handle, wMsg, wParam, lParam);
		}

		/// <summary>
		/// Searches the control's own methods first, then its IC1EmbeddedEditor interface, found by
		/// name. The return type is checked only when the expected type is not void. A non-void
		/// hook with a different return type is ignored: for example, a NormeRelGetValue returning
		/// string yields null here because string is not object.
		/// </summary>
		MethodInfo GetMethodInfo(string name, Type returnType, Type[] args) 
		{
			MethodInfo mi = _editor.GetType().GetMethod(name,  args);
			if (mi == null) 
			{
				// check interface (for 3rd party editors)
				Type intType = _editor.GetType().GetInterface("IC1EmbeddedEditor");
				if (intType == null)
					return null;

				mi = intType.GetMethod(name,  args);
				if (mi == null)
					return null;
			}

			// return type specified
			if (returnType != typeof(void) && mi.ReturnType != returnType)
				return null;

			return mi;
		}

		/// <summary>
		/// A missing key and a stored null both yield defaultValue.
		/// </summary>
		internal static object GetAttribute(IDictionary atts, string name, object defaultValue)
		{
			object ret = atts[name];
			if (ret == null)
				return defaultValue;
			return ret;
		}
	}
}
