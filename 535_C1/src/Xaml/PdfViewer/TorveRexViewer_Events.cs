/*
 * Attaches the viewer's input handlers and the scroll viewer's view-change handlers. Outside
 * design mode it also builds a context menu whose single Copy command copies the document's
 * selection to the clipboard. It needs the page list, since ScrollViewer and ScrollPanel are null
 * before the template is applied.
 */
using System.Windows.Input;
using Windows.ApplicationModel;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using C1.Silverlight.PdfViewer.Resources;

namespace C1.Xaml.PdfViewer
{
    partial class TorveRexViewer
    {
        internal void AddEvents()
        {
            AttachEvents();
            ScrollViewer.ViewChanging += ScrollViewer_ViewChanging;
            ScrollViewer.ViewChanged += ScrollViewer_ViewChanged;
            ScrollPanel.ManipulationMode = ManipulationModes.System;
            if (!DesignMode.DesignModeEnabled)
            {                
                    _contextMenu = new PopupMenu();
                    _copyCommand = new UICommand(C1_Silverlight_PdfViewer.Copy, (command) =>
                    {
                        if (Document != null)
                        {
                            Document.ClipboardCopy();
                        }
                    });
                    _contextMenu.Commands.Add(_copyCommand);               
            }
        }
    }
}
