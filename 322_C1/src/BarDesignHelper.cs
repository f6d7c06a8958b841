using System;


using System.Drawing;


using System.Windows.Forms;

using System.ComponentModel.Design;


using C1.Win.CalviNix;

/// <summary>
/// Methods that should be realized in BarAddIn.
/// </summary>
internal interface BarDesignHelper
{
    /// <summary>
    /// Remove the link.
    /// </summary>
    /// <param name="parentLink">The parent link of link to remove.</param>
    bool GetCommandVisibility(CalviNixLink parentLink);

    /// <summary>
    /// Create a new instance of CommandLink.
    /// </summary>
    /// <param name="bar">The Bar which owns new link.</param>
    /// <param name="targetLink">The link after with new instance should be inserted.</param>
    /// <param name="insertBefore">The new link should be inserted before target or after.</param>
    /// <param name="type">The type of element.</param>
    /// <param name="name">The name of element.</param>
    /// <param name="text">The text of element.</param>
    /// <param name="toolTip">The tooltip of element.</param>
    /// <param name="image">The image of element.</param>
    CalviNixLink CreateCommandLink(IBarInternal bar, CalviNixLink targetLink, bool insertBefore, Type type, string name, string text, string toolTip, Image image);

    /// <summary>
    /// Wrap the item into a CalviNixHolder.
    /// </summary>
    /// <param name="item">The element which should be wrapped.</param>
    /// <param name="transparentMode">If this value sets to true, the element can process user experience.</param>
    /// <returns>CalviNixHolder instance.</returns>
    CalviNixHolder GetCommandHolder(object item, bool transparentMode);

    /// <summary>
    /// Update positions of items inside links.
    /// </summary>
    /// <param name="links">Links whose updated positions in items should be saved.</param>
    void ProcessCommandLinks(CalviNixLinks links);

    /// <summary>
    /// Raise the BarMouseDown event.
    /// </summary>
    /// <param name="bar">The bar that processes the event.</param>
    /// <param name="e">The event parametres.</param>
    void HandleBarMouseDown(IBarInternal bar, MouseEventArgs e);

    /// <param name="topicBar">TopicBar that holds glyphs.</param>
    IEnableUIProvider GetTopicBarDesigner(C1TopicBar topicBar);

    /// <param name="bar">Bar that holds glyphs.</param>
    IBarDesignerOptions GetBarDesigner(IBarInternal bar);
    
    /// <param name="tab">The owner.</param>
    BarDesignerBridge GetDockingTabDesigner(C1DockingTab tab);
    
    /// <param name="outBar">The owner.</param>
    IFloatieSupport GetOutBarDesigner(C1OutBar outBar);

    /// <summary>
    /// Get the design popup.
    /// </summary>
    /// <param name="addin">The addin which holds the popup to show.</param>
    /// <param name="link">The parent link.</param>
    /// <param name="clientPoint">The point.</param>
    /// <returns>Returns MenuPopup instance.</returns>
    MenuPopup GetAddInPopup(BarAddIn addin, CalviNixLink link, Point clientPoint);

    /// <summary>
    /// Get the BarDesigner instance for the provided IBar instance. 
    /// </summary>
    /// <param name="bar">The bar.</param>
    /// <returns>Returns IBarDesigner.</returns>
    C1.Win.CalviNix.Design.IBarDesigner GetBarDesignerInterface(IBarInternal bar);
}
