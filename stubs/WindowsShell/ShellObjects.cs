// Stand-in for the Windows shell COM objects the taskbar pack uses for its jump list (the shell link,
// shell item, property store, object array and collection, custom destination list, application and
// known destinations). The real ones live in shell32 and exist on Windows 7 and later only; here they are
// plain C# interfaces and classes that keep what is set on them, so the pack's code runs where there is no
// Windows shell. Enum arguments the pack declares for itself are taken as System.Enum. Called members only.
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>Interface identifiers handed to the shell calls.</summary>
public static class ShellNativeGuids
{
	public static Guid IID_IUNKNOWN = new Guid("00000000-0000-0000-C000-000000000046");
	public static Guid IID_IOBJECTARRAY = new Guid("92CA9DCD-5622-4BBA-A805-5E9F541BD8C9");
	public static Guid IID_ISHELLITEM = new Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE");
	public static Guid IID_ISHELLITEM2 = new Guid("7E9FB0D3-919F-4307-AB2E-9B1860310C93");
}

/// <summary>A shell property key: a format id and a property id.</summary>
public struct PropertyKey
{
	public Guid FormatId;
	public int PropertyId;

	public PropertyKey(Guid formatId, int propertyId)
	{
		FormatId = formatId;
		PropertyId = propertyId;
	}

	public static PropertyKey PKEY_Title = new PropertyKey(new Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 2);
	public static PropertyKey PKEY_IsSeparator = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 6);
	public static PropertyKey AppIdPropertyKey = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 5);
}

/// <summary>Holds one property value (a string or a flag) on its way to or from a property store.</summary>
public sealed class PropVariantHolder : IDisposable
{
	internal object Value;

	public PropVariantHolder()
	{
	}

	public PropVariantHolder(bool value)
	{
		Value = value;
	}

	public PropVariantHolder(string value)
	{
		Value = value;
	}

	public string GetString()
	{
		return Value as string;
	}

	public void Dispose()
	{
		Value = null;
	}
}

public interface IPropertyStore
{
	int GetValue(ref PropertyKey key, PropVariantHolder value);
	void SetValue(ref PropertyKey key, PropVariantHolder value);
	void Commit();
}

public interface IShellItem
{
	/// <summary>Returns 0 when both items stand for the same thing.</summary>
	int Compare(IShellItem other, Enum hint);
}

public interface IShellItemPath : IShellItem
{
	string GetDisplayName(Enum nameKind);
}

public interface IShellLink
{
	void SetPath(string path);
	void GetPath(StringBuilder file, int maxPath, IntPtr findData, Enum flags);
	void SetShowCmd(uint showCommand);
	uint GetShowCmd();
	void SetWorkingDirectory(string dir);
	void GetWorkingDirectory(StringBuilder dir, int maxPath);
	void SetArguments(string args);
	void GetArguments(StringBuilder args, int maxPath);
	void SetIconLocation(string iconPath, int iconIndex);
	void GetIconLocation(StringBuilder iconPath, int maxPath, out int iconIndex);
	void SetDescription(string description);
	void GetDescription(StringBuilder description, int maxName);
}

public interface IObjectArray
{
	void GetCount(out uint count);
	void GetAt(uint index, ref Guid riid, out object value);
}

public interface IObjectCollection : IObjectArray
{
	void AddObject(object value);
}

public interface ICustomDestinationList
{
	void SetAppID(string appId);
	object BeginList(out uint minSlots, ref Guid riid);
	int AppendCategory(string category, IObjectArray items);
	void AppendKnownCategory(Enum category);
	int AddUserTasks(IObjectArray tasks);
	void CommitList();
	void DeleteList(string appId);
	void AbortList();
}

public interface IApplicationDestinations
{
	void SetAppID(string appId);
	void RemoveDestination(object item);
	void ClearList();
}

public interface IKnownDestinations
{
	void SetAppID(string appId);
	object EnumerateKnownDestinations(Enum category, uint flags, ref Guid riid);
}

/// <summary>A shell item for a file path.</summary>
public class ShellItemObject : IShellItemPath
{
	public readonly string Path;

	public ShellItemObject(string path)
	{
		Path = path;
	}

	public int Compare(IShellItem other, Enum hint)
	{
		ShellItemObject item = other as ShellItemObject;
		return item != null && string.Equals(item.Path, Path, StringComparison.OrdinalIgnoreCase) ? 0 : 1;
	}

	public string GetDisplayName(Enum nameKind)
	{
		return Path;
	}
}

/// <summary>A shell link (shortcut) with its property store.</summary>
public class ShellLinkObject : IShellLink, IPropertyStore
{
	private string _path = string.Empty, _dir = string.Empty, _args = string.Empty, _iconPath = string.Empty, _description = string.Empty;
	private int _iconIndex;
	private uint _showCommand;
	private readonly Dictionary<PropertyKey, object> _pending = new Dictionary<PropertyKey, object>();
	public readonly Dictionary<PropertyKey, object> Properties = new Dictionary<PropertyKey, object>();

	public void SetPath(string path) { _path = path ?? string.Empty; }
	public void GetPath(StringBuilder file, int maxPath, IntPtr findData, Enum flags) { Put(file, _path); }
	public void SetShowCmd(uint showCommand) { _showCommand = showCommand; }
	public uint GetShowCmd() { return _showCommand; }
	public void SetWorkingDirectory(string dir) { _dir = dir ?? string.Empty; }
	public void GetWorkingDirectory(StringBuilder dir, int maxPath) { Put(dir, _dir); }
	public void SetArguments(string args) { _args = args ?? string.Empty; }
	public void GetArguments(StringBuilder args, int maxPath) { Put(args, _args); }
	public void SetIconLocation(string iconPath, int iconIndex) { _iconPath = iconPath ?? string.Empty; _iconIndex = iconIndex; }
	public void GetIconLocation(StringBuilder iconPath, int maxPath, out int iconIndex) { Put(iconPath, _iconPath); iconIndex = _iconIndex; }
	public void SetDescription(string description) { _description = description ?? string.Empty; }
	public void GetDescription(StringBuilder description, int maxName) { Put(description, _description); }

