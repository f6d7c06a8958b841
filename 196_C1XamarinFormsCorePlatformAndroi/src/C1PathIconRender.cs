/*
 * Registers, through the assembly ExportRenderer attribute, the Android renderer for a Forms
 * C1PathIcon; its native element is a C1PathIconWrapper constructed from the renderer's XElement.
 */
using Android.Content;

using C1.Android.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1PathIcon), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1PathIconRender))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1PathIconRender : C1IconRenderer<C1PathIcon, C1PathIconWrapper>
    {
		public C1PathIconRender(Context context) : base(context)
		{
		}

        protected override C1PathIconWrapper CreateNativeElement()
        {
            return new C1PathIconWrapper(XElement);
        }
    }
}
