/*
 * Describes product identity through attributes on an assembly or class, and limits callers by
 * checking the call stack against an allowed-caller list. GetProductInfoAttributes reads each
 * product code, GUID and primary flag. When another assembly defines its own attribute type of the
 * same name and has the same public key token, the values are copied across by reflection.
 * GetPrimary picks the first entry flagged primary. IsAllowedAssembly reads
 * C1AllowedCallerAttribute entries from the executing assembly and returns true once an outside
 * stack frame matches one entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal class C1ProductInfoAttribute : Attribute
	{
		#region Fields
		private string _productCode;
		private string _productGUID;
		/// <summary>
		/// Stays false when the two-argument constructor is used.
		/// </summary>
		private bool _primary;
		#endregion //Fields

		#region Constructors
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
		{
			_productCode = productCode;
			_productGUID = productGUID;
			_primary = primary;
		}
		#endregion //Constructors

		#region Properties
		public string ProductCode
		{
			get
			{
				return _productCode;
			}
		}

		public string ProductGUID
		{
			get
			{
				return _productGUID;
			}
		}

		public bool Primary
		{
			get
			{
				return _primary;
			}
		}
		#endregion //Properties

		#region Object Model
		public static C1ProductInfoAttribute[] GetProductInfoAttributes(Type type)
		{
			C1ProductInfoAttribute[] infos = null;
			Assembly executing = Assembly.GetExecutingAssembly();
			Assembly assembly = type == null ? executing : type.Assembly;

			// A null type also lands here, so the executing assembly's attributes are read
			// directly.
			if (assembly == executing)
			{
				infos = assembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
				return infos;
			}

			// Another assembly may compile its own copy of this internal class, whose attributes
			// typeof(C1ProductInfoAttribute) would not match, so the type is looked up by full
			// name instead.
			Type foreignType = assembly.GetType("C1.Util.Licensing.C1ProductInfoAttribute", false);
			if (foreignType == null)
			{
				infos = assembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
				return infos;
			}

			string foreignToken = Convert.ToBase64String(assembly.GetName().GetPublicKeyToken());
			string ownToken = Convert.ToBase64String(executing.GetName().GetPublicKeyToken());
			// Copies are only read from an assembly whose Base64 public key token equals this
			// one's; otherwise null is returned.
			if (foreignToken != ownToken)
			{
				return infos;
			}

			Attribute[] attributes = assembly.GetCustomAttributes(foreignType, false) as Attribute[];
			if (attributes == null || attributes.Length == 0)
			{
				return infos;
			}

			try
			{
				infos = new C1ProductInfoAttribute[attributes.Length];
				PropertyInfo codeProperty = foreignType.GetProperty("ProductCode");
				PropertyInfo guidProperty = foreignType.GetProperty("ProductGUID");
				// A slot stays null when its code or GUID reads as null; an exception midway is
				// swallowed and the partly filled array is returned.
				for (int index = 0; index < infos.Length; index++)
				{
					Attribute attribute = attributes[index];
					string code = codeProperty.GetValue(attribute, null) as string;
					string guid = guidProperty.GetValue(attribute, null) as string;
					if (code != null && guid != null)
					{
						bool primary = (bool)foreignType.GetProperty("Primary").GetValue(attribute, null);
						infos[index] = new C1ProductInfoAttribute(code, guid, primary);
					}
				}
			}
			catch { }

			return infos;
		}

		public static C1ProductInfoAttribute GetPrimary(Type type)
		{
			return GetPrimary(GetProductInfoAttributes(type));
		}

		/// <summary>
		/// Returns the first entry with Primary set, or null when the array is null, empty or has
		/// none flagged.
		/// </summary>
		public static C1ProductInfoAttribute GetPrimary(C1ProductInfoAttribute[] cpis)
		{
			if (cpis == null || cpis.Length == 0)
			{
				return null;
			}
			foreach (C1ProductInfoAttribute info in cpis)
			{
				if (info.Primary)
				{
					return info;
				}
			}
			return null;
		}
		#endregion //Object Model
	}

	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
	internal sealed class C1AllowedCallerAttribute : Attribute
	{
		/// <summary>
		/// Each token is one entry of ';'-separated fragments, matched against caller assembly
		/// names in IsAllowedAssembly.
		/// </summary>
		public C1AllowedCallerAttribute(params string[] tokens)
		{
			AllowedAssemblies = tokens;
		}

		private string[] AllowedAssemblies
		{
			get;
			set;
		}

		/// <summary>
		/// Resolves the frame's method through ReflectedType to its assembly's full name, giving
		/// null if any step is missing or throws.
		/// </summary>
		private static string GetStackframeAssemblyName(StackFrame sf)
		{
			try
			{
				MethodBase method = sf.GetMethod();
				if (method == null)
				{
					return null;
				}
				Type reflectedType = method.ReflectedType;
				if (reflectedType == null)
				{
					return null;
				}
				Assembly assembly = reflectedType.Assembly;
				return assembly != null ? assembly.FullName : null;
			}
			catch
			{
				return null;
			}
		}

		internal static bool IsAllowedAssembly()
		{
			C1AllowedCallerAttribute[] attributes;
			try
			{
				attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
			}
			catch
			{
				attributes = null;
			}
			if (attributes == null || attributes.Length == 0)
			{
				return false;
			}

			List<string> allowed = new List<string>();
			foreach (C1AllowedCallerAttribute attribute in attributes)
			{
				string[] names = attribute.AllowedAssemblies;
				if (names != null && names.Length != 0)
				{
					allowed.AddRange(names);
				}
			}
			if (allowed.Count == 0)
			{
				return false;
			}

			string ownName = Assembly.GetExecutingAssembly().FullName;
			// The token is kept as the whole tail from 'PublicKeyToken=' so it can be compared
			// directly with a caller's tail; a name without that marker gives false.
			int tokenStart = ownName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
			if (tokenStart <= 0)
			{
				return false;
			}
			string ownToken = ownName.Substring(tokenStart);

			StackFrame[] frames = new StackTrace().GetFrames();
			if (frames == null || frames.Length == 0)
			{
				return false;
			}

			// Skips frames from this assembly, frames with no readable name, and frames from
			// assemblies with the same token tail, so only outside callers are tested.
			foreach (StackFrame frame in frames)
			{
				string callerName = GetStackframeAssemblyName(frame);
				if (callerName == ownName || callerName == null)
				{
					continue;
				}
				int callerTokenStart = callerName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
				if (callerName.Substring(callerTokenStart) == ownToken)
				{
					continue;
				}
				foreach (string entry in allowed)
				{
					string[] parts = entry.Split(new char[] { ';' });
					if (parts == null || parts.Length == 0)
					{
						continue;
					}
					int position = 0;
					foreach (string part in parts)
					{
						position = callerName.IndexOf(part, position, StringComparison.OrdinalIgnoreCase);
						if (position < 0)
						{
							break;
						}
						position += part.Length;
					}
					// Position stays non-negative only if every fragment was found; one matching
					// entry in any outside frame is enough.
					if (position >= 0)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
