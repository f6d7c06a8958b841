/*
 * Declares the uxtheme.dll entry points used for themed painting. They cover the theme probes read
 * by IsThemesActive and the open, draw and close calls that m_paintThemedEx makes around each
 * paint.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;

namespace C1.Win.C1ScrollBar
{
	partial class C1ScrollBar
	{
		/// <summary>
		/// SuppressUnmanagedCodeSecurity skips the runtime's per-call security stack walk for these
		/// imports.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		private static class UxTheme
		{
			[DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground", ExactSpelling = true)]
			internal extern static int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref ThemeIds.NativeRect pRect, IntPtr pClipRect);

			[DllImport("uxtheme.dll", EntryPoint = "IsAppThemed", ExactSpelling = true)]
			internal extern static bool IsAppThemed();

			[DllImport("uxtheme.dll", EntryPoint = "IsThemeActive", ExactSpelling = true)]
			internal extern static bool IsThemeActive();

			/// <summary>
			/// Unicode marshaling matches the wide-character class list parameter. The caller
			/// passes a null window handle and closes any non-zero result with CloseThemeData.
			/// </summary>
			[DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", ExactSpelling = true, CharSet = CharSet.Unicode)]
			internal extern static IntPtr OpenThemeData(IntPtr hWnd, String pszClassList);

			[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData", ExactSpelling = true)]
			internal extern static int CloseThemeData(IntPtr hTheme);
		}
	}
}
