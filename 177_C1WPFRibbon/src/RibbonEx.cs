// Written from their callers (C1Tool's BorderAlignment property, C1ToolStrip's arrange): the tool border's alignment,
// and a bool as a visibility (as C1.WPF.4 has it, 618_C1WPF/src/Extensions.VisualTreeAndBindingHelpers.cs). No C1.WPF.Core part holds them
// (C1.WPF.Core's BorderAlignment is the inner/center/outer placement of a border's stroke).
using System.Windows;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// The sides of a tool that its border is drawn on.
    /// </summary>
    public enum BorderAlignment
    {
        /// <summary>No border.</summary>
        None,
        /// <summary>The left side.</summary>
        Left,
        /// <summary>The top side.</summary>
        Top,
        /// <summary>The right side.</summary>
        Right,
        /// <summary>The bottom side.</summary>
        Bottom,
        /// <summary>Centered.</summary>
        Center,
        /// <summary>All sides.</summary>
        All
    }

    internal static class RibbonEx
    {
        internal static Visibility ToVisibility(this bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
