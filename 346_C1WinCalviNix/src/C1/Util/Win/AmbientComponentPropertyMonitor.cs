/*
 * Keeps one named property of a host component in step with the same-named property on an ambient
 * source component, unless the user has set it on the host. The source is found by reflection
 * through an IC1GetAmbientRootSource(string) method on the host. Change notifications are
 * subscribed on both host and source. A change raised by the host marks the value as user-set,
 * while a change raised by the source copies the source value onto the host. ResetValue clears the
 * user flag, looks up the source again and reapplies its value, and Dispose unsubscribes from
 * both.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Win
{
    // A utility class that allows controls to monitor their provider if any (host)
    // as to when the ambient properties from the provider change.
    // if they do, this class checks whether or not it had been set by the user on the UI (UI Designer).
    // if not the ambient value from the provider is applied to the control.
    // otherwise the control's explicitly set property value is kept.
    internal class AmbientComponentPropertyMonitor : IDisposable
    {
        /// <summary>
        /// True while UpdateValueOnHost is writing to the host, so the change events that its own
        /// write raises are not taken as a user edit.
        /// </summary>
        bool _internalChange; 
        /// <summary>
        /// Once true, UpdateValueOnHost returns at once until ResetValue clears the flag.
        /// </summary>
        bool _propertySetByUser;
        string _pName = string.Empty;
        Component _rootSource;
        Component _host;

        public AmbientComponentPropertyMonitor(Component host,string propertyName)
        {
            _pName = propertyName;
            _host = host;                
            UpdateRootSource();
            SubscribeToPropertyChangedHandlers(_host);
        } 

        public void Dispose()
        {
            if (_host != null)
            {
                UnsubscribeFromPropertyChangedHandlers(_host);
            }

            if (_rootSource != null)
            {
                UnsubscribeFromPropertyChangedHandlers(_rootSource);
            }

            _host = null;
            _rootSource = null;
        }

        /// <summary>
        /// Ignored while an internal write is in progress, so a reset raised from inside
        /// UpdateValueOnHost does not re-enter it.
        /// </summary>
        public void ResetValue()
        {
            if (!_internalChange)
            {
                _propertySetByUser = false;
                UpdateRootSource();
                UpdateValueOnHost();
            }
        }

        public bool IsValueAmbient
        {
            get
            {
                return !_propertySetByUser;
            }
        }

        void UpdateValueOnHost()
        {
            if (_propertySetByUser)
                return;

            _internalChange = true;

            try
            {
                bool setAsAmbient = false;
                PropertyDescriptor pDesc = TypeDescriptor.GetProperties(_host)[_pName];
                PropertyInfo prop = _host.GetType().GetProperty(_pName);

                if (_rootSource != null)
                {
                    try
                    {
                        object val = GetAmbientRootSourceValue();

                        if (val != null)
                        {
                            // The source value is carried over through its string form into the
                            // host property's enum type. If the value is not an enum or has no
                            // matching member name, Enum.Parse throws, the empty catch swallows
                            // it, and the host falls back to being reset.
                            val = Enum.Parse(pDesc.PropertyType, val.ToString());
                            prop.SetValue(_host, val, null);

                            setAsAmbient = true;
                        }
                    }
                    catch
                    {
                    }
                }

                // Reached when there is no source, the source value is null, or the conversion
                // failed. The flag is raised only around the reset, so any nested
                // UpdateValueOnHost returns early, and it is cleared afterwards so the property
                // still counts as ambient.
                if (!setAsAmbient)
                {
                    _propertySetByUser = true;
                    pDesc.ResetValue(_host);
                    _propertySetByUser = false;
                }
            }
            finally
            {
                _internalChange = false;
            }
        }
 
        /// <summary>
        /// Returns null if the host has no such method or if the method returns something that is
        /// not a Component.
        /// </summary>
        Component FindAmbientRootSource()
        {     
            Component source = null;
          
            // Look for the IC1GetAmbientRootSource to get the ambient rsource of a property.
            MethodInfo met = _host.GetType().GetMethod("IC1GetAmbientRootSource", new Type[] { typeof(string) });
            if (met!= null)
            {
                source = met.Invoke(_host, new object[] { _pName }) as Component;

                if (source != null)
                    return source;
            }
            return null;
        }
 
        /// <summary>
        /// Returns null if there is no source or the source has no property with this name. In that
        /// case UpdateValueOnHost resets the host instead.
        /// </summary>
        object GetAmbientRootSourceValue()
        {
             if (_rootSource != null)
             {
                  PropertyDescriptor pDesc = TypeDescriptor.GetProperties(_rootSource)[_pName];
                  if (pDesc!= null)
                  {
                      return pDesc.GetValue(_rootSource);
                  }
             }
            return null;
        }
  
        /// <summary>
        /// Uses either the property's Changed event or INotifyPropertyChanged, never both.
        /// Unsubscribe makes the same choice, so that removal matches the handler that was added.
        /// </summary>
        void SubscribeToPropertyChangedHandlers(Component c)
        {      
            // If the source has a namedChanged event, subscribe to that.
            EventInfo e = c.GetType().GetEvent(_pName+ "Changed");

            if (e != null )
            {
                e.AddEventHandler(c, new EventHandler(NamedPropertyChangedHandler));
                return;
            }
             
            // Otherwise check if the component implements INotifyPropertyChanged.
            INotifyPropertyChanged inpc = c as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged += new PropertyChangedEventHandler(INotifyPropertyChangedHandler);
        }

        void UnsubscribeFromPropertyChangedHandlers(Component c)
        {
            EventInfo e = c.GetType().GetEvent(_pName+ "Changed");

            if (e != null)
            {
                // Removing works with a new delegate because delegates that bind the same method
                // on the same target compare as equal.
                e.RemoveEventHandler(c, new EventHandler(NamedPropertyChangedHandler));
                return;
            }

            INotifyPropertyChanged inpc = c as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged -= new PropertyChangedEventHandler(INotifyPropertyChangedHandler);
        }
   
        /// <summary>
        /// Returns true when an old source was released or a new one was found.
        /// </summary>
        bool UpdateRootSource()
        {
            bool update = false;
            if (_rootSource != null)
            {
                UnsubscribeFromPropertyChangedHandlers(_rootSource);
                update = true; // we changed a root source.
            }

            _rootSource = FindAmbientRootSource();

            if (_rootSource != null)
            {
                SubscribeToPropertyChangedHandlers(_rootSource);
                update = true;
            }
            return update;
        }

        void NamedPropertyChangedHandler(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                // The sender tells the two apart: an event from the host means an outside edit,
                // and an event from the source means the ambient value changed.
                if (sender == _host)
                {
                    _propertySetByUser = true; // watch for user setting style.
                }
                else
                {
                    UpdateValueOnHost();
                }
            }
        }

        void INotifyPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Notifications for other properties are dropped.
            if (e.PropertyName == _pName)
                NamedPropertyChangedHandler(sender, EventArgs.Empty);
        }
    }
}
