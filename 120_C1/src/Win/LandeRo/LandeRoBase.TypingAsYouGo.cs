/*
 * Check-as-you-type for one editor control found by window handle, driven by the LandeRo owner. A
 * Space or Return KeyDown checks the word before the caret, and the matching KeyUp reports a
 * misspelling by raising owner events, then underlining and/or beeping as TypingErrorAction says.
 * Right-clicking a misspelled word opens a context menu of suggestions and actions. Underlines are
 * painted straight onto the control with GDI, and their rectangles are kept so that a text change
 * or Detach can invalidate them for repaint. wordStart, wordLength and checkedWord are shared
 * state: the check and right-click paths set them, and ReplaceWord and the menu handlers read
 * them. If the control lacks character coordinates or the engine fails validation, adapter stays
 * null, GetHandle returns zero and Detach does nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.LandeRo
{
	internal class SpellCheckHook
	{
		private LandeRo spell;
		private EditorAdapter adapter;
		/// <summary>
		/// Exclusive end index of the word last checked at the caret, kept between KeyDown and
		/// KeyUp.
		/// </summary>
		private int wordEnd;
		private int wordLength;
        readonly int underlineOffset = 1; //underline vertical offset from the text bottom
        readonly int doubleLineGap = 2; //underline width when UnderlineStyleEnum.ULDouble selected
		readonly int wiggleSize = 2; //underline parameter when UnderlineStyleEnum.ULWiggly selected
		/// <summary>
		/// Word under test, read later by the context-menu handlers and the error report.
		/// </summary>
		private string checkedWord = string.Empty;
		/// <summary>
		/// Screen areas already painted with underlines, invalidated when cleared.
		/// </summary>
		private RectangleCollection underlines = new RectangleCollection();
		/// <summary>
		/// Set on KeyDown when the word before the caret is misspelled and consumed on KeyUp.
		/// </summary>
		private bool errorPending;
		private int wordStart;
		/// <summary>
		/// Ensures a KeyUp only reports when this hook saw the matching KeyDown.
		/// </summary>
		private bool keyPressed;

		public SpellCheckHook(LandeRo owner, IntPtr handle)
		{
			spell = owner;
            adapter = new EditorAdapter(Control.FromChildHandle(handle));
            // Events are wired only when character positions can be mapped and the engine
            // validates; otherwise the hook stays inert with a null adapter.
            if (adapter.SupportsCharCoords() && spell.ValidateEngine())
            {
                adapter.GetControl().Disposed += new EventHandler(OnControlDisposed);  
                adapter.GetControl().KeyDown += new KeyEventHandler(OnKeyDown);
                adapter.GetControl().KeyUp += new KeyEventHandler(OnKeyUp);
                adapter.GetControl().MouseDown += new MouseEventHandler(OnMouseDown);
                adapter.GetControl().TextChanged += new EventHandler(OnTextChanged);
            }   
			else
				adapter = null;
		}

		internal EditorAdapter GetAdapter()
		{
			return adapter;
		}

		internal IntPtr GetHandle()
		{
			// Zero means nothing is attached or the control is gone, which Detach and the drawing
			// code treat as "no target".
			if (adapter == null || adapter.GetControl().IsDisposed)
				return IntPtr.Zero;
			return adapter.GetControl().Handle;
		}

		public void Detach()
		{
			// Handlers are removed with fresh delegates; delegate equality on target and method
			// lets these match the ones added in the constructor.
			if (this.GetHandle() != IntPtr.Zero)
			{
				adapter.GetControl().Disposed -= new EventHandler(OnControlDisposed);
				adapter.GetControl().KeyDown -= new KeyEventHandler(OnKeyDown);
				adapter.GetControl().KeyUp -= new KeyEventHandler(OnKeyUp);
				adapter.GetControl().MouseDown -= new MouseEventHandler(OnMouseDown);
				adapter.GetControl().TextChanged -= new EventHandler(OnTextChanged);
				ClearUnderlines();
			}
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Only a right click with the owner's default menu enabled and non-empty text is
			// handled; a correct word shows no menu.
			if (e.Button == MouseButtons.Right && spell.ShowDefaultContextMenu &&
				adapter.GetControl().Text.Length > 0)
			{
				// Initialize point (e/X,e/Y) and location (Pos)
				Point pPos = new Point(e.X, e.Y);
				int mntPos = adapter.GetCharIndexAt(pPos);
                // wordStart and wordLength are passed as out fields, so they now bound the clicked
                // word for ReplaceWord and the dialog hint.
                checkedWord = LandeRoBase.FileNameFormatter.GetWordAt(adapter.GetControl().Text, mntPos, spell.SeparateChars, out wordStart, out wordLength);
                if (!spell.IsWordCorrect(checkedWord))
				{
                    spell.currentWord = checkedWord;
					ShowContextMenu(pPos);
				}
			}
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
            // Any edit may move text under the painted lines, so all of them are wiped rather than
            // adjusted.
            ClearUnderlines();
		}

		private void OnControlDisposed(object sender, EventArgs e)
		{
			Detach();
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// KeyDown fires before the space or newline is inserted, so the caret still sits just
			// after the word being finished.
			errorPending = false;
			keyPressed = true;
			if (e.KeyData == Keys.Space || e.KeyData == Keys.Return)
                errorPending = CheckWordBeforeCaret(out wordStart, out wordEnd);
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (errorPending && keyPressed)
                ReportMisspelling(wordStart, wordEnd);
			keyPressed = false;
		}

		/// <summary>
		/// Walks back from the caret over separators to find the word end, then over non-separators
		/// to find its start; with "helo  " and the caret at 6, end becomes 4 and position 0,
		/// giving "helo". Returns true only when that word is misspelled.
		/// </summary>
		private bool CheckWordBeforeCaret(out int position, out int end)
		{
			bool bRec = false;
			bool done;
			// Because position and end are out fields, every step here writes straight into
			// wordStart and wordEnd.
			end = position = adapter.GetSelectionStart();
			if (end != 0)
			{
				done = false;
				while (end > 0 && !done)
				{
					if (LandeRoBase.FileNameFormatter.IsContain(spell.SeparateChars, adapter.GetControl().Text[end - 1]))
						end = end - 1;
					else
						done = true;
				}
			}
			position = end;
			if (position != 0)
			{
				done = false;
				while (position > 0 && !done)
				{
					if (!LandeRoBase.FileNameFormatter.IsContain(spell.SeparateChars, adapter.GetControl().Text[position - 1]))
						position = position - 1;
					else
						done = true;
				}
			}
			// An empty span, such as a caret at 0 or preceded only by separators, checks nothing
			// and returns false.
			if (end != position)
			{
                checkedWord = adapter.GetControl().Text.Substring(position, end - position);
                bRec = !this.IsCorrectWithoutSuggestions(checkedWord);
                spell.SelStart = position;
				wordLength = end - position;
                spell.SelLength = wordLength;
				// Caret coordinates are taken at the word end and converted to screen space for
				// the owner.
				Point p = adapter.GetControl().PointToScreen(adapter.GetCharPosition(end));
                spell.caretX = p.X;
                spell.caretY = p.Y;
				if (!bRec)
				{
                    int changeall;
                    // A correct word that has a change-all entry is still replaced, using the
                    // wordStart and wordLength just set.
                    changeall = spell.FindChangeAllIndex(checkedWord);
                    if(changeall >= 0)
                    ReplaceWord(spell.ChangeAllPair[changeall].String2);
					TypingOKEventArgs e = new TypingOKEventArgs(position, end - position);
                    spell.OnTypingOK(e);
				}
			}
			return bRec;
		}

        /// <summary>
        /// Suggestions are switched off during the lookup and the owner's setting is put back
        /// afterwards.
        /// </summary>
        private bool IsCorrectWithoutSuggestions(string word)
        {
            bool hasSuggestionsOption = spell.HasSuggestions;
            spell.HasSuggestions = false;
            bool val = spell.IsWordCorrect(word);
            spell.HasSuggestions = hasSuggestionsOption;

            return val;
        }

		/// <summary>
		/// Raises BadWord and TypingError first; a handler can set Cancel to stop the underline and
		/// beep.
		/// </summary>
		private void ReportMisspelling(int position, int end)
		{
            Point misspellStart = adapter.GetCharPosition(position), misspellEnd = adapter.GetCharPosition(end);
            BadWordEventArgs e = new BadWordEventArgs(BadWordProblemEnum.NotInDict);
            spell.OnBadWord(e);

            TypingErrorEventArgs eventArgError = new TypingErrorEventArgs(checkedWord, position, end - position, false);
            spell.OnTypingError(eventArgError);
			if (!eventArgError.Cancel && spell.TypingErrorAction != TypingErrorActionEnum.NoAction)
			{
                if (spell.TypingErrorAction == TypingErrorActionEnum.BeepAndUnderline || spell.TypingErrorAction == TypingErrorActionEnum.Underline)
				{
					// Different Y values mean the word wraps, so it is underlined one visual line
					// at a time.
					if (misspellStart.Y != misspellEnd.Y)
					{
						Point pEnd = misspellEnd;
						while (misspellStart.Y != pEnd.Y)
						{
							string segment = string.Empty;
							// Each pass takes the part of the word on the current line: lineStart
							// walks back while Y stays the same, and the line length minus the
							// offset into the line gives the segment length. The loop repeats
							// while the segment start has no valid position (Y below zero).
							do // go to next segment until successful GetCharPos: segment.Y is set
							{
								misspellStart = adapter.GetCharPosition(position);
                                int lineStart = position;
                                while (lineStart > 0 && adapter.GetCharPosition(lineStart - 1).Y == misspellStart.Y) lineStart--;
                                int misspellartlen = adapter.GetLineLength(position) - (position - lineStart);
                                misspellEnd = adapter.GetCharPosition(position + misspellartlen - 1);
                                segment = adapter.GetControl().Text.Substring(position, misspellartlen);
								position += misspellartlen;
							} while (misspellStart.Y < 0);
							// For a line that is not the last, the end point is the left edge of
							// the segment's last character, so that character's width is added;
							// the last segment ends at the word's real end.
							if (misspellStart.Y != pEnd.Y)
							{
								// solves one-off error occurring during next overlays
								misspellEnd.X = misspellEnd.X + (int)this.MeasureText(segment.Substring(segment.Length - 1, 1)).Width;
							}
							else
								misspellEnd.X = pEnd.X;
							DrawUnderline(misspellStart, misspellEnd, segment);
						}
					}
					else
						DrawUnderline(misspellStart, misspellEnd, checkedWord);
				}
                if (spell.TypingErrorAction == TypingErrorActionEnum.BeepAndUnderline || spell.TypingErrorAction == TypingErrorActionEnum.Beep)
					NativeMethods.MessageBeep(0u);
			}
		}

		/// <summary>
		/// The same capped list of suggestions fills both the top-level items and the AutoCorrect
		/// submenu; with no suggestions a disabled placeholder is shown and the AutoCorrect submenu
		/// stays empty.
		/// </summary>
		private void ShowContextMenu(Point p)
		{
			int tstSuggCount = spell.Suggestions.Count;
			if (tstSuggCount > spell.MaxMenuSuggests)
				tstSuggCount = spell.MaxMenuSuggests;

			ContextMenu cMenu = new ContextMenu();
			MenuItem miTmp;
			if (tstSuggCount > 0)
			{
				for (int tintCVar1 = 0; tintCVar1 < tstSuggCount; tintCVar1++)
				{
					miTmp = new MenuItem(spell.Suggestions[tintCVar1]);
					miTmp.Click += new EventHandler(OnSuggestionClick);
					cMenu.MenuItems.Add(miTmp);
				}
			}
			else
			{
				miTmp = new MenuItem(FormLocalizer.Translate("No Spelling Suggestions"));
				miTmp.Enabled = false;
				cMenu.MenuItems.Add(miTmp);
			}

			cMenu.MenuItems.Add("-");
			MenuItem miItem = new MenuItem(FormLocalizer.Translate("&Ignore All"));
			miItem.Click += new EventHandler(OnIgnoreAllClick);
			cMenu.MenuItems.Add(miItem);

			MenuItem miChange = new MenuItem(FormLocalizer.Translate("A&utoCorrect"));
			int tintCVar2;
			for (tintCVar2 = 0; tintCVar2 < tstSuggCount; tintCVar2++)
			{
				miItem = new MenuItem(spell.Suggestions[tintCVar2]);
				miItem.Click += new EventHandler(OnAutoCorrectClick);
				miChange.MenuItems.Add(miItem);
			}
			cMenu.MenuItems.Add(miChange);

			// The Add submenu lists custom dictionary files in order and appears only when there
			// is at least one.
			if (spell.CustomDictFilesCount > 0)
			{
				MenuItem miAdd = new MenuItem(FormLocalizer.Translate("Ad&d..."));
				for(int i=0; i < spell.CustomDictFilesCount; i++)
				{
					miItem = new MenuItem(spell.CustomDictFiles[i]);
                    miItem.Click += new EventHandler(this.OnAddToCustomClick);
					miAdd.MenuItems.Add(miItem);
				}

				cMenu.MenuItems.Add(miAdd);
			}
			cMenu.MenuItems.Add("-");
			miItem = new MenuItem(FormLocalizer.Translate("&Spelling..."));
			miItem.Click += new EventHandler(OnSpellingClick);
			cMenu.MenuItems.Add(miItem);

			cMenu.Show(adapter.GetControl(), p);
		}

		private void OnSuggestionClick(object sender, System.EventArgs e)
		{
			ReplaceWord(
				((MenuItem)sender).Text);
		}

		private void OnIgnoreAllClick(object sender, System.EventArgs e)
		{
            spell.AddIgnoreAll(checkedWord);
		}

		private void OnAutoCorrectClick(object sender, System.EventArgs e)
		{
			MenuItem mitem = sender as MenuItem;
            // AutoCorrect stores a change-all pair, so later checks of the same word replace it
            // automatically, then fixes the current occurrence.
            spell.ChangeAllPair.Add(checkedWord, mitem.Text);
			ReplaceWord(mitem.Text);
		}

        private void OnAddToCustomClick(object sender, System.EventArgs e)
		{
			MenuItem mitem = (MenuItem)sender;
            int whichCustomDictAlt = spell.WhichCustomDict;
            // Menu item indexes start at 0, so the first listed dictionary passes 1; the previous
            // selection is restored after the add.
            spell.WhichCustomDict = mitem.Index + 1;
            spell.AddToCustomFile(spell.CheckWord);
            spell.WhichCustomDict = whichCustomDictAlt;
		}

		private void OnSpellingClick(object sender, System.EventArgs e)
		{
			// Passes the clicked word's bounds to the owner before the dialog is raised.
			spell.hintStart = wordStart;
            spell.hintLength = wordLength;
            spell.OnPopupDialog(new EventArgs());
            if (spell.BadWordDialog != BadWordDialogEnum.NoDialog)
			{
                SpellCheckDialog dialog = new SpellCheckDialog();
                dialog.SetSpellChecker(spell);
				dialog.ShowDialog();
			}
		}

		private void ReplaceWord(string replacement)
		{
			// Relies on wordStart and wordLength from the most recent check or right-click.
			adapter.SelectRange(wordStart, wordLength);
			adapter.SetSelectedText(replacement);
		}

		private SizeF MeasureText(string myString)
		{
			Graphics g = Graphics.FromHwnd(this.GetHandle());
			// Typographic format with unlimited width measures the string on one line using the
			// control's font.
			SizeF s = g.MeasureString(myString, adapter.GetControl().Font, Int32.MaxValue, StringFormat.GenericTypographic);
			g.Dispose();
			return s;
		}

		/// <summary>
		/// Invalidating each stored rectangle makes the control repaint over the GDI lines, which
		/// are not kept by the control itself.
		/// </summary>
		private void ClearUnderlines()
		{
			for (int tintCVar1 = 0; tintCVar1 < underlines.Count; tintCVar1++)
			{
                adapter.GetControl().Invalidate(underlines.GetRectangle(tintCVar1));
			}

			underlines.Clear();
		}

		private void DrawUnderline(Point start, Point end, string text)
		{
			SizeF x = MeasureText(text);
			// Moves the line from the character's top edge to just below the text, underlineOffset
			// pixels under its measured height.
			start.Y += (int)x.Height + underlineOffset;
			end.Y = start.Y;
			Pen rpen; // pen used for drawing underline
			Graphics g;

            rpen = new Pen(spell.UnderlineColor, 1f);
            g = Graphics.FromHwnd(this.GetHandle());
			switch (spell.UnderlineStyle)
			{
				case UnderlineStyleEnum.ULSingle:
					g.DrawLine(rpen, start, end);

					// Rectangles are clipped at zero X and Y when stored.
					underlines.AddRectangle(new Rectangle(start.X, start.Y, end.X, end.Y));
					break;

				case UnderlineStyleEnum.ULDouble:
					g.DrawLine(rpen, start, end);
					g.DrawLine(rpen, start.X, start.Y + doubleLineGap, end.X, end.Y + doubleLineGap);

					underlines.AddRectangle(new Rectangle(start.X, start.Y, end.X, end.Y + doubleLineGap));
					break;

				case UnderlineStyleEnum.ULWiggly:
					// One wiggle is a down stroke over wiggleSize pixels and an up stroke over the
					// next wiggleSize, so the period is 4 pixels.
					int cDelta = wiggleSize * 2; // Wiggle period

					// Spans of 4 pixels or less are too short for a zigzag and get a straight
					// line.
					if (end.X - start.X <= cDelta)
					{
						g.DrawLine(rpen, start.X, start.Y, end.X, end.Y);
						underlines.AddRectangle(new Rectangle(start.X, start.Y, end.X, end.Y));
					}
					else
					{
						int curr = start.X;
						// From 10 to 20: strokes 10-12 and 12-14, then 14-16 and 16-18; at 18,
						// 18+2 is not below 20, so drawing stops.
						while (curr + wiggleSize < end.X)
						{
							g.DrawLine(rpen, curr, start.Y, curr + wiggleSize, end.Y + wiggleSize);
							if (curr + cDelta > end.X)
								break;
							g.DrawLine(rpen, curr + wiggleSize, start.Y + wiggleSize, curr + cDelta, end.Y);
							curr += cDelta;
						}

						underlines.AddRectangle(new Rectangle(start.X, start.Y, end.X, end.Y + wiggleSize));
					}
					break;

				case UnderlineStyleEnum.ULInvert:
					Brush brush = new SolidBrush(Color.Black);
					// Moves back up to the text's top so the filled box covers the word.
					start.Y -= (int)x.Height + 1;
					DateTime aDT = DateTime.Now;
					// Fills and invalidates repeatedly for about 35 ms, giving a brief flash;
					// nothing is added to underlines, so this style leaves no mark to clear.
					while ((DateTime.Now - aDT).Milliseconds < 35)
					{
						g.FillRectangle(brush, start.X, start.Y, end.X - start.X, end.Y - start.Y);
                        adapter.GetControl().Invalidate(ClipToOrigin(new Rectangle(start.X, start.Y, end.X, end.Y)));
					}
					break;
			}
			rpen.Dispose();
			g.Dispose();
		}

		/// <summary>
		/// Clamps a negative X or Y to zero; width and height are left unchanged.
		/// </summary>
		private static Rectangle ClipToOrigin(Rectangle inRect)
		{
			if (inRect.X < 0)
				inRect.X = 0;
			if (inRect.Y < 0)
				inRect.Y = 0;
			return inRect;
		}

		[DefaultMember("Item")]
		private class RectangleCollection : System.Collections.CollectionBase
		{
			public void AddRectangle(Rectangle rRectangle)
			{
				this.InnerList.Add(SpellCheckHook.ClipToOrigin(rRectangle));
			}

			/// <summary>
			/// An index at or past Count returns an empty rectangle instead of throwing.
			/// </summary>
			public Rectangle GetRectangle(int Index)
			{
				if (Index >= this.InnerList.Count)
					return new Rectangle(0, 0, 0, 0);
				else
					return (Rectangle)this.InnerList[Index];
			}
		}
	}


}
