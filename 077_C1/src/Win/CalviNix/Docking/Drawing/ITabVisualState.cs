/*
 * Two bool queries, Style and Alignment2, that a painter reads through
 * ITabPainterSettings.VisualState.
 */
namespace C1.Win.CalviNix.Docking.Drawing {
    internal interface ITabVisualState {
        [System.Runtime.CompilerServices.SpecialName]
        bool Style();

        [System.Runtime.CompilerServices.SpecialName]
        bool Alignment2();
    }
}
