/*
 * Registers the Android renderer for a Forms C1SymbolIcon, which uses no wrapper; it uses the
 * native icon created by the static C1IconTemplate property named after the icon's Symbol.
 */
using Android.Content;
using C1.Android.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1SymbolIcon), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1SymbolIconRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1SymbolIconRenderer : C1IconRenderer<C1SymbolIcon, C1.Android.Core.C1Icon>
	{
		public C1SymbolIconRenderer(Context context) : base(context)
		{
		}

		protected override C1.Android.Core.C1Icon CreateNativeElement()
		{
			return XIconTemplate.ToNative(XElement);
		}
	}
}
