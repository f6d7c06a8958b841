/*
 * Keeps one enum-typed property of a control in step with the same-named property on its
 * ancestors, and otherwise with a root component that the control supplies. The constructor puts
 * the control at the head of a parent chain, walks up its parents, and subscribes to each one's
 * parent-changed and value-changed events. A parent change rebuilds the chain and applies the
 * value again. A value change on an ancestor applies it again, but a change raised by the control
 * itself marks a local value and blocks ambient updates until Refresh clears the mark. Dispose
 * detaches the handlers it added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

internal class AmbientPropertyWatcher : IDisposable
{
    private bool disposed = false;

    /// <summary>
    /// Set while ApplyAmbientValue runs, so the change events raised by its own SetValue or
    /// ResetValue are neither taken as a local edit nor used to start another apply.
    /// </summary>
    private bool applying = false;

    /// <summary>
    /// True once the watched control reported its own change outside an apply; while it is set,
    /// ApplyAmbientValue returns without touching the control.
    /// </summary>
    private bool localValueSet = false;

    private string propertyName = string.Empty;

    /// <summary>
    /// Index 0 is the watched control until Dispose clears the list; each later entry was the
    /// Parent of the one before it when added, and UpdateParentChain re-checks those links and
    /// trims broken ones.
    /// </summary>
    private List<Control> chain = new List<Control>();

    /// <summary>
    /// Fallback component from the control's IC1GetAmbientRootSource method, read only when no
    /// ancestor yields a usable value.
    /// </summary>
    private Component rootSource = null;
    /// <summary>
    /// ParentChanged is hooked before the chain is built, so later re-parenting is seen; building
    /// the chain here does not apply a value.
    /// </summary>
    public AmbientPropertyWatcher(Control control, string propertyName)
    {
        this.propertyName = propertyName;
        this.chain.Add(control);
        control.ParentChanged += OnParentChanged;
        this.UpdateParentChain();
        this.Subscribe(control);
    }

    public void Dispose()
    {
        // Set first so handlers that fire during teardown return early; the root source is
        // unsubscribed before the chain entries.
        this.disposed = true;
        if (this.rootSource != null)
        {
            this.Unsubscribe(this.rootSource);
            this.rootSource = null;
        }

        for (int i = 0; i < this.chain.Count; i++)
        {
            Control control = this.chain[i];
            if (control != null)
            {
                control.ParentChanged -= OnParentChanged;
                this.Unsubscribe(control);
            }
        }

        this.chain.Clear();
    }

    /// <summary>
    /// Discards the local-value mark and applies again from the ancestors; a call made from inside
    /// an apply is ignored.
    /// </summary>
    public void Refresh()
    {
        if (this.applying)
        {
            return;
        }

        this.localValueSet = false;
        this.ApplyAmbientValue();
    }

    public bool CanApply
    {
        get
        {
            return !this.localValueSet;
        }
    }

    /// <summary>
    /// Tries the nearest ancestor first. A parent with a public IC1GetAmbientValue(string) method
    /// answers through it; otherwise the parent's own same-named property is read. The value's text
    /// must name a member of the watched property's enum type before it is parsed and written to
    /// the control.
    /// </summary>
    private void ApplyAmbientValue()
    {
        if (this.localValueSet || this.disposed)
        {
            return;
        }

        try
        {
            this.applying = true;
            bool applied = false;
            // The watched property's descriptor supplies the enum type used for parsing, and its
            // PropertyInfo performs the write.
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(this.chain[0])[this.propertyName];
            PropertyInfo property = this.chain[0].GetType().GetProperty(this.propertyName);
            object value = null;
            // Stops at the first ancestor whose value is applied; an exception from one ancestor
            // is swallowed so the next one is tried.
            for (int i = 1; i < this.chain.Count && !applied; i++)
            {
                try
                {
                    MethodInfo method = this.chain[i].GetType().GetMethod("IC1GetAmbientValue", new Type[1]
                    {
                        typeof(string)
                    });
                    if (method != null)
                    {
                        value = method.Invoke(this.chain[i], new object[1] { this.propertyName });
                    }
                    else
                    {
                        PropertyDescriptor parentDescriptor = TypeDescriptor.GetProperties(this.chain[i])[this.propertyName];
                        if (parentDescriptor != null)
                        {
                            value = parentDescriptor.GetValue(this.chain[i]);
                        }
                    }

                    if (value != null)
                    {
                        string text = value.ToString();
                        if (this.IsEnumName(propertyDescriptor.PropertyType, text))
                        {
                            value = Enum.Parse(propertyDescriptor.PropertyType, text);
                            property.SetValue(this.chain[0], value, null);
                            applied = true;
                        }
                    }
                }
                catch
                {
                }
            }

            // Unlike the ancestor values, the root source value is parsed without the IsEnumName
            // check; text that fails to parse throws, the exception is swallowed, and applied
            // stays false.
            if (!applied && this.rootSource != null)
            {
                try
                {
                    value = this.GetRootSourceValue();
                    if (value != null)
                    {
                        value = Enum.Parse(propertyDescriptor.PropertyType, value.ToString());
                        property.SetValue(this.chain[0], value, null);
                        applied = true;
                    }
                }
                catch
                {
                }
            }

            // When nothing is inherited, a non-default value is reset to its default.
            // localValueSet is raised around the reset so that any ApplyAmbientValue call made
            // during it returns at once.
            if (!applied && propertyDescriptor.ShouldSerializeValue(this.chain[0]))
            {
                this.localValueSet = true;
                propertyDescriptor.ResetValue(this.chain[0]);
                this.localValueSet = false;
            }
        }
        finally
        {
            this.applying = false;
        }
    }

    /// <summary>
    /// Compares against the enum's names ignoring case, so numeric text such as "1" never matches
    /// and an ancestor holding it is skipped.
    /// </summary>
    private bool IsEnumName(Type enumType, string name)
    {
        string[] names = Enum.GetNames(enumType);
        foreach (string text in names)
        {
            if (string.Compare(name, text, true) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks up IC1GetAmbientRootSource(string) on the watched control by reflection; a missing
    /// method or a result that is not a Component gives null.
    /// </summary>
    private Component FindRootSource()
    {
        if (this.disposed)
        {
            return null;
        }

        Component component = null;
        MethodInfo method = this.chain[0].GetType().GetMethod("IC1GetAmbientRootSource", new Type[1]
        {
            typeof(string)
        });
        if (method != null)
        {
            component = method.Invoke(this.chain[0], new object[1] { this.propertyName }) as Component;
            if (component != null)
            {
                return component;
            }
        }

        return null;
    }

    private object GetRootSourceValue()
    {
        if (this.rootSource != null)
        {
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(this.rootSource)[this.propertyName];
            if (propertyDescriptor != null)
            {
                return propertyDescriptor.GetValue(this.rootSource);
            }
        }

        return null;
    }

    /// <summary>
    /// A public event named property+"Changed" is preferred, and INotifyPropertyChanged is used
    /// only when that event is absent. A non-public property+"ChangedInternal" event, when present,
    /// is also hooked through its non-public add accessor, so one component may report through
    /// both.
    /// </summary>
    private void Subscribe(Component component)
    {
        EventInfo @event = component.GetType().GetEvent(this.propertyName + "Changed");
        if (@event != null)
        {
            @event.AddEventHandler(component, new EventHandler(OnValueChanged));
        }
        else if (component is INotifyPropertyChanged)
        {
            ((INotifyPropertyChanged)component).PropertyChanged += OnPropertyChanged;
        }

        @event = component.GetType().GetEvent(this.propertyName + "ChangedInternal", BindingFlags.Instance | BindingFlags.NonPublic);
        if (@event != null)
        {
            @event.GetAddMethod(nonPublic: true).Invoke(component, new object[1]
            {
                new EventHandler(OnValueChanged)
            });
        }
    }

    /// <summary>
    /// Mirrors Subscribe step for step; the removal works because a new EventHandler over the same
    /// instance method compares equal to the one that was added.
    /// </summary>
    private void Unsubscribe(Component component)
    {
        EventInfo @event = component.GetType().GetEvent(this.propertyName + "Changed");
        if (@event != null)
        {
            @event.RemoveEventHandler(component, new EventHandler(OnValueChanged));
        }
        else if (component is INotifyPropertyChanged)
        {
            ((INotifyPropertyChanged)component).PropertyChanged -= OnPropertyChanged;
        }

        @event = component.GetType().GetEvent(this.propertyName + "ChangedInternal", BindingFlags.Instance | BindingFlags.NonPublic);
        if (@event != null)
        {
            @event.GetRemoveMethod(nonPublic: true).Invoke(component, new object[1]
            {
                new EventHandler(OnValueChanged)
            });
        }
    }

    /// <summary>
    /// Finds the first entry whose Parent is no longer the next entry, then drops every entry from
    /// that point on and detaches its handlers. It then appends the current ancestors of the last
    /// remaining entry. Example: [c, panel, form] where panel moved under form2 becomes [c, panel]
    /// and then [c, panel, form2].
    /// </summary>
    private bool UpdateParentChain()
    {
        if (this.disposed)
        {
            return false;
        }

        bool result = false;
        for (int i = 1; i < this.chain.Count; i++)
        {
            if (this.chain[i - 1].Parent != this.chain[i])
            {
                for (int j = i; j < this.chain.Count; j++)
                {
                    this.Unsubscribe(this.chain[j]);
                    this.chain[j].ParentChanged -= OnParentChanged;
                }

                this.chain.RemoveRange(i, this.chain.Count - i);
                result = true;
                break;
            }
        }

        Control control = this.chain[this.chain.Count - 1].Parent;
        while (control != null)
        {
            control.ParentChanged += OnParentChanged;
            this.Subscribe(control);
            this.chain.Add(control);
            result = true;
            control = control.Parent;
        }

        // UpdateRootSource runs first and so is never skipped; it returns true whenever a root
        // source exists before or after the query, even an unchanged one.
        return this.UpdateRootSource() || result;
    }

    internal bool UpdateRootSource()
    {
        bool result = false;
        if (this.rootSource != null)
        {
            this.Unsubscribe(this.rootSource);
            result = true;
        }

        this.rootSource = this.FindRootSource();
        if (this.rootSource != null)
        {
            this.Subscribe(this.rootSource);
            result = true;
        }

        return result;
    }

    private void OnParentChanged(object sender, EventArgs e)
    {
        if (this.UpdateParentChain())
        {
            this.ApplyAmbientValue();
        }
    }

    /// <summary>
    /// A change from the watched control outside an apply is taken as a local value; a change from
    /// an ancestor or the root source triggers a new apply.
    /// </summary>
    private void OnValueChanged(object sender, EventArgs e)
    {
        if (!this.applying && !this.disposed)
        {
            if (sender == this.chain[0])
            {
                this.localValueSet = true;
            }
            else
            {
                this.ApplyAmbientValue();
            }
        }
    }

    /// <summary>
    /// Passes on only the notifications for the watched property's name.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == this.propertyName)
        {
            this.OnValueChanged(sender, EventArgs.Empty);
        }
    }
}
