/*
 * Visual style choices stored as int; Custom is 0, System is 1, and each later member without an
 * initializer takes the next value in order.
 */
namespace C1.Win.C1Themes.Shared
{	
	[SmartAssembly.Attributes.DoNotObfuscateType]	
	internal enum ThemeVisualStyle : int
    {
        Custom = 0,
        System,
        // Office
        Office2007Blue,     
        Office2007Black,
        Office2007Silver,            
        Office2010Blue,     
        Office2010Black,
        Office2010Silver,
        Windows7,
        // Win XP
        WinXPBlue,          
        WinXPSilver,        
        WinXPOlive,         
        // Misc.
        Royale,             
        Yahoo,             
        Aero,               
        // Office 2003
        Office2003Blue,     
        Office2003Olive,    
        Office2003Silver,   
        OfficeXP,           
        Classic,            
        /// <summary>
        /// The implicit run ends at 19 on the member just before, so this explicit 20 follows with
        /// no gap; a member inserted earlier would push that one to 20 and duplicate this value.
        /// </summary>
        WindowsXP = 20
    }
}
