/*
 * Subclasses registered windows by handle so they share one activation state. Each Subclass
 * forwards WM_NCACTIVATE, WM_ACTIVATE, WM_DESTROY and a registered prevent-deactivate message to
 * the manager, which holds the shared flag and the handle dictionary. Handles leave the dictionary
 * on Unregister, on window destruction or on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	class WindowsActivateManager : IDisposable
	{
		#region Subclass class
		/// <summary>
		/// A simple window implementing NativeWindow that filters some window messages for its parent
		/// </summary>
		internal class Subclass : NativeWindow, IDisposable
		{
			/// <summary>
			/// RegisterWindowMessage gives the same ID for this string in every process, so any
			/// window can send this message.
			/// </summary>
			static internal readonly int WM_PREVENTDEACTIVATEMESSAGE = User32.RegisterWindowMessage("WinFormPreventDeactivateMessage");

			WindowsActivateManager _ownerManager;
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="manager">The owner manager</param>
			/// <param name="hWnd">Window handle</param>
			public Subclass(WindowsActivateManager manager, IntPtr hWnd)
			{
				_ownerManager = manager;
				AssignHandle(hWnd);
			}

			/// <summary>
			/// Releases the specified window
			/// </summary>
			public void Dispose()
			{
				ReleaseHandle();
				_ownerManager = null;
			}

			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			protected override void WndProc(ref Message m)
			{
				if (_ownerManager != null)
				{
					switch (m.Msg)// WndMsg
					{
						case (int)Win32.WM_DESTROY:
							//Window is being destroyed.
							//remove this window from management list.
							_ownerManager.RemoveSubclassedWindow(m.HWnd);
							// The handle is removed first so no broadcast targets a dying window;
							// it is released only after the window has processed WM_DESTROY.
							base.WndProc(ref m);
							Dispose();
							return;
						case (int)Win32.WM_NCACTIVATE:
							_ownerManager.OnNCActive(this, ref m);
							// Returns without calling base.WndProc, because OnNCActive already
							// calls DefWndProc with the adjusted message.
							return;
						case (int)Win32.WM_ACTIVATE:
							_ownerManager.OnActive(this, ref m);
							break;
					}

					if (m.Msg == WM_PREVENTDEACTIVATEMESSAGE)
					{
						_ownerManager.OnPreventDeactivateMessage(this, ref m);
						return;
					}
				}

				base.WndProc(ref m);
			}
		}
		#endregion //Subclass class

		bool _preventDeactiveMessage;
		Dictionary<IntPtr, Subclass> _managedWindows = new Dictionary<IntPtr, Subclass>();

		public bool Register(IntPtr windowHandle)
		{
			// Returns false for a zero handle or for one already registered, so a window is never
			// subclassed twice.
			if (windowHandle == IntPtr.Zero)
				return false;
			if (!_managedWindows.ContainsKey(windowHandle))
			{
				_managedWindows[windowHandle] = new Subclass(this, windowHandle);
				return true;
			}
			return false;
		}
		public int Register(IntPtr[] windowHandles)
		{
			if (windowHandles == null)
				return 0;
			int count = 0;
			// Counts only newly subclassed handles. A handle repeated in the array is added once,
			// since its second occurrence is already in the dictionary.
			foreach (var windowHandle in windowHandles)
			{
				if (windowHandle != IntPtr.Zero && !_managedWindows.ContainsKey(windowHandle))
				{
					_managedWindows[windowHandle] = new Subclass(this, windowHandle);
					count++;
				}
			}
			return count;
		}

		public void Unregister(IntPtr windowHandle)
		{
			if (_managedWindows.ContainsKey(windowHandle))
			{
				Subclass sw = _managedWindows[windowHandle];
				_managedWindows.Remove(windowHandle);
				sw.Dispose();
			}
		}
		public void UnregisterAll()
		{
			foreach (var sw in _managedWindows.Values)
			{
				sw.Dispose();
			}
			_managedWindows.Clear();
		}

		void RemoveSubclassedWindow(IntPtr hwnd)
		{
			if (_managedWindows.ContainsKey(hwnd))
			{
				_managedWindows.Remove(hwnd);
			}
		}

		void OnPreventDeactivateMessage(Subclass window, ref Message m)
		{
			// A nonzero LParam turns prevent-deactivate mode on and zero turns it off; the one
			// flag applies to every managed window.
			_preventDeactiveMessage = (m.LParam != IntPtr.Zero);
		}

		/// <summary>
		/// In prevent-deactivate mode, the activation state in the low word of WParam is swapped:
		/// an inactive notice becomes WA_ACTIVE and any other state becomes zero. The rewritten
		/// message then reaches base.WndProc through the break in the Subclass.
		/// </summary>
		void OnActive(Subclass window, ref Message m)
		{
			// http://msdn.microsoft.com/en-us/library/ms646274(VS.85).aspx
			if (_preventDeactiveMessage)
			{
				// Active the caret control
				if (User32.LoWord(m.WParam.ToInt32Unsafe()) == User32.WA_INACTIVE)
				{
					m.WParam = new IntPtr(User32.WA_ACTIVE);
				}
				else
					m.WParam = IntPtr.Zero;
			}
			else
				return;
		}

		void OnNCActive(Subclass window, ref Message m)
		{
			//Fix for double click close item.

			IntPtr handle = m.LParam;
			bool activated = (m.WParam != IntPtr.Zero);
			bool shouldSendNCActivateMessage = true;
			// If the other window in the switch is itself managed, the caption stays active and
			// nothing is broadcast, so moving between managed windows keeps them all drawn as
			// active.
			if (_managedWindows.ContainsKey(handle))
			{
				activated = true;
				shouldSendNCActivateMessage = false;
			}

			// LParam -1 marks a message sent by the broadcast below. It is only applied, with
			// LParam reset to zero, and never rebroadcast, which stops windows echoing the message
			// back and forth.
			if (handle == new IntPtr(-1))
			{
				m.WParam = activated ? new IntPtr(1) : IntPtr.Zero;//1 ==> TRUE
				m.LParam = IntPtr.Zero;
				window.DefWndProc(ref m);
			}
			else
			{
				if (shouldSendNCActivateMessage)
				{
					object discard = null;
					// Every other managed window gets the same state with LParam -1.
					// SendMessageTimeout waits at most 1000 ms per window, so a window that does
					// not respond cannot stall the loop indefinitely.
					foreach (IntPtr hWnd in _managedWindows.Keys)
					{
						//Should not send the message to the same Window.
						//Send message may cause other problems.
						if (hWnd != handle && hWnd != m.HWnd)
							User32.SendMessageTimeout(hWnd, Win32.WM_NCACTIVATE, activated ? new IntPtr(1) : IntPtr.Zero, new IntPtr(-1), 0, 1000, ref discard);
					}
				}
				m.WParam = activated ? new IntPtr(1) : IntPtr.Zero;
				window.DefWndProc(ref m);
			}

			//Default handling returns TRUE if the parent window should draw the active caption as active; otherwise, it returns FALSE.
		}

		#region Dispose

		public void Dispose()
		{
			foreach (var sw in _managedWindows.Values)
			{
				sw.Dispose();
			}
			_managedWindows.Clear();
		}
		#endregion
	}
}
