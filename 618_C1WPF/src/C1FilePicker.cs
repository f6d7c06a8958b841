using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Util.Licensing;

namespace C1.WPF
{
  /// <summary>
  /// Represent a FilePicker control.
  /// </summary>
  [LicenseProvider]
  [TemplatePart(Name = C1FilePicker.TextElementName, Type = typeof(C1TextBoxBase))]
  [TemplatePart(Name = C1FilePicker.BrowseElementName, Type = typeof(Button))]
  [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
  [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
  [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
  [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
  [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
  [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
  public class C1FilePicker : Control, INotifyPropertyChanged
  {
    private Microsoft.Win32.OpenFileDialog _fileDialog;
    internal C1TextBoxBase _elementText;

    internal const string TextElementName = "Text";
    internal Button _elementBrowse;

    internal const string BrowseElementName = "Browse";


    /// <summary>
    /// Identifies the <see cref="TextAlignment"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty TextAlignmentProperty =
      DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1FilePicker), new PropertyMetadata(TextAlignment.Left));

    /// <summary>
    /// Identifies the <see cref="IsFocused"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsFocusedProperty =
      DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));
    
    /// <summary>
    /// Identifies the <see cref="Watermark"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty WatermarkProperty =
      DependencyProperty.Register("Watermark", typeof(object), typeof(C1FilePicker), new PropertyMetadata(C1.Silverlight.Resources.C1_Silverlight.SelectAFile));

    /// <summary>
    /// Identifies the <see cref="BrowseContent"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty BrowseContentProperty =
      DependencyProperty.Register("BrowseContent", typeof(object), typeof(C1FilePicker), new PropertyMetadata("···"));

    /// <summary>
    /// Identifies the <see cref="Multiselect"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MultiselectProperty =
      DependencyProperty.Register("Multiselect", typeof(bool), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnMultiselectPropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="Filter"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FilterProperty =
      DependencyProperty.Register("Filter", typeof(string), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnFilterPropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="FilterIndex"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FilterIndexProperty =
      DependencyProperty.Register("FilterIndex", typeof(int), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnFilterIndexPropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="SelectedFile"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedFileProperty =
      DependencyProperty.Register("SelectedFile", typeof(FileInfo), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnSelectedFilePropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="SelectedFiles"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedFilesProperty =
      DependencyProperty.Register("SelectedFiles", typeof(IEnumerable<FileInfo>), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnSelectedFilesPropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="CornerRadius"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty =
      DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="InitialDirectory"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty InitialDirectoryProperty =
      DependencyProperty.Register("InitialDirectory", typeof(string), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnInitialDirectoryPropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusCuesVisibilityProperty =
      DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1FilePicker), new PropertyMetadata(Visibility.Visible));

    /// <summary>
    /// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DisabledCuesVisibilityProperty =
      DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1FilePicker), new PropertyMetadata(Visibility.Visible));

    /// <summary>
    /// Identifies the <see cref="ForceMouseOver"/> dependency property.
    /// </summary>
    internal static readonly DependencyProperty ForceMouseOverProperty =
      DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1FilePicker), new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

    /// <summary>
    /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ValidationDecoratorStyleProperty =
      DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1FilePicker), null);
    
    /// <summary>
    /// Identifies the <see cref="MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty =
      DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="SelectionBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionBackgroundProperty =
      DependencyProperty.Register("SelectionBackground", typeof(Brush), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="SelectionForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionForegroundProperty =
      DependencyProperty.Register("SelectionForeground", typeof(Brush), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="PressedBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PressedBrushProperty =
      DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="FocusBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusBrushProperty =
      DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="ButtonBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonBackgroundProperty =
      DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(C1FilePicker), null);

    /// <summary>
    /// Identifies the <see cref="ButtonForeground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ButtonForegroundProperty =
      DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(C1FilePicker), null);

    #region Visual state manager - common states

    /// <summary>
    /// Update current common visual state.
    /// </summary>
    /// <param name="useTransitions">A value indicating whether to automatically generate transitions to the new state, or instantly transition to the new state.</param>
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      if (IsEnabled)
      {
        // ForceMouseOver lets internal callers hold the MouseOver state even when the pointer is
        // elsewhere. Disabled takes priority over both conditions.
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

    #endregion Visual state manager - common states

    #region Visual state manager - focus states

    /// <summary>
    /// Update current focus visual state.
    /// </summary>
    /// <param name="useTransitions">A value indicating whether to automatically generate transitions to the new state, or instantly transition to the new state.</param>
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

    #endregion Visual state manager - focus states

    static C1FilePicker()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FilePicker), new FrameworkPropertyMetadata(typeof(C1FilePicker)));
    }

