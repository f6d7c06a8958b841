/*
 * Exposes four status labels as static string properties. Each getter looks up its text by a fixed
 * key through the ResourceManager and resourceCulture inherited from ResourcesBase, so the text
 * follows that culture on each read.
 */
namespace C1.Silverlight.Schedule.Resources
{
    [System.Diagnostics.DebuggerNonUserCode(), System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class MisaVia_Statuses : C1.Util.Localization.ResourcesBase<MisaVia_Statuses>
    {

        /// <summary>
        /// The properties are static, so no instance is needed to read them.
        /// </summary>
        public MisaVia_Statuses()
        {
        }

        public static string Busy
        {
            get
            {
                // The key literal must match the resource entry name. Renaming the property leaves
                // the key unchanged.
                return ResourceManager.GetString("Busy", resourceCulture);
            }
        }

        public static string Free
        {
            get
            {
                return ResourceManager.GetString("Free", resourceCulture);
            }
        }

        public static string OutOfOffice
        {
            get
            {
                return ResourceManager.GetString("OutOfOffice", resourceCulture);
            }
        }

        public static string Tentative
        {
            get
            {
                return ResourceManager.GetString("Tentative", resourceCulture);
            }
        }
    }
}
