using System;
using C1.Win.FenleVel.Design;

namespace Examples
{
    /// <summary>
    /// The preview's design assembly (418_C1, C1.Win.TalleRen.4.Design): the captions and tooltips its designers show,
    /// each looked up by its getter through the localization's StringsManager (English where no translation stands).
    /// </summary>
    public static class PreviewDesignStrings
    {
        public static void Run(string[] args)
        {
            Console.WriteLine("{0} / {1} / {2}", DesignStrings.Outline.Design.StatusText,
                DesignStrings.Outline.Design.AppearanceToolTip, DesignStrings.Thumbnails.Design.StatusText);
        }
    }
}
