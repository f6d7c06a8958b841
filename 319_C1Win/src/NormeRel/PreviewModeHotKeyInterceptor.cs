/*
 * Filters keys in preview mode through the MSHTML edit-designer callbacks, after the shared base
 * interceptor runs on each. Most callbacks only pass events through. TranslateAccelerator swallows
 * several Ctrl shortcuts, Backspace and F5, forwards Ctrl+Tab to the parent, and moves focus on
 * Tab when tabs are not accepted.
 */
using System;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel
{
	public partial class NormeRel
	{

		// We can't process some HotKeys in PreProcessMessage(..) function because
		// the hooked browser eats them. To process it we should use ITranslateAccelerator interface from MSHTML.

		#region PreviewModeHotKeyInterceptor
		private class PreviewModeHotKeyInterceptor : HotKeyInterceptor, IHTMLEditDesigner
		{

			public PreviewModeHotKeyInterceptor(NormeRel editor)
				: base(editor)
			{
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

				// Ctrl+I, B, K, M, F and L, with no other modifier, are consumed with no action.
				bool isCtrlI = pIEventObj.CtrlKey && !pIEventObj.ShiftKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" &&
					(pIEventObj.keyCode == 73 || pIEventObj.keyCode == 66 || pIEventObj.keyCode == 75
					|| pIEventObj.keyCode == 77 || pIEventObj.keyCode == 70 || pIEventObj.keyCode == 76);

				// Despite its name, this flag matches plain Tab with no modifiers.
				bool isCtrlTab = !pIEventObj.CtrlKey && !pIEventObj.AltKey && !pIEventObj.ShiftKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				// Matches Ctrl+Tab with or without Shift; it is forwarded to the parent as a
				// keydown Tab message.
				bool isCtrlShiftTab = pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				bool isShiftTab = pIEventObj.ShiftKey && !pIEventObj.CtrlKey && !pIEventObj.AltKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == 9;
				// Key code 8 is matched for any event type and any modifiers.
				bool isBackSpace = pIEventObj.keyCode == 8;
				// F5 is swallowed with or without Ctrl.
				bool isF5 = !pIEventObj.AltKey && !pIEventObj.ShiftKey && pIEventObj.EventType == "keydown" && pIEventObj.keyCode == (int)Keys.F5;

				if (isCtrlI || isCtrlShiftTab)
				{
					retCode = 0;
					if (pIEventObj.keyCode == 9)
					{
						IntPtr msgparam = new IntPtr((int)Keys.ControlKey);
						Message m = Message.Create(_editor.Parent.Handle, 0x100, new IntPtr((int)Keys.Tab), msgparam);
						_editor.Parent.PreProcessMessage(ref m);
					}
				}
				else if (isBackSpace || isF5)
				{
					retCode = 0;
				}
				// Plain Tab and Shift+Tab move focus only when AcceptsTab is false; otherwise
				// plain Tab returns 1 and the browser handles it.
				if (!_editor.AcceptsTab)
				{
					if (isCtrlTab || isShiftTab)
					{
						_editor.SendTab(isShiftTab);
						retCode = 0;
					}
				}

				return retCode;
			}
		}
		#endregion // PreviewModeHotKeyInterceptor
	}
}
