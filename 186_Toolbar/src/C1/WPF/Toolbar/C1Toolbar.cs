using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Collections;
using System.Collections.Specialized;

namespace C1.WPF.Toolbar
{
  /// <summary>Creates an instance of the C1Toolbar control, a special ItemsControl that presents itself as an alternate frame style interface.
  /// </summary> 
  [ContentProperty("ToolbarItems")]
  [LicenseProvider]
  public class C1Toolbar : C1ToolbarBase
  {
    private bool insync = false;
    private ItemsPresenter itemsPresenter;
    private C1ToolbarTabControl tabControl;


    public event EventHandler HelpClick;
  #region Fields
    /// <summary>Represents the DependencyProperty that backs the C1Toolbar.Items property.
    /// </summary>
    /// <remarks>
    /// This is a readonly dependency property which we can control in the Toolbar, without caring about MS settings. 
    /// In this case, such dependency property is also not a XAML attachable property, so, never set ItemsInternalProperty from XAML.
    /// </remarks>
    private static readonly DependencyProperty ItemsInternalProperty = DependencyProperty.Register("ItemsInternal",
      typeof(ObservableCollection<object>), typeof(C1Toolbar), new PropertyMetadata(null));

    /// <summary>
    /// Property to access item in C1Toolbar. This section can be optional
    /// </summary>
    public static readonly DependencyProperty TabItemsSourceProperty =
        DependencyProperty.Register("ToolbarItemsSource", typeof(IEnumerable), typeof(C1Toolbar), new PropertyMetadata(null, OnToolbarItemsSourceChanged));

    /// <summary>
    /// Dependency property used to render the help button on the toolbar.
    /// </summary>
    public static readonly DependencyProperty ShowHelpButtonProperty =
       DependencyProperty.Register("ShowHelpButton", typeof(bool), typeof(C1Toolbar), new PropertyMetadata(false, OnShowHelpButtonPropertyChanged));
    /// <summary>
    /// Dependency property used to render the collapse button on the toolbar.
    /// </summary>
    public static readonly DependencyProperty ShowCollapseButtonProperty =
       DependencyProperty.Register("ShowCollapseButton", typeof(bool), typeof(C1Toolbar), new PropertyMetadata(false, OnShowCollapseButtonPropertyChanged));

    /// <summary>
    /// Style to apply by default to C1ToolbarGroup in C1Toolbar.
    /// </summary>
    /// <seealso cref="OnToolbarGroupStylePropertyChanged"/>
    public static readonly DependencyProperty ToolbarGroupStyleProperty =
     DependencyProperty.Register("ToolbarGroupStyle", typeof(Style), typeof(C1Toolbar), new PropertyMetadata(OnToolbarGroupStylePropertyChanged));

    /// <summary>
    /// Style to apply by default to C1ToolbarTab in C1Toolbar.
    /// </summary>
    /// <seealso cref="OnToolbarTabStylePropertyChanged"/>
    public static readonly DependencyProperty ToolbarTabStyleProperty =
     DependencyProperty.Register("ToolbarTabStyle", typeof(Style), typeof(C1Toolbar), new PropertyMetadata(OnToolbarTabStylePropertyChanged));

