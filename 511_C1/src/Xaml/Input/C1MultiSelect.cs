/*
 * Implements a templated multi-select control that keeps one selection list, a tag editor, a check
 * list and a suggestion list in step with each other. OnApplyTemplate must run first: it resolves
 * the named parts, moves any directly declared items and group styles into the check list, and
 * builds tags from the current selection. Check-list selection changes go through
 * OnCheckListSelectionChanged, which trims to MaxSelectedItems, rebuilds tags and updates the
 * header count. Tag edits go back through UpdateSelectedItems(object[]), and typing starts Filter,
 * which fills the suggestion list with highlighted matches on the dispatcher. Several boolean
 * guard fields stop these paths from re-triggering each other.
 */
using System;
using System.Linq;

namespace C1.Xaml.Input
{
[Windows.UI.Xaml.TemplatePart(Name = "Editor", Type = typeof(C1TagEditor))]
[Windows.UI.Xaml.TemplatePart(Name = "CheckList", Type = typeof(C1CheckList))]
[Windows.UI.Xaml.TemplatePart(Name = "HeaderFormat", Type = typeof(Windows.UI.Xaml.Controls.ContentControl))]
[Windows.UI.Xaml.TemplatePart(Name = "SuggestList", Type = typeof(C1CheckList))]
[Windows.UI.Xaml.TemplatePart(Name = "DropDown", Type = typeof(C1DropDown))]
[Windows.UI.Xaml.TemplateVisualState(Name = "HideHeaderFormat", GroupName = "HeaderFormatStates")]
[Windows.UI.Xaml.TemplateVisualState(Name = "ShowHeaderFormat", GroupName = "HeaderFormatStates")]
[Windows.UI.Xaml.TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
[Windows.UI.Xaml.TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
[Windows.UI.Xaml.TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
public partial class C1MultiSelect : Windows.UI.Xaml.Controls.ItemsControl
{
/// <summary>
/// Set at the start of OnApplyTemplate and reset to false if any required part failed; SelectAll,
/// UnselectAll and OnMaxSelectedItemsChanged read it to decide whether the template parts can be
/// used yet.
/// </summary>
internal bool _isLoaded = false;
/// <summary>
/// Template parts are looked up in OnApplyTemplate and stay null until then; Editor, CheckList,
/// SuggestList and DropDown are looked up as required, and HeaderFormat is optional and
/// null-checked wherever it is used.
/// </summary>
internal C1TagEditor _elementEditor; // Editor
internal const string EditorElementName = "Editor";
internal C1CheckList _elementCheckList; // CheckList
internal const string CheckListElementName = "CheckList";
internal Windows.UI.Xaml.Controls.ContentControl _elementHeaderFormat; // HeaderFormat
internal const string HeaderFormatElementName = "HeaderFormat";
internal C1CheckList _elementSuggestList; // SuggestList
internal const string SuggestListElementName = "SuggestList";
internal C1DropDown _elementDropDown; // DropDown
internal const string DropDownElementName = "DropDown";
/// <summary>
/// Changes go through OnIsDroppedDownChanged, which decides whether the check list or the
/// suggestion list is shown.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty IsDroppedDownProperty = Windows.UI.Xaml.DependencyProperty.Register("IsDroppedDown", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(false), new Windows.UI.Xaml.PropertyChangedCallback(OnIsDroppedDownPropertyChanged)));
public static readonly Windows.UI.Xaml.DependencyProperty ShowDropDownButtonProperty = Windows.UI.Xaml.DependencyProperty.Register("ShowDropDownButton", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(true)));
public static readonly Windows.UI.Xaml.DependencyProperty AutoSuggestModeProperty = Windows.UI.Xaml.DependencyProperty.Register("AutoSuggestMode", typeof(Input.SuggestMode), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(Input.SuggestMode.Contains)));
/// <summary>
/// Defaults to a comma; the change callback restores the old value and throws if an empty string is
/// assigned.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty SeparatorProperty = Windows.UI.Xaml.DependencyProperty.Register("Separator", typeof(string), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(","), new Windows.UI.Xaml.PropertyChangedCallback(OnSeparatorPropertyChanged)));
public static readonly Windows.UI.Xaml.DependencyProperty CheckedMemberPathProperty = Windows.UI.Xaml.DependencyProperty.Register("CheckedMemberPath", typeof(string), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty DisabledMemberPathProperty = Windows.UI.Xaml.DependencyProperty.Register("DisabledMemberPath", typeof(string), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty PlaceHolderProperty = Windows.UI.Xaml.DependencyProperty.Register("PlaceHolder", typeof(string), typeof(C1MultiSelect), null);
/// <summary>
/// Defaults to 5; once the number of selected items is larger than this, IsHeaderFormatVisible
/// turns true and the header text replaces the tags.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty MaxHeaderItemsProperty = Windows.UI.Xaml.DependencyProperty.Register("MaxHeaderItems", typeof(int), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(5), new Windows.UI.Xaml.PropertyChangedCallback(OnMaxHeaderItemsPropertyChanged)));
public static readonly Windows.UI.Xaml.DependencyProperty ShowCheckBoxesProperty = Windows.UI.Xaml.DependencyProperty.Register("ShowCheckBoxes", typeof(bool), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty IsTagEditableProperty = Windows.UI.Xaml.DependencyProperty.Register("IsTagEditable", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(true)));
public static readonly Windows.UI.Xaml.DependencyProperty MaxDropDownHeightProperty = Windows.UI.Xaml.DependencyProperty.Register("MaxDropDownHeight", typeof(double), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(300.0)));
public static readonly Windows.UI.Xaml.DependencyProperty MaxDropDownWidthProperty = Windows.UI.Xaml.DependencyProperty.Register("MaxDropDownWidth", typeof(double), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(double.PositiveInfinity)));
public static readonly Windows.UI.Xaml.DependencyProperty DisplayModeProperty = Windows.UI.Xaml.DependencyProperty.Register("DisplayMode", typeof(C1.Xaml.Input.DisplayMode), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(C1.Xaml.Input.DisplayMode.Tag)));
/// <summary>
/// "{count}" is replaced with the selected item count in OnCheckListSelectionChanged, so 7 selected
/// items give "7 items selected" with the default format.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty HeaderFormatProperty = Windows.UI.Xaml.DependencyProperty.Register("HeaderFormat", typeof(string), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)("{count} items selected")));
public static readonly Windows.UI.Xaml.DependencyProperty ShowSelectAllProperty = Windows.UI.Xaml.DependencyProperty.Register("ShowSelectAll", typeof(bool), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty SelectAllCaptionProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectAllCaption", typeof(string), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty UnSelectAllCaptionProperty = Windows.UI.Xaml.DependencyProperty.Register("UnSelectAllCaption", typeof(string), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty CaptionStyleProperty = Windows.UI.Xaml.DependencyProperty.Register("CaptionStyle", typeof(Windows.UI.Xaml.Style), typeof(C1MultiSelect), null);
/// <summary>
/// The callback ignores the values and only re-applies the ShowHeaderFormat or HideHeaderFormat
/// visual state from the current property value.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty IsHeaderFormatVisibleProperty = Windows.UI.Xaml.DependencyProperty.Register("IsHeaderFormatVisible", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(null), new Windows.UI.Xaml.PropertyChangedCallback(OnIsHeaderFormatVisiblePropertyChanged)));
public static readonly Windows.UI.Xaml.DependencyProperty IsEditableProperty = Windows.UI.Xaml.DependencyProperty.Register("IsEditable", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(true)));
public static readonly Windows.UI.Xaml.DependencyProperty TagStyleProperty = Windows.UI.Xaml.DependencyProperty.Register("TagStyle", typeof(Windows.UI.Xaml.Style), typeof(C1MultiSelect), null);
/// <summary>
/// NaN is the "not set" value for the drop-down size; for the width, UpdateDropDownWidth then
/// copies the control's ActualWidth onto the drop-down.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty DropdownHeightProperty = Windows.UI.Xaml.DependencyProperty.Register("DropdownHeight", typeof(double), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(double.NaN)));
public static readonly Windows.UI.Xaml.DependencyProperty DropdownWidthProperty = Windows.UI.Xaml.DependencyProperty.Register("DropdownWidth", typeof(double), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(double.NaN)));
public static readonly Windows.UI.Xaml.DependencyProperty SelectionModeProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectionMode", typeof(Windows.UI.Xaml.Controls.SelectionMode), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(Windows.UI.Xaml.Controls.SelectionMode.Multiple)));
public static readonly Windows.UI.Xaml.DependencyProperty SelectedValuePathProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectedValuePath", typeof(string), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty SelectedValueProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectedValue", typeof(object), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty SelectedItemProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1MultiSelect), null);
/// <summary>
/// Defaults to NOTHING_SELECTED_INDEX; DoCircularSearch uses this value as its starting point.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty SelectedIndexProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectedIndex", typeof(int), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)((int)(-1))));
public static readonly Windows.UI.Xaml.DependencyProperty IsSynchronizedWithCurrentItemProperty = Windows.UI.Xaml.DependencyProperty.Register("IsSynchronizedWithCurrentItem", typeof(bool), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty AutoCompleteModeProperty = Windows.UI.Xaml.DependencyProperty.Register("AutoCompleteMode", typeof(C1.Xaml.Input.AutoCompleteMode), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty MinDropDownHeightProperty = Windows.UI.Xaml.DependencyProperty.Register("MinDropDownHeight", typeof(double), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty MinDropDownWidthProperty = Windows.UI.Xaml.DependencyProperty.Register("MinDropDownWidth", typeof(double), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty HighlightColorProperty = Windows.UI.Xaml.DependencyProperty.Register("HighlightColor", typeof(Windows.UI.Xaml.Media.Brush), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty HighlightFontWeightProperty = Windows.UI.Xaml.DependencyProperty.Register("HighlightFontWeight", typeof(Windows.UI.Text.FontWeight), typeof(C1MultiSelect), null);
/// <summary>
/// Mirrored from the tag editor's Text by a binding made in InitializeEditorPart, which is why the
/// setter is internal.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty TextProperty = Windows.UI.Xaml.DependencyProperty.Register("Text", typeof(string), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(string.Empty)));
/// <summary>
/// Defaults to -1, meaning no limit; 0 is rejected by the callback, and a positive value caps how
/// many items can be selected.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty MaxSelectedItemsProperty = Windows.UI.Xaml.DependencyProperty.Register("MaxSelectedItems", typeof(int), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)((int)(-1)), new Windows.UI.Xaml.PropertyChangedCallback(OnMaxSelectedItemsPropertyChanged)));
public static readonly Windows.UI.Xaml.DependencyProperty SelectedBackgroundProperty = Windows.UI.Xaml.DependencyProperty.Register("SelectedBackground", typeof(Windows.UI.Xaml.Media.Brush), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty MouseOverBrushProperty = Windows.UI.Xaml.DependencyProperty.Register("MouseOverBrush", typeof(Windows.UI.Xaml.Media.Brush), typeof(C1MultiSelect), null);
public static readonly Windows.UI.Xaml.DependencyProperty PressedBrushProperty = Windows.UI.Xaml.DependencyProperty.Register("PressedBrush", typeof(Windows.UI.Xaml.Media.Brush), typeof(C1MultiSelect), null);
/// <summary>
/// The callback raises IsMouseOverChanged only while _throwIsMouseOverChanged is true, but it
/// always refreshes the common visual state.
/// </summary>
public static readonly Windows.UI.Xaml.DependencyProperty IsMouseOverProperty = Windows.UI.Xaml.DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(null), new Windows.UI.Xaml.PropertyChangedCallback(OnIsMouseOverPropertyChanged)));
/// <summary>
/// Gates the IsMouseOverChanged event; while it is false, mouse-over changes still update the
/// visual state but raise no event.
/// </summary>
private bool _throwIsMouseOverChanged = false;
/// <summary>
/// When true, it keeps the MouseOver visual state even if IsMouseOver is false (see
/// ChangeVisualStateCommon).
/// </summary>
internal static readonly Windows.UI.Xaml.DependencyProperty ForceMouseOverProperty = Windows.UI.Xaml.DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1MultiSelect), new Windows.UI.Xaml.PropertyMetadata((object)(null), new Windows.UI.Xaml.PropertyChangedCallback(OnForceMouseOverPropertyChanged)));
/// <summary>
/// Sentinel for "no selected index", used both as the SelectedIndex default and by
/// DoCircularSearch.
/// </summary>
internal const int NOTHING_SELECTED_INDEX = -1;
/// <summary>
/// True while UpdateTags adds or removes editor tags, so the editor's TagRemoved, Editing and
/// TagInserted handlers ignore the changes this control made itself.
/// </summary>
private bool _isUpdatingTags = false;
/// <summary>
/// True while the editor handlers push their tag list into the selection, so
/// OnCheckListSelectionChanged does not rebuild tags the editor already holds.
/// </summary>
private bool _changeItemsInternal = false;
/// <summary>
/// True while the selection is trimmed to MaxSelectedItems; the nested selection-changed events
/// raised by the trimming return early instead of trimming again.
/// </summary>
private bool _isInternalSelectedUpdating;
/// <summary>
/// False while the editor reports that text is being deleted, so Append completion is only offered
/// while the user is typing forward.
/// </summary>
private bool _isAllowSuggest = false;
/// <summary>
/// Set only inside DisplayDDL; it tells OnIsDroppedDownChanged that the open/close came from
/// filtering, so the visible list must not be reset to the check list.
/// </summary>
private bool _displayDDL = false;
/// <summary>
/// Editor position of the text being filtered, taken from the Editing event; -1 means a new entry
/// at the end.
/// </summary>
private int _filterTagIndex = -1;
/// <summary>
/// Index of the suggestion highlighted with Up/Down, or -1 when none is highlighted; it is reset to
/// -1 whenever the suggestion list closes.
/// </summary>
private int _navitateSuggestIndex = -1;
/// <summary>
/// Container of the highlighted suggestion; it holds the TextBlock built by HighlightingFilterText,
/// and that TextBlock's Tag is the data item.
/// </summary>
private C1.Xaml.Input.C1CheckListItem _navitateItem;
/// <summary>
/// TextBlocks built by Filtering for the current filter text, one for each matching unselected
/// item.
/// </summary>
private C1ObservableCollection<object> _suggestItems;
/// <summary>
/// Scratch copy of SelectedItems that the editor handlers change and then hand to
/// UpdateSelectedItems(object[]) as the new selection.
/// </summary>
private System.Collections.Generic.List<object> _tempSelectedItems;
/// <summary>
/// Backing list returned by SelectedItems; its MaxSize follows MaxSelectedItems once the template
/// is loaded.
/// </summary>
private C1.Xaml.Input.LimitSelectedList _selectedItems;
/// <summary>
/// A SelectAll or UnselectAll request made before the template was applied; OnLoaded replays it.
/// </summary>
private C1.Xaml.Input.SelectedState _initSelectedState;
/// <summary>
/// The pending filter task; CancelFilter clears it before each new filter run.
/// </summary>
private System.Threading.Tasks.Task _filterTask;
/// <summary>
/// Cancellation source for the filter task; CancelFilter cancels and replaces it when a filter task
/// is still running.
/// </summary>
private System.Threading.CancellationTokenSource _filterCancellationToken;
/// <summary>
/// Text being filtered, with leading spaces removed by Filter; an empty value means no suggestions.
/// </summary>
private string _filterText;
/// EVENT: IsMouseOverChanged 
/// Occurs when the value of the IsMouseOverProperty property has changed.
public event System.EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
/// PROPERTY: IsDroppedDown 
public bool IsDroppedDown
{
    get
    {
        return (bool)(this.GetValue(IsDroppedDownProperty));
    }
    set
    {
        this.SetValue(IsDroppedDownProperty, value);
    }
}
/// <summary>
/// The static callbacks cast the sender back to this control and pass the old value to an instance
/// handler.
/// </summary>
private static void OnIsDroppedDownPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    var oldValue = (bool)(e.OldValue);
    c1multiSelect.OnIsDroppedDownChanged(oldValue);
}

/// PROPERTY: ShowDropDownButton 
public bool ShowDropDownButton
{
    get
    {
        return (bool)(this.GetValue(ShowDropDownButtonProperty));
    }
    set
    {
        this.SetValue(ShowDropDownButtonProperty, value);
    }
}

/// PROPERTY: AutoSuggestMode 
public C1.Xaml.Input.SuggestMode AutoSuggestMode
{
    get
    {
        return (C1.Xaml.Input.SuggestMode)(this.GetValue(AutoSuggestModeProperty));
    }
    set
    {
        this.SetValue(AutoSuggestModeProperty, value);
    }
}

/// PROPERTY: Separator 
public string Separator
{
    get
    {
        return (string)(this.GetValue(SeparatorProperty));
    }
    set
    {
        this.SetValue(SeparatorProperty, value);
    }
}
private static void OnSeparatorPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    var oldValue = (string)(e.OldValue);
    c1multiSelect.OnSeparatorChanged(oldValue);
}

