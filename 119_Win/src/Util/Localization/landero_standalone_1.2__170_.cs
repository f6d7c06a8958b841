namespace Util.Localization {
	using System;
	using System.Collections;
	using System.Reflection;
	internal class LocaleStringsBuilder
	{
		internal static void FillJapaneseStrings ( Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable forms, string cultureName ) {
			// Japanese entries are added only for cultures whose name starts with "ja"; every
			// other culture leaves the tables unchanged.
			if ( cultureName.StartsWith ( "ja" ) ) {
				descriptions.Add ( "C1Description text", "***" ); categories.Add ( "C1Category text", "***" ); strings.Add ( "An argument of GetString() function", "***" );
				Hashtable formStrings = new Hashtable(); formStrings.Add ( "Item 1", "***" ); formStrings.Add ( "Item 2", "***" ); forms.Add ( "Name of the Form to be localized", formStrings );
			}
		}
	}
}



namespace Win.LandeRo {
	using System;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Reflection;
	using Util;
	using Win.LandeRo;
	using Win.LandeRo.LandeRoBase;

	/// <summary>
	/// Gives one interface over a TextBoxBase or a control that implements the wrapper interfaces.
	/// The wrapper interfaces are tried before the TextBoxBase members, so a TextBoxBase that also
	/// implements them uses its own implementation.
	/// </summary>
	internal sealed class TextControlWrapper {
		Control control = null; IC1TextBoxBaseWrapper wrapper = null; IC1TextBoxBaseAdvancedWrapper advancedWrapper = null; TextBoxBase textBox = null;
		public TextControlWrapper ( Control ctrl ) {
			control = ctrl;
			if ( control != null ) {
				textBox = control as TextBoxBase; wrapper = control as IC1TextBoxBaseWrapper; advancedWrapper = control as IC1TextBoxBaseAdvancedWrapper;
			}
		}
		public Control Control { get { return control; } }

		/// <summary>
		/// A control is usable only if it derives from TextBoxBase or implements the basic wrapper
		/// interface.
		/// </summary>
		public bool IsSupported { get { return ( textBox != null || wrapper != null ); } }

		/// <summary>
		/// Typing checks also need character coordinates, so a non-TextBoxBase control needs both
		/// wrapper interfaces.
		/// </summary>
		public bool HasAdvancedSupport { get { return ( textBox != null || ( wrapper != null && advancedWrapper != null ) ); } }

		public Point GetCharPosition ( int index ) {
			// (-1, -1) is returned when the control has neither the advanced wrapper interface nor
			// a TextBoxBase.
			Point pnt = new Point( -1, -1 );
			if ( advancedWrapper != null ) pnt = advancedWrapper.GetCharCoord ( index );
			else if ( textBox != null ) {
				// The result packs X in the low word and Y in the high word; LParamToPoint unpacks
				// it below.
				int pos = NativeMethods.SendMessageW ( control.Handle, NativeMethods.EmPosFromChar ,  index, 0 );
				// The position of the index one past the last character can come back as -1 from a
				// plain TextBox, so the previous character's position is asked for instead.
				if ( pos == -1 && control is TextBox ) pos = NativeMethods.SendMessageW ( control.Handle,  NativeMethods.EmPosFromChar, index - 1, 0 );
				pnt = NativeMethods.LParamToPoint ( pos );
			}
			return pnt;
		}

		public int GetCharIndexAt ( Point point ) {
			int index = -1;
			if ( advancedWrapper != null ) index = advancedWrapper.GetCharIndexFromPosition ( point );
			else if ( control is TextBox ) {
				// EM_CHARFROMPOS on a plain TextBox packs the line number into the high word, so
				// only the low 16 bits are kept as the character index.
				index = NativeMethods.SendMessageW ( control.Handle, NativeMethods.EmCharFromPos, 0, NativeMethods.PointToLParam ( point ) ); index = index & 0xFFFF;
				} else if ( control is RichTextBox ) index = ( control as RichTextBox ).GetCharIndexFromPosition ( point );
			return index;
		}
		public int GetLineLength ( int charIndex ) {
			int length = -1;
			if ( advancedWrapper != null ) length = advancedWrapper.GetLineLength ( charIndex ); else if ( textBox != null ) length = NativeMethods.SendMessageW ( control.Handle, NativeMethods.EmLineLength , charIndex, 0 );
			return length;
		}
		public void SelectRange ( int start, int length ) {
			if ( wrapper != null ) wrapper.Select ( start, length );
			else if ( textBox != null ) textBox.Select ( start, length );
		}

		public bool HideSelection { get {
			if ( wrapper != null ) return wrapper.HideSelection;
			else if ( textBox != null ) return textBox.HideSelection;
			return false;
		} set {
			if ( wrapper != null ) wrapper.HideSelection = value;
			else if ( textBox != null ) textBox.HideSelection = value;
		} }

		public string SelectedText { get {
			if ( wrapper != null ) return wrapper.SelectedText;
			else if ( textBox != null ) return textBox.SelectedText;
			return null;
		} set {
			if ( wrapper != null ) wrapper.SelectedText = value;
			else if ( textBox != null ) textBox.SelectedText = value;
		} }

		public int SelectionLength { get {
			if ( wrapper != null ) return wrapper.SelectionLength;
			else if ( textBox != null ) return textBox.SelectionLength;
			return -1;
		} set {
			if ( wrapper != null ) wrapper.SelectionLength = value;
			else if ( textBox != null ) textBox.SelectionLength = value;
		} }

		public int SelectionStart { get {
			if ( wrapper != null ) return wrapper.SelectionStart;
			else if ( textBox != null ) return textBox.SelectionStart;
			return -1;
		} set {
			if ( wrapper != null ) wrapper.SelectionStart = value;
			else if ( textBox != null ) textBox.SelectionStart = value;
		} }
	}
}

