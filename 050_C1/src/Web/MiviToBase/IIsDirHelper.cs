/*
 * Reads IIS metabase entries through System.DirectoryServices. It resolves the physical folder
 * behind a directory entry and lists the web site entries on a server.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Collections.Specialized;

namespace C1.Web.MiviToBase
{
    class IIsDirHelper
    {
        /// <summary>
        /// Recurses up the parent chain until it reaches a virtual directory, then appends each
        /// child's name with Path.Combine. For example, a virtual directory at C:\site with the
        /// children img and then icons gives C:\site\img\icons.
        /// </summary>
        public static string GetPhysicalPath(DirectoryEntry de)
        {
            if (de.SchemaClassName == "IIsWebVirtualDir")
            {
                return de.Properties["Path"].Value.ToString();
            }

            return Path.Combine(GetPhysicalPath(de.Parent), de.Name);
        }

        public static string[] GetWebSites()
        {
            return GetWebSites("localhost");
        }

        /// <summary>
        /// Returns the names of the W3SVC child entries whose schema class is IIsWebServer, in
        /// enumeration order. Other child entries are skipped.
        /// </summary>
        public static string[] GetWebSites(string site)
        {
            string path = string.Format("IIS://{0}/W3SVC", site);
            DirectoryEntry de = new DirectoryEntry(path);
            DirectoryEntries des = de.Children;
            StringCollection sites = new StringCollection();

            foreach (DirectoryEntry ide in des)
            {
                if (ide.SchemaClassName == "IIsWebServer")
                {
                    sites.Add(ide.Name);
                }
            }

            string[] fsites = new string[sites.Count];
            sites.CopyTo(fsites, 0);
            return fsites;
        }
    }
}
