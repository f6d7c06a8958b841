using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

namespace C1.Util.Win
{
    // Represents a class that can be used to monitor a host control's parent chain
    // and automatically fall back on the parent value if the property value for this
    // control hasn't been set by the user
    internal class AmbientPropertyMonitor
    {
        private string _pName = string.Empty;
        private bool _propertySetByUser = false;
        private bool _internalChange = false;
        private Component _rootSource = null;

        private List<Control> _parentChain = new List<Control>();

        // Constructor sets up the property monitoring
        public AmbientPropertyMonitor(Control host, string propertyName)
        {
            _pName = propertyName;
            _parentChain.Add(host);

            // The host's ParentChanged is subscribed here. Ancestors are subscribed inside
            // UpdateParentChain.
            host.ParentChanged += new EventHandler(ParentChangedHandler);

            UpdateParentChain();

            // The constructor does not apply an inherited value. The first one is applied on the
            // next parent or value change, or on ResetValue.
            SubscribeToPropertyChangedHandlers(host);
        }

        // Clean up
        public void Dispose()
        {
            // Clean up root source property monitoring if present
            if (_rootSource != null)
            {
                UnsubscribeFromPropertyChangedHandlers(_rootSource);
                _rootSource = null;
            }

            // Index 0 is the host, so its own ParentChanged and change subscriptions are removed
            // here as well.
            for (int i = 0; i < _parentChain.Count; i++)
            {
                Control c = _parentChain[i];
                if (c != null)
                {
                    c.ParentChanged -= ParentChangedHandler;
                    UnsubscribeFromPropertyChangedHandlers(c);
                }
            }
            _parentChain.Clear();
        }

        public void ResetValue()
        {
            // Calls made while we are applying a value ourselves are ignored, so resetting the
            // host from inside UpdateValueOnHost cannot clear the user flag or recurse.
            if (!_internalChange)
            {
                _propertySetByUser = false;
                UpdateValueOnHost();
            }
        }

        // Indicates whether or not the current value of the property being monitored
        // is seen as being ambient (read-only) or not (can be updated by the user)
        public bool IsValueAmbient
        {
            get
            {
                return !_propertySetByUser;
            }
        }

        // Update the value of the property on our hosted control with the value from the first
        // ancestor that has it explicitly set.  If no ancestor provides a value, the Root Source
        // component, if any, is checked next.
        // If no value is found anywhere, the property is reset to its default so that
        // it is seen as an ambient value and not one explicitly set by the user
        private void UpdateValueOnHost()
        {
            if (_propertySetByUser)
            {
                return;
            }

            // Our own SetValue or ResetValue raises the host's change event. This flag makes
            // NamedPropertyChangedHandler and ResetValue ignore it, so an inherited value is never
            // mistaken for one the user set.
            _internalChange = true;
            try
            {
                bool done = false;
                // Index 0 is always the host. UpdateParentChain only removes entries from index 1
                // up.
                PropertyDescriptor myPD = TypeDescriptor.GetProperties(_parentChain[0])[_pName];
                PropertyInfo myPI = _parentChain[0].GetType().GetProperty(_pName);

                object valueToSet = null;

                // Walk up the parent chain seeing if the property value has been 
                // explicitly set anywhere above us
                for (int i = 1; i < _parentChain.Count && !done; i++)
                {
                    try
                    {
                        // An ancestor exposing IC1GetAmbientValue(string) is asked through that
                        // method; its property of the same name is then not read.
                        MethodInfo mi = _parentChain[i].GetType().GetMethod(
                            "IC1GetAmbientValue", new Type[] {typeof(string)});

                        if (mi != null)
                        {
                            valueToSet = mi.Invoke(_parentChain[i], 
                                new object[] { _pName });
                        }
                        else 
                        {
                            PropertyDescriptor pd = TypeDescriptor.GetProperties(_parentChain[i])[_pName];
                            if (pd != null)
                                valueToSet = pd.GetValue(_parentChain[i]);
                        }

                        // Null means this ancestor supplies nothing, so the walk goes on to the
                        // next one up.
                        if (valueToSet != null)
                        {
                            // Converts by the value's name, so an ancestor's value maps onto the
                            // host's enum member of the same name. If the types don't match, this
                            // throws, the catch below swallows it and the walk moves to the next
                            // ancestor.
                            valueToSet = Enum.Parse(myPD.PropertyType, valueToSet.ToString());
                            myPI.SetValue(_parentChain[0], valueToSet, null);
                            done = true;
                        }
                    }
                    catch
                    {
                    }
                }

                // Next check for the value in the Root Source, if there is one
                if (!done 
                    && 
                    _rootSource != null)
                {
                    try
                    {
                        valueToSet = GetAmbientRootSourceValue();
                        if (valueToSet != null)
                        {
                            valueToSet = Enum.Parse(myPD.PropertyType, valueToSet.ToString());
                            myPI.SetValue(_parentChain[0], valueToSet, null);
                            done = true;
                        }
                    }
                    catch
                    {
                    }
                }

                if (!done)
                {
                    // We've now walked the entire chain and are at the root Component
                    // and, therefore, need to use the default (i.e., remove our explicitly
                    // set value from the object)
                    _propertySetByUser = true;

                    if (myPD.ShouldSerializeValue(_parentChain[0]))
                    {
                        myPD.ResetValue(_parentChain[0]);
                    }
                    _propertySetByUser = false;
                }
            }
            finally
            {
                _internalChange = false;
            }
        }

