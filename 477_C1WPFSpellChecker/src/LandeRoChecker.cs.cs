using System.Resources;
using System.Windows.Controls;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// Occurs when a <see cref="LandeRoChecker"/> component finds a bad word.
    /// </summary>
    public delegate void BadWordEventHandler(object sender, BadWordEventArgs e);

    /// <summary>
    /// Occurs when a <see cref="LandeRoChecker"/> control completes checking a text.
    /// </summary>
    public delegate void CheckControlCompletedEventHandler(object sender, CheckControlCompletedEventArgs e);

    /// <summary>
    /// Occurs when a <see cref="LandeRoChecker"/> control is about to display a context menu.
    /// </summary>
    public delegate void ContextMenuEventHandler(object sender, ContextMenuEventArgs e);
}
