/*
 * Defines the event-argument classes that pass a flagged text range, an auto-replace pair, a
 * context menu or a suggestion list to handlers, plus two adapters that expose a WinForms text
 * control through ISpellCheckableRichEditor, and a static Strings holder. The adapters pass text
 * and selection members straight through to the wrapped control and add coordinate helpers. The
 * base adapter maps character indices to pixel points. The RichTextBox subclass measures a line's
 * height with EM_FORMATRANGE to place the baseline. Strings has the public static ResourceManager
 * and UICulture properties that StringsManager's constructor searches for by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Win.Localization;
namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Carries the dialog, the control being checked, the flagged range and the whole list of
	/// ranges; the constructor leaves Cancel false, so a handler sets it to true to stop the
	/// default handling.
	/// </summary>
	public class BadWordEventArgs : EventArgs
	{
		private Form _dialog;
		private Control _control;
		private CharRange _error;
		private CharRangeList _errors;
		private bool _cancel;

		public BadWordEventArgs(Form dialog, Control control, CharRange error, CharRangeList errors)
		{
			_dialog = dialog;
			_control = control;
			_error = error;
			_errors = errors;
		}

		public Form Dialog
		{
			get { return _dialog; }
		}

		public Control Control
		{
			get { return _control; }
		}

		public CharRange BadWord
		{
			get { return _error; }
		}

		public CharRangeList BadWordList
		{
			get { return _errors; }
		}

		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}

	/// <summary>
	/// Replace has a setter, so a handler can change the replacement text as well as cancel it,
	/// while Found stays read-only.
	/// </summary>
	public class AutoReplaceEventArgs : EventArgs
	{
		private Control _control;
		private string _found;
		private string _replace;
		private int _index;
		private bool _cancel;

		public AutoReplaceEventArgs(Control control, string found, string replace, int index)
		{
			_control = control;
			_found = found;
			_replace = replace;
			_index = index;
		}

		public Control Control
		{
			get { return _control; }
		}

		public string Found
		{
			get { return _found; }
		}

		public string Replace
		{
			get { return _replace; }
			set { _replace = value; }
		}

		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}

	/// <summary>
	/// Hands the menu object itself to handlers, so items they add or remove change that menu
	/// directly.
	/// </summary>
	public class ContextMenuEventArgs : EventArgs
	{
		private ContextMenuStrip _menu;
		public ContextMenuEventArgs(ContextMenuStrip menu)
		{
			_menu = menu;
		}

		public ContextMenuStrip Menu
		{
			get { return _menu; }
		}
	}

	public class SuggestionList : List<string>
	{
		public SuggestionList()
			: base()
		{
		}
	}

	/// <summary>
	/// The list is exposed without a setter, so handlers change the suggestions by editing its
	/// contents rather than by replacing the list.
	/// </summary>
	public class SuggestionsEventArgs : EventArgs
	{
		private readonly SuggestionList _suggestions;
		private readonly string _bword;

		internal SuggestionsEventArgs(string word, SuggestionList suggestions)
		{
			_bword = word;
			_suggestions = suggestions;
		}

		public SuggestionList Suggestions
		{
			get { return _suggestions; }
		}

		public string Word
		{
			get { return _bword; }
		}
	}

	/// <summary>
	/// HasMoreText returns false and BeginSpell/EndSpell do nothing, so this wrapper offers only
	/// its control's Text and needs no setup or teardown around a check.
	/// </summary>
	internal class TextBoxBaseSpellWrapper : ISpellCheckableRichEditor
	{
		protected TextBoxBase _editor;

		public TextBoxBaseSpellWrapper(TextBoxBase editor)
		{
			_editor = editor;
		}

		#region ISpellCheckableRichEditor Members

		public string Text
		{
			get { return _editor.Text; }
			set { _editor.Text = value; }
		}

		public string SelectedText
		{
			get { return _editor.SelectedText; }
			set { _editor.SelectedText = value; }
		}

		public int SelectionStart
		{
			get { return _editor.SelectionStart; }
			set { _editor.SelectionStart = value; }
		}

		public int SelectionLength
		{
			get { return _editor.SelectionLength; }
			set { _editor.SelectionLength = value; }
		}

		/// <summary>
		/// Only a plain TextBox is scrolled to the caret after selecting; other TextBoxBase
		/// controls are left as Select leaves them.
		/// </summary>
		public void Select(int start, int length)
		{
			_editor.Select(start, length);
			if (_editor is TextBox)
			{
				_editor.ScrollToCaret();
			}
		}

		public bool HideSelection
		{
			get { return _editor.HideSelection; }
			set { _editor.HideSelection = value; }
		}

		public Control Control
		{
			get { return _editor; }
		}

		public bool HasMoreText()
		{
			return false;
		}

		public void BeginSpell()
		{
		}

		public void EndSpell()
		{
		}

		public int GetCharIndexFromPosition(Point pt)
		{
			// The control's result is returned as is, so indices above 65535 stay intact.
			return _editor.GetCharIndexFromPosition(pt);
		}

		/// <summary>
		/// An index equal to TextLength points past the last character, so the last character's
		/// point is taken and that character's measured width, less 3 pixels, is added; index 0 on
		/// empty text goes to the else branch.
		/// </summary>
		public Point GetPositionFromCharIndex(int index)
		{
			Point pt = Point.Empty;
			if (index > 0 && index == _editor.TextLength)
			{
				String text = _editor.Text;
				// last word
				if (index == text.Length)
				{
					pt = _editor.GetPositionFromCharIndex(index - 1);
					using (Graphics g = _editor.CreateGraphics())
					{
						String str = text.Substring(index - 1);
						pt.X += (int)(g.MeasureString(str, _editor.Font).Width - 3.0f);
					}
				}
			}
			else
			{
				pt = _editor.GetPositionFromCharIndex(index);
				// Coordinates of 32767 or more are treated as negative 16-bit values, for example
				// X = 65530 becomes -5, a point left of the client area.
				if (pt.X >= short.MaxValue)
				{
					pt.X -= 65535;
				}

				if (pt.Y >= short.MaxValue)
				{
					pt.Y -= 65535;
				}
			}

			return pt;
		}

		/// <summary>
		/// The base offset is the font height less 2 pixels, whatever range is passed; the
		/// RichTextBox wrapper replaces it with a measured line height.
		/// </summary>
		public virtual int GetBaselineOffset(CharRange error)
		{
			return Control.Font.Height - 2;
		}

		#endregion
	}

	internal class RichTextBoxSpellWrapper : TextBoxBaseSpellWrapper
	{
		/// <summary>
		/// Start and End are inclusive character indices of one line of text.
		/// </summary>
		internal struct TextStartEnd
		{
			public int Start, End;

			public override string ToString()
			{
				return string.Format("{0} - {1}", Start, End);
			}
		}

		// Win32 constants
		private const int WM_USER = 0x0400;
		private const int EM_LINELENGTH = 0x00C1;
		private const int EM_POSFROMCHAR = 0x00D6;
		private const int EM_CHARFROMPOS = 0x00D7;
		private const int EM_FORMATRANGE = WM_USER + 57;


		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref FORMATRANGE lp);

		/// <summary>
		/// Field order matches the Win32 RECT layout, which the sequential layout keeps for
		/// marshalling.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;
		}



		/// <summary>
		/// Mirrors the Win32 FORMATRANGE layout; cpMin and cpMax bound the characters to format.
		/// </summary>
		[StructLayoutAttribute(LayoutKind.Sequential)]
		private struct FORMATRANGE
		{
			internal IntPtr hdc;
			internal IntPtr hdcTarget;
			internal RECT rc;
			internal RECT rcPage;
			internal int cpMin;
			internal int cpMax;
		}


		public RichTextBoxSpellWrapper(TextBoxBase editor)
			: base(editor)
		{
		}

		/// <summary>
		/// Measures the whole line holding error.Start on the control's own device context, then
		/// converts the height from twips to pixels and scales it by the zoom factor.
		/// </summary>
		public override int GetBaselineOffset(CharRange error)
		{
			RichTextBox editor = (RichTextBox)_editor;

			TextStartEnd tce = GetTextStartEnd(editor, error.Start);
			using (Graphics g = editor.CreateGraphics())
			{
				FORMATRANGE fmtRange = new FORMATRANGE();
				fmtRange.cpMin = tce.Start;
				fmtRange.cpMax = tce.End;
				fmtRange.rc.right = int.MaxValue;
				fmtRange.rcPage = fmtRange.rc;
				fmtRange.hdc = fmtRange.hdcTarget = g.GetHdc();
				int fullHeight = SendTextOut(_editor.Handle, ref fmtRange);
				g.ReleaseHdc(fmtRange.hdc);
				// For example, 300 twips at 96 DPI and zoom 1 gives 300 * 96 / 1440 = 20 pixels,
				// and 20 * 0.85 + 0.5 truncates to 17.
				return (int)((float)fullHeight * g.DpiY / 1440.0f * editor.ZoomFactor * 0.85f + 0.5f);
			}
		}




		/// <summary>
		/// Asks the control for the line's first index, then walks forward until the next character
		/// is a line break or the text ends; for "ab\ncd" and charIdx 4, this gives Start 3 and End
		/// 4.
		/// </summary>
		internal static TextStartEnd GetTextStartEnd(RichTextBox rtb, int charIdx)
		{
			int line = rtb.GetLineFromCharIndex(charIdx);
			int start = rtb.GetFirstCharIndexFromLine(line);
			int end = start;
			string text = rtb.Text;

			while (end < text.Length - 1 && !IsLineEnd(text[end + 1]))
			{
				end++;
			}

			return new TextStartEnd() { Start = start, End = end };
		}

		private static bool IsLineEnd(char ch)
		{
			return ch == '\n' || ch == '\r';
		}

		/// <summary>
		/// wParam 0 asks the control to measure only, without drawing; the second message, with a
		/// zero lParam, frees the control's cached formatting data; the height is then read back
		/// from the rectangle that the first call filled in.
		/// </summary>
		private static int SendTextOut(IntPtr hwnd, ref FORMATRANGE fmtRange)
		{
			SendMessage(hwnd, EM_FORMATRANGE, 0, ref fmtRange);
			SendMessage(hwnd, EM_FORMATRANGE, 0, 0);
			return fmtRange.rc.bottom - fmtRange.rc.top;
		}
	}
}
namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// StringsManager calls ResourceManager through reflection; it stays null until a caller
	/// assigns it, and UICulture always follows the thread's current UI culture.
	/// </summary>
	public static class Strings
	{
		private static global::System.Resources.ResourceManager resourceMan;

		public static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				return resourceMan;
			}
			set
			{
				resourceMan = value;
			}
		}

		public static CultureInfo UICulture
		{
			get
			{
				return CultureInfo.CurrentUICulture;
			}
		}
	}
}
