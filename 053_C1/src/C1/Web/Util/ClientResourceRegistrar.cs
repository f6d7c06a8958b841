/*
 * Finds the newest copy of a named web resource among all assemblies loaded in the current
 * application domain and registers it with the page. Each assembly's WebResourceAttribute entries
 * are matched by name suffix. A version number is read from fixed byte positions at the start of
 * the resource stream, and the resource with the highest major and minor version wins. If no
 * loaded assembly has a match, an exception is thrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.Security.Permissions;

namespace C1.Web.Util
{
    internal class ClientResourceRegistrar
    {
        /// <summary>
        /// Holds the result of one assembly's search. The default value, with a null name and
        /// version 0.0, means no match was found.
        /// </summary>
        private struct ResourceInfo
        {
            public String ResourceName;
            public Int32 MajorVersion;
            public Int32 MinorVersion;
            public Type ResourceType;
        }

        /// <summary>
        /// The type parameter is not used. Registration uses the type and name chosen by
        /// FindResource.
        /// </summary>
        public static void RegisterResource(Type type, ClientScriptManager scriptManager, String resourceName)
        {
            Type f;
            String c = FindResource(resourceName, out f);
            scriptManager.RegisterClientScriptResource(f, c);
        }

        public static void RegisterResource(Type type, Control control, String resourceName)
        {
            Type f;
            String c = FindResource(resourceName, out f);
            b.a(control, f, c);
        }

        private static ResourceInfo ReadResourceInfo(Assembly assembly, String resourceName)
        {
            // Demand throws SecurityException when any caller on the stack lacks member-access
            // reflection permission, so the search stops before reading any attributes.
            ReflectionPermission permission = new ReflectionPermission(ReflectionPermissionFlag.MemberAccess);
            permission.Demand();

            ResourceInfo ver = new ResourceInfo();
            foreach (Object attr in assembly.GetCustomAttributes(false))
            {
                if (attr is WebResourceAttribute)
                {
                    WebResourceAttribute res = ((WebResourceAttribute)attr);
                    if (res.WebResource.EndsWith(resourceName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        String name = res.WebResource;
                        System.IO.Stream stream = assembly.GetManifestResourceStream(name);

                        // The version sits in bytes 3 to 6 of the resource. For example, "//v3.07"
                        // skips "//v", reads major '3', checks for '.', then reads "07", giving
                        // version 3.7.
                        stream.ReadByte();
                        stream.ReadByte();
                        stream.ReadByte();
                        Int32 major1 = (Int32)stream.ReadByte();
                        Int32 major2 = stream.ReadByte();
                        Int32 minor1 = stream.ReadByte();
                        Int32 minor2 = stream.ReadByte();
                        // When the fifth byte is not a dot, this resource is skipped and the loop
                        // tries the next attribute.
                        if (Convert.ToChar(major2) != '.') continue;
                        ver.MajorVersion = Int16.Parse(Convert.ToChar(major1).ToString());
                        ver.MinorVersion = Int32.Parse(Convert.ToChar(minor1).ToString() + Convert.ToChar(minor2).ToString());
                        ver.ResourceName = name;
                        try
                        {
                            // Registration needs a type from the owning assembly. GetTypes can
                            // throw when some types fail to load; such an assembly yields no
                            // match, and the loop keeps looking at later attributes.
                            ver.ResourceType = assembly.GetTypes()[0];
                        }
                        catch
                        {
                            ver = new ResourceInfo();
                        }
                        // The loop stops only once a type is found. A failed GetTypes cleared ver,
                        // so the search goes on.
                        if (ver.ResourceType != null)
                            break;
                    }
                }
            }
            return ver;
        }

        private static String FindResource(String resourceName, out Type resourceType)
        {
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            ResourceInfo maxVer = new ResourceInfo();
            foreach (Assembly assembly in loadedAssemblies)
            {
                ResourceInfo ac = ReadResourceInfo(assembly, resourceName);
                // The highest version wins. For example, 2.10 beats 2.05, and on equal versions
                // the assembly found first is kept.
                if (ac.MajorVersion > maxVer.MajorVersion || (ac.MajorVersion == maxVer.MajorVersion && ac.MinorVersion > maxVer.MinorVersion))
                    if (ac.ResourceName != null && ac.ResourceName.Length > 0)
                    {
                        maxVer = ac;
                    }
            }
            // If no assembly had a match, the major version is still 0 and an exception is thrown.
            // A resource marked with major version 0 ends here too.
            if (maxVer.MajorVersion == 0)
                throw new Exception(String.Format("Can not find resource {0}", resourceName));
            resourceType = maxVer.ResourceType;
            return maxVer.ResourceName;
        }
    }
}
