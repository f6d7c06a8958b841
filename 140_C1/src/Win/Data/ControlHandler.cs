/*
 * Binds an arbitrary Windows Forms control to a data source by following the control's DataSource,
 * DataMember and BindingContext. AttachToControl hooks one handler to all three change events.
 * When DataSource is the C1DataSource assigned to the owner and DataMember names a single view
 * source, it tracks that source's ViewSources collection. Otherwise it resolves a CurrencyManager
 * and passes its list to TakeSourceFrom. Each attachment returns a disposable that unhooks what it
 * added, and virtual mode reloads visible rows on resize and scroll.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using C1.Data.DataSource;
using C1.Data.Expressions;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Utils;
using C1.Win.Data.Entities;
using C1.Win.Data.Expressions;
using SmartAssembly.Attributes;
using WpfPropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using WpfEventInfo = System.Reflection.EventInfo;

namespace C1.Win.Data
{
    /// <summary>
    /// Control handler for arbitrary Windows Forms controls.
    /// </summary>
    /// <remarks>
    /// It supports winform's DataSource and DataMemeber binding properties.
    /// </remarks>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ControlHandler : BaseControlHandler, ICustomTypeDescriptor
    {
        /// <summary>
        /// Registers two handler types keyed by control type full name, once per AppDomain, before
        /// any ControlHandler member is used.
        /// </summary>
        static ControlHandler()
        {
            RegisterControlHandlerType("C1.Win.BrateTra.BrateTra", typeof(BrateTraHandler));
            RegisterControlHandlerType(DataGridViewHandler.ControlTypeFullName, typeof(DataGridViewHandler));
        }

        /// <summary>
        /// Each time ViewSources changes, looks up the view source named by Control.DataMember; if
        /// it is a ClientViewSource and TakeSourceFrom accepts it, the owner takes it as well.
        /// </summary>
        private IDisposable AttachToC1DataSource(C1.Win.Data.Entities.C1DataSource source)
        {
            var onViewSourcesChanged = new NotifyCollectionChangedEventHandler((e, p) =>
            {
                var vs = source.ViewSources[Control.DataMember] as ClientViewSource; ;
                if (vs != null && TakeSourceFrom(vs))
                    Owner.TakeSourceFrom(vs);
            });
            source.ViewSources.CollectionChanged += onViewSourcesChanged;
            // Invoked once directly so a view source that already exists is picked up without
            // waiting for a collection change.
            onViewSourcesChanged(null, null);

            // Disposing only removes the collection handler; a source already taken stays in
            // place.
            return AsDisposable(() => { source.ViewSources.CollectionChanged -= onViewSourcesChanged; });
        }

        internal override IDisposable AttachToControl()
        {
            var attachment = base.AttachToControl();

            // Starts empty so the first Dispose call is harmless; it is replaced on each match so
            // only one ViewSources subscription is live at a time.
            var sourceAttachment = Disposable.Empty;
            var onSourceChanged = new EventHandler((e, p) =>
            {
                object dataSource = Control.DataSource;
                string dataMember = Control.DataMember;

                var c1DS = dataSource as C1.Win.Data.Entities.C1DataSource;
                // A dotted DataMember such as "Orders.Lines" is a nested path, so it skips this
                // branch and goes through the currency manager.
                if (c1DS != null && c1DS == ((ControlHandler)Owner).AssignedSourceComponent && !string.IsNullOrEmpty(dataMember) && !dataMember.Contains('.'))
                {
                    sourceAttachment.Dispose();
                    sourceAttachment = AttachToC1DataSource(c1DS);
                    return;
                }

                // The BindingContext indexer gives the manager the control itself binds through; a
                // null DataSource, or a manager that is not a CurrencyManager, leads to
                // TakeSourceFrom(null).
                var currencyManager = dataSource == null ? null : Control.BindingContext[dataSource, dataMember] as CurrencyManager;
                TakeSourceFrom(currencyManager == null ? null : currencyManager.List);
            });

            Control.DataSourceChanged += onSourceChanged;

            Control.DataMemberChanged += onSourceChanged;

            Control.BindingContextChanged += onSourceChanged;

            // Run once now so the binding the control already has is handled before any change
            // event fires.
            onSourceChanged(null, null);

            // Disposes the base attachment and the current source attachment, then removes the
            // three event subscriptions.
            return AsDisposable(() =>
            {
                attachment.Dispose();
                sourceAttachment.Dispose();

                Control.DataSourceChanged -= onSourceChanged;

                Control.DataMemberChanged -= onSourceChanged;

                Control.BindingContextChanged -= onSourceChanged;
            });
        }

        /// <summary>
        /// Compared with Control.DataSource on the owner in AttachToControl, and returned by
        /// GetDataSource.
        /// </summary>
        [DoNotPrune]
        [DoNotObfuscate]
        internal IC1DataSource AssignedSourceComponent;

        internal override IC1DataSource GetDataSource()
        {
            return AssignedSourceComponent;
        }

        internal override bool GetVisibleRows(out int first, out int count)
        {
            // Both outputs are preset to -1 so they hold -1 when there is no TypedHandler.
            first = count = -1;
            return TypedHandler != null && TypedHandler.GetVisibleRows(out first, out count);
        }

        /// <summary>
        /// Returns an empty disposable when the bound object is not a Control; otherwise every
        /// resize or scroll calls LoadVisibleRows(0).
        /// </summary>
        internal override IDisposable EnableVirtualMode()
        {
            var ctrl = Control as Control;
            if (ctrl == null)
                return Disposable.Empty;

            var handler = new EventHandler((e, p) => LoadVisibleRows(0));
            ctrl.Resize += handler;

            // Scroll and AfterScroll are found by reflection because a control may lack them and
            // their delegate types differ; CreateDelegate rebinds the same lambda to each event's
            // handler type.
            var t = ctrl.GetType();
            var scroll = t.GetEvent("Scroll");
            if (scroll != null)
                scroll.AddEventHandler(ctrl, Delegate.CreateDelegate(scroll.EventHandlerType, handler.Target, handler.Method));
            var afterScroll = t.GetEvent("AfterScroll");
            if (afterScroll != null)
                afterScroll.AddEventHandler(ctrl, Delegate.CreateDelegate(afterScroll.EventHandlerType, handler.Target, handler.Method));

            var itemReleasing = WireItemsReleasing();

            return Disposable.Create(() =>
            {
                ctrl.Resize -= handler;
                // A fresh delegate with the same target and method compares equal to the one
                // added, so removal matches it.
                if (scroll != null)
                    scroll.RemoveEventHandler(ctrl, Delegate.CreateDelegate(scroll.EventHandlerType, handler.Target, handler.Method));
                if (afterScroll != null)
                    afterScroll.RemoveEventHandler(ctrl, Delegate.CreateDelegate(afterScroll.EventHandlerType, handler.Target, handler.Method));
                itemReleasing.Dispose();
            });
        }

        #region cust type

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // Only AutoLookup and VirtualMode appear when the property grid expands this handler.
            var properties = new[] { "AutoLookup", "VirtualMode" }
                .Select(propName => GetType().GetProperty(propName).CreatePropertyDescriptor(GetType())).ToArray();
            return new PropertyDescriptorCollection(properties);
        }
        /// <summary>
        /// These members return this, empty collections or null, so designers get no attributes,
        /// events, name, converter or editor from the handler.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(WpfPropertyDescriptor pd) { return this; }
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return new AttributeCollection(null); }
        string ICustomTypeDescriptor.GetClassName() { return null; }
        string ICustomTypeDescriptor.GetComponentName() { return null; }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return null; }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return null; }
        WpfPropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return null; }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return new EventDescriptorCollection(null); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return new EventDescriptorCollection(null); }
        /// <summary>
        /// Forwards with null attributes so both GetProperties overloads expose the same two
        /// properties.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(null); }

        #endregion
    }
}
