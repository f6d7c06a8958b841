/*
 * Copies the tooltip text of one control onto another by using reflection to find the component
 * that has hooked the source control's HandleCreated or MouseEnter events. CopyToolTip walks the
 * source's event descriptors and asks EventHandlerBinding.Create to pull the stored delegate for
 * each of those two events out of the control's protected Events list. It then takes the
 * delegate's Target as the owning component. If that component exposes GetToolTip(Control) and
 * SetToolTip(Control, string), the text read for the source is written for the target. Any step
 * that finds nothing ends quietly and leaves the target unchanged.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using System.Xml.Serialization;

using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Design;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the <see cref="C1.Win.CalviNix.C1DockingTab"/> control that lets you arrange and show the docking windows in tab stop.
	/// </summary>
	public partial class C1DockingTab : Control, ISupportInitialize, IStyledControl, IDockHost, ILayoutNode, ITabPainterSettings, ITabVisualState, C1.Win.CalviNix.Docking.Drawing.IFontOwner, IC1ThemeControl, IThemeElement
	{
		private partial class DockingTabToolTipHelper
		{
			private static string InvokeGetToolTip(Component owner, MethodInfo mGetToolTip, Control control)
			{
				return (string)mGetToolTip.Invoke(owner, new object[] { control });
			}

			private static void InvokeSetToolTip(Component owner, MethodInfo mSetToolTip, Control control, string toolTip)
			{
				mSetToolTip.Invoke(owner, new object[] { control, toolTip });
			}

			/// <summary>
			/// Both events are checked. When they resolve to the same owner, the text is simply
			/// read and written twice; when they resolve to different owners, each owner copies its
			/// own text. For a multicast delegate, Target is the target of the last method in its
			/// invocation list, so only that owner is used.
			/// </summary>
			internal static void CopyToolTip(Control sourceControl, Control targetControl)
			{
				foreach (EventDescriptor ed in TypeDescriptor.GetEvents(sourceControl))
				{
					if (ed.DisplayName == "HandleCreated" || //"Registers a ToolTip with a control. Occurs immediately after the control handle is created."
						ed.DisplayName == "MouseEnter")      //"Determines when a newly created ToolTip will be displayed to the user."
					{
						EventHandlerBinding keyedDelegate = EventHandlerBinding.Create(sourceControl, ed);
						if (keyedDelegate != null)
						{
							Component owner = keyedDelegate.GetHandler().Target as Component;
							if (owner != null)
							{
								MethodInfo mSetToolTip = getMethod(owner, "SetToolTip", new Type[] { typeof(Control), typeof(string) });
								MethodInfo mGetToolTip = getMethod(owner, "GetToolTip", new Type[] { typeof(Control) });
								if (mSetToolTip != null && mGetToolTip != null)
								{
									string toolTip = InvokeGetToolTip(owner, mGetToolTip, sourceControl);
									InvokeSetToolTip(owner, mSetToolTip, targetControl, toolTip);
								}
							}
						}
					}
				}
			}

			#region EventHandlerBinding

			/// <summary>
			/// Holds one event's handler delegate together with its descriptor. Instances come only
			/// from Create, which returns null rather than a partial binding.
			/// </summary>
			private class EventHandlerBinding
			{
				private Delegate handler;
				private EventDescriptor eventDescriptor;

				private static BindingFlags GetBindingFlags()
				{
					return BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
				}

				internal EventHandlerBinding(EventDescriptor ed, Delegate _delegate)
				{
					this.eventDescriptor = ed;
					this.handler = _delegate;
				}

				public void SetHandler(Delegate value)
				{
					handler = value;
				}

				public Delegate GetHandler()
				{
					return handler;
				}

				/// <summary>
				/// GetMethod does not return private members declared on a base type, so the search
				/// recurses up the hierarchy until get_Events is found. Once the root type has been
				/// passed it returns null.
				/// </summary>
				private static MethodInfo FindEventsGetter(Type @type)
				{
					MethodInfo meth = @type.GetMethod("get_Events", GetBindingFlags());
					if (meth == null && @type.BaseType != null)
					{
						meth = FindEventsGetter(@type.BaseType);
					}
					return meth;
				}

				private static EventHandlerList GetEventHandlerList(object obj)
				{
					MethodInfo meth = FindEventsGetter(obj.GetType());
					if (meth == null) return null;
					return (EventHandlerList)meth.Invoke(obj, new object[] { });
				}

				/// <summary>
				/// Event keys are looked up as fields named Event plus the event name, for example
				/// EventMouseEnter for MouseEnter. Base types are searched the same way as in
				/// FindEventsGetter.
				/// </summary>
				private static FieldInfo FindEventField(Type @type, string eventName)
				{
					FieldInfo field = @type.GetField("Event" + eventName, GetBindingFlags());
					if (field == null && @type.BaseType != null)
					{
						field = FindEventField(@type.BaseType, eventName);
					}
					return field;
				}

				private static object GetEventFieldValue(object obj, string property)
				{
					FieldInfo field = FindEventField(obj.GetType(), property);
					if (field == null) return null;
					// For a static key field, GetValue ignores obj and returns the shared key
					// object used to index the EventHandlerList.
					return field.GetValue(obj);
				}

				/// <summary>
				/// Returns null when the object has no Events list, when there is no key field for
				/// the event, or when no handler is stored under that key.
				/// </summary>
				public static EventHandlerBinding Create(object sourcedObject, EventDescriptor ed)
				{
					EventHandlerList events = GetEventHandlerList(sourcedObject);
					if (events == null) return null;
					object key = GetEventFieldValue(sourcedObject, ed.Name);
					if (key == null) return null;
					Delegate handler = events[key];
					if (handler == null) return null;
					return new EventHandlerBinding(ed, handler);
				}
			}
			#endregion
		}
	}
}