/// PROPERTY: CheckedMemberPath 
public string CheckedMemberPath
{
    get
    {
        return (string)(this.GetValue(CheckedMemberPathProperty));
    }
    set
    {
        this.SetValue(CheckedMemberPathProperty, value);
    }
}

/// PROPERTY: DisabledMemberPath 
public string DisabledMemberPath
{
    get
    {
        return (string)(this.GetValue(DisabledMemberPathProperty));
    }
    set
    {
        this.SetValue(DisabledMemberPathProperty, value);
    }
}

/// PROPERTY: PlaceHolder 
public string PlaceHolder
{
    get
    {
        return (string)(this.GetValue(PlaceHolderProperty));
    }
    set
    {
        this.SetValue(PlaceHolderProperty, value);
    }
}

/// PROPERTY: MaxHeaderItems 
public int MaxHeaderItems
{
    get
    {
        return (int)(this.GetValue(MaxHeaderItemsProperty));
    }
    set
    {
        this.SetValue(MaxHeaderItemsProperty, value);
    }
}
private static void OnMaxHeaderItemsPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    var oldValue = (int)(e.OldValue);
    c1multiSelect.OnMaxHeaderItemsChanged(oldValue);
}

/// PROPERTY: ShowCheckBoxes 
public bool ShowCheckBoxes
{
    get
    {
        return (bool)(this.GetValue(ShowCheckBoxesProperty));
    }
    set
    {
        this.SetValue(ShowCheckBoxesProperty, value);
    }
}

/// PROPERTY: IsTagEditable 
public bool IsTagEditable
{
    get
    {
        return (bool)(this.GetValue(IsTagEditableProperty));
    }
    set
    {
        this.SetValue(IsTagEditableProperty, value);
    }
}

