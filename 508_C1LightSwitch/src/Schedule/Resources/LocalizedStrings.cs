namespace C1.LightSwitch.Schedule.Resources
{
    /// <summary>
    /// Exposes localized strings as properties to use in bindings.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// Provides access to localized strings stored in resource file via string index.
        /// </summary>
        /// <param name="name">The name of localized string resource (never translated).</param>
        public string this[string name]
        {
            get
            {
                // Uses Resources.Culture; when that is null, the ResourceManager falls back to the
                // current UI culture. Returns null for an unknown name.
                return Resources.ResourceManager.GetString(name, Resources.Culture);
            }
        }
    }
}
