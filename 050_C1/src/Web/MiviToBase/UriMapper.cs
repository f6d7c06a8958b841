/*
 * Maps a page-relative or absolute URL to a physical file path and manages that file's lifetime.
 * The constructor fills in default directory and file parts, maps the result with Page.MapPath,
 * and on failure retries with the path part of the URL as parsed by UriBuilder. IsValid reports
 * whether either attempt worked. Expiry is stored in the file's timestamps: the creation time is
 * set later than the last write time. _deleteIfExpiredFile removes a file whose creation time is
 * after its last write and already past. The Map and Virtual properties split the stored paths
 * into directory and file parts.
 */
using System;

namespace C1.Web.MiviToBase
{
    class UriMapper
    {
        private string mapstr;
        private string virtPath;
        /// <summary>
        /// Returns s up to and including its last separator, e.g. "img/a.png" gives "img/". If s
        /// has no separator, it falls back to defDir with a trailing separator, e.g. "a.png" with
        /// "~/temp" gives "~/temp/". With an empty defDir the result is "".
        /// </summary>
        static private string getDirPart(string s, string defDir, char sep)
        {
            int i = s.LastIndexOf(sep);
            if (i < 0)
            {
                if (defDir.EndsWith(sep.ToString()))
                    return defDir;

                if (defDir != null && defDir.Length > 0)
                    return defDir + sep;
            }
            return i != s.Length - 1 ? s.Substring(0, i + 1) : s;
        }

        /// <summary>
        /// Returns the text after the last separator. If s is null or empty, or ends in a
        /// separator, defFile is returned instead, e.g. "img/" with "chart.png" gives "chart.png".
        /// </summary>
        static private string getFilePart(string s, string defFile, char sep)
        {
            if (s == null || s.Length == 0)
                return defFile;
            int i = s.LastIndexOf(sep);
            if (i < 0)
                return s;
            return i != s.Length - 1 ? s.Substring(i + 1) : defFile;
        }

        static private string getVirtualDirPart(string s, string defDir)
        {
            return getDirPart(s, defDir, '/');
        }

        static private string getVirtualFilePart(string s, string defFile)
        {
            return getFilePart(s, defFile, '/');
        }

        static private string getMappedDirPart(string s)
        {
            return getDirPart(s, "", '\\');
        }

        static private string getMappedFilePart(string s)
        {
            return getFilePart(s, "", '\\');
        }

        public UriMapper(System.Web.UI.Page p, string u, string defDir, string defFile)
        {
            // For example, u "a.png" with defDir "~/temp" becomes "~/temp/a.png" before mapping.
            string vpath = getVirtualDirPart(u, defDir) + getVirtualFilePart(u, defFile);
            try
            {
                mapstr = p.MapPath(vpath);
                // Set only after MapPath succeeds, so virtPath and mapstr are either both set or
                // both null.
                virtPath = vpath;
            }
            catch { }
            if (mapstr == null)
            {
                try
                {
                    UriBuilder ub = new UriBuilder(u);
                    string vp = ub.Path;
                    vp = getVirtualDirPart(vp, defDir) + getVirtualFilePart(vp, defFile);
                    mapstr = p.MapPath(vp);
                    virtPath = vp;

                }
                catch { }
            }
        }

        public bool IsValid
        {
            get
            {
                return this.mapstr != null;
            }
        }

        public bool Exists
        {
            get
            {
                return this.IsValid && System.IO.File.Exists(this.mapstr);
            }
        }

        public bool UpdateFileTime()
        {
            bool rc = false;
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(this.mapstr);
                // Moves the write time to now. The file then only counts as expiring again once
                // its creation time is later than this write time.
                fi.LastWriteTime = System.DateTime.Now;
                rc = true;
            }
            catch { }
            return rc;
        }

        public bool SetFileExpiration(DateTime dt)
        {
            bool rc = false;
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(this.mapstr);
                // The creation time doubles as the expiry moment that _deleteIfExpiredFile checks.
                fi.CreationTime = dt;
                rc = true;
            }
            catch { }
            return rc;
        }

        public bool SetFileExpiration(TimeSpan ts)
        {
            bool rc = false;
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(this.mapstr);
                // Sets expiry to the last write plus ts, e.g. a write at 10:00 with 30 minutes
                // gives an expiry of 10:30.
                fi.CreationTime = fi.LastWriteTime.Add(ts);
                rc = true;
            }
            catch { }
            return rc;
        }

        public bool ResetFileExpiration(TimeSpan ts)
        {
            bool rc = false;
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(this.mapstr);
                DateTime dt = DateTime.Now;
                fi.LastWriteTime = dt;
                // Both times come from one clock reading, so expiry is exactly ts after the new
                // write time.
                fi.CreationTime = dt.Add(ts);
                rc = true;
            }
            catch { }
            return rc;
        }

        static internal bool _deleteIfExpiredFile(System.IO.FileInfo fi)
        {
            bool rc = false;
            try
            {
                DateTime lw = fi.LastWriteTime;
                DateTime cr = fi.CreationTime;

                // Both conditions are required: a creation time after the last write marks an
                // expiry, and a creation time before now means it has passed. A file whose
                // creation time is not after its last write is never deleted here. Any IO error
                // yields false.
                if ((cr.CompareTo(lw) > 0) &&
                    (cr.CompareTo(DateTime.Now) < 0))
                {
                    fi.Delete();
                    rc = true;
                }
            }
            catch { }
            return rc;
        }

        static internal string _getFilePart(string s, string defFile)
        {
            return getVirtualFilePart(s, defFile);
        }

        public bool DeleteExpiredFiles(string template)
        {
            bool wasDel = false;
            System.IO.DirectoryInfo dirinfo = new System.IO.DirectoryInfo(MapDir);
            // template is a file name pattern for GetFiles, such as "*.png", applied in the mapped
            // directory.
            System.IO.FileInfo[] files = dirinfo.GetFiles(template);
            foreach (System.IO.FileInfo fi in files)
            {
                // The result is true if at least one file was deleted. A failure on a single file
                // does not stop the loop.
                if (_deleteIfExpiredFile(fi))
                    if (!wasDel)
                        wasDel = true;
            }
            return wasDel;
        }

        public bool DeleteExpiredFile()
        {
            return _deleteIfExpiredFile(new System.IO.FileInfo(this.mapstr));
        }

        public bool CreateDir()
        {
            string path = MapDir;
            // An existing directory or an empty path both count as success. Only a failed
            // CreateDirectory returns false.
            if (path.Length > 0 && !System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(path);
                    return true;
                }
                catch { }
            }
            else
                return true;

            return false;
        }

        public string MapPath
        {
            get
            {
                return this.mapstr;
            }
        }

        public string MapDir
        {
            get
            {
                // The mapped path is split on backslashes, while the virtual path is split on
                // forward slashes.
                return getMappedDirPart(mapstr);
            }
        }
        public string MapFile
        {
            get
            {
                return getMappedFilePart(mapstr);
            }
        }
        public string VirtualPath
        {
            get
            {
                return virtPath;
            }
        }
        public string VirtualDir
        {
            get
            {
                return getVirtualDirPart(virtPath, "");
            }
        }
        public string VirtualFile
        {
            get
            {
                return getVirtualFilePart(virtPath, "");
            }
        }
    }
}