namespace Win.LandeRo {
	using Win.LandeRo.LandeRoBase;
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Requisite methods for text spell checking in WinForms TextBox.
	/// </summary>

	internal sealed class TextReplacer {
		/// <summary>
		/// Replaces each case-insensitive match of word with replacement, starting at pos. Text
		/// inside delimiters, tag names and script blocks is skipped. The selection is hidden
		/// during the edits and its previous state is restored afterwards.
		/// </summary>
		public static void ReplaceInHtml ( char[] separators, TextControlWrapper wrapper, int pos, string word, string replacement, CharPairCollection delimiters, bool ignoreMixedCase, bool upperCaseOnly, bool ignoreNumbers ) {
			bool oldHide = wrapper.HideSelection; wrapper.HideSelection = true; int end = 0; bool done = false; string found = string.Empty;
			while ( pos < wrapper.Control.Text.Length && pos != -1 && !done ) {
				int idx = 0;
				pos = LandeRoBase.TextHelper.FindOpenDelimiter ( wrapper.Control.Text, pos, separators, delimiters, out idx );
				if ( pos != -1 ) {
					end = LandeRoBase.TextHelper.FindCloseDelimiter ( wrapper.Control.Text, pos, separators, delimiters, idx );
					// A delimiter with no closing mark ends the scan, and a delimited block (idx
					// != -1) is skipped whole.
					if ( end == -1 ) pos = -1;
					else if ( idx != -1 ) pos = end + 1;
					else {
						found = wrapper.Control.Text.Substring ( pos, end - pos );
						// A word right after '<' is a tag name. The scan moves past its '>', so
						// tag and attribute names are never replaced.
						if ( pos != 0 && wrapper.Control.Text[pos - 1] == '<' ) {
							if ( found.ToUpper ( System.Globalization.CultureInfo.InvariantCulture ) == "SCRIPT" ) {
								// The search starts four characters past the start of "SCRIPT", so
								// a closing tag inside the word itself cannot match. A script
								// block with no closing tag throws rather than being scanned as
								// text.
								int scriptEnd = wrapper.Control.Text.ToUpper ( System.Globalization.CultureInfo.InvariantCulture ).IndexOf ( "</SCRIPT", pos + 5 );
								if ( scriptEnd != -1 ) {
									// The search skips the seven characters of "</SCRIPT" and
									// looks for the '>' that closes the tag.
									scriptEnd = wrapper.Control.Text.IndexOf ( '>', scriptEnd + 7 );
									if ( scriptEnd != -1 ) pos = scriptEnd + 1;
									else { pos = wrapper.Control.Text.Length; done = true; }
								}
								else throw new Exception ( "Invalid HTML string" );
							}
							else { pos = wrapper.Control.Text.IndexOf ( '>', pos ) + 1; if ( pos == 0 ) { pos = wrapper.Control.Text.Length; done = true; } }
						}
						else if ( String.Compare ( found, word, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 ) {
							WordCase wordCase = LandeRoBase.TextHelper.GetWordCase ( found );
							// Matching words are skipped under the same case and number rules as
							// the checker, so a replacement never touches a word the check would
							// ignore.
							if ( ( wordCase & WordCase.InCD ) != 0 || ( ignoreNumbers && ( wordCase & WordCase.Number ) != 0 ) ||
								( upperCaseOnly && ( wordCase & WordCase.Upper ) == 0 ) ||
								( ignoreMixedCase && ( wordCase & WordCase.Mixed ) != 0 ) )  pos += found.Length;
							else { wrapper.SelectRange ( pos, found.Length ); wrapper.SelectedText = replacement;	pos += replacement.Length;	}
						}
						else pos += found.Length;
					}
				}
			}
			wrapper.HideSelection = oldHide;
		}

		/// <summary>
		/// The same as ReplaceInHtml but with no tag or script handling. Every case-insensitive
		/// match outside delimiters that the case and number rules allow is replaced.
		/// </summary>
		public static void ReplacePlain ( char[] separators, TextControlWrapper wrapper, int pos, string word, string replacement, CharPairCollection delimiters, bool ignoreMixedCase, bool upperCaseOnly,
		bool ignoreNumbers ) {
			bool oldHide = wrapper.HideSelection; wrapper.HideSelection = true; string found = string.Empty; int end = 0;
			while ( pos < wrapper.Control.Text.Length && pos != -1 ) {
				int idx = 0; pos = LandeRoBase.TextHelper.FindOpenDelimiter ( wrapper.Control.Text, pos, separators, delimiters, out idx );
				if ( pos != -1 ) {
					end = LandeRoBase.TextHelper.FindCloseDelimiter ( wrapper.Control.Text, pos, separators, delimiters, idx );
					if ( end == -1 ) pos = -1;
					else if ( idx != -1 ) pos = end + 1;
					else {
						found = wrapper.Control.Text.Substring ( pos, end - pos );
						if ( string.Compare ( found, word, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 ) {
							WordCase wordCase = LandeRoBase.TextHelper.GetWordCase ( found );
							if ( ( wordCase & WordCase.InCD ) != 0 || ( ignoreNumbers && ( wordCase & WordCase.Number ) != 0 ) ||
								( upperCaseOnly && ( wordCase & WordCase.Upper ) == 0 ) || ( ignoreMixedCase && ( wordCase & WordCase.Mixed ) != 0 ) ) pos += found.Length;
							else { wrapper.SelectRange ( pos, found.Length ); wrapper.SelectedText = replacement; pos += replacement.Length; }
						}
						else pos += found.Length;
					}
				}
			}
			wrapper.HideSelection = oldHide;
		}
	}
}
namespace Win.LandeRo {
	using System;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Reflection;
	using Util;
	using Util.Localization;
	using Win.LandeRo;
	using Win.LandeRo.LandeRoBase;

