/*
 * Registers an embedded client script by file name. Among all loaded assemblies, it chooses the
 * web resource whose name ends with that file name and whose stream carries the highest version.
 * GetResouceInfo reads that version from fixed byte positions in each matching resource, and
 * GetResourceName keeps the newest. Both RegisterScript overloads then pass the chosen name and an
 * owning type to ClientScriptManager or to ScriptManagerHelper.
 */
using System;
using System.Reflection;
using System.Web.UI;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Resources;
using System.IO;
using System.Reflection.Emit;

namespace C1.Web.Util
{
    internal class C1CommonClientFile
    {

        public static void RegisterScript(Type type, ClientScriptManager manager, string filename)
        {
            Type t;
            // The owning type comes from the assembly that holds the newest resource; it is not
            // taken from the type argument.
            string resName = GetResourceName(filename, out t);
            manager.RegisterClientScriptResource(t, resName);
        }
        public static void RegisterScript(Type type, System.Web.UI.Control control, string filename)
        {
            Type t;
            string resName = GetResourceName(filename, out t);
            ScriptManagerHelper.RegisterClientScriptResource(control, t, resName);
        }


        private static ResFileInfo GetResouceInfo(Assembly asm, string filename)
        {
            System.Security.Permissions.ReflectionPermission p = new System.Security.Permissions.ReflectionPermission(
                            System.Security.Permissions.ReflectionPermissionFlag.MemberAccess);
            // Member-access reflection permission is demanded before each assembly is scanned, and
            // the demand throws when the callers lack it.
            p.Demand();

            ResFileInfo resInfo = new ResFileInfo();
                object[] objs = asm.GetCustomAttributes(false);
                foreach (Object o in objs)
                {
                    if (o is System.Web.UI.WebResourceAttribute)
                    {
                        System.Web.UI.WebResourceAttribute wa = (System.Web.UI.WebResourceAttribute)o;
                        // The file name is matched case-insensitively against the end of each
                        // WebResourceAttribute's resource name.
                        if (wa.WebResource.EndsWith(filename, StringComparison.InvariantCultureIgnoreCase))
                        {
                            String resName = wa.WebResource;
                            System.IO.Stream s = asm.GetManifestResourceStream(resName);
                            // Get assembly version
                            s.ReadByte();
                            s.ReadByte();
                            s.ReadByte();
                            // After three skipped bytes, the version is read as one digit, a dot
                            // and two digits. For example, the bytes '3' '.' '1' '2' give major 3
                            // and minor 12.
                            int v1 = s.ReadByte();
                            int dot = s.ReadByte();
                            int v2 = s.ReadByte();
                            int v3 = s.ReadByte();

                            // A resource without a dot at that position is ignored.
                            if (Convert.ToChar(dot) == '.')
                            {
                                resInfo.VersionMajor = short.Parse(Convert.ToChar(v1).ToString());
                                resInfo.VersionMinor = int.Parse(Convert.ToChar(v2).ToString() + Convert.ToChar(v3).ToString());


                                resInfo.ResourceName = resName;

                                try
                                {
                                    // The first type of the assembly is recorded as the owning
                                    // type. The search stops only once a type has been obtained;
                                    // otherwise it keeps scanning later attributes.
                                    resInfo.type = asm.GetTypes()[0];
                                }
                                catch
                                {
                                    resInfo.type = null;
                                }

                                if (resInfo.type != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            
            return resInfo;
        }
        private static string GetResourceName(string filename, out Type type)
        {
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            ResFileInfo newestRes = new ResFileInfo();
            foreach (Assembly asm in asms)
            {
                ResFileInfo res = GetResouceInfo(asm, filename);
                // A higher major version wins, and a higher minor version breaks a tie. On an
                // exact tie, the assembly found first is kept.
                if (res.VersionMajor > newestRes.VersionMajor ||
                    res.VersionMajor == newestRes.VersionMajor && res.VersionMinor > newestRes.VersionMinor)
                {
                    if (res.ResourceName != null && res.ResourceName.Length > 0)
                    {
                        newestRes = res;
                    }
                }
            }
            // The search starts from major version 0, so finding no matching resource, or only
            // ones with major version 0, leads to this exception.
            if (newestRes.VersionMajor == 0)
            {
                  throw new Exception(string.Format("Can not find resource {0}", filename));
            }


            type = newestRes.type;
            return newestRes.ResourceName;
        }
        struct ResFileInfo
        {
            public string ResourceName;
            public int VersionMajor;
            public int VersionMinor;
            public Type type;
        }

    }
}
