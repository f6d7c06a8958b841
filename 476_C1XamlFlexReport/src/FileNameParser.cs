#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System;
    using System.ComponentModel;
    using System.IO;
#if WINFORMS
    using C1.Win.BeldaTor;
#else
    using C1.Xaml.Document;
    using Windows.Storage;
#endif

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FileNameParser : ResourceNameParser
    {
        private const string specFolderStr = "?(specialfolder.";
        private const string c_SpecFolderBasePath = "BasePath";
        private const string c_SpecFolderSystemDefault = "SystemDefault";
        private string _fileName;
#if !WINFORMS
        private StorageFile _storageFile;
#endif
        private Stream _stream;

        private FileNameParser()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        public override Stream Stream
        {
            get { return _stream; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

#if WINFORMS
        /// <summary>
        /// Resolves "?(specialfolder.Name)rest", case-insensitive, to a path: SystemDefault is the current folder,
        /// BasePath the given folder, else the report default, else the current folder. Null when the name is
        /// unknown, the closing ')' is missing or nothing follows it.
        /// </summary>
        public static string ReplaceSpecialFolderTags(string input, string basePath)
        {
            var m = string.IsNullOrEmpty(input) ? null : s_specialFolderTag.Match(input);
            if (m == null || !m.Success)
                return null;
            string name = m.Groups[1].Value, rest = m.Groups[2].Value;
            if (string.Compare(name, c_SpecFolderSystemDefault, StringComparison.OrdinalIgnoreCase) == 0)
                return Path.Combine(Environment.CurrentDirectory, rest);
            if (string.Compare(name, c_SpecFolderBasePath, StringComparison.OrdinalIgnoreCase) == 0)
                return Path.Combine(basePath ?? BraneLia.DefaultBasePath ?? Environment.CurrentDirectory, rest);
            return null;
        }

        // "?(specialfolder.Name)rest": the name, then what follows a separator after ')'
        private static readonly System.Text.RegularExpressions.Regex s_specialFolderTag = new System.Text.RegularExpressions.Regex(
            @"\?\(specialfolder\.([^)]*)\)[\\/]?(.+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>Opens a file named by a special-folder tag, an absolute path or a path relative to the base folder; null when none exists.</summary>
        public static FileNameParser Open(string location, string basePath, bool openStream = true)
        {
            if (string.IsNullOrEmpty(location))
                return null;
            string path = null;
            if (location.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase) >= 0)
                path = ReplaceSpecialFolderTags(location, basePath);
            else if (Path.IsPathRooted(location))
                path = location;
            else
            {
                try { path = Path.Combine(basePath ?? BraneLia.DefaultBasePath ?? Environment.CurrentDirectory, location); }
                catch (ArgumentException) { return null; }
            }
            if (path == null || !File.Exists(path))
                return null;
            try
            {
                Stream stream = openStream ? File.OpenRead(path) : null;
                return new FileNameParser { _fileName = location, _stream = stream };
            }
            catch (IOException)
            {
                return null;
            }
        }
#else
        public StorageFile StorageFile
        {
            get { return _storageFile; }
        }

        /// <summary>
        /// Resolves "?(specialfolder.Name)rest", case-insensitive. SystemDefault maps to the app's
        /// local folder. BasePath maps to the given folder, else the report default, else the local
        /// folder. Returns null when the name is unknown, when the closing ')' is missing, or when
        /// nothing follows it.
        /// </summary>
        public static StorageFile ReplaceSpecialFolderTags(string input, StorageFolder basePath)
        {
            if (string.IsNullOrEmpty(input))
                return null;
            var specIdx = input.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase);
            if (specIdx < 0)
                return null;
            var specEnd = input.IndexOf(')', specIdx + specFolderStr.Length);
            if (specEnd < 0)
                return null;

            var nameFirstChar = specIdx + specFolderStr.Length;
            var nameLength = specEnd - nameFirstChar;
            var spName = input.Substring(nameFirstChar, nameLength);

            var enh = input.Substring(specEnd + 1);
            // Drops a single separator after ')', so "?(specialfolder.BasePath)\a.png" looks up
            // "a.png".
            if (enh.StartsWith(new string(Path.DirectorySeparatorChar, 1)))
                enh = enh.Substring(1);

            if (string.IsNullOrEmpty(enh))
                return null;

            if (string.Compare(spName, c_SpecFolderSystemDefault, StringComparison.OrdinalIgnoreCase) == 0)
                return (StorageFile)ApplicationData.Current.LocalFolder.TryGetItemAsync(enh).WaitResult();

            if (string.Compare(spName, c_SpecFolderBasePath, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (basePath == null)
                    basePath = BraneLia.DefaultBasePath;
                if (basePath == null)
                    basePath = ApplicationData.Current.LocalFolder;
                return (StorageFile)basePath.TryGetItemAsync(enh).WaitResult();
            }
            return null;
        }

        public static FileNameParser Open(string location, StorageFolder basePath, bool openStream = true)
        {
            if (string.IsNullOrEmpty(location))
                return null;

            StorageFile file = null;
            Uri uri;
            // Lookup order: an application URI first, then a special-folder tag, then an absolute
            // path, then a path relative to the base folder. Every failure is swallowed, so the
            // result is null rather than an exception.
            if (Uri.TryCreate(location, UriKind.RelativeOrAbsolute, out uri))
            {
                try
                {
                    file = StorageFile.GetFileFromApplicationUriAsync(uri).WaitResult();
                }
                catch
                {
                }
            }

            if (file == null && location.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase) >= 0)
                file = ReplaceSpecialFolderTags(location, basePath);

            if (file == null)
            {
                try
                {
                    if (Path.IsPathRooted(location))
                        file = StorageFile.GetFileFromPathAsync(location).WaitResult();
                    else
                    {
                        if (basePath == null)
                        {
                            if (BraneLia.DefaultBasePath != null)
                                basePath = BraneLia.DefaultBasePath;
                            else
                                basePath = ApplicationData.Current.LocalFolder;
                        }
                        if (basePath == null)
                            return null;
                        file = basePath.GetFileAsync(location).WaitResult();
                    }
                }
                catch
                {
                }
            }

            if (file == null)
                return null;

            try
            {
                // With openStream false, only the StorageFile is resolved and Stream stays null.
                Stream stream = openStream ? file.OpenStreamForReadAsync().WaitResult() : null;
                return new FileNameParser {_fileName = location, _storageFile = file, _stream = stream};
            }
            catch
            {
                return null;
            }
        }
#endif
    }
}
