/*
 * Finds the delegate attached to one event of a component and pairs it with that event's
 * descriptor, returning null as soon as any lookup step yields nothing.
 */
using System;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// DockingTab control.
    /// </summary>
    public partial class C1DockingTab
    {
        private partial class EventSupport
        {
            private partial class EventBinding
            {
                public static EventBinding GetEventBinding(object component, EventDescriptor eventDescriptor)
                {
                    EventHandlerList handlers = GetEventHandlerList(component);
                    if (handlers == null)
                        return null;

                    // The lookup key is derived from the event's name, and the handler list is
                    // indexed by it.
                    object key = GetEventValue(component, eventDescriptor.Name);
                    if (key == null)
                        return null;

                    Delegate handler = handlers[key];
                    // A null delegate here means no handler is stored for this event, so no
                    // binding is made.
                    if (handler == null)
                        return null;

                    return new EventBinding(eventDescriptor, handler);
                }
            }
        }
    }
}
