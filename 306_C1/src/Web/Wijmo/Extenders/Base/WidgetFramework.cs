// The Wijmo widget framework of C1.Web.Wijmo.Extenders: stands in no part; written here from its callers (the
// extenders and option classes of this part). Properties marked [WidgetOption] (or [WidgetOptionName]) are the client
// widget's options, written as JSON under their camel-cased name, values equal to their [DefaultValue] left out;
// [WidgetEvent] marks the name of a client function handling a widget event; [WidgetDependencies] names the widget
// (its first dependency type, e.g. WijPager: wijpager) and the scripts it needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Web.Script.Serialization;

namespace C1.Web.Wijmo.Extenders
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class WidgetOptionAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class WidgetOptionNameAttribute : Attribute
	{
		public WidgetOptionNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>Marks a property holding the name of the client function that handles a widget event.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class WidgetEventAttribute : Attribute
	{
		public WidgetEventAttribute() : this("")
		{
		}

		public WidgetEventAttribute(string arguments)
		{
			Arguments = arguments;
		}

		/// <summary>The handler's arguments, e.g. "e, args".</summary>
		public string Arguments { get; private set; }
	}

	/// <summary>Names the dependency types or the script and style files a widget needs.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class WidgetDependenciesAttribute : Attribute
	{
		public WidgetDependenciesAttribute(params object[] dependencies)
		{
			Dependencies = dependencies;
		}

		public object[] Dependencies { get; private set; }
	}

	/// <summary>A dependency that applies only when the named widget is used by the given type.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class WidgetConditionalDependencyAttribute : Attribute
	{
		public WidgetConditionalDependencyAttribute(Type dependency, Type target)
		{
			Dependency = dependency;
			Target = target;
		}

		public Type Dependency { get; private set; }

		public Type Target { get; private set; }
	}

	/// <summary>A class listing a widget's dependencies.</summary>
	public interface IWijmoWidgetDependenciesSupport
	{
	}

	/// <summary>A server object driving a Wijmo widget.</summary>
	public interface IWijmoWidgetSupport
	{
	}

	/// <summary>An option value that writes itself.</summary>
	public interface ICustomOptionType
	{
		string SerializeValue();

		bool IncludeQuotes { get; }
	}

	/// <summary>An object of widget options, written as a JSON object.</summary>
	public class Settings
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		protected T GetPropertyValue<T>(string propertyName, T defaultValue)
		{
			object value;
			return _values.TryGetValue(propertyName, out value) && value is T ? (T)value : defaultValue;
		}

		protected void SetPropertyValue<T>(string propertyName, T value)
		{
			_values[propertyName] = value;
		}

		public override string ToString()
		{
			return WidgetJson.Serialize(this);
		}
	}

	/// <summary>Writes widget options as JSON.</summary>
	internal static class WidgetJson
	{
		private static readonly JavaScriptSerializer Serializer = new JavaScriptSerializer();

		internal static string OptionName(PropertyInfo p)
		{
			var named = (WidgetOptionNameAttribute)Attribute.GetCustomAttribute(p, typeof(WidgetOptionNameAttribute));
			if (named != null)
			{
				return named.Name;
			}
			// a client event's handler (OnClientPageIndexChanged) is the widget's event option (pageIndexChanged)
			string name = Attribute.IsDefined(p, typeof(WidgetEventAttribute)) && p.Name.StartsWith("OnClient") ? p.Name.Substring(8) : p.Name;
			return char.ToLowerInvariant(name[0]) + name.Substring(1);
		}

		internal static string Serialize(object value)
		{
			var sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		private static void Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
				return;
			}
			Type type = value.GetType();
			var custom = value as ICustomOptionType;
			if (custom != null)
			{
				string s = custom.SerializeValue();
				sb.Append(custom.IncludeQuotes ? Serializer.Serialize(s) : s);
			}
			else if (value is string || value is bool || type.IsPrimitive || value is decimal || value is DateTime)
			{
				sb.Append(Serializer.Serialize(value));
			}
			else if (type.IsEnum)
			{
				string s = value.ToString();
				sb.Append(Serializer.Serialize(char.ToLowerInvariant(s[0]) + s.Substring(1)));
			}
			else if (value is System.Drawing.Color)
			{
				sb.Append(Serializer.Serialize(System.Drawing.ColorTranslator.ToHtml((System.Drawing.Color)value)));
			}
			else if (value is IEnumerable)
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
					Write(sb, item);
				}
				sb.Append(']');
			}
			else
			{
				WriteObject(sb, value);
			}
		}

		/// <summary>Writes an object's options; options equal to their default or empty are left out.</summary>
		internal static void WriteObject(StringBuilder sb, object obj)
		{
			sb.Append('{');
			bool first = true;
			foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				bool isEvent = Attribute.IsDefined(p, typeof(WidgetEventAttribute));
				if (p.GetIndexParameters().Length > 0 || !(isEvent || Attribute.IsDefined(p, typeof(WidgetOptionAttribute))
					|| Attribute.IsDefined(p, typeof(WidgetOptionNameAttribute))))
				{
					continue;
				}
				object v = p.GetValue(obj, null);
				var def = (DefaultValueAttribute)Attribute.GetCustomAttribute(p, typeof(DefaultValueAttribute));
				if (def != null && Equals(def.Value, v))
				{
					continue;
				}
				var emptiable = v as C1.Web.UI.Interfaces.IJsonEmptiable;
				if (emptiable != null && emptiable.IsEmpty)
				{
					continue;
				}
				MethodInfo should = obj.GetType().GetMethod("ShouldSerialize" + p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (should != null && should.ReturnType == typeof(bool) && !(bool)should.Invoke(obj, null))
				{
					continue;
				}
				if (isEvent && string.IsNullOrEmpty(v as string))
				{
					continue;
				}
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				sb.Append(Serializer.Serialize(OptionName(p))).Append(':');
				if (isEvent)
				{
					// the handler is the client function of that name, not a string
					sb.Append((string)v);
				}
				else
				{
					Write(sb, v);
				}
			}
			sb.Append('}');
		}
	}
}
