/*
 * Looks up resource strings by name through an indexer, using the culture set on Resources.
 */
using System.Resources;
namespace C1.LightSwitch.FlexGrid.Resources
{
    public class LocalizedStrings
    {
        public string this[string name]
        {
            get
            {
                return Resources.ResourceManager.GetString(name, Resources.Culture);
            }
        }
    }
}
