using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Data.Designer.Gui
{
    /// <summary>
    /// Represents the method that will handle the event.
    /// </summary>
    public delegate void DiffProgressStatusEventHandler(object sender, DiffProgressEventArgs e);
}