    /// <summary>
    /// MouseOver background brush for C1ToolbarButton, C1ToolbarTabItem and C1ToolbarGroup in C1Toolbar .
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the MouseOverBrush property of C1ToolbarButton and C1ToolbarGroup in C1Toolbar.</remarks>
    public static readonly DependencyProperty MouseOverBrushProperty =
     DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1Toolbar), null);

    /// <summary>
    /// Pressed background brush for C1ToolbarButton, C1ToolbarTabItem and C1ToolbarGroup in C1Toolbar.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the PressedBrush property of C1ToolbarButton and C1ToolbarGroup in C1Toolbar.</remarks>
    public static readonly DependencyProperty PressedBrushProperty =
     DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1Toolbar), null);

    /// <summary>
    /// Focus background brush for C1ToolbarGroup in C1Toolbar.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the FocusBrush property of C1ToolbarGroup in C1Toolbar.</remarks>
    public static readonly DependencyProperty FocusBrushProperty =
     DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1Toolbar), null);
  #endregion

    #region Event handlers

    /// <summary>
    /// Raised by the tab control's help button. When no handler is attached, the click does
    /// nothing.
    /// </summary>
    internal void OnHelpClick()
    {
      if (HelpClick != null)
      {
        HelpClick(this, EventArgs.Empty);
      }
    }
    #endregion

    #region default values set here

    /// <summary>
    /// These steps must run in the constructor in this order. The collection must exist before the
    /// handler can be attached, and the handler is what makes later additions to ToolbarItems reach
    /// the visible items.
    /// </summary>
    private void SetCustomDefaultValues()
    {
      // Demo License
      LicenseHelper(typeof(C1Toolbar), this);

      // set the items source
      SetValue(ItemsInternalProperty, new ObservableCollection<object>());
      ToolbarItems.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
    }
    #endregion

    #region PropertyChangedHelper

    private static void OnShowHelpButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // These callbacks are registered only on C1Toolbar, so the cast to C1Toolbar always
      // succeeds.
      C1Toolbar toolbar = d as C1Toolbar;
      bool oldValue = (bool)e.OldValue;
      toolbar.OnShowHelpButtonChanged(oldValue);
    }

    private static void OnShowCollapseButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1Toolbar toolbar = d as C1Toolbar;
      bool oldValue = (bool)e.OldValue;
      toolbar.OnShowCollapseButtonChanged(oldValue);
    }

    private static void OnToolbarGroupStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1Toolbar toolbar = d as C1Toolbar;
      Style oldValue = (Style)e.OldValue;
      toolbar.OnToolbarGroupStyleChanged(oldValue);
    }

    private static void OnToolbarTabStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1Toolbar toolbar = d as C1Toolbar;
      Style oldValue = (Style)e.OldValue;
      toolbar.OnToolbarTabStyleChanged(oldValue);
    }

    /// <summary>
    /// Help and collapse visibility can only be pushed once the tab control template exists. Values
    /// set earlier stay on the property and are not applied here at that point.
    /// </summary>
    private void OnShowHelpButtonChanged(bool oldValue)
    {
      if (tabControl != null && tabControl._elementHelpButton != null)
      {
        tabControl._elementHelpButton.Visibility = ShowHelpButton ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    private void OnShowCollapseButtonChanged(bool oldValue)
    {
      if (tabControl != null && tabControl._elementCollapseButton != null)
      {
        tabControl._elementCollapseButton.Visibility = ShowCollapseButton ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    private void OnToolbarTabStyleChanged(Style oldValue)
    {
      // The new style replaces the old one only where the tab control still carries the previous
      // default. A style set directly on the tab control by other code is left alone.
      if (tabControl != null && tabControl.Style == oldValue)
      {
        tabControl.Style = ToolbarTabStyle;
      }
    }

    private void OnToolbarGroupStyleChanged(Style oldValue)
    {
      if (tabControl != null)
      {
        // Only groups whose Style equals the old default are updated, so groups with their own
        // style keep it. When the old value is null, this also covers groups that never had a
        // style.
        for (int i = 0, cnt = tabControl.Items.Count; i < cnt; i++)
        {
          C1ToolbarTabItem tabitem = tabControl.Items[i] as C1ToolbarTabItem;

          if (tabitem != null)
          {
            foreach (C1ToolbarGroup group in tabitem.Groups)
            {
              if (group.Style == oldValue)
              {
                group.Style = ToolbarGroupStyle;
              }
            }
          }
        }
      }
    }

    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      SyncItems();
    }
    #endregion

    #region Properties & ItemSourse

    /// <summary>
    /// Gets the collection of objects that are the items in 
    /// the <see cref="C1Toolbar"/> control.
    /// </summary>
    public ObservableCollection<object> ToolbarItems
    {
      get { return (ObservableCollection<object>)GetValue(ItemsInternalProperty); }
    }

    /// <summary>
    /// Rendering tab in C1toolbar. that can optionally set
    /// </summary>
    public IEnumerable ToolbarItemsSource
    {
      get { return (IEnumerable)GetValue(TabItemsSourceProperty); }
      set { SetValue(TabItemsSourceProperty, value); }
    }

    /// <summary>
    /// Any change of source, including setting it to null, triggers a resync. A null source leaves
    /// the current ToolbarItems in place rather than clearing them.
    /// </summary>
    static void OnToolbarItemsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      C1Toolbar toolbar = (C1Toolbar)obj;
      toolbar.SyncItems();
    }

    /// <summary>
    /// Gets or sets a value that indicates whether the help button on the toolbar is shown or not.
    /// </summary>
    public bool ShowHelpButton
    {
      get { return (bool)GetValue(ShowHelpButtonProperty); }
      set { SetValue(ShowHelpButtonProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value that indicates whether the collapse button on the toolbar is shown or not.
    /// </summary>
    public bool ShowCollapseButton
    {
      get { return (bool)GetValue(ShowCollapseButtonProperty); }
      set { SetValue(ShowCollapseButtonProperty, value); }
    }

    /// <summary>
    /// Gets or sets the style to apply by default to <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.
    /// </summary>
    public Style ToolbarGroupStyle
    {
      get { return (Style)GetValue(ToolbarGroupStyleProperty); }
      set { SetValue(ToolbarGroupStyleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the style to apply by default to the tab control in <see cref="C1Toolbar"/>.
    /// </summary>
    public Style ToolbarTabStyle
    {
      get { return (Style)GetValue(ToolbarTabStyleProperty); }
      set { SetValue(ToolbarTabStyleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the background brush of <see cref="C1ToolbarButton"/>,<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>
    /// on mouse over state of these items.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="MouseOverBrush"/> property of <see cref="C1ToolbarButton"/>,
    /// <see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets the background brush of <see cref="C1ToolbarButton"/>,<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>
    /// on pressed state of these items.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="PressedBrush"/> property of <see cref="C1ToolbarButton"/>,
    ///<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public Brush PressedBrush
    {
      get { return (Brush)GetValue(PressedBrushProperty); }
      set { SetValue(PressedBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets the focus brush of <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="FocusBrush"/> property of 
    /// <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public Brush FocusBrush
    {
      get { return (Brush)GetValue(FocusBrushProperty); }
      set { SetValue(FocusBrushProperty, value); }
    }
    #endregion

    #region constructor & destructor
    /// <summary>Initializes a new instance of the C1Toolbar class.
    /// </summary>
    public C1Toolbar()
    {
      DefaultStyleKey = typeof(C1Toolbar);
      SetCustomDefaultValues();
    }
    #endregion

    private static bool? licCheck = null;
    /// <summary>
    /// The license check runs through the shared helper unless licCheck has been set to false. The
    /// check is skipped only when the calling assembly matches one specific name prefix and public
    /// key token. Any exception while reading the assembly name is swallowed, and the license check
    /// then runs as usual.
    /// </summary>
    internal static void LicenseHelper(Type type, FrameworkElement element)
    {
      if (!licCheck.HasValue)
        try
        {
          // GetCallingAssembly is resolved relative to this method. Inlining or moving this call
          // can change which assembly is reported.
          var asm = System.Reflection.Assembly.GetCallingAssembly();
          var asmName = asm.FullName;
          // WPF SpreadSheet skips watermark and license check.
          if (asmName.ToLower().StartsWith("grapecity.wpf.spreadsheet.ui") && asmName.EndsWith("PublicKeyToken=3ef656c0a61aba3a"))
            licCheck = false;
        }
        catch
        {
        }
      // A null licCheck means "check"; licCheck is never set to true in this code.
      if (!licCheck.HasValue || licCheck.Value)
        C1.Util.Licensing.LicenseHelper.License(type, element);
    }

    #region overrides
    /// <summary>
    /// Builds the visual tree for the <see cref="C1Toolbar"/> control when a new template is applied. 
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      tabControl = this.GetTemplateChild("tabControl") as C1ToolbarTabControl;
      if (tabControl != null)
      {
        tabControl.Toolbar = this;
        // The toolbar style is applied only when the tab control has no local Style. A Style set
        // locally in the template therefore wins over ToolbarTabStyle.
        if ((tabControl.ReadLocalValue(C1ToolbarTabControl.StyleProperty) == DependencyProperty.UnsetValue) && ToolbarTabStyle != null)
        {
          tabControl.Style = ToolbarTabStyle;
        }
        tabControl.SetBinding(Control.ForegroundProperty, this, tb => tb.Foreground);
      }

      itemsPresenter = this.GetTemplateChild("itemsPresenter") as ItemsPresenter;
      // Sync now, because the template parts that decide between tab mode and plain mode have just
      // become available.
      SyncItems();
    }

    /// <summary>
    /// Rebuilds Items and the tab control from ToolbarItems. The insync flag stops re-entry,
    /// because clearing and refilling ToolbarItems from ToolbarItemsSource raises
    /// CollectionChanged, which calls back into this method. The flag is reset only at the end, so
    /// an exception thrown midway leaves it set and blocks all later syncs.
    /// </summary>
    private void SyncItems()
    {
      if (insync)
        return;
      insync = true;
      // When a source is bound, it replaces every hand-added item. Each source element becomes a
      // new C1ToolbarTabItem whose DataContext is that element. This also makes hasTab true below,
      // so a bound toolbar always shows the tab control, unless the source is empty.
      if (ToolbarItemsSource != null)
      {
        ToolbarItems.Clear();
        foreach (object item in ToolbarItemsSource)
        {
          C1ToolbarTabItem tabitem = new C1ToolbarTabItem();
          tabitem.DataContext = item;
          ToolbarItems.Add(tabitem);
        }
      }

      C1TabItem tabItem;
      C1TabControl tabControl2;

      // Tabs can only be shown after both template parts exist. Until then, every item goes
      // straight into the plain ItemsControl.Items, in the else branch.
      if (tabControl != null && itemsPresenter != null)
      {
        // Both targets are emptied first and then refilled in ToolbarItems order, so repeated
        // syncs do not duplicate entries.
        tabControl.Items.Clear();
        Items.Clear();
        bool hasTab = false;
        foreach (object obj in ToolbarItems)
        {
          // C1TabItem instances are routed to the tab control. Anything else, including groups and
          // buttons, goes to the plain items presenter.
          if (obj is C1TabItem)
          {
            hasTab = true;
            tabItem = (C1TabItem)obj;
            // The bindings are reapplied on every sync. This keeps each tab's fonts, brushes and
            // hover/press colours following the toolbar.
            tabItem.SetBinding(Control.FontFamilyProperty, this, tb => tb.FontFamily);
            tabItem.SetBinding(Control.FontSizeProperty, this, tb => tb.FontSize);
            tabItem.SetBinding(Control.FontStretchProperty, this, tb => tb.FontStretch);
            tabItem.SetBinding(Control.FontStyleProperty, this, tb => tb.FontStyle);
            tabItem.SetBinding(Control.FontWeightProperty, this, tb => tb.FontWeight);
            tabItem.SetBinding(Control.BackgroundProperty, this, tb => tb.Background);
            tabItem.SetBinding(Control.BorderBrushProperty, this, tb => tb.BorderBrush);
            tabItem.SetBinding(C1TabItem.PressedBrushProperty, this, tb => tb.PressedBrush);
            tabItem.SetBinding(C1TabItem.MouseOverBrushProperty, this, tb => tb.MouseOverBrush);
            // An element can have only one logical parent. A tab still held by another
            // C1TabControl must be removed from it first, or adding it here would throw.
            if (tabItem.Parent != tabControl)
            {
              tabControl2 = tabItem.Parent as C1TabControl;
              if (tabControl2 != null)
              {
                tabControl2.Items.Remove(tabItem);
              }
            }

            if (!tabControl.Items.Contains(tabItem))
            {
              tabControl.Items.Add(tabItem);
            }
          }
          else
          {
            Items.Add(obj);
          }
        }

        // Only one presenter is visible at a time. A single tab item among the entries switches
        // the whole toolbar to tab mode, and non-tab items are then hidden along with the items
        // presenter.
        if (hasTab)
        {
          tabControl.Visibility = Visibility.Visible;
          itemsPresenter.Visibility = Visibility.Collapsed;
        }
        else
        {
          tabControl.Visibility = Visibility.Collapsed;
          itemsPresenter.Visibility = Visibility.Visible;
        }
      }
      else
      {
        Items.Clear();
        foreach (object obj in ToolbarItems)
        {
          Items.Add(obj);
        }
      }
      insync = false;
    }

    /// <summary>
    /// <c>PrepareContainerForItemOverride</c> is an override of  the ItemsControl.
    /// 
    /// It is overriden because we need to ensure that each item copies Background, Foreground, FontFamily, FontSize, FontStyle and FontWeight from the toolbar and stays current.
    /// </summary>
    /// <param name="element">Element to prepare.</param>
    /// <param name="item">Item.</param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item); 
      // Only C1ToolbarGroup containers receive the toolbar's fonts, colours and brushes. Any other
      // container keeps its own values without error.
      FrameworkElement obj = element as C1ToolbarGroup;
      
      // where we are failing on the assumption, we will ignore rather than exception
      if (obj != null)
      {
        obj.SetBinding(Control.FontFamilyProperty, this, tb => tb.FontFamily);
        obj.SetBinding(Control.FontSizeProperty, this, tb => tb.FontSize);
        obj.SetBinding(Control.FontStretchProperty, this, tb => tb.FontStretch);
        obj.SetBinding(Control.FontStyleProperty, this, tb => tb.FontStyle);
        obj.SetBinding(Control.FontWeightProperty, this, tb => tb.FontWeight);
        obj.SetBinding(Control.ForegroundProperty, this, tb => tb.Foreground);

        obj.SetBinding(Control.BackgroundProperty, this, tb => tb.Background);
        obj.SetBinding(Control.BorderBrushProperty, this, tb => tb.BorderBrush);
        obj.SetBinding(C1ToolbarGroup.PressedBrushProperty, this, tb => tb.PressedBrush);
        obj.SetBinding(C1ToolbarGroup.MouseOverBrushProperty, this, tb => tb.MouseOverBrush);
        obj.SetBinding(C1ToolbarGroup.FocusBrushProperty, this, tb => tb.FocusBrush);
      }
    }
    #endregion
  }

  /// <summary>Represents a button in C1Toolbar's C1ToolbarTabItem.
  /// </summary>
  [LicenseProvider]
  public class C1ToolbarButton : Button, IC1ToolbarControl
  {
    #region fields / properties

    private ButtonHelper _helper = new ButtonHelper();
    private string _state;
    /// <summary>Represents the DependencyProperty that backs the C1ToolbarButton.LabelTitle property.
    /// </summary>
    public static readonly DependencyProperty LabelTitleProperty =
        DependencyProperty.Register("LabelTitle", typeof(string), typeof(C1ToolbarButton), new PropertyMetadata("",OnButtonChanged));


    /// <summary>Represents the DependencyProperty that backs the C1ToolbarButton.SmallImageSource property.
    /// </summary>
    /// 
    public static readonly DependencyProperty SmallImageSourceProperty =
        DependencyProperty.Register("SmallImageSource", typeof(ImageSource), typeof(C1ToolbarButton), new PropertyMetadata(null, OnButtonChanged));

    /// <summary>Represents the DependencyProperty that backs the C1ToolbarButton.LargeImageSource property.
    /// </summary>
    public static readonly DependencyProperty LargeImageSourceProperty =
        DependencyProperty.Register("LargeImageSource", typeof(ImageSource), typeof(C1ToolbarButton), new PropertyMetadata(null, OnButtonChanged));

    /// <summary>
    /// Gets or sets the background brush of <see cref="C1ToolbarButton"/>,<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>
    /// on mouse over state of these items.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="MouseOverBrush"/> property of <see cref="C1ToolbarButton"/>,
    /// <see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public static readonly DependencyProperty MouseOverBrushProperty =
     DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ToolbarButton), null);

    /// <summary>
    /// Gets or sets the background brush of <see cref="C1ToolbarButton"/>,<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>
    /// on pressed state of these items.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="PressedBrush"/> property of <see cref="C1ToolbarButton"/>,
    ///<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public static readonly DependencyProperty PressedBrushProperty =
     DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1ToolbarButton), null);

    /// <summary>
    /// Label and image changes can switch the chosen view, so the layout is re-measured.
    /// </summary>
    private static void OnButtonChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      FrameworkElement btn = (FrameworkElement)obj;
      btn.InvalidateMeasure();
    }

    /// <summary>Gets or sets the Label Title to associate with the C1ToolbarButton.
    /// </summary>
    public string LabelTitle
    {
      get { return (string)GetValue(LabelTitleProperty); }
      set { SetValue(LabelTitleProperty, value); }
    }

    /// <summary>Gets or sets the image to associate with the C1ToolbarButton 
    /// in small mode inside toolbar.
    /// </summary>
    public ImageSource SmallImageSource
    {
      get { return (ImageSource)GetValue(SmallImageSourceProperty); }
      set { SetValue(SmallImageSourceProperty, value); }
    }

    /// <summary>Gets or sets the image to associate with the C1ToolbarButton 
    /// in large mode inside toolbar.
    /// </summary>
    public ImageSource LargeImageSource
    {
      get { return (ImageSource)GetValue(LargeImageSourceProperty); }
      set { SetValue(LargeImageSourceProperty, value); }
    }
    #endregion

    #region constructors & destructors

    /// <summary>Initializes a new instance of the C1ToolbarButton class.
    /// </summary>
    public C1ToolbarButton()
    {
      DefaultStyleKey = typeof(C1ToolbarButton);
    }
    #endregion

    #region IC1ToolbarControl Members

    void IC1ToolbarControl.FireClick()
    {
      OnClick();
    }

    void IC1ToolbarControl.ChangeState(string state)
    {
      // A request for "Large" falls back when there is no large image. For example, a button with
      // only a small image and a non-null label becomes "Medium", and with a null label it becomes
      // "Small". The stored state overrides the default computed in MeasureOverride.
      _state = ButtonHelper.GetState(state, LargeImageSource, SmallImageSource, LabelTitle);
      InvalidateMeasure();
    }
    #endregion

    #region overrides

    /// <summary>
    /// Provides the behavior for the Measure pass of the layout system.
    /// </summary>
    /// <param name="availableSize">The available size that has been given by the parent.</param>
    /// <returns> The <see cref="T:System.Windows.Size"/> that represents
    ///             the minimum size of the control.</returns>
    protected override Size MeasureOverride(Size availableSize)
    {
      // Before any state change has been requested, the state is derived from the images and
      // label.
      string state = _state ?? ButtonHelper.GetDefaultState(LargeImageSource, SmallImageSource, LabelTitle);
      Size size = _helper.Measure(state, availableSize);

      // Padding is added on every side. For example, content measuring 32x40 with Padding 2 on
      // each side gives 36x44.
      return new Size(size.Width + this.Padding.Left + this.Padding.Right, size.Height + this.Padding.Top + this.Padding.Bottom);
    }

    /// <summary>Builds the visual tree for the C1ToolbarButton control when a 
    /// new template is applied. </summary>
    public override void OnApplyTemplate()
    {
      // when template is applied, clean up old subscriptions 
      // and subscribe to the new parts
      base.OnApplyTemplate();

      // Each named image is sized to its bitmap's pixel dimensions now, and again whenever its
      // bound source updates.
      string[] images = new string[] { "img1", "img2", "img3" };
      foreach (string name in images)
      {
        _helper.UpdateImage(GetTemplateChild(name) as Image);
      }

      _helper.InitParts(
        GetTemplateChild("LargeView") as Panel,
        GetTemplateChild("MediumView") as Panel,
        GetTemplateChild("SmallView") as Panel,
        GetTemplateChild("LargeText") as TextBlock,
        GetTemplateChild("MediumText") as TextBlock,
        GetTemplateChild("contentPresenter") as ContentPresenter);
    }

    /// <summary>Gets or sets the background brush of <see cref="C1ToolbarButton"/>,<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>
    /// on mouse over state of these items.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="MouseOverBrush"/> property of <see cref="C1ToolbarButton"/>,
    /// <see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    /// <summary>Gets or sets the background brush of <see cref="C1ToolbarButton"/>,<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>
    /// on pressed state of these items.
    /// </summary>
    /// <remarks>If the value of this property is set, it overrides the <see cref="PressedBrush"/> property of <see cref="C1ToolbarButton"/>,
    ///<see cref="C1ToolbarTabItem"/> and <see cref="C1ToolbarGroup"/> in <see cref="C1Toolbar"/>.</remarks>
    public Brush PressedBrush
    {
      get { return (Brush)GetValue(PressedBrushProperty); }
      set { SetValue(PressedBrushProperty, value); }
    }
    #endregion
  }


  /// <summary>
  /// Holds the template parts of one button and switches between the large, medium and small views.
  /// Exactly one view is made visible per known state.
  /// </summary>
  internal class ButtonHelper
  {
    private Panel largeView, mediumView, smallView;
    private TextBlock largeText, mediumText;
    private ContentPresenter presenter;

    public static string GetDefaultState(ImageSource largeImageSource, ImageSource smallImageSource, string labelTitle)
    {
      // An empty label ("") counts as non-null here, so it selects "Medium", not "Small".
      if ((largeImageSource == null) && (smallImageSource != null))
      {
        // no image, but string for medium or small
        return labelTitle == null ? "Small" : "Medium";
      }
      return "Large";
    }

    public static string GetState(string state, ImageSource largeImageSource, ImageSource smallImageSource, string labelTitle)
    {
      // Only a "Large" request is adjusted. "Medium" or "Small" is returned unchanged, even when
      // the matching image is missing.
      if (state == "Large" && (largeImageSource == null) && (smallImageSource != null))
      {
        // no image, but string for medium or small
        return labelTitle == null ? "Small" : "Medium";
      }
      return state;
    }

    public Size Measure(string state, Size availableSize)
    {
      // Text blocks with empty text are collapsed so they take no space in the measured view.
      SetTextVisiblity(largeText);
      SetTextVisiblity(mediumText);

      // The views must switch visibility before measuring, because MeasureView picks whichever
      // view is visible.
      if (!String.IsNullOrEmpty(state))
      {
        // updateImage must be synchronized with Style
        UpdateState(state);
      }

      Size viewSize = MeasureView(availableSize);
      Size presenterSize = new Size();
      if (presenter != null)
      {        
        presenter.Measure(availableSize);
        presenterSize = presenter.DesiredSize;
      }
      // The result is the larger of the view and the content presenter in each dimension, not
      // their sum.
      return new Size(Math.Max(viewSize.Width, presenterSize.Width), Math.Max(viewSize.Height, presenterSize.Height));
    }

    /// <summary>
    /// This assumes InitParts supplied all three panels. A null smallView or mediumView throws
    /// here, and with none visible the large view is measured.
    /// </summary>
    private Size MeasureView(Size availableSize)
    {
      if (smallView.Visibility == Visibility.Visible)
      {
        smallView.Measure(availableSize);
        return smallView.DesiredSize;
      }
      else if (mediumView.Visibility == Visibility.Visible)
      {
        mediumView.Measure(availableSize);
        return mediumView.DesiredSize;
      }
      largeView.Measure(availableSize);
      return largeView.DesiredSize;
    }

    private void SetTextVisiblity(TextBlock tb)
    {
      if (tb != null)
      {
        tb.Visibility = String.IsNullOrEmpty(tb.Text) ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    private void UpdateState(string state)
    {
      switch (state)
      {
        case "Small":
          if (smallView != null) smallView.Visibility = Visibility.Visible;
          if (mediumView != null) mediumView.Visibility = Visibility.Collapsed;
          if (largeView != null) largeView.Visibility = Visibility.Collapsed;
          break;
        case "Medium":
          if (smallView != null) smallView.Visibility = Visibility.Collapsed;
          if (mediumView != null) mediumView.Visibility = Visibility.Visible;
          if (largeView != null) largeView.Visibility = Visibility.Collapsed;
          break;
        case "Large":
          if (smallView != null) smallView.Visibility = Visibility.Collapsed;
          if (mediumView != null) mediumView.Visibility = Visibility.Collapsed;
          if (largeView != null) largeView.Visibility = Visibility.Visible;
          break;
        // Unknown state names leave the current view visibility unchanged.
        default:
          break;
      }
    }

    /// <summary>
    /// Called when control template is available.
    /// </summary>
    /// <param name="lv"></param>
    /// <param name="mv"></param>
    /// <param name="sv"></param>
    /// <param name="ltb"></param>
    /// <param name="mtb"></param>
    /// <param name="pr"></param>
    public void InitParts(
      Panel lv, Panel mv, Panel sv,
      TextBlock ltb, TextBlock mtb,
      ContentPresenter pr)
    {
      // store parts
      largeView = lv;
      mediumView = mv;
      smallView = sv;
      largeText = ltb;
      mediumText = mtb;
      presenter = pr;
    }

    /// <summary>
    /// The handler fires only for bindings with NotifyOnTargetUpdated/SourceUpdated set. A handler
    /// is attached on every template application, so reapplying the template to the same Image adds
    /// it again.
    /// </summary>
    public void UpdateImage(Image img)
    {
      if (img != null)
      {
        UpdateImageSource(img);
        img.SourceUpdated += new EventHandler<System.Windows.Data.DataTransferEventArgs>(img_SourceUpdated);
      }
    }

    void img_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
      Image img = sender as Image;
      if (img != null)
        UpdateImageSource(img);
    }

    private void UpdateImageSource(Image img)
    {
      //if image is bitmap, we set its width and height to the same size of source
      var bitmapSource = img.Source as System.Windows.Media.Imaging.BitmapSource;
      if (bitmapSource != null)
      {
        {
          // Sizes come from pixel counts, not DIPs, so on non-96-DPI bitmaps the displayed size
          // differs from the image's natural DIP size.
          img.Width = bitmapSource.PixelWidth;
          img.Height = bitmapSource.PixelHeight;
          img.Stretch = Stretch.Uniform;
        }
      }
    }
  }
}
