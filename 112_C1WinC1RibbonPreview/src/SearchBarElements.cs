/*
 * Exposes the controls of the preview's search bar to the designer as one expandable object. The
 * constructor wraps each of nine controls owned by the C1RibbonPreview in a preview element paired
 * with a RibbonPreviewAction value, and the properties return those wrappers unchanged. Six of
 * them are public properties with content serialization, each with a ShouldSerialize method that
 * defers to Util.ShouldSerializeObject: the close, next, previous, match-case and match-whole-word
 * buttons and the text box. The three separators are kept only in private fields, so nothing here
 * shows them in the property grid or serializes them.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;

using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
	[TypeConverter(typeof(UnsortedExpandableConverter))]
	public class SearchBarElements
	{
		ButtonPreviewElement _closeSearch;
		TextBoxPreviewElement _searchTextBox;
		ButtonPreviewElement _searchNext;
		ButtonPreviewElement _searchPrev;
		ButtonPreviewElement _matchCase;
		ButtonPreviewElement _matchWholeWord;

		/// <summary>
		/// All three separators carry the same action, SearchBarSeparator, so the action alone does
		/// not tell them apart; only the field, and the control it wraps, does.
		/// </summary>
		BasePreviewElement _separator1;
		BasePreviewElement _separator2;
		BasePreviewElement _separator3;

		#region .ctor

		/// <summary>
		/// Every element here is built with false as its last argument. rpc must already own each
		/// search-bar control read below.
		/// </summary>
		internal SearchBarElements(C1RibbonPreview rpc)
		{
			_closeSearch = new ButtonPreviewElement(rpc, rpc._closeSearchButton, RibbonPreviewAction.CloseSearch, false);
			// The search box gets a TextBoxPreviewElement rather than a ButtonPreviewElement,
			// matching the text box control it wraps.
			_searchTextBox = new TextBoxPreviewElement(rpc, rpc._searchTextBox, RibbonPreviewAction.SearchTextBox, false);
			_searchNext = new ButtonPreviewElement(rpc, rpc._searchNextButton, RibbonPreviewAction.SearchNext, false);
			_searchPrev = new ButtonPreviewElement(rpc, rpc._searchPrevButton, RibbonPreviewAction.SearchPrev, false);
			_matchCase = new ButtonPreviewElement(rpc, rpc._matchCaseButton, RibbonPreviewAction.MatchCase, false);
			_matchWholeWord = new ButtonPreviewElement(rpc, rpc._matchWholeWordButton, RibbonPreviewAction.MatchWholeWord, false);

			_separator1 = new BasePreviewElement(rpc, rpc._sbSearchSeparator1, RibbonPreviewAction.SearchBarSeparator, false);
			_separator2 = new BasePreviewElement(rpc, rpc._sbSearchSeparator2, RibbonPreviewAction.SearchBarSeparator, false);
			_separator3 = new BasePreviewElement(rpc, rpc._sbSearchSeparator3, RibbonPreviewAction.SearchBarSeparator, false);
		}

		#endregion

		#region public

		/// <summary>
		/// The property is read-only because the designer edits the returned element in place;
		/// content serialization writes that element's own properties.
		/// </summary>
		[C1Description("SearchBarElements.CloseSearch", "Gets the element for the CloseSearch action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement CloseSearch
		{
			get { return _closeSearch; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeCloseSearch()
		{
			// The designer calls this by name to decide whether CloseSearch is written. The other
			// ShouldSerialize methods below follow the same pattern for their own element.
			return Util.ShouldSerializeObject(_closeSearch);
		}

		[C1Description("SearchBarElements.SearchTextBox", "Gets the element for the SearchTextBox item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public TextBoxPreviewElement SearchTextBox
		{
			get { return _searchTextBox; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeSearchTextBox()
		{
			return Util.ShouldSerializeObject(_searchTextBox);
		}

		[C1Description("SearchBarElements.SearchNext", "Gets the element for the SearchNext action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement SearchNext
		{
			get { return _searchNext; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeSearchNext()
		{
			return Util.ShouldSerializeObject(_searchNext);
		}

		[C1Description("SearchBarElements.SearchPrev", "Gets the element for the SearchPrev action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement SearchPrev
		{
			get { return _searchPrev; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeSearchPrev()
		{
			return Util.ShouldSerializeObject(_searchPrev);
		}

		[C1Description("SearchBarElements.MatchCase", "Gets the element for the MatchCase action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement MatchCase
		{
			get { return _matchCase; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeMatchCase()
		{
			return Util.ShouldSerializeObject(_matchCase);
		}

		[C1Description("SearchBarElements.MatchWholeWord", "Gets the element for the MatchWholeWord action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement MatchWholeWord
		{
			get { return _matchWholeWord; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeMatchWholeWord()
		{
			return Util.ShouldSerializeObject(_matchWholeWord);
		}

		#endregion
	}
}
