/*
 * Five int-backed mouse modes, with None = 0 as the default value.
 */
namespace C1.Win.C1PrintPreview {
    public enum MouseModeEnum : int {
        None = 0,
        Hand = 1,
        Zoom = 2,
        ZoomOut = 3,
        Select = 4,
    }
}
