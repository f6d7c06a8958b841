using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    /// <summary>
    /// Takes back the text that <see cref="InplaceTextForm"/> edited when the form hides: the ribbon and status bar
    /// aspects and the control designer send it to the design server (written from its callers).
    /// </summary>
    internal interface IInplaceTextFormHolder
    {
        void UpdateComponentText(string text, ComponentProxy component, string propertyName, bool cancel);
    }
}
