/*
 * Copies tool tip text from one control to another by finding, through reflection, the tool tip
 * provider attached to the source control. CopyToolTips looks at the source's HandleCreated and
 * MouseEnter events and asks EventDatum for the delegate stored under each event's key. The
 * delegate's target is treated as the provider if it is a Component. When that provider has
 * GetToolTip(Control) and SetToolTip(Control, string), the text it holds for the source is set on
 * the destination. No state is kept between calls.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Command
{
    /// <summary>
    /// A control that allows the user to switch between several pages by clicking the respective tabs.
    /// </summary>
    public partial class C1DockingTab
    {
        /// <summary>
        /// Determines a utility class that used to copy tool tips between a child control and the DockingTab control.
        /// </summary>
        private partial class ToolTipHelper
        {
            /// <summary>
            /// Stops at nothing: each matching event is tried in turn, so a provider found through
            /// both events writes the same text to dest twice.
            /// </summary>
            internal static void CopyToolTips(Control source, Control dest)
            {
                foreach (EventDescriptor descriptor in TypeDescriptor.GetEvents(source))
                {
                    // Only these two events are inspected, since they are the ones whose handler
                    // owner is expected to be the tool tip provider; all other events are skipped.
                    if (!(descriptor.DisplayName == "HandleCreated") && !(descriptor.DisplayName == "MouseEnter"))
                    {
                        continue;
                    }
                    // Null here means the source has no handler list, no key field for this event,
                    // or no handler bound, so the event is skipped.
                    EventDatum eventDatum = EventDatum.Create(source, descriptor);
                    if (eventDatum == null)
                    {
                        continue;
                    }
                    // For a multicast delegate Target is the owner of the last handler added, and
                    // it is null for a static handler, so either case may fail this cast.
                    Component component = eventDatum.Event.Target as Component;
 
                    if (component != null)
                    {
                        MethodInfo setToolTip = GetMethod(component, "SetToolTip", new Type[] { typeof(Control), typeof(string) });
                        MethodInfo getToolTip = GetMethod(component, "GetToolTip", new Type[] { typeof(Control) });
                        // Both methods must exist, because the text is read from the source and
                        // written to dest with the same provider.
                        if ((setToolTip != null) && (getToolTip != null))
                        {
                            string tip = InvokeGetToolTip(component, getToolTip, source);
                            InvokeSetToolTip(component, setToolTip, dest, tip);
                        }
                    }
                }
            }            

            /// <summary>
            /// Defines EventDatum class that represents information about event binding
            /// </summary>
            private class EventDatum
            {
                private Delegate _event;
                private EventDescriptor _eventDesc;

                internal EventDatum(EventDescriptor desc, Delegate aEvent)
                {
                    _eventDesc = desc;
                    _event = aEvent;
                }

                public Delegate Event
                {
                    get
                    {
                        return _event;
                    }
                    set 
                    {
                        _event = value;
                    }
                }
                /// <summary>
                /// NonPublic and Static are needed because the handler list getter and the key
                /// fields are not public, and the keys are static.
                /// </summary>
                private static BindingFlags All
                {
                    get
                    {
                        return BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                    }
                }

                // Find the EventHandlers:
                private static MethodInfo GetEventsMethod(Type objType)
                {
                    // Walks up the base types until a get_Events method is found or the chain ends
                    // at a type with no base.
                    MethodInfo method = objType.GetMethod("get_Events", All);
                    if (method == null & objType.BaseType != null)
                    {
                        method = GetEventsMethod(objType.BaseType);
                    }
                    return method;
                }

                private static System.ComponentModel.EventHandlerList GetEvents(object obj)
                {
                    MethodInfo events = GetEventsMethod(obj.GetType());
                    if (events == null)
                    {
                        return null;
                    }
                    // The property getter takes no arguments, hence the empty array.
                    return (EventHandlerList)events.Invoke(obj, new object[0]);
                }
                private static FieldInfo GetEventIDField(Type objType, string eventName)
                {
                    // The key field name is "Event" plus the event name, so "MouseEnter" is looked
                    // up as "EventMouseEnter", again searching base types.
                    FieldInfo fieldinfo = objType.GetField("Event" + eventName, All);
                    if (fieldinfo == null & objType.BaseType != null)
                    {
                        fieldinfo = GetEventIDField(objType.BaseType, eventName);
                    }
                    return fieldinfo;
                }

                private static object GetEventID(object obj, string eventName)
                {
                    FieldInfo field = GetEventIDField(obj.GetType(), eventName);
                    if (field == null)
                    {
                        return null;
                    }
                    return field.GetValue(obj);
                }

                /// <summary>
                /// Needs three things in order, the handler list, the event key and a bound
                /// handler, and returns null as soon as one is missing.
                /// </summary>
                public static EventDatum Create(object obj, EventDescriptor desc)
                {
                    EventHandlerList events = EventDatum.GetEvents(obj);
                    if (events == null)
                    {
                        return null;
                    }
                    object key = EventDatum.GetEventID(obj, desc.Name);
                    if (key == null)
                    {
                        return null;
                    }
                    // The list's indexer returns null when nothing is registered under the key.
                    Delegate handler = events[key];
                    if (handler == null)
                    {
                        return null;
                    }
                    return new EventDatum(desc, handler);
                }
            }
        }
    }
}
