/*
 * Loads three default sidebar images from this assembly's embedded resources once, in a static
 * constructor that runs before any field is first read; an image whose resource is not present
 * stays null.
 */
using System.Reflection;
using System.Drawing;

namespace C1.Win.C1RibbonPreview
{
    #region Resources

	internal static class Resources
	{
        #region Internal Members
        internal static readonly Image SideBarPages_DefaultImage;
		internal static readonly Image SideBarOutline_DefaultImage;
		internal static readonly Image SideBarSearch_DefaultImage;
        #endregion

        static Resources()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // initialize the static icons
            foreach (string resname in assembly.GetManifestResourceNames())
            {
                // Matching on the end of the name works whatever namespace prefix the resource
                // carries; if several names share a suffix, the last one enumerated wins.
                if (resname.EndsWith("Resources.SideBarPages.png"))
                {
                    SideBarPages_DefaultImage = new Bitmap(
                        assembly.GetManifestResourceStream(resname));
                }
                else if (resname.EndsWith("Resources.SideBarOutline.png"))
                {
                    SideBarOutline_DefaultImage = new Bitmap(
                        assembly.GetManifestResourceStream(resname));
                }
                else if (resname.EndsWith("Resources.SideBarSearch.png"))
                {
                    SideBarSearch_DefaultImage = new Bitmap(
                        assembly.GetManifestResourceStream(resname));
                }
            }
        }
	}
    #endregion

}
