/*
 * Collects the license keys a licensed class offers: first the derived class's own run-time key,
 * then keys read from an XML resource embedded in the entry assembly. The embedded keys are loaded
 * once per process and shared by all instances. Each instance builds its combined list lazily on
 * first read of RunTimeKeys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Base class that perform license validation
    /// </summary>
    [AttributeUsage(validOn: AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    internal abstract class BaseLicenseProviderAttribute : Attribute
    {
        private readonly Lazy<IEnumerable<string>> _runTimeKeys;
        /// <summary>
        /// The resource is matched case-insensitively by the end of its name. When none matches,
        /// the list is empty rather than null.
        /// </summary>
        private static readonly Lazy<IEnumerable<string>> _embeddedKeys = new Lazy<IEnumerable<string>>(() =>
        {
            List<string> keys = new List<string>();
            Assembly assembly = Assembly.GetEntryAssembly();
            string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("BELSANIXLicenses.xml", StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(resourceName))
            {
                keys.AddRange(ReadEmbeddedKeys(assembly.GetManifestResourceStream(resourceName)));
            }

            return keys;
        });

        public BaseLicenseProviderAttribute()
        {
            // Deferred so the abstract RunTimeKey is read only after the derived class is fully
            // constructed. The run-time key is added first, so it is tried before the embedded
            // keys.
            _runTimeKeys = new Lazy<IEnumerable<string>>(() =>
            {
                List<string> keys = new List<string>();
                if (!string.IsNullOrEmpty(this.RunTimeKey))
                {
                    keys.Add(RunTimeKey);
                }

                if (EmbeddedKeys != null)
                {
                    keys.AddRange(EmbeddedKeys);
                }

                return keys;
            });
        }

        /// <summary>
        /// License key provided at run-time.
        /// </summary>
        public abstract string RunTimeKey { get; }
        
        /// <summary>
        /// List of license to validate.
        /// </summary>
        public IEnumerable<string> RunTimeKeys => _runTimeKeys.Value;

        /// <summary>
        /// Application confifged licenses.
        /// </summary>
        private static IEnumerable<string> EmbeddedKeys => _embeddedKeys.Value;

        private static IEnumerable<string> ReadEmbeddedKeys(Stream stream)
        {
            try
            {
                using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // Takes the text of each child of the root, so
                    // <Keys><Key>a</Key><Key>b</Key></Keys> yields "a" and "b".
                    return XDocument.Load(reader).Elements().First().Elements().Select(x => x.Value);
                }
            }
            catch 
            {
                // Any read or parse failure, such as an empty stream with no root element, counts
                // as having no embedded keys.
                return new string[0];
            }
        }
    }
}
