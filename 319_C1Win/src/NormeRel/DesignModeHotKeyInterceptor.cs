/*
 * Intercepts keyboard and mouse events in the editor's design view through the MSHTML
 * edit-designer callbacks, after the shared HotKeyInterceptor base has handled each callback
 * first. A right-button event resynchronizes the caret between the browser and the XML model.
 * TranslateAccelerator maps key combinations to editor actions: formatting toggles, find and
 * replace, clipboard handling, tab indentation and focus movement. Each callback returns 0 to stop
 * the browser from processing the event further, or 1 to let it continue. The private helpers act
 * on the ranges returned by GetSelectionRanges.
 */
using System;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using System.Windows.Forms;

namespace C1.Win.NormeRel
{
	public partial class NormeRel
	{
		#region DesignModeHotKeyInterceptor 

		internal partial class DesignModeHotKeyInterceptor : HotKeyInterceptor, IHTMLEditDesigner
		{
		
			int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				// The base class runs first; when it consumes the event, nothing below runs.
				if (base.PreHandleEvent(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				// Only event id -607 with Button 2 triggers the synchronization; every other event
				// passes straight through.
				if (inEvtDispId == -607 && pIEventObj.Button == 2)
				{
					// Synchronizes Cursor Position between browser and DOM model
					// and resets custom selection if it exists
					try
					{
						using (SelectionSynchronizer synchronizer = new SelectionSynchronizer( _editor.Design.Document ))
						{
							// The custom selection is cleared only when Execute reports true; any
							// exception is swallowed, so a failed sync never blocks the event.
							if ( synchronizer.Execute(pIEventObj) )
							{
								_editor._customSelectionPainter.ClearCustomSelection();
							}
						}
					}
					catch
					{}
				}
			
				// Always 1 here, so the browser still handles the mouse event after the
				// synchronization.
				return 1;
			}

			int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.PostHandleEvent(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				return 1; //ok!
			}


			int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.PostEditorEventNotify(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				return 1; // ok!
			}

			int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.TranslateAccelerator(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				// Defaults to 1 so unrecognized keys reach the browser; each handled branch below
				// sets 0.
				int retCode = 1;

				// Each flag requires a keydown event and an exact modifier set. For example,
				// Ctrl+Shift+V sets neither paste flag, because the first needs Shift up and the
				// second needs Ctrl up.
				bool isClipboardPresHotKey = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 86;
				bool isClipboardPresHotKey2 = pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 45;
				bool isClipboardPasteHotKey = isClipboardPresHotKey || isClipboardPresHotKey2;

				bool isClipboardCutHotKey = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 88;
				bool isClipboardCutHotKey2 = pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 46;
				bool isClipboardCutHotKey3 = isClipboardCutHotKey || isClipboardCutHotKey2;
				
				bool isCtrlI = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 73;
				bool isCtrlB = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 66;
				bool isCtrlK = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 75;
				bool isCtrlM = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 77;
				bool isCtrlF = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 70;
				bool isCtrlH = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 72;
				bool isCtrlU = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 85;
				bool isCtrlL = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 76;
				bool isCtrlSpace = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 32;

				// Ctrl+Tab ignores Shift, so Ctrl+Shift+Tab also matches it, and because this
				// branch is tested before Shift+Tab, that combination is forwarded to the parent.
				bool isCtrlTab = pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				bool isShiftTab = pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				bool isTab = !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				bool isF3 = !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == (int)Keys.F3;

				// All nine combinations are swallowed even when KeyboardShortcutsEnabled is false;
				// Ctrl+K, Ctrl+M and Ctrl+L have no action and are simply consumed.
				if (isCtrlB || isCtrlI || isCtrlM || isCtrlF || isCtrlH || isCtrlU || isCtrlL || isCtrlK || isCtrlSpace)
				{
					retCode = 0;
					if (_editor.KeyboardShortcutsEnabled)
					{
						if (pIEventObj.keyCode == 66)
						{
							// make text bold
							ToggleTag("strong");
						}
						else if (pIEventObj.keyCode == 73)
						{
							// make text italic
							ToggleTag("em");
						}
						else if (pIEventObj.keyCode == 70)
						{
							NormeRel.HotKeyInterceptor.ExecuteFind(_editor);
						}
						else if (pIEventObj.keyCode == 72)
						{
							NormeRel.HotKeyInterceptor.ExecuteReplace(_editor);
						}
						else if (pIEventObj.keyCode == 85)
						{
							// make text underline
							SetInlineStyle("text-decoration", "underline", C1StyleType.Character);
						}
						if (pIEventObj.keyCode == 32)
						{
							// remove text styles
							ClearFormatting();
						}
					}
				}
				else if (isCtrlTab)
				{
					retCode = 0;
					// Builds a keydown message (0x100) for Tab with the Control key in lParam and
					// hands it to the parent's PreProcessMessage, so the containing control gets
					// to process Ctrl+Tab.
					IntPtr msgparam = new IntPtr((int)Keys.ControlKey);
					Message m = Message.Create(_editor.Parent.Handle, 0x100, new IntPtr((int)Keys.Tab), msgparam );
					_editor.Parent.PreProcessMessage(ref m);
				}
				else if (isF3)
				{
					retCode = 0;
					if (_editor.KeyboardShortcutsEnabled)
					{
						NormeRel.HotKeyInterceptor.ExecuteFindNext(_editor);
					}
				}
				else if (isClipboardPasteHotKey)
				{
					// Bringing consistency between DOM model and browser view
					// before we do paste
					Common.CorrectClipboardBuffer(_editor);
					
					// When PreProcessClipboardPaste returns true, the editor has handled the paste
					// and the browser's own paste is blocked; otherwise the browser pastes
					// normally.
					retCode = _editor.PreProcessClipboardPaste() ? 0 : 1;
				}
				else if (isClipboardCutHotKey3)
				{
					// Only a cut whose selection covers a whole table is handled here; any other
					// cut, or a failed CutTable, returns 1 so the browser performs its default
					// cut.
					retCode = 1;

					// cut table
					IHTMLDocument2 doc = _editor.Design.Document;
					IHTMLElement table = Common.GetWholeSelectedTable( doc );
					if ( table != null)
					{
						retCode = Common.CutTable(doc, table) ? 0 : 1;

						// The table element returned by GetWholeSelectedTable is released once the
						// cut is done.
						Common.ReleaseComObject( table );
					}
				}
				else if (isTab)
				{
					// Tab is consumed whatever AcceptsTab says; when tabs are not accepted, the
					// check after this chain moves focus instead.
					retCode = 0;
					if (_editor.AcceptsTab)
					{
						// Actions are tried in order: an empty caret outside a table inserts a tab
						// (width argument 4), then list level increase, then indent, then moving
						// to the next cell. A caret inside a table skips the first option.
						if (!_editor.Selection.IsInsideTable && _editor.Selection.IsEmpty)
						{
							_editor.InsertTab(_editor.Design, 4);
						}
						else if (_editor.Selection.List.CanExecute(C1.Win.NormeRel.List.Action.IncreaseLevel))
						{
							_editor.Selection.List.Execute(C1.Win.NormeRel.List.Action.IncreaseLevel);
						}
						else if (_editor.Selection.CanChangeIndent())
						{
							_editor.Selection.IncreaseIndent();
						}
						else if (_editor.Selection.IsInsideTable)
						{
							_editor.Selection.SelectNextCell();
						}
					}
				}
				else if (isShiftTab)
				{
					retCode = 0;
					if (_editor.AcceptsTab)
					{
						// Mirrors the Tab chain in reverse without the insertion step: decrease
						// the list level, then outdent, then move to the previous cell.
						if (_editor.Selection.List.CanExecute( C1.Win.NormeRel.List.Action.DecreaseLevel))
						{
							_editor.Selection.List.Execute(C1.Win.NormeRel.List.Action.DecreaseLevel);
						}
						else if (_editor.Selection.CanChangeIndent())
						{
							_editor.Selection.DecreaseIndent();
						}
						else if (_editor.Selection.IsInsideTable)
						{
							_editor.Selection.SelectPreviousCell();
						}
					}
				}

				// With AcceptsTab false, Tab and Shift+Tab go to SendTab, passing true for
				// Shift+Tab, so focus leaves the editor instead of the text being edited.
				if (( isTab || isShiftTab ) && !_editor.AcceptsTab )
				{
					_editor.SendTab(isShiftTab);
					retCode = 0;
				}


				return retCode;
			}
			#region Help functions

			/// <summary>
			/// Checks whether the tag is already applied to the range: if so it is removed,
			/// otherwise it is applied, so pressing Ctrl+B twice returns the text to its earlier
			/// state.
			/// </summary>
			private void ToggleTag(string tagName)
			{
				C1TextRange textRange = _editor.GetSelectionRanges();
				if (textRange.IsTagApplied(tagName))
				{
					textRange.RemoveTag(tagName);
				}
				else
				{
					textRange.ApplyTag(tagName);
				}
			}

			private void SetInlineStyle(string styleName, string value, C1StyleType styleType )
			{
				// Inline styles are only applied in Transitional XHTML; in any other mode Ctrl+U
				// does nothing but is still consumed.
				if (_editor.XhtmlType != XhtmlType.Transitional)
				{
					return;
				}

				C1TextRange textRange = _editor.GetSelectionRanges();
				bool isAlreadyStyle = false;
                if (textRange.IsStyleApplied(styleName))
                {
                    // The value compare ignores case, so an existing "UNDERLINE" counts as a match
                    // and the style is removed rather than reapplied.
                    isAlreadyStyle = string.Compare(textRange.GetStyleValue(styleName, styleType), value, true) == 0;
                }
				if (!isAlreadyStyle)
				{
					textRange.ApplyStyle(styleName, value, styleType);
				}
				else
				{
					textRange.RemoveStyle(styleName, null);
				}
			}

			private void ClearFormatting()
			{
				// Reached through Ctrl+Space; the clearing is done by the range returned for the
				// current selection.
				_editor.GetSelectionRanges().ClearFormatting();
			}

			#endregion
		}
		#endregion // DesignModeHotKeyInterceptor
	}
}
