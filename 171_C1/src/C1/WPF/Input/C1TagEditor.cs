/*
 * Implements a WPF control that keeps an observable collection of C1Tag items in step with the
 * editor text box supplied by its template. In Tag mode the tag controls sit in the container
 * panel in collection order, ahead of a last child that is never removed, and typing the Separator
 * or pressing Enter turns editor text into tags. In Text mode the tags appear only as one
 * separator-joined string in the editor, and edits to that string are mapped back onto the
 * collection. Every collection change passes through Tags_CollectionChanged, which hooks or
 * unhooks the tag, moves its control and then refreshes the editor, Text, placeholder and
 * read-only state. Editor_TextChanged handles typing, and the _internalChangingText and
 * _settingAppendText flags mark writes the control makes itself so that handler does not treat
 * them as user input. The template parts are fetched in OnApplyTemplate and hooked in
 * InitializeUI, and most editor operations expect that to have run.
 */
using C1.WPF.Core;
using C1.WPF.Input.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Input
{
    /// <summary>
    /// Represents a control that provides a text box interface for managing tags.
    /// </summary>
    [C1.CodeGeneration.C1Control(GenerateCommonApi = true)]
    [C1.CodeGeneration.C1TemplatePart(Name = "Container", Type = typeof(C1WrapPanel))]
    [C1.CodeGeneration.C1TemplatePart(Name = "Editor", Type = typeof(C1TextBoxBase))]
    [C1.CodeGeneration.C1TemplatePart(Name = "TagScrollViewer", Type = typeof(ScrollViewer))]
    [StyleTypedProperty(Property = nameof(TagStyle), StyleTargetType = typeof(C1Tag))]
    [TemplatePart(Name = "Container", Type = typeof(C1WrapPanel))]
    [TemplatePart(Name = "Editor", Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = "TagScrollViewer", Type = typeof(ScrollViewer))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    public class C1TagEditor : C1View
    {
        #region fields

        /// <summary>
        /// Arms removal by Delete or Back. Editor_TextChanged clears it whenever the editor holds
        /// text. RemoveLastTag removes a tag only when the editor is empty and this flag is already
        /// set. Otherwise it just sets the flag, so a key press that finds the editor empty with
        /// the flag cleared arms it, and a later press removes the last tag.
        /// </summary>
        private bool _alreadyEmptyEditor = true;
        /// <summary>
        /// Set while the control itself rewrites the editor or inserts tags. While it is set,
        /// Editor_TextChanged keeps the previous _editorPosition and _tempEditorText, and it does
        /// not raise Editing or call UpdateText.
        /// </summary>
        private bool _internalChangingText;
        /// <summary>
        /// In Text mode, holds the index of the separator-delimited segment that holds the caret,
        /// or -1 when the caret lies past the last non-empty segment. In Tag mode it is always -1.
        /// </summary>
        private int _editorPosition = -1;
        /// <summary>
        /// While set, Editor_TextChanged returns at once. Code that writes a separator or a
        /// selection into the editor sets it so that write is not parsed as typing.
        /// </summary>
        private bool _settingAppendText;
        /// <summary>
        /// The text under edit. In Tag mode it is the whole editor text. In Text mode it is the
        /// segment at _editorPosition, or empty when that position is -1.
        /// </summary>
        private string _tempEditorText;
        /// <summary>
        /// The tag between its BeginEdit and EndEdit events. While it is non-null, SetTagAppendText
        /// and IsDeletingText act on that tag instead of the editor.
        /// </summary>
        private C1Tag _currentEditTag;
        /// <summary>
        /// The editor's selection start as last recorded by Editor_SelectionChanged. IsDeletingText
        /// compares against it.
        /// </summary>
        private int _prevSelectionStart;

        [C1.CodeGeneration.C1DependencyProperty]
        private Visibility _focusCuesVisibility = Visibility.Collapsed;

        [C1.CodeGeneration.C1DependencyProperty]
        private string _placeholder;

        [C1.CodeGeneration.C1DependencyProperty]
        private Style _tagStyle;

        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _mouseOverBorderBrush;

        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _focusBrush;

        /// <summary>
        /// The last editor text that Editor_TextChanged handled. A TextChanged that reports the
        /// same text again is dropped.
        /// </summary>
        private string _preText = string.Empty;
        #endregion

        #region DependencyProperty

        /// <summary>
        /// Gets or sets the tags collection.
        /// </summary>
        public ObservableCollection<C1Tag> Tags
        {
            // The collection is created and subscribed to once in InitializeModel. Each add,
            // remove, replace and reset therefore reaches Tags_CollectionChanged, which keeps the
            // container, the editor and Text in step with it.
            get { return (ObservableCollection<C1Tag>)GetValue(TagsProperty); }
            internal set { SetValue(TagsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Tags"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TagsProperty = DependencyProperty.Register(
            nameof(Tags),
            typeof(ObservableCollection<C1Tag>),
            typeof(C1TagEditor),
            new PropertyMetadata(null));

        [C1.CodeGeneration.C1DependencyProperty]
        private string _text = string.Empty;

        /// <summary>
        /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyPropertyEx.Register<C1TagEditor, Visibility>(nameof(FocusCuesVisibility),
            Visibility.Collapsed,
            null,
            (C1TagEditor c, Visibility o, Visibility n) => { });

        /// <summary>
        /// Identifies the <see cref="Placeholder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty = DependencyPropertyEx.Register<C1TagEditor, string>(nameof(Placeholder),
            null,
            null,
            (C1TagEditor c, string o, string n) => { });

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<C1TagEditor, string>(nameof(Text),
            string.Empty,
            null,
            (C1TagEditor c, string o, string n) => { });

        /// <summary>
        /// Used both to split the editor text into segments and to join tag contents back into
        /// text. OnSeparatorChanged rejects an empty value.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private string _separator = ", ";

        /// <summary>
        /// Identifies the <see cref="Separator"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorProperty = DependencyPropertyEx.Register<C1TagEditor, string>(nameof(Separator),
            ", ",
            null,
            (C1TagEditor c, string o, string n) => { c.OnSeparatorChanged(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private DisplayMode _displayMode = DisplayMode.Tag;

        /// <summary>
        /// Identifies the <see cref="DisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyPropertyEx.Register<C1TagEditor, DisplayMode>(nameof(DisplayMode),
            DisplayMode.Tag,
            null,
            (C1TagEditor c, DisplayMode o, DisplayMode n) => { c.OnDisplayModeChanged(); });

        /// <summary>
        /// Identifies the <see cref="TagStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TagStyleProperty = DependencyPropertyEx.Register<C1TagEditor, Style>(nameof(TagStyle),
            null,
            null,
            (C1TagEditor c, Style o, Style n) => { });

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _tagWrapping = true;

        /// <summary>
        /// Identifies the <see cref="TagWrapping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TagWrappingProperty = DependencyPropertyEx.Register<C1TagEditor, bool>(nameof(TagWrapping),
            true,
            null,
            (C1TagEditor c, bool o, bool n) => { c.OnTagWrappingChanged(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _isEditable = true;

        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyPropertyEx.Register<C1TagEditor, bool>(nameof(IsEditable),
            true,
            null,
            (C1TagEditor c, bool o, bool n) => { c.OnIsEditableChanged(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _isTagEditable = true;

        /// <summary>
        /// Identifies the <see cref="IsTagEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTagEditableProperty = DependencyPropertyEx.Register<C1TagEditor, bool>(nameof(IsTagEditable),
            true,
            null,
            (C1TagEditor c, bool o, bool n) => { });

        /// <summary>
        /// Any value of zero or less means no limit, because UpdateTextReadOnlyStatus only acts
        /// when this is greater than zero.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private int _maxSelectedItems = -1;

        /// <summary>
        /// Identifies the <see cref="MaxSelectedItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectedItemsProperty = DependencyPropertyEx.Register<C1TagEditor, int>(nameof(MaxSelectedItems),
            -1,
            null,
            (C1TagEditor c, int o, int n) => { c.OnMaxSelectedItemsChanged(); });

        /// <summary>
        /// Bound one-way to the editor's IsReadOnly in InitializeUI. UpdateTextReadOnlyStatus
        /// recomputes it whenever the tag count, IsEditable or MaxSelectedItems changes, so the
        /// default only holds until then.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _isTextReadOnly = true;

        /// <summary>
        /// Identifies the <see cref="IsTextReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTextReadOnlyProperty = DependencyPropertyEx.Register<C1TagEditor, bool>(nameof(IsTextReadOnly),
            true,
            null,
            (C1TagEditor c, bool o, bool n) => { c.OnIsTextReadOnlyChanged(); });

        /// <summary>
        ///  Identifies the <see cref="MouseOverBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty = DependencyPropertyEx.Register<C1TagEditor, Brush>(nameof(MouseOverBorderBrush),
            null,
            null,
            (C1TagEditor c, Brush o, Brush n) => { });

        /// <summary>
        ///  Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1TagEditor, Brush>(nameof(FocusBrush),
            null,
            null,
            (C1TagEditor c, Brush o, Brush n) => { });

        #endregion DependencyProperty
        /// <summary>
        /// Appends a tag at the end of Tags. In Tag mode, InsertTagInternal also empties the
        /// editor. In Text mode, the collection change rewrites the editor to the joined tag text,
        /// and then a Separator is appended so the next typed text starts a new segment. For
        /// example, with tags "a" and "b" the editor ends as "a, b, " with the caret at the end.
        /// </summary>
        public void InsertTag(string text, object tag = null)
        {
            if (DisplayMode == DisplayMode.Tag)
            {
                InsertTagInternal(Tags.Count, text, tag);
            }
            else
            {
                InsertTextInternal(Tags.Count, text, tag);
                // Before the template is applied there is no editor, so only the collection is
                // updated.
                if (!IsUIInitialized)
                {
                    return;
                }

                // The flag makes Editor_TextChanged ignore the appended separator, so it is not
                // read as a new, empty segment.
                _settingAppendText = true;
                _elementEditor.Text = _elementEditor.Text + Separator;
                _settingAppendText = false;

                _elementEditor.Select(_elementEditor.Text.Length, 0);
            }
        }

        /// <summary>
        /// Places a tag at index. In Text mode the tag already at index is removed first, so the
        /// call replaces it. When index equals Tags.Count nothing is removed, and the new tag is
        /// appended.
        /// </summary>
        public void InsertTag(int index, string text, object tag = null)
        {
            if (DisplayMode == DisplayMode.Tag)
            {
                InsertTagInternal(index, text, tag);
            }
            else
            {
                // The removal raises its own collection change and editor rewrite before the new
                // tag is inserted.
                RemoveTagAtInternal(index);
                InsertTextInternal(index, text, tag);
                if (_elementEditor != null)
                {
                    _elementEditor.Select(_elementEditor.Text.Length, 0);
                }
            }
        }

        #region Public method
        /// <summary>
        /// Inserts at index without removing anything, unlike the Text-mode path of InsertTag. It
        /// does nothing in Tag mode. The caret is moved to the end of the rewritten editor text.
        /// </summary>
        public void InsertNewTextTag(int index, string text, object tag = null)
        {
            if (DisplayMode != DisplayMode.Text)
            {
                return;
            }

            InsertTextInternal(index, text, tag);
            _elementEditor?.Select(_elementEditor.Text.Length, 0);
        }

        /// <summary>
        /// An index outside 0..Tags.Count-1 is ignored.
        /// </summary>
        public void RemoveTagAt(int index)
        {
            RemoveTagAtInternal(index);
        }

        /// <summary>
        /// A null tag, or one not in Tags, is ignored.
        /// </summary>
        public void RemoveTag(C1Tag tag)
        {
            RemoveTagInternal(tag);
        }

        /// <summary>
        /// Removes from the last index down. Each removal raises a separate Remove notification
        /// rather than one Reset, and the indices still to be visited stay valid as the list
        /// shrinks.
        /// </summary>
        public void ClearTags()
        {
            for (int i = Tags.Count - 1; i >= 0; i--)
            {
                RemoveTagAtInternal(i);
            }
        }

        /// <summary>
        /// Text mode only. Replaces the editor text with the separator-joined tag contents. With
        /// tags "a" and "b" and separator ", ", the editor becomes "a, b".
        /// </summary>
        public void UpdateTextFromTags()
        {
            if (DisplayMode == DisplayMode.Text && _elementEditor != null)
            {
                // Keeps Editor_TextChanged from treating the rewrite as a user edit and
                // recomputing the edit position from it.
                _internalChangingText = true;
                // The caret offset is carried over by number, so after the rewrite it stays at the
                // same character count from the start, not in the same segment.
                int caretIndex = _elementEditor.SelectionStart;
                _elementEditor.Text = GetTextFromTags();
                _elementEditor.Select(caretIndex, 0);
                _internalChangingText = false;
            }
        }

        /// <summary>
        /// Matches with string.Equals(object), so only a tag whose Content is a string with exactly
        /// the same characters counts. Case matters, and non-string content never matches. A null
        /// text throws.
        /// </summary>
        public bool ContainsTag(string text)
        {
            foreach (C1Tag tag in Tags)
            {
                if (text.Equals(tag.Content))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Assigns the editor text with no internal flag set, so Editor_TextChanged processes it
        /// like typing. It requires the template to have been applied.
        /// </summary>
        public void SetEditorText(string text)
        {
            _elementEditor.Text = text;
        }

        public string GetEditorText()
        {
            return _elementEditor.Text;
        }

        /// <summary>
        /// Writes the editor text as an internal change and moves the caret to the end.
        /// Editor_TextChanged still parses it but leaves the edit position, the Editing event and
        /// Text alone.
        /// </summary>
        internal void UpdateEditorText(string text)
        {
            _internalChangingText = true;
            _elementEditor.Text = text;
            _elementEditor.Select(_elementEditor.Text.Length, 0);
            _internalChangingText = false;
        }


        /// <summary>
        /// Replaces the tag at index by removing it and then inserting new content. TagRemoved is
        /// raised first, then TagInserting. If a TagInserting handler cancels, the index is left
        /// with the old tag removed and no new one in its place.
        /// </summary>
        internal void UpdateCurrentTag(string text, object tag, int index)
        {
            RemoveTagAt(index);
            Insert(index, text, tag);
        }

        /// <summary>
        /// Returns an empty string when Tags is null. A tag with null Content contributes an empty
        /// string between separators.
        /// </summary>
        internal string GetTextFromTags()
        {
            if (Tags == null)
            {
                return string.Empty;
            }

            // Interpolation calls ToString on non-string content. Tags "x" and "y" with separator
            // "; " give "x; y".
            return string.Join(Separator, Tags.Select(tag => $"{tag.Content}"));
        }

        #endregion


        #region Register Events
        /// <summary>
        /// Occurs when the text of the editor changes.
        /// </summary>
        public event TagEditorEditingEventHandler Editing;

        /// <summary>
        /// Raises the <see cref="Editing"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnEditing(object sender, TagEditorEditingEventArgs e)
        {
            if (Editing != null)
            {
                Editing(sender, e);
            }
        }

        /// <summary>
        /// Occurs when a tag is inserted.
        /// </summary>
        public event RoutedEventHandler TagInserted;

        /// <summary>
        /// Raises the <see cref="TagInserted"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnTagInserted(object sender, RoutedEventArgs e)
        {
            if (TagInserted != null)
            {
                TagInserted(sender, e);
            }
        }

        /// <summary>
        /// Occurs when a tag is updating.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> TagUpdating;

        /// <summary>
        /// Raises the <see cref="TagUpdating"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnTagUpdating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TagUpdating != null)
            {
                TagUpdating(sender, e);
            }
        }

        /// <summary>
        /// Occurs before a tag is inserted.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> TagInserting;

        /// <summary>
        /// Raises the <see cref="TagInserting"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnTagInserting(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Raised by Insert with the new, not yet added tag as sender. Setting Cancel keeps
            // that tag out of the collection, and Insert then returns false.
            if (TagInserting != null)
            {
                TagInserting(sender, e);
            }
        }

        /// <summary>
        /// Occurs when a tag is remove.
        /// </summary>
        public event RoutedEventHandler TagRemoved;

        /// <summary>
        /// Raises the <see cref="TagRemoved"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnTagRemoved(object sender, RoutedEventArgs e)
        {
            if (TagRemoved != null)
            {
                TagRemoved(sender, e);
            }
        }

        /// <summary>
        /// Occurs when editing of a tag ends.
        /// </summary>
        public event RoutedEventHandler TagExited;

        /// <summary>
        /// Raises the <see cref="TagExited"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnTagExited(object sender, RoutedEventArgs e)
        {
            if (TagExited != null)
            {
                TagExited(sender, e);
            }
        }

        /// <summary>
        /// Occurs after the tags are reset.
        /// </summary>
        public event RoutedEventHandler TagsReset;

        /// <summary>
        /// Raises the <see cref="TagsReset"/> event.
        /// </summary>
        /// <param name="sender">My sender info</param>
        /// <param name="e">Instance containing the event data.</param>
        protected virtual void OnTagsReset(object sender, RoutedEventArgs e)
        {
            if (TagsReset != null)
            {
                TagsReset(sender, e);
            }
        }
        #endregion Register Events

        /// <summary>
        /// Finds which segment holds the caret by adding each segment's length plus the separator
        /// length until the running total passes SelectionStart. A trailing empty segment, left by
        /// a text ending in the separator, is not counted. With "ab, cd" and separator ", ", caret
        /// 3 gives 0 and caret 4 gives 1. With "ab, " and the caret at 4, the result is -1.
        /// </summary>
        private int FindTextEditPosition(string[] inputTags)
        {
            int totalTagLen = 0;
            // Text mode splits without dropping empty entries, so the array always has at least
            // one element and Last is safe here.
            var validCount = string.IsNullOrEmpty(inputTags.Last()) ? inputTags.Length - 1 : inputTags.Length;
            for (int i = 0; i < validCount; i++)
            {
                totalTagLen += inputTags[i].Length + Separator.Length;
                if (totalTagLen > _elementEditor.SelectionStart)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Maps -1, or any index outside the array, to an empty string.
        /// </summary>
        private string FindEditText(string[] inputTags, int position)
        {
            if (position >= 0 && position < inputTags.Length)
            {
                return inputTags[position];
            }
            return string.Empty;
        }

        /// <summary>
        /// Tag mode only. It acts only when the typed text ends with the separator. For example,
        /// typing "x, " adds tag "x", and InsertTag then empties the editor.
        /// </summary>
        private void InsertTagAfterTypeSeparator(string[] inputTags)
        {
            // If every segment is already a tag, InsertTag is never called, and the text stays in
            // the editor.
            if (_tempEditorText.EndsWith(Separator))
            {
                foreach (string tag in inputTags)
                {
                    if (!ContainsTag(tag))
                    {
                        InsertTag(tag, null);
                    }
                }
                // Set so that a Back pressed right after a tag is committed removes the last tag
                // without a second press.
                _alreadyEmptyEditor = true;
            }
        }

        /// <summary>
        /// Maps a Text-mode edit onto Tags by comparing the segments with the current tag texts.
        /// Returns null when it has rebuilt or changed the tags itself, and the caller then stops.
        /// Returns true when tags were removed, and the caller then clears _tempEditorText. Returns
        /// false when the tags were left as they were, for example while typing inside a segment,
        /// which is only committed by Enter.
        /// </summary>
        private bool? SynchronizationTagInTextMode(string[] inputTags)
        {
            // Except is a set difference, so repeated texts count once in newTag and deleteTag.
            string[] tags = ConvertTagsToTextArray();
            string[] newTag = inputTags.Except(tags).ToArray();
            string[] deleteTag = tags.Except(inputTags).ToArray();
            // An empty string listed last in newTag comes from a trailing separator and is not
            // counted as a new tag.
            int newTagCount = newTag.Length != 0 ? (string.IsNullOrEmpty(newTag.Last()) ? newTag.Length - 1 : newTag.Length) : 0;
            int inputTagCount = string.IsNullOrEmpty(inputTags.Last()) ? Math.Max(inputTags.Length - 1, 0) : inputTags.Length;

            // More than one new or removed text means a bulk edit, such as a paste, a
            // multi-segment deletion or two segments merged by deleting part of a separator.
            if (newTagCount > 1 || deleteTag.Length > 1)
            {
                int selectionStart = _elementEditor.SelectionStart;
                // Merge case. For "ab, cd" edited to "ab,cd", newTag is "ab,cd" and deleteTag is
                // "ab" and "cd". Both contain checks match, and the later one wins, so the tag
                // "cd" is removed. The collection change then rewrites the editor to "ab".
                if (newTagCount == 1 && deleteTag.Length == 2)
                {
                    string restoreKey = null;
                    if (newTag[0].Contains(deleteTag[1]))
                    { restoreKey = deleteTag[0]; }
                    if (newTag[0].Contains(deleteTag[0]))
                    { restoreKey = deleteTag[1]; }
                    if (restoreKey != null)
                    {
                        RemoveTagInternal(FindTagFromText(restoreKey));
                        _elementEditor.SelectionStart = Math.Max(0, selectionStart);
                        return null;
                    }
                }
                // Otherwise the tags are rebuilt from scratch. Clear raises Reset, and each
                // distinct segment is then appended in order, skipping any that are already tags.
                Tags.Clear();
                for (int i = 0; i < inputTagCount; i++)
                {
                    if (!ContainsTag(inputTags[i]))
                    {
                        if (!InsertTextInternal(Tags.Count, inputTags[i]))
                        {
                            // A segment refused by TagInserting is left out of the rewritten
                            // editor text, so the caret moves back by its length.
                            selectionStart -= inputTags[i].Length;
                        }
                    }
                }
                _elementEditor.SelectionStart = Math.Max(0, selectionStart);
                return null;
            }
            else if (inputTagCount > Tags.Count && _editorPosition == -1 && string.IsNullOrEmpty(_tempEditorText))
            {
                // One more segment than tags, with the caret past the last separator, means a tag
                // was just finished by typing the separator. For example, in "a, b, " with tag "a"
                // and the caret at 6, "b" is added.
                if (!ContainsTag(newTag[0]))
                {
                    // The previous value is restored afterwards rather than cleared, so a caller
                    // that already set the flag keeps it. While it is set, the separator append
                    // and truncation below are ignored by Editor_TextChanged.
                    bool originalValue = _settingAppendText;
                    _settingAppendText = true;
                    int selectionStart = _elementEditor.SelectionStart;
                    if (InsertTextInternal(Tags.Count, newTag[0]))
                    {
                        _elementEditor.Text = _elementEditor.Text + Separator;
                        selectionStart += Separator.Length;
                    }
                    else
                    {
                        // On refusal, the segment and its separator are cut from the editor. For
                        // example, "a, b, " with the caret at 6 and "b" refused: 6-1-2=3, and
                        // Remove(3) leaves "a, ".
                        selectionStart -= newTag[0].Length;
                        selectionStart -= Separator.Length;
                        _elementEditor.Text = _elementEditor.Text.Remove(selectionStart);
                    }
                    _elementEditor.SelectionStart = selectionStart;
                    _settingAppendText = originalValue;
                }
            }
            else if (inputTagCount < Tags.Count && deleteTag.Length > 0)
            {
                // Fewer segments than tags means text was deleted. Each missing text is looked up
                // again in the current tags before removal, because earlier removals shift the
                // indices.
                foreach (string item in deleteTag)
                {
                    int deleteTagIndex = ConvertTagsToTextArray().ToList().FindIndex(text => text == item);
                    if (deleteTagIndex >= 0)
                    {
                        RemoveTagAtInternal(deleteTagIndex);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing before the template is applied. The OnApplyTemplate path calls it again
        /// through InitializeUI.
        /// </summary>
        private void UpdateTagWrapping()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            if (TagWrapping)
            {
                _elementTagScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                _elementTagScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                // NaN lets the container size itself to its content, so wrapped rows grow
                // vertically and the scroll viewer scrolls them.
                _elementContainer.Height = double.NaN;
            }
            else
            {
                _elementTagScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                _elementTagScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                // Without wrapping, tags stay on one row that scrolls horizontally, and the
                // editor's width is no longer capped.
                _elementEditor.MaxWidth = double.PositiveInfinity;
            }
        }

        #region Data Operating
        /// <summary>
        /// Unhooks the tag here and again in Tags_CollectionChanged. Removing a .NET event handler
        /// that is no longer attached has no effect, so the second pass changes nothing.
        /// </summary>
        private void RemoveTagInternal(C1Tag tag)
        {
            if (tag == null)
            {
                return;
            }

            if (Tags.Contains(tag))
            {
                RemoveBindings(tag);
                Tags?.Remove(tag);
            }
            
        }

        /// <summary>
        /// Indexes outside the collection and null entries are skipped. A null entry stays in the
        /// collection.
        /// </summary>
        private void RemoveTagAtInternal(int index)
        {
            if (index < 0 || index >= Tags.Count)
                return;

            var tag = Tags[index];
            if (tag != null)
            {
                RemoveBindings(tag);
                Tags?.RemoveAt(index);
            }
        }

        /// <summary>
        /// Valid indexes run from 0 to Tags.Count inclusive, so Tags.Count appends. Out-of-range
        /// indexes return false without raising TagInserting. It does not check for duplicates, so
        /// callers test ContainsTag first.
        /// </summary>
        private bool Insert(int index, string text, object tag = null)
        {
            bool needInsert = false;
            if (index >= 0 && index <= Tags.Count)
            {
                // When no tag object is given, the text itself is stored as the tag's Tag value.
                C1Tag newTag = new C1Tag() { Content = text, Tag = tag ?? text };
                System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                // The tag goes to TagInserting before it has bindings or a parent. Those are added
                // in Tags_CollectionChanged once the insertion happens.
                OnTagInserting(newTag, args);
                if (!args.Cancel)
                {
                    Tags.Insert(index, newTag);
                    needInsert = true;
                }
            }
            return needInsert;
        }

        /// <summary>
        /// Inserts under _internalChangingText, so the editor rewrite caused by the collection
        /// change is not parsed as typing. Returns whether the tag was actually added.
        /// </summary>
        private bool InsertTextInternal(int index, string text, object tag = null)
        {
            _internalChangingText = true;
            bool needInsert = Insert(index, text, tag);
            _internalChangingText = false;
            return needInsert;
        }

        /// <summary>
        /// Empties the editor before inserting, so the committed text disappears even if a
        /// TagInserting handler cancels the insertion.
        /// </summary>
        private void InsertTagInternal(int index, string text, object tag)
        {
            _internalChangingText = true;
            if (_elementEditor != null)
            {
                _elementEditor.Text = "";
            }
            Insert(index, text, tag);
            _internalChangingText = false;
        }

        /// <summary>
        /// Writes text and a selection, given as start and length, into whichever editor is active:
        /// the tag being edited, or else the main editor. The flag keeps Editor_TextChanged from
        /// reacting to the write.
        /// </summary>
        internal void SetTagAppendText(string text, int start, int length)
        {
            _settingAppendText = true;
            if (_currentEditTag == null)
            {
                _elementEditor.Text = text;
                _elementEditor.Select(start, length);
            }
            else
            {
                _currentEditTag.SetAppendText(text, start, length);
            }
            _settingAppendText = false;
        }

        /// <summary>
        /// Replaces the segment at postion with text and turns start, an offset inside that
        /// segment, into an absolute editor offset. For "ab, cd, ef" with postion 2 and start 3,
        /// start becomes 3+2+2+2*2=11. postion must be below the number of non-empty segments.
        /// </summary>
        internal void SetTextAppendText(string text, int start, int length, int postion)
        {
            _settingAppendText = true;
            // Empty segments are dropped here, so the rejoined text keeps no trailing separator.
            string[] result = _elementEditor.Text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            _tempEditorText = text;
            if (result.Length > 0)
            {
                // _tempEditorText now holds the new segment text. _editorPosition is not changed
                // here.
                result[postion] = text;
                for (int i = 0; i < postion; i++)
                {
                    start += result[i].Length;
                }
                // Adds one separator for each segment before postion.
                start += Separator.Length * postion;
                _elementEditor.Text = string.Join(Separator, result);
            }
            else if (!string.IsNullOrEmpty(text))
            {
                start = 0;
                length = text.Length;
                _elementEditor.Text = text;
            }
            _elementEditor.Select(start, length);
            _settingAppendText = false;
        }

        /// <summary>
        /// Reports whether the caret has moved back or stayed put since the last recorded selection
        /// start, and treats that as deleting. While a tag is being edited, the tag answers
        /// instead.
        /// </summary>
        internal bool IsDeletingText()
        {
            bool result = true;
            if (_currentEditTag != null)
            {
                result = _currentEditTag.IsDeletingText();
            }
            else
            {
                // _prevSelectionStart is updated on each SelectionChanged, so this compares with
                // the most recent recorded position.
                result = _prevSelectionStart >= _elementEditor.SelectionStart;
            }
            return result;
        }

        /// <summary>
        /// Makes the tag follow this control's IsEditable, IsTagEditable and TagStyle, and routes
        /// its events to the handlers below. RemoveBindings undoes exactly these steps, so the two
        /// methods must change together.
        /// </summary>
        private void AddBindings(C1Tag tag)
        {
            BindingEx.SetBinding(tag, C1Tag.IsEditableProperty, this, nameof(IsEditable), BindingMode.Default, null, true);
            BindingEx.SetBinding(tag, C1Tag.IsTagEditableProperty, this, nameof(IsTagEditable), BindingMode.Default, null, true);
            BindingEx.SetBinding(tag, C1Tag.StyleProperty, this, nameof(TagStyle), BindingMode.Default, null, true);
            tag.RemoveButtonClicked += Tag_RemoveButtonClicked;
            tag.TagEdited += Tag_TagEdited;
            tag.BeginEdit += Tag_BeginEdit;
            tag.EndEdit += Tag_EndEdit;
            tag.ContentUpdating += Tag_ContentUpdating;
        }

        /// <summary>
        /// Clears the three bindings, which leaves the tag's own local values, and detaches the
        /// five handlers that AddBindings attached.
        /// </summary>
        private void RemoveBindings(C1Tag tag)
        {
            BindingOperations.ClearBinding(tag, C1Tag.IsEditableProperty);
            BindingOperations.ClearBinding(tag, C1Tag.IsTagEditableProperty);
            BindingOperations.ClearBinding(tag, C1Tag.StyleProperty);
            tag.RemoveButtonClicked -= Tag_RemoveButtonClicked;
            tag.TagEdited -= Tag_TagEdited;
            tag.BeginEdit -= Tag_BeginEdit;
            tag.EndEdit -= Tag_EndEdit;
            tag.ContentUpdating -= Tag_ContentUpdating;
        }

        /// <summary>
        /// Removes the last tag only when the editor is empty, already marked empty and focused. A
        /// focused editor is required, so a key handled while focus is inside a tag does not delete
        /// a tag.
        /// </summary>
        private void RemoveLastTag()
        {
            if (string.IsNullOrEmpty(_elementEditor.Text))
            {
                // The first empty-editor press only arms the flag, so erasing the last typed
                // character does not also delete a tag.
                if (_alreadyEmptyEditor)
                {
                    if (Tags.Count > 0 && _elementEditor.IsFocused)
                    {
                        RemoveTagAtInternal(Tags.Count - 1);
                    }
                }
                else
                {
                    _alreadyEmptyEditor = true;
                }
            }
        }

        /// <summary>
        /// Recomputes Text from the current state. In Text mode the editor already shows
        /// everything. In Tag mode Text joins the tags and then the uncommitted editor text: tags
        /// "a" and "b" with "c" typed give "a, b, c".
        /// </summary>
        private void UpdateText()
        {
            if (_elementEditor == null)
            {
                return;
            }

            // Text mode copies the editor text as-is, trailing separator included.
            if (DisplayMode != DisplayMode.Tag)
            {
                Text = _elementEditor.Text;
                return;
            }

            if (string.IsNullOrEmpty(_elementEditor.Text))
            {
                Text = GetTextFromTags();
                return;
            }

            string tempText = _elementEditor.Text;
            if (Tags.Count == 0)
            {
                Text = tempText;
                return;
            }

            // Only reached when both tags and typed text exist, so no leading or doubled separator
            // appears.
            Text = $"{GetTextFromTags()}{Separator}{tempText}";
        }

        /// <summary>
        /// Switches the editor's template states in Tag mode only. The placeholder is hidden as
        /// soon as a tag exists and shown only when there are no tags and no typed text. With no
        /// tags but some typed text, the current state is left unchanged.
        /// </summary>
        private void UpdatePlaceholder()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            if (DisplayMode != DisplayMode.Tag)
            {
                return;
            }

            if (Tags.Count > 0)
            {
                VisualStateManagerEx.GoToState(_elementEditor, "HidePlaceholder", true);
            }
            else if (_elementEditor != null && string.IsNullOrEmpty(_elementEditor.Text))
            {
                VisualStateManagerEx.GoToState(_elementEditor, "ShowPlaceholder", true);
            }
        }

        /// <summary>
        /// Text for each tag in collection order. Null Content becomes an empty string, and other
        /// values use ToString. These strings are what SynchronizationTagInTextMode compares with
        /// the editor segments.
        /// </summary>
        private string[] ConvertTagsToTextArray()
        {
            List<string> preTags = new List<string>();
            foreach (C1Tag tag in Tags)
            {
                preTags.Add(tag.Content?.ToString() ?? "");
            }
            return preTags.ToArray();
        }

        /// <summary>
        /// Returns the first tag whose Content equals text under the same exact string rule as
        /// ContainsTag, or null.
        /// </summary>
        private C1Tag FindTagFromText(string text)
        {
            foreach (C1Tag tag in Tags)
            {
                if (text.Equals(tag.Content))
                {
                    return tag;
                }
            }
            return null;
        }

        /// <summary>
        /// Reaching MaxSelectedItems makes the editor read-only whatever IsEditable says. For
        /// example, with a limit of 3 and 3 tags no more typing is possible. Below the limit, or
        /// with no limit, read-only follows !IsEditable. Insert does not check the limit, so
        /// InsertTag calls can still add tags past it.
        /// </summary>
        private void UpdateTextReadOnlyStatus()
        {
            if (MaxSelectedItems > 0 && Tags.Count >= MaxSelectedItems)
            {
                IsTextReadOnly = true;
                return;
            }
            IsTextReadOnly = !IsEditable;
        }

        /// <summary>
        /// The editor is collapsed only in Tag mode when typing is blocked and at least one tag is
        /// shown. In Text mode the editor holds the tag text, so it stays visible.
        /// </summary>
        private void UpdateTextVisibleStatus()
        {
            if (!IsUIInitialized)
            {
                return;
            }

            if (IsTextReadOnly && Tags.Count > 0 && DisplayMode == DisplayMode.Tag)
            {
                _elementEditor.Visibility = Visibility.Collapsed;
            }
            else
            {
                _elementEditor.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region Override
        /// <summary>
        /// Override OnGotFocus
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // The editor is not a tab stop (see InitializeUI), so focus that lands on the control
            // is passed on to it.
            base.OnGotFocus(e);
            _elementEditor?.Focus();
        }

        /// <summary>
        /// Moves the focus to the next or previous element when Tab is pressed.
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Tab is handled only if nothing earlier handled it and tab navigation is not turned
            // off for this control. Shift+Tab moves to the previous element and Tab to the next,
            // and the key counts as handled only when the move succeeds.
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Tab && KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.None)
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
        #endregion

        #region Input
        /// <summary>
        /// Gets a value indicating whether is focused.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Gets or sets the visible state of focus cues.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Placeholder.
        /// </summary>
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public string Text
        {
            // UpdateText writes this on each processed edit and collection change. Its change
            // callback is empty, so assigning it does not change the tags or the editor.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Separator.
        /// </summary>
        public string Separator
        {
            get { return (string)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }

        /// <summary>
        /// OnSeparatorChanged
        /// </summary>
        private void OnSeparatorChanged()
        {
            // An empty separator is rejected, because it could not divide the editor text into
            // segments. The exception is thrown from the change callback.
            if (Separator.Equals(string.Empty))
            {
                throw new ArgumentException(C1.WPF.Input.Resources.Resources.Separator_ArgumentException);
            }
            // Before the template is applied there is nothing to redraw. InitializeUI later uses
            // the current separator.
            if (IsUIInitialized)
            {
                UpdateTextFromTags();
                UpdateText();
            }
        }

        /// <summary>
        /// Gets or sets the DisplayMode.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return (DisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// OnDisplayModeChanged
        /// </summary>
        private void OnDisplayModeChanged()
        {
            // The flag spans the whole switch, so the editor rewrites below are not parsed as
            // typing or committed as tags.
            _internalChangingText = true;
            if (_elementContainer != null && _elementEditor != null)
            {
                if (DisplayMode == DisplayMode.Tag)
                {
                    // Switching to Tag mode puts back tag controls that have no parent. Each one
                    // is inserted before the container's last child, which keeps collection order.
                    foreach (C1Tag tag in Tags)
                    {
                        if (tag.Parent == null)
                        {
                            _elementContainer.Children.Insert(_elementContainer.Children.Count - 1, tag);
                        }
                    }
                    _elementEditor.Text = "";
                    _elementEditor.TextWrapping = TextWrapping.NoWrap;
                    _alreadyEmptyEditor = true;
                }
                else
                {
                    // Switching to Text mode removes every child except the last, from the end
                    // down. The tags then appear only as text in the editor.
                    for (int i = _elementContainer.Children.Count - 2; i >= 0; i--)
                    {
                        _elementContainer.Children.RemoveAt(i);
                    }
                    UpdateTextFromTags();
                    _elementEditor.TextWrapping = TextWrapping.Wrap;
                }
            }
            UpdatePlaceholder();
            UpdateTextVisibleStatus();
            _internalChangingText = false;
        }

        /// <summary>
        /// Gets or sets the tag style.
        /// </summary>
        public Style TagStyle
        {
            get { return (Style)GetValue(TagStyleProperty); }
            set { SetValue(TagStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text of the tags wraps to the next line when reaching the end of the editor control.
        /// </summary>
        public bool TagWrapping
        {
            get { return (bool)GetValue(TagWrappingProperty); }
            set { SetValue(TagWrappingProperty, value); }
        }

        /// <summary>
        /// OnTagWrappingChanged
        /// </summary>
        private void OnTagWrappingChanged()
        {
            UpdateTagWrapping();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can edit the text in the TagEditor control in either input mode.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }
        /// <summary>
        /// OnIsEditableChanged
        /// </summary>
        private void OnIsEditableChanged()
        {
            UpdateTextReadOnlyStatus();
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tag is editable by the user.
        /// </summary>
        public bool IsTagEditable
        {
            get { return (bool)GetValue(IsTagEditableProperty); }
            set { SetValue(IsTagEditableProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value for total tags count.
        /// </summary>
        public int MaxSelectedItems
        {
            // The limit is enforced only through UpdateTextReadOnlyStatus, as described there.
            get { return (int)GetValue(MaxSelectedItemsProperty); }
            set { SetValue(MaxSelectedItemsProperty, value); }
        }

        /// <summary>
        /// OnMaxSelectedItemsChanged
        /// </summary>
        private void OnMaxSelectedItemsChanged()
        {
            UpdateTextReadOnlyStatus();
        }

        /// <summary>
        /// Gets or sets a value indicating whether Text is read only.
        /// </summary>
        public bool IsTextReadOnly
        {
            get { return (bool)GetValue(IsTextReadOnlyProperty); }
            set { SetValue(IsTextReadOnlyProperty, value); }
        }

        /// <summary>
        /// OnIsTextReadOnlyChanged
        /// </summary>
        private void OnIsTextReadOnlyChanged()
        {
            UpdateTextVisibleStatus();
        }

        /// <summary>
        /// Gets or sets the Brush for MouseOver Border.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Brush for Focus State.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        #endregion


        /// <summary>
        /// TagEditor Mouse state 
        /// </summary>
        /// <param name="useTransitions">
        /// Use Transitions
        /// </param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // States are checked in priority order. Disabled wins over Focused, Focused over
            // MouseOver, and MouseOver over Normal.
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }
            else if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            }
            else if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }


        #region Native

        /// <summary>
        /// Delegate declaration.
        /// </summary>
        public delegate void TagEditorEditingEventHandler(object sender, TagEditorEditingEventArgs e);

        // Fields
        private C1WrapPanel _elementContainer;
        private C1TextBoxBase _elementEditor;
        private ScrollViewer _elementTagScrollViewer;

        /// <summary>
        /// True from the first OnApplyTemplate until Dispose. Methods that touch template parts
        /// check it, or the part fields, first.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        // Methods
        static C1TagEditor()
        {
            // Makes WPF look up this control's default style, and with it its template, by its own
            // type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TagEditor), new FrameworkPropertyMetadata(typeof(C1TagEditor)));
        }

        /// <summary>
        /// TagEditor Constructor
        /// </summary>
        public C1TagEditor()
        {
            Util.Licensing.LicenseHelper.Validate(typeof(C1TagEditor), this);
            // Each of these changes can alter the state that ChangeVisualStateCommon chooses, so
            // each one re-runs it.
            IsEnabledChanged += (s, e) => { ChangeVisualStateCommon(true); };
            MouseEnter += (s, e) => { ChangeVisualStateCommon(true); };
            MouseLeave += (s, e) => { ChangeVisualStateCommon(true); };
            GotFocus += (s, e) =>
            {
                IsFocused = true;
                ChangeVisualStateCommon(true);
            };
            LostFocus += (s, e) =>
            {
                IsFocused = false;
                ChangeVisualStateCommon(true);
            };

            // Runs in the constructor, so Tags exists and accepts tags before any template is
            // applied. InitializeUI later places those tags in the container.
            InitializeModel();
        }

        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            // On a re-applied template, the handlers on the previous editor are removed before the
            // new parts are fetched.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            // The flag is set before the parts are read. InitializeUI uses the editor without a
            // null check, so the template must supply an "Editor" part.
            IsUIInitialized = true;
            this._elementContainer = GetTemplateChild("Container") as C1WrapPanel;
            this._elementEditor = GetTemplateChild("Editor") as C1TextBoxBase;
            this._elementTagScrollViewer = GetTemplateChild("TagScrollViewer") as ScrollViewer;
            ChangeVisualStateCommon(false);
            // Runs after the parts are assigned, because InitializeUI hooks and fills them.
            InitializeUI();
        }

        /// <summary>
        /// Release all resources used by this component
        /// </summary>
        /// <param name="disposing">
        /// <br>True- release managed and unmanaged resources</br>
        /// <br>False- release only unmanaged resources</br>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Disposal runs once, guarded by IsDisposed. Only a disposing call unhooks the editor
            // and drops the part references.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }

                    // Only the container is disposed. The editor and the scroll viewer are just
                    // released.
                    _elementContainer?.Dispose();
                    _elementContainer = null;
                    _elementEditor = null;
                    _elementTagScrollViewer = null;
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeModel()
        {
            // The collection's lifetime is tied to this control. Its CollectionChanged drives
            // every UI update for tags.
            Tags = new ObservableCollection<C1Tag>();
            Tags.CollectionChanged += Tags_CollectionChanged;
            // Registered with handledEventsToo set to true, so Back, Delete and Enter still reach
            // TagEditor_KeyDown after the editor has handled them.
            AddHandler(KeyDownEvent, new KeyEventHandler(this.TagEditor_KeyDown), true);
            // Clicks anywhere on the control are redirected to the editor (see
            // TagEditor_MouseLeftButtonDown).
            MouseLeftButtonDown += TagEditor_MouseLeftButtonDown;
        }

        private void InitializeUI()
        {
            // The editor is kept out of the tab order. Tab stops on the control itself, which
            // forwards focus in OnGotFocus.
            _elementEditor.IsTabStop = false;
            _elementEditor.LostFocus += new RoutedEventHandler(Editor_LostFocus);
            _elementEditor.TextChanged += new TextChangedEventHandler(Editor_TextChanged);
            _elementEditor.SelectionChanged += Editor_SelectionChanged;
            // A one-way binding, so IsTextReadOnly controls the editor, and the editor's own
            // changes to IsReadOnly do not flow back.
            _elementEditor.SetBinding(System.Windows.Controls.Primitives.TextBoxBase.IsReadOnlyProperty, new Binding
            {
                Path = new PropertyPath(nameof(IsTextReadOnly)),
                Source = this,
                Mode = BindingMode.OneWay
            });
            // In Tag mode, tags added before this template, or shown by an earlier one, are moved
            // into the new container. Each is inserted before its last child, in collection order.
            if (_elementContainer != null && DisplayMode == DisplayMode.Tag)
            {
                foreach (C1Tag tag in Tags)
                {
                    // A WPF element can have only one visual parent, so a tag still attached to an
                    // old template's panel is detached first.
                    if (tag.Parent != null)
                    {
                        tag.RemoveFromParent();
                    }
                    _elementContainer.Children.Insert(_elementContainer.Children.Count - 1, tag);
                }
                _elementContainer.UpdateLayout();
            }
            // Brings the editor text, Text, placeholder, wrapping and read-only state up to date
            // with whatever was set before the template existed. UpdateTextReadOnlyStatus triggers
            // the visibility update through the IsTextReadOnly change callback.
            UpdateTextFromTags();
            UpdateText();
            UpdatePlaceholder();
            UpdateTagWrapping();
            UpdateTextReadOnlyStatus();
        }

        private void FinalizeUI()
        {
            // Detaches the three editor handlers that InitializeUI attached. The IsReadOnly
            // binding is left in place.
            _elementEditor.LostFocus -= Editor_LostFocus;
            _elementEditor.TextChanged -= Editor_TextChanged;
            _elementEditor.SelectionChanged -= Editor_SelectionChanged;
        }
        #endregion Native

        #region Event
        private void Tag_BeginEdit(object sender, RoutedEventArgs e)
        {
            // From here until EndEdit, SetTagAppendText and IsDeletingText go to this tag.
            _currentEditTag = sender as C1Tag;
        }

        private void Tag_ContentUpdating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An edit is refused if the new text equals any tag's Content, including the edited
            // tag's own unchanged content. Only a non-duplicate edit is offered to TagUpdating
            // handlers, which can still cancel it.
            string updatingText = (sender as C1Tag).Text;
            e.Cancel = ContainsTag(updatingText);
            if (!e.Cancel)
            {
                OnTagUpdating(this, e);
            }
        }

        private void Tag_EndEdit(object sender, RoutedEventArgs e)
        {
            // Raises TagExited with the tag as sender, whether or not an edit was recorded as
            // active.
            if (_currentEditTag != null)
            {
                _currentEditTag = null;
            }
            OnTagExited(sender, e);
        }

        private void Tag_RemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            if (sender is C1Tag)
            {
                // The index is looked up again on each click, so the right tag is removed after
                // earlier insertions or removals. If the tag is not found, the result is -1, which
                // RemoveTagAtInternal ignores.
                int index = Tags.IndexOf(sender as C1Tag);
                RemoveTagAtInternal(index);
            }
        }

        private void Tag_TagEdited(object sender, TagEditedEventArgs e)
        {
            if (sender is C1Tag)
            {
                int index = Tags.IndexOf(sender as C1Tag);
                // Writing the same tag back to its slot raises a Replace notification.
                // Tags_CollectionChanged then refreshes the editor, Text, placeholder and
                // read-only state without moving any control. Editing then reports the new text
                // with the tag's index.
                Tags[index] = sender as C1Tag;
                UpdateText();
                OnEditing(this, new TagEditorEditingEventArgs(e.Text, index));
            }
        }

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove handle only the first item, matching ObservableCollection's one-item
            // notifications. The container's child index equals the collection index, because the
            // tag controls mirror Tags ahead of the container's last child.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Bindings are attached before the tag enters the visual tree, so its style
                    // and editability are already set when it is first shown.
                    AddBindings(e.NewItems[0] as C1Tag);
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        // In Text mode tags get no control. OnDisplayModeChanged adds the controls
                        // later if the mode changes.
                        _elementContainer?.Children.Insert(e.NewStartingIndex, e.NewItems[0] as C1Tag);
                    }
                    OnTagInserted(e.NewItems[0] as C1Tag, new RoutedEventArgs());
                    break;

                case NotifyCollectionChangedAction.Remove:
                    RemoveBindings(e.OldItems[0] as C1Tag);
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        _elementContainer?.Children.RemoveAt(e.OldStartingIndex);
                    }
                    OnTagRemoved(e.OldItems[0] as C1Tag, new RoutedEventArgs());
                    break;

                case NotifyCollectionChangedAction.Reset:
                    OnTagsReset(this, new RoutedEventArgs());
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        // A Reset, raised by Clear, does not list the old items, so every child
                        // except the last is removed in one range.
                        _elementContainer?.Children.RemoveRange(0, _elementContainer.Children.Count - 1);
                    }
                    break;
            }

            // A Replace keeps the same control in the same slot, so no layout pass is forced for
            // it.
            if (e.Action != NotifyCollectionChangedAction.Replace)
            {
                _elementContainer?.UpdateLayout();
            }
            // These run for every notification, so the editor text, Text, placeholder, read-only
            // state and editor visibility always follow the collection.
            UpdateTextFromTags();
            UpdateText();
            UpdatePlaceholder();
            UpdateTextReadOnlyStatus();
            UpdateTextVisibleStatus();
        }

        private void TagEditor_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Delete and Back remove the last tag only in Tag mode while editing is allowed.
                // The key is marked handled in every mode, which stops it from routing further up.
                case Key.Delete:
                case Key.Back:
                    if (DisplayMode == DisplayMode.Tag && IsEditable)
                    {
                        RemoveLastTag();
                    }
                    // Marking it handled here does not undo the editor's own deletion, which this
                    // handler only sees afterwards because it is registered for handled events.
                    e.Handled = true;
                    break;
                case Key.Enter:
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        // Enter commits every non-empty segment typed in the editor that is not
                        // yet a tag. The first InsertTag call empties the editor, even if
                        // TagInserting cancels that tag.
                        foreach (string tag in _elementEditor.Text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (!ContainsTag(tag))
                            {
                                InsertTag(tag);
                            }
                        }
                        // Text can remain only when no InsertTag call happened, for example when
                        // every segment was already a tag. It is then selected so the next
                        // keystroke replaces it.
                        if (string.IsNullOrEmpty(_elementEditor.Text))
                        {
                            _alreadyEmptyEditor = true;
                        }
                        else
                        {
                            _elementEditor.SelectAll();
                        }
                        _elementEditor.Focus();
                    }
                    else if (!string.IsNullOrEmpty(_tempEditorText) && _editorPosition <= Tags.Count)
                    {
                        // Text mode. If the segment under edit is not already a tag, it replaces
                        // the tag at _editorPosition. At position Tags.Count there is nothing to
                        // remove, and the text is appended.
                        if (!ContainsTag(_tempEditorText))
                        {
                            RemoveTagAtInternal(_editorPosition);
                            InsertTextInternal(_editorPosition, _tempEditorText);
                        }
                        // Selects the first occurrence of the edited text in the rewritten editor.
                        // That occurrence may lie inside an earlier segment that contains the same
                        // characters.
                        int start = _elementEditor.Text.IndexOf(_tempEditorText);
                        if (start >= 0)
                        {
                            _elementEditor.Select(start, _tempEditorText.Length);
                        }
                        _elementEditor.Focus();
                    }
                    e.Handled = true;
                    break;

                default:
                    break;
            }
        }

        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Writes made under this flag are the control's own appends and selections, so they
            // are skipped entirely, and _preText is left as it was.
            if (_settingAppendText)
            {
                return;
            }

            // Drops notifications that report no net change in text since the last one handled.
            if (_preText == _elementEditor.Text)
            {
                return;
            }
            _preText = _elementEditor.Text;

            string editText = _elementEditor.Text;
            if (!string.IsNullOrEmpty(editText))
            {
                // Any text in the editor disarms Back-to-remove. RemoveLastTag re-arms it once the
                // editor is empty.
                _alreadyEmptyEditor = false;
            }
            // Tag mode drops empty pieces, since only real tag text matters. Text mode keeps them,
            // so indexes match caret positions and a trailing separator shows up as a trailing
            // empty segment.
            string[] inputTags = editText.Split(new string[] { Separator }, DisplayMode == DisplayMode.Tag ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
            // Only user edits move the edit position and the segment under edit. Internal rewrites
            // keep the values of the last user edit.
            if (!_internalChangingText)
            {
                _editorPosition = DisplayMode == DisplayMode.Tag ? -1 : FindTextEditPosition(inputTags);
                _tempEditorText = DisplayMode == DisplayMode.Tag ? editText : FindEditText(inputTags, _editorPosition);
            }
            // Tag mode commits text once it ends with the separator. Text mode matches the whole
            // text against the tags.
            if (DisplayMode == DisplayMode.Tag)
            {
                if (inputTags != null && inputTags.Length > 0)
                {
                    InsertTagAfterTypeSeparator(inputTags);
                }
            }
            else
            {
                // null means the sync already rebuilt or adjusted the tags and caret itself, so
                // the Editing event and the Text update below are skipped.
                bool? needClearTempText = SynchronizationTagInTextMode(inputTags);
                if (needClearTempText == null)
                {
                    return;
                }
                if (needClearTempText.Value)
                {
                    _tempEditorText = string.Empty;
                }
            }
            // Internal rewrites are not reported to Editing handlers. Their Text update comes from
            // Tags_CollectionChanged instead.
            if (!_internalChangingText)
            {
                OnEditing(this, new TagEditorEditingEventArgs(_tempEditorText, _editorPosition));
                UpdateText();
            }
        }

        private void Editor_LostFocus(object sender, RoutedEventArgs e)
        {
            // Re-checks the placeholder once the user leaves the editor, so an empty editor with
            // no tags shows it again.
            UpdatePlaceholder();
        }

        private void Editor_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the latest selection start for IsDeletingText to compare against.
            _prevSelectionStart = _elementEditor.SelectionStart;
        }

        private void TagEditor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In Text mode, a click that first focuses the editor puts the caret at the end of the
            // text rather than where the click landed.
            if (DisplayMode == DisplayMode.Text && !_elementEditor.IsFocused)
            {
                _elementEditor.SelectionStart = _elementEditor.Text.Length;
            }
            _elementEditor.Focus();
            // Marking the click handled stops it from routing further up once focus has been given
            // to the editor.
            e.Handled = true;
        }
        #endregion
    }
}
