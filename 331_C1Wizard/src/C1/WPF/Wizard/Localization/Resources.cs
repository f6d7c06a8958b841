// The wizard's strings. No part holds its string resources; the four that the wizard reads are written here in their
// plainest form (WPF_Description_Theme takes the theme's name).
namespace C1.WPF.Wizard.Localization
{
    internal static class Resources
    {
        internal static string Common_OK { get { return "OK"; } }
        internal static string Common_Cancel { get { return "Cancel"; } }
        internal static string WPF_WizardTitle { get { return "New WPF project"; } }
        internal static string WPF_Description_Theme { get { return "The {0} theme is applied to the project."; } }
    }
}
