namespace C1.Win.C1Themes.Shared
{
    using SmartAssembly.Attributes;
  
  
   
  
  
  
   
  
  
        
  
  
    
  
  
    


    [
       DoNotObfuscateType
    
    ]
    internal enum ThemeVisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver,
        Windows7,
        WinXPBlue,
        WinXPSilver,
        WinXPOlive,
        Royale,
        Yahoo,
        Aero,
        Office2003Blue,
        Office2003Olive,
        Office2003Silver,
        OfficeXP,
        Classic,
        WindowsXP
    }

    /// <summary>
    /// ColumnsHeaderOnly, not None, is member zero and so the default value.
    /// </summary>
    [
       DoNotObfuscateType
    
    ]
    internal enum TreeViewBorderStyleEnum
    {

        /// <summary> 
        /// Horizontal line under header row only
        /// </summary>
        ColumnsHeaderOnly,

        /// <summary> 
        /// No borders
        /// </summary>
        None,

        /// <summary> 
        /// Horizontal line under header and bottom lines under columns
        /// </summary>
        ColumnsLineOnly,

        /// <summary> 
        /// Full borders around grid
        /// </summary>
        Full
    }

    /// <summary>
    /// Office2007 is member zero, so a default WeekTabStyle value means Office2007.
    /// </summary>
    [DoNotObfuscateType()]
    internal enum WeekTabStyle
    {
        Office2007,
        Office2016
    }

    
    
    
    
    
}
