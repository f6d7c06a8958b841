/*
 * Holds the side bar's user-visible texts: three button tooltips, the captions of the thumbnail,
 * outline and search panels, and the thumbnail page-number format. The tooltips are stored in this
 * object. The captions and the format are read from and written straight to the control's panels
 * and page list, so those must exist before this object is built. The constructor calls every
 * Reset method to load the localized defaults from Strings.SideBar. Each ShouldSerialize method
 * lets the designer persist a value only when it differs from that default.
 */
using System.Windows.Forms;

using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
	public class SideBarStrings
	{
		C1RibbonPreview _rpc;
		string _thumbnailButtonToolTip;
		string _outlineButtonToolTip;
		string _textSearchButtonToolTip;

		/// <summary>
		/// Without these calls the tooltips would start as null, since their fields have no
		/// initializer.
		/// </summary>
		internal SideBarStrings(C1RibbonPreview rpc)
		{
			_rpc = rpc;

			ResetThumbnailButtonToolTip();
			ResetThumbnailPageFormat();
			ResetThumbnailPanelCaption();
			ResetOutlineButtonToolTip();
			ResetOutlinePanelCaption();
			ResetTextSearchButtonToolTip();
			ResetTextSearchPanelCaption();
		}

		[C1Description("SideBarStrings.ThumbnailButtonToolTip", "Gets or sets the tooltip text for the Thumbnail button.")]
		public string ThumbnailButtonToolTip
		{
			get { return _thumbnailButtonToolTip; }
			// Null is stored as an empty string, so the getter never returns null; the two other
			// tooltips behave the same way.
			set { _thumbnailButtonToolTip = value ?? string.Empty; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeThumbnailButtonToolTip()
		{
			// This uses string value comparison, so a value equal to the current localized default
			// is not written, even if it was set explicitly.
			return ThumbnailButtonToolTip != Strings.SideBar.ThumbnailButtonToolTip;
		}

		/// <summary>
		/// This goes through the property setter, so the same null handling applies. The property
		/// grid calls it by name for its reset command.
		/// </summary>
		protected internal void ResetThumbnailButtonToolTip()
		{
			ThumbnailButtonToolTip = Strings.SideBar.ThumbnailButtonToolTip;
		}

		//---------------------------------------------------------------------

		[C1Description("SideBarStrings.ThumbnailPageFormat", "Gets or sets the format used to display the page number below the page thumbnail.")]
		public string ThumbnailPageFormat
		{
			// The format lives in _previewPages.PageNoFmt and this property keeps no copy, so
			// changes made there directly show up here too.
			get { return _rpc._previewPages.PageNoFmt; }
			set {
				_rpc._previewPages.PageNoFmt = value;
			}
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeThumbnailPageFormat()
		{
			return ThumbnailPageFormat != Strings.SideBar.ThumbnailPageFormat;
		}

		protected internal void ResetThumbnailPageFormat()
		{
			ThumbnailPageFormat = Strings.SideBar.ThumbnailPageFormat;
		}

		//---------------------------------------------------------------------

		[C1Description("SideBarStrings.ThumbnailPanelCaption", "Gets or sets the Thumbnail panel caption.")]
		public string ThumbnailPanelCaption
		{
			get { return _rpc._pagesPanel.Text; }
			// Unlike the tooltips, captions are passed to the panel's Text as given, with no null
			// check here.
			set { _rpc._pagesPanel.Text = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeThumbnailPanelCaption()
		{
			return ThumbnailPanelCaption != Strings.SideBar.ThumbnailPanelCaption;
		}

		protected internal void ResetThumbnailPanelCaption()
		{
			ThumbnailPanelCaption = Strings.SideBar.ThumbnailPanelCaption;
		}

		//---------------------------------------------------------------------

		[C1Description("SideBarStrings.OutlineButtonToolTip", "Gets or sets the tooltip text for the Outline button.")]
		public string OutlineButtonToolTip
		{
			get { return _outlineButtonToolTip; }
			set { _outlineButtonToolTip = value ?? string.Empty; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeOutlineButtonToolTip()
		{
			return OutlineButtonToolTip != Strings.SideBar.OutlineButtonToolTip;
		}

		protected internal void ResetOutlineButtonToolTip()
		{
			OutlineButtonToolTip = Strings.SideBar.OutlineButtonToolTip;
		}

		//---------------------------------------------------------------------

		[C1Description("SideBarStrings.OutlinePanelCaption", "Gets or sets the Outline panel caption.")]
		public string OutlinePanelCaption
		{
			get { return _rpc._outlinePanel.Text; }
			set { _rpc._outlinePanel.Text = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeOutlinePanelCaption()
		{
			return OutlinePanelCaption != Strings.SideBar.OutlinePanelCaption;
		}

		protected internal void ResetOutlinePanelCaption()
		{
			OutlinePanelCaption = Strings.SideBar.OutlinePanelCaption;
		}

		//---------------------------------------------------------------------

		[C1Description("SideBarStrings.TextSearchButtonToolTip", "Gets or sets the tooltip text for the Text Search button.")]
		public string TextSearchButtonToolTip
		{
			get { return _textSearchButtonToolTip; }
			set { _textSearchButtonToolTip = value ?? string.Empty; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeTextSearchButtonToolTip()
		{
			return TextSearchButtonToolTip != Strings.SideBar.TextSearchButtonToolTip;
		}

		protected internal void ResetTextSearchButtonToolTip()
		{
			TextSearchButtonToolTip = Strings.SideBar.TextSearchButtonToolTip;
		}

		//---------------------------------------------------------------------		
	
		[C1Description("SideBarStrings.TextSearchPanelCaption", "Gets or sets the caption of the text search panel.")]
		public string TextSearchPanelCaption
		{
			get { return _rpc._searchPanel.Text; }
			set {  _rpc._searchPanel.Text = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeTextSearchPanelCaption()
		{
			return TextSearchPanelCaption != Strings.SideBar.TextSearchPanelCaption;
		}

		protected internal void ResetTextSearchPanelCaption()
		{
			TextSearchPanelCaption = Strings.SideBar.TextSearchPanelCaption;
		}

		//---------------------------------------------------------------------		
	}
}
