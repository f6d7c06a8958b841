/*
 * A Slider whose template can supply two optional track elements, named by the constants below;
 * pressing either one moves the value to the pointer position. OnApplyTemplate looks up the parts,
 * attaches MoveThumb to their PointerPressed events, and collects lookup problems in an error
 * string. If that string is non-empty, it throws, except in design mode or when there is no
 * template. MoveThumb works only on the vertical axis, turning the pointer's Y offset into a value
 * between Minimum and Maximum.
 */
using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Extended
{
	[TemplatePart(Name = "BottomTrack", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "TopTrack", Type = typeof(FrameworkElement))]
	public class C1ColorSlider : Slider
	{
		internal const string TopTrackElementName = "TopTrack";
		internal const string BottomTrackElementName = "BottomTrack";

		#region Fields (5) 

		internal bool _isLoaded;

		internal FrameworkElement _elementTopTrack;
		internal FrameworkElement _elementBottomTrack;


		#endregion Fields 

		#region Initializing (3) 

		private void SetCustomDefaultValues()
		{

		}

		private void InitializeTopTrackPart()
		{
			// A handler is added on every template application that finds this part.
			_elementTopTrack.PointerPressed += MoveThumb;

		}

		private void InitializeBottomTrackPart()
		{
			_elementBottomTrack.PointerPressed += MoveThumb;

		}


		private void MoveThumb(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			var p = e.GetCurrentPoint(this).Position;
			var thumb = (Windows.UI.Xaml.Controls.Primitives.Thumb)GetTemplateChild("VerticalThumb");
			// Y grows downward, so the bottom of the control maps to Minimum, and half a thumb is
			// trimmed at each end. With ActualHeight 200, thumb height 20, Minimum 0, Maximum 1
			// and a pointer at Y 110, the value is (200 - 110 - 10) / 180 ≈ 0.444. Y 190 gives 0
			// and Y 10 gives 1.
			this.Value = Minimum + (Maximum - Minimum) * (this.ActualHeight - p.Y - thumb.ActualHeight / 2) / (this.ActualHeight - thumb.ActualHeight);
		}

		#endregion Initializing 

		#region Constructors and Init (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ColorSlider"/> class.
		/// </summary>
		public C1ColorSlider()
		{
			// Makes the control pick up the default style keyed by its own type.
			this.DefaultStyleKey = typeof(C1ColorSlider);
			SetCustomDefaultValues();
		}

		#endregion Constructors and Init 

		#region Overrides (1) 

		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			// Set before the part lookups and cleared again below if any lookup reported an error.
			_isLoaded = true;


			// Both track parts are requested as optional, and each one is wired only if it was
			// found.
			_elementTopTrack = GetTemplateChild<FrameworkElement>("TopTrack", required: false, errors: ref errors);
			if (_elementTopTrack != null)
			{
				InitializeTopTrackPart();
			}

			_elementBottomTrack = GetTemplateChild<FrameworkElement>("BottomTrack", required: false, errors: ref errors);
			if (_elementBottomTrack != null)
			{
				InitializeBottomTrackPart();
			}


			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				// With no template there is nothing to verify, so the errors are dropped silently.
				if (this.Template == null)
				{
					return;
				}
				// In design mode the errors are swallowed, so a designer can still render a faulty
				// template.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ColorSlider.\nDetails: {0}", errors));
				}
			}
		}

		#endregion Overrides 

		#region Utilities (3) 

		/// <summary>
		/// Fetches a named template child, lets ApplyTemplateHelper check it and append any problem
		/// to errors, then returns it as T. The result is null if the child is missing or of
		/// another type.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Same check as above, but for an entry in the root element's Resources dictionary.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var item = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, item, required, ref errors);
			return item as T;
		}

		/// <summary>
		/// Shortcut for the Storyboard form of the resource lookup.
		/// </summary>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		#endregion Utilities 
	}
}
