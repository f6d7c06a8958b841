// Stand-in for Windows' named file mappings (kernel32 CreateFileMapping, OpenFileMapping, MapViewOfFile,
// UnmapViewOfFile, CloseHandle, lstrcpy, lstrcpyn) that the schema designer's SchemaProcess uses as its
// channel to the host program. The real ones are shared between processes; these are process-local: named
// mappings are kept in a static table, each backed by zeroed unmanaged memory (Marshal.AllocHGlobal) that
// every view of it shares, and a mapping lives while a handle or a view of it is open, as on Windows.
// Only mappings backed by the paging file are made (hFile is not read). Strings are UTF-16. Called members only.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class Kernel32
{
	class Mapping
	{
		public string Name;
		public IntPtr Memory;
		public uint Size;
		public int Handles;
		public int Views;
	}

	static readonly object sync = new object();
	static readonly Dictionary<string, Mapping> named = new Dictionary<string, Mapping>();
	static readonly Dictionary<IntPtr, Mapping> handles = new Dictionary<IntPtr, Mapping>();
	static readonly List<Mapping> mapped = new List<Mapping>();
	static long lastHandle;

	static IntPtr NewHandle(Mapping m)
	{
		lastHandle += 4;
		IntPtr h = new IntPtr(lastHandle);
		handles.Add(h, m);
		m.Handles++;
		return h;
	}

	static void Release(Mapping m)
	{
		if (m.Handles > 0 || m.Views > 0)
			return;
		if (m.Name != null)
			named.Remove(m.Name);
		Marshal.FreeHGlobal(m.Memory);
	}

	/// <summary>Creates the mapping of the given name and size, or opens the one of that name that exists.</summary>
	public static IntPtr CreateFileMapping(uint hFile, uint lpFileMappingAttributes,
		uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, IntPtr lpName)
	{
		string name = lpName == IntPtr.Zero ? null : Marshal.PtrToStringUni(lpName);
		lock (sync)
		{
			Mapping m;
			if (name == null || !named.TryGetValue(name, out m))
			{
				uint size = dwMaximumSizeLow;
				m = new Mapping { Name = name, Size = size, Memory = Marshal.AllocHGlobal((int)size) };
				Marshal.Copy(new byte[size], 0, m.Memory, (int)size);
				if (name != null)
					named.Add(name, m);
			}
			return NewHandle(m);
		}
	}

	/// <summary>Opens the mapping of the given name; IntPtr.Zero when there is none.</summary>
	public static IntPtr OpenFileMapping(uint dwDesiredAccess, int bInheritHandle, IntPtr lpName)
	{
		string name = Marshal.PtrToStringUni(lpName);
		lock (sync)
		{
			Mapping m;
			return named.TryGetValue(name, out m) ? NewHandle(m) : IntPtr.Zero;
		}
	}

	/// <summary>The mapping's memory from the given offset; IntPtr.Zero for a handle that is no mapping.</summary>
	public static IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess,
		uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap)
	{
		lock (sync)
		{
			Mapping m;
			if (!handles.TryGetValue(hFileMappingObject, out m))
				return IntPtr.Zero;
			m.Views++;
			mapped.Add(m);
			return m.Memory + (int)dwFileOffsetLow;
		}
	}

	/// <summary>Closes a view; nonzero on success.</summary>
	public static int UnmapViewOfFile(IntPtr lpBaseAddress)
	{
		lock (sync)
		{
			long a = lpBaseAddress.ToInt64();
			Mapping m = mapped.Find(v => a >= v.Memory.ToInt64() && a < v.Memory.ToInt64() + v.Size);
			if (m == null)
				return 0;
			mapped.Remove(m);
			m.Views--;
			Release(m);
			return 1;
		}
	}

	/// <summary>Closes a mapping handle; nonzero on success.</summary>
	public static int CloseHandle(IntPtr hObject)
	{
		lock (sync)
		{
			Mapping m;
			if (!handles.TryGetValue(hObject, out m))
				return 0;
			handles.Remove(hObject);
			m.Handles--;
			Release(m);
			return 1;
		}
	}

	/// <summary>Copies at most count - 1 characters of lpString2 to lpString1 and ends them with a null; returns lpString1.</summary>
	public static IntPtr lstrcpyn(IntPtr lpString1, IntPtr lpString2, int count)
	{
		int i = 0;
		for (; i < count - 1; i++)
		{
			short c = Marshal.ReadInt16(lpString2, 2 * i);
			if (c == 0)
				break;
			Marshal.WriteInt16(lpString1, 2 * i, c);
		}
		if (count > 0)
			Marshal.WriteInt16(lpString1, 2 * i, 0);
		return lpString1;
	}

	/// <summary>Copies lpString2 with its null to lpString1; returns lpString1.</summary>
	public static IntPtr lstrcpy(IntPtr lpString1, IntPtr lpString2)
	{
		return lstrcpyn(lpString1, lpString2, int.MaxValue);
	}
}
