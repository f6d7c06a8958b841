/*
 * Wraps any editor control so the grid can drive it through one fixed set of calls. At
 * construction each optional hook is looked up by reflection, either as a public method on the
 * control's type or on an IC1EmbeddedEditor interface it implements, and hooks that are not found
 * stay null. Each hook-backed operation tries its hook first, swallows any exception, and then
 * falls back to a default: plain Control members such as Text or Bounds, or type checks against
 * TextBox, ComboBox and DateTimePicker. Selection, visibility, focus and message calls go straight
 * to the control.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Drawing.Design;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Adapts an embedded editor control for use in the grid.
	/// </summary>
	internal class EmbeddedEditorAdapter
	{
		private Control control;
		/// <summary>
		/// Set from the ArrowProcessing option in Initialize and read only by the TextBox branch of
		/// KeyDownFinishEdit.
		/// </summary>
		private bool arrowProcessing = false;
		/// <summary>
		/// Each MethodInfo stays null when FindMethod finds no match, and that null is what sends
		/// the calling method to its fallback.
		/// </summary>
		private MethodInfo initializeMethod;
		private MethodInfo getValueMethod;
		private MethodInfo setValueMethod;
		private MethodInfo getStyleMethod;
		private MethodInfo valueIsValidMethod;
		private MethodInfo updateBoundsMethod;
		private MethodInfo keyDownFinishEditMethod;
		private MethodInfo formatMethod;

		internal EmbeddedEditorAdapter(Control editor)
		{
			// control must be set first because FindMethod reads its type. Each lookup pairs a
			// name with an exact parameter list and the return type that the caller casts to, so a
			// hook with a different return type is ignored; entries expecting void accept any
			// return type.
			control = editor;

			// Embedded editor methods
			initializeMethod = FindMethod("NormeRelInitialize",          typeof(void),    initializeArgs );
			getValueMethod = FindMethod("NormeRelGetValue",            typeof(Object),  noArgs );
			setValueMethod = FindMethod("NormeRelSetValue",            typeof(void),    valueArgs );
			getStyleMethod = FindMethod("NormeRelGetStyle",            typeof(UITypeEditorEditStyle),  noArgs );
			valueIsValidMethod = FindMethod("NormeRelValueIsValid",        typeof(bool),    noArgs );
			updateBoundsMethod = FindMethod("NormeRelUpdateBounds",        typeof(void),    boundsArgs );
			keyDownFinishEditMethod = FindMethod("NormeRelKeyDownFinishEdit",   typeof(bool),    keyArgs );
			formatMethod = FindMethod("NormeRelFormat",              typeof(string),  formatArgs );
		}

		//--------------------------------------------------------------------
		public void Initialize(object value, IDictionary context)
		{
			// Initialize
			arrowProcessing = (bool)GetOption(context, "ArrowProcessing", false);
			// The option is read before the hook runs, so it is set even when the hook succeeds; a
			// null entry gives false.
			if(initializeMethod != null)
			{
				try
				{
					initializeMethod.Invoke(control, new object[]{ value, context });
					return;
				}
				catch(Exception)
				{
				}
			}
			// This runs when there is no hook or the hook threw; a null value becomes an empty
			// string.
			control.Text = (value != null) ? value.ToString() : String.Empty;
		}

		//--------------------------------------------------------------------
		public object GetValue()
		{
			// Get value
			if(getValueMethod != null)
			{
				try
				{
					return getValueMethod.Invoke(control, null);
				}
				catch{}
			}

			// Without a hook the value comes back as the control's Text string, whatever type was
			// passed to Initialize or SetValue.
			return control.Text;
		}

		//--------------------------------------------------------------------
		public void SetValue( object value)
		{
			// Set value
			if(setValueMethod != null)
			{
				try
				{
					setValueMethod.Invoke(control, new object[]{ value });
					return;
				}
				catch{}
			}
			control.Text = value.ToString();
		}

		//--------------------------------------------------------------------
		public UITypeEditorEditStyle GetEditStyle()
		{
			// Get edit style
			if(getStyleMethod != null)
			{
				try
				{
					return (UITypeEditorEditStyle) getStyleMethod.Invoke(control, null);
				}
				catch{}
			}

			// Without a working hook, ComboBox, DateTimePicker and any UpDownBase control report
			// DropDown, and all other controls report None.
			if(control is ComboBox || control is DateTimePicker || control is UpDownBase)
				return UITypeEditorEditStyle.DropDown;

			return UITypeEditorEditStyle.None;
		}


		//--------------------------------------------------------------------
		public bool IsValueValid()
		{
			// Value is valid
			if(valueIsValidMethod != null)
			{
				try
				{
					return (bool) valueIsValidMethod.Invoke(control, null);
				}
				catch{}
				// A hook that throws counts as valid, the same as having no hook at all.
				return true;
			}
			return true;
		}


		//--------------------------------------------------------------------
		public void UpdateBounds(Rectangle rect)
		{
			// Update bounds
			if(updateBoundsMethod != null)
			{
				try
				{
					updateBoundsMethod.Invoke(control, new object[]{ rect });
					return;
				}
				catch{}
			}

			// The default placement is exactly the rectangle given.
			control.Bounds = rect;
		}

		//--------------------------------------------------------------------
		public bool KeyDownFinishEdit(KeyEventArgs e)
		{
			// Key down finish edit
			if(keyDownFinishEditMethod != null)
			{
				try
				{
					return (bool) keyDownFinishEditMethod.Invoke( control, new object[]{ e } );
				}
				catch{}
			}

			// Standart build-in editors
			if ( control is TextBox )
				return GridEditor.NormeRelKeyDownFinishEdit((TextBox)control, e, arrowProcessing );
			else if ( control is ComboBox )
				return GridEditor.NormeRelKeyDownFinishEdit((ComboBox)control, e);
			else if ( control is DateTimePicker )
				return GridEditor.NormeRelKeyDownFinishEdit((DateTimePicker)control, e);

			// Test keys : Enter, Tab, PageUp, PageDown, Esc
			switch( e.KeyCode )
			{
			// For other controls these keys end editing; Escape also sets Handled, so the key
			// counts as consumed.
			case Keys.Tab:
			case Keys.Enter:
			case Keys.PageUp:
			case Keys.PageDown:
				return true;

			case Keys.Escape:
				e.Handled = true;
				return true;
			}

			return false;
		}

		//--------------------------------------------------------------------
		public string Format(Object value, string format)
		{
			// Format value
			if(formatMethod != null)
			{
				try
				{
					return (string) formatMethod.Invoke( control, new object[]{ value, format } );
				}
				catch{}

			}
			// Without a hook the format string is ignored and ToString is used.
			return value.ToString();
		}

		#region **private members

		//--------------------------------------------------------------------
		internal static object GetOption(IDictionary properties, string name, object defaultValue)
		{
			// A null entry, which Hashtable returns for a missing key, yields defaultValue.
			object value = properties[name];
			return (value == null) ? defaultValue : value;
		}

		//--------------------------------------------------------------------
		private MethodInfo FindMethod(string name, System.Type type, System.Type[] types)
		{
			// Look for method
			MethodInfo method = control.GetType().GetMethod(name, types);
			// Falls back to the IC1EmbeddedEditor interface when the control's own type has no
			// public method with this name and these exact parameter types.
			if(method == null)
			{
				System.Type @interface = control.GetType().GetInterface("IC1EmbeddedEditor");
				if(@interface == null)
					return null;
				method = @interface.GetMethod(name, types);
				if(method == null)
					return null;
			}

			// Check if return type is valid
			if(type != typeof(void) && method.ReturnType != type)
				return null;

			// Return latest method
			return method;
		}

		/// <summary>
		/// Parameter lists for the exact-signature lookups in the constructor; noArgs matches
		/// parameterless hooks.
		/// </summary>
		private static System.Type[] noArgs = new System.Type[0];
		private static System.Type[] initializeArgs = new System.Type[]{ typeof(object), typeof(IDictionary) };
		private static System.Type[] boundsArgs = new System.Type[]{ typeof(Rectangle) };
		private static System.Type[] keyArgs = new System.Type[]{ typeof(KeyEventArgs) };
		private static System.Type[] formatArgs = new System.Type[]{ typeof(object), typeof(string) };
		private static System.Type[] valueArgs = new System.Type[]{ typeof(object) };

		#endregion

		#region Inline methods
		//--------------------------------------------------------------------
		public string SelectedText
		{
			get
			{
				// The getter swallows exceptions and returns empty text in that case and for
				// controls that are neither TextBoxBase nor ComboBox; the setter does nothing for
				// other controls.
				try
				{
					if(control is TextBoxBase)
						return ((TextBoxBase)control).SelectedText;
					else if(control is ComboBox)
						return ((ComboBox)control).SelectedText;
				}
				catch{}
				return string.Empty;
			}
			set
			{
				if(control is TextBoxBase)
					((TextBoxBase)control).SelectedText = value;
				else if(control is ComboBox)
					((ComboBox)control).SelectedText = value;
			}
		}

		//--------------------------------------------------------------------
		public void SelectAll2()
		{
			if(control is TextBoxBase)
				((TextBoxBase)control).SelectAll();
			else if(control is ComboBox)
				((ComboBox)control).SelectAll();

		}

		//--------------------------------------------------------------------
		public int SelectionLength
		{
			get
			{
				// Controls other than TextBoxBase and ComboBox report 0 here and ignore the
				// setter.
				if(control is TextBoxBase)
					return ((TextBoxBase)control).SelectionLength;
				else if(control is ComboBox)
					return ((ComboBox)control).SelectionLength;
				return 0;
			}
			set
			{
				if(control is TextBoxBase)
					((TextBoxBase)control).SelectionLength = value;
				else if(control is ComboBox)
					((ComboBox)control).SelectionLength = value;
			}
		}

		//--------------------------------------------------------------------
		public int SelectionStart
		{
			get
			{
				if(control is TextBoxBase)
					return ((TextBoxBase)control).SelectionStart;
				else if(control is ComboBox)
					return ((ComboBox)control).SelectionStart;
				return 0;
				
			}
			set
			{
				if(control is TextBoxBase)
					((TextBoxBase)control).SelectionStart = value;
				else if(control is ComboBox)
					((ComboBox)control).SelectionStart = value;
			}
		}

		//--------------------------------------------------------------------
		public string Text
		{
			get
			{
				return control.Text;
			}
			set
			{
				control.Text = value;
			}
		}


		//--------------------------------------------------------------------
		public void Show()
		{
			control.Show();
		}


		//--------------------------------------------------------------------
		public void Hide()
		{
			control.Hide();
		}

		//--------------------------------------------------------------------
		public void Focus()
		{
			control.Focus();
		}

		//--------------------------------------------------------------------
		public bool Focused
		{
			get
			{
				return control.Focused;
			}
		}

		//--------------------------------------------------------------------
		public bool Visible
		{
			get
			{
				return control.Visible;
			}
		}

		//--------------------------------------------------------------------
		public Control Editor
		{
			get
			{
				return control;
			}
		}

		//--------------------------------------------------------------------
		public UITypeEditorEditStyle GetDefaultEditStyle()
		{
			// Unlike GetEditStyle, this makes no guess from the control type, so without a working
			// hook the result is None.
			if(getStyleMethod != null)
			{
				try
				{
					return (UITypeEditorEditStyle) getStyleMethod.Invoke(control, null);
				}
				catch{}
			}
			return UITypeEditorEditStyle.None;
		}

		//--------------------------------------------------------------------
		public void SendChar(char ch)
		{
			// Passes the character code as the wparam of a WM_CHAR message through PostMessage,
			// with lparam zero.
			PostMessage(258 /* WM_CHAR */, new IntPtr((int)ch), IntPtr.Zero);
		}

		//--------------------------------------------------------------------
		public IntPtr SendMessage(int msg, IntPtr wparam, IntPtr lparam)
		{
			// Both message helpers read control.Handle, which in WinForms creates the window
			// handle if it does not exist yet.
			return C1.Util.NativeDrawing.pp(control.Handle, msg, wparam, lparam);
		}

		public IntPtr PostMessage(int msg, IntPtr wparam, IntPtr lparam)
		{
			return C1.Util.NativeDrawing.po(control.Handle, msg, wparam, lparam);
		}
		#endregion
	}
}
