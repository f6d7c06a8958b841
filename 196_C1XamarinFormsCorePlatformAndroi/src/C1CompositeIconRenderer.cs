/*
 * Registers, through the assembly ExportRenderer attribute, the Android renderer for a Forms
 * C1CompositeIcon; its native element is a C1CompositeIconWrapper built from the renderer's
 * XElement.
 */
using Android.Content;

using C1.Android.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1CompositeIcon), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1CompositeIconRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1CompositeIconRenderer : C1IconRenderer<C1CompositeIcon, C1CompositeIconWrapper>
    {
		public C1CompositeIconRenderer(Context context) : base(context)
		{
		}

        protected override C1CompositeIconWrapper CreateNativeElement()
		{
            return new C1CompositeIconWrapper(XElement);
		}
	}
}