	internal class SpellingController {
		readonly int underlineOffset = 1;
		readonly int doubleLineGap = 2;
		readonly int wiggleSize = 2;
		LandeRo spell = null; TextControlWrapper wrapper = null; int wordEnd = 0, wordStart = 0; bool isBadWord = false; int wordLength = 0; string currentWord = String.Empty;
		UnderlineRectList underlines = new UnderlineRectList(); bool keyDown = false;

		public SpellingController ( LandeRo ctrl, IntPtr hWind ) {
			spell = ctrl;
			wrapper = new TextControlWrapper( Control.FromChildHandle ( hWind ) );
			// Events are hooked only when the control gives character coordinates and the ks check
			// passes; otherwise wrapper is null, and Handle reports IntPtr.Zero.
			if ( wrapper.HasAdvancedSupport && spell.ks ()) {
				wrapper.Control.KeyDown += new KeyEventHandler( OnKeyDown );
				wrapper.Control.KeyUp += new KeyEventHandler( OnKeyUp );
				wrapper.Control.MouseDown += new MouseEventHandler( OnMouseDown );
				wrapper.Control.TextChanged += new EventHandler( OnTextChanged );
			}
			else wrapper = null;
		}

		internal TextControlWrapper Wrapper { get { return wrapper; } }

		internal IntPtr Handle { get { return ( wrapper == null ? IntPtr.Zero : wrapper.Control.Handle ); } }

		public void Detach () {
			// A zero handle means no events were hooked, so there is nothing to unhook.
			if ( Handle != IntPtr.Zero ) {
				wrapper.Control.KeyDown -= new KeyEventHandler( OnKeyDown );
				wrapper.Control.KeyUp -= new KeyEventHandler( OnKeyUp );
				wrapper.Control.MouseDown -= new MouseEventHandler( OnMouseDown );
				wrapper.Control.TextChanged -= new EventHandler( OnTextChanged );
				// The underlined areas are invalidated so the control repaints over the drawn
				// lines.
				ClearUnderlines ();
			}
		}

		private void OnMouseDown ( object sender, MouseEventArgs e ) {
			if ( e.Button == MouseButtons.Right && spell.ShowDefaultContextMenu && wrapper.Control.Text.Length > 0 ) {
				Point pnt = new Point( e.X, e.Y ); int index = wrapper.GetCharIndexAt ( pnt );
				currentWord = LandeRoBase.TextHelper.GetWordAt ( wrapper.Control.Text, index, spell.SeparateChars, out wordStart, out wordLength );
				// A menu is shown only over a word the checker rejects; the kp call is relied on
				// to fill spell.Suggestions for it.
				if ( !spell.kp ( currentWord ) ) { spell.D5 = currentWord; ShowContextMenu ( pnt ); }
			}
		}

		private void OnTextChanged ( object sender, EventArgs e ) {
			// Any edit moves the text, so the drawn underlines no longer line up and are removed.
			ClearUnderlines();
		}

		private void OnKeyDown ( object sender, KeyEventArgs e ) {
			isBadWord = false; keyDown = true;
			// Only Space or Enter with no modifier key ends a word; the check runs before the key
			// changes the text, so the caret is still just after the word.
			if ( e.KeyData == Keys.Space || e.KeyData == Keys.Enter ) isBadWord = CheckWordBeforeCaret ( out wordStart, out wordEnd );
		}

		private void OnKeyUp ( object sender, KeyEventArgs e ) {
			// The report waits for KeyUp, after the key has been drawn, so the underline is not
			// painted over by the key's own repaint.
			if ( isBadWord && keyDown ) ReportTypingError ( wordStart, wordEnd );
			keyDown = false;  // we're not sure that the key up was really from a space (but probably not--good enough)
		}

		private bool CheckWordBeforeCaret ( out int start, out int end ) {
			bool isBad = false;
			//	start at the caret
			end = start = wrapper.SelectionStart;
			//	skip separators before the caret
			if ( end != 0 ) {
				while ( end > 0 && LandeRoBase.TextHelper.ContainsChar ( spell.SeparateChars, wrapper.Control.Text[end - 1] ) ) end--;
			}
			start = end;
			//	look for beginning of word
			if ( start != 0 ) {
				while ( start > 0 && ! LandeRoBase.TextHelper.ContainsChar ( spell.SeparateChars, wrapper.Control.Text[start - 1] ) ) start--;
			}
			//	do we have a suspect word?
			if ( end != start ) {
				currentWord = wrapper.Control.Text.Substring ( start, end - start ); isBad = ! IsWordCorrect ( currentWord );
				// The word range and its screen position are put on spell, where later events and
				// the dialog read them.
				spell.SelStart = start; wordLength = end - start; spell.SelLength = wordLength;
				Point pnt = wrapper.Control.PointToScreen ( wrapper.GetCharPosition( end ) ); spell.EC = pnt.X; spell.ED = pnt.Y;
				if ( ! isBad ) {
					// A correct word that has an auto-correct pair is replaced at once with its
					// partner.
					int pairIndex = spell.kt ( currentWord );
					if ( pairIndex >= 0 ) ReplaceWord ( spell.ChangeAllPair[pairIndex].String2 );
					TypingOKEventArgs okArgs = new TypingOKEventArgs( start, end - start );
					spell.OnTypingOK ( okArgs );
				}
			}
			return isBad;
		}

