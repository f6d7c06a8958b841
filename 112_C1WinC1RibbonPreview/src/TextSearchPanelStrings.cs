/*
 * Gives the designer access to the captions of the preview's text search panel: the search button,
 * the find-what label, three option checkboxes and the two result-list column headers. No text is
 * stored here. Each property reads and writes the matching property of
 * _rpc.PreviewTextSearchPanel, so that panel must exist whenever a property is used. Each
 * ShouldSerialize method compares the current text with the localized default in
 * Strings.TextSearch, and each Reset method writes that default back through the property.
 */
using System;

using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
	public class TextSearchPanelStrings
	{
		/// <summary>
		/// This is the only state; every property goes through it to reach the panel on each
		/// access.
		/// </summary>
		private C1RibbonPreview _rpc;

		/// <summary>
		/// Unlike SideBarStrings, this constructor loads no defaults, so the initial texts are
		/// whatever the panel already holds.
		/// </summary>
		internal TextSearchPanelStrings(C1RibbonPreview rpc)
		{
			_rpc = rpc;
		}

		[C1Description("TextSearchPanelStrings.SearchButton", "Gets or sets the text of the \"Search\" button.")]
		public string SearchButton
		{
			get { return _rpc.PreviewTextSearchPanel.SearchButtonText; }
			// The value goes to the panel as given; no null check is made here.
			set { _rpc.PreviewTextSearchPanel.SearchButtonText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeSearchButton()
		{
			// This uses string value comparison: after ResetSearchButton it returns false, and any
			// text that differs from the default returns true.
			return SearchButton != Strings.TextSearch.SearchButton;
		}

		protected internal void ResetSearchButton()
		{
			// This writes through the setter, so the panel shows the default at once; the other
			// Reset methods below work the same way.
			SearchButton = Strings.TextSearch.SearchButton;
		}

		//---------------------------------------------------------------------			

		[C1Description("TextSearchPanelStrings.FindWhat", "Gets or sets the text of the \"Find What:\" label.")]
		public string FindWhat
		{
			get { return _rpc.PreviewTextSearchPanel.FindWhatText; }
			set { _rpc.PreviewTextSearchPanel.FindWhatText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeFindWhat()
		{
			return FindWhat != Strings.TextSearch.FindWhat;
		}

		protected internal void ResetFindWhat()
		{
			FindWhat = Strings.TextSearch.FindWhat;
		}

		//---------------------------------------------------------------------			
	
		[C1Description("TextSearchPanelStrings.MatchCase", "Gets or sets the text of the \"Match Case\" checkbox.")]
		public string MatchCase
		{
			get { return _rpc.PreviewTextSearchPanel.MatchCaseText; }
			set { _rpc.PreviewTextSearchPanel.MatchCaseText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeMatchCase()
		{
			return MatchCase != Strings.TextSearch.MatchCase;
		}

		protected internal void ResetMatchCase()
		{
			MatchCase = Strings.TextSearch.MatchCase;
		}

		//---------------------------------------------------------------------			
	
		[C1Description("TextSearchPanelStrings.MatchWord", "Gets or sets the text of the \"Math Whole Word\" checkbox.")]
		public string MatchWord
		{
			get { return _rpc.PreviewTextSearchPanel.MatchWordText; }
			set { _rpc.PreviewTextSearchPanel.MatchWordText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeMatchWord()
		{
			return MatchWord != Strings.TextSearch.MatchWord;
		}

		protected internal void ResetMatchWord()
		{
			MatchWord = Strings.TextSearch.MatchWord;
		}

		//---------------------------------------------------------------------			
	
		[C1Description("TextSearchPanelStrings.SearchUp", "Gets or sets the text of the \"Search Up\" checkbox.")]
		public string SearchUp
		{
			get { return _rpc.PreviewTextSearchPanel.SearchUpText; }
			set { _rpc.PreviewTextSearchPanel.SearchUpText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeSearchUp()
		{
			return SearchUp != Strings.TextSearch.SearchUp;
		}

		protected internal void ResetSearchUp()
		{
			SearchUp = Strings.TextSearch.SearchUp;
		}

		//---------------------------------------------------------------------			

		[C1Description("TextSearchPanelStrings.TextCaption", "Gets or sets the text of the caption of the \"Text\" column in the result list.")]
		public string TextCaption
		{
			// The column captions reach the panel the same way as the button and checkbox texts,
			// with no copy kept here.
			get { return _rpc.PreviewTextSearchPanel.TextCaptionText; }
			set { _rpc.PreviewTextSearchPanel.TextCaptionText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializeTextCaption()
		{
			return TextCaption != Strings.TextSearch.TextCaption;
		}

		protected internal void ResetTextCaption()
		{
			TextCaption = Strings.TextSearch.TextCaption;
		}

		//---------------------------------------------------------------------			

		[C1Description("TextSearchPanelStrings.PageCaption", "Gets or sets the text of the caption of the \"Page\" column in the result list.")]
		public string PageCaption
		{
			get { return _rpc.PreviewTextSearchPanel.PageCaptionText; }
			set { _rpc.PreviewTextSearchPanel.PageCaptionText = value; }
		}

		//area for conditional serialization
		protected internal bool ShouldSerializePageCaption()
		{
			return PageCaption != Strings.TextSearch.PageCaption;
		}

		protected internal void ResetPageCaption()
		{
			PageCaption = Strings.TextSearch.PageCaption;
		}

		//---------------------------------------------------------------------			
	}
}