	public int GetValue(ref PropertyKey key, PropVariantHolder value)
	{
		object v;
		if (!Properties.TryGetValue(key, out v))
			return 1; // S_FALSE: no such value
		value.Value = v;
		return 0;
	}

	public void SetValue(ref PropertyKey key, PropVariantHolder value)
	{
		_pending[key] = value.Value;
	}

	/// <summary>Values set are saved to the link only here.</summary>
	public void Commit()
	{
		foreach (KeyValuePair<PropertyKey, object> pair in _pending)
			Properties[pair.Key] = pair.Value;
		_pending.Clear();
	}

	private static void Put(StringBuilder sb, string value)
	{
		sb.Length = 0;
		sb.Append(value.Length < sb.Capacity ? value : value.Substring(0, sb.Capacity - 1));
	}
}

/// <summary>An array of shell objects that can be added to.</summary>
public class ObjectCollectionClass : IObjectCollection
{
	public readonly List<object> Items = new List<object>();

	public void AddObject(object value) { Items.Add(value); }
	public void GetCount(out uint count) { count = (uint)Items.Count; }
	public void GetAt(uint index, ref Guid riid, out object value) { value = Items[(int)index]; }
}

/// <summary>
/// The jump lists of this machine, by application id: what the shell shows for each, and what the user
/// removed from it (the shell hands that back on the next BeginList).
/// </summary>
public static class ShellDestinations
{
	public sealed class JumpList
	{
		public readonly List<object> Tasks = new List<object>();
		public readonly List<KeyValuePair<string, List<object>>> Categories = new List<KeyValuePair<string, List<object>>>();
		public readonly List<string> KnownCategories = new List<string>();
		public readonly List<object> RemovedByUser = new List<object>();
		public readonly List<object> Recent = new List<object>();
		public readonly List<object> Frequent = new List<object>();
	}

	public static readonly Dictionary<string, JumpList> Lists = new Dictionary<string, JumpList>();

	public static JumpList For(string appId)
	{
		JumpList list;
		if (!Lists.TryGetValue(appId ?? string.Empty, out list))
			Lists[appId ?? string.Empty] = list = new JumpList();
		return list;
	}
}

/// <summary>Builds a jump list in one session (BeginList ... CommitList) and puts it in place on commit.</summary>
public class CustomDestinationListClass : ICustomDestinationList
{
	/// <summary>The number of items a jump list shows.</summary>
	public const uint Slots = 10;
	private string _appId = NativeTaskbar.ProcessAppId ?? string.Empty;
	private ShellDestinations.JumpList _building;

	public void SetAppID(string appId) { _appId = appId ?? string.Empty; }

	public object BeginList(out uint minSlots, ref Guid riid)
	{
		minSlots = Slots;
		_building = new ShellDestinations.JumpList();
		ObjectCollectionClass removed = new ObjectCollectionClass();
		removed.Items.AddRange(ShellDestinations.For(_appId).RemovedByUser);
		return removed;
	}

	public int AppendCategory(string category, IObjectArray items)
	{
		_building.Categories.Add(new KeyValuePair<string, List<object>>(category, new List<object>(((ObjectCollectionClass)items).Items)));
		return 0;
	}

	public void AppendKnownCategory(Enum category) { _building.KnownCategories.Add(category.ToString()); }

	public int AddUserTasks(IObjectArray tasks)
	{
		_building.Tasks.AddRange(((ObjectCollectionClass)tasks).Items);
		return 0;
	}

	public void CommitList()
	{
		ShellDestinations.JumpList current = ShellDestinations.For(_appId);
		_building.RemovedByUser.AddRange(current.RemovedByUser);
		_building.Recent.AddRange(current.Recent);
		_building.Frequent.AddRange(current.Frequent);
		ShellDestinations.Lists[_appId] = _building;
		_building = null;
	}

	public void DeleteList(string appId)
	{
		ShellDestinations.JumpList list = ShellDestinations.For(appId ?? _appId);
		list.Tasks.Clear();
		list.Categories.Clear();
	}

	public void AbortList() { _building = null; }
}

/// <summary>The recent and frequent items of an application.</summary>
public class ApplicationDestinationsClass : IApplicationDestinations
{
	private string _appId = string.Empty;

	public void SetAppID(string appId) { _appId = appId ?? string.Empty; }

	public void RemoveDestination(object item)
	{
		ShellDestinations.JumpList list = ShellDestinations.For(_appId);
		list.Recent.Remove(item);
		list.Frequent.Remove(item);
	}

	public void ClearList()
	{
		ShellDestinations.JumpList list = ShellDestinations.For(_appId);
		list.Recent.Clear();
		list.Frequent.Clear();
	}
}

/// <summary>Lists the recent (category value 0) or frequent items of an application.</summary>
public class KnownDestinationsClass : IKnownDestinations
{
	private string _appId = string.Empty;

	public void SetAppID(string appId) { _appId = appId ?? string.Empty; }

	public object EnumerateKnownDestinations(Enum category, uint flags, ref Guid riid)
	{
		ShellDestinations.JumpList list = ShellDestinations.For(_appId);
		ObjectCollectionClass items = new ObjectCollectionClass();
		items.Items.AddRange(Convert.ToInt32(category) == 0 ? list.Recent : list.Frequent);
		return items;
	}
}
