// Stand-in for the Windows shell and user32 calls the taskbar pack makes (the process and window
// application ids, the recent documents, shell items from paths, saving shortcuts, flashing a taskbar
// button, the registered "taskbar button created" message, the task dialog) and the native structures
// and flags of the taskbar list. The real ones are Windows 7 (shell32, user32, comctl32) calls; here they
// keep what is asked of them so the pack's code runs where there is no Windows shell. Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public static class NativeTaskbar
{
	/// <summary>The explicit application id of this process, null until set.</summary>
	public static string ProcessAppId;
	/// <summary>The application id set on each window.</summary>
	public static readonly Dictionary<IntPtr, string> WindowAppIds = new Dictionary<IntPtr, string>();
	/// <summary>The recent documents added without an application id.</summary>
	public static readonly List<string> RecentDocs = new List<string>();
	/// <summary>The windows asked to flash, with the count asked.</summary>
	public static readonly List<object> Flashed = new List<object>();
	/// <summary>The shortcuts saved, by file name.</summary>
	public static readonly Dictionary<string, IShellLink> SavedLinks = new Dictionary<string, IShellLink>();
	/// <summary>The dialogs asked for.</summary>
	public static readonly List<object> Dialogs = new List<object>();

	public static int GetCurrentProcessExplicitAppUserModelID(out string appId)
	{
		appId = ProcessAppId;
		return appId == null ? unchecked((int)0x80004005) : 0;
	}

	public static void SetCurrentProcessExplicitAppUserModelID(string appId)
	{
		ProcessAppId = appId;
	}

	public static void SetWindowProperty(IntPtr hwnd, ref PropertyKey key, string value)
	{
		WindowAppIds[hwnd] = value;
	}

	public static void SHAddToRecentDocs(string path)
	{
		RecentDocs.Add(path);
	}

	public static void SHAddToRecentDocsShellItem(IShellItem item, string appId)
	{
		ShellDestinations.For(appId).Recent.Add(item);
	}

	public static void SHAddToRecentDocsDestinationObject(IShellLink link, string appId)
	{
		ShellDestinations.For(appId).Recent.Add(link);
	}

	/// <summary>Fails (E_FAIL) for a path that names no file or folder.</summary>
	public static int SHCreateItemFromParsingName(string path, IntPtr bindContext, ref Guid riid, out IShellItem item)
	{
		IShellItemPath pathItem;
		int hr = SHCreateItemPathFromParsingName(path, bindContext, ref riid, out pathItem);
		item = pathItem;
		return hr;
	}

	public static int SHCreateItemPathFromParsingName(string path, IntPtr bindContext, ref Guid riid, out IShellItemPath item)
	{
		item = File.Exists(path) || Directory.Exists(path) ? new ShellItemObject(path) : null;
		return item != null ? 0 : unchecked((int)0x80004005);
	}

	public static void SetAppIdForShellLink(IShellLink link, string appId)
	{
		PropertyKey key = PropertyKey.AppIdPropertyKey;
		((IPropertyStore)link).SetValue(ref key, new PropVariantHolder(appId));
		((IPropertyStore)link).Commit();
	}

	public static void SaveShellLink(IShellLink link, string fileName)
	{
		SavedLinks[fileName] = link;
	}

	public static bool FlashWindowEx<T>(ref T info)
	{
		Flashed.Add(info);
		return true;
	}

	/// <summary>Records the dialog asked for; with no shell to show it, answers E_NOTIMPL.</summary>
	public static int TaskDialogIndirect(object config, out int button, out int radioButton, out bool verificationChecked)
	{
		Dialogs.Add(config);
		button = 0;
		radioButton = 0;
		verificationChecked = false;
		return unchecked((int)0x80004001);
	}

	/// <summary>Messages sent to a task dialog window.</summary>
	public static readonly List<int[]> SentMessages = new List<int[]>();

	public static IntPtr SendMessage(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam)
	{
		SentMessages.Add(new int[] { message, wParam.ToInt32(), lParam.ToInt32() });
		return IntPtr.Zero;
	}
}

/// <summary>Window messages of the taskbar.</summary>
public static class Native
{
	public const int WM_COMMAND = 0x0111;
	public const int THBN_CLICKED = 0x1800;
	/// <summary>The registered "TaskbarButtonCreated" message; registered messages take ids from 0xC000, and
	/// this stand-in registers no other.</summary>
	public static readonly int WM_TaskbarButtonCreated = 0xC000;
}

/// <summary>A thumbnail toolbar button as the taskbar list takes it.</summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ThumbButtonInternal
{
	public const int MaskBitmap = 0x1, MaskIcon = 0x2, MaskTooltip = 0x4, MaskFlags = 0x8;
	public const int FlagEnabled = 0x0, FlagDisabled = 0x1, FlagDismissOnClick = 0x2, FlagNoBackground = 0x4, FlagHidden = 0x8;
	public int Mask;
	public int Id;
	public int Bitmap;
	public IntPtr Icon;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
	public string Tip;
	public int Flags;
}

/// <summary>The state given to an MDI tab on the taskbar.</summary>
public enum TaskbarTabActiveState
{
	None = 0,
}

/// <summary>The properties of an MDI tab on the taskbar.</summary>
[Flags]
public enum TaskbarTabProperty
{
	Default = 0,
	UseAppThumbnailAlways = 1,
	UseAppThumbnailWhenActive = 2,
	UseAppPeekAlways = 4,
	UseAppPeekWhenActive = 8,
}

/// <summary>The kind of a file-information record.</summary>
public enum NativeAttributes
{
	None = 0,
}

/// <summary>The attribute bits of a file-information record.</summary>
[Flags]
public enum NativeFlags
{
	None = 0,
}

/// <summary>A task dialog icon: one of the common icon ids or an icon handle.</summary>
public struct TaskDialogIcon
{
	public IntPtr Value;

	public TaskDialogIcon(int commonIconId)
	{
		Value = new IntPtr(commonIconId);
	}
}
