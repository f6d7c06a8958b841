/*
 * Connects a Xamarin.Forms detail-row header cell to its Android counterpart. The assembly
 * attribute registers the renderer. The renderer creates the native cell, binds its expanded state
 * and icon templates to the Forms element, and relays native expand/collapse notifications back to
 * that element. The event handler added in InitializeNativeElement is removed in
 * FinalizeNativeElement.
 */
using System;
using Android.Content;
using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.DetailProviderRowHeaderCell), typeof(C1.Xamarin.Forms.Grid.Platform.Android.DetailProviderRowHeaderCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.Android
{

    /// <summary>
    /// This class is responsible for rendering the <see cref="DetailProviderRowHeaderCell"/> Xamarin Forms element for Android.
    /// </summary>
    public class DetailProviderRowHeaderCellRenderer : C1ViewRenderer<DetailProviderRowHeaderCell, C1.Android.Grid.DetailProviderRowHeaderCell>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetailProviderRowHeaderCellRenderer"/> class.
        /// </summary>
        /// <param name="context">The <see cref="Context"/>.</param>
        public DetailProviderRowHeaderCellRenderer(Context context) : base(context)
        {
        }

        /// <inheritdoc/>
        protected override C1.Android.Grid.DetailProviderRowHeaderCell CreateNativeElement()
        {
            return new C1.Android.Grid.DetailProviderRowHeaderCell(Context);
        }

        /// <inheritdoc/>
        protected override void InitializeNativeElement()
        {
            // Two-way, so an expand or collapse on the native cell writes back to the Forms
            // IsExpanded, and a change made in Forms reaches the native cell.
            NElement.SetBinding(C1.Android.Grid.DetailProviderRowHeaderCell.IsExpandedProperty, XElement, x => x.IsExpanded, null, true, C1.Android.Core.BindingMode.TwoWay);
            // One-way from Forms to native. Each value is cast to C1IconTemplate before
            // XIconTemplate.ToNative converts it, so a value of another type fails the cast.
            NElement.SetBinding(C1.Android.Grid.DetailProviderRowHeaderCell.ExpandedIconTemplateProperty, XElement,
                x => x.ExpandedIconTemplate, new C1.Android.Core.DelegateConverter(value => XIconTemplate.ToNative((C1.Xamarin.Forms.Core.C1IconTemplate)value)), true, C1.Android.Core.BindingMode.OneWay);
            NElement.SetBinding(C1.Android.Grid.DetailProviderRowHeaderCell.CollapsedIconTemplateProperty, XElement,
                x => x.CollapsedIconTemplate, new C1.Android.Core.DelegateConverter(value => XIconTemplate.ToNative((C1.Xamarin.Forms.Core.C1IconTemplate)value)), true, C1.Android.Core.BindingMode.OneWay);

            // Lets the Forms element raise its own ExpandedChanged when the native cell toggles.
            NElement.ExpandedChanged += OnNativeCellExpandedChanged;
        }

        /// <inheritdoc/>
        protected override void FinalizeNativeElement()
        {
            // Detaches the handler so that a finalized renderer stops forwarding native events to
            // the Forms element.
            NElement.ExpandedChanged -= OnNativeCellExpandedChanged;
        }

        private void OnNativeCellExpandedChanged(object sender, EventArgs e)
        {
            // The native EventArgs are passed through unchanged.
            XElement.OnExpandedChanged(e);
        }
    }
}
