/*
 * Keeps the page layout, page mode and viewer flags for a PDF and writes them through PdfWriter.
 * WriteViewerPreferences must run before WritePageLayoutAndMode, because the id it stores in
 * viewerPreferencesId is what the second method references. With all four flags false the id is
 * reset to -1 and no reference is written.
 */
using System;
using C1.TorveRex;

namespace C1.TorveRex
{
	internal class PdfViewerOptions
	{
		private ig pageLayout;
		private ih pageMode;
		private bool hideToolbar;
		private bool hideMenubar;
		private bool fitWindow;
		private bool centerWindow;
		/// <summary>
		/// -1 means no ViewerPreferences object has been written.
		/// </summary>
		private int viewerPreferencesId	= -1;

		internal PdfViewerOptions()
		{
			pageLayout = 0;
			pageMode = ih.Default;
		}

		public ih PageMode
		{
			get { return pageMode; }
			set { pageMode = value; }
		}

		public ig PageLayout
		{
			get { return pageLayout; }
			set { pageLayout = value; }
		}
		
		public bool HideToolbar
		{
			get { return hideToolbar; }
			set { hideToolbar = value; }
		}

		public bool HideMenubar
		{
			get { return hideMenubar; }
			set { hideMenubar = value; }
		}

		public bool FitWindow
		{
			get { return fitWindow; }
			set { fitWindow = value; }
		}

		public bool CenterWindow
		{
			get { return centerWindow; }
			set { centerWindow = value; }
		}

		internal void WriteViewerPreferences(PdfWriter writer)
		{
			// The dictionary is written only when at least one flag is true; otherwise no object
			// is created.
			if (	(!HideToolbar) &&
				(!HideMenubar) &&
				(!FitWindow) &&
				(!CenterWindow))
			{
				viewerPreferencesId = -1;
				return;
			}

			this.viewerPreferencesId = writer.cjs("ViewerPreferences");
			writer.cju();
			writer.cjv("Type", "/ViewerPreferences");

			if (this.HideToolbar)
			{
				writer.cjv("HideToolbar", "true");
			}
			if (this.HideMenubar)
			{
				writer.cjv("HideMenubar", "true");
			}
			if (this.FitWindow)
			{
				writer.cjv("FitWindow", "true");
			}
			if (this.CenterWindow)
			{
				writer.cjv("CenterWindow", "true");
			}

			writer.cjy();
			
			writer.cjt();
		}

		internal void WritePageLayoutAndMode(PdfWriter writer)
		{
			string	dict	= string.Empty;
				// Any ig value outside these four cases leaves dict empty, so no PageLayout entry
				// is written.
				switch(this.pageLayout)
			{
				case ig.SinglePage:
					dict = "/SinglePage";
					break;
				case ig.OneColumn:
					dict = "/OneColumn";
					break;
				case ig.TwoColumnLeft:
					dict = "/TwoColumnLeft";
					break;
				case ig.TwoColumnRight:
					dict = "/TwoColumnRight";
					break;
			}
			if (dict.Length > 0)
			{
				writer.cjv("PageLayout", dict);
			}

			dict = string.Empty;
				switch(this.pageMode)
			{
				// Default writes /UseOutlines only when writer.che.cgg has entries; otherwise no
				// PageMode entry is written.
				case ih.Default:
					if (writer.che.cgg.Count > 0)
					{
				dict = "/UseOutlines";
					}
					break;
				case ih.FullScreen:
					dict = "/FullScreen";
					break;
				case ih.Outlines:
					dict = "/UseOutlines";
					break;
				case ih.Thumbnails:
					dict = "/UseThumbs";
					break;
			}
			if (dict.Length > 0)
			{
					writer.cjv("PageMode", dict);
			}

			if (this.viewerPreferencesId > -1)
			{
				writer.cjv("ViewerPreferences", writer.ckk(this.viewerPreferencesId));
			}
		}

	}

}
