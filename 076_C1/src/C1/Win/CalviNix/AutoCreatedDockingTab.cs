/*
 * Handler signature for events that pass AutoCreatedDockingTabEventArgs along with their sender.
 */
namespace C1.Win.CalviNix
{
    using System.Drawing.Design;
    using System.Windows.Forms;

    public delegate void AutoCreatedDockingTabHandler(object sender, AutoCreatedDockingTabEventArgs e);
}
