// Written from its caller (DockingResources derives from it): the docking control's localizable strings, the seven
// that 162_C1WPFDocking's older resource class (C1_Silverlight_Docking) names, read from Resources.resx beside it.
namespace C1.WPF.Docking.Resources
{
    /// <summary>
    /// The strings of the docking control's mode menu and buttons.
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("C1.WPF.Docking.Resources.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Docked => ResourceManager.GetString("Docked", Culture);
        public static string Floating => ResourceManager.GetString("Floating", Culture);
        public static string Hidden => ResourceManager.GetString("Hidden", Culture);
        public static string Sliding => ResourceManager.GetString("Sliding", Culture);
        public static string MakeDocked => ResourceManager.GetString("MakeDocked", Culture);
        public static string MakeHidden => ResourceManager.GetString("MakeHidden", Culture);
        public static string MakeSliding => ResourceManager.GetString("MakeSliding", Culture);
    }
}
