/*
 * Templated control that displays an ImageSource through an Image element named by
 * ImageElementName in its control template. Source is pushed into that element whenever it
 * changes, and again once the template is applied, so a Source set before templating still
 * appears. OnApplyTemplate collects template-part problems and throws when there are any. It does
 * not throw when no template is set or when running in design mode.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Imaging
{
	/// <summary>
	/// Represents an image control.
	/// </summary>    
	[TemplatePart(Name = ImageElementName, Type = typeof(Image))]
	public class C1Image : Control
	{
        #region Fields

        internal const string ImageElementName = "Image";
		/// <summary>
		/// Template part found in OnApplyTemplate. It is null until then, so earlier Source changes
		/// are held only on the property.
		/// </summary>
		internal Image _elementImage;

        #endregion

        #region 

		/// <summary>
		/// oldValue is not used. The current Source is always copied, so a null Source also clears
		/// the template image.
		/// </summary>
		void OnSourceChanged(ImageSource oldValue)
		{
			if (_elementImage != null)
			{
				_elementImage.Source = this.Source;
			}
		}

		/// <summary>
		/// Passes the source to the template image after base.OnApplyTemplate().
		/// </summary>
		void OnAfterApplyTemplate()
		{
			OnSourceChanged(null);
		}

        void SetCustomDefaultValues()
        {
        }

        #endregion
        #region Public

        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(C1Image), new PropertyMetadata(null, OnSourcePropertyChanged));

        /// <summary>
        /// Gets or sets image source.
        /// </summary>
        public ImageSource Source
		{
			get { return (ImageSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		/// <summary>
		/// Static callback shared by all instances. d is the C1Image whose Source changed.
		/// </summary>
		static private void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		    var c1image = d as C1Image;
            var oldImage = (ImageSource)e.OldValue;

            c1image.OnSourceChanged(oldImage);
        }

		/// <summary>
		/// Stretch defaults to Uniform and has no change callback.
		/// </summary>
		public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(C1Image), new PropertyMetadata(Stretch.Uniform, null));


		public Stretch Stretch
		{
			get { return (Stretch)GetValue(StretchProperty); }
			set { SetValue(StretchProperty, value); }
		}

        #endregion
        #region Constructor

        public C1Image()
        {
            // Setting DefaultStyleKey to this type makes the control look up its default style and
            // template by C1Image.
            DefaultStyleKey = typeof(C1Image);
            this.SetCustomDefaultValues();
        }
        #endregion
        #region Overrides

        protected override void OnApplyTemplate()
        {
            // Collects descriptions of template-part problems. An empty string means the template
            // is usable.
            string errors = string.Empty;

            base.OnApplyTemplate();


            _elementImage = GetTemplateChild<Image>(ImageElementName, true, ref errors);


            if (!string.IsNullOrEmpty(errors))
            {
                // A missing template is treated as nothing to apply rather than as an error.
                if (Template == null)
                    return;

                // Outside design mode a bad template throws with the collected details. In the
                // designer it is ignored, and Source is not pushed.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1Image.\nDetails: {0}", errors));
            }
            else
                OnAfterApplyTemplate();
        }

        #endregion
        #region Family items' helpers

        /// <summary>
        /// Looks up the named template child and lets ApplyTemplateHelper record a problem in
        /// errors. Returns null when the child is absent or is not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
