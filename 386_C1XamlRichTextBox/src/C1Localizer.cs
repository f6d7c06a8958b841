// Written from its callers (the fill colour tool's header): the string lookup in an application resource map with
// the compiled-in text as the fallback, which stands in no UWP part.
using Windows.ApplicationModel.Resources.Core;

namespace C1.Xaml.RichTextBox
{
    internal static class C1Localizer
    {
        /// <summary>
        /// Gets the string named <paramref name="key"/> from <paramref name="map"/> in the current context, or
        /// <paramref name="defaultValue"/> where the map has none.
        /// </summary>
        internal static string GetString(ResourceMap map, string key, string defaultValue)
        {
            NamedResource resource;
            if (map != null && map.TryGetValue(key, out resource))
            {
                var candidate = resource.Resolve();
                if (candidate != null)
                    return candidate.ValueAsString;
            }
            return defaultValue;
        }
    }
}
