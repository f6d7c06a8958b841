/*
 * Routes keyboard and mouse events from the embedded MSHTML browser to editor commands in the
 * design, source and preview modes, rebuilds the design view's head element, and keeps the
 * selection across changes to the XML document. Each mode's IHTMLEditDesigner first defers to the
 * shared HotKeyInterceptor handling. TranslateAccelerator then sorts keydowns into flags and
 * returns 0 when the editor consumes the key, or 1 to let the browser handle it.
 * HeadTagContentReplacer copies the XML head, converted to HTML, into the live document between
 * the editor's own style blocks. XmlSelectionKeeper records the caret as node references, or a
 * selection as character counts, so it can be rebuilt after the XML changes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Xml;
using System.Collections.Generic;
using System.Security;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms.Design;
using C1.Win.Localization;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Resources;
using CM = C1.Win.NormeRel.Internal.HTML.MSHTML_COMMAND_IDS;
using Const = C1.Win.Xhtml.Const;
using DispId = C1.Win.NormeRel.Internal.HTML.DispId_Const;
using Resources = C1.Win.NormeRel.Resources.Resources;
using XmlNodeHelper = C1.Win.Xhtml.XmlNodeHelper;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Represents the content editor.
	/// Provides XHTML content editor in both design and source code modes.
    /// </summary>
	public partial class NormeRel : UserControl, System.ComponentModel.ISupportInitialize, INotifyPropertyChanged
    {

        internal partial class HotKeyInterceptor
        {
            /// <summary>
            /// Folds the browser event's key code and its Alt, Shift and Control flags into one
            /// Windows Forms Keys value. For example, key code 66 with Ctrl and Shift held gives
            /// Keys.B | Keys.Shift | Keys.Control. The key code is cast directly, so it must use
            /// the same numbering as Keys.
            /// </summary>
            public static Keys ConvertEventObjToKey(IHTMLEventObj pIEventObj)
            {
                Keys keys = (Keys)pIEventObj.keyCode;
                if (pIEventObj.AltKey)
                    keys |= Keys.Alt;
                if (pIEventObj.ShiftKey)
                    keys |= Keys.Shift;
                if (pIEventObj.CtrlKey)
                    keys |= Keys.Control;
                return keys;
            }
            /// <summary>
            /// Casts the raw key code straight to a char, with no handling of modifiers or keyboard
            /// layout, so key code 65 gives 'A' whether or not Shift is down.
            /// </summary>
            public static char ConvertEventObjToChar(IHTMLEventObj pIEventObj)
            {
                return (char)pIEventObj.keyCode;
            }
        }

        /// <summary>
        /// Handles keys in the design view: formatting toggles, find and replace, paste and
        /// whole-table cut interception, and Tab behaviour for lists, indents and table cells.
        /// </summary>
        internal class DesignModeHotKeyInterceptor : HotKeyInterceptor, IHTMLEditDesigner
        {
            public DesignModeHotKeyInterceptor(NormeRel editor)
                : base(editor)
            {
            }

            #region IHTMLEditDesigner members
            /// <summary>
            /// The shared base handling runs first; when it returns 0 the event counts as handled
            /// and nothing else here runs. Otherwise the method returns 1, so the browser continues
            /// its default processing even after the selection synchronization below.
            /// </summary>
            int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PreHandleEvent(inEvtDispId, pIEventObj) == 0)
                    return 0;

                // synchronize selection
                if (inEvtDispId == -607 && pIEventObj.Button == 2)
                {
                    // Synchronization is best effort: any exception from it is swallowed, so a
                    // failure there does not stop the mouse event from continuing to the browser.
                    try
                    {
                        // The using block disposes the synchronizer whether Execute succeeds or
                        // throws.
                        using (SelectionSynchronizer synchronizer = new SelectionSynchronizer(_editor.Design.Document))
                        {
                            // The table behaviour's custom cell selection is cleared only when
                            // Execute reports true.
                            if (synchronizer.Execute(pIEventObj))
                            {
                                _editor._tableBehaviours.ClearCustomSelection();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                return 1;
            }
            /// <summary>
            /// The post-handle, notify and accelerator entry points share one pattern: 0 from the
            /// shared base means handled, and anything else returns 1 so the event passes on.
            /// </summary>
            int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PostHandleEvent(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PostEditorEventNotify(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            /// <summary>
            /// Each flag below requires a keydown event type, so keyup and keypress events return 1
            /// unless the shared base consumed them. At most one branch of the else-if chain runs.
            /// A branch that sets result to 0 keeps MSHTML from acting on the key, while result 1
            /// lets the browser apply its own behaviour.
            /// </summary>
            int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (TranslateAccelerator(inEvtDispId, pIEventObj) == 0)
                    return 0;

                int result = 1;
                // The set covers Ctrl with I, B, K, M, F, H, U, L or Space, with no Shift or Alt.
                // The whole set is taken from the browser even though only some keys have an
                // action below, so Ctrl+K, Ctrl+M and Ctrl+L do nothing.
                bool isFormattingCommand = (
                    pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && (pIEventObj.keyCode == 73 // I
                    || pIEventObj.keyCode == 66 // B
                    || pIEventObj.keyCode == 75 // K
                    || pIEventObj.keyCode == 77 // M
                    || pIEventObj.keyCode == 70 // F
                    || pIEventObj.keyCode == 72 // H
                    || pIEventObj.keyCode == 85 // U
                    || pIEventObj.keyCode == 76 // L
                    || pIEventObj.keyCode == 32
                    ) // {ctrl} + [i|b|k|m]
                    );

                bool isTabCtlAndXEvent = (
                    pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 9
                    ); // {ctrl} + {tab} or {shift} + {ctrl} + {tab}

                // Shift+Ctrl+Tab is left to the Ctrl+Tab branch, so it does not also reach the
                // trailing AcceptsTab check below, which sends a tab with Shift.
                bool isShiftTabCtlAndXEvent = (
                    pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 9
                    ); // {shift} + {tab}

                // Plain Tab requires Ctrl, Alt and Shift all up, which keeps it apart from the
                // Ctrl+Tab and Shift+Tab flags.
                bool isTabEvent = (
                    !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 9
                    ); // {tab}

                bool isF3KeyEvent = (
                    !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 114
                    ); // {F3}

                bool isCtrlVEvent = (
                    pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x56
                    ); // {ctrl} + {V}

                bool isShiftInsEvent = (
                    pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x2D
                    ); // {shift} + {Ins}

                // Ctrl+V and Shift+Insert are combined so both keyboard paste gestures take the
                // same branch.
                bool isShiftPasteEvent = isCtrlVEvent || isShiftInsEvent;

                bool isCtrlXEvent = (
                    pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x58
                    ); // {ctrl} + {X}

                bool isShiftDelEvent = (
                    pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x2E
                    ); // {shift} + {Del}

                // Ctrl+X and Shift+Delete are combined so both keyboard cut gestures take the same
                // branch.
                bool isShiftCutEvent = isCtrlXEvent || isShiftDelEvent;

                if (isFormattingCommand)
                {
                    result = 0; // it isn't going to be handled by the IE itself

                    // When KeyboardShortcutsEnabled is false the key is still consumed with result
                    // 0, so the shortcut does nothing instead of falling back to the browser's
                    // built-in formatting.
                    if (_editor.KeyboardShortcutsEnabled)
                    {
                        if (pIEventObj.keyCode == 0x42 /* B */
                        )
                        {
                            ProcessFormattingCommand("strong");
                        }
                        else if (pIEventObj.keyCode == 0x49 /* I */
                        )
                        {
                            ProcessFormattingCommand("em");
                        }
                        else if (pIEventObj.keyCode == 0x46 /* F */
                        )
                        {
                            HotKeyInterceptor.ExecuteFind(_editor);
                        }
                        else if (pIEventObj.keyCode == 0x48 /* H */
                        )
                        {
                            HotKeyInterceptor.ExecuteReplace(_editor);
                        }
                        else if (pIEventObj.keyCode == 0x55 /* U */
                        )
                        {
                            // Ctrl+U toggles a character-level text-decoration style;
                            // ProcessStyleFormattingCommand acts only for the Transitional XHTML
                            // type.
                            ProcessStyleFormattingCommand("text-decoration", "underline", C1StyleType.Character);
                        }

                        // This is a separate if, not part of the else-if chain. Key code 32 cannot
                        // match any of the letters above, so Ctrl+Space only clears formatting.
                        if (pIEventObj.keyCode == 32)
                        {
                            ClearFormatting();
                        }
                    }
                }
                else if (isTabCtlAndXEvent)
                {
                    // Ctrl+Tab or Ctrl+Shift+Tab
                    result = 0;
                    // Builds a WM_KEYDOWN for Tab, carrying Keys.ControlKey as the lParam, and
                    // passes it to the parent control's PreProcessMessage so the parent's key
                    // preprocessing sees Ctrl+Tab. This needs the editor to have a parent control.
                    IntPtr key = pIEventObj.ShiftKey ? (IntPtr)Keys.ControlKey : (IntPtr)Keys.ControlKey;
                    Message m = Message.Create(_editor.Parent.Handle, MessageId.WM_KEYDOWN, (IntPtr)Keys.Tab, key);
                    _editor.Parent.PreProcessMessage(ref m);
                }
                else if (isF3KeyEvent)
                {
                    // F3 is consumed even when shortcuts are disabled; only the find-next action
                    // depends on KeyboardShortcutsEnabled.
                    result = 0;
                    if (_editor.KeyboardShortcutsEnabled)
                    {
                        HotKeyInterceptor.ExecuteFindNext(_editor);
                    }
                }
                else if (isShiftPasteEvent)
                {
                    // The clipboard is adjusted before PreProcessClipboardPaste runs. A true
                    // return gives result 0, which blocks the browser's own paste; false gives 1,
                    // so MSHTML pastes normally.
                    Common.CorrectClipboardBuffer(_editor);
                    result = _editor.PreProcessClipboardPaste() ? 0 : 1;
                }
                else if (isShiftCutEvent)
                {
                    // Cut is left to the browser with result 1 unless an entire table is selected.
                    // In that case CutTable performs the cut, a true return gives 0, and the table
                    // COM object is released afterwards.
                    result = 1;
                    IHTMLDocument2 document = _editor.Design.Document;

                    IHTMLElement table = Common.GetWholeSelectedTable(document);
                    if (table != null)
                    {
                        result = Common.CutTable(document, table) ? 0 : 1;
                        Common.ReleaseComObject(table);
                    }
                }
                else if (isTabEvent)
                {
                    // Tab
                    result = 0; // it isn't going to be handled by the IE itself

                    // With AcceptsTab on, the first matching rule wins. An empty selection outside
                    // a table gets InsertTab with 4. Otherwise a list item goes up one level, an
                    // indentable block gets more indent, or a selection inside a table moves to
                    // the next cell. If none applies, the Tab is still swallowed, because result
                    // is already 0.
                    if (_editor.AcceptsTab)
                    {
                        if (!_editor.Selection.IsInsideTable && _editor.Selection.IsEmpty)
                        {
                            _editor.InsertTab(_editor.Design, 4);
                        }
                        else if (_editor.Selection.List.CanExecute(List.Action.IncreaseLevel))
                        {
                            _editor.Selection.List.Execute(List.Action.IncreaseLevel);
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
                else if (isShiftTabCtlAndXEvent)
                {
                    // Shift+Tab
                    result = 0;

                    // Shift+Tab mirrors the Tab rules in reverse: decrease the list level, then
                    // decrease the indent, then move to the previous table cell. There is no step
                    // that removes an inserted tab, and a key that matches none of these rules is
                    // still swallowed.
                    if (_editor.AcceptsTab)
                    {
                        if (_editor.Selection.List.CanExecute(List.Action.DecreaseLevel))
                        {
                            _editor.Selection.List.Execute(List.Action.DecreaseLevel);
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

                // When AcceptsTab is false, Tab and Shift+Tab move focus through SendTab. This
                // runs after the else-if chain, and with AcceptsTab false that chain changes
                // nothing for these keys, so it only needs to force result to 0.
                if ((isTabEvent || isShiftTabCtlAndXEvent) && !_editor.AcceptsTab)
                {
                    _editor.SendTab(isShiftTabCtlAndXEvent);
                    result = 0;
                }

                return result;
            }
            #endregion

            /// <summary>
            /// Toggles an element over the selection ranges: an applied tag is removed, otherwise
            /// it is applied. Repeated Ctrl+B presses therefore alternate between adding and
            /// removing strong.
            /// </summary>
            private void ProcessFormattingCommand(string command)
            {
                C1TextRange selection = _editor.GetSelectionRanges();
                if (selection.IsTagApplied(command))
                {
                    selection.RemoveTag(command);
                }
                else
                {
                    selection.ApplyTag(command);
                }
            }

            /// <summary>
            /// For any XHTML type other than Transitional this returns at once, so the
            /// already-consumed keystroke has no effect. The style is removed only when it is
            /// applied and its value matches the requested one, ignoring case. For example, an
            /// existing "Underline" matches "underline" and is removed, while any other
            /// text-decoration value leads to ApplyStyle with underline.
            /// </summary>
            private void ProcessStyleFormattingCommand(string propertyName, string propertyValue, C1StyleType type)
            {
                if (_editor.XhtmlType != C1.Win.Xhtml.XhtmlType.Transitional)
                    return;
                C1TextRange selection = _editor.GetSelectionRanges();

                bool needToRemove = false;
                if (selection.IsStyleApplied(propertyName))
                    needToRemove = string.Compare(selection.GetStyleValue(propertyName, type), propertyValue, true) == 0;
                if (!needToRemove)
                {
                    selection.ApplyStyle(propertyName, propertyValue, type);
                }
                else
                {
                    selection.RemoveStyle(propertyName, null);
                }
            }

            /// <summary>
            /// Ctrl+Space is handed to ClearFormatting on the current selection ranges.
            /// </summary>
            private void ClearFormatting()
            {
                _editor.GetSelectionRanges().ClearFormatting();
            }
        }

        /// <summary>
        /// Handles keys in the source view, whose text lives in a separate browser. Only find,
        /// replace, find-next, paste and Tab have actions here; the other formatting shortcuts are
        /// consumed without effect.
        /// </summary>
        internal class SourceModeHotKeyInterceptor : HotKeyInterceptor, IHTMLEditDesigner
        {
            /// <summary>
            /// The browser whose document receives pasted text; when it or its document is null,
            /// paste is left to the browser's default handling.
            /// </summary>
            private C1WebBrowserBase _browser;

            public SourceModeHotKeyInterceptor(NormeRel editor, C1WebBrowserBase browser)
                : base(editor)
            {
                _browser = browser;
            }

            #region IHTMLEditDesigner members
            /// <summary>
            /// Uses the same base-first pattern as the design view, but without selection
            /// synchronization.
            /// </summary>
            int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PreHandleEvent(inEvtDispId, pIEventObj) == 0)
                    return 0;

                return 1;
            }
            int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PostHandleEvent(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PostEditorEventNotify(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            /// <summary>
            /// The flags mirror the design view with two differences: Space is not in the
            /// formatting set, and there is no cut interception, so Ctrl+X reaches the browser
            /// unchanged.
            /// </summary>
            int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (TranslateAccelerator(inEvtDispId, pIEventObj) == 0)
                    return 0;

                int result = 1;

                int keyCode = pIEventObj.keyCode;

                // Ctrl with B, I, K, M, U or L falls in this set and is therefore consumed, but
                // only F and H trigger an action in source mode.
                bool isFormattingCommand = (
                    pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && (keyCode == 0x49 // I
                    || keyCode == 0x42 // B
                    || keyCode == 0x4B // K
                    || keyCode == 0x4D // M
                    || keyCode == 0x46 // F
                    || keyCode == 0x48 // H
                    || keyCode == 0x55 // U
                    || keyCode == 0x4C // L
                    ) // {ctrl} + [i|b|k|m]
                    );

                bool isTabCtlAndXEvent = (
                    pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && keyCode == 0x09
                    ); // {ctrl} + {tab} or {shift} + {ctrl} + {tab}

                bool isShiftTabCtlAndXEvent = (
                    pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x09
                    ); // {shift} + {tab}

                bool isTabEvent = (
                    !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey
                    && pIEventObj.EventType == "keydown"
                    && keyCode == 0x09
                    ); // {tab}

                bool isF3KeyEvent = (
                    !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey
                    && pIEventObj.EventType == "keydown"
                    && keyCode == 114
                    ); // {F3}

                bool isCtrlVEvent = (
                    pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && keyCode == 0x56
                    ); // {ctrl} + {V}

                bool isShiftInsEvent = (
                    pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && keyCode == 0x2D
                    ); // {shift} + {Ins}

                bool isShiftPasteEvent = (isCtrlVEvent || isShiftInsEvent);

                if (isFormattingCommand)
                {
                    result = 0; // it isn't going to be handled by the IE itself

                    if (_editor.KeyboardShortcutsEnabled)
                    {
                        if (keyCode == 0x46 /* F */
                        )
                        {
                            HotKeyInterceptor.ExecuteFind(_editor);
                        }
                        else if (pIEventObj.keyCode == 0x48 /* H */
                        )
                        {
                            HotKeyInterceptor.ExecuteReplace(_editor);
                        }
                    }
                }
                else if (isTabCtlAndXEvent)
                {
                    // Ctrl+Tab or Ctrl+Shift+Tab
                    result = 0;
                    IntPtr key = pIEventObj.ShiftKey ? (IntPtr)Keys.ControlKey : (IntPtr)Keys.ControlKey;
                    Message m = Message.Create(_editor.Parent.Handle, MessageId.WM_KEYDOWN, (IntPtr)Keys.Tab, key);
                    _editor.Parent.PreProcessMessage(ref m);
                }
                else if (isF3KeyEvent)
                {
                    result = 0;
                    if (_editor.KeyboardShortcutsEnabled)
                    {
                        HotKeyInterceptor.ExecuteFindNext(_editor);
                    }
                }
                else if (isShiftPasteEvent)
                {
                    // The paste is taken over only when the source browser and its document exist;
                    // otherwise result stays 1 and the browser pastes by itself.
                    if (_browser != null && _browser.Document != null)
                    {
                        Common.CorrectClipboardBuffer(_editor);
                        // The custom "C1 D2HML Text" format is read first, with plain text as the
                        // fallback when that format is absent or not a string. The paste is still
                        // consumed with result 0 when both are empty, and then nothing is pasted.
                        string buffer = Clipboard.GetData("C1 D2HML Text") as string;
                        if (buffer == null)
                        {
                            buffer = Clipboard.GetText();
                        }

                        if (!string.IsNullOrEmpty(buffer))
                        {
                            Common.ExecuteCommand(_browser.Document, CM.IDM_PASTE, buffer);
                        }
                        result = 0;
                    }
                }
                else if (isTabEvent)
                {
                    // Tab
                    result = 0; // it isn't going to be handled by the IE itself

                    // Tab goes to InsertTab with the editor's Source.WebBrowser and 2, unlike the
                    // design view's 4. There is no list, indent or cell handling here, and
                    // Shift+Tab has no branch, so with AcceptsTab on it returns 1 and the browser
                    // handles it.
                    if (_editor.AcceptsTab)
                    {
                        _editor.InsertTab(_editor.Source.WebBrowser, 2);
                    }
                }

                // This is the same focus-moving rule as the design view, checked after the chain
                // so it overrides result for Tab and Shift+Tab when AcceptsTab is off.
                if (!_editor.AcceptsTab &&
                    (isTabEvent || isShiftTabCtlAndXEvent)
                    )
                {
                    _editor.SendTab(isShiftTabCtlAndXEvent);
                    result = 0;
                }

                return result;
            }
            #endregion
        }

        /// <summary>
        /// Handles keys in preview mode, where the editor only blocks keys and forwards Ctrl+Tab to
        /// the parent. Formatting shortcuts, Backspace and F5 are consumed so the browser cannot
        /// act on them.
        /// </summary>
        private class PreviewModeHotKeyInterceptor : HotKeyInterceptor, IHTMLEditDesigner
        {
            public PreviewModeHotKeyInterceptor(NormeRel editor)
                : base(editor)
            {
            }

            #region IHTMLEditDesigner members
            int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PreHandleEvent(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PostHandleEvent(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (PostEditorEventNotify(inEvtDispId, pIEventObj) == 0)
                    return 0;
                return 1;
            }
            int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (TranslateAccelerator(inEvtDispId, pIEventObj) == 0)
                    return 0;

                int result = 1;

                // Unlike the other modes, H and U are not in this set, so Ctrl+H and Ctrl+U reach
                // the browser.
                bool isRestrictedCommand = (
                    pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && (pIEventObj.keyCode == 0x49 // I
                    || pIEventObj.keyCode == 0x42 // B
                    || pIEventObj.keyCode == 0x4B // K
                    || pIEventObj.keyCode == 0x4D // M
                    || pIEventObj.keyCode == 0x46 // F
                    || pIEventObj.keyCode == 0x4C) // L
                    );

                // Backspace is matched regardless of event type and modifiers, so every event with
                // key code 8 that reaches this point is consumed.
                bool isBackspaceKeyEvent = (
                    pIEventObj.keyCode == 8
                    ); // {backspace}

                bool isTabCtlAndXEvent = (
                    pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x09
                    ); // {ctrl} + {tab} or {shift} + {ctrl} + {tab}

                bool isShiftTabCtlAndXEvent = (
                    pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x09
                    ); // {shift} + {tab}

                bool isTabEvent = (
                    !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 0x09
                    ); // {tab}

                // Ctrl is not excluded, so both F5 and Ctrl+F5 are consumed.
                bool isF5KeyEvent = (
                    !pIEventObj.AltKey && !pIEventObj.ShiftKey
                    && pIEventObj.EventType == "keydown"
                    && pIEventObj.keyCode == 116
                    ); // {F5}

                if (isRestrictedCommand || isTabCtlAndXEvent)
                {
                    result = 0; // it isn't going to be handled by the IE itself
                    // Within the combined branch, only key code 9 is forwarded to the parent as a
                    // Tab WM_KEYDOWN; the restricted letters are just consumed.
                    if (pIEventObj.keyCode == 9
                        )
                    {
                        IntPtr key = pIEventObj.ShiftKey ? (IntPtr)Keys.ControlKey : (IntPtr)Keys.ControlKey;
                        Message m = Message.Create(_editor.Parent.Handle, MessageId.WM_KEYDOWN, (IntPtr)Keys.Tab, key);
                        _editor.Parent.PreProcessMessage(ref m);
                    }
                }
                else if (isBackspaceKeyEvent || isF5KeyEvent)
                {
                    result = 0; // it isn't going to be handled by the IE itself
                }
                // The chain above leaves plain Tab and Shift+Tab at result 1. With AcceptsTab on
                // they stay at 1 and the browser handles them; with it off, focus moves and the
                // key is consumed.
                if (!_editor.AcceptsTab && (isTabEvent || isShiftTabCtlAndXEvent))
                {
                    _editor.SendTab(isShiftTabCtlAndXEvent);
                    result = 0;
                }
                return result;
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds the design browser's live head element from the head of the editor's XML
        /// document, placing the copied content between the editor's own style blocks.
        /// </summary>
        private class HeadTagContentReplacer
        {
            private NormeRel _editor;
            private C1WebBrowserBase _browser;
            private EditorXmlDocument _editorXmlDocument;

            /// <summary>
            /// The editor, its design browser and its XML document are captured once, so the
            /// replacer works against the design browser as it was at construction.
            /// </summary>
            public HeadTagContentReplacer(NormeRel editor)
            {
                this._editor = editor;
                this._browser = editor.Design;
                this._editorXmlDocument = editor._editorXmlDocument;
            }

            /// <summary>
            /// Nothing happens when the XML root is not html, the XML has no head, or the design
            /// document has no head element. Otherwise ReplaceHead runs between LockNotifyChanges
            /// and UnlockNotifyChanges, and the finally block unlocks even if ReplaceHead throws.
            /// </summary>
            public void Execute()
            {
                XmlNode head = GetHeadNode();

                if (head == null)
                {
                    return;
                }

                IHTMLElement headElement = GetHeadElement();
                if (headElement != null)
                {
                    _browser.LockNotifyChanges();
                    try
                    {
                        ReplaceHead(headElement, head);
                    }
                    finally
                    {
                        _browser.UnlockNotifyChanges();
                    }
                    Common.ReleaseComObject(headElement);
                }
            }

            /// <summary>
            /// The root name is compared with html ignoring case. The xhtml prefix is bound to
            /// whatever namespace the root uses, so //xhtml:head finds the first head element in
            /// that namespace at any depth.
            /// </summary>
            private XmlNode GetHeadNode()
            {
                XmlElement docRoot = _editorXmlDocument.Document.DocumentElement;
                if (String.Compare(docRoot.Name, "html", true) != 0)
                {
                    return null;
                }

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(_editorXmlDocument.Document.NameTable);
                nsmgr.AddNamespace("xhtml", docRoot.NamespaceURI);

                XmlNode head = docRoot.SelectSingleNode(
                    "//xhtml:head",
                    nsmgr
                    );
                if (head == null)
                {
                    return null;
                }
                // The deep clone is taken while the document is locked, and ConvertToHTML works
                // only on the clone, so the conversion does not change the editor's stored XML.
                _editorXmlDocument.Lock();
                try
                {
                    XmlNode result = head.CloneNode(true);
                    _editor.XMLValidator.ConvertToHTML(result);
                    return result;
                }
                finally
                {
                    _editorXmlDocument.Unlock();
                }
            }

            /// <summary>
            /// Only direct children of the document element are searched, and the first whose tag
            /// name is head, ignoring case, is returned. Non-matching children are released during
            /// the loop, and the root and collection are released in finally. The returned element
            /// is not released here; Execute releases it.
            /// </summary>
            private IHTMLElement GetHeadElement()
            {
                if (_browser.Document == null)
                {
                    return null;
                }
                IHTMLElement rootElement = (_browser.Document as IHTMLDocument3).documentElement;
                IHTMLElementCollection elements = rootElement.children as IHTMLElementCollection;

                try
                {
                    foreach (IHTMLElement element in elements)
                    {
                        if (String.Compare(element.tagName, "head", true) == 0)
                        {
                            return element;
                        }
                        Common.ReleaseComObject(element);
                    }
                    return null;
                }
                finally
                {
                    Common.ReleaseComObject(rootElement);
                    Common.ReleaseComObject(elements);
                }
            }

            /// <summary>
            /// All existing head children are removed first, so the rebuilt head holds only what
            /// this method appends.
            /// </summary>
            private void ReplaceHead(IHTMLElement headElement, XmlNode head)
            {
                IHTMLDocument2 doc = _browser.Document;
                IHTMLDOMNode headElem = headElement as IHTMLDOMNode;

                // The children are copied first: removing them shifts the live childNodes.
                List<IHTMLDOMNode> oldChildren = new List<IHTMLDOMNode>();
                foreach (IHTMLDOMNode node in headElem.childNodes)
                    oldChildren.Add(node);
                foreach (IHTMLDOMNode node in oldChildren)
                {
                    headElem.removeChild(node);
                }

                // Order matters: the table border, font appearance and iframe border blocks go
                // first, then the document's own head elements, then runtime CSS, custom selection
                // and hyperlink styles. Later blocks come later in the CSS cascade, so they win
                // ties of equal specificity.
                AddStyle(doc, headElem, Const.IDs.TableBordersStyleID, Internal.Const.Styles.TableBordersStyle);
                // A null AppearanceCSS or CustomSelectionCSS becomes an empty string, so these
                // style blocks are still created with their IDs even when they hold no rules.
                AddStyle(doc, headElem, Const.IDs.FontStyleID, _browser.AppearanceCSS ?? string.Empty);
                AddStyle(doc, headElem, Const.IDs.IframeBordersStyleID, Internal.Const.Styles.IframeBordersStyle);

                // Only element children of the XML head are copied; text, comments and other node
                // kinds are skipped. Each element is recreated by name with its attributes, but
                // its child nodes are not copied. Style and title text are set explicitly below.
                foreach (XmlNode node in head)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        IHTMLElement docNode = doc.createElement(node.Name);
                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            docNode.setAttribute(attr.Name, attr.Value, 0);
                        }
                        headElem.appendChild(docNode as IHTMLDOMNode);
                        if (String.Compare(node.Name, "style", true) == 0)
                        {
                            // The style element was just appended, so its sheet is taken as the
                            // last one in styleSheets; the XML element's inner text becomes that
                            // sheet's CSS.
                            Common.GetLastStyleSheet(doc.styleSheets as IHTMLStyleSheetsCollection
                                                    ).cssText = node.InnerText;
                        }
                        else if (String.Compare(node.Name, "title", true) == 0)
                        {
                            docNode.innerText = node.InnerText;
                        }
                    }
                }

                // Unlike the other editor blocks, the runtime style block is added only when CSS
                // has content.
                if (!String.IsNullOrEmpty(_browser.CSS))
                {
                    AddStyle(doc, headElem, Const.IDs.RuntimeStyleID, _browser.CSS);
                }

                AddStyle(doc, headElem, Const.IDs.CustomSelectionStyleID, _browser.CustomSelectionCSS ?? string.Empty);
                AddStyle(doc, headElem, Const.IDs.CustomHyperlinkStyleID, Internal.Const.Styles.CustomHyperlinkStyle);
                // Bookmark tag styling and comment display are refreshed once the new head is
                // complete.
                _browser.RefreshStyleForCustomBookmarkTags();
                _editor.CommentSupport.RefreshAll();
            }

            /// <summary>
            /// Creates a style element with the given id and the text/css type, appends it to the
            /// head, then sets the CSS on the last sheet in the document. This relies on the new
            /// element's sheet being last. The element, the sheet collection and the sheet are
            /// released afterwards.
            /// </summary>
            private void AddStyle(IHTMLDocument2 htmlDocument, IHTMLDOMNode head, string id, string css)
            {
                IHTMLElement stylerElem = htmlDocument.createElement("style");
                stylerElem.setAttribute("id", id, 0);
                stylerElem.setAttribute("type", "text/css", 0);
                IHTMLDOMNode stylerNode = stylerElem as IHTMLDOMNode;
                head.appendChild(stylerNode);

                IHTMLStyleSheetsCollection cssCollection = htmlDocument.styleSheets as IHTMLStyleSheetsCollection;
                IHTMLStyleSheet style = Common.GetLastStyleSheet(cssCollection);
                style.cssText = css;

                Common.ReleaseComObject(stylerElem);
                Common.ReleaseComObject(cssCollection);
                Common.ReleaseComObject(style);
            }
        }

        internal partial class XmlSelectionKeeper
        {
            private NormeRel _editor;
            /// <summary>
            /// Holds the caret's node and, when that node is not text, its neighbouring significant
            /// text nodes; used only when the selection is a single collapsed range at offset 0.
            /// </summary>
            private CursorPosition _cursorPosition;
            /// <summary>
            /// The number of character moves counted from the selection start, 0 after a reset, or
            /// -1 after a failed store.
            /// </summary>
            private int _startSelection;
            /// <summary>
            /// The number of character moves counted from the selection end, 0 after a reset, or -1
            /// after a failed store.
            /// </summary>
            private int _endSelection;
            /// <summary>
            /// Records whether StoreSelection chose the character-count strategy.
            /// </summary>
            private bool _needToRestoreSelectionByC1TextPointers;

            public XmlSelectionKeeper(NormeRel editor)
            {
                _editor = editor;
                _cursorPosition = new CursorPosition();
            }

            /// <summary>
            /// Walks backwards from currentNode, passing lastNode as the bound, and skips non-text
            /// nodes and text the validator treats as insignificant whitespace. The final check
            /// turns any non-text end of the walk into null.
            /// </summary>
            private XmlNode GetPreviousTextNode(XmlNode currentNode, XmlNode lastNode)
            {
                XmlNode textNode = XmlNodeHelper.GetPreviousXmlNode(currentNode, lastNode, true);
                while (textNode != null &&
                    (!XmlNodeHelper.IsTextNode(textNode) || _editor.XMLValidator.IsUnsignificantWhiteSpace(textNode)))
                {
                    textNode = XmlNodeHelper.GetPreviousXmlNode(textNode, lastNode, true);
                }
                if (!XmlNodeHelper.IsTextNode(textNode))
                    return null;
                return textNode;
            }

            /// <summary>
            /// The forward counterpart of GetPreviousTextNode, with the same bound and skipping
            /// rules.
            /// </summary>
            private XmlNode GetNextTextNode(XmlNode currentNode, XmlNode lastNode)
            {
                XmlNode textNode = XmlNodeHelper.GetNextXmlNode(currentNode, lastNode, true);
                while (textNode != null &&
                    (!XmlNodeHelper.IsTextNode(textNode) || _editor.XMLValidator.IsUnsignificantWhiteSpace(textNode)))
                {
                    textNode = XmlNodeHelper.GetNextXmlNode(textNode, lastNode, true);
                }
                if (!XmlNodeHelper.IsTextNode(textNode))
                    return null;
                return textNode;
            }

            /// <summary>
            /// Descends through first children to the deepest first descendant:
            /// &lt;p&gt;&lt;strong&gt;ab&lt;/strong&gt;&lt;/p&gt; gives the text "ab", and
            /// &lt;p&gt;&lt;br/&gt;&lt;/p&gt; gives the br. Neighbouring significant text nodes
            /// inside body are recorded only for a non-text scope, and RestoreCursorPosition falls
            /// back to them if the scope is removed.
            /// </summary>
            private void StoreCursorPosition(XmlNode cursorScope)
            {
                XmlNode node = cursorScope;
                while (node != null && node.ChildNodes.Count > 0)
                {
                    node = node.FirstChild;
                }
                _cursorPosition.Scope = node;

                if (node != null && !XmlNodeHelper.IsTextNode(node))
                {
                    XmlNode body = XmlNodeHelper.GetBodyElement(_editor.Document);
                    _cursorPosition.NextTextNode = GetNextTextNode(node, body);
                    _cursorPosition.PrevTextNode = GetPreviousTextNode(node, body);
                }
            }

            /// <summary>
            /// Tries each source in order. If the scope is still in the document, a text scope gets
            /// the caret at offset 0 and an element only if it has no children. Next comes the
            /// first significant text after the old previous neighbour, then the last before the
            /// old next neighbour. Failing those, when both neighbours are null and body has one
            /// child, body's deepest first descendant is used. A scope that is still present but
            /// now has children yields no destination.
            /// </summary>
            private void RestoreCursorPosition()
            {
                C1TextPointer destination = null;
                if (XmlNodeHelper.IsNodeInDocument(_cursorPosition.Scope))
                {
                    XmlNode scopeNode = _cursorPosition.Scope;
                    if (XmlNodeHelper.IsTextNode(scopeNode))
                    {
                        destination = new C1TextPointer(_editor, scopeNode, 0, (XmlNode)null, (XmlNode)null);
                    }
                    else if (!scopeNode.HasChildNodes)
                    {
                        // An empty element is passed as both trailing node arguments, unlike a
                        // text node, which passes null for them.
                        destination = new C1TextPointer(_editor, scopeNode, 0, scopeNode, scopeNode);
                    }
                }
                else if (XmlNodeHelper.IsNodeInDocument(_cursorPosition.PrevTextNode))
                {
                    XmlNode body = XmlNodeHelper.GetBodyElement(_editor.Document);
                    XmlNode destinationNode = GetNextTextNode(_cursorPosition.PrevTextNode, body);
                    if (XmlNodeHelper.IsTextNode(destinationNode))
                        destination = new C1TextPointer(_editor, destinationNode, 0, (XmlNode)null, (XmlNode)null);
                }
                else if (XmlNodeHelper.IsNodeInDocument(_cursorPosition.NextTextNode))
                {
                    XmlNode body = XmlNodeHelper.GetBodyElement(_editor.Document);
                    XmlNode destinationNode = GetPreviousTextNode(_cursorPosition.NextTextNode, body);
                    if (XmlNodeHelper.IsTextNode(destinationNode))
                        destination = new C1TextPointer(_editor, destinationNode, 0, (XmlNode)null, (XmlNode)null);
                }
                else if (_cursorPosition.PrevTextNode == null && _cursorPosition.NextTextNode == null)
                {
                    XmlNode body = XmlNodeHelper.GetBodyElement(_editor.Document);
                    if (body != null && body.ChildNodes.Count == 1)
                    {
                        XmlNode node = body;
                        while (node != null && node.ChildNodes.Count > 0)
                        {
                            node = node.FirstChild;
                        }

                        if (XmlNodeHelper.IsTextNode(node))
                        {
                            destination = new C1TextPointer(_editor, node, 0, (XmlNode)null, (XmlNode)null);
                        }
                        else if (!node.HasChildNodes)
                        {
                            destination = new C1TextPointer(_editor, node, 0, node, node);
                        }
                    }
                }
                // When no step yields a pointer the current selection is left unchanged; otherwise
                // the caret becomes a collapsed Range whose start and end are the same pointer.
                if (destination != (C1TextPointer)null)
                {
                    var range = new Range(_editor, destination, destination);
                    range.Select();
                }
            }

            /// <summary>
            /// Counts single-character moves from the selection start with false, and from the end
            /// with true, until Move fails. RestoreSelectionByC1TextPointers replays them forward
            /// from the body start and backward from the body end. For example, selecting "lo w" in
            /// "Hello world" stores 3 and 4. The counters are only incremented, so StoreSelection
            /// must zero them first.
            /// </summary>
            private void StoreSelectionByC1TextPointers(C1TextRange selection)
            {
                C1TextPointer pointer;
                pointer = new C1TextPointer(_editor, selection.Start);
                while (pointer.Move(MoveUnit.Character, false))
                {
                    _startSelection++;
                }
                pointer = new C1TextPointer(_editor, selection.End);
                while (pointer.Move(MoveUnit.Character, true))
                {
                    _endSelection++;
                }
            }

            /// <summary>
            /// Spans the body node, normalizes the range, then moves the start forward by
            /// _startSelection characters and the end back by _endSelection. Because each boundary
            /// is measured from its own end of the body, changes inside the selection do not shift
            /// either boundary.
            /// </summary>
            private void RestoreSelectionByC1TextPointers()
            {
                var selection = new Range(_editor);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(_editor.Document.NameTable);
                nsmgr.AddNamespace("xhtml", _editor.Document.DocumentElement.NamespaceURI);
                XmlNode body = _editor.Document.SelectSingleNode(
                    "//xhtml:body", nsmgr
                    );
                selection.MoveToNode(body);
                selection.Normalize();
                selection.StartPosition.Move(MoveUnit.Character, _startSelection);
                selection.EndPosition.Move(MoveUnit.Character, -_endSelection);
                selection.Select();
            }

            /// <summary>
            /// Resets all saved state, then picks one strategy. A single collapsed range at offset
            /// 0 is saved as node references. Anything else is saved as character counts, but only
            /// when NeedToRestoreSelectionByC1TextPointers is true. Any exception resets the cursor
            /// data and sets both counts to -1.
            /// </summary>
            public void StoreSelection()
            {
                _cursorPosition.Reset();
                _startSelection = 0;
                _endSelection = 0;
                _needToRestoreSelectionByC1TextPointers = false;
                try
                {
                    C1TextRange selection = _editor.Selection;
                    // The caret strategy applies only to one range whose start equals its end and
                    // sits at offset 0 of its node.
                    _cursorPosition.IsRequiredRestoring =
                        selection != null && selection.Count == 1 && selection.Start == selection.End && selection.Start.Offset == 0;

                    if (_cursorPosition.IsRequiredRestoring)
                    {
                        StoreCursorPosition(selection.Start.Node);
                    }
                    else
                    {
                        _needToRestoreSelectionByC1TextPointers = NeedToRestoreSelectionByC1TextPointers;
                        if (_needToRestoreSelectionByC1TextPointers)
                        {
                            StoreSelectionByC1TextPointers(selection);
                        }
                    }
                }
                catch
                {
                    _cursorPosition.Reset();
                    _startSelection = -1;
                    _endSelection = -1;
                }
            }
        }
    }
}
