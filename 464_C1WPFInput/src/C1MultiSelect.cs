/*
 * Implements a multi-select input control that keeps one selection in step across three views: the
 * SelectedItems collection, from which SelectedItem, SelectedIndex, SelectedValue and Text are
 * derived; a tag editor that shows one tag per selected item, or a count header once the selection
 * grows past MaxHeaderItems; and a popup list with check rows. Typing in the editor starts a
 * filter that fills a second popup list with highlighted suggestions and can append completion
 * text. The flag _internalSelectionChanged guards against re-entry when one view's handler writes
 * into another, and _isUpdatingTags does the same for tag-editor events. Template parts are
 * fetched in OnApplyTemplate and wired in InitializeUI, and most handlers expect those parts to
 * exist.
 */
using C1.CodeGeneration;
using C1.DataCollection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.ListView;
using C1.WPF.Core;

#nullable disable

namespace C1.WPF.Input
{
	/// <summary>
	/// Control that displays the items specified by the <see cref="ItemsSource"/> property and
	/// allows to select multiple items.
	/// </summary>
	[C1TemplatePart(Name = "Editor", Type = typeof(C1TagEditor))]
	[C1TemplatePart(Name = "HeaderFormat", Type = typeof(ContentControl))]
	[C1TemplatePart(Name = "ItemList", Type = typeof(C1ListView))]
	[C1TemplatePart(Name = "SuggestList", Type = typeof(C1ListView))]
	[C1TemplatePart(Name = "DropDown", Type = typeof(C1DropDown))]
	[C1VisualState(Name = "ShowHeaderFormat", GroupName = "HeaderFormat", Condition = "IsHeaderFormatVisible")]
	[C1VisualState(Name = "HideHeaderFormat", GroupName = "HeaderFormat")]
	[StyleTypedProperty(Property = "CaptionStyle", StyleTargetType = typeof(C1CheckBox))]
	[StyleTypedProperty(Property = "TagStyle", StyleTargetType = typeof(C1Tag))]
	[StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1PopupBorder))]
	[TemplatePart(Name = "Editor", Type = typeof(C1TagEditor))]
	[TemplatePart(Name = "HeaderFormat", Type = typeof(ContentControl))]
	[TemplatePart(Name = "ItemList", Type = typeof(C1ListView))]
	[TemplatePart(Name = "SuggestList", Type = typeof(C1ListView))]
	[TemplatePart(Name = "DropDown", Type = typeof(C1DropDown))]
	[TemplateVisualState(Name = "ShowHeaderFormat", GroupName = "HeaderFormatStates")]
	[TemplateVisualState(Name = "HideHeaderFormat", GroupName = "HeaderFormatStates")]
	[CodeGeneration.C1Control]

	public class C1MultiSelect : C1ItemsControl
	{
		/// <summary>
		/// Registers every dependency property with its default and change callback. Properties
		/// whose callback is an empty lambda have no side effect inside this class. SelectedItems
		/// is the one property registered through the plain WPF API, because its callback must
		/// rewire collection events.
		/// </summary>
		static C1MultiSelect()
		{
			// Text defaults to an empty string, so the change handler never sees null from the
			// default value.
			TextProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(Text), string.Empty, null, (c, o, n) => c.OnTextPropertyChanged(o, n));
			ItemsSourceProperty = DependencyPropertyEx.Register<C1MultiSelect, IEnumerable>(nameof(ItemsSource), null, null, (s, o, n) => s.OnItemsSourceChanged(o, n));
			// The default is null; the SelectedItems getter creates the collection on first read,
			// and the callback moves the CollectionChanged handler onto each new collection.
			SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(C1MultiSelect),
				new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemsChanged)));

			// prepare metadata
			IsDropDownOpenProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsDropDownOpen), false, null, (c, o, n) => c.OnIsDropDownOpenChanged());
			ShowDropDownButtonProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(ShowDropDownButton), true, null, (c, o, n) => { });
			AutoSuggestModeProperty = DependencyPropertyEx.Register<C1MultiSelect, SuggestMode>(nameof(AutoSuggestMode), SuggestMode.Contains, null, (c, o, n) => { });
			// Defaults to ", "; OnSeparatorChanged rejects an empty string.
			SeparatorProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(Separator), ", ", null, (c, o, n) => c.OnSeparatorChanged());
			CheckedMemberPathProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(CheckedMemberPath), null, null, (c, o, n) => { });
			DisabledMemberPathProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(DisabledMemberPath), null, null, (c, o, n) => { });
			PlaceholderProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(Placeholder), null, null, (c, o, n) => { });
			// Default of 5 means the tags give way to the count header once a sixth item is
			// selected.
			MaxHeaderItemsProperty = DependencyPropertyEx.Register<C1MultiSelect, int>(nameof(MaxHeaderItems), 5, null, (c, o, n) => c.OnMaxHeaderItemsChanged());
			ShowCheckBoxesProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(ShowCheckBoxes), false, null, (c, o, n) => { });
			IsTagEditableProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsTagEditable), true, null, (c, o, n) => { });
			DisplayModeProperty = DependencyPropertyEx.Register<C1MultiSelect, DisplayMode>(nameof(DisplayMode), DisplayMode.Tag, null, (c, o, n) => { });
			// This default is used only when the property is set locally; UpdateHeader otherwise
			// takes the format from the resources.
			HeaderFormatProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(HeaderFormat), "{count} items selected", null, (c, o, n) => { });
			ShowSelectAllProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(ShowSelectAll), false, null, (c, o, n) => { });
			SelectAllCaptionProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(SelectAllCaption), null, null, (c, o, n) => { });
			UnSelectAllCaptionProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(UnSelectAllCaption), null, null, (c, o, n) => { });
			CaptionStyleProperty = DependencyPropertyEx.Register<C1MultiSelect, Style>(nameof(CaptionStyle), null, null, (c, o, n) => { });
			IsHeaderFormatVisibleProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsHeaderFormatVisible), false, null, (c, o, n) => c.OnIsHeaderFormatVisibleChanged());
			IsEditableProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsEditable), true, null, (c, o, n) => { });
			TagStyleProperty = DependencyPropertyEx.Register<C1MultiSelect, Style>(nameof(TagStyle), null, null, (c, o, n) => { });
			DropDownHeightProperty = DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(DropDownHeight), double.NaN, null, (c, o, n) => { });
			DropDownWidthProperty = DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(DropDownWidth), double.NaN, null, (c, o, n) => { });
			MinDropDownHeightProperty = DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MinDropDownHeight), 0.0, null, (c, o, n) => { });
			MinDropDownWidthProperty = DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MinDropDownWidth), 0.0, null, (c, o, n) => { });
			// With the default of 300 the popup can grow only to 300 units tall, while the width
			// stays unbounded (positive infinity below).
			MaxDropDownHeightProperty = DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MaxDropDownHeight), 300.0, null, (c, o, n) => { });
			MaxDropDownWidthProperty = DependencyPropertyEx.Register<C1MultiSelect, double>(nameof(MaxDropDownWidth), double.PositiveInfinity, null, (c, o, n) => { });
			SelectionModeProperty = DependencyPropertyEx.Register<C1MultiSelect, C1SelectionMode>(nameof(SelectionMode), C1SelectionMode.Multiple, null, (c, o, n) => c.OnSelectionModeChanged());
			SelectedValuePathProperty = DependencyPropertyEx.Register<C1MultiSelect, string>(nameof(SelectedValuePath), null, null, (c, o, n) => { });
			SelectedValueProperty = DependencyPropertyEx.Register<C1MultiSelect, object>(nameof(SelectedValue), null, null, (c, o, n) => c.OnSelectedValueChanged());
			SelectedItemProperty = DependencyPropertyEx.Register<C1MultiSelect, object>(nameof(SelectedItem), null, null, (c, o, n) => c.OnSelectedItemChanged(o, n));
			// The default is NOTHING_SELECTED_INDEX (-1), the value every lookup here returns for
			// "no match".
			SelectedIndexProperty = DependencyPropertyEx.Register<C1MultiSelect, int>(nameof(SelectedIndex), NOTHING_SELECTED_INDEX, null, (c, o, n) => c.OnSelectedIndexChanged());
			IsSynchronizedWithCurrentItemProperty = DependencyPropertyEx.Register<C1MultiSelect, bool>(nameof(IsSynchronizedWithCurrentItem), false, null, (c, o, n) => { });
			AutoCompleteModeProperty = DependencyPropertyEx.Register<C1MultiSelect, AutoCompleteMode>(nameof(AutoCompleteMode), AutoCompleteMode.None, null, (c, o, n) => { });
			HighlightColorProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(HighlightColor), null, null, (c, o, n) => { });
			HighlightFontWeightProperty = DependencyPropertyEx.Register<C1MultiSelect, FontWeight>(nameof(HighlightFontWeight), default(FontWeight), null, (c, o, n) => { });
			PopupStyleProperty = DependencyPropertyEx.Register<C1MultiSelect, Style>(nameof(PopupStyle), null, null, (c, o, n) => { });
			// -1 means no limit; OnMaxSelectedItemsChanged throws for 0.
			MaxSelectedItemsProperty = DependencyPropertyEx.Register<C1MultiSelect, int>(nameof(MaxSelectedItems), -1, null, (c, o, n) => c.OnMaxSelectedItemsChanged());
			MouseOverBorderBrushProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(MouseOverBorderBrush), null, null, (c, o, n) => { });
			MouseOverBrushProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(MouseOverBrush), null, null, (c, o, n) => { });
			PressedBrushProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(PressedBrush), null, null, (c, o, n) => { });
			FocusBrushProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(FocusBrush), null, null, (c, o, n) => { });
			SelectedBackgroundProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(SelectedBackground), null, null, (c, o, n) => { });
			CursorBorderBrushProperty = DependencyPropertyEx.Register<C1MultiSelect, Brush>(nameof(CursorBorderBrush), null, null, (c, o, n) => { });
			// Points the default style key at this type so WPF picks up the theme template that
			// supplies the named parts.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MultiSelect), new FrameworkPropertyMetadata(typeof(C1MultiSelect)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.WPF.Input.C1MultiSelect"/> class.
		/// </summary>
		public C1MultiSelect()
		{
			// The license check runs before the model is built.
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1MultiSelect), this);
			// Creates Items and the cancellation source before any property callback can run,
			// because callbacks such as OnItemsSourceChanged and Filter use both.
			InitializeModel();

		}
		/// <summary>
		/// Tri-state flag; OnLoaded copies Items into the popup list only when it is true.
		/// </summary>
		internal bool? _isUnbound = null;
		internal const int NOTHING_SELECTED_INDEX = -1;
		/// <summary>
		/// Set while a handler pushes selection into the other views, so that the property and list
		/// callbacks it triggers return early instead of recursing.
		/// </summary>
		private bool _internalSelectionChanged = false;
		/// <summary>
		/// Cleared while the editor is deleting text, so Filtering does not append completion text
		/// that the user just removed.
		/// </summary>
		private bool _isAllowSuggest = true;
		/// <summary>
		/// Set by DataCollection_CollectionChanged so that the next ItemList_SelectionChanged call
		/// is ignored once and then reset.
		/// </summary>
		private bool _dataCollectionChanged = false;
		private Task _filterTask;
		/// <summary>
		/// Replaced by CancelFilter after each cancel, because a cancelled and disposed source
		/// cannot be reused for the next task.
		/// </summary>
		private CancellationTokenSource _filterCancellationToken;
		/// <summary>
		/// Text the user is typing, taken from the editor's Editing event; Filter trims its leading
		/// spaces.
		/// </summary>
		private string _filterText;
		/// <summary>
		/// Editor position reported with the typed text; -1 makes a chosen suggestion add a new
		/// tag, while any other value replaces the tag at that position.
		/// </summary>
		private int _filterTagIndex = NOTHING_SELECTED_INDEX;
		/// <summary>
		/// Holds the highlighted TextBlocks built by Filtering, each carrying its item's content or
		/// group text in Tag.
		/// </summary>
		private IList<object> _suggestItems = new List<object>();

		/// <summary>
		/// Gets or sets a value indicating whether to display the drop-down button.
		/// </summary>
		[C1Description("C1MultiSelect.ShowDropDownButton")]
		[C1DependencyProperty]
		public bool ShowDropDownButton
		{
			get { return (bool)GetValue(ShowDropDownButtonProperty); }
			set { SetValue(ShowDropDownButtonProperty, value); }
		}

		/// <summary>
		/// Gets or sets the mode used to filter the items which are based on the user input.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.AutoSuggestMode")]
		[C1DependencyProperty]
		public SuggestMode AutoSuggestMode
		{
			get { return (SuggestMode)GetValue(AutoSuggestModeProperty); }
			set { SetValue(AutoSuggestModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value that separates the listed items.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.Separator")]
		[C1DependencyProperty]
		public string Separator
		{
			get { return (string)GetValue(SeparatorProperty); }
			set { SetValue(SeparatorProperty, value); }
		}
		/// <summary>
		/// Rejects an empty string with ArgumentException. The exception is thrown from the change
		/// callback, after the value has been stored.
		/// </summary>
		private void OnSeparatorChanged()
		{
			if (Separator.Equals(string.Empty))
			{
				throw new ArgumentException("Cannot set value to an empty string!");
			}
		}
		/// <summary>
		/// Gets or sets the name of the property of a bound item
		/// that stores the value whether the item is checked.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.CheckedMemberPath")]
		[C1DependencyProperty]
		public string CheckedMemberPath
		{
			get { return (string)GetValue(CheckedMemberPathProperty); }
			set { SetValue(CheckedMemberPathProperty, value); }
		}

		/// <summary>
		/// Gets or sets the name of the property of a bound item
		/// that stores the value whether the item is disabled.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.DisabledMemberPath")]
		[C1DependencyProperty]
		public string DisabledMemberPath
		{
			get { return (string)GetValue(DisabledMemberPathProperty); }
			set { SetValue(DisabledMemberPathProperty, value); }
		}

		/// <summary>
		/// Gets or sets the placeholder text.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.Placeholder")]
		[C1DependencyProperty]
		public string Placeholder
		{
			get { return (string)GetValue(PlaceholderProperty); }
			set { SetValue(PlaceholderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum number of selected items
		/// to display in the control.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.MaxHeaderItems")]
		[C1DependencyProperty]
		public int MaxHeaderItems
		{
			get { return (int)GetValue(MaxHeaderItemsProperty); }
			set { SetValue(MaxHeaderItemsProperty, value); }
		}
		/// <summary>
		/// UpdateHeader returns true when the selection count exceeds MaxHeaderItems and the count
		/// header is shown; only otherwise are the tags rebuilt. For example, with 6 items
		/// selected, raising the limit from 5 to 10 hides the header and rebuilds 6 tags. The
		/// rebuild is skipped while an internal selection change is running.
		/// </summary>
		private void OnMaxHeaderItemsChanged()
		{
			if (SelectedItems != null && !UpdateHeader())
			{
				if (!_internalSelectionChanged)
				{
					SyncTagsWithSelection();
				}
			}
		}

		/// <summary>
		/// Determines whether to show check boxes next to items.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.ShowCheckBoxes")]
		[C1DependencyProperty]
		public bool ShowCheckBoxes
		{
			get { return (bool)GetValue(ShowCheckBoxesProperty); }
			set { SetValue(ShowCheckBoxesProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether to display the tags editable.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.IsTagEditable")]
		[C1DependencyProperty]
		public bool IsTagEditable
		{
			get { return (bool)GetValue(IsTagEditableProperty); }
			set { SetValue(IsTagEditableProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control displays input elements (text and/or tags)
		/// or a header or a content presenter.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.DisplayMode")]
		[C1DependencyProperty]
		public DisplayMode DisplayMode
		{
			get { return (DisplayMode)GetValue(DisplayModeProperty); }
			set { SetValue(DisplayModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the string that specifies how to display
		/// the header when some items of <see cref="SelectedItems"/> is higher
		/// than <see cref="MaxHeaderItems"/>.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.HeaderFormat")]
		[C1DependencyProperty]
		public string HeaderFormat
		{
			get { return (string)GetValue(HeaderFormatProperty); }
			set { SetValue(HeaderFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the select all check box.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.ShowSelectAll")]
		[C1DependencyProperty]
		public bool ShowSelectAll
		{
			get { return (bool)GetValue(ShowSelectAllProperty); }
			set { SetValue(ShowSelectAllProperty, value); }
		}

		/// <summary>
		/// Gets or sets the caption of the Select All check box.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.SelectAllCaption")]
		[C1DependencyProperty]
		public string SelectAllCaption
		{
			get { return (string)GetValue(SelectAllCaptionProperty); }
			set { SetValue(SelectAllCaptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the caption of the Unselect All check box.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.UnSelectAllCaption")]
		[C1DependencyProperty]
		public string UnSelectAllCaption
		{
			get { return (string)GetValue(UnSelectAllCaptionProperty); }
			set { SetValue(UnSelectAllCaptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style used for rendering <see cref="C1.WPF.Core.C1CheckBox"/> controls
		/// for <see cref="ShowSelectAll"/>.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.CaptionStyle")]
		[C1DependencyProperty]
		public Style CaptionStyle
		{
			get { return (Style)GetValue(CaptionStyleProperty); }
			set { SetValue(CaptionStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display the header format text
		/// when the number of selected item in <see cref="SelectedItems"/> is higher
		/// than <see cref="MaxHeaderItems"/>.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.IsHeaderFormatVisible")]
		[C1DependencyProperty]
		public bool IsHeaderFormatVisible
		{
			get { return (bool)GetValue(IsHeaderFormatVisibleProperty); }
			set { SetValue(IsHeaderFormatVisibleProperty, value); }
		}
		private void OnIsHeaderFormatVisibleChanged()
		{
			ChangeVisualStateHeaderFormat(true);
		}
		/// <summary>
		/// Gets or sets a value indicating whether the control is editable or fixed.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.IsEditable")]
		[C1DependencyProperty]
		public bool IsEditable
		{
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style used for rendering <see cref="C1Tag"/> controls.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.TagStyle")]
		[C1DependencyProperty]
		public Style TagStyle
		{
			get { return (Style)GetValue(TagStyleProperty); }
			set { SetValue(TagStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the drop-down.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.DropDownHeight")]
		[C1DependencyProperty]
		public double DropDownHeight
		{
			get { return (double)GetValue(DropDownHeightProperty); }
			set { SetValue(DropDownHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the drop-down.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.DropDownWidth")]
		[C1DependencyProperty]
		public double DropDownWidth
		{
			get { return (double)GetValue(DropDownWidthProperty); }
			set { SetValue(DropDownWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minimum height of the drop-down.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.MinDropDownHeight")]
		[C1DependencyProperty]
		public double MinDropDownHeight
		{
			get { return (double)GetValue(MinDropDownHeightProperty); }
			set { SetValue(MinDropDownHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets minimum width of the drop-down.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.MinDropDownWidth")]
		[C1DependencyProperty]
		public double MinDropDownWidth
		{
			get { return (double)GetValue(MinDropDownWidthProperty); }
			set { SetValue(MinDropDownWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum height of the drop-down.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.MaxDropDownHeight")]
		[C1DependencyProperty]
		public double MaxDropDownHeight
		{
			get { return (double)GetValue(MaxDropDownHeightProperty); }
			set { SetValue(MaxDropDownHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum width of the drop-down.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.MaxDropDownWidth")]
		[C1DependencyProperty]
		public double MaxDropDownWidth
		{
			get { return (double)GetValue(MaxDropDownWidthProperty); }
			set { SetValue(MaxDropDownWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether users can select multiple items.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.SelectionMode")]
		[C1DependencyProperty]
		public C1SelectionMode SelectionMode
		{
			get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}
		/// <summary>
		/// Maps the mode onto the editor's tag limit: None gives 0, Single gives -1, and Multiple
		/// or MultiCheck pass MaxSelectedItems through. The mapping waits for IsUIInitialized
		/// because the editor exists only after OnApplyTemplate.
		/// </summary>
		private void OnSelectionModeChanged()
		{
			if (IsUIInitialized)
			{
				if (SelectionMode == C1SelectionMode.None)
				{
					_elementEditor.MaxSelectedItems = 0;
				}
				else if (SelectionMode == C1SelectionMode.Single)
				{
					_elementEditor.MaxSelectedItems = -1;
				}
				else
				{
					_elementEditor.MaxSelectedItems = MaxSelectedItems;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that specifies the path of the bound object field.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.SelectedValuePath")]
		[C1DependencyProperty]
		public string SelectedValuePath
		{
			get { return (string)GetValue(SelectedValuePathProperty); }
			set { SetValue(SelectedValuePathProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="SelectedItem"/>. It is used to update the element selection
		/// with data binding.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.SelectedValue")]
		[C1DependencyProperty]
		[StringConverter(typeof(TypedStringConverter<object>))]
		public object SelectedValue
		{
			get { return (object)GetValue(SelectedValueProperty); }
			set { SetValue(SelectedValueProperty, value); }
		}
		/// <summary>
		/// Changes made during internal selection updates are ignored; otherwise the matching item
		/// is looked up and becomes SelectedItem.
		/// </summary>
		private void OnSelectedValueChanged()
		{
			if (_internalSelectionChanged)
			{
				return;
			}
			UpdateFromSelectedValue();
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.SelectedItem")]
		[C1DependencyProperty(OnChangedNeedsValues = true)]
		[StringConverter(typeof(TypedStringConverter<object>))]
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Propagates a new SelectedItem to SelectedIndex, SelectedValue, SelectedItems, the list
		/// rows, the tags and Text. All of it runs under the re-entry guard, so the nested property
		/// writes do not call back into this method or the other selection handlers.
		/// </summary>
		private void OnSelectedItemChanged(object oldValue, object newValue)
		{
			if (_internalSelectionChanged)
			{
				return;
			}
			_internalSelectionChanged = true;
			// MyIndexOf matches a string by its display text and any other object by the row
			// content, so the index is -1 when the item is not in Items.
			SelectedIndex = MyIndexOf(SelectedItem);
			SelectedValue = GetSelectedValue(SelectedItem);

			// In Single mode the old item leaves both the collection and the list before the new
			// one is added, so at most one item stays selected.
			if (SelectionMode == C1SelectionMode.Single)
			{
				SelectedItems.Remove(oldValue);
				SelectListViewItem(oldValue, false);
			}
			if (SelectedIndex > NOTHING_SELECTED_INDEX)
			{
				// While the popup is closed, a new item replaces the whole selection instead of
				// adding to it, so the collection and the list rows are both cleared first.
				if (!IsDropDownOpen && _elementItemList != null)
				{
					SelectedItems.Clear();
					_elementItemList.UnselectAll();
				}
				// Keeps SelectedItems free of duplicates when the item was already added, for
				// example by the list handler.
				if (!SelectedItems.Contains(newValue))
				{
					SelectedItems.Add(newValue);
				}

				SelectListViewItem(newValue, true);
			}
			// The bound check also covers the -1 "nothing" case before the row wrapper is marked
			// selected.
			if (SelectedIndex > NOTHING_SELECTED_INDEX && SelectedIndex < Items.Count)
			{
				Items[SelectedIndex].IsSelected = true;
			}
			// When the count header is shown, tags are not rebuilt; otherwise every tag is
			// recreated from SelectedItems.
			if (!UpdateHeader())
			{
				SyncTagsWithSelection();
			}
			// In Multiple and MultiCheck modes this overwrites Text and sets SelectedItem to the
			// joined display string. The guard keeps that write from re-entering this method.
			if (SelectionMode != C1SelectionMode.Single)
			{
				UpdateSelectedItem();
			}
			// With a template, Text mirrors the editor's text. Without one, only non-Multiple
			// modes fall back to the selected value's string.
			if (_elementEditor != null)
			{
				Text = _elementEditor.Text;
			}
			else if (SelectionMode != C1SelectionMode.Multiple && SelectedValue != null)
			{
				Text = SelectedValue.ToString();
			}
			_internalSelectionChanged = false;
		}

		/// <summary>
		/// Gets or sets the zero-based index of the item to select.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.SelectedIndex")]
		[C1DependencyProperty]
		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}
		/// <summary>
		/// Normalizes the index before turning it into SelectedItem. Each reset to -1 re-enters
		/// this callback: for example, setting -5 becomes -1, the nested call takes the -1 branch
		/// and clears SelectedItem, and then the outer call returns.
		/// </summary>
		private void OnSelectedIndexChanged()
		{
			if (_internalSelectionChanged || SelectionMode == C1SelectionMode.None)
			{
				return;
			}
			if (SelectedIndex < NOTHING_SELECTED_INDEX)
			{
				SelectedIndex = NOTHING_SELECTED_INDEX;
				return;
			}

			// Out-of-range indexes become -1 at run time; in the designer the value is left as
			// set.
			if (SelectedIndex >= Items.Count && !DesignerProperties.GetIsInDesignMode(this))
			{
				SelectedIndex = NOTHING_SELECTED_INDEX;
				return;
			}
			// Separator rows cannot be selected, so choosing one resets the index.
			if (SelectedIndex >= 0 && SelectedIndex < Items.Count && Items[SelectedIndex] is System.Windows.Controls.Separator)
			{
				SelectedIndex = NOTHING_SELECTED_INDEX;
				return;
			}
			if (SelectedIndex == NOTHING_SELECTED_INDEX)
			{
				SelectedItem = null;
				return;
			}
			// GetActualItem unwraps the row, so SelectedItem holds the data item rather than the
			// wrapper.
			SelectedItem = Items[SelectedIndex].GetActualItem();
		}

		/// <summary>
		/// Gets or sets a value indicating whether to synchronize selected items with current items.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.IsSynchronizedWithCurrentItem")]
		[C1DependencyProperty]
		public bool IsSynchronizedWithCurrentItem
		{
			get { return (bool)GetValue(IsSynchronizedWithCurrentItemProperty); }
			set { SetValue(IsSynchronizedWithCurrentItemProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable an automatic completion.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.AutoCompleteMode")]
		[C1DependencyProperty]
		public AutoCompleteMode AutoCompleteMode
		{
			get { return (AutoCompleteMode)GetValue(AutoCompleteModeProperty); }
			set { SetValue(AutoCompleteModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> that is applied to highlight the filter text.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.HighlightColor")]
		[C1DependencyProperty]
		public Brush HighlightColor
		{
			get { return (Brush)GetValue(HighlightColorProperty); }
			set { SetValue(HighlightColorProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that is applied to highlight the FontWeight.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.HighlightFontWeight")]
		[C1DependencyProperty]
		public FontWeight HighlightFontWeight
		{
			get { return (FontWeight)GetValue(HighlightFontWeightProperty); }
			set { SetValue(HighlightFontWeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style that is used when rendering the popup.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("FilterableMultiSelect.PopupStyle")]
		[C1DependencyProperty]
		public Style PopupStyle
		{
			get { return (Style)GetValue(PopupStyleProperty); }
			set { SetValue(PopupStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum number of items to be selected (-1 means no limit).
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.MaxSelectedItems")]
		[C1DependencyProperty]
		public int MaxSelectedItems
		{
			get { return (int)GetValue(MaxSelectedItemsProperty); }
			set { SetValue(MaxSelectedItemsProperty, value); }
		}
		private void OnMaxSelectedItemsChanged()
		{
			if (MaxSelectedItems == 0)
			{
				throw new ArgumentException();
			}
			if (IsUIInitialized)
			{
				_elementItemList.CanSelectAll = (MaxSelectedItems == -1 || MaxSelectedItems >= Items.Count);
				while (MaxSelectedItems > 0 && SelectedItems.Count > MaxSelectedItems)
				{
					_elementItemList.RemoveLastItem();
				}
			}
		}

		/// <summary>
		/// Gets or sets the brush for border to display when mouse is over the item.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.MouseOverBorderBrush")]
		[C1DependencyProperty]
		public Brush MouseOverBorderBrush
		{
			get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
			set { SetValue(MouseOverBorderBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush to display when the mouse is over the item.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.MouseOverBrush")]
		[C1DependencyProperty]
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush to display when pressed.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.PressedBrush")]
		[C1DependencyProperty]
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush to display on focus.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.FocusBrush")]
		[C1DependencyProperty]
		public Brush FocusBrush
		{
			get { return (Brush)GetValue(FocusBrushProperty); }
			set { SetValue(FocusBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush for selected items.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.SelectedBackground")]
		[C1DependencyProperty]
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush used to render the cursor.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("FilterableMultiSelect.CursorBorderBrush")]
		[C1DependencyProperty]
		public Brush CursorBorderBrush
		{
			get { return (Brush)GetValue(CursorBorderBrushProperty); }
			set { SetValue(CursorBorderBrushProperty, value); }
		}

		/// <summary>
		/// Runs once the control is loaded: replays a pending SelectAll or UnselectAll, fills the
		/// list when the control is unbound, and links Items to the list. It can then seed the
		/// selection from CheckedMemberPath.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			UpdateSelectedState();

			if (_isUnbound == true)
			{
				// BeginUpdate and EndUpdate bracket the copy, and Clear runs first, so the list
				// holds exactly the current Items.
				_elementItemList.BeginUpdate();
				_elementItemList.Items.Clear();
				foreach (var item in Items)
				{
					_elementItemList.Items.Add(item);
				}
				_elementItemList.EndUpdate();
			}

			Items.ListView = _elementItemList;

			// Seeding from CheckedMemberPath happens only when nothing is selected yet, so a
			// selection set in code or markup wins over the item flags.
			if (!string.IsNullOrEmpty(CheckedMemberPath) && SelectedItems != null && !SelectedItems.Any())
			{
				// Suppresses the editor's TagInserted handler while tags are added here, because
				// the list rows are updated directly.
				_isUpdatingTags = true;

				bool isChecked;
				for (int i = 0; i < Items.Count; i++)
				{
					var c = Items[i].Content;
					var checkValue = ObjectEx.GetPropertyValue<object>(c, CheckedMemberPath, null, null, null);
					// The flag value is read through its string form, so a bool true and the
					// string "True" both count; a null value or text that is not a bool leaves the
					// item unchecked.
					if (checkValue != null && bool.TryParse(checkValue.ToString(), out isChecked) && isChecked)
					{
						_elementItemList.UpdateSelectedItem(i, isChecked);

						if (!ContainsInTags(c))
						{
							InsertTag(ConvertToString(c), c);
						}
					}
				}

				_isUpdatingTags = false;
			}
		}

		/// <summary>
		/// Records the last SelectAll or UnselectAll request so it can be replayed when the control
		/// or list loads. It is reset to None after the replay, and ItemList_SelectionChanged
		/// checks it before moving SelectedIndex.
		/// </summary>
		private SelectedState _initSelectedState = SelectedState.None;
		private void UpdateSelectedState()
		{
			switch (_initSelectedState)
			{
				case SelectedState.SelectedAll:
					SelectAll();
					break;
				case SelectedState.UnSelectedAll:
					UnselectAll();
					break;
			}

			_initSelectedState = SelectedState.None;
		}

		/// <summary>
		/// Gets the text that represents the selected items.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			internal set { SetValue(TextProperty, value); }
		}
		/// <summary>
		/// Turns text into selection when Text changes outside an internal update. Single mode
		/// needs an exact ordinal match of the trimmed text, and no match clears SelectedItem.
		/// Multiple mode splits on commas, trims each piece and adds every match, so "Apple, Pear"
		/// selects both items; unmatched pieces are skipped and nothing is removed. MultiCheck and
		/// None ignore the text.
		/// </summary>
		private void OnTextPropertyChanged(string oldValue, string newValue)
		{
			if (_internalSelectionChanged)
			{
				return;
			}
			string textTrim = newValue == null ? string.Empty : newValue.Trim();
			if (SelectionMode == C1SelectionMode.Single)
			{
				// The circular search starts at the current SelectedIndex, so among items with
				// equal display text the one at or after the current selection is found first.
				var index = DoCircularSearch(x => string.Compare(x, textTrim, StringComparison.Ordinal) == 0);
				if (index != -1)
				{
					SelectedItem = Items[index].GetActualItem();
				}
				else
				{
					SelectedItem = null;
				}
			}
			else if (SelectionMode == C1SelectionMode.Multiple)
			{
				var strList = textTrim.Split(',');
				foreach (var str in strList)
				{
					var index = DoCircularSearch(x => string.Compare(x, str.Trim(), StringComparison.Ordinal) == 0);
					if (index == -1)
					{
						continue;
					}
					var item = Items[index].GetActualItem();
					if (!SelectedItems.Contains(item))
					{
						SelectedItems.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets collection of elements shown as the items in the <see cref="C1ItemsControl"/>.
		/// </summary>
		[C1Description("C1MultiSelect.ItemsSource")]
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>
		/// Gets the collection used to generate the content of the control.
		/// </summary>
		public MultiSelectItemsCollection Items { get; internal set; }

		/// <summary>
		/// Gets a collection of <see cref="System.Object"/> in <see cref="ItemsSource"/> as <see cref="C1DataCollection"/>.
		/// </summary>
		public IDataCollection<object> DataCollection { get; private set; }

		/// <summary>
		/// Gets the collection into which <see cref="C1MultiSelect"/> items are grouped.
		/// </summary>
		public ObservableCollection<GroupStyle> GroupStyle => _elementItemList?.GroupStyle ?? base.GroupStyle;

		/// <summary>
		/// Gets a value indicating whether the items in the list are grouped.
		/// </summary>
		public bool IsGrouping => _elementItemList?.IsGrouping ?? base.IsGrouping;

		/// <summary>
		/// Gets the <see cref="ListBox"/> control.
		/// </summary>
		public C1ListView ListBox => _elementItemList;

		/// <summary>
		/// Static callback that forwards to the instance handler.
		/// </summary>
		private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1MultiSelect).OnSelectedItemsChanged(e);
		}

		/// <summary>
		/// Moves the CollectionChanged subscription to the new collection. The old collection is
		/// detached only when it is being replaced by another collection.
		/// </summary>
		private void OnSelectedItemsChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != null && e.NewValue != null)
			{
				((ObservableCollection<object>)e.OldValue).CollectionChanged -= SelectedItems_CollectionChanged;
			}

			if (e.NewValue != null)
			{
				((ObservableCollection<object>)e.NewValue).CollectionChanged += SelectedItems_CollectionChanged;
			}
		}

		/// <summary>
		/// Set by ItemList_SelectionChanged while it edits SelectedItems one item at a time, so one
		/// combined SelectionChanged is raised at the end instead of one per item.
		/// </summary>
		private bool _skipSelectionEvent = false;
		/// <summary>
		/// Mirrors external edits of SelectedItems into the list rows. Only the first new or old
		/// item of each change is handled, and other actions such as a Clear reset do not touch the
		/// rows. SelectionChanged is raised unless _skipSelectionEvent is set, with empty lists in
		/// place of null item lists.
		/// </summary>
		private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!_internalSelectionChanged)
			{
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
						SelectListViewItem(e.NewItems[0], true);
						break;
					case NotifyCollectionChangedAction.Remove:
						SelectListViewItem(e.OldItems[0], false);
						break;
					default:
						break;
				}
			}

			if (!_skipSelectionEvent)
			{
				OnSelectionChanged(sender, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
				e.OldItems == null ? new List<object>() : e.OldItems,
				e.NewItems == null ? new List<object>() : e.NewItems));
			}
		}

		/// <summary>
		/// Multiple and MultiCheck modes only: joins the display strings with ", " into Text and
		/// then stores that string as SelectedItem. For example, Apple and Pear give "Apple, Pear",
		/// and an empty selection gives null.
		/// </summary>
		private void UpdateSelectedItem()
		{
			if (SelectionMode == C1SelectionMode.Multiple || SelectionMode == C1SelectionMode.MultiCheck)
			{
				StringBuilder sb = new StringBuilder();
				foreach (object item in SelectedItems)
				{
					var itemString = ConvertToString(item);
					sb.Append((sb.Length > 0) ? (", " + itemString) : itemString);
				}

				Text = sb.ToString();
				SelectedItem = string.IsNullOrEmpty(Text) ? null : Text;
			}
		}

		/// <summary>
		/// Marks an item selected or unselected. Items not found in Items are ignored. Without a
		/// list, or when deselecting, the row wrapper's IsSelected is set directly, and selecting
		/// also updates SelectedItem. Whenever the list exists, the change is then forced onto it
		/// by index.
		/// </summary>
		private void SelectListViewItem(object item, bool selected)
		{
			var index = MyIndexOf(item);
			if (index < 0)
			{
				return;
			}

			if (_elementItemList == null || !selected)
			{
				var multiItem = item as C1MultiSelectItem;
				if (multiItem != null)
				{
					multiItem.IsSelected = selected;
					if (selected)
					{
						SelectedItem = multiItem.GetActualItem();
					}
				}
				else
				{
					Items[index].IsSelected = selected;
					if (selected)
					{
						SelectedItem = Items[index].GetActualItem();
					}
				}

				if (_elementItemList == null)
				{
					return;
				}
			}

			UpdateListView(index, selected, true);
		}

		/// <summary>
		/// Gets the collection of currently selected items.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("FilterableMultiSelect.SelectedItems")]
		public ObservableCollection<object> SelectedItems
		{
			// Creates a C1MultiSelectCollection owned by this control on first read. Storing it
			// through SetValue runs OnSelectedItemsChanged, which subscribes to its changes, so
			// the getter does not return null for the default value.
			get
			{
				if (GetValue(SelectedItemsProperty) == null)
				{
					SetValue(SelectedItemsProperty, new C1MultiSelectCollection(this));
				}
				return GetValue(SelectedItemsProperty) as ObservableCollection<object>;
			}
			set
			{
				SetValue(SelectedItemsProperty, value);
			}
		}

		/// <summary>
		/// Private identifier, so only this class can replace the collection through SetValue.
		/// </summary>
		private static readonly DependencyProperty SelectedItemsProperty;
		/// <summary>
		/// Set during programmatic tag rebuilds so the editor's TagRemoved, TagInserted and Editing
		/// handlers do not feed the changes back into the list.
		/// </summary>
		private bool _isUpdatingTags;
		/// <summary>
		/// These part fields stay null until OnApplyTemplate and are nulled again by Dispose.
		/// </summary>
		private C1TagEditor _elementEditor;
		private ContentControl _elementHeaderFormat;
		private C1ListView _elementItemList;
		private C1ListView _elementSuggestList;
		private C1DropDown _elementDropDown;
		/// <summary>
		/// True once a template has been applied. OnApplyTemplate checks it to unhook the previous
		/// parts, and Dispose clears it.
		/// </summary>
		private bool IsUIInitialized { get; set; }

		/// <summary>
		/// Gets or sets whether the automatic text search kicks in when the user starts typing a text in the control.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("Behaviors.IsTextSearchEnabled")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsTextSearchEnabled { get; set; }

		/// <summary>
		/// Keyboard routing while the popup shows either the full list or the suggestion list.
		/// Every branch reads _elementSuggestList, so it expects the template to be applied.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Escape:
					// While suggestions are shown, Escape is left unhandled and does not close the
					// popup.
					if (_elementSuggestList.Visibility != Visibility.Visible)
					{
						IsDropDownOpen = false;
						e.Handled = true;
					}
					break;
				case Key.F4:
					// With suggestions shown, F4 selects the row reached with the arrow keys;
					// SuggestListSelectionChanged then commits it. Otherwise F4 toggles the popup.
					if (_elementSuggestList.Visibility == Visibility.Visible)
					{
						if (_navitateItem != null)
						{
							var tb = _navitateItem.Content as TextBlock;
							_elementSuggestList.SelectedItem = tb;
						}
					}
					else
					{
						IsDropDownOpen = !IsDropDownOpen;
					}
					e.Handled = true;
					break;
				case Key.Up:
					if (IsDropDownOpen)
					{
						if (_elementSuggestList.Visibility == Visibility.Visible)
						{
							// Moves through the suggestions and previews the focused suggestion's
							// full text in the editor.
							NavigationSuggestItem(e);
							AddNavigationAppendText();
						}
						else
						{
							// Otherwise arrow keys go to the full list, and they only have an
							// effect while the popup is open.
							_elementItemList.HandlePreviewKeyDown(e);
						}
						e.Handled = true;
					}
					break;
				case Key.Down:
					if (IsDropDownOpen)
					{
						if (_elementSuggestList.Visibility == Visibility.Visible)
						{
							NavigationSuggestItem(e);
							AddNavigationAppendText();
						}
						else
						{
							_elementItemList.HandlePreviewKeyDown(e);
						}
						e.Handled = true;
					}
					break;
				case Key.PageUp:
				case Key.PageDown:
				case Key.End:
				case Key.Home:
					if (IsDropDownOpen && _elementItemList.Visibility == Visibility.Visible)
					{
						_elementItemList.HandlePreviewKeyDown(e);
					}
					break;
				case Key.Enter:
				case Key.Space:
					if (IsDropDownOpen)
					{
						// With suggestions shown, Enter or Space switches back to the full list
						// and closes the popup without committing a suggestion, and the key stays
						// unhandled.
						if (_elementSuggestList.Visibility == Visibility.Visible)
						{
							ChangeVisualStateFilter(false);
							DisplayDDL(false);
							_navigateSuggestIndex = -1;
						}
						else
						{
							// Space with no focused row falls through unhandled, so it reaches the
							// editor as typed text.
							if (e.Key == Key.Space && _elementItemList.FocusIndex < 0)
							{
								break;
							}
							if (SelectionMode == C1SelectionMode.Single)
							{
								IsDropDownOpen = false;
							}
							else
							{
								// Multi modes toggle the focused row as on key-up; SkipSelection
								// is set first on the list before it handles the key.
								_elementItemList.SkipSelection = true;
								_elementItemList.HandlePreviewKeyUp(e);
							}
							e.Handled = true;
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Keeps the popup as wide as the control while DropDownWidth is unset.
		/// </summary>
		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateDropDownWidth();
		}

		/// <summary>
		/// Index of the suggestion reached with the arrow keys, or -1; _navitateItem holds that row
		/// and is what F4 commits.
		/// </summary>
		int _navigateSuggestIndex;
		C1.WPF.ListView.ListViewItem _navitateItem;

		/// <summary>
		/// Commits a suggestion picked in the suggestion list: hides that list, closes the popup
		/// and turns the TextBlock's Tag (item content or group text) into text or a tag.
		/// </summary>
		private void SuggestListSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			if (_elementSuggestList.SelectedItem == null)
			{
				return;
			}

			var suggestItem = _elementSuggestList.SelectedItem as TextBlock;

			if (_navigateSuggestIndex >= 0)
			{
				_navigateSuggestIndex = -1;
			}

			if (suggestItem != null)
			{
				ChangeVisualStateFilter(false);
				DisplayDDL(false);
				string suggestText = ConvertToString(suggestItem.Tag);
				if (DisplayMode == DisplayMode.Text)
				{
					// In Text display mode the suggestion's display text is inserted at the typed
					// position.
					_elementEditor.InsertTag(_filterTagIndex, suggestText);
				}
				else
				{
					// In Tag mode, -1 means the text was typed outside any tag, so a new tag is
					// added; otherwise the tag being edited is replaced.
					if (_filterTagIndex == NOTHING_SELECTED_INDEX)
					{
						InsertTag(FormattedString(suggestText), suggestItem.Tag);
					}
					else
					{
						_elementEditor.UpdateCurrentTag(FormattedString(suggestText), suggestItem.Tag, _filterTagIndex);
					}
				}
			}
		}

		/// <summary>
		/// Sets _displayDDL around the change so that OnIsDropDownOpenChanged does not switch the
		/// popup back to the full list.
		/// </summary>
		private void DisplayDDL(bool open)
		{
			_displayDDL = true;
			IsDropDownOpen = open;
			_displayDDL = false;
		}

		/// <summary>
		/// Rebinds the control to a new source. The handler is removed from the previous
		/// DataCollection, then the source is wrapped: a C1CollectionView gives up its
		/// DataCollection, an IDataCollection&lt;object&gt; is used as is, and any other
		/// IEnumerable is wrapped in a C1DataCollection&lt;object&gt;. Items are then rebuilt, or
		/// cleared for null. Finally SelectedIndex is resolved again for the current SelectedItem
		/// and the tags are rebuilt.
		/// </summary>
		private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (DataCollection != null)
			{
				DataCollection.CollectionChanged -= DataCollection_CollectionChanged;
			}

			if (newValue != null)
			{
				if (newValue is C1.WPF.DataCollection.C1CollectionView view)
				{
					DataCollection = view.DataCollection;
				}
				else
				{
					DataCollection = newValue as IDataCollection<object> ?? new C1DataCollection<object>(newValue);
				}

				if (DataCollection != null)
				{
					DataCollection.CollectionChanged += DataCollection_CollectionChanged;
				}
				Items.BuildItems(DataCollection);
			}
			else
			{
				Items.Clear();
			}

			SelectedIndex = MyIndexOf(SelectedItem);

			SyncTagsWithSelection();
		}

		/// <summary>
		/// Rebuilds all Items on any source change and drops removed items from the selection. The
		/// flag makes the next list selection event return early once, so the list's own reaction
		/// to the rebuild is not copied back. Text, SelectedItem and SelectedIndex are then derived
		/// again.
		/// </summary>
		private void DataCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Items.BuildItems(DataCollection);
			_dataCollectionChanged = true;
			if (e.OldItems != null)
			{
				foreach (var item in e.OldItems)
				{
					if (SelectedItems.Contains(item))
					{
						SelectedItems.Remove(item);
					}
				}
			}
			UpdateSelectedItem();
			SelectedIndex = MyIndexOf(SelectedItem);
		}

		/// <summary>
		/// Selects all items.
		/// </summary>
		public void SelectAll()
		{
			_initSelectedState = SelectedState.SelectedAll;

			if (IsUIInitialized)
			{
				_elementItemList.SelectAll();
			}
		}

		/// <summary>
		/// Unselects all items.
		/// </summary>
		public void UnselectAll()
		{
			_initSelectedState = SelectedState.UnSelectedAll;

			if (IsUIInitialized)
			{
				_elementItemList.UnselectAll();
			}
		}

		/// <summary>
		/// Clears the selection when the items are cleared, but only if SelectedItem is set.
		/// </summary>
		internal void OnItemsCleared()
		{
			if (SelectedItem != null)
			{
				SelectedItems.Clear();
				SelectedItem = null;
			}
		}

		/// <summary>
		/// Formats a value for display. An ItemStringFormat containing braces is used as a
		/// composite format, for example "Item {0}"; any other format is wrapped as a format
		/// specifier, so "C2" becomes "{0:C2}". Both use the culture from Language. Without a
		/// format, a ContentControl shows its Content and anything else uses ToString.
		/// </summary>
		private string FormattedString(object value)
		{
			if (!string.IsNullOrEmpty(ItemStringFormat))
			{
				return ((ItemStringFormat.Contains("{") && ItemStringFormat.Contains("}"))) ? string.Format(Language.GetSpecificCulture(), ItemStringFormat, value) : string.Format(Language.GetSpecificCulture(), "{0:" + ItemStringFormat + "}", value);
			}
			else
			{
				if (value is Control)
				{
					ContentControl content = value as ContentControl;
					if (content != null && content.Content != null)
					{
						return content.Content.ToString();
					}
					return value.ToString();
				}

				return value.ToString();
			}
		}

		/// <summary>
		/// Chooses among Disabled, MouseOver and Normal, where Disabled takes precedence over
		/// mouse-over.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (IsEnabled)
			{
				if (!IsMouseOver)
				{
					VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
				}
				else
				{
					VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
				}
			}
			else
			{
				VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
			}
		}

		/// <summary>
		/// While DropDownWidth is NaN (the default), the popup width follows ActualWidth. An
		/// explicit width leaves the popup as it is.
		/// </summary>
		private void UpdateDropDownWidth()
		{
			if (_elementDropDown != null && double.IsNaN(DropDownWidth))
			{
				_elementDropDown.SetValue(C1DropDownButton.DropDownWidthProperty, ActualWidth);
			}
		}

		/// <summary>
		/// True only inside DisplayDDL; tells OnIsDropDownOpenChanged that the open state came from
		/// the filter code.
		/// </summary>
		private bool _displayDDL;

		/// <summary>
		/// Starts a filter pass only for non-empty text and only when both AutoSuggestMode and
		/// AutoCompleteMode are on. A running pass is cancelled first, and the new one is started
		/// with the fresh token.
		/// </summary>
		private void Filter()
		{
			_filterText = _filterText.TrimStart(' ');
			if (!string.IsNullOrEmpty(_filterText) && AutoSuggestMode != SuggestMode.None && AutoCompleteMode != AutoCompleteMode.None)
			{
				CancelFilter();
				_filterTask = Task.Factory.StartNew(Filtering, _filterCancellationToken.Token);
			}
		}

		/// <summary>
		/// The background task only queues the work: the body runs on the UI thread through the
		/// Dispatcher and reads _filterText when it executes, so it uses the latest text. Items
		/// that are already selected are left out of the suggestions. When ItemTemplate is set, no
		/// item is matched.
		/// </summary>
		private void Filtering()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				_suggestItems.Clear();

				var items = Items;

				if (items != null && !string.IsNullOrEmpty(_filterText))
				{
					foreach (var item in items)
					{
						if (ItemTemplate == null)
						{
							var multiSelectItem = item as C1MultiSelectItem;
							var itemText = ConvertToString(item); ;
							if (IsFilterItem(itemText, _filterText))
							{
								if (SelectedItems == null || SelectedItems.Count < 1)
								{
									_suggestItems.Add(HighlightingFilterText(itemText, _filterText, item));
								}
								else
								{
									// Group rows are checked against selected ListViewGroupItem
									// entries by GroupText; other rows are checked against
									// SelectedItems by their Content.
									var groupItem = item as C1MultiSelectGroupItem;
									if (groupItem != null)
									{
										var isExist = false;
										foreach (var selectedItem in SelectedItems)
										{
											var selectedGroupItem = selectedItem as C1.WPF.ListView.ListViewGroupItem;
											if (selectedGroupItem != null && selectedGroupItem.GroupText == groupItem.GroupText)
											{
												isExist = true;
												break;
											}
										}
										if (!isExist)
										{
											_suggestItems.Add(HighlightingFilterText(itemText, _filterText, item));
										}
									}
									else
									{
										if (!SelectedItems.Contains(multiSelectItem.Content))
										{
											_suggestItems.Add(HighlightingFilterText(itemText, _filterText, item));
										}
									}
								}
							}
						}
					}
				}

				if (_suggestItems.Count > 0)
				{
					ChangeVisualStateFilter(true);
					// The Suggest flag fills the suggestion list with fresh rows, clears any
					// selection in it and opens the popup without switching back to the full list.
					if ((AutoCompleteMode & AutoCompleteMode.Suggest) == AutoCompleteMode.Suggest)
					{
						_elementSuggestList.Items.Clear();
						_elementSuggestList.SelectedIndex = NOTHING_SELECTED_INDEX;
						_elementSuggestList.SelectedItem = null;
						foreach (var item in _suggestItems)
						{
							_elementSuggestList.Items.Add(item);
						}
						_elementSuggestList.UnselectAll();
						DisplayDDL(true);
					}

					if (_isAllowSuggest && (AutoCompleteMode & AutoCompleteMode.Append) == AutoCompleteMode.Append)
					{
						var suggestedItem = _suggestItems.FirstOrDefault() as TextBlock;
						var item = suggestedItem.Tag;
						var suggestText = ConvertToString(item);
						// Finds where the typed text ends inside the first suggestion, and appends
						// from there. With StartsWith, "ap" and "Apple" give start 2 and length 3,
						// so "ple" is appended. With Contains, "pl" is found at index 1, giving
						// start 3 and length 2, so "le" is appended.
						var filterTextStart = AutoSuggestMode == SuggestMode.StartsWith ? _filterText.Length : suggestText.IndexOf(_filterText, IsTextSearchCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) + _filterText.Length;
						var filterTextLength = suggestText.Length - filterTextStart;
						if (DisplayMode == DisplayMode.Tag)
						{
							_elementEditor.SetTagAppendText(suggestText, filterTextStart, filterTextLength);
						}
						else
						{
							_elementEditor.SetTextAppendText(suggestText, filterTextStart, filterTextLength, _filterTagIndex);
						}
					}
				}
				else
				{
					// No matches: the full list is shown again and the popup closes.
					ChangeVisualStateFilter(false);
					DisplayDDL(false);
				}
			}), Array.Empty<object>());
		}

		/// <summary>
		/// Builds a TextBlock in which every occurrence of the filter text is a highlighted Run.
		/// Tag keeps the group text or the row content, so a chosen suggestion can be committed.
		/// For example, "banana" filtered by "an" gives "b", then "an" highlighted, "an"
		/// highlighted, and finally "a".
		/// </summary>
		private FrameworkElement HighlightingFilterText(string itemString, string filterText, object item)
		{
			var tb = new TextBlock() { Text = string.Empty };

			var groupItem = item as C1MultiSelectGroupItem;

			if (groupItem != null)
			{
				tb.Tag = groupItem.GroupText;
			}
			else
			{
				tb.Tag = (item as C1MultiSelectItem).Content;
			}

			tb.Margin = new Thickness(5);
			int offset = 0;
			while (true)
			{
				// Each search starts after the previous match, so matches never overlap, and the
				// -1 branch adds whatever text is left and ends the loop.
				var index = itemString.IndexOf(filterText, offset, IsTextSearchCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
				if (index < 0)
				{
					CreateRun(tb, false, itemString.Substring(offset));
					break;
				}
				else
				{
					if (index > offset)
					{
						CreateRun(tb, false, itemString.Substring(offset, index - offset));
					}
					CreateRun(tb, true, itemString.Substring(index, filterText.Length));
				}

				offset = index + filterText.Length;
			}

			return tb;
		}

		/// <summary>
		/// Highlighted runs use HighlightColor and HighlightFontWeight; plain runs clear their
		/// foreground so it is inherited and use normal weight.
		/// </summary>
		private void CreateRun(TextBlock tb, bool highlight, string text)
		{
			var run = new Run() { Text = text };
			if (highlight)
			{
				run.Foreground = HighlightColor;
			}
			else
			{
				run.ClearValue(ForegroundProperty);
			}

			run.FontWeight = highlight ? HighlightFontWeight : FontWeights.Normal;
			tb.Inlines.Add(run);
		}

		/// <summary>
		/// Returns the first row index for a value, or -1. Strings are matched by display text
		/// through the circular search. A C1MultiSelectItem is compared with Equals to each row.
		/// Other values are compared with each non-group row's Content.
		/// </summary>
		private int MyIndexOf(object value)
		{
			if (value == null)
			{
				return NOTHING_SELECTED_INDEX;
			}
			Type type = value.GetType();
			if (type == typeof(string))
			{
				return DoCircularSearch(item => string.Compare(item, (string)value, StringComparison.Ordinal) == 0);
			}

			for (var i = 0; i < Items.Count; i++)
			{
				var itemArg = Items[i];

				if (type == typeof(C1MultiSelectItem))
				{
					var item1 = itemArg as C1MultiSelectItem;
					if (value.Equals(item1))
					{
						return i;
					}
				}
				else if (!(itemArg is C1MultiSelectGroupItem) && Items[i].Content.Equals(value))
				{
					return i;
				}
			}

			return NOTHING_SELECTED_INDEX;
		}

		/// <summary>
		/// Scans every row once, starting at SelectedIndex (or 0) and wrapping around. For example,
		/// with 5 rows and SelectedIndex 3, rows 3, 4, 0, 1, 2 are checked. It returns -1 for an
		/// empty list, and also whenever ItemTemplate is set, because rows are compared only
		/// without a template.
		/// </summary>
		private int DoCircularSearch(Func<string, bool> doComparission)
		{
			var startIndex = (SelectedIndex == NOTHING_SELECTED_INDEX) ? 0 : SelectedIndex;

			for (var i = 0; i < Items.Count; i++)
			{
				var index = Math.Max(0, startIndex + i) % Items.Count;
				var item = Items[index];
				if (ItemTemplate == null)
				{
					var str = ConvertToString(item);
					if (doComparission(str))
					{
						return index;
					}
				}
			}

			return NOTHING_SELECTED_INDEX;
		}

		/// <summary>
		/// Display text of an item: its display value passed through FormattedString.
		/// </summary>
		private string ConvertToString(object item)
		{
			return FormattedString(GetItemValue(item));
		}

		/// <summary>
		/// With DisplayMemberPath set, the path is read from the row's content, or from the item
		/// itself, falling back to that object when the path yields null. Without a path, group
		/// rows give GroupText, list rows give their content string ("" for null content), and
		/// anything else is returned unchanged.
		/// </summary>
		private object GetItemValue(object item)
		{
			if (!string.IsNullOrEmpty(DisplayMemberPath))
			{
				var itemCC = item as C1MultiSelectItem;
				if (itemCC != null)
				{
					var valueObject = ObjectEx.GetPropertyValue<object>(itemCC.Content, DisplayMemberPath, null, null, null);
					if (valueObject != null)
					{
						return valueObject;
					}
					else
					{
						return itemCC.Content;
					}
				}
				else
				{
					var valueObject = ObjectEx.GetPropertyValue<object>(item, DisplayMemberPath, null, null, null);
					if (valueObject != null)
					{
						return valueObject;
					}
					else
					{
						return item;
					}
				}
			}
			else
			{
				var itemGroup = item as C1MultiSelectGroupItem;
				if (itemGroup != null)
				{
					return itemGroup.GroupText;
				}

				var itemCC = item as C1.WPF.ListView.ListViewItem;
				if (itemCC != null)
				{
					if (itemCC.Content == null)
					{
						return "";
					}
					else
					{
						return itemCC.Content.ToString();
					}
				}

				return item;
			}
		}

		/// <summary>
		/// With SelectedValuePath set, the value is that property of the item, or the item itself
		/// when the property yields null. Without a path it is the same value used for display.
		/// </summary>
		private object GetSelectedValue(object item)
		{
			if (!string.IsNullOrEmpty(SelectedValuePath))
			{
				var valueObject = ObjectEx.GetPropertyValue<object>(item, SelectedValuePath, null, null, null);
				if (valueObject != null)
				{
					return valueObject;
				}
				else
				{
					return item;
				}
			}
			else
			{
				return GetItemValue(item);
			}
		}

		/// <summary>
		/// StartsWith mode matches prefixes and every other mode matches anywhere in the text; the
		/// comparison is ordinal, and case-sensitive only when IsTextSearchCaseSensitive is set.
		/// </summary>
		private bool IsFilterItem(string itemText, string text)
		{
			return AutoSuggestMode == SuggestMode.StartsWith ? itemText.StartsWith(text, IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) : itemText.IndexOf(text, IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>
		/// Only a task in the Running state is cancelled. Its source is then disposed and replaced,
		/// so the next Filter call passes a live token. The task reference is dropped in every
		/// case.
		/// </summary>
		internal void CancelFilter()
		{
			if (_filterTask != null && _filterTask.Status == TaskStatus.Running)
			{
				_filterCancellationToken.Cancel();
				_filterCancellationToken.Dispose();
				_filterCancellationToken = new CancellationTokenSource();
			}
			_filterTask = null;
		}

		/// <summary>
		/// Lets the suggestion list move its focus for the key, then stores the focused index and
		/// row (or -1 and null) for F4 and for the text preview.
		/// </summary>
		private void NavigationSuggestItem(KeyEventArgs e)
		{
			if (_elementSuggestList != null && _elementSuggestList.Items != null)
			{
				_elementSuggestList.NavigateItem(e, false);
				_navigateSuggestIndex = _elementSuggestList.FocusIndex;

				if (_navigateSuggestIndex >= 0)
				{
					_navitateItem = _elementSuggestList.Items[_navigateSuggestIndex];
				}
				else
				{
					_navitateItem = null;
				}
			}
		}

		/// <summary>
		/// Previews the full text of the focused suggestion, from position 0, in the editor.
		/// </summary>
		private void AddNavigationAppendText()
		{
			if (_navitateItem != null)
			{
				var tb = _navitateItem.Content as TextBlock;
				string suggestText = ConvertToString(tb.Tag);

				if (DisplayMode == DisplayMode.Tag)
				{
					_elementEditor.SetTagAppendText(suggestText, 0, suggestText.Length);
				}
				else
				{
					_elementEditor.SetTextAppendText(suggestText, 0, suggestText.Length, _filterTagIndex);
				}
			}
		}

		/// <summary>
		/// Occurs when the <see cref="SelectedItems"/> collection changes.
		/// </summary>
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		/// <summary>
		/// The event is always raised with this control as its sender, whatever sender is passed
		/// in.
		/// </summary>
		protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Finds the first item whose value equals SelectedValue, either the item itself or its
		/// SelectedValuePath property. As a fallback, the property value is converted to
		/// SelectedValue's type, so the string "42" matches an int property holding 42. Conversion
		/// errors are ignored, and if nothing matches, SelectedItem becomes null.
		/// </summary>
		private void UpdateFromSelectedValue()
		{
			foreach (var item in Items)
			{
				var actualItem = item.GetActualItem();

				if ((string.IsNullOrEmpty(SelectedValuePath) && object.Equals(SelectedValue, actualItem)) ||
					(!string.IsNullOrEmpty(SelectedValuePath) && object.Equals(SelectedValue, ObjectEx.GetPropertyValue<object>(actualItem, SelectedValuePath, null, null, null))))
				{
					SelectedItem = actualItem;
					return;
				}
				else
				{
					try
					{
						if ((!string.IsNullOrEmpty(SelectedValuePath) && SelectedValue != null &&
						object.Equals(SelectedValue, Convert.ChangeType(ObjectEx.GetPropertyValue<object>(actualItem, SelectedValuePath, null, null, null), SelectedValue.GetType(), null))))
						{
							SelectedItem = actualItem;
							return;
						}
					}
					catch
					{
						// ignore
					}
				}
			}

			SelectedItem = null;
		}

		/// <summary>
		/// Applies a change to a row wrapper's IsSelected unless an internal update is running.
		/// Single mode sets or clears SelectedItem; deselecting the current item sets the index to
		/// -1, and OnSelectedIndexChanged then clears SelectedItem. Other modes add the item to
		/// SelectedItems or remove it, without duplicates.
		/// </summary>
		internal void OnItemIsSelectedChanged(C1MultiSelectItem item)
		{
			if (_internalSelectionChanged)
			{
				return;
			}

			var actualItem = item.GetActualItem();
			if (SelectionMode == C1SelectionMode.Single)
			{
				if (item.IsSelected)
				{
					SelectedItem = actualItem;
				}
				else if (SelectedItem == actualItem)
				{
					// deselecting selected
					SelectedIndex = -1;
				}
			}
			else
			{
				if (item.IsSelected)
				{
					if (!SelectedItems.Contains(actualItem))
					{
						SelectedItems.Add(actualItem);
					}
				}
				else
				{
					if (SelectedItems.Contains(actualItem))
					{
						SelectedItems.Remove(actualItem);
					}
				}
			}
		}

		#region Visual structure

		/// <summary>
		/// Identifies the <see cref="Text"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextProperty;

		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty;

		/// <summary>
		/// Identifies the <see cref="IsDropDownOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDropDownOpenProperty;

		/// <summary>
		/// Identifies the <see cref="ShowDropDownButton"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowDropDownButtonProperty;

		/// <summary>
		/// Identifies the <see cref="AutoSuggestMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoSuggestModeProperty;

		/// <summary>
		/// Identifies the <see cref="Separator"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SeparatorProperty;

		/// <summary>
		/// Identifies the <see cref="CheckedMemberPath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckedMemberPathProperty;

		/// <summary>
		/// Identifies the <see cref="DisabledMemberPath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledMemberPathProperty;

		/// <summary>
		/// Identifies the <see cref="Placeholder"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PlaceholderProperty;

		/// <summary>
		/// Identifies the <see cref="MaxHeaderItems"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxHeaderItemsProperty;

		/// <summary>
		/// Identifies the <see cref="ShowCheckBoxes"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowCheckBoxesProperty;

		/// <summary>
		/// Identifies the <see cref="IsTagEditable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTagEditableProperty;

		/// <summary>
		/// Identifies the <see cref="DisplayMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayModeProperty;

		/// <summary>
		/// Identifies the <see cref="HeaderFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderFormatProperty;

		/// <summary>
		/// Identifies the <see cref="ShowSelectAll"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSelectAllProperty;

		/// <summary>
		/// Identifies the <see cref="SelectAllCaption"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectAllCaptionProperty;

		/// <summary>
		/// Identifies the <see cref="UnSelectAllCaption"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnSelectAllCaptionProperty;

		/// <summary>
		/// Identifies the <see cref="CaptionStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionStyleProperty;

		/// <summary>
		/// Identifies the <see cref="IsHeaderFormatVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHeaderFormatVisibleProperty;

		/// <summary>
		/// Identifies the <see cref="IsEditable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsEditableProperty;

		/// <summary>
		/// Identifies the <see cref="TagStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TagStyleProperty;

		/// <summary>
		/// Identifies the <see cref="DropDownHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DropDownHeightProperty;

		/// <summary>
		/// Identifies the <see cref="DropDownWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DropDownWidthProperty;

		/// <summary>
		/// Identifies the <see cref="MinDropDownHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinDropDownHeightProperty;

		/// <summary>
		/// Identifies the <see cref="MinDropDownWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinDropDownWidthProperty;

		/// <summary>
		/// Identifies the <see cref="MaxDropDownHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDropDownHeightProperty;

		/// <summary>
		/// Identifies the <see cref="MaxDropDownWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDropDownWidthProperty;

		/// <summary>
		/// Identifies the <see cref="SelectionMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty;

		/// <summary>
		/// Identifies the <see cref="SelectedValuePath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedValuePathProperty;

		/// <summary>
		/// Identifies the <see cref="SelectedValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedValueProperty;

		/// <summary>
		/// Identifies the <see cref="SelectedItem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty;

		/// <summary>
		/// Identifies the <see cref="SelectedIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty;

		/// <summary>
		/// Identifies the <see cref="IsSynchronizedWithCurrentItem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty;

		/// <summary>
		/// Identifies the <see cref="AutoCompleteMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoCompleteModeProperty;

		/// <summary>
		/// Identifies the <see cref="HighlightColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HighlightColorProperty;

		/// <summary>
		/// Identifies the <see cref="HighlightFontWeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HighlightFontWeightProperty;

		/// <summary>
		/// Identifies the <see cref="PopupStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupStyleProperty;

		/// <summary>
		/// Identifies the <see cref="MaxSelectedItems"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxSelectedItemsProperty;

		/// <summary>
		/// Identifies the <see cref="MouseOverBorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBorderBrushProperty;

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty;

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty;

		/// <summary>
		/// Identifies the <see cref="FocusBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusBrushProperty;

		/// <summary>
		/// Identifies the <see cref="SelectedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedBackgroundProperty;

		/// <summary>
		/// Identifies the <see cref="CursorBorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CursorBorderBrushProperty;

		/// <summary>
		/// Gets or sets whether the drop-down is open.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1MultiSelect.IsDropDownOpen")]
		[C1DependencyProperty]
		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		/// <summary>
		/// Displays or hides the drop-down when the value of <see cref="IsDropDownOpen"/> changes.
		/// </summary>
		private void OnIsDropDownOpenChanged()
		{
			// When the popup is opened or closed from outside the filter code, the full list is
			// shown again instead of the suggestions.
			if (_elementItemList != null && (!_displayDDL))
			{
				ChangeVisualStateFilter(false);
			}
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// A second template application first unhooks the handlers on the old parts. The parts
			// are fetched with "as", so a missing part stays null, but InitializeUI uses every
			// part without checking.
			if (IsUIInitialized)
			{
				FinalizeUI();
			}

			base.OnApplyTemplate();

			IsUIInitialized = true;

			_elementEditor = GetTemplateChild("Editor") as C1TagEditor;
			_elementHeaderFormat = GetTemplateChild("HeaderFormat") as ContentControl;
			_elementItemList = GetTemplateChild("ItemList") as C1ListView;
			_elementSuggestList = GetTemplateChild("SuggestList") as C1ListView;
			_elementDropDown = GetTemplateChild("DropDown") as C1DropDown;

			// Applies the header state without transitions so the new template starts in the
			// correct state.
			ChangeVisualStateHeaderFormat(false);

			InitializeUI();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="UIElement"/> and its child elements
		/// and, if specified, releases the managed resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Runs only once: it unhooks the handlers, disposes the four disposable parts and
			// clears every part field before the base class disposes.
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (IsUIInitialized)
					{
						FinalizeUI();
						IsUIInitialized = false;
					}

					_elementEditor?.Dispose();
					_elementItemList?.Dispose();
					_elementSuggestList?.Dispose();
					_elementDropDown?.Dispose();

					_elementEditor = null;
					_elementHeaderFormat = null;
					_elementItemList = null;
					_elementSuggestList = null;
					_elementDropDown = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the state that must exist before any property callback or template: the
		/// cancellation source, the Items collection, and the size and load handlers. The default
		/// captions are stored as local values so the list bindings show them.
		/// </summary>
		private void InitializeModel()
		{
			_filterCancellationToken = new CancellationTokenSource();
			Items = new MultiSelectItemsCollection(this);

			SizeChanged += OnSizeChanged;
			Loaded += OnLoaded;

			// preload captions
			SelectAllCaption = C1.WPF.Input.Resources.Resources.SelectAllCaption;
			UnSelectAllCaption = C1.WPF.Input.Resources.Resources.UnSelectAllCaption;
		}

		/// <summary>
		/// Wires the parts in a fixed order, with the editor before the list, because the list
		/// setup may rebuild tags. The OnMaxHeaderItemsChanged call at the end applies the header
		/// or tag state for any selection made earlier.
		/// </summary>
		private void InitializeUI()
		{
			InitializeEditorPart();
			InitializeCheckListPart();
			InitializeSuggestListPart();
			InitializeDropDownPart();

			// move the group styles from the control to the list in the popup
			if (base.GroupStyle.Count > 0)
			{
				// Once the list exists, the GroupStyle property returns the list's collection, so
				// styles declared on the control are copied across and the base collection is
				// emptied.
				var styles = new GroupStyle[base.GroupStyle.Count];
				base.GroupStyle.CopyTo(styles, 0);
				base.GroupStyle.Clear();
				foreach (var style in styles)
				{
					this.GroupStyle.Add(style);
				}
			}

			OnMaxHeaderItemsChanged();
		}

		/// <summary>
		/// Finalizes the overridden parts.
		/// </summary>
		private void FinalizeUI()
		{
			// Removes the handlers that InitializeUI and InitializeModel added, before the parts
			// are replaced or disposed.
			this.Loaded -= OnLoaded;
			_elementItemList.SelectionChanged -= ItemList_SelectionChanged;
			_elementItemList.SelectionChanging -= ItemList_SelectionChanging;
		}

		/// <summary>
		/// The editor is not a tab stop; focus reaches it through OnGotFocus. Focusing it closes
		/// the popup, and its tag limit follows MaxSelectedItems through a one-way binding.
		/// </summary>
		private void InitializeEditorPart()
		{
			_elementEditor.IsTabStop = false;
			_elementEditor.TagRemoved += Editor_TagRemoved;
			_elementEditor.Editing += Editor_Editing;
			_elementEditor.TagInserted += Editor_TagInserted;
			_elementEditor.TagExited += Editor_TagExited;
			_elementEditor.TagUpdating += Editor_TagUpdating;
			_elementEditor.TagInserting += Editor_TagInserting;
			_elementEditor.TagsReset += Editor_TagsReset;

			_elementEditor.GotFocus += (a, e) => DisplayDDL(false);
			_elementEditor.SetBinding(C1TagEditor.MaxSelectedItemsProperty, new Binding("MaxSelectedItems") { Source = this, Mode = BindingMode.OneWay });
		}

		/// <summary>
		/// Binds the list to this control's ItemsSource, group style selector, captions and
		/// selection mode. A selection made before the template existed is pushed onto the list
		/// rows first. Only then are the selection handlers attached, so that push does not flow
		/// back through them.
		/// </summary>
		private void InitializeCheckListPart()
		{
			_navigateSuggestIndex = NOTHING_SELECTED_INDEX;
			BindingEx.SetBinding(_elementItemList, C1ListView.ItemsSourceProperty, this, "ItemsSource", BindingMode.Default, null, true);
			_elementItemList.SetBinding(System.Windows.Controls.ItemsControl.GroupStyleSelectorProperty, new Binding { Path = new PropertyPath("GroupStyleSelector"), Source = this, Mode = BindingMode.TwoWay });
			_elementItemList.SetBinding(C1ListView.SelectAllCaptionProperty, new Binding() { Path = new PropertyPath("SelectAllCaption"), Source = this });
			_elementItemList.SetBinding(C1ListView.UnSelectAllCaptionProperty, new Binding() { Path = new PropertyPath("UnSelectAllCaption"), Source = this });
			_elementItemList.SetBinding(C1ListView.SelectionModeProperty, new Binding() { Path = new PropertyPath("SelectionMode"), Source = this });

			if (SelectedItems != null && SelectedItems.Count != _elementItemList.SelectedItems.Count())
			{
				foreach (var selectedItem in SelectedItems)
				{
					var index = MyIndexOf(selectedItem);
					UpdateListView(index, true, true);
				}

				// update tags
				SyncTagsWithSelection();
			}

			_elementItemList.SelectionChanged += ItemList_SelectionChanged;
			_elementItemList.SelectionChanging += ItemList_SelectionChanging;
			_elementItemList.Loaded += ItemList_Loaded;

			// Applies the limit now that the list exists: it sets CanSelectAll and trims any extra
			// selection.
			OnMaxSelectedItemsChanged();
		}

		private void ItemList_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateSelectedState();
		}

		/// <summary>
		/// Enforces MaxSelectedItems by trimming the indexes in e.AddedItems before the list
		/// applies them. Nothing is trimmed when there is no limit or when nothing is being added.
		/// </summary>
		private void ItemList_SelectionChanging(object sender, SelectionChangedEventArgs<int> e)
		{
			if (_internalSelectionChanged)
			{
				return;
			}

			if (MaxSelectedItems < 0 || e.AddedItems.Count == 0)
			{
				return;
			}

			var selectedItems = e.AddedItems;

			_internalSelectionChanged = true;

			if (SelectionMode == C1SelectionMode.MultiCheck)
			{
				// With no removals, the newest additions are dropped until the existing and new
				// items fit. For example, with a limit of 3, 2 items selected and [4, 5] added,
				// index 5 is dropped.
				if (e.RemovedItems.Count == 0)
				{
					int curSelectedCount = SelectedItems.Count;
					while (curSelectedCount + selectedItems.Count > MaxSelectedItems)
					{
						e.AddedItems.Remove(selectedItems[selectedItems.Count - 1]);
					}
				}
				else
				{
					bool isScrolling = true;
					// SelectedItems are mapped to row indexes to test whether the last added index
					// is already selected. If it is, the extra additions are taken from the front
					// of the list; otherwise they are taken from the back.
					if (SelectedItems.Select(x => MyIndexOf(x)).ToList().Contains(selectedItems.Last()))
					{
						isScrolling = false;
					}
					if (isScrolling)
					{
						while (selectedItems.Count > MaxSelectedItems)
						{
							e.AddedItems.Remove(selectedItems[selectedItems.Count - 1]);
						}
					}
					else
					{
						while (selectedItems.Count > MaxSelectedItems)
						{
							e.AddedItems.Remove(selectedItems[0]);
						}
					}
				}
			}
			else if (SelectionMode == C1SelectionMode.Multiple)
			{
				// Multiple mode first trims SelectedItems down to the limit. A full selection then
				// rejects every addition; otherwise additions that are not already selected are
				// dropped from the end until the count fits.
				while (SelectedItems.Count > MaxSelectedItems)
				{
					SelectedItems.RemoveAt(SelectedItems.Count - 1);
				}

				if (SelectedItems.Count == MaxSelectedItems)
				{
					e.AddedItems.Clear();
				}
				else
				{
					for (int i = selectedItems.Count - 1; i >= 0; i--)
					{
						if (selectedItems.Count <= MaxSelectedItems)
						{
							break;
						}

						if (!SelectedItems.Contains(Items[selectedItems[i]].GetActualItem()))
						{
							e.AddedItems.Remove(selectedItems[i]);
						}
					}
				}
			}

			_internalSelectionChanged = false;
		}

		/// <summary>
		/// Copies the list's index-based change into SelectedItems and then derives SelectedItem,
		/// SelectedIndex, Text, SelectedValue, the header and the tags. Per-item collection events
		/// are suppressed, and one combined SelectionChanged with the actual items is raised at the
		/// end. The editor part must exist.
		/// </summary>
		private void ItemList_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			if (_internalSelectionChanged)
			{
				return;
			}

			if (_dataCollectionChanged)
			{
				_dataCollectionChanged = false;
				return;
			}

			_internalSelectionChanged = true;
			List<object> removedItems = new List<object>();
			var count = Items.Count;

			_skipSelectionEvent = true;

			// A removed index of -1 clears SelectedItem. Indexes at or beyond the current item
			// count are skipped.
			foreach (int index in e.RemovedItems)
			{
				if (index > -1)
				{
					if (index < count)
					{
						Items[index].IsSelected = false;
						SelectedItems.Remove(Items[index].GetActualItem());
						removedItems.Add(Items[index].GetActualItem());
					}
				}
				else
				{
					SelectedItem = null;
				}
			}

			List<object> addedItems = new List<object>();

			foreach (int index in e.AddedItems)
			{
				if (index < count && index > -1)
				{
					var actualItem = Items[index].GetActualItem();
					if (!SelectedItems.Contains(actualItem))
					{
						Items[index].IsSelected = true;
						SelectedItems.Add(Items[index].GetActualItem());
						addedItems.Add(Items[index].GetActualItem());
					}
				}
			}

			// Single mode takes the first selected item; an empty selection clears SelectedItem
			// and resets the index to -1.
			if (SelectedItems != null && SelectedItems.Count > 0)
			{
				if (SelectionMode == C1SelectionMode.Single)
				{
					SelectedItem = SelectedItems[0];
					SelectedIndex = MyIndexOf(SelectedItem);
				}
			}
			else
			{
				SelectedItem = null;
				SelectedIndex = NOTHING_SELECTED_INDEX;
			}

			if (!UpdateHeader())
			{
				SyncTagsWithSelection();
			}
			if (SelectionMode != C1SelectionMode.Single)
			{
				UpdateSelectedItem();
			}
			Text = _elementEditor.Text;
			// In Single mode the index is found by searching for the selected value, so it depends
			// on the value matching a row's content or display text.
			SelectedValue = GetSelectedValue(SelectedItem);

			if (SelectionMode == C1SelectionMode.Single)
			{
				SelectedIndex = MyIndexOf(SelectedValue);
			}
			else if (SelectionMode == C1SelectionMode.Multiple || SelectionMode == C1SelectionMode.MultiCheck)
			{
				if (SelectedItems != null && SelectedItems.Any())
				{
					SelectedIndex = MyIndexOf(SelectedItems[0]);
				}
			}

			// When no SelectAll or UnselectAll request is pending, the index points at the first
			// selected item.
			if (_initSelectedState == SelectedState.None && SelectedItems.Count > 0)
			{
				SelectedIndex = MyIndexOf(SelectedItems[0]);
			}

			_internalSelectionChanged = false;
			_skipSelectionEvent = false;

			OnSelectionChanged(sender, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removedItems, addedItems));
		}

		/// <summary>
		/// The popup's tab stop follows IsTabStop, and its width is set once here and then on each
		/// resize.
		/// </summary>
		private void InitializeDropDownPart()
		{
			_elementDropDown.SetBinding(C1DropDown.IsTabStopProperty, new Binding("IsTabStop") { Source = this, Mode = BindingMode.OneWay });
			UpdateDropDownWidth();
		}

		private void InitializeSuggestListPart()
		{
			_elementSuggestList.SelectionChanged += SuggestListSelectionChanged;
		}

		/// <summary>
		/// Forwards focus to the editor, so typing goes to the editor text.
		/// </summary>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			base.OnGotFocus(e);
			_elementEditor?.Focus();
		}

		/// <summary>
		/// Tab is handled here only when nothing else handled it and tab navigation is not Cycle.
		/// Focus moves to the previous element with Shift and to the next one otherwise.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled && e.Key == Key.Tab && KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.Cycle)
			{
				if (KeyboardEx.IsShiftPressed(e))
				{
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
				}
				else
				{
					e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				}
			}
		}

		/// <summary>
		/// Shows the count header when the selection exceeds MaxHeaderItems and returns true;
		/// otherwise it hides the header and returns false, and callers then rebuild the tags. A
		/// locally set HeaderFormat is used, otherwise the resource text. Both "{count}" and "{0}"
		/// are replaced, so with 6 items the default gives "6 items selected".
		/// </summary>
		private bool UpdateHeader()
		{
			if (SelectedItems != null)
			{
				IsHeaderFormatVisible = SelectedItems.Count > MaxHeaderItems;
				if (IsHeaderFormatVisible)
				{
					var headerFormat = (ReadLocalValue(HeaderFormatProperty) != DependencyProperty.UnsetValue) ? HeaderFormat : C1.WPF.Input.Resources.Resources.ItemsSelected;
					_elementHeaderFormat.Content = headerFormat.Replace("{count}", SelectedItems.Count.ToString());
					_elementHeaderFormat.Content = _elementHeaderFormat.Content.ToString().Replace("{0}", SelectedItems.Count.ToString());
					// The editor text is recomputed from the current tags while the header is
					// shown.
					_elementEditor.UpdateTextFromTags();
					return true;
				}
			}
			IsHeaderFormatVisible = false;
			return false;
		}

		/// <summary>
		/// Removing a tag by hand deselects the matching row, forcing the change on the list. Tag
		/// rebuilds done in code are ignored.
		/// </summary>
		private void Editor_TagRemoved(object sender, RoutedEventArgs e)
		{
			if (!_isUpdatingTags)
			{
				var tag = sender as C1Tag;
				if (tag is not null)
				{
					var index = MyIndexOf(tag.Tag);
					UpdateListView(index, false, true);
				}
			}
		}

		/// <summary>
		/// Records the typed text and its position and starts filtering; clearing the text closes
		/// the popup instead. While text is being deleted, completion text is not appended.
		/// </summary>
		private void Editor_Editing(object sender, TagEditorEditingEventArgs e)
		{
			if (!_isUpdatingTags)
			{
				_filterText = string.Empty;
				if (string.IsNullOrEmpty(e.Text))
				{
					DisplayDDL(false);
					return;
				}
				_filterTagIndex = e.Position;
				_filterText = e.Text;
				_isAllowSuggest = !_elementEditor.IsDeletingText();
				Filter();
			}
		}

		/// <summary>
		/// A tag added by the user selects its row, and an open suggestion list closes with the
		/// full list shown again.
		/// </summary>
		private void Editor_TagInserted(object sender, RoutedEventArgs e)
		{
			if (!_isUpdatingTags)
			{
				var tag = sender as C1Tag;
				if (tag is not null)
				{
					var index = MyIndexOf(tag.Tag);
					UpdateListView(index, true);
				}

				if (_elementSuggestList.Visibility == Visibility.Visible)
				{
					ChangeVisualStateFilter(false);
					DisplayDDL(false);
					_navigateSuggestIndex = NOTHING_SELECTED_INDEX;
				}
			}
		}

		/// <summary>
		/// Closes the popup, then recreates the tag that was left at the same position. The new tag
		/// holds the row wrapper in Tag when the content still matches a row.
		/// </summary>
		private void Editor_TagExited(object sender, RoutedEventArgs e)
		{
			if (IsDropDownOpen)
			{
				ChangeVisualStateFilter(false);
				DisplayDDL(false);
				_navigateSuggestIndex = NOTHING_SELECTED_INDEX;
			}

			var tag = sender as C1Tag;
			if (tag is not null)
			{
				var index = _elementEditor.Tags.IndexOf(tag);
				_elementEditor.RemoveTagAt(index);
				var itemIdx = MyIndexOf(tag.Content);
				if (itemIdx != -1)
				{
					InsertTag(index, tag.Content.ToString(), Items[itemIdx]);
				}
			}
		}

		/// <summary>
		/// Cancels the edit when the tag text matches no row; otherwise the tag is re-pointed at
		/// the matching row wrapper.
		/// </summary>
		private void Editor_TagUpdating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var tag = sender as C1Tag;
			if (tag is not null)
			{
				var index = MyIndexOf(tag.Text);
				if (index == -1)
				{
					e.Cancel = true;
					return;
				}
				tag.Tag = Items[index];
			}
		}

		/// <summary>
		/// Cancels the new tag when its content matches no row, or when a positive limit is
		/// exceeded by a wrapper not yet selected. Otherwise Tag is set to the group text or the
		/// row content, which are the values ContainsInTags and MyIndexOf compare later.
		/// </summary>
		private void Editor_TagInserting(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var tag = sender as C1Tag;
			if (tag is not null)
			{
				var index = MyIndexOf(tag.Content);
				if (index == -1 || (MaxSelectedItems > 0 && SelectedItems.Count > MaxSelectedItems && !SelectedItems.Contains(Items[index])))
				{
					e.Cancel = true;
					return;
				}

				var groupItem = Items[index] as C1MultiSelectGroupItem;
				if (groupItem != null)
				{
					tag.Tag = groupItem.GroupText;
					return;
				}

				if (Items[index].Content != null)
				{
					tag.Tag = Items[index].Content;
				}
			}
		}

		/// <summary>
		/// Clearing every tag clears SelectedItem in Single mode. In other modes it unselects the
		/// list, and that change reaches SelectedItems through ItemList_SelectionChanged.
		/// </summary>
		private void Editor_TagsReset(object sender, RoutedEventArgs e)
		{
			if (SelectionMode == C1SelectionMode.Single)
			{
				if (SelectedItem != null)
				{
					SelectedItem = null;
				}
			}
			else
			{
				_elementItemList.UnselectAll();
			}
		}

		/// <summary>
		/// Rebuilds every tag from SelectedItems and skips duplicates. The flag is set during the
		/// rebuild so the editor's tag events do not update the list. It does nothing before the
		/// template is applied.
		/// </summary>
		private void SyncTagsWithSelection()
		{
			if (_elementEditor == null)
			{
				return;
			}
			_isUpdatingTags = true;
			_elementEditor.ClearTags();
			if (SelectedItems != null)
			{
				foreach (var item in SelectedItems)
				{
					if (!ContainsInTags(item))
					{
						InsertTag(ConvertToString(item), item);
					}
				}
			}
			_isUpdatingTags = false;
		}

		/// <summary>
		/// Compares each tag's Tag with Equals, so a tag matches only the same value that was
		/// stored in it.
		/// </summary>
		private bool ContainsInTags(object obj)
		{
			for (int i = 0; i < _elementEditor.Tags.Count; i++)
			{
				if (_elementEditor.Tags[i].Tag != null && (_elementEditor.Tags[i].Tag.Equals(obj)))
				{
					return true;
				}
			}

			return false;
		}

		private void InsertTag(string text, object tag)
		{
			InsertTag(_elementEditor.Tags.Count, text, tag);
		}

		/// <summary>
		/// Multiple and MultiCheck modes insert at the given index. Single and None replace all
		/// tags with one tag and ignore the index.
		/// </summary>
		private void InsertTag(int index, string text, object tag)
		{
			if (SelectionMode == C1SelectionMode.Multiple || SelectionMode == C1SelectionMode.MultiCheck)
			{
				_elementEditor.InsertTag(index, text, tag);
			}
			else
			{
				_elementEditor.ClearTags();
				_elementEditor.InsertTag(text, tag);
			}
		}

		/// <summary>
		/// Does nothing before the template is applied. The force flag is passed on to the list.
		/// </summary>
		private void UpdateListView(int index, bool isSelected, bool force = false)
		{
			if (_elementItemList != null)
			{
				_elementItemList.UpdateSelectedItem(index, isSelected, force);
			}
		}

		/// <summary>
		/// Chooses the visual state from IsHeaderFormatVisible; the change callback calls it with
		/// transitions, and OnApplyTemplate calls it without.
		/// </summary>
		protected void ChangeVisualStateHeaderFormat(bool useTransitions)
		{
			if (IsHeaderFormatVisible)
			{
				VisualStateManagerEx.GoToState(this, "ShowHeaderFormat", useTransitions);
			}
			else
			{
				VisualStateManagerEx.GoToState(this, "HideHeaderFormat", useTransitions);
			}
		}

		/// <summary>
		/// Swaps which list is visible, so the suggestion list and the full list never both show
		/// through this method.
		/// </summary>
		private void ChangeVisualStateFilter(bool showFilterList)
		{
			if (showFilterList)
			{
				_elementSuggestList.Visibility = Visibility.Visible;
				_elementItemList.Visibility = Visibility.Collapsed;
			}
			else
			{
				_elementItemList.Visibility = Visibility.Visible;
				_elementSuggestList.Visibility = Visibility.Collapsed;
			}
		}
		#endregion
	}
}
