/*
 * Finds a named web resource across every loaded assembly and registers the copy with the highest
 * version, which is read from that resource's own leading bytes. FindResource calls
 * GetResourceInfo for each assembly and keeps the best result. Both RegisterResource overloads
 * register that result with the first type of the winning assembly as the anchor, either directly
 * or through ScriptManagerProxy.
 */
namespace C1.Web.Util
{
	using System;
	using System.IO;
	using System.Security.Permissions;
	using System.Reflection;
	using System.Web.UI;

	internal class WebResourceRegistrar
	{
		/// <summary>
		/// Major and Minor come from the resource bytes; AnchorType is a type from the assembly
		/// that holds the resource.
		/// </summary>
		struct ResourceInfo
		{
			public string ResourceName;
			public int Major;
			public int Minor;
			public Type AnchorType;
		}

		#region === localize resources support ===

		public static void RegisterResource(Type type, ClientScriptManager csm, string resName)
		{
			Type asmType;
			string resource = FindResource( resName, out asmType );
			csm.RegisterClientScriptResource( asmType, resource );
		}

		public static void RegisterResource(Type type, Control ctrl, string resName)
		{
			Type asmType;
			string resource = FindResource( resName, out asmType );
			C1.Web.Util.ScriptManagerProxy.RegisterClientScriptResource( ctrl, asmType, resource );
		}

		private static ResourceInfo GetResourceInfo(Assembly assembly, string fileName)
		{
			ReflectionPermission permiss =
				new ReflectionPermission(ReflectionPermissionFlag.MemberAccess);
			permiss.Demand(); // <-- may throw exception

			ResourceInfo result = new ResourceInfo();

			foreach (object attr in assembly.GetCustomAttributes(false))
			{
				if (!(attr is System.Web.UI.WebResourceAttribute))
					continue;
				System.Web.UI.WebResourceAttribute webResAttr = (System.Web.UI.WebResourceAttribute)attr;

				// Matched by suffix, ignoring case, so any resource whose name ends with the file
				// name qualifies.
				if (!webResAttr.WebResource.EndsWith(fileName, StringComparison.InvariantCultureIgnoreCase))
					continue;

				// found our resource //
				string resName = webResAttr.WebResource;
				Stream s = assembly.GetManifestResourceStream(resName);
				// skip the header bytes
				s.ReadByte();
				s.ReadByte();
				s.ReadByte();
				int major = s.ReadByte();
				int minor = s.ReadByte();
				int high = s.ReadByte();
				int low = s.ReadByte();
				// Only a dot as the fifth byte counts as a version; e.g. characters 3 . 1 2 after
				// the first three bytes give Major 3 and Minor 12.
				if (Convert.ToChar(minor) == '.')
				{
					result.Major = Int16.Parse(Convert.ToChar(major).ToString());
					result.Minor = Int32.Parse(Convert.ToChar(high).ToString()
						+ Convert.ToChar(low).ToString());
					result.ResourceName = resName;
					try
					{
						result.AnchorType = assembly.GetTypes()[0] as Type;
					}
					catch
					{
						result.AnchorType = null;
					}
					// If the assembly's types cannot be loaded, the loop goes on to the next
					// matching attribute.
					if (result.AnchorType != null)
						break;
				}
			}
			return result;
		}

		private static string FindResource(string resName, out Type resType)
		{
			Assembly[] assms = AppDomain.CurrentDomain.GetAssemblies();
			ResourceInfo resToUse = new ResourceInfo();

			foreach (Assembly tAsm in assms)
			{
				ResourceInfo res = GetResourceInfo(tAsm, resName);
				// Keeps a strictly higher Major, then a strictly higher Minor, so on a tie the
				// earlier assembly wins.
				if ((res.Major > resToUse.Major) ||
					((res.Major == resToUse.Major) &&
					(res.Minor > resToUse.Minor)))
				{
					if (res.ResourceName != null && res.ResourceName.Length > 0)
					{
						resToUse = res;
					}
				}
			}
			// The search starts from a zeroed ResourceInfo, so Major 0 means no versioned resource
			// was found.
			if (resToUse.Major == 0)
			{
				throw new Exception(string.Format("Can not find resource {0}", resName));
			}

			resType = resToUse.AnchorType;

			return resToUse.ResourceName;
		}
		#endregion
	}
}
