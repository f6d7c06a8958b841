namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Specifies where help topics are displayed.
    /// </summary>
    public enum DisplayTarget : int
    {
        ///<summary>
        ///The control panel.
        ///</summary>
        ControlPanel = 0,
        ///<summary>
        ///An external window.
        ///</summary>
        ExternalWindow = 1,
        ///<summary>
        ///Both the control panel and an external window.
        ///</summary>
        PanelAndWindow = 2,
    }

    /// <summary>
    /// Specifies which tab to display when calling the ShowExternalHelp method.
    /// </summary>
    public enum HelpTab : int
    {
        ///<summary>
        ///Table of contents.
        ///</summary>
        TableOfContents = 0x0000000,
        ///<summary>
        ///Index.
        ///</summary>
        Index = 0x0000001,
        ///<summary>
        ///Find.
        ///</summary>
        Find = 0x0000002,
        ///<summary>
        ///Help topic (provider specific).
        ///</summary>
        Topic = 0x0000003
    }

    /// <summary>
    /// Specifies what events on a UI element must occur to send the 
    /// request for a help topic. 
    /// </summary>
    [System.Flags]
    public enum HelpTopicTrigger: int
    {
        /// <summary>
        /// No show behavior.
        /// </summary>
        None = (int)0,
        /// <summary>
        /// Show a topic when a focus moved to a UI element.
        /// </summary>
        Enter = (int)1,
        /// <summary>
        /// Show a topic when a mouse hovers over a UI element.
        /// </summary>
        MouseEnter = (int)2,
    }

    /// <summary>
    /// Help topic map item type.
    /// </summary>
    public enum MapItemType : int
    {
        /// <summary>
        /// Static topic - for any occurence of the component. This setting shows
        /// the same content for every occurrence of the component.
        /// </summary>
        Static = 0x0,
        /// <summary>
        /// Dynamic topic - for an instantiation of the class. This setting shows
        /// content that depends on a component's current property settings. For
        /// example when the help topics refer to a value contained in the Text
        /// property of the component, you would choose this option. 
        /// </summary>
        Dynamic = 0x1
    }


    /// <summary>
    /// Specifies events of a user interface element.
    /// </summary>
    public enum UIElementEvents
    {
        /// <summary>
        /// Get input focus when an element is entered.
        /// </summary>
        Enter = 0,
        /// <summary>
        /// Get input focus when an element is left.
        /// </summary>
        Leave = 1
    }

    /// <summary>
    /// The values are consecutive from 0, and casts from int rely on this order.
    /// </summary>
    internal enum HelpStatus : int
    {
        Option1 = 0,
        Option2 = 1,
        Option3 = 2,
        Option4 = 3,
        Option5 = 4,
    }
}
