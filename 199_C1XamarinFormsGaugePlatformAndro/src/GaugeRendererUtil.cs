/*
 * Connects a Xamarin.Forms gauge model to a native Android gauge view. OnElementChanged stores
 * both objects and binds most model properties to native properties, using converters for colors,
 * ranges, text mode, format and animations. It also builds the three fonts from model getters,
 * copies the model's ranges and subscribes to pointer, range and tap events.
 * OnElementPropertyChanged pushes a fixed set of properties by name. The range handlers edit the
 * native list by position, so it has to stay in the same order as model.Ranges. Dispose detaches
 * the pointer, range and tap handlers and reads both fields, so OnElementChanged must have stored
 * non-null objects first.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;
using C1.Android.Core;
using C1.Android.Gauge;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.Android;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
	using C1Animation = C1.Xamarin.Forms.Core.C1Animation;

	internal class GaugeRendererUtil : IDisposable
	{
		/// <summary>
		/// Both fields are assigned only in OnElementChanged and then read by every event handler
		/// and by Dispose.
		/// </summary>
		C1Gauge model;
		C1.Android.Gauge.C1Gauge gauge;

		public static void SetLicenseKey()
		{			
		}

		/// <summary>
		/// Unsubscribes with the stored model and gauge, so it depends on OnElementChanged having
		/// run with non-null arguments.
		/// </summary>
		public void Dispose()
		{
			model.Pointer.PropertyChanged -= Pointer_PropertyChanged;
			model.Ranges.CollectionChanged -= Model_Ranges_CollectionChanged;
			model.Ranges.RangePropertyChanged -= Model_Ranges_RangePropertyChanged;
			this.gauge.Tapped -= gauge_Tapped;
			
		}
		/// <summary>
		/// If either argument is null, this returns before storing anything or subscribing, leaving
		/// earlier state unchanged.
		/// </summary>
		public void OnElementChanged(C1.Android.Gauge.C1Gauge gauge, C1Gauge model)
		{
			if ((model == null) || (gauge == null))
			{
				return;
			}
			this.gauge = gauge;
			this.model = model;

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.FaceProperty, () => model.Face, (value) =>
			{
				return ((GaugeRange)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.PointerProperty, () => model.Pointer, (value) =>
			{
				return ((GaugeRange)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.ValueProperty, () => model.Value, convert: true);


			gauge.SetBinding(C1.Android.Gauge.C1Gauge.MaxTextColorProperty, () => model.MaxTextColor, (value) =>
			{
				// Color.Default is not converted; it maps to the native default min/max text
				// color, and any other color goes through ToNative.
				return ((Color)value == Color.Default) ? C1.Android.Gauge.C1Gauge.DefaultMinMaxTextColor : ((Color)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.MinTextColorProperty, () => model.MinTextColor, (value) =>
			{
				return ((Color)value == Color.Default) ? C1.Android.Gauge.C1Gauge.DefaultMinMaxTextColor : ((Color)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.ValueTextColorProperty, () => model.ValueTextColor, (value) =>
			{
				return ((Color)value == Color.Default) ? C1.Android.Gauge.C1Gauge.DefaultValueTextColor : ((Color)value).ToNative();
			});

			// Fonts are not bindings: each C1Font reads size, family and attributes through
			// getters, and later font changes reach the view only through the font cases in
			// OnElementPropertyChanged.
			var mc = new C1.Xamarin.Forms.Core.C1Font(() => { return model.MaxFontSize; }, () => { return model.MaxFontFamily; }, () => { return model.MaxFontAttributes; });
			var fc = new C1.Xamarin.Forms.Core.C1Font(() => { return model.MinFontSize; }, () => { return model.MinFontFamily; }, () => { return model.MinFontAttributes; });
			var vc = new C1.Xamarin.Forms.Core.C1Font(() => { return model.ValueFontSize; }, () => { return model.ValueFontFamily; }, () => { return model.ValueFontAttributes; });

			
			gauge.MaxFont = mc.ToPlatform();

			gauge.MinFont = fc.ToPlatform();

			gauge.ValueFont = vc.ToPlatform();

			
			// Background is assigned once rather than bound; later changes arrive through the
			// "BackgroundColor" case in OnElementPropertyChanged.
			gauge.SetBackground(model.BackgroundColor.ToNative());

			
			gauge.SetBinding(C1.Android.Gauge.C1Gauge.FaceBorderDashesProperty, () => model.FaceBorderDashes);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.FaceColorProperty, () => model.FaceColor, (value) =>
			{
				return ((global::Xamarin.Forms.Color)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.FaceBorderColorProperty, () => model.FaceBorderColor, (value) =>
			{
				return ((global::Xamarin.Forms.Color)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.FaceBorderWidthProperty, () => model.FaceBorderWidth);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.PointerColorProperty, () => model.PointerColor, (value) =>
			{
				return ((global::Xamarin.Forms.Color)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.MinProperty, () => model.Min);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.MaxProperty, () => model.Max);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.OriginProperty, () => model.Origin);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.ShowRangesProperty, () => model.ShowRanges);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.ShowTextProperty, () => model.ShowText, (value) =>
			{
				return ((GaugeShowText)value).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.StepProperty, () => model.Step);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.ThicknessProperty, () => model.Thickness, null);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.IsReadOnlyProperty, () => model.IsReadOnly);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.IsAnimatedProperty, () => model.IsAnimated);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.IsEnabledProperty, () => model.IsEnabled);

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.FormatProperty, () => model.Format, (value) =>
			{
				// A null Format falls back to the pattern "#,##0" instead of reaching the native
				// gauge as null.
				return value ?? "#,##0";
			});

			// Each time this converter runs, it subscribes to the animation's PropertyChanged so
			// that later edits to its settings are forwarded by LoadAnimation_PropertyChanged.
			gauge.SetBinding(C1.Android.Gauge.C1Gauge.LoadAnimationProperty, () => model.LoadAnimation, (value) =>
			{
				(value as C1Animation).PropertyChanged += LoadAnimation_PropertyChanged;
				return (value as C1Animation).ToNative();
			});

			gauge.SetBinding(C1.Android.Gauge.C1Gauge.UpdateAnimationProperty, () => model.UpdateAnimation, (value) =>
			{
				(value as C1Animation).PropertyChanged += UpdateAnimation_PropertyChanged;
				return (value as C1Animation).ToNative();
			});

			// The model's pointer and range collection are subscribed here, and the existing
			// ranges are copied last, so native indices start out matching model indices.
			model.Pointer.PropertyChanged += Pointer_PropertyChanged;
			model.Ranges.CollectionChanged += Model_Ranges_CollectionChanged;
			model.Ranges.RangePropertyChanged += Model_Ranges_RangePropertyChanged;

			gauge.Tapped += gauge_Tapped;

			SetGaugeRanges(gauge, model);
		}

		/// <summary>
		/// Passes the native tap to the model along with its right-tap and down flags.
		/// </summary>
		void gauge_Tapped(object sender, C1.Android.Core.C1TappedEventArgs e)
		{
			this.model.InvokeTappedEvent(e, e.IsRightTapped, e.IsDown);
		}

		/// <summary>
		/// Appends each model range in order without clearing the native list first; a null Ranges
		/// collection adds nothing.
		/// </summary>
		static void SetGaugeRanges(C1.Android.Gauge.C1Gauge gauge, C1Gauge model)
		{
			if (model.Ranges != null)
			{
				foreach (var range in model.Ranges)
				{
					gauge.Ranges.Add(range.ToNative());
				}
			}
		}


		/// <summary>
		/// Only the names listed here are handled and every other name is ignored. A change to any
		/// of a font's size, family or attributes rebuilds that whole font.
		/// </summary>
		public void OnElementPropertyChanged(C1.Android.Gauge.C1Gauge gauge, C1Gauge model, string propertyName)
		{
			switch (propertyName)
			{
				case "BackgroundColor":
					gauge.SetBackground(model.BackgroundColor.ToNative());
					break;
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
				case "MaxFont":
				case "MaxFontSize":
				case "MaxFontFamily":
				case "MaxFontAttributes":
					var mc = new C1.Xamarin.Forms.Core.C1Font(() => { return model.MaxFontSize; }, () => { return model.MaxFontFamily; }, () => { return model.MaxFontAttributes; });
					gauge.MaxFont = mc.ToPlatform();
					break;
				case "MinFont":
				case "MinFontSize":
				case "MinFontFamily":
				case "MinFontAttributes":
					var fc = new C1.Xamarin.Forms.Core.C1Font(() => { return model.MinFontSize; }, () => { return model.MinFontFamily; }, () => { return model.MinFontAttributes; });
					gauge.MinFont = fc.ToPlatform();
					break;
				case "ValueFont":
				case "ValueFontSize":
				case "ValueFontFamily":
				case "ValueFontAttributes":
					var vc = new C1.Xamarin.Forms.Core.C1Font(() => { return model.ValueFontSize; }, () => { return model.ValueFontFamily; }, () => { return model.ValueFontAttributes; });
					gauge.ValueFont = vc.ToPlatform();
					break;
			}
		}

		void Model_Ranges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Each new item goes to its model position; two ranges added at index 3 become
					// native entries 3 and 4.
					for (var i = 0; i < e.NewItems.Count; i++)
					{
						GaugeRange range = (GaugeRange)e.NewItems[i];
						this.gauge.Ranges.Insert(e.NewStartingIndex + i, range.ToNative());
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					for (var i = 0; i < e.OldItems.Count; i++)
					{
						// Removes from the last old index down to the first. For example,
						// OldStartingIndex 2 with three items removes native entries 4, 3, then 2.
						this.gauge.Ranges.RemoveAt(e.OldStartingIndex + (e.OldItems.Count - 1 - i));
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					// Only the first new item is used, written at OldStartingIndex.
					if (e.NewItems.Count > 0)
					{
						GaugeRange range = (GaugeRange)e.NewItems[0];
						this.gauge.Ranges[e.OldStartingIndex] = range.ToNative();
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					// Reset only empties the native list; no ranges are re-read from the model
					// here.
					this.gauge.Ranges.Clear();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Finds the changed range by its position in model.Ranges and forwards the property name
		/// to the native range at that same index.
		/// </summary>
		void Model_Ranges_RangePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			GaugeRange range = (GaugeRange)sender;
			int index = model.Ranges.IndexOf(range);
			this.gauge.Ranges[index].RangePropertyChanged(range, e.PropertyName);
		}

		/// <summary>
		/// The pointer is treated as a GaugeRange, and its change goes to the native pointer by
		/// property name.
		/// </summary>
		void Pointer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			GaugeRange range = (GaugeRange)sender;
			this.gauge.Pointer.RangePropertyChanged(range, e.PropertyName);
		}

		/// <summary>
		/// Forwards a changed animation setting, by property name, to the gauge's native update
		/// animation.
		/// </summary>
		private void UpdateAnimation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			C1Animation ani = (C1Animation)sender;
			this.gauge.UpdateAnimation.AnimationPropertyChanged(ani, e.PropertyName);
		}

		/// <summary>
		/// Same forwarding as for the update animation, aimed at the native load animation.
		/// </summary>
		private void LoadAnimation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			C1Animation ani = (C1Animation)sender;
			this.gauge.LoadAnimation.AnimationPropertyChanged(ani, e.PropertyName);
		}
	}
}
