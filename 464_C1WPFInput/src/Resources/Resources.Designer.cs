// Written from its callers (464's InputResources and C1MultiSelect, 171's C1TagEditor), in the form of the strongly
// typed resource classes of the other WPF parts (288's C1.WPF.ListView.Resources.Resources): reads Resources.resx.
namespace C1.WPF.Input.Resources
{
    /// <summary>The strings of C1.WPF.Input.</summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("C1.WPF.Input.Resources.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string SelectAllCaption => ResourceManager.GetString("SelectAllCaption", resourceCulture);

        public static string UnSelectAllCaption => ResourceManager.GetString("UnSelectAllCaption", resourceCulture);

        public static string ItemsSelected => ResourceManager.GetString("ItemsSelected", resourceCulture);

        public static string Separator_ArgumentException => ResourceManager.GetString("Separator_ArgumentException", resourceCulture);
    }
}
