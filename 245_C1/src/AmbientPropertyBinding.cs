/*
 * Copies one named property from an ambient source component onto an owner component, using
 * reflection and TypeDescriptor. The source is found through the owner's IC1GetAmbientRootSource
 * method, and the binding subscribes to change notifications on both components. A change on the
 * source copies its value to the owner. A change raised by the owner marks the binding overridden,
 * and later source changes are then ignored until Refresh clears that mark. The isUpdating flag
 * keeps the binding from reacting to events raised by its own writes, and Dispose unsubscribes
 * from both components.
 */
using System;
using System.ComponentModel;
using System.Reflection;

// Keeps a property of a component in step with the same property of its ambient source,
// until the property is set on the component itself.
internal class AmbientPropertyBinding : IDisposable
{
    /// <summary>
    /// True only while ApplyAmbientValue writes to the owner; event handlers and Refresh do nothing
    /// while it is set, so the binding's own SetValue or ResetValue is not mistaken for an
    /// override.
    /// </summary>
    private bool isUpdating;
    /// <summary>
    /// Set when the owner reports its own change; while true, ApplyAmbientValue returns at once and
    /// IsBound is false.
    /// </summary>
    private bool isOverridden;
    private Component ambientSource;
    private Component owner;
    private string propertyName = string.Empty;

    /// <summary>
    /// The source is found and subscribed before the owner, and no value is copied here; the owner
    /// first takes the source value on a later source change or Refresh.
    /// </summary>
    public AmbientPropertyBinding(Component owner, string propertyName)
    {
        this.propertyName = propertyName;
        this.owner = owner;
        UpdateAmbientSource();
        Attach(this.owner);
    }

    /// <summary>
    /// Unsubscribes from both components and drops the references, so a second call finds both null
    /// and does nothing.
    /// </summary>
    public void Dispose()
    {
        if (this.owner != null)
        {
            Detach(this.owner);
        }
        if (this.ambientSource != null)
        {
            Detach(this.ambientSource);
        }
        this.owner = null;
        this.ambientSource = null;
    }

    /// <summary>
    /// Clears any override, looks the source up again in case it has changed, and reapplies its
    /// value; a call made during an apply is ignored.
    /// </summary>
    public void Refresh()
    {
        if (!this.isUpdating)
        {
            this.isOverridden = false;
            UpdateAmbientSource();
            ApplyAmbientValue();
        }
    }

    public bool IsBound
    {
        get
        {
            return !this.isOverridden;
        }
    }

    /// <summary>
    /// The source value's ToString() text, for example "Left", is parsed by Enum.Parse into the
    /// owner descriptor's property type and set through PropertyInfo. A null value, a name that is
    /// not a member of that type, or a property that is not an enum leaves applied false.
    /// </summary>
    private void ApplyAmbientValue()
    {
        if (this.isOverridden)
        {
            return;
        }
        this.isUpdating = true;
        try
        {
            bool applied = false;
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.owner)[this.propertyName];
            PropertyInfo property = this.owner.GetType().GetProperty(this.propertyName);
            object value = null;
            if (this.ambientSource != null)
            {
                try
                {
                    value = GetAmbientValue();
                    if (value != null)
                    {
                        value = Enum.Parse(descriptor.PropertyType, value.ToString());
                        property.SetValue(this.owner, value, null);
                        applied = true;
                    }
                }
                catch
                {
                }
            }
            // With no source, a null value, or any exception swallowed above, the owner property
            // is reset through its descriptor instead, and isOverridden ends false so the binding
            // stays bound.
            if (!applied)
            {
                this.isOverridden = true;
                descriptor.ResetValue(this.owner);
                this.isOverridden = false;
            }
        }
        finally
        {
            this.isUpdating = false;
        }
    }

    /// <summary>
    /// Returns the result of the owner's public IC1GetAmbientRootSource(string) for the property
    /// name, or null when the method is absent or the result is not a Component.
    /// </summary>
    private Component FindAmbientSource()
    {
        Component source = null;
        MethodInfo method = this.owner.GetType().GetMethod("IC1GetAmbientRootSource", new Type[] { typeof(string) });
        if (method != null)
        {
            source = method.Invoke(this.owner, new object[] { this.propertyName }) as Component;
            if (source != null)
            {
                return source;
            }
        }
        return null;
    }

    private object GetAmbientValue()
    {
        if (this.ambientSource != null)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.ambientSource)[this.propertyName];
            if (descriptor != null)
            {
                return descriptor.GetValue(this.ambientSource);
            }
        }
        return null;
    }

    /// <summary>
    /// Prefers the component's "&lt;name&gt;Changed" event and falls back to INotifyPropertyChanged
    /// only when that event is missing, so a component is not subscribed through both.
    /// </summary>
    private void Attach(Component component)
    {
        EventInfo changedEvent = component.GetType().GetEvent(this.propertyName + "Changed");
        if (changedEvent != null)
        {
            changedEvent.AddEventHandler(component, new EventHandler(OnPropertyChanged));
            return;
        }
        INotifyPropertyChanged notifier = component as INotifyPropertyChanged;
        if (notifier != null)
        {
            notifier.PropertyChanged += new PropertyChangedEventHandler(OnNotifyPropertyChanged);
        }
    }

    /// <summary>
    /// The new delegates compare equal to those added in Attach because they wrap the same method
    /// on this instance, so the removal takes effect.
    /// </summary>
    private void Detach(Component component)
    {
        EventInfo changedEvent = component.GetType().GetEvent(this.propertyName + "Changed");
        if (changedEvent != null)
        {
            changedEvent.RemoveEventHandler(component, new EventHandler(OnPropertyChanged));
            return;
        }
        INotifyPropertyChanged notifier = component as INotifyPropertyChanged;
        if (notifier != null)
        {
            notifier.PropertyChanged -= new PropertyChangedEventHandler(OnNotifyPropertyChanged);
        }
    }

    /// <summary>
    /// Detaches any previous source before the lookup; returns true when an old source was detached
    /// or a new one attached.
    /// </summary>
    private bool UpdateAmbientSource()
    {
        bool changed = false;
        if (this.ambientSource != null)
        {
            Detach(this.ambientSource);
            changed = true;
        }
        this.ambientSource = FindAmbientSource();
        if (this.ambientSource != null)
        {
            Attach(this.ambientSource);
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// An event from the owner means its property was set directly, so the binding stops following
    /// the source; an event from the source triggers a fresh copy.
    /// </summary>
    private void OnPropertyChanged(object sender, EventArgs e)
    {
        if (!this.isUpdating)
        {
            if (sender == this.owner)
            {
                this.isOverridden = true;
                return;
            }
            ApplyAmbientValue();
        }
    }

    /// <summary>
    /// Passes on only notifications for the bound property name, through the same path as the
    /// Changed event.
    /// </summary>
    private void OnNotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == this.propertyName)
        {
            OnPropertyChanged(sender, EventArgs.Empty);
        }
    }
}
