/*
 * Holds either a standard ErrorProvider or any component with a public SetError(Control, string)
 * and a ContainerControl property, and routes errors to whichever is set, preferring the
 * ErrorProvider when both are. Both getters first point the held provider at the container found
 * for the given control, but only while its own container is unset; the component is reached
 * through reflection and TypeDescriptor.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

// wraps either a standard error provider or a compatible component that exposes SetError and ContainerControl
internal class ErrorProviderWrapper
{
    private ErrorProvider _errorProvider;
    private Component _component;

    internal ErrorProvider GetErrorProvider(Control control)
    {
        UpdateContainerControl(control);
        return _errorProvider;
    }

    internal void SetErrorProvider(ErrorProvider errorProvider)
    {
        _errorProvider = errorProvider;
    }

    internal Component GetComponent(Control control)
    {
        UpdateContainerControl(control);
        return _component;
    }

    /// <summary>
    /// Checks the component's shape before storing it, so later reflective calls can assume
    /// SetError and ContainerControl exist; null clears it without a check.
    /// </summary>
    internal void SetComponent(Component component)
    {
        if (component != null)
        {
            ValidateComponent(component);
        }
        _component = component;
    }

    internal bool HasProvider
    {
        get
        {
            return _errorProvider != null || _component != null;
        }
    }

    internal void SetError(Control control, string message)
    {
        if (_errorProvider != null)
        {
            _errorProvider.SetError(control, message);
            return;
        }
        if (_component != null)
        {
            InvokeSetError(control, message);
        }
    }

    private void ValidateComponent(Component component)
    {
        Type type = component.GetType();
        // Exact signature match: a SetError overload with other parameter types does not qualify.
        MethodInfo setError = type.GetMethod("SetError", new Type[] { typeof(Control), typeof(string) });
        if (type.GetProperty("ContainerControl", typeof(ContainerControl)) == null || setError == null)
        {
            throw new ArgumentException(Strings.MiscStrings.ArgumentMustBeC1SuperErrorProvider);
        }
    }

    private void InvokeSetError(Control control, string message)
    {
        _component.GetType().GetMethod("SetError", new Type[] { typeof(Control), typeof(string) }).Invoke(_component, new object[] { control, message });
    }

    /// <summary>
    /// The container control is the nearest one the given control stands in.
    /// </summary>
    private void UpdateContainerControl(Control control)
    {
        ContainerControl = C1.Win.GaldaZo.StringHelper.FindContainerControl(control);
    }

    private ContainerControl ContainerControl
    {
        set
        {
            // Assigns only when unset, so a container chosen earlier or set explicitly is never
            // overwritten.
            if (_errorProvider != null && _errorProvider.Container == null)
            {
                _errorProvider.ContainerControl = value;
            }
            if (_component != null && GetComponentProperty("ContainerControl") == null)
            {
                SetComponentProperty("ContainerControl", value);
            }
        }
    }

    private object GetComponentProperty(string name)
    {
        // The lookup by name relies on ValidateComponent having confirmed the property exists.
        return TypeDescriptor.GetProperties(_component)[name].GetValue(_component);
    }

    private void SetComponentProperty(string name, object value)
    {
        TypeDescriptor.GetProperties(_component)[name].SetValue(_component, value);
    }
}
