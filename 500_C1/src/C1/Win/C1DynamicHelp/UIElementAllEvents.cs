// Written from its callers (413's C1HelpSource, UIElementResolver, C1DynamicHelp): no part declares it.
namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// All events of a user interface element that the help source handles: the public
    /// <see cref="UIElementEvents"/> (cast to this type, so Enter and Leave keep their values) and
    /// the events the resolver and the control raise themselves.
    /// </summary>
    internal enum UIElementAllEvents
    {
        Enter = UIElementEvents.Enter,
        Leave = UIElementEvents.Leave,
        MouseEnter,
        MouseLeave,
        FormLoad
    }

    /// <summary>
    /// Handles a user activity event reported by a <see cref="UIElementResolver"/>.
    /// </summary>
    internal delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>
    /// Handles a change of the active user interface element of a help source.
    /// </summary>
    internal delegate void UIElementChangedEventHandler(object sender, CurrentUIElementEventArgs e);
}
