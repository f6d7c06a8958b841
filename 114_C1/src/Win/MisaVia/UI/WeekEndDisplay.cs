/*
 * Declares a four-value enum; nothing here gives those values any behavior.
 */
namespace C1.Win.MisaVia.UI
{
    using System.Windows.Forms;

    public enum WeekEndDisplay
    {
        Bold,

        Trail,

        Normal,

        Invisible,
    }
}
