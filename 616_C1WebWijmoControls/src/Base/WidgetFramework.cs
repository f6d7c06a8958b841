// The Wijmo widget framework of C1.Web.Wijmo.Controls: stands in no part; written here from its callers (the tile
// list and the file explorer of this part). A control or an option object marks the properties its client widget
// reads with [WidgetOption]; JsonHelper writes them as JSON (under [WidgetOptionName] or the camel-cased property
// name, values equal to their [DefaultValue] left out), and a control restores them from the JSON posted back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using C1.Web.UI;

namespace C1.Web.Wijmo.Controls
{
	/// <summary>Marks a property that is sent to the client widget as one of its options.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class WidgetOptionAttribute : Attribute
	{
	}

	/// <summary>Gives the name of the widget option a property is sent as.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class WidgetOptionNameAttribute : Attribute
	{
		public WidgetOptionNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>Names the script and style resources a widget needs ("@" marks a resource of this assembly).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class WidgetDependenciesAttribute : Attribute
	{
		public WidgetDependenciesAttribute(Type type, params string[] dependencies)
		{
			Type = type;
			Dependencies = dependencies;
		}

		public Type Type { get; private set; }

		public string[] Dependencies { get; private set; }
	}

	/// <summary>Gives the type of the items of a collection option.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class CollectionItemTypeAttribute : Attribute
	{
		public CollectionItemTypeAttribute(Type itemType)
		{
			ItemType = itemType;
		}

		public Type ItemType { get; private set; }
	}

	/// <summary>An object of widget options, written to the client as a JSON object.</summary>
	public class Settings
	{
		public override string ToString()
		{
			return JsonHelper.ObjectToString(this, null);
		}
	}

	/// <summary>Writes widget options as JSON and reads them back.</summary>
	internal static class JsonHelper
	{
		private static readonly JavaScriptSerializer Serializer = new JavaScriptSerializer();

		/// <summary>The JSON of an object's widget options and [Json(true)] properties.</summary>
		internal static string ObjectToString(object obj, IUrlResolutionService resolver)
		{
			var sb = new StringBuilder();
			WriteValue(sb, obj);
			return sb.ToString();
		}

		/// <summary>The JSON of a control's widget options.</summary>
		internal static string WidgetToString(Control control, IUrlResolutionService resolver)
		{
			return ObjectToString(control, resolver);
		}

		/// <summary>The posted JSON as a table of option names and values.</summary>
		internal static Hashtable StringToObject(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			var dict = Serializer.DeserializeObject(json) as IDictionary<string, object>;
			return dict == null ? null : new Hashtable((IDictionary)dict);
		}

		/// <summary>The option name a property is written under.</summary>
		internal static string OptionName(PropertyInfo property)
		{
			var named = (WidgetOptionNameAttribute)Attribute.GetCustomAttribute(property, typeof(WidgetOptionNameAttribute));
			if (named != null)
			{
				return named.Name;
			}
			return char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1);
		}

		/// <summary>Whether a property is written: [WidgetOption], [WidgetOptionName] or [Json(true)].</summary>
		internal static bool IsOption(PropertyInfo property)
		{
			if (property.GetIndexParameters().Length > 0)
			{
				return false;
			}
			if (Attribute.IsDefined(property, typeof(WidgetOptionAttribute)) || Attribute.IsDefined(property, typeof(WidgetOptionNameAttribute)))
			{
				return true;
			}
			var json = (JsonAttribute)Attribute.GetCustomAttribute(property, typeof(JsonAttribute));
			return json != null && json.IsSerializableToJson;
		}

		/// <summary>The properties written for a type, with the names they are written under.</summary>
		internal static IEnumerable<KeyValuePair<string, PropertyInfo>> Options(Type type)
		{
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (IsOption(p) && p.CanRead)
				{
					yield return new KeyValuePair<string, PropertyInfo>(OptionName(p), p);
				}
			}
		}

		private static void WriteValue(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
				return;
			}
			Type type = value.GetType();
			if (value is string || value is bool || type.IsPrimitive || value is decimal || value is DateTime || value is Guid)
			{
				sb.Append(Serializer.Serialize(value));
				return;
			}
			if (type.IsEnum)
			{
				sb.Append(Serializer.Serialize(value.ToString()));
				return;
			}
			if (value is IDictionary)
			{
				sb.Append(Serializer.Serialize(value));
				return;
			}
			if (value is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					WriteValue(sb, item);
				}
				sb.Append(']');
				return;
			}
			sb.Append('{');
			bool firstProp = true;
			foreach (var option in Options(type))
			{
				object v = option.Value.GetValue(value, null);
				var def = (DefaultValueAttribute)Attribute.GetCustomAttribute(option.Value, typeof(DefaultValueAttribute));
				if (def != null && Equals(def.Value, v))
				{
					continue;
				}
				if (!firstProp)
				{
					sb.Append(',');
				}
				firstProp = false;
				sb.Append(Serializer.Serialize(option.Key)).Append(':');
				WriteValue(sb, v);
			}
			sb.Append('}');
		}

		/// <summary>Sets an object's writable widget options from posted values, converting each to the property's type.</summary>
		internal static void RestoreOptions(object target, Hashtable table)
		{
			if (table == null)
			{
				return;
			}
			foreach (var option in Options(target.GetType()))
			{
				PropertyInfo p = option.Value;
				if (!table.ContainsKey(option.Key) || p.GetSetMethod(true) == null)
				{
					continue;
				}
				object value = table[option.Key];
				Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
				if (value != null && !t.IsInstanceOfType(value))
				{
					value = t.IsEnum ? Enum.Parse(t, value.ToString(), true) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
				}
				p.SetValue(target, value, null);
			}
		}
	}

	/// <summary>Path helpers of the controls.</summary>
	internal static class C1TargetControlHelper
	{
		/// <summary>The physical path of an application-relative path of a control's page, at design time through its site.</summary>
		internal static string ResolvePhysicalPath(Control control, string relativePath)
		{
			var web = control.Site == null ? null : (System.Web.UI.Design.IWebApplication)control.Site.GetService(typeof(System.Web.UI.Design.IWebApplication));
			if (web != null)
			{
				var item = web.GetProjectItemFromUrl(relativePath);
				if (item != null)
				{
					return item.PhysicalPath;
				}
			}
			return HttpContext.Current.Server.MapPath(relativePath);
		}
	}
}
