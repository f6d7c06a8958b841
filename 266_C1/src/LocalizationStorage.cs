/*
 * Persists editor settings and builds an in-memory tree of localizable strings for a resource
 * assembly. SettingsStore2 turns typed values (ints, bools, enums, rectangles, string lists) into
 * raw objects and leaves the storage to subclasses. RegistrySettingsStore keeps those values in
 * the current user's registry, with a subkey per screen resolution for layout values.
 * ResourceRoot.LoadFromProject fills a tree of ContainerNode/TypeNode groups and
 * StringResourceNode leaves by reflecting over static string properties and Control types, then
 * attaches per-culture StringValues read from .resx files. Edits mark values Modified and update
 * counters on their CultureEntry, and SaveFiles writes one .resx per culture through
 * CultureWriter, syncs project items and saves the project.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Text;
using System.Windows.Forms.Design;
using System.Collections.Generic;
using System.Globalization;
using Win32 = Microsoft.Win32;
using C1.Win.Localization.Design;

#region SettingsStore2

/// <summary>
/// Base for a two-level settings store. The "stored" accessors (ReadStoredValue/WriteStoredValue)
/// address product-wide values. The plain accessors (ReadValue/WriteValue) address values that a
/// subclass may scope further, as RegistrySettingsStore does by screen resolution. Getters return
/// the default when the raw value is null.
/// </summary>
abstract class SettingsStore2
{
	#region ** fields

	/// <summary>
	/// Suffixes for a string list saved as separate values: for propName "Recent" the count goes to
	/// "Recent_Count" and item i to "Recent_i", e.g. "Recent_0".
	/// </summary>
	private const string    RecordProp_NewStringsCount  = "_Count";
	private const string    RecordProp_NewString        = "{0}_{1}";
	private string          _appname;

	#endregion

	#region ** initializing
	public SettingsStore2(string appName)
	{
		_appname = appName;
	}

	#endregion

	#region ** common

	protected abstract object ReadValue(string propName);

	protected abstract void WriteValue(string propName, object value);

	protected abstract object ReadStoredValue(string propName);

	protected abstract void WriteStoredValue(string propName, object value);

	#endregion

	#region ** public operations

	public abstract bool HasValue(string propName);

	public abstract bool HasGlobalValue(string key);

	/// <summary>
	/// Enums are stored as their member name. Enum.Parse throws if the stored text names no member,
	/// and any non-string raw value yields the default.
	/// </summary>
	public object GetStoredEnum(string propName, object defaultValue, Type enumType)
	{
		object ret = ReadStoredValue(propName);

		string s = ret as string;
		if (s != null)
		{
			return Enum.Parse(enumType, s);
		}

		return defaultValue;
	}

	public void SetStoredEnum(string propName, object value, Type enumType)
	{
		WriteStoredValue(propName, Enum.GetName(enumType, value));
	}

	/// <summary>
	/// A non-null raw value must be a string, or the cast throws InvalidCastException; GetStoredInt
	/// and GetInt have the same rule for ints.
	/// </summary>
	public string GetStoredString(string propName, string defaultValue)
	{
		object val = ReadStoredValue(propName);
		if (val != null)
			return (string)val;
		return defaultValue;
	}

	public void SetStoredString(string propName, string value)
	{
		WriteStoredValue(propName, value);
	}

	public int GetStoredInt(string propName, int defaultValue)
	{
		object val = ReadStoredValue(propName);
		if (val != null)
			return (int)val;
		return defaultValue;
	}

	public void SetStoredInt(string propName, int value)
	{
		WriteStoredValue(propName, value);
	}

	/// <summary>
	/// Clears destination first, so an absent list leaves it empty. Reads only indexes 0 to count-1
	/// and skips entries that read back null.
	/// </summary>
	public void GetStoredStringList(string propName, IList destination)
	{
		destination.Clear();

		int count = GetStoredInt(propName + RecordProp_NewStringsCount, 0);
		if (count == 0)
		{
			return;
		}

		for (int i = 0; i < count; i++)
		{
			string s = GetStoredString(string.Format(RecordProp_NewString, propName, i), null);
			if (s != null)
			{
				destination.Add(s);
			}
		}
	}

	/// <summary>
	/// Items that are not strings are neither written nor counted. Item keys use the source index,
	/// and the count is written after the items.
	/// </summary>
	public void SetStoredStringList(string propName, IList source)
	{
		int count = 0;
		for (int i = 0; i < source.Count; i++)
		{
			string s = source[i] as string;
			if (s != null)
			{
				SetStoredString(string.Format(RecordProp_NewString, propName, i), s);
				count++;
			}
		}

		SetStoredInt(propName + RecordProp_NewStringsCount, count);
	}

	public int GetInt(string propName, int defaultValue)
	{
		object val = ReadValue(propName);
		if (val != null)
			return (int)val;
		return defaultValue;
	}

	public void SetInt(string propName, int value)
	{
		WriteValue(propName, value);
	}

	/// <summary>
	/// Booleans are kept as ints: SetBool writes 1 or 0, and only 1 reads back as true. A stored
	/// non-int value makes the cast throw.
	/// </summary>
	public bool GetBool(string propName, bool defaultValue)
	{
		object val = ReadValue(propName);
		if (val != null)
			return (int)val == 1;
		return defaultValue;
	}

	public void SetBool(string propName, bool value)
	{
		WriteValue(propName, value ? 1 : 0);
	}

	public bool GetStoredBool(string key, bool defaultValue)
	{
		object val = ReadStoredValue(key);

		if (val != null)
			return (int)val == 1;
		return defaultValue;
	}

	public void SetStoredBool(string key, bool value)
	{
		WriteStoredValue(key, value ? 1 : 0);
	}

	public object GetEnum(string key, object defaultValue, Type enumType)
	{
		object ret = ReadValue(key);

		string s = ret as string;
		if (s != null)
		{
			return Enum.Parse(enumType, s);
		}

		return defaultValue;
	}

	public void SetEnum(string key, object value, Type enumType)
	{
		WriteValue(key, Enum.GetName(enumType, value));
	}

	/// <summary>
	/// Text that does not split into four integers is treated as missing, and the default is
	/// returned.
	/// </summary>
	public Rectangle GetRectangle(string propName, Rectangle defaultValue)
	{
		string one = ReadValue(propName) as string;
		if (one != null)
		{
			Rectangle two;
			if (GeometryFormat.TryParseRectangle(one, out two))
			{
				return two;
			}
		}

		return defaultValue;
	}

	public void SetRectangle(string propName, Rectangle value)
	{
		WriteValue(propName, GeometryFormat.FormatRectangle(value));
	}

	/// <summary>
	/// WindowState is always saved, but Bounds only in the Normal state, so the bounds of a
	/// maximized or minimized window never overwrite the last normal bounds.
	/// </summary>
	public void SaveWindowState(Form win)
	{
		SetEnum("WindowState", win.WindowState, typeof(FormWindowState));

		if (win.WindowState == FormWindowState.Normal)
		{
			SetRectangle("Bounds", win.Bounds);
		}
	}

	/// <summary>
	/// Bounds are applied before WindowState, so a window restored as maximized gets the saved
	/// normal bounds first; each value falls back to the form's current one.
	/// </summary>
	public void RestoreWindowState(Form win)
	{
		win.Bounds = GetRectangle("Bounds", win.Bounds);
		win.WindowState = (FormWindowState)GetEnum("WindowState", win.WindowState, typeof(FormWindowState));
	}

	#endregion

	#region ** properties

	public string ProductName
	{
		get
		{
			return _appname;
		}
	}

	public Size ScreenSize
	{
		get
		{
			return Screen.PrimaryScreen.Bounds.Size;
		}
	}

	/// <summary>
	/// Key part naming the primary screen's size; a 1920 by 1080 screen gives "1920x1080".
	/// </summary>
	public string ScreenResolution
	{
		get
		{
			Size screenSize = ScreenSize;

			return string.Format("{0}x{1}", screenSize.Width, screenSize.Height);
		}
	}

	#endregion

	#region ** GeometryFormat

	/// <summary>
	/// Converts geometry to and from comma-separated integer text with a fixed number format, so
	/// the stored text does not depend on the current culture.
	/// </summary>
	private class GeometryFormat
	{
		public static NumberFormatInfo InvariantFormat = new NumberFormatInfo();

		static GeometryFormat()
		{
			InvariantFormat.NumberDecimalSeparator = ".";
			InvariantFormat.CurrencyDecimalSeparator = ".";
		}

		/// <summary>
		/// Rectangle(10, 20, 300, 200) becomes "10,20,300,200".
		/// </summary>
		public static string FormatRectangle(Rectangle rect)
		{
			return string.Format(InvariantFormat, "{0},{1},{2},{3}",
				rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Fails unless the text has exactly four comma-separated parts that all parse as Int32.
		/// Both "10,20,300" and "10,20,x,200" leave rect as Rectangle.Empty and return false.
		/// </summary>
		public static bool TryParseRectangle(string inStr, out Rectangle rect)
		{
			rect = Rectangle.Empty;

			string[] arr = inStr.Split(',');
			if (arr.Length != 4)
			{
				return false;
			}
			int x, y, cx, cy;
			if (!Int32.TryParse(arr[0], NumberStyles.Any, InvariantFormat, out x) ||
				!Int32.TryParse(arr[1], NumberStyles.Any, InvariantFormat, out y) ||
				!Int32.TryParse(arr[2], NumberStyles.Any, InvariantFormat, out cx) ||
				!Int32.TryParse(arr[3], NumberStyles.Any, InvariantFormat, out cy))
			{
				return false;
			}
			rect.X = x;
			rect.Y = y;
			rect.Width = cx;
			rect.Height = cy;
			return true;
		}

		public static string FormatSize(Size size)
		{
			return string.Format(InvariantFormat, "{0},{1}",
				size.Width, size.Height);
		}

		/// <summary>
		/// Same rules as TryParseRectangle, but with two parts: width, then height.
		/// </summary>
		public static bool TryParseSize(string inStr, out Size size)
		{
			size = Size.Empty;

			string[] arr = inStr.Split(',');
			if (arr.Length != 2)
			{
				return false;
			}
			int cx, cy;
			if (!Int32.TryParse(arr[0], NumberStyles.Any, InvariantFormat, out cx) ||
				!Int32.TryParse(arr[1], NumberStyles.Any, InvariantFormat, out cy))
			{
				return false;
			}
			size.Width = cx;
			size.Height = cy;
			return true;
		}
	}
	#endregion
}

#endregion

#region RegistrySettingsStore

/// <summary>
/// Keeps stored values under a per-product subkey of HKEY_CURRENT_USER and plain values under a
/// further subkey named by ScreenResolution, so window layout is remembered per resolution.
/// </summary>
class RegistrySettingsStore : SettingsStore2
{
	#region ** initializing

	public RegistrySettingsStore(string appName)
		: base(appName)
	{
	}

	#endregion

	#region ** registry

	/// <summary>
	/// Opens the key read-only without creating it. A missing key or any exception gives null,
	/// which the base getters turn into their defaults.
	/// </summary>
	protected override object ReadStoredValue(string propName)
	{
		try
		{
			Win32.RegistryKey key = Win32.Registry.CurrentUser.OpenSubKey(
				string.Format(@"Software\VelteNor\{0}", ProductName));

			if (key == null)
			{
				return null;
			}

			return key.GetValue(propName, null);
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// CreateSubKey creates the product key path on the first write. Any exception is swallowed, so
	/// a failed write is silent.
	/// </summary>
	protected override void WriteStoredValue(string propName, object value)
	{
		try
		{
			Win32.RegistryKey key = Win32.Registry.CurrentUser.CreateSubKey(
				string.Format(@"Software\VelteNor\{0}", ProductName));

			if (key == null)
			{
				return;
			}

			key.SetValue(propName, value);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Same as ReadStoredValue, but in the resolution subkey. After a change of screen resolution,
	/// previously saved layout values read as missing.
	/// </summary>
	protected override object ReadValue(string propName)
	{
		try
		{
			Win32.RegistryKey key = Win32.Registry.CurrentUser.OpenSubKey(
				string.Format(@"Software\VelteNor\{0}\{1}", ProductName, ScreenResolution));

			if (key == null)
			{
				return null;
			}

			return key.GetValue(propName, null);
		}
		catch
		{
			return null;
		}
	}

	protected override void WriteValue(string propName, object value)
	{
		try
		{
			Win32.RegistryKey key = Win32.Registry.CurrentUser.CreateSubKey(
				string.Format(@"Software\VelteNor\{0}\{1}", ProductName, ScreenResolution));

			if (key == null)
			{
				return;
			}

			key.SetValue(propName, value);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Unlike the read methods, this has no try/catch, so registry exceptions reach the caller.
	/// </summary>
	public override bool HasValue(string propName)
	{
		Win32.RegistryKey key = Win32.Registry.CurrentUser.OpenSubKey(
			string.Format(@"Software\VelteNor\{0}\{1}", ProductName, ScreenResolution));

		if (key == null)
		{
			return false;
		}

		return key.GetValue(propName, null) != null;
	}

	/// <summary>
	/// Checks the product-wide key used by the stored accessors, not the resolution subkey.
	/// </summary>
	public override bool HasGlobalValue(string key)
	{
		Win32.RegistryKey regKey = Win32.Registry.CurrentUser.OpenSubKey(
			string.Format(@"Software\VelteNor\{0}", ProductName));

		if (regKey == null)
		{
			return false;
		}

		return regKey.GetValue(key, null) != null;
	}


	#endregion
}

#endregion

#region Item

#region ResourceNode
/// <summary>
/// Node of the string tree. Key is the node's own name segment, and Parent links upward toward a
/// ResourceRoot. Subclasses hide FullPath with new members of other types (lists or a Type), so the
/// dotted path is reached only through a ResourceNode reference.
/// </summary>
abstract class ResourceNode
{
	#region ** fields
	public ResourceNode Parent;
	public string Key;
	public string DisplayName;
	#endregion

	#region ** initializing
	public ResourceNode(ResourceNode parent, string name)
	{
		Parent = parent;
		Key = name;
	}
	public ResourceNode(ResourceNode parent, Type type, string name, string displayName)
		: this(parent, name)
	{
		DisplayName = displayName;
	}
	#endregion

	#region ** operations

	public abstract void CollectLeaves(List<StringResourceNode> destination);

	/// <summary>
	/// Images are keyed by the node's class name, so all nodes of one class share a single image
	/// added on first use; name receives Key.
	/// </summary>
	public virtual void RegisterImage(System.Windows.Forms.ImageList imgListReal, out string name, out string displayName)
	{
		name = Key;
		displayName = GetType().Name;
		if (!imgListReal.Images.ContainsKey(displayName))
		{
			imgListReal.Images.Add(displayName, Icon);
		}
	}

	#endregion

	#region ** properties

	/// <summary>
	/// Joins keys with dots from the node up to, but excluding, the ResourceRoot. A leaf "Text"
	/// under TypeNode "MainForm" under FormsNode "Forms" gives "Forms.MainForm.Text". This is the
	/// resource key written to and matched in .resx files.
	/// </summary>
	public string FullPath
	{
		get
		{
			StringBuilder ret = new StringBuilder(Key);
			for (ResourceNode cur = Parent; cur != null && !(cur is ResourceRoot); cur = cur.Parent)
			{
				ret.Insert(0, '.');
				ret.Insert(0, cur.Key);
			}
			return ret.ToString();
		}
	}

	public abstract bool IsDirty
	{
		get;
	}

	public abstract System.Drawing.Image Icon
	{
		get;
	}
	#endregion

}
#endregion

#region NodeList
class NodeList : List<ResourceNode>
{
	#region ** operations
	/// <summary>
	/// Uses the property names that LocalizableTypeRules returns for ownerType and attribute. Adds
	/// a leaf to destination's child list for each name that is a public, readable string instance
	/// property with a non-empty value, and that value becomes the leaf's default text. A null
	/// owner adds nothing.
	/// </summary>
	private void AddProperties(object owner, System.Type ownerType, System.Type itemsType, object attribute, ContainerNode destination)
	{
		if (owner == null)
		{
			return;
		}

		string[] str = LocalizableTypeRules.GetLocalizableProperties(ownerType, attribute);

		if (str == null || str.Length == 0)
		{
			return;
		}

		foreach (string propName in str)
		{
			PropertyInfo pi = ownerType.GetProperty(propName, BindingFlags.Instance | BindingFlags.Public);

			if ((pi != null) && pi.CanRead && (pi.PropertyType == typeof(string)))
			{
				string v = pi.GetValue(owner, null) as string;

				if ((v != null) && (v.Length > 0))
				{
					destination.FullPath.Add(new StringResourceNode(destination, itemsType, propName, v, string.Empty));
				}
			}
		}
	}

	/// <summary>
	/// Declared fields of itemSrc's type (public and non-public, not inherited) become TypeNodes
	/// named without an "m_" prefix, so "m_caption" becomes "caption". A field without the end-user
	/// attribute contributes only its own string properties. A field with a non-excluding attribute
	/// and a non-null value is walked recursively, and that call adds its group into itemDstGroup's
	/// list. itemDstGroup itself is added to this list only if it gathered children.
	/// </summary>
	internal void CollectMembers(ContainerNode itemsGroup, ContainerNode itemDstGroup, object itemSrc, System.Type localizationCollectionsType, object attribute)
	{
		//создаем представление для свойств типа string
		System.Type itemsType = itemSrc.GetType();   //тип owner

		AddProperties(itemSrc, itemsType, localizationCollectionsType, attribute, itemDstGroup);

		foreach (FieldInfo svfiChild in itemsType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			string nameTmp = svfiChild.Name.StartsWith("m_") ? svfiChild.Name.Substring(2) : svfiChild.Name;
			object attrTmp = NodeAttributes.FindEndUserLocalizeAttribute(svfiChild.GetCustomAttributes(false));

			object value = svfiChild.GetValue(itemSrc);

			TypeNode gfTmp = new TypeNode(itemDstGroup, nameTmp, svfiChild.FieldType);

			//если у поля нет атрибутов
			if (attrTmp == null)
			{
				AddProperties(value, svfiChild.FieldType, localizationCollectionsType, attrTmp, gfTmp);

				// The cast reaches ContainerNode.FullPath, the child list, because
				// TypeNode.FullPath hides it with the Type.
				if (((ContainerNode)gfTmp).FullPath.Count > 0)
				{
					//и добавляем
					itemDstGroup.FullPath.Add(gfTmp);
				}
			}
			else if (value != null && !NodeAttributes.ShouldExclude(attrTmp))
			{
				itemDstGroup.FullPath.CollectMembers(itemDstGroup, gfTmp, value, localizationCollectionsType, attrTmp);
			}
		}

		if (itemDstGroup.FullPath.Count > 0)
		{
			Add(itemDstGroup);
		}
	}

	/// <summary>
	/// Only types with a non-excluding end-user attribute and a parameterless constructor of any
	/// visibility are used. A throwaway instance is created to read default property values and is
	/// disposed afterward. Its TypeNode, named by the type's short name, is added here only if
	/// CollectMembers found strings.
	/// </summary>
	internal void AddFormControl(FormsNode itemsRootGroup, System.Type basicType, System.Type localizationCollectionsType)
	{
		object attribute = NodeAttributes.FindEndUserLocalizeAttribute(basicType.GetCustomAttributes(false));

		if (attribute == null || NodeAttributes.ShouldExclude(attribute))
		{
			return;
		}

		ConstructorInfo constructor = basicType.GetConstructor(
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
			null, new System.Type[] { }, null);

		if (constructor == null)
		{
			return;
		}

		using (Control control = (Control)constructor.Invoke(null))
		{
			TypeNode grpTmp = new TypeNode(itemsRootGroup, basicType.Name, basicType);
			CollectMembers(itemsRootGroup, grpTmp, control, localizationCollectionsType, attribute);
		}
	}

	/// <summary>
	/// Adds a leaf for each public static string property that is read-only and has a non-excluding
	/// end-user attribute. The property's current value becomes the default, and the attribute's
	/// description becomes the display name. Each public nested type becomes a ContainerNode
	/// subgroup, filled recursively and kept only if non-empty.
	/// </summary>
	internal void AddStaticProperties(ContainerNode itemsGroup, System.Type staticType)
	{
		//создаем список Item'ов со строками

		PropertyInfo[] properties = staticType.GetProperties(BindingFlags.Static | BindingFlags.Public);
		if (properties != null)
		{
			foreach (PropertyInfo pi in properties)
			{
				if (pi.CanRead && !pi.CanWrite && pi.PropertyType == typeof(string))
				{
					object attr = NodeAttributes.FindEndUserLocalizeAttribute(pi.GetCustomAttributes(false));

					if (attr != null && !NodeAttributes.ShouldExclude(attr))
					{
						string strDesc = attr == null ? string.Empty : NodeAttributes.GetLocalizedDescription(attr);

						string value = pi.GetValue(null, null) as string;

						StringResourceNode item = new StringResourceNode(itemsGroup, staticType, pi.Name, value, strDesc);
						this.Add(item);
					}
				}
			}
		}

		//создаем список для вложенных классов
		System.Type[] nestedTypes = staticType.GetNestedTypes(BindingFlags.Static | BindingFlags.Public);
		if (nestedTypes != null)
		{
			foreach (System.Type t in nestedTypes)
			{
				ContainerNode subgroup = new ContainerNode(itemsGroup, t.Name);
				subgroup.FullPath.AddStaticProperties(subgroup, t);
				if (subgroup.FullPath.Count > 0)
				{
					this.Add(subgroup);
				}
			}
		}
	}

	/// <summary>
	/// Walks dot-separated segments through ContainerNode children: "Forms.MainForm.Text" looks up
	/// "Forms", then "MainForm" in its list, then "Text". Returns null when an intermediate segment
	/// is missing or is not a container. A key without dots is looked up directly in this list.
	/// </summary>
	public ResourceNode FindByPath(string itemFilteredName)
	{
		string[] names = itemFilteredName.Split('.');

		NodeList curGrp = this;

		for (int i = 0; i < names.Length - 1; i++)
		{
			ContainerNode grp = curGrp.FindByKey(names[i]) as ContainerNode;
			if (grp == null)
			{
				return null;
			}
			curGrp = grp.FullPath;
		}

		return curGrp.FindByKey(names[names.Length - 1]);
	}

	/// <summary>
	/// Linear search that returns the first child with an equal Key, or null.
	/// </summary>
	public ResourceNode FindByKey(string name)
	{
		foreach (ResourceNode item in this)
		{
			if (item.Key == name)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Flattens the subtree into destination depth first, in list order.
	/// </summary>
	public void CollectStringNodes(List<StringResourceNode> destination)
	{
		foreach (ResourceNode item in this)
		{
			item.CollectLeaves(destination);
		}
	}

	#endregion

	#region ** properties

	public bool HasModifiedNodes
	{
		get
		{
			foreach (ResourceNode item in this)
			{
				if (item.IsDirty)
				{
					return true;
				}
			}
			return false;
		}
	}
	#endregion
}
#endregion

#region StringResourceNode
/// <summary>
/// Leaf for one localizable string. The default text comes from code, and FullPath holds the
/// StringValues for the cultures.
/// </summary>
class StringResourceNode : ResourceNode
{
	#region ** fields
	private string _defaultValue;
	private StringValueList _values = new StringValueList();
	#endregion

	#region ** initialization

	public StringResourceNode(ResourceNode parent, System.Type type, string name, string defaultValue, string displayName)
		: base(parent, type, name, displayName)
	{
		_defaultValue = defaultValue;
	}

	#endregion

	#region ** operations

	public override void CollectLeaves(List<StringResourceNode> destination)
	{
		destination.Add(this);
	}

	#endregion

	#region ** properties

	public new StringValueList FullPath
	{
		get
		{
			return _values;
		}
	}

	/// <summary>
	/// Never null; a null default reads as an empty string.
	/// </summary>
	public string Text
	{
		get
		{
			if (_defaultValue != null)
			{
				return _defaultValue;
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Dirty when any culture's value carries the Modified flag.
	/// </summary>
	public override bool IsDirty
	{
		get
		{
			foreach (StringValue sv in _values)
			{
				if ((sv.State & ContentFlags.Modified) != 0)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override Image Icon
	{
		get
		{
			return NodeAttributes.Images.Images[1];
		}
	}
	#endregion
}
#endregion

#region StringValue
/// <summary>
/// Text of one leaf in one culture. ContentFlags record whether it was loaded from a file, created
/// blank for a newly added culture, or edited. Changes update two counters on its CultureEntry:
/// Rank for values that are loaded or edited, and Id for modified values.
/// </summary>
class StringValue
{
	#region ** fields
	private CultureEntry _parent;
	private string _value;
	private ContentFlags _auto;
	#endregion

	#region ** initialization
	/// <summary>
	/// A value read from a .resx file starts in the Loaded state.
	/// </summary>
	public StringValue(CultureEntry parent, string value)
	{
		_parent = parent;
		_value = value;
		_auto = ContentFlags.Loaded;
	}

	/// <summary>
	/// A blank placeholder for a culture starts as Created, and its Text reads empty until set.
	/// </summary>
	public StringValue(CultureEntry parent)
	{
		_parent = parent;
		_auto = ContentFlags.Created;
	}
	#endregion

	#region ** properties

	public CultureEntry Entry
	{
		get
		{
			return _parent;
		}
	}

	public string Text
	{
		get
		{
			if (_value != null)
			{
				return _value;
			}

			return string.Empty;
		}
		// Assigning the same string is ignored. The first edit of a Created value increments the
		// entry's Rank. Adding Modified means the state no longer equals Created, so later edits
		// don't count again. The State setter turns the first Modified into an Id increment.
		set
		{
			if (_value == value)
			{
				return;
			}

			_value = value;

			if (_auto == ContentFlags.Created)
			{
				_parent.Rank++;
			}

			State |= ContentFlags.Modified;
		}
	}

	public ContentFlags State
	{
		get
		{
			return _auto;
		}
		// Keeps the entry's Id in step with its Modified values: adding the flag increments Id,
		// removing it decrements Id, and other flag changes leave Id alone.
		set
		{
			if (_auto == value)
			{
				return;
			}

			if ((_auto & ContentFlags.Modified) != (value & ContentFlags.Modified))
			{
				if ((_auto & ContentFlags.Modified) != 0)
				{
					_parent.Id--;
				}
				else
				{
					_parent.Id++;
				}
			}

			_auto = value;
		}
	}
	#endregion
}
#endregion

#region StringValueList
class StringValueList : List<StringValue>
{
	#region ** operations

	/// <summary>
	/// Cultures are compared with ==, which for CultureInfo compares references, so a value is
	/// found only through the same instance its entry holds. Returns -1 when none matches.
	/// </summary>
	public int IndexOfCulture(System.Globalization.CultureInfo culture)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].Entry.Culture == culture)
			{
				return i;
			}
		}
		return -1;
	}

	public StringValue FindCulture(System.Globalization.CultureInfo culture)
	{
		int i = IndexOfCulture(culture);

		if (i < 0)
		{
			return null;
		}

		return this[i];
	}

	/// <summary>
	/// Removes only the first match; does nothing when the culture is absent.
	/// </summary>
	public void RemoveCulture(System.Globalization.CultureInfo culture)
	{
		int i = IndexOfCulture(culture);

		if (i < 0)
		{
			return;
		}

		RemoveAt(i);
	}

	/// <summary>
	/// Use instead of Add so the entry's counters stay in step: a Modified value raises Id, and any
	/// value whose state is not exactly Created raises Rank.
	/// </summary>
	public void AddValue(StringValue sv)
	{
		Add(sv);

		if ((sv.State & ContentFlags.Modified) != 0)
		{
			sv.Entry.Id++;
		}

		if (sv.State != ContentFlags.Created)
		{
			sv.Entry.Rank++;
		}
	}

	#endregion
}
#endregion

#region ContainerNode
/// <summary>
/// Group node whose children live in FullPath, which hides the base dotted path with the child
/// NodeList.
/// </summary>
class ContainerNode : ResourceNode
{
	#region ** fields
	private NodeList _items = new NodeList();
	#endregion
	#region ** initialization
	public ContainerNode(ResourceNode parent, string name)
		: base(parent, name)
	{
	}
	#endregion

	#region ** operations

	public override void CollectLeaves(List<StringResourceNode> destination)
	{
		_items.CollectStringNodes(destination);
	}

	#endregion

	#region ** properties

	public new NodeList FullPath
	{
		get
		{
			return _items;
		}
	}

	/// <summary>
	/// Dirty when any descendant is dirty; the recursion ends at leaves.
	/// </summary>
	public override bool IsDirty
	{
		get
		{
			foreach (ResourceNode item in _items)
			{
				if (item.IsDirty)
				{
					return true;
				}
			}
			return false;
		}
	}

	public override Image Icon
	{
		get
		{
			return NodeAttributes.Images.Images[0];
		}
	}
	#endregion
}
#endregion

#region FormsNode
class FormsNode : ContainerNode
{
	#region ** initialization
	public FormsNode(ResourceNode parent, string name)
		: base(parent, name)
	{
	}

	#endregion

	#region ** properties
	public override Image Icon
	{
		get
		{
			return NodeAttributes.Images.Images[8];
		}
	}

	#endregion
}
#endregion

#region TypeNode
/// <summary>
/// Group for a class or field that remembers its Type for the icon; FullPath here returns that
/// Type.
/// </summary>
class TypeNode : ContainerNode
{
	#region ** fields
	private System.Type _type;
	#endregion

	#region ** initialization
	public TypeNode(ResourceNode parent, string name, System.Type type)
		: base(parent, name)
	{
		_type = type;
	}
	#endregion

	#region ** properties

	public new System.Type FullPath
	{
		get
		{
			return _type;
		}
	}

	/// <summary>
	/// Walks from the type up its base chain, stopping before object, and looks in each type's
	/// assembly for an embedded resource named "&lt;FullName&gt;.bmp". For Ns.MainForm it first
	/// tries "Ns.MainForm.bmp". Falls back to shared image 7, and a new image is loaded on every
	/// read.
	/// </summary>
	public override Image Icon
	{
		get
		{
			Image ret = null;

			System.Type typ = _type;

			System.IO.Stream svStream = null;

			for (; svStream == null && typ != typeof(object); typ = typ.BaseType)
			{
				svStream = typ.Assembly.GetManifestResourceStream(string.Format("{0}.bmp", typ.FullName));
			}

			if (svStream == null)
			{
				ret = NodeAttributes.Images.Images[7];
			}
			else
			{
				ret = Image.FromStream(svStream);
			}

			return ret;
		}
	}

	/// <summary>
	/// Keys by the type's full name instead of the class name, so each distinct type gets its own
	/// image.
	/// </summary>
	public override void RegisterImage(System.Windows.Forms.ImageList imgListReal, out string name, out string displayName)
	{
		name = Key;
		displayName = _type.FullName;
		if (!imgListReal.Images.ContainsKey(displayName))
		{
			imgListReal.Images.Add(displayName, Icon);
		}
	}
	#endregion

}
#endregion

#region ResourceRoot
/// <summary>
/// Top of the tree. Its children are the static string groups plus a "Forms" node, and FullPath
/// here returns the CultureEntry list for the cultures currently loaded or added.
/// </summary>
class ResourceRoot : ContainerNode
{
	#region ** fields

	private CultureEntryList _devices = new CultureEntryList();

	#endregion

	#region ** initialization
	public ResourceRoot()
		: base(null, DesignLocalizationStrings.StringsDesigner.AllStringsCaption)
	{
	}
	#endregion

	#region ** operations

	/// <summary>
	/// Derives the culture from the file name and registers its entry before opening the file, so
	/// the culture stays listed even if reading fails. Each string entry whose key resolves through
	/// FindByPath to a leaf gets a Loaded value. Other keys and non-string values are ignored, and
	/// errors are shown in a message box, not rethrown.
	/// </summary>
	private void LoadResourceXML(string resXFile)
	{
		try
		{
			CultureEntry dvc = new CultureEntry(NodeAttributes.GetCultureFromFileName(resXFile), 0, 0);
			_devices.Add(dvc);

			FileStream fs = new FileStream(resXFile, FileMode.Open, FileAccess.Read);
			try
			{
				ResXResourceReader rr = new ResXResourceReader(fs);
				try
				{
					foreach (DictionaryEntry de in rr)
					{
						string value = de.Value as string;

						string name = de.Key as string;

						if ((value != null) && (name != null))
						{
							StringResourceNode itemTmp = base.FullPath.FindByPath(name) as StringResourceNode;
							if (itemTmp != null)
							{
								itemTmp.FullPath.AddValue(new StringValue(dvc, value));
							}
						}
					}
				}
				finally
				{
					rr.Close();
				}
			}
			finally
			{
				fs.Close();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(string.Format(DesignLocalizationStrings.Localizer.LoadResXStringsException, resXFile, ex.Message), DesignLocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// Writes one .resx per culture into the project's resource folder. Only values whose state is
	/// not exactly Created are written, so a culture with no loaded or edited values gets no file,
	/// and the cleanup pass removes its existing project item. Returns false if any file was
	/// skipped or failed, and saves the project only when every file succeeded.
	/// </summary>
	public bool SaveFiles(AssemblyResources cultures, ProjectEntry project)
	{
		System.Collections.Generic.List<StringResourceNode> items = new System.Collections.Generic.List<StringResourceNode>();
		base.FullPath.CollectStringNodes(items);

		if (items.Count == 0)
		{
			return true;	//не сохраняем ничего
		}

		ProjectItem curFolder = new ProjectItem();

		project.TryGetResourceFolder(true, ref curFolder);
		
		string curFolderPath = curFolder.FileName;

		Dictionary<CultureInfo, CultureWriter> files = new Dictionary<CultureInfo, CultureWriter>();

		//flag for exception (if there are no exceptions = true)
		bool bAllFilesSaved = true;

		//write all files
		try
		{
			foreach (StringResourceNode item in items)
			{
				foreach (StringValue sv in item.FullPath)
				{
					if (sv.State != ContentFlags.Created)
					{
						CultureInfo ci = sv.Entry.Culture;
						string shortFile = cultures.GetResourceFileName(ci);
						// First value for a culture: searches the folder's 1-based item collection
						// for an item with the same file name, compared case-insensitively. If
						// none matches, curProjectItem stays the new ProjectItem.
						if (!files.ContainsKey(ci))
						{
							ProjectItem curProjectItem = new ProjectItem();

							//iterate over existing project files
							ProjectItems curFolderProjectItems = curFolder.ProjectItems;
							int fileCount = curFolderProjectItems.Count;
							for (int fileIndex = 1; fileIndex <= fileCount; fileIndex++)
							{
								curFolderProjectItems = curFolder.ProjectItems;
								ProjectItem checkProjectItem = curFolderProjectItems[fileIndex];
								if (checkProjectItem.FileName != null && Path.GetFileName(checkProjectItem.FileName).ToLower() == shortFile.ToLower())
								{
									curProjectItem = checkProjectItem;
									break;
								}
							}

							//create new entry and init it with item
							string fileName = curFolderPath + shortFile;
							files[ci] = new CultureWriter(fileName, curProjectItem);
						}
						// The cast selects ResourceNode.FullPath, the dotted key, since
						// StringResourceNode.FullPath hides it with the value list.
						files[ci].AddResource(((ResourceNode)item).FullPath, sv.Text);
						// Keeps only the Modified bit and then clears it, so saved values stop
						// counting as dirty, and the State setter decrements the entry's Id.
						ContentFlags state = sv.State & ContentFlags.Modified;
						sv.State = state;
						if (state != 0)
						{
							sv.State &= ~ContentFlags.Modified;
							sv.State &= ~ContentFlags.Created;
						}
					}
				}
			}

			//save files
			foreach (CultureWriter file in files.Values)
			{
				// Generate must run before WriteFile so the writer's buffered resources reach the
				// memory stream.
				file.Generate();

				try
				{
					FileAttributes fAttr = FileAttributes.Normal;

					// A read-only file is written only after the user agrees to clear the
					// attribute, and the attribute is restored after writing. Declining marks the
					// save as incomplete and skips both this file and its project registration.
					if (File.Exists(file.FilePath))
					{
						fAttr = File.GetAttributes(file.FilePath);

						if ((fAttr & FileAttributes.ReadOnly) != 0)
						{
							if (MessageBox.Show(string.Format(DesignLocalizationStrings.RootResourceGroup.ReadOnlyFile, file.FilePath),
								DesignLocalizationStrings.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								//set file attributes
								File.SetAttributes(file.FilePath, fAttr & ~FileAttributes.ReadOnly);
							}
							else //if file is read-only - cancel
							{
								bAllFilesSaved = false;
								continue;
							}
						}
					}

					//write data to file
					file.WriteFile();

					if ((fAttr & FileAttributes.ReadOnly) != 0)
					{
						//restore read-only attribute, if it was set
						File.SetAttributes(file.FilePath, fAttr);
					}
				}
				catch (Exception ex)
				{
					// A write error also skips adding the file to the project.
					bAllFilesSaved = false;
					MessageBox.Show(string.Format(DesignLocalizationStrings.RootResourceGroup.Errors.SaveToFile, file.FilePath, ex.Message),
						DesignLocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					continue;
				}

				//add file to project (if not yet added)
				ProjectItem checkedProjectItem = file.ProjectItem;
				// Files that matched no existing project item are added to the folder.
				if (!checkedProjectItem.Initialized)
				{
					ProjectItems curFolderProjectItems = curFolder.ProjectItems;
					curFolderProjectItems.AddFromFileCopy(file.FilePath);
				}
			}

			//removing unnecessary resources
			int i = 1;
			while (i <= curFolder.ProjectItems.Count)
			{
				ProjectItem folderStart = curFolder.ProjectItems[i];
				string currentfolderItem = folderStart.FileName;

				//null - default folder. skip in this case
				if (currentfolderItem != null)
				{
					CultureInfo tempCulture;
					if (cultures.TryParseResourceName(currentfolderItem, out tempCulture) && !files.ContainsKey(tempCulture))
					{
						folderStart.Remove();
					}
					else
					{
						i++;
					}
				}
				else
				{
					i++;
				}
			}

			if (bAllFilesSaved)
			{
				//save document (only if there are no errors detected while saving)
				project.Project.Save();
			}

			return bAllFilesSaved;
		}
		finally
		{
			//close all open files
			foreach (CultureInfo culture in files.Keys)
			{
				// Disposing each writer also disposes its project item.
				files[culture].Dispose();
			}
		}

	}

	/// <summary>
	/// Rebuilds the tree from scratch in this order: static string properties of
	/// resources.ResourceType, then a Forms group of Control types in the assembly, then values
	/// from the project's .resx files. The last step needs the tree already built, since values
	/// attach only to existing leaves. With a null project, only the default texts are loaded.
	/// </summary>
	public void LoadFromProject(AssemblyResources resources, ProjectEntry project)
	{
		base.FullPath.Clear();
		_devices.Clear();

		base.FullPath.AddStaticProperties(this, resources.ResourceType);

		FormsNode forms = new FormsNode(this, "Forms");

		System.Type[] types;
		try
		{
			types = resources.Assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException ex)
		{
			// Types that failed to load appear as null entries. IsAssignableFrom returns false for
			// null, so the loop below skips them.
			types = ex.Types;
		}

		foreach (System.Type type in types)
		{
			if (typeof(Control).IsAssignableFrom(type))
			{
				forms.FullPath.AddFormControl(forms, type, resources.ResourceType);
			}
		}

		if (forms.FullPath.Count > 0)
		{
			base.FullPath.Add(forms);
		}

		if (project != null)
		{
			List<string> resXFiles = project.GetResourceFiles(resources);
			if (resXFiles != null)
			{
				foreach (string resXFile in resXFiles)
				{
					LoadResourceXML(resXFile);
				}
			}
		}
	}

	/// <summary>
	/// Ignores a culture that is already present. Otherwise every leaf gets a blank Created value,
	/// which adds nothing to the entry's Rank or Id until edited.
	/// </summary>
	public void AddCulture(CultureInfo culture)
	{
		if (_devices.IndexOfCulture(culture) != -1)
		{
			return;
		}

		CultureEntry dvc = new CultureEntry(culture, 0, 0);
		_devices.Add(dvc);

		List<StringResourceNode> items = new List<StringResourceNode>();
		CollectLeaves(items);

		foreach (StringResourceNode item in items)
		{
			item.FullPath.AddValue(new StringValue(dvc));
		}
	}

	/// <summary>
	/// Removes the entry and that culture's value from each leaf; does nothing when the culture is
	/// unknown.
	/// </summary>
	public void RemoveCultureNodes(CultureInfo culture)
	{
		int index = _devices.IndexOfCulture(culture);
		if (index == -1)
		{
			return;
		}

		_devices.RemoveAt(index);

		List<StringResourceNode> items = new List<StringResourceNode>();
		CollectLeaves(items);

		foreach (StringResourceNode item in items)
		{
			item.FullPath.RemoveCulture(culture);
		}
	}

	#endregion

	#region ** properties

	public new CultureEntryList FullPath
	{
		get
		{
			return _devices;
		}
	}

	#endregion

	#region CultureWriter
	/// <summary>
	/// Provides auxiliary class to process only one resource file and save it 
	/// </summary>
	private class CultureWriter : IDisposable
	{
		private ProjectItem _projectItem;
		private MemoryStream _writableMemoryStream;
		private ResXResourceWriter _writableResourceFile;
		private string _fileName;

		/// <summary>
		/// Buffers the .resx in memory, so the target file is opened, and truncated by
		/// FileMode.Create, only when WriteFile runs after generation.
		/// </summary>
		public CultureWriter(string fileName, ProjectItem projectItem)
		{
			_fileName = fileName;
			_projectItem = projectItem;
			_writableMemoryStream = new MemoryStream();
			_writableResourceFile = new ResXResourceWriter(_writableMemoryStream);
		}

		public void Generate()
		{
			_writableResourceFile.Generate();
		}

		/// <summary>
		/// The writer owns the project item as well as its streams. The streams are set to null, so
		/// a second call skips them.
		/// </summary>
		public void Dispose()
		{
			_projectItem.Dispose();
			if (_writableResourceFile != null)
			{
				_writableResourceFile.Dispose();
				_writableResourceFile = null;
			}
			if (_writableMemoryStream != null)
			{
				_writableMemoryStream.Dispose();
				_writableMemoryStream = null;
			}
		}

		public void AddResource(string fullFilteredName, string value)
		{
			_writableResourceFile.AddResource(fullFilteredName, value);
		}

		/// <summary>
		/// Rewinds the buffer before copying, since writing left the position at its end.
		/// </summary>
		public void WriteFile()
		{
			_writableMemoryStream.Seek(0, SeekOrigin.Begin);

			using (FileStream file = new FileStream(_fileName, FileMode.Create, FileAccess.Write))
			{
				CopyStream(_writableMemoryStream, file);
			}
		}

		/// <summary>
		/// Copies in 16 KB chunks until Read returns 0.
		/// </summary>
		private static void CopyStream(Stream source, Stream dest)
		{
			byte[] buf = new byte[16 * 1024];
			while (true)
			{
				int count = source.Read(buf, 0, buf.Length);
				if (count == 0)
				{
					break;
				}
				dest.Write(buf, 0, count);
			}
		}

		public string FilePath
		{
			get
			{
				return _fileName;
			}
		}

		public ProjectItem ProjectItem
		{
			get
			{
				return _projectItem;
			}
		}

	}
	#endregion

}
#endregion

#endregion
