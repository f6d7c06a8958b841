/*
 * Edits a GradientBrush through a templated set of parts: a color editor, a gradient-stop slider,
 * linear and radial toggle buttons, and numeric boxes for the gradient geometry and opacity. Data
 * moves in two directions. When Brush changes from outside, OnBrushChanged copies its stops into a
 * private list and loads every part from it. When the user edits a part, a handler updates that
 * list, and UpdateBrush builds a new frozen brush and assigns it back to Brush. Three boolean
 * flags stop each direction from re-triggering the other. Template parts are wired in
 * OnApplyTemplate and unwired on re-templating or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using System.Xaml;

namespace C1.WPF.ColorPicker
{
        [C1Control]
        [C1TemplatePart(Name = "ColorEditor", Type = typeof(C1ColorEditor))]
        [C1TemplatePart(Name = "GradientStopsSlider", Type = typeof(C1StopsSlider))]
        [C1TemplatePart(Name = "LinearButton", Type = typeof(C1ToggleButton))]
        [C1TemplatePart(Name = "RadialButton", Type = typeof(C1ToggleButton))]
        [C1TemplatePart(Name = "StartPointX", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "StartPointY", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "EndPointX", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "EndPointY", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "GradientOriginX", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "GradientOriginY", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "CenterX", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "CenterY", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "RadiusX", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "RadiusY", Type = typeof(C1NumericBox))]
        [C1TemplatePart(Name = "Opacity", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "ColorEditor", Type = typeof(C1ColorEditor))]
        [TemplatePart(Name = "GradientStopsSlider", Type = typeof(C1StopsSlider))]
        [TemplatePart(Name = "LinearButton", Type = typeof(C1ToggleButton))]
        [TemplatePart(Name = "RadialButton", Type = typeof(C1ToggleButton))]
        [TemplatePart(Name = "StartPointX", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "StartPointY", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "EndPointX", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "EndPointY", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "GradientOriginX", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "GradientOriginY", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "CenterX", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "CenterY", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "RadiusX", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "RadiusY", Type = typeof(C1NumericBox))]
        [TemplatePart(Name = "Opacity", Type = typeof(C1NumericBox))]
        public class C1GradientBrushEditor : C1View, INotifyPropertyChanged, IComponent, IDisposable
        {
                #region Brush

                /// <summary>
                /// The property metadata for the <see cref="Brush"/> property.
                /// </summary>
                public static readonly DependencyProperty BrushProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, GradientBrush>(nameof(Brush), new LinearGradientBrush(Colors.Black, Colors.White, 0), null,
                    (c, o, n) => {
                    // Runs before BrushChanged, so handlers of the event already see the editor's
                    // private state rebuilt from the new brush, unless UpdateBrush is the caller.
                    c.OnBrushChanged();
                    // Raised for every change of the property, including brushes assigned by
                    // UpdateBrush. The _updatingBrush flag only skips the reload in
                    // OnBrushChanged, not this event, so user edits in the UI are reported too.
                    c.BrushChanged?.Invoke(c, new PropertyChangedEventArgs<System.Windows.Media.GradientBrush>() { OldValue = o, NewValue = n });
                }, null, true);
                /// <summary>
                /// True while UpdateBrush assigns Brush. The resulting change callback must not
                /// reload the parts, which would clear and refill the stops slider in the middle of
                /// an edit.
                /// </summary>
                private bool _updatingBrush;
                /// <summary>
                /// True while OnBrushChanged pushes brush values into the parts. The ValueChanged
                /// and CollectionChanged handlers return early during this, so a half-loaded set of
                /// inputs never produces a new brush.
                /// </summary>
                private bool _loadingBrush;

                [C1DependencyProperty(TwoWayBindingByDefault = true, OnChangedEvent = true)]
                private GradientBrush _brush = new LinearGradientBrush(Colors.Black, Colors.White, 0);

                /// <summary>
                /// Gets or sets the gradient brush being edited.
                /// </summary>
                public GradientBrush Brush
                {
                    // The cast relies on the property being registered with the GradientBrush
                    // type, so only linear or radial gradient brushes can reach this getter.
                    get { return (GradientBrush)GetValue(BrushProperty); }
                    set { SetValue(BrushProperty, value); }
                }

                /// <summary>
                /// Occurs when <see cref="Brush"/> has been changed.
                /// </summary>
                public event EventHandler<PropertyChangedEventArgs<GradientBrush>> BrushChanged;

                #endregion

                #region MouseOverBorderBrush
                /// <summary>
                /// The property metadata for the <see cref="MouseOverBorderBrush"/> property.
                /// </summary>
                public static readonly DependencyProperty MouseOverBorderBrushProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, Brush>(nameof(MouseOverBorderBrush), null, null,
                    (c, o, n) => {
                    }, null, false);

                [C1DependencyProperty]
                private Brush _mouseOverBorderBrush;

                /// <summary>
                /// Its change callback is empty, so setting it runs no editor logic. The value is
                /// only read back through this getter.
                /// </summary>
                public Brush MouseOverBorderBrush
                {
                    get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
                    set { SetValue(MouseOverBorderBrushProperty, value); }
                }
                #endregion

                #region MouseOverBrush
                /// <summary>
                /// The property metadata for the <see cref="MouseOverBrush"/> property.
                /// </summary>
                public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, Brush>(nameof(MouseOverBrush), null, null,
                    (c, o, n) => {
                    }, null, false);

                [C1DependencyProperty]
                private Brush _mouseOverBrush;

                /// <summary>
                /// Like the other appearance brushes, this has an empty change callback. Assigning
                /// it does not touch the edited brush or the parts.
                /// </summary>
                public Brush MouseOverBrush
                {
                    get { return (Brush)GetValue(MouseOverBrushProperty); }
                    set { SetValue(MouseOverBrushProperty, value); }
                }
                #endregion

                #region PressedBrush
                /// <summary>
                /// The property metadata for the <see cref="PressedBrush"/> property.
                /// </summary>
                public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, Brush>(nameof(PressedBrush), null, null,
                    (c, o, n) => {
                    }, null, false);

                [C1DependencyProperty]
                private Brush _pressedBrush;

                /// <summary>
                /// Stored only in its dependency property, and the shown code never reads it.
                /// </summary>
                public Brush PressedBrush
                {
                    get { return (Brush)GetValue(PressedBrushProperty); }
                    set { SetValue(PressedBrushProperty, value); }
                }
                #endregion

                #region FocusBrush
                /// <summary>
                /// The property metadata for the <see cref="FocusBrush"/> property.
                /// </summary>
                public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, Brush>(nameof(FocusBrush), null, null,
                    (c, o, n) => {
                    }, null, false);

                [C1DependencyProperty]
                private Brush _focusBrush;

                /// <summary>
                /// Stored only in its dependency property, with no change logic attached.
                /// </summary>
                public Brush FocusBrush
                {
                    get { return (Brush)GetValue(FocusBrushProperty); }
                    set { SetValue(FocusBrushProperty, value); }
                }
                #endregion

                #region InputBackground
                /// <summary>
                /// The property metadata for the <see cref="InputBackground"/> property.
                /// </summary>
                public static readonly DependencyProperty InputBackgroundProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, Brush>(nameof(InputBackground), null, null,
                    (c, o, n) => {
                    }, null, false);

                [C1DependencyProperty]
                private Brush _inputBackground;

                /// <summary>
                /// Not touched by any method in this class. It only holds a value through its
                /// dependency property.
                /// </summary>
                public Brush InputBackground
                {
                    get { return (Brush)GetValue(InputBackgroundProperty); }
                    set { SetValue(InputBackgroundProperty, value); }
                }
                #endregion

                #region InputForeground
                /// <summary>
                /// The property metadata for the <see cref="InputForeground"/> property.
                /// </summary>
                public static readonly DependencyProperty InputForegroundProperty = DependencyPropertyEx.Register<C1GradientBrushEditor, Brush>(nameof(InputForeground), null, null,
                    (c, o, n) => {
                    }, null, false);

                [C1DependencyProperty]
                private Brush _inputForeground;

                /// <summary>
                /// InitializeModel binds this property to the control's own Foreground, so unless
                /// it is set locally it follows Foreground.
                /// </summary>
                public Brush InputForeground
                {
                    get { return (Brush)GetValue(InputForegroundProperty); }
                    set { SetValue(InputForegroundProperty, value); }
                }
                #endregion

                /// <summary>
                /// Template parts, filled in OnApplyTemplate. InitializeUI, FinalizeUI, UpdateBrush
                /// and OnBrushChanged use all of them without null checks, so the template has to
                /// supply every named part with the listed type.
                /// </summary>
                private C1ColorEditor _elementColorEditor;
                private C1StopsSlider _elementGradientStopsSlider;
                private C1ToggleButton _elementLinearButton;
                private C1ToggleButton _elementRadialButton;
                private C1NumericBox _elementStartPointX;
                private C1NumericBox _elementStartPointY;
                private C1NumericBox _elementEndPointX;
                private C1NumericBox _elementEndPointY;
                private C1NumericBox _elementGradientOriginX;
                private C1NumericBox _elementGradientOriginY;
                private C1NumericBox _elementCenterX;
                private C1NumericBox _elementCenterY;
                private C1NumericBox _elementRadiusX;
                private C1NumericBox _elementRadiusY;
                private C1NumericBox _elementOpacity;

                /// <summary>
                /// Raised only for LinearVisibility and RadialVisibility. These are plain computed
                /// properties, not dependency properties, so bindings learn of changes only through
                /// this event.
                /// </summary>
                public event PropertyChangedEventHandler PropertyChanged;

                /// <summary>
                /// Exactly one of the two visibilities is Visible at a time, both derived from
                /// _isLinear. Any code that changes _isLinear must raise PropertyChanged for both
                /// names.
                /// </summary>
                public Visibility LinearVisibility { get { return _isLinear ? Visibility.Visible : Visibility.Collapsed; } }
                public Visibility RadialVisibility { get { return _isLinear ? Visibility.Collapsed : Visibility.Visible; } }

                /// <summary>
                /// Shared handler for all thirteen numeric boxes. Any geometry or opacity edit
                /// rebuilds the whole brush, rather than patching a single property.
                /// </summary>
                private void OnInputValueChanged(object sender, PropertyChangedEventArgs<double> e) 
                {
                    if (_loadingBrush)
                        return;
                    UpdateBrush();
                }

                /// <summary>
                /// Builds a brand-new brush from _stops and the numeric boxes instead of changing
                /// the current one. Assigning a new object is what makes the dependency property
                /// register a change and notify bindings and BrushChanged listeners.
                /// </summary>
                private void UpdateBrush()
                {
                    try
                    {
                        // Set before Brush is assigned below, so the synchronous change callback
                        // sees it and OnBrushChanged returns without reloading the parts.
                        _updatingBrush = true;
                        GradientBrush gradientBrush;
                        // Only the boxes for the selected kind are read. The values in the other
                        // set are kept but ignored until the user switches kinds.
                        if (_isLinear)
                        {
                            var startPoint = new Point(_elementStartPointX.Value, _elementStartPointY.Value);
                            var endPoint = new Point(_elementEndPointX.Value, _elementEndPointY.Value);
                            // The collection is built from the private list, so later edits to
                            // _stops do not reach the brush already assigned. They take effect
                            // only through the next UpdateBrush call.
                            var linearGradientBrush = new LinearGradientBrush(new GradientStopCollection(_stops))
                            {
                                StartPoint = startPoint,
                                EndPoint = endPoint
                            };
                            linearGradientBrush.Opacity = _elementOpacity.Value;
                            gradientBrush = linearGradientBrush;
                        }
                        else
                        {
                            var gradientOrigin = new Point(_elementGradientOriginX.Value, _elementGradientOriginY.Value);
                            var center = new Point(_elementCenterX.Value, _elementCenterY.Value);
                            var radialGradientBrush = new RadialGradientBrush(new GradientStopCollection(_stops))
                            {
                                GradientOrigin = gradientOrigin,
                                Center = center,
                                RadiusX = _elementRadiusX.Value,
                                RadiusY = _elementRadiusY.Value
                            };
                            radialGradientBrush.Opacity = _elementOpacity.Value;
                            gradientBrush = radialGradientBrush;
                        }
                        // Freezing makes the brush and its stops unmodifiable. This is why stop
                        // edits elsewhere replace GradientStop entries in _stops rather than
                        // changing them in place.
                        gradientBrush.Freeze();
                        Brush = gradientBrush;
                    }
                    finally
                    {
                        // Cleared in finally, so an exception while building the brush cannot
                        // leave OnBrushChanged permanently suppressed.
                        _updatingBrush = false;
                    }
                }

                /// <summary>
                /// Selects which brush type UpdateBrush creates. It starts true to match the
                /// default LinearGradientBrush value of Brush.
                /// </summary>
                private bool _isLinear = true;
                /// <summary>
                /// Switches to a linear brush. The visibility notifications swap the visible input
                /// groups, UpdateButtons keeps the toggle pair mutually exclusive, and UpdateBrush
                /// immediately replaces Brush with a linear brush that uses the same stops and
                /// opacity.
                /// </summary>
                private void OnLinearButtonClick(object sender, RoutedEventArgs e)
                {
                    _isLinear = true;

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LinearVisibility)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RadialVisibility)));

                    UpdateButtons();
                    UpdateBrush();
                }

                /// <summary>
                /// Mirror of OnLinearButtonClick. It produces a radial brush from the center,
                /// origin and radius boxes, keeping the current stops and opacity.
                /// </summary>
                private void OnRadialButtonClicked(object sender, RoutedEventArgs e)
                {
                    _isLinear = false;
                   
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LinearVisibility)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RadialVisibility)));

                    UpdateButtons();
                    UpdateBrush();
                }

                /// <summary>
                /// Sets both toggles from _isLinear so that a click on an already-checked button
                /// cannot leave both buttons unchecked.
                /// </summary>
                private void UpdateButtons()
                {
                    _elementLinearButton.IsChecked = _isLinear;
                    _elementRadialButton.IsChecked = !_isLinear;
                }

                /// <summary>
                /// Mirror of the brush's stops, kept index-aligned with the slider's Stops
                /// collection: entry i here is the stop whose offset is slider item i. The Add,
                /// Remove and Replace handlers rely on this alignment.
                /// </summary>
                private List<GradientStop> _stops = new List<GradientStop>();
                /// <summary>
                /// Color shown in the color editor, taken from the selected stop. OnBrushChanged
                /// sets it to the first stop, or to default(Color) when there are no stops.
                /// </summary>
                Color _currentColor;
                private void OnGradientStopsSelectedIndexChanged(object sender, PropertyChangedEventArgs<int> e) 
                {
                    // Reads the slider's SelectedIndex directly instead of the event arguments. A
                    // negative index means no stop is selected, and the editor then keeps its last
                    // color.
                    var index = _elementGradientStopsSlider.SelectedIndex;
                    if (index >= 0 )
                    {
                        _currentColor = _stops[index].Color;
                        UpdateCurrentColorInEditor();

                    }
                }

                private void OnGradientStopsChanged(object sender, NotifyCollectionChangedEventArgs e) 
                {
                    // While OnBrushChanged refills the slider, _stops is already up to date.
                    if (_loadingBrush)
                        return;
                    // Each slider collection action is translated into the same action on _stops
                    // at the same indexes. Move and Reset are ignored, so _stops changes only for
                    // the three cases that call UpdateBrush.
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            for (int i = 0; i < e.NewItems.Count; i++)
                            {
                                // Each new stop gets a color interpolated from the existing stops
                                // around its offset. It is computed before insertion, so with
                                // several added items each later item sees the earlier inserted
                                // ones.
                                var offset = ((StopValue)e.NewItems[i]).Value;
                                _stops.Insert(e.NewStartingIndex + i, new GradientStop { Color = GetColorFromOffset(offset), Offset = offset });
                            }
                            UpdateBrush();
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            _stops.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                            UpdateBrush();
                            break;
                        case NotifyCollectionChangedAction.Replace:
                            for (int i = 0; i < e.NewItems.Count; i++)
                            {
                                // Keeps the stop's existing color and changes only its offset. A
                                // new GradientStop is created because the old one may belong to a
                                // frozen brush.
                                _stops[e.NewStartingIndex] = new GradientStop { 
                                    Color = _stops[e.NewStartingIndex].Color,
                                    Offset = ((StopValue)e.NewItems[i]).Value
                                };
                            }
                            UpdateBrush();
                            break;
                        case NotifyCollectionChangedAction.Move:
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            break;

                    }
                }

                /// <summary>
                /// Scans _stops in list order. offset1 and color1 come from the last stop at or
                /// below the given offset, and offset2 and color2 from the first stop above it.
                /// Because offset1 &lt;= offset &lt; offset2, the divisor is positive and t lies in
                /// [0, 1). For example, stops at 0.2 and 0.6 with offset 0.3 give t = (0.3 - 0.2) /
                /// (0.6 - 0.2) = 0.25.
                /// </summary>
                private Color GetColorFromOffset(double offset)
                {
                    Color? color1 = null;
                    Color? color2 = null;
                    double? offset1 = null;
                    double? offset2 = null;
                    for (int i = 0; i < _stops.Count; i++)
                    {
                        var stop = _stops[i];
                        if (stop.Offset > offset)
                        {
                            color2 = stop.Color;
                            offset2 = stop.Offset;
                            break;
                        }
                        else 
                        {
                            color1 = stop.Color;
                            offset1 = stop.Offset; 
                        }
                    }

                    // Both neighbours are found only when the offset is strictly inside the stop
                    // range. An offset before the first stop, at or after the last one, or a list
                    // with fewer than two stops falls through to White.
                    if (color1 != null && color2 != null && offset1 != null && offset2 != null)
                    {
                        var t = (offset - offset1.Value) / (offset2.Value - offset1.Value);
                        return ColorEx.Blend(color2.Value, color1.Value, t);
                    }

                    return Colors.White;
                }

                private void UpdateCurrentColorInEditor() 
                {
                    try
                    {
                        // Raised while the editor's Color is set in code, so OnColorEditorChanged
                        // can tell this apart from a user edit and does not rewrite the selected
                        // stop with the same color.
                        _updatingCurrentColor = true;
                        _elementColorEditor.Color = _currentColor;
                    }
                    finally 
                    { 
                        _updatingCurrentColor = false;
                    }
                }

                private bool _updatingCurrentColor;
                /// <summary>
                /// Applies a user color edit to the selected stop. The stop is replaced with a new
                /// one at the same offset, _currentColor is kept in sync, and the brush is rebuilt.
                /// </summary>
                private void OnColorEditorChanged(object sender, PropertyChangedEventArgs<Color> e) 
                {
                    if (_updatingCurrentColor)
                        return;
                    var index = _elementGradientStopsSlider.SelectedIndex;
                    if (index < 0)
                        return;
                    _stops[index] = new GradientStop(_elementColorEditor.Color, _stops[index].Offset);
                    _currentColor = _elementColorEditor.Color;
                    UpdateBrush();
                }

                /// <summary>
                /// True between a successful OnApplyTemplate and Dispose. It tells OnBrushChanged
                /// whether template parts exist, and OnApplyTemplate and Dispose whether handlers
                /// must be detached.
                /// </summary>
                private bool IsUIInitialized { get; set; }

                static C1GradientBrushEditor()
                {
                        // Makes WPF look up the default style keyed by this type, rather than the
                        // style of the base class.
                        DefaultStyleKeyProperty.OverrideMetadata(typeof(C1GradientBrushEditor), new FrameworkPropertyMetadata(typeof(C1GradientBrushEditor)));
                }

                public C1GradientBrushEditor()
                {
                        // Validation runs before InitializeModel, so it happens on every
                        // construction, even before any template is applied.
                        C1.Util.Licensing.LicenseHelper.Validate(typeof(C1GradientBrushEditor), this);
                        InitializeModel();
                }

                public override void OnApplyTemplate()
                {
                        // On re-templating, handlers are first detached from the old parts.
                        // Otherwise the previous template's controls would keep editing this
                        // brush.
                        if (this.IsUIInitialized)
                        {
                                FinalizeUI();
                        }
                        base.OnApplyTemplate();
                        this.IsUIInitialized = true;

                        this._elementColorEditor = this.GetTemplateChild("ColorEditor") as C1ColorEditor;
                        this._elementGradientStopsSlider = this.GetTemplateChild("GradientStopsSlider") as C1StopsSlider;
                        this._elementLinearButton = this.GetTemplateChild("LinearButton") as C1ToggleButton;
                        this._elementRadialButton = this.GetTemplateChild("RadialButton") as C1ToggleButton;
                        this._elementStartPointX = this.GetTemplateChild("StartPointX") as C1NumericBox;
                        this._elementStartPointY = this.GetTemplateChild("StartPointY") as C1NumericBox;
                        this._elementEndPointX = this.GetTemplateChild("EndPointX") as C1NumericBox;
                        this._elementEndPointY = this.GetTemplateChild("EndPointY") as C1NumericBox;
                        this._elementGradientOriginX = this.GetTemplateChild("GradientOriginX") as C1NumericBox;
                        this._elementGradientOriginY = this.GetTemplateChild("GradientOriginY") as C1NumericBox;
                        this._elementCenterX = this.GetTemplateChild("CenterX") as C1NumericBox;
                        this._elementCenterY = this.GetTemplateChild("CenterY") as C1NumericBox;
                        this._elementRadiusX = this.GetTemplateChild("RadiusX") as C1NumericBox;
                        this._elementRadiusY = this.GetTemplateChild("RadiusY") as C1NumericBox;
                        this._elementOpacity = this.GetTemplateChild("Opacity") as C1NumericBox;
                        // Subscribes handlers to the newly found parts and loads them from the
                        // current Brush.
                        InitializeUI();
                }

                /// <summary>
                /// Gets a value indicating whether the object has already been disposed of.
                /// </summary>
                public bool IsDisposed { get; private set; }

                /// <summary>
                /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> associated with the <see cref="T:System.ComponentModel.IComponent"/>.
                /// </summary>
                /// <returns>
                /// The <see cref="T:System.ComponentModel.ISite"/> object associated with the component; or null, if the component does not have a site.
                /// </returns>
                public System.ComponentModel.ISite Site { get; set; }

                /// <summary>
                /// See <see cref="T:System.ComponentModel.IComponent"/> for more information.
                /// </summary>
                public event EventHandler Disposed;

                /// <summary>
                /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
                /// </summary>
                public void Dispose()
                {
                        // Detaches handlers only once. Resetting the flag makes a second Dispose
                        // call skip FinalizeUI.
                        if (this.IsUIInitialized)
                        {
                                this.FinalizeUI();
                                this.IsUIInitialized = false;
                        }

                        base.Dispose();

                        if (this.Disposed != null)
                        {
                                // Raised after the UI is unwired and base disposal has run, as
                                // IComponent expects of the Disposed event.
                                this.Disposed(this, new EventArgs());
                        }
                }

                private void InitializeModel()
                {
                        // Binds InputForeground to this control's Foreground property, so the
                        // input text color follows Foreground unless InputForeground is set
                        // locally.
                        BindingEx.SetBinding(this, C1GradientBrushEditor.InputForegroundProperty, this, "Foreground", System.Windows.Data.BindingMode.Default, null, true);
                }

                private void InitializeUI()
                {
                        // Loads the parts before any handler is attached, so this first fill of
                        // the slider and the boxes cannot reach OnGradientStopsChanged or
                        // OnInputValueChanged.
                        this.OnBrushChanged();
                        _elementColorEditor.ColorChanged += OnColorEditorChanged;
                        _elementGradientStopsSlider.SelectedIndexChanged += OnGradientStopsSelectedIndexChanged;
                        _elementGradientStopsSlider.Stops.CollectionChanged += OnGradientStopsChanged;
                        _elementLinearButton.Click += OnLinearButtonClick;
                        _elementRadialButton.Click += OnRadialButtonClicked;
                        // Limits the linear start and end coordinates to 0..1 in steps of 0.1,
                        // shown with one decimal, so 0.5 appears as "0.5".
                        _elementStartPointX.Minimum = _elementStartPointY.Minimum = _elementEndPointX.Minimum = _elementEndPointY.Minimum = 0;
                        _elementStartPointX.Maximum = _elementStartPointY.Maximum = _elementEndPointX.Maximum = _elementEndPointY.Maximum = 1;
                        _elementStartPointX.Increment = _elementStartPointY.Increment = _elementEndPointX.Increment = _elementEndPointY.Increment = 0.1 ;
                        _elementStartPointX.Format = _elementStartPointY.Format = _elementEndPointX.Format = _elementEndPointY.Format = "N1";

                        _elementStartPointX.ValueChanged += OnInputValueChanged;
                        _elementStartPointY.ValueChanged += OnInputValueChanged;
                        _elementEndPointX.ValueChanged += OnInputValueChanged;
                        _elementEndPointY.ValueChanged += OnInputValueChanged;

                        // The same 0..1 range, 0.1 step and one-decimal format are applied to the
                        // radial origin, center and radius boxes.
                        _elementGradientOriginX.Minimum = _elementGradientOriginY.Minimum = _elementCenterX.Minimum = _elementCenterY.Minimum = _elementRadiusX.Minimum = _elementRadiusY.Minimum = 0;
                        _elementGradientOriginX.Maximum = _elementGradientOriginY.Maximum = _elementCenterX.Maximum = _elementCenterY.Maximum = _elementRadiusX.Maximum = _elementRadiusY.Maximum = 1;
                        _elementGradientOriginX.Increment = _elementGradientOriginY.Increment = _elementCenterX.Increment = _elementCenterY.Increment = _elementRadiusX.Increment = _elementRadiusY.Increment = 0.1;
                        _elementGradientOriginX.Format = _elementGradientOriginY.Format = _elementCenterX.Format = _elementCenterY.Format = _elementRadiusX.Format = _elementRadiusY.Format = "N1";

                        _elementGradientOriginX.ValueChanged += OnInputValueChanged;
                        _elementGradientOriginY.ValueChanged += OnInputValueChanged;
                        _elementCenterX.ValueChanged += OnInputValueChanged;
                        _elementCenterY.ValueChanged += OnInputValueChanged;
                        _elementRadiusX.ValueChanged += OnInputValueChanged;
                        _elementRadiusY.ValueChanged += OnInputValueChanged;

                        _elementOpacity.ValueChanged += OnInputValueChanged;
                        _elementOpacity.Minimum = 0;
                        _elementOpacity.Maximum = 1;
                        _elementOpacity.Increment = 1;
                        // The standard "P0" format shows the 0..1 opacity as a whole percentage,
                        // so 0.5 appears as 50 percent.
                        _elementOpacity.Format = "P0";
                }

                /// <summary>
                /// Exact reverse of the subscriptions in InitializeUI. Every handler attached there
                /// must be removed here, or the old parts would keep the control reachable and keep
                /// calling into it.
                /// </summary>
                private void FinalizeUI()
                {
                        _elementColorEditor.ColorChanged -= OnColorEditorChanged;
                        _elementGradientStopsSlider.SelectedIndexChanged -= OnGradientStopsSelectedIndexChanged;
                        _elementGradientStopsSlider.Stops.CollectionChanged -= OnGradientStopsChanged;
                        _elementLinearButton.Click -= OnLinearButtonClick;
                        _elementRadialButton.Click-= OnRadialButtonClicked;
                        
                        _elementStartPointX.ValueChanged -= OnInputValueChanged;
                        _elementStartPointY.ValueChanged -= OnInputValueChanged;
                        _elementEndPointX.ValueChanged -= OnInputValueChanged;
                        _elementEndPointY.ValueChanged -= OnInputValueChanged;

                        _elementGradientOriginX.ValueChanged -= OnInputValueChanged;
                        _elementGradientOriginY.ValueChanged -= OnInputValueChanged;
                        _elementCenterX.ValueChanged -= OnInputValueChanged;
                        _elementCenterY.ValueChanged -= OnInputValueChanged;
                        _elementRadiusX.ValueChanged -= OnInputValueChanged;
                        _elementRadiusY.ValueChanged -= OnInputValueChanged;

                        _elementOpacity.ValueChanged -= OnInputValueChanged;

                }

                /// <summary>
                /// Reloads the editor from Brush. It runs from the dependency property callback and
                /// from InitializeUI, and is skipped when UpdateBrush itself assigned the brush.
                /// </summary>
                private void OnBrushChanged()
                {
                        if (_updatingBrush)
                                return;

                        // Copies the stops into a new list, so later edits to _stops never touch
                        // the assigned brush, which may be frozen.
                        _stops = new List<GradientStop>(Brush.GradientStops);
                        // Any GradientBrush that is not linear is treated as radial, both for the
                        // toggles and for the next UpdateBrush call.
                        _isLinear = Brush is LinearGradientBrush;
                        _currentColor = _stops.Count > 0 ? _stops[0].Color : default(Color);
                        
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LinearVisibility)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RadialVisibility)));

                        // Without a template there are no parts to load. The private state above
                        // is still updated, and InitializeUI calls this method again once the
                        // parts exist.
                        if (!IsUIInitialized)
                                return;

                        try
                        {
                        // Guards the whole load, so setting the slider stops and the numeric boxes
                        // below does not trigger UpdateBrush for each value.
                        _loadingBrush = true;
                        UpdateCurrentColorInEditor();
                        UpdateButtons();

                        // Refills the slider in _stops order, which restores the index alignment
                        // between the two collections.
                        _elementGradientStopsSlider.Stops.Clear();
                        foreach (var stop in _stops)
                        {
                                _elementGradientStopsSlider.Stops.Add(stop.Offset);
                        }

                        if (Brush is LinearGradientBrush linear)
                        {
                            _elementStartPointX.Value = linear.StartPoint.X;
                            _elementStartPointY.Value = linear.StartPoint.Y;
                            _elementEndPointX.Value = linear.EndPoint.X;
                            _elementEndPointY.Value = linear.EndPoint.Y;

                            // The boxes for the inactive kind get neutral values: a centered
                            // radial with radius 0.5 here, and a top-to-bottom linear gradient
                            // (0.5,0) to (0.5,1) in the radial branch. Switching kinds then starts
                            // from a usable shape.
                            _elementGradientOriginX.Value = 0.5;
                            _elementGradientOriginY.Value = 0.5;
                            _elementCenterX.Value = 0.5;
                            _elementCenterY.Value = 0.5;
                            _elementRadiusX.Value = 0.5;
                            _elementRadiusY.Value = 0.5;
                        }
                        else if (Brush is RadialGradientBrush radial) 
                        {
                            _elementStartPointX.Value = 0.5;
                            _elementStartPointY.Value = 0;
                            _elementEndPointX.Value = 0.5;
                            _elementEndPointY.Value = 1;
                            _elementGradientOriginX.Value = radial.GradientOrigin.X;
                            _elementGradientOriginY.Value = radial.GradientOrigin.Y;
                            _elementCenterX.Value = radial.Center.X;
                            _elementCenterY.Value = radial.Center.Y;
                            _elementRadiusX.Value = radial.RadiusX;
                            _elementRadiusY.Value = radial.RadiusY;
                        }
                        // Opacity is shared by both brush kinds, so it is loaded regardless of the
                        // branch taken.
                        _elementOpacity.Value = Brush.Opacity;
                        }
                        finally
                        {
                                // Cleared in finally so that a failure while loading a part cannot
                                // leave every input handler permanently ignoring user edits.
                                _loadingBrush = false;
                        }
                }
        }
}
