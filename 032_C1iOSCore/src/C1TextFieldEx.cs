/*
 * Extension helpers that set a C1TextField's content alignments and its text insets.
 */
using UIKit;

namespace C1.iOS.Core
{
    internal static class C1TextFieldEx
    {
        /// <summary>
        /// Sets horizontal first, then vertical; the two are independent control properties.
        /// </summary>
        public static void SetAlignments(this C1TextField textField, UIControlContentHorizontalAlignment horizontalAlignement, UIControlContentVerticalAlignment verticalAlignment)
        {
            textField.HorizontalAlignment = horizontalAlignement;
            textField.VerticalAlignment = verticalAlignment;
        }

        public static void SetPadding(this C1TextField textField, UIEdgeInsets insets)
        {
            textField.Insets = insets;
        }
    }
}