		private bool IsWordCorrect ( string word ) {
			// Suggestions are turned off for this check and then put back.
			bool hadSuggestions = spell.HasSuggestions; spell.HasSuggestions = false;
			bool isCorrect = spell.kp ( word );
			spell.HasSuggestions = hadSuggestions;
			return isCorrect;
		}

		private void ReportTypingError ( int start, int end ) {
			Point startPnt = wrapper.GetCharPosition ( start ), endPnt = wrapper.GetCharPosition ( end );
			BadWordEventArgs badWordArgs = new BadWordEventArgs ( BadWordProblemEnum.NotInDict );
			spell.OnBadWord ( badWordArgs );
			TypingErrorEventArgs errorArgs = new TypingErrorEventArgs ( currentWord, start, end - start, false );
			spell.OnTypingError ( errorArgs );
			// A handler that sets Cancel stops both the beep and the underline.
			if ( !errorArgs.Cancel && spell.TypingErrorAction != TypingErrorActionEnum.NoAction ) {
				if ( spell.TypingErrorAction == TypingErrorActionEnum.BeepAndUnderline
					|| spell.TypingErrorAction == TypingErrorActionEnum.Underline ) {
					//	underlining...
					if ( startPnt.Y != endPnt.Y ) {
						// word extends over more than one line need to underline in multiple segments
						Point wordEndPnt = endPnt;
						// loop through all lines
						while ( startPnt.Y != wordEndPnt.Y ) {
							string segment = string.Empty; // holds segment
							// get first part of word
							do {
								startPnt = wrapper.GetCharPosition ( start );				// where's first char now
								int lineStart = start;
								while ( lineStart > 0 && wrapper.GetCharPosition ( lineStart - 1 ).Y == startPnt.Y ) lineStart--;
								int count = wrapper.GetLineLength ( start ) - ( start - lineStart );			// how many avail in line
								// e.g. start 10 with a line length of 6 gives the last character
								// at 15 and the next segment at 16.
								endPnt = wrapper.GetCharPosition ( start + count - 1 );	// last possible char in line
								segment = wrapper.Control.Text.Substring ( start, count );
								start += count;						// next char
							} while ( startPnt.Y < 0 );	// watch for line ending not current line
							//		(also, if finish before 1st char on line, get next)
							// where we ending?
							if ( startPnt.Y != wordEndPnt.Y ) {
								// not in this line so end at last char in line
								SizeF size = MeasureText ( segment.Substring ( segment.Length - 1, 1 ) );
								// The width of the segment's last character is added so the line
								// reaches the right edge of that character, not its left edge.
								endPnt.X += ( int ) size.Width;
							}
							else endPnt.X = wordEndPnt.X;
							// now draw it
							DrawUnderline ( startPnt, endPnt, segment );
						}
					}
					else DrawUnderline ( startPnt, endPnt, currentWord );
				}
				if ( spell.TypingErrorAction == TypingErrorActionEnum.BeepAndUnderline
					|| spell.TypingErrorAction == TypingErrorActionEnum.Beep ) 
					// and what response...
					NativeMethods.MessageBeep ( 0 );
			}
		}
		private void ShowContextMenu ( Point pnt ) {
			int count = spell.Suggestions.Count;
			// Suggestions are capped at MaxMenuSuggests, and the same count is used for the
			// AutoCorrect submenu.
			if ( count > spell.MaxMenuSuggests ) count = spell.MaxMenuSuggests;
			ContextMenu menu = new ContextMenu();
			if ( count > 0 ) {
				for ( int i = 0; i < count; i++ ) {
					MenuItem item = new MenuItem( spell.Suggestions[i] );
					item.Click += new EventHandler( OnSuggestionClick );
					menu.MenuItems.Add ( item );
				}
			}
			else {
				MenuItem noSuggest = new MenuItem ( C1Localizer.GetString ( "No Spelling Suggestions" ) ); noSuggest.Enabled = false;
				menu.MenuItems.Add ( noSuggest );
			}
			menu.MenuItems.Add ( "-" );
			MenuItem ignoreAll = new MenuItem ( C1Localizer.GetString ( "&Ignore All" ) );
			ignoreAll.Click += new EventHandler( OnIgnoreAllClick ); menu.MenuItems.Add ( ignoreAll );
			MenuItem autoCorrect = new MenuItem ( C1Localizer.GetString ( "A&utoCorrect" ) );
			for ( int i = 0; i < count; i++ ) {
				MenuItem correction = new MenuItem ( spell.Suggestions[i] );
				correction.Click += new EventHandler ( OnAutoCorrectClick ); autoCorrect.MenuItems.Add ( correction );
			}
			menu.MenuItems.Add ( autoCorrect );
			if ( spell.CustomDictFilesCount > 0 ) {
				MenuItem addTo = new MenuItem ( C1Localizer.GetString ( "Ad&d..." ) ); // more layers of submenus
				for ( int i = 0; i < spell.CustomDictFilesCount; i++ ) {
					MenuItem dictItem = new MenuItem( spell.CustomDictFiles[i] );
					dictItem.Click += new EventHandler( OnAddToDictClick ); addTo.MenuItems.Add ( dictItem );
				}
				menu.MenuItems.Add ( addTo );
			}
			menu.MenuItems.Add ( "-" );
			MenuItem options = new MenuItem ( C1Localizer.GetString ( "&Spelling..." ) );
			options.Click += new EventHandler( OnSpellingOptionsClick ); menu.MenuItems.Add ( options );
			menu.Show ( wrapper.Control, pnt );
		}
		private void OnSuggestionClick ( object sender, EventArgs e ) {
			ReplaceWord ( ( sender as MenuItem ).Text );
		}

		private void OnIgnoreAllClick ( object sender, EventArgs e ) {
			spell.AddIgnoreAll ( currentWord );
		}

