/*
 * Shows an image with a draggable magnifier border over it, and inside that border an enlarged,
 * clipped copy of the same image centered on the point under the magnifier. OnApplyTemplate
 * fetches the named parts, wires drag and wheel input on the magnifier, and then pushes the
 * current Zoom and Source into them. After that, zoom changes, layout passes, Loaded, arrow keys,
 * drags and the mouse wheel all end in UpdateZoomedImage, most of them via
 * UpdateMagnifierPosition, which first clamps the magnifier offset. The _isLoaded flag guards the
 * paths that touch template parts, so property changes made before the template is applied leave
 * the visuals alone.
 */
namespace C1.Silverlight.Imaging {
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Browser;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Threading;
	using System.Windows.Media.Animation;

	[TemplatePart(Name = C1ImageMagnifier.RootElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = C1ImageMagnifier.MagnifierElementName, Type = typeof(Border))]
	[TemplatePart(Name = C1ImageMagnifier.ImageElementName, Type = typeof(Image))]
	[TemplatePart(Name = C1ImageMagnifier.MagnifierContentElementName, Type = typeof(Grid))]
	[TemplatePart(Name = C1ImageMagnifier.MagnifiedImageElementName, Type = typeof(Image))]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	public class C1ImageMagnifier : Control {
		/// <summary>
		/// Part names looked up in OnApplyTemplate; a template must supply each of them with the
		/// type declared in the TemplatePart attributes, or applying it fails outside design mode.
		/// </summary>
		internal const string RootElementName = "Root";
		internal const string MagnifierElementName = "Magnifier";
		internal const string ImageElementName = "Image";
		internal const string MagnifierContentElementName = "MagnifierContent";
		internal const string MagnifiedImageElementName = "MagnifiedImage";

		/// <summary>
		/// Set true in OnApplyTemplate before the parts are fetched; OnSourceChanged, OnZoomChanged
		/// and the Loaded handler do nothing while it is false.
		/// </summary>
		internal bool _isLoaded;
		internal FrameworkElement _elementRoot;
		internal Border _elementMagnifier;
		internal Image _elementImage;
		internal Grid _elementMagnifierContent;
		internal Image _elementMagnifiedImage;

		#region Visual states

		/// <summary>
		/// The three conditions are mutually exclusive, so exactly one of Normal, Disabled or
		/// MouseOver is requested per call.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions) {
			if (IsEnabled && !IsMouseOver) {
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}

			if (!IsEnabled) {
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}

			if (IsEnabled && IsMouseOver) {
				VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
			}
		}

		/// <summary>
		/// Picks Focused or Unfocused from IsFocused, which the GotFocus and LostFocus handlers
		/// keep up to date.
		/// </summary>
		protected void ChangeVisualStateFocus(bool useTransitions) {
			if (!IsFocused) {
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
			}

			if (IsFocused) {
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			}
		}

		#endregion Visual states

		#region C1ImageMagnifier public API

		#region ZoomMaximum

		/// <summary>
		/// The bound is applied only where the keyboard and wheel handlers clamp the zoom;
		/// assigning Zoom directly is passed through unchanged.
		/// </summary>
		public static readonly DependencyProperty ZoomMaximumProperty = DependencyProperty.Register("ZoomMaximum", typeof(double), typeof(C1ImageMagnifier), new PropertyMetadata(10.0));

		/// <summary>
		/// Gets or sets the maximum possible zoom. Zoom property values will be bound to this number.
		/// </summary>
		public double ZoomMaximum {
			get {
				return (double)GetValue(ZoomMaximumProperty);
			}
			set {
				SetValue(ZoomMaximumProperty, value);
			}
		}

		#endregion ZoomMaximum

		#region ZoomMinimum

		public static readonly DependencyProperty ZoomMinimumProperty = DependencyProperty.Register("ZoomMinimum", typeof(double), typeof(C1ImageMagnifier), new PropertyMetadata(1.0));

		/// <summary>
		/// Gets or sets the minimum possible zoom. Zoom property values will be bound to this number.
		/// </summary>
		public double ZoomMinimum {
			get {
				return (double)GetValue(ZoomMinimumProperty);
			}
			set {
				SetValue(ZoomMinimumProperty, value);
			}
		}

		#endregion ZoomMinimum

		#region ZoomIncrement

		public static readonly DependencyProperty ZoomIncrementProperty = DependencyProperty.Register("ZoomIncrement", typeof(double), typeof(C1ImageMagnifier), new PropertyMetadata(0.1));

