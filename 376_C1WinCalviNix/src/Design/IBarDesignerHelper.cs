/*
 * Contract for design-time help with bars and command links. It inserts links, finds holders,
 * rearranges links, handles mouse-down and hands out per-control designers and the design menu
 * popup. Callers ask through this interface, so bar code never needs to know the designer types
 * themselves.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix.Design
{
    internal interface IBarDesignerHelper
    {
        bool GetCommandLinkVisibility(CalviNixLink cl);

        /// <summary>
        /// The newCommandLink flag selects between adding a new command link built from the type,
        /// name, text, verb and image and inserting the given one.
        /// </summary>
        CalviNixLink Insert(IBarInternal bar, CalviNixLink cl, bool newCommandLink, Type commandType, 
            string commandName, string commandText, string verbText, Image image);

        /// <summary>
        /// When createIfNone is false, the lookup may find no holder.
        /// </summary>
        CalviNixHolder FindHolder(object cc, bool createIfNone);

        void RearrangeCommandLinks(CalviNixLinks links);

        void OnMouseDown(IBarInternal bar, MouseEventArgs e);

        IC1TopicBarDesigner GetTopicBarDesigner(C1TopicBar bar);

        IRootBarDesigner GetRootBarDesigner(IBarInternal bar);

        MenuPopup GetMenuPopupDesign(BarAddIn barAddIn, CalviNixLink cl, Point pscreen);

        IBarDesigner GetBarDesigner(IBarInternal bar);

    IC1DockingTabDesigner GetDockingTabDesigner(C1DockingTab bar);

    IC1OutBarDesigner GetOutBarDesigner(C1OutBar bar);
    }
}