        // Returns the ambient root source if present - null otherwise
        private Component FindAmbientRootSource()
        {
            Component source = null;

            // The host may name a root source through IC1GetAmbientRootSource(string). A result
            // that is not a Component counts as none.
            MethodInfo mi = _parentChain[0].GetType().GetMethod(
                "IC1GetAmbientRootSource", new Type[] { typeof(string) });

            if (mi != null)
            {
                source = mi.Invoke(_parentChain[0], new object[] { _pName }) as Component;
                if (source != null)
                {
                    return source;
                }
            }

            return null;
        }

        // Gets the ambient root source value from the root source object
        private object GetAmbientRootSourceValue()
        {
            if (_rootSource != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_rootSource)[_pName];
                if (pd != null)
                {
                    return pd.GetValue(_rootSource);
                }
            }

            return null;
        }

        // Looks for either a named {PropertyName}Changed event or an INotifyPropertyChanged
        // event and subscribes to the relevant one it finds
        private void SubscribeToPropertyChangedHandlers(Component c)
        {
            // A named event takes priority over INotifyPropertyChanged. Each component gets only
            // one subscription, so a single change is not handled twice.
            EventInfo ei = c.GetType().GetEvent(_pName + "Changed");
            if (ei != null)
            {
                ei.AddEventHandler(c, new EventHandler(NamedPropertyChangedHandler));
            }
            else
            {
                INotifyPropertyChanged inpc = c as INotifyPropertyChanged;
                if (inpc != null)
                {
                    inpc.PropertyChanged += new PropertyChangedEventHandler(INotifyPropertyChangedHandler);
                }
            }
        }

        // Removes either a named {PropertyName}Changed event or an INotifyPropertyChanged
        // event subscription - the reverse of SubscribeToPropertyChangedHandlers
        private void UnsubscribeFromPropertyChangedHandlers(Component c)
        {
            EventInfo ei = c.GetType().GetEvent(_pName + "Changed");
            if (ei != null)
            {
                // A freshly created delegate removes the earlier one, because delegates compare
                // equal by target and method.
                ei.RemoveEventHandler(c, new EventHandler(NamedPropertyChangedHandler));
            }
            else
            {
                INotifyPropertyChanged inpc = c as INotifyPropertyChanged;
                if (inpc != null)
                {
                    inpc.PropertyChanged -= new PropertyChangedEventHandler(INotifyPropertyChangedHandler);
                }
            }
        }

