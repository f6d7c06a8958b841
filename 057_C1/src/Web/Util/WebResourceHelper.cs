/*
 * Finds a web resource by name suffix across every loaded assembly and registers the newest copy.
 * GetResource asks GetAssemblyInfo about each assembly, and GetAssemblyInfo reads a version number
 * from the first bytes of a matching resource; the highest version wins. Registration goes either
 * to a ClientScriptManager or through ScriptManagerProxy, using the type that GetResource reports
 * for the winning assembly.
 */
using System;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Web.UI;

namespace C1.Web.Util
{
	internal class WebResourceHelper
	{
		/// <summary>
		/// Registers on a ClientScriptManager the winning resource name, with the type GetResource
		/// reports rather than the type argument.
		/// </summary>
		public static void RegisterClientScriptResource(Type type, ClientScriptManager manager, string resource)
		{
			Type assemblyResource; // type of containing assembly, not the type performing registration
			string mangledResource = WebResourceHelper.GetResource(resource, out assemblyResource);
			manager.RegisterClientScriptResource(assemblyResource, mangledResource);
		}

		/// <summary>
		/// Same lookup, but registration goes through ScriptManagerProxy with the given control.
		/// </summary>
		public static void RegisterScriptResource(Type type, Control control, string resource)
		{
			Type assemblyResource; // type of containing assembly, not the type performing registration
			string mangledResource = WebResourceHelper.GetResource(resource, out assemblyResource);
			ScriptManagerProxy.RegisterClientScriptResource(control, assemblyResource, mangledResource);
		}

		/// <summary>
		/// Result of scanning one assembly; a default instance, with MajorVersion 0, means no
		/// usable match.
		/// </summary>
		struct ResourceMatch
		{
			public string Name;
			public int MajorVersion;
			public int MinorVersion;
			public Type OwnerType;
		}

		static private ResourceMatch GetAssemblyInfo(Assembly a, string resource)
		{
			// Demands member-access reflection permission, which throws if a caller lacks it.
			new ReflectionPermission(ReflectionPermissionFlag.MemberAccess).Demand();

			ResourceMatch info = new ResourceMatch();
			object[] aa = a.GetCustomAttributes(false);
			foreach (object o in aa)
				if (o is System.Web.UI.WebResourceAttribute)
				{
				System.Web.UI.WebResourceAttribute wra = (System.Web.UI.WebResourceAttribute)o;
				// Matches by suffix, ignoring case; when several attributes in one assembly match,
				// the last one with a valid version overwrites the earlier ones.
				if (wra.WebResource.EndsWith(resource, StringComparison.InvariantCultureIgnoreCase))
					{
					// found a matching web resource
					string descriptor = wra.WebResource;
					System.IO.Stream inStrm = a.GetManifestResourceStream(descriptor);
					// The first three bytes are skipped, and bytes 4 to 7 must be a digit, '.',
					// and two digits. Content beginning "abc2.15" gives major 2 and minor 15; if
					// the fifth byte is not '.', the match is ignored.
					inStrm.ReadByte();
					inStrm.ReadByte();
					inStrm.ReadByte();
					int digio1 = inStrm.ReadByte();
					int dot = inStrm.ReadByte();
					int digio2 = inStrm.ReadByte();
					int digio3 = inStrm.ReadByte();
					bool formatOk = Convert.ToChar(dot) == '.';
					if (formatOk)
						{
						// read the version from the resource content
						info.MajorVersion = short.Parse(Convert.ToChar(digio1).ToString());
						info.MinorVersion = int.Parse(Convert.ToChar(digio2).ToString() + Convert.ToChar(digio3).ToString());
						info.Name = descriptor;
						// The assembly's first type is the type used to identify the assembly at
						// registration.
						info.OwnerType = a.GetTypes()[0];
						}
					}
				}
			return info;
		}

		/// <summary>
		/// Keeps the match with the highest major version, then the highest minor version; the
		/// comparison is strict, so on a tie the earlier assembly stays. Throws when the final
		/// major version is 0.
		/// </summary>
		static string GetResource(string resource, out Type assembly)
		{
			AppDomain currentDomain = AppDomain.CurrentDomain;
			Assembly[] assys = currentDomain.GetAssemblies();

			ResourceMatch current = new ResourceMatch();
			foreach (System.Reflection.Assembly a in assys)
			{
				ResourceMatch info = GetAssemblyInfo(a, resource);
				if (info.MajorVersion > current.MajorVersion || (info.MajorVersion == current.MajorVersion && info.MinorVersion > current.MinorVersion))
					current = info;
			}
			if (current.MajorVersion == 0) // no resources found
			throw new Exception(String.Format("Can not find resource {0}", resource));
			assembly = current.OwnerType;
			return current.Name;
		}
	}
}
