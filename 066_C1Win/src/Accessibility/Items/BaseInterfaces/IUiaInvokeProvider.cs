using System.Windows.Automation;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Enables automation components to invoke the control when doing so does not have a predictable result
    /// that is covered by another provider method.
    /// </summary>
    public interface IUiaInvokeProvider
    {
        /// <summary>
        /// Initiates a request to raise the element's <see cref="AutomationElement.InvokedEvent"/>.
        /// </summary>
        void Invoke();
    }
}