		private void OnAutoCorrectClick ( object sender, EventArgs e ) {
			MenuItem item = sender as MenuItem;
			spell.ChangeAllPair.Add ( currentWord, item.Text ); ReplaceWord ( item.Text );
		}

		private void OnAddToDictClick ( object sender, EventArgs e ) {
			MenuItem item = (MenuItem)sender; int oldDict = spell.WhichCustomDict;
			// item.Index is zero-based within the Add submenu, and WhichCustomDict is one-based,
			// so 1 is added. The old choice is restored after the word is added.
			spell.WhichCustomDict = item.Index + 1; spell.AddToCustomFile( spell.CheckWord ); spell.WhichCustomDict = oldDict;
		}

		private void OnSpellingOptionsClick ( object sender, EventArgs e ) {
			// The word range is passed on before the popup event so handlers and the dialog see
			// this word.
			spell.EA = wordStart; spell.EB = wordLength; spell.OnPopupDialog ( new EventArgs() );
			if ( spell.BadWordDialog != BadWordDialogEnum.NoDialog ) { Y dialog = new Y(); dialog.lk ( spell ); dialog.ShowDialog (); }
		}

		/// <summary>
		/// The stored word range is used, so the text must not have changed since the word was
		/// found.
		/// </summary>
		private void ReplaceWord ( string text ) { wrapper.SelectRange ( wordStart, wordLength ); wrapper.SelectedText = text; }

		private SizeF MeasureText ( string text ) {
			Graphics g = Graphics.FromHwnd ( Handle );
			// Typographic format measures without the default padding, so widths match the drawn
			// glyphs.
			SizeF size = g.MeasureString ( text, wrapper.Control.Font, Int32.MaxValue, StringFormat.GenericTypographic );
			g.Dispose (); return size;
			}

		private void ClearUnderlines () {
			for ( int i = 0; i < underlines.Count; i++ ) wrapper.Control.Invalidate ( underlines[i] );
			underlines.Clear ();
		}

		private void DrawUnderline ( Point start, Point end, string text ) {
			SizeF size = MeasureText ( text );
			// The line goes one pixel below the text height; e.g. a 13-pixel-high font starting at
			// Y 20 is underlined at Y 34.
			start.Y += ( int ) size.Height + underlineOffset; end.Y = start.Y;
			Pen pen = new Pen( spell.UnderlineColor, 1 );
			Graphics g = Graphics.FromHwnd ( Handle );
			switch ( spell.UnderlineStyle ) {
				case UnderlineStyleEnum.ULSingle:
					// The rectangle's width and height are filled with the end coordinates, so the
					// invalidated area is always at least as large as the line.
					g.DrawLine( pen, start, end ); underlines.AddRect ( ClampRectangle ( new Rectangle( start.X, start.Y, end.X, end.Y ) ) );
					break;
				case UnderlineStyleEnum.ULDouble:
					g.DrawLine( pen, start, end ); g.DrawLine( pen, start.X, start.Y + doubleLineGap, end.X, end.Y + doubleLineGap ); underlines.AddRect ( ClampRectangle ( new Rectangle( start.X, start.Y, end.X, end.Y + doubleLineGap ) ) );
					break;
				case UnderlineStyleEnum.ULWiggly:
					int step = wiggleSize * 2;
					// A word no wider than one wiggle period gets a straight line instead.
					if ( end.X - start.X <= step ) { g.DrawLine( pen, start.X, start.Y, end.X, end.Y ); underlines.AddRect ( ClampRectangle ( new Rectangle( start.X, start.Y, end.X, end.Y ) ) ); }
					else {
						// Each step draws a down stroke then an up stroke, wiggleSize pixels each.
						// The last up stroke is dropped if it would go past end.X.
						for ( int x = start.X; x + wiggleSize < end.X; x += step ) {
							g.DrawLine( pen, x, start.Y, x + wiggleSize, start.Y + wiggleSize );
							if ( x + step > end.X ) break;
							g.DrawLine( pen, x + wiggleSize, start.Y + wiggleSize, x + step, start.Y );
						}
						underlines.AddRect ( ClampRectangle ( new Rectangle( start.X, start.Y, end.X, end.Y + wiggleSize ) ) );
					}
					break;
				case UnderlineStyleEnum.ULInvert:
					Brush brush = new SolidBrush ( Color.Black );
					// The invert style fills the whole text box for about 35 milliseconds,
					// repainting it each time, to give a flash.
					start.Y -= ( int ) ( size.Height ) + 1;
					// TimeSpan.Milliseconds is only the milliseconds part, not the whole interval,
					// so the loop relies on the gap staying under one second.
					for ( DateTime time = DateTime.Now; ( ( DateTime.Now - time ).Milliseconds <
						35 ); ) {
						g.FillRectangle ( brush, start.X, start.Y, end.X - start.X, end.Y - start.Y );
						wrapper.Control.Invalidate( ClampRectangle ( new Rectangle( start.X, start.Y, end.X, end.Y ) ) );
					}
					break;
			}
			pen.Dispose (); g.Dispose ();
		}
		/// <summary>
		/// Negative coordinates are moved to zero so invalidation starts inside the control.
		/// </summary>
		private static Rectangle ClampRectangle ( Rectangle rect ) { if ( rect.X < 0 ) rect.X = 0; if ( rect.Y < 0 ) rect.Y =
		0;
		return rect;
		}
		
		/// <summary>
		///	Strongly-typed collection of <see cref="Rectangle" />.
		/// </summary>
		private class UnderlineRectList : System.Collections.CollectionBase {
			public void AddRect ( Rectangle rect ) {
				InnerList.Add ( SpellingController.ClampRectangle ( rect ) );
			}

