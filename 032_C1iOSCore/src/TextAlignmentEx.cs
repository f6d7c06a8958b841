/*
 * Named properties that return the matching UIKit text alignments.
 */
using UIKit;

namespace C1.iOS.Core
{
    internal static class TextAlignmentEx
    {
        public static UITextAlignment Center
        {
            get { return UITextAlignment.Center; }
        }

        public static UITextAlignment Left
        {
            get { return UITextAlignment.Left; }
        }

        public static UITextAlignment Right
        {
            get { return UITextAlignment.Right; }
        }
    }
}
