/*
 * Carries a target string and a Uri for a navigation request, set once at construction.
 */
using System;
namespace C1.WPF.ReportViewer {
	public class RequestNavigateEventArgs : EventArgs {
		 public RequestNavigateEventArgs(string target, Uri uri) {
			 this.Target = target;
			 this.Uri = uri;
		 }
		 public string Target { get; private set; }
		 public Uri Uri { get; private set; }
	}
}
