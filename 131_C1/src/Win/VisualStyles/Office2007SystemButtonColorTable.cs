/*
 * Holds system button colors for the default, hover and pressed states, one state table each.
 */
namespace C1.Win.VisualStyles
{
    internal class Office2007SystemButtonColorTable
    {
        public Office2007SystemButtonStateColorTable Default;
        public Office2007SystemButtonStateColorTable Hover;
        public Office2007SystemButtonStateColorTable Pressed;
    }
}
