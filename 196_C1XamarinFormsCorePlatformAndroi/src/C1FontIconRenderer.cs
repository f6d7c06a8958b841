/*
 * Registers, through the assembly ExportRenderer attribute, the Android renderer for a Forms
 * C1FontIcon, whose native element is a C1FontIconWrapper created from the renderer's XElement.
 */
using Android.Content;

using C1.Android.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1FontIcon), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1FontIconRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1FontIconRenderer : C1IconRenderer<C1FontIcon, C1FontIconWrapper>
	{
		public C1FontIconRenderer(Context context) : base(context)
		{
		}

		protected override C1FontIconWrapper CreateNativeElement()
		{
            return new C1FontIconWrapper(XElement);
		}
	}
}
