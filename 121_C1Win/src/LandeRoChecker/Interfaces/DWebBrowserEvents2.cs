// Written for 121_C1Win from its implementers (WebBrowserEventSink, SpellBrowserMonitor): the web
// browser's event interface, with the events they take. A stand-in declaration of the Windows web
// browser's interface: no browser here hands out such events.
using System.Runtime.InteropServices;

namespace C1.Win.LandeRoChecker.Interfaces
{
	public interface DWebBrowserEvents2
	{
		void BeforeNavigate2([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object flags, [In] ref object targetFrameName, [In] ref object postData, [In] ref object headers, [In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool cancel);
		void NavigateComplete2([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url);
		void DocumentComplete([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url);
		void DownloadComplete([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url);
		void NavigateError([MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object frame, [In] ref object statusCode, [In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool cancel);
	}
}