        // Updates the list of parents above our _parentChain[0] object, compacting out
        // any no longer in the parent chain
        private bool UpdateParentChain()
        {
            bool changed = false;

            // check to see if anything changed in our existing chain
            for (int i = 1; i < _parentChain.Count; i++)
            {
                // The first broken link invalidates everything above it. Those entries are
                // unsubscribed and dropped, and the chain is then rebuilt from the last entry
                // still valid.
                if (_parentChain[i - 1].Parent != _parentChain[i])
                {
                    // Force all controls below to get removed by unsubscribing and clear the rest
                    for (int j = i; j < _parentChain.Count; j++)
                    {
                        UnsubscribeFromPropertyChangedHandlers(_parentChain[j]);
                        _parentChain[j].ParentChanged -= ParentChangedHandler;
                    }

                    _parentChain.RemoveRange(i, _parentChain.Count - i);
                    changed = true;
                    break;
                }
            }

            // Check for any new parents added after the last existing parent
            Control newEnd = null;
            if (_parentChain.Count > 0)
            {
                newEnd = _parentChain[_parentChain.Count - 1].Parent;
            }

            while (newEnd != null)
            {
                newEnd.ParentChanged += new EventHandler(ParentChangedHandler);
                SubscribeToPropertyChangedHandlers(newEnd);
                _parentChain.Add(newEnd);
                newEnd = newEnd.Parent;

                changed = true;
            }

            // UpdateRootSource sits on the left so it runs on every call, even when the chain is
            // unchanged. It reports true whenever any root source exists, so the host value is
            // recomputed in that case too.
            return UpdateRootSource() || changed;
        }

        // Updates the root source if there is one and subscribes to its change notifications, unsubscribing
        // from the last root source if it changed.
        internal bool UpdateRootSource()
        {
            bool sourceChanged = false;
            if (_rootSource != null)
            {
                // The old source is always unsubscribed before the lookup, so finding the same
                // source again does not leave a second subscription.
                UnsubscribeFromPropertyChangedHandlers(_rootSource);
                sourceChanged = true;
            }

            _rootSource = FindAmbientRootSource();

            if (_rootSource != null)
            {
                SubscribeToPropertyChangedHandlers(_rootSource);
                sourceChanged = true;
            }

            return sourceChanged;
        }

        #region Event handlers

        // Triggered when we find out that a control in our parent chain has changed somewhere
        // so that we can update our parent chain appropriately and change our value directly
        // if necessary
        private void ParentChangedHandler(object sender, EventArgs e)
        {
            if (UpdateParentChain())
            {
                UpdateValueOnHost();
            }
        }

        // Triggered when any named property in our parent chain is changed or
        // our own is changed so that if our own value is changed, we update it 
        // to reflect a custom (AKA user preferred) value
        private void NamedPropertyChangedHandler(object sender, EventArgs e)
        {
            // If it was us setting the value via reflection, we can ignore
            if (!_internalChange)
            {
                // If it was our own object, that the user set directly, so update out internal
                // flag to reflect the fact that we're no longer ambient, then
                if (sender == _parentChain[0])
                {
                    _propertySetByUser = true;
                }
                else
                {
                    // if it was someone above us that set their value, we need to update our value
                    // if we're now an Ambient host
                    UpdateValueOnHost();
                }
            }
        }

        // Triggered when a property value on any control in our parent chain is changed. We watch
        // for the specific property we monitor as we could receive a lot of unrelated
        // notifications that we'd want to ignore
        private void INotifyPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // INotifyPropertyChanged reports every property, so only the monitored name is passed
            // on.
            if (e.PropertyName == _pName)
            {
                NamedPropertyChangedHandler(sender, EventArgs.Empty);
            }
        }
        #endregion Event handlers
    }
}
