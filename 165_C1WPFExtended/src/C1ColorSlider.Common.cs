/*
 * Extends Slider for color picking: it turns on IsMoveToPointEnabled, so a click on the track
 * moves the thumb straight to that point. When its template is applied, it looks up two optional
 * track elements. Lookup problems from the helpers are gathered in one error string passed by
 * reference. If any are reported, OnApplyTemplate clears _isLoaded and, outside design mode,
 * throws InvalidOperationException. The track initializers have empty bodies, so a part that is
 * found is only stored in its field.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace C1.WPF.Extended
{
    // ----------------------------------------
    // Template parts.
    // ----------------------------------------
  
    /// <summary>Represents a slider that allows for precise color settings.</summary>
    [TemplatePart(Name = C1ColorSlider.TopTrackElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = C1ColorSlider.BottomTrackElementName, Type = typeof(FrameworkElement))]
    public class C1ColorSlider : Slider
    {
        #region declarations
        /// <summary>
        /// Names of the template parts looked up in OnApplyTemplate; they must match the names used
        /// in the control template and the TemplatePart attributes above.
        /// </summary>
        internal const string TopTrackElementName = "TopTrack";
        internal const string BottomTrackElementName = "BottomTrack";
        /// <summary>
        /// Set to true when a template is applied, and back to false if any part lookup reported an
        /// error.
        /// </summary>
        internal bool _isLoaded = false;

        #endregion declarations

        #region internal elements
        internal FrameworkElement _elementTopTrack;
        internal FrameworkElement _elementBottomTrack;
        #endregion internal elements

        #region initialize
        /// <summary>
        /// Called from the constructor, so the value acts as this control's starting value; an
        /// assignment made after construction replaces it.
        /// </summary>
        private void SetCustomDefaultValues() 
		{
			IsMoveToPointEnabled = true;
        }
        #endregion initialize

        #region constructor
        /// <summary>Initializes a new instance of the <see cref="C1ColorSlider">C1ColorSlider</see> class.</summary>
        public C1ColorSlider()
        {
            // Makes WPF use the default style keyed by this type rather than Slider's, which is
            // where the template with the named parts comes from.
            this.DefaultStyleKey = typeof(C1ColorSlider);

            SetCustomDefaultValues();
        }
        #endregion constructor

        #region public methods

        /// <summary>Builds the visual tree for the <see cref="C1ColorSlider">C1ColorSlider</see> control when a new template is applied.</summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            // Both parts are requested with required set to false. Any message from the check goes
            // into errors through the ref parameter. A missing or wrongly typed part leaves the
            // field null, so its initializer is skipped.
            _elementTopTrack = GetTemplateChild<FrameworkElement>(C1ColorSlider.TopTrackElementName, false, ref errors);
            if (_elementTopTrack != null)
            {
                InitializeTopTrackPart();
            }
            _elementBottomTrack = GetTemplateChild<FrameworkElement>(C1ColorSlider.BottomTrackElementName, false, ref errors);
            if (_elementBottomTrack != null)
            {
                InitializeBottomTrackPart();
            }

            // Throw a template exception in runtime mode when template binding fails.
            if (!String.IsNullOrEmpty(errors))
            {
                // Any reported error marks the control as not loaded, even though the base call
                // has already applied the template.
                _isLoaded = false;

                // Ignore template exception in VS Designer.
                if (Template != null)
                {
                    // The throw is skipped when no template is set or while the designer is
                    // active, so a design surface can still render the control.
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ColorSlider.\nDetails: {0}", errors));
                    }
                }
            }
        }
        #endregion public methods

        #region private methods

        #region template initializers
        private void InitializeTopTrackPart()
        {
        }

        private void InitializeBottomTrackPart()
        {
        }
        #endregion template initializers
        
        #region template helpers
        /// <summary>
        /// Wraps FrameworkElement.GetTemplateChild with a type and presence check. The as cast
        /// yields null when the element is absent or of another type, so callers must test the
        /// result.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Reads a named entry from the root element's Resources rather than from the template
        /// namescope, checks it the same way, and returns null for a missing or wrongly typed
        /// entry.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var res = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);
            return res as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion template helpers
        
        #endregion private methods
    }
}
