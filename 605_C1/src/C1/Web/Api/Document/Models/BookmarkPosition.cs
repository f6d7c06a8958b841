/*
 * Carries a page index and a page-bounds rectangle as one settable record, with no checks on
 * either value.
 */
using System.Drawing.Imaging;
using C1.TorveRex;
using C1.TalleRen;
using C1.Web.Api.Document.Models.Export;
using C1.Web.Api.Document.Models.Net;
using C1.Web.Api.Document.Utils;
using C1.Win.BeldaTor;
using SmartAssembly.Attributes;

namespace C1.Web.Api.Document.Models
{
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class BookmarkPosition
	{
		public Rect PageBounds { get; set; }

		public int PageIndex { get; set; }
	}
}
