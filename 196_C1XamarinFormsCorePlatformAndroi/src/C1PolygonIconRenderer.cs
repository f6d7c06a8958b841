/*
 * Registers, through the assembly ExportRenderer attribute, the Android renderer for a Forms
 * C1PolygonIcon, whose native element is a C1PolygonIconWrapper built from the renderer's
 * XElement.
 */
using Android.Content;
using Android.Widget;

using C1.Android.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1PolygonIcon), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1PolygonIconRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1PolygonIconRenderer : C1IconRenderer<C1PolygonIcon, C1PolygonIconWrapper>
	{
        public C1PolygonIconRenderer(Context context) : base(context)
        {
        }

        protected override C1PolygonIconWrapper CreateNativeElement()
        {
            return new C1PolygonIconWrapper(XElement);
        }
    }
}
