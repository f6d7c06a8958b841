/*
 * Registers, through the assembly ExportRenderer attribute, the Android renderer for a Forms
 * C1BitmapIcon, which draws it by wrapping it in a C1BitmapIconWrapper built from the renderer's
 * XElement.
 */
using Android.Content;

using C1.Android.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1BitmapIcon), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1BitmapIconRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1BitmapIconRenderer : C1IconRenderer<C1BitmapIcon, C1BitmapIconWrapper>
	{
		public C1BitmapIconRenderer(Context context) : base(context)
		{
		}

		protected override C1BitmapIconWrapper CreateNativeElement()
		{
            return new C1BitmapIconWrapper(XElement);
		}
	}
}
