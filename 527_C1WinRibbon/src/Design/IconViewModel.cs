/*
 * Wraps a C1Icon for display, giving its size as text such as "16 x 16 px", its Key and its
 * runtime type name.
 */
using C1.Framework;

namespace C1.Win.Ribbon.Design
{
    internal class IconViewModel
    {
        internal IconViewModel(C1Icon icon)
        {
            C1Icon = icon;
        }

        internal C1Icon C1Icon { get; }

        internal string Size => string.Format("{0} x {1} px", C1Icon.Size.Width, C1Icon.Size.Height);

        internal string Key => C1Icon.Key;

        internal string Type => C1Icon.GetType().Name.ToString();
    }
}
