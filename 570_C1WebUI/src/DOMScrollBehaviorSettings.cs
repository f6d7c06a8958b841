// DOMScrollBehaviorSettings: the scroll settings under the name the toolbar and the tooltip give them; it stands in
// no part under this name, and ScrollBehaviorSettings beside it is the class (its descriptions are the
// "DOMScrollBehaviorSettings.*" keys): joined here by deriving from it.
namespace C1.Web.UI
{
    /// <summary>
    /// Scroll settings of a control whose content scrolls inside the page.
    /// </summary>
    public class DOMScrollBehaviorSettings : ScrollBehaviorSettings
    {
    }
}
