using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Specifies a C1 Visual Style.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum ThemeVisualStyle
    {
        /// <summary>
        /// Specifies custom Visual Style.
        /// </summary>
        Custom,

        /// <summary>
        /// Specifies the Operating System Visual Style.  This is usually the Operating System's classic appearance, if running on Windows NT - Classic.
        /// </summary>
        System,

        /// <summary>
        /// Specifies Office 2007 Blue Visual Style.
        /// </summary>
        Office2007Blue,

        /// <summary>
        /// Specifies Office 2007 Black Visual Style.
        /// </summary>
        Office2007Black,

        /// <summary>
        /// Specifies Office 2007 Silver Visual Style.
        /// </summary>
        Office2007Silver,

        /// <summary>
        /// Specifies Office 2010 Blue Visual Style.
        /// </summary>
        Office2010Blue,

        /// <summary>
        /// Specifies Office 2010 Black Visual Style.
        /// </summary>
        Office2010Black,

        /// <summary>
        /// Specifies Office 2010 Silver Visual Style.
        /// </summary>
        Office2010Silver,

        Windows7,

        /// <summary>
        /// Specifies Windows XP Blue Visual Style.
        /// </summary>
        WinXPBlue,

        /// <summary>
        /// Specifies Windows XP Silver Visual Style.
        /// </summary>
        WinXPSilver,

        /// <summary>
        /// Specifies Windows XP Olive Visual Style.
        /// </summary>
        WinXPOlive,

        /// <summary>
        /// Specifies Royale Visual Style.
        /// </summary>
        Royale,

        /// <summary>
        /// Specifies Yahoo Visual Style.
        /// </summary>
        Yahoo,

        /// <summary>
        /// Specifies Aero Visual Style.
        /// </summary>
        Aero,

        /// <summary>
        /// Specifies Office 2003 Blue Visual Style.
        /// </summary>
        Office2003Blue,

        /// <summary>
        /// Specifies Office 2003 Olive Visual Style.
        /// </summary>
        Office2003Olive,

        /// <summary>
        /// Specifies Office 2003 Silver Visual Style.
        /// </summary>
        Office2003Silver,

        /// <summary>
        /// Specifies Office XP Visual Style.
        /// </summary>
        OfficeXP,

        /// <summary>
        /// Specifies Classic Visual Style. 
        /// </summary>
        Classic,

        /// <summary>
        /// Specifies Windows XP Visual Style. As the last member, WindowsXP is 20, the highest
        /// value. New styles are best appended after it, so existing numeric values stay the same.
        /// It is distinct from WinXPBlue, WinXPSilver and WinXPOlive, which are 9, 10 and 11.
        /// </summary>
        WindowsXP
    }
}
