/*
 * Two types support a combo box. C1ComboBoxCollection is a list that only accepts objects already
 * in the owning C1ComboBox's Items, and only once each. C1ComboBoxItem is the container for one
 * entry. It keeps three visual-state groups (common, focus, selection) in step with its properties
 * and writes its IsSelected changes back to a parent C1ComboBox. It also mirrors its Content into
 * a template ContentPresenter, which it looks up and validates when the template is applied.
 */
using C1.Util.Licensing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace C1.WPF
{
    /// <summary>
    /// Observable list tied to one C1ComboBox, whose Items decide which objects may be inserted.
    /// </summary>
    internal class C1ComboBoxCollection : ObservableCollection<object>
    {
        private C1ComboBox _combo = null;
        public C1ComboBoxCollection(C1ComboBox Combo)
        {
            _combo = Combo;
        }

        /// <summary>
        /// Removes from index 0 until empty, under a lock on the collection, so each removal raises
        /// its own Remove notification instead of one Reset; an already empty list does nothing.
        /// </summary>
        protected override void ClearItems()
        {
            lock (this)
            {
                while (this.Count > 0)
                {
                    this.RemoveAt(0);
                }
            }
        }
        /// <summary>
        /// Inserts are silently dropped, without an exception, unless the item is in the combo's
        /// Items and not yet in this list; inserting the same object twice leaves one copy.
        /// </summary>
        protected override void InsertItem(int index, object item)
        {
            if (_combo.Items.Contains(item) && (this.Contains(item) == false))
                base.InsertItem(index, item);
        }
    }

    [TemplatePart(Name = C1ComboBoxItem.ContentPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
    public class C1ComboBoxItem : ContentControl
    {
        /// <summary>
        /// Object this container was created for, as opposed to its displayed Content.
        /// </summary>
        internal object Item;
        /// <summary>
        /// When true, UpdateContentPresenter gives the presenter null instead of Content.
        /// </summary>
        bool _swappedOut;
        /// <summary>
        /// Set true by OnApplyTemplate and reset to false when the template fails validation.
        /// </summary>
        internal bool _isLoaded = false;
        internal ContentPresenter _elementContentPresenter;
        internal const string ContentPresenterElementName = "ContentPresenter";

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1ComboBoxItem),
               new PropertyMetadata(new PropertyChangedCallback(OnIsSelectedPropertyChanged)));
        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1ComboBoxItem),
               new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1ComboBoxItem),
               new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1ComboBoxItem), null);
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ComboBoxItem), null);

        /// <summary>
        /// Disabled wins over everything else; otherwise either the real mouse-over or
        /// ForceMouseOver selects the MouseOver state, so the highlight can be shown without the
        /// pointer.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }

        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            if (IsSelected)
            {
                VisualStateHelper.GoToState(this, "Selected", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unselected", useTransitions);
            }
        }

        /// <summary>
        /// Write-only; each assignment refreshes the presenter at once, so the change shows even
        /// without a content change.
        /// </summary>
        internal bool SwappedOut
        {
            set
            {

                _swappedOut = value;
                UpdateContentPresenter();
            }
        }

        /// <summary>
        /// On Loaded all three groups are applied without transitions, so the first look appears
        /// without animation; later enable changes only touch the common group.
        /// </summary>
        public C1ComboBoxItem()
        {
            Loaded += (a, b) =>
            {
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                ChangeVisualStateSelection(false);
            };
            IsEnabledChanged += (s, a) =>
            {
                ChangeVisualStateCommon(true);

            };
            GotFocus += new RoutedEventHandler(C1Control_GotFocus);
            LostFocus += new RoutedEventHandler(C1Control_LostFocus);
            SetCustomDefaultValues();
        }

        static C1ComboBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ComboBoxItem), new FrameworkPropertyMetadata(typeof(C1ComboBoxItem)));
        }

        /// <summary>
        /// Setting IsSelected to its registered default of false changes nothing, so no selection
        /// callback fires during construction; IsTabStop false keeps Tab from stopping on items.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            IsSelected = false;
            this.IsTabStop = false;
        }

        /// <summary>
        /// Switches between the two named states SelectFirstOne and UnselectPrevious according to
        /// the flag given by the caller.
        /// </summary>
        internal void ChangeVisualStateCondition(bool isSelect, bool useTransitions)
        {
            if (isSelect)
            {
                VisualStateHelper.GoToState(this, "SelectFirstOne", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "UnselectPrevious", useTransitions);
            }
        }
        /// <summary>
        /// Unlike the protected overload, this one takes the focus flag from the caller rather than
        /// reading IsFocused.
        /// </summary>
        internal void ChangeVisualStateFocus(bool isSelect, bool useTransitions)
        {
            if (isSelect)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }
        /// <summary>
        /// Only acts when the logical Parent is a C1ComboBox. In single mode, deselecting clears
        /// SelectedIndex only if this container is the current SelectedItem, so deselecting another
        /// item keeps the selection. In other modes the Contains checks stop duplicate adds and
        /// removals of absent entries.
        /// </summary>
        private void OnIsSelectedChanged(bool oldValue)
        {
            C1ComboBox combo = this.Parent as C1ComboBox;
            if (combo != null)
            {
                if (combo.SelectionMode == C1ComboBoxSelectionMode.Single)
                {
                    if (IsSelected)
                    {
                        combo.SelectedItem = this;
                    }
                    else
                    {
                        if (combo.SelectedItem == this)
                        {
                            combo.SelectedIndex = -1;
                        }
                    }
                }
                else
                {
                    
                    if (IsSelected)
                    {
                        if (combo.SelectedItems.Contains(this) == false)
                            combo.SelectedItems.Add(this);
                    }
                    else
                    {
                        if (combo.SelectedItems.Contains(this) == true)
                            combo.SelectedItems.Remove(this);

                    }
                }
            }
        }
        /// <summary>
        /// Does nothing until OnApplyTemplate has found the presenter part.
        /// </summary>
        private void UpdateContentPresenter()
        {
            if (_elementContentPresenter != null)
            {
                _elementContentPresenter.Content = _swappedOut ? null : Content;
            }
        }
        /// <summary>
        /// Called only after _elementContentPresenter was found; the binding makes the presenter
        /// follow this item's ContentTemplateSelector.
        /// </summary>
        private void InitializeContentPresenterPart()
        {
            UpdateContentPresenter();

            _elementContentPresenter.SetBinding(ContentPresenter.ContentTemplateSelectorProperty, new Binding().From(this, x => x.ContentTemplateSelector));
        }
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            UpdateContentPresenter();
        }
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// The combo box is updated before the Selected or Unselected state is applied.
        /// </summary>
        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ComboBoxItem p = d as C1ComboBoxItem;
            Debug.Assert(p != null);
            bool oldValue = (bool)e.OldValue;
            p.OnIsSelectedChanged(oldValue);
            p.ChangeVisualStateSelection(true);
        }

        /// <summary>
        /// The IsMouseOverChanged event is raised only while this flag is true and a handler is
        /// attached.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
        /// <summary>
        /// Reached through OnPropertyChanged, because IsMouseOver is an inherited framework
        /// property with no callback here; it raises the event with old and new values and then
        /// refreshes the common state.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ComboBoxItem p = d as C1ComboBoxItem;
            Debug.Assert(p != null);
            if (p.IsMouseOverChanged != null && p._throwIsMouseOverChanged)
            {
                p.IsMouseOverChanged(p,
                    new PropertyChangedEventArgs<bool>()
                    {
                        OldValue = (bool)e.OldValue,
                        NewValue = (bool)e.NewValue,
                    });
            }
            p.ChangeVisualStateCommon(true);
        }
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }
        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ComboBoxItem p = d as C1ComboBoxItem;
            Debug.Assert(p != null);
            p.ChangeVisualStateCommon(true);
        }
        /// <summary>
        /// Declared here and hiding the inherited member of the same name. It is set by the
        /// GotFocus/LostFocus handlers, which also fire when a child receives focus, and
        /// ChangeVisualStateFocus reads this property.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ComboBoxItem p = d as C1ComboBoxItem;
            Debug.Assert(p != null);
            p.ChangeVisualStateFocus(true);
        }
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }



        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            this.IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            this.IsFocused = true;
        }

        /// <summary>
        /// Takes the content out of the previous presenter before a new template supplies a new
        /// one.
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            if (_elementContentPresenter != null)
            {
                _elementContentPresenter.Content = null;
            }
        }

        /// <summary>
        /// Steps are: empty the old presenter, apply the base template, fetch the optional
        /// ContentPresenter part and collect any errors. On errors, _isLoaded is reset; with no
        /// Template the method returns quietly, in design mode the errors are ignored, and
        /// otherwise it throws. On success all states are set without transitions.
        /// </summary>
        public override void OnApplyTemplate()
        {
            
                OnBeforeApplyTemplate();

                string errors = string.Empty;
                base.OnApplyTemplate();

                _isLoaded = true;

                _elementContentPresenter = GetTemplateChild<ContentPresenter>("ContentPresenter", false, ref errors);
                

                if (_elementContentPresenter != null) InitializeContentPresenterPart();
                
                if (!String.IsNullOrEmpty(errors))
                {
                    // The template is not valid. Undo whatever we did.
                    _isLoaded = false;

                    if (Template == null)
                        return;

                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ComboBoxItem.\nDetails: {0}", new object[] { errors }));
                    } 
                    
                }
                else
                {
                    ChangeVisualStateCommon(false);
                    ChangeVisualStateFocus(false);
                    ChangeVisualStateSelection(false);
                }
            
        }

        /// <summary>
        /// Looks up a named template child and passes it to
        /// ApplyTemplateHelper.VerifyTemplateChild, which may append to errors; the result is null
        /// if the child is absent or not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);

            return child as T;
        }
        /// <summary>
        /// Same check for a resource in root.Resources, found by key.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

            return resource as T;
        }
        /// <summary>
        /// Storyboard form of the resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Routes changes of the inherited IsMouseOverProperty to OnIsMouseOverPropertyChanged,
        /// since this class cannot attach a callback to that property.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }
    }
}
