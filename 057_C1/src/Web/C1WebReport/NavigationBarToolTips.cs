/*
 * Holds the navigation bar's tooltip strings in a StateBag and turns the owner's report into HTML
 * pages. NavigationBarToolTips reads each tooltip from view state and falls back to a fixed
 * default when the key is absent. It saves, loads and tracks its bag itself only when it was built
 * without a bag from outside. PageRenderer renders the report through an HTML filter, splits the
 * output at page-break markers into separately compressed pages, and keeps that list in a field
 * and in the owner's cache. It also serves cached images for the HTTP-handler image mode and
 * returns a cached PDF stream.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Web;
using C1.Util.Localization;

namespace C1.Web.C1WebReport
{
	/// <summary>
	/// The <see cref="NavigationBarToolTips"/> component contains 
	/// the tooltips C1WebReport shows.
	/// </summary>
	[TypeConverter(typeof(Design.StyleConverter))]
	[ToolboxItem(false)]
	[AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	[AspNetHostingPermission(System.Security.Permissions.SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class NavigationBarToolTips : Component, IStateManager
	{

		/// <summary>
		/// Either a bag passed in by the owner or one created lazily by ViewState; each property
		/// uses its own name as the key.
		/// </summary>
		StateBag _viewState;
		/// <summary>
		/// _marked is set only by the parameterless constructor and means this object owns its bag;
		/// _tracking records that TrackViewState was called, so a bag created later also starts
		/// tracking.
		/// </summary>
		bool _marked, _tracking;
		/// <summary>
		/// The bag is not created here but on first access to ViewState.
		/// </summary>
		internal NavigationBarToolTips()
			: this(null)
		{
			_marked = true;
		}

		/// <summary>
		/// With a supplied bag, _marked stays false, so this object's own save, load and track
		/// calls leave that bag alone.
		/// </summary>
		internal NavigationBarToolTips(StateBag viewState)
		{
			_viewState = viewState;
			_tracking = false;
		}

        #region object model
        [C1Category("Appearance")]
        [C1Description("NB.GotoFirst", "Gets or sets the ToolTip for the Goto First Page button.")]
        [NotifyParentProperty(true)]
		[DefaultValue("First")]
		public string GotoFirst
		{
			get 
			{
				// A missing or null value reads as the default, which matches the DefaultValue
				// attribute, so storing null behaves like never setting the property.
				object value = ViewState["GotoFirst"];
                if (value == null) return "First";
				return (string)value;
			}
			set 
			{
				ViewState["GotoFirst"] = value;
			}		
		}

        [C1Category("Appearance")]
        [C1Description("NB.GotoPrevious", "Gets or sets the ToolTip for the Goto Previous Page button.")]
        [NotifyParentProperty(true)]
        [DefaultValue("Prev")]
		public string GotoPrevious
		{
			get 
			{
				object value = ViewState["GotoPrevious"];
                if (value == null) return "Prev";
				return (string)value;
			}
			set 
			{
				ViewState["GotoPrevious"] = value;
			}		
		}

        [C1Category("Appearance")]
        [C1Description("NB.GotoNext", "Gets or sets the ToolTip for the Goto Next Page button.")]
        [NotifyParentProperty(true)]
        [DefaultValue("Next")]
		public string GotoNext
		{
			get 
			{
				object value = ViewState["GotoNext"];
                if (value == null) return "Next";
				return (string)value;
			}
			set 
			{
				ViewState["GotoNext"] = value;
			}		
		}

        [C1Category("Appearance")]
        [C1Description("NB.GotoLast", "Gets or sets the ToolTip for the Goto Last Page button.")]
        [NotifyParentProperty(true)]
        [DefaultValue("Last")]
		public string GotoLast
		{
			get 
			{
				object value = ViewState["GotoLast"];
                if (value == null) return "Last";
				return (string)value;
			}
			set 
			{
				ViewState["GotoLast"] = value;
			}		
		}

        [C1Category("Appearance")]
        [C1Description("NB.GotoPage", "Gets or sets the ToolTip for the Goto Page button.")]
        [NotifyParentProperty(true)]
        [DefaultValue("Go To")]
		public string GotoPage
		{
			get 
			{
				object value = ViewState["GotoPage"];
                if (value == null) return "Go To";
				return (string)value;
			}
			set 
			{
				ViewState["GotoPage"] = value;
			}		
		}

        [C1Category("Appearance")]
        [C1Description("NB.Export", "Gets or sets the ToolTip for the Export button.")]
        [NotifyParentProperty(true)]
        [DefaultValue("Export")]
		public string Export
		{
			get 
			{
				object value = ViewState["Export"];
                if (value == null) return "Export";
				return (string)value;
			}
			set 
			{
				ViewState["Export"] = value;
			}		
		}
#endregion

		/// <summary>
		/// Resets values in the object and all child objects to the default values.
		/// </summary>
		public virtual void Reset()
		{
			// Checks the field rather than ViewState so that resetting does not create an empty
			// bag when none exists.
			if (_viewState != null)
			{
				// After removal each getter falls back to its default; for example, GotoFirst
				// reads "First" again.
				if (HasStateValue("GotoFirst")) ViewState.Remove("GotoFirst");
				if (HasStateValue("GotoPrevious")) ViewState.Remove("GotoPrevious");
				if (HasStateValue("GotoNext")) ViewState.Remove("GotoNext");
				if (HasStateValue("GotoLast")) ViewState.Remove("GotoLast");
				if (HasStateValue("GotoPage")) ViewState.Remove("GotoPage");
				if (HasStateValue("Export")) ViewState.Remove("Export");
			}
		}
		/// <summary>
		/// Goes through ViewState, so calling it creates the bag if there is none; a stored null
		/// counts as no value.
		/// </summary>
		internal bool HasStateValue(string propName)
		{
			return ViewState[propName] != null;
		}

		internal void MarkViewStateDirty()
		{
			// SetDirty(true) marks every item in the bag, so all values are written at the next
			// save, not only those changed after tracking began.
			ViewState.SetDirty(true);
		}

		/// <summary>
		/// The explicit IStateManager members forward to the internal methods, which the owner can
		/// call without casting.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			ApplyViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return IsTrackingViewState;
			}
		}

		internal void ApplyViewState(object state)
		{
			if (state != null)
			{
				// Null state is ignored, and only a bag this object owns is loaded here.
				if (_marked) ((IStateManager)ViewState).LoadViewState(state);
			}
		}

		internal virtual object SaveViewState()
		{
			// Returns null for a bag supplied by the owner, so nothing extra is persisted for this
			// object.
			if (_marked) return ((IStateManager)ViewState).SaveViewState();
			return null;
		}

		internal virtual void TrackViewState()
		{
			// _tracking is set even when the bag is not owned, so IsTrackingViewState reports true
			// in both cases.
			if (_marked) ((IStateManager)ViewState).TrackViewState();
			_tracking = true;
		}

		internal bool IsTrackingViewState
		{
			get
			{
				return _tracking;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				// StateBag(false) gives case-sensitive keys; a bag created after tracking began
				// starts tracking at once, so later changes are saved.
				if (_viewState == null)
				{
					_viewState = new StateBag(false);
					if (IsTrackingViewState)
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

	}
	
	// this class is responsible for the rendering caching as well as rendering of the report
	internal class PageRenderer
	{
		// internal state
		private const string PAGISTAG = "{\b" + "Pages" + "\b}";
		/// <summary>
		/// SplitResultToPages ends a page at any line that contains this marker and copies that
		/// line to no page.
		/// </summary>
		private const string PAGEBREAKTAG = "<hr /><!-- page break -->";

		/// <summary>
		/// The owner supplies the report, the cache policy and every rendering option read below.
		/// </summary>
		private	C1WebReport _owner;

		/// <summary>
		/// Null until the first render or cache hit; each item is a MemoryStream that
		/// GetCurrentRenderingForView reads back through C1ZipStream.
		/// </summary>
		private System.Collections.ArrayList	_renderingCache;// the paged reports 
		
		internal PageRenderer(C1WebReport owner)
		{
			_owner = owner;
			_renderingCache = null;
		}

		/// <summary>
		/// Renders first if needed; returns 0 when there is nothing to render.
		/// </summary>
		internal int GetPageCount()
		{
			System.Collections.ArrayList renderingCache = InternalGetRenderedPages();
			return renderingCache != null ? renderingCache.Count : 0;
		}


		internal string GetHtml()
		{
			return GetCurrentRenderingForView();
		}

		/// <summary>
		/// The PDF key leaves out the paging and HTML options, so one cached stream serves every
		/// view of the same file, report name and definition; on a hit the same stream object goes
		/// to each caller.
		/// </summary>
		internal System.IO.MemoryStream RenderToCachedStream(bool embedFonts)
		{
			string key = _owner.Cache.GetFileCacheKey();
			System.IO.MemoryStream pdfstream = _owner.Cache.GetCachedStream(key);
			if(pdfstream != null) 
				return pdfstream;

			pdfstream = new System.IO.MemoryStream();
			_owner.Report.RenderToStream(pdfstream, embedFonts ? C1.Win.TalleRen.FileFormatEnum.PDFEmbedFonts : C1.Win.TalleRen.FileFormatEnum.PDF);
			// StoreStream stores nothing when caching is off or Expiration is 0, and in that case
			// every call renders again.
			_owner.Cache.StoreStream(key, pdfstream);
			return pdfstream;
		}

		internal void WriteImageResponse(System.Web.HttpContext context)
		{
			// The img value is the key the HTML filter used in the shared image table; a missing
			// or unknown key writes no response.
			string key = context.Request["img"];
			if(null == key)
				return;
			System.Collections.Hashtable imgTable = GetImageTable(context.Cache);
			System.Drawing.Image img = imgTable[key] as System.Drawing.Image;
			if(null == img)
				return;
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			// The Image instance is shared through the application cache, so concurrent requests
			// for it are serialized while it is encoded.
			lock(img)
			{
			// JPEG and GIF images keep their format, and any other format is sent as PNG.
			if(img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
			{
				context.Response.ContentType = "image/jpeg";
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			else if(img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
			{
				context.Response.ContentType = "image/gif";
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
			}
			else
			{
				context.Response.ContentType = "image/png";
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			}
			}
			// GetBuffer can be longer than the data it holds, so only Length bytes are written.
			context.Response.OutputStream.Write(ms.GetBuffer(), 0, (int)(ms.Length));
		}

		System.Collections.Hashtable GetImageTable(System.Web.Caching.Cache cache)
		{
			// A single table in the application cache is shared by all report instances; storing
			// it through the indexer gives it no dependency or expiration.
			System.Collections.Hashtable table = cache["c1wrImageCache"] as System.Collections.Hashtable;
			if(null == table)
			{
				table = new System.Collections.Hashtable();
				cache["c1wrImageCache"] = table;
			}
			return table;
		}
		// invariant: if result not null, then result.Count always >= 1
		private System.Collections.ArrayList InternalGetRenderedPages()
		{
			// Looks in three places in turn: this instance's field, the owner's cache under the
			// full key, and then a fresh render.
			if(_renderingCache != null)
				return _renderingCache;
			
			string cacheKey = _owner.Cache.GetFullCacheKey();
			_renderingCache = _owner.Cache.GetCachedPages(cacheKey);
			if(_renderingCache != null)
				return _renderingCache;

			// A report with no fields is reported as null, not as an empty list.
			if(_owner.Report.Fields.Count == 0)
				return null;

			System.IO.MemoryStream resultRaw = new System.IO.MemoryStream();
			C1.C1Zip.C1ZipFile destZip = new C1.C1Zip.C1ZipFile(resultRaw);
			

			// Only the bare file name is mapped against the current page to give the filter a
			// path; an empty name becomes temp.xml.
			string fileName = System.IO.Path.GetFileName(_owner.ReportSource.FileName);
			if(fileName.Length == 0)
				fileName = "temp.xml";
			string perPath = _owner.Page.MapPath(fileName);
			
			C1.Win.TalleRen.HtmlFilter htmlFilter = _owner.UseTableElements ? (C1.Win.TalleRen.HtmlFilter)new C1.Win.TalleRen.HtmlTableFilter(destZip, _owner.UniqueID, perPath) : 
							(C1.Win.TalleRen.HtmlFilter)new C1.Win.TalleRen.HtmlFilter(destZip, _owner.UniqueID, perPath);

			htmlFilter.Paged = _owner.Paged;
			htmlFilter.EncodeHtml = _owner.EncodeHtml;
			// Drill-down is enabled only for unpaged output without table elements, and
			// StartCollapsed only when drill-down is on; for example, Paged=true turns both off.
			htmlFilter.DrillDown = _owner.DrillDown && !_owner.Paged && !_owner.UseTableElements;
			htmlFilter.StartCollapsed = _owner.StartCollapsed && htmlFilter.DrillDown;
			if(_owner.ImageRenderMethod == ImageRenderMethodEnum.HttpHandler)
				htmlFilter.ImageTable = GetImageTable(_owner.Page.Cache);
			_owner.Report.RenderToFilter(htmlFilter);

			// An empty split result is returned as null and is not stored in the owner's cache.
			_renderingCache = SplitResultToPages(resultRaw);
			if(_renderingCache == null || _renderingCache.Count < 1)
				return null;


			_owner.Cache.StorePages(cacheKey, _renderingCache);
			return _renderingCache;
		}


		private string GetCurrentRenderingForView()
		{
			if(_owner.ImageRenderMethod == ImageRenderMethodEnum.HttpHandler)
				_owner.SetAttribRt("ImageRenderMethod", "c1wrImg.aspx");
			System.Collections.ArrayList list = InternalGetRenderedPages();
			if(list == null || list.Count < 1)
				return string.Empty;
			// Clamps the page number and writes it back; for example, CurrentPage 0 becomes 1, and
			// CurrentPage 9 with 3 pages becomes 3.
			int idxPage = _owner.CurrentPage - 1;
			if(idxPage < 0) idxPage = 0;
			if(idxPage >= list.Count) idxPage = list.Count - 1;
			if(idxPage != _owner.CurrentPage - 1) _owner.CurrentPage = idxPage + 1;
			System.IO.MemoryStream requestedPage = list[idxPage] as System.IO.MemoryStream;
			string result;
			// Cached page streams are shared between requests, so each read is locked and rewinds
			// Position before decompressing.
			lock(requestedPage)
			{
			requestedPage.Position = 0;

			C1.C1Zip.C1ZipStream cs = new C1.C1Zip.C1ZipStream(requestedPage);
			System.IO.StreamReader sr = new System.IO.StreamReader(cs);
			result = sr.ReadToEnd();
			}

			if(_owner.ImageRenderMethod == ImageRenderMethodEnum.HttpHandler)
			{
				string replacement = string.Format("<img src=\"{0}?img=$1\"", "c1wrImg.aspx");
				// For example, <img src="c1wrImg(12)" becomes <img
				// src="c1wrImg.aspx?img=c1wrImg(12)".
				result = RegImgSrc.Replace(result, replacement);
			}

			return result;
		}
		

		private System.Collections.ArrayList SplitResultToPages(System.IO.Stream resultRaw)
		{
			System.Collections.ArrayList renderCache = new System.Collections.ArrayList();
			// This test reads the owner's DrillDown, not the filter's; with neither option set,
			// the whole raw stream is stored as the only page.
			if(!_owner.Paged && !_owner.DrillDown)
			{
				renderCache.Add(resultRaw);
				return renderCache;
			}

			resultRaw.Position = 0;
			C1.C1Zip.C1ZipStream zipstream = new C1.C1Zip.C1ZipStream(resultRaw);
			System.IO.StreamReader reader = new System.IO.StreamReader(zipstream);
			string line;
			System.Text.StringBuilder styleBuilder = new System.Text.StringBuilder();
			line = reader.ReadLine();

			// Collects lines from the first one naming text/css through the one with </style>;
			// this block heads every page. If no </style> is found the reader runs out and no
			// pages result.
			while(line != null)
			{
				if(line.IndexOf("type=\"text/css\"") > -1 || styleBuilder.Length > 0) styleBuilder.Append(line + "\r\n");

				if(line.IndexOf("</style>") > -1) break;
				line = reader.ReadLine();
			}

			int divCount = 0;

			// Each pass builds one page, starting with the line after the style block or after a
			// page-break line.
			while(line != null)
			{
				System.IO.MemoryStream page = new System.IO.MemoryStream();
				C1.C1Zip.C1ZipFile nz = new C1.C1Zip.C1ZipFile(page);
				System.IO.StreamWriter pagewriter = new System.IO.StreamWriter(nz);
				pagewriter.WriteLine(styleBuilder.ToString());
				bool script = false;

				line = reader.ReadLine();
				while(line != null)
				{
					// Lines that open or close a script, and every line between them, are left out
					// of the page and are not checked for the marker.
					if(line.IndexOf("<script") > -1) script = true;
					else if(line.IndexOf("</script>") > -1) script = false;
					else if(!script)
					{
						if(line.IndexOf(PAGEBREAKTAG) > -1)
							break;

						if(line.IndexOf("<div ") > -1) divCount++;
						if(line.IndexOf("</div>") > -1) divCount--;
						// For example, <div style="position:relative;…" becomes <div
						// style="position:absolute;left:0;top:0;…".
						line = line.Replace("<div style=\"position:relative;", "<div style=\"position:absolute;left:0;top:0;");

						pagewriter.WriteLine(line);
					}
					line = reader.ReadLine();
				}
				
				// Flushing pushes the buffered text into the zip stream before the page stream is
				// added to the list.
				pagewriter.Flush();
				renderCache.Add(page);
			}

			return renderCache;
		}
		
		/// <summary>
		/// Matches src values of the form c1wrImg(digits), ignoring case, and captures them as $1
		/// for the handler rewrite.
		/// </summary>
		private static System.Text.RegularExpressions.Regex RegImgSrc = 
			new System.Text.RegularExpressions.Regex("<img src=\"(c1wrImg\\([0-9]+\\))\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase|System.Text.RegularExpressions.RegexOptions.Compiled);
	}
}
