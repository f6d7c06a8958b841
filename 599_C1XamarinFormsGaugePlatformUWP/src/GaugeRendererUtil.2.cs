/*
 * Connects a cross-platform gauge model to a native UWP gauge control. OnElementChanged stores
 * both objects and binds most model properties to native dependency properties, converting values
 * where needed. It also builds the three fonts and subscribes to pointer, range-collection,
 * range-property, animation and tap events, then copies the current ranges.
 * OnElementPropertyChanged pushes colors, border, limits and fonts again when a named property
 * changes. The event handlers forward later edits to the matching native object through the stored
 * gauge and model fields, and Dispose detaches the pointer, range and tap handlers using those
 * same fields, so it relies on OnElementChanged having run with non-null arguments.
 */
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Core;
using colors = Xamarin.Forms.Color;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

namespace C1.Xamarin.Forms.Gauge.Platform.UWP
{
    internal class GaugeRendererUtil : IDisposable
    {
        /// <summary>
        /// The Forms-side gauge; assigned only in OnElementChanged and read by every event handler
        /// and by Dispose.
        /// </summary>
        private C1Gauge model;
        /// <summary>
        /// The native UWP gauge that receives converted values; assigned alongside model and used
        /// by the handlers to locate native ranges, pointer and animations.
        /// </summary>
        private global::C1.UWP.Gauge.C1Gauge gauge;

        public static void SetLicenseKey()
        {

        }

        public void Dispose()
        {
            model.Pointer.PropertyChanged -= Pointer_PropertyChanged;
            model.Ranges.CollectionChanged -= Model_Ranges_CollectionChanged;
            model.Ranges.RangePropertyChanged -= Model_Ranges_RangePropertyChanged;
            gauge.Tapped -= Gauge_Tapped;
        }

