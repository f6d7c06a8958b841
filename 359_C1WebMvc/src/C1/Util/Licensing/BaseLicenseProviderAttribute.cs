using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    internal abstract class BaseLicenseProviderAttribute : Attribute
    {
        private readonly Lazy<IEnumerable<String>> _runTimeKeys;
        private static readonly Lazy<IEnumerable<String>> _embeddedKeys;

        public abstract String RunTimeKey { get; }

        public BaseLicenseProviderAttribute()
        {
            // The list is built lazily on first access. The explicit key comes first, then the
            // embedded keys shared by every provider.
            _runTimeKeys = new Lazy<IEnumerable<String>>(() =>
            {
                List<string> result = new List<string>();

                if (!string.IsNullOrEmpty(RunTimeKey))
                {
                    result.Add(RunTimeKey);
                }

                if (EmbeddedKeys != null)
                {
                    result.AddRange(EmbeddedKeys);
                }

                return result;
            });
        }

        static BaseLicenseProviderAttribute()
        {
            // The scan runs once per process, is shared by all subclasses, and reads from the
            // entry assembly.
            _embeddedKeys = new Lazy<IEnumerable<string>>(() =>
            {
                List<string> result = new List<string>();

                // check for Keys (embedded keys) under Resources folder.
                var assembly = Assembly.GetEntryAssembly();
                // a host with no entry assembly (ASP.NET on System.Web, a test runner) embeds no keys
                if (assembly == null)
                    return result;

                // Changed the name of embedded keys from Keys to BELSANIXLicenses for dotnet core.
                // Resource folders are configured into url parh now, not into name, so we should not
                // set Keys as a folder.
                var keyName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("BELSANIXLicenses.xml", StringComparison.OrdinalIgnoreCase));
                // When no resource name ends in BELSANIXLicenses.xml, there are no embedded keys.
                if (!string.IsNullOrEmpty(keyName))
                {
                    result.AddRange(ReadEmbeddedKeys(assembly.GetManifestResourceStream(keyName)));
                }

                return result;
            });
        }

        public IEnumerable<String> RunTimeKeys
        {
            get { return _runTimeKeys.Value; }
        }

        private static IEnumerable<String> EmbeddedKeys
        {
            get
            {
                return _embeddedKeys.Value;
            }
        }

        private static IEnumerable<String> ReadEmbeddedKeys(Stream stream)
        {
            try
            {
                // The text of each child element under the root becomes one key. The sequence is
                // lazy, so it is enumerated after the stream is read.
                return XDocument
                    .Load(stream).Elements()
                    .First()
                    .Elements()
                    .Select(x => x.Value);
            }
            catch
            {
                // Malformed or unreadable XML gives no embedded keys instead of failing
                // validation.
                return new String[] { };
            }
        }
    }
}
