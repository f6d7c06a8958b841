using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;

/// <summary>Implementation of the BarDesignHelper that lets the runtime
/// library reach the design-time routines of this assembly.</summary>
internal class DesignerServices : BarDesignHelper {
    /// <summary>Returns the designer of a topic bar.</summary>
    public IEnableUIProvider GetTopicBarDesigner(C1TopicBar ctrl) {
        // Every member forwards straight to a static designer routine, and this class keeps no
        // state between calls.
        return DesignHelper.GetTopicBarDesigner(ctrl);
    }
    /// <summary>Returns the root designer of a bar.</summary>
    public IBarDesignerOptions GetBarDesigner(IBarInternal b) {
        // This gives the root designer; GetBarDesignerInterface below gives the bar's own
        // designer.
        return DesignHelper.GetRootBarDesigner(b);
    }
    /// <summary>Returns the command holder associated with an object.</summary>
    /// <param name="obj">The object associated with the returning command
    /// holder.</param>
    /// <param name="createNewIfNotExists">A bool value indicating whether
    /// the method should create a new holder or not if one does not
    /// already exist.</param>
    /// <returns>Returns the commandholder.</returns>
    public CalviNixHolder GetCommandHolder(object obj, bool createNewIfNotExists) {
        // The createNewIfNotExists flag is passed on unchanged, so DesignHelper alone decides
        // whether a holder gets created.
        return DesignHelper.GetOrCreateCommandHolder(obj, createNewIfNotExists);
    }
    /// <summary>Processes the given command links.</summary>
    public void ProcessCommandLinks(CalviNixLinks links) {
        // Processing the links here means only updating their sort order.
        DesignHelper.UpdateSortOrder(links);
    }
    /// <summary>Handles a mouse down on a bar.</summary>
    public void HandleBarMouseDown(IBarInternal bar, MouseEventArgs mouseEvent) {
        DesignHelper.HandleBarMouseDown(bar, mouseEvent);
    }
    /// <summary>Returns a menu popup for a command link.</summary>
    /// <param name="barAddIn">The barAddIn of the command link.</param>
    /// <param name="link">The Command Link the menu popup opens for.
    /// </param>
    /// <param name="point">The XY coordinate of where the popup should
    /// appear.</param>
    /// <returns>A menu popup for the command link given.</returns>
    public MenuPopup GetAddInPopup(BarAddIn barAddIn, CalviNixLink link, Point point) {
        // The point reaches CreateMenuPopup as given, with no coordinate conversion in this class.
        return DesignHelper.CreateMenuPopup(barAddIn, link, point);
    }
    /// <summary>Returns the designer of a bar.</summary>
    /// <param name="obj">The object associated with the returning designer.
    /// </param>
    /// <returns>Returns the designer.</returns>
    public C1.Win.CalviNix.Design.IBarDesigner GetBarDesignerInterface(IBarInternal obj) {
        return DesignHelper.GetBarDesigner(obj);
    }
    /// <summary>Inserts a command link into a bar.</summary>
    /// <param name="bar">Bar the command is getting inserted into.</param>
    /// <param name="target">Object near by where should be added.</param>
    /// <param name="atFront">insert before or after?</param>
    /// <param name="controlType">Type of the object to add, (derived from
    /// CalviNixLink)</param>
    /// <param name="id">Value of Id property</param>
    /// <param name="command">Value of Command property</param>
    /// <param name="text">Value of Text property</param>
    /// <param name="image">Value of Image property</param>
    /// <returns>Inserted link.</returns>
    public CalviNixLink CreateCommandLink(IBarInternal bar, CalviNixLink target, bool atFront, Type controlType, string id, string command, string text, Image image) {
        // The id, command, text and image become the property values of the inserted link, placed
        // before or after target according to atFront.
        return DesignHelper.InsertCommandLink(bar, target, atFront, controlType, id, command, text, image);
    }
    /// <summary>Returns the visibility of a command link.</summary>
    /// <param name="link">link to check visibilty of.</param>
    public bool GetCommandVisibility(CalviNixLink link) {
        // Visibility comes from CalviNixDesigner, not from DesignHelper.
        return CalviNixDesigner.GetVisibility(link);
    }
    /// <summary>Returns the designer of an outlook bar.</summary>
    public IFloatieSupport GetOutBarDesigner(C1OutBar outbar) {
        return C1OutBarDesigner.GetOutBarDesigner(outbar);
    }
    /// <summary>Returns the designer of a docking tab.</summary>
    public BarDesignerBridge GetDockingTabDesigner(C1DockingTab tab) {
        return C1DockingTabDesigner.GetDockingTabDesigner(tab);
    }
}