    private void SetCustomDefaultValues()
    {
      LicenseHelper.License(typeof(C1FilePicker), this);

      // The dialog is created in the constructor and kept for the control's lifetime. Its state
      // persists between browses and is the fallback source for the name, the names and the read
      // stream.
      _fileDialog = new Microsoft.Win32.OpenFileDialog();
      // Tab navigation inside the control is turned off, so Tab moves past the control rather than
      // stepping between the text box and the button.
      KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.None);
    }

    private void InitializeTextPart()
    {
      _elementText.KeyDown += new KeyEventHandler(ElementText_KeyDown);
      // The text is refreshed as soon as the text part exists, so a selection made before the
      // template was applied shows up once the template is applied.
      UpdateText();
    }

    private void InitializeBrowsePart()
    {          
      _elementBrowse.Click += new RoutedEventHandler(ElementBrowse_Click);
    }

    private void OnAfterApplyTemplate()
    {
      _elementText.IsReadOnly = true;
    }

    #region Properties

    #region public

    #region Multiselect

    /// <summary>
    /// Gets or sets a value indicating whether the user can select multiple files.
    /// </summary>
    public bool Multiselect
    {
      get
      {
        return (bool)GetValue(MultiselectProperty);
      }
      set
      {
        SetValue(MultiselectProperty, value);
      }
    }

    private static void OnMultiselectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      bool oldValue = (bool)e.OldValue;
      ctrl.OnMultiselectChanged(oldValue);
    }

    #endregion

    #region Filter

    /// <summary>
    /// Gets or sets the filter for a file dialog.
    /// </summary>
    /// <remarks>
    /// Sample filter containing multiple file formats:
    /// Bitmap files (*.bmp)|*.bmp|JPEG files (*.jpg)|*.jpg|GIF files (*.gif)|*.gif
    /// </remarks>
    public string Filter
    {
      get
      {
        return (string)GetValue(FilterProperty);
      }
      set
      {
        SetValue(FilterProperty, value);
      }
    }

    private static void OnFilterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      string oldValue = (string)e.OldValue;
      ctrl.OnFilterChanged(oldValue);
    }

    #endregion

    #region FilterIndex

    /// <summary>
    /// 1-based index for the selected filter pair in the Filter string from the OpenFileDialog.
    /// </summary>
    public int FilterIndex
    {
      get
      {
        return (int)GetValue(FilterIndexProperty);
      }
      set
      {
        SetValue(FilterIndexProperty, value);
      }
    }

    private static void OnFilterIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      int oldValue = (int)e.OldValue;
      ctrl.OnFilterIndexChanged(oldValue);
    }

    #endregion

    #region SelectedFile

    /// <summary>
    /// Gets or sets the file chosen by the user.
    /// </summary>
    public FileInfo SelectedFile
    {
      get
      {
        return (FileInfo)GetValue(SelectedFileProperty);
      }
      set
      {
        SetValue(SelectedFileProperty, value);
      }
    }

    private static void OnSelectedFilePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      FileInfo oldValue = (FileInfo)e.OldValue;
      ctrl.OnSelectedFileChanged(oldValue);
    }

    #endregion

    #region SelectedFiles

    /// <summary>
    /// Gets or sets the files chosen by the user.
    /// </summary>
    public IEnumerable<FileInfo> SelectedFiles
    {
      get
      {
        return (IEnumerable<FileInfo>)GetValue(SelectedFilesProperty);
      }
      set
      {
        SetValue(SelectedFilesProperty, value);
      }
    }

    private static void OnSelectedFilesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      IEnumerable<FileInfo> oldValue = (System.Collections.Generic.IEnumerable<FileInfo>)e.OldValue;
      ctrl.OnSelectedFilesChanged(oldValue);
    }

    #endregion

    #region CornerRadius
    /// <summary>
    /// Gets or sets the radius of the corners of the control.
    /// </summary>
    public CornerRadius CornerRadius
    {
      get
      {
        return (CornerRadius)GetValue(CornerRadiusProperty);
      }
      set
      {
        SetValue(CornerRadiusProperty, value);
      }
    }
    #endregion

    #region InitialDirectory

    /// <summary>
    /// Gets or sets the initial directory displayed by the file dialog box.
    /// </summary>
    public string InitialDirectory
    {
      get
      {
        return (string)GetValue(InitialDirectoryProperty);
      }
      set
      {
        SetValue(InitialDirectoryProperty, value);
      }
    }

    private static void OnInitialDirectoryPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      string oldValue = (string)e.OldValue;
      ctrl.OnInitialDirectoryChanged(oldValue);
    }

    #endregion

    #region FocusCuesVisibility

    /// <summary>
    /// Gets or sets the visibility of the visual cue shown when the control has focus.
    /// </summary>
    public Visibility FocusCuesVisibility
    {
      get
      {
        return (Visibility)GetValue(FocusCuesVisibilityProperty);
      }
      set
      {
        SetValue(FocusCuesVisibilityProperty, value);
      }
    }

    #endregion

    #region DisabledCuesVisibility

    /// <summary>
    /// Gets or sets the visibility of the visual cue shown when the control is disabled.
    /// </summary>
    /// <value>
    /// By default this is <c>Visible</c>.
    /// Set the value to Collapsed to remove the disabled effect on the control.
    /// </value>
    public Visibility DisabledCuesVisibility
    {
      get
      {
        return (Visibility)GetValue(DisabledCuesVisibilityProperty);
      }
      set
      {
        SetValue(DisabledCuesVisibilityProperty, value);
      }
    }

    #endregion

    #region IsFocused

    /// <summary>
    /// Gets a value indicating whether the control has focus.
    /// </summary>
    public bool IsFocused
    {
      get
      {
        return (bool)GetValue(IsFocusedProperty);
      }
      private set
      {
        SetValue(IsFocusedProperty, value);
      }
    }

    private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      ctrl.ChangeVisualStateFocus(true);
    }

    #endregion

    #region IsMouseOver

    private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      // _throwIsMouseOverChanged is only ever true in this class, so the event is raised whenever
      // there are subscribers.
      if (ctrl.IsMouseOverChanged != null && ctrl._throwIsMouseOverChanged)
      {
        ctrl.IsMouseOverChanged(ctrl, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
      }
      ctrl.ChangeVisualStateCommon(true);
    }

    /// <summary>
    /// Occurs when the <see cref="UIElement.IsMouseOver"/> property value is changed.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

    #endregion

    #region ForceMouseOver

    /// <summary>
    /// Gets or sets a value indicating whether to force <c>MouseOver</c> visual state.
    /// </summary>
    internal bool ForceMouseOver
    {
      get
      {
        return (bool)GetValue(ForceMouseOverProperty);
      }
      set
      {
        SetValue(ForceMouseOverProperty, value);
      }
    }

    private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1FilePicker ctrl = d as C1FilePicker;
      Debug.Assert(ctrl != null);
      ctrl.ChangeVisualStateCommon(true);
    }

    #endregion

    #region ValidationDecoratorStyle

    /// <summary>
    /// Gets or sets the style to use for the default validation decorator.
    /// </summary>
    public Style ValidationDecoratorStyle
    {
      get
      {
        return (Style)GetValue(ValidationDecoratorStyleProperty);
      }
      set
      {
        SetValue(ValidationDecoratorStyleProperty, value);
      }
    }

    #endregion

    #region MouseOverBrush  
    /// <summary>
    /// Gets or sets a brush that is used to highlight the object that the mouse is pointing to.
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

    #endregion

    #region SelectionBackground

    /// <summary>
    /// Gets or sets the background color of selected text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public Brush SelectionBackground
    {
      get
      {
        return (Brush)GetValue(SelectionBackgroundProperty);
      }
      set
      {
        SetValue(SelectionBackgroundProperty, value);
      }
    }

    #endregion

    #region SelectionForeground

    /// <summary>
    /// Gets or sets the foreground color of the selected text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public Brush SelectionForeground
    {
      get
      {
        return (Brush)GetValue(SelectionForegroundProperty);
      }
      set
      {
        SetValue(SelectionForegroundProperty, value);
      }
    }

    #endregion

    #region PressedBrush  

    /// <summary>
    /// Gets or sets a brush that is used to highlight border and button when they are pressed.
    /// </summary>
    public Brush PressedBrush
    {
      get
      {
        return (Brush)GetValue(PressedBrushProperty);
      }
      set
      {
        SetValue(PressedBrushProperty, value);
      }
    }

    #endregion

    #region FocusBrush  

    /// <summary>
    /// Gets or sets a brush that is used to highlight border.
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

    #endregion

    #region ButtonBackground

    /// <summary>
    /// Gets or sets a brush that is used as the button background.
    /// </summary>
    public Brush ButtonBackground
    {
      get
      {
        return (Brush)GetValue(ButtonBackgroundProperty);
      }
      set
      {
        SetValue(ButtonBackgroundProperty, value);
      }
    }

    #endregion

    #region ButtonForeground

    /// <summary>
    /// Gets or sets a brush that is used as the button foreground.
    /// </summary>
    public Brush ButtonForeground
    {
      get
      {
        return (Brush)GetValue(ButtonForegroundProperty);
      }
      set
      {
        SetValue(ButtonForegroundProperty, value);
      }
    }

    #endregion

    #region Watermark

    /// <summary>
    /// Gets or sets the object that provides watermark content for the control.
    /// </summary>
    public object Watermark
    {
      get
      {
        return GetValue(WatermarkProperty);
      } 
      set
      {
        SetValue(WatermarkProperty, value);
      }
    }

    #endregion

    #region BrowseContent

    /// <summary>
    /// Gets or sets the object that provides browse button content for the control.
    /// </summary>
    public object BrowseContent
    {
      get
      {
        return GetValue(BrowseContentProperty);
      }
      set
      {
        SetValue(BrowseContentProperty, value);
      }
    }

    #endregion

    #region TextAlignment

    /// <summary>
    /// Gets or sets the point the text inside the C1FilePicker control will be aligned to.
    /// </summary>
    public TextAlignment TextAlignment
    {
      get
      {
        return (TextAlignment)GetValue(TextAlignmentProperty);
      } 
      set
      {
        SetValue(TextAlignmentProperty, value);
      }
    }

    #endregion

    #endregion public

    #region internal

    internal string Text
    {
      get
      {
        // Reading Text goes to the template's text box and not to TextProperty, so it throws
        // before a template is applied. Setting Text only stores a dependency value that the text
        // box never reads.
        return GetTextValue();
      }
      set
      {
        SetValue(TextProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="Text"/> dependency property.
    /// </summary>
    internal static readonly DependencyProperty TextProperty =
      DependencyProperty.Register(TextElementName, typeof(string), typeof(C1FilePicker), null);

    #endregion internal

    #region private

    private bool _hasSelectedFiles = false;
    private bool _throwIsMouseOverChanged = true;

    #endregion private

    #endregion Properties

    private string GetTextValue()
    {
      return _elementText.Text;
    }

    #region Events

    /// <summary>
    /// Occurs when the selected files are changed.
    /// </summary>
    public event System.EventHandler SelectedFilesChanged;

    /// <summary>
    /// Raises the <see cref="SelectedFilesChanged"/> event.
    /// </summary>
    /// <param name="e">An object that contains the event data.</param>
    protected virtual void OnSelectedFilesChanged(EventArgs e)
    {
      if (SelectedFilesChanged != null)
        SelectedFilesChanged(this, e);
    }

    #endregion

#region Private
    /// <summary>
    /// Returns a read-only stream for the current selected file.
    /// </summary>
    /// <returns></returns>
    public Stream OpenRead()
    {
      if (SelectedFile != null)
        return SelectedFile.OpenRead();
      // With no stored FileInfo, the file is read through the dialog. This covers the
      // SecurityException path in Browse and multi-select mode, where SelectedFile stays null. If
      // nothing was ever chosen, the dialog call throws.
      return _fileDialog.OpenFile();
    }
    /// <summary>
    /// Gets the file name and extension of current selected file.
    /// </summary>
    public string SelectedFileName
    {
      get
      {
        if (SelectedFile != null)
          return SelectedFile.Name;
          // This falls back to the dialog's safe name, which is the name without the folder, so
          // the text box shows a name even when SelectedFile is null. Before any selection the
          // result comes from the dialog's empty state.
          return _fileDialog.SafeFileName;
      }
    }
    private List<string> SelectedFileNames
    {
      get
      {
        var selectedFileNames = new List<string>();
        // Each name is wrapped in double quotes so that UpdateText can join them with spaces and
        // names that contain spaces stay distinct. For example, a b.txt and c.txt become "a b.txt"
        // "c.txt".
        foreach (var fileName in _fileDialog.SafeFileNames)
          selectedFileNames.Add("\"" + fileName + "\"");
        return selectedFileNames;
      }
    }
    /// <summary>
    /// Gets a value indicating whether any files has been selected.
    /// </summary>
    public bool HasSelectedFiles
    {
      get { return _hasSelectedFiles; }
    }
    /// <summary>
    /// Removes all selected files.
    /// </summary>
    public void ClearSelection()
    {
      // Reset also clears Multiselect, Filter, FilterIndex and InitialDirectory on the dialog.
      // UpdateDialog must follow straight away to copy the control's properties back.
      _fileDialog.Reset();
      UpdateDialog();
      _hasSelectedFiles = false;
      // Both values are cleared before the text box is emptied. Each setter fires UpdateText,
      // which repopulates the box from the now empty dialog, and the explicit empty string
      // afterwards makes the final text certain.
      SelectedFile = null;
      SelectedFiles = null;
      if (_elementText != null)
        _elementText.Text = string.Empty;
      // The event is raised after every clearing step, so handlers see SelectedFile, SelectedFiles
      // and HasSelectedFiles already reset.
      OnSelectedFilesChanged(new System.EventArgs());
    }

    private void Browse()
    {
      // ShowDialog returns a nullable bool; Value is read directly, so a dialog that returns null
      // throws here. Nothing is assigned unless the user confirms, and a cancel leaves the
      // selection and HasSelectedFiles as they were.
      if (_fileDialog.ShowDialog().Value)
      {
        try
        {
          // A single-select browse sets SelectedFile. A multi-select browse sets SelectedFiles and
          // clears SelectedFile, so OpenRead and SelectedFileName fall back to the dialog's choice.
          if (Multiselect)
          {
            SelectedFile = null;
            SelectedFiles = new ReadOnlyCollection<FileInfo>(_fileDialog.FileNames.Select(f => new FileInfo(f)).ToList());
          }
          else
            SelectedFile = new FileInfo(_fileDialog.FileName);
        }
        catch (SecurityException)
        {
          // A SecurityException while building FileInfo leaves the properties unchanged. The text
          // is still refreshed from the dialog's safe names, so the box shows the choice even
          // though no FileInfo was stored.
          UpdateText();
        }

        // This flag is set even when the FileInfo could not be built, because the dialog itself
        // holds a selection that OpenRead can still read. The property change for HasSelectedFiles
        // is raised here once the field holds its new value.
        _hasSelectedFiles = true;
        RaisePropertyChanged("HasSelectedFiles");
        OnSelectedFilesChanged(new System.EventArgs());
      }
    }
    #endregion

    #region Handlers
    private void ElementBrowse_Click(object sender, RoutedEventArgs e)
    {
      Browse();
    }

    private void ElementText_KeyDown(object sender, KeyEventArgs e)
    {
      // Delete is the only key handled, and it clears the whole selection, not just part of the
      // text.
      if (e.Key == Key.Delete)
      {
        ClearSelection();
      }
    }
    #endregion

    #region PropertiesChangedHandlers
    private void OnSelectedFileChanged(FileInfo oldValue)
    {
      UpdateText();
      // HasSelectedFiles is only a field, so these notifications report whatever the field holds
      // at the time. Inside Browse the field is still false when the first selection is set,
      // because the flag is assigned after the property.
      RaisePropertyChanged("HasSelectedFiles");
      RaisePropertyChanged("SelectedFileName");
    }

    private void OnSelectedFilesChanged(IEnumerable<FileInfo> oldValue)
    {
      UpdateText();
      RaisePropertyChanged("HasSelectedFiles");
    }
    #endregion
    #region Helper methods

    private void UpdateDialog()
    {
      // Every change to Multiselect, Filter, FilterIndex or InitialDirectory reapplies all four to
      // the dialog. The dialog is the only place these take effect, and Reset wipes them.
      _fileDialog.Multiselect = Multiselect;
      // set Filter and FilterIndex only if Filter is valid
      // otherwise ArgumentOutOfRangeException is thrown and set FilterIndex to its default 1
      try
      {
        _fileDialog.Filter = Filter;
        // FilterIndex is 1-based. The default of this dependency property is 0, so it is copied as
        // 0 unless it is set explicitly.
        _fileDialog.FilterIndex = FilterIndex;
      }
      catch (ArgumentOutOfRangeException) { }
      _fileDialog.InitialDirectory = InitialDirectory;
    }

    private void UpdateText()
    {
      if (_elementText != null)
      {
        // The text source follows the current Multiselect value, not the way the files were
        // picked. Toggling Multiselect after a pick therefore switches between the quoted list and
        // the single safe name.
        if (Multiselect)
        {
          _elementText.Text = string.Join(" ", SelectedFileNames.ToArray());
        }
        else
        {
          _elementText.Text = SelectedFileName;
        }
      }
    }

    #endregion

    #region Property changed handling

    /// <summary>
    /// Occurs when the value of any property is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event.
    /// </summary>
    /// <param name="propertyName">The name of a control property whose value has changed.</param>
    protected void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    private void OnMultiselectChanged(bool oldValue)
    {
      UpdateDialog();
      UpdateText();
    }

    private void OnFilterChanged(string oldValue)
    {
      UpdateDialog();
    }

    private void OnFilterIndexChanged(int oldValue)
    {
      UpdateDialog();
    }

    private void OnInitialDirectoryChanged(string oldValue)
    {
      UpdateDialog();
    }
    #endregion

    #region Event handlers

    private void C1Control_LostFocus(object sender, RoutedEventArgs e)
    {
      IsFocused = false;
    }

    private void C1Control_GotFocus(object sender, RoutedEventArgs e)
    {
      IsFocused = true;
    }

    #endregion Event handlers

    #region Public Constructors (1)

    /// <summary>
    /// Initializes a new instance of the C1FilePicker class.
    /// </summary>
    public C1FilePicker()
    {
      // Hook up generic event handlers.
      Loaded += delegate
      {
        // Visual states are applied without transitions on load, so the first appearance does not
        // animate. Later changes from enabled, focus and mouse-over use transitions.
        ChangeVisualStateCommon(false);
        ChangeVisualStateFocus(false);
      };
      IsEnabledChanged += delegate(object s, DependencyPropertyChangedEventArgs a)
      {
        ChangeVisualStateCommon(true);
      };
      // IsFocused is a separate dependency property that shadows UIElement.IsFocused. It is driven
      // by the routed GotFocus and LostFocus events, which bubble, so focus on the inner text box
      // or button also counts.
      GotFocus += C1Control_GotFocus;
      LostFocus += C1Control_LostFocus;

      // Set the default values.
      SetCustomDefaultValues();
    }

    #endregion Public Constructors

    #region Protected Methods (1)
    /// <summary>
    /// Builds the visual tree for the <see cref="C1FilePicker"/> control
    /// when a new template is applied.
    /// </summary>
    public override void OnApplyTemplate()
    {
      string errors = String.Empty;

      // call the base method
      base.OnApplyTemplate();

      // initialize the element that displays line.
      _elementText = GetTemplateChild<C1TextBoxBase>(TextElementName, true, ref errors);
      // The KeyDown and Click handlers are attached each time a template is applied. This happens
      // whenever the template child is found and does not depend on the error check below.
      if (_elementText != null)
        InitializeTextPart();
      _elementBrowse = GetTemplateChild<Button>(BrowseElementName, true, ref errors);
      if (_elementBrowse != null)
        InitializeBrowsePart();

      // Part errors are collected for both parts before anything is reported, so one exception can
      // name every missing part. A null Template returns quietly, and design mode also skips the
      // throw, so the control stays in a partly initialised state without visual states being
      // applied.
      if (!String.IsNullOrEmpty(errors))
      {
        if (Template == null)
          //Template is Empty             
          return;

        if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1FilePicker.\nDetails: {0}", errors));
        }
      }
      else
      {
        // Update our current Visual State.
        ChangeVisualStateCommon(false);
        ChangeVisualStateFocus(false);
        // This runs only when both parts were found, so the text box is made read-only only on a
        // fully valid template. Together with the Delete key handler, this means the text can only
        // change through browsing or clearing.
        OnAfterApplyTemplate();
      }
    }

    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      var child = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
      return child as T;
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
      var resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
      return resource as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }

    #endregion methods

    #region Protected Methods (8)

    /// <summary>
    /// Invoked whenever the effective value of any dependency property changes. 
    /// </summary>
    /// <param name="e">Event data</param>
    protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      // IsMouseOver is a framework property without a callback registered by this class, so its
      // changes are caught here to raise IsMouseOverChanged and refresh the common visual state.
      if (e.Property == IsMouseOverProperty)
        OnIsMouseOverPropertyChanged(this, e);
    }
#endregion Protected Methods
  }
}
