/*
 * Helpers that look up named template parts and resources and pass each to ApplyTemplateHelper,
 * which records problems in the errors string.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Maps
{
    public partial class C1MultiScaleImage
    {
        /// <summary>
        /// The result is the named part as T, or null when it is missing or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var uipartObject = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, 
				uipartObject, required, ref errors);
            return (uipartObject as T);
        }
        /// <summary>
        /// Same lookup and check, but in the root element's Resources dictionary; the Storyboard
        /// overload fixes T to Storyboard.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return (resource as T);
        }
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }


}
