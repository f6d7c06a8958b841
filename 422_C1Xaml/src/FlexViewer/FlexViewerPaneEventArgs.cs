// The viewer's event data, in no part for UWP: written from the callers in C1FlexViewerPane.*.cs, C1FlexViewer.cs and
// Views/OutlineView.xaml.cs, after the Windows Forms viewer's FlexViewerPaneEventArgs.cs (268_C1WinFlexViewer) where
// the names match. OperationErrorEventArgs, which takes the pane, is in OperationErrorEventArgs.cs.
using System;
using System.ComponentModel;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    /// <summary>Data of <c>C1FlexViewerPane.HyperlinkClicked</c>; a handler may cancel the navigation.</summary>
    public class HyperlinkClickedEventArgs : CancelEventArgs
    {
        public HyperlinkClickedEventArgs(C1Hyperlink hyperlink)
        {
            Hyperlink = hyperlink;
        }

        /// <summary>The clicked hyperlink.</summary>
        public C1Hyperlink Hyperlink { get; }
    }

    /// <summary>Data of <c>C1FlexViewerPane.HyperlinkHovered</c>.</summary>
    public class HyperlinkHoveredEventArgs : EventArgs
    {
        public HyperlinkHoveredEventArgs(C1Hyperlink hyperlink)
        {
            Hyperlink = hyperlink;
        }

        /// <summary>The hyperlink under the pointer.</summary>
        public C1Hyperlink Hyperlink { get; }
    }

    /// <summary>
    /// Data of <c>C1FlexViewerPane.OutlineClicked</c>; a handler may cancel the navigation or replace the
    /// target the pane opens.
    /// </summary>
    public class OutlineClickedEventArgs : CancelEventArgs
    {
        public OutlineClickedEventArgs(C1LinkTargetBase linkTarget)
        {
            LinkTarget = linkTarget;
        }

        /// <summary>The outline node's target, opened after the event unless cancelled.</summary>
        public C1LinkTargetBase LinkTarget { get; set; }
    }

    /// <summary>
    /// Data of <c>C1FlexViewerPane.SearchAction</c>: the search command the pane asks its host for; the host
    /// sets <see cref="Handled"/> when it has acted on it.
    /// </summary>
    public class SearchActionEventArgs : EventArgs
    {
        public SearchActionEventArgs(FlexViewerSearchAction action)
        {
            Action = action;
        }

        /// <summary>The search command.</summary>
        public FlexViewerSearchAction Action { get; }

        /// <summary>True when the host has acted on the command.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Data of <c>C1FlexViewerPane.NeedParameters</c>: the document asks for parameter values.</summary>
    public class NeedParametersEventArgs : EventArgs
    {
    }

    /// <summary>Data of <c>C1FlexViewerPane.PageLayoutUpdated</c>: the pages were laid out anew.</summary>
    public class PageLayoutUpdatedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Data of <c>C1FlexViewer.NavigateToCustomTool</c>: the tool asked for and the frame of the tool panel;
    /// a handler that shows its own page there sets <see cref="NavigatedTo"/>.
    /// </summary>
    public class CustomToolEventArgs : EventArgs
    {
        public CustomToolEventArgs(Windows.UI.Xaml.Controls.Frame frame, FlexViewerTool tool)
        {
            Frame = frame;
            Tool = tool;
        }

        /// <summary>The tool panel's frame.</summary>
        public Windows.UI.Xaml.Controls.Frame Frame { get; }

        /// <summary>The tool asked for.</summary>
        public FlexViewerTool Tool { get; }

        /// <summary>True when a handler has shown the tool in <see cref="Frame"/>.</summary>
        public bool NavigatedTo { get; set; }
    }

    /// <summary>Thrown when a long operation starts while the pane is busy with another.</summary>
    public class FlexViewerPaneBusyException : InvalidOperationException
    {
        public FlexViewerPaneBusyException(string message) : base(message)
        {
        }
    }
}
