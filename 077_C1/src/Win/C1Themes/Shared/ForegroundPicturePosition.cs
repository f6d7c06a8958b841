/*
 * Positions of a foreground picture stored as int; Near (0) is the default, and PictureOnly and
 * TextOnly are 6 and 7.
 */
namespace C1.Win.C1Themes.Shared
{    
	[SmartAssembly.Attributes.DoNotObfuscateType]    
	internal enum ForegroundPicturePosition : int
    {
        Near = 0,
        Far = 1,
        LeftOfText = 2,
        RightOfText = 3,
        TopOfText = 4,
        BottomOfText = 5,
        PictureOnly = 6,
        TextOnly = 7,
    }
}
