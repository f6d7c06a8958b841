/*
 * Connects a cross-platform gauge model to a native iOS gauge view and keeps the two in sync.
 * OnElementChanged stores both objects and binds most model properties to the view through
 * converters. It then subscribes to pointer, range-list, range-property and tap events and copies
 * the existing ranges across. After that, OnElementPropertyChanged pushes individual changes by
 * property name, and the event handlers mirror range-list edits by index and forward pointer and
 * animation changes. Dispose detaches the pointer, range and tap handlers attached in
 * OnElementChanged, so it needs that method to have run first.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using CoreGraphics;
using C1.iOS.Core;
using C1.Xamarin.Forms.Core.Platform.iOS;
using Xamarin.Forms.Platform.iOS;

using iOS_C1GaugeView = C1.iOS.Gauge.C1Gauge;
using iOS_GaugeRange = C1.iOS.Gauge.GaugeRange;

namespace C1.Xamarin.Forms.Gauge.Platform.iOS
{
	internal class GaugeRendererUtil : IDisposable
	{
		/// <summary>
		/// Stored by OnElementChanged; Dispose and every event handler read these fields, so they
		/// depend on OnElementChanged having run with non-null arguments.
		/// </summary>
		private C1Gauge model;
		private iOS_C1GaugeView gauge;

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

		public void OnElementChanged(iOS_C1GaugeView gauge, C1Gauge model)
		{
			// When either argument is null this returns before storing anything, so the fields
			// keep their earlier values and no bindings or handlers are attached.
			if (model == null || gauge == null)
			{
				return;
			}

			this.gauge = gauge;
			this.model = model;

			// Face and Pointer are GaugeRange objects on the model and are converted to native
			// ranges here; later edits to the pointer's own properties arrive through
			// Pointer_PropertyChanged instead.
			gauge.SetBinding(iOS_C1GaugeView.FaceProperty, model,
				x => x.Face, new C1.iOS.Core.DelegateConverter(
					value => ((GaugeRange)value).ToNative()), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.PointerProperty, model,
				x => x.Pointer, new C1.iOS.Core.DelegateConverter(
					value => ((GaugeRange)value).ToNative()), true, C1.iOS.Core.BindingMode.OneWay);
			// Value is the only TwoWay binding, so a value changed on the native view is written
			// back to the model; the other bindings only flow from model to view.
			gauge.SetBinding(iOS_C1GaugeView.ValueProperty, model,
				x => x.Value, null, true, C1.iOS.Core.BindingMode.TwoWay);
			// An unset Color.Default is not converted but replaced by the view's
			// DefaultMinMaxTextColor, so an unset color still shows the native default.
			gauge.SetBinding(iOS_C1GaugeView.MaxTextColorProperty, model,
				x => x.MaxTextColor, new C1.iOS.Core.DelegateConverter(
					value => { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? iOS_C1GaugeView.DefaultMinMaxTextColor : ((global::Xamarin.Forms.Color)value).ToNative(); }), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.MinTextColorProperty, model,
				x => x.MinTextColor, new C1.iOS.Core.DelegateConverter(
					value => { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? iOS_C1GaugeView.DefaultMinMaxTextColor : ((global::Xamarin.Forms.Color)value).ToNative(); }), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.ValueTextColorProperty, model,
				x => x.ValueTextColor, new C1.iOS.Core.DelegateConverter(
					value => { return ((global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default) ? iOS_C1GaugeView.DefaultValueTextColor : ((global::Xamarin.Forms.Color)value).ToNative(); }), true, C1.iOS.Core.BindingMode.OneWay);

			// Fonts are not bound: each one is built here from the model's size, family and
			// attributes getters, and OnElementPropertyChanged rebuilds it when any of those
			// change.
			gauge.MaxFont = (new Core.C1Font(() => model.MaxFontSize, 
											 () => model.MaxFontFamily, 
											 () => model.MaxFontAttributes)).ToPlatform();
			gauge.MinFont = (new Core.C1Font(() => model.MinFontSize, 
											 () => model.MinFontFamily, 
											 () => model.MinFontAttributes)).ToPlatform();
			gauge.ValueFont = (new Core.C1Font(() => model.ValueFontSize, 
											 () => model.ValueFontFamily, 
											 () => model.ValueFontAttributes)).ToPlatform();


			// Background color is assigned once rather than bound; later changes come through the
			// BackgroundColor case of OnElementPropertyChanged.
			gauge.SetBackgroundColor(model.BackgroundColor.ToNative());
			gauge.SetBinding(iOS_C1GaugeView.FaceBorderDashesProperty, model,
				x => x.FaceBorderDashes, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.FaceColorProperty, model,
				x => x.FaceColor, new C1.iOS.Core.DelegateConverter(
					value => ((global::Xamarin.Forms.Color)value).ToNative()), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.FaceBorderColorProperty, model,
				x => x.FaceBorderColor, new C1.iOS.Core.DelegateConverter(
					value => ((global::Xamarin.Forms.Color)value).ToNative()), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.FaceBorderWidthProperty, model,
				x => x.FaceBorderWidth, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.PointerColorProperty, model,
				x => x.PointerColor, new C1.iOS.Core.DelegateConverter(
					value => ((global::Xamarin.Forms.Color)value).ToNative()), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.MinProperty, model,
				x => x.Min, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.MaxProperty, model,
				x => x.Max, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.OriginProperty, model,
				x => x.Origin, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.ShowRangesProperty, model,
				x => x.ShowRanges, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.ShowTextProperty, model,
				x => x.ShowText, new C1.iOS.Core.DelegateConverter(
					value => ((GaugeShowText)value).ToNative()), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.StepProperty, model,
				x => x.Step, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.ThicknessProperty, model,
				x => x.Thickness, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.IsReadOnlyProperty, model,
				x => x.IsReadOnly, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.IsAnimatedProperty, model,
				x => x.IsAnimated, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.IsEnabledProperty, model,
				x => x.IsEnabled, null, true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.FormatProperty, model,
				x => x.Format, new C1.iOS.Core.DelegateConverter(value =>
				{
					// A null format falls back to "#,##0", which groups thousands and shows no
					// decimals, so 12345.6 displays as 12,346.
					if (value != null)
					{
						return value;
					}
					return "#,##0";
				}), true, C1.iOS.Core.BindingMode.OneWay);
			// Besides converting, this converter subscribes to the animation's PropertyChanged so
			// later edits to the same animation object reach the native copy; the value is cast to
			// C1Animation without a type check.
			gauge.SetBinding(iOS_C1GaugeView.LoadAnimationProperty, model,
				x => x.LoadAnimation, new C1.iOS.Core.DelegateConverter(value =>
				{
					((value as C1.Xamarin.Forms.Core.C1Animation)).PropertyChanged += LoadAnimation_PropertyChanged;
					return (value as C1.Xamarin.Forms.Core.C1Animation).ToNative();
				}), true, C1.iOS.Core.BindingMode.OneWay);
			gauge.SetBinding(iOS_C1GaugeView.UpdateAnimationProperty, model,
				x => x.UpdateAnimation, new C1.iOS.Core.DelegateConverter(value =>
				{
					((value as C1.Xamarin.Forms.Core.C1Animation)).PropertyChanged += UpdateAnimation_PropertyChanged;
					return (value as C1.Xamarin.Forms.Core.C1Animation).ToNative();
				}), true, C1.iOS.Core.BindingMode.OneWay);

			// Handlers are attached after the bindings, and SetGaugeRanges runs last so the native
			// list starts aligned with the model before collection events are applied by index.
			model.Pointer.PropertyChanged += Pointer_PropertyChanged;
			model.Ranges.CollectionChanged += Model_Ranges_CollectionChanged;
			model.Ranges.RangePropertyChanged += Model_Ranges_RangePropertyChanged;
			gauge.Tapped += Gauge_Tapped;
			SetGaugeRanges(gauge, model);
		}

		private void Gauge_Tapped(object sender, C1.iOS.Core.C1TappedEventArgs e)
		{
			// Passes the native tap, with its right-tap and down flags, to the model so it can
			// raise its own tap event.
			model.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
		}

		/// <summary>
		/// Appends model ranges in order, so native index i matches model index i, which the
		/// collection and range-property handlers rely on.
		/// </summary>
		private static void SetGaugeRanges(iOS_C1GaugeView gauge, C1Gauge model)
		{
			if (model.Ranges != null) {
				foreach (var r in model.Ranges)
				{
					gauge.Ranges.Add(r.ToNative());
				}
			}
		}


		public void OnElementPropertyChanged(iOS_C1GaugeView gauge, C1Gauge model, string propertyName)
		{
			switch (propertyName)
			{
				// A Direction change resets the frame to a square at the origin: 50 for linear
				// gauges and bullet graphs, 150 for radial gauges, 0 if no type matches; when
				// several checks match, the last one sets the value.
				case nameof(C1LinearGauge.Direction):
					double directionFrameLength = 0;
					if(model is C1LinearGauge)
					{
						directionFrameLength = 50.0;
					}
					if (model is C1BulletGraph)
					{
						directionFrameLength = 50.0;
					}
					if (model is C1RadialGauge)
					{
						directionFrameLength = 150.0;
					}
					gauge.Frame = new CGRect(0, 0, directionFrameLength, directionFrameLength);
				break;
				// Width and Height changes copy the model's full Bounds into the frame and force a
				// refresh.
				case nameof(model.Width):
					gauge.Frame = new CGRect(model.Bounds.X, model.Bounds.Y, model.Bounds.Width, model.Bounds.Height);
					gauge.Refresh(true);
				break;
				case nameof(model.Height):
					gauge.Frame = new CGRect(model.Bounds.X, model.Bounds.Y, model.Bounds.Width, model.Bounds.Height);
					gauge.Refresh(true);
				break;
				case nameof(model.BackgroundColor):
					gauge.BackgroundColor = model.BackgroundColor.ToUIColor();
				break;
				case nameof(model.FaceColor):
					gauge.FaceColor = model.FaceColor.ToNative();
				break;
				case nameof(model.FaceBorderColor):
					gauge.FaceBorderColor = model.FaceBorderColor.ToNative();
				break;
				case nameof(model.FaceBorderWidth):
					gauge.FaceBorderWidth = model.FaceBorderWidth;
				break;
				case nameof(model.PointerColor):
					gauge.PointerColor = model.PointerColor.ToNative();
				break;
				case nameof(model.FaceBorderDashes):
					gauge.FaceBorderDashes = model.FaceBorderDashes;
				break;
				case nameof(model.Max):
					gauge.Max = model.Max;
				break;
				case nameof(model.Min):
					gauge.Min = model.Min;
				break;
				// The literal names sit alongside the component properties, so a change to any
				// part rebuilds the whole font.
				case "MaxFont":
				case nameof(model.MaxFontSize):
				case nameof(model.MaxFontFamily):
				case nameof(model.MaxFontAttributes):
					gauge.MaxFont = (new Core.C1Font(() => model.MaxFontSize,
												 () => model.MaxFontFamily,
												 () => model.MaxFontAttributes)).ToPlatform();
				break;
				case "MinFont":
				case nameof(model.MinFontSize):
				case nameof(model.MinFontFamily):
				case nameof(model.MinFontAttributes):
					gauge.MinFont = (new Core.C1Font(() => model.MinFontSize,
												 () => model.MinFontFamily,
												 () => model.MinFontAttributes)).ToPlatform();
				break;
				case "ValueFont":
				case nameof(model.ValueFontSize):
				case nameof(model.ValueFontFamily):
				case nameof(model.ValueFontAttributes):
					gauge.ValueFont = (new Core.C1Font(() => model.ValueFontSize,
												 () => model.ValueFontFamily,
												 () => model.ValueFontAttributes)).ToPlatform();
				break;
			}
		}

		/// <summary>
		/// Mirrors model range-list edits onto the native list by position; Move actions match no
		/// case and change nothing.
		/// </summary>
		void Model_Ranges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Each new item is inserted at NewStartingIndex + i, so two items added at
					// index 3 land at 3 and 4 in their original order.
					for (int i = 0; i < e.NewItems.Count; i++)
					{
						var item = (GaugeRange)e.NewItems[i];
						gauge.Ranges.Insert(e.NewStartingIndex + i, item.ToNative());
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					for (int i = 0; i < e.OldItems.Count; i++)
					{
						// Removes from the highest index downward; with OldStartingIndex 2 and
						// three items it removes 4, then 3, then 2, so no removal shifts an index
						// still to be removed.
						gauge.Ranges.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					// Only the first new item is used, and it overwrites the native entry at
					// OldStartingIndex.
					if (e.NewItems.Count > 0)
					{
						var item = (GaugeRange)e.NewItems[0];
						gauge.Ranges[e.OldStartingIndex] = item.ToNative();
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					// Reset only empties the native list; it does not copy the model's current
					// ranges back in.
					gauge.Ranges.Clear();
					break;
			}
		}

		void Model_Ranges_RangePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Finds the native counterpart by the range's position in the model list, which works
			// only while both lists stay aligned.
			var range = (GaugeRange)sender;
			var index = model.Ranges.IndexOf(range);
			gauge.Ranges[index].RangePropertyChanged(range, e.PropertyName);
		}

		void Pointer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var range = (GaugeRange)sender;
			// Forwards the changed property name to the native pointer so it can update from the
			// model range.
			gauge.Pointer.RangePropertyChanged(range, e.PropertyName);
		}

		void UpdateAnimation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var animation = (C1.Xamarin.Forms.Core.C1Animation)sender;
			// Forwards the change to the animation object currently on the native gauge, not to
			// one looked up from the sender.
			gauge.UpdateAnimation.AnimationPropertyChanged(animation, e.PropertyName);
		}

		void LoadAnimation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var animation = (C1.Xamarin.Forms.Core.C1Animation)sender;
			gauge.LoadAnimation.AnimationPropertyChanged(animation, e.PropertyName);
		}
	}
}