			public Rectangle this[int index] {
				get {
					// An index past the end returns an empty rectangle rather than throwing.
					return index >= InnerList.Count ? new Rectangle( 0, 0, 0, 0 ) : ( Rectangle ) InnerList[index];
				}
			
			}
		}
	}
}



namespace Util {
	using System;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Reflection;
	using System.Windows.Forms;
	#region Utility functions used by other classes
	/// <summary>
	/// Class that handles the interop function calls
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	internal sealed class NativeMethods {
		internal const int EmCharFromPos = 0x00D7; internal const int EmPosFromChar = 0x00D6;
		internal const int EmLineLength = 0x00C1;
        internal const int MiscMessageCode = 9;

		/// <summary>
		/// The SendMessage function sends the specified message to a window or windows.
		/// It calls the window procedure for the specified window and does not return
		/// until the window procedure has processed the message.
		/// </summary>
		/// <param name="hWnd">
		/// Handle of the window whose window procedure is to receive the message.
		/// </param>
		/// <param name="msg">Specifies the message to be sent.</param>
		/// <param name="wParam">Specifies additional message-specific information.</param>
		/// <param name="lParam">Specifies additional message-specific information.</param>
		/// <returns>Specifies the result of the message processing.</returns>
		[DllImport("USER32.DLL", CharSet=CharSet.Unicode)]
		internal static extern Int32 SendMessageW ( IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam );

		/// <summary>
		/// Calls MessageBeep
		/// </summary>
		/// <param name="type">Sound to play</param>
		/// <returns>Zero for error, nonzero for success</returns>
		[DllImport("USER32.DLL", CharSet=CharSet.Unicode)]
		internal static extern Int32 MessageBeep ( UInt32 type );
		/// <summary>
		/// The GetSystemMetrics function returns the specified metric or configuration setting.
		/// </summary>
		/// <param name="index">System metric or configuration setting to be returned.</param>
		/// <returns>Metric to be returned if the call succeeds.</returns>
		[DllImport("USER32.DLL", CharSet=CharSet.Unicode)]
		internal static extern Int32 GetSystemMetrics ( Int32 index );

		/// <summary>
		/// Takes the low and high 16 bits from an integer and returns a point.
		/// </summary>
		/// <param name="lParam">
		/// An integer that contains the low 16 bits of the point in the low-order word, and
		/// contains the high 16 bits of the point in the high-order word
		/// </param>
		/// <returns>The point</returns>
		internal static Point LParamToPoint ( int lParam ) {
			// Each 16-bit half is cast to Int16 so negative coordinates keep their sign; e.g.
			// 0xFFFF0005 gives (5, -1), not (5, 65535).
			return new Point( (Int16) ( lParam & 0xFFFF ), (Int16) ( lParam >> 16 & 0xFFFF ) );
		}

		/// <summary>
		/// Takes the x- and y-coordinates of a point and returns an integer that represents the
		/// point. Used to combine two 16bit integers into one 32bit integer.
		/// </summary>
		/// <param name="point">Point to convert</param>
		/// <returns>Integer that represents the x and y coordinates</returns>
		internal static int PointToLParam ( Point point ) {
			// Y goes into the high word and X into the low word; X is masked to its low word, so a
			// negative X leaves Y intact.
			return ( ( point.X & 0xffff ) | point.Y << 16 );
		}
	}
	#endregion
}

namespace Win
{
	using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Reflection;
	
#pragma warning disable 1591
	internal enum ComponentState
	{
		Idle = 0,
		Busy = 1,
		Ready = 2,
		Paused = 3,
		Stopped = 4,
		Failed = 5,
		Unknown = 6,
		Closed = 7,
	}

	internal interface IAssemblyProvider
	{
		Assembly GetCallingAssembly ();
	}

	internal interface INameProvider
	{
		string GetName ();
	}

	internal interface IValueSetter
	{
		void SetValue ( string value );
	}
#pragma warning restore 1591

}


namespace Win.LandeRo
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;

#pragma warning disable 1591

	#region C#Interfaces

	/// <summary>
	///		Indicates a continue cause - using one of several available queried interfaces.
	/// </summary>
	/// <remarks>
	///		This delegate indicates a LandeRoBase component is running and
	///		the user can continue checking or cancel checking.
	/// </remarks>
	public delegate void CheckingEventHandler ( object sender, CheckingEventArgs e );

	/// <summary>
	///		Indicates a spell-check problem - using “SpellErrorHandler”.
	/// </summary>
	/// <remarks>
	///		This delegate identifies problems in configuration.
	/// </remarks>
	public delegate void SpellErrorEventHandler ( object sender, SpellErrorEventArgs e );

	/// <summary>
	///		Indicates a bad word - using one of several available queried interfaces.
	/// </summary>
	/// <remarks>
	///		This method/subroutine presents the user with some bad words.
	///		The user may determine from 2 to 4 choices on how to handle the bad word.
	/// </remarks>
	public delegate void BadWordEventHandler ( object sender, BadWordEventArgs e );

	/// <summary>
	///		Indicates the completion cause - using one of several available queried interfaces.
	/// </summary>
	/// <remarks>
	///		This delegate indicates a LandeRoBase component is complete, and what the doc boundaries are.
	/// </remarks>
	public delegate void CompleteEventHandler ( object sender, CompleteEventArgs e );

	/// <summary>
	///		Indicates an dialog action using one of several available queried interfaces.
	/// </summary>
	/// <remarks>
	///		This delegate indicates a LandeRoBase component has notified the parent
	///		of the user action of the dialog.
	/// </remarks>
	public delegate void DialogActionEventHandler ( object sender, DialogActionEventArgs e );

