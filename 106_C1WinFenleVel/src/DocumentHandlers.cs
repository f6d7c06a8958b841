/*
 * Renders a PrintDocument into page images for a preview pane, and keeps a stack of key maps.
 * DocumentHandlerPrintDoc rebuilds every preview page from the document whenever the preview is
 * refreshed, reflowed, its page settings change so that DocumentNeedsReflow reports a reflow, or a
 * margin is set, reporting progress to the pane as it goes. It reads hyperlinks and anchors back
 * out of pages that are metafiles. KeyMapStack stores KeyMap objects in a list whose last element
 * is the top, and searches from the top down.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

using C1.FenleVel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.Win.FenleVel
{
	#region Concrete handlers

	#region PrintDocument handler
	internal class DocumentHandlerPrintDoc : DocumentHandlerBase // document is PrintDocument
	{
		/// <summary>
		/// May be null; then PageSettings returns null, its setter throws, CanSetPageSettings is
		/// false and SetPageMargin returns false.
		/// </summary>
		PrintDocument	_doc;

		public DocumentHandlerPrintDoc(FenleVelPane pane, PrintDocument doc)
			:base(pane)
		{
			_doc			= doc;
		}

		#region Overrides
		protected override void Disposing()
		{
			base.Disposing();
		}
		public override object Document
		{
			get
			{
				return _doc;
			}
		}
		public override PageSettings PageSettings 
		{
			get
			{
				if (_doc == null)
					return null;
				return _doc.DefaultPageSettings;
			}
			set
			{
				if (_doc == null)
					throw new WinPreviewException(Strings.DocumentHandler.CannotAssignPageSettings);
				// Captured before the assignment so DocumentNeedsReflow can judge the change
				// against the previous settings.
				PageSettings oldPS = this.PageSettings;
				_doc.DefaultPageSettings = value;
				if (DocumentNeedsReflow(oldPS))
					_refreshDocument();
			}
		}
		public override bool CanSetPageSettings
		{
			get
			{
				return !(_doc == null);
			}
		}
		public override void RefreshPreview()
		{
			_refreshDocument();
		}
		public override bool Reflowable
		{
			get
			{
				return true;
			}
		}
		public override void Reflow()
		{
			_refreshDocument();
		}
		public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
		{
			PrintingUtil.LayoutPage(_pane.Pages[pageIdx].GetImage(false), this.PageSettings, UnitTypeEnum.Document, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
			// Pages are plain images with no separate header or footer bands, so both heights are
			// zero.
			headerHeight = footerHeight = 0;
		}
		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
		{
			if (_doc == null)
				return false;

			PageSettings ps = _doc.DefaultPageSettings;
			switch (marginIndex)
			{
				case MarginIndexEnum.Left:
					// The margin arrives in document units and is stored as rounded hundredths of
					// an inch, using horizontal DPI for left and right and vertical DPI for top
					// and bottom.
					_doc.DefaultPageSettings.Margins.Left	= (int)Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiX, 0f));
					break;
				case MarginIndexEnum.Right:
					_doc.DefaultPageSettings.Margins.Right	= (int)Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiX, 0f));
					break;
				case MarginIndexEnum.Top:
					_doc.DefaultPageSettings.Margins.Top	= (int)Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiY, 0f));
					break;
				case MarginIndexEnum.Bottom:
					_doc.DefaultPageSettings.Margins.Bottom	= (int)Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiY, 0f));
					break;
				// Changes no setting, yet still falls through to the refresh and returns true.
				case MarginIndexEnum.Vertical:
					break;
			}
			_refreshDocument();
			return true;
		}

		private void _refreshDocument()
		{
			using (new DocumentChangingSection(this))
			{
				// Old pages are cleared before the batch starts, so the pane holds only the images
				// generated below.
				_pane.Pages.Clear();
				_pane.Pages.BeginChanges(true);
				ArrayList al = C1PrintController.MakePageImageList(_doc);
				int cnt = 0;
				foreach (Image img in al)
				{
					if (img != null)
						_pane.Pages.Add(new PreviewPageSimple(img));
					// Inside the loop cnt is always below al.Count, so this is cnt / al.Count;
					// with 4 images it reports 0, 0.25, 0.5 and 0.75. Null images add no page but
					// still advance the progress.
					_pane.OnLongOperation((double)cnt / Math.Max(al.Count, cnt), false);
					cnt++;
				}
				_pane.Pages.EndChanges();
			}
		}

		public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
		{
			if (_pane.Pages.Count <= pageIdx)
				return null;

			Metafile mf = _pane.Pages[pageIdx].GetImage(false) as Metafile;
			if (mf == null)
				return null;

			C1HyperlinkInfoCollection hyperlinks = new C1HyperlinkInfoCollection();
			new MetafileHyperlinksHelper().GetHyperlinksAndAnchors(mf, pageIdx, hyperlinks, null, _pane.DpiX, _pane.DpiY);
			// An empty result is reported as null, not as an empty collection.
			if (hyperlinks.Count <= 0)
				return null;
			return hyperlinks;
		}

		public override C1AnchorInfo FindAnchor(string anchorName)
		{
			// One collection is reused and cleared per page; the first anchor whose name matches
			// exactly, in page order, is returned.
			C1AnchorInfoCollection anchors = new C1AnchorInfoCollection();
			for (int iPage = 0; iPage < _pane.Pages.Count; ++iPage)
			{
				Metafile mf = _pane.Pages[iPage].GetImage(false) as Metafile;
				if (mf == null)
					continue;
				anchors.Clear();
				new MetafileHyperlinksHelper().GetHyperlinksAndAnchors(mf, iPage, null, anchors, _pane.DpiX, _pane.DpiY);
				foreach (C1AnchorInfo anchorInfo in anchors)
				{
					if (anchorInfo.Anchor.Name == anchorName)
						return anchorInfo;
				}
			}
			return null;
		}

		protected override Type GetVisitedDocumentStorageType()
		{
			return typeof(VisitedDocumentStorageImages);
		}
		
        /// <summary>
        /// Writes, for each image, an int type (1 for a metafile, 0 otherwise), an int byte length,
        /// then the bytes. Images are regenerated from the document, not taken from the pane, and
        /// any image SaveImageToStream returns null for is left out.
        /// </summary>
        protected override void SaveDocumentToStream(Stream stream)
		{
			ArrayList al = C1PrintController.MakePageImageList(_doc);
			foreach (Image img in al)
			{
				MemoryStream ms = GraphicsUtils.SaveImageToStream(img, img.RawFormat);
				if (ms != null)
				{
					byte[] buf = ms.ToArray();
					if (img is Metafile)
						Utils.WriteInt(stream, 1);	// write image type
					else
						Utils.WriteInt(stream, 0);	// write image type
					Utils.WriteInt(stream, buf.Length);	// write length
					stream.Write(buf, 0, buf.Length);	// write content
				}
			}
		}
		#endregion
	}
	#endregion

	#endregion

	#region DocumentHandlerUtils
	/// <summary>
	/// The end of the list is the top of the stack.
	/// </summary>
	public class KeyMapStack : List<KeyMap>
	{
		/// <summary>Add keyMap to stack</summary>
		public void Push(KeyMap keyMap)
		{
			this.Add(keyMap);
		}

		/// <summary>Remove topmost element (without returning it)</summary>
		public void Pop()
		{
			// Calling this on an empty stack makes RemoveAt throw ArgumentOutOfRangeException.
			this.RemoveAt(this.Count - 1);
		}

		/// <summary>Return topmost element without removing it</summary>
		/// <returns>The present topmost element or null if stack is empty</returns>
		public KeyMap Top()
		{
			if (this.Count > 0)
				return this[this.Count - 1];
			return null;
		}

		/// <summary>Check if there are no elements in the stack</summary>
		public bool IsEmpty { get { return this.Count == 0; } }

		public bool CanHandle(Keys keyData)
		{
			KeyMap dummy;
			return CanHandle(keyData, out dummy);
		}
		public bool CanHandle(Keys keyData, out KeyMap keyMap)
		{
			// Searches from the top down and reports the first map that can handle the key.
			for (int i = this.Count - 1; i >= 0; --i)
				if (this[i].CanHandle(keyData))
				{
					keyMap = this[i];
					return true;
				}
			keyMap = null;
			return false;
		}

		/// <summary>Find the topmost handler willing to handle the key and execute it.</summary>
		/// <param name="keyData">Key information</param>
		/// <returns>True if key was handled.</returns>
		public bool HandleKey(Keys keyData)
		{
			// A map that declines lets the search continue to the maps below it.
			for (int i = this.Count - 1; i >= 0; --i)
				if (this[i].HandleKey(keyData))
					return true;
			return false;
		}

		public KeyMap FindByTag(object tag)
		{
			// The tags are compared as object, so this is reference equality.
			for (int i = this.Count - 1; i >= 0; --i)
				if (this[i].Tag == tag)
					return this[i];
			return null;
		}
	}
}
#endregion
