/*
 * Handles keys in the HTML source view through the MSHTML edit-designer callbacks, after the
 * shared base interceptor runs on each. TranslateAccelerator consumes a set of Ctrl shortcuts,
 * acting only on find and replace. It also forwards Ctrl+Tab to the parent, inserts tabs, runs
 * find-next, and performs paste itself into the browser passed to the constructor. When tabs are
 * not accepted, Tab and Shift+Tab move focus out of the editor.
 */
using System;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using System.Windows.Forms;

namespace C1.Win.NormeRel
{
	public partial class NormeRel
	{

		// We can't process some HotKeys in PreProcessMessage(..) function because
		// the hooked browser eats them. To process it we should use ITranslateAccelerator interface from MSHTML.

		#region SourceModeHotKeyInterceptor
		internal class SourceModeHotKeyInterceptor : HotKeyInterceptor, IHTMLEditDesigner
		{
			/// <summary>
			/// Target of paste commands; when it or its document is null, paste falls through to
			/// the browser's default handling.
			/// </summary>
			private C1.Win.NormeRel.Internal.C1WebBrowserBase m_browser;

			public SourceModeHotKeyInterceptor(NormeRel editor, C1.Win.NormeRel.Internal.C1WebBrowserBase browser)
				: base(editor)
			{
				m_browser = browser;
			}

			int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.PreHandleEvent(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				return 1;
			}

			int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.PostHandleEvent(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				return 1;
			}


			int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.PostEditorEventNotify(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}
				return 1;
			}

			int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
			{
				if (base.TranslateAccelerator(inEvtDispId, pIEventObj) == 0)
				{
					return 0; // break handling
				}

				int retCode = 1;
				int keyCode = pIEventObj.keyCode;
				// Eight Ctrl+letter combinations are consumed; only F (find) and H (replace) act,
				// and only when KeyboardShortcutsEnabled is true.
				bool isCtrlI = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" &&
					(keyCode == 73 || keyCode == 66 || keyCode == 75 || keyCode == 77 || keyCode == 70 || keyCode == 72 || keyCode == 85 || keyCode == 76);

				// Shift is not checked, so Ctrl+Shift+Tab also takes this branch.
				bool isCtrlTab = pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && keyCode == 9;
				bool isShiftTab = pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				bool isTab = !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey && pIEventObj.EventType == "keydown" && keyCode == 9;
				bool isF3 = !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey && pIEventObj.EventType == "keydown" && keyCode == (int)Keys.F3;

				bool isClipboardPresHotKey = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && keyCode == 86;
				bool isClipboardPresHotKey2 = pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && keyCode == 45;
				bool isClipboardPasteHotKey = isClipboardPresHotKey || isClipboardPresHotKey2;

				if (isCtrlI)
				{
					retCode = 0;
					if (_editor.KeyboardShortcutsEnabled)
					{
						if (keyCode == 70)
						{
							NormeRel.HotKeyInterceptor.ExecuteFind(_editor);
						}
						else if (pIEventObj.keyCode == 72)
						{
							NormeRel.HotKeyInterceptor.ExecuteReplace(_editor);
						}
					}
				}
				else if (isCtrlTab)
				{
					retCode = 0;
					IntPtr msgparam = new IntPtr((int)Keys.ControlKey);
					Message m = Message.Create(_editor.Parent.Handle, 0x100, new IntPtr((int)Keys.Tab), msgparam);
					_editor.Parent.PreProcessMessage(ref m);

				}
				else if (isTab)
				{
					retCode = 0;
					if (_editor.AcceptsTab)
					{
						// Inserts into the source browser with width argument 2, unlike the 4 used
						// in the design view.
						_editor.InsertTab( _editor.Source.WebBrowser, 2);
					}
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
					// editors source body process
					if (m_browser != null && m_browser.Document != null)
					{
						// Bringing consistency between DOM model and browser view
						// before we do paste
						Common.CorrectClipboardBuffer(_editor);
						
						// A string stored under the custom "C1 D2HML Text" clipboard format is
						// preferred; plain clipboard text is the fallback.
						string text = Clipboard.GetData("C1 D2HML Text") as string;

						if (text == null)
							text = Clipboard.GetText();

						if (String.IsNullOrEmpty(text) == false)
						{
							// Text goes in through the browser's IDM_PASTE command, so only text
							// is pasted; an empty clipboard pastes nothing, but the key is still
							// consumed.
							Common.ExecuteCommand(m_browser.Document, MSHTML_COMMAND_IDS.IDM_PASTE, (object)text);
						}

						retCode = 0;
					}
				}

				// Shift+Tab is not handled in the chain above, so with AcceptsTab true it returns
				// 1 and reaches the browser.
				if (!_editor.AcceptsTab)
				{
					if ((isTab || isShiftTab))
					{
						_editor.SendTab(isShiftTab);
						retCode = 0;
					}
				}


				return retCode;
			}
		}
		#endregion // SourceModeHotKeyInterceptor
	}
}
