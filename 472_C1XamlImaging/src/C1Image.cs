using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using System.Globalization;
using C1.Util.Licensing;

namespace C1.Xaml.Imaging
{
	/// <summary>
	/// Provides data for an image failure event.
	/// </summary>
	public class ImageFailedExceptionEventArgs : EventArgs
	{

		/// <summary>
		/// Gets the exception that describes the error that occurred. 
		/// </summary>
		public Exception ErrorException { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageFailedExceptionEventArgs"/> class.
		/// </summary>
		/// <param name="error">
		/// The exception that describes the error.
		/// </param>
		public ImageFailedExceptionEventArgs(Exception error)
		{
			ErrorException = error;
		}
	}
	/// <summary>
	/// Represents a C1Image control.
	/// </summary>
	[TemplatePart(Name =ImageElementName, Type = typeof(Windows.UI.Xaml.Controls.Image))]
	public class C1Image : Control
	{
		#region ** Design-time template parts.
		/// <summary>
		/// Image
		/// </summary>
		internal Windows.UI.Xaml.Controls.Image _elementImage;

		internal const string ImageElementName = "Image";

		#endregion
	

		#region ** events handlers

		void OnSourceChanged(ImageSource oldValue)
		{
			if (_elementImage != null)
			{
				// set new image
				_elementImage.Source = Source;
			}


		}
		private void OnAfterApplyTemplate()
		{
			OnSourceChanged(null);
		}
		private void SetCustomDefaultValues()
		{

			// 153583 - enabling license check
			LicenseHelper.License(typeof(C1Image), this);
		}
		#endregion


		#region ** Source property
		/// <summary>
		/// Gets or sets the ImageSource of the C1Image control
		/// </summary>
		public ImageSource Source
		{
			get { return (ImageSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Source"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SourceProperty =
			DependencyProperty.Register("Source", typeof(ImageSource), typeof(C1Image),
			new PropertyMetadata(null, OnSourcePropertyChanged));

		private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Image c1image = d as C1Image;
			ImageSource oldImage = (ImageSource)e.OldValue;

			c1image.OnSourceChanged(oldImage);
		}
		#endregion


		#region ** Stretch property

		/// <summary>
		/// Identifies the <see cref="Stretch"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StretchProperty =
			DependencyProperty.Register("Stretch", typeof(Stretch), typeof(C1Image), new PropertyMetadata(Stretch.Uniform));


		/// <summary>
		/// Gets or sets the <see cref="StretchProperty"/> property.
		/// </summary>
		public Stretch Stretch
		{
			get { return (Stretch)GetValue(StretchProperty); }
			set { SetValue(StretchProperty, value); }
		}
		#endregion

		#region ** Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1Image"/> class.
		/// </summary>
		public C1Image()
		{
			// apply default style
			DefaultStyleKey = typeof(C1Image);

			// initialize control
			SetCustomDefaultValues();
		}

		#endregion

		#region ** Template

		protected override void OnApplyTemplate()
		{
			var baseError = string.Empty;
			base.OnApplyTemplate();

				// collect parts and resources defined in the template
				_elementImage = GetTemplateChild<Windows.UI.Xaml.Controls.Image>(ImageElementName, true, ref baseError);

				if (!string.IsNullOrEmpty(baseError))
				{
					// are errors are critical or we are using default template?
					if (Template == null)
						return;

					if (!PlatformIndependent.IsInDesignMode(this))
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
							"Template cannot be applied to C1Image.\nDetails: {0}", baseError));
				}
				else
					OnAfterApplyTemplate();

		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var result = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, result, required, ref errors);

			return result as T;
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var result = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, result, required, ref errors);

			return result as T;
		}

		private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion

	}
}