	/// <summary>
	///		Indicates program beginning checking using one of several available queried interfaces.
	/// </summary>
	/// <remarks>
	///		This delegate indicates a LandeRoBase component has started a check.
	///		This event allows the checking-routine for handling temporary custom-dictionary additions.
	/// </remarks>
	public delegate void CheckStartEventHandler ( object sender, CheckStartEventArgs e );

	/// <summary>
	///		Indicates that suggestions for a word are available.
	/// </summary>
	public delegate void SuggestionEventHandler ( object sender, SuggestionEventArgs e );

	/// <summary>
	///		Indicates a misspelled word found while typing.
	/// </summary>
	public delegate void TypingErrorEventHandler ( object sender, TypingErrorEventArgs e );

	/// <summary>
	///		Indicates a correctly spelled word found while typing.
	/// </summary>
	public delegate void TypingOKEventHandler ( object sender, TypingOKEventArgs e );

	/// <summary>
	///		Basic text access for controls that are not derived from TextBoxBase.
	/// </summary>
	public interface IC1TextBoxBaseWrapper
	{
		void Select ( int start, int length );
		bool HideSelection { get; set; }
		int SelectionLength { get; set; }
		string SelectedText { get; set; }
		int SelectionStart { get; set; }
	}

	/// <summary>
	///		Character position access for controls that are not derived from TextBoxBase.
	/// </summary>
	public interface IC1TextBoxBaseAdvancedWrapper
	{
		Point GetCharCoord ( int idx );
		int GetCharIndexFromPosition ( Point pnt );
		int GetLineLength ( int charIdx );
	}
	#endregion  // C#Interfaces

	#region C#Enums

	/// <summary>
	///		Fixed list of errors to pass via "Err" property.
	/// </summary>
	public enum ErrorTypeEnum
	{
		/// <summary>
		///		No specific error.
		/// </summary>
		NoErrors = 0,
		/// <summary>
		///		Cannot find main dictionary.
		/// </summary>
		CanNotFindMainDict = 1,
		/// <summary>
		///		Cannot open main dictionary.
		/// </summary>
		CanNotOpenMainDict = 2,
		/// <summary>
		///		Cannot create custom dictionary.
		/// </summary>
		CanNotCreateCustDict = 3,
		/// <summary>
		///		Already checking.
		/// </summary>
		AlreadyChecking = 4,
		/// <summary>
		///		Wrong dictionary version.
		/// </summary>
		WrongDictVersion = 5,
		/// <summary>
		///		Invalid window
		/// </summary>
		InvalidWnd = 6,
		/// <summary>
		///		"WhichCustDict" out of range.
		/// </summary>
		WhichCustDictOutOfRange = 7
	}

	/// <summary>
	///		Fixed list of problems for which "OnBadWord" can fire.
	/// </summary>
	public enum BadWordProblemEnum
	{
		/// <summary>
		///		Word not found in main or custom dictionary.
		/// </summary>
		NotInDict = 0
	}

	/// <summary>
	///		Fixed list of actions that parent program can take.
	/// </summary>
	public enum DialogActionEnum
	{
		/// <summary>
		///		Parent or user does nothing.
		/// </summary>
		NoAction = 0,
		/// <summary>
		///		Parent called "ChangeAll".
		/// </summary>
		ChangeAll = 1,
		/// <summary>
		///		Parent called "Change".
		/// </summary>
		Change = 2,
		/// <summary>
		///		Parent called "Ignore".
		/// </summary>
		Ignore = 3,
		/// <summary>
		///		Parent called "IgnoreAll".
		/// </summary>
		IgnoreAll = 4,
		/// <summary>
		///		Added by user or parent.
		/// </summary>
		Add = 5,
		/// <summary>
		///		User clicked cancel button, but LandeRoBase doesn't know--quit it NOW.
		/// </summary>
		Cancel = 6
	}

	/// <summary>
	///		Various actions when sounding of error and/or underlining the problem.
	/// </summary>
	public enum TypingErrorActionEnum
	{
		/// <summary>
		///		Nothing.
		/// </summary>
		NoAction = 0,
		/// <summary>
		///		Just beep.
		/// </summary>
		Beep = 1,
		/// <summary>
		///		Just underline.
		/// </summary>
		Underline = 2,
		/// <summary>
		///		Do both.
		/// </summary>
		BeepAndUnderline = 3
	}

	/// <summary>
	///		Various underline style choices.
	/// </summary>
	public enum UnderlineStyleEnum
	{
		/// <summary>
		///		Nothing.
		/// </summary>
		ULNone = 0,
		/// <summary>
		///		Invert letter colors, swap back - may be a Win98 / WinNT4 / IE4 thing.
		/// </summary>
		ULInvert = 1,
		/// <summary>
		///		Single-line 1-pixel underline.
		/// </summary>
		ULSingle = 2,
		/// <summary>
		///		Double-line underline; first single, second a couple pixels below.
		/// </summary>
		ULDouble = 3,
		/// <summary>
		///		Wiggly line; MS Word-like.
		/// </summary>
		ULWiggly = 4
	}
	#endregion  C#Enums

	#region Enum and Const
	 
	/// <summary>
	/// The languages that the control can handle.
	/// </summary>
	public enum LanguageEnum
	{
		/// <summary>English</summary>
		LangEnglish = 0,
		/// <summary>Spanish</summary>
		LangSpanish = 1,
		/// <summary>German</summary>
		LangGerman = 2,
		/// <summary>French</summary>
		LangFrench = 3,
		/// <summary>Italian</summary>
		LangItalian = 4,
		/// <summary>Dutch</summary>
		LangDutch = 5,
		/// <summary>Swedish</summary>
		LangSwedish = 6,
		/// <summary>Norwegian</summary>
		LangNorway = 7,
		/// <summary>Icelandic</summary>
		LangIceland = 8,
		/// <summary>Language is successfully set programmatically, but "Language" property will return "Unknown".</summary>
		LangUnknown = 9
	}

