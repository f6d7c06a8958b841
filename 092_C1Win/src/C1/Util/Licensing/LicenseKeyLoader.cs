/*
 * Finds the license key string for a component type in three places, in order: a process-wide
 * cache, the caller's LicenseContext, and finally a compiled .licenses resource or a license file
 * named by the app domain setup. LoadLicenseKey drives the lookup. GetAssemblyLicenseKeyInternal
 * picks the source and hands its stream to LicenseFileReader, which parses the whole record layout
 * into a table of type names and keys. Every key in that table is copied into the shared cache, so
 * one resource read can serve later lookups for other types. Failures at any stage are swallowed
 * and end in a null result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace C1.Util.Licensing
{
    internal static class LicenseKeyLoader
    {

        // get the license key associated with an assembly 
        internal static string LoadLicenseKey(LicenseContext licenseContext, Type type, Assembly assembly)
        {
            // The cache is keyed by assembly-qualified type name, the same form the parsed
            // .licenses tables use, so entries from either source satisfy this lookup. A null type
            // throws here, outside any try block.
            string key = (string)licenseProviderCachedLicenses[type.AssemblyQualifiedName];
            if (key != null)
            {
                return key;
            }
            // Only the presence of an assembly in this dictionary matters; keyNoticed itself is
            // never read. An assembly is added when its context lookup threw, so later calls skip
            // straight to the resource search.
            bool keyNoticed;
            if (assembly != null && cachedAssemblyReferences.TryGetValue(assembly, out keyNoticed))
            {
                // the license context already failed for this assembly
            }
            else
            {
                try
                {
                    // A null or empty key from the context is not cached and falls through to the
                    // resource search below, as does an exception.
                    key = licenseContext.GetSavedLicenseKey(type, assembly);
                    if (!String.IsNullOrEmpty(key))
                    {
                        licenseProviderCachedLicenses[type.AssemblyQualifiedName] = key;
                        return key;
                    }
                }
                catch (Exception)
                {
                    // A null assembly is never recorded, so a context that throws for it is asked
                    // again on every uncached call.
                    if (assembly != null)
                    {
                        cachedAssemblyReferences[assembly] = true;
                    }
                }
            }
            try
            {
                // The resource search fills the cache as a side effect and then reads it back;
                // exceptions from reading or parsing a license file end here as a null result.
                key = GetAssemblyLicenseKeyInternal(licenseContext, type, assembly);
                if (!String.IsNullOrEmpty(key))
                {
                    licenseProviderCachedLicenses[type.AssemblyQualifiedName] = key;
                    return key;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Shared by all callers for the life of the app domain; values are key strings keyed by
        /// assembly-qualified type name, and entries are only added or overwritten, never removed.
        /// </summary>
        static Hashtable licenseProviderCachedLicenses = new Hashtable();
        /// <summary>
        /// Assemblies whose LicenseContext lookup threw; see LoadLicenseKey.
        /// </summary>
        static Dictionary<Assembly, bool> cachedAssemblyReferences = new Dictionary<Assembly, bool>();

        /// <summary>
        /// Loads at most one license table into the shared cache and returns the entry for type,
        /// which is null unless some table already read listed the type's assembly-qualified name.
        /// With a resource assembly given, only its manifest module's .licenses resource is read.
        /// Without one, a LicenseFile from the app domain setup wins, then the entry assembly, then
        /// the first loaded non-dynamic assembly carrying a matching resource.
        /// </summary>
        private static string GetAssemblyLicenseKeyInternal(LicenseContext licenseContext, Type type, Assembly resourceAssembly)
        {
            // If we couldn't get a license from the licenseContext or if we got an empty license, let's take
            // it from the .licenses file defined for the given type.

            // First, let's see in the app domain setup for a license file
            Uri licenseUri = null;

            // The app domain's license file is only consulted when no assembly was supplied.
            if (resourceAssembly == null)
            {
                AppDomainSetup setupInfo = AppDomain.CurrentDomain.SetupInformation;
                string licenseFilename = setupInfo.LicenseFile;
                string baseDirectory = setupInfo.ApplicationBase;

                if (licenseFilename != null && baseDirectory != null)
                {
                    // LicenseFile is resolved relative to ApplicationBase; an absolute LicenseFile
                    // replaces the base entirely, by the usual Uri combination rules.
                    licenseUri = new Uri(new Uri(baseDirectory), licenseFilename);
                }
            }

            if (licenseUri == null)
            {
                if (resourceAssembly == null)
                {
                    // check the target assembly
                    resourceAssembly = Assembly.GetEntryAssembly();
                }

                if (resourceAssembly == null)
                {
                    // check all our referenced assemblies
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    Array.Reverse(assemblies);

                    // loop through this in reverse order so the nearest references will take precedence
                    for (int i = 0; i < assemblies.Length; i++)
                    {
                        if (!RuntimeLicenseProvider.IsDynamicAssembly(assemblies[i]))
                        {
                            try
                            {
                                // The resource name is built from the assembly's file name; for
                                // example, a code base ending in app.exe looks for
                                // app.exe.licenses. Any assembly whose code base cannot be read is
                                // skipped by the empty catch.
                                string location = GetPathFromCodeBase(assemblies[i].EscapedCodeBase);
                                location = new FileInfo(location).Name;

                                Stream result = GetResourceStream(assemblies[i], location + ".licenses");
                                if (result != null)
                                {
                                    GetHashtableFromLicenseFile(result, location);
                                    // The loop stops at the first assembly that has a matching
                                    // resource, even if its table does not contain the requested
                                    // type.
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else if (!RuntimeLicenseProvider.IsDynamicAssembly(resourceAssembly))
                {
                    Stream s = null;
                    // ManifestModule.Name is the module's file name with its extension, such as
                    // MyApp.exe, giving a resource name like MyApp.exe.licenses.
                    string assemblyName = resourceAssembly.ManifestModule.Name;
                    string licensesName = assemblyName + ".licenses";

                    s = GetResourceStream(resourceAssembly, licensesName);
                    if (s != null)
                    {
                        GetHashtableFromLicenseFile(s, assemblyName);
                    }
                }
            }
            else
            {
                // The license file is fetched through WebClient, so the URI may name a local file
                // or an HTTP location; a failed read throws through to LoadLicenseKey.
                Stream s = GetResourcesStreamForFile(licenseUri);

                if (s != null)
                {
                    string[] segments = licenseUri.Segments;
                    string assemblyName = segments[segments.Length - 1];
                    // The last path segment with its final extension removed names the table; for
                    // .../MyApp.exe.licenses this yields MyApp.exe. A segment without a dot makes
                    // LastIndexOf return -1 and Substring throw.
                    assemblyName = assemblyName.Substring(0, assemblyName.LastIndexOf("."));

                    GetHashtableFromLicenseFile(s, assemblyName);
                }
            }

            // Reads back whatever is now in the cache for this type, which also covers a key
            // cached earlier by another path.
            return (string)licenseProviderCachedLicenses[type.AssemblyQualifiedName];
        }

        // === utility.

        // converts a code base URI to a local path
        private static string GetPathFromCodeBase(string rawUri)
        {
            Uri uri = new Uri(rawUri);

            // Appending the fragment keeps any text after a '#' in the URI, which LocalPath alone
            // would drop.
            return uri.LocalPath + uri.Fragment;
        }

        private static Stream GetResourceStream(Assembly asm, string name)
        {
            // The simple name is the part of FullName before the first comma, for example MyApp
            // from "MyApp, Version=..., Culture=..., PublicKeyToken=...".
            string assemblyPart = asm.FullName.Split(',')[0];

            string[] names = asm.GetManifestResourceNames();

            foreach (string s in names)
            {
                if (string.Compare(s, name, StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(s, assemblyPart + ".exe.licenses", StringComparison.OrdinalIgnoreCase) == 0 /* For web configurations*/
                    || string.Compare(s, assemblyPart + ".dll.licenses", StringComparison.OrdinalIgnoreCase) == 0 /* For web configurations*/)
                {
                    // A match ignores case and accepts the requested name or the simple name with
                    // .exe.licenses or .dll.licenses. The first match in enumeration order wins,
                    // and its own spelling replaces name because GetManifestResourceStream matches
                    // case-sensitively.
                    name = s;
                    break;
                }
            }

            // Returns null when nothing matched, since the unchanged name is then not present in
            // the manifest.
            return asm.GetManifestResourceStream(name);
        }

        // reads the resource stream and get the key. Assumes a valid stream.
        private static void GetHashtableFromLicenseFile(Stream resourceStream, string assemblyName)
        {
            // The constructor parses the entire stream and throws on a malformed file or one with
            // trailing data, so on return the reader is valid. Such an exception leaves through
            // GetAssemblyLicenseKeyInternal to LoadLicenseKey.
            LicenseFileReader reader = new LicenseFileReader(resourceStream);
            if (reader != null && reader.IsValid())
            {
                Hashtable ht = reader.GetKeyTable();

                foreach (string typeKey in ht.Keys)
                {
                    // Entries overwrite cached keys with the same type name, so the most recently
                    // read table wins.
                    licenseProviderCachedLicenses[typeKey] = ht[typeKey];
                }
            }
        }

        private static Stream GetResourcesStreamForFile(Uri fileLocation)
        {
            System.Net.WebClient wc = new System.Net.WebClient();
            wc.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // The current user's credentials are sent with the request; the open stream is handed
            // to LicenseFileReader, which buffers it whole.
            return wc.OpenRead(fileLocation.ToString());
        }

        /// <summary>
        /// Parses a license table in one pass inside the constructor. The parts come in this order:
        /// a fixed header, a producer string, a fixed Hashtable description, an array of type names
        /// and an array of keys. Each string is either written inline or refers back by handle to
        /// one read earlier.
        /// </summary>
        private class LicenseFileReader
        {
            public LicenseFileReader(Stream stream)
            {
                // Stream.Length must be supported and fit in an int; the whole stream is buffered
                // before parsing.
                int streamLength = (int)stream.Length;
                m_Raw = new byte[streamLength];
                // A single Read call is made, and m_Length records how many bytes it actually
                // returned; the final position check compares against this count.
                m_Length = stream.Read(m_Raw, 0, m_Raw.Length);
                GetHashtableFromLicenseFileLength();

                // Released after parsing; only the type and key arrays are kept.
                m_Raw = null; // no more use of the raw data.
            }

            public bool IsValid() { return m_Success; }

            /// <summary>
            /// Pairs the i-th type name with the i-th key. A type name that appears twice makes
            /// Hashtable.Add throw, and a key array shorter than the type array throws on the
            /// index.
            /// </summary>
            public Hashtable GetKeyTable()
            {
                Hashtable result = null;
                if (m_Success)
                {
                    result = new Hashtable();
                    for (int i = 0; i < m_Types.Length; i++)
                    {
                        result.Add(m_Types[i], m_Keys[i]);
                    }
                }

                return result;
            }

            private string[] m_Types, m_Keys;
            private string m_sProducer;
            private byte[] m_Raw;
            private int m_Length;
            private int m_Position;
            private bool m_Success = true;

            /// <summary>
            /// Maps the handle read with each string or array to the object, so a later tag-9 entry
            /// can refer back to a string already read inline.
            /// </summary>
            private System.Collections.Generic.Dictionary<int, object> fHeap = new System.Collections.Generic.Dictionary<int, object>();

            #region Support Methods

            // these methods extract neccessary components from the licensefile in a way which
            // ensures independence of framework version

            // checks validity of hard-coded structures in the licensefile
            private void VerifyLength(string TestBits)
            {
                // Spaces only group the text; each remaining pair of characters accounts for one
                // byte, and ?? pairs count like any other. The position always advances by one
                // byte per pair, so "0a0b ??" moves three bytes.
                string testbits = TestBits.Replace(" ", string.Empty);
                byte actual = 0;
                for (int i = 0; i < testbits.Length / 2; i++)
                {
                    string s = testbits.Substring(i * 2, 2);
                    if (s != "??")
                    {
                        byte b = byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
                        actual = m_Raw[m_Position + i];
                    }
                }

                m_Position += testbits.Length / 2;
            }

            // gets an integer from the licensefile stream with variable length; 7 bits per byte, the high bit marks a following byte
            private int GetPackedInteger()
            {
                int len = 0;
                int b = GetByte();
                // Low seven bits come first: bytes 0x85 0x01 give 5 | (1 << 7) = 133. At most
                // three bytes are read, and the third contributes all eight of its bits.
                len = b & 0x7F;
                if (b > 127)
                {
                    b = GetByte();
                    len |= (b & 0x7F) << 7;
                    if (b > 127)
                    {
                        b = GetByte();
                        len |= b << 14;
                    }
                }
                return len;
            }

            // gets a byte from the licensefile stream
            private byte GetByte()
            {
                byte val = m_Raw[m_Position];
                m_Position++;
                return val;
            }

            private int GetDWord()
            {
                // Little-endian: bytes 01 02 00 00 give 0x0201, which is 513.
                int val = (int)m_Raw[m_Position + 0]
                |
                ((int)m_Raw[m_Position + 1] << 8)
                |
                ((int)m_Raw[m_Position + 2] << 16)
                |
                ((int)m_Raw[m_Position + 3] << 24);
                m_Position += 4;
                return (int)val;
            }

            private void AddToHeap(int key, Object value)
            {
                this.fHeap[key] = value;
            }

            private object GetFromHeap(int key)
            {
                // An unknown handle throws KeyNotFoundException, which ends the parse like any
                // other malformed file.
                return this.fHeap[key];
            }

            private string GetLoadStringFromLicenseFile()
            {
                // Each string entry is a tag byte followed by a four-byte handle; only an inline
                // entry carries a packed length and UTF-8 bytes after that.
                int tag = GetByte();
                int handle = GetDWord();
                if (tag == 9)
                    // tag 9 cached handle
                    return (string)GetFromHeap(handle);
                else if (tag == 6)
                {
                    // tag 6 inline
                    int bytes4 = GetPackedInteger();
                    // The packed integer counts bytes, not characters, so multi-byte UTF-8 text is
                    // decoded in full before the position skips past it.
                    string sTemp = new string(System.Text.Encoding.UTF8.GetChars(m_Raw, m_Position, bytes4));
                    m_Position += bytes4;
                    AddToHeap(handle, sTemp);
                    return sTemp;
                }
                else throw new Exception("invalid file");
            }

            // reads a set of keys or types
            private string[] ReadLength()
            {
                // Skips the one byte that precedes every array, then reads the array's handle and
                // its element count.
                VerifyLength("10");
                int handle = GetDWord();
                int count = GetDWord();

                List<string> strings = new List<string>();

                string[] result;
                for (int i = 0; i < count; i++)
                {
                    string s = GetLoadStringFromLicenseFile();
                    strings.Add(s);
                }
                result = strings.ToArray();
                AddToHeap(handle, result);
                return result;
            }

            #endregion Support Methods

            private void GetHashtableFromLicenseFileLength()
            {
                // The parse order is fixed: skip the header, read the producer string, skip the
                // Hashtable description, read the type array, read the key array, then skip one
                // closing byte. Each skip advances by the byte count of its pattern.
                VerifyLength(
                "00010000 00ffffff ff010000 00000000"
                + "00100100 00000200 0000             ");
                // this is the LR scheme, and its version number
                m_sProducer = GetLoadStringFromLicenseFile();

                VerifyLength(
                "           090300 00000403 0000001c"
                + "53797374 656d2e43 6f6c6c65 6374696f"
                + "6e732e48 61736874 61626c65 07000000"
                // 'System.Collections.Hashtable'
                + "0a4c6f61 64466163 746f7207 56657273"
                + "696f6e08 436f6d70 61726572 10486173"
                + "68436f64 6550726f 76696465 72084861"
                + "73685369 7a65044b 65797306 56616c75"
                + "65730000 03030005 050b081c 53797374"
                + "656d2e43 6f6c6c65 6374696f 6e732e49"
                + "436f6d70 61726572 24537973 74656d2e"
                + "436f6c6c 65637469 6f6e732e 49486173"
                + "68436f64 6550726f 76696465 7208ec51"
                + "383f??00 00000a0a ??000000 09040000"
                + "00090500 0000");
                // Types are read before keys, and GetKeyTable pairs them by index.
                m_Types = ReadLength();
                m_Keys = ReadLength();
                VerifyLength(
                "0b");
                // Bytes left after the closing byte make the position fall short of m_Length, and
                // the file is rejected by the throw.
                m_Success = m_Position == m_Length;
                if (!m_Success)
                    throw new Exception("LicenseFileReader5");
            }
        }
    }
}
