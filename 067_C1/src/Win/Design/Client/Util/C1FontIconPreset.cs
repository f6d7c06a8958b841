using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using C1.Win.Design.Util;

namespace C1.Win.Design.Client.Util
{
    /// <summary>
    /// Provides a way to get predefined settings for the <see cref="C1IconFont"/> class.
    /// </summary>
    public static class C1FontIconPreset
    {
        /// <summary>
        /// Loaded on first access and then cached for the process, with no locking.
        /// </summary>
        static private List<Symbol> _symbols;
        public static List<Symbol> Symbols
        {
            get
            {
                if (_symbols == null)
                {
                    // The XML is found by resource-name suffix, and the stream is disposed after
                    // deserializing.
                    using var s = ResourcesService.GetStream("PresetSymbols.xml", Assembly.GetExecutingAssembly());
                    var sz = new XmlSerializer(typeof(List<Symbol>));
                    _symbols = sz.Deserialize(s) as List<Symbol>;
                    _symbols.ForEach(s => { s.UnicodePoint = s.UnicodePoint; });
                }

                return _symbols;
            }
        }

        /// <summary>
        /// Gets a symbol that has specified key.
        /// </summary>
        /// <param name="key">The key of requested Symbol.</param>
        /// <returns>The unicode point of the symbol as string.</returns>
        /// <remarks>
        /// If the symbol doesn't exist in our dictionary, then returns an empty string.
        /// </remarks>
        public static string GetSymbol(string key)
        {
            // Returns the first entry whose name matches exactly. A missing key or a null
            // UnicodePoint yields an empty string.
            return Symbols.FirstOrDefault(x => x.Name == key)?.UnicodePoint ?? string.Empty;
        }
    }
}