	/// <summary>
	/// The Dialog Boxes that will popup when OnBadWord is about to occur
	/// </summary>
	public enum BadWordDialogEnum
	{
		/// <summary>
		/// When the Dialog box is set to NoDialog, no dialog will popup automatically
		/// </summary>
		NoDialog = 0,

		/// <summary>
		/// The English Dialog from the LandeRo project.
		/// </summary>
		EnglishDialog = 1,

		/// <summary>
		/// The Spanish Dialog from the LandeRo project.
		/// </summary>
		SpanishDialog = 2,

		/// <summary>
		/// The German Dialog from the LandeRo project.
		/// </summary>
		GermanDialog = 3,

		/// <summary>
		/// The French Dialog from the LandeRo project.
		/// </summary>
		FrenchDialog = 4,

		/// <summary>
		/// The Dutch Dialog from the LandeRo project.
		/// </summary>
		DutchDialog = 5
	}

	/// <summary>
	///		Fixed list of UI strings that parent may change (but not readily).
	/// </summary>
	public enum UIStringsEnum
	{
		/// <summary>
		///		Strings for standard dictionary: "Spell Checking".
		/// </summary>
		SSpellingCheck = 0,
		/// <summary>
		///		Strings for standard dictionary: "Not in Dictionary".
		/// </summary>
		SNotInDictionary = 1,
		/// <summary>
		///		Strings for standard dictionary: "Ignore".
		/// </summary>
		SIgnore = 2,
		/// <summary>
		///		Strings for standard dictionary: "Ignore All".
		/// </summary>
		SIgnoreAll = 3,
		/// <summary>
		///		Strings for standard dictionary: "Add".
		/// </summary>
		SAdd = 4,
		/// <summary>
		///		Strings for standard dictionary: "Suggestions".
		/// </summary>
		SSuggestions = 5,
		/// <summary>
		///		Strings for standard dictionary: "Change".
		/// </summary>
		SChange = 6,
		/// <summary>
		///		Strings for standard dictionary: "Change All".
		/// </summary>
		SChangeAll = 7,
		/// <summary>
		///		Strings for standard dictionary: "Cancel".
		/// </summary>
		SCancel = 8,
		/// <summary>
		///		Strings for standard dictionary: "Add Words To".
		/// </summary>
		SAddWordsTo = 9,
		/// <summary>
		///		Strings for standard dictionary: "Options".
		/// </summary>
		SOptions = 10,
		/// <summary>
		///		Strings for standard dictionary: "Help".
		/// </summary>
		SHelp = 11,
		/// <summary>
		///		Strings for standard dictionary option box: "Options".
		/// </summary>
		OOptions = 12,
		/// <summary>
		///		Strings for standard dictionary option box: "Spell Settings".
		/// </summary>
		OSpellSetting = 13,
		/// <summary>
		///		Strings for standard dictionary option box: "Custom dictionaries".
		/// </summary>
		OCustomDictionaries = 14,
		/// <summary>
		///		Strings for standard dictionary option box: "Suggest Corrections".
		/// </summary>
		OSuggestCorrections = 15,
		/// <summary>
		///		Strings for standard dictionary option box: "Ignore words in UPPERCASE".
		/// </summary>
		OIgnoreWordsInUpperCase = 16,
		/// <summary>
		///		Strings for standard dictionary option box: "Ignore words with numbers".
		/// </summary>
		OIgnoreWordsWithNumbers = 17,
		/// <summary>
		///		Strings for standard dictionary option box: "Ignore words in Mixed Case".
		/// </summary>
		OIgnoreWordsInMixedCase = 18,
		/// <summary>
		///		Strings for standard dictionary option box: "OK".
		/// </summary>
		OOk = 19,
		/// <summary>
		///		Strings for standard dictionary option box: "Cancel".
		/// </summary>
		OCancel = 20,
		/// <summary>
		///		Strings for standard dictionary option box: "Add".
		/// </summary>
		OAdd = 21,
		/// <summary>
		///		Strings for standard dictionary option box: "Remove".
		/// </summary>
		ORemove = 22,
		/// <summary>
		///		Strings for standard dictionary option box: "Full path".
		/// </summary>
		OFullPath = 23
	}

	/// <summary>
	/// The Common Dictionary Cache for common english or spanish related words
	/// </summary>
	public enum CommonWordCacheEnum
	{
		/// <summary>
		/// When the CommonWordCache is set to NoCommonCache, no cache of common words will be saved
		/// </summary>
		NoCommonCache = 0,

		/// <summary>
		/// The English common cache will save common English Words like the
		/// </summary>
		EnglishCommonCache = 1,

		/// <summary>
		/// The Spanish common cache will save common Spanish Words like
		/// </summary>
		SpanishCommonCache = 2
	}

	internal enum SpellMode
	{
		Option1 = 1,
		Option2 = 2,
		Option3 = 3,
		Option4 = 4
	}
	#endregion  // Enum and Const
#pragma warning restore 1591
}

namespace Win.LandeRo.LandeRoBase
{
	internal enum ScanScope
	{
		ScopeWords = 0,
		ScopeLine = 1,
		ScopeDocument = 2
	}

	internal enum CharClass
	{
		Token0 = 0,
		Token1 = 1,
		Token2 = 2,
		Token3 = 3,
		Token4 = 4,
		Token5 = 5,
		Token6 = 6,
		Token7 = 7,
		Token8 = 8,
		Token9 = 9
	}
}
