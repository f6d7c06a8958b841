/*
 * EditorAdapter gives one interface over an editor control that is a TextBoxBase, implements
 * IC1TextBoxBaseWrapper, or also implements IC1TextBoxBaseAdvancedWrapper. Selection operations go
 * to the wrapper first and the TextBoxBase second, while coordinate operations go to the advanced
 * wrapper first and fall back to Win32 edit messages. When neither applies, getters return a
 * sentinel (-1, null, false or (-1,-1)) and setters do nothing. WordReplacer walks the control
 * text word by word with FileNameFormatter helpers. It replaces each case-insensitive match of
 * oldWord by selecting it and overwriting the selection through the adapter, and HideSelection is
 * forced on for the run and restored afterwards. The SkipHtml variant also steps over tags and
 * script blocks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.LandeRo
{
	internal sealed class EditorAdapter
	{
		/// <summary>
		/// Win32 edit-control messages sent through NativeMethods.SendMessage when only a plain
		/// TextBoxBase is available.
		/// </summary>
		private const int EM_POSFROMCHAR = 214;
		private const int EM_CHARFROMPOS = 215;
		private const int EM_LINELENGTH = 193;

		/// <summary>
		/// All four fields are set once in the constructor; a control that matches none of the
		/// casts leaves the adapter able only to return sentinels.
		/// </summary>
		private Control control;
		private IC1TextBoxBaseWrapper wrapper;
		private IC1TextBoxBaseAdvancedWrapper advancedWrapper;
		private TextBoxBase textBox;
		public EditorAdapter(Control editor)
		{
			control = editor;
			if (control != null)
			{
				textBox = control as TextBoxBase;
				wrapper = control as IC1TextBoxBaseWrapper;
				advancedWrapper = control as IC1TextBoxBaseAdvancedWrapper;
			}
		}

		public Control GetControl()
		{
			return control;
		}

        /// <summary>
        /// True when selection and text editing can go through either the wrapper or the
        /// TextBoxBase.
        /// </summary>
        public bool HasEditSupport()
        {
            return textBox != null || wrapper != null;
        }

		/// <summary>
		/// By operator precedence this is textBox present, or both wrapper and advanced wrapper
		/// present; a wrapper without the advanced interface gives false.
		/// </summary>
		public bool SupportsCharCoords()
		{
			return textBox != null || wrapper != null && advancedWrapper != null;
		}

		/// <summary>
		/// Returns client coordinates of the character at index, or (-1,-1) when the control offers
		/// neither the advanced wrapper nor a TextBoxBase.
		/// </summary>
		public Point GetCharPosition(int index)
		{
		    Point result = new Point(-1, -1);
		    
            if (advancedWrapper != null)
            {
                result = advancedWrapper.GetCharCoord(index);
            }
            else if (textBox != null)
            {
                int lLen = NativeMethods.SendMessage(control.Handle, EM_POSFROMCHAR, index, 0);
                if (lLen == -1 && control is TextBox)
                {
                    // A plain TextBox answers -1 for an index it cannot place, such as one past
                    // the last character, so the previous character's position is used instead;
                    // RichTextBox skips this retry.
                    lLen = NativeMethods.SendMessage(control.Handle, EM_POSFROMCHAR, index - 1, 0);
                }
                // Unpacks the x/y pair packed into the message reply.
                result = NativeMethods.PointFromLParam(lLen);
            }
		    return result;
		}

		/// <summary>
		/// Maps a client point to a character index: advanced wrapper first, then EM_CHARFROMPOS
		/// for TextBox, then the managed call for RichTextBox; any other control gives -1.
		/// </summary>
		public int GetCharIndexAt(Point point)
		{
		    int result = -1;

            if (advancedWrapper != null)
            {
                result = advancedWrapper.GetCharIndexFromPosition(point);
            }
            else if (control is TextBox)
            {
                result = NativeMethods.SendMessage(control.Handle, EM_CHARFROMPOS, 0, NativeMethods.PointToLParam(point));
                // The reply carries the character index in its low word, so masking with 0xffff
                // drops the line number in the high word.
                result &= 0xffff;
            }
            else if (control is RichTextBox)
            {
                RichTextBox richTextBox = (RichTextBox)control;
                result = richTextBox.GetCharIndexFromPosition(point);
            }
		    return result;
		}

		/// <summary>
		/// Here index is passed straight through as the message's character index; -1 is returned
		/// when no path applies.
		/// </summary>
		public int GetLineLength(int index)
		{
		    int result = -1;
		
            if (advancedWrapper != null)
            {
                result = advancedWrapper.GetLineLength(index);
            }
            else if (textBox != null)
            {
                result = NativeMethods.SendMessage(control.Handle, EM_LINELENGTH, index, 0);
            }
            return result;
		}

		/// <summary>
		/// Selection goes through the wrapper in preference to the TextBoxBase, the same order used
		/// by every selection accessor below.
		/// </summary>
		public void SelectRange(int start, int length)
		{
            if (wrapper != null)
            {
                wrapper.Select(start, length);
            }
            else if (textBox != null)
            {
                textBox.Select(start, length);
            }
		}

		public bool GetHideSelection()
		{
            if (wrapper != null)
            {
                return wrapper.HideSelection;
            }
            else if (textBox != null)
            {
                return textBox.HideSelection;
            }
            // No editor behind the adapter reads as false, so restoring this value later sets
            // HideSelection off.
            return false;
		}

		public void SetHideSelection(bool value)
		{
            if (wrapper != null)
            {
                wrapper.HideSelection = value;
            }
            else if (textBox != null)
            {
                textBox.HideSelection = value;
            }
		}

		public string GetSelectedText()
		{
            if (wrapper != null)
            {
                return wrapper.SelectedText;
            }
            else if (textBox != null)
            {
                return textBox.SelectedText;
            }
            // Null signals that the control has no edit support.
            return null;
		}

		public void SetSelectedText(string value)
		{
            if (wrapper != null)
            {
                wrapper.SelectedText = value;
            }
            else if (textBox != null)
            {
                textBox.SelectedText = value;
            }
		}

		public int GetSelectionLength()
		{
            if (wrapper != null)
            {
                return wrapper.SelectionLength;
            }
            else if (textBox != null)
            {
                return textBox.SelectionLength;
            }
            // -1 rather than 0 lets callers tell "no editor" apart from an empty selection.
            return -1;
		}

		public void SetSelectionLength(int value)
		{
            if (wrapper != null)
            {
                wrapper.SelectionLength = value;
            }
            else if (textBox != null)
            {
                textBox.SelectionLength = value;
            }
		}

		public int GetSelectionStart()
		{
            if (wrapper != null)
            {
                return wrapper.SelectionStart;
            }
            else if (textBox != null)
            {
                return textBox.SelectionStart;
            }
            return -1;
		}

		public void SetSelectionStart(int value)
		{
            if (wrapper != null)
            {
                wrapper.SelectionStart = value;
            }
            else if (textBox != null)
            {
                textBox.SelectionStart = value;
            }
		}
	}

	/// <summary>
	/// Stateless helper; both methods share the same scan and differ only in the HTML skipping.
	/// </summary>
	internal sealed class WordReplacer
	{
		/// <summary>
		/// Scans from start to the end of the text and replaces whole words equal to oldWord
		/// (ignoring case) with newWord, skipping spans that FindWordStart reports as paired,
		/// everything inside &lt;...&gt; tags and complete SCRIPT blocks.
		/// </summary>
		public static void ReplaceWordsSkipHtml(char[] separators, EditorAdapter adapter, int start, string oldWord, string newWord, CharPairCollection charPairs, bool ignoreMixedCase, bool ignoreAllCaps, bool ignoreNumbers)
		{
			bool hideSelection = adapter.GetHideSelection();
			// Hiding the selection keeps the repeated select-and-replace steps from showing as
			// highlight flicker.
			adapter.SetHideSelection(true);
			int start2 = 0;
			bool done = false;
			string word = string.Empty;
			// The loop ends when start passes the text end, becomes -1 because no further word was
			// found, or done is set after an unterminated tag.
			while (start < adapter.GetControl().Text.Length && start != -1 && !done)
			{
				int paired;
                // Text is read again from the control on every step because each replacement
                // changes it; paired is set to something other than -1 when the word opens a pair
                // from charPairs.
                start = LandeRoBase.FileNameFormatter.FindWordStart(adapter.GetControl().Text, start, separators, charPairs, out paired);
				if (start != -1)
				{
                    start2 = LandeRoBase.FileNameFormatter.FindWordEnd(adapter.GetControl().Text, start, separators, charPairs, paired);
					// No word end found stops the scan; a paired span is skipped past its closing
					// character.
					if (start2 == -1)
						start = -1;
					else if (paired != -1)
						start = start2 + 1;
					else
					{
						// start2 is exclusive, so start 4 and start2 7 give a three-character
						// word.
						word = adapter.GetControl().Text.Substring(start, start2 - start);
						// A word directly after '<' is a tag name, so it is never replaced.
						if (start != 0 && adapter.GetControl().Text[start - 1] == '<')
						{
							if (word.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "SCRIPT")
							{
								// The closing tag is searched case-insensitively from five
								// characters past the tag name's start; with no closing tag the
								// method throws.
								int chcount = adapter.GetControl().Text.ToUpper(System.Globalization.CultureInfo.InvariantCulture).IndexOf("</SCRIPT", start + 5);
								if (chcount != -1)
								{
									// Search for '>' from the last character of "</SCRIPT" and
									// resume just after it; with no '>' the rest of the text
									// counts as inside the script.
									chcount = adapter.GetControl().Text.IndexOf('>', chcount + 7);
									if (chcount != -1)
										start = chcount + 1;
									else
									{
										start = adapter.GetControl().Text.Length;
										done = true;
									}
								}
								else
									throw new Exception("Invalid HTML string");
							}
							else
							{
								// Jumps past the tag's closing '>'; if none exists IndexOf returns
								// -1, so start becomes 0 and the scan ends.
								start = adapter.GetControl().Text.IndexOf('>', start) + 1;
								if (start == 0)
								{
									start = adapter.GetControl().Text.Length;
									done = true;
								}
							}
						}
						else
						{
							// The comparison ignores case, so "Teh" matches an oldWord of "teh",
							// and the replacement then uses newWord exactly as given.
							if (String.Compare(word, oldWord, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
                                // The GetPattern flags decide whether this match is left alone
                                // under the ignore options; a skipped match just advances past the
                                // word.
                                SpellOptions wordOption = LandeRoBase.FileNameFormatter.GetPattern(word);
                                if ((wordOption & SpellOptions.Option2) != 0 ||
									(ignoreNumbers && (wordOption & SpellOptions.Option1) != 0) ||
									(ignoreAllCaps && (wordOption & SpellOptions.Option3) == 0) ||
									(ignoreMixedCase && (wordOption & SpellOptions.Option4) != 0))
									start += word.Length;
								else
								{
									// Replacement works through the editor selection so the
									// control records it as an edit, not as a whole-text
									// assignment.
									adapter.SelectRange(start, word.Length);
									adapter.SetSelectedText(newWord);
									// Advancing by newWord's length makes the scan resume after
									// the inserted text, so a newWord containing oldWord is not
									// replaced again.
									start += newWord.Length;
								}
							}
							else
								start += word.Length;
						}
					}
				}
			}
			// Puts back the caller's HideSelection setting saved at the start.
			adapter.SetHideSelection(hideSelection);
		}

		/// <summary>
		/// Same scan and replace rules as ReplaceWordsSkipHtml, without tag or script skipping, so
		/// a matching word inside markup is replaced too.
		/// </summary>
		public static void ReplaceWords(char[] separators, EditorAdapter adapter, int start, string oldWord, string newWord, CharPairCollection charPairs, bool ignoreMixedCase, bool ignoreAllCaps, bool ignoreNumbers)
		{
			bool hideSelection = adapter.GetHideSelection();
			adapter.SetHideSelection(true);
			string word = string.Empty;
			int start2 = 0;
			// Text length is read on each pass because replacements lengthen or shorten it.
			while (start < adapter.GetControl().Text.Length && start != -1)
			{
                int paired;
				start = LandeRoBase.FileNameFormatter.FindWordStart(adapter.GetControl().Text, start, separators, charPairs, out paired);
				if (start != -1)
				{
                    start2 = LandeRoBase.FileNameFormatter.FindWordEnd(adapter.GetControl().Text, start, separators, charPairs, paired);

					if (start2 == -1)
						start = -1;
					else if (paired != -1)
						start = start2 + 1;
					else
					{
						word = adapter.GetControl().Text.Substring(start, start2 - start);
						if (String.Compare(word, oldWord, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
                            SpellOptions wordOption = LandeRoBase.FileNameFormatter.GetPattern(word);
                            // Skip rules identical to the HTML variant; a skipped match moves on
                            // by the word's own length.
                            if ((wordOption & SpellOptions.Option2) != 0 ||
								(ignoreNumbers && (wordOption & SpellOptions.Option1) != 0) ||
                                (ignoreAllCaps && (wordOption & SpellOptions.Option3) == 0) ||
								(ignoreMixedCase && (wordOption & SpellOptions.Option4) != 0))
								start += word.Length;
							else
							{
								adapter.SelectRange(start, word.Length);
								adapter.SetSelectedText(newWord);
								// Continues right after the new text, so the scan is not thrown
								// off when the replacement has a different length than oldWord.
								start += newWord.Length;
							}
						}
						else
							start += word.Length;
					}
				}
			}
			adapter.SetHideSelection(hideSelection);
		}
	}

}
