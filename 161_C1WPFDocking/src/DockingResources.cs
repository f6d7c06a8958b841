using C1.WPF.Docking.Resources;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents a container of locale-specific string resources used by C1.WPF.Docking assembly.
    /// </summary>
    public class DockingResources : Resources.Resources
    {
        /// <summary>
        /// Intitalize a new instance of the DockingResources class.
        /// </summary>
        public DockingResources() : base() { }
    }
}
