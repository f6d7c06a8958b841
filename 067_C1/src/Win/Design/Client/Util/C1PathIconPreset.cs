// Written from its callers (542's IconPickerPage, which sends a preset path icon's path data with its key) and its
// twin C1FontIconPreset: the preset paths, read as a list of Path (name, value) from the client's embedded
// PresetPaths.xml. The preset files of the parts are not in them, so neither list loads here.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using C1.Win.Design.Util;

namespace C1.Win.Design.Client.Util
{
    /// <summary>
    /// Provides a way to get predefined settings for the path icons.
    /// </summary>
    public static class C1PathIconPreset
    {
        static private List<Path> _paths;
        public static List<Path> Paths
        {
            get
            {
                if (_paths == null)
                {
                    using var s = ResourcesService.GetStream("PresetPaths.xml", Assembly.GetExecutingAssembly());
                    var sz = new XmlSerializer(typeof(List<Path>));
                    _paths = sz.Deserialize(s) as List<Path>;
                }

                return _paths;
            }
        }

        /// <summary>
        /// Gets the path data of the preset that has specified key; an empty string if there is none.
        /// </summary>
        public static string GetPath(string key)
        {
            return Paths.FirstOrDefault(x => x.Name == key)?.Value ?? string.Empty;
        }
    }
}
