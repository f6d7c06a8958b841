/*
 * Connects a WinForms data-bound control to a data source. Once attached, it watches the control's
 * DataSource, DataMember and BindingContext. It then either follows a view source of the owner's
 * assigned C1DataSource by member name, or takes the list from the control's CurrencyManager.
 * Virtual mode reloads the visible rows whenever the control is resized or raises a Scroll or
 * AfterScroll event, if its type has one. The custom type descriptor limits what a property grid
 * shows to AutoLookup and VirtualMode.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.Data.DataSource;
using C1.LiveLinq;
using C1.LiveLinq.Utils;
using C1.LiveLinq.Metadata;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Linq.Expressions;
namespace C1.Win.Data
{
	using BaseControlHandler = C1.Data.DataSource.BaseControlHandler;


	/// <summary>
	/// Provides a binding between WinForms controls (grids) and C1DataSource components.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ControlHandler : BaseControlHandler, ICustomTypeDescriptor
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IC1DataSource AssignedSourceComponent;
		/// <summary>
		/// Runs once, before the type is first used, so both registrations exist before any handler
		/// is created.
		/// </summary>
		static ControlHandler()
		{
			RegisterControlHandlerType("C1.Win.BrateTra.BrateTra", typeof(FlexGridLookupHandler));
			RegisterControlHandlerType(DataGridViewLookupHandler.DataGridViewTypeName, typeof(DataGridViewLookupHandler));
		}
		/// <summary>
		/// Looks up the view source named by the control's DataMember each time the set of view
		/// sources changes. If this handler accepts it, the owner takes it too. Disposing the
		/// result unsubscribes.
		/// </summary>
		IDisposable ListenConnection(Entities.C1DataSource ds)
		{
			NotifyCollectionChangedEventHandler onViewSourcesChanged = (o, e) =>
			{
				var viewSource = ds.ViewSources[this.Control.DataMember] as ClientViewSource;
				if (viewSource != null && this.TakeSourceFrom(viewSource))
				{
					Owner.TakeSourceFrom(viewSource);
				}
			};
			ds.ViewSources.CollectionChanged += onViewSourcesChanged;
			// Called once at once so that a view source that already exists is picked up without
			// waiting for a collection change. The lambda ignores its arguments, so nulls are
			// fine.
			onViewSourcesChanged(null, null);
			return AsDisposable(() =>
			{
				ds.ViewSources.CollectionChanged -= onViewSourcesChanged;
			});
		}

		/// <summary>
		/// Attempts to connect the control handler to the control.
		/// </summary>
		/// <returns>Disposable object that provides a way to disconnect.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IDisposable AttachToControl()
		{
			var attachment = base.AttachToControl();
			IDisposable sourceAttachment = Disposable.Empty;
			EventHandler onSourceChanged = (o, e) =>
			{
				object ds = this.Control.DataSource;
				string member = this.Control.DataMember;
				var dataSourceComponent = (ds as Entities.C1DataSource);
				// Only a plain member name (non-empty, with no dot) on the owner's assigned
				// component goes through view sources. A dotted path such as "Orders.Lines" falls
				// through to the CurrencyManager path.
				if (dataSourceComponent != null && dataSourceComponent == ((ControlHandler)(object)Owner).AssignedSourceComponent
				    && !string.IsNullOrEmpty(member) && !member.Contains('.'))
				{
					// Drops the previous listener before starting a new one, so repeated source
					// changes never leave two subscriptions. The first Dispose acts on
					// Disposable.Empty.
					sourceAttachment.Dispose();
					sourceAttachment = ListenConnection(dataSourceComponent);
					return;
				}

				// With no DataSource, or a binding that is not a CurrencyManager, null is passed
				// on.
				var cmgr = ds != null ? this.Control.BindingContext[ds, member] as CurrencyManager : null;
				TakeSourceFrom(cmgr == null ? null : cmgr.List);
			};
			this.Control.DataSourceChanged += onSourceChanged;
			this.Control.DataMemberChanged += onSourceChanged;
			this.Control.BindingContextChanged += onSourceChanged;
			// Runs once now so that a binding set before attachment takes effect.
			onSourceChanged(null, null);
			return AsDisposable(() =>
			{
				// Releases the base attachment and any view-source listener before unhooking the
				// control events.
				attachment.Dispose();
				sourceAttachment.Dispose();

				this.Control.DataSourceChanged -= onSourceChanged;
				this.Control.DataMemberChanged -= onSourceChanged;
				this.Control.BindingContextChanged -= onSourceChanged;
			});
		}

		/// <summary>
		/// Gets the data source connected to the control.
		/// </summary>
		/// <returns>The connected data source (if any).</returns>
		public override IC1DataSource GetDataSource()
		{
			return AssignedSourceComponent;
		}
		/// <summary>
		/// Used to obtain the data source for the visual (for virtual mode).
		/// </summary>
		/// <param name="first">The index of the first visible row.</param>
		/// <param name="count">The number of visible rows.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool GetVisibleRows(out int first, out int count)
		{
			// Both outputs stay -1 and the result is false when there is no typed handler.
			first = count = -1;
			if (TypedHandler != null) return TypedHandler.GetVisibleRows(out first, out count);
			return false;
		}

		/// <summary>
		/// Allows controls to obtain the data one screenful at a time as they need it.
		/// </summary>
		public override IDisposable EnableVirtualMode()
		{
			var ctrl = Control as Control;
			if (ctrl == null) return Disposable.Empty;
			EventHandler handler = (o, e) =>
			{
				LoadVisibleRows(0);
			};
			ctrl.Resize += handler;
			Type type = ctrl.GetType();
			// Found by reflection, so any control type with such an event takes part. The delegate
			// is rebuilt from the handler's target and method to fit that event's own delegate
			// type.
			EventInfo scroll = type.GetEvent("Scroll");
			if (scroll != null) scroll.AddEventHandler(ctrl, Delegate.CreateDelegate(scroll.EventHandlerType, handler.Target, handler.Method));
			EventInfo afterScroll = type.GetEvent("AfterScroll");
			if (afterScroll != null) afterScroll.AddEventHandler(ctrl, Delegate.CreateDelegate(afterScroll.EventHandlerType, handler.Target, handler.Method));
			var itemReleasing = WireItemsReleasing();
			return Disposable.Create(() =>
			{
				ctrl.Resize -= handler;
				// A delegate newly built from the same target and method compares equal, which
				// lets this removal match the one added earlier.
				if (scroll != null) scroll.RemoveEventHandler(ctrl, Delegate.CreateDelegate(scroll.EventHandlerType, handler.Target, handler.Method));
				if (afterScroll != null) afterScroll.RemoveEventHandler(ctrl, Delegate.CreateDelegate(afterScroll.EventHandlerType, handler.Target, handler.Method));
				itemReleasing.Dispose();
			});
		}

		#region ICustomTypeDescriptor
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored. Only these two properties of the runtime type are
			// described.
			var properties = new[] { "AutoLookup", "VirtualMode" }.Select(propName => (GetType().GetProperty(propName)).CreatePropertyDescriptor(GetType())).ToArray();
			return new PropertyDescriptorCollection(properties);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection(null);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return new EventDescriptorCollection(null);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Gives the same two properties as the filtered overload.
			return (this as ICustomTypeDescriptor).GetProperties(null);
		}
		#endregion
	}
}
