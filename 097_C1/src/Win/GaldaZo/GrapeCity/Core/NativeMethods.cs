using System;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZo.GrapeCity.Core
{

	/// <summary>Processing corresponding to hook</summary>
	/// <param name="code">A hook code</param>
	/// <param name="wParam">The WPARAM value passed to the hooked procedure</param>
	/// <param name="lParam">The LPARAM value passed to the hooked procedure</param>
	/// <returns>Return value</returns>
	/// <remarks>
	/// <para>The value obtained by <see cref="UnsafeNativeMethods.CallNextHookEx"/> function
	/// is returned for <paramref name="code"/> &lt; <see cref="HookCode.Action"/>.</para>
	/// <para>When processing concerned for <paramref name="code"/> = <see cref="HookCode.Action"/>,</para>
	/// <para>In WH_KEYBOARD hook, return 1 if it is not performing the next procedure.</para>
	/// <para>In WH_GETMESSAGE hook, if true of wParam argument is 0, there will be no processing.</para>
	/// <para>In WH_CALLWNDPROC, WH_MOUSE, WH_JOURNALRECORD, WH_DEBUG hook, 0 is returned.</para>
	/// <para>For other hook, see the specification.</para>
	/// </remarks>
	internal delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

	/// <summary>Type of Hook(#388)</summary>
	internal enum HookType
	{
		/// <summary>WH_JOURNALRECORD(#0)</summary>
		JournalRecord = 0,

		/// <summary>WH_JOURNALPLAYBACK(#1)</summary>
		JournalPlayback = 1,

		/// <summary>WH_KEYBOARD(#2)</summary>
		Keyboard = 2,

		/// <summary>WH_GETMESSAGE(#3)</summary>
		GetMessage = 3,

		/// <summary>WH_CALLWNDPROC(#4)</summary>
		CallWindowProcedure = 4,

		/// <summary>WH_CBT(#5)</summary>
		ComputerBasedTraining = 5,

		/// <summary>WH_SYSMSGFILTER(#6)</summary>
		SystemMessageFilter = 6,

		/// <summary>WH_MOUSE(#7)</summary>
		Mouse = 7,

		/// <summary>WH_HARDWARE(#8)</summary>
		Hardware = 8,

		/// <summary>WH_DEBUG(#9)</summary>
		Debug = 9,

		/// <summary>WH_SHELL(#10)</summary>
		Shell = 10,

		/// <summary>WH_FOREGROUNDIDLE(#11)</summary>
		ForegroundIdle = 11,

		/// <summary>WH_CALLWNDPROCRET(#12)</summary>
		CallWindowProcedureReturn = 12,

		/// <summary>WH_KEYBOARD_LL(#13)</summary>
		KeyboardLowLevel = 13,

		/// <summary>WH_MOUSE_LL(#14)</summary>
		MouseLowLevel = 14
	}

	/// <summary>Hook code(#388-393)</summary>
	internal enum HookCode
	{
		/// <summary>HC_ACTION(#0)</summary>
		Action = 0,
		/// <summary>HC_GETNEXT(#1)</summary>
		GetNext = 1,
		/// <summary>HC_SKIP(#2)</summary>
		Skip = 2,
		/// <summary>HC_NOREMOVE(#3)</summary>
		NoRemove = 3,
		/// <summary>HCBT_SYSMODALON(#4)</summary>
		SystemModalOn = 4,
		/// <summary>HCBT_SYSMODALOFF(#5)</summary>
		SystemModalOff = 5
	}
}
