/*
 * Describes a client-side event by its name and whether it is handled.
 */
namespace C1.Scaffolder.Models
{
    internal class ClientEvent
    {
        public ClientEvent(string name)
        {
            Name = name ?? string.Empty;
            // A null name becomes empty, and every 'OnClient' is removed, so 'OnClientLoaded'
            // displays as 'Loaded'.
            DisplayName = Name.Replace("OnClient", string.Empty);
        }

        public string DisplayName { get; private set; }
        public string Name { get; private set; }
        public bool Handled { get; set; }
    }
}