/// PROPERTY: MaxDropDownHeight 
public double MaxDropDownHeight
{
    get
    {
        return (double)(this.GetValue(MaxDropDownHeightProperty));
    }
    set
    {
        this.SetValue(MaxDropDownHeightProperty, value);
    }
}

/// PROPERTY: MaxDropDownWidth 
public double MaxDropDownWidth
{
    get
    {
        return (double)(this.GetValue(MaxDropDownWidthProperty));
    }
    set
    {
        this.SetValue(MaxDropDownWidthProperty, value);
    }
}

/// PROPERTY: DisplayMode 
public C1.Xaml.Input.DisplayMode DisplayMode
{
    get
    {
        return (C1.Xaml.Input.DisplayMode)(this.GetValue(DisplayModeProperty));
    }
    set
    {
        this.SetValue(DisplayModeProperty, value);
    }
}

/// PROPERTY: HeaderFormat 
public string HeaderFormat
{
    get
    {
        return (string)(this.GetValue(HeaderFormatProperty));
    }
    set
    {
        this.SetValue(HeaderFormatProperty, value);
    }
}

/// PROPERTY: ShowSelectAll 
public bool ShowSelectAll
{
    get
    {
        return (bool)(this.GetValue(ShowSelectAllProperty));
    }
    set
    {
        this.SetValue(ShowSelectAllProperty, value);
    }
}

/// PROPERTY: SelectAllCaption 
public string SelectAllCaption
{
    get
    {
        return (string)(this.GetValue(SelectAllCaptionProperty));
    }
    set
    {
        this.SetValue(SelectAllCaptionProperty, value);
    }
}

/// PROPERTY: UnSelectAllCaption 
public string UnSelectAllCaption
{
    get
    {
        return (string)(this.GetValue(UnSelectAllCaptionProperty));
    }
    set
    {
        this.SetValue(UnSelectAllCaptionProperty, value);
    }
}

/// PROPERTY: CaptionStyle 
public Windows.UI.Xaml.Style CaptionStyle
{
    get
    {
        return (Windows.UI.Xaml.Style)(this.GetValue(CaptionStyleProperty));
    }
    set
    {
        this.SetValue(CaptionStyleProperty, value);
    }
}

/// PROPERTY: IsHeaderFormatVisible 
public bool IsHeaderFormatVisible
{
    get
    {
        return (bool)(this.GetValue(IsHeaderFormatVisibleProperty));
    }
    internal set
    {
        this.SetValue(IsHeaderFormatVisibleProperty, value);
    }
}
/// <summary>
/// Only the visual state needs refreshing here, so no instance handler is called.
/// </summary>
private static void OnIsHeaderFormatVisiblePropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    c1multiSelect.ChangeVisualStateHeaderFormat(true);
}

/// PROPERTY: IsEditable 
public bool IsEditable
{
    get
    {
        return (bool)(this.GetValue(IsEditableProperty));
    }
    set
    {
        this.SetValue(IsEditableProperty, value);
    }
}

/// PROPERTY: TagStyle 
public Windows.UI.Xaml.Style TagStyle
{
    get
    {
        return (Windows.UI.Xaml.Style)(this.GetValue(TagStyleProperty));
    }
    set
    {
        this.SetValue(TagStyleProperty, value);
    }
}

/// PROPERTY: DropdownHeight 
public double DropdownHeight
{
    get
    {
        return (double)(this.GetValue(DropdownHeightProperty));
    }
    set
    {
        this.SetValue(DropdownHeightProperty, value);
    }
}

/// PROPERTY: DropdownWidth 
public double DropdownWidth
{
    get
    {
        return (double)(this.GetValue(DropdownWidthProperty));
    }
    set
    {
        this.SetValue(DropdownWidthProperty, value);
    }
}

/// PROPERTY: SelectionMode 
public Windows.UI.Xaml.Controls.SelectionMode SelectionMode
{
    get
    {
        return (Windows.UI.Xaml.Controls.SelectionMode)(this.GetValue(SelectionModeProperty));
    }
    set
    {
        this.SetValue(SelectionModeProperty, value);
    }
}

/// PROPERTY: SelectedValuePath 
public string SelectedValuePath
{
    get
    {
        return (string)(this.GetValue(SelectedValuePathProperty));
    }
    set
    {
        this.SetValue(SelectedValuePathProperty, value);
    }
}

/// PROPERTY: SelectedValue 
public object SelectedValue
{
    get
    {
        return (object)(this.GetValue(SelectedValueProperty));
    }
    set
    {
        this.SetValue(SelectedValueProperty, value);
    }
}

/// PROPERTY: SelectedItem 
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public object SelectedItem
{
    get
    {
        return (object)(this.GetValue(SelectedItemProperty));
    }
    set
    {
        this.SetValue(SelectedItemProperty, value);
    }
}

/// PROPERTY: SelectedIndex 
public int SelectedIndex
{
    get
    {
        return (int)(this.GetValue(SelectedIndexProperty));
    }
    set
    {
        this.SetValue(SelectedIndexProperty, value);
    }
}

/// PROPERTY: IsSynchronizedWithCurrentItem 
public bool IsSynchronizedWithCurrentItem
{
    get
    {
        return (bool)(this.GetValue(IsSynchronizedWithCurrentItemProperty));
    }
    set
    {
        this.SetValue(IsSynchronizedWithCurrentItemProperty, value);
    }
}

/// PROPERTY: AutoCompleteMode 
public C1.Xaml.Input.AutoCompleteMode AutoCompleteMode
{
    get
    {
        return (C1.Xaml.Input.AutoCompleteMode)(this.GetValue(AutoCompleteModeProperty));
    }
    set
    {
        this.SetValue(AutoCompleteModeProperty, value);
    }
}

/// PROPERTY: MinDropDownHeight 
public double MinDropDownHeight
{
    get
    {
        return (double)(this.GetValue(MinDropDownHeightProperty));
    }
    set
    {
        this.SetValue(MinDropDownHeightProperty, value);
    }
}

/// PROPERTY: MinDropDownWidth 
public double MinDropDownWidth
{
    get
    {
        return (double)(this.GetValue(MinDropDownWidthProperty));
    }
    set
    {
        this.SetValue(MinDropDownWidthProperty, value);
    }
}

/// PROPERTY: HighlightColor 
public Windows.UI.Xaml.Media.Brush HighlightColor
{
    get
    {
        return (Windows.UI.Xaml.Media.Brush)(this.GetValue(HighlightColorProperty));
    }
    set
    {
        this.SetValue(HighlightColorProperty, value);
    }
}

/// PROPERTY: HighlightFontWeight 
public Windows.UI.Text.FontWeight HighlightFontWeight
{
    get
    {
        return (Windows.UI.Text.FontWeight)(this.GetValue(HighlightFontWeightProperty));
    }
    set
    {
        this.SetValue(HighlightFontWeightProperty, value);
    }
}

/// PROPERTY: Text 
public string Text
{
    get
    {
        return (string)(this.GetValue(TextProperty));
    }
    internal set
    {
        this.SetValue(TextProperty, value);
    }
}

/// PROPERTY: MaxSelectedItems 
public int MaxSelectedItems
{
    get
    {
        return (int)(this.GetValue(MaxSelectedItemsProperty));
    }
    set
    {
        this.SetValue(MaxSelectedItemsProperty, value);
    }
}
private static void OnMaxSelectedItemsPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    var oldValue = (int)(e.OldValue);
    c1multiSelect.OnMaxSelectedItemsChanged(oldValue);
}

/// PROPERTY: SelectedBackground 
public Windows.UI.Xaml.Media.Brush SelectedBackground
{
    get
    {
        return (Windows.UI.Xaml.Media.Brush)(this.GetValue(SelectedBackgroundProperty));
    }
    set
    {
        this.SetValue(SelectedBackgroundProperty, value);
    }
}

/// PROPERTY: MouseOverBrush 
public Windows.UI.Xaml.Media.Brush MouseOverBrush
{
    get
    {
        return (Windows.UI.Xaml.Media.Brush)(this.GetValue(MouseOverBrushProperty));
    }
    set
    {
        this.SetValue(MouseOverBrushProperty, value);
    }
}

/// PROPERTY: PressedBrush 
public Windows.UI.Xaml.Media.Brush PressedBrush
{
    get
    {
        return (Windows.UI.Xaml.Media.Brush)(this.GetValue(PressedBrushProperty));
    }
    set
    {
        this.SetValue(PressedBrushProperty, value);
    }
}

/// PROPERTY: IsMouseOver 
public bool IsMouseOver
{
    get
    {
        return (bool)(this.GetValue(IsMouseOverProperty));
    }
    internal set
    {
        this.SetValue(IsMouseOverProperty, value);
    }
}
private static void OnIsMouseOverPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    // Both checks are needed: no subscribers means nothing to raise, and the flag can hold the
    // event back while the visual state still updates.
    if (c1multiSelect.IsMouseOverChanged != null && c1multiSelect._throwIsMouseOverChanged)
    {
        c1multiSelect.IsMouseOverChanged(c1multiSelect, new C1.Xaml.PropertyChangedEventArgs<bool>()
        {
            OldValue = (bool)e.OldValue,
            NewValue = (bool)e.NewValue,
        });
    }
    c1multiSelect.ChangeVisualStateCommon(true);
}

/// PROPERTY: ForceMouseOver 
internal bool ForceMouseOver
{
    get
    {
        return (bool)(this.GetValue(ForceMouseOverProperty));
    }
    set
    {
        this.SetValue(ForceMouseOverProperty, value);
    }
}
private static void OnForceMouseOverPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    var c1multiSelect = (d as C1MultiSelect);
    c1multiSelect.ChangeVisualStateCommon(true);
}

