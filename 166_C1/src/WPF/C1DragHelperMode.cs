/*
 * Bit values that select drag behaviours; TranslateXY is TranslateX and TranslateY combined.
 */
namespace C1.WPF {
    internal enum C1DragHelperMode : byte {
        TranslateX = 0x01,
        TranslateY = 0x02,
        TranslateXY = 0x03,
        Inertia = 0x04,
        TranslateRailX = 0x08,
        TranslateRailY = 0x10
    }
}
