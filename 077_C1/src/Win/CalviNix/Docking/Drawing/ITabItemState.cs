/*
 * Read-only view of one tab item for painters: collapsed, pinned, hot and enabled flags, its
 * caption, tab, button and content rectangles, and its text; ITabPainterSettings.ItemState hands
 * it out.
 */
using System.Drawing;

namespace C1.Win.CalviNix.Docking.Drawing {
    internal interface ITabItemState {
        [System.Runtime.CompilerServices.SpecialName]
        bool IsCollapsed();

        [System.Runtime.CompilerServices.SpecialName]
        bool IsPinned();

        [System.Runtime.CompilerServices.SpecialName]
        bool IsHot();

        /// <summary>
        /// Enabled is a property here while every other member is a method.
        /// </summary>
        bool Enabled { [System.Runtime.CompilerServices.SpecialName] get; }

        [System.Runtime.CompilerServices.SpecialName]
        Rectangle CaptionBounds();

        [System.Runtime.CompilerServices.SpecialName]
        Rectangle TabBounds();

        [System.Runtime.CompilerServices.SpecialName]
        Rectangle ButtonBounds();

        [System.Runtime.CompilerServices.SpecialName]
        Rectangle ContentBounds();

        [System.Runtime.CompilerServices.SpecialName]
        string Text();
    }
}