/// <summary>
/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
/// </summary>
protected override void OnApplyTemplate()
{
    // Each GetTemplateChild call appends to this string when a part is missing or of the wrong
    // type, so all problems are reported together.
    string errors = string.Empty;
    base.OnApplyTemplate();
    // Set before the lookups and cleared again further down if any part failed.
    this._isLoaded = true;
    this._elementEditor = this.GetTemplateChild<C1TagEditor>(EditorElementName, true, ref errors);
    if (this._elementEditor != null)
    {
        this.InitializeEditorPart();
    }
    this._elementCheckList = this.GetTemplateChild<C1CheckList>(CheckListElementName, true, ref errors);
    if (this._elementCheckList != null)
    {
        this.InitializeCheckListPart();
    }
    // HeaderFormat is optional, so a template without it still loads and only the count text is
    // lost.
    this._elementHeaderFormat = this.GetTemplateChild<Windows.UI.Xaml.Controls.ContentControl>(HeaderFormatElementName, false, ref errors);
    this._elementSuggestList = this.GetTemplateChild<C1CheckList>(SuggestListElementName, true, ref errors);
    if (this._elementSuggestList != null)
    {
        this.InitializeSuggestListPart();
    }
    this._elementDropDown = this.GetTemplateChild<C1DropDown>(DropDownElementName, true, ref errors);
    if (this._elementDropDown != null)
    {
        this.InitializeDropDownPart();
    }
    // On any part error the control is marked not loaded; with no template at all, or in the
    // designer, it stays quietly half-initialized, and otherwise the collected details are thrown.
    if (!String.IsNullOrEmpty(errors))
    {
        this._isLoaded = false;
        if (this.Template == null)
        {
            return;
        }
        if (!PlatformIndependent.IsInDesignMode(this))
        {
            throw new System.InvalidOperationException(System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1MultiSelect.\nDetails: {0}", errors));
        }
    }
    else
    {
        // Initial states are applied without transitions so the control does not animate into its
        // first state.
        this.ChangeVisualStateHeaderFormat(false);
        this.ChangeVisualStateCommon(false);
        this.OnAfterApplyTemplate();
    }
}

/// <summary>
/// Fetches a named template part, lets ApplyTemplateHelper.VerifyTemplateChild record a problem in
/// errors, and returns null when the object is missing or is not a T.
/// </summary>
private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
{
    var instance = this.GetTemplateChild(childName);
    ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, instance, required, ref errors);
    return instance as T;
}

/// <summary>
/// Same check as GetTemplateChild but for an entry in the root element's resource dictionary.
/// </summary>
private static T GetTemplateChildResource<T>(Windows.UI.Xaml.FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
{
    var instance = root.Resources[resourceName];
    ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, instance, required, ref errors);
    return instance as T;
}

/// <summary>
/// Shortcut for fetching a Storyboard resource.
/// </summary>
private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(Windows.UI.Xaml.FrameworkElement root, string resourceName, bool required, ref string errors)
{
    return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
}

private void OnAfterApplyTemplate()
{
    // Items declared directly on the control live in the base collection, but Items now returns
    // the check list's collection, so they are moved over when no ItemsSource is set.
    if (this.ItemsSource == null && base.Items.Count > 0)
    {
        // The items are copied out first because Clear empties the collection that is being moved.
        object[] objects = new object[base.Items.Count];
        base.Items.CopyTo(objects, 0);
        base.Items.Clear();
        foreach (object obj in objects)
        {
            this._elementCheckList.Items.Add(obj);
        }
    }
    // Group styles are moved the same way, because GroupStyle now returns the check list's
    // collection.
    if (base.GroupStyle.Count > 0)
    {
        var tempGS = new Windows.UI.Xaml.Controls.GroupStyle[base.GroupStyle.Count];
        base.GroupStyle.CopyTo(tempGS, 0);
        base.GroupStyle.Clear();
        foreach (var gs in tempGS)
        {
            this.GroupStyle.Add(gs);
        }
    }
    // The argument is unused; this call only computes IsHeaderFormatVisible from the current
    // selection.
    this.OnMaxHeaderItemsChanged(0);
    this.UpdateSelectedItems();
    // Passing an empty removed list makes UpdateTags add a tag for every item that is already
    // selected.
    this.UpdateTags(new System.Collections.Generic.List<object>(), this.SelectedItems);
}

