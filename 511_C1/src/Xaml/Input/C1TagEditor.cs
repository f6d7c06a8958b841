/*
 * Implements a tag input control that keeps an ObservableCollection of C1Tag items in step with a
 * text editor taken from its template, in one of two display modes. In Tag mode each tag is a
 * child of the wrap panel placed before the editor, and typing a separator or pressing Enter turns
 * the editor's pieces into tags. In Normal mode the editor holds every tag's text joined by
 * Separator, and edits to that text are diffed against the tags. Editor_TextChanging turns typing
 * into collection changes, and Tags_CollectionChanged binds tags, updates the panel and refreshes
 * Text, placeholder, read-only and visibility state. The flags _internalChangingText and
 * _settingAppendText are raised around programmatic edits so the text handler either stays quiet
 * or skips entirely, and several update methods wait for _isLoaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Collections.ObjectModel;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;
using Windows.System;

namespace C1.Xaml.Input
{
    /// <summary>
    /// 	<para>Represents a control that allows users to enter input data with tag UI.</para>
    /// </summary>
    [TemplatePart(Name = C1TagEditor.ContainerElementName, Type = typeof(C1WrapPanel))]
    [TemplatePart(Name = C1TagEditor.EditorElementName, Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = C1TagEditor.TagScrollViewerElementName, Type = typeof(ScrollViewer))]
    [TemplateVisualState(GroupName = VisualStates.GroupCommon, Name = VisualStates.StateMouseOver)]
    [TemplateVisualState(GroupName = VisualStates.GroupCommon, Name = VisualStates.StateDisabled)]
    [TemplateVisualState(GroupName = VisualStates.GroupCommon, Name = VisualStates.StateNormal)]
    [TemplateVisualState(GroupName = VisualStates.GroupFocus, Name = VisualStates.StateFocused)]
    [TemplateVisualState(GroupName = VisualStates.GroupFocus, Name = VisualStates.StateUnfocused)]
    public partial class C1TagEditor : Control
    {
        /// <summary>
        /// True once OnApplyTemplate has found every required part without errors;
        /// UpdateTextVisibleStatus, UpdateTagWrapping, UpdatePlaceHolder, OnSeparatorChanged and
        /// the Normal-mode branch of InsertTag check it before touching the editor or panel.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Panel that hosts tag elements in Tag mode; the code treats its last child as the editor,
        /// inserting tags before Children.Count - 1 and clearing children down to that last one.
        /// </summary>
        internal C1WrapPanel _elementContainer;
        internal const string ContainerElementName = "Container";
        /// <summary>
        /// Text box the user types into; in Normal mode it carries all tag texts joined by
        /// Separator, in Tag mode only the pending text not yet turned into tags.
        /// </summary>
        internal C1TextBoxBase _elementEditor;
        internal const string EditorElementName = "Editor";
        /// <summary>
        /// Scroll viewer whose scroll bars UpdateTagWrapping switches between vertical and
        /// horizontal scrolling.
        /// </summary>
        internal ScrollViewer _elementTagScrollViewer;
        internal const string TagScrollViewerElementName = "TagScrollViewer";

        /// <summary>
        /// Identifies the <see cref="PlaceHolder"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceHolderProperty =
            DependencyProperty.Register("PlaceHolder", typeof(string), typeof(C1TagEditor), null);

        /// <summary>
        ///	Gets or sets the text that is displayed if no data is selected. 
        /// </summary>
        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        /// <summary>
        /// Identifies the Text dependency property; its default is an empty string, and within this
        /// class UpdateText is the one writer.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(C1TagEditor), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets a text of all tags including a separator.
        /// </summary>     
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            internal set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Separator"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty SeparatorProperty =
            DependencyProperty.Register(
            "Separator",
            typeof(string),
            typeof(C1TagEditor),
            new PropertyMetadata(",", OnSeparatorPropertyChanged));

        /// <summary>
        ///	Gets or sets the delimitation character for the list of tags.
        /// </summary>     
        public string Separator
        {
            get { return (string)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }

        /// <summary>
        /// Forwards a Separator change with the previous value so OnSeparatorChanged can roll back
        /// an empty separator.
        /// </summary>
        private static void OnSeparatorPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TagEditor ctl = d as C1TagEditor;
            string oldValue = (string)e.OldValue;

            ctl.OnSeparatorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="DisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register(
            "DisplayMode",
            typeof(DisplayMode),
            typeof(C1TagEditor),
            new PropertyMetadata(Input.DisplayMode.Tag, OnDisplayModePropertyChanged));

        /// <summary>
        ///	Gets or sets how to display input data. 
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return (DisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Forwards a DisplayMode change to OnDisplayModeChanged, which moves tags between the
        /// panel and the editor text.
        /// </summary>
        private static void OnDisplayModePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TagEditor ctl = d as C1TagEditor;
            DisplayMode oldValue = (DisplayMode)e.OldValue;

            ctl.OnDisplayModeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="TagStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TagStyleProperty =
            DependencyProperty.Register(
            "TagStyle",
            typeof(Style),
            typeof(C1TagEditor),
            null);

        /// <summary>
        /// Gets or sets the Tag style used to render <see cref="C1Tag"/>.
        /// </summary>
        public Style TagStyle
        {
            get { return (Style)GetValue(TagStyleProperty); }
            set { SetValue(TagStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TagWrapping"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty TagWrappingProperty =
            DependencyProperty.Register(
            "TagWrapping",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(true, new PropertyChangedCallback(OnTagWrappingPropertyChanged)));

        /// <summary>
        ///	Gets or sets whether tags are wrapped.
        /// </summary>		
        public bool TagWrapping
        {
            get { return (bool)GetValue(TagWrappingProperty); }
            set { SetValue(TagWrappingProperty, value); }
        }

        /// <summary>
        /// Forwards a TagWrapping change so UpdateTagWrapping can switch the scroll bars.
        /// </summary>
        private static void OnTagWrappingPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TagEditor ctl = d as C1TagEditor;
            bool oldValue = (bool)e.OldValue;

            ctl.OnTagWrappingChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="IsTagEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTagEditableProperty =
            DependencyProperty.Register(
            "IsTagEditable",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(true));

        /// <summary>
        ///	Gets or sets whether a tag is editable.
        /// </summary>
        public bool IsTagEditable
        {
            get { return (bool)GetValue(IsTagEditableProperty); }
            set { SetValue(IsTagEditableProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
            "IsEditable",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(true, new PropertyChangedCallback(OnIsEditablePropertyChanged)));

        /// <summary>
        /// Gets or sets whether input data is editable.
        /// </summary>    
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Forwards an IsEditable change; the editor's read-only state is recomputed because it
        /// depends on IsEditable and on MaxSelectedItems.
        /// </summary>
        private static void OnIsEditablePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TagEditor ctl = d as C1TagEditor;
            bool oldValue = (bool)e.OldValue;

            ctl.OnIsEditableChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="MaxSelectedItems"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty MaxSelectedItemsProperty =
            DependencyProperty.Register(
            "MaxSelectedItems",
            typeof(int),
            typeof(C1TagEditor),
            new PropertyMetadata(-1, new PropertyChangedCallback(OnMaxSelectedItemsPropertyChanged)));

        /// <summary>
        /// Gets or sets the maximum number of tag that can be entered.
        /// </summary>
        internal int MaxSelectedItems
        {
            get { return (int)GetValue(MaxSelectedItemsProperty); }
            set { SetValue(MaxSelectedItemsProperty, value); }
        }

        /// <summary>
        /// Recomputes the read-only state when the tag limit changes; the default of -1 means no
        /// limit, because UpdateTextReadOnlyStatus applies the limit only when it is above zero.
        /// </summary>
        private static void OnMaxSelectedItemsPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TagEditor ctl = d as C1TagEditor;
            int oldValue = (int)e.OldValue;

            ctl.OnMaxSelectedItemsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="IsTextReadOnly"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty IsTextReadOnlyProperty =
            DependencyProperty.Register(
            "IsTextReadOnly",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(true, new PropertyChangedCallback(OnIsTextReadOnlyPropertyChanged)));

        /// <summary>
        /// Gets or sets whether editor of <see cref="C1TagEditor"/> is readonly.
        /// </summary>
        internal bool IsTextReadOnly
        {
            get { return (bool)GetValue(IsTextReadOnlyProperty); }
            set { SetValue(IsTextReadOnlyProperty, value); }
        }

        /// <summary>
        /// Refreshes the editor's visibility, since a read-only editor is collapsed once Tag mode
        /// shows at least one tag; the editor's own IsReadOnly follows this property through the
        /// binding made in InitializeEditorPart.
        /// </summary>
        private static void OnIsTextReadOnlyPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TagEditor ctl = d as C1TagEditor;
            bool oldValue = (bool)e.OldValue;

            ctl.OnIsTextReadOnlyChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register(
            "IsMouseOver",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnIsMouseOverPropertyChanged)));

        /// <summary>
        /// Gets a value indicating whether the mouse pointer is over the control.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        /// <summary>
        /// Gate for IsMouseOverChanged: the event is raised only while this is true, and it starts
        /// false.
        /// </summary>
        private bool _throwIsMouseOverChanged = false;

        /// <summary>
        /// Occurs when the value of the <see cref="IsMouseOver"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// Raises IsMouseOverChanged with the old and new values when a handler exists and the gate
        /// allows it, then refreshes the common visual state whatever the gate says.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1TagEditor;

            if (ctl.IsMouseOverChanged != null && ctl._throwIsMouseOverChanged)
            {
                ctl.IsMouseOverChanged(ctl, new PropertyChangedEventArgs<bool>()
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }
            ctl.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Identifies the <see cref="ForceMouseOver"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register(
            "ForceMouseOver",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        /// <summary>
        /// Forcing mouse over keeps the MouseOver visual state even when the pointer is elsewhere,
        /// because ChangeVisualStateCommon checks both flags.
        /// </summary>
        private static void OnForceMouseOverPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1TagEditor;
            ctl.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Identifies the <see cref="IsFocused"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register(
            "IsFocused",
            typeof(bool),
            typeof(C1TagEditor),
            new PropertyMetadata(null, new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

        /// <summary>
        /// Gets a value indicating whether the C1TagEditor has logical focus.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        /// <summary>
        /// Moves the focus visual state group to Focused or Unfocused each time IsFocused changes.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1TagEditor;
            ctl.ChangeVisualStateFocus(true);
        }

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
            "MouseOverBrush", 
            typeof(Brush), 
            typeof(C1TagEditor), 
            null);

        /// <summary>
        /// Gets or sets the brush to apply when a control is hovered with the mouse.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register(
            "FocusBrush",
            typeof(Brush),
            typeof(C1TagEditor),
            null);

        /// <summary>
        /// Gets or sets the brush to apply when the control has the logical focus.
        /// </summary>
        public Brush FocusBrush
        {
            get
            {
                return (Brush)GetValue(FocusBrushProperty);
            }
            set
            {
                SetValue(FocusBrushProperty, value);
            }
        }

        /// <summary>
        /// Clearing IsFocused switches the focus visual state through OnIsFocusedPropertyChanged.
        /// </summary>
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        /// <summary>
        /// Setting IsFocused drives the Focused visual state through OnIsFocusedPropertyChanged.
        /// </summary>
        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        #region overall

        /// <summary>
        /// Called when the <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/> method is called.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects descriptions reported while checking the template parts; still empty after
            // all lookups means the template is usable.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Set before the parts are looked up and cleared again below if any required part is
            // reported.
            _isLoaded = true;

            // Get reference of C1WrapPanel

            _elementContainer = GetTemplateChild<C1WrapPanel>(ContainerElementName, true, ref errors);

            // Get reference to the required template parts.

            _elementEditor = GetTemplateChild<C1TextBoxBase>(EditorElementName, true, ref errors);

            // Initialize Editor part
            if (_elementEditor != null)
            {
                // Wires editor events and the read-only binding as soon as the editor is found,
                // even if a later part turns out to be missing.
                InitializeEditorPart();
            }

            _elementTagScrollViewer = GetTemplateChild<ScrollViewer>(TagScrollViewerElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                // The control stays unloaded so update methods that check _isLoaded leave the
                // parts alone.
                _isLoaded = false;

                // With no template at all the method returns without throwing.
                if (Template == null)
                {
                    return;
                }

                // Throw an exception if errors detected in the required template parts
                // but not in Design Time.

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // Outside design mode a template with reported problems is an error; the
                    // message includes everything collected in errors.
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TagEditor.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Sets the initial visual states without transitions so the control appears in its
                // final state rather than animating into it.
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);

                // Reached only after all parts were found and the initial states were set.
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks up a named template part, hands it with the required flag to
        /// ApplyTemplateHelper.VerifyTemplateChild, which may append to errors, and returns it as
        /// T, or null when it is absent or not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var tmp = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, tmp, required, ref errors);
            return tmp as T;
        }

        /// <summary>
        /// Same check for an entry in the root element's resource dictionary instead of a template
        /// child.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var tmp = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, tmp, required, ref errors);
            return tmp as T;
        }

        /// <summary>
        /// Shorthand for looking up a Storyboard resource.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion

        #region Visual States

        //
        // VisualStates.GroupCommon
        //
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Disabled takes priority: a disabled control shows Disabled even if the pointer is
            // over it or ForceMouseOver is set.
            if (IsEnabled)
            {
                // VisualStates.StateMouseOver
                if (this.IsMouseOver || this.ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, VisualStates.StateMouseOver, useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, VisualStates.StateNormal, useTransitions);
                }
            }
            else
            {
                // VisualStates.StateDisabled
                VisualStateHelper.GoToState(this, VisualStates.StateDisabled, useTransitions);
            }
        }

        //
        // VisualStates.GroupFocus
        //
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            // Focus state depends only on IsFocused, which the GotFocus and LostFocus handlers
            // keep current.
            if (IsFocused)
            {
                // VisualStates.StateFocused
                VisualStateHelper.GoToState(this, VisualStates.StateFocused, useTransitions);
            }
            else
            {
                // VisualStates.StateUnfocused
                VisualStateHelper.GoToState(this, VisualStates.StateUnfocused, useTransitions);
            }
        }

        #endregion

        /// <summary>
        /// An empty separator is set back to the old value before the exception is thrown, so the
        /// property never keeps an empty string; that rollback comes through this method again with
        /// a non-empty value and refreshes the text.
        /// </summary>
        private void OnSeparatorChanged(string oldValue)
        {
            if (Separator.Equals(string.Empty))
            {
                Separator = oldValue;
                throw new ArgumentException(C1.Silverlight.Input.Resources.C1_Silverlight_Input.Separator_ArgumentException);
            }

            // Once loaded, the Normal-mode editor text and Text are rebuilt with the new
            // separator, e.g. tags a and b go from a,b to a;b.
            if (_isLoaded)
            {
                UpdateTextFromTags();
                UpdateText();
            }
        }

        private void OnDisplayModeChanged(DisplayMode oldValue)
        {
            // Raised for the whole switch so the editor text changes made here do not raise
            // Editing or TextEdited from Editor_TextChanging.
            _internalChangingText = true;

            if (_elementContainer != null && _elementEditor != null)
            {
                // Switching to Tag mode: every tag without a parent is placed before the editor,
                // the editor is emptied and set back to a single-line box, and _alreadyEmptyEditor
                // is armed so the next Back or Delete removes the last tag.
                if (this.DisplayMode == DisplayMode.Tag)
                {
                    foreach (var tag in Tags)
                    {
                        // Tags already in the panel are skipped so no tag is added twice.
                        if (tag.Parent == null)
                        {
                            _elementContainer.Children.Insert(_elementContainer.Children.Count - 1, tag);
                        }
                    }
                    _elementEditor.Text = "";
                    // Uses the stored default editor width less one as the minimum width.
                    _elementEditor.MinWidth = _defaultTextBoxSize.Width - 1;
                    _elementEditor.TextWrapping = TextWrapping.NoWrap;
                    _alreadyEmptyEditor = true;
                }
                else
                {
                    // Switching to Normal mode: every child except the last one, the editor, is
                    // removed from the end backwards so indexes stay valid; then the editor spans
                    // the control and is filled with the joined tag text.
                    for (int i = _elementContainer.Children.Count - 2; i >= 0; i--)
                        _elementContainer.Children.RemoveAt(i);

                    _elementEditor.MinWidth = ActualWidth;
                    UpdateTextFromTags();
                    _elementEditor.TextWrapping = TextWrapping.Wrap;
                }
            }

            // Placeholder and visibility depend on the mode, so both are refreshed whether or not
            // the parts exist.
            UpdatePlaceHolder();
            UpdateTextVisibleStatus();

            _internalChangingText = false;
        }

        private void OnTagWrappingChanged(bool oldValue)
        {
            UpdateTagWrapping();
        }

        private void OnMaxSelectedItemsChanged(int oldValue)
        {
            UpdateTextReadOnlyStatus();
        }

        private void OnIsEditableChanged(bool oldValue)
        {
            UpdateTextReadOnlyStatus();
        }

        private void OnIsTextReadOnlyChanged(bool oldValue)
        {
            UpdateTextVisibleStatus();
        }

        /// <summary>
        /// Read-only when a positive limit is reached, e.g. MaxSelectedItems 3 with 3 tags;
        /// otherwise read-only exactly when IsEditable is false. The default -1 skips the limit.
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
        /// Collapses the editor only when it is read-only, at least one tag exists and the mode is
        /// Tag, leaving the tags as the whole visible content; in every other case the editor is
        /// shown. Does nothing before the template is loaded.
        /// </summary>
        private void UpdateTextVisibleStatus()
        {
            if (_isLoaded)
            {
                if (IsTextReadOnly && Tags.Count > 0 && this.DisplayMode == DisplayMode.Tag)
                {
                    _elementEditor.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _elementEditor.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Insert a tag as the last element.
        /// </summary>
        /// <param name="text">A string that will be displayed content on the tag.</param>
        /// <param name="tag">A object that is stored in tag's Tag property.</param>
        public void InsertTag(string text, object tag = null)
        {
            // Tag mode: InsertTagInternal clears the pending editor text and appends a tag, which
            // Tags_CollectionChanged then places in the panel.
            if (this.DisplayMode == DisplayMode.Tag)
            {
                InsertTagInternal(Tags.Count, text, tag);
            }
            else
            {
                // Normal mode: the tag is appended without rewriting the editor here, and a
                // separator is then added to the editor text after it.
                InsertTextInternal(Tags.Count, text, tag);

                if (!_isLoaded)
                {
                    return;
                }

                //Automatically Adding separator after inserting a tag
                _settingAppendText = true;
                _elementEditor.Text += Separator;
                _settingAppendText = false;
                _elementEditor.Select(_elementEditor.Text.Length, 0);
            }
        }

        /// <summary>
        /// Insert a tag at the specified index.
        /// </summary>
        /// <param name="index">The index of position at which to insert element.</param>
        /// <param name="text">A string that will be displayed content on the tag.</param>
        /// <param name="tag">A object that is stored in tag's Tag property.</param>
        public void InsertTag(int index, string text, object tag = null)
        {
            // Index must lie between 0 and Tags.Count or nothing is inserted.
            if (this.DisplayMode == DisplayMode.Tag)
            {
                InsertTagInternal(index, text, tag);
            }
            else
            {
                // In Normal mode the tag at index is removed first, so a valid index replaces that
                // entry instead of shifting later ones; an index equal to Tags.Count removes
                // nothing and appends.
                RemoveTagAtInternal(index);
                InsertTextInternal(index, text, tag);
                _elementEditor.Select(_elementEditor.Text.Length, 0);
            }
        }

        /// <summary>
        /// Removes the tag at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the tag to remove.</param>
        public void RemoveTagAt(int index)
        {
            // Out-of-range indexes are ignored rather than thrown.
            RemoveTagAtInternal(index);
        }

        /// <summary>
        /// Remove the specified tag.
        /// </summary>
        /// <param name="tag">The value to remove from the list.</param>
        public void RemoveTag(C1Tag tag)
        {
            // Does nothing for null or for a tag not in Tags.
            RemoveTagInternal(tag);
        }

        /// <summary>
        /// Remove all the tags.
        /// </summary>
        public void ClearTags()
        {
            // Removes from the last index down so earlier indexes stay valid; each removal raises
            // TagRemoved on its own.
            for (int i = Tags.Count - 1; i >= 0; i--)
            {
                RemoveTagAtInternal(i);
            }
        }

        /// <summary>
        /// Acts only in Normal mode: rewrites the editor with the joined tag text while keeping the
        /// caret's offset and suppressing the editing events. In Tag mode it returns without
        /// changes.
        /// </summary>
        public void UpdateTextFromTags()
        {
            if (this.DisplayMode == DisplayMode.Normal)
            {
                _internalChangingText = true;
                var selectionStart = _elementEditor.SelectionStart;
                _elementEditor.Text = GetTextFromTags();
                _elementEditor.Select(selectionStart, 0);
                _internalChangingText = false;
            }
        }

        /// <summary>
        /// Determines whether the value exists in the tag list.
        /// </summary>
        /// <param name="text">The string value to check whether it exists in the list.</param>
        /// <returns>Returns whether the value exists in the tag list</returns>
        public bool ContainsTag(string text)
        {
            // The comparison is text.Equals(tag.Content), an ordinal, case-sensitive match that
            // succeeds only when Content is a string; text must not be null.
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
        /// Sets the editor text.
        /// </summary>
        /// <param name="text">The text of the editor</param>
        public void SetEditorText(string text)
        {
            // No suppression flag is set here, unlike UpdateEditorText, so Editor_TextChanging
            // handles the new text fully.
            _elementEditor.Text = text;
        }

        /// <summary>
        /// Gets the editor text.
        /// </summary>
        /// <returns>Returns the editor text.</returns>
        public string GetEditorText()
        {
            return _elementEditor.Text;
        }

        /// <summary>
        /// Replaces the editor text with the caret at the end while _internalChangingText keeps
        /// Editor_TextChanging from raising Editing and TextEdited.
        /// </summary>
        internal void UpdateEditorText(string text)
        {
            _internalChangingText = true;
            _elementEditor.Text = text;
            _elementEditor.Select(_elementEditor.Text.Length, 0);
            _internalChangingText = false;
        }

        /// <summary>
        /// Replaces the tag at index; removal and insertion each raise their own collection change.
        /// An out-of-range index skips the removal, and a cancelled TagInserting leaves the old tag
        /// removed.
        /// </summary>
        internal void UpdateCurrentTag(string text, object tag, int index)
        {
            RemoveTagAt(index);

            Insert(index, text, tag);
        }

        /// <summary>
        /// Joins each tag's content with Separator and cuts the trailing separator, e.g. tags a and
        /// b with ',' give a,b, then a,b; no tags, or a null collection, give an empty string.
        /// </summary>
        internal string GetTextFromTags()
        {
            string text = string.Empty;

            if (Tags != null)
            {
                foreach (C1Tag tag in Tags)
                {
                    text += tag.Content.ToString() + Separator;
                }
            }

            if (Tags?.Count > 0)
            {
                text = text.Substring(0, text.Length - Separator.Length);
            }

            return text;
        }

        /// <summary>
        /// Maps the caret to the piece it sits in by summing each piece plus one separator, e.g.
        /// pieces ab, cd, e with ',' and caret 4: after ab the sum is 3, after cd it is 6 &gt; 4,
        /// so 1. A trailing empty piece is not counted, so a caret at the end of a,b, gives -1.
        /// </summary>
        private int FindTextEditPosition(string[] inputTags)
        {
            int num = 0;
            int num2 = string.IsNullOrEmpty(inputTags.Last()) ? inputTags.Length - 1 : inputTags.Length;

            for (int i = 0; i < num2; i++)
            {
                num += inputTags[i].Length + Separator.Length;
                if (num > _elementEditor.SelectionStart)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the piece at position, or an empty string for -1 or any other index outside the
        /// array.
        /// </summary>
        private string FindEditText(string[] inputTags, int position)
        {
            if (position >= 0 && position < inputTags.Length)
            {
                return inputTags[position];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Armed when the editor became empty by a deliberate step; RemoveLastTag removes a tag
        /// only when this is already set, so from an empty editor the first Back or Delete just
        /// arms it.
        /// </summary>
        private bool _alreadyEmptyEditor = false;
        /// <summary>
        /// Set around programmatic edits; while it is set Editor_TextChanging still syncs but
        /// raises no Editing or TextEdited and skips UpdateText.
        /// </summary>
        private bool _internalChangingText = false;
        /// <summary>
        /// Set while this class appends or replaces editor text; Editor_TextChanging returns at
        /// once while it is set.
        /// </summary>
        private bool _settingAppendText = false;
        /// <summary>
        /// Index of the piece under the caret in Normal mode, and -1 in Tag mode or when the caret
        /// is past all pieces; Enter uses it to pick the tag to replace.
        /// </summary>
        private int _editorPosition;
        /// <summary>
        /// Text being edited: the whole editor text in Tag mode, the piece under the caret in
        /// Normal mode.
        /// </summary>
        private string _tempEditorText = null;
        /// <summary>
        /// Tag between its BeginEdit and EndEdit events; while set, append text and deletion checks
        /// are delegated to it.
        /// </summary>
        private C1Tag _currentEditTag;
        /// <summary>
        /// Caret position recorded on each editor selection change and compared by IsDeletingText.
        /// </summary>
        private int _prevSelectionStart;
        /// <summary>
        /// Size whose width less one becomes the editor's minimum width on switching to Tag mode.
        /// </summary>
        private Size _defaultTextBoxSize;

        /// <summary>
        /// Called in Tag mode from Editor_TextChanging: only when the pending text ends with the
        /// separator are its pieces turned into tags, skipping duplicates, e.g. red,blue, adds red
        /// and blue. Each insert clears the editor, so _alreadyEmptyEditor is armed afterwards.
        /// </summary>
        private void InsertTagAfterTypeSeparator(string[] inputTags)
        {
            if (_tempEditorText.EndsWith(Separator))
            {
                foreach (var tagString in inputTags)
                {
                    if (!ContainsTag(tagString))
                    {
                        InsertTag(tagString, null);
                    }
                }
                _alreadyEmptyEditor = true;
            }
        }

        /// <summary>
        /// Diffs the Normal-mode pieces against the tag texts and repairs the collection.
        /// removeTags holds pieces that match no tag and appendTags holds tag texts no longer in
        /// the editor; both come from set difference, so repeats collapse. Returns null after a
        /// full rebuild, true after tags were removed, false otherwise.
        /// </summary>
        private bool? SynchronizationTagInTextMode(string[] inputTags)
        {
            string[] textTags = ConvertTagsToTextArray();
            string[] removeTags = inputTags.Except(textTags).ToArray();
            string[] appendTags = textTags.Except(inputTags).ToArray();
            // Counts unmatched pieces without a trailing empty piece, which comes from text ending
            // in the separator.
            var removeLength = removeTags.Length != 0 ? (string.IsNullOrEmpty(removeTags.Last()) ? removeTags.Length - 1 : removeTags.Length) : 0;
            // Same for the pieces themselves, never below zero, e.g. a,b, gives 2.
            var inputLength = string.IsNullOrEmpty(inputTags.Last()) ? Math.Max(inputTags.Length - 1, 0) : inputTags.Length;

            //To fix an issue when pasting multiple contents
            if (removeLength > 1 || appendTags.Length > 1)
            {
                var selectionStart = _elementEditor.SelectionStart;
                Tags.Clear();
                for (int i = 0; i < inputLength; i++)
                {
                    if (!ContainsTag(inputTags[i]))
                    {
                        if (!InsertTextInternal(Tags.Count, inputTags[i], null))
                        {
                            selectionStart -= inputTags[i].Length;
                        }
                    }
                }
                _elementEditor.SelectionStart = selectionStart;
                return null;
            }

            //Can not match adding string with tags
            if (inputLength > Tags.Count && _editorPosition == -1 && string.IsNullOrEmpty(_tempEditorText))
            {
                if (!ContainsTag(removeTags[0]))
                {
                    var temp = _settingAppendText;
                    _settingAppendText = true;
                    int selectionStart = _elementEditor.SelectionStart;
                    if (InsertTextInternal(Tags.Count, removeTags[0], null))
                    {
                        _elementEditor.Text += Separator;
                        selectionStart += Separator.Length;
                    }
                    else
                    {
                        selectionStart -= removeTags[0].Length + Separator.Length;
                        _elementEditor.Text = _elementEditor.Text.Remove(selectionStart);
                    }
                    _elementEditor.SelectionStart = selectionStart;
                    // Restores the previous flag value rather than clearing it, since a caller may
                    // already have it set.
                    _settingAppendText = temp;
                }
            }
            //Can not match removing string with tags
            else if (inputLength < Tags.Count && appendTags.Length != 0)
            {
                foreach (string tag in appendTags)
                {
                    int endIndex = ConvertTagsToTextArray().ToList().IndexOf(tag);
                    if (endIndex >= 0)
                    {
                        RemoveTagAtInternal(endIndex);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wrapping turns horizontal scrolling off and lets the panel grow vertically with an
        /// automatic height; without wrapping the tags scroll sideways and the editor's maximum
        /// width is lifted. The editor's own wrapping is switched only in Normal mode.
        /// </summary>
        private void UpdateTagWrapping()
        {
            if (_isLoaded)
            {
                if (TagWrapping)
                {
                    _elementTagScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    _elementTagScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    if (this.DisplayMode == DisplayMode.Normal)
                    {
                        _elementEditor.TextWrapping = TextWrapping.Wrap;
                    }
                    _elementContainer.Height = double.NaN;
                }
                else
                {
                    _elementTagScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                    _elementTagScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    if (this.DisplayMode == DisplayMode.Normal)
                    {
                        _elementEditor.TextWrapping = TextWrapping.NoWrap;
                    }
                    _elementEditor.MaxWidth = double.PositiveInfinity;
                }
            }
        }

        /// <summary>
        /// Bindings and handlers are detached here and again by Tags_CollectionChanged; clearing
        /// the values and unsubscribing a second time changes nothing.
        /// </summary>
        private void RemoveTagInternal(C1Tag tag)
        {
            if (tag != null && Tags.Contains(tag))
            {
                RemoveBindings(tag);
                Tags?.Remove(tag);
            }
        }

        /// <summary>
        /// Ignores out-of-range indexes such as the -1 that IndexOf gives for an unknown tag.
        /// </summary>
        private void RemoveTagAtInternal(int index)
        {
            if (index >= 0 && index < Tags.Count)
            {
                var removeTag = Tags[index];
                if (removeTag != null)
                {
                    RemoveBindings(removeTag);
                    Tags?.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Builds a C1Tag whose Tag falls back to the text, raises TagInserting with the new tag as
        /// sender so handlers can cancel, and inserts only for an index from 0 to Tags.Count.
        /// Returns whether the tag was added; panel placement and bindings follow from
        /// Tags_CollectionChanged.
        /// </summary>
        private bool Insert(int index, string text, object tag = null)
        {
            bool result = false;
            if (index >= 0 && index <= Tags.Count)
            {
                var insertTag = new C1Tag()
                {
                    Content = text,
                    Tag = tag ?? text
                };
                var e = new System.ComponentModel.CancelEventArgs();
                OnTagInserting(insertTag, e);
                if (!e.Cancel)
                {
                    Tags.Insert(index, insertTag);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Insert with _internalChangingText raised, so the Normal-mode sync does not report the
        /// insertion as user editing.
        /// </summary>
        private bool InsertTextInternal(int index, string text, object tag = null)
        {
            _internalChangingText = true;
            var result = Insert(index, text, tag);
            _internalChangingText = false;
            return result;
        }

        /// <summary>
        /// Tag mode: clears the pending editor text before inserting, both while
        /// _internalChangingText is set; the result of Insert is not passed back.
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
        /// Writes text and selection into the tag being edited if there is one, otherwise into the
        /// editor; _settingAppendText keeps Editor_TextChanging from treating it as typing.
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
        /// Replaces piece postion of the editor text and turns the piece-relative start into an
        /// editor offset, e.g. ab,cd with ',', postion 1, text cde and start 2: the editor becomes
        /// ab,cde and start is 2 + 2 + 1 = 5. Empty pieces are dropped by the split, and postion
        /// must index an existing piece.
        /// </summary>
        internal void SetTextAppendText(string text, int start, int length, int postion)
        {
            _settingAppendText = true;
            var tempArray = _elementEditor.Text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            _tempEditorText = text;
            if (tempArray.Length != 0)
            {
                tempArray[postion] = text;
                for (int i = 0; i < postion; i++)
                {
                    start += tempArray[i].Length;
                }
                start += Separator.Length * postion;
                _elementEditor.Text = string.Join(Separator, tempArray);
            }
            else
            {
                // With an empty editor the whole text is written and selected from 0; an empty
                // text leaves the editor as it is and selects with the given values.
                if (!string.IsNullOrEmpty(text))
                {
                    start = 0;
                    length = text.Length;
                    _elementEditor.Text = text;
                }
            }
            _elementEditor.Select(start, length);
            _settingAppendText = false;
        }

        /// <summary>
        /// With a tag being edited the tag decides; otherwise the edit counts as deletion when the
        /// caret is not past the position recorded at the last selection change.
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
                result = _prevSelectionStart >= _elementEditor.SelectionStart;
            }

            return result;
        }

        /// <summary>
        /// Binds the tag's IsEditable, IsTagEditable and Style to this control's IsEditable,
        /// IsTagEditable and TagStyle, and subscribes to the tag's edit and remove events;
        /// RemoveBindings undoes each step.
        /// </summary>
        private void AddBindings(C1Tag tag)
        {
            tag.SetBinding(C1Tag.IsEditableProperty, this, x => x.IsEditable);
            tag.SetBinding(C1Tag.IsTagEditableProperty, this, x => x.IsTagEditable);
            tag.SetBinding(C1Tag.StyleProperty, this, x => x.TagStyle);
            tag.RemoveButtonClicked += new RoutedEventHandler(Tag_RemoveButtonClicked);
            tag.TagEdited += new TagEditedEventHandler(Tag_TagEdited);
            tag.BeginEdit += new RoutedEventHandler(Tag_BeginEdit);
            tag.EndEdit += new RoutedEventHandler(Tag_EndEdit);
            tag.ContentUpdating += new EventHandler<System.ComponentModel.CancelEventArgs>(Tag_ContentUpdating);
        }

        /// <summary>
        /// Clears the three bound values and detaches the same five handlers.
        /// </summary>
        private void RemoveBindings(C1Tag tag)
        {
            tag.ClearValue(C1Tag.IsEditableProperty);
            tag.ClearValue(C1Tag.IsTagEditableProperty);
            tag.ClearValue(C1Tag.StyleProperty);
            tag.RemoveButtonClicked -= Tag_RemoveButtonClicked;
            tag.TagEdited -= Tag_TagEdited;
            tag.BeginEdit -= Tag_BeginEdit;
            tag.EndEdit -= Tag_EndEdit;
            tag.ContentUpdating -= Tag_ContentUpdating;
        }

        /// <summary>
        /// Two-step removal from an empty editor: the first key press only arms
        /// _alreadyEmptyEditor, the next removes the last tag, and only while the editor has focus.
        /// Nothing happens while the editor holds text.
        /// </summary>
        private void RemoveLastTag()
        {
            if (String.IsNullOrEmpty(this._elementEditor.Text))
            {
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
        /// Composes Text. In Tag mode it is the joined tags, then the pending editor text after a
        /// separator, e.g. tags a, b and pending c give a,b,c; with no tags, just the pending text.
        /// In Normal mode it is the editor text as is.
        /// </summary>
        private void UpdateText()
        {
            if (_elementEditor == null)
            {
                return;
            }

            if (this.DisplayMode == DisplayMode.Tag)
            {
                if (String.IsNullOrEmpty(this._elementEditor.Text))
                {
                    this.Text = GetTextFromTags();
                }
                else
                {
                    string editorText = this._elementEditor.Text;

                    if (Tags.Count == 0)
                    {
                        this.Text = editorText;
                    }
                    else
                    {
                        this.Text = GetTextFromTags() + Separator + editorText;
                    }
                }
            }
            else
            {
                this.Text = this._elementEditor.Text;
            }
        }

        /// <summary>
        /// Only in Tag mode after loading: any tag hides the watermark, an empty editor with no
        /// tags shows it, and pending text with no tags leaves the state unchanged.
        /// </summary>
        private void UpdatePlaceHolder()
        {
            if (_isLoaded && this.DisplayMode == DisplayMode.Tag)
            {
                if (Tags.Count > 0)
                {
                    VisualStateHelper.GoToState(_elementEditor, VisualStates.StateUnwatermarked, true);
                }
                else if (_elementEditor != null && String.IsNullOrEmpty(_elementEditor.Text))
                {
                    VisualStateHelper.GoToState(_elementEditor, VisualStates.StateWatermarked, true);
                }
            }
        }

        /// <summary>
        /// Tag contents as strings in collection order, used for diffing and offsets.
        /// </summary>
        private string[] ConvertTagsToTextArray()
        {
            List<string> res = new List<string>();
            foreach (C1Tag item in Tags)
            {
                res.Add(item.Content.ToString());
            }
            return res.ToArray();
        }

        /// <summary>
        /// Same matching rule as ContainsTag, returning the first match or null.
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

        #region Event Handler

        /// <summary>
        /// Remembers the tag entering edit mode so SetTagAppendText and IsDeletingText work on it.
        /// </summary>
        private void Tag_BeginEdit(object sender, RoutedEventArgs e)
        {
            _currentEditTag = sender as C1Tag;
        }

        /// <summary>
        /// Cancels an update whose new text already equals some tag's content, and raises
        /// TagUpdating only when no duplicate was found, so handlers can still cancel.
        /// </summary>
        private void Tag_ContentUpdating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string tagName = (sender as C1Tag).Text;

            e.Cancel = ContainsTag(tagName);

            if (!e.Cancel)
            {
                this.OnTagUpdating(this, e);
            }
        }

        /// <summary>
        /// Clears the current edit tag and raises TagExited with the tag as sender.
        /// </summary>
        private void Tag_EndEdit(object sender, RoutedEventArgs e)
        {
            if (_currentEditTag != null)
            {
                _currentEditTag = null;
            }
            OnTagExited(sender, e);
        }

        /// <summary>
        /// Removes the tag whose remove button was clicked; a tag not found gives -1, which
        /// RemoveTagAtInternal ignores.
        /// </summary>
        private void Tag_RemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            if (sender is C1Tag)
            {
                int index = Tags.IndexOf(sender as C1Tag);
                RemoveTagAtInternal(index);
            }
        }

        /// <summary>
        /// Reassigns the tag to its own slot, which raises a collection change that refreshes
        /// layout and state, then updates Text and raises Editing with the new text and index,
        /// followed by the obsolete TagEdited.
        /// </summary>
        private void Tag_TagEdited(object sender, TagEditedEventArgs e)
        {
            if (sender is C1Tag)
            {
                int index = Tags.IndexOf(sender as C1Tag);
                Tags[index] = sender as C1Tag;
                UpdateText();
                this.OnEditing(this, new TagEidtorEditingEventArgs(e.Text, index));
                this.OnTagEdited(sender, e);
            }
        }

        /// <summary>
        /// Keeps panel, bindings and state in step with Tags. Each Add or Remove is handled for its
        /// first item only, and in Tag mode the panel child index equals the tag index because tags
        /// sit before the editor. Reset raises TagsReset, and other actions go straight to the
        /// refresh below.
        /// </summary>
        private void Tags_CollectionChanged(object sender,
                                                 System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    AddBindings(e.NewItems[0] as C1Tag);
                    if (this.DisplayMode == DisplayMode.Tag)
                    {
                        _elementContainer?.Children.Insert(e.NewStartingIndex, e.NewItems[0] as C1Tag);
                    }
                    OnTagInserted(e.NewItems[0], new RoutedEventArgs());
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    RemoveBindings(e.OldItems[0] as C1Tag);
                    if (this.DisplayMode == DisplayMode.Tag)
                    {
                        _elementContainer?.Children.RemoveAt(e.OldStartingIndex);
                    }
                    OnTagRemoved(e.OldItems[0], new RoutedEventArgs());
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    OnTagsReset(this, new RoutedEventArgs());
                    break;
            }

            // Every action except Move forces a layout pass on the panel.
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                _elementContainer?.UpdateLayout();
            }

            // Order matters: Text and placeholder first, then IsTextReadOnly from the new count,
            // then visibility, which reads that flag and the count; visibility is refreshed here
            // even when the flag did not change but the count did.
            UpdateText();
            UpdatePlaceHolder();
            UpdateTextReadOnlyStatus();
            UpdateTextVisibleStatus();
        }

        private void TagEditor_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                // Back and Delete remove the last tag from an empty editor in editable Tag mode;
                // the key is marked handled in every mode.
                case VirtualKey.Back:
                case VirtualKey.Delete:
                    {
                        if (this.DisplayMode == DisplayMode.Tag && IsEditable)
                        {
                            RemoveLastTag();
                        }

                        e.Handled = true;
                        break;
                    }
                case VirtualKey.Enter:
                    {
                        // Tag mode: every non-duplicate piece becomes a tag, e.g. a,b with a
                        // existing adds only b. Inserting clears the editor, so an empty editor
                        // arms _alreadyEmptyEditor; text left because all pieces were duplicates
                        // is selected.
                        if (this.DisplayMode == DisplayMode.Tag)
                        {
                            var tempArray = _elementEditor.Text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string tag in tempArray)
                            {
                                if (!ContainsTag(tag))
                                {
                                    InsertTag(tag, null);
                                }
                            }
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
                        else
                        {
                            // Normal mode: a non-empty piece under the caret replaces the tag at
                            // _editorPosition unless it duplicates an existing tag, in which case
                            // the trailing characters of the editor, as many as the pending text
                            // has, are selected.
                            if (!string.IsNullOrEmpty(_tempEditorText) && _editorPosition <= Tags.Count)
                            {
                                if (!ContainsTag(_tempEditorText))
                                {
                                    RemoveTagAtInternal(_editorPosition);
                                    InsertTextInternal(_editorPosition, _tempEditorText, null);
                                    _elementEditor.Select(_elementEditor.Text.Length, 0);
                                }
                                else
                                {
                                    var tempArray = ConvertTagsToTextArray();
                                    int start = 0;
                                    for (int i = 0; i < _editorPosition; i++)
                                    {
                                        start += tempArray[i].Length;
                                    }
                                    start += Separator.Length * _editorPosition;
                                    _elementEditor.Select(_elementEditor.Text.Length - _tempEditorText.Length, _tempEditorText.Length);
                                }
                                _elementEditor.Focus();
                            }
                        }

                        e.Handled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Main input path, hooked when the control loads. It splits the editor text by Separator,
        /// keeping empty pieces in Normal mode so positions line up with separators, records the
        /// piece being edited, then either turns finished pieces into tags in Tag mode or diffs
        /// them against Tags in Normal mode. Editing, TextEdited and the Text refresh follow only
        /// for changes not made by this class.
        /// </summary>
        private void Editor_TextChanging(TextBox sender, TextBoxTextChangingEventArgs e)
        {
            // Text this class is appending or replacing is ignored completely.
            if (_settingAppendText)
            {
                return;
            }

            string strInput = _elementEditor.Text;
            if (!String.IsNullOrEmpty(strInput))
            {
                // Any text disarms the two-step removal in RemoveLastTag.
                _alreadyEmptyEditor = false;
            }

            string[] inputTags = strInput.Split(new string[] { Separator }, this.DisplayMode == DisplayMode.Tag ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
            _editorPosition = this.DisplayMode == DisplayMode.Tag ? -1 : FindTextEditPosition(inputTags);
            _tempEditorText = this.DisplayMode == DisplayMode.Tag ? _elementEditor.Text : FindEditText(inputTags, _editorPosition);

            if (this.DisplayMode == DisplayMode.Tag)
            {
                InsertTagAfterTypeSeparator(inputTags);
            }
            else
            {
                bool? result = SynchronizationTagInTextMode(inputTags);
                // A full rebuild has already placed the caret, and no events are raised for it.
                if (!result.HasValue)
                {
                    return;
                }
                else if (result.Value)
                {
                    // After tags were removed there is no single piece being edited.
                    _tempEditorText = string.Empty;
                }
            }
            if (!_internalChangingText)
            {
                OnEditing(this, new TagEidtorEditingEventArgs(_tempEditorText, _editorPosition));
                OnTextEdited(sender, new TextEditedEventArgs(_elementEditor.Text));
                UpdateText();
            }
        }

        /// <summary>
        /// Refreshes the watermark when the editor loses focus.
        /// </summary>
        private void Editor_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePlaceHolder();
        }

        private void Editor_SelectionChanged(object sender, RoutedEventArgs e)
        {
            _prevSelectionStart = _elementEditor.SelectionStart;
        }

        /// <summary>
        /// Hooks TextChanging at load, and in Normal mode stretches the editor to the control's
        /// width.
        /// </summary>
        private void C1TagEditor_Loaded(object sender, RoutedEventArgs e)
        {
            _elementEditor.TextChanging += Editor_TextChanging;
            if (this.DisplayMode == DisplayMode.Normal)
            {
                _elementEditor.MinWidth = ActualWidth;
            }
        }

        /// <summary>
        /// Any press on the control focuses the editor; in Normal mode a press while the editor
        /// lacks focus first moves the caret to the end of the text.
        /// </summary>
        private void TagEditor_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (this.DisplayMode == DisplayMode.Normal && !_elementEditor.IsFocused)
            {
                _elementEditor.SelectionStart = _elementEditor.Text.Length;
            }
            _elementEditor.Focus();
            e.Handled = true;
        }

        #endregion Event Handler

        /// <summary>
        /// Identifies the <see cref="Tags"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TagsProperty =
            DependencyProperty.Register(
            "Tags",
            typeof(ObservableCollection<C1Tag>),
            typeof(C1TagEditor),
            new PropertyMetadata(default(ObservableCollection<C1Tag>), null));

        /// <summary>
        /// Gets the collection that contains list of added tags.
        /// </summary>
        public ObservableCollection<C1Tag> Tags
        {
            get { return (ObservableCollection<C1Tag>)GetValue(TagsProperty); }
            internal set { SetValue(TagsProperty, value); }
        }

        /// <summary>
        /// Occurs when a tag is edited.
        /// </summary>
        [Obsolete("Use TagEditorEditing event instead.")]
        public event TagEditedEventHandler TagEdited;

        /// <summary>
        /// Raises the <see cref="E:TagEdited"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        [Obsolete("Use OnTagEditorEditing method instead.")]
        protected virtual void OnTagEdited(object sender, TagEditedEventArgs e)
        {
            if (TagEdited != null)
                TagEdited(sender, e);
        }

        /// <summary>
        /// Occurs when text is edited.
        /// </summary>
        [Obsolete("Use TagEditorEditing event instead.")]
        public event TextEditedEventHandler TextEdited;

        /// <summary>
        /// Raises the <see cref="E:TextEdited"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        [Obsolete("Use OnTagEditorEditing method instead.")]
        protected virtual void OnTextEdited(object sender, TextEditedEventArgs e)
        {
            // Raised from Editor_TextChanging with the whole editor text, after Editing.
            if (TextEdited != null)
            {
                TextEdited(sender, e);
            }
        }

        /// <summary>
        /// Occurs when a tag or text is edited.
        /// </summary>
        public event TagEidtorEditingEventHandler Editing;

        /// <summary>
        /// Raises the <see cref="E:TagEidtorEditing"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnEditing(object sender, TagEidtorEditingEventArgs e)
        {
            // Carries the edited text and its position: a tag index from Tag_TagEdited, or
            // _editorPosition from Editor_TextChanging, which is -1 in Tag mode.
            if (Editing != null)
                Editing(sender, e);
        }

        /// <summary>
        /// Occurs when a tag is inserted.
        /// </summary>
        public event RoutedEventHandler TagInserted;

        /// <summary>
        /// Raises the <see cref="E:TagInserted" /> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnTagInserted(object sender, RoutedEventArgs e)
        {
            // Raised from Tags_CollectionChanged with the new tag as sender, after the tag is
            // bound and, in Tag mode, placed in the panel.
            if (TagInserted != null)
                TagInserted(sender, e);
        }

        /// <summary>
        /// Occurs when content of a tag is updating.
        /// </summary>
        public event EventHandler<CancelEventArgs> TagUpdating;

        /// <summary>
        /// Raises the <see cref="E:TagUpdating" /> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnTagUpdating(object sender, CancelEventArgs e)
        {
            // Reached only after Tag_ContentUpdating has ruled out a duplicate; the sender is this
            // control.
            if (TagUpdating != null)
                TagUpdating(sender, e);
        }

        /// <summary>
        /// Occurs when a tag is inserting.
        /// </summary>
        public event EventHandler<CancelEventArgs> TagInserting;

        /// <summary>
        /// Raises the <see cref="E:TagInserting" /> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnTagInserting(object sender, CancelEventArgs e)
        {
            // The sender is the tag about to be inserted; setting Cancel keeps Insert from adding
            // it.
            if (TagInserting != null)
                TagInserting(sender, e);
        }

        /// <summary>
        /// Occurs when a tag is removed.
        /// </summary>
        public event RoutedEventHandler TagRemoved;

        /// <summary>
        /// Raises the <see cref="E:TagRemoved" /> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnTagRemoved(object sender, RoutedEventArgs e)
        {
            // Raised with the removed tag as sender after its bindings are detached and, in Tag
            // mode, its panel child removed.
            if (TagRemoved != null)
                TagRemoved(sender, e);
        }

        /// <summary>
        /// Occurs after editing or updating tags.
        /// </summary>
        public event RoutedEventHandler TagExited;

        /// <summary>
        /// Raises the <see cref="E:TagExited" /> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnTagExited(object sender, RoutedEventArgs e)
        {
            // Raised from Tag_EndEdit with the tag as sender.
            if (TagExited != null)
                TagExited(sender, e);
        }

        /// <summary>
        /// Occurs when all tags are cleared.
        /// </summary>
        public event RoutedEventHandler TagsReset;

        /// <summary>
        /// Raises the <see cref="E:TagsReset" /> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnTagsReset(object sender, RoutedEventArgs e)
        {
            // Raised for a Reset of Tags, such as the Clear in the Normal-mode rebuild; the sender
            // is this control.
            if (TagsReset != null)
                TagsReset(sender, e);
        }

        /// <summary>
        /// Turns spell checking off, hooks focus loss and selection tracking, and binds the
        /// editor's IsReadOnly one way to IsTextReadOnly, so UpdateTextReadOnlyStatus controls
        /// whether the editor accepts typing.
        /// </summary>
        private void InitializeEditorPart()
        {
            _elementEditor.IsSpellCheckEnabled = false;
            _elementEditor.LostFocus += new RoutedEventHandler(Editor_LostFocus);
            _elementEditor.SelectionChanged += new RoutedEventHandler(Editor_SelectionChanged);
            _elementEditor.SetBinding(TextBox.IsReadOnlyProperty, new Binding()
            {
                Path = new PropertyPath("IsTextReadOnly"),
                Source = this,
                Mode = BindingMode.OneWay
            });
        }

        /// <summary>
        /// A disabled control drops its mouse-over flag, so on re-enabling it shows Normal until
        /// IsMouseOver is set again, then the common state is refreshed.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsEnabled)
            {
                IsMouseOver = false;
            }
            ChangeVisualStateCommon(true);
        }
    }
}
