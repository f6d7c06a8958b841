/*
 * Shared base for the icon renderers. Once the native element exists, it sizes that element from
 * the Forms width and height requests, binds the native Color and Padding to the Forms icon
 * through converters, and watches PropertyChanged so it can resize. FinalizeNativeElement removes
 * that handler and disposes the Forms element if it is IDisposable.
 */
using System;
using System.ComponentModel;
using Android.Content;
using C1.Android.Core;
using Xamarin.Forms.Platform.Android;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public abstract class C1IconRenderer<X, N> : C1ViewRenderer<X, N> where X : C1Icon where N : global::C1.Android.Core.C1Icon
	{
		public C1IconRenderer(Context context) : base(context)
		{
		}

		protected override void InitializeNativeElement()
		{
			UpdateSize();

			NElement.SetBinding(C1.Android.Core.C1Icon.ColorProperty, XElement, x => x.Color, converter: new C1.Android.Core.DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)));
			NElement.SetBinding(C1.Android.Core.C1Icon.PaddingProperty, XElement, x => x.Padding, converter: new C1.Android.Core.DelegateConverter(value => { var thickness = (global::Xamarin.Forms.Thickness)value; return C1.Android.Core.ThicknessEx.Create(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom); }));

			((global::Xamarin.Forms.BindableObject)(object)XElement).PropertyChanged += OnPropertyChanged;
		}

		protected override void FinalizeNativeElement()
		{
			((global::Xamarin.Forms.BindableObject)(object)XElement).PropertyChanged -= OnPropertyChanged;
			(XElement as IDisposable)?.Dispose();
        }

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "WidthRequest" || e.PropertyName == "HeightRequest")
			{
				UpdateSize();
			}
		}

		/// <summary>
		/// Sets a render size only when both requests are non-negative, converting each from dips
		/// to pixels; otherwise both values are NaN. Example: WidthRequest 24 with HeightRequest
		/// -1, the Forms default, gives NaN and NaN, so a single requested dimension is ignored.
		/// </summary>
		private void UpdateSize()
		{
			//If there are requested sizes, set them as render sizes
			if(XElement.WidthRequest >= 0 && XElement.HeightRequest >= 0)
			{
				((C1.Android.Core.C1Icon)NElement).SetRenderSize(Context.ConvertDipsToPixels(XElement.WidthRequest), Context.ConvertDipsToPixels(XElement.HeightRequest));
			}
			else
			{
				((C1.Android.Core.C1Icon)NElement).SetRenderSize(double.NaN, double.NaN);
			}

		}
	}
}