		/// <summary>
		/// Gets or sets the zoom increment. Pressing the "+" or "-" keys on the keyboard will move the Zoom property by this value.
		/// </summary>
		public double ZoomIncrement {
			get {
				return (double)GetValue(ZoomIncrementProperty);
			}
			set {
				SetValue(ZoomIncrementProperty, value);
			}
		}

		#endregion ZoomIncrement

		#region PanStep

		/// <summary>
		/// Each arrow key press moves the magnifier by this many pixels, and
		/// UpdateMagnifierPosition then clamps the result to the image area.
		/// </summary>
		public static readonly DependencyProperty PanStepProperty = DependencyProperty.Register("PanStep", typeof(double), typeof(C1ImageMagnifier), new PropertyMetadata(5.0));

		/// <summary>
		/// Gets or sets the distance (in pixels) that the magnifier moves per "step" when using arrow keys to move the magnifier area.
		/// </summary>
		public double PanStep {
			get {
				return (double)GetValue(PanStepProperty);
			}
			set {
				SetValue(PanStepProperty, value);
			}
		}

		#endregion PanStep

		#region HandleKeyboard

		public static readonly DependencyProperty HandleKeyboardProperty = DependencyProperty.Register("HandleKeyboard", typeof(bool), typeof(C1ImageMagnifier), new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets the value determining whether the control should handle keyboard events related to zooming and panning.
		/// </summary>
		public bool HandleKeyboard {
			get {
				return (bool)GetValue(HandleKeyboardProperty);
			}
			set {
				SetValue(HandleKeyboardProperty, value);
			}
		}

		#endregion HandleKeyboard

		#region Zoom

		/// <summary>
		/// The default of 1.5 applies until set; changes call OnZoomChanged, which resizes the
		/// magnified copy once the template is loaded.
		/// </summary>
		public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double), typeof(C1ImageMagnifier), new PropertyMetadata(1.5, OnZoomPropertyChanged));

		/// <summary>
		/// Gets or sets the zoom of the magnifier. Valid values range between ZoomMinimum and ZoomMaximum.
		/// </summary>
		public double Zoom {
			get {
				return (double)GetValue(ZoomProperty);
			}
			set {
				SetValue(ZoomProperty, value);
			}
		}

		/// <summary>
		/// ZoomChanged is raised only while this flag is true.
		/// </summary>
		private bool _throwZoomChanged = true;

		public event EventHandler<PropertyChangedEventArgs<double>> ZoomChanged;

		private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var control = d as C1ImageMagnifier;
			var oldValue = (double)e.OldValue;

			// The magnified image is updated before ZoomChanged is raised, so handlers see the new
			// layout.
			control.OnZoomChanged(oldValue);
			if (control.ZoomChanged != null && control._throwZoomChanged) {
				control.ZoomChanged(control, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion Zoom

		#region Source

		public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(C1ImageMagnifier), new PropertyMetadata(OnSourcePropertyChanged));

		/// <summary>
		/// Gets or sets the source of the magnified image.
		/// </summary>
		public ImageSource Source {
			get {
				return (ImageSource)GetValue(SourceProperty);
			}
			set {
				SetValue(SourceProperty, value);
			}
		}

		private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var control = d as C1ImageMagnifier;
			var oldValue = (ImageSource)e.OldValue;

			control.OnSourceChanged(oldValue);
		}

		#endregion Source

		#region IsMouseOver

		/// <summary>
		/// The setter is internal; the MouseEnter and MouseLeave handlers wired in the constructor
		/// are what set it.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1ImageMagnifier), new PropertyMetadata(OnIsMouseOverPropertyChanged));

		/// <summary>
		/// Gets whether the mouse cursor is over the control.
		/// </summary>
		public bool IsMouseOver {
			get {
				return (bool)GetValue(IsMouseOverProperty);
			}

			internal set {
				SetValue(IsMouseOverProperty, value);
			}
		}

		private bool _throwIsMouseOverChanged = true;

		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var control = d as C1ImageMagnifier;

			if (control.IsMouseOverChanged != null && control._throwIsMouseOverChanged) {
				control.IsMouseOverChanged(control, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
			}

			// Every change also refreshes the Normal/MouseOver visual state.
			control.ChangeVisualStateCommon(true);
		}

		#endregion IsMouseOver

		#region IsFocused

		/// <summary>
		/// Set only by the GotFocus and LostFocus handlers; each change refreshes the focus visual
		/// state.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1ImageMagnifier), new PropertyMetadata(OnIsFocusedPropertyChanged));

		/// <summary>
		/// Gets whether the control has input focus.
		/// </summary>
		public bool IsFocused {
			get {
				return (bool)GetValue(IsFocusedProperty);
			}

			internal set {
				SetValue(IsFocusedProperty, value);
			}
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var control = d as C1ImageMagnifier;

			control.ChangeVisualStateFocus(true);
		}

		#endregion IsFocused

		#endregion C1ImageMagnifier public API

		#region C1ImageMagnifier internals

		private void C1Control_LostFocus(object sender, RoutedEventArgs e) {
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e) {
			IsFocused = true;
		}

		private void C1Control_MouseLeave(object sender, MouseEventArgs e) {
			IsMouseOver = false;
		}

		private void C1Control_MouseEnter(object sender, MouseEventArgs e) {
			IsMouseOver = true;
		}

		private void ChangeVisualState(object sender, DependencyPropertyChangedEventArgs e) {
			ChangeVisualStateCommon(true);
		}

		public C1ImageMagnifier() {
			DefaultStyleKey = typeof(C1ImageMagnifier);

			// IsEnabled changes re-run the common state choice so Disabled is shown or cleared.
			IsEnabledChanged += ChangeVisualState;
			GotFocus += new RoutedEventHandler(C1Control_GotFocus);
			LostFocus += new RoutedEventHandler(C1Control_LostFocus);
			MouseEnter += new MouseEventHandler(C1Control_MouseEnter);
			MouseLeave += new MouseEventHandler(C1Control_MouseLeave);

			// Set some custom defaults
			SetCustomDefaultValues();
		}

		public override void OnApplyTemplate() {
			var errors = string.Empty;

			base.OnApplyTemplate();
			// The flag is set before any part is checked, so later Zoom or Source changes will
			// touch parts even if the template reported errors in design mode.
			_isLoaded = true;

			_elementRoot = GetTemplateChild<FrameworkElement>(RootElementName, true, ref errors);
			_elementMagnifier = GetTemplateChild<Border>(MagnifierElementName, true, ref errors);

			// Drag and wheel input is wired as soon as the magnifier part is found, before the
			// other parts are fetched.
			if (_elementMagnifier != null) {
				InitializeMagnifierPart();
			}

			_elementImage = GetTemplateChild<Image>(ImageElementName, true, ref errors);

			_elementMagnifierContent = GetTemplateChild<Grid>(MagnifierContentElementName, true, ref errors);
			_elementMagnifiedImage = GetTemplateChild<Image>(MagnifiedImageElementName, true, ref errors);

			// Missing or mistyped parts throw at run time; in the designer the error is swallowed
			// and the visual states and initial image update are skipped.
			if (!string.IsNullOrEmpty(errors)) {
				if (!DesignerProperties.GetIsInDesignMode(this))
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", GetType().Name, errors));
			} else {
				// Ensure that the control's visual state matches its properties.
				// This is done due to the fact that setting control properties within a template
				// (e.g. within a style, like this one) cannot include visual states at the time
				// of the setting, because the template is not yet applied; therefore, the
				// visual states associated with those property settings are skipped.
				ChangeVisualStateCommon(true);
				ChangeVisualStateFocus(true);

				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Fetches a named part, passes it with the shared errors string to
		/// ApplyTemplateHelper.VerifyTemplateChild, and returns it cast to T, which is null when
		/// the part is absent or of another type.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class {
			var part = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);
			return part as T;
		}

		/// <summary>
		/// Same pattern as GetTemplateChild, but it looks the name up in the root element's
		/// Resources dictionary.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class {
			var resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors) {
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		private void SetCustomDefaultValues()
		{
		    // Making the control a tab stop lets it take focus, which KeyDown needs for keyboard
		    // zoom and pan.
		    IsTabStop = true;
			Loaded += ImageMagnifier_Loaded;
			KeyDown += new KeyEventHandler(Control_KeyDown);
		}

		private void ImageMagnifier_Loaded(object sender, RoutedEventArgs e)
		{
            // Loaded can come after the template is applied; redoing the update then uses sizes
            // from a completed layout.
            if(_isLoaded)
			    UpdateZoomedImage();
		}

		private void InitializeMagnifierPart() {
			// The helper turns mouse input on the magnifier border into drag-start, drag-move and
			// wheel events.
			var magnifierMouseHelper = new C1MouseHelper(_elementMagnifier);

			magnifierMouseHelper.MouseDragStart += new EventHandler<MouseDragEventArgs>(magnifierMouseHelper_MouseDragStart);
			magnifierMouseHelper.MouseDragMove += new EventHandler<MouseDragEventArgs>(magnifierMouseHelper_MouseDragMove);
			magnifierMouseHelper.MouseWheel += new EventHandler<MouseWheelEventArgs>(magnifierMouseHelper_MouseWheel);

			// Starts from a zero translation; the MagnifierOffset setter later replaces it with a
			// new transform on each move.
			_elementMagnifier.RenderTransform = new TranslateTransform();
		}

		private void OnAfterApplyTemplate() {
			// Both change handlers are called directly because values set before the template
			// existed never reached the parts.
			OnZoomChanged(Zoom);
			OnSourceChanged(Source);
            
			UpdateZoomedImage();
		}

		public Border Magnifier {
			get {
				return _elementMagnifier;
			}
		}

		private void OnSourceChanged(ImageSource oldValue) {
            if (_isLoaded)
            {
                // Each Image part gets its own BitmapImage built from the same UriSource rather
                // than sharing one instance.
                _elementImage.Source = CopySource(Source);
                _elementMagnifiedImage.Source = CopySource(Source);
            }
			// no updating of the zoomed image here, this will have to occur after the images have been loaded
		}

		private void OnZoomChanged(double oldValue) {
            if(_isLoaded)
			    UpdateZoomedImage();
		}
        
		protected override Size ArrangeOverride(Size finalSize)
		{
			Size retVal = base.ArrangeOverride(finalSize);
			// Re-clamping the current offset after every arrange keeps the magnifier over the
			// image when the image's size or position changes.
			UpdateMagnifierPosition(MagnifierOffset.X, MagnifierOffset.Y);
			return retVal;
		}

		/// <summary>
		/// Only BitmapImage sources are copied; any other ImageSource, or null, yields null, so
		/// both Image parts then show nothing.
		/// </summary>
		private static ImageSource CopySource(ImageSource value) {
			var bitmapImage = value as BitmapImage;
			if (bitmapImage != null)
			{
				return new BitmapImage { UriSource = bitmapImage.UriSource };
			}
			return null;
		}

		private void ApplyClip()
		{
			var clipMask = new RectangleGeometry();
			var size = _elementMagnifierContent.RenderSize;

			clipMask.Rect = new Rect(0, 0, size.Width, size.Height);
			// The clip takes the top-left corner radius of the magnifier border, so the magnified
			// copy stays inside its rounded outline.
			clipMask.RadiusX = clipMask.RadiusY = _elementMagnifier.CornerRadius.TopLeft;
			_elementMagnifierContent.Clip = clipMask;
		}

		/// <summary>
		/// The clamp keeps the magnifier's center within the image: with the image origin at 0,
		/// image width 400 and magnifier width 100 including border, X stays in the range -50 to
		/// 350, so a requested 500 becomes 350.
		/// </summary>
		private void UpdateMagnifierPosition(double x, double y) {
			var imageSize = _elementImage.RenderSize;
			var contentSize = _elementMagnifierContent.RenderSize;
			var borderThickness = _elementMagnifier.BorderThickness;

			// account for border thickness
			contentSize.Width += (borderThickness.Left + borderThickness.Right);
			contentSize.Height += (borderThickness.Top + borderThickness.Bottom);

			var imageOrigin = ImageOrigin;

			MagnifierOffset =
				new Point(
					Math.Max(imageOrigin.X - contentSize.Width / 2, Math.Min(x, imageOrigin.X + imageSize.Width - contentSize.Width / 2)),
					Math.Max(imageOrigin.Y - contentSize.Height / 2, Math.Min(y, imageOrigin.Y + imageSize.Height - contentSize.Height / 2))
				);

			// Moving the magnifier changes the point under its center, so the magnified copy must
			// be shifted again.
			UpdateZoomedImage();
		}

		private void UpdateZoomedImage() {
			// need to force a layout update here to get correct measurements
			_elementImage.UpdateLayout();
			// Without forcing layout, RenderSize could still hold the sizes from before a Source
			// or Zoom change.
			_elementMagnifier.UpdateLayout();

			var imageSize = _elementImage.RenderSize;
			var contentSize = _elementMagnifier.RenderSize;

			// The copy is the displayed image scaled by Zoom; for example, 400 by 300 at Zoom 1.5
			// gives 600 by 450.
			_elementMagnifiedImage.Width = _elementImage.RenderSize.Width * Zoom;
			_elementMagnifiedImage.Height = _elementImage.RenderSize.Height * Zoom;

			// The margin is skipped while either element has no size yet, so it is never divided
			// by zero.
			if (imageSize.Width > 0 && imageSize.Height > 0 && contentSize.Width > 0 && contentSize.Height > 0) {			
				var centerPoint = MagnifierOffset;
				var x = (centerPoint.X + contentSize.Width / 2) / imageSize.Width;
				var y = (MagnifierOffset.Y + contentSize.Height / 2) / imageSize.Height;
				var imageOrigin = ImageOrigin;

				// The margin reduces to half the magnifier width minus Zoom times the point under
				// the center, minus the border. For example, with the magnifier 100 wide, offset
				// 50, origin 0, Zoom 2 and no border, Left is 50 − 2 × 100 = −150, so image point
				// 100, scaled to 200, lands at 50, the magnifier's center.
				_elementMagnifiedImage.Margin =
					new Thickness {
						Left = contentSize.Width / 2 - x * Zoom * imageSize.Width - _elementMagnifier.BorderThickness.Left + imageOrigin.X * Zoom,
						Top = contentSize.Height / 2 - y * Zoom * imageSize.Height - _elementMagnifier.BorderThickness.Top + imageOrigin.Y * Zoom,
					};
			}

			ApplyClip();
		}

		private Point ImageOrigin {
			get {
				// image location relative to its container
				return _elementImage.C1TransformToVisual(_elementRoot).Transform(new Point());
			}
		}

		// magnifier offset coordinates - 0,0 represents top & left positions
		private Point _magnifierOffset;
		/// <summary>
		/// The value is the magnifier's translation from its layout position; setting it moves the
		/// border immediately, but the magnified copy is updated only by the callers.
		/// </summary>
		private Point MagnifierOffset {
			get {
				return _magnifierOffset;
			}
			set {
				_magnifierOffset = value;
				_elementMagnifier.RenderTransform = new TranslateTransform { X = value.X, Y = value.Y };
			}
		}

		private void Control_KeyDown(object sender, KeyEventArgs e) {
			// With HandleKeyboard off, all keys are ignored, including the arrow keys.
			if (!HandleKeyboard) 
				return;

			// SHIFT+= (+)
			if (e.PlatformKeyCode == 187 && (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
			{
				// Keyboard zoom steps are clamped to the zoom range; for example, Zoom 9.95 plus
				// 0.1 becomes 10 under the default maximum.
				Zoom = Math.Min(Zoom + ZoomIncrement, ZoomMaximum);
			}
			// -
			else if (e.PlatformKeyCode == 189 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
			{
				Zoom = Math.Max(Zoom - ZoomIncrement, ZoomMinimum);
			}
			else switch (e.Key) {
					// numeric keypad +
					case Key.Add:
						Zoom = Math.Min(Zoom + ZoomIncrement, ZoomMaximum);
						break;
					// numeric keypad -
					case Key.Subtract:
						Zoom = Math.Max(Zoom - ZoomIncrement, ZoomMinimum);
						break;
					// UP
					case Key.Up:
						// Arrow keys pan through UpdateMagnifierPosition, so each step is clamped
						// to the image bounds just as drags are.
						UpdateMagnifierPosition(MagnifierOffset.X, MagnifierOffset.Y - PanStep);
						break;
					// DOWN
					case Key.Down:
						UpdateMagnifierPosition(MagnifierOffset.X, MagnifierOffset.Y + PanStep);
						break;
					// LEFT
					case Key.Left:
						UpdateMagnifierPosition(MagnifierOffset.X - PanStep, MagnifierOffset.Y);
						break;
					// RIGHT
					case Key.Right:
						UpdateMagnifierPosition(MagnifierOffset.X + PanStep, MagnifierOffset.Y);
						break;
				}
		}

		/// <summary>
		/// The offset at drag start; moves add the total drag delta to it instead of adding up
		/// per-move deltas.
		/// </summary>
		Point _dragStart;

		private void magnifierMouseHelper_MouseDragStart(object sender, MouseDragEventArgs e) {
			_dragStart = MagnifierOffset;
			// Taking focus on drag lets the arrow and zoom keys act on the magnifier right away.
			if(IsTabStop)
                Focus();
		}

		private void magnifierMouseHelper_MouseDragMove(object sender, MouseDragEventArgs e) {
			UpdateMagnifierPosition(_dragStart.X + e.TotalDeltaX, _dragStart.Y + e.TotalDeltaY);
		}

		private void magnifierMouseHelper_MouseWheel(object sender, MouseWheelEventArgs e) {
			// The wheel steps by ZoomIncrement in the direction of e.Delta, then clamps the result
			// to the zoom range.
			Zoom = Math.Max(ZoomMinimum, Math.Min(ZoomMaximum, Zoom + Math.Sign(e.Delta) * ZoomIncrement));
		}

		#endregion C1ImageMagnifier internals
	}
}