private void UpdateSelectedItems()
{
    // CheckedMemberPath seeds the selection only when it is set and nothing is selected yet, so an
    // existing selection is never overwritten.
    if (!string.IsNullOrEmpty(this.CheckedMemberPath) && this.SelectedItems != null && this.SelectedItems.Count == 0)
    {
        //Update selectedItems via CheckedMemberPath if it is set.
        System.Collections.Generic.List<object> cheackeditems = new System.Collections.Generic.List<object>();
        foreach (var i in this._elementCheckList.Items)
        {
            var o = i.GetPropertyValue(this.CheckedMemberPath);
            bool value;
            // The member's string form must parse as a boolean true; true or "True" count, while
            // "1", "yes" or null do not.
            if (o != null && bool.TryParse(o.ToString(), out value) && value)
            {
                cheackeditems.Add(i);
            }
        }
        if (cheackeditems.Any())
        {
            this.UpdateSelectedItems(cheackeditems.ToArray());
        }
    }
}
private void OnLoaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
{
    // Replays a SelectAll or UnselectAll call that arrived before the template parts existed.
    switch (this._initSelectedState)
    {
        case SelectedState.SelectedAll:
        this.SelectAll();
        break;
        case SelectedState.UnSelectedAll:
        this.UnselectAll();
        break;
    }
    this.UpdateSelectedItems();
}
private void OnIsDroppedDownChanged(bool oldValue)
{
    if (this._elementCheckList != null)
    {
        // An open or close not made through DisplayDDL (for example, by the user) always brings
        // back the full check list instead of suggestions.
        if (!this._displayDDL)
        {
            this.ChangeVisualStateFilter(false);
        }
        // Opening with the check list showing clears its keyboard navigation state, so the
        // highlight does not carry over from the last time.
        if (this.IsDroppedDown && ((Windows.UI.Xaml.UIElement)this._elementCheckList).Visibility == Windows.UI.Xaml.Visibility.Visible)
        {
            this._elementCheckList.ClearNavitationState();
        }
    }
}
private void OnMaxHeaderItemsChanged(int oldValue)
{
    if (this.SelectedItems != null)
    {
        // For example, with MaxHeaderItems 5, selecting a sixth item switches the header to the
        // count text.
        this.IsHeaderFormatVisible = (this.SelectedItems.Count > this.MaxHeaderItems);
    }
}
private void OnMaxSelectedItemsChanged(int oldValue)
{
    // Zero is rejected by restoring the old value first and then throwing; setting the old value
    // re-enters this callback with a nonzero value.
    if (this.MaxSelectedItems == 0)
    {
        this.MaxSelectedItems = oldValue;
        throw new System.ArgumentException();
    }
    if (this._isLoaded)
    {
        this._selectedItems.MaxSize = this.MaxSelectedItems;
        // The newest items are dropped from the end: with 4 selected and the limit set to 2, the
        // last two are removed. A negative value (no limit) skips the loop.
        while (this.MaxSelectedItems > 0 && this.SelectedItems.Count > this.MaxSelectedItems)
        {
            this.SelectedItems.RemoveAt(this.SelectedItems.Count - 1);
        }
    }
}
private void OnSeparatorChanged(string oldValue)
{
    // An empty separator is rejected by restoring the old value before throwing.
    if (this.Separator.Equals(string.Empty))
    {
        this.Separator = oldValue;
        throw new System.ArgumentException(C1.Silverlight.Input.Resources.C1_Silverlight_Input.Separator_ArgumentException);
    }   
}
/// <summary>
/// Exposes the check list template part; it is null until the template is applied.
/// </summary>
public C1.Xaml.Input.C1CheckList ListBox
{
    get
    {
        return this._elementCheckList;
    }
}
/// <summary>
/// Before the template is applied this is the base collection; after it, the check list's
/// collection, which OnAfterApplyTemplate moves the early items into.
/// </summary>
public Windows.UI.Xaml.Controls.ItemCollection Items
{
    get
    {
        if (this._elementCheckList != null)
        {
            return this._elementCheckList.Items;
        }
        return base.Items;
    }
}
/// <summary>
/// Redirected to the check list once it exists, in the same way as Items.
/// </summary>
public Windows.Foundation.Collections.IObservableVector<Windows.UI.Xaml.Controls.GroupStyle> GroupStyle
{
    get
    {
        if (_elementCheckList != null)
        {
            return this._elementCheckList.GroupStyle;
        }
        return base.GroupStyle;
    }
}
public bool IsGrouping
{
    get
    {
        if (this._elementCheckList != null)
        {
            return this._elementCheckList.IsGrouping;
        }
        return base.IsGrouping;
    }
}
/// <summary>
/// Returns the LimitSelectedList backing field that the tag editor and check list changes are
/// synchronized through.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public System.Collections.Generic.IList<object> SelectedItems
{
    get
    {
        return this._selectedItems;
    }
}
/// <summary>
/// Registered with handledEventsToo, so keys the editor already handled still arrive here; most
/// branches act differently depending on whether suggestions or the check list are showing.
/// </summary>
private void OnKeyDown(object sender, Windows.UI.Xaml.Input.KeyRoutedEventArgs e)
{
    switch (e.Key)
    {
        case Windows.System.VirtualKey.Escape:
        // While suggestions are showing, Escape is left unhandled and does not close the
        // drop-down.
        if (this._elementSuggestList.Visibility != Windows.UI.Xaml.Visibility.Visible)
        {
            this.IsDroppedDown = false;
            e.Handled = true;
        }
        break;
        case Windows.System.VirtualKey.Space:
        if (this.FocusState != Windows.UI.Xaml.FocusState.Unfocused && this._elementSuggestList.Visibility != Windows.UI.Xaml.Visibility.Visible)
        {
            this.IsDroppedDown = false;
            e.Handled = true;
        }
        break;
        case Windows.System.VirtualKey.F4:
        // With suggestions showing, F4 selects the highlighted suggestion's TextBlock, which makes
        // OnSuggestListSelectionChanged insert it; otherwise F4 toggles the drop-down.
        if (this._elementSuggestList.Visibility == Windows.UI.Xaml.Visibility.Visible)
        {
            if(this._navitateItem != null)
            {
                var tb = this._navitateItem.Content as Windows.UI.Xaml.Controls.TextBlock;
                this._elementSuggestList.SelectedItem = tb;
            
            }
        }
        else
        {
            this.IsDroppedDown = !this.IsDroppedDown;
        }
        e.Handled = true;
        break;
        case Windows.System.VirtualKey.Up:
        // Up and Down move the suggestion highlight and preview its text, or are forwarded to the
        // check list's own key handling when that list is showing.
        if (this.IsDroppedDown)
        {
            if (this._elementSuggestList.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                this.NavitationSuggestItem(true);
                AddNavigationAppendText();
            }
            else
            {
                this._elementCheckList.CheckList_KeyDown(this._elementCheckList, e);
            }
        
            e.Handled = true;
        }
        break;
        case Windows.System.VirtualKey.Down:
        if (this.IsDroppedDown)
        {
            if (this._elementSuggestList.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                this.NavitationSuggestItem(false);
                AddNavigationAppendText();
            }
            else
            {
                this._elementCheckList.CheckList_KeyDown(this._elementCheckList, e);
            }
            e.Handled = true;
        }
        break;
        case Windows.System.VirtualKey.PageUp:
        case Windows.System.VirtualKey.PageDown:
        case Windows.System.VirtualKey.End:
        case Windows.System.VirtualKey.Home:
        // Paging keys are forwarded only when the check list is visible; the suggestion list has
        // no paging.
        if (this.IsDroppedDown && this._elementCheckList.Visibility == Windows.UI.Xaml.Visibility.Visible)
        {
            this._elementCheckList.CheckList_KeyDown(this._elementCheckList, e);
        }
        break;
        case Windows.System.VirtualKey.Enter:
        // Enter closes the suggestion list and clears the highlight; it is marked handled whenever
        // the drop-down is open.
        if (this.IsDroppedDown)
        {
            if (_elementSuggestList.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                this.ChangeVisualStateFilter(false);
                this.DisplayDDL(false);
                this._navitateSuggestIndex = -1;
            }
            e.Handled = true;
        }
        break;
    }
}
private void OnSizeChanged(object sender, Windows.UI.Xaml.SizeChangedEventArgs e)
{
    this.UpdateDropDownWidth();
}
private void OnSuggestListSelectionChanged(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
{
     // Suggestion entries are TextBlocks whose Tag holds the data item; anything else is ignored.
     var item = this._elementSuggestList.SelectedItem as Windows.UI.Xaml.Controls.TextBlock;
    if (_navitateSuggestIndex >= 0)
    {
        this._navitateSuggestIndex = -1;
    }
    if (item != null)
    {
        this.ChangeVisualStateFilter(false);
        this.DisplayDDL(false);
        string tag = this.ConvertToString(item.Tag);           
        // In tag mode the editor inserts at the filtered position; otherwise the formatted text is
        // added as a new tag when no position was recorded (-1), or replaces the tag at that
        // position.
        if (this.DisplayMode == DisplayMode.Tag)
        {
            this._elementEditor.InsertTag(this._filterTagIndex, tag, null);
        }
        else
        {
            if (this._filterTagIndex == -1)
            {
                this.InsertTag(this.FormattedString(tag), item.Tag);
            }
            else
            {
                this._elementEditor.UpdateCurrentTag(this.FormattedString(tag), item.Tag, this._filterTagIndex);
            }
        }
    }
}
/// <summary>
/// Trims SelectedItems back to MaxSelectedItems and returns event args with the net change; items
/// that were added and then trimmed in the same change appear in neither list, and null is returned
/// when nothing changed overall.
/// </summary>
private Windows.UI.Xaml.Controls.SelectionChangedEventArgs UpdateSelectedItemsFollowMaxSelectedItems(Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
{
    System.Collections.Generic.List<object> addItems = new System.Collections.Generic.List<object>();
    System.Collections.Generic.List<object> removeItems = new System.Collections.Generic.List<object>();
    foreach (var item in e.AddedItems)
    {
        addItems.Add(item);
    }
    foreach (var item in e.RemovedItems)
    {
        removeItems.Add(item);
    }
    // Extended mode works out the direction of a range selection so that the far end of the newly
    // added range is trimmed, not just the last item in the list.
    if (this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Extended)
    {
        bool? forward = null;
        int handleIndex = this.Items.IndexOf(this.SelectedItems[this.SelectedItems.Count - 1]); //last selectedItem
        // Example with Items A..E, limit 2, C selected and then A,B added: index1 is C's index 2
        // and index2 is B's index 1, so forward is true, handleIndex is A's index 0, and A is
        // trimmed.
        if (addItems.Count > 0 && this.SelectedItems.Count > addItems.Count)
        {
            //if some of addedItems down selected
            int index1 = this.Items.IndexOf(this.SelectedItems[this.SelectedItems.Count - addItems.Count - 1]);//index of items unchecked
            int index2 = this.Items.IndexOf(addItems[addItems.Count - 1]);//index of items checked
            if (index1 > index2)
            {
                forward = true;
                handleIndex = this.Items.IndexOf(addItems[0]);
            }
            else
            {
                forward = false;
                handleIndex = index2;
            }
        }
        // Number of items over the limit; for example, 5 selected with a limit of 3 gives 2
        // removals.
        int nSelected = this.SelectedItems.Count - this.MaxSelectedItems;
        for (int i = 0; i < nSelected; i++)
        {
            object unSelectItem;
            if (forward.HasValue)
            {
                unSelectItem = forward.Value ? this.Items[handleIndex + i] : this.Items[handleIndex - i];
            }
            else
            {
                unSelectItem = this.SelectedItems[this.SelectedItems.Count - 1];
            }
            // An item that was added in this same change simply disappears from addItems; only a
            // previously selected item is reported as removed, and at most once.
            if (!addItems.Remove(unSelectItem))
            {
                //only add to removedItems if it has not actually been selected before
                //otherwise the expression resulting from a mere index based selection change would always contain removed items
                if (!removeItems.Contains(unSelectItem))
               {
                    removeItems.Add(unSelectItem);
                }
            }
            this.SelectedItems.Remove(unSelectItem);
        }
    }
    else
    {
        // Outside Extended mode the newest items are trimmed: with a limit of 3 and D added to
        // [A,B,C], D is removed from both SelectedItems and addItems, so the method returns null.
        while (this.SelectedItems.Count > this.MaxSelectedItems)
        {
            if (!addItems.Remove(this.SelectedItems[this.SelectedItems.Count - 1]))
            {
                //only add to removedItems if it has not actually been selected before
                //otherwise the expression resulting from a mere index based selection change would always contain removed items
                if (!removeItems.Contains(this.SelectedItems[this.SelectedItems.Count - 1]))
                    removeItems.Add(this.SelectedItems[this.SelectedItems.Count - 1]);
            }
            this.SelectedItems.RemoveAt(this.SelectedItems.Count - 1);
        }
    }
    if (removeItems.Count > 0 || addItems.Count > 0)
    {
        return new Windows.UI.Xaml.Controls.SelectionChangedEventArgs(removeItems, addItems);
    }
    return null; 
}
private void OnCheckListSelectionChanged(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
{
    // Trimming in UpdateSelectedItemsFollowMaxSelectedItems raises nested selection events, which
    // return here instead of trimming again.
    if (this._isInternalSelectedUpdating)
    {
        return;
    }
    Windows.UI.Xaml.Controls.SelectionChangedEventArgs changedEventArgs = e;
    // Trimming is only needed when an addition pushes the count above a positive limit.
    if (e.AddedItems != null && e.AddedItems.Count > 0 && this.MaxSelectedItems > 0 && this.SelectedItems.Count > this.MaxSelectedItems)
    {
        this._isInternalSelectedUpdating = true;
        changedEventArgs = this.UpdateSelectedItemsFollowMaxSelectedItems(e);
        this._isInternalSelectedUpdating = false;
    }
    //Update tags if this SelectionChanged is not from internal.
    if (!this._changeItemsInternal && changedEventArgs != null)
    {
        this.UpdateTags(changedEventArgs.RemovedItems, changedEventArgs.AddedItems);
    }
    this.IsHeaderFormatVisible = (this.SelectedItems.Count > this.MaxHeaderItems);
    if (this._elementHeaderFormat != null)
    {
        // The header text is rebuilt on every change, including changes that leave the count
        // unchanged.
        this._elementHeaderFormat.Content = this.HeaderFormat.Replace("{count}", this.SelectedItems.Count.ToString());
    }
    // Text is refreshed from the tags on every change, after tags may have been added or removed
    // above.
    this._elementEditor.UpdateTextFromTags();
    if (changedEventArgs != null)
    {
        this.OnSelectionChanged(sender, changedEventArgs);
    }
}
private void Editor_TagRemoved(object sender, Windows.UI.Xaml.RoutedEventArgs e)
{
    // Tag removals caused by UpdateTags itself are ignored; only removals made by the user change
    // the selection.
    if (!this._isUpdatingTags)
    {
        this._tempSelectedItems.Clear();
	    foreach(var item in this.SelectedItems)
        {
            this._tempSelectedItems.Add(item);
        }
        //Update selectedItems from internal.
        C1Tag tag = sender as C1Tag;
        if (tag != null)
        {
            // Every occurrence of the removed tag's item is dropped from the copy, not just the
            // first one.
            while (this._tempSelectedItems.Remove(tag.Tag))
            {
            }
            // The flag stops OnCheckListSelectionChanged from rebuilding tags for a change that
            // came from the editor.
            this._changeItemsInternal = true;
            this.UpdateSelectedItems(this._tempSelectedItems.ToArray());
            this._changeItemsInternal = false;
        }
    }
}
private void Editor_Editing(object sender, TagEidtorEditingEventArgs e)
{
    if (!this._isUpdatingTags)
    {
        // Cleared first, so an empty edit leaves no stale filter text behind.
        this._filterText = string.Empty;
        if (string.IsNullOrEmpty(e.Text))
        {
            // Empty text closes the drop-down instead of starting a filter.
            this.DisplayDDL(false);
        }
        else
        {
            this._filterTagIndex = e.Position;
            this._filterText = e.Text;
            // Deleting text still filters, but turns off Append completion so the removed
            // characters are not put back.
            this._isAllowSuggest = !this._elementEditor.IsDeletingText();
            this.Filter();
        }
    }
}
private void Editor_TagInserted(object sender, Windows.UI.Xaml.RoutedEventArgs e)
{
    if (!this._isUpdatingTags)
    {
        // In single selection, inserting a second tag removes the older first tag, so only the new
        // one remains.
        if (this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single && this._elementEditor.Tags.Count == 2)
        {
            this._elementEditor.RemoveTagAt(0);
        }
        this._tempSelectedItems.Clear();
        foreach (var item in this.SelectedItems)
        {
            this._tempSelectedItems.Add(item);
        }
        if (sender is C1Tag)
        {
            object tag = (sender as C1Tag).Tag;
            // A null item, or an item already selected, ends the handler early; this also skips
            // closing the suggestion list below.
            if (tag == null || this._tempSelectedItems.Contains(tag))
            {
                return;
            }
            // A tag holding a different type than the items (for example, typed text when items
            // are data objects) is resolved to the matching item through MyIndexOf.
            if (tag.GetType() != this.Items[0].GetType())
            {
                int index = this.MyIndexOf(tag);
                if (index != -1)
                {
                    tag = this.Items[index];
                }
            }
            //Update selectedItems from internal.
            if (this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single)
            {
                this._tempSelectedItems.Clear();
            }
            this._tempSelectedItems.Add(tag);
            this._changeItemsInternal = true;
            this.UpdateSelectedItems(this._tempSelectedItems.ToArray());
            this._changeItemsInternal = false;
        }
        // After a tag is inserted the suggestion list is closed and the keyboard highlight is
        // cleared.
        if (this._elementSuggestList.Visibility == Windows.UI.Xaml.Visibility.Visible)
        {
            this.ChangeVisualStateFilter(false);
            this.DisplayDDL(false);
            this._navitateSuggestIndex = -1;
        }
    }
}
private void Editor_TagExited(object sender, Windows.UI.Xaml.RoutedEventArgs e)
{
    // Leaving a tag closes any open suggestions first.
    if (this.IsDroppedDown)
    {
        this.ChangeVisualStateFilter(false);
        this.DisplayDDL(false);
        this._navitateSuggestIndex = -1;
    }
    C1Tag tag = sender as C1Tag;
    if (tag != null)
    {
        // The edited tag is always removed and is put back at the same index only if its content
        // matches an item, so unmatched text is dropped.
        int index = this._elementEditor.Tags.IndexOf(tag);
        this._elementEditor.RemoveTagAt(index);
        int i = this.MyIndexOf(tag.Content);
        if (i != -1)
        {
            this.InsertTag(index, tag.Content.ToString(), this.Items[i]);
        }
    }
}
private void Editor_TagUpdating(object sender, System.ComponentModel.CancelEventArgs e)
{
    C1Tag tag = sender as C1Tag;
    if (tag != null)
    {
        // An edited tag must match an item's text exactly; otherwise the edit is cancelled. On a
        // match, the tag is re-pointed at that item.
        int index = this.MyIndexOf(tag.Text);
        if (index == -1)
        {
            e.Cancel = true;
        }
        else
        {
            tag.Tag = this.Items[index];
        }
    }
}
private void Editor_TagInserting(object sender, System.ComponentModel.CancelEventArgs e)
{
    C1Tag tag = sender as C1Tag;
    if (tag != null)
    {
        int index = this.MyIndexOf(tag.Content);
        // Insertion is cancelled when the text matches no item, or when a positive limit is
        // already reached and the item is not selected yet; a tag for an already selected item is
        // still allowed at the limit.
        if (index == -1 || (this.MaxSelectedItems > 0 && this.SelectedItems.Count >= this.MaxSelectedItems && !this.SelectedItems.Contains(this.Items[index])))
        {
            e.Cancel = true;
        }
        else
        {
            tag.Tag = this.Items[index];
        }
    }
}
private void Editor_TagsReset(object sender, Windows.UI.Xaml.RoutedEventArgs e)
{
    // Clearing all tags clears the selection: SelectedItem in single mode, the whole SelectedItems
    // list otherwise.
    if (this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single)
    {
        if (null != this.SelectedItem)
        {
            this.SelectedItem = null;
        }            
    }
    else
    {
        if (null != this.SelectedItems)
        {
            this.SelectedItems.Clear();
        }
    }
}
public void SelectAll()
{
    // Before the template is applied the request is stored in _initSelectedState and replayed by
    // OnLoaded.
    if (this._isLoaded)
    {
        this._elementCheckList.SelectAll();
    }
    else
    {
        this._initSelectedState = SelectedState.SelectedAll;
    }
}
private void DisplayDDL(bool open)
{
    // The flag marks this IsDroppedDown change as internal so OnIsDroppedDownChanged keeps
    // whichever list is currently visible.
    this._displayDDL = true;
    this.IsDroppedDown = open;
    this._displayDDL = false;
}
private void UpdateSelectedItems(object[] items)
{
    // In single selection only the first item is kept, and an empty array clears SelectedItem.
    if (this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single)
    {
        this.SelectedItem = items.Length == 0 ? null : items[0];
        return;
    }
    //Update selectedItems from bind
    object[] oldItems = new object[this.SelectedItems.Count];
    this.SelectedItems.CopyTo(oldItems, 0);
    // Except compares as sets, so duplicates collapse; for example, old [A,B] and new [B,C] add C
    // and remove A. Additions are applied before removals.
    System.Collections.Generic.List<object> addItems = System.Linq.Enumerable.ToList<object>(System.Linq.Enumerable.Except<object>(items, oldItems));
    System.Collections.Generic.List<object> remove = System.Linq.Enumerable.ToList<object>(System.Linq.Enumerable.Except<object>(oldItems, items));
    foreach (var o in addItems)
    {
        this.SelectedItems.Add(o);
    }
    foreach (var o in remove)
    {
        // Removal loops until no copy of the item is left in the list.
        while (this.SelectedItems.Contains(o))
        {
            this.SelectedItems.Remove(o);
        }
    }
}
/// <summary>
/// Adds the tag after the last existing tag.
/// </summary>
private void InsertTag(string text, object tag)
{
    this.InsertTag(this._elementEditor.Tags.Count, text, tag);
}
private void InsertTag(int index, string text, object tag)
{
    // Multiple and Extended insert at the requested position; any other mode clears all tags
    // first, so at most one tag remains.
    if (this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Multiple || this.SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Extended)
    {
        this._elementEditor.InsertTag(index, text, tag);
    }
    else
    {
        this._elementEditor.ClearTags();
        this._elementEditor.InsertTag(text, tag);
    }
}
public void UnselectAll()
{
    if (this._isLoaded)
    {
        this._elementCheckList.UnselectAll();
    }
    else
    {
        this._initSelectedState = SelectedState.UnSelectedAll;
    }
}
private string FormattedString(object value)
{
    // A ContentControl with non-null content shows that content's text; any other value, including
    // other controls, falls back to ToString.
    if (value is Windows.UI.Xaml.Controls.Control)
    {
        var content = value as Windows.UI.Xaml.Controls.ContentControl;
        if (content != null && content.Content != null)
        {
            return content.Content.ToString();
        }
        else
        {
            return value.ToString();
        }
    }
    else
    {
        return value.ToString();
    }
}
private void UpdateTags(System.Collections.Generic.IList<object> removeItems, System.Collections.Generic.IList<object> addedItems)
{
    // The flag stays set for the whole update so the editor's own tag events do not feed back into
    // the selection.
    this._isUpdatingTags = true;
    if (this._elementEditor != null)
    {
        // A snapshot is iterated because tags are removed from the live collection afterwards.
        C1Tag[] tags = new C1Tag[this._elementEditor.Tags.Count];
        this._elementEditor.Tags.CopyTo(tags, 0);
        System.Collections.Generic.List<C1Tag> removetags = new System.Collections.Generic.List<C1Tag>();
        foreach (C1Tag tag in tags)
        {
            object tagItem = tag.Tag;
            if (!this.SelectedItems.Contains(tagItem))
            {
                // A tag for an unselected item is removed only if its item is null, was just
                // deselected, or no longer exists in Items; otherwise it is kept.
                if (tagItem == null || removeItems.Contains(tagItem) || !this.Items.Contains(tagItem))
                {
                    removetags.Add(tag);
                }
            }
        }
        foreach (C1Tag tag in removetags)
        {
            this._elementEditor.RemoveTag(tag);
        }
        foreach (var item in addedItems)
        {
            if (!this.ContainsInTags(item))
            {
                // With a limit set, a tag is added only for items that are still selected after
                // trimming; with no limit (negative), every added item gets a tag.
                if (this.MaxSelectedItems < 0 || this.SelectedItems.Contains(item))
                {
                    this.InsertTag(item);
                }
            }
        }
    }
    this._isUpdatingTags = false;
}
private void InsertTag(object item)
{
    C1CheckListItem listItem;
    // With DisplayMemberPath, the member is read from the item, or from the content of a
    // C1CheckListItem container; the original item is always stored as the tag's data.
    if (!string.IsNullOrEmpty(this.DisplayMemberPath))
    {
        object obj = item;
        listItem = (item as C1CheckListItem);
        if (listItem != null)
        {
            obj = (listItem as Windows.UI.Xaml.Controls.ContentControl).Content;
        }
        this.InsertTag(this.FormattedString(obj.GetPropertyValue(this.DisplayMemberPath)), item);
    }
    else
    {
        listItem = (item as C1CheckListItem);
        if (listItem != null)
        {
            // Without a path, a container with null content gets an empty-text tag instead of
            // failing on ToString.
            if ((listItem as Windows.UI.Xaml.Controls.ContentControl).Content == null)
            {
                this.InsertTag(this.FormattedString(""), item);
            }
            else
            {
                this.InsertTag(this.FormattedString((listItem as Windows.UI.Xaml.Controls.ContentControl).Content.ToString()), item);
            }
        }
        else
        {
            this.InsertTag(this.FormattedString(item), item);
        }
    }
}
private void UpdateDropDownWidth()
{
    // Only an unset (NaN) DropdownWidth makes the drop-down follow the control's actual width; an
    // explicit width is left alone.
    if (this._elementDropDown != null && double.IsNaN(this.DropdownWidth))
    {
        this._elementDropDown.SetValue(C1DropDownButton.DropDownWidthProperty, this.ActualWidth);
    }
}
private bool ContainsInTags(object obj)
{
    for (int index = 0; index < this._elementEditor.Tags.Count; index++)
    {
        // Matching uses Equals on each tag's stored item, not the tag's text.
        if (this._elementEditor.Tags[index].Tag.Equals(obj))
        {
            return true;
        }
    }
    return false;
}
private void Filter()
{
    // Leading spaces are removed, so "  ap" filters as "ap"; text of only spaces leads to no
    // filter run.
    _filterText = this._filterText.TrimStart(' ');
    // Both AutoSuggestMode and AutoCompleteMode must be something other than None for suggestions
    // to be built.
    if (!string.IsNullOrEmpty(this._filterText) && this.AutoSuggestMode != C1.Xaml.Input.SuggestMode.None && this.AutoCompleteMode != C1.Xaml.Input.AutoCompleteMode.None)
    {
        // Any running filter is cancelled before a new one starts, so at most one filter task is
        // tracked.
        CancelFilter();
        this._filterTask = System.Threading.Tasks.Task.Factory.StartNew(Filtering, this._filterCancellationToken.Token);
    }
}
private async void Filtering()
{
    
    // All work runs on the UI dispatcher at low priority, because it reads Items and creates or
    // changes UI elements.
    await this.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Low, () =>
    {
        this._suggestItems.Clear();
        var item = this.Items;
        if (item != null && !string.IsNullOrEmpty(this._filterText))
        {
            foreach (var o in item)
            {
                // Items are only matched when ItemTemplate is null; with a template set, no
                // suggestions are produced.
                if (this.ItemTemplate == null)
                {
                    string str = this.ConvertToString(o);
                    bool flag = this.IsFilterItem(str, this._filterText);
                    // Items that are already selected are left out of the suggestions.
                    if (flag && !this.SelectedItems.Contains(o))
                    {
                        this._suggestItems.Add(HighlightingFilterText(str, this._filterText, o));
                    }
                }
            }
        }
        if (this._suggestItems.Count > 0)
        {
            this.ChangeVisualStateFilter(true);
            // Suggest mode copies the matches into the suggestion list and opens the drop-down
            // through DisplayDDL, so the suggestion list stays visible.
            if ((this.AutoCompleteMode & C1.Xaml.Input.AutoCompleteMode.Suggest) == C1.Xaml.Input.AutoCompleteMode.Suggest)
            {
                this._elementSuggestList.Items.Clear();
                foreach (var item2 in this._suggestItems)
                {
                    this._elementSuggestList.Items.Add(item2);
                }
                this.DisplayDDL(true);
            }
            if (this._isAllowSuggest && (this.AutoCompleteMode & C1.Xaml.Input.AutoCompleteMode.Append) == C1.Xaml.Input.AutoCompleteMode.Append)
            {
                //AppendMode Only support to suggest the item that in the beginning of data
                var firstSuggestItem = this._suggestItems.FirstOrDefault() as Windows.UI.Xaml.Controls.TextBlock;
                object firstSuggestTag = ((firstSuggestItem != null)?firstSuggestItem.Tag:null);
                string firstSuggestItemText = this.ConvertToString(firstSuggestTag);
                // The completion starts right after the typed text; for filter "ap" in Contains
                // mode on "Grapefruit", IndexOf gives 2, so the start is 4 and the length is 10 -
                // 4 = 6, appending "efruit".
                int suggestTipStart = this.AutoSuggestMode == C1.Xaml.Input.SuggestMode.StartsWith ? this._filterText.Length :
                    firstSuggestItemText.IndexOf(this._filterText, StringComparison.CurrentCultureIgnoreCase) + this._filterText.Length;
                int suggestLength = firstSuggestItemText.Length - suggestTipStart;
                if (this.DisplayMode == C1.Xaml.Input.DisplayMode.Tag)
                {
                    this._elementEditor.SetTagAppendText(firstSuggestItemText, suggestTipStart, suggestLength);
                }
                else
                {
                    this._elementEditor.SetTextAppendText(firstSuggestItemText, suggestTipStart, suggestLength, this._filterTagIndex);
                }
            }
        }
        else
        {
            // No matches: the check list comes back and the drop-down closes.
            this.ChangeVisualStateFilter(false);
            this.DisplayDDL(false);
        }
    });
}
/// <summary>
/// Splits the item text into runs at each case-insensitive match of the filter text; "banana" with
/// "an" gives "b", "an", "an", "a", with the two "an" runs highlighted. filterText must not be
/// empty, which Filtering makes sure of.
/// </summary>
private Windows.UI.Xaml.FrameworkElement HighlightingFilterText(string itemString, string filterText, object item)
{
    Windows.UI.Xaml.Controls.TextBlock tb = new Windows.UI.Xaml.Controls.TextBlock();
    tb.Text = string.Empty;
    // The Tag keeps the data item so selection and navigation can recover it later.
    tb.Tag = item;
    tb.Margin = new Windows.UI.Xaml.Thickness(5);
    int startPos = 0;
    while (true)
    {
        int pos = itemString.IndexOf(filterText, startPos, StringComparison.CurrentCultureIgnoreCase);
        if (pos < 0)
        {
            this.CreateRun(tb, false, itemString.Substring(startPos));
            break;
        }
        if (pos > startPos)
        {
            this.CreateRun(tb, false, itemString.Substring(startPos, pos - startPos));
        }
        this.CreateRun(tb, true, itemString.Substring(pos, filterText.Length));
        // The search continues after the match, so matches do not overlap.
        startPos = pos + filterText.Length;
    }
    return tb;
}
private void CreateRun(Windows.UI.Xaml.Controls.TextBlock tb, bool highlight, string text)
{
    Windows.UI.Xaml.Documents.Run run = new Windows.UI.Xaml.Documents.Run();
    run.Text = text;
    run.FontFamily = this.FontFamily;
    run.FontSize = this.FontSize;
    // Highlighted runs use HighlightColor and HighlightFontWeight; the other runs use the
    // control's foreground and normal weight.
    run.Foreground = highlight ? this.HighlightColor : this.Foreground;
    run.FontWeight = highlight ? this.HighlightFontWeight : Windows.UI.Text.FontWeights.Normal;
    tb.Inlines.Add(run);
}
private int MyIndexOf(object value)
{
    // Returns the index of the item matching value, or -1; null never matches.
    if (value == null)
    {
        return -1;
    }
    if (value.GetType() == typeof(string))
    {
        // An empty string only matches through a direct search when ItemsSource is set; without
        // one, FindString returns -1 for it.
        if (value.Equals(string.Empty) && this.ItemsSource != null)
        {
            return this.DoCircularSearch(item => string.Compare(item, (string)value, StringComparison.Ordinal) == 0);
        }
        else
        {
            return this.FindString((string)value, true, false);
        }
    }
    else
    {
        // Non-string values are compared with Equals against each item in order.
        for (int index = 0; index < this.Items.Count; index++)
        {
            if (this.Items[index].Equals(value))
            {
                return index;
            }
        }
        return -1;
    }
}
/// <summary>
/// Exact ordinal matching is tried first, then, if requested, an ordinal prefix match; empty input
/// always returns -1.
/// </summary>
private int FindString(string inputText, bool executeExactMatching, bool executeStartsWith)
{
    if (string.IsNullOrEmpty(inputText))
    {
        return -1;
    }
    if (executeExactMatching)
    {
        int matchIndex = -1;
        matchIndex = this.DoCircularSearch(item => string.Compare(item, inputText, StringComparison.Ordinal) == 0);
        if (matchIndex != -1)
        {
            return matchIndex;
        }
    }
    if (executeStartsWith)
    {
        return this.DoCircularSearch(item => item.StartsWith(inputText, StringComparison.Ordinal));
    }
    return -1;
}
internal int DoCircularSearch(System.Func<string, bool> doComparission)
{
    // The search starts at the selected index and wraps around: with 5 items and SelectedIndex 3,
    // the order is 3, 4, 0, 1, 2.
    var start = this.SelectedIndex == NOTHING_SELECTED_INDEX ? 0 : this.SelectedIndex;
    for (int i = 0; i < this.Items.Count; i++)
    {
        var index = Math.Max(0, start + i) % this.Items.Count;
        var item = this.Items[index];

        // Items are only compared when ItemTemplate is null; otherwise nothing matches and -1 is
        // returned.
        if (ItemTemplate == null)
        {
            var itemText = this.ConvertToString(item);
            if (doComparission(itemText))
            {
                return index;
            }
        }
    }
    return -1;
}
private string ConvertToString(object item)
{
    object obj;
    if (string.IsNullOrEmpty(this.DisplayMemberPath))
    {
        // Without DisplayMemberPath, a control item is read as a ContentControl and its Content is
        // used; a plain item is used as is.
        obj = item is Windows.UI.Xaml.Controls.Control ? (item as Windows.UI.Xaml.Controls.ContentControl).Content : item;
    }
    else
    {
        obj = item.GetPropertyValue(this.DisplayMemberPath);
    }
    // The value is already a string here, so FormattedString only returns its ToString.
    return this.FormattedString(obj.ToString());
}
private bool IsFilterItem(string itemText, string text)
{
    // StartsWith mode requires a prefix match; every other mode accepts the text anywhere in the
    // item. Both comparisons ignore case.
    return this.AutoSuggestMode != C1.Xaml.Input.SuggestMode.StartsWith ? itemText.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 : itemText.StartsWith(text, StringComparison.OrdinalIgnoreCase);
}
internal void CancelFilter()
{
    // The token is replaced only when the tracked task is still running; the task reference is
    // cleared in every case.
    if (_filterTask != null && _filterTask.Status == System.Threading.Tasks.TaskStatus.Running)
    {
        _filterCancellationToken.Cancel();
        _filterCancellationToken.Dispose();
        _filterCancellationToken = new System.Threading.CancellationTokenSource();
    }
    _filterTask = null;
}
private void NavitationSuggestItem(bool up)
{
    if (up)
    {
        // Up from -1 stays -1 and never goes below 0, so Up cannot remove the highlight once a
        // suggestion is highlighted.
        this._navitateSuggestIndex = this._navitateSuggestIndex >= 0 ? Math.Max(this._navitateSuggestIndex - 1, 0) : this._navitateSuggestIndex;
    }
    else
    {
        // Down is clamped to the last suggestion: with 3 suggestions, Down at index 2 stays at 2.
        this._navitateSuggestIndex = Math.Min(this._navitateSuggestIndex + 1, this._suggestItems.Count - 1);
    }
    // The old container is moved to the Navigated state before the new one goes to Navigating, so
    // only one suggestion shows the highlight.
    if (this._navitateItem != null)
    {
        C1.Xaml.VisualStateHelper.GoToState(this._navitateItem, "Navigated", true);
    }
    if (this._navitateSuggestIndex >= 0)
    {
        this._navitateItem = this._elementSuggestList.ItemContainerGenerator.ContainerFromIndex(this._navitateSuggestIndex) as C1.Xaml.Input.C1CheckListItem;
        if (this._navitateItem != null)
        {
            C1.Xaml.VisualStateHelper.GoToState(this._navitateItem, "Navigating", true);
        }
    }
    else
    {
        this._navitateItem = null;
    }
}
private void AddNavigationAppendText()
{
    // Previews the whole text of the highlighted suggestion (start 0, full length) in the editor,
    // for both tag and text display modes.
    if (this._navitateItem != null)
    {
        var tb = this._navitateItem.Content as Windows.UI.Xaml.Controls.TextBlock;
        string tag = this.ConvertToString(tb.Tag);
        if (this.DisplayMode == C1.Xaml.Input.DisplayMode.Tag)
        {
            this._elementEditor.SetTagAppendText(tag, 0, tag.Length);
        }
        else
        {
            this._elementEditor.SetTextAppendText(tag, 0, tag.Length, this._filterTagIndex);
        }
    }
}
/// EVENT: SelectionChanged 
public event System.EventHandler<Windows.UI.Xaml.Controls.SelectionChangedEventArgs> SelectionChanged;
/// <summary>
/// Provides handling for the <see cref="SelectionChanged"/> event.
/// </summary>
/// <param name="sender">The sender.</param>
/// <param name="e">A <see cref="Windows.UI.Xaml.Controls.SelectionChangedEventArgs"/> that contains the event data.</param>
protected virtual void OnSelectionChanged(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
{
    // The event is raised with this control as sender, even though the check list started the
    // change.
    if (this.SelectionChanged != null)
    {
        this.SelectionChanged(this, e);
    }
}
protected void ChangeVisualStateHeaderFormat(bool useTransitions)
{
    // Picks ShowHeaderFormat or HideHeaderFormat from IsHeaderFormatVisible.
    if (IsHeaderFormatVisible)
    {
        C1.Xaml.VisualStateHelper.GoToState(this, "ShowHeaderFormat", useTransitions);
    }
    else
    {
        C1.Xaml.VisualStateHelper.GoToState(this, "HideHeaderFormat", useTransitions);
    }
}
protected void ChangeVisualStateCommon(bool useTransitions)
{
    // Disabled takes priority; when enabled, either IsMouseOver or ForceMouseOver selects
    // MouseOver.
    if (this.IsEnabled)
    {
        if (!this.IsMouseOver && !this.ForceMouseOver)
        {
            C1.Xaml.VisualStateHelper.GoToState(this, "Normal", useTransitions);
        }
        else
        {
            C1.Xaml.VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
        }
    }
    else
    {
        C1.Xaml.VisualStateHelper.GoToState(this, "Disabled", useTransitions);
    }
}
private void ChangeVisualStateFilter(bool showFilterList)
{
    // The two lists share the drop-down, and exactly one of them is visible after each call.
    if (showFilterList)
    {
        this._elementSuggestList.Visibility = Windows.UI.Xaml.Visibility.Visible;
        this._elementCheckList.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
    }
    else
    {
        this._elementCheckList.Visibility = Windows.UI.Xaml.Visibility.Visible;
        this._elementSuggestList.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
    }
}
private void InitializeEditorPart()
{
    this._elementEditor.TagRemoved += new Windows.UI.Xaml.RoutedEventHandler(this.Editor_TagRemoved);
    this._elementEditor.Editing += new TagEidtorEditingEventHandler(this.Editor_Editing);
    this._elementEditor.TagInserted += new Windows.UI.Xaml.RoutedEventHandler(this.Editor_TagInserted);
    this._elementEditor.TagExited += new Windows.UI.Xaml.RoutedEventHandler(this.Editor_TagExited);
    this._elementEditor.TagUpdating += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.Editor_TagUpdating);
    this._elementEditor.TagInserting += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.Editor_TagInserting);
    this._elementEditor.TagsReset += new Windows.UI.Xaml.RoutedEventHandler(this.Editor_TagsReset);
    // handledEventsToo is true, so keys the editor marks as handled still reach OnKeyDown.
    this.AddHandler(Windows.UI.Xaml.UIElement.KeyDownEvent, new Windows.UI.Xaml.Input.KeyEventHandler(this.OnKeyDown), true);
    // A one-way binding passes the limit down to the editor so it stays in step with
    // MaxSelectedItems.
    this._elementEditor.SetBinding(C1TagEditor.MaxSelectedItemsProperty, new Windows.UI.Xaml.Data.Binding()
    {
        Path = new Windows.UI.Xaml.PropertyPath("MaxSelectedItems"),
        Source = this,
        Mode = Windows.UI.Xaml.Data.BindingMode.OneWay,
    });
    // Text follows the editor's Text through this binding.
    this.SetBinding(C1MultiSelect.TextProperty, new Windows.UI.Xaml.Data.Binding().From(this._elementEditor, x => x.Text));
}
private void InitializeDropDownPart()
{
    // Sizes the drop-down once at template time; OnSizeChanged keeps it in step afterwards.
    this.UpdateDropDownWidth();
}
private void UserControl_IsEnabledChanged(object sender, Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
{
    // Disabling clears IsMouseOver so the control does not return to MouseOver when it is
    // re-enabled.
    if (!this.IsEnabled)
    {
        this.IsMouseOver = false;
    }
    this.ChangeVisualStateCommon(true);
}
}
}
