// Written from its callers (the peers of parts that are no elements, such as a book's zones, derive from it): no
// part holds it.
using Windows.UI.Xaml.Automation.Peers;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// The base of the peers of control parts that are no elements of their own.
    /// </summary>
    public abstract class C1AutomationPeer : AutomationPeer
    {
    }
}