        public void OnElementChanged(global::C1.UWP.Gauge.C1Gauge gauge, C1Gauge model)
        {
            // With either argument null nothing is bound or subscribed, and the fields keep
            // whatever they held before.
            if (model == null || gauge == null)
                return;
            
            this.gauge = gauge;
            this.model = model;
            

            // Face and Pointer are GaugeRange objects, so the converter turns each into its native
            // range form.
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.FaceProperty, this.model, (model) => model.Face, (value) => ((GaugeRange)value).ToNative());
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.PointerProperty, this.model, (model) => model.Pointer, (value) => ((GaugeRange)value).ToNative());
            // Two-way mode lets changes to the native Value write back into model.Value; the other
            // bindings flow only from model to native.
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.ValueProperty, this.model, (model) => model.Value, mode: global::Windows.UI.Xaml.Data.BindingMode.TwoWay);
            // Color.Default is not converted; it maps to the native default min/max text color,
            // and ValueTextColor below falls back to its own native default the same way.
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.MaxTextColorProperty, this.model, (model) => model.MaxTextColor, (value) => ((colors)value) == colors.Default ? global::C1.UWP.Gauge.C1Gauge.DefaultMinMaxTextColor : XColor.ToNative((colors)value));
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.MinTextColorProperty, this.model, (model) => model.MinTextColor, (value) => ((colors)value) == colors.Default ? global::C1.UWP.Gauge.C1Gauge.DefaultMinMaxTextColor : XColor.ToNative((colors)value));
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.ValueTextColorProperty, this.model, (model) => model.ValueTextColor, (value) => ((colors)value) == colors.Default ? global::C1.UWP.Gauge.C1Gauge.DefaultValueTextColor : XColor.ToNative((colors)value));

            // Each C1Font reads size, family and attributes through lambdas over the model; the
            // fonts are assigned once here rather than bound, which is why
            // OnElementPropertyChanged rebuilds them.
            var maxFont = new C1Font(() => model.MaxFontSize, () => model.MaxFontFamily, () => model.MaxFontAttributes);
            var minFont = new C1Font(() => model.MinFontSize, () => model.MinFontFamily, () => model.MinFontAttributes);
            var valueFont = new C1Font(() => model.ValueFontSize, () => model.ValueFontFamily, () => model.ValueFontAttributes);
            gauge.MaxFont = maxFont.ToPlatform();
            gauge.MinFont = minFont.ToPlatform();
            gauge.ValueFont = valueFont.ToPlatform();
            
            // The background is copied once from its current value instead of being bound.
            gauge.SetBackgroundColor(this.model.BackgroundColor.ToNative());
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.FaceBorderDashesProperty, this.model, (model) => model.FaceBorderDashes);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.FaceColorProperty, this.model, (model) => model.FaceColor, (value) => XColor.ToNative((colors)value));
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.FaceBorderColorProperty, this.model, (model) => model.FaceBorderColor, (value) => XColor.ToNative((colors)value));
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.FaceBorderWidthProperty, this.model, (model) => model.FaceBorderWidth);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.PointerColorProperty, this.model, (model) => model.PointerColor, (value) => XColor.ToNative((colors)value));
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.MinProperty, this.model, (model) => model.Min);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.MaxProperty, this.model, (model) => model.Max);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.OriginProperty, this.model, (model) => model.Origin);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.ShowRangesProperty, this.model, (model) => model.ShowRanges);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.ShowTextProperty, this.model, (model) => model.ShowText, (value) => ((GaugeShowText)value).ToNative());
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.StepProperty, this.model, (model) => model.Step);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.ThicknessProperty, this.model, (model) => model.Thickness);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.IsReadOnlyProperty, this.model, (model) => model.IsReadOnly);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.IsAnimatedProperty, this.model, (model) => model.IsAnimated);
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.IsEnabledProperty, this.model, (model) => model.IsEnabled);
            // A null Format falls back to "#,##0": thousands separators and no decimals, so 1234.5
            // shows as "1,235".
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.FormatProperty, this.model, (model) => model.Format, (value) => (value == null ? "#,##0" : value));
            // The converter subscribes to the animation's PropertyChanged before returning its
            // native copy, so later edits to that animation object reach the native LoadAnimation
            // through LoadAnimation_PropertyChanged; UpdateAnimation below works the same way.
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.LoadAnimationProperty, this.model, (model) => model.LoadAnimation, (value) => {(value as C1Animation).PropertyChanged += LoadAnimation_PropertyChanged; return (value as C1Animation).ToNative();});
            gauge.SetBinding(global::C1.UWP.Gauge.C1Gauge.UpdateAnimationProperty, this.model, (model) => model.UpdateAnimation, (value) => { (value as C1Animation).PropertyChanged += UpdateAnimation_PropertyChanged; return (value as C1Animation).ToNative(); });



            // These four subscriptions are the ones Dispose removes.
            model.Pointer.PropertyChanged += Pointer_PropertyChanged;
            model.Ranges.CollectionChanged += Model_Ranges_CollectionChanged;
            model.Ranges.RangePropertyChanged += Model_Ranges_RangePropertyChanged;
            gauge.Tapped += Gauge_Tapped;

            // Ranges are copied after the collection handlers are attached, so the native list
            // starts in the same order as model.Ranges.
            SetGaugeRanges(gauge, model);
        }

        private void Gauge_Tapped(object sender, global::C1.UWP.Core.C1TappedEventArgs e)
        {
            // Raises the model's tap event with the native event args and their right-tap and
            // pressed-down flags.
            this.model.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
        }

        private static void SetGaugeRanges(global::C1.UWP.Gauge.C1Gauge gauge, C1Gauge model)
        {
            // A null Ranges leaves the native list untouched; otherwise items are appended in
            // model order so indices match, which the collection and property handlers depend on.
            if (model.Ranges != null)
                foreach (var item in model.Ranges)
                    gauge.Ranges.Add(item.ToNative());
        }

        /// <summary>
        /// Works on the gauge and model passed in rather than the stored fields; property names not
        /// listed are ignored.
        /// </summary>
        public void OnElementPropertyChanged(global::C1.UWP.Gauge.C1Gauge gauge, C1Gauge model, string propertyName)
        {
            switch (propertyName)
            {
                case "FaceColor":
                    gauge.FaceColor = model.FaceColor.ToNative();
                    break;

                case "FaceBorderColor":
                    gauge.FaceBorderColor = model.FaceBorderColor.ToNative();
                    break;

                case "FaceBorderWidth":
                    gauge.FaceBorderWidth = model.FaceBorderWidth;
                    break;

                case "PointerColor":
                    gauge.PointerColor = model.PointerColor.ToNative();
                    break;

                case "FaceBorderDashes":
                    gauge.FaceBorderDashes = model.FaceBorderDashes;
                    break;

                case "Max":
                    gauge.Max = model.Max;
                    break;

                case "Min":
                    gauge.Min = model.Min;
                    break;

                // A change to any one font part rebuilds the whole font from the current size,
                // family and attributes.
                case "MaxFont":
                case "MaxFontSize":
                case "MaxFontFamily":
                case "MaxFontAttributes":
                    var maxFont = new C1Font(() => model.MaxFontSize, () => model.MaxFontFamily, () => model.MaxFontAttributes);
                    gauge.MaxFont = maxFont.ToPlatform();
                    break;

                case "MinFont":
                case "MinFontSize":
                case "MinFontFamily":
                case "MinFontAttributes":
                    var minFont = new C1Font(() => model.MinFontSize, () => model.MinFontFamily, () => model.MinFontAttributes);
                    gauge.MinFont = minFont.ToPlatform();
                    break;

                case "ValueFont":
                case "ValueFontSize":
                case "ValueFontFamily":
                case "ValueFontAttributes":
                    var valueFont = new C1Font(() => model.ValueFontSize, () => model.ValueFontFamily, () => model.ValueFontAttributes);
                    gauge.ValueFont = valueFont.ToPlatform();
                    break;
            }
        }

        private void Model_Ranges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // New items go in at NewStartingIndex + i, so two items added at index 3 land
                    // at native indices 3 and 4 in their original order.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        var item = (GaugeRange)e.NewItems[i];
                        gauge.Ranges.Insert(e.NewStartingIndex + i, item.ToNative());
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removes from the highest index down so earlier removals don't shift later
                    // ones: start 2 with three items removes 4, then 3, then 2.
                    for (int i = 0; i < e.OldItems.Count; i++)
                        gauge.Ranges.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is used, written at OldStartingIndex.
                    if (e.NewItems.Count > 0)
                    {
                        var item = (GaugeRange)e.NewItems[0];
                        gauge.Ranges[e.OldStartingIndex] = item.ToNative();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset empties the native list.
                    gauge.Ranges.Clear();
                    break;
            }
        }

        private void Model_Ranges_RangePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The native range is found by the model range's position, so both lists must stay in
            // the same order; a range not in model.Ranges gives an IndexOf of -1.
            var range = (GaugeRange)sender;
            var index = model.Ranges.IndexOf(range);
            gauge.Ranges[index].RangePropertyChanged(range, e.PropertyName);
        }

        private void Pointer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pointer edits are applied to the native pointer by property name, the same way range
            // edits are.
            var range = (GaugeRange)sender;
            gauge.Pointer.RangePropertyChanged(range, e.PropertyName);
        }

        private void UpdateAnimation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Applies the changed property to the native UpdateAnimation currently set on the
            // gauge.
            var range = (C1Animation)sender;
            gauge.UpdateAnimation.AnimationPropertyChanged(range, e.PropertyName);
        }

        private void LoadAnimation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Applies the changed property to the native LoadAnimation currently set on the gauge.
            var range = (C1Animation)sender;
            gauge.LoadAnimation.AnimationPropertyChanged(range, e.PropertyName);
        }
    }
}
